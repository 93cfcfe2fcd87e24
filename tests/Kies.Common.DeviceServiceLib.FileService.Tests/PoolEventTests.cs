using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FileService.Tests
{
    // The file service's start (FileService_'s constructor, as the device center creates it)
    // creates the device file service pool and hands its events to the wrapper, which passes each
    // to the job that the service keeps in its job table under the pool's job ID.
    public class PoolEventTests
    {
        // Stands for an interface of the pool (its job, a connection): answers each call with the
        // value given for its member, else the default.
        internal class Fake : RealProxy
        {
            private readonly object[] _values;
            public Fake(Type type, params object[] values) : base(type) { _values = values; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                for (int i = 0; i < _values.Length; i += 2)
                    if ((string)_values[i] == call.MethodName) value = _values[i + 1];
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void PoolProgressReachesTheJobOfItsID()
        {
            new FileService_(null);
            var fileJob = new FileJob_();
            double current = -1;
            fileJob.ProgressChanged += (s, e) => current = e.ProgressInfo.Current;
            lock (DevFileServiceWrapper._jobs)
                DevFileServiceWrapper._jobs[7] = fileJob;

            // The native pool raises ProgressChanged with its job; the stand-in raises none, so the
            // test raises it as the pool would.
            var job = new Fake(typeof(DevFileServiceLib.IJob), "get_ID", 7, "get_ProgressCurrent", 40.0).GetTransparentProxy();
            var raise = (Delegate)typeof(DevFileServiceLib.DevFileServicePoolClass).GetField("ProgressChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DevFileServiceWrapper._devFileServicePool);
            raise.DynamicInvoke(job);

            Assert.Equal(40.0, current);
        }
    }
}
