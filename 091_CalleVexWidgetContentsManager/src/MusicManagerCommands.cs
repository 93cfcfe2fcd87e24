/*
 * Defines the routed UI commands that music-library views, menus and playback controls bind to.
 * Each command lives in a private static field that only the static constructor writes, and a
 * matching read-only property returns that same instance, so bindings and command sources in
 * different places all refer to one object. The static constructor runs before the first access to
 * any member and builds each command from a localized label, a name and this owner type. Only the
 * Delete command gets a keyboard gesture. Several commands share a label resource but remain
 * distinct objects with their own names.
 */
using System.Windows.Input;

namespace CalleVex.Widget.ContentsManager
{
    public class MusicManagerCommands
    {
        #region Feilds
        /// <summary>
        /// The static constructor below writes these fields and runs before the first read of any
        /// property, so callers reading through the properties receive the built command.
        /// </summary>
        private static RoutedUICommand _newPlayList;
        private static RoutedUICommand _newSmartPlayList;
        private static RoutedUICommand _editSmartPlayList;
        /// <summary>
        /// Backs AutoScanMenu, but the command's Name is "AutoScan", so code that matches commands
        /// by Name must use that string rather than the property name.
        /// </summary>
        private static RoutedUICommand _autoScanMenu;
        /// <summary>
        /// Its Name is "Add Music", with a space, unlike the single-word names of the other
        /// commands.
        /// </summary>
        private static RoutedUICommand _addMusic;
        /// <summary>
        /// This pair gets generic labels, the shared setting and run texts, so their menu text
        /// alone does not say what they act on; only the Name strings tie them to music info
        /// updating.
        /// </summary>
        private static RoutedUICommand _musicInfoUpdateSettings;
        private static RoutedUICommand _musicInfoUpdateExecute;
        /// <summary>
        /// The only command here that carries its own key gesture.
        /// </summary>
        private static RoutedUICommand _delete;
        private static RoutedUICommand _selectAll;
        private static RoutedUICommand _play;
        private static RoutedUICommand _nextTrack;
        private static RoutedUICommand _previouseTrack;
        /// <summary>
        /// NoRepeat, RepeatAll and RepeatOne are three independent commands; nothing in this class
        /// makes them mutually exclusive, so any such rule has to come from their handlers.
        /// </summary>
        private static RoutedUICommand _noRepeat;
        private static RoutedUICommand _repeatAll;
        private static RoutedUICommand _repeatOne;
        private static RoutedUICommand _playRandom;
        private static RoutedUICommand _increaseVolume;
        private static RoutedUICommand _decreaseVolumn;
        /// <summary>
        /// Labeled from the tooltip-named CTM_TIP_Mute_On resource rather than a label resource of
        /// its own.
        /// </summary>
        private static RoutedUICommand _muteVolume;
        private static RoutedUICommand _normalization;
        private static RoutedUICommand _equalizerSettings;
        /// <summary>
        /// The library and view commands below are separate objects with no grouping here, so
        /// switching between views is left to whatever handles them.
        /// </summary>
        private static RoutedUICommand _libraryTextView;
        private static RoutedUICommand _libraryImageView;
        private static RoutedUICommand _albumView;
        private static RoutedUICommand _trackView;
        private static RoutedUICommand _artistView;
        private static RoutedUICommand _genreView;
        private static RoutedUICommand _playListExposureSettings;
        private static RoutedUICommand _columnsViewSettings;
        private static RoutedUICommand _viewSyncLyrics;
        private static RoutedUICommand _goToPlayingMusic;
        private static RoutedUICommand _viewDevices;
        private static RoutedUICommand _syncDevice;
        private static RoutedUICommand _fileLocationSetting;
        private static RoutedUICommand _fileRenameWithID3;
        private static RoutedUICommand _fileRenameWithoutID3;
        private static RoutedUICommand _createSyncLyrics;
        /// <summary>
        /// CDBurning and BurningCD share one label but are different objects; a CommandBinding
        /// matches by instance, so binding one does not handle the other.
        /// </summary>
        private static RoutedUICommand _cDBurning;
        /// <summary>
        /// ToDevice and SaveToDevice likewise share the send-to-device label while staying separate
        /// commands.
        /// </summary>
        private static RoutedUICommand _toDevice;
        private static RoutedUICommand _ringtoneToDevice;
        private static RoutedUICommand _musicProperties;

        /// <summary>
        /// OpenPlayList shares its open label with OpenAlbumPage, and DeletePlayList shares the
        /// delete label with Delete but has no key gesture.
        /// </summary>
        private static RoutedUICommand _openPlayList;
        private static RoutedUICommand _renamePlayListName;
        private static RoutedUICommand _deletePlayList;

        private static RoutedUICommand _openAlbumPage;

        /// <summary>
        /// Checking and unchecking are two separate commands, each with its own label, so a binding
        /// handles them independently.
        /// </summary>
        private static RoutedUICommand _checkedItem;
        private static RoutedUICommand _unCheckedItem;

        /// <summary>
        /// Shares the edit-name label with RenamePlayListName.
        /// </summary>
        private static RoutedUICommand _editAlbumName;

        private static RoutedUICommand _burningCD;

        private static RoutedUICommand _saveToDevice;

        private static RoutedUICommand _getTrackInfo;
        /// <summary>
        /// ShowMusicInfo reuses the properties label of MusicProperties while staying a separate
        /// command from it.
        /// </summary>
        private static RoutedUICommand _showMusicInfo;
        private static RoutedUICommand _resetPlayCount;
        private static RoutedUICommand _addPlayList;

        private static RoutedUICommand _openFilePath;

        #endregion

        #region Properties
        /// <summary>
        /// Properties only return their field and have no setters, so the command set is fixed once
        /// the type is initialized and every caller gets the same instance.
        /// </summary>
        public static RoutedUICommand NewPlayList { get { return _newPlayList; } }
        public static RoutedUICommand NewSmartPlayList { get { return _newSmartPlayList; } }
        public static RoutedUICommand EditSmartPlayList { get { return _editSmartPlayList; } }
        public static RoutedUICommand AutoScanMenu { get { return _autoScanMenu; } }
        public static RoutedUICommand AddMusic { get { return _addMusic; } }
        public static RoutedUICommand MusicInfoUpdateSettings { get { return _musicInfoUpdateSettings; } }
        public static RoutedUICommand MusicInfoUpdateExecute { get { return _musicInfoUpdateExecute; } }
        public static RoutedUICommand Delete { get { return _delete; } }
        public static RoutedUICommand SelectAll { get { return _selectAll; } }
        public static RoutedUICommand Play { get { return _play; } }
        public static RoutedUICommand NextTrack { get { return _nextTrack; } }
        /// <summary>
        /// Property, field and Name all use the spelling PreviouseTrack, so references to it must
        /// match that spelling.
        /// </summary>
        public static RoutedUICommand PreviouseTrack { get { return _previouseTrack; } }
        public static RoutedUICommand NoRepeat { get { return _noRepeat; } }
        public static RoutedUICommand RepeatAll { get { return _repeatAll; } }
        public static RoutedUICommand RepeatOne { get { return _repeatOne; } }
        public static RoutedUICommand PlayRandom { get { return _playRandom; } }
        public static RoutedUICommand IncreaseVolume { get { return _increaseVolume; } }
        /// <summary>
        /// DecreaseVolumn is spelled the same way in property, field and Name.
        /// </summary>
        public static RoutedUICommand DecreaseVolumn { get { return _decreaseVolumn; } }
        public static RoutedUICommand MuteVolume { get { return _muteVolume; } }
        public static RoutedUICommand Normalization { get { return _normalization; } }
        public static RoutedUICommand EqualizerSettings { get { return _equalizerSettings; } }
        public static RoutedUICommand LibraryTextView { get { return _libraryTextView; } }
        public static RoutedUICommand LibraryImageView { get { return _libraryImageView; } }
        public static RoutedUICommand AlbumView { get { return _albumView; } }
        public static RoutedUICommand TrackView { get { return _trackView; } }
        public static RoutedUICommand ArtistView { get { return _artistView; } }
        public static RoutedUICommand GenreView { get { return _genreView; } }
        public static RoutedUICommand PlayListExposureSettings { get { return _playListExposureSettings; } }
        public static RoutedUICommand ColumnsViewSettings { get { return _columnsViewSettings; } }
        public static RoutedUICommand ViewSyncLyrics { get { return _viewSyncLyrics; } }
        public static RoutedUICommand GoToPlayingMusic { get { return _goToPlayingMusic; } }
        public static RoutedUICommand ViewDevices { get { return _viewDevices; } }
        public static RoutedUICommand SyncDevice { get { return _syncDevice; } }
        public static RoutedUICommand FileLocationSetting { get { return _fileLocationSetting; } }
        public static RoutedUICommand FileRenameWithID3 { get { return _fileRenameWithID3; } }
        public static RoutedUICommand FileRenameWithoutID3 { get { return _fileRenameWithoutID3; } }
        public static RoutedUICommand CreateSyncLyrics { get { return _createSyncLyrics; } }

        /// <summary>
        /// Several properties from here on expose commands whose labels repeat earlier ones, so the
        /// label alone cannot tell which object a menu item is bound to.
        /// </summary>
        public static RoutedUICommand CDBurning { get { return _cDBurning; } }
        public static RoutedUICommand ToDevice { get { return _toDevice; } }
        public static RoutedUICommand RingtoneToDevice { get { return _ringtoneToDevice; } }
        public static RoutedUICommand MusicProperties { get { return _musicProperties; } }

        public static RoutedUICommand OpenPlayList { get { return _openPlayList; } }
        public static RoutedUICommand RenamePlayListName { get { return _renamePlayListName; } }
        public static RoutedUICommand DeletePlayList { get { return _deletePlayList; } }

        public static RoutedUICommand OpenAlbumPage { get { return _openAlbumPage; } }

        public static RoutedUICommand CheckedItem { get { return _checkedItem; } }
        public static RoutedUICommand UnCheckedItem { get { return _unCheckedItem; } }

        public static RoutedUICommand EditAlbumName { get { return _editAlbumName; } }

        public static RoutedUICommand BurningCD { get { return _burningCD; } }

        public static RoutedUICommand SaveToDevice { get { return _saveToDevice; } }

        public static RoutedUICommand GetTrackInfo { get { return _getTrackInfo; } }
        public static RoutedUICommand ShowMusicInfo { get { return _showMusicInfo; } }
        public static RoutedUICommand ResetPlayCount { get { return _resetPlayCount; } }
        public static RoutedUICommand AddPlayList { get { return _addPlayList; } }

        /// <summary>
        /// OpenFilePath is the last command; adding one takes a field, a property and a line in the
        /// static constructor.
        /// </summary>
        public static RoutedUICommand OpenFilePath { get { return _openFilePath; } }
        #endregion

        #region Construct & Destruct
        /// <summary>
        /// Runs once, on the first access to any static member of this class; each Res value is
        /// read here and stored as the command's Text, so the labels reflect the resource culture
        /// current at that moment and are not rebuilt later.
        /// </summary>
        static MusicManagerCommands()
        {
            // Arguments are the display text, the Name the command reports, and the owner type it
            // is registered under; every command here uses this class as owner.
            _newPlayList = new RoutedUICommand(Common.Resources.Res.CTM_NewPlayList, "NewPlayList", typeof(MusicManagerCommands));
            _newSmartPlayList = new RoutedUICommand(Common.Resources.Res.CTM_NewSmartPlayList , "NewSmartPlayList", typeof(MusicManagerCommands));
            _editSmartPlayList = new RoutedUICommand(Common.Resources.Res.CTM_EditSmartPlayList, "EditSmartPlayList", typeof(MusicManagerCommands));

            // Label comes from the AutoScanTitle resource, while the Name is "AutoScan" and the
            // property is AutoScanMenu.
            _autoScanMenu = new RoutedUICommand(Common.Resources.Res.CTM_AutoScanTitle, "AutoScan", typeof(MusicManagerCommands));
            _addMusic = new RoutedUICommand(Common.Resources.Res.CTM_AddMusic, "Add Music", typeof(MusicManagerCommands));
            _musicInfoUpdateSettings = new RoutedUICommand(Common.Resources.Res.CMN_Setting, "MusicInfoUpdateSettings", typeof(MusicManagerCommands));
            _musicInfoUpdateExecute = new RoutedUICommand(Common.Resources.Res.CTM_Run, "MusicInfoUpdateExecute", typeof(MusicManagerCommands));

            // The gesture list is passed to the constructor so the command has it from creation;
            // KeyGesture with Key.Delete needs no modifier, so a plain Delete key press can invoke
            // the command wherever a binding for it is in scope.
            InputGestureCollection deleteInputs = new InputGestureCollection();
            deleteInputs.Add(new KeyGesture(Key.Delete));
            // CMN_Delete is also the label of DeletePlayList below, which gets no gesture, so
            // among these commands the Delete key is tied to this one alone.
            _delete = new RoutedUICommand(Common.Resources.Res.CMN_Delete, "Delete", typeof(MusicManagerCommands), deleteInputs);

            _selectAll = new RoutedUICommand(Common.Resources.Res.CTM_SelectAll, "SelectAll", typeof(MusicManagerCommands));
            _play = new RoutedUICommand(Common.Resources.Res.CMN_PlayBack, "Play", typeof(MusicManagerCommands));
            _nextTrack = new RoutedUICommand(Common.Resources.Res.CTM_NextMusic, "NextTrack", typeof(MusicManagerCommands));
            _previouseTrack = new RoutedUICommand(Common.Resources.Res.CTM_PreviousMusic, "PreviouseTrack", typeof(MusicManagerCommands));
            _noRepeat = new RoutedUICommand(Common.Resources.Res.CTM_NoRepeat, "NoRepeat", typeof(MusicManagerCommands));
            _repeatAll = new RoutedUICommand(Common.Resources.Res.CTM_RepeatAll, "RepeatAll", typeof(MusicManagerCommands));
            _repeatOne = new RoutedUICommand(Common.Resources.Res.CTM_RepeatOne, "RepeatOne", typeof(MusicManagerCommands));
            _playRandom = new RoutedUICommand(Common.Resources.Res.CTM_RandomPlay, "PlayRandom", typeof(MusicManagerCommands));
            _increaseVolume = new RoutedUICommand(Common.Resources.Res.CTM_IncreaseVolume, "IncreaseVolume", typeof(MusicManagerCommands));
            _decreaseVolumn = new RoutedUICommand(Common.Resources.Res.CTM_DecreaseVolume, "DecreaseVolumn", typeof(MusicManagerCommands));
            _muteVolume = new RoutedUICommand(Common.Resources.Res.CTM_TIP_Mute_On, "MuteVolume", typeof(MusicManagerCommands));
            _normalization = new RoutedUICommand(Common.Resources.Res.CTM_Normalization, "Normalization", typeof(MusicManagerCommands));

            _equalizerSettings = new RoutedUICommand(Common.Resources.Res.CTM_EqualizerSettings, "EqualizerSettings", typeof(MusicManagerCommands));

            // None of the view commands carries a gesture of its own, so they need a menu, button,
            // InputBinding or explicit Execute call to be raised.
            _libraryTextView = new RoutedUICommand(Common.Resources.Res.CTM_LibraryTextView, "LibraryTextView", typeof(MusicManagerCommands));
            _libraryImageView = new RoutedUICommand(Common.Resources.Res.CTM_LibraryImageView, "LibraryImageView", typeof(MusicManagerCommands));
            _albumView = new RoutedUICommand(Common.Resources.Res.CTM_AlbumView, "AlbumView", typeof(MusicManagerCommands));
            _trackView = new RoutedUICommand(Common.Resources.Res.CTM_TrackView, "TrackView", typeof(MusicManagerCommands));
            _artistView = new RoutedUICommand(Common.Resources.Res.CTM_ArtistView, "ArtistView", typeof(MusicManagerCommands));
            _genreView = new RoutedUICommand(Common.Resources.Res.CTM_GenreView, "GenreView", typeof(MusicManagerCommands));
            _playListExposureSettings = new RoutedUICommand(Common.Resources.Res.CTM_PlayListExposureSettings, "PlayListExposureSettings", typeof(MusicManagerCommands));
            _columnsViewSettings = new RoutedUICommand(Common.Resources.Res.CTM_ColumnViewSettings, "ColumnsViewSettings", typeof(MusicManagerCommands));
            _viewSyncLyrics = new RoutedUICommand(Common.Resources.Res.CTM_ViewSyncLyrics, "ViewSyncLyrics", typeof(MusicManagerCommands));
            _goToPlayingMusic = new RoutedUICommand(Common.Resources.Res.CTM_GoToPlayingMusic, "GoToPlayingMusic", typeof(MusicManagerCommands));
            _viewDevices = new RoutedUICommand(Common.Resources.Res.CTM_ViewDevices, "ViewDevices", typeof(MusicManagerCommands));
            _syncDevice = new RoutedUICommand(Common.Resources.Res.CTM_SyncDevice, "SyncDevice", typeof(MusicManagerCommands));

            // The two rename commands differ in name and label resource, With versus Without ID3;
            // what each does is left to their handlers.
            _fileLocationSetting = new RoutedUICommand(Common.Resources.Res.CTM_FileLocationSetting, "FileLocationSetting", typeof(MusicManagerCommands));
            _fileRenameWithID3 = new RoutedUICommand(Common.Resources.Res.CTM_FileRenameWithID3, "FileRenameWithID3", typeof(MusicManagerCommands));
            _fileRenameWithoutID3 = new RoutedUICommand(Common.Resources.Res.CTM_FileRenameWithoutID3, "FileRenameWithoutID3", typeof(MusicManagerCommands));
            _createSyncLyrics = new RoutedUICommand(Common.Resources.Res.CTM_CreateSyncLyrics, "CreateSyncLyrics", typeof(MusicManagerCommands));

            // Same CMN_CDBurning label as _burningCD below, yet a different command object.
            _cDBurning = new RoutedUICommand(Common.Resources.Res.CMN_CDBurning, "CDBurning", typeof(MusicManagerCommands));
            _toDevice = new RoutedUICommand(Common.Resources.Res.CTM_SendToDevice, "ToDevice", typeof(MusicManagerCommands));
            _ringtoneToDevice = new RoutedUICommand(Common.Resources.Res.CMN_BellToPhone, "RingtoneToDevice", typeof(MusicManagerCommands));
            _musicProperties = new RoutedUICommand(Common.Resources.Res.CMN_Properties, "MusicProperties", typeof(MusicManagerCommands));

            // CMN_Open serves both OpenPlayList and OpenAlbumPage; the Name strings are what tell
            // them apart.
            _openPlayList = new RoutedUICommand(Common.Resources.Res.CMN_Open, "OpenPlayList", typeof(MusicManagerCommands));
            _renamePlayListName = new RoutedUICommand(Common.Resources.Res.CTM_EditName, "RenamePlayListName", typeof(MusicManagerCommands));
            _deletePlayList = new RoutedUICommand(Common.Resources.Res.CMN_Delete, "DeletePlayList", typeof(MusicManagerCommands));

            _openAlbumPage = new RoutedUICommand(Common.Resources.Res.CMN_Open, "OpenAlbumPage", typeof(MusicManagerCommands));

            // Check and uncheck use distinct resources, CTM_CheckCheckBox and
            // CTM_UncheckCheckedItem.
            _checkedItem = new RoutedUICommand(Common.Resources.Res.CTM_CheckCheckBox, "CheckedItem", typeof(MusicManagerCommands));
            _unCheckedItem = new RoutedUICommand(Common.Resources.Res.CTM_UncheckCheckedItem, "UnCheckedItem", typeof(MusicManagerCommands));

            _editAlbumName = new RoutedUICommand(Common.Resources.Res.CTM_EditName, "EditAlbumName", typeof(MusicManagerCommands));

            _burningCD = new RoutedUICommand(Common.Resources.Res.CMN_CDBurning, "BurningCD", typeof(MusicManagerCommands));

            // Same CTM_SendToDevice label as _toDevice; handlers must bind each object separately.
            _saveToDevice = new RoutedUICommand(Common.Resources.Res.CTM_SendToDevice, "SaveToDevice", typeof(MusicManagerCommands));

            _getTrackInfo = new RoutedUICommand(Common.Resources.Res.CTM_GetTrackInfo, "GetTrackInfo", typeof(MusicManagerCommands));
            // Shares CMN_Properties with _musicProperties.
            _showMusicInfo = new RoutedUICommand(Common.Resources.Res.CMN_Properties, "ShowMusicInfo", typeof(MusicManagerCommands));
            _resetPlayCount = new RoutedUICommand(Common.Resources.Res.CTM_ResetPlayCount, "ResetPlayCount", typeof(MusicManagerCommands));
            _addPlayList = new RoutedUICommand(Common.Resources.Res.CTM_AddToPlayList, "AddPlayList", typeof(MusicManagerCommands));

            _openFilePath = new RoutedUICommand(Common.Resources.Res.CTM_OpenFilePath, "OpenFilePath", typeof(MusicManagerCommands));
        }
        #endregion
    }
}
