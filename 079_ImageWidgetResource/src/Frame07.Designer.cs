#pragma warning disable 1591

namespace ImageWidgetResource {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Frame07 {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        public Frame07() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ImageWidgetResource.Frame07", typeof(Frame07).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string bStretch {
            get {
                return ResourceManager.GetString("bStretch", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap center_bottom {
            get {
                object obj = ResourceManager.GetObject("center_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap center_top {
            get {
                object obj = ResourceManager.GetObject("center_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap frame7_thumb {
            get {
                object obj = ResourceManager.GetObject("frame7_thumb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap left_bottom {
            get {
                object obj = ResourceManager.GetObject("left_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string left_bottom_start {
            get {
                return ResourceManager.GetString("left_bottom_start", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap left_middle {
            get {
                object obj = ResourceManager.GetObject("left_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap left_top {
            get {
                object obj = ResourceManager.GetObject("left_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string left_top_start {
            get {
                return ResourceManager.GetString("left_top_start", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap right_bottom {
            get {
                object obj = ResourceManager.GetObject("right_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string right_bottom_start {
            get {
                return ResourceManager.GetString("right_bottom_start", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap right_middle {
            get {
                object obj = ResourceManager.GetObject("right_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap right_top {
            get {
                object obj = ResourceManager.GetObject("right_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string right_top_start {
            get {
                return ResourceManager.GetString("right_top_start", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
