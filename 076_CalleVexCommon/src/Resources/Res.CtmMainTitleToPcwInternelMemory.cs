namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the program reads and no other piece of this class holds.
    /// </summary>
    public partial class Res {

        public static string CTM_MainTitle {
            get {
                return ResourceManager.GetString("CTM_MainTitle", resourceCulture);
            }
        }

        public static string CTM_Photo_Image {
            get {
                return ResourceManager.GetString("CTM_Photo_Image", resourceCulture);
            }
        }

        public static string GARTENIX_MainTitle {
            get {
                return ResourceManager.GetString("GARTENIX_MainTitle", resourceCulture);
            }
        }

        public static string PCW_InternelMemory {
            get {
                return ResourceManager.GetString("PCW_InternelMemory", resourceCulture);
            }
        }
    }
}
