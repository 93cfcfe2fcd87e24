/*
 * Searches lyrics for one data row, lists the matches and lets the user view one or mark it for
 * the row's file. Loading starts SearchData on a background thread, and the Search button runs it
 * again on the UI thread unless that thread is still alive. SearchData reads and trims the artist
 * and title through the dispatcher, calls LyricsSearch.Search and passes the reply string to
 * SetSearchList, which splits it into LyricsInfo entries bound to the list. Selecting an entry
 * fetches its text through a native pointer, and marking writes HasLyrics back to the row and
 * refreshes the contents table.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Data;
using System.Collections.ObjectModel;
using System.Threading;
using System.Runtime.InteropServices;
using CalleVex.Media.MetaData;
using CalleVex.UI;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.Common;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// 가사 검색 윈도우
    /// </summary>
    public partial class LyricsSearchWindow
    {
        /// <summary>
        /// The constructor and the marking code read this row's FilePath, Title, Artist, PlayLength
        /// and Bitrate columns, and a successful mark writes HasLyrics into it.
        /// </summary>
        private readonly DataRow _currentItem;
        private bool firstSearchSuccess = false;
        /// <summary>
        /// Started on Load; while it is alive the Search button does nothing, and Unload aborts it.
        /// </summary>
        private Thread _searchStartThread;
        /// <summary>
        /// Trimmed keywords captured on the UI thread by SearchData and then read by whichever
        /// thread called it.
        /// </summary>
        private string sArtist = null;
        private string sTitle = null;

        /// <summary>
        /// SearchData clears this list and SetSearchList refills it; the same instance is bound as
        /// the list's ItemsSource.
        /// </summary>
        private readonly ObservableCollection<LyricsInfo> _lyricsData = new LyricsInfoCollection();

        private readonly ListView listSearch = new ListView();

        private LyricsSearch _lyricsSearch = new LyricsSearch();

        public SubFrame SubFrameInstance { get; set; }

        public bool IsChanged { get; set; }

        /// <summary>
        /// The path box gets the file name without its extension, and the title and artist boxes
        /// get the row's values, which become the search keywords.
        /// </summary>
        public LyricsSearchWindow(DataRow item)
        {
            InitializeComponent();
            this.IsChanged = false;
            this._currentItem = item;
            this.ui_txtFilePath.Text = System.IO.Path.GetFileNameWithoutExtension(_currentItem["FilePath"].ToString());
            this.ui_txtFileName.Text = _currentItem["Title"].ToString();
            this.ui_txtArtist.Text = _currentItem["Artist"].ToString();

            this.InitializeUI();
        }

        /// <summary>
        /// The first search runs off the UI thread, so SearchData reaches the controls through the
        /// dispatcher.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ThreadStart searchThreadStart = new ThreadStart(this.searchThread);
            this._searchStartThread = new Thread(searchThreadStart);
            this._searchStartThread.Start();
            ReferenceMonitor.AddReference(this);
        }

        /// <summary>
        /// Stops the load-time search if the control unloads before it finishes.
        /// </summary>
        private void UserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            if (this._searchStartThread.IsAlive)
            {
                this._searchStartThread.Abort();
            }
        }

        private void searchThread()
        {
            this.SearchData();
        }

        private void InitializeUI()
        {
            this.ui_lstLyricsView.SelectionChanged += LstLyricsView_SelectionChanged;

            this.ui_txtFilePath.TextAlignment = System.Windows.TextAlignment.Left;
            this.ui_txtFileName.TextAlignment = System.Windows.TextAlignment.Left;
            this.ui_txtArtist.TextAlignment = System.Windows.TextAlignment.Left;
            this.ui_txtWrite.TextAlignment = System.Windows.TextAlignment.Center;
        }

        /// <summary>
        /// A selection is required. The chosen entry's artist, title and MUID, plus the row's path,
        /// play length and bitrate, go to Marking, and a result of 0 counts as success.
        /// </summary>
        private void BtnLyricsMark_Click(Object sender, RoutedEventArgs e)
        {
            String param1 = this._currentItem["FilePath"].ToString();

            if (this.ui_lstLyricsView.SelectedItems.Count > 0)
            {
                LyricsInfo item = this.ui_lstLyricsView.SelectedItem as LyricsInfo;

                if (item != null)
                {
                    Int32 result = this._lyricsSearch.Marking(Convert.ToString(item.Artist),
                        Convert.ToString(item.Title),
                        Convert.ToString(item.MUID),
                        param1,
                        this._currentItem["PlayLength"].ToString(),
                        this._currentItem["Bitrate"].ToString());

                    if (result == 0)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CTM_MarkLyricsSuccess, Res.CMN_Confirm, MessageBoxOption.None);

                        // The row is flagged and the contents table updated only on success;
                        // IsChanged tells the host that the row changed.
                        this._currentItem["HasLyrics"] = true;
                        this.IsChanged = true;

                        DBManager.Instance.UpdateTable(Common.Data.DBManager._tableEnum.MCCT_ContentsInfo);
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.CTM_MarkLyricsFail, Res.CMN_Confirm, MessageBoxOption.None);
                    }
                }

                // The frame closes after any marking attempt, successful or not.
                this.SubFrameInstance.Close();
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_SelectLyrics, Res.CMN_Confirm, MessageBoxOption.None);
            }
        }

        private void BtnOK_Click(Object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.Close();
        }

        /// <summary>
        /// Returns at once while the load-time thread is still searching, so a click does not start
        /// a second search over the same list.
        /// </summary>
        private void BtnSearch_Click(Object sender, RoutedEventArgs e)
        {
            if (this._searchStartThread != null && this._searchStartThread.IsAlive)
            {
                return;
            }

            if (SearchData() == false)
            {
                String filePath = this._currentItem["FilePath"].ToString();
                // The file name is the text after the last backslash, e.g. C:\Music\a.mp3 gives
                // a.mp3. With no backslash, LastIndexOf gives -1, the index becomes 0 and the
                // whole path is shown.
                int index = filePath.LastIndexOf("\\");
                index++;

                filePath = filePath.Substring(index, filePath.Length - index);

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CTM_LyricsNotFound + "\r\n" + filePath, Res.CMN_Confirm, MessageBoxOption.None);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CTM_SearchLyricsSuccess, Res.CMN_Confirm, MessageBoxOption.None);
            }
        }

        private void OnWindow_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.BtnSearch_Click(sender, e);
            }
        }

        /// <summary>
        /// Runs on either thread. Returns false for empty keywords or a reply with no usable
        /// separator, and true once entries are bound.
        /// </summary>
        private Boolean SearchData()
        {
            if (this._lyricsData != null)
            {
                this._lyricsData.Clear();
            }

            // Invoke is synchronous, so sArtist and sTitle are set before the keyword check below.
            // The button stays disabled until the search returns.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                   this.ui_txtWrite.Text = "";
                   this.ui_btnSearch.IsEnabled = false;
                   this.sArtist = this.ui_txtArtist.Text.Trim();
                   this.sTitle = this.ui_txtFileName.Text.Trim();
                   this.ui_txtArtist.Text = this.sArtist;
                   this.ui_txtFileName.Text = this.sTitle;
            }));
            
            // At least one keyword is needed; otherwise the button is re-enabled and no search is
            // sent.
            if (this.sArtist.Length == 0 && this.sTitle.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_EnterKeyword, Res.CMN_Confirm, MessageBoxOption.None);
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    this.ui_btnSearch.IsEnabled = true;
                }));
                return false;
            }

            String reqString = this._lyricsSearch.Search(this.sArtist, this.sTitle);

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.ui_lstLyricsView.SelectedIndex = 0;
                this.ui_btnSearch.IsEnabled = true;
            }));

            return this.firstSearchSuccess = SetSearchList(reqString);
        }

        /// <summary>
        /// Returns param from position index up to position length, so passing param.Length drops
        /// the first index characters; e.g. Mid("ab@#cd", 4, 6) gives "cd".
        /// </summary>
        private String Mid(String param, int index, int length)
        {
            String subStr = param.Substring(index, length - index);
            return subStr;
        }

        private String Left(String param, int index)
        {
            String subStr = param.Substring(0, index);
            return subStr;
        }

        /// <summary>
        /// Copies the native UTF-16 text into a managed string before handing the pointer to
        /// Release. A zero pointer gives null and leaves the text box unchanged, while an empty
        /// string shows the error message.
        /// </summary>
        private void firstSelect(IntPtr str)
        {
            String param = Marshal.PtrToStringUni(str);
            this._lyricsSearch.Release(str);

            if (param == null)
            {
                return;
            }

            if (param.Length > 0)
            {
                this.ui_txtWrite.Text = param;
                this.ui_txtWrite.ScrollToLine(0);
            }
            else
            {
                this.ui_txtWrite.Text = Res.CTM_SearchLyricsError;
            }
        }

        /// <summary>
        /// Ignores an empty list or a cleared selection. An entry needs both an artist and a title
        /// before its text is fetched through View.
        /// </summary>
        private void LstLyricsView_SelectionChanged(Object sender, SelectionChangedEventArgs args)
        {
            if (this.ui_lstLyricsView.Items.Count == 0)
            {
                return;
            }

            LyricsInfo item = this.ui_lstLyricsView.SelectedItem as LyricsInfo;
            
            if (item == null)
            {
                return;
            }

            if (item.Artist.Length > 0 && item.Title.Length > 0)
            {
                int nResLength = 0;
                IntPtr result = this._lyricsSearch.View(item.Artist, item.Title, item.MUID, ref nResLength);

                firstSelect(result);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.CTM_ViewLyricsFail, Res.CMN_Confirm, MessageBoxOption.None);
                this.ui_txtWrite.Text = Res.CTM_SearchLyricsError;
            }
        }

        /// <summary>
        /// The entry count is the single character just before the first @#. Each entry then
        /// supplies MUID, title, singer and a fourth field, all separated by @#; e.g.
        /// "2@#m1@#t1@#s1@#1230@#..." yields entry 1 with MUID m1 and fourth field 12:30.
        /// </summary>
        private Boolean SetSearchList(String listData)
        {
            if (listData == null)
            {
                return false;
            }

            int nTemp = listData.IndexOf("@#");

            // A separator at position 0 leaves no count character before it, and a missing
            // separator means there is no list, so both cases fail.
            if (nTemp == 0 || nTemp < 0)
            {
                return false;
            }

            // Only one character is parsed, which caps the count at 9; a non-digit there makes
            // int.Parse throw.
            int nStrCnt = int.Parse(listData.Substring(nTemp - 1, 1));

            for (int i = 0; i < nStrCnt; i++)
            {
                // nTemp still points at the separator that ends the previous field, so this skips
                // past it; on later passes that separator is the one after the fourth field.
                listData = this.Mid(listData, nTemp + 2, listData.Length);

                nTemp = listData.IndexOf("@#");

                // A missing separator ends parsing early; entries already added are kept, and the
                // method still returns true.
                if (nTemp == -1)
                {
                    break;
                }

                String szMuid = this.Left(listData, nTemp);

                listData = this.Mid(listData, nTemp + 2, listData.Length);

                nTemp = listData.IndexOf("@#");

                if (nTemp == -1)
                {
                    break;
                }

                String szTitle = this.Left(listData, nTemp);

                listData = this.Mid(listData, nTemp + 2, listData.Length);

                nTemp = listData.IndexOf("@#");

                if (nTemp == -1)
                {
                    break;
                }

                String szSinger = this.Left(listData, nTemp);

                listData = this.Mid(listData, nTemp + 2, listData.Length);
                nTemp = listData.IndexOf("@#");

                string szRegistDate = "";

                // The fourth field runs to the end of the string when no separator follows it, and
                // it is empty when a separator comes right away.
                if (nTemp == -1)
                {
                    szRegistDate = listData;
                }
                else if (nTemp == 0)
                {
                    szRegistDate = "";
                }
                else
                {
                    szRegistDate = this.Left(listData, nTemp);
                }

                // A non-empty value needs at least four characters; e.g. 1230 becomes 12:30.
                if (szRegistDate != "")
                {
                    szRegistDate = szRegistDate.Substring(0, 2) + ":" + szRegistDate.Substring(2, 2);
                }

                // 가사 보기에 가사목록을 보여줌
                LyricsInfo item = new LyricsInfo(i + 1, szMuid, szTitle, szSinger, szRegistDate);
                this._lyricsData.Add(item);
            }

            // Binding goes through the dispatcher because this may run on the load-time thread.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                this.ui_lstLyricsView.ItemsSource = this._lyricsData;
            }));

            return true;
        }
    }
}
