/*
 * Provides the album-information editor for CD ripping as a WPF control whose DataContext is an
 * AlbumItemViewModel built around a clone of the album passed to the constructor. Album art is set
 * through a file dialog or by dropping files or list rows, and cleared by storing an empty URI.
 * Album data is imported through a search dialog when a test TCP connection succeeds; otherwise
 * the user is offered a manual edit dialog. Either way, the accepted result is copied into the
 * view model and its track list by UpdateAlbumInfo. Artist and album edits are written to
 * _rippingItems, a local list of RippingItem copies taken from _MainWindow. OK and Cancel store
 * their result on the hosting MessageBoxFrame before closing it, so the code that opened the frame
 * can read it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Linq;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI;

namespace CalleVex.Widget.CDRip
{
    public partial class AlbumInfo : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }
        private CDRipDropTargetAdvisor _dropTargetAdvisor;

        /// <summary>
        /// Keeps the album instance the caller passed in. The view model is given albumInfo.Clone()
        /// instead of this object.
        /// </summary>
        private RippingAlbum OriginalAlbumInfo { get; set; }
        public AlbumItemViewModel ViewModel { get; set; }

        /// <summary>
        /// Starts as null and must be assigned before any handler that logs, validates names or
        /// copies items through it runs. These include DragEnter, Init_Items, GetfileType and the
        /// editable-text handlers.
        /// </summary>
        public CDRipMainWindow _MainWindow = null;
        /// <summary>
        /// Searched by FindGenre, which matches on Description.
        /// </summary>
        public List<AMGAlbumGenre> _amgGenres = new List<AMGAlbumGenre>();
        /// <summary>
        /// Filled by Init_Items with one new RippingItem per item of _MainWindow._rippingItems.
        /// Artist, album title, duplicate-title checks and selection clearing all act on this list.
        /// </summary>
        public ObservableCollection<RippingItem> _rippingItems = new ObservableCollection<RippingItem>();

        /// <summary>
        /// Passed on to SearchAlbumInfo when music information is imported. Its DiscState decides
        /// whether import is enabled.
        /// </summary>
        private CDDeviceInfo CurrentDrive { get; set; }
        /// <summary>
        /// Handed unchanged to SearchAlbumInfo along with the drive.
        /// </summary>
        private string ImagePrefix { get; set; }
        /// <summary>
        /// Read only by Init_UserMode. When true, that method hides the art, import and description
        /// parts and shows the affect-all option.
        /// </summary>
        public bool _isUserMode = false; // 유져모드로 UI표현

        private string _albumImageURL = "";

        /// <summary>
        /// Collects every tip created by SetTooltip, so CDRipEditAlbum_MousePrePopup can close all
        /// but the one about to open.
        /// </summary>
        private List<TipGuide> _TipGuideList = new List<TipGuide>();

        /// <summary>
        /// The entries IsSameArtist compares against.
        /// </summary>
        private ArrayList _artistList = new ArrayList();

        public AlbumInfo(RippingAlbum albumInfo, CDDeviceInfo currentDrive, string imagePrefix)
        {
            InitializeComponent();
            OriginalAlbumInfo = albumInfo;

            // The view model works on a clone, so bindings edit the copy and not the instance kept
            // in OriginalAlbumInfo.
            ViewModel = new AlbumItemViewModel(albumInfo.Clone() as RippingAlbum);
            CurrentDrive = currentDrive;
            ImagePrefix = imagePrefix;

            // Music Database FHD-947
            if (CurrentDrive.DiscState == DiscState.AudioCD) {
                ViewModel.ImportMusicInfoEnable = true;
            }

            // 데이터 바인딩
            DataContext = ViewModel;
        }

        /// <summary>
        /// The art is loaded only once the control is in the visual tree; an empty URI shows the
        /// default icon, and a relative one makes the Uri constructor throw.
        /// </summary>
        private void AlbumInfo_Loaded(object sender, RoutedEventArgs e)
        {
            ui_imgAlbumArt.Source = ViewModel.AlbumArt;
        }

        #region "CD RIP Control 공통 "
        /// <summary>
        /// 윈도우를 닫는다.
        /// </summary>
        private void CloseWindow()
        {
            // The hosting subframe comes from an inherited dependency property on this control. It
            // is null if the control is not hosted in one.
            SubFrame sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            // Dispatcher.CurrentDispatcher is the calling thread's dispatcher. When that differs
            // from the application's, the close is queued onto the UI thread instead of being run
            // directly. In both branches a null subframe means nothing is closed.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    if (sub != null)
                    {
                        sub.Close();
                    }
                }));
            }
            else
            {
                if (sub != null)
                {
                    sub.Close();
                }
            }
        }

        /// <summary>
        /// Any exception from the FileInfo constructor, such as one caused by an invalid path, is
        /// passed to _MainWindow.WriteError. contentType is returned without being reassigned, so
        /// the result is string.Empty on both paths.
        /// </summary>
        private string GetfileType(string path)
        {
            FileInfo file = null;
            string contentType = string.Empty;

            try
            {
                file = new FileInfo(path);
            }
            catch (Exception ex)
            {
                _MainWindow.WriteError(ex);
            }

            
            return contentType;
        }

        
        #endregion

        #region 공통

        /// <summary>
        /// Clears IsSelected on every local item. The album and artist editable handlers write only
        /// to selected items unless affect-all is checked.
        /// </summary>
        private void UnSelect()
        {
            foreach (RippingItem item in _rippingItems)
                item.IsSelected = false;
        }

        /// <summary>
        /// Compares with ordinal, case-sensitive string.Equals and stops at the first entry that
        /// differs. An empty _artistList gives true. A null artist throws as soon as there is at
        /// least one entry.
        /// </summary>
        private bool IsSameArtist(string artist)
        {
            bool isSame = true;
            foreach (string s1 in _artistList)
            {
                if (!artist.Equals(s1))
                {
                    isSame = false;
                    break;
                }
            }
            return isSame;
        }

        private void InitToolTip()
        {
            // Both tips open above their button with no horizontal offset.
            SetTooltip(ui_btnImportMusicInfo, Res.CDR_TT_IMPORTINFOBTN_1, Res.CDR_TT_IMPORTINFOBTN_2, System.Windows.Controls.Primitives.PlacementMode.Top, 0);
            SetTooltip(ui_btnAddPhoto, Res.CDR_TT_PHOTO_ADDBTN_1, Res.CDR_TT_PHOTO_ADDBTN_2, System.Windows.Controls.Primitives.PlacementMode.Top, 0);
        }

        /// <summary>
        /// Each tip is recorded in _TipGuideList and hooked to MousePrePopup before it is attached
        /// through TipGuideManager.TipGuideProperty. This lets opening one tip close the others.
        /// </summary>
        private void SetTooltip(FrameworkElement ui, string subject, string description, System.Windows.Controls.Primitives.PlacementMode place, int offset)
        {
            TipGuide tip = new TipGuide(ui);
            tip.Subject = subject;
            tip.Description = description;
            tip.Placement = place;
            tip.MousePrePopup += new EventHandler(CDRipEditAlbum_MousePrePopup);

            tip.HorizontalOffset = offset;
            _TipGuideList.Add(tip);
            ui.SetValue(TipGuideManager.TipGuideProperty, tip);
        }

        public void CDRipEditAlbum_MousePrePopup(object sender, EventArgs args)
        {
            // A sender that is not a TipGuide leaves every tip as it is.
            TipGuide tipGuide = sender as TipGuide;

            if (tipGuide != null)
            {
                // Every registered tip other than the sender is closed, so at most that one stays
                // visible from this list.
                foreach (TipGuide tip in _TipGuideList)
                {
                    if (tipGuide != tip)
                    {
                        tip.Close();
                    }
                }
            }
        }

        private void Init_UserMode()
        {
            // Does nothing when _isUserMode is false. Otherwise it hides the art, import and
            // description controls and relabels OK with the send text. It also gives the
            // music-information panel a 10-unit top margin and shows the affect-all panel.
            if (_isUserMode)
            {
                ui_brdAlbumArt.Visibility = Visibility.Collapsed;
                ui_btnAddPhoto.Visibility = Visibility.Collapsed;
                ui_btnDelPhoto.Visibility = Visibility.Collapsed;
                ui_btnImportMusicInfo.Visibility = Visibility.Collapsed;
                ui_dpnDescription.Visibility = Visibility.Collapsed;
                ui_btnOK.Content = Res.CDR_BTN_SEND;

                ui_spnMusicInformation.Margin = new Thickness(0, 10, 0, 0);

                ui_dpnAffectAll.Visibility = Visibility.Visible;
            }
        }

        private void Init_Items()
        {
            // The list is not cleared first, so a second call appends a second set of copies.
            foreach (RippingItem item in _MainWindow._rippingItems)
            {
                _rippingItems.Add(new RippingItem(item));
            }

            SetAlbumInfo();
        }

        private void InitGenreList()
        {
        }

        private void SetAlbumInfo()
        {
        }

        #region UI Event 핸들러
        private bool IsMusicStoreAvailable()
        {
            // Only an exact match on one of these two culture names returns true.
            string culture = RegistryManager.LanguageCulture;
            if (culture == "ko-KR" || culture == "tr-TR")
                return true;
            else
                return false;
        }

        private BitmapImage GetDefaultAlbumArt()
        {
            // Points at the default icon packed in the CalleVex.UI assembly, the same resource
            // SetAlbumArt falls back to.
            return new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.UI;component/Image/default_file_icon.png"));
        }

        private void NewAlbumArtImage()
        {
            try
            {
                // A single file can be chosen, folders cannot, and only bmp, jpg, gif and png
                // names are listed.
                OpenFileWindow ofw = new OpenFileWindow();
                ofw.MultiSelect = false;
                ofw.FolderSelectable = false;
                ofw.Filter = "Image files (*.bmp,*.jpg,*.gif,*.png)|*.bmp;*.jpg;*.gif;*.png";

                MessageBoxFrame popup = new MessageBoxFrame(ofw, Res.CMN_OpenFile);
                WidgetEventAgent.PopupSubFrame(this, popup, true);

                // The result is read right after PopupSubFrame returns. Anything other than OK, or
                // an empty file name, leaves the art unchanged.
                if (popup.ReturnMessageBoxResult != MessageBoxResult.OK)
                    return;

                if (ofw.FileName == null || ofw.FileName.Length == 0)
                    return;

                SetAlbumArt(ofw.FileName);

            }
            catch (Exception ex)
            {
                // Any failure in opening the dialog or setting the art is traced with its stack,
                // and the user sees the album-art error message.
                Trace.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
                MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, Res.CDR_MSG_ALBUMMARTERROR);
           }
        }

        private void SetAlbumArt(string path)
        {
            // A non-empty path is stored as given. Null or empty falls back to the default icon's
            // pack URI.
            if (!string.IsNullOrEmpty(path))
            {
                ViewModel.AlbumArtURI = path;
            }
            else
            {
                ViewModel.AlbumArtURI = @"pack://application:,,,/CalleVex.UI;component/Image/default_file_icon.png";
            }
        }

        private void DelAlbunmArt()
        {
            // Stores an empty URI rather than the default pack URI that SetAlbumArt would use.
            ViewModel.AlbumArtURI = string.Empty;
        }

        private bool SubmissionUserAlbumInfo()
        {
            bool ret = true;

            return ret;
        }

        private string CheckillegalCharacter(string strSource, ref bool isValid)
        {
            bool valid = true;
            string strResult = string.Empty;
            // Removes the eight characters / \ ? : * < > | and reports whether any were present.
            // For example, "AC/DC: Live" returns "ACDC Live" with isValid false, while "Live"
            // comes back unchanged with isValid true. isValid is overwritten in both cases.
            if (strSource.Contains(@"/") ||
                strSource.Contains(@"\") ||
                strSource.Contains(@"?") ||
                strSource.Contains(@":") ||
                strSource.Contains(@"*") ||
                strSource.Contains(@"<") ||
                strSource.Contains(@">") ||
                strSource.Contains(@"|"))
            {
                valid = false;
                strSource = strSource.Replace(@"/", @"");
                strSource = strSource.Replace(@"\", @"");
                strSource = strSource.Replace(@"?", @"");
                strSource = strSource.Replace(@"*", @"");
                strSource = strSource.Replace(@":", @"");
                strSource = strSource.Replace(@">", @"");
                strSource = strSource.Replace(@"<", @"");
                strSource = strSource.Replace(@"|", @"");
                strResult = strSource;
            }
            else
            {
                strResult = strSource;
            }

            isValid = valid;
            return strResult;
        }

        private void SetInfoTOUI(RippingItem item)
        {
        }

        private void SaveInfo(RippingItem item)
        {
        }

        private AMGAlbumGenre FindGenre(string strGenre)
        {
            AMGAlbumGenre amg = null;
            // Returns the first genre whose Description matches exactly, case-sensitive. It
            // returns null when none matches or the list is empty.
            foreach (AMGAlbumGenre genre in _amgGenres)
            {
                if(strGenre == genre.Description)
                {
                    amg = genre;
                    break;
                }
            }

            return amg;
        }

        private bool ReplaceAlbumInfo()
        {
            bool ret = true;

            return ret;
        }

        private DateTime ReturnDateTime(string date, int hour, int minute)
        {
            DateTime dt = new DateTime();
            // Builds text such as "2020-05-01 0:0" from the date and numbers and parses it with
            // the current culture. If parsing fails, TryParse sets dt to DateTime.MinValue.
            string strDateTime = date + " " + hour + ":" + minute;
            DateTime.TryParse(strDateTime, out dt);
            return dt;
        }

        private bool IsValidDate(string date)
        {
            bool ret = false;

            DateTime dt = new DateTime();
            // Uses the current culture's date formats, so the same text can pass on one system and
            // fail on another.
            ret = DateTime.TryParse(date, out dt);

            return ret;
        }

        private bool IsNumKey(Key key)
        {
            // In the WPF Key enumeration, 34 to 43 are D0 to D9 on the main row and 74 to 83 are
            // NumPad0 to NumPad9. Only those digit keys return true.
            if ((34 <= (int)key  && (int)key <= 43) || (74 <= (int)key && (int)key <= 83))
                return true;

            return false;
        }

        private bool IsFoundSameName(string strName)
        {
            bool ret = false;
            // Exact, case-sensitive comparison against every local item's Title.
            foreach (RippingItem item in _rippingItems)
            {
                if (item.Title == strName)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }
        #endregion UI Event 핸들러
        #region conform message
        private void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            // The box always carries the CD-rip main title and a single OK button.
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.CDR_MainTitle, MessageBoxOption.OK);
        }

        private MessageBoxResult MessageBoxPopupSayYes(TypedMessagePanel.MessageType msgType, string msg)
        {
            // Returns the button the user chose, Yes or No.
            MessageBoxResult ret = WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.CDR_MainTitle, MessageBoxOption.YesNo);

            return ret;
        }

        #endregion

        #endregion

        #region UI Event Handler
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Stores OK on the hosting MessageBoxFrame before closing. The code that opened the
            // frame reads ReturnMessageBoxResult once PopupSubFrame returns. The host must be a
            // MessageBoxFrame for the assignment to succeed.
            SubFrame sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            MessageBoxFrame msgSub = sub as MessageBoxFrame;
            msgSub.ReturnMessageBoxResult = MessageBoxResult.OK;

            CloseWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Same as OK but stores Cancel, which makes callers skip applying changes.
            SubFrame sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            MessageBoxFrame msgSub = sub as MessageBoxFrame;
            msgSub.ReturnMessageBoxResult = MessageBoxResult.Cancel;

            CloseWindow();
        }

        private void ui_imgAlbumArt_Drop(object sender, DragEventArgs e)
        {
            string stype = null;

            // PhotoManager and PhotoViewer data are handled after this chain. File drops and
            // ListFormat lists return inside it. Any other format returns with nothing done.
            if (e.Data.GetDataPresent("PhotoManager"))
            {
                stype = "PhotoManager";
            }
            else if (e.Data.GetDataPresent("PhotoViewer"))
            {
                stype = "PhotoViewer";
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("ListFormat"))
            {

                string[] files = null;

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                }
                else
                {
                    // A ListFormat payload is a DraggedData whose Data list must hold only
                    // IFileSystemObject_ items, or the cast in the foreach throws. Each item
                    // contributes its FullPath.
                    DraggedData dd = e.Data.GetData("ListFormat") as DraggedData;
                    if (dd != null && dd.Data is IList)
                    {
                        IList ilist = dd.Data as IList;

                        if (ilist != null)
                        {
                            int nTemp = 0;

                            files = new string[ilist.Count];

                            foreach (IFileSystemObject_ iFileSystemObject in ilist)
                            {
                                files[nTemp] = iFileSystemObject.FullPath;
                                nTemp++;
                            }
                        }
                    }
                }

                if (files == null || files.Length == 0)
                    return;

                // 이미지 경로만 변경하고 화면에 표시한다.
                SetAlbumArt(files[0]);
                return;
            }
            else
            {
                return;
            }

            // Reached only for PhotoManager or PhotoViewer data, whose DraggedData holds DataRows.
            DraggedData draggedData1 = e.Data.GetData(stype, true) as DraggedData;

            if (draggedData1 != null)
            {
                IList iList1 = draggedData1.Data as IList;

                if (iList1 != null)
                {
                    for (int nTemp = 0; nTemp < iList1.Count; nTemp++)
                    {
                        DataRow drTemp1 = iList1[nTemp] as DataRow;

                        if (drTemp1 != null)
                        {
                            // Every entry must be a DataRow with a FilePath column. The first
                            // row's path is then used as the art.
                            string[] files = new string[iList1.Count];
                            for (int nTemp2 = 0; nTemp2 < iList1.Count; nTemp2++)
                            {
                                DataRow drTemp = iList1[nTemp2] as DataRow;
                                string strtemp = drTemp["FilePath"].ToString();
                                files[nTemp2] = strtemp;
                            }
                            if (files.Length > 0)
                            {
                                SetAlbumArt(files[0]);
                            }
                        }
                    }



                }
            }

            return;
        }

        private void ui_imgAlbumArt_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops and ListFormat lists are inspected here. Paths come out of them the
            // same way as in the drop handler.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
            e.Data.GetDataPresent("ListFormat"))

            {
                string[] files = null;

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                }
                else
                {
                    DraggedData dd = e.Data.GetData("ListFormat") as DraggedData;
                    if (dd != null && dd.Data is IList)
                    {
                        IList ilist = dd.Data as IList;

                        if (ilist != null)
                        {
                            int nTemp = 0;

                            files = new string[ilist.Count];

                            foreach (IFileSystemObject_ iFileSystemObject in ilist)
                            {
                                files[nTemp] = iFileSystemObject.FullPath;
                                nTemp++;
                            }
                        }
                    }
                }

                if (files == null || files.Length == 0)
                    return;

                // Each path's media type is only logged through _MainWindow; none is rejected
                // here.
                foreach (string str in files)
                {
                    EMediaType type = Media.FileFormat.Instance.RetrieveFileMediaType(str);

                    _MainWindow.WriteLog(string.Format("ui_imgAlbumArt_DragEnter-FileType={0},FileName={1}", type.ToString(), str));
                }

            }

            // Reached for any format, but not when a file or list drag yielded no paths, because
            // that case returns before Effects is set.
            e.Effects = DragDropEffects.Copy;
        }

        private void ui_txtArtist_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ui_chkAffectAll_Checked(object sender, RoutedEventArgs e)
        {
            // Checking affect-all immediately copies the current artist text onto every local
            // item.
            foreach(RippingItem item in _rippingItems)
            {
                item.Artist = ui_txtArtist.Text;
            }
        }
        
        
        private void ui_txtArtist_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is replaced with the default artist, so the box is never left blank.
            if (ui_txtArtist.Text.Length == 0)
                ui_txtArtist.Text = Res.CDR_DEFAULT_ARTIST;

            // With affect-all checked, every text change is written at once to all local items.
            if (ui_chkAffectAll.IsChecked.GetValueOrDefault() == true)
            {
                foreach (RippingItem item in _rippingItems)
                    item.Artist = ui_txtArtist.Text;
            }
        }

        private void ui_txtAlbum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every local item gets the album title on each text change, selected or not.
            foreach (RippingItem item in _rippingItems)
            {
                item.AlbumTitle = ui_txtAlbum.Text;
            }
        }

        private void ui_chkAffectAll_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void ui_lstTrackList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        #endregion

        private void UpdateAlbumInfo(RippingAlbum albumInfo)
        {
            // AlbumArtURI is assigned first because the loop below reads ViewModel.AlbumArt for
            // each track.
            ViewModel.AlbumArtURI = albumInfo.AlbumArtURI;
            ViewModel.Artist = albumInfo.Artist;
            ViewModel.AlbumTitle = albumInfo.AlbumTitle;
            ViewModel.TotalDiscNumber = albumInfo.TotalDiscNumber;
            ViewModel.CDNumber = albumInfo.CDNumber;
            ViewModel.IssueDate = albumInfo.IssueDate;
            ViewModel.IssueYear = albumInfo.IssueYear;
            ViewModel.Genre = albumInfo.Genre;
            ViewModel.Description = albumInfo.Description;


            foreach (var item in ViewModel.List)
            {
                item.AlbumArt.Source = ViewModel.AlbumArt;
                item.Artist = ViewModel.Artist;
                item.AlbumTitle = ViewModel.AlbumTitle;
                // An empty or non-numeric disc number gives 0.
                int cdNumber;
                int.TryParse(ViewModel.CDNumber, out cdNumber);
                item.CDNumber = cdNumber;

                // The issue date is parsed at midnight. An unparsable date becomes
                // DateTime.MinValue, as in ReturnDateTime.
                item.IssueDate = ReturnDateTime(ViewModel.IssueDate, 0, 0);
                // ViewModel.Genre must be non-null here; the track stores only its Description.
                item.Genre = ViewModel.Genre.Description;
                item.Description = ViewModel.Description;
            }

        }

        private void PopupDiscInfoUserEditWindow()
        {
            // Queued at ApplicationIdle priority, so the question appears only after the current
            // handler, including the not-connected notice, has finished.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(),
                    TypedMessagePanel.MessageType.Question, Res.CDR_MSG_NOAMGINFO,
                    Res.CDR_MainTitle, MessageBoxOption.YesNo);

                if (result == MessageBoxResult.Yes)
                {


                    // The editor receives the view model's current album. Its result is applied
                    // only when the frame returns OK.
                    ModifyAlbumInfo editInfo = new ModifyAlbumInfo(ViewModel.AlbumInfo);
                    MessageBoxFrame popup = new MessageBoxFrame(editInfo, Res.CDB_NOTICE_TITLE);
                    WidgetEventAgent.PopupSubFrame(this, popup, true);

                    if (popup.ReturnMessageBoxResult == MessageBoxResult.OK)
                    {
                        UpdateAlbumInfo(editInfo.ViewModel.AlbumInfo);
                    }
                }
            }));
        }

        private bool IsConnectedToInternet()
        {
            try
            {
                // Opens a real TCP connection to a fixed web host on port 80. This blocks the
                // calling thread until it connects or fails, and any exception counts as offline.
                System.Net.Sockets.TcpClient tcpClient = new System.Net.Sockets.TcpClient("www.google.com", 80);
                tcpClient.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ui_btnImportMusicInfo_Click(object sender, RoutedEventArgs e)
        {
            bool networkConnected = IsConnectedToInternet();
            // When offline, the user is told so and then offered the manual editor instead of the
            // search.
            if (!networkConnected)
            {
                string msg = Res.CDR_NotConnected_Internet;
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Information, msg,
                                Res.CDR_MainTitle, MessageBoxOption.OK);

                PopupDiscInfoUserEditWindow();
                return;
            }
            
            SearchAlbumInfo searchAlbumInfo = new SearchAlbumInfo();
            searchAlbumInfo.CurrentDrive = this.CurrentDrive;
            searchAlbumInfo.ImagePrefix = this.ImagePrefix;
            searchAlbumInfo.AlbumInfo = this.ViewModel.AlbumInfo;
            MessageBoxFrame popup = new MessageBoxFrame(searchAlbumInfo, Res.CDR_Album_InfoSearch);
            WidgetEventAgent.PopupSubFrame(this, popup, true);

            // The search dialog signals acceptance with Yes, unlike the manual editor and this
            // control's own OK button, which use OK.
            if (popup.ReturnMessageBoxResult == MessageBoxResult.Yes)
            {
                UpdateAlbumInfo(searchAlbumInfo.AlbumInfo);
            }
        }

        private void Artist_TextChanged(object sender, CalleVex.UI.Events.EditableTextChangedEventArgs e)
        {
            DependencyObject parent = (DependencyObject)e.OriginalSource as DependencyObject;
            DependencyObject parent2 = (DependencyObject)e.OriginalSource as DependencyObject;

            // The order of checks matters: an empty entry is reverted first, then unchanged text
            // and Escape are ignored, then illegal characters revert.
            // _MainWindow.CheckillegalCharacter is called only for its isValid flag; the cleaned
            // string is discarded.
            if (e.NewValue == "")
            {
                EditableTextBlock sender_textBlock = sender as EditableTextBlock;
                sender_textBlock.Text = e.OldValue;

                e.Handled = true;
                return;
            }

            if (e.NewValue.Equals(e.OldValue))
                return;

            if (e.Reason == TextChangedResultReason.Press_Escape)
                return;

            bool isValid = true;
            _MainWindow.CheckillegalCharacter(e.NewValue, ref isValid);
            if (!isValid)
            {
                EditableTextBlock sender_textBlock = sender as EditableTextBlock;
                sender_textBlock.Text = e.OldValue;
                e.Handled = true;
                return;
            }


            while (parent != null && !(parent is System.Windows.Controls.ListView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            // Climbs the visual tree from the edited element to the nearest ListView. The new text
            // is written back and the event marked handled only inside ui_lstTrackList. Elsewhere
            // the event is left unhandled.
            while (parent2 != null && !(parent2 is System.Windows.Controls.ListView))
            {
                parent2 = VisualTreeHelper.GetParent(parent2);
            }

            if (parent2 != null && parent2 is System.Windows.Controls.ListView)
            {
                ListView sourecList2 = (ListView)parent2;
                if (sourecList2.Name == "ui_lstTrackList")
                {

                    if (e.NewValue.Equals(e.OldValue))
                        return;

                    if (e.Reason == TextChangedResultReason.Press_Escape)
                        return;

                    isValid = true;
                    _MainWindow.CheckillegalCharacter(e.NewValue, ref isValid);
                    if (!isValid)
                        return;


                    if (e.NewValue == "")
                    {
                        EditableTextBlock sender_textBlock = sender as CalleVex.UI.Controls.EditableTextBlock;
                        sender_textBlock.Text = e.OldValue;

                        e.Handled = true;
                        return;
                    }
                    EditableTextBlock sender_textBlock2 = sender as EditableTextBlock;
                    sender_textBlock2.Text = e.NewValue;
                    e.Handled = true;
                }
            }
        }

        private void Title_TextChanged(object sender, CalleVex.UI.Events.EditableTextChangedEventArgs e)
        {
            DependencyObject parent = (DependencyObject)e.OriginalSource as DependencyObject;
            DependencyObject parent2 = (DependencyObject)e.OriginalSource as DependencyObject;

            // Applies the same empty, unchanged, Escape and illegal-character checks as
            // Artist_TextChanged.
            if (e.NewValue == "")
            {
                EditableTextBlock sender_textBlock = sender as EditableTextBlock;
                sender_textBlock.Text = e.OldValue;

                e.Handled = true;
                return;
            }

            if (e.NewValue.Equals(e.OldValue))
                return;

            if (e.Reason == TextChangedResultReason.Press_Escape)
                return;

            bool isValid = true;
            _MainWindow.CheckillegalCharacter(e.NewValue, ref isValid);
            if (!isValid)
            {
                EditableTextBlock sender_textBlock = sender as EditableTextBlock;
                sender_textBlock.Text = e.OldValue;
                e.Handled = true;
                return;
            }

            while (parent != null && !(parent is System.Windows.Controls.ListView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            while (parent2 != null && !(parent2 is System.Windows.Controls.ListView))
            {
                parent2 = VisualTreeHelper.GetParent(parent2);
            }

            if (parent2 != null && parent2 is System.Windows.Controls.ListView)
            {
                ListView sourecList2 = (ListView)parent2;
                if (sourecList2.Name == "ui_lstTrackList")
                {
                    if (e.NewValue.Equals(e.OldValue))
                        return;

                    if (e.Reason == TextChangedResultReason.Press_Escape)
                        return;


                    isValid = true;
                    _MainWindow.CheckillegalCharacter(e.NewValue, ref isValid);
                    if (!isValid)
                        return;


                    if (e.NewValue == "")
                    {
                        EditableTextBlock sender_textBlock = sender as EditableTextBlock;
                        sender_textBlock.Text = e.OldValue;

                        e.Handled = true;
                        return;
                    }

                    // Unchanged titles were already returned earlier, so a match here means
                    // another track has this title.
                    bool isSameTitle = IsFoundSameName(e.NewValue);

                    if (!isSameTitle)
                    {
                        // 동일한 이름이 있으면 변경 안됨
                        EditableTextBlock sender_textBlock2 = sender as EditableTextBlock;
                        sender_textBlock2.Text = e.NewValue;
                        e.Handled = true;
                    }
                    else
                    {
                        // On a duplicate, the old title is restored and the block is put back into
                        // edit mode so the user can try again.
                        EditableTextBlock sender_textBlock3 = sender as EditableTextBlock;
                        sender_textBlock3.Text = e.OldValue; 
                        sender_textBlock3.IsInEditMode = true;
                        e.Handled = true;
                    }
                }
            }
        }

        private void TbxTelNumberKeyDown(object sender, KeyEventArgs e)
        {
            // Shift or any key outside the digit ranges shows a notice and is swallowed.
            if (Keyboard.Modifiers == ModifierKeys.Shift || !IsNumKey(e.Key))
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information,
                    Res.CDR_Enter_Number, "", MessageBoxOption.OK);
                e.Handled = true;
            }

            // Once ui_txtCDNum holds two characters, every further key is swallowed, which caps
            // the disc number at two digits.
            if (ui_txtCDNum.Text.Length == 2)
                e.Handled = true;
            
        }

        private void ui_btnDelPhoto_Click(object sender, RoutedEventArgs e)
        {
            // Clears the art URI through DelAlbunmArt, as does the second delete handler below.
            DelAlbunmArt();
        }

        private void ui_btnAddPhoto_Click(object sender, RoutedEventArgs e)
        {
            NewAlbumArtImage();
        }

        private void ui_btnDelPhoto_Click_1(object sender, RoutedEventArgs e)
        {
            DelAlbunmArt();
        }

        private void ui_txtAlbum_KeyUp(object sender, KeyEventArgs e)
        {
            // Rewrites the album title on every local item at each key release, selected or not.
            foreach (RippingItem item in _rippingItems)
            {
                item.AlbumTitle = ui_txtAlbum.Text;
            }
        }

        private void ui_txtAlbum_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Only an edit committed with Enter is kept. Any other reason, Escape included,
            // restores the previous text.
            if(e.Reason != TextChangedResultReason.Press_Enter)
            {
                ui_txtAlbum.Text = e.OldValue;
                return;
            }

            // Text that _MainWindow.IsValidateFileName rejects is also reverted.
            if(!_MainWindow.IsValidateFileName(ui_txtAlbum.Text))
            {
                ui_txtAlbum.Text = e.OldValue;
                return;
            }


            // The album box's text is written to the AlbumTitle of the selected tracks only.
            foreach (RippingItem item in _rippingItems)
            {
                if (item.IsSelected)
                {
                    item.AlbumTitle = ui_txtAlbum.Text;
                }
            }
        }

        private void ui_txtArtist_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // As with the album box, only an Enter commit is kept.
            if (e.Reason != TextChangedResultReason.Press_Enter)
            {
                ui_txtArtist.Text = e.OldValue;
                return;
            }

            // An empty artist becomes the default artist before validation, so blank input is
            // never rejected.
            if(ui_txtArtist.Text.Length == 0)
                ui_txtArtist.Text = Res.CDR_DEFAULT_ARTIST;

            if (!_MainWindow.IsValidateFileName(ui_txtArtist.Text))
            {
                ui_txtArtist.Text = e.OldValue;
                return;
            }

            
            // With affect-all checked the artist goes to every local item. Otherwise only items
            // marked IsSelected are changed.
            if (ui_chkAffectAll.IsChecked.GetValueOrDefault() == true)
            {
                foreach (RippingItem it in _rippingItems)
                    it.Artist = ui_txtArtist.Text;
            }
            else
            {
                foreach (RippingItem item in _rippingItems)
                {
                    if (item.IsSelected)
                    {
                        item.Artist = ui_txtArtist.Text;
                    }
                }
            }
        }

        private void ui_txtIssueDate_KeyUp(object sender, KeyEventArgs e)
        {
        }
    }
}
