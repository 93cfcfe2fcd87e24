#pragma warning disable 1591

namespace StoreUI_ko_KR.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StoreUI_ko_KR.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string DEV_DANAL_DOMAIN {
            get {
                return ResourceManager.GetString("DEV_DANAL_DOMAIN", resourceCulture);
            }
        }
        internal static string DEV_IMAGE_DOMAIN {
            get {
                return ResourceManager.GetString("DEV_IMAGE_DOMAIN", resourceCulture);
            }
        }
        internal static string DEV_XAML_DOMAIN {
            get {
                return ResourceManager.GetString("DEV_XAML_DOMAIN", resourceCulture);
            }
        }
        internal static string MenuData {
            get {
                return ResourceManager.GetString("MenuData", resourceCulture);
            }
        }
        internal static string PAGE_ALBUM_ALBUMDETAILINFO {
            get {
                return ResourceManager.GetString("PAGE_ALBUM_ALBUMDETAILINFO", resourceCulture);
            }
        }
        internal static string PAGE_ARTIST_ARTIST {
            get {
                return ResourceManager.GetString("PAGE_ARTIST_ARTIST", resourceCulture);
            }
        }
        internal static string PAGE_DOWNLOAD_DOWNLOAD {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOAD_DOWNLOAD", resourceCulture);
            }
        }
        internal static string PAGE_EVENT_EVENTPROCESS {
            get {
                return ResourceManager.GetString("PAGE_EVENT_EVENTPROCESS", resourceCulture);
            }
        }
        internal static string PAGE_FAQ_FAQDETAIL {
            get {
                return ResourceManager.GetString("PAGE_FAQ_FAQDETAIL", resourceCulture);
            }
        }
        internal static string PAGE_GENRE_GENRE {
            get {
                return ResourceManager.GetString("PAGE_GENRE_GENRE", resourceCulture);
            }
        }
        internal static string PAGE_MACHINE_MACHINE {
            get {
                return ResourceManager.GetString("PAGE_MACHINE_MACHINE", resourceCulture);
            }
        }
        internal static string PAGE_MACHINE_MACHINEPC {
            get {
                return ResourceManager.GetString("PAGE_MACHINE_MACHINEPC", resourceCulture);
            }
        }
        internal static string PAGE_MEMBER_CART {
            get {
                return ResourceManager.GetString("PAGE_MEMBER_CART", resourceCulture);
            }
        }
        internal static string PAGE_MEMBER_CASHPOINT {
            get {
                return ResourceManager.GetString("PAGE_MEMBER_CASHPOINT", resourceCulture);
            }
        }
        internal static string PAGE_MEMBER_COUPON {
            get {
                return ResourceManager.GetString("PAGE_MEMBER_COUPON", resourceCulture);
            }
        }
        internal static string PAGE_MEMBER_MYPURCHASE {
            get {
                return ResourceManager.GetString("PAGE_MEMBER_MYPURCHASE", resourceCulture);
            }
        }
        internal static string PAGE_MUSICVIDEO_MUSICVIDEO {
            get {
                return ResourceManager.GetString("PAGE_MUSICVIDEO_MUSICVIDEO", resourceCulture);
            }
        }
        internal static string PAGE_MUSICVIDEO_MUSICVIDEODETAIL {
            get {
                return ResourceManager.GetString("PAGE_MUSICVIDEO_MUSICVIDEODETAIL", resourceCulture);
            }
        }
        internal static string PAGE_NOTICE_NOTICE {
            get {
                return ResourceManager.GetString("PAGE_NOTICE_NOTICE", resourceCulture);
            }
        }
        internal static string PAGE_PHONE_LIVEBELL {
            get {
                return ResourceManager.GetString("PAGE_PHONE_LIVEBELL", resourceCulture);
            }
        }
        internal static string PAGE_POLL_ALBUM {
            get {
                return ResourceManager.GetString("PAGE_POLL_ALBUM", resourceCulture);
            }
        }
        internal static string PAGE_POLL_MUSICVIDEO {
            get {
                return ResourceManager.GetString("PAGE_POLL_MUSICVIDEO", resourceCulture);
            }
        }
        internal static string PAGE_POPULAR_POPULARLIST {
            get {
                return ResourceManager.GetString("PAGE_POPULAR_POPULARLIST", resourceCulture);
            }
        }
        internal static string PAGE_PURCHASE_DEVICE {
            get {
                return ResourceManager.GetString("PAGE_PURCHASE_DEVICE", resourceCulture);
            }
        }
        internal static string PAGE_RECOMMEND_LIST {
            get {
                return ResourceManager.GetString("PAGE_RECOMMEND_LIST", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_ALBUM {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_ALBUM", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_ARTISTS {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_ARTISTS", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_BELL {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_BELL", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_LIVEBELL {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_LIVEBELL", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_MOVIE {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_MOVIE", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_MUSICVIDEO {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_MUSICVIDEO", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_RESULT {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_RESULT", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_RING {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_RING", resourceCulture);
            }
        }
        internal static string PAGE_SEARCH_SONG {
            get {
                return ResourceManager.GetString("PAGE_SEARCH_SONG", resourceCulture);
            }
        }
        internal static string PAGE_SERVICE_AGREEMENT {
            get {
                return ResourceManager.GetString("PAGE_SERVICE_AGREEMENT", resourceCulture);
            }
        }
        internal static string PAGE_SERVICE_SERVICE {
            get {
                return ResourceManager.GetString("PAGE_SERVICE_SERVICE", resourceCulture);
            }
        }
        internal static string PAGE_SERVICE_STOREAGREEMENT {
            get {
                return ResourceManager.GetString("PAGE_SERVICE_STOREAGREEMENT", resourceCulture);
            }
        }
        internal static string PAGE_VIDEO_VIDEOLIST {
            get {
                return ResourceManager.GetString("PAGE_VIDEO_VIDEOLIST", resourceCulture);
            }
        }
        internal static string REAL_DANAL_DOMAIN {
            get {
                return ResourceManager.GetString("REAL_DANAL_DOMAIN", resourceCulture);
            }
        }
        internal static string REAL_IMAGE_DOMAIN {
            get {
                return ResourceManager.GetString("REAL_IMAGE_DOMAIN", resourceCulture);
            }
        }
        internal static string REAL_XAML_DOMAIN {
            get {
                return ResourceManager.GetString("REAL_XAML_DOMAIN", resourceCulture);
            }
        }
        internal static string REGISTRY_ROOT {
            get {
                return ResourceManager.GetString("REGISTRY_ROOT", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
