/*
 * Shows one file-system entry as a WPF thumbnail tile backed by dependency properties; the static
 * constructor gives three of them change callbacks. Setting FileSystemInfo fills in FilePath,
 * FileType, FileMediaType and FileSystemType from the entry and its media category.
 * OnApplyTemplate does the visual work: it shows the file name, decodes the image named by
 * ThumbnailUri into Thumbnail and fits it into a 68-pixel box, then picks the icon style from
 * FileType and, for drives, from DriveType. IsSelected repaints the template parts directly. A new
 * non-null Thumbnail set from outside runs OnApplyTemplate again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Threading;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Thumbmail Icon Control
    /// </summary>
    public class ThumbIconCtrl : ContentControl
    {
        #region fields

        /// <summary>
        /// Backing dependency properties, all registered in the static constructor; the public
        /// wrappers further down read and write them through GetValue and SetValue.
        /// </summary>
        private static readonly DependencyProperty ThumbnailProperty;
        private static readonly DependencyProperty ThumbnailUriProperty;
        private static readonly DependencyProperty FileTypeProperty;
        private static readonly DependencyProperty FilePathProperty;
        private static readonly DependencyProperty FileSystemTypeProperty;
        private static readonly DependencyProperty FileMediaTypeProperty;
        private static readonly DependencyProperty FileSystemInfoProperty;

        private static readonly DependencyProperty IsSelectedProperty;

        // True while OnApplyTemplate stores the image it loaded from ThumbnailUri.
        private bool applyingThumbnail;
        /// <summary>
        /// Win32 shell call that writes a special folder's path into the StringBuilder, chosen by
        /// the CSIDL value passed as nFolder. OnApplyTemplate uses it to get the My Videos path.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);
        #endregion

        /// <summary>
        /// Kind of entry the tile shows, and the key for OnApplyTemplate's style switch. The alias
        /// members share values with DRIVE, ETC and MUSIC, so they take the same switch branches.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// FOLDER is 0, which is also the FileType of a tile whose FileType was never set,
            /// because its metadata gives no default and the enum's default value is 0.
            /// </summary>
            FOLDER = 0,
            DRIVE,
            MYCOMPUTER,
            MUSIC,
            VIDEO,
            IMAGE,
            ETC,
            // Names the main stage's My Computer (092) uses: a local drive, a file of no media
            // kind and a music file.
            LOCAL_DRIVE = DRIVE,
            DEFAULT = ETC,
            AUDIO = MUSIC
        }

        /// <summary>
        /// Drive kind that OnApplyTemplate reads only when FileType is DRIVE. Each member selects
        /// its own style, and ETC shares ui_grdETCThumb with Type.ETC.
        /// </summary>
        public enum LocalDriveType
        {
            CDROM,
            FIXED,
            REMOVABLE,
            ETC,
            // Name the main stage's My Computer (092) uses.
            CD = CDROM
        }

        /// <summary>
        /// Shell special-folder ids for SHGetSpecialFolderPath. OnApplyTemplate passes
        /// CSIDL_MYVIDEO.
        /// </summary>
        public enum CSIDL
        {
            CSIDL_MYDOCUMENTS = 0x000c, 
            CSIDL_MYMUSIC = 0x000d, 
            CSIDL_MYVIDEO = 0x000e, 
            CSIDL_MYPICTURES = 0x0027    
        }

        /// <summary>
        /// Plain CLR property, not a dependency property, so changing it does not restyle the tile
        /// until OnApplyTemplate runs again. Unset, it is CDROM (value 0).
        /// </summary>
        public LocalDriveType DriveType
        {
            get; set; 
        }

        #region constructors

        /// <summary>
        /// Centres the content, removes the keyboard focus rectangle and accepts drops. The
        /// two-argument constructor reaches this one through the three-argument one.
        /// </summary>
        public ThumbIconCtrl()
        {
            this.HorizontalContentAlignment = HorizontalAlignment.Center;
            this.VerticalContentAlignment = VerticalAlignment.Center;
            this.FocusVisualStyle = null;
            this.AllowDrop = true;
        }

        /// <summary>
        /// Initializes a new instance of the ThumbIconCtrl class.
        /// </summary>
        public ThumbIconCtrl(Type fileType, string filePath)
            : this(fileType, filePath, null)
        {
        }

        public ThumbIconCtrl(Type fileType, string filePath, Image thumbnail)
            : this()
        {
        }

        #endregion

        /// <summary>
        /// Registers every dependency property. Only Thumbnail, IsSelected and FileSystemInfo get
        /// change callbacks. ThumbnailUri, FilePath and FileType are registered without callbacks,
        /// so setting them alone does not update the template; OnApplyTemplate reads them when it
        /// runs.
        /// </summary>
        static ThumbIconCtrl()
        {
            PropertyMetadata ThumbnailUriMetadata = new PropertyMetadata();
            PropertyMetadata FileTypeMetadata = new PropertyMetadata();
            PropertyMetadata FilePathMetadata = new PropertyMetadata();
            // -1 marks an entry that has not been classified. OnFileSystemInfoChanged replaces it
            // with 1 for a file or 2 for a folder.
            PropertyMetadata FileSystemTypeMetadata = new PropertyMetadata(-1);
            PropertyMetadata FileMediaTypeMetadata = new PropertyMetadata(0);
            PropertyMetadata IsSelectedMetadata = new PropertyMetadata(false, IsSelectedChanged);
            // This metadata constructor sets only the callback, so Thumbnail starts as null.
            PropertyMetadata ThumbnailMetadata = new PropertyMetadata(ThumbnailChanged);

            ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(System.Windows.Controls.Image), typeof(ThumbIconCtrl), ThumbnailMetadata);
            ThumbnailUriProperty = DependencyProperty.Register("ThumbnailUri", typeof(string), typeof(ThumbIconCtrl), ThumbnailUriMetadata);
            FileTypeProperty = DependencyProperty.Register("FileType", typeof(Type), typeof(ThumbIconCtrl), FileTypeMetadata);
            FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ThumbIconCtrl), FilePathMetadata);

            FileSystemInfoProperty = DependencyProperty.Register("FileSystemInfo", typeof(FileSystemInfo), typeof(ThumbIconCtrl), new PropertyMetadata(null, OnFileSystemInfoChanged));
            FileSystemTypeProperty = DependencyProperty.Register("FileSystemType", typeof(int), typeof(ThumbIconCtrl), FileSystemTypeMetadata);
            FileMediaTypeProperty = DependencyProperty.Register("FileMediaType", typeof(int), typeof(ThumbIconCtrl), FileMediaTypeMetadata);
            
            IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ThumbIconCtrl), IsSelectedMetadata);

        }

        /// <summary>
        /// Derives the other file properties from a newly set FileSystemInfo. A null value, or a
        /// sender that is not a ThumbIconCtrl, changes nothing, so clearing FileSystemInfo leaves
        /// the earlier FilePath, FileType and FileMediaType in place.
        /// </summary>
        private static void OnFileSystemInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                FileSystemInfo tempFileSystemInfo = e.NewValue as FileSystemInfo;
                ThumbIconCtrl tempThumbIconCtrl = d as ThumbIconCtrl;

                if (tempFileSystemInfo != null && tempThumbIconCtrl != null)
                {
                    // FilePath has no change callback, so the name label updates only when
                    // OnApplyTemplate next derives FileName from it.
                    tempThumbIconCtrl.FilePath = tempFileSystemInfo.FullName;

                    EMediaType tempMT = FileFormat.Instance.RetrieveFileMediaType(tempFileSystemInfo.FullName);
                    // Keeps only the bits under EMediaType.Category, so the switch compares the
                    // category alone. Any category other than video, audio or photo becomes ETC,
                    // and this method never sets FileType to FOLDER, not even for a directory.
                    switch (tempMT & EMediaType.Category)
                    {
                        case EMediaType.MT_VIDEO:
                            tempThumbIconCtrl.FileType = ThumbIconCtrl.Type.VIDEO;
                            break;
                        case EMediaType.MT_AUDIO:
                            tempThumbIconCtrl.FileType = ThumbIconCtrl.Type.MUSIC;
                            break;
                        case EMediaType.MT_PHOTO:
                            tempThumbIconCtrl.FileType = ThumbIconCtrl.Type.IMAGE;
                            break;
                        default:
                            tempThumbIconCtrl.FileType = ThumbIconCtrl.Type.ETC;
                            break;
                    }
                    // The full, unmasked media value is stored as an int, not just the category.
                    tempThumbIconCtrl.FileMediaType = (int)tempMT;

                    // Bit test on Attributes, so a directory is recognised even when other
                    // attribute flags are set with it.
                    if ((tempFileSystemInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        tempThumbIconCtrl.FileSystemType = 2;  // Folder
                    }
                    else
                        tempThumbIconCtrl.FileSystemType = 1;  // File
                }

            }
        }
        
        #region properties

        /// <summary>
        /// Image whose Source is copied into the template's PART_imgThumbnail. Setting a new
        /// non-null value while a template exists runs OnApplyTemplate again through
        /// ThumbnailChanged.
        /// </summary>
        public Image Thumbnail
        {
            get { return (Image)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        /// <summary>
        /// Path or URI string of the thumbnail image, decoded on every OnApplyTemplate pass. An
        /// IOException during loading resets it to null.
        /// </summary>
        public string ThumbnailUri
        {
            get { return (string)GetValue(ThumbnailUriProperty); }
            set { SetValue(ThumbnailUriProperty, value); }
        }

        /// <summary>
        /// Full path of the entry. OnApplyTemplate derives FileName from it, and for folders
        /// compares it with the known user folder paths.
        /// </summary>
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public Type FileType
        {
            get { return (Type)GetValue(FileTypeProperty); }
            set { SetValue(FileTypeProperty, value); }
        }
                
        public int FileSystemType
        {
            get { return (int)GetValue(FileSystemTypeProperty); }
            set { SetValue(FileSystemTypeProperty, value); }
        }

        public int FileMediaType
        {
            get { return (int)GetValue(FileMediaTypeProperty); }
            set { SetValue(FileMediaTypeProperty, value); }
        }

        public FileSystemInfo FileSystemInfo
        {
            get { return (FileSystemInfo)GetValue(FileSystemInfoProperty); }
            set { SetValue(FileSystemInfoProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Plain property derived from FilePath in OnApplyTemplate and shown in PART_tbkFileName. A
        /// value set directly is overwritten there whenever FilePath is non-null.
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// True when either an Image or a URI string is set, even if that URI has not been loaded
        /// yet. OnApplyTemplate uses it to show or collapse the thumbnail border.
        /// </summary>
        public bool HasThumbnail
        {
            get
            {
                if (Thumbnail != null || ThumbnailUri != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        private class ThumbnailInfo
        {
            public DependencyObject D { get; set; }
            public string Path { get; set; }

            public ThumbnailInfo(DependencyObject d, string path)
            {
                this.D = d;
                this.Path = path;
            }
        }

         private static void ThumbnailUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
         {
            if (e.OldValue != e.NewValue)
            {
                ThumbIconCtrl tempThumbIconCtrl = d as ThumbIconCtrl;

                if (tempThumbIconCtrl.Template != null)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ThumbnailWork), new ThumbnailInfo(d, e.NewValue as string));
                }
            }
        }

        private static void ThumbnailWork(object obj)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, 
                new Action(() =>
                {
                    ThumbnailInfo tempInfo = obj as ThumbnailInfo;
                    BitmapImage sourceImage = new BitmapImage();

                    sourceImage.BeginInit();
                    sourceImage.UriSource = new Uri(tempInfo.Path);
                    sourceImage.EndInit();

                    var tempImage = new Image();
                    tempImage.Source = sourceImage;
                    
                    (tempInfo.D as ThumbIconCtrl).Thumbnail = tempImage;
                }));
        }

        private static void FilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue != e.NewValue)
            {
                (d as ThumbIconCtrl).FileName = ((string)e.NewValue).Substring(((string)e.NewValue).LastIndexOf("\\") + 1);
                if ((d as ThumbIconCtrl).Template != null)
                {
                    ((EditableTextBlock)((d as ThumbIconCtrl).Template.FindName("PART_tbkFileName", (d as ThumbIconCtrl)))).Text = (d as ThumbIconCtrl).FileName;
                }
            }
        }

        private static void FileTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue != e.NewValue)
            {
                switch((ThumbIconCtrl.Type)e.NewValue)
                {
                    case ThumbIconCtrl.Type.MUSIC:
                        if ((d as ThumbIconCtrl).Template != null)
                        {
                            ((Control)((d as ThumbIconCtrl).Template.FindName("ui_pthThumbNail", (d as ThumbIconCtrl)))).Style = (d as ThumbIconCtrl).FindResource("ui_grdMusicThumb") as Style;
                            if ((d as ThumbIconCtrl).Thumbnail != null)
                            {
                                ((Control)((d as ThumbIconCtrl).Template.FindName("ui_pthIcon", (d as ThumbIconCtrl)))).Style = (d as ThumbIconCtrl).FindResource("ui_grdMusicIcon") as Style;
                            }
                        }
                        break;
                    case ThumbIconCtrl.Type.ETC:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Runs OnApplyTemplate again when a non-null Thumbnail is set on a control that has a
        /// template. The applyingThumbnail check breaks a loop: OnApplyTemplate stores a new Image
        /// in Thumbnail, and without the check that store would re-enter OnApplyTemplate endlessly.
        /// Setting Thumbnail to null does not refresh the template.
        /// </summary>
        private static void ThumbnailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && e.OldValue != e.NewValue)
            {
                if ((d as ThumbIconCtrl).Template != null && !(d as ThumbIconCtrl).applyingThumbnail)
                    (d as ThumbIconCtrl).OnApplyTemplate();
            }
        }

        /// <summary>
        /// Recolours template parts in code. Selected gives the border and background RGB
        /// 89,142,213 and blue name text; unselected gives white border and background and black
        /// text. Without a template nothing changes, and OnApplyTemplate does not reapply these
        /// colours, so selecting a tile before its template exists leaves the template's own
        /// colours.
        /// </summary>
        private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                if ((d as ThumbIconCtrl).Template != null)
                {
                    if ((bool)e.NewValue)
                    {
                        ((Border)((d as ThumbIconCtrl).Template.FindName("ui_brdThumbnailViewItem", (d as ThumbIconCtrl)))).BorderBrush = (Brush)(new SolidColorBrush(Color.FromRgb(89, 142, 213)));
                        ((Border)((d as ThumbIconCtrl).Template.FindName("ui_brdThumbnailViewItem", (d as ThumbIconCtrl)))).Background = (Brush)(new SolidColorBrush(Color.FromRgb(89, 142, 213)));
                        ((EditableTextBlock)((d as ThumbIconCtrl).Template.FindName("PART_tbkFileName", (d as ThumbIconCtrl)))).Foreground = (Brush)(new SolidColorBrush(Color.FromRgb(0, 0, 255)));
                    }
                    else
                    {
                        ((Border)((d as ThumbIconCtrl).Template.FindName("ui_brdThumbnailViewItem", (d as ThumbIconCtrl)))).BorderBrush = (Brush)(new SolidColorBrush(Color.FromRgb(255, 255, 255)));
                        ((Border)((d as ThumbIconCtrl).Template.FindName("ui_brdThumbnailViewItem", (d as ThumbIconCtrl)))).Background = (Brush)(new SolidColorBrush(Color.FromRgb(255, 255, 255)));
                        ((EditableTextBlock)((d as ThumbIconCtrl).Template.FindName("PART_tbkFileName", (d as ThumbIconCtrl)))).Foreground = (Brush)(new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the template and updates the file name, the thumbnail and the icon style.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Without a FilePath the name is left as it is. The name is the text after the
            // last backslash, so "D:\Media\clip.mp4" gives "clip.mp4". With no backslash,
            // LastIndexOf returns -1 and the whole path is kept.
            if (this.FilePath != null)
                this.FileName = this.FilePath.Substring(this.FilePath.LastIndexOf("\\") + 1);

            // Each part name used below must exist in the template with the cast type. FindName
            // returns null for a missing name, and the member access that follows then throws.
            if (this.Template != null)
            {

                ((EditableTextBlock)(this.Template.FindName("PART_tbkFileName", this))).Text = this.FileName;

                // Decodes synchronously on every template pass. BitmapCacheOption.OnLoad reads the
                // whole image during Create, so the file is not held open afterwards.
                // RelativeOrAbsolute accepts both absolute paths and relative pack strings.
                if (this.ThumbnailUri != null)
                {
                    try
                    {
                        BitmapDecoder decoder = BitmapDecoder.Create(new Uri(ThumbnailUri, System.UriKind.RelativeOrAbsolute), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                        Image tempImage = new Image();

                        // Fits the first frame into a 68-pixel box and keeps its aspect ratio. A
                        // 200x100 frame gives Width 68 and Height 68*100/200 = 34. A 100x200 frame
                        // gives Height 68 and Width 34. A square frame takes the else branch and
                        // becomes 68x68.
                        if (decoder.Frames[0].Width > decoder.Frames[0].Height)
                        {
                            ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Width = 68;
                            ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Height = 68 * decoder.Frames[0].Height / decoder.Frames[0].Width;
                        }
                        else
                        {
                            ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Height = 68;
                            ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Width = 68 * decoder.Frames[0].Width / decoder.Frames[0].Height;
                        }


                        tempImage.Source = decoder.Frames[0];

                        // The finally block clears the flag even if a Thumbnail change handler
                        // throws; otherwise later external Thumbnail sets would stop refreshing
                        // the template.
                        this.applyingThumbnail = true;
                        try
                        {
                            this.Thumbnail = tempImage;
                        }
                        finally
                        {
                            this.applyingThumbnail = false;
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        this.Thumbnail = null;
                        this.ThumbnailUri = null;
                    }
                    catch (System.IO.IOException)
                    {
                        this.Thumbnail = null;
                        this.ThumbnailUri = null;
                    }
                }
                    
                // Only the Source of the stored Image is copied. A Thumbnail set from outside,
                // with no ThumbnailUri, is shown at whatever size PART_imgThumbnail already has,
                // because the 68-pixel fit above runs only for a decoded URI.
                if (this.Thumbnail != null)
                {
                    ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source = this.Thumbnail.Source;
                }

            }

            // Chooses the style resource for ui_pthThumbNail from FileType. FindResource throws
            // when a key is not found, so each key named here must be reachable from the control.
            switch (this.FileType)
            {
                case ThumbIconCtrl.Type.FOLDER:
                    // A folder is restyled only when PART_grdIcon already has children.
                    if (this.Template != null && ((Grid)(this.Template.FindName("PART_grdIcon", this))).Children.Count > 0)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdFolderThumb") as Style;

                        // 내 문서, 내 음악, 내 사진, 내 비디오면 디렉토리 밑에 조그만 이미지 박는다
                        Image tempImage = VisualTreeSearch.GetDescendantByType(this, typeof(Image)) as Image;

                        if (tempImage != null)
                        {
                            // Buffer of 260 characters, the shell's maximum path length, which the
                            // call fills with the My Videos path.
                            StringBuilder sb = new StringBuilder(260);
                            var result = SHGetSpecialFolderPath(IntPtr.Zero, sb, (int) CSIDL.CSIDL_MYVIDEO, false);

                            // Matches by exact, case-sensitive string equality, so a path that
                            // differs only by a trailing backslash or letter case gets no badge.
                            // The first match wins, and each match sets a badge image with a
                            // 3-pixel left and top margin.
                            if (FilePath == Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                            {
                                tempImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/folder_Myfolder.png", UriKind.RelativeOrAbsolute));
                                tempImage.Margin = new Thickness(3, 3, 0, 0);
                            }
                            else if (FilePath == Environment.GetFolderPath(Environment.SpecialFolder.MyMusic))
                            {
                                tempImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_my_music_icon.png", UriKind.RelativeOrAbsolute));
                                tempImage.Margin = new Thickness(3, 3, 0, 0);
                            }
                            else if (FilePath == Environment.GetFolderPath(Environment.SpecialFolder.MyPictures))
                            {
                                tempImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_my_pictures_icon.png", UriKind.RelativeOrAbsolute));
                                tempImage.Margin = new Thickness(3, 3, 0, 0);
                            }
                            else if (FilePath == sb.ToString())
                            {
                                tempImage.Source = new BitmapImage(new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_my_video_icon.png", UriKind.RelativeOrAbsolute));
                                tempImage.Margin = new Thickness(3, 3, 0, 0);
                            }
                        }

                        // If PART_imgThumbnail holds an image, the image is refitted into a
                        // 40-pixel box and its border grid is moved to the bottom-right corner.
                        // Example: a 120x80 source gives Width 40 and Height 40*80/120 ≈ 26.7,
                        // with a 1-pixel margin.
                        if (((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source != null)
                        {
                            if (((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Width > ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Height)
                            {
                                ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Width = 40;
                                ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Height = 40 * ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Height / ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Width;
                            }
                            else
                            {
                                ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Height = 40;
                                ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Width = 40 * ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Width / ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Source.Height;
                            }
                            ((Image)(this.Template.FindName("PART_imgThumbnail", this))).Margin = new Thickness(1);
                            ((Grid)(this.Template.FindName("ui_grdTumbImageBorder", this))).HorizontalAlignment = HorizontalAlignment.Right;
                            ((Grid)(this.Template.FindName("ui_grdTumbImageBorder", this))).VerticalAlignment = VerticalAlignment.Bottom;
                        }
                    }
                    break;
                case ThumbIconCtrl.Type.IMAGE:
                    if (this.Template != null)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdImageThumb") as Style;
                    }
                    break;
                // For music, and likewise for video below, ui_pthIcon gets the type's icon style
                // only when Thumbnail is set; otherwise it keeps the template's style.
                case ThumbIconCtrl.Type.MUSIC:
                    if (this.Template != null)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdMusicThumb") as Style;
                        if (this.Thumbnail != null)
                        {
                            ((Control)((this.Template).FindName("ui_pthIcon", this))).Style = this.FindResource("ui_grdMusicIcon") as Style;
                        }
                    }
                    break;
                case ThumbIconCtrl.Type.VIDEO:
                    if (this.Template != null)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdVideoThumb") as Style;
                        if (this.Thumbnail != null)
                        {
                            ((Control)((this.Template).FindName("ui_pthIcon", this))).Style = this.FindResource("ui_grdVideoIcon") as Style;
                        }
                        
                    }
                    break;
                case ThumbIconCtrl.Type.MYCOMPUTER:
                    if (this.Template != null)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdMYCOMPUTERThumb") as Style;   
                    }
                    break;
                // DriveType picks among four drive styles. The inner Template checks always pass,
                // because the outer check has already been made.
                case ThumbIconCtrl.Type.DRIVE:
                    if (this.Template != null)
                    {
                        switch(DriveType)
                        {
                            case LocalDriveType.CDROM:
                                if (this.Template != null)
                                {
                                    ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdCDROMThumb") as Style;       
                                }
                                break;
                            case LocalDriveType.FIXED:
                                if (this.Template != null)
                                {
                                    ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdFIXEDThumb") as Style;
                                }
                                break;
                            case LocalDriveType.REMOVABLE:
                                if (this.Template != null)
                                {
                                    ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdREMOVABLEThumb") as Style;
                                }
                                break;
                            case LocalDriveType.ETC:
                                if (this.Template != null)
                                {
                                    ((Control)((this.Template).FindName("ui_pthThumbNail", this))).Style = this.FindResource("ui_grdETCThumb") as Style;
                                }
                                break;
                        }                        
                    }
                    break;
                case ThumbIconCtrl.Type.ETC:
                    if (this.Template != null)
                    {
                        ((Control)((this.Template).FindName("ui_pthThumbNail", this) )).Style = this.FindResource("ui_grdETCThumb") as Style;
                    }
                    break;
            }

            // Runs after the thumbnail load, so a load that failed above and cleared both values
            // collapses the border here.
            if(!this.HasThumbnail)
            {
                ((UIElement)(this.Template.FindName("ui_grdTumbImageBorder", this))).Visibility = Visibility.Collapsed;
            }
            else
            {
                ((UIElement)(this.Template.FindName("ui_grdTumbImageBorder", this))).Visibility = Visibility.Visible;
            }
        }
    }
}
