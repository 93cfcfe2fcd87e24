namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// The resources that the whole plug-in shares: the text table and the store's common
    /// settings (each filled in place when the store answers), whether the text table has been
    /// loaded, and the random key sent with the start request.
    /// </summary>
    public static class CommonResource
    {
        private static StringResource _stringResource = new StringResource();
        private static StoreCommon _storeCommon = new StoreCommon();

        public static StringResource StringResource
        {
            get { return _stringResource; }
            set { _stringResource = value; }
        }

        public static StoreCommon StoreCommon
        {
            get { return _storeCommon; }
            set { _storeCommon = value; }
        }

        public static bool IsLoadedStringResource { get; set; }

        public static string RandomKey { get; set; }
    }
}
