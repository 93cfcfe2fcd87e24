using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public delegate void Debug_OnTableLoadedHandler(string tableName, List<IDataItem> list, Debug_TableState tableState);

    /// <summary>
    /// The values run 0 to 3 in declaration order.
    /// </summary>
    public enum Debug_TableState
    {
        None = 0,
        Loaded,
        SavedToDB,
        RequestedToDENG
    }

    public enum PhonebookLoadingType
    {
        /// <summary>
        /// NONE is 2, which is distinct from Default (0). Code meaning "no loading mode" must test
        /// for NONE.
        /// </summary>
        Default = 0,
        PhotoFullSizeLoading,
        NONE,
    }

    public interface IPhonebookDataContainer
    {
        PhonebookLoadingType LoadingType { get; set; }
    }
}
