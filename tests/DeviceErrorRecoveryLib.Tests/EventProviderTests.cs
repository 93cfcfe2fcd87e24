/*
 * Checks that the event provider for the device error recovery events passes each call only to
 * handlers of that event. ConnectionPointSource plays the component, each added handler is advised
 * as its own sink, and removing a handler or disposing the provider unadvises them.
 */
using System;
using System.Collections.Generic;
using DeviceErrorRecoveryLib;
using InteropEvents.Tests;
using Xunit;

namespace DeviceErrorRecoveryLib.Tests
{
    public class EventProviderTests
    {
        [Fact]
        public void DeviceEventsReachOnlyTheirHandlersUntilRemovedOrDisposed()
        {
            ConnectionPointSource<_IDERWrapperEvents> source = new ConnectionPointSource<_IDERWrapperEvents>();
            _IDERWrapperEvents_Event events = source.Provider<_IDERWrapperEvents_Event>();
            List<string> got = new List<string>();
            _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler error = (id, pid) => got.Add("error " + id + " " + pid);
            events.DetectedErrorDevicesEvent += error;
            events.DetectedQuavilorDevicesEvent += (id, flag, index) => got.Add("device " + id + " " + flag + " " + index);
            events.InstallProgressEndEvent += () => got.Add("installed");
            // RecoveryProgressEndEvent has no handler, so that call must reach nobody.
            Action<_IDERWrapperEvents> fireAll = sink =>
            {
                sink.DetectedErrorDevicesEvent(@"USB\VID_04E8", 7);
                sink.DetectedQuavilorDevicesEvent(@"USB\VID_04E8", 1, 2);
                sink.RecoveryProgressEndEvent();
                sink.InstallProgressEndEvent();
            };

            // Three sinks each get all four calls, and each records only its own event: three
            // entries, in firing order.
            source.Fire(fireAll);
            Assert.Equal(new[] { @"error USB\VID_04E8 7", @"device USB\VID_04E8 1 2", "installed" }, got);

            // Only this handler is kept in a variable, so only it can be taken off with -=. The
            // lambdas stay until Dispose.
            events.DetectedErrorDevicesEvent -= error;
            got.Clear();
            source.Fire(fireAll);
            Assert.Equal(new[] { @"device USB\VID_04E8 1 2", "installed" }, got);

            ((IDisposable)events).Dispose();
            // Unadvise asserts that each cookie is still present, so an empty dictionary means
            // every sink left was unadvised once.
            Assert.Empty(source.Sinks);
        }
    }
}
