/*
 * Debounces bursts of string keys: keys are collected into a set, and a timer invokes the supplied
 * action once after the interval passes without a new key, then empties the set. The action reads
 * the collected keys through GetActions while the timer handler still holds the lock.
 */
using System.Collections.Generic;
using System.Threading;
using System.Timers;
namespace OutlookAddInNet4
{
    public class DifferdActionManager
    {
        public delegate void differdActionDelegate();
        private int _iDifferTime = 300;
        private differdActionDelegate _actionDelegate = null;
        public int DifferTime
        {
            set { _iDifferTime = value; }
            get { return _iDifferTime; }
        }
        private System.Timers.Timer _timer = null;
        private Dictionary<string, int> _dicKeyBuffer = null;
        private readonly object _bufferLock = new object();
        public DifferdActionManager(int iDifferTime, differdActionDelegate actionHandler)
        {
            _iDifferTime = iDifferTime;
            _timer = new System.Timers.Timer();
            _timer.Interval = _iDifferTime;
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Stop();
            _dicKeyBuffer = new Dictionary<string, int>();
            _actionDelegate += actionHandler;
        }

        /// <summary>
        /// Runs on a timer thread. The action runs inside the lock, so keys added meanwhile wait,
        /// and clearing afterwards drops exactly the set it saw.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_bufferLock)
            {
                _timer.Stop();
                if (_actionDelegate != null)
                    _actionDelegate();
                _dicKeyBuffer.Clear();
            }
        }

        /// <summary>
        /// Each call restarts the countdown. With 300 ms and keys at 0, 200 and 400 ms, the action
        /// fires once, near 700 ms. Repeated keys are kept once.
        /// </summary>
        public void AddActionKey(string sKey)
        {
            lock (_bufferLock)
            {
                _timer.Stop();
                if (!_dicKeyBuffer.ContainsKey(sKey))
                {
                    _dicKeyBuffer.Add(sKey, 0);
                }
                _timer.Start();
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<string, int> GetActions()
        {
            return _dicKeyBuffer;
        }
    }
}
