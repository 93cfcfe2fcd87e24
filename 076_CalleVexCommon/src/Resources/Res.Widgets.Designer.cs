namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the CD rip and CD burn widgets read.
    /// </summary>
    public partial class Res {

        public static string CTM_MusicArtist {
            get {
                return ResourceManager.GetString("CTM_MusicArtist", resourceCulture);
            }
        }

        public static string PCW_ColumnSetting {
            get {
                return ResourceManager.GetString("PCW_ColumnSetting", resourceCulture);
            }
        }
    }
}
