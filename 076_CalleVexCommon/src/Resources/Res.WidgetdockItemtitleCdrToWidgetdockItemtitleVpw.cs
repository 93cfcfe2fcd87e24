/*
 * Exposes localized titles for widget-dock items as static string properties. Each getter asks the
 * class's ResourceManager for the string whose key equals the property name, using
 * resourceCulture; when that culture is null, ResourceManager uses the current UI culture. Results
 * are not cached here, so every read performs a fresh lookup and reflects the culture in effect at
 * that moment.
 */
namespace CalleVex.Common.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Res {

        /// <summary>
        /// The key string has to match an entry in the resources exactly. GetString returns null
        /// when no entry with that name exists, so a typo shows up as a null title rather than an
        /// exception.
        /// </summary>
        public static string WIDGETDOCK_ITEMTITLE_CDR {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_CDR", resourceCulture);
            }
        }

        /// <summary>
        /// Each property keeps its key identical to its own name, so renaming a property without
        /// renaming its key, or the reverse, breaks that pairing.
        /// </summary>
        public static string WIDGETDOCK_ITEMTITLE_CHW {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_CHW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_CTM
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_CTM", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_FWU
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_FWU", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_ICW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_ICW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_IEW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_IEW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_IVW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_IVW", resourceCulture);
            }
        }

        /// <summary>
        /// When the chosen culture has no translation for this key, ResourceManager falls back to
        /// the neutral resources' string.
        /// </summary>
        public static string WIDGETDOCK_ITEMTITLE_MEM
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_MEM", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_MMW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_MMW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_MPW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_MPW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_MSW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_MSW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_MYD
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_MYD", resourceCulture);
            }
        }

        /// <summary>
        /// This key has a longer suffix than the three-letter ones but is looked up in the same
        /// way.
        /// </summary>
        public static string WIDGETDOCK_ITEMTITLE_GARTENIX
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_GARTENIX", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_PHB
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_PHB", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_POC
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_POC", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_SCH
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_SCH", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_SET
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_SET", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_TAB
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_TAB", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_VCW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_VCW", resourceCulture);
            }
        }

        public static string WIDGETDOCK_ITEMTITLE_VEW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_VEW", resourceCulture);
            }
        }

        /// <summary>
        /// Like the others, this performs a fresh lookup on each read, so callers that display it
        /// must read it again after a culture change to show the new text.
        /// </summary>
        public static string WIDGETDOCK_ITEMTITLE_VPW
        {
            get
            {
                return ResourceManager.GetString("WIDGETDOCK_ITEMTITLE_VPW", resourceCulture);
            }
        }

    }
}
