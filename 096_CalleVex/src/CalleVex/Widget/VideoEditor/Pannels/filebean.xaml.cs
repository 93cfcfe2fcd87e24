/*
 * Runs the video editor's file bin, a panel that lists imported media clips in two views kept in
 * step: a thumbnail ListBox (ThumbFileBin) and a detail ListView (ListFileBin), switched by two
 * buttons. AddClip builds a separate ClipData for each view, so real clips sit at matching
 * indices. ThumbFileBin also ends with a placeholder item whose Trans is 2, added by AddEmptyClip,
 * and new clips are inserted just before it. A selection in the visible view is mirrored to the
 * other view and passed to SetCurrentClip, which loads the clip into the owning MovieBase's player
 * and preview and marks this panel active instead of the storyboard. Delete buttons and context
 * menus find their target clip by hit-testing a mouse point, then act on both views and on
 * MainWindow, which must be assigned before any of this runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Shapes;

using Drawing = System.Drawing;
using System.Windows.Interop;

using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// FileBean.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class FileBean : UserControl
    {
        /// <summary>
        /// Owning editor window; nearly every method dereferences it, either directly or through
        /// MainWindow, so it has to be assigned through the MainWindow property before clips are
        /// added or any handler fires.
        /// </summary>
        private MovieBase m_Main = null;

        /// <summary>
        /// Header row of ListFileBin's grid view, found by a visual-tree search on Loaded; it stays
        /// null if no presenter is found, and each update checks for that. It is collapsed whenever
        /// ListFileBin has no rows and shown otherwise.
        /// </summary>
        private GridViewHeaderRowPresenter m_column = null;          

        /// <summary>
        /// Incremented once per AddClip call; RemoveClip leaves it unchanged, so it counts
        /// additions rather than the clips currently in the bin.
        /// </summary>
        public int m_nCurrentClipCount = 0;

        // property        
        public MovieBase MainWindow
        {
            get { return m_Main; }
            set { this.m_Main = value; }
        }

        /// <summary>
        /// True while the thumbnail view is the visible one. Each selection handler acts only when
        /// its own view is visible, which stops the index mirroring between the two views from
        /// bouncing back and forth.
        /// </summary>
        bool m_bCurrentIsThumb = true;
        /// <summary>
        /// Mouse position captured at right-click, relative to whichever bin was clicked. The
        /// context-menu handlers hit-test with it later, because by the time a menu item is clicked
        /// the pointer is over the menu, not the clip.
        /// </summary>
        Point m_PointRightButtonClick;

        // Constructor
        public FileBean()
        {
            InitializeComponent();

            this.ui_btnFileOpen.ContextMenu = new ContextMenu();
            // The drop-target setup and the header lookup wait for Loaded because the list's
            // template, and so its header presenter, is not yet in the visual tree while the
            // constructor runs.
            this.Loaded += new RoutedEventHandler(FileBean_Loaded);            
        }

        private void FileBean_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes the thumbnail bin a drop target for the listed drag sources, accepting only
            // video and photo media.
            ThumbFileBin.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "ListFormat,VideoPlayer,VideoManager,VideoViewArea,PhotoManager", MediaFormats = "Video,Photo"});

            m_column = VisualTreeSearch.GetDescendantByType(ListFileBin, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (m_column != null)
                m_column.Visibility = ListFileBin.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }        

        /// <summary>
        /// Adds one media clip to both views. The text after the last dot picks video or photo:
        /// "C:\clips\a.mp4" gives "mp4", and a CheckValidFormat result of 1 marks it a movie; a
        /// path with no dot yields the whole path. The play-time text comes from lEndTime -
        /// lStartTime. Both list updates go through Dispatcher.Invoke, which blocks until the UI
        /// thread has run them, so the method can be called from a worker thread and returns only
        /// after both rows exist.
        /// </summary>
        public void AddClip(string strFilePath, string strThumbPath, long lStartTime, long lEndTime, int nDestIndex, int nFromUndo, double dOrgWidth, double dOrgHeight)
        {
            int nTemp = ThumbFileBin.Items.Count;
            m_nCurrentClipCount++;
            string fileExt = strFilePath.Substring(strFilePath.LastIndexOf(@".") + 1);
            bool bMovie = false;
            int ret = MainWindow.CheckValidFormat(fileExt);
            if (ret == 1)
                bMovie = true;

            string strTime = m_Main.GetTimeString(lEndTime - lStartTime, false);

            ThumbFileBin.Items.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                // A separate ClipData is built for each view, so the two views never share an
                // instance; code that pairs them, such as RemoveClip, relies on matching indices
                // instead.
                ClipData data = new ClipData();
                data.Path = strFilePath;
                data.ThumbPath = strThumbPath;
                data.lStartTime = lStartTime;
                data.lEndTime = lEndTime;
                data.Movie = bMovie;
                data.Resolation = String.Format("{0}x{1}", dOrgWidth, dOrgHeight);

                data.bTimeLineClip = false;

                // The thumbnail is optional: when no file exists at strThumbPath, ImageSource
                // stays unset and the clip is still added.
                FileInfo fileinfo = new FileInfo(strThumbPath);

                if (fileinfo.Exists)
                {
                    FileStream fs = new FileStream(strThumbPath, FileMode.Open, FileAccess.Read);
                    Drawing.Bitmap bmp = new Drawing.Bitmap(fs);

                    // GetHbitmap creates a GDI bitmap that the caller owns. The BitmapSource is
                    // built from it first, and only then is the handle handed to
                    // PlayerControl.DeleteObject for release.
                    IntPtr hBmp = bmp.GetHbitmap();
                    BitmapSource pSrc = Imaging.CreateBitmapSourceFromHBitmap(hBmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                    fs.Close();
                    bmp.Dispose();

                    PlayerControl.DeleteObject(hBmp);

                    data.ImageSource = pSrc;

                    data.temp = bmp;
                }
                GC.Collect();

                data.PlayTime = strTime;
                // Inserting at Count - 1 keeps the trailing placeholder from AddEmptyClip in last
                // place. The bin must already hold that placeholder, since on an empty bin the
                // index would be -1.
                ThumbFileBin.Items.Insert(ThumbFileBin.Items.Count - 1, data);

                data.Selected = false;

            });


            ListFileBin.Items.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                ClipData data = new ClipData();
                data.Path = strFilePath;
                data.ThumbPath = strThumbPath;
                data.lStartTime = lStartTime;
                data.lEndTime = lEndTime;
                data.Movie = bMovie;
                data.Resolation = String.Format("{0}x{1}", dOrgWidth, dOrgHeight);

                data.bTimeLineClip = false;

                FileInfo fileinfo = new FileInfo(strThumbPath);

                if (fileinfo.Exists)
                {
                    FileStream fs = new FileStream(strThumbPath, FileMode.Open, FileAccess.Read);
                    Drawing.Bitmap bmp = new Drawing.Bitmap(fs);

                    IntPtr hBmp = bmp.GetHbitmap();
                    BitmapSource pSrc = Imaging.CreateBitmapSourceFromHBitmap(hBmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                    fs.Close();
                    bmp.Dispose();

                    PlayerControl.DeleteObject(hBmp);

                    data.ImageSource = pSrc;

                    data.temp = bmp;
                }

                data.PlayTime = strTime;
                // ListFileBin has no placeholder, so rows are appended and a clip's row index
                // equals its thumbnail index.
                ListFileBin.Items.Add(data);

                if (m_column != null)
                    m_column.Visibility = ListFileBin.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                data.Selected = false;
            });
        }
        
        /// <summary>
        /// Handles selection in the thumbnail view, treating the last entry of SelectedItems as the
        /// current clip. Setting ListFileBin.SelectedIndex raises ListFileBin_SelectionChanged,
        /// which does nothing while m_bCurrentIsThumb is true, so the mirroring does not loop.
        /// </summary>
        private void ThumbFileBin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox frontList = sender as ListBox;
            int selectListCount = frontList.SelectedItems.Count;

            if (selectListCount == 0)
                return;

            ClipData selectedItem = frontList.SelectedItems[selectListCount - 1] as ClipData;

            if (m_bCurrentIsThumb)
            {
                // The last thumbnail slot is the placeholder, which has no list row, so its index
                // is not mirrored. With 3 clips plus the placeholder, selecting index 3 leaves the
                // list selection alone.
                if (frontList.SelectedIndex < (frontList.Items.Count - 1))
                    ListFileBin.SelectedIndex = frontList.SelectedIndex;
                SetCurrentClip(selectedItem, selectListCount);

            }
        }

        /// <summary>
        /// Counterpart for the detail view, active only while it is visible. A list index has a
        /// matching thumbnail slot, so it is mirrored without a bound check.
        /// </summary>
        private void ListFileBin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView fromBin = sender as ListView;
            int selectListCount = fromBin.SelectedItems.Count;

            if (selectListCount == 0)
                return;

            ClipData selectedItem = fromBin.SelectedItems[selectListCount - 1] as ClipData;

            if (!m_bCurrentIsThumb)
            {
                ThumbFileBin.SelectedIndex = fromBin.SelectedIndex;
                SetCurrentClip(selectedItem, selectListCount);
            }
        }

        /// <summary>
        /// Clears the Selected flag on every thumbnail item, though not on the ListFileBin copies.
        /// It also clears the storyboard's current clip when the player reports a timeline clip.
        /// </summary>
        public void ClearSelectedClip()
        {
            foreach (ClipData prevclip in ThumbFileBin.Items)
            {
                prevclip.Selected = false;
            }
            if (MainWindow.ctrlPlayer.CheckTimeLineClip())
                MainWindow.gridStroyBoard.m_CurrentSelectedClip.Selected = false;
        }
        /// <summary>
        /// Makes a clip current in the player, after first resetting trimming, preview playback and
        /// the marker. Trans 0 is a regular media clip and Trans 2 is the trailing placeholder; any
        /// other value skips both branches and runs only the closing panel-activation steps.
        /// </summary>
        public void SetCurrentClip(ClipData data, int nSelectedIndex)
        {
            MainWindow.ctrlPlayer.ClearTrimming();
            if (MainWindow.m_bRequestPreviewPlay)
                MainWindow.StopPreview();

            MainWindow.ctrlPlayer.ShowMarker(false);
            
            if (data.Trans == 0)
            {
                this.ClearSelectedClip();
                if (MainWindow.ctrlPlayer.CheckTimeLineClip())
                    MainWindow.gridStroyBoard.m_CurrentSelectedClip.Selected = false;
                else
                {
                    foreach (ClipData selectData in ThumbFileBin.SelectedItems)
                    {
                        selectData.Selected = true;
                    }
                }
                // The file is checked at selection time, since it may have been moved or deleted
                // after import. A missing file is reported and removed from both views, and the
                // panel is still marked active below.
                FileInfo fileinfo = new FileInfo(data.Path);
            
                if (!fileinfo.Exists)
                {
                    string message = string.Format(Res.VOM_File_Not_Exist, data.Name);
                    WidgetEventAgent.MessageBoxPopup(this, message);
                    RemoveClip(data, 0);                  
                }
                else
                {
                    data.Selected = true;
                    MainWindow.gridStroyBoard.m_CurrentSelectedClip = data;
                    MainWindow.ChangePreviewImage(data.Movie, data.Path, data.ImageSource);
                    // The player's range runs from 0 to the clip's end time.
                    MainWindow.ctrlPlayer.SetTotalTime(data.lEndTime);
                    MainWindow.ctrlPlayer.SetCurrentStartTime(0);

                    // Only movies get the trim marker; photos keep it hidden after the earlier
                    // ShowMarker(false).
                    if( data.Movie == true )
                        MainWindow.ctrlPlayer.ShowMarker(true);
                }
            }
            else if (data.Trans == 2)
            {
                this.ClearSelectedClip();

                data.Selected = true;

                MainWindow.gridStroyBoard.m_CurrentSelectedClip = data;
                MainWindow.ChangePreviewImage(data.Movie, data.Path, data.ImageSource);
                // Selecting the placeholder moves the player position to the end of the whole
                // timeline, m_lTotalTime.
                MainWindow.ctrlPlayer.SetCurrentStartTime(MainWindow.m_lTotalTime);
            }

            // Whichever branch ran, the storyboard's list selection is cleared and the highlight
            // moves from the storyboard to this panel, so only one of the two shows as active.
            MainWindow.gridStroyBoard.ThumbList2.SelectedIndex = -1;
            MainWindow.gridStroyBoard.SetActual(false);
            this.SetActual(true);
        }

        /// <summary>
        /// Colors the panel border blue (RGB 76,124,203) when active and gray when not; a new brush
        /// is created on each call.
        /// </summary>
        public void SetActual(bool bShow)
        {
            if (bShow)
            {
                System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(76, 124, 203));
                borderFileBin.Background = brush;
            }
            else
            {
                System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                borderFileBin.Background = brush;
            }

        }

        /// <summary>
        /// When the storyboard reports that a drop added a clip, both bin selections are cleared
        /// and the flag is reset. It therefore acts once per drop, and selecting the same clip
        /// again still raises SelectionChanged.
        /// </summary>
        public void CheckDropComplete()
        {
            if (MainWindow.gridStroyBoard.bClipAdded == true)
            {
                ThumbFileBin.SelectedIndex = -1;
                ListFileBin.SelectedIndex = -1;
                MainWindow.gridStroyBoard.bClipAdded = false;
            }
        }

        // private

        void On_UIReady(object sender, RoutedEventArgs e)
        {
            // Makes sure the trailing placeholder exists before any clip is added, because
            // AddClip's insert position depends on it.
            if (ThumbFileBin.Items.Count == 0)
                this.AddEmptyClip();

            ToolTip pFileOpenPTip = new ToolTip();
            pFileOpenPTip.Content = Res.VEW_TOOLTIP_FILEOPEN_TITLE;

            ui_btnFileOpen.ToolTip = pFileOpenPTip;

            ToolTip pFileBinChangePTip = new ToolTip();
            pFileBinChangePTip.Content = Res.VEW_TOOLTIP_FILEBINCHANGE_TITLE;

            ui_btnChangeView.ToolTip = pFileBinChangePTip;


        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Appends the placeholder item (Trans 2). A count above 1 means at least one real clip
        /// comes before it, so the wait text and the editor's init panel are hidden.
        /// </summary>
        public void AddEmptyClip()
        {
            ClipData data = new ClipData();
            data.Trans = 2;
            ThumbFileBin.Items.Add(data);

            if (ThumbFileBin.Items.Count > 1)
            {
                this.txtWait.Visibility = Visibility.Hidden;
                MainWindow.pnInit.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Removes whatever item is last in the thumbnail bin, which is the placeholder as long as
        /// clips were inserted before it; an empty bin is left alone.
        /// </summary>
        public void DeleteEmptyClip()        {

            int nIndex = ThumbFileBin.Items.Count;

            if (nIndex > 0)
            {
                ClipData data = ThumbFileBin.Items[nIndex - 1] as ClipData;
                ThumbFileBin.Items.Remove(data);
            }
        }

        /// <summary>
        /// Adds no item. It only hides the wait text and the init panel, through their dispatchers,
        /// when the bin holds more than one item; the count is read on the calling thread before
        /// dispatching.
        /// </summary>
        public void AddEmptyClipOnThread()
        {
            int nCount = ThumbFileBin.Items.Count;
            txtWait.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
               

                if (nCount > 1)
                    this.txtWait.Visibility = Visibility.Hidden;

            });
            MainWindow.pnInit.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {               

                if (nCount > 1)
                    MainWindow.pnInit.Visibility = Visibility.Hidden;

            });
        }

        /// <summary>
        /// Same removal as DeleteEmptyClip, run on the bin's UI thread through Dispatcher.Invoke.
        /// </summary>
        public void DeleteEmptyClipOnThread()
        {
            ThumbFileBin.Items.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                int nIndex = ThumbFileBin.Items.Count;
                if (nIndex > 0)
                {
                    ClipData data = ThumbFileBin.Items[nIndex - 1] as ClipData;
                    ThumbFileBin.Items.Remove(data);
                }
            });
        }

        /// <summary>
        /// Shows the multi-select open dialog and imports the chosen files.
        /// </summary>
        private void btnAddClip_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.ctrlPlayer.StopInitButtonGlow();

            OpenFileWindow pFileNames = new OpenFileWindow();
            pFileNames.ThumbnailViewMode = true;

            pFileNames.MultiSelect = true;

            string def_movie_ext = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref def_movie_ext, EMediaType.Video, EMediaType.Mov);
            // Takes the text between the first and second '|' of the default filter as the pattern
            // list, then appends ";*.rm". For example, "Video|*.mp4;*.avi|..." gives
            // "*.mp4;*.avi". The default string needs at least two '|' for the second Substring to
            // succeed.
            string movie = def_movie_ext.Substring(def_movie_ext.IndexOf('|') + 1);
            movie = movie.Substring(0, movie.IndexOf('|')) + ";*.rm";

            string def_image_ext = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref def_image_ext, EMediaType.Image, EMediaType.Psd);
            string image = def_image_ext.Substring(def_image_ext.IndexOf('|') + 1);
            // Image patterns follow the same rule, with ";*.bmp" appended.
            image = image.Substring(0, image.IndexOf('|')) + ";*.bmp";

            // Builds three label|pattern pairs in file-dialog filter format: all media, video only
            // and image only.
            string Filter = Res.CTM_Media + " " + Res.CTM_File + "(" + movie + ";" + image + ")" + "|" + movie + ";" + image + "|" + Res.CMN_Video + " " + Res.CTM_File + "(" + movie                          + ")" + "|" + movie +                                            "|" + Res.CTM_ImageFile + "(" + image + ")" + "|" + image;

            pFileNames.Filter = Filter;
            // Starts in the folder files were last opened from, falling back to the user's
            // documents folder when that path no longer exists.
            if (Directory.Exists(MainWindow.m_strOpenedFolderPath))
                FileWindow.InitialDirectory = MainWindow.m_strOpenedFolderPath;
            else
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            MessageBoxFrame frame = new MessageBoxFrame(pFileNames, Res.CMN_OpenFile);

            WidgetEventAgent.PopupSubFrame(this, frame, true);
            if (frame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                // Remembers the path of the currently loaded video, or null when none is loaded.
                if (MainWindow.video.Source == null)
                    MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                else
                    MainWindow.ctrlPlayer.m_strPreMovieFilePath = MainWindow.video.Source.LocalPath;

                MainWindow.m_nAddTotalFileCount = pFileNames.FileNames.Length;

                int i = 0;
                // Adds files one at a time. A device path hands the whole selection to
                // OpenFileFromDeviceFunction and stops, so files earlier in the list have already
                // been added one by one. A failed CheckFileBinCount also stops the loop. After
                // each added file, the part before the last backslash becomes the next starting
                // folder: "C:\Videos\a.mp4" gives "C:\Videos".
                foreach (string file in pFileNames.FileNames)
                {
                    if (MainWindow.CheckDevicePath(file))
                    {
                        MainWindow.OpenFileFromDeviceFunction(pFileNames.FileNames, null);
                        break;
                    }

                    MainWindow.m_nAddCurruntFileIndex = i;
                    if (!MainWindow.CheckFileBinCount(pFileNames.FileNames.Length))
                        break;

                    MainWindow.AddMediaFile(file, -1);
                    i++;

                    string openFolderFolder = file.Substring(0, file.LastIndexOf(@"\"));
                    MainWindow.m_strOpenedFolderPath = openFolderFolder;

                }

                // Thumbnail generation starts once after the loop, even when the loop broke early.
                MainWindow.StartOneThumbnail();
            }
        }

        /// <summary>
        /// Shows the thumbnail view and hides the list view; from then on only
        /// ThumbFileBin_SelectionChanged drives SetCurrentClip.
        /// </summary>
        private void btnListFilebin_Click(object sender, RoutedEventArgs e)
        {
            ThumbFileBin.Visibility = Visibility.Visible;
            ListFileBin.Visibility = Visibility.Hidden;

            m_bCurrentIsThumb = true;
        }

        /// <summary>
        /// Shows the list view; from then on only ListFileBin_SelectionChanged drives
        /// SetCurrentClip.
        /// </summary>
        private void btnThumbFilebin_Click(object sender, RoutedEventArgs e)
        {
            ThumbFileBin.Visibility = Visibility.Hidden;
            ListFileBin.Visibility = Visibility.Visible;

            m_bCurrentIsThumb = false;
        }

        /// <summary>
        /// The delete button sits inside an item, so the clip is found by hit-testing the current
        /// mouse position over the bin rather than through the selection. A miss gives null, and
        /// RemoveClip then does nothing.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Point pt = Mouse.GetPosition(ThumbFileBin);
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ThumbFileBin, pt) as ClipData;
            RemoveClip(selecteditem, 0);
        }

        private void ListDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Point pt = Mouse.GetPosition(ListFileBin);
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ListFileBin, pt) as ClipData;
            RemoveClip(selecteditem, 0);
            
        }

        /// <summary>
        /// Removes one clip from both views after closing the player and clearing the preview. The
        /// clip is looked up by reference in the thumbnail view and, if not there, in the list
        /// view, because each view holds its own ClipData copy. The index found is used for both
        /// views: deleting list row 2 also removes thumbnail 2.
        /// </summary>
        public void RemoveClip(ClipData selecteditem, int nFromUdndo = 0)
        {
            if (selecteditem != null)
            {
                MainWindow.video.Close();
                MainWindow.ctrlPlayer.SetPlayButtonVisible(0);
                MainWindow.ctrlPlayer.ui_btnOverlay.IsEnabled = false;
                MainWindow.Endindicator();
                MainWindow.SetClearPreview();
            
                int nIndex = -1;
                int nCurIndex = -1;

                ClipData fileclip = null;
                ClipData listclip = null;
                foreach (ClipData clip in ThumbFileBin.Items)
                {
                    nCurIndex++;
                    if (clip == selecteditem)
                    {
                        nIndex = nCurIndex;
                        fileclip = clip;
                        break;
                    }
                }
                if (nIndex == -1)
                {
                    nCurIndex = -1;
                    foreach (ClipData clip in ListFileBin.Items)
                    {
                        nCurIndex++;
                        if (clip == selecteditem)
                        {
                            nIndex = nCurIndex;
                            listclip = clip;
                            break;
                        }
                    }
                }

                ThumbFileBin.Items.RemoveAt(nIndex);

                // Guarded because the thumbnail view usually holds one more item than the list, so
                // an index valid there can be past the list's end.
                if (ListFileBin.Items.Count > nIndex)
                    ListFileBin.Items.RemoveAt(nIndex);

                if( m_column != null)
                    m_column.Visibility = ListFileBin.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;                

                if (selecteditem == MainWindow.gridStroyBoard.m_CurrentSelectedClip)
                {
                    MainWindow.gridStroyBoard.m_CurrentSelectedClip = null;
                    MainWindow.SetClearPreview();
                    MainWindow.imgPreview.Source = null;
                }

                // A count of 1 means only the placeholder remains. Unless the storyboard's
                // CheckFirstAddClip returns true, the init panel comes back and the preview image
                // is cleared.
                if (ThumbFileBin.Items.Count == 1 && !MainWindow.gridStroyBoard.CheckFirstAddClip())
                {
                    MainWindow.pnInit.Visibility = Visibility.Visible;
                    MainWindow.imgPreview.Source = null;
                }
            }
        }

        /// <summary>
        /// Opens the editor's file-open context through MainWindow instead of this panel's own
        /// dialog.
        /// </summary>
        private void btnFileOpen_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.ctrlPlayer.StopInitButtonGlow();

            MainWindow.SetFileOpenContext(true);
        }


        /// <summary>
        /// Right-click handler shared by the thumbnail bin, its canvas and its item grids. A Canvas
        /// or ListBox sender just opens its own menu. Any other sender is treated as an item Grid:
        /// the clip under the stored point is selected so the menu's target is highlighted, and
        /// then the item's menu opens.
        /// </summary>
        private void ThumbFileBin_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_PointRightButtonClick = Mouse.GetPosition(ThumbFileBin);
            if (sender is Canvas)
            {
                Canvas canvas = (Canvas)sender;
                if (canvas.ContextMenu != null)
                {
                    canvas.ContextMenu.Visibility = Visibility.Visible;
                    canvas.ContextMenu.IsOpen = true;
                }
            }
            else if (sender is ListBox)
            {
                ListBox listbox = (ListBox)sender;
                if (listbox.ContextMenu != null)
                {
                    listbox.ContextMenu.Visibility = Visibility.Visible;
                    listbox.ContextMenu.IsOpen = true;
                }
            }
            else
            {
                ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ThumbFileBin, m_PointRightButtonClick) as ClipData;
                int nIndex = 0;
                // Finds the index by scanning for the same reference; if no clip matches, the
                // selection stays as it was.
                foreach (ClipData clip in ThumbFileBin.Items)
                {
                    if (clip == selecteditem)
                    {
                        ThumbFileBin.SelectedIndex = nIndex;
                        break;
                    }
                    nIndex++;
                }
                Grid item = (Grid)sender;
                if (item.ContextMenu != null)
                {
                    item.ContextMenu.Visibility = Visibility.Visible;
                    item.ContextMenu.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Same logic for the detail view, where the list-level sender is a ListView.
        /// </summary>
        private void ListFileBin_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_PointRightButtonClick = Mouse.GetPosition(ListFileBin);
            if (sender is Canvas)
            {
                Canvas canvas = (Canvas)sender;
                if (canvas.ContextMenu != null)
                {
                    canvas.ContextMenu.Visibility = Visibility.Visible;
                    canvas.ContextMenu.IsOpen = true;
                }
            }
            else if (sender is ListView)
            {
                ListView listview = (ListView)sender;
                if (listview.ContextMenu != null)
                {
                    listview.ContextMenu.Visibility = Visibility.Visible;
                    listview.ContextMenu.IsOpen = true;
                }
            }
            else
            {
                ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ListFileBin, m_PointRightButtonClick) as ClipData;
                int nIndex = 0;
                foreach (ClipData clip in ListFileBin.Items)
                {
                    if (clip == selecteditem)
                    {
                        ListFileBin.SelectedIndex = nIndex;
                        break;
                    }
                    nIndex++;
                }
                Grid item = (Grid)sender;
                if (item.ContextMenu != null)
                {
                    item.ContextMenu.Visibility = Visibility.Visible;
                    item.ContextMenu.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Repeats the dialog-and-import flow of btnAddClip_Click for the context menu, so a change
        /// to one should be made in both.
        /// </summary>
        private void mnOpenCom_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.ctrlPlayer.StopInitButtonGlow();

            OpenFileWindow pFileNames = new OpenFileWindow();
            pFileNames.ThumbnailViewMode = true;

            pFileNames.MultiSelect = true;

            string def_movie_ext = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref def_movie_ext, EMediaType.Video, EMediaType.Mov);
            string movie = def_movie_ext.Substring(def_movie_ext.IndexOf('|') + 1);
            movie = movie.Substring(0, movie.IndexOf('|')) + ";*.rm";

            string def_image_ext = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref def_image_ext, EMediaType.Image, EMediaType.Psd);
            string image = def_image_ext.Substring(def_image_ext.IndexOf('|') + 1);
            image = image.Substring(0, image.IndexOf('|')) + ";*.bmp";

            string Filter = Res.CTM_Media + " " + Res.CTM_File + "(" + movie + ";" + image + ")" + "|" + movie + ";" + image + "|" + Res.CMN_Video + " " + Res.CTM_File + "(" + movie + ")" + "|" + movie + "|" + Res.CTM_ImageFile + "(" + image + ")" + "|" + image;

            pFileNames.Filter = Filter;
            if (Directory.Exists(MainWindow.m_strOpenedFolderPath))
                FileWindow.InitialDirectory = MainWindow.m_strOpenedFolderPath;
            else
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            MessageBoxFrame frame = new MessageBoxFrame(pFileNames, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, frame, true);
            if (frame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                if (MainWindow.video.Source == null)
                    MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                else
                    MainWindow.ctrlPlayer.m_strPreMovieFilePath = MainWindow.video.Source.LocalPath;
                MainWindow.m_nAddTotalFileCount = pFileNames.FileNames.Length;

                int i = 0;
                foreach (string file in pFileNames.FileNames)
                {
                    if (MainWindow.CheckDevicePath(file))
                    {
                        MainWindow.OpenFileFromDeviceFunction(pFileNames.FileNames, null);
                        break;
                    }

                    MainWindow.m_nAddCurruntFileIndex = i;
                    if (!MainWindow.CheckFileBinCount(pFileNames.FileNames.Length))
                        break;

                    MainWindow.AddMediaFile(file, -1);
                    i++;

                    string openFolderFolder = file.Substring(0, file.LastIndexOf(@"\"));
                    MainWindow.m_strOpenedFolderPath = openFolderFolder;

                }

                MainWindow.StartOneThumbnail();
            }
        }

        /// <summary>
        /// Removal from the thumbnail menu targets the clip under the point stored at right-click.
        /// </summary>
        private void mnRemoveClip_Click(object sender, RoutedEventArgs e)
        {
            // workaround for context menu clip selection problem 2013.02.05
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ThumbFileBin, m_PointRightButtonClick) as ClipData;
            RemoveClip(selecteditem, 0);
        }

        private void mnPlayClip_Click(object sender, RoutedEventArgs e)
        {
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ThumbFileBin, m_PointRightButtonClick) as ClipData;
            MainWindow.ctrlPlayer.StartPlay();   
        }
        /// <summary>
        /// Adds the right-clicked clip to the storyboard, passing -1 as the destination, once
        /// CheckTimeLineCount confirms room for one more. It then moves the player to that clip's
        /// start time, refreshes the preview slider and clears both bin selections, so selecting
        /// the same clip again raises SelectionChanged.
        /// </summary>
        private void mnInsertClip_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.CheckTimeLineCount(1))
                return;

            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ThumbFileBin, m_PointRightButtonClick) as ClipData;
            MainWindow.gridStroyBoard.AddClip(selecteditem.Path, selecteditem.ThumbPath, selecteditem.lStartTime, selecteditem.lEndTime, -1, 0);
            MainWindow.gridStroyBoard.ResetIndex(0, 1);          
            long lTargetTime = MainWindow.gridStroyBoard.GetClipStartTime(selecteditem);
            MainWindow.ctrlPlayer.SetCurrentStartTime(lTargetTime);
            MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
            MainWindow.gridStroyBoard.ClearDropClip();
            ThumbFileBin.SelectedIndex = -1;
            ListFileBin.SelectedIndex = -1;
        }

        /// <summary>
        /// Removal from the detail-view menu, hit-testing ListFileBin with the stored point.
        /// </summary>
        private void mnRemoveClip_ClickByList(object sender, RoutedEventArgs e)
        {
            // workaround for context menu clip selection problem 2013.02.05
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ListFileBin, m_PointRightButtonClick) as ClipData;
            RemoveClip(selecteditem, 0);
        }

        private void mnPlayClip_ClickByList(object sender, RoutedEventArgs e)
        {
            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ListFileBin, m_PointRightButtonClick) as ClipData;
            MainWindow.ctrlPlayer.StartPlay();   
        }
        /// <summary>
        /// Same insertion as mnInsertClip_Click, but hit-testing the detail view.
        /// </summary>
        private void mnInsertClip_ClickByList(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.CheckTimeLineCount(1))
                return;

            ClipData selecteditem = MainWindow.gridStroyBoard.GetObjectDataFromPoint(ListFileBin, m_PointRightButtonClick) as ClipData;
            MainWindow.gridStroyBoard.AddClip(selecteditem.Path, selecteditem.ThumbPath, selecteditem.lStartTime, selecteditem.lEndTime, -1, 0);
            MainWindow.gridStroyBoard.ResetIndex(0, 1);
            long lTargetTime = MainWindow.gridStroyBoard.GetClipStartTime(selecteditem);
            MainWindow.ctrlPlayer.SetCurrentStartTime(lTargetTime);
            MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
            MainWindow.gridStroyBoard.ClearDropClip();
            ThumbFileBin.SelectedIndex = -1;
            ListFileBin.SelectedIndex = -1;
        }

        /// <summary>
        /// Scans the thumbnail view in order with an exact, case-sensitive string comparison and
        /// returns true on the first match.
        /// </summary>
        public bool CheckSameFileByPath(string strPath)
        {
            foreach (ClipData data in ThumbFileBin.Items)
            {
                if (data.Path == strPath)
                    return true;
            }

            return false;            
        }

        private void ThumbFileBin_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void ListFileBin_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }


    }
}
