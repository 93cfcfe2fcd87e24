/*
 * Drives the generated providers for the device search events and the Bluetooth messages through
 * ConnectionPointSource. Both tests follow the same steps: add handlers, fire every sink method,
 * check that only the handled events were recorded, remove one handler and fire again, then
 * dispose the provider and expect every sink to be unadvised.
 */
using System;
using System.Collections.Generic;
using DeviceSearchLib;
using InteropEvents.Tests;
using Xunit;

namespace DeviceSearchLib.Tests
{
    public class EventProviderTests
    {
        [Fact]
        public void SearchEventsReachOnlyTheirHandlersUntilRemovedOrDisposed()
        {
            // The source checks in FindConnectionPoint that the provider asks for this interface's
            // IID.
            ConnectionPointSource<_IDeviceSearchEvents> source = new ConnectionPointSource<_IDeviceSearchEvents>();
            _IDeviceSearchEvents_Event events = source.Provider<_IDeviceSearchEvents_Event>();
            List<string> got = new List<string>();
            // Of the eight arguments only name, address and type are recorded. Type prints as its
            // enum member name, for example SEARCHED_DEVICE_MOBILE.
            _IDeviceSearchEvents_SearchDeviceEventEventHandler found = (media, type, state, pairing, name, addr, v1, v2) => got.Add("found " + name + " " + addr + " " + type);
            events.SearchDeviceEvent += found;
            events.SearchCompleteEvent += () => got.Add("complete");
            events.PairingCompleteEvent += result => got.Add("paired " + result);
            Action<_IDeviceSearchEvents> fireAll = sink =>
            {
                sink.SearchDeviceEvent(0, SEARCHEDDEVICETYPE.SEARCHED_DEVICE_MOBILE, SEARCHEDCONNECTIONSTATE.SEARCHED_CONNECTION_STATE_CONNECTED, SEARCHEDBTPAIRINGSTATE.PAIRED, "Phone", "00:12", 0, 0);
                sink.SearchCompleteEvent();
                // SelectSmartPhone has no handler, so it leaves no entry.
                sink.SelectSmartPhone();
                sink.PairingCompleteEvent(0);
            };

            source.Fire(fireAll);
            // Each of the three sinks gets all four calls but reacts only to its own event.
            Assert.Equal(new[] { "found Phone 00:12 SEARCHED_DEVICE_MOBILE", "complete", "paired 0" }, got);

            // Removal needs the same delegate instance that was added, which is why found is kept.
            events.SearchDeviceEvent -= found;
            got.Clear();
            source.Fire(fireAll);
            Assert.Equal(new[] { "complete", "paired 0" }, got);

            ((IDisposable)events).Dispose();
            // Dispose unadvises the two handlers still added as lambdas.
            Assert.Empty(source.Sinks);
        }

        [Fact]
        public void BluetoothMessagesReachOnlyTheirHandlersUntilRemovedOrDisposed()
        {
            ConnectionPointSource<_IBluetoothCWEvents> source = new ConnectionPointSource<_IBluetoothCWEvents>();
            _IBluetoothCWEvents_Event events = source.Provider<_IBluetoothCWEvents_Event>();
            List<string> got = new List<string>();
            _IBluetoothCWEvents_EnumBTEventHandler enumBT = message => got.Add("enum " + message);
            events.EnumBT += enumBT;
            events.BTError += message => got.Add("error " + message);
            Action<_IBluetoothCWEvents> fireAll = sink =>
            {
                // InitTest has no handler and must record nothing.
                sink.InitTest("init");
                sink.EnumBT("headset");
                sink.BTError("no stack");
            };

            source.Fire(fireAll);
            Assert.Equal(new[] { "enum headset", "error no stack" }, got);

            // After this only the BTError sink is left, so only "error no stack" comes back.
            events.EnumBT -= enumBT;
            got.Clear();
            source.Fire(fireAll);
            Assert.Equal(new[] { "error no stack" }, got);

            ((IDisposable)events).Dispose();
            // Dispose removes the last sink, and Unadvise asserts that its cookie is found.
            Assert.Empty(source.Sinks);
        }
    }
}
