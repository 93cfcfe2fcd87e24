/*
 * A settings page holds a list of entries, each with a use flag and a name, and three download
 * folder paths for audio, video and photo content. The page is shared as one object through
 * Instance, which the settings window can set to null. The public constructor also registers
 * itself, so the newest page is the one Instance returns. Entries live in the observable data
 * collection, which is bound to the list the first time it changes. The plus and minus buttons
 * edit that collection, then move the selection and scroll it into view.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using CalleVex.Widget.Properties;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;


namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// SettingStore.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingStore : Page
    {
        //싱글톤 패턴
        private static SettingStore _instance = null;
        /// <summary>
        /// The getter creates the page on the first read when none exists, and assigning null lets
        /// the next read build a new one.
        /// </summary>
        public static SettingStore Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingStore();
                }

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public ObservableCollection<StoreListData> data = new ObservableCollection<StoreListData>();

        /// <summary>
        /// The TextChanged handlers are attached before the default paths are set, so those
        /// defaults already get matching tooltips. Each default path is the user's documents folder
        /// followed by a fixed download subfolder and a folder for its content type.
        /// </summary>
        public SettingStore()
        {
            InitializeComponent();

            ui_tbxAudioSavePath.TextChanged += ui_tbxAudioSavePath_TextChanged;
            ui_tbxVideoSavePath.TextChanged += ui_tbxVideoSavePath_TextChanged;
            ui_tbxImageSavePath.TextChanged += ui_tbxImageSavePath_TextChanged;
            string ss = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ui_tbxAudioSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Kies\\Download" + "\\Audio";
            ui_tbxVideoSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Kies\\Download" + "\\Video";
            ui_tbxImageSavePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Kies\\Download" + "\\Photo";

            data.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(data_CollectionChanged);

            // Because of this line, building a page directly, and not only through Instance,
            // replaces the shared instance.
            _instance = this;
        }

        /// <summary>
        /// The tooltip mirrors the full path, which may be wider than the text box.
        /// </summary>
        private void ui_tbxImageSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxImageSavePath.ToolTip = ui_tbxImageSavePath.Text;
        }

        private void ui_tbxVideoSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxVideoSavePath.ToolTip = ui_tbxVideoSavePath.Text;
        }

        private void ui_tbxAudioSavePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbxAudioSavePath.ToolTip = ui_tbxAudioSavePath.Text;
        }


        /// <summary>
        /// Only a dialog result of true changes the path, so cancelling keeps the current text. The
        /// first open application window serves as the dialog's owner.
        /// </summary>
        private void ui_btnAudioPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog FolderBroswerDialog = new FolderBroswerDialog();
            FolderBroswerDialog.Title = "Select Audio content download Folder";
            FolderBroswerDialog.OKButtonText = Res.CMN_Ok;
            if (FolderBroswerDialog.ShowDialog(Application.Current.Windows[0]) == true)
                ui_tbxAudioSavePath.Text = FolderBroswerDialog.SelectedFolder;
        }

        private void ui_btnVideoPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog FolderBroswerDialog = new FolderBroswerDialog();

            FolderBroswerDialog.Title = "Select Video content download Folder";
            FolderBroswerDialog.OKButtonText = Res.CMN_Ok;
            if (FolderBroswerDialog.ShowDialog(Application.Current.Windows[0]) == true)
                ui_tbxVideoSavePath.Text = FolderBroswerDialog.SelectedFolder;
        }

        private void ui_btnImagePath_Click(object sender, RoutedEventArgs e)
        {
            FolderBroswerDialog FolderBroswerDialog = new FolderBroswerDialog();

            FolderBroswerDialog.Title = "Select Photo content Download Folder";
            FolderBroswerDialog.OKButtonText = Res.CMN_Ok;
            if (FolderBroswerDialog.ShowDialog(Application.Current.Windows[0]) == true)
                ui_tbxImageSavePath.Text = FolderBroswerDialog.SelectedFolder;
        }

        private void ui_btnPlus_Click(object sender, RoutedEventArgs e)
        {
            data.Add(new StoreListData(false, "http://"));
            ui_lsvService.SelectedIndex = data.Count - 1;
            // UpdateLayout makes the list generate the container for the new item, which
            // ContainerFromItem needs below. Without it, ctc could still be null and focus would
            // not move.
            ui_lsvService.UpdateLayout();
            ui_lsvService.ScrollIntoView(ui_lsvService.SelectedItem);

            ListBoxItem ctc = ui_lsvService.ItemContainerGenerator.ContainerFromItem(ui_lsvService.SelectedItem) as ListBoxItem;
            if (ctc != null)
            {
                // Focus goes to the name text box in the item's template so the user can type at
                // once. If the template has no such part, nothing is focused.
                TextBox tb = ctc.Template.FindName("ui_tbxCpName", ctc) as TextBox;
                if (tb != null)
                    tb.Focus();
            }
        }

        private void ui_btnMinus_Click(object sender, RoutedEventArgs e)
        {
            // Removing an item from data also drops it from the list's selection, so SelectedItems
            // shrinks on each pass until the loop ends.
            while (ui_lsvService.SelectedItems.Count != 0)
            {
                data.Remove(ui_lsvService.SelectedItems[0] as StoreListData);
            }
            // This selects the last remaining entry. When the list is empty, the index is -1,
            // which clears the selection.
            ui_lsvService.SelectedIndex = data.Count - 1;
            ui_lsvService.UpdateLayout();
            ui_lsvService.ScrollIntoView(ui_lsvService.SelectedItem);
        }

        /// <summary>
        /// Until the collection first changes, this code has not pointed ui_lsvService at data.
        /// </summary>
        private void data_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ui_lsvService.ItemsSource = data;
        }
    }

    /// <summary>
    /// A plain holder for one entry. It raises no change notifications, so setting UseCheck or Name
    /// in code does not refresh bound controls.
    /// </summary>
    public class StoreListData
    {
        private bool _bIsUse;
        private string _strServiceName;

        public bool UseCheck
        {
            get { return _bIsUse; }
            set { _bIsUse = value; }
        }
        public string Name
        {
            get { return _strServiceName; }
            set { _strServiceName = value; }
        }

        public StoreListData(bool bUse, string strName)
        {
            _bIsUse = bUse;
            _strServiceName = strName;
        }
    }
}
