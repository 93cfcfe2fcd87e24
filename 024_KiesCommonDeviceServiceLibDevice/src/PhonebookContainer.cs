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
        RequestedToDENG,
        // Names that the device data service (024/107) uses.
        LOAD = 4,
        DB_READ = 5,
        table_load_after = 6,
        SelectAll = 7,
        SAVE_BEFORE = 8,
        SAVE_AFTER = 9,
        EXCEPTION = 10,
        DDAY_STATE = 11,
        Active = 12,
        // The PIMS debug view's (008) three areas: tables loaded, read and changed by a save.
        DS_LOAD_STATE = LOAD,
        DS_READ_STATE = DB_READ,
        DS_CHANGE_STATE = SAVE_AFTER,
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
