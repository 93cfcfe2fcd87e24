/*
 * Shows property dialogs for music, photo and video items, and maps MIME types to file extensions.
 * ShowMediaInfo picks one of three Show methods by media type. Each fills a metadata object
 * through the shared MediaFileManager and opens a dialog in a MessageBoxFrame over the owner. If
 * the dialog reports OK or a change, it clears the element's HasRichInformation under its lock and
 * calls SetRichInformation. A false read or any exception ends in the same read-failure message
 * box. MimeDictionary compares keys case-sensitively, so lookups must match spellings such as
 * audio/MPA exactly, and several types share one extension.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI;
using CalleVex.Widget.DLNA.View;
using CalleVex.Widget.DLNA.Player;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.VideoConverter;
using VideoInfoWindow = CalleVex.UI.Dialogs.VideoInfoWindow;

namespace CalleVex.Widget.DLNA.Util
{
    /// <summary>
    ///     콘텐츠 정보창을 표시하는 기능을 가진 클래스
    /// </summary>
    public class MediaPropertyHelper
    {
        /// <summary>
        /// Creates the shared instance on first use. The lock on the type object makes the null
        /// check and the creation one step across threads. The public constructor still lets
        /// callers make separate instances, each with its own MediaFileManager.
        /// </summary>
        public static MediaPropertyHelper Instance
        {
            get
            {
                lock (typeof (MediaPropertyHelper))
                {
                    if (_instance == null)
                    {
                        _instance = new MediaPropertyHelper();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        ///     콘텐츠 정보창 출력
        /// </summary>
        public void ShowMediaInfo(MediaElement me)
        {
            try
            {
                // A null element or an empty path never reaches the metadata readers; it gets the
                // same failure message the readers use.
                if (me == null || string.IsNullOrEmpty(me.ItemPath))
                {
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), Res.CTM_Property_ReadFail,
                                                     MessageBoxOption.Confirm);
                    return;
                }

                // Music and Photo have their own dialogs, and every other media type is shown as
                // video. The main view is the owner in each case.
                if (me.MediaType == EMediaType.Music)
                    ShowMusicInfo("", me.ItemPath , DLNAWidget.GetMainView (), me);
                else if (me.MediaType == EMediaType.Photo)
                    ShowPhotoInfo("", me.ItemPath, DLNAWidget.GetMainView(), me);
                else
                    ShowVideoInfo("", me.ItemPath, DLNAWidget.GetMainView(), me);
            }
            catch (Exception e)
            {
                // Exceptions here are only logged; the Show methods report their own errors to the
                // user.
                Global.DebugLog(e.ToString());
            }
        }

        /// <summary>
        ///     음악 정보창 출력
        /// </summary>
        /// <param name="type"></param>
        /// <param name="filePath"></param>
        /// <param name="owner"></param>
        public void ShowMusicInfo(string type, string filePath, object owner, MediaElement me)
        {
            try
            {
                var items = new ArrayList();
                // The MusicInfo is built from the path and filled in place by GetMusicInfo through
                // ref. A false result means no dialog is shown.
                var info = new MusicInfo(filePath);

                bool isSuccess = mediaFileManager.GetMusicInfo(ref info);
                if (!isSuccess)
                {
                    WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
                    return;
                }

                // The popup takes a list, so the single info object is wrapped in one holding one
                // entry.
                items.Add(info);
                if (items.Count > 0)
                {
                    var mip = new MusicInfoPopup(this, items, false);
                    SubFrame sf = new MessageBoxFrame(mip, Res.CMN_Properties);

                    WidgetEventAgent.PopupSubFrame(owner, sf, true);
                    // DlgResult is checked directly after PopupSubFrame returns, and only OK leads
                    // to the refresh below.
                    if (mip.DlgResult == MessageBoxResult.OK)
                    {
                        // HasRichInformation is cleared under the element's lock, and
                        // SetRichInformation is then called outside that lock.
                        lock(me.ThisLock)
                        {
                            me.HasRichInformation = false;
                        }
                        me.SetRichInformation();
                    }

                    if (mip.ChangeInfo.IsChanged)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
                // Any exception, whether from reading or from the popup, is logged and shown to
                // the user as a read failure.
                WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
            }
        }

        /// <summary>
        ///     동영상 정보창 출력
        /// </summary>
        /// <param name="type"></param>
        /// <param name="filePath"></param>
        /// <param name="owner"></param>
        public void ShowVideoInfo(string type, string filePath, object owner, MediaElement me)
        {
            try
            {
                // Same sequence as the music path, but the result is a single VideoInfo filled
                // through GetVideoInfo.
                var info = new VideoInfo(filePath);

                bool isSuccess = mediaFileManager.GetVideoInfo(ref info);
                if (!isSuccess)
                {
                    WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
                    return;
                }
                else
                {
                    var viw = new VideoInfoWindow();
                    viw.VideoInfoData = info;
                    // The creator field is disabled, so it cannot be edited in this dialog.
                    viw.ui_txtCreator.IsEnabled = false;
                    SubFrame sf = new MessageBoxFrame(viw, Res.CMN_Properties);
                    // The window gets a reference to the frame that wraps it, which can only be
                    // set once the frame exists.
                    viw.SubFrameInstance = sf;

                    WidgetEventAgent.PopupSubFrame(owner, sf, true);

                    // The refresh here depends on VideoInfoChanged, not on a dialog result.
                    if (viw.VideoInfoChanged)
                    {
                        lock (me.ThisLock)
                        {
                            me.HasRichInformation = false;
                        }
                        me.SetRichInformation();
                    }
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
                WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
            }
        }

        /// <summary>
        ///     사진 정보창 출력
        /// </summary>
        /// <param name="type"></param>
        /// <param name="filePath"></param>
        /// <param name="owner"></param>
        public void ShowPhotoInfo(string type, string filePath, object owner, MediaElement me)
        {
            try
            {
                var info = new PhotoInfo(filePath);

                bool isSuccess = mediaFileManager.GetPhotoInfo(ref info);
                if (!isSuccess)
                {
                    WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
                    return;
                }
                else
                {
                    var piw = new PhotoInfoWindow();
                    // PhotoInfoData and SubFrameInstance are wired the same way as in the video
                    // dialog.
                    piw.PhotoInfoData = info;
                    SubFrame sf = new MessageBoxFrame(piw , Res.CMN_Properties);
                    piw.SubFrameInstance = sf;

                    WidgetEventAgent.PopupSubFrame(owner, sf, true);

                    // The photo refresh likewise depends on PhotoInfoChanged.
                    if (piw.PhotoInfoChanged)
                    {
                        lock (me.ThisLock)
                        {
                            me.HasRichInformation = false;
                        }
                        me.SetRichInformation();
                    }
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
                WidgetEventAgent.MessageBoxPopup(owner, Res.CTM_Property_ReadFail, MessageBoxOption.Confirm);
            }
        }

        /// <summary>
        ///     초를 00:00 또는 00:00:00 스트링으로 변경해준다.
        /// </summary>
        public static string GetPlayTimeToString(ulong playTime)
        {
            //설명:곡이 1시간이 넘는지 여부에 따라 틀리게 표시
            if (playTime >= 3600)
            {
                // At an hour or more, hours are not padded while minutes and seconds are two
                // digits: 3725 gives 1, (3725 − 3600) / 60 = 2 and 3725 % 60 = 5, so "1:02:05".
                return string.Format("{0}:{1:00}:{2:00}", playTime/3600, (playTime - (playTime/3600)*3600)/60, playTime%60);
            }
            // Under an hour, minutes and seconds are both padded: 125 gives "02:05", and 0 gives
            // "00:00".
            return string.Format("{0:00}:{1:00}", playTime/60, playTime%60);
        }

        #region 멤버변수

        /// <summary>
        /// One MediaFileManager per helper instance, shared by all three Show methods.
        /// </summary>
        public readonly MediaFileManager mediaFileManager = new MediaFileManager();
        /// <summary>
        /// Set once by the Instance getter, under its lock.
        /// </summary>
        private static MediaPropertyHelper _instance = null;

        #endregion

        #region Constructor

        public MediaPropertyHelper()
        {
        }

        #endregion

        #region mime type

        /// <summary>
        ///     콘텐츠의 mimetype과 파일확장자 사이의 mapper
        /// </summary>
        public static readonly
            Dictionary<string, string> MimeDictionary = new Dictionary<string, string>
                                                            {
                                                                #region image ext

                                                                {"audio/mpeg", "mp3"},
                                                                {"audio/MPA", "mpa"},
                                                                {"audio/x-mpeg", "mp2"},
                                                                {"audio/mp1", "mp1"},
                                                                {"audio/x-ms-wma", "wma"},
                                                                {"audio/L16", "lpcm"},
                                                                {"audio/x-wav", "wav"},
                                                                {"audio/wav", "wav"},
                                                                {"image/jpeg", "jpg"},
                                                                {"image/tiff", "tif"},
                                                                {"image/gif", "gif"},
                                                                {"image/png", "png"},
                                                                {"audio/x-mpegurl", "m3u"},
                                                                {"image/x-ycbcr-yuv420", "yuv"},

                                                                #endregion
                                                                #region video ext

                                                                {"video/x-divx", "avi"},
                                                                {"video/x-msvideo", "avi"},
                                                                {"video/avi", "avi"},
                                                                {"video/x-ms-avi", "avi"},
                                                                {"video/mpeg", "mpg"},
                                                                {"video/MP1S", "mpg"},
                                                                {"video/mpeg2", "mpeg"},
                                                                {"video/mp4", "mp4"},
                                                                {"video/MP4V-ES", "mp4"},
                                                                {"audio/3gpp", "3gp"},
                                                                {"audio/x-sony-oma", "hma"},
                                                                {"audio/mp4", "aac"},
                                                                {"video/x-ms-wmv", "wmv"},
                                                                {"audio/vnd.dlna.adts", "adts"},
                                                                {"audio/x-ac3", "ac3"},
                                                                {"video/x-ms-asf", "asf"},
                                                                {"audio/x-aiff", "aif"},
                                                                {"audio/x-flac", "flac"},
                                                                {"audio/flac", "flac"},
                                                                {"audio/ogg", "ogg"},
                                                                {"audio/x-ogg", "ogg"},
                                                                {"text/css", "css"},
                                                                {"text/javascript", "js"},
                                                                {"image/bmp", "bmp"},
                                                                {"video/x-ms-dvr", "dvr-ms"},
                                                                {"video/x-xvid", "avi"},
                                                                {"video/x-m4v", "m4v"},
                                                                {"video/3gpp", "3gp"}

                                                                #endregion
                                                            };

        #endregion
    }
}
