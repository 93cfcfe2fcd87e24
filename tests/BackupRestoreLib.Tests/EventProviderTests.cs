/*
 * Checks the COM event provider for _IBackupRestoreEvents against a fake connection point. The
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
using BackupRestoreLib;
using Xunit;

public class EventProviderTests
{
    // The backup/restore component's side of the connection: hands out cookies and keeps the sinks.
    class FakeServer : IConnectionPointContainer, IConnectionPoint
    {
        public Guid Asked;
        public Dictionary<int, _IBackupRestoreEvents_SinkHelper> Sinks = new Dictionary<int, _IBackupRestoreEvents_SinkHelper>();
        /// <summary>
        /// Cookies start at 100, so the first subscription gets 100 and the second gets 101, which
        /// is the key looked up after the first subscription is removed.
        /// </summary>
        int next = 100;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Asked = riid; ppCP = this; }
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, (_IBackupRestoreEvents_SinkHelper)pUnkSink); }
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
    public void EventsAreAdvisedDispatchedAndUnadvised()
    {
        // The provider that ComEventInterface names for _IBackupRestoreEvents_Event.
        ComEventInterfaceAttribute attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_IBackupRestoreEvents_Event), typeof(ComEventInterfaceAttribute));
        Assert.Equal(typeof(_IBackupRestoreEvents), attr.SourceInterface);
        FakeServer server = new FakeServer();
        // The binding flags let Activator find a non-public constructor as well as a public one,
        // and the fake is passed in as the connection point container.
        _IBackupRestoreEvents_Event events = (_IBackupRestoreEvents_Event)Activator.CreateInstance(attr.EventProvider,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { server }, null);

        List<string> seen = new List<string>();
        _IBackupRestoreEvents_ProgressEventEventHandler progress = (c, p, n) => seen.Add(c + ":" + p + ":" + n);
        _IBackupRestoreEvents_ProgressEndEventEventHandler end = () => seen.Add("end");
        events.ProgressEvent += progress;
        events.ProgressEndEvent += end;

        Assert.Equal(typeof(_IBackupRestoreEvents).GUID, server.Asked);
        Assert.Equal(2, server.Sinks.Count);
        foreach (_IBackupRestoreEvents_SinkHelper sink in server.Sinks.Values)
        {
            sink.ProgressEvent(1, 50, "Contacts");
            sink.ProgressEndEvent();
        }
        // Each sink is called with both events, yet each event appears only once, because each
        // sink is expected to forward only the event it was advised for.
        Assert.Equal(new[] { "1:50:Contacts", "end" }, seen);

        events.ProgressEvent -= progress;
        Assert.Single(server.Sinks);
        Assert.Same(end, server.Sinks[101].m_ProgressEndEventDelegate);

        // Dispose tears down what is still advised.
        ((IDisposable)events).Dispose();
        Assert.Empty(server.Sinks);
    }
}
