/*
 * Builds a media scan request: which of music, photo and video to scan, and which folders to
 * search for each. ScanDlg starts every type on the full folder list from
 * DirectoryTreeView.GetAllFolders. A browse button replaces one type's list with the folders
 * picked in DialogHelper.ShowScanFolderDialog. Scan copies the checkbox states and fixed options
 * into the ScanSetting exposed by SetttingInfo, then closes the SubFrame. Cancel nulls that
 * setting and sets ReturnMessageBoxResult to Cancel, so callers check the result first. ScanResult
 * is a separate accumulator whose MergeCopy folds one result into another.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    using Resources = CalleVex.Common.Resources.Res;

    /// <summary>
    /// Holds per-media flags, found paths and total sizes; a new instance starts all false, empty
    /// and zero.
    /// </summary>
    public class ScanResult {

        public bool IsScanMusic { get; set; }
        public bool IsScanVideo { get; set; }
        public bool IsScanPhoto { get; set; }

        public System.Collections.ArrayList MusicScanPaths { get; set; }
        public System.Collections.ArrayList VideoScanPaths { get; set; }
        public System.Collections.ArrayList PhotoScanPaths { get; set; }

        public ulong MusicScanSize { get; set; }
        public ulong PhotoScanSize { get; set; }
        public ulong VideoScanSize { get; set; }

        public ScanResult()
        {
            IsScanMusic = false;
            IsScanVideo = false;
            IsScanPhoto = false;

            MusicScanPaths = new System.Collections.ArrayList();
            VideoScanPaths = new System.Collections.ArrayList();
            PhotoScanPaths = new System.Collections.ArrayList();

            MusicScanSize = 0;
            PhotoScanSize = 0;
            VideoScanSize = 0;
        }

        /// <summary>
        /// Flags are ORed, path lists appended with duplicates kept, and sizes summed; for example,
        /// MusicScanSize 100 merged with 50 gives 150. A null argument throws on the first line.
        /// </summary>
        public void MergeCopy(ScanResult result)
        {
            // The || binds tighter than ?:, so each line is a plain OR of the two flags.
            IsScanMusic = IsScanMusic || result.IsScanMusic ? true : false;
            IsScanPhoto = IsScanPhoto || result.IsScanPhoto ? true : false;
            IsScanVideo = IsScanVideo || result.IsScanVideo ? true : false;

            MusicScanPaths.AddRange(result.MusicScanPaths);
            PhotoScanPaths.AddRange(result.PhotoScanPaths);
            VideoScanPaths.AddRange(result.VideoScanPaths);

            MusicScanSize += result.MusicScanSize;
            PhotoScanSize += result.PhotoScanSize;
            VideoScanSize += result.VideoScanSize;
        }
    }

    public partial class ScanDlg : UserControl
    {
        #region *** Properties and Fields ***
        /// <summary>
        /// Holds the user's choices after Scan and is null after Cancel.
        /// </summary>
        public ScanSetting SetttingInfo
        {
            get
            {
                return _settingInfo;
            }
        }

        /// <summary>
        /// IsChecked is a nullable bool, so an indeterminate (null) state reads as false.
        /// </summary>
        public bool IsCheckedMusic
        {
            get
            {
                return this.ui_chkMusic.IsChecked == true ? true : false;
            }

            set
            {
                this.ui_chkMusic.IsChecked = value;
            }
        }

        public bool IsCheckedPhoto
        {
            get
            {
                return this.ui_chkPhoto.IsChecked == true ? true : false;
            }

            set
            {
                this.ui_chkPhoto.IsChecked = value;
            }
        }

        public bool IsCheckedVideo
        {
            get
            {
                return this.ui_chkVideo.IsChecked == true ? true : false;
            }

            set
            {
                this.ui_chkVideo.IsChecked = value;
            }
        }

        /// <summary>
        /// None until a button is pressed, then OK after Scan or Cancel after Cancel.
        /// </summary>
        public MessageBoxResult ReturnMessageBoxResult
        {
            get;
            set;
        }

        public ContentsManagerMainWindow Owner { get; private set; }
        #endregion

        #region *** Fields ***
        private ScanSetting _settingInfo = new ScanSetting();
        #endregion


        #region *** Constructors ***
        public ScanDlg(ContentsManagerMainWindow owner)
        {
            this.InitializeComponent();

            this.Owner = owner;

            this.ReturnMessageBoxResult = MessageBoxResult.None;

            // All three path properties share the same ArrayList instance until a browse replaces
            // one of them.
            DirectoryTreeView tree = new DirectoryTreeView();
            System.Collections.ArrayList allFolder = tree.GetAllFolders();

            _settingInfo.MusicScanPaths = allFolder;
            _settingInfo.PhotoScanPaths = allFolder;
            _settingInfo.VideoScanPaths = allFolder;

            // Shows the all-folders label while the defaults apply; read-only, so only the browse
            // buttons change the text.
            this.ui_txtMusicSelectFolder.Text = CalleVex.Common.Resources.Res.CTM_AllInMyComputer;
            this.ui_txtPhotoSelectFolder.Text = CalleVex.Common.Resources.Res.CTM_AllInMyComputer;
            this.ui_txtVideoSelectFolder.Text = CalleVex.Common.Resources.Res.CTM_AllInMyComputer;

            this.ui_txtMusicSelectFolder.IsReadOnly = true;
            this.ui_txtPhotoSelectFolder.IsReadOnly = true;
            this.ui_txtVideoSelectFolder.IsReadOnly = true;
        }
        #endregion

        #region *** Events and Handlers ***
        private void thisUC_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnScan_Click(object sender, RoutedEventArgs e)
        {
            _settingInfo.IsCheckedMusic = IsCheckedMusic;
            _settingInfo.IsCheckedVideo = IsCheckedVideo;
            _settingInfo.IsCheckedPhoto = IsCheckedPhoto;

            // Fixed at 1 * 1024 * 1024 = 1,048,576; the user cannot change it.
            _settingInfo.MusicScanMinSize = 1 * 1024 * 1024; // 1MB
            _settingInfo.UpdateStatus = null;
            _settingInfo.CallAdd_X_Function = true;
            ReturnMessageBoxResult = MessageBoxResult.OK;

            // The result is already OK before the lookup, so even without a frame the caller sees
            // OK.
            CalleVex.UI.Controls.SubFrame frame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Close();
            }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A caller that reads SetttingInfo after Cancel gets null, not half-edited paths.
            _settingInfo = null;
            ReturnMessageBoxResult = MessageBoxResult.Cancel;

            CalleVex.UI.Controls.SubFrame frame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Close();
            }
        }

        /// <summary>
        /// Joins the picked paths with ", " for display, for example "C:\A" and "D:\B" become
        /// "C:\A, D:\B". A cancelled or empty pick keeps the previous text and paths.
        /// </summary>
        private void ui_btnMusicBrowser_Click(object sender, RoutedEventArgs e)
        {
            string folderName = "";
            System.Collections.ArrayList fullPathNames = null;
            if (DialogHelper.ShowScanFolderDialog(this, out fullPathNames) == MessageBoxResult.OK)
            {
                if (fullPathNames != null && fullPathNames.Count > 0)
                {
                    for (int i = 0; i < fullPathNames.Count; i++)
                    {
                        folderName += fullPathNames[i];

                        // The separator goes only between items, never after the last one.
                        if (i + 1 < fullPathNames.Count)
                        {
                            folderName += ", ";
                        }
                    }

                    this.ui_txtMusicSelectFolder.Text = folderName;

                    _settingInfo.MusicScanPaths = fullPathNames;
                }
            }
        }

        /// <summary>
        /// Same flow as the music browser, but fills the photo text and PhotoScanPaths.
        /// </summary>
        private void ui_btnPhotoBrowser_Click(object sender, RoutedEventArgs e)
        {
            string folderName = "";
            System.Collections.ArrayList fullPathNames = null;
            if (DialogHelper.ShowScanFolderDialog(this, out fullPathNames) == MessageBoxResult.OK)
            {
                if (fullPathNames != null && fullPathNames.Count > 0)
                {
                    for (int i = 0; i < fullPathNames.Count; i++)
                    {
                        folderName += fullPathNames[i];

                        if (i + 1 < fullPathNames.Count)
                        {
                            folderName += ", ";
                        }
                    }

                    this.ui_txtPhotoSelectFolder.Text = folderName;

                    _settingInfo.PhotoScanPaths = fullPathNames;
                }
            }
        }

        /// <summary>
        /// Same flow as the music browser, but fills the video text and VideoScanPaths.
        /// </summary>
        private void ui_btnVideoBrowser_Click(object sender, RoutedEventArgs e)
        {
            string folderName = "";
            System.Collections.ArrayList fullPathNames = null;
            if (DialogHelper.ShowScanFolderDialog(this, out fullPathNames) == MessageBoxResult.OK)
            {
                if (fullPathNames != null && fullPathNames.Count > 0)
                {
                    for (int i = 0; i < fullPathNames.Count; i++)
                    {
                        folderName += fullPathNames[i];

                        if (i + 1 < fullPathNames.Count)
                        {
                            folderName += ", ";
                        }
                    }

                    this.ui_txtVideoSelectFolder.Text = folderName;

                    _settingInfo.VideoScanPaths = fullPathNames;
                }
            }
        }

        /// <summary>
        /// The Checked and Unchecked handlers both recompute the Scan button state from all three
        /// boxes.
        /// </summary>
        private void ui_chk_Checked(object sender, RoutedEventArgs e)
        {
            this.ChangeScanButtonState();
        }

        private void ui_chk_Unchecked(object sender, RoutedEventArgs e)
        {
            this.ChangeScanButtonState();
        }
        #endregion

        #region *** Functions ***
        /// <summary>
        /// Scan is enabled only while at least one media checkbox is ticked, so a request always
        /// names at least one type.
        /// </summary>
        private void ChangeScanButtonState()
        {
            bool state = false;
            state = (this.ui_chkMusic.IsChecked == true || this.ui_chkPhoto.IsChecked == true || this.ui_chkVideo.IsChecked == true) ? true : false;

            this.ui_btnScan.IsEnabled = state;
        }
        #endregion
    }
}
