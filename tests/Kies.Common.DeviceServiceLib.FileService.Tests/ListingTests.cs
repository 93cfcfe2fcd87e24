using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.Device;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FileService.Tests
{
    public class ListingTests
    {
        // Answers each call with the default of its type, or throws the given error.
        private class Stand<T> : RealProxy
        {
            private readonly Exception _error;
            public Stand(Exception error = null) : base(typeof(T)) { _error = error; }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (_error != null)
                    return new ReturnMessage(_error, call);
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        // The drive's file service, whose every call fails as when the phone goes away.
        private class Pool : DevFileServiceLib.DevFileServicePoolClass
        {
            public override DevFileServiceLib.IDevFileService QueryDevFileService(uint deviceID, uint driveIndex, uint connectionModeIndex)
            {
                return new Stand<DevFileServiceLib.IDevFileService>(new COMException("device gone")).Object;
            }
        }

        // A listing that the phone's file service refuses ends the job as failed, so the caller
        // waiting for its end goes on.
        [Fact]
        public void RefusedListingEndsTheJobAsFailed()
        {
            var service = new FileService_(null);
            var saved = DevFileServiceWrapper._devFileServicePool;
            DevFileServiceWrapper._devFileServicePool = new Pool();
            try
            {
                IFileJob_ job = new FileJob_();
                JobInfo end = null;
                job.JobEnd += (s, e) => end = e.JobInfo;
                service.List(new Stand<IDeviceConnection>().Object, @"\Music", ListingOption.Null, ref job);
                job.Begin();

                Assert.NotNull(end);
                Assert.Equal(DeviceJobState.FAILED, end.State);
            }
            finally
            {
                DevFileServiceWrapper._devFileServicePool = saved;
            }
        }
    }
}
