using System.Windows.Controls;
using System.Windows;

namespace CalleVex.UI.Events
{
    /// <summary>
    /// General is 0 and the default tab value; Update is last at 4.
    /// </summary>
    public enum SettingTabList { General, Background, WidgetManager, ToWeb, Update,
        tabToWeb = ToWeb,
        // Names the main stage's settings window uses for the same tabs.
        Apperance = Background, Widget = WidgetManager, Service = ToWeb,
        // Names the main stage (092) opens the settings with.
        GeneralSetting = General, SoftwareUpdate = Update }

}
