namespace Kies.Plugin.Properties {
    
    
    /// <summary>
    /// The photo manager's user settings: list columns and their widths, the last sort, the list
    /// or thumbnail view, and the slide show options.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList PhotoColumnHeader {
            get {
                return ((global::System.Collections.ArrayList)(this["PhotoColumnHeader"]));
            }
            set {
                this["PhotoColumnHeader"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList PhotoColumnHeaderSize {
            get {
                return ((global::System.Collections.ArrayList)(this["PhotoColumnHeaderSize"]));
            }
            set {
                this["PhotoColumnHeaderSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList PhotoSortedItemListTemp {
            get {
                return ((global::System.Collections.ArrayList)(this["PhotoSortedItemListTemp"]));
            }
            set {
                this["PhotoSortedItemListTemp"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public byte PhotoListViewType {
            get {
                return ((byte)(this["PhotoListViewType"]));
            }
            set {
                this["PhotoListViewType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SlideShowAnimationInterval {
            get {
                return ((int)(this["SlideShowAnimationInterval"]));
            }
            set {
                this["SlideShowAnimationInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SlideShowAnimationType {
            get {
                return ((int)(this["SlideShowAnimationType"]));
            }
            set {
                this["SlideShowAnimationType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SlideShowIsRepeat {
            get {
                return ((int)(this["SlideShowIsRepeat"]));
            }
            set {
                this["SlideShowIsRepeat"] = value;
            }
        }
    }
}
