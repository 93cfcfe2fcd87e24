/*
 * Settings page for where downloaded audio, video and photo content is saved, and for an editable
 * list of service entries. The constructor wires each path text box so its tooltip mirrors its
 * text, then fills the boxes with default folders under the user's Documents folder. The browse
 * buttons replace a path only when the folder dialog is accepted. The plus and minus buttons edit
 * the shared data collection, and the first change to that collection binds it to the list view. A
 * static Instance gives other code one shared page, created on first use if none exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

using CalleVex.Common.Util;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// SettingStore.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingStore : Page
    {
        static SettingStore _instance;
        /// <summary>
        /// Created lazily on the first get, but every constructor call also overwrites the field,
        /// so the most recently built page is the one returned.
        /// </summary>
        public static SettingStore Instance
        {
            get { if (_instance == null) _instance = new SettingStore(); return _instance; }
            set
            {
                _instance = value;
            }
        }
        
        /// <summary>
        /// Entries shown in ui_lsvService; the list view reads them only after
        /// data_CollectionChanged first assigns this collection as its ItemsSource.
        /// </summary>
        public ObservableCollection<StoreListData> data = new ObservableCollection<StoreListData>();
        public SettingStore()
        {
            InitializeComponent();
            // The handlers are attached before the default texts below are set, so those defaults
            // also become the tooltips.
            ui_tbxAudioSavePath.TextChanged += new TextChangedEventHandler(ui_tbxAudioSavePath_TextChanged);
            ui_tbxVideoSavePath.TextChanged += new TextChangedEventHandler(ui_tbxVideoSavePath_TextChanged);
            ui_tbxImageSavePath.TextChanged += new TextChangedEventHandler(ui_tbxImageSavePath_TextChanged);
            Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Each default is the user's Documents folder with a fixed subpath appended; the
            // subpath supplies its own leading backslash.
            ui_tbxAudioSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Kies\Download\Audio";
            ui_tbxVideoSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Kies\Download\Video";
            ui_tbxImageSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+ @"\Kies\Download\Photo";

            data.CollectionChanged += new NotifyCollectionChangedEventHandler(data_CollectionChanged);
            _instance = this;
        }
        void ui_tbxImageSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxImageSavePath.ToolTip = ui_tbxImageSavePath.Text;
        }
        void ui_tbxVideoSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxVideoSavePath.ToolTip = ui_tbxVideoSavePath.Text;
        }
        void ui_tbxAudioSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxAudioSavePath.ToolTip = ui_tbxAudioSavePath.Text;
        }
        private void ui_btnAudioPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog dlg = new FolderBroswerDialog();
            dlg.Title = "Select Audio content download Folder";
            dlg.OKButtonText = Res.CMN_Ok;
            // The dialog is owned by the application's first window. A cancelled or closed dialog
            // leaves the current path unchanged.
            bool? result = dlg.ShowDialog(Application.Current.Windows[0]);
            if ((result == true) && (result != null))
            {
                ui_tbxAudioSavePath.Text = dlg.SelectedFolder;

            }
        }
        private void ui_btnVideoPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog dlg = new FolderBroswerDialog();
            dlg.Title = "Select Video content download Folder";
            dlg.OKButtonText = Res.CMN_Ok;
            bool? result = dlg.ShowDialog(Application.Current.Windows[0]);
            if ((result == true) && (result != null))
            {
                // Setting Text raises TextChanged, which also refreshes the tooltip to the chosen
                // folder.
                ui_tbxVideoSavePath.Text = dlg.SelectedFolder;

            }
        }

        private void ui_btnImagePath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog dlg = new FolderBroswerDialog();
            dlg.Title = "Select Photo content Download Folder";
            dlg.OKButtonText = Res.CMN_Ok;
            bool? result = dlg.ShowDialog(Application.Current.Windows[0]);
            if ((result == true) && (result != null))
            {
                ui_tbxImageSavePath.Text = dlg.SelectedFolder;
            }
        }

        //CP Name
        private void ui_btnPlus_Click(object sender, RoutedEventArgs e)
        {
            // A new entry starts unchecked, with a URL scheme prefix as its name for the user to
            // complete.
            data.Add(new StoreListData(false, "http://"));
            ui_lsvService.SelectedIndex = data.Count - 1;
            // UpdateLayout makes the list generate item containers now, so the new item's
            // ListBoxItem can be looked up right after.
            ui_lsvService.UpdateLayout();
            ui_lsvService.ScrollIntoView(ui_lsvService.SelectedItem);

            // If the container is still not generated, for example under virtualization, the
            // lookup yields null and no box gets focus.
            ListBoxItem item = ui_lsvService.ItemContainerGenerator.ContainerFromItem(ui_lsvService.SelectedItem) as ListBoxItem;
            if (item != null)
            {
                TextBox textbox = item.Template.FindName("ui_tbxCpName", item) as TextBox;
                if (textbox != null)
                {
                    textbox.Focus();
                }
            }
        }

        private void ui_btnMinus_Click(object sender, RoutedEventArgs e)
        {
            // Each removal also drops the item from SelectedItems, so index 0 is always the next
            // selected item and the loop stops when none are left.
            while (ui_lsvService.SelectedItems.Count != 0)
                data.Remove(ui_lsvService.SelectedItems[0] as StoreListData);

            // Selects the new last entry; on an empty list this is -1, which clears the selection.
            ui_lsvService.SelectedIndex = data.Count - 1;
            ui_lsvService.UpdateLayout();
            ui_lsvService.ScrollIntoView(ui_lsvService.SelectedItem);
        }
        void data_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Binds the collection on its first change; later changes assign the same reference
            // again.
            ui_lsvService.ItemsSource = data;
        }
    }
    #region data
    /// <summary>
    /// Row data for the service list: a use flag and a name. It raises no change notifications, so
    /// setting these properties from code does not refresh controls already bound to them.
    /// </summary>
    public class StoreListData
    {
        private bool _bIsUse;
        private string _strServiceName;

        public bool UseCheck { get { return _bIsUse; } set { _bIsUse = value; } }
        public string Name { get { return _strServiceName; } set { _strServiceName = value; } }

        public StoreListData(bool bUse, string strName)
        {
            _bIsUse = bUse;
            _strServiceName = strName;
        }
    }
    #endregion
}
