namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the shared controls and dialogs (CalleVex.UI) read.
    /// </summary>
    public partial class Res {

        public static string GARTENIX_Internet_Connect_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Internet_Connect_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Internet_Connect_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Internet_Connect_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Server_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Server_Error", resourceCulture);
            }
        }

        public static string GARTENIX_PWD_Confirm {
            get {
                return ResourceManager.GetString("GARTENIX_PWD_Confirm", resourceCulture);
            }
        }

        public static string GARTENIX_SSO_Error_Title {
            get {
                return ResourceManager.GetString("GARTENIX_SSO_Error_Title", resourceCulture);
            }
        }

        public static string GARTENIX_SSO_Decrypt_Error {
            get {
                return ResourceManager.GetString("GARTENIX_SSO_Decrypt_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Ready {
            get {
                return ResourceManager.GetString("GARTENIX_Ready", resourceCulture);
            }
        }

        public static string GARTENIX_No_User {
            get {
                return ResourceManager.GetString("GARTENIX_No_User", resourceCulture);
            }
        }

        public static string GARTENIX_Login_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Login_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Input_Pw {
            get {
                return ResourceManager.GetString("GARTENIX_Input_Pw", resourceCulture);
            }
        }

        public static string GARTENIX_Input_Id {
            get {
                return ResourceManager.GetString("GARTENIX_Input_Id", resourceCulture);
            }
        }

        public static string CTM_InsDel_SuccessFail {
            get {
                return ResourceManager.GetString("CTM_InsDel_SuccessFail", resourceCulture);
            }
        }

        public static string CTM_Information {
            get {
                return ResourceManager.GetString("CTM_Information", resourceCulture);
            }
        }
    }
}
