/*
 * Defines two event argument types: one carries the navigation type of a request, and the other
 * carries whether back and forward navigation are currently enabled.
 */
using System;

namespace Kies.Plugin.StoreLib.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationType NaviType { get; set; }

        public NavigationEventArgs(NavigationType type)
        {
            this.NaviType = type;
        }
    }

    public class NavigateChangedEventArgs : EventArgs
    {
        public NavigateChangedEventArgs(bool enabledBack, bool enabledForward)
        {
            EnabledBack = enabledBack;
            EnabledForward = enabledForward;
        }
        
        public bool EnabledBack { get; set; }
        public bool EnabledForward { get; set; }
    }
}
