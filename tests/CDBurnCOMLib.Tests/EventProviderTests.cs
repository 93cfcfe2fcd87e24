/*
 * Checks the COM event provider for _IBurningWraperEvents against a fake connection point. The
 * provider is created by reflection from the type that ComEventInterface names. Each += advises
 * its own sink, the fake calls those sinks as the component would, and each -= or Dispose
 * unadvises. FakeServer records the interface asked for and keeps the sinks by cookie, so the test
 * can see which delegates stay advised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using CDBurnCOMLib;
using Xunit;

public class EventProviderTests
{
    // The burning component's side of the connection: hands out cookies and keeps the sinks.
    class FakeServer : IConnectionPointContainer, IConnectionPoint
    {
        public Guid Asked;
        public Dictionary<int, _IBurningWraperEvents_SinkHelper> Sinks = new Dictionary<int, _IBurningWraperEvents_SinkHelper>();
        /// <summary>
        /// Cookies start at 100, so the detected handler gets 100 and the connected handler gets
        /// 101, the key looked up after the first is removed.
        /// </summary>
        int next = 100;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Asked = riid; ppCP = this; }
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, (_IBurningWraperEvents_SinkHelper)pUnkSink); }
        /// <summary>
        /// Throws for a cookie it never issued or has already removed, so a double or mismatched
        /// unadvise fails the test.
        /// </summary>
        public void Unadvise(int dwCookie) { if (!Sinks.Remove(dwCookie)) throw new ArgumentException("unknown cookie"); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }

    [Fact]
    public void DriveEventsAreAdvisedDispatchedAndUnadvised()
    {
        // BurningWraper, as callers create it, carries the events of the provider that ComEventInterface names.
        Assert.Equal(typeof(BurningWraperClass), ((CoClassAttribute)Attribute.GetCustomAttribute(typeof(BurningWraper), typeof(CoClassAttribute))).CoClass);
        ComEventInterfaceAttribute attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_IBurningWraperEvents_Event), typeof(ComEventInterfaceAttribute));
        Assert.Equal(typeof(_IBurningWraperEvents), attr.SourceInterface);
        FakeServer server = new FakeServer();
        _IBurningWraperEvents_Event events = (_IBurningWraperEvents_Event)Activator.CreateInstance(attr.EventProvider,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { server }, null);

        List<string> seen = new List<string>();
        _IBurningWraperEvents_CDDetectedEventEventHandler detected = d => seen.Add("detected " + d);
        _IBurningWraperEvents_CDDeviceConnectedEventHandler connected = d => seen.Add("connected " + d);
        events.CDDetectedEvent += detected;
        events.CDDeviceConnected += connected;

        Assert.Equal(typeof(_IBurningWraperEvents).GUID, server.Asked);
        foreach (_IBurningWraperEvents_SinkHelper sink in server.Sinks.Values)
        {
            sink.CDDetectedEvent("E:");
            sink.CDDeviceConnected("F:");
        }
        // Both sinks receive both events, yet each event is recorded once, because each sink is
        // expected to forward only the event it was advised for.
        Assert.Equal(new[] { "detected E:", "connected F:" }, seen);

        events.CDDetectedEvent -= detected;
        Assert.Single(server.Sinks);
        // After detected is removed, the sink under cookie 101 is the only one left, and it still
        // holds connected.
        Assert.Same(connected, server.Sinks[101].m_CDDeviceConnectedDelegate);

        // Dispose tears down what is still advised.
        ((IDisposable)events).Dispose();
        Assert.Empty(server.Sinks);
    }
}
