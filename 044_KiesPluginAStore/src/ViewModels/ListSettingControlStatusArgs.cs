/*
 * Holds a list-settings control's status plus a sort code, option code and display mode, all as
 * public fields.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    public class ListSettingControlStatusArgs
    {
        public ListSettingControlStatus Status;

        /// <summary>
        /// <see href="AStoreListSortType"/>
        /// </summary>
        public string SortByCode;

        public string OptionCode;

        public double DisplayMode;
    }
}
