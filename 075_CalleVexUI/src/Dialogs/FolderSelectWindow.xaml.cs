/*
 * A folder-picker panel shown inside a SubFrame, showing a folder tree and a location text box
 * that follows the tree's selection. The constructor seeds the tree and the starting path. Loaded
 * shows that path and subscribes to widget events, and Unloaded unsubscribes. When a device
 * disconnects, the tree is rebuilt from the current location. Save stores the selected folder in
 * SelectItem, and Cancel does not. Both buttons set Result and close the SubFrame, so the caller
 * must set SubFrameInstance before either is clicked.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// FolderSelectWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderSelectWindow : UserControl
    {
        private bool _result;
        public SubFrame SubFrameInstance { get; set; }
        public string initPath;
        private WidgetEventHandler _widgetEventHandler;

        public string SelectItem { get; set; }

        public bool Result
        {
            get { return _result; }
        }

        /// <summary>
        /// If fullPath is not an existing directory, initPath becomes empty and Loaded shows a
        /// blank location. The tree still receives fullPath unchanged as its start folder.
        /// </summary>
        public FolderSelectWindow(string fullPath, string deviceName)
        {
            InitializeComponent();
            if (!Directory.Exists(fullPath))
            {
                initPath = string.Empty;
            }
            else
            {
                initPath = fullPath;
            }
            ui_trvFolderTree.Focusable = false;
            ui_trvFolderTree.SetStartFolder(fullPath, deviceName);
            ui_trvFolderTree.SelectedItemChanged += TrvFolderTree_SelectedItemChanged;
            this.Loaded += FolderSelectWindow_Loaded;
            this.Unloaded += FolderSelectWindow_Unloaded;
        }

        private void FolderSelectWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ui_txbLocation.Text = this.initPath;
            
            if (ui_trvFolderTree.SelectedItem != null)
            {
                (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
            }

            // The subscription is added on Loaded and removed on Unloaded. The same delegate field
            // is used for both, so the same handler comes off that was put on, and no events
            // arrive while the panel is out of the visual tree.
            _widgetEventHandler += WidgetEventHandler;
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        private void FolderSelectWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            _widgetEventHandler -= WidgetEventHandler;
        }

        private void WidgetEventHandler(object sender, WidgetEventArgs args)
        {
            if (args.EventName == WidgetEventName.Devicedisconnected)
            {
                // The location is cleared here, on the raising thread, when its folder no longer
                // exists. The tree rebuild is then queued on the dispatcher, restarting from the
                // remaining path or from empty.
                if (!Directory.Exists(ui_txbLocation.Text))
                {
                    ui_txbLocation.Text = string.Empty;
                }
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ui_trvFolderTree.SetStartFolder(this.ui_txbLocation.Text, string.Empty);
                    if (ui_trvFolderTree.SelectedItem != null)
                    {
                        (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
                    }
                }));
            }
        }

        private void TrvFolderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null or empty selection leaves the previously shown path in the text box.
            string selectedPath = ui_trvFolderTree.GetSelectedFolders();
            if (!string.IsNullOrEmpty(selectedPath))
                ui_txbLocation.Text = selectedPath;
        }

        private void ui_btnSave_Click(object sender, RoutedEventArgs e)
        {
            SelectItem = ui_trvFolderTree.GetSelectedFolders();
            // Only null is rejected. The error box is shown and the panel stays open, so Result
            // keeps its earlier value.
            if (SelectItem == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_SELECT_ERROR, Res.CMN_Ok, MessageBoxOption.OK);
                return;
            }
            _result = true;
            SubFrameInstance.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Result is false unless Save got a non-null folder, so callers can read it after
            // Close to tell Save from Cancel.
            _result = false;
            SubFrameInstance.Close();
        }

    }
}
