/*
 * Runs a two-step popup that imports podcast channels from an OPML source. In step one the user
 * picks, through ui_cbbOpml, either a local file (the text box is read-only and filled by an
 * open-file dialog) or a typed address, and Next is enabled only while the text box is not empty.
 * Next parses the source with OpmlParser, fills ImportChannelCollection with channels whose URLs
 * are not duplicates, and switches to step two, where the user selects channels in a list view
 * with a header check box for select-all. ChangeStep shows and hides the panels and buttons for
 * each PageStatus, and the event handlers choose which status applies.
 */
namespace CalleVex.Widget.PodCast.View.Popup
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.Widget.PodCast.Common;
    
    /// <summary>
    /// ImportChannelList.xaml에 대한 상호 작용 논리.
    /// </summary>
    public partial class ImportChannelList : UserControl
    {
        /// <summary>
        /// Basic is step one with Next disabled, NextEnable is step one with Next enabled, and
        /// Result is step two with the channel list.
        /// </summary>
        private enum PageStatus
        {
            Basic,
            NextEnable,
            Result,
        }

        /// <summary>
        /// Set while the header check box is unchecked to mirror a partial selection, so
        /// OnAllPostUnchecked does not clear the items the user picked.
        /// </summary>
        private bool _isSelectionHold = false;
        /// <summary>
        /// Stops OnNextClick from running again while a parse is still in progress.
        /// </summary>
        private bool _isNext = false;

        private ObservableCollection<PodCastChannelInfo> _importChannelCollection = new ObservableCollection<PodCastChannelInfo>();

        /// <summary>
        /// ImportChannelList.xaml 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public ImportChannelList()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
            ui_tbxOpml.TextChanged += new TextChangedEventHandler(OntbxOpmlTextChanged);
            ui_cbbOpml.SelectionChanged += new SelectionChangedEventHandler(OncbbOpmlSelectionChanged);
            ui_btnOpenFile.Click += new RoutedEventHandler(OnbtnOpenFileClick);
            ui_btnNext.Click += new RoutedEventHandler(OnNextClick);
            ui_btnBack.Click += new RoutedEventHandler(OnBackClick);
            ui_btnCancel.Click += new RoutedEventHandler(OnCancelClick);
            ui_btnConrifm.Click += new RoutedEventHandler(OnConrifmClick);
            ui_lsvChannelList.SelectionChanged += new SelectionChangedEventHandler(OnChannelListSelectionChanged);
        }

        #region LifeCycle Event Handler

        void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The page starts on step one. The handler detaches itself, so a later reload does not
            // reset the page.
            this.Loaded -= new RoutedEventHandler(OnLoaded);
            ChangeStep(PageStatus.Basic);
        }

        #endregion
        #region Normal Event Handler

        public bool IsOpmlFile { get; set; }
        public string OpmlPath { get; set; }
        public ObservableCollection<PodCastChannelInfo> ImportChannelCollection
        {
            get { return _importChannelCollection; }
        }

        /// <summary>
        /// GetChannelList fills this with the list view's SelectedItems collection at the moment
        /// Next is clicked.
        /// </summary>
        public System.Collections.IList ImportChannelItems { get; set; }

        /// <summary>
        /// Opens a single-file picker filtered to OPML files, starting in a Podcast folder under
        /// the user's Personal folder, which is created when missing. On OK the chosen file name
        /// goes into the text box, and its TextChanged handler then enables Next.
        /// </summary>
        private void OnbtnOpenFileClick(object sender, RoutedEventArgs e)
        {
            OpenFileWindow window = new OpenFileWindow();
            window.MultiSelect = false;
            string TempPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor\Kies\Podcast";
            if (!System.IO.Directory.Exists(TempPath))
            {
                System.IO.Directory.CreateDirectory(TempPath);
            }
            #region Initialize OpenFileWindow
            FileWindow.InitialDirectory = TempPath;
            window.FolderSelectable = false;
            window.Filter = "OPML Files|*.opml|" + CalleVex.Common.Resources.Res.CMN_FILETYPEALLFILES;
            MessageBoxFrame msgOk = new MessageBoxFrame(window, CalleVex.Common.Resources.Res.CMN_OpenFile);

            #endregion

            WidgetEventAgent.PopupSubFrame(this, msgOk, true);

            if (msgOk.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                ui_tbxOpml.Text = window.FileName;
            }
        }

        /// <summary>
        /// Reports OK to the hosting frame and closes. The import choices stay in IsOpmlFile,
        /// OpmlPath and ImportChannelItems.
        /// </summary>
        private void OnConrifmClick(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame msgBox = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;

            if (msgBox != null)
            {
                msgBox.ReturnMessageBoxResult = MessageBoxResult.OK;
            }
            PopupHelper.Close(this);
        }

        private void OnNextClick(object sender, RoutedEventArgs e)
        {
            if (!_isNext)
            {
                _isNext = true;
                if (this.GetChannelList())
                {
                    ChangeStep(PageStatus.Result);
                }
                _isNext = false;
                // After every attempt, whether it succeeded or failed, the header check box is
                // cleared so it does not show select-all for the new or emptied list.
                HeaderCheckBoxSelection(false);
            }
        }

        /// <summary>
        /// Closes without writing a result to the hosting frame, unlike the confirm button.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            PopupHelper.Close(this);
        }

        /// <summary>
        /// Returns to step one with Next enabled, keeping the entered path and the loaded list.
        /// </summary>
        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            ChangeStep(PageStatus.NextEnable);
        }

        /// <summary>
        /// Re-lays out step two so that the confirm button follows the selection count.
        /// </summary>
        void OnChannelListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeStep(PageStatus.Result);
        }

        void OncbbOpmlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbb = sender as ComboBox;

            if (cbb != null)
            {
                ui_tbxOpml.Text = ""; // Caution. if you move below ChangeStep. function logic is fail.
                // Clearing the text above first raises OntbxOpmlTextChanged. This call then lays
                // out step one for the newly selected source.
                ChangeStep(PageStatus.Basic);
            }
        }

        void OntbxOpmlTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox tbx = sender as System.Windows.Controls.TextBox;

            if (tbx != null)
            {
                string SelectedItemTag = (ui_cbbOpml.SelectedItem as FrameworkElement).Tag.ToString();

                // Any non-empty text, even a single space, enables Next.
                if (tbx.Text != "")
                {
                    ChangeStep(PageStatus.NextEnable);
                }
                else
                {
                    ChangeStep(PageStatus.Basic);
                }
            }
        }

        /// <summary>
        /// Reads the Tag of the selected combo item, which must be a FrameworkElement with a
        /// non-null Tag or this throws. In Basic and NextEnable, a tag other than "file" or
        /// "address" leaves the layout unchanged.
        /// </summary>
        private void ChangeStep(PageStatus ps)
        {
            string SelectedItemTag = (ui_cbbOpml.SelectedItem as FrameworkElement).Tag.ToString();

            switch (ps)
            {
                case PageStatus.Basic:
                    if (SelectedItemTag == "file")
                    {
                        ui_dpnStep1.Visibility = Visibility.Visible;
                        ui_dpnStep2.Visibility = Visibility.Collapsed;
                        ui_btnOpenFile.Visibility = Visibility.Visible;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;
                        ui_tbxOpml.IsReadOnly = true;
                        ui_btnNext.IsEnabled = false;
                    }
                    else if (SelectedItemTag == "address")
                    {
                        ui_dpnStep1.Visibility = Visibility.Visible;
                        ui_dpnStep2.Visibility = Visibility.Collapsed;
                        ui_btnOpenFile.Visibility = Visibility.Collapsed;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;
                        // Address mode focuses the text box and makes it editable. File mode keeps
                        // it read-only, so only the picker can fill it.
                        ui_tbxOpml.Focus();
                        ui_tbxOpml.SelectionStart = 0;
                        ui_tbxOpml.IsReadOnly = false;
                        ui_btnNext.IsEnabled = false;
                    }
                    break;

                case PageStatus.NextEnable:
                    if (SelectedItemTag == "file")
                    {
                        ui_dpnStep1.Visibility = Visibility.Visible;
                        ui_dpnStep2.Visibility = Visibility.Collapsed;
                        ui_btnOpenFile.Visibility = Visibility.Visible;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;
                        ui_tbxOpml.IsReadOnly = true;
                        ui_btnNext.IsEnabled = true;
                    }
                    else if (SelectedItemTag == "address")
                    {
                        ui_dpnStep1.Visibility = Visibility.Visible;
                        ui_dpnStep2.Visibility = Visibility.Collapsed;
                        ui_btnOpenFile.Visibility = Visibility.Collapsed;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;
                        ui_tbxOpml.IsReadOnly = false;
                        ui_btnNext.IsEnabled = true;
                    }
                    break;

                case PageStatus.Result:
                    ui_dpnStep1.Visibility = Visibility.Collapsed;
                    ui_dpnStep2.Visibility = Visibility.Visible;
                    ui_btnBack.Visibility = Visibility.Visible;
                    ui_btnNext.Visibility = Visibility.Collapsed;
                    ui_btnConrifm.Visibility = Visibility.Visible;
                    // Confirm is enabled only when at least one channel is selected.
                    if (ui_lsvChannelList.SelectedItems.Count == 0)
                    {
                        ui_btnConrifm.IsEnabled = false;
                    }
                    else
                    {
                        ui_btnConrifm.IsEnabled = true;
                    }
                    break;

                default:
                    // Reached only for a value outside the three enum members, such as a cast
                    // integer.
                    throw new NotSupportedException("ImportChannelList:ChangeStep Unknown parameter.");
            }
        }

        #endregion

        /// <summary>
        /// Publishes the selection through ChannelView.SelectedPodCastItemsProperty and keeps the
        /// header check box in step with it. With two or more items, the header is checked only
        /// when every item is selected; with zero or one item, it is checked whenever something is
        /// selected. For example, when two of three items are selected, the header is unchecked
        /// under _isSelectionHold and both items stay selected.
        /// </summary>
        private void ui_lsvChannelList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is ListView)
            {
                ListView lsv = (ListView)sender;
                SetValue(ChannelView.SelectedPodCastItemsProperty, lsv.SelectedItems);

                if (lsv.Items.Count > 1)
                {
                    if (lsv.Items.Count == lsv.SelectedItems.Count)
                    {
                        HeaderCheckBoxSelection(true);
                    }
                    else
                    {
                        _isSelectionHold = true;
                        HeaderCheckBoxSelection(false);
                        _isSelectionHold = false;
                    }
                }
                else
                {
                    if (lsv.SelectedItem == null)
                    {
                        HeaderCheckBoxSelection(false);
                    }
                    else
                    {
                        HeaderCheckBoxSelection(true);
                    }
                }
            }
        }

        private void OnAllPostChecked(object sender, RoutedEventArgs e)
        {
            ui_lsvChannelList.SelectAll();
        }
        private void OnAllPostUnchecked(object sender, RoutedEventArgs e)
        {
            // Skipped while _isSelectionHold is set, so a mirrored partial selection is not
            // cleared.
            if (!_isSelectionHold)
            {
                ui_lsvChannelList.UnselectAll();
            }
        }

        private void HeaderCheckBoxSelection(bool isSection)
        {
            // Looks up a CheckBox inside the list view through VisualTreeSearch. When none is
            // found, nothing happens.
            CheckBox checkBox = VisualTreeSearch.GetDescendantByType(this.ui_lsvChannelList, typeof(CheckBox)) as CheckBox;
            if (checkBox != null)
            {
                checkBox.IsChecked = isSection;
            }
        }

        private void ui_lsvChannelList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click that lands on the scroll viewer itself, rather than on an item, clears
            // the selection.
            if (e.OriginalSource is ScrollViewer)
            {
                this.ui_lsvChannelList.UnselectAll();
            }
        }

        /// <summary>
        /// Returns false after showing an error when the parser returns null. Otherwise it rebuilds
        /// ImportChannelCollection, binds it to the list view and returns true.
        /// </summary>
        private bool GetChannelList()
        {
            // Index 0 means a file and index 1 an address. Any other index keeps the previous
            // IsOpmlFile value.
            if (ui_cbbOpml.SelectedIndex == 0)
            {
                this.IsOpmlFile = true;
            }
            else if (ui_cbbOpml.SelectedIndex == 1)
            {
                this.IsOpmlFile = false;
            }
            this.OpmlPath = ui_tbxOpml.Text;
            this.ImportChannelItems = ui_lsvChannelList.SelectedItems;
            // Detaching ItemsSource before clearing removes the previous results from the list
            // view.
            if (ui_lsvChannelList.ItemsSource != null)
            {
                ui_lsvChannelList.ItemsSource = null;
                ImportChannelCollection.Clear();
            }
            IList<PodCastChannelInfo> ChannelCollection = null;
            if (this.IsOpmlFile)
            {
                ChannelCollection = OpmlParser.GetChannelCollectionFromFile(OpmlPath);
            }
            else
            {
                ChannelCollection = OpmlParser.GetChannelCollectionFromUrl(OpmlPath);
            }

            if (ChannelCollection == null)
            {
                // The label is the text after the last backslash, so "C:\feeds\my.opml" gives
                // "my.opml". An address with no backslash gives -1 + 1 = 0, so the whole address
                // is shown.
                int OpmlPathnLastIndex = OpmlPath.LastIndexOf(@"\") + 1;
                string OpmlPathnNameLabel = OpmlPath.Substring(OpmlPathnLastIndex);

                string ErrorMsg = string.Format(CalleVex.Common.Resources.Res.PCW_MessageWrongOPMLFile, OpmlPathnNameLabel);

                PopupHelper.Error(this, ErrorMsg);
                return false;
            }

            foreach (PodCastChannelInfo item in ChannelCollection)
            {
                bool isExsist = false;
                foreach (PodCastChannelInfo cItem in ImportChannelCollection)
                {
                    string tempChannelURL = cItem.ChannelURL;
                    tempChannelURL = tempChannelURL.Replace(" ", "");
                    if (item.ChannelURL.ToUpper() == tempChannelURL.ToUpper())
                    {
                        isExsist = true;
                        break;
                    }
                }

                if (!isExsist)
                {
                    ImportChannelCollection.Add(item);
                }
            }
            ui_lsvChannelList.ItemsSource = ImportChannelCollection;

            return true;
        }
    }
}
