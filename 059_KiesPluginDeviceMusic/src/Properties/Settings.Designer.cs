namespace Kies.Plugin.DeviceMusic.Properties
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    // The device music plug-in's user settings: the column layout, the sort and the last save folder.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList DeviceMusicSortedItemListTemp
        {
            get
            {
                return ((global::System.Collections.ArrayList)(this["DeviceMusicSortedItemListTemp"]));
            }
            set
            {
                this["DeviceMusicSortedItemListTemp"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList ColumnHeaders
        {
            get
            {
                return ((global::System.Collections.ArrayList)(this["ColumnHeaders"]));
            }
            set
            {
                this["ColumnHeaders"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.ArrayList ColumnHeaderSize
        {
            get
            {
                return ((global::System.Collections.ArrayList)(this["ColumnHeaderSize"]));
            }
            set
            {
                this["ColumnHeaderSize"] = value;
            }
        }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentSaveDirectoryMusic
        {
            get
            {
                return ((string)(this["RecentSaveDirectoryMusic"]));
            }
            set
            {
                this["RecentSaveDirectoryMusic"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired
        {
            get
            {
                return ((bool)(this["UpgradeRequired"]));
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }
        
            }
}
