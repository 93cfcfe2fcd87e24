using System;

namespace Kies.Plugin.AStore.Controllers
{
    public class ChangingTabArgs : EventArgs
    {
        public readonly TabTypes CurrentTabType;
        public ChangingTabArgs(TabTypes tabType)
        {
            this.CurrentTabType = tabType;
        }
    }
}
