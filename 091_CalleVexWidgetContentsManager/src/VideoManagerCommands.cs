/*
 * Defines the video manager's routed UI commands in the same way as the photo commands: one static
 * instance each, built once in the static constructor and read through getter-only properties.
 * Text mostly comes from Res, names are fixed strings, and the owner type is this class. Commands
 * named like photo ones are distinct objects, so bindings must use this class's instances.
 */
using System.Windows.Input;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public class VideoManagerCommands
    {
        /// <summary>
        /// Readonly, so each field is assigned only in the static constructor and then keeps the
        /// same object.
        /// </summary>
        private static readonly RoutedUICommand _newPlayList;
        private static readonly RoutedUICommand _addVideo;
        private static readonly RoutedUICommand _delete;
        private static readonly RoutedUICommand _selectAll;
        private static readonly RoutedUICommand _checkItem;
        private static readonly RoutedUICommand _uncheckItem;        
        private static readonly RoutedUICommand _registerTag;
        private static readonly RoutedUICommand _hideTagManager;
        private static readonly RoutedUICommand _filenameView;
        private static readonly RoutedUICommand _dayView;
        private static readonly RoutedUICommand _monthView;
        private static readonly RoutedUICommand _yearView;
        private static readonly RoutedUICommand _ratingView;
        private static readonly RoutedUICommand _libraryTextView;
        private static readonly RoutedUICommand _libraryImageView;
        private static readonly RoutedUICommand _playListExposureSettings;
        private static readonly RoutedUICommand _videoPlayer;
        private static readonly RoutedUICommand _videoAlbumPlay;
        private static readonly RoutedUICommand _videoEditor;
        private static readonly RoutedUICommand _cDBurning;
        private static readonly RoutedUICommand _toDevice;
        private static readonly RoutedUICommand _toWebDaum;
        private static readonly RoutedUICommand _toWebYoutube;
        private static readonly RoutedUICommand _toWebFlickr;
        private static readonly RoutedUICommand _playVideo;

        /// <summary>
        /// Runs once, before the first property read, so no getter returns null.
        /// </summary>
        static VideoManagerCommands()
        {
            _newPlayList = new RoutedUICommand(Res.CTM_NewPlayList, "NewPlayList", typeof(VideoManagerCommands));
            _addVideo = new RoutedUICommand(Res.CTM_MovieAdd, "AddVideo", typeof(VideoManagerCommands));
            _delete = new RoutedUICommand(Res.CTM_Delete, "Delete", typeof(VideoManagerCommands));
            _selectAll = new RoutedUICommand(Res.CTM_SelectAll, "SelectAll", typeof(VideoManagerCommands));
            // CheckItem and UncheckItem are two commands rather than one toggle, with texts
            // CTM_SetCheck and CTM_SetUnCheck.
            _checkItem = new RoutedUICommand(Res.CTM_SetCheck, "CheckItem", typeof(VideoManagerCommands));
            _uncheckItem = new RoutedUICommand(Res.CTM_SetUnCheck, "UncheckItem", typeof(VideoManagerCommands));
            _registerTag = new RoutedUICommand(Res.CTM_ShowTagManager, "RegisterTag", typeof(VideoManagerCommands));
            // Name "CloseTagManager" differs from HideTagManager; lookups by Name must use it.
            _hideTagManager = new RoutedUICommand(Res.CMN_Close, "CloseTagManager", typeof(VideoManagerCommands));
            _filenameView = new RoutedUICommand(Res.CTM_SeeByFielName, "FilenameView", typeof(VideoManagerCommands));
            _dayView = new RoutedUICommand(Res.CTM_SeeByDay, "DayView", typeof(VideoManagerCommands));
            _monthView = new RoutedUICommand(Res.CTM_SeeByMonth, "MonthView", typeof(VideoManagerCommands));
            _yearView = new RoutedUICommand(Res.CTM_SeeByGroupYear, "YearView", typeof(VideoManagerCommands));
            _ratingView = new RoutedUICommand(Res.CTM_SeeByOrderRating, "RatingView", typeof(VideoManagerCommands));
            _libraryTextView = new RoutedUICommand(Res.CTM_LibraryTextView, "LibraryTextView", typeof(VideoManagerCommands));
            _libraryImageView = new RoutedUICommand(Res.CTM_LibraryImageView, "LibraryImageView", typeof(VideoManagerCommands));
            _playListExposureSettings = new RoutedUICommand(Res.CTM_PlayListExposureSettings, "PlayListExposureSettings", typeof(VideoManagerCommands));
            // VideoPlayer, VideoAlbumPlay and PlayVideo all show the CTM_PlayVideo text; only
            // their names and objects differ, so handlers tell them apart by instance.
            _videoPlayer = new RoutedUICommand(Res.CTM_PlayVideo, "VideoPlayer", typeof(VideoManagerCommands));
            _videoAlbumPlay = new RoutedUICommand(Res.CTM_PlayVideo, "VideoAlbumPlay", typeof(VideoManagerCommands));
            // Same text and name as PhotoManagerCommands' VideoEditor, yet a separate object owned
            // by this class.
            _videoEditor = new RoutedUICommand(Res.VPW_Video_Edit, "VideoEditor", typeof(VideoManagerCommands));
            _cDBurning = new RoutedUICommand(Res.CMN_CDBurning, "CDBurning", typeof(VideoManagerCommands));
            _toDevice = new RoutedUICommand(Res.CTM_SendToDevice, "ToDevice", typeof(VideoManagerCommands));
            // Fixed service names as text, not Res entries.
            _toWebDaum = new RoutedUICommand("Daum", "ToWebDaum", typeof(VideoManagerCommands));
            _toWebYoutube = new RoutedUICommand("YouTube", "ToWebYoutube", typeof(VideoManagerCommands));
            _toWebFlickr = new RoutedUICommand("Flickr", "ToWebFlickr", typeof(VideoManagerCommands));
            _playVideo = new RoutedUICommand(Res.CTM_PlayVideo, "PlayVideo", typeof(VideoManagerCommands));
        }

        // Properties
        public static RoutedUICommand NewPlayList
        {
            // Same object on every read, distinct from PhotoManagerCommands.NewPlayList.
            get { return _newPlayList; }
        }

        public static RoutedUICommand AddVideo
        {
            get { return _addVideo; }
        }

        public static RoutedUICommand Delete
        {
            get { return _delete; }
        }
        public static RoutedUICommand SelectAll
        {
            get { return _selectAll; }
        }
        public static RoutedUICommand CheckItem
        {
            // Paired with UncheckItem; neither refers to the other.
            get { return _checkItem; }
        }
        public static RoutedUICommand UncheckItem
        {
            get { return _uncheckItem; }
        }        
        public static RoutedUICommand RegisterTag
        {
            get { return _registerTag; }
        }
        public static RoutedUICommand HideTagManager
        {
            // The returned command's Name is "CloseTagManager".
            get { return _hideTagManager; }
        }
        public static RoutedUICommand FilenameView
        {
            get { return _filenameView; }
        }
        public static RoutedUICommand DayView
        {
            get { return _dayView; }
        }
        public static RoutedUICommand MonthView
        {
            get { return _monthView; }
        }
        public static RoutedUICommand YearView
        {
            get { return _yearView; }
        }
        public static RoutedUICommand RatingView
        {
            get { return _ratingView; }
        }
        public static RoutedUICommand LibraryTextView
        {
            get { return _libraryTextView; }
        }
        public static RoutedUICommand LibraryImageView
        {
            get { return _libraryImageView; }
        }
        public static RoutedUICommand PlayListExposureSettings
        {
            get { return _playListExposureSettings; }
        }

        public static RoutedUICommand VideoPlayer
        {
            // Labelled the same as VideoAlbumPlay and PlayVideo.
            get { return _videoPlayer; }
        }

        public static RoutedUICommand VideoAlbumPlay
        {
            get { return _videoAlbumPlay; }
        }

        public static RoutedUICommand VideoEditor
        {
            get { return _videoEditor; }
        }

        public static RoutedUICommand CDBurning
        {
            get { return _cDBurning; }
        }

        public static RoutedUICommand ToDevice
        {
            get { return _toDevice; }
        }

        public static RoutedUICommand ToWebDaum
        {
            // ToWeb commands carry fixed text, unlike most of the others.
            get { return _toWebDaum; }
        }

        public static RoutedUICommand ToWebYoutube
        {
            get { return _toWebYoutube; }
        }

        public static RoutedUICommand ToWebFlickr
        {
            get { return _toWebFlickr; }
        }

        public static RoutedUICommand PlayVideo
        {
            // Third command labelled CTM_PlayVideo, named "PlayVideo".
            get { return _playVideo; }
        }
    }
}
