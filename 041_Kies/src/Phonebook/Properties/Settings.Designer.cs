namespace Phonebook.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDetailViewDebugMode {
            get {
                return ((bool)(this["IsDetailViewDebugMode"]));
            }
            set {
                this["IsDetailViewDebugMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDetailViewVisible {
            get {
                return ((bool)(this["IsDetailViewVisible"]));
            }
            set {
                this["IsDetailViewVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AskWhenUserCanclegetFromPCFile {
            get {
                return ((bool)(this["AskWhenUserCanclegetFromPCFile"]));
            }
            set {
                this["AskWhenUserCanclegetFromPCFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AskWhenUserDeletePhonebookItem {
            get {
                return ((bool)(this["AskWhenUserDeletePhonebookItem"]));
            }
            set {
                this["AskWhenUserDeletePhonebookItem"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDetailViewGuidedForTheFirstTime {
            get {
                return ((bool)(this["IsDetailViewGuidedForTheFirstTime"]));
            }
            set {
                this["IsDetailViewGuidedForTheFirstTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseLocalServiceAsDeviceService {
            get {
                return ((bool)(this["UseLocalServiceAsDeviceService"]));
            }
            set {
                this["UseLocalServiceAsDeviceService"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ascending")]
        public global::System.ComponentModel.ListSortDirection XCreaseSortType {
            get {
                return ((global::System.ComponentModel.ListSortDirection)(this["XCreaseSortType"]));
            }
            set {
                this["XCreaseSortType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int XTypeSortType {
            get {
                return ((int)(this["XTypeSortType"]));
            }
            set {
                this["XTypeSortType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("listview")]
        public string SelectedViewType {
            get {
                return ((string)(this["SelectedViewType"]));
            }
            set {
                this["SelectedViewType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentlyOpenedFiles {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentlyOpenedFiles"]));
            }
            set {
                this["RecentlyOpenedFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RecentlyOpenedFileRemoveAskNotAgain {
            get {
                return ((bool)(this["RecentlyOpenedFileRemoveAskNotAgain"]));
            }
            set {
                this["RecentlyOpenedFileRemoveAskNotAgain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ColumnSettingInfo {
            get {
                return ((string)(this["ColumnSettingInfo"]));
            }
            set {
                this["ColumnSettingInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MergeViewColumnSettingInfo {
            get {
                return ((string)(this["MergeViewColumnSettingInfo"]));
            }
            set {
                this["MergeViewColumnSettingInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ascending")]
        public global::System.ComponentModel.ListSortDirection MergeListSortedType {
            get {
                return ((global::System.ComponentModel.ListSortDirection)(this["MergeListSortedType"]));
            }
            set {
                this["MergeListSortedType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MessageExceptSomeAccountAskNotAgain {
            get {
                return ((bool)(this["MessageExceptSomeAccountAskNotAgain"]));
            }
            set {
                this["MessageExceptSomeAccountAskNotAgain"] = value;
            }
        }
    }
}
