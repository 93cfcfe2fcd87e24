namespace Kies.Plugin.DeviceEbook.Properties
{
    // The e-book plug-in's user settings: the column layout and the sort of the list.
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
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
        public global::System.Collections.ArrayList DeviceEbookSortedItemListTemp
        {
            get
            {
                return ((global::System.Collections.ArrayList)(this["DeviceEbookSortedItemListTemp"]));
            }
            set
            {
                this["DeviceEbookSortedItemListTemp"] = value;
            }
        }
    }
}
