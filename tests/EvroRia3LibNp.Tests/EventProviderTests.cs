/*
 * Tests the provider for the _IFenriliaLinuxNp3GEvents interface against a connection point
 * written inline. Reflection reads the provider type from the event interface's ComEventInterface
 * attribute and creates it with the container. Each added handler advises its own sink, calls go
 * to every sink, and removing a handler or disposing the provider unadvises sinks, which empties
 * Sinks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using EvroRia3LibNp;
using Xunit;

namespace EvroRia3LibNp.Tests
{
    public class EventProviderTests
    {
        // Plays the component's side: hands out one connection point for the event IID and keeps
        // the advised sinks by cookie.
        private class Source : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Advised sinks, keyed by the cookie handed back from Advise.
            /// </summary>
            public Dictionary<int, _IFenriliaLinuxNp3GEvents> Sinks = new Dictionary<int, _IFenriliaLinuxNp3GEvents>();
            /// <summary>
            /// Cookies start at 1 and never repeat, so the two handlers get cookies 1 and 2.
            /// </summary>
            private int next = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // Fails the test if the provider asks for any connection point other than this
                // event interface.
                Assert.Equal(typeof(_IFenriliaLinuxNp3GEvents).GUID, riid);
                ppCP = this;
            }
            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = next++;
                Sinks.Add(pdwCookie, (_IFenriliaLinuxNp3GEvents)pUnkSink);
            }
            /// <summary>
            /// Assert.True makes an unknown or already used cookie fail the test instead of being
            /// ignored.
            /// </summary>
            public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
            /// <summary>
            /// Members the test does not need throw, so any use of them shows up as a failure.
            /// </summary>
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void EventsReachOnlyTheirHandlersUntilRemoved()
        {
            Source source = new Source();
            // The provider's constructor may be non-public, which is why NonPublic is in the
            // binding flags.
            Type providerType = typeof(_IFenriliaLinuxNp3GEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            _IFenriliaLinuxNp3GEvents_Event events = (_IFenriliaLinuxNp3GEvents_Event)Activator.CreateInstance(providerType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);

            List<string> got = new List<string>();
            _IFenriliaLinuxNp3GEvents_FinishedEventHandler finished = (total, current) => got.Add("finished " + total + "/" + current);
            events.Finished += finished;
            events.End += count => got.Add("end " + count);
            // Two handlers for different events gave two advised sinks, one each.
            Assert.Equal(2, source.Sinks.Count);

            // Works on a copy of the values, so the dictionary is not enumerated while calls run.
            // Trace has no handler and must record nothing.
            foreach (_IFenriliaLinuxNp3GEvents sink in new List<_IFenriliaLinuxNp3GEvents>(source.Sinks.Values))
            {
                sink.Finished(2, 1);
                sink.End(2);
                sink.Trace(1, "writing");
            }
            Assert.Equal(new[] { "finished 2/1", "end 2" }, got);

            // Unadvises cookie 1 and leaves only the End sink.
            events.Finished -= finished;
            got.Clear();
            // Enumerates Sinks directly. This is fine here because nothing is advised or unadvised
            // during these calls.
            foreach (_IFenriliaLinuxNp3GEvents sink in source.Sinks.Values)
            {
                sink.Finished(2, 2);
                sink.End(3);
            }
            Assert.Equal(new[] { "end 3" }, got);

            ((IDisposable)events).Dispose();
            // Dispose unadvises the End sink, the only one left.
            Assert.Empty(source.Sinks);
        }
    }
}
