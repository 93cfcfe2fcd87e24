namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the store widgets (018, 094, 067, 035) read.
    /// </summary>
    public partial class Res {
    

        public static string GARTENIX_Download_Status {
            get {
                return ResourceManager.GetString("GARTENIX_Download_Status", resourceCulture);
            }
        }

        public static string GARTENIX_Downloaded_State {
            get {
                return ResourceManager.GetString("GARTENIX_Downloaded_State", resourceCulture);
            }
        }

        public static string GARTENIX_Downloading_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Downloading_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Downloading_Count {
            get {
                return ResourceManager.GetString("GARTENIX_Downloading_Count", resourceCulture);
            }
        }

        public static string GARTENIX_Downloading_State {
            get {
                return ResourceManager.GetString("GARTENIX_Downloading_State", resourceCulture);
            }
        }

        public static string GARTENIX_ID_PWD_Confirm {
            get {
                return ResourceManager.GetString("GARTENIX_ID_PWD_Confirm", resourceCulture);
            }
        }

        public static string GARTENIX_Id_AdditionalWord {
            get {
                return ResourceManager.GetString("GARTENIX_Id_AdditionalWord", resourceCulture);
            }
        }

        public static string GARTENIX_IsNotSupported_Contents {
            get {
                return ResourceManager.GetString("GARTENIX_IsNotSupported_Contents", resourceCulture);
            }
        }

        public static string GARTENIX_IssuseLicense_Error {
            get {
                return ResourceManager.GetString("GARTENIX_IssuseLicense_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Loading {
            get {
                return ResourceManager.GetString("GARTENIX_Loading", resourceCulture);
            }
        }

        public static string GARTENIX_Logging {
            get {
                return ResourceManager.GetString("GARTENIX_Logging", resourceCulture);
            }
        }

        public static string GARTENIX_Logging_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Logging_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Login_For_Adult {
            get {
                return ResourceManager.GetString("GARTENIX_Login_For_Adult", resourceCulture);
            }
        }

        public static string GARTENIX_Login_Streaming {
            get {
                return ResourceManager.GetString("GARTENIX_Login_Streaming", resourceCulture);
            }
        }

        public static string GARTENIX_MainDescription {
            get {
                return ResourceManager.GetString("GARTENIX_MainDescription", resourceCulture);
            }
        }

        public static string GARTENIX_Not_SreamingList {
            get {
                return ResourceManager.GetString("GARTENIX_Not_SreamingList", resourceCulture);
            }
        }

        public static string GARTENIX_Service_Unusable {
            get {
                return ResourceManager.GetString("GARTENIX_Service_Unusable", resourceCulture);
            }
        }

        public static string GARTENIX_Session_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Session_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Support_Phone {
            get {
                return ResourceManager.GetString("GARTENIX_Support_Phone", resourceCulture);
            }
        }
    }
}
