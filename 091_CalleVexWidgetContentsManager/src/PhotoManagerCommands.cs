/*
 * Defines the photo manager's routed UI commands, one shared static instance each, created once by
 * the static constructor and read through getter-only properties. Each command carries display
 * text, mostly taken from Res, a command name, and this class as owner type. A CommandBinding
 * handles a command only when it refers to that same object. The like-named commands in
 * VideoManagerCommands are therefore separate objects and are not handled by bindings made for
 * these.
 */
using System.Windows.Input;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public class PhotoManagerCommands
    {
        /// <summary>
        /// Readonly, so each field can be assigned only in the static constructor and keeps one
        /// object for the program's lifetime.
        /// </summary>
        private static readonly RoutedUICommand _newPlayList;
        private static readonly RoutedUICommand _addPhoto;
        private static readonly RoutedUICommand _delete;
        private static readonly RoutedUICommand _selectAll;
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
        private static readonly RoutedUICommand _rotateClockwise;
        private static readonly RoutedUICommand _rotateCounterClockwise;
        private static readonly RoutedUICommand _autoLevel;
        private static readonly RoutedUICommand _revertToOriginalImage;                        
        private static readonly RoutedUICommand _photoViewer;
        private static readonly RoutedUICommand _photoAlbumView;
        private static readonly RoutedUICommand _slideShow;        
        private static readonly RoutedUICommand _imageEditor;
        private static readonly RoutedUICommand _videoEditor;        
        private static readonly RoutedUICommand _printPhoto;                
        private static readonly RoutedUICommand _cDBurning;
        private static readonly RoutedUICommand _toDevice;
        private static readonly RoutedUICommand _toWebDaum;
        private static readonly RoutedUICommand _toWebYoutube;
        private static readonly RoutedUICommand _toWebFlickr;
        private static readonly RoutedUICommand _viewPhoto;

        private static readonly RoutedUICommand _slideShowEx;

        /// <summary>
        /// Runs once, before the first read of any property, so every getter below returns an
        /// already created command.
        /// </summary>
        static PhotoManagerCommands()
        {
            // Arguments are display text, command name and owner type; a MenuItem bound to the
            // command shows Text as its header when it has no header of its own.
            _newPlayList = new RoutedUICommand(Res.CTM_NewPlayList, "NewPlayList", typeof(PhotoManagerCommands));
            _addPhoto = new RoutedUICommand(Res.CTM_TIP_Add_Image, "AddPhoto", typeof(PhotoManagerCommands));
            _delete = new RoutedUICommand(Res.CTM_Delete, "Delete", typeof(PhotoManagerCommands));
            _selectAll = new RoutedUICommand(Res.CTM_SelectAll, "SelectAll", typeof(PhotoManagerCommands));
            // The text comes from CTM_ShowTagManager while the command name is RegisterTag.
            _registerTag = new RoutedUICommand(Res.CTM_ShowTagManager, "RegisterTag", typeof(PhotoManagerCommands));
            // The command name "CloseTagManager" differs from the field and property name
            // HideTagManager, so code matching commands by Name must use "CloseTagManager".
            _hideTagManager = new RoutedUICommand(Res.CMN_Close, "CloseTagManager", typeof(PhotoManagerCommands));
            // The five view commands from FilenameView to RatingView are independent instances
            // with no link to one another here.
            _filenameView = new RoutedUICommand(Res.CTM_SeeByFielName, "FilenameView", typeof(PhotoManagerCommands));
            _dayView = new RoutedUICommand(Res.CTM_SeeByDay, "DayView", typeof(PhotoManagerCommands));
            _monthView = new RoutedUICommand(Res.CTM_SeeByMonth, "MonthView", typeof(PhotoManagerCommands));
            _yearView = new RoutedUICommand(Res.CTM_SeeByGroupYear, "YearView", typeof(PhotoManagerCommands));
            _ratingView = new RoutedUICommand(Res.CTM_SeeByOrderRating, "RatingView", typeof(PhotoManagerCommands));
            _libraryTextView = new RoutedUICommand(Res.CTM_LibraryTextView, "LibraryTextView", typeof(PhotoManagerCommands));
            _libraryImageView = new RoutedUICommand(Res.CTM_LibraryImageView, "LibraryImageView", typeof(PhotoManagerCommands));
            _playListExposureSettings = new RoutedUICommand(Res.CTM_PlayListExposureSettings, "PlayListExposureSettings", typeof(PhotoManagerCommands));
            _rotateClockwise = new RoutedUICommand(Res.CTM_RotateClockwise, "RotateClockwise", typeof(PhotoManagerCommands));
            _rotateCounterClockwise = new RoutedUICommand(Res.CTM_RotateCounterClockwise, "RotateCounterClockwise", typeof(PhotoManagerCommands));
            // AutoLevel, PhotoViewer and SlideShow take text from IVW_ entries, ImageEditor and
            // CDBurning from CMN_, VideoEditor from VPW_, and the rest from CTM_ entries.
            _autoLevel = new RoutedUICommand(Res.IVW_AutoLevel, "AutoLevel", typeof(PhotoManagerCommands));
            _revertToOriginalImage = new RoutedUICommand(Res.CTM_UndoImage, "RevertToOriginalImage", typeof(PhotoManagerCommands));
            _photoViewer = new RoutedUICommand(Res.IVW_MainTitle, "PhotoViewer", typeof(PhotoManagerCommands));
            // PhotoAlbumView and ViewPhoto share the text CTM_ViewPhoto, so menus show the same
            // label for two distinct commands.
            _photoAlbumView = new RoutedUICommand(Res.CTM_ViewPhoto, "PhotoAlbumView", typeof(PhotoManagerCommands));
            _slideShow = new RoutedUICommand(Res.IVW_SlideShow, "SlideShow", typeof(PhotoManagerCommands));
            _imageEditor = new RoutedUICommand(Res.CMN_ImageEdit, "ImageEditor", typeof(PhotoManagerCommands));
            // Uses the same text entry and name as VideoManagerCommands' VideoEditor but is a
            // separate object with a different owner type.
            _videoEditor = new RoutedUICommand(Res.VPW_Video_Edit, "VideoEditor", typeof(PhotoManagerCommands));            
            _printPhoto = new RoutedUICommand(Res.CTM_Print, "PrintPhoto", typeof(PhotoManagerCommands));                        
            _cDBurning = new RoutedUICommand(Res.CMN_CDBurning, "CDBurning", typeof(PhotoManagerCommands));
            _toDevice = new RoutedUICommand(Res.CTM_SendToDevice, "ToDevice", typeof(PhotoManagerCommands));            
            // These three take fixed service names as text instead of Res entries, so their labels
            // stay the same whatever Res returns.
            _toWebDaum = new RoutedUICommand("Daum", "ToWebDaum", typeof(PhotoManagerCommands));
            _toWebYoutube = new RoutedUICommand("YouTube", "ToWebYoutube", typeof(PhotoManagerCommands));
            _toWebFlickr = new RoutedUICommand("Flickr", "ToWebFlickr", typeof(PhotoManagerCommands));
            _viewPhoto = new RoutedUICommand(Res.CTM_ViewPhoto, "ViewPhoto", typeof(PhotoManagerCommands));

            // SlideShowEx is a command apart from SlideShow, with its own text entry
            // CTM_SlideShowEx.
            _slideShowEx = new RoutedUICommand(Res.CTM_SlideShowEx, "SlideShowEx", typeof(PhotoManagerCommands));
            

        }

        // Properties
        public static RoutedUICommand NewPlayList
        {
            // Returns the same object on every read; never null, since the static constructor
            // assigns every field.
            get { return _newPlayList; }
        }

        public static RoutedUICommand AddPhoto
        {
            get { return _addPhoto; }
        }
        
        /// <summary>
        /// Shares the name "Delete" with VideoManagerCommands.Delete but is a different object, so
        /// handlers bound to one do not receive the other.
        /// </summary>
        public static RoutedUICommand Delete
        {
            get { return _delete; }
        }
        public static RoutedUICommand SelectAll
        {
            get { return _selectAll; }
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
        public static RoutedUICommand RotateClockwise
        {
            get { return _rotateClockwise; }
        }
        public static RoutedUICommand RotateCounterClockwise
        {
            get { return _rotateCounterClockwise; }
        }
        public static RoutedUICommand AutoLevel
        {
            get { return _autoLevel; }
        }
        public static RoutedUICommand RevertToOriginalImage
        {
            get { return _revertToOriginalImage; }
        }

        public static RoutedUICommand PhotoViewer
        {
            // Labelled with the IVW_MainTitle entry.
            get { return _photoViewer; }
        }

        public static RoutedUICommand PhotoAlbumView
        {
            // Same label as ViewPhoto; handlers tell them apart only by instance.
            get { return _photoAlbumView; }
        }
        public static RoutedUICommand SlideShow
        {
            // Not the same object as SlideShowEx.
            get { return _slideShow; }
        }
        public static RoutedUICommand ImageEditor
        {
            get { return _imageEditor; }
        }
        public static RoutedUICommand VideoEditor
        {
            get { return _videoEditor; }
        }
        public static RoutedUICommand PrintPhoto
        {
            get { return _printPhoto; }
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
            // The ToWeb commands carry fixed text, not Res entries.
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

        public static RoutedUICommand ViewPhoto
        {
            get { return _viewPhoto; }
        }

        public static RoutedUICommand SlideShowEx
        {
            // Text from CTM_SlideShowEx; separate from SlideShow.
            get { return _slideShowEx; }
        }
        
    }
}
