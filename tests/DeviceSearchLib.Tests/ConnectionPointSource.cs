using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Xunit;

namespace InteropEvents.Tests
{
    // Plays the native component's side for an event provider: hands out one connection point for
    // the event interface's IID and keeps the advised sinks by cookie. Also used by the
    // StorePluginLib and DeviceErrorRecoveryLib tests.
    internal class ConnectionPointSource<TSink> : IConnectionPointContainer, IConnectionPoint
    {
        public Dictionary<int, TSink> Sinks = new Dictionary<int, TSink>();
        private int next = 1;

        // Creates the provider that the runtime would create for TEvents on a component object.
        public TEvents Provider<TEvents>()
        {
            Type providerType = typeof(TEvents).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            return (TEvents)Activator.CreateInstance(providerType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
        }

        // Every advised sink receives every call, as from the component.
        public void Fire(Action<TSink> call)
        {
            foreach (TSink sink in new List<TSink>(Sinks.Values))
            {
                call(sink);
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            Assert.Equal(typeof(TSink).GUID, riid);
            ppCP = this;
        }
        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = next++;
            Sinks.Add(pdwCookie, (TSink)pUnkSink);
        }
        public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }
}
