/*
 * Checks the generated COM event provider for the player's event interface against a
 * connection-point container that records the requested IID. Each subscription advises its own
 * sink, and raising events on the sinks reaches the matching delegates. Removing one handler
 * unadvises only its sink, and Dispose unadvises the rest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using P3MPINTERFACECTRLLib;
using Xunit;

public class EventProviderTests
{
    // The player control's side of the connection: hands out cookies and keeps the sinks.
    class FakeServer : IConnectionPointContainer, IConnectionPoint
    {
        public Guid Asked;
        public Dictionary<int, _DIP3MPInterfaceEvent_SinkHelper> Sinks = new Dictionary<int, _DIP3MPInterfaceEvent_SinkHelper>();
        int next = 100;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Asked = riid; ppCP = this; }
        /// <summary>
        /// Cookies count up from 100, so playStateChange's sink gets 100 and positionChange's sink
        /// gets 101.
        /// </summary>
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, (_DIP3MPInterfaceEvent_SinkHelper)pUnkSink); }
        /// <summary>
        /// Throwing on an unknown cookie fails the test if the provider unadvises twice or with a
        /// wrong cookie.
        /// </summary>
        public void Unadvise(int dwCookie) { if (!Sinks.Remove(dwCookie)) throw new ArgumentException("unknown cookie"); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }

    [Fact]
    public void PlayerEventsAreAdvisedDispatchedAndUnadvised()
    {
        ComEventInterfaceAttribute attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_DIP3MPInterfaceEvent_Event), typeof(ComEventInterfaceAttribute));
        Assert.Equal(typeof(_DIP3MPInterfaceEvent), attr.SourceInterface);
        FakeServer server = new FakeServer();
        // NonPublic is in the flags so that a non-public provider constructor is found; the
        // container is its only argument.
        _DIP3MPInterfaceEvent_Event events = (_DIP3MPInterfaceEvent_Event)Activator.CreateInstance(attr.EventProvider,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { server }, null);

        List<string> seen = new List<string>();
        _DIP3MPInterfaceEvent_playStateChangeEventHandler play = s => seen.Add("play " + s);
        _DIP3MPInterfaceEvent_positionChangeEventHandler position = (o, n) => seen.Add("position " + o + ">" + n);
        events.playStateChange += play;
        events.positionChange += position;

        Assert.Equal(typeof(_DIP3MPInterfaceEvent).GUID, server.Asked);
        // Both events are raised on every sink; each sink forwards only the event whose delegate
        // it holds, so each message appears once.
        foreach (_DIP3MPInterfaceEvent_SinkHelper sink in server.Sinks.Values)
        {
            sink.playStateChange(3);
            sink.positionChange(1, 2);
        }
        Assert.Equal(new[] { "play 3", "position 1>2" }, seen);

        events.playStateChange -= play;
        Assert.Single(server.Sinks);
        // Cookie 101 is positionChange's sink, the one still advised once play has been removed.
        Assert.Same(position, server.Sinks[101].m_positionChangeDelegate);

        // Dispose tears down what is still advised.
        ((IDisposable)events).Dispose();
        Assert.Empty(server.Sinks);
    }
}
