/*
 * Carries the tab type of a tab change as event data; the readonly field fixes it when the args
 * are created.
 */
using System;

namespace Kies.Plugin.AStore.Controllers
{
    public class ChangingTabArgs : EventArgs
    {
        public readonly AStoreTabTypes CurrentTabType;
        public ChangingTabArgs(AStoreTabTypes tabType)
        {
            this.CurrentTabType = tabType;
        }
    }
}
