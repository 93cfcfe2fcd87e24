namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the CD rip and CD burn widgets and the device browser read.
    /// </summary>
    public partial class Res {

        public static string CTM_MusicArtist {
            get {
                return ResourceManager.GetString("CTM_MusicArtist", resourceCulture);
            }
        }

        public static string CTM_Path {
            get {
                return ResourceManager.GetString("CTM_Path", resourceCulture);
            }
        }

        public static string CTM_Folder {
            get {
                return ResourceManager.GetString("CTM_Folder", resourceCulture);
            }
        }

        public static string PCW_ColumnSetting {
            get {
                return ResourceManager.GetString("PCW_ColumnSetting", resourceCulture);
            }
        }

        // Keys that the video editor's open dialogs read.
        public static string CTM_Media {
            get {
                return ResourceManager.GetString("CTM_Media", resourceCulture);
            }
        }

        public static string CTM_ImageFile {
            get {
                return ResourceManager.GetString("CTM_ImageFile", resourceCulture);
            }
        }

        // Keys that the calendar widget reads for its repeat choices.
        public static string SCH_Once {
            get {
                return ResourceManager.GetString("SCH_Once", resourceCulture);
            }
        }

        public static string SCH_EveryDayOfWeek {
            get {
                return ResourceManager.GetString("SCH_EveryDayOfWeek", resourceCulture);
            }
        }

        public static string SCH_EveryMonthDay {
            get {
                return ResourceManager.GetString("SCH_EveryMonthDay", resourceCulture);
            }
        }

        // Keys that the contents manager widget reads.
        public static string CTM_LibraryArtWork {
            get {
                return ResourceManager.GetString("CTM_LibraryArtWork", resourceCulture);
            }
        }
    }
}
