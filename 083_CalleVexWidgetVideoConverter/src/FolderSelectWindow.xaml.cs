/*
 * Folder-picker panel hosted in a SubFrame: picking a folder in the directory tree updates the
 * location text box, and Save or Cancel records Result and closes the owning frame. The caller
 * must set SubFrameInstance before either button is clicked, then read SelectItem and Result after
 * the frame closes. While loaded, the panel listens for DeviceChanged widget events and rebuilds
 * the tree from the current location, and it unsubscribes on unload.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// FolderSelectWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FolderSelectWindow : UserControl
    {
        private SubFrame _subFrameInstance;
        private String _selectItem;
        private bool _result = false;
        public String initPath;

        public SubFrame SubFrameInstance
        {
            get { return _subFrameInstance; }
            set { _subFrameInstance = value; }
        }

        public String SelectItem
        {
            get { return _selectItem; }
            set { _selectItem = value; }
        }

        public bool Result
        {
            get { return _result; }
        }

        private WidgetEventHandler _widgetEventHandler;

        /// <summary>
        /// initPath keeps fullPath only when that directory exists, and otherwise becomes empty; it
        /// fills the text box on load. The tree still receives fullPath as given.
        /// </summary>
        public FolderSelectWindow(String fullPath, String deviceName)
        {
            InitializeComponent();
            if (!Directory.Exists(fullPath))
            {
                initPath = String.Empty;
            }
            else
            {
                initPath = fullPath;
            }

            this.ui_trvFolderTree.Focusable = false;
            this.ui_trvFolderTree.SetStartFolder(fullPath, deviceName);
            this.ui_trvFolderTree.SelectedItemChanged += TrvFolderTree_SelectedItemChanged;
            this.Loaded += FolderSelectWindow_Loaded;
            this.Unloaded += FolderSelectWindow_Unloaded;
        }

        void FolderSelectWindow_Loaded(object sender, RoutedEventArgs e)
        {
            double txb_Use_Width = 270;

            // ActualWidth is only known after layout, which is why this runs in Loaded; a 70-wide
            // label leaves 270 - 70 = 200 for the text box.
            ui_txbLocation.Width = txb_Use_Width - TBlock_Location.ActualWidth;
            ui_txbLocation.Text = this.initPath;

            if (ui_trvFolderTree.SelectedItem != null)
            {
                (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
            }
            // Subscribing on Loaded and removing on Unloaded pairs each subscription with its
            // removal, so an unloaded panel stops getting widget events.
            _widgetEventHandler += WidgetEventHandler;
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        void FolderSelectWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            _widgetEventHandler -= WidgetEventHandler;
        }

        void WidgetEventHandler(object sender, WidgetEventArgs args)
        {

            switch (args.EventName)
            {
                case WidgetEventName.DeviceChanged:

                    // A location whose folder has disappeared, for example after a device change,
                    // is cleared so the tree restarts from an empty start folder.
                    if (!Directory.Exists(ui_txbLocation.Text))
                    {
                        ui_txbLocation.Text = string.Empty;
                    }
                    // The rebuild is queued on the panel's dispatcher instead of running inside
                    // the event call.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        ui_trvFolderTree.SetStartFolder(ui_txbLocation.Text, string.Empty);
                        
                        if (ui_trvFolderTree.SelectedItem != null)
                        {
                            (ui_trvFolderTree.SelectedItem as DirectoryTreeViewItem).BringIntoView();
                        }
                    }));

                    break;
                default:
                    break;
            }
        }

        private void TrvFolderTree_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            string selectItem = this.ui_trvFolderTree.GetSelectedFolders();

            // A null or empty selection leaves the previously shown location unchanged.
            if (!string.IsNullOrEmpty(selectItem))
            {
                this.ui_txbLocation.Text = selectItem;
            }
        }

        private void ui_btnSave_Click(Object sender, RoutedEventArgs e)
        {
            this.SelectItem = this.ui_trvFolderTree.GetSelectedFolders();

            // Only null is rejected, which shows the error message and keeps the panel open; any
            // non-null string is accepted.
            if (this.SelectItem == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.VCW_SELECT_ERROR, Res.CMN_Ok, MessageBoxOption.Normal);
                return;
            }

            // Result is set before Close, so code reading it after the frame closes sees true.
            this._result = true;
            this.SubFrameInstance.Close();
        }

        private void ui_btnCancel_Click(Object sender, RoutedEventArgs e)
        {
            this._result = false;
            this.SubFrameInstance.Close();
        }

    }
}
