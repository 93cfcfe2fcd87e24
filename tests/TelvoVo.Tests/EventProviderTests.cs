/*
 * Tests the event provider type named by the ComEventInterface attribute of
 * _ISuwon3GEventsGA_Event against a hand-written connection point. Adding a handler advises a
 * sink, and removing a handler stops its calls. Disposing the provider unadvises whatever is left.
 * The Source fake keeps sinks by cookie, so Advise and Unadvise can be observed through Sinks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TelvoVo;
using Xunit;

namespace TelvoVo.Tests
{
    public class EventProviderTests
    {
        // Plays the component's side: hands out one connection point for the event IID and keeps
        // the advised sinks by cookie.
        private class Source : IConnectionPointContainer, IConnectionPoint
        {
            public Dictionary<int, _ISuwon3GEventsGA> Sinks = new Dictionary<int, _ISuwon3GEventsGA>();
            private int next = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // Fails the test if the provider asks for any interface other than the event
                // interface.
                Assert.Equal(typeof(_ISuwon3GEventsGA).GUID, riid);
                ppCP = this;
            }
            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = next++;
                Sinks.Add(pdwCookie, (_ISuwon3GEventsGA)pUnkSink);
            }
            /// <summary>
            /// Remove returns false when the provider unadvises a cookie it never got or unadvises
            /// one twice.
            /// </summary>
            public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void EventsReachOnlyTheirHandlersUntilRemoved()
        {
            Source source = new Source();
            // The provider type is read from the attribute and built with the container as its
            // constructor argument. The non-public flags let a non-public constructor be found.
            Type providerType = typeof(_ISuwon3GEventsGA_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            _ISuwon3GEventsGA_Event events = (_ISuwon3GEventsGA_Event)Activator.CreateInstance(providerType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);

            List<string> got = new List<string>();
            _ISuwon3GEventsGA_TraceEventHandler trace = (n, msg) => got.Add("trace " + n + " " + msg);
            events.Trace += trace;
            events.Error += msg => got.Add("error " + msg);
            Assert.Equal(2, source.Sinks.Count);

            foreach (_ISuwon3GEventsGA sink in new List<_ISuwon3GEventsGA>(source.Sinks.Values))
            {
                sink.Trace(3, "writing");
                sink.Error("no port");
                sink.Progress(1);
            }
            // Both sinks got Trace and Error, yet each line appears once, so each sink passes on
            // only the event its handler was added for.
            Assert.Equal(new[] { "trace 3 writing", "error no port" }, got);

            events.Trace -= trace;
            got.Clear();
            foreach (_ISuwon3GEventsGA sink in source.Sinks.Values)
            {
                sink.Trace(4, "again");
                sink.Error("again");
            }
            Assert.Equal(new[] { "error again" }, got);

            ((IDisposable)events).Dispose();
            Assert.Empty(source.Sinks);
        }
    }
}
