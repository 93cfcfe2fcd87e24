/*
 * Base contract for every plug-in. It covers tree category and name, main view and host, logger
 * and dispatcher, working and loading flags, BAT test hooks and plug-in update checks. It extends
 * INotifyPropertyChanged, so bound UI can follow the settable flags when implementations raise
 * PropertyChanged, and IDisposable. IDeviceHost, IDevicePlugin and IDiscHost build on it.
 */
using System;
using System.ComponentModel;
using Kies.Interface.Util;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// Define interface of common plugin.
    /// </summary>
    public interface IPlugin : INotifyPropertyChanged, IDisposable
    {
        PluginCategoryEnum CategoryType { get; }
        string PluginCategoryName { get; set; }
        int OrderInCategory { get; }

        string PluginName { get; set; }
        IPluginInfo PluginInfo { get; set; }

        string PluginTreeIconPath { get; set; }
        string PluginTreeSelectedIconPath { get; set; }

        UserControl MainView { get; set; }
        IPluginHost PluginHost { get; set; }

        ILogger KiesLogger { get; }
        /// <summary>
        /// WPF controls such as MainView and ContextMenu may only be touched from the thread that
        /// created them. A Dispatcher lets other threads queue work onto a UI thread.
        /// </summary>
        Dispatcher Dispatcher { get; }
        ContextMenu ContextMenu { get; }

        bool IsWorking { get; set; }                // plugin has a task in the progress

        bool IsServiceAvailable { get; set; }       // available service or not

        string StatusBarMessage { get; set; }

        bool IsPluginTreeItemSelected { get; set; }

        bool IsLoading { get; set; }

        bool IsLoadingNonCancelable { get; set; }

        void DragOver(object dropInfo);

        void Drop(object dropInfo);

        bool OnReceivePluginMessage(object param);

        // LoadPlugin is called when plugin is activated.
        void LoadPlugin();

        // UnloadPlugin is called when plugin is inactivated.
        void UnloadPlugin();

        void OnPluginTreeItemSelected(bool isSelected);

        bool IsReadyToClose();

        void SetModeChange();


        Visibility Visibility { get; set; }
        bool IsTaskWorking { get; set; }

        bool DoBasicTest(ActionRequest request);

        string BatActionID { get; set; }
        /// <summary>
        /// This takes BATAction codes such as DevMusic_Play 911. BatActionID above is a separate
        /// string member.
        /// </summary>
        BATAction BatAction { get; set; }
        
        
        // Update check
        bool IsPluginUpdateChecked { get; set; }
        bool IsExistPluginUpdate { get; set; }
        void StartCheckPluginUpdateThread();
        void CheckPluginUpdate();  
    }
}
