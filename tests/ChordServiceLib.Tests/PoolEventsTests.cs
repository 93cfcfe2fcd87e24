/*
 * Stands in for the native pool with one managed object that is both connection point container
 * and connection point. It then builds the event provider that each event interface's
 * ComEventInterface attribute names. The test checks that adding a handler advises a sink for that
 * interface's IID, that sink calls reach the handlers, and that removing a handler unadvises. Both
 * the underscored and the plain pool event interfaces are covered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ChordServiceLib;
using Xunit;

public class PoolEventsTests
{
    // Plays the native pool: hands out one connection point for the IID asked for and keeps the advised sinks.
    class Pool : IConnectionPointContainer, IConnectionPoint
    {
        public Guid Asked;
        public Dictionary<int, object> Sinks = new Dictionary<int, object>();
        /// <summary>
        /// Cookies start at 100 and rise by one, so each advise gets its own key in Sinks.
        /// </summary>
        int next = 100;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Asked = riid; ppCP = this; }
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, pUnkSink); }
        /// <summary>
        /// Asserting the removal makes an unadvise with an unknown or already used cookie fail the
        /// test.
        /// </summary>
        public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }

    // The runtime builds the provider named by the event interface's ComEventInterface attribute, as here.
    static T Subscribe<T>(Pool pool)
    {
        var attr = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
        // The pool is passed to the provider's constructor as its one argument.
        return (T)Activator.CreateInstance(attr.EventProvider, pool);
    }

    [Fact]
    public void PoolEventsReachTheirHandlersUntilRemoved()
    {
        var pool = new Pool();
        var events = Subscribe<_IKChordPoolEvents_Event>(pool);
        string joined = null;
        int error = 0;
        _IKChordPoolEvents_JoinedEventHandler onJoined = a => joined = a;
        events.Joined += onJoined;
        events.ServiceError += a => error = a;
        Assert.Equal(typeof(_IKChordPoolEvents).GUID, pool.Asked);
        foreach (_IKChordPoolEvents sink in pool.Sinks.Values) { sink.Joined("node1"); sink.ServiceError(7); }
        Assert.Equal("node1", joined);
        Assert.Equal(7, error);
        events.Joined -= onJoined;
        // Removing one handler must not drop the other's advise: one sink is left.
        Assert.Single(pool.Sinks);

        var pool2 = new Pool();
        var events2 = Subscribe<IKChordPoolEvents_Event>(pool2);
        long size = 0;
        IKChordPoolEvents_FileSentEventHandler onSent = (a, b, c, d, e, f, g) => size = g;
        events2.FileSent += onSent;
        events2.CoreStopped += () => { };
        Assert.Equal(typeof(IKChordPoolEvents).GUID, pool2.Asked);
        // FileSent's last argument is a long, and the handler keeps only that argument, so 42
        // arriving shows the value passed through the sink.
        foreach (IKChordPoolEvents sink in pool2.Sinks.Values) sink.FileSent("a", "b", "c", "d", "e", "f", 42);
        Assert.Equal(42, size);
        events2.FileSent -= onSent;
        Assert.Single(pool2.Sinks);
    }
}
