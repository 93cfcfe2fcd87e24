/*
 * Opens the content manager's dialogs and turns what the user chose into plain return values. Most
 * methods build a dialog control, wrap it in a MessageBoxFrame with a title, and show it through
 * WidgetEventAgent.PopupSubFrame. When that call returns, they read the control's result and any
 * out values. The file-open dialogs remember, per media type, the folder of the last pick in the
 * registry: GetLastFolder reads it before the dialog opens and SetLastFolder writes it after an
 * OK. When the result is not OK, callers get null, an empty string, DeleteFlagType.None or the old
 * name instead of a chosen value.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// 다이어로그 표시에 대한 전반적인 헬퍼
    /// </summary>
    public class DialogHelper
    {
        #region FileOpenDialog
        /// <summary>
        /// Open File Dialog를 표시한다.
        /// </summary>
        /// <param name="owner">Owner</param>
        /// <param name="mediaType">Media Type</param>
        /// <returns>선택된 파일들의 Path</returns>
        public static string[] ShowOpenFileDialog(object owner, EMediaType mediaType)
        {
            // Set default ext
            string sdefExt = string.Empty;
            //media type filter
            if (mediaType == EMediaType.EM_TYPE_DOC)
            {
                // Documents pass EM_TYPE_DOC_M_TEXT as the second type and every other media type
                // passes EM_TYPE_AV_ALL. The helper fills sdefExt by reference, and that string
                // later becomes the dialog filter.
                FileFormat.Instance.SetFileDialogDefExt(ref sdefExt, mediaType,EMediaType.EM_TYPE_DOC_M_TEXT);
            }
            else
            {
                FileFormat.Instance.SetFileDialogDefExt(ref sdefExt, mediaType,EMediaType.EM_TYPE_AV_ALL);
            }
            //Get default folder path
            string folderPath = GetLastFolder(mediaType);
            //Open file dialog
            OpenFileWindow ofd = new OpenFileWindow();
            // GetLastFolder already falls back to the Personal folder when nothing is stored, but
            // a stored folder may no longer exist, so existence is checked again here. The start
            // folder is set through FileWindow, not on the ofd instance.
            if (Directory.Exists(folderPath))
            {
                FileWindow.InitialDirectory = folderPath;
            }
            else
            {
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            ofd.MultiSelect = true;
            // Drops the final character of the string built by SetFileDialogDefExt before using it
            // as the filter, so this relies on the helper having written at least one character.
            ofd.Filter = sdefExt.Substring(0, sdefExt.Length - 1);
            ofd.FolderSelectable = true;
            ofd.OpenFileButtonText = Res.CMN_Add;
            // Images and genres open in thumbnail view; for this setting genre is handled like
            // images.
            if (mediaType == EMediaType.EM_TYPE_IMG || mediaType == EMediaType.EM_TYPE_GENRE)
            {
                ofd.ThumbnailViewMode = true;
            }

            //Dialog 호출
            string dlgTitle = Res.CMN_AddFiles;
            // Audio, image and video get their own titles; documents, genres and any other type
            // keep the generic add-files title.
            if (mediaType == EMediaType.EM_TYPE_AUDIO)
                dlgTitle = Res.CTM_AddMusic;
            else if (mediaType == EMediaType.EM_TYPE_IMG)
                dlgTitle = Res.CTM_TIP_Add_Image;
            else if (mediaType == EMediaType.EM_TYPE_VIDEO)
                dlgTitle = Res.CTM_MovieAdd;

            MessageBoxFrame mbf = new MessageBoxFrame(ofd, dlgTitle);
            // The result is read from mbf right after this call, so the method relies on
            // PopupSubFrame with true returning only once the frame has closed.
            WidgetEventAgent.PopupSubFrame(owner, mbf, true);

            if (mbf.ReturnMessageBoxResult != MessageBoxResult.OK)
                return null;

            // An OK with nothing selected is handled like a cancel. Otherwise the part of the
            // first selected path before its last backslash is saved for this media type, e.g.
            // D:\Media\song.mp3 stores D:\Media.
            if (ofd.FileNames.Length == 0)
                return null;

            //Save current folder
            SetLastFolder(mediaType, ofd.FileNames[0].Substring(0, ofd.FileNames[0].LastIndexOf('\\')));

            return ofd.FileNames;
        }

        /// <summary>
        /// Single-file variant for picking a genre image. It uses the image type's remembered
        /// folder and builds its filter with EM_TYPE_INVALID as the second type. It never saves a
        /// new last folder and returns one path or null.
        /// </summary>
        public static string ShowOpenFileDialogForGenreImage(object owner)
        {
            // Set default ext
            string sdefExt = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref sdefExt, EMediaType.EM_TYPE_IMG, EMediaType.EM_TYPE_INVALID);

            //Get default folder path
            string folderPath = GetLastFolder(EMediaType.EM_TYPE_IMG);
            //Open file dialog
            OpenFileWindow ofd = new OpenFileWindow();
            if (Directory.Exists(folderPath))
            {
                FileWindow.InitialDirectory = folderPath;
            }
            else
            {
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            ofd.MultiSelect = false;
            ofd.Filter = sdefExt.Substring(0, sdefExt.Length - 1);
            ofd.FolderSelectable = false;
            ofd.ThumbnailViewMode = true;

            MessageBoxFrame mbf = new MessageBoxFrame(ofd, Res.CMN_AddFiles);
            WidgetEventAgent.PopupSubFrame(owner, mbf, true);

            if (mbf.ReturnMessageBoxResult != MessageBoxResult.OK)
                return null;

            // Null is returned when the dialog is not OK, when no file name came back, or when the
            // chosen file is not detected as an image.
            if (ofd.FileName.Length == 0)
                return null;

            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(ofd.FileName);
            // Only the top eight bits of the detected type are compared with EM_TYPE_IMG, so the
            // lower 24 bits cannot affect the check.
            EMediaType etype = (EMediaType)((int)mediaType & 0xFF000000);
            if (etype != EMediaType.EM_TYPE_IMG)
                return null;
            return ofd.FileName;
        }

        /// <summary>
        /// 최근 Folder 저장하기
        /// </summary>
        /// <param name="mediaType">Media Type</param>
        /// <param name="folderPath">Folder Path</param>
        private static void SetLastFolder(EMediaType mediaType, string folderPath)
        {
            // The key path and value name must match GetLastFolder's exactly, since one writes
            // what the other reads; the folder is stored as a registry string.
            string keyPath = "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            string keyName = GetLastFolderKeyName(mediaType);
            RegistryManager.SetValueEx(keyPath, keyName, folderPath, Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// 최근 Folder 가져오기
        /// </summary>
        /// <param name="mediaType">Media Type</param>
        private static string GetLastFolder(EMediaType mediaType)
        {
            string keyPath = "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
            string keyName = GetLastFolderKeyName(mediaType);
            // A missing value comes back as null and becomes the Personal folder. A stored value
            // is returned as text without checking that it still exists, which the dialog methods
            // do themselves.
            object value = RegistryManager.GetDataEx(keyPath, keyName, null);
            if (value == null)
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return value.ToString();
        }

        /// <summary>
        /// Registry의 Key 이름
        /// </summary>
        /// <param name="mediaType">Media Type</param>
        private static string GetLastFolderKeyName(EMediaType mediaType)
        {
            string keyName = "";
            // Audio, image and video each have their own value name; every other media type gets
            // the same empty name, so those types read and write one shared entry.
            switch (mediaType)
            {
                case EMediaType.EM_TYPE_AUDIO:
                    keyName = "MusicLastFolder";
                    break;
                case EMediaType.EM_TYPE_IMG:
                    keyName = "PhotoLastFolder";
                    break;
                case EMediaType.EM_TYPE_VIDEO:
                    keyName = "VideoLastFolder";
                    break;
                default:
                    break;
            }
            return keyName;
        }
        #endregion

        #region ContentsManager
        #region Scan Dialog
        #region ScanSettingDialog
        /// <summary>
        /// checkState is a bit mask: 0x1 ticks music, 0x2 photo and 0x4 video, so 5 opens with
        /// music and video ticked and photo clear. scaninfo is copied from the dialog whatever
        /// closed it, so callers should check the returned result before using it.
        /// </summary>
        public static MessageBoxResult ShowScanCheckDialog(object owner, out ScanSetting scaninfo, int checkState)
        {
            // The owner is cast with as, so an owner that is not a ContentsManagerMainWindow
            // reaches ScanDlg as null.
            ScanDlg dlg = new ScanDlg(owner as ContentsManagerMainWindow);
            dlg.IsCheckedMusic = ((checkState & 0x1) == 0x1) ? true : false;
            dlg.IsCheckedPhoto = ((checkState & 0x2) == 0x2) ? true : false;
            dlg.IsCheckedVideo = ((checkState & 0x4) == 0x4) ? true : false;

            SubFrame subframe = new MessageBoxFrame(dlg, Res.CTM_DoScan);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);

            scaninfo = dlg.SetttingInfo;
            return dlg.ReturnMessageBoxResult; 
        }
        #endregion
        /// <summary>
        /// Uses the shell folder browser directly instead of PopupSubFrame. On success the list
        /// holds exactly one path; otherwise selectedFolders stays null and Cancel is returned.
        /// </summary>
        public static MessageBoxResult ShowScanFolderDialog(object owner, out ArrayList selectedFolders)
        {
            selectedFolders = null;

            ShFolderBrowserDialog FBD = new ShFolderBrowserDialog();
            if (FBD.ShowDialog())
            {
                selectedFolders = new ArrayList();
                selectedFolders.Add(FBD.SelectedPath);

                return MessageBoxResult.OK;
            }

            return MessageBoxResult.Cancel;
        }
        #endregion

        #region PlayListEditDialog
        #region PlayListNameEditDialog
        /// <summary>
        /// Shared by the new and rename entry points. isNewMode goes to the dialog constructor, the
        /// starting name is both the editable text and the proposed default, and sameNameCheckFunc
        /// becomes the dialog's duplicate-name check.
        /// </summary>
        private static MessageBoxResult PlayListNameEditShowDialog(object owner,
                                                                   string defaultAlbumName,
                                                                   out string userSelName,
                                                                   HasSameNameFunc sameNameCheckFunc,
                                                                   bool isNewMode)
        {
            NewPlayListDlg dlg = new NewPlayListDlg(isNewMode);
            dlg.PlayListName = defaultAlbumName;
            dlg.ProposedDefaultName = defaultAlbumName;
            dlg.CheckWhetherSameNameExist = sameNameCheckFunc;
            SubFrame subframe = new MessageBoxFrame(dlg, dlg.DialogTitle);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);

            // Any result other than OK yields an empty name, so callers must test the returned
            // result rather than the string.
            if (dlg.DlgResult == MessageBoxResult.OK)
            {
                userSelName = dlg.PlayListName;
            }
            else
            {
                userSelName = string.Empty;
            }

            return dlg.DlgResult;
        }

        public static MessageBoxResult NewPlayListShowDialog(object owner, string defaultAlbumName, out string userSelName, HasSameNameFunc sameNameCheckFunc)
        {
            return PlayListNameEditShowDialog(owner, defaultAlbumName, out userSelName, sameNameCheckFunc, true);
        }

        public static MessageBoxResult RenamePlayListShowDialog(object owner, string originalAlbumName, out string userSelName, HasSameNameFunc sameNameCheckFunc)
        {
            return PlayListNameEditShowDialog(owner, originalAlbumName, out userSelName, sameNameCheckFunc, false);
        }
        #endregion

        #region SmartPlayListEditDialog
        /// <summary>
        /// The dialog gets data as its DataContext and only the result code comes back, so any
        /// values the dialog sets reach the caller through that same object. The constructor's mode
        /// comes from data.IsAutoPlayList, while isNew separates creating from editing.
        /// </summary>
        private static MessageBoxResult SmartPlayListShowDialog(object owner, UISmartPlayListInfo data, bool isNew, HasSameNameFunc sameNameChekcFunc)
        {
            NewSmartPlayListDlg dlg = new NewSmartPlayListDlg(data.IsAutoPlayList);
            dlg.DataContext = data;
            dlg.OriginalDefaultName = data.SmartPlayListName;
            dlg.IsNew = isNew;
            dlg.CheckWhetherSameNameExist = sameNameChekcFunc;
            SubFrame subframe = new MessageBoxFrame(dlg, dlg.DialogTitle);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            
            return dlg.DlgResult;
        }

        public static MessageBoxResult NewSmartPlayListShowDialog(object owner, UISmartPlayListInfo data, HasSameNameFunc sameNameChekcFunc)
        {
            return SmartPlayListShowDialog(owner, data, true, sameNameChekcFunc);
        }

        public static MessageBoxResult EditSmartPlayListShowDialog(object owner, UISmartPlayListInfo data, HasSameNameFunc sameNameChekcFunc)
        {
            return SmartPlayListShowDialog(owner, data, false, sameNameChekcFunc);
        }
        #endregion

        #region PlayListExposureDialog
        public static MessageBoxResult PlayListExposuresettingsDialog(object owner,
                                                                      ObservableCollection<PlayListProperty> dlgDataColl)
        {
            PlayListExposureDlg dlg = new PlayListExposureDlg();
            dlg.ui_lsvPlayList.DataContext = dlgDataColl;
            // The count given to the dialog is one more than the collection size, e.g. four
            // playlists give 5.
            dlg.PlayListCount = (dlgDataColl.Count) + 1;
            SubFrame subframe = new MessageBoxFrame(dlg, dlg.DialogTitle);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            return dlg.DlgResult;
        }
        #endregion
        #endregion

        #region DeleteDialog
        #region DeleteMusicFileDialog
        /// <summary>
        /// Passes the caller's list context and media type into the delete dialog. The chosen
        /// DeleteFlagType is reported only on OK, and DeleteFlagType.None otherwise.
        /// </summary>
        public static MessageBoxResult DeleteMusicShowDialog(object owner,
                                                             bool isCurListEnabled,
                                                             bool isAllList,
                                                             bool isSmartList,
                                                             out DeleteFlagType deleteFlag,
                                                             EMediaType mediaType)
        {
            DeleteMusicDlg dlg = new DeleteMusicDlg();
            dlg.IsAllList = isAllList;
            dlg.IsSmartList = isSmartList;
            dlg.MediaType = mediaType;
            dlg.IsCurrentListEnabled = isCurListEnabled;
            SubFrame subframe = new MessageBoxFrame(dlg, dlg.DialogTitle);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            if (dlg.DlgResult == MessageBoxResult.OK)
            {
                deleteFlag = dlg.DeleteFlag;
            }
            else
            {
                deleteFlag = DeleteFlagType.None;
            }
            return dlg.DlgResult;
        }
        #endregion
        #endregion

        #region RenameDialog
        /// <summary>
        /// The title is CMN_EditName formatted with the album, artist or genre label; any other
        /// cover view type leaves the title empty. When the result is not OK, renamedName is the
        /// unchanged oldName.
        /// </summary>
        public static MessageBoxResult RenameDialog(object owner, SelectedCoverViewType Type, string oldName, out string renamedName)
        {
            RenameDlg dlg = new RenameDlg();
            dlg.EditName = oldName;

            string sMsg = string.Empty;
            switch (Type)
            {
                case SelectedCoverViewType.Ablum:
                    sMsg = string.Format(Res.CMN_EditName, Res.CMN_Album);
                    break;
                case SelectedCoverViewType.Artist:
                    sMsg = string.Format(Res.CMN_EditName, Res.CMN_Artist);
                    break;
                case SelectedCoverViewType.Genre:
                    sMsg = string.Format(Res.CMN_EditName, Res.CMN_Genre);
                    break;
            }


            SubFrame subframe = new MessageBoxFrame(dlg, sMsg);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            if (dlg.DlgResult == MessageBoxResult.OK)
            {
                renamedName = dlg.EditName;
            }
            else
            {
                renamedName = oldName;
            }

            return dlg.DlgResult;
        }
        #endregion

        #region MusicIdentifyingDialog
        /// <summary>
        /// Returns the popup's SetResult after the popup closes, whatever way it was closed.
        /// </summary>
        public static UpdateSetResult ShowMusicUpdateSettingDialog(object owner)
        {
            MusicUpdateSettingPopup popup = new MusicUpdateSettingPopup();
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdateSetting);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            UpdateSetResult setResult = popup.SetResult;
            return setResult;
        }

        /// <summary>
        /// The only popup here shown with false as PopupSubFrame's last argument. It returns the
        /// popup itself rather than a result, so the caller can keep working with it after this
        /// returns.
        /// </summary>
        public static MusicUpdateProgressPopup ShowMusicUpdateProgress(object owner)
        {
            MusicUpdateProgressPopup popup = new MusicUpdateProgressPopup(owner);
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
            WidgetEventAgent.PopupSubFrame(owner, subframe, false);
            return popup;
        }

        /// <summary>
        /// The matched track list goes to the popup constructor together with the artwork flag, and
        /// the popup's DlgResult is returned.
        /// </summary>
        public static MessageBoxResult ShowUpdateResultTracksDialog(object owner, bool isUseAMGArtwork, ArrayList musicInfoList)
        {
            UpdateResultTracksPopup popup = new UpdateResultTracksPopup(isUseAMGArtwork, musicInfoList);
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            return popup.DlgResult;
        }

        /// <summary>
        /// Same pattern as the track variant, but with the tracks that were not found and the album
        /// list also handed to the popup.
        /// </summary>
        public static MessageBoxResult ShowUpdateResultAlbumsDialog(object owner, bool isUseAMGartwork, ArrayList musicInfoList, ArrayList notFindList, ArrayList albumInfoList)
        {
            UpdateResultAlbumsPopup popup = new UpdateResultAlbumsPopup(isUseAMGartwork, musicInfoList, notFindList, albumInfoList);
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
            return popup.DlgResult;
        }
        #endregion
        
        /// <summary>
        /// Thin pass-through to WidgetEventAgent.MessageBoxPopup with the same owner, text and
        /// options.
        /// </summary>
        public static MessageBoxResult ShowMessageBox(object owner, string msg, MessageBoxOption boxOption)
        {
            return WidgetEventAgent.MessageBoxPopup(owner, msg, boxOption);
        }

        /// <summary>
        /// Returns the UpdateType chosen in the popup, read after it closes.
        /// </summary>
        public static UpdateType ShowHowToUpdateDialog(object owner)
        {
            HowToUpdatePopup popup = new HowToUpdatePopup();
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);

            return popup.Type;
        }

        /// <summary>
        /// Nothing is returned; any outcome stays with the popup and the DataView it was given.
        /// </summary>
        public static void ShowRenameFileDialog(object owner, DataView dataView)
        {
            RenameFileProgressPopup popup = new RenameFileProgressPopup();
            popup.ChangeDataView = dataView;
            SubFrame subframe = new MessageBoxFrame(popup, Res.CTM_ChangeFileName);
            WidgetEventAgent.PopupSubFrame(owner, subframe, true);
        }

        #endregion
    }
}
