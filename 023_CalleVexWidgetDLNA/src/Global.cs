/*
 * Holds widget-wide enums, static helpers and a few static UI item references for the DLNA widget.
 * The media-type helpers classify a path by its lower-cased extension. GetLocalMediaType also
 * requires the file to exist. The column helpers persist content-list column names as registry
 * strings and widths as ASCII bytes in binary values. Each value is named by directory type, under
 * one key built from _root and registryKey. The getters return an empty string whenever nothing
 * usable is stored. Other helpers create the per-user app folder, prefix debug output and report
 * free disk space.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.View;
using CalleVex.Widget.DLNA.ViewModels;
using System.Windows;
using CalleVex.Media;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Every member is static, so each item property below holds one value shared by the whole
    /// process.
    /// </summary>
    public class Global
    {
        #region < DLNAWidget >

        #region ► Global Values

        #region enumerator

        /// <summary>
        /// 자막 Size의 unit 틀.
        /// </summary>
        public enum _enCaptionSize
        {
            /// <summary>
            /// Default, step, minimum and maximum caption sizes share this enum. Only the numbers
            /// carry meaning, so the values must be cast to int to be used.
            /// </summary>
            DefaultCaption = 17,
            CaptionUnit = 2,
            MinCaption = 10,
            MaxCaption = 50,
        }

        /// <summary>
        /// DMR State를 나타낸다.
        /// </summary>
        public enum _enumPlayState
        {
            StatePlay = 0,
            StatePause,
            StateStop,
            StateLoading,                   // <- 내부 재생 컨텐츠에서만 사용.
            StateTransitioning,             // <- 외부 Device로 Move Step 전송 완료후 사용함.(외부 아이템 선택시)
            State_DMR_GONE,             // <- 외부 Device로 DMR이 사라짐(DMR을 Close하여 종료된 것을 확인함.)
        }

        /// <summary>
        /// 반복재생 Mode
        /// 0 : none, 1 : Repeat, 2 : Repeat All
        /// </summary>
        public enum _enumRepeatMode
        {
            RepeatNone = 0,
            RepeatOne,
            RepeatAll,
        }

        /// <summary>
        /// Thumbnail Image View
        /// </summary>
        public enum _enumFitMode
        {
            Fit = 0,
            Half,
            Actual,
            // The 100% view is the image at its actual size.
            Hundred = Actual
        }

        /// <summary>
        /// The two timers of a renderer element: its status poll and its play-position poll.
        /// </summary>
        public enum _enumTimerIndex
        {
            INDEX_STATUSTIMER = 0,
            INDEX_PLAYTIMER
        }

        /// <summary>
        /// Play Type
        /// </summary>
        public enum _enumMediaType
        {
            /// <summary>
            /// MediaEtc is the fallback that every classifier in this class returns when nothing
            /// matches.
            /// </summary>
            MediaPhoto = 0,
            MediaSound,
            MediaVideo,
            MediaEtc
        }

        /// <summary>
        /// Screen Ratio
        /// </summary>
        public enum _enumScreenRate
        {
            Default = 0,
            FourThree,
            SixteenNine,
        }

        //비동기 DMR Call 상태 정의
        public enum _enumDMRAction
        {
            ActionIdle = 0,
            ActionPlay,
            ActionPause,
            ActionStop,
        }

        // Video Element의 상태 정의
        public enum _enVideoState
        {
            VideoIdle = 0,          // <- Close상태, 또는 초기상태
            VideoPlayReq,           // <- 재생 요청(Video_Play시작 됨)
            VideoInitialized,       // <- Source가 알려져서 Video Element에 변경됨
            VideoOpened,            // <- Video Source 변경완료.(또는 Playback중에 내부/외부 DMR 변경 발생함)
            VideoFailed,            // <- 실패(비동기임. 전혀 예기지 못함. 마지막 에러)
            VideoCloseReq,          // <- 닫기 요청됨.
            VideoClosed,            // <- 닫힘(개별 인스턴스 파괴 될 때만.)
            VideoEnded,             // <- 재생 끝남(EndOfMedia에서 반응.)
        }
        #endregion


        #endregion ► Global Values

        #region ► Properties
        /// <summary>
        /// Combined with _root to form the registry key path. The column helpers append a trailing
        /// backslash, and Registry.SetValue creates the key if it does not exist.
        /// </summary>
        public const string registryKey = "CalleVex.Widget.DLNA.DLNAWidget";
        public const string defaultUploadFolderKey = "DLNA_DefaultUploadFolder";
        public const string defaultImageFolderKey = "DLNA_DefaultImageFolder";
        public const string defaultAudioFolderKey = "DLNA_DefaultAudioFolder";
        public const string defaultVideoFolderKey = "DLNA_DefaultVideoFolder";
        public const string dmsNameKey = "DLNA_DMSNAME";
        /// <summary>
        /// Ends with a backslash, so registryKey is appended directly.
        /// </summary>
        public const string _root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\";

        /// <summary>
        /// [Expander] : Expander의 타이틀에 표시해야하는 문자열
        /// </summary>
        private static ExpanderToggleButton directoryExpanderItem;

        /// <summary>
        /// 디렉토리 ListBoxItem객체
        /// </summary>
        private static ListBoxItem directoryItem;

        /// <summary>
        /// [MyDMS] : DMS를 클릭해서 리스트를 가져올 때, 자기 자신의 ListItem(LB_DMS_Item)을 저장
        /// </summary>
        private static TreeViewItem dmsItem;

        #endregion
        #region ► Functions :  
        /// <summary>
        /// 파일 확장자로 미디어타입 구하기
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static _enumMediaType GetMediaType(String filePath)
        {
            _enumMediaType mediaType = _enumMediaType.MediaEtc;

            // The extension is lower-cased before matching, so "A.JPG" and "a.jpg" both give
            // MediaPhoto. A path with no extension yields "" and falls through to MediaEtc. A null
            // path makes ToLower throw, because GetExtension returns null.
            if (Path.GetExtension(filePath).ToLower().Equals(".jpg")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg")
                || Path.GetExtension(filePath).ToLower().Equals(".gif")
                || Path.GetExtension(filePath).ToLower().Equals(".bmp")
                || Path.GetExtension(filePath).ToLower().Equals(".png")
                || Path.GetExtension(filePath).ToLower().Equals(".wbmp")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_sm")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_sm_ico")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_lrg")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_lrg_ico")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_med")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg_tn"))
            {
                mediaType = _enumMediaType.MediaPhoto;
            }
            else if (Path.GetExtension(filePath).ToLower().Equals(".mp4")
                || Path.GetExtension(filePath).ToLower().Equals(".3gpp")
                || Path.GetExtension(filePath).ToLower().Equals(".3gp")
                || Path.GetExtension(filePath).ToLower().Equals(".skm")
                || Path.GetExtension(filePath).ToLower().Equals(".k3g")
                || Path.GetExtension(filePath).ToLower().Equals(".avi")
                || Path.GetExtension(filePath).ToLower().Equals(".wmv")
                || Path.GetExtension(filePath).ToLower().Equals(".asf")
                || Path.GetExtension(filePath).ToLower().Equals(".mkv")
                || Path.GetExtension(filePath).ToLower().Equals(".mpg")
                || Path.GetExtension(filePath).ToLower().Equals(".mpeg")
                || Path.GetExtension(filePath).ToLower().Equals(".mpeg_ps_ntsc")
                || Path.GetExtension(filePath).ToLower().Equals(".mpeg_ps_pal"))
            {
                mediaType = _enumMediaType.MediaVideo;
            }
            else if (Path.GetExtension(filePath).ToLower().Equals(".mp3")
                || Path.GetExtension(filePath).ToLower().Equals(".aac")
                || Path.GetExtension(filePath).ToLower().Equals(".ogg")
                || Path.GetExtension(filePath).ToLower().Equals(".wma")
                || Path.GetExtension(filePath).ToLower().Equals(".m4a")
                || Path.GetExtension(filePath).ToLower().Equals(".amr")
                || Path.GetExtension(filePath).ToLower().Equals(".asf")
                || Path.GetExtension(filePath).ToLower().Equals(".qcp")
                || Path.GetExtension(filePath).ToLower().Equals(".lpcm"))
            {
                mediaType = _enumMediaType.MediaSound;
            }

            return mediaType;
        }

        /// <summary>
        /// 파일 확장자로 미디어타입 구하기
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static _enumMediaType GetLocalMediaType(String filePath)
        {
            _enumMediaType mediaType = _enumMediaType.MediaEtc;

            // Unlike GetMediaType, a file that is not on disk is MediaEtc whatever its extension.
            // The lists below are also shorter: the underscore suffixes and ".lpcm" are not
            // recognised.
            if (!File.Exists(filePath))
                return mediaType;

            if (Path.GetExtension(filePath).ToLower().Equals(".jpg")
                || Path.GetExtension(filePath).ToLower().Equals(".jpeg")
                || Path.GetExtension(filePath).ToLower().Equals(".gif")
                || Path.GetExtension(filePath).ToLower().Equals(".bmp")
                || Path.GetExtension(filePath).ToLower().Equals(".png")
                || Path.GetExtension(filePath).ToLower().Equals(".wbmp"))
            {
                mediaType = _enumMediaType.MediaPhoto;
            }
            else if (Path.GetExtension(filePath).ToLower().Equals(".mp4")
                || Path.GetExtension(filePath).ToLower().Equals(".3gp")
                || Path.GetExtension(filePath).ToLower().Equals(".3gpp")
                || Path.GetExtension(filePath).ToLower().Equals(".skm")
                || Path.GetExtension(filePath).ToLower().Equals(".k3g")
                || Path.GetExtension(filePath).ToLower().Equals(".avi")
                || Path.GetExtension(filePath).ToLower().Equals(".wmv")
                || Path.GetExtension(filePath).ToLower().Equals(".asf")
                || Path.GetExtension(filePath).ToLower().Equals(".mkv")
                || Path.GetExtension(filePath).ToLower().Equals(".mpg")
                || Path.GetExtension(filePath).ToLower().Equals(".mpeg"))
            {
                mediaType = _enumMediaType.MediaVideo;
            }
            else if (Path.GetExtension(filePath).ToLower().Equals(".mp3")
                || Path.GetExtension(filePath).ToLower().Equals(".aac")
                || Path.GetExtension(filePath).ToLower().Equals(".ogg")
                || Path.GetExtension(filePath).ToLower().Equals(".wma")
                || Path.GetExtension(filePath).ToLower().Equals(".m4a")
                || Path.GetExtension(filePath).ToLower().Equals(".amr")
                || Path.GetExtension(filePath).ToLower().Equals(".asf")
                || Path.GetExtension(filePath).ToLower().Equals(".qcp"))
            {
                mediaType = _enumMediaType.MediaSound;
            }

            return mediaType;
        }

        /// <summary>
        /// ApplicationData 아래에 애플리케이션 폴더를 만들고 그 경로를 돌려준다.
        /// </summary>
        /// <returns></returns>
        public static string GetAppPath()
        {
            // Creates the two nested folders one level at a time. CreateDirectory does nothing
            // when a folder already exists, so repeated calls simply return the same path.
            string applicationDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Quavilor";
            Directory.CreateDirectory(applicationDirectory);
            applicationDirectory += @"\Kies";
            Directory.CreateDirectory(applicationDirectory);

            return applicationDirectory;
        }

        /// <summary>
        /// DLNA Widget의 Debug Message 표시.
        /// </summary>
        /// <param name="strLog"> 표시할 문자열.</param>
        public static void DebugLog(string strLog)
        {

            // Every widget message gets the same prefix; for example, "x" is written as "[DLNA] -
            // x".
            string strMSG = String.Format("[DLNA] - {0}", strLog);
            OBRARENLogger.OutputDebugString(strMSG);
        }

        /// <summary>
        /// Returns DriveInfo.TotalFreeSpace in bytes, which counts all free space on the volume
        /// regardless of per-user quotas. An invalid drive name makes the DriveInfo constructor
        /// throw, and nothing here catches it.
        /// </summary>
        public static long GetFreeSpace(string strDrive)
        {
            long lRet = 0;

            DriveInfo driveInfo = new DriveInfo(strDrive);
            lRet = driveInfo.TotalFreeSpace;

            return lRet;
        }

        /// <summary>
        /// [Expander] : Expander의 타이틀에 표시해야하는 문자열
        /// </summary>
        public static ExpanderToggleButton DirectoryExpanderItem
        {
            get
            {
                return Global.directoryExpanderItem;
            }

            set
            {
                Global.directoryExpanderItem = value;
            }
        }

        /// <summary>
        /// 디렉토리 ListBoxItem객체
        /// </summary>
        public static ListBoxItem DirectoryItem
        {
            // Same static pattern as DirectoryExpanderItem: one ListBoxItem per process.
            get
            {
                return Global.directoryItem;
            }

            set
            {
                Global.directoryItem = value;
            }
        }

        /// <summary>
        /// [MyDMS] : DMS를 클릭해서 리스트를 가져올 때, 자기 자신의 ListItem(LB_DMS_Item)을 저장
        /// </summary>
        public static TreeViewItem DMSItem
        {
            get
            {
                return Global.dmsItem;
            }

            set
            {
                Global.dmsItem = value;
            }
        }
        /// <summary>
        /// Registry를 이용하여 화면에 표현할 ColumnName 선언
        /// 비디오 : Name,Time,Size,Format,Resolution
        /// DFN 뷰 : Picture,Name,Size,Date
        /// </summary>
        /// <param name="visibleColumnNames"></param>
        public static void SetVisibleColumns(string visibleColumnNames, DIRTYPE type)
        {
            string key = string.Empty;

            // Sound, image and video each map to their own value name. Every other DIRTYPE shares
            // the "_Content" name.
            switch (type)
            {
                case DIRTYPE.SOUND:
                    key = "ContentsList_Columns_Sound";
                    break;
                case DIRTYPE.IMAGE:
                    key = "ContentsList_Columns_Image";
                    break;
                case DIRTYPE.VIDEO:
                    key = "ContentsList_Columns_Video";
                    break;
                default:
                    key = "ContentsList_Columns_Content";
                    break;
            }

            // Stored as a registry string value. GetVisibleColumns reads the same value name back.
            Microsoft.Win32.Registry.SetValue(Global._root + Global.registryKey + @"\", key, visibleColumnNames, RegistryValueKind.String);
        }
        /// <summary>
        /// 레지스트리로 부터 사용자가 설정해둔 ColumnName을 화면에 표출 하기 위해 문자열로 얻는다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetVisibleColumns(DIRTYPE type)
        {
            string key = string.Empty;

            // Must use the same type-to-name mapping as SetVisibleColumns, or saved columns would
            // not be found.
            switch (type)
            {
                case DIRTYPE.SOUND:
                    key = "ContentsList_Columns_Sound";
                    break;
                case DIRTYPE.IMAGE:
                    key = "ContentsList_Columns_Image";
                    break;
                case DIRTYPE.VIDEO:
                    key = "ContentsList_Columns_Video";
                    break;
                default:
                    key = "ContentsList_Columns_Content";
                    break;
            }

            // GetValue returns null when the key is absent and the "" default when the value is
            // absent. Both cases, and any non-string value, end as string.Empty.
            object result = Microsoft.Win32.Registry.GetValue(Global._root + Global.registryKey + @"\", key, "");

            if (!string.IsNullOrEmpty(result as string))
            {
                return result.ToString();
            }
            else
            {
                return string.Empty;           // default value
            }

        }
        /// <summary>
        /// Column Name의 width를 설정한다.
        /// </summary>
        /// <param name="columnWidth"></param>
        /// <param name="type"></param>
        public static void SetVisibleColumnsWidth(string columnWidth, DIRTYPE type)
        {
            string key = string.Empty;

            // The width value names differ from the column-name value names, so the names and
            // widths for one type are stored separately.
            switch (type)
            {
                case DIRTYPE.SOUND:
                    key = "ContentsList_ColumnWidths_Sound";
                    break;
                case DIRTYPE.IMAGE:
                    key = "ContentsList_ColumnWidths_Image";
                    break;
                case DIRTYPE.VIDEO:
                    key = "ContentsList_ColumnWidths_Video";
                    break;
                default:
                    key = "ContentsList_ColumnWidths_Content";
                    break;
            }

            // Widths are stored as ASCII bytes in a binary value; for example, "120,80" becomes
            // six bytes. Characters outside ASCII are replaced with '?' and do not round-trip.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] buffer = encoding.GetBytes(columnWidth);
            Microsoft.Win32.Registry.SetValue(Global._root + Global.registryKey + @"\", key, buffer, RegistryValueKind.Binary);
        }
        /// <summary>
        /// Column Name의 width를 조회한다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetVisibleColumnsWidth(DIRTYPE type)
        {
            string key = string.Empty;

            // Must match the mapping in SetVisibleColumnsWidth for the stored bytes to be found.
            switch (type)
            {
                case DIRTYPE.SOUND:
                    key = "ContentsList_ColumnWidths_Sound";
                    break;
                case DIRTYPE.IMAGE:
                    key = "ContentsList_ColumnWidths_Image";
                    break;
                case DIRTYPE.VIDEO:
                    key = "ContentsList_ColumnWidths_Video";
                    break;
                default:
                    key = "ContentsList_ColumnWidths_Content";
                    break;
            }

            string content = string.Empty;
            object result = Microsoft.Win32.Registry.GetValue(Global._root + Global.registryKey + @"\", key, "");

            // A value stored as a string rather than as bytes fails the byte[] cast and also
            // yields an empty string.
            if (result != null)
            {
                byte[] buffer = result as byte[];
                if (buffer != null)
                {
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    // Decodes the whole buffer, so the six bytes written for "120,80" read back as
                    // "120,80".
                    content = encoding.GetString(buffer, 0, buffer.Length);
                }
            }

            return content;
        }
        /// <summary>
        /// MediaElement를 Parameter로 넘겨 받아, 이것의 MediaType을 확인해서 Global.cs에 기술되는 MediaType을 리턴한다.
        /// </summary>
        /// <param name="me"></param>
        /// <returns></returns>
        public static _enumMediaType GetDLNAMediaType(MediaElement me)
        {
            // DCO Design : Player only support Photo, Sound, and Video file list
            _enumMediaType mediaType = _enumMediaType.MediaEtc;
            // Only the photo, sound and video kinds are mapped. Any other EMediaType stays
            // MediaEtc, and a null element throws.
            switch (me.MediaType)
            {
                case EMediaType.Photo:
                    mediaType = _enumMediaType.MediaPhoto;
                    break;
                case EMediaType.Sound:
                    mediaType = _enumMediaType.MediaSound;
                    break;
                case EMediaType.Video:
                    mediaType = _enumMediaType.MediaVideo;
                    break;
            }

            return mediaType;
        }
        #endregion

        #endregion < DLNAWidget >
    }
}
