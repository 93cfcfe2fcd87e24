/*
 * Event data with two settable flags that handlers can change: ContinueEvent starts true and
 * ForcedEvent starts false.
 */
using System;

namespace CalleVex.UI.Controls
{
    public class FeedbackEventArgs : EventArgs
    {
        bool _continueEvent = true;
        public bool ContinueEvent
        {
            get { return _continueEvent; }
            set { _continueEvent = value; }
        }

        bool _forcedEvent = false;
        public bool ForcedEvent
        {
            get { return _forcedEvent; }
            set { _forcedEvent = value; }
        }
    }
}
