/*
 * Polls one device's battery level for any number of listeners, each at its own interval, using a
 * single timer that ticks every second. Intervals and last-check times sit in two dictionaries
 * under one lock, because the timer's Elapsed handler runs on a pool thread while listeners are
 * added and removed elsewhere. Adding a listener starts the timer, and removing the last one stops
 * it. Each tick picks the due listeners and sends one battery request per listener, whose callback
 * passes the level to that listener.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Asks the device for its battery level through its system metadata service, for each
    /// listener at that listener's own interval (in milliseconds), on one shared timer.
    /// </summary>
    internal class DeviceBatteryLevelChecker : IDeviceBatteryLevelChecker
    {
        /// <summary>
        /// Intervals are tested only once per tick, so due times round up to the next tick. For
        /// example, 1500 ms gives checks about every 2000 ms, and 0 gives one every tick.
        /// </summary>
        private const double TimerTick = 1000;

        private readonly IDeviceHelper _deviceHelper;
        private readonly Dictionary<IDeviceBatteryLevelListener, long> _intervals = new Dictionary<IDeviceBatteryLevelListener, long>();
        private readonly Dictionary<IDeviceBatteryLevelListener, DateTime> _lastChecks = new Dictionary<IDeviceBatteryLevelListener, DateTime>();
        private readonly System.Timers.Timer _timer;

        public DeviceBatteryLevelChecker(IDeviceHelper deviceHelper)
        {
            _deviceHelper = deviceHelper;
            _timer = new System.Timers.Timer(TimerTick);
            _timer.Elapsed += (sender, e) => CheckDueListeners(DateTime.Now);
        }

        public void AddBatteryLevelListener(IDeviceBatteryLevelListener batteryLevelListener, long interval, IDeviceHost deviceHost)
        {
            lock (_intervals)
            {
                _intervals[batteryLevelListener] = interval;
                // MinValue makes the listener due at the first tick, since now minus MinValue
                // exceeds any interval. Adding the same listener again replaces its interval and
                // resets it this way.
                _lastChecks[batteryLevelListener] = DateTime.MinValue;
            }
            SetBatterCheckTimer(true);
        }

        public void RemoveBatteryLevelListener(IDeviceBatteryLevelListener batteryLevelListener)
        {
            bool isEmpty;
            lock (_intervals)
            {
                _intervals.Remove(batteryLevelListener);
                _lastChecks.Remove(batteryLevelListener);
                isEmpty = _intervals.Count == 0;
            }
            // The timer is stopped outside the lock, and only when no listener is left.
            if (isEmpty)
                SetBatterCheckTimer(false);
        }

        public void SetBatterCheckTimer(bool isStart)
        {
            _timer.Enabled = isStart;
        }

        /// <summary>
        /// Sends one request for every listener whose interval has passed since its last check.
        /// </summary>
        internal void CheckDueListeners(DateTime now)
        {
            List<IDeviceBatteryLevelListener> due = new List<IDeviceBatteryLevelListener>();
            lock (_intervals)
            {
                foreach (KeyValuePair<IDeviceBatteryLevelListener, long> pair in _intervals)
                {
                    // The check time is stamped when the request is picked, not when the reply
                    // arrives.
                    if ((now - _lastChecks[pair.Key]).TotalMilliseconds >= pair.Value)
                    {
                        _lastChecks[pair.Key] = now;
                        due.Add(pair.Key);
                    }
                }
            }
            if (due.Count == 0)
                return;

            ISystemMetadata systemMetadata = _deviceHelper.GetDataService<ISystemMetadata>();
            if (systemMetadata == null)
                return;
            foreach (IDeviceBatteryLevelListener listener in due)
            {
                // Each callback reaches the listener it was sent for through this local.
                IDeviceBatteryLevelListener target = listener;
                systemMetadata.GetBatteryLevel((long response, uint batteryLevel) => target.UpdateBatteryLevel(batteryLevel));
            }
        }
    }
}
