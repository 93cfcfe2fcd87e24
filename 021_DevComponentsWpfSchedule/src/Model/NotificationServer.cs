using System;
using System.Collections.Generic;
using System.Threading;

namespace DevComponents.WpfSchedule.Model
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle the server notification events.
    /// </summary>
    internal delegate void NotificationServerEventHandler(NotificationRequest sender, NotificationServerEventArgs e);

    #endregion

    /// <summary>
    /// Provides data for a notification: the time it was asked for.
    /// </summary>
    internal class NotificationServerEventArgs : EventArgs
    {
        public readonly DateTime NotificationTime;

        public NotificationServerEventArgs(DateTime notificationTime)
        {
            NotificationTime = notificationTime;
        }
    }

    /// <summary>
    /// A request to be called back once the given time is reached.
    /// </summary>
    internal class NotificationRequest
    {
        public readonly DateTime NotificationTime;
        public readonly NotificationServerEventHandler NotificationHandler;

        public NotificationRequest(DateTime notificationTime, NotificationServerEventHandler notificationHandler)
        {
            NotificationTime = notificationTime;
            NotificationHandler = notificationHandler;
        }
    }

    /// <summary>
    /// Calls registered requests back when their time is reached (at once when it has passed), on a
    /// thread-pool thread; one timer waits for the earliest request.
    /// </summary>
    internal static class NotificationServer
    {
        private static readonly List<NotificationRequest> _Requests = new List<NotificationRequest>();
        private static readonly Timer _Timer = new Timer(TimerElapsed);

        public static void Register(NotificationRequest request)
        {
            lock (_Requests)
            {
                _Requests.Add(request);
                Reschedule();
            }
        }

        public static void Unregister(NotificationRequest request)
        {
            lock (_Requests)
            {
                _Requests.Remove(request);
                Reschedule();
            }
        }

        // Sets the timer to the earliest request; called with the list locked.
        private static void Reschedule()
        {
            if (_Requests.Count == 0)
            {
                _Timer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            DateTime next = DateTime.MaxValue;
            foreach (NotificationRequest request in _Requests)
            {
                if (request.NotificationTime < next)
                    next = request.NotificationTime;
            }
            double due = Math.Max(0, (next - DateTime.Now).TotalMilliseconds);
            // Long waits are cut into steps so that a changed clock is seen.
            _Timer.Change((long)Math.Min(due, 60000), Timeout.Infinite);
        }

        private static void TimerElapsed(object state)
        {
            List<NotificationRequest> due = new List<NotificationRequest>();
            lock (_Requests)
            {
                DateTime now = DateTime.Now;
                foreach (NotificationRequest request in _Requests)
                {
                    if (request.NotificationTime <= now)
                        due.Add(request);
                }
                foreach (NotificationRequest request in due)
                    _Requests.Remove(request);
                Reschedule();
            }
            foreach (NotificationRequest request in due)
                request.NotificationHandler(request, new NotificationServerEventArgs(request.NotificationTime));
        }
    }
}
