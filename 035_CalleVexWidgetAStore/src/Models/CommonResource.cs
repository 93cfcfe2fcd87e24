/*
 * Exposes the string resources and store settings as static properties shared across the widget.
 * Both backing objects are created when the class is first used, so the getters return non-null
 * until a setter assigns null.
 */
namespace CalleVex.Widget.AStore.Models
{
    /// <summary>
    /// CommonResource
    /// </summary>
    public static class CommonResource
    {
        #region Fields

        private static StringResource stringResource = new StringResource();
        private static StoreCommon storeCommon = new StoreCommon();

        #endregion Fields

        #region Properties common

        /// <summary>
        /// Flag for callers to record that StringResource has been filled; nothing in this class
        /// sets it.
        /// </summary>
        public static bool IsLoadedStringResource { get; set; }

        public static StringResource StringResource
        {
            get { return stringResource; }
            set { stringResource = value; }
        }

        public static StoreCommon StoreCommon
        {
            get { return storeCommon; }
            set { storeCommon = value; }
        }

        #endregion Properties common
    }
}
