/*
 * Builds the event provider named by the ComEventInterface attribute of _IConnectionEvent_Event
 * over a fake source and follows the lifetime of its sinks. Each added handler advises one sink,
 * and sink calls reach the handlers in the order they were added. Removing a handler unadvises
 * only its own sink, and Dispose unadvises the rest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ConnectionManagerLib;
using Xunit;

namespace ConnectionManagerLib.Tests
{
    public class EventProviderTests
    {
        // Plays the connection manager's side: one connection point for the event IID, keeping
        // the advised sinks by cookie.
        private class Source : IConnectionPointContainer, IConnectionPoint
        {
            public Dictionary<int, _IConnectionEvent> Sinks = new Dictionary<int, _IConnectionEvent>();
            /// <summary>
            /// Cookies start at 1 and rise by one, so each advise gets its own key.
            /// </summary>
            private int next = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // The provider must ask for the event interface's own IID; any other IID fails the
                // test here.
                Assert.Equal(typeof(_IConnectionEvent).GUID, riid);
                ppCP = this;
            }
            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = next++;
                // The cast throws if the provider advises an object that does not implement
                // _IConnectionEvent.
                Sinks.Add(pdwCookie, (_IConnectionEvent)pUnkSink);
            }
            public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void DisconnectReachesTheHandlersUntilRemovedOrDisposed()
        {
            Source source = new Source();
            Type providerType = typeof(_IConnectionEvent_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            // The NonPublic flag lets Activator use a constructor that is not public; the source
            // is its single argument.
            _IConnectionEvent_Event events = (_IConnectionEvent_Event)Activator.CreateInstance(providerType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);

            List<string> got = new List<string>();
            _IConnectionEvent_OnDeviceDisconnectEventHandler first = id => got.Add("first " + id);
            events.OnDeviceDisconnect += first;
            events.OnDeviceDisconnect += id => got.Add("second " + id);
            // Two handlers give two sinks, so each handler has an advise of its own.
            Assert.Equal(2, source.Sinks.Count);

            foreach (_IConnectionEvent sink in source.Sinks.Values)
                sink.OnDeviceDisconnect("USB\\1");
            Assert.Equal(new[] { "first USB\\1", "second USB\\1" }, got);

            events.OnDeviceDisconnect -= first;
            got.Clear();
            foreach (_IConnectionEvent sink in source.Sinks.Values)
                sink.OnDeviceDisconnect("USB\\2");
            Assert.Equal(new[] { "second USB\\2" }, got);

            ((IDisposable)events).Dispose();
            // After Dispose no sink is left, including the one for the handler that was never
            // removed.
            Assert.Empty(source.Sinks);
        }
    }
}
