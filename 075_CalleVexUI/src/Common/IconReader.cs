/*
 * Maps a file or folder path to an icon for the UI. A folder gets a pack URI string, chosen by
 * comparing the path with the user's documents, music, pictures and video folders. A file gets a
 * WPF bitmap, chosen from the media category and subtype that CalleVex.Media.FileFormat reports
 * for the path, loaded from the Icon50 or Icon16 resources depending on bIsBigIcon. The single
 * shared instance owns one Hashtable cache per size, keyed by file extension, so once an extension
 * is cached later files with that extension get the same icon whatever their own media type.
 * Shell32 and User32 are reached through P/Invoke declarations.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;

using System.Windows.Media.Imaging;
using System.Windows.Media;

using CalleVex.Media;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// IconReader
    /// </summary>
    public class IconReader
    {
        /// <summary>
        /// CSIDL
        /// </summary>
        public enum CSIDL
        {
            /// <summary>
            /// CSIDL_MYDOCUMENTS
            /// </summary>
            CSIDL_MYDOCUMENTS = 0x0c, 
            /// <summary>
            /// CSIDL_MYMUSIC
            /// </summary>
            CSIDL_MYMUSIC = 0x0d, 
            /// <summary>
            /// CSIDL_MYVIDEO
            /// </summary>
            CSIDL_MYVIDEO = 0x0e, 
            /// <summary>
            /// CSIDL_MYPICTURES
            /// </summary>
            CSIDL_MYPICTURES = 0x27

        }

        /// <summary>
        /// FILE_ATTRIBUTE_ARCHIVE
        /// </summary>
        private const uint FILE_ATTRIBUTE_ARCHIVE = 0x20;
        /// <summary>
        /// FILE_ATTRIBUTE_COMPRESSED
        /// </summary>
        private const uint FILE_ATTRIBUTE_COMPRESSED = 0x800;
        /// <summary>
        /// FILE_ATTRIBUTE_DIRECTORY
        /// </summary>
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;
        /// <summary>
        /// FILE_ATTRIBUTE_HIDDEN
        /// </summary>
        private const uint FILE_ATTRIBUTE_HIDDEN = 0x2;
        /// <summary>
        /// FILE_ATTRIBUTE_NORMAL
        /// </summary>
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000000;
        /// <summary>
        /// FILE_ATTRIBUTE_READONLY
        /// </summary>
        private const uint FILE_ATTRIBUTE_READONLY = 0x00000001;
        /// <summary>
        /// FILE_ATTRIBUTE_SYSTEM
        /// </summary>
        private const uint FILE_ATTRIBUTE_SYSTEM = 0x4;
        /// <summary>
        /// MAX_PATH
        /// </summary>
        private const int MAX_PATH = 256;
        /// <summary>
        /// NAMESIZE
        /// </summary>
        private const int NAMESIZE = 80;
        /// <summary>
        /// SHGFI_ICON
        /// </summary>
        private const uint SHGFI_ICON = 0x000000100;
        /// <summary>
        /// SHGFI_LARGEICON
        /// </summary>
        private const uint SHGFI_LARGEICON = 0x000000000;
        /// <summary>
        /// SHGFI_SMALLICON
        /// </summary>
        private const uint SHGFI_SMALLICON = 0x000000001;
        /// <summary>
        /// SHGFI_SYSICONINDEX
        /// </summary>
        private const uint SHGFI_SYSICONINDEX = 0x00004000;
        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;

        /// <summary>
        /// SHFILEINFO
        /// </summary>
        private struct SHFILEINFO
        {
            /// <summary>
            /// hIcon
            /// </summary>
            public IntPtr hIcon;
            /// <summary>
            /// iIcon
            /// </summary>
            public int iIcon;
            /// <summary>
            /// dwAttributes
            /// </summary>
            public uint dwAttributes;
            /// <summary>
            /// szDisplayName
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szDisplayName;
            /// <summary>
            /// szTypeName
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAMESIZE)]
            public string szTypeName;
        };

        /// <summary>
        /// Instance
        /// </summary>
        public readonly static IconReader Instance = new IconReader();

        /// <summary>
        /// SHGetFileInfo
        /// </summary>
        /// <param name="pszPath">pszPath</param>
        /// <param name="dwFileAttributes">dwFileAttributes</param>
        /// <param name="psfi">psfi</param>
        /// <param name="cbFileInfo">cbFileInfo</param>
        /// <param name="uFlags">uFlags</param>
        /// <returns>file attribute list</returns>
        [DllImport("Shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath,
                    uint dwFileAttributes,
                    ref SHFILEINFO psfi,
                    uint cbFileInfo,
                    uint uFlags);

        /// <summary>
        /// DestroyIcon
        /// </summary>
        /// <param name="hIcon">hIcon</param>
        /// <returns>release system resource</returns>
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// SHGetSpecialFolderPath
        /// </summary>
        /// <param name="hwndOwner">hwndOwner</param>
        /// <param name="lpszPath">lpszPath</param>
        /// <param name="nFolder">nFolder</param>
        /// <param name="fCreate">fCreate</param>
        /// <returns>bool</returns>
        [DllImport("Shell32.dll")]
        private static extern bool SHGetSpecialFolderPath(
                IntPtr hwndOwner,                       // owner window's handle. Can buse null
                StringBuilder lpszPath,                 // output; will be filled with the path
                int nFolder,                            // the CSIDL of the special folder
                bool fCreate                            // should we create the folder if it doesn't exist
                );

        /// <summary>
        /// Initializes a new instance of the <see cref="IconReader"/> class.
        /// </summary>
        private IconReader()
        {
            // Cache for the small icon branch, keyed by extension string; only non-empty
            // extensions are ever added to it.
            _iconTable = new Hashtable();
            // Cache for the big icon branch, keyed by extension string; unlike the small cache it
            // also stores the entry for an empty extension.
            _BigIconTable = new Hashtable();
        }

        /// <summary>
        /// GetLargeFileTypeIcon
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="bIsBigIcon">bool</param>
        /// <returns>the file large icon</returns>
        public object GetLargeFileTypeIcon(string filePath, bool bIsBigIcon)
        {
            // Zero-initialized, so hIcon stays IntPtr.Zero unless a shell call fills it;
            // DestroyIcon reads it after the try block on every path that falls through to the
            // end.
            SHFILEINFO shFileinfo = new SHFILEINFO();
            uint flags = SHGFI_SYSICONINDEX | SHGFI_USEFILEATTRIBUTES | SHGFI_ICON | SHGFI_SMALLICON;
            // Result for files; it stays null when the try block throws before assigning it, and
            // the method then returns null.
            BitmapSource bmp = null;
            try
            {
                // A null, empty or malformed path makes the FileInfo constructor throw; the catch
                // below traces the message and the method returns null instead of propagating.
                FileInfo info = new FileInfo(filePath);
                // Extension keeps the leading dot and the original case, e.g. "song.MP3" gives
                // ".MP3"; Hashtable's default comparer is case-sensitive, so ".MP3" and ".mp3" get
                // separate cache entries and separate type lookups.
                string strExtension = info.Extension;

                // Masking is needed because Attributes can combine flags; a hidden folder reports
                // Directory | Hidden, which an equality test against Directory alone would miss.
                if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // Fills sb with the video folder path so it can be compared like the other
                    // special folders; the call runs for every directory, even one that matches an
                    // earlier branch, and its bool result is not checked.
                    StringBuilder sb = new StringBuilder(260);
                    IconReader.SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)IconReader.CSIDL.CSIDL_MYVIDEO, false);

                    // Directories return a pack URI string rather than a BitmapSource, so callers
                    // of this object-typed method must handle both result types. Matching is exact
                    // ordinal string equality, so a path that differs from the special folder path
                    // only by a trailing separator or letter case falls to the generic folder
                    // icon.
                    if (filePath == Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                    {
                        return "/CalleVex.MainStage;component/Images/myComputer/icon/list_icon_myFolder.png";
                    }
                    else if (filePath == Environment.GetFolderPath(Environment.SpecialFolder.MyMusic))
                    {
                        return "/CalleVex.MainStage;component/Images/myComputer/Icon/iconMyMusic.png";
                    }
                    else if (filePath == Environment.GetFolderPath(Environment.SpecialFolder.MyPictures))
                    {
                        return "/CalleVex.MainStage;component/Images/myComputer/Icon/iconMyPicture.png";
                    }
                    else if (filePath == sb.ToString())
                    {
                        return "/CalleVex.MainStage;component/Images/myComputer/Icon/iconMyVideo.png";
                    }
                    else
                    {
                        // Every directory that is not one of the four special folders gets the
                        // same generic folder icon; nothing about directories is cached.
                        return "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
                    }
                }
                else
                {

                    if (bIsBigIcon == true)
                    {

                        // A cache hit skips the media type lookup entirely, which is why the first
                        // file seen decides the icon for its extension.
                        if (_BigIconTable.ContainsKey(strExtension))
                        {
                            bmp = (BitmapSource)_BigIconTable[strExtension];
                        }
                        else
                        {
                            // The media type comes from the full path, not the extension, but the
                            // result is stored under the extension below.
                            CalleVex.Media.EMediaType Type = CalleVex.Media.FileFormat.Instance.RetrieveFileMediaType(filePath);

                            Uri resource = null;    // get the uri of the picture
                            // Masking with MT_MASK keeps only the category bits, so every subtype
                            // of a category lands in the same case. For example a JPG file masks
                            // to MT_PHOTO, then its full value matches MT_PHOTO_JPG below and it
                            // gets the jpg icon.
                            switch ((long)Type & (long)CalleVex.Media.EMediaType.MT_MASK)
                            {
                                case (long)CalleVex.Media.EMediaType.MT_VIDEO:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_video_icon.png", System.UriKind.Relative);  //EMediaType_Video_All
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_AUDIO:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_music_icon.png", System.UriKind.Relative);  //EMediaType_Music_All
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_PHOTO:
                                    {
                                        // Subtypes are told apart by comparing the unmasked value
                                        // as int; any photo subtype not listed here gets the
                                        // generic pictures icon.
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_BMP)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_bmp_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_GIF)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_gif_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_JPG)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_jpg_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_PNG)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_png_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_PSD)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_psd_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_pictures_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_OFFICE: //EMediaType_Document_All
                                    {
                                        // Old and new spreadsheet, slide and word-processing
                                        // formats each get their own icon; any other office
                                        // subtype gets the generic document icon.
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_XLS)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_xsl_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_XLSX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_xsl_02_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_PPT)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_ppt_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_PPTX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_ppt_02_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_DOC)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_doc_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_DOCX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_doc_02_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_PHONE:  //EMediaType_Contact_All
                                    {
                                        // Both the bare MT_PHONE value and MT_PHONE_VCF map to the
                                        // contact icon; any other phone subtype is shown as a
                                        // generic document.
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHONE_VCF || (int)Type == (int)CalleVex.Media.EMediaType.MT_PHONE)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_contact_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                // Any category not listed above, including whatever an
                                // unrecognized file reports, gets the generic document icon.
                                default:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png", System.UriKind.Relative);
                                    break;
                            }
                            // Every case of the switch above assigns resource, so each uncached
                            // extension produces a BitmapImage built from the component resource
                            // URI.
                            if (resource != null)
                                bmp = new BitmapImage(resource);

                            if (bmp != null)
                            {
                                // Add, not the indexer, is used; the key was just checked as
                                // absent. An empty extension is a valid key, so all extensionless
                                // files share one big-icon entry.
                                _BigIconTable.Add(strExtension, bmp);
                            }
                        }
                    }
                    else
                    {
                        // Same lookup as the big branch, but against the small-icon cache.
                        if (_iconTable.ContainsKey(strExtension))
                        {
                            bmp = (BitmapSource)_iconTable[strExtension];
                        }
                        else
                        {
                            CalleVex.Media.EMediaType Type = CalleVex.Media.FileFormat.Instance.RetrieveFileMediaType(filePath);

                            Uri resource = null;    // get the uri of the picture
                            // Same category and subtype mapping as the big branch, using Icon16
                            // resources; a new media type has to be added to both switches to get
                            // matching icons in both sizes.
                            switch ((long)Type & (long)CalleVex.Media.EMediaType.MT_MASK)
                            {
                                case (long)CalleVex.Media.EMediaType.MT_VIDEO:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_video_icon.png", System.UriKind.Relative);  //EMediaType_Video_All
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_AUDIO:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_music_icon.png", System.UriKind.Relative);  //EMediaType_Music_All
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_PHOTO:
                                    {
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_BMP)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_bmp_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_GIF)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_gif_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_JPG)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_jpg_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_PNG)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_png_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHOTO_PSD)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_psd_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_pictures_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_OFFICE: //EMediaType_Document_All
                                    {
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_XLS)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_xsl_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_XLSX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_xsl_02_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_PPT)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_ppt_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_PPTX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_ppt_02_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_DOC)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_doc_01_icon.png", System.UriKind.Relative);
                                        }
                                        else if ((int)Type == (int)CalleVex.Media.EMediaType.MT_OFFICE_DOCX)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_doc_02_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_document_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                case (long)CalleVex.Media.EMediaType.MT_PHONE:  //EMediaType_Contact_All
                                    {
                                        if ((int)Type == (int)CalleVex.Media.EMediaType.MT_PHONE_VCF || (int)Type == (int)CalleVex.Media.EMediaType.MT_PHONE)
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_contact_icon.png", System.UriKind.Relative);
                                        }
                                        else
                                        {
                                            resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_document_icon.png", System.UriKind.Relative);
                                        }
                                    }
                                    break;
                                default:
                                    resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_document_icon.png", System.UriKind.Relative);
                                    break;
                            }

                            if (resource != null)
                                bmp = new BitmapImage(resource);
                            else if (!strExtension.Equals(String.Empty))
                            {
                                SHGetFileInfo(strExtension, 0, ref shFileinfo, (uint)Marshal.SizeOf(shFileinfo), flags);
                                System.Drawing.Icon tempIcon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(shFileinfo.hIcon).Clone();
                                System.Drawing.Bitmap btp = tempIcon.ToBitmap();
                                IntPtr intPtr = btp.GetHbitmap();
                                bmp = Imaging.CreateBitmapSourceFromHBitmap(
                                        intPtr,
                                        IntPtr.Zero,
                                        Int32Rect.Empty,
                                        BitmapSizeOptions.FromEmptyOptions()
                                    );
                            }
                            else if (File.Exists(filePath))
                            {
                                resource = new Uri("/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_document_icon.png", System.UriKind.Relative);
                                bmp = new BitmapImage(resource);
                            }

                            // Extensionless files are not cached here, so each request for one
                            // repeats the media type lookup.
                            if (bmp != null && !strExtension.Equals(String.Empty))
                                _iconTable.Add(strExtension, bmp);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Exceptions are not rethrown; the message is traced and execution continues to
                // DestroyIcon and returns bmp as it stood, usually null.
                Trace.Write(error.Message + "in GetLargeFileTypeIcon");
            }
            // Reached by every file request, including cache hits; directory requests return
            // earlier from inside the try block and skip this call.
            DestroyIcon(shFileinfo.hIcon);
            return bmp;
        }

        #region object

        /// <summary>
        /// _iconTable
        /// </summary>
        private readonly Hashtable _iconTable;
        /// <summary>
        /// Cache for the big icon branch; see the constructor.
        /// </summary>
        private readonly Hashtable _BigIconTable;
        #endregion


    }
}
