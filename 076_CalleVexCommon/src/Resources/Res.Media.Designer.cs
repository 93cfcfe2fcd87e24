namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the media library (CalleVex.Media) reads.
    /// </summary>
    public partial class Res {

        public static string CTM_LocationName {
            get {
                return ResourceManager.GetString("CTM_LocationName", resourceCulture);
            }
        }

        public static string CTM_Latitude {
            get {
                return ResourceManager.GetString("CTM_Latitude", resourceCulture);
            }
        }

        public static string CTM_Longitude {
            get {
                return ResourceManager.GetString("CTM_Longitude", resourceCulture);
            }
        }

        public static string CTM_GPSTagVersion {
            get {
                return ResourceManager.GetString("CTM_GPSTagVersion", resourceCulture);
            }
        }

        public static string CTM_NotAvailable {
            get {
                return ResourceManager.GetString("CTM_NotAvailable", resourceCulture);
            }
        }
    }
}
