namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
    /// <summary>
    /// Column names of the phonebook table of the version-1.00 device database.
    /// </summary>
    public static class Phonebook100
    {
        /// <summary>The first phone number's column; TEL_NUM_1, TEL_NUM_2, ... follow.</summary>
        public const string DB_TEL_NUM_0 = "TEL_NUM_0";

        public static class db_ids
        {
            /// <summary>The column holding how many phone numbers the record has.</summary>
            public const string TEL_COUNT = "TEL_COUNT";
        }
    }
}
