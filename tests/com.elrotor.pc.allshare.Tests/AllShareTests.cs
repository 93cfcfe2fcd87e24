using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using com.elrotor.pc.allshare;
using Xunit;

namespace com.elrotor.pc.allshare.Tests
{
    // The device jobs of this library go through the native AllShare client library (ASFAPI), here
    // its stand-in (stubs/native/ASFAPI.c: no device on the network).
    public class AllShareTests
    {
        private static readonly Type Utilities =
            typeof(ServiceConnector).Assembly.GetType("com.elrotor.pc.allshare.Utilities");

        private static IntPtr ToNative(string s)
        {
            return (IntPtr)Utilities.GetMethod("Marshal_StringToHGlobalUTF8", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { s });
        }

        private static string FromNative(IntPtr p)
        {
            return (string)Utilities.GetMethod("Marshal_PtrToStringUTF8", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { p });
        }

        // Every device ID, name and path crosses to and from the native library this way.
        [Fact]
        public void Utf8StringsCrossToNativeMemoryAndBack()
        {
            string name = "Wohnzimmer-TV \u00e9\u00e8 \u30c6\u30ec\u30d3 [LED]";
            IntPtr p = ToNative(name);
            try
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
                Assert.Equal(0, Marshal.ReadByte(p, bytes.Length));
                Assert.Equal(name, FromNative(p));
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }

            IntPtr empty = ToNative("");
            try
            {
                Assert.Equal("", FromNative(empty));
            }
            finally
            {
                Marshal.FreeHGlobal(empty);
            }

            Assert.Equal("", FromNative(IntPtr.Zero));
        }

        // As 039's AllShareCenter joins the service: create the provider, take its device finder and
        // ask for the renderers; no AllShare device is on the network here. The provider is deleted
        // again, so no other test sees it.
        [Fact]
        public void TheProviderIsCreatedAndItsFinderFindsNoRenderer()
        {
            ServiceProvider provider = null;
            ManualResetEvent created = new ManualResetEvent(false), deleted = new ManualResetEvent(false);
            ServiceConnector.CreateResponseListener onCreated = (p, state, err) => { provider = p; created.Set(); };
            ServiceConnector.DeleteResponseListener onDeleted = (state, err) => deleted.Set();
            ServiceConnector.Created += onCreated;
            ServiceConnector.Deleted += onDeleted;
            try
            {
                ServiceConnector.createServiceProvider();
                Assert.True(created.WaitOne(5000));
                Assert.Equal(ServiceState.ENABLED, provider.getServiceState());
                Assert.Empty(provider.getDeviceFinder().getDevices(DeviceType.DEVICE_TYPE_AVPLAYER));

                ServiceConnector.deleteServiceProvider();
                Assert.True(deleted.WaitOne(5000));
            }
            finally
            {
                ServiceConnector.Created -= onCreated;
                ServiceConnector.Deleted -= onDeleted;
            }
        }

        // The native library reports a renderer that gives no icon address; its add callback must
        // still hand the device on (an exception there would go back into native code).
        [Fact]
        public void ARendererWithoutIconAddressIsReportedAdded()
        {
            Assembly asm = typeof(ServiceConnector).Assembly;
            Type finder = asm.GetType("com.elrotor.pc.allshare.DeviceFinderImpl");
            Type infoType = asm.GetType("com.elrotor.pc.allshare.service_device_info_s");
            Type iconType = asm.GetType("com.elrotor.pc.allshare.service_icon_info_s");
            IntPtr icon = Marshal.AllocHGlobal(Marshal.SizeOf(iconType));
            Marshal.StructureToPtr(Activator.CreateInstance(iconType), icon, false);
            object info = Activator.CreateInstance(infoType);
            infoType.GetField("type").SetValue(info, DeviceType.DEVICE_TYPE_AVPLAYER);
            infoType.GetField("device_id").SetValue(info, ToNative("uuid:tv-1"));
            infoType.GetField("name").SetValue(info, ToNative("Living room TV"));
            infoType.GetField("i_icon_num").SetValue(info, 1);
            infoType.GetField("i_icon_info").SetValue(info, icon);
            IntPtr record = Marshal.AllocHGlobal(Marshal.SizeOf(infoType));
            Marshal.StructureToPtr(info, record, false);

            Device added = null;
            DeviceFinder.EventListener onAdded = (type, device) => added = device;
            DeviceFinder.DeviceAdded += onAdded;
            try
            {
                finder.GetMethod("OnDeviceAddedCB", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { DeviceType.DEVICE_TYPE_AVPLAYER, record });
                Assert.Equal("Living room TV", added.getName());
                Assert.Single(added.getIconInfo());
            }
            finally
            {
                DeviceFinder.DeviceAdded -= onAdded;
                finder.GetMethod("clearDeviceList", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
        }

        [Fact]
        public void DeletingBeforeAnyProviderWasCreatedThrows()
        {
            Exception e = Assert.Throws<Exception>(() => ServiceConnector.deleteServiceProvider());
            Assert.Equal("Service Provider does not exist.", e.Message);
        }
    }
}
