/*
 * Checks the generated COM event provider for the RAS wrapper's events against a container that
 * asserts the requested IID and numbers cookies from 1. Each handler that is added advises a
 * separate sink, and each raised event reaches only a handler of its own kind. Removing a handler
 * unadvises its sink, while the other handler keeps working.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using RASWraperLib;
using Xunit;

namespace RASWraperLib.Tests
{
    public class EventProviderTests
    {
        // Plays the RAS wrapper's side: one connection point for the event IID, keeping the
        // advised sinks by cookie.
        private class Source : IConnectionPointContainer, IConnectionPoint
        {
            public Dictionary<int, _IRasEvents> Sinks = new Dictionary<int, _IRasEvents>();
            private int next = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // The test fails if the provider asks for any interface other than the event
                // interface.
                Assert.Equal(typeof(_IRasEvents).GUID, riid);
                ppCP = this;
            }
            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = next++;
                Sinks.Add(pdwCookie, (_IRasEvents)pUnkSink);
            }
            /// <summary>
            /// A cookie never handed out, or one already removed, fails the test here.
            /// </summary>
            public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void ErrorsAndStatesReachOnlyTheirHandlersUntilRemoved()
        {
            Source source = new Source();
            // The attribute on the event interface names the provider class. It is created with
            // the container as its argument, and NonPublic in the flags allows a non-public
            // constructor.
            Type providerType = typeof(_IRasEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            _IRasEvents_Event events = (_IRasEvents_Event)Activator.CreateInstance(providerType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);

            List<string> got = new List<string>();
            _IRasEvents_RasErrorEventHandler error = (n, msg) => got.Add("error " + n + " " + msg);
            events.add_RasError(error);
            events.add_RasState(n => got.Add("state " + n));
            // Handlers for two different events give two sinks, one per event.
            Assert.Equal(2, source.Sinks.Count);

            foreach (_IRasEvents sink in source.Sinks.Values)
            {
                sink.RasError(678, "no answer");
                sink.RasState(3);
            }
            Assert.Equal(new[] { "error 678 no answer", "state 3" }, got);

            events.remove_RasError(error);
            got.Clear();
            foreach (_IRasEvents sink in source.Sinks.Values)
            {
                sink.RasError(1, "again");
                sink.RasState(5);
            }
            // Removing the error handler unadvised its sink, so only the state sink remains and
            // only the state event is recorded.
            Assert.Equal(new[] { "state 5" }, got);
            Assert.Single(source.Sinks);
        }
    }
}
