/*
 * Drives a panel that shows online album or artist details for the selected music row. SetData or
 * RefreshData stores the row's file path and ids, clears the displayed fields, switches to the
 * loading message and asks the AMGCommunicator for track info. The completion handlers chain
 * further requests: track info leads to performer info in artist mode and to album-track info in
 * both modes, and these fill the fields and may request artwork. Each handler drops a response
 * whose file path no longer matches _filePath, so only the latest selection reaches the view.
 * EmptyRichInfoMessages, IsRichInfoExist and IsLoading together decide whether details, a message
 * or a loading indicator are shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicManager.ViewModel
{
    public class RichInfoViewVM : ViewModelBase
    {
        /// <summary>
        /// Path of the row currently shown. The completion handlers compare each response's path
        /// with it and ignore mismatches, and it is emptied when the selection is cleared.
        /// </summary>
        private string _filePath = string.Empty;
        /// <summary>
        /// Ids read from the selected row and sent with the first request; _albumId is reused for
        /// the album-tracks request that follows track info.
        /// </summary>
        private string _trackId = string.Empty;
        private string _albumId = string.Empty;
        private string _performerId = string.Empty;

        /// <summary>
        /// Source of all asynchronous lookups. It is created once in Initialize, and its results
        /// come back through the completion handlers below.
        /// </summary>
        private AMGCommunicator _amgHelper;
        private RelayCommand _RichInfoPopupCommand;
        private RelayCommand _MusicBuyCommnad;

        /// <summary>
        /// IsLoading is true only while the Loading message is active. IsRichInfoExist is reset to
        /// false at the start of each lookup and becomes true once artwork arrives or no artwork is
        /// needed.
        /// </summary>
        private bool _IsLoading = false;
        private bool _IsRichInfoExist = false;
        private string _EmptyRichInfoText = "";
        private Visibility _AutoAuthTextVisibility = Visibility.Collapsed;
        private EmptyRichInfoMessages _EmptyRichInfoMessages;
        private Visibility _AlbumRatingVisibility = Visibility.Collapsed;
        private string _Title = "";
        private byte[] _AlbumArt;
        private string _AlbumArtist = "";
        private string _ReleaseYear = "";
        private string _Company = "";
        private int _AlbumRating = 0;
        private string _Genre = "";
        private string _Participants = "";
        private string _ArtistName = "";
        private byte[] _ArtistArt;
        private string _Member = "";
        private string _ActiveYear = "";
        private string _DateOfBirth = "";
        private string _DateOfDeath = "";
        private string _ArtistStyle = "";
        private ObservableCollection<TrackInfo> _tracks;
        /// <summary>
        /// Chooses artist mode (performer fields and ArtistArt) over album mode (album fields and
        /// AlbumArt) in every handler that checks it.
        /// </summary>
        private bool _IsArtistInfo = false;

        public IPlugin Plugin { get; set; }
        /// <summary>
        /// Row last passed to SetData or RefreshData; the info popup is built from it.
        /// </summary>
        private DataRowView SelectedItem { get; set; }

        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                if (_IsLoading != value)
                {
                    _IsLoading = value;
                    OnPropertyChanged("IsLoading");
                }
            }
        }

        public bool IsRichInfoExist
        {
            get { return _IsRichInfoExist; }
            set
            {
                if (_IsRichInfoExist != value)
                {
                    _IsRichInfoExist = value;
                    OnPropertyChanged("IsRichInfoExist");
                }
            }
        }

        /// <summary>
        /// This setter has no equality check, so it notifies even when the value does not change.
        /// </summary>
        public bool IsArtistInfo
        {
            get { return _IsArtistInfo; }
            set 
            {
                _IsArtistInfo = value;
                OnPropertyChanged("IsArtistInfo");
            }
        }

        public string EmptyRichInfoText
        {
            get { return _EmptyRichInfoText; }
            set
            {
                if (_EmptyRichInfoText != value)
                {
                    _EmptyRichInfoText = value;
                    OnPropertyChanged("EmptyRichInfoText");
                }
            }
        }

        public Visibility AutoAuthTextVisibility
        {
            get { return _AutoAuthTextVisibility; }
            set
            {
                if (_AutoAuthTextVisibility != value)
                {
                    _AutoAuthTextVisibility = value;
                    OnPropertyChanged("AutoAuthTextVisibility");
                }
            }
        }

        /// <summary>
        /// Setting a code first clears loading and hides the auto-auth hint, then picks the
        /// localized text. Only NoAuth shows the hint, and only Loading turns IsLoading back on.
        /// For example, Loading sets IsLoading to true with the fetching text, and a later
        /// NoMusicInfo sets it back to false. A value outside the five cases leaves
        /// EmptyRichInfoText unchanged. The property raises no notice of its own; the view sees the
        /// change through the dependent properties.
        /// </summary>
        public EmptyRichInfoMessages EmptyRichInfoMessages
        {
            get { return _EmptyRichInfoMessages; }
            set
            {
                _EmptyRichInfoMessages = value;
                IsLoading = false;
                AutoAuthTextVisibility = Visibility.Collapsed;
                switch (_EmptyRichInfoMessages)
                {
                    case EmptyRichInfoMessages.NoMusicInfo:
                        EmptyRichInfoText = Res.MSG_NotFoundMusicInfo;
                        break;
                    case EmptyRichInfoMessages.NoUpdate:
                        EmptyRichInfoText = Res.MSG_ServeRichInfo;
                        break;
                    case EmptyRichInfoMessages.NoAuth:
                        EmptyRichInfoText = Res.MSG_RegistDeviceRichInfo;
                        AutoAuthTextVisibility = Visibility.Visible;
                        break;
                    case EmptyRichInfoMessages.Loading:
                        EmptyRichInfoText = Res.MSG_GetDataAllMediaGuide;
                        IsLoading = true;
                        break;
                    case EmptyRichInfoMessages.NoSelected:
                        EmptyRichInfoText = Res.MSG_NoSelectedMusic;
                        break;
                }
            }
        }

        public Visibility AlbumRatingVisibility
        {
            get { return _AlbumRatingVisibility; }
            set
            {
                if (_AlbumRatingVisibility != value)
                {
                    _AlbumRatingVisibility = value;
                    OnPropertyChanged("AlbumRatingVisibility");
                }
            }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// No equality check here, so reassigning even the same array raises a notification;
        /// ArtistArt, by contrast, compares references first.
        /// </summary>
        public byte[] AlbumArt
        {
            get { return _AlbumArt; }
            set
            {
                _AlbumArt = value;
                OnPropertyChanged("AlbumArt");
            }
        }

        public string AlbumArtist
        {
            get { return _AlbumArtist; }
            set
            {
                if (_AlbumArtist != value)
                {
                    _AlbumArtist = value;
                    OnPropertyChanged("AlbumArtist");
                }
            }
        }

        public string ReleaseYear
        {
            get { return _ReleaseYear; }
            set
            {
                if (_ReleaseYear != value)
                {
                    _ReleaseYear = value;
                    OnPropertyChanged("ReleaseYear");
                }
            }
        }

        public string Company
        {
            get { return _Company; }
            set
            {
                if (_Company != value)
                {
                    _Company = value;
                    OnPropertyChanged("Company");
                }
            }
        }

        public int AlbumRating
        {
            get { return _AlbumRating; }
            set
            {       
                if (_AlbumRating != value)
                {
                    _AlbumRating = value;
                    OnPropertyChanged("AlbumRating");
                }
            }
        }

        public string Genre
        {
            get { return _Genre; }
            set
            {
                if (_Genre != value)
                {
                    _Genre = value;
                    OnPropertyChanged("Genre");
                }
            }
        }

        public string Participants
        {
            get { return _Participants; }
            set
            {
                if (_Participants != value)
                {
                    _Participants = value;
                    OnPropertyChanged("Participants");
                }
            }
        }

        public string ArtistName
        {
            get { return _ArtistName; }
            set
            {
                if (_ArtistName != value)
                {
                    _ArtistName = value;
                    OnPropertyChanged("ArtistName");
                }
            }
        }

        public byte[] ArtistArt
        {
            get { return _ArtistArt; }
            set
            {
                if (_ArtistArt != value)
                {
                    _ArtistArt = value;
                    OnPropertyChanged("ArtistArt");
                }
            }
        }

        public string Member
        {
            get { return _Member; }
            set
            {
                if (_Member != value)
                {
                    _Member = value;
                    OnPropertyChanged("Member");
                }
            }
        }

        public string ActiveYear
        {
            get { return _ActiveYear; }
            set
            {
                if (_ActiveYear != value)
                {
                    _ActiveYear = value;
                    OnPropertyChanged("ActiveYear");
                }
            }
        }

        public string DateOfBirth
        {
            get { return _DateOfBirth; }
            set
            {
                if (_DateOfBirth != value)
                {
                    _DateOfBirth = value;
                    OnPropertyChanged("DateOfBirth");
                }
            }
        }

        public string DateOfDeath
        {
            get { return _DateOfDeath; }
            set
            {
                if (_DateOfDeath != value)
                {
                    _DateOfDeath = value;
                    OnPropertyChanged("DateOfDeath");
                }
            }
        }

        public string ArtistStyle
        {
            get { return _ArtistStyle; }
            set
            {
                if (_ArtistStyle != value)
                {
                    _ArtistStyle = value;
                    OnPropertyChanged("ArtistStyle");
                }
            }
        }

        /// <summary>
        /// Created on first read so bindings never get null. Replacing the collection notifies,
        /// while SetAlbumTrackList clears and refills the existing one in place.
        /// </summary>
        public ObservableCollection<TrackInfo> Tracks
        {
            get
            {
                if (_tracks == null)
                {
                    _tracks = new ObservableCollection<TrackInfo>();
                }
                return _tracks;
            }
            set
            {
                _tracks = value;
                OnPropertyChanged("Tracks");
            }
        }

        /// <summary>
        /// Built once on first access and always executable; whether anything happens depends only
        /// on SelectedItem.
        /// </summary>
        public ICommand RichInfoPopupCommand
        {
            get
            {
                if (_RichInfoPopupCommand == null)
                {
                    _RichInfoPopupCommand = new RelayCommand((execute) => RichInfoPopupCommand_Execute(), (canexecute) => { return true; });
                }
                return _RichInfoPopupCommand;
            }
        }

        /// <summary>
        /// The popup is shown through KiesPopupFrame.Show; afterwards its data context is
        /// cleared and the popup view model disposed.
        /// </summary>
        public void RichInfoPopupCommand_Execute()
        {
            // Nothing opens until a row has been passed to SetData or RefreshData.
            if (SelectedItem != null)
            {
                RichInfoPopup view = new RichInfoPopup();
                // The popup view model gets the same selected row and plugin, plus the view's
                // dispatcher and the view itself.
                RichInfoPopupVM vm = new RichInfoPopupVM(SelectedItem, this.Plugin, view.Dispatcher, view);
                view.DataContext = vm;
                KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_ShowMusicInfo, true);
                view.DataContext = null;
                view = null;
                vm.Dispose();
                vm = null;
            }
        }

        /// <summary>
        /// Lazily created and always executable; the command parameter is forwarded to the store
        /// plugin as the message.
        /// </summary>
        public ICommand MusicBuyCommnad
        {
            get
            {
                if (_MusicBuyCommnad == null)
                {
                    _MusicBuyCommnad = new RelayCommand(MusicBuyCommnad_Execute, (canexecute) => { return true; });
                }
                return _MusicBuyCommnad;
            }
        }

        public void MusicBuyCommnad_Execute(object sender)
        {
            // Without a network connection the command does nothing and shows no message.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    this.Plugin.PluginHost.StoreManager.SendMessageToStorePlugin(Kies.Interface.StoreService.StoreType.Music, sender);
                }
                catch (Exception)
                {
                    // Any failure of the store call is reported with the default-browser notice.
                    KiesMessageBox.Show(Res.MSG_DefaultBrowserNotExist, Res.MNU_Notice);
                }
            }
        }

        /// <summary>
        /// Queries the store manager on every read and raises no change notice, so the binding sees
        /// a new value only when it reads the property again.
        /// </summary>
        public Visibility IsStoreAvailable
        {
            get
            {
                if (!this.Plugin.PluginHost.StoreManager.IsStoreAvailable(Kies.Interface.StoreService.StoreType.Music))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The plugin must be non-null and have a PluginHost, because Initialize builds the
        /// communicator from it.
        /// </summary>
        public RichInfoViewVM(IPlugin plugin)
        {
            this.Plugin = plugin;
            Initialize();
        }

        private void Initialize()
        {           
            // The handlers are attached once for the life of the view model, and every later
            // request returns its result through them.
            _amgHelper = new AMGCommunicator(this.Plugin.PluginHost);
            _amgHelper.RequestTrackInfoCompleted += new Action<AMGRequestParam, IAMGTrackInfo>(_amgHelper_RequestTrackInfoCompleted);
            _amgHelper.RequestAlbumTracksInfoCompleted += new Action<AMGRequestParam, IAMGAlbumInfo>(_amgHelper_RequestAlbumTracksInfoCompleted);
            _amgHelper.RequestArtworkImageCompleted += new Action<AMGRequestParam, byte[]>(_amgHelper_RequestArtworkImageCompleted);
            _amgHelper.RequestPerformerInfoCompleted += new Action<AMGRequestParam, IAMGPerformerInfo>(_amgHelper_RequestPerformerInfoCompleted);
            _amgHelper.RequestAlbumInfoCompleted += new Action<AMGRequestParam, IAMGAlbumInfo>(_amgHelper_RequestAlbumInfoCompleted);
        }

        /// <summary>
        /// Logs whether album info arrived for a non-empty path; no displayed property changes in
        /// this handler.
        /// </summary>
        void _amgHelper_RequestAlbumInfoCompleted(AMGRequestParam amgRequestParam, IAMGAlbumInfo album)
        {
            if (string.IsNullOrEmpty(amgRequestParam.FilePath))
                return;

            System.Console.WriteLine(string.Format("_amgHelper_RequestAlbumInfoCompleted() - FilePath:{0}, IAMGAlbumInfo : {1} ",amgRequestParam.FilePath,(album != null? "True":"False")));
            amgRequestParam.FilePath.Equals(_filePath);

        }

        /// <summary>
        /// Second stage of the chain, reached after track info. It drops responses with an empty or
        /// outdated path, and a null album shows NoMusicInfo. In album mode it fills the album
        /// fields. In both modes it then rebuilds the track list on the dispatcher and records a
        /// CRM action.
        /// </summary>
        void _amgHelper_RequestAlbumTracksInfoCompleted(AMGRequestParam amgRequestParam, IAMGAlbumInfo albumInfo)
        {
            if (string.IsNullOrEmpty(amgRequestParam.FilePath))
                return;

            System.Console.WriteLine(string.Format("_amgHelper_RequestAlbumTracksInfoCompleted() - FilePath:{0}, IAMGAlbumInfo : {1} ", amgRequestParam.FilePath, (albumInfo != null ? "True" : "False")));

            if (!amgRequestParam.FilePath.Equals(_filePath))
                return;

            if (albumInfo == null)
            {
                EmptyRichInfoMessages = EmptyRichInfoMessages.NoMusicInfo;
                IsRichInfoExist = false;
                return;
            }

            // In artist mode the performer fields stay as they are, and the album is used only for
            // the track list.
            if (!IsArtistInfo)
            {
                if (string.IsNullOrEmpty(albumInfo.ImageUri))
                    IsRichInfoExist = true;
                SetAlbumInfo(albumInfo, amgRequestParam.FilePath);
            }

            // Runs on the plugin dispatcher so that changes to the Tracks collection happen on the
            // dispatcher's thread.
            Plugin.Dispatcher.Invoke(new Action(() => SetAlbumTrackList(albumInfo)));

            Plugin.PluginHost.CRMManager.AddAction(Kies.Interface.Util.CRM_Category.PC_Music, Kies.Interface.Util.PCMusicAction.OpenMoreRichInfo);
        }

        /// <summary>
        /// Artist-mode branch of the chain. After the path checks, a null performer shows
        /// NoMusicInfo; otherwise SetArtistInfo runs on the dispatcher and may request artwork.
        /// </summary>
        void _amgHelper_RequestPerformerInfoCompleted(AMGRequestParam amgRequestParam, IAMGPerformerInfo performer)
        {
            if (string.IsNullOrEmpty(amgRequestParam.FilePath))
                return;

            System.Console.WriteLine(string.Format("_amgHelper_RequestPerformerInfoCompleted() - FilePath:{0}, IAMGPerformerInfo : {1} ", amgRequestParam.FilePath, (performer != null ? "True" : "False")));

            if (!amgRequestParam.FilePath.Equals(_filePath))
                return;

            if (performer == null)
            {
                EmptyRichInfoMessages = EmptyRichInfoMessages.NoMusicInfo;
                IsRichInfoExist = false;
                return;
            }

            if (string.IsNullOrEmpty(performer.ImageUri))
                IsRichInfoExist = true;

            Plugin.Dispatcher.Invoke(new Action(() => SetArtistInfo(performer, amgRequestParam.FilePath)));
        }

        /// <summary>
        /// Last stage. It stores the picture in ArtistArt or AlbumArt according to the current mode
        /// and marks the info as present, even when the bytes are null.
        /// </summary>
        void _amgHelper_RequestArtworkImageCompleted(AMGRequestParam amgRequestParam, byte[] albumArt)
        {
            if (!amgRequestParam.FilePath.Equals(_filePath))
                return;

            System.Console.WriteLine(string.Format("_amgHelper_RequestArtworkImageCompleted() - FilePath:{0}, AlbumArt : {1} ", amgRequestParam.FilePath, (albumArt != null ? "True" : "False")));

            if (IsArtistInfo)
                ArtistArt = albumArt;
            else
                AlbumArt = albumArt;

            IsRichInfoExist = true;
        }

        /// <summary>
        /// First stage of the chain. A missing track, or in artist mode a track with no performers,
        /// shows NoMusicInfo and stops the chain. Artist mode then requests info for the first
        /// listed performer only.
        /// </summary>
        void _amgHelper_RequestTrackInfoCompleted(AMGRequestParam amgRequestParam, IAMGTrackInfo track)
        {
            System.Console.WriteLine(string.Format("_amgHelper_RequestTrackInfoCompleted() - FilePath:{0}, IAMGTrackInfo : {1} ", amgRequestParam.FilePath, (track != null ? "True" : "False")));

            if (!amgRequestParam.FilePath.Equals(_filePath))
                return;

            if (track == null)
            {
                IsRichInfoExist = false;
                EmptyRichInfoMessages = EmptyRichInfoMessages.NoMusicInfo;
                return;
            }

            if (!amgRequestParam.FilePath.Equals(_filePath))
                return;

            if (IsArtistInfo)
            {
                if (track.Performers.Count == 0)
                {
                    IsRichInfoExist = false;
                    EmptyRichInfoMessages = EmptyRichInfoMessages.NoMusicInfo;
                    return;
                }
                _amgHelper.RequestPerformerInfoAsync(new AMGRequestParam(null, null, null, track.Performers[0].Id, _filePath));
            }

            // Runs in both modes, so artist mode also ends with the album's track list filled. The
            // request pairs the track's own id with the album id read from the row.
            _amgHelper.RequestAlbumTracksInfoAsync(new AMGRequestParam(null, track.Id, _albumId, null, _filePath));
        }

        /// <summary>
        /// Clears the displayed fields before a new lookup. The append loops in SetAlbumInfo and
        /// SetArtistInfo add to Participants, Member, ActiveYear and ArtistStyle, so without this
        /// reset the previous selection's values would come first in the lists.
        /// </summary>
        private void InitData()
        {
            Title = string.Empty;
            AlbumArt = null;
            AlbumArtist = string.Empty;
            ReleaseYear = string.Empty;
            DisplayName = string.Empty;
            AlbumRating = 0;
            Genre = string.Empty;
            Participants = string.Empty;
            ArtistArt = null;
            Member = string.Empty;
            ActiveYear = string.Empty;
            DateOfBirth = string.Empty;
            DateOfDeath = string.Empty;
            Genre = string.Empty;
            ArtistStyle = string.Empty;
        }

        /// <summary>
        /// Copies album fields into the view properties. Genre comes from the genre manager, using
        /// the album's genre description and the first style id, or an empty id when the album has
        /// no styles.
        /// </summary>
        private void SetAlbumInfo(IAMGAlbumInfo album, string filePath)
        {
            Title = album.Title;
            AlbumArtist = album.Artist.Name;
            ReleaseYear = album.Date;
            DisplayName = "";
            AlbumRating = album.Rating;
            string subStyleId = album.Styles.Count > 0 ? album.Styles[0].Id : "";
            Genre = Plugin.PluginHost.MetadataManager.GenreManager.ConvertAMGToQuavilorGenre(album.Genre.Description, subStyleId);
            // Joins credit performers with a bare comma, so credits A then B give "A,B". This
            // relies on InitData having emptied Participants first.
            foreach (IAlbumCreditInfo credit in album.Credits)
            {
                if (string.IsNullOrEmpty(Participants))
                {
                    Participants = credit.Performer.Name;
                }
                else
                {
                    Participants = Participants + "," + credit.Performer.Name;
                }
            }

            // With an image location, the artwork is fetched and IsRichInfoExist waits for it;
            // without one, the info counts as present at once.
            if (!string.IsNullOrEmpty(album.ImageUri))
                _amgHelper.RequestArtworkImageAsync(new AMGRequestParam(AlbumArt, null, album.ImageUri, null, filePath));
            else
                IsRichInfoExist = true;
        }

        /// <summary>
        /// Members, active years and styles are each joined with bare commas in list order, so
        /// years "1960s" then "1970s" give "1960s,1970s". Genre here takes the raw description
        /// rather than the genre-manager conversion used for albums.
        /// </summary>
        private void SetArtistInfo(IAMGPerformerInfo performer, string filePath)
        {
            ArtistName = performer.Name;

            foreach (IAMGPerformerInfo member in performer.Members)
            {
                if (string.IsNullOrEmpty(Member))
                {
                    Member = member.Name;
                }
                else
                {
                    Member = Member + "," + member.Name;
                }
            }
            foreach (string item in performer.YearsActive)
            {
                if (string.IsNullOrEmpty(ActiveYear))
                {
                    ActiveYear = item;
                }
                else
                {
                    ActiveYear = ActiveYear + "," + item;
                }
            }
            DateOfBirth = performer.BirthDate;
            DateOfDeath = performer.DeathDate;
            Genre = performer.Genre.Description;

            foreach (IStyleInfo item in performer.Styles)
            {   
                if (string.IsNullOrEmpty(ArtistStyle))
                {
                    ArtistStyle = item.Name;
                }
                else
                {
                    ArtistStyle = ArtistStyle + "," + item.Name;
                }
            }

            // As in SetAlbumInfo, either the artwork is requested or the info is marked present at
            // once.
            if (!string.IsNullOrEmpty(performer.ImageUri))
                _amgHelper.RequestArtworkImageAsync(new AMGRequestParam(AlbumArt, null, performer.ImageUri, null, filePath));
            else
                IsRichInfoExist = true;
        }

        /// <summary>
        /// Rebuilds Tracks with one TrackInfo per track across all discs, in disc order and then
        /// track order, and every item carries the album's id, title and artist. The caller already
        /// uses Dispatcher.Invoke, and an Invoke made on the dispatcher's own thread runs the
        /// delegate straight away.
        /// </summary>
        private void SetAlbumTrackList(IAMGAlbumInfo albumInfo)
        {
            Plugin.Dispatcher.Invoke(new Action(() =>
            {
                Tracks.Clear();
                foreach (IAlbumDiscInfo disc in albumInfo.Discs)
                {
                    foreach (IAMGTrackInfo track in disc.Tracks)
                    {
                        TrackInfo item = new TrackInfo();
                        item.AlbumID = albumInfo.Id;
                        item.AlbumName = albumInfo.Title;
                        item.ArtistID = albumInfo.Artist.Id;
                        item.ArtistName = albumInfo.Artist.Name;
                        item.Artist = albumInfo.Artist.Name;
                        item.TrackName = track.Title;
                        item.TrackID = track.Id;
                        item.TrackNo = track.Number;
                        item.Title = track.Title;
                        item.PlayLength = GetTimeString(track.Length);                       
                        Tracks.Add(item);
                    }
                }
            }));
        }

        /// <summary>
        /// Formats seconds as minutes:seconds, with each part padded to two digits. For example,
        /// 245 gives 4 and 5, so "04:05", and 754 gives "12:34". Minutes are not capped, so 6000
        /// gives "100:00".
        /// </summary>
        private string GetTimeString(int playLength)
        {
            string minute = "";
            string second = "";

            if (playLength / 60 < 10)
                minute = "0" + (playLength / 60).ToString();
            else
                minute = (playLength / 60).ToString();

            if (playLength % 60 < 10)
                second = "0" + (playLength % 60).ToString();
            else
                second = (playLength % 60).ToString();

            return minute + ":" + second;
        }

        /// <summary>
        /// Forces a new lookup even if the row is already shown, unlike SetData. Only rows whose
        /// table's string form equals "Music" are accepted. Any exception, such as a missing
        /// column, is logged and swallowed, so whatever state was set before it remains.
        /// </summary>
        public void RefreshData(DataRowView selectedItem, bool isArtistInfo)
        {
            try
            {
                if (selectedItem == null)
                    return;

                if (!selectedItem.Row.Table.ToString().Equals("Music"))
                    return;

                SelectedItem = selectedItem;

                IsRichInfoExist = false;
                EmptyRichInfoMessages = EmptyRichInfoMessages.Loading;

                _filePath = selectedItem["FilePath"].ToString();
                _trackId = selectedItem["TrackID"].ToString();
                _albumId = selectedItem["AlbumID"].ToString();
                _performerId = selectedItem["PerformerID"].ToString();
               
                // Here the request goes out before InitData clears the fields; the row's stored
                // art is then shown while the lookup runs.
                _amgHelper.RequestTrackInfoAsync(new AMGRequestParam(null, _trackId, _albumId, _performerId, _filePath));

                System.Console.WriteLine("Request RichInfo : FilePath:{0}", _filePath);

                InitData();

                // The row's own artwork fills the picture for the current mode; a value that is
                // not a byte array, such as DBNull, becomes null through the as cast.
                if (IsArtistInfo)
                    ArtistArt = selectedItem["AlbumArt"] as byte[];
                else
                    AlbumArt = selectedItem["AlbumArt"] as byte[];

                Plugin.PluginHost.KiesLogger.Log(string.Format("Refresh RichInfo - IsArtist:{0},FilePath:{1}", isArtistInfo.ToString(), _filePath));
            }
            catch (Exception e)
            {
                Plugin.PluginHost.KiesLogger.Log(string.Format("Refresh RichInfo - FilePath:{0}\nError:{1}", _filePath, e.ToString()));
            }
        }


        /// <summary>
        /// Entry point when the selection changes. A null, deleted or detached row shows NoSelected
        /// and empties _filePath, which drops late responses and lets the next row pass the
        /// same-path check. The same path in the same mode returns early without a new request.
        /// </summary>
        public void SetData(DataRowView selectedItem, bool isArtistInfo)
        {
            if (selectedItem == null || selectedItem.Row.RowState == DataRowState.Deleted 
				|| selectedItem.Row.RowState == DataRowState.Detached)
            {
                IsRichInfoExist = false;
                EmptyRichInfoMessages = EmptyRichInfoMessages.NoSelected;
                IsLoading = false;
                _filePath = string.Empty;
                return;
            }
            SelectedItem = selectedItem;

            if (_filePath.Equals(selectedItem["FilePath"].ToString()) && IsArtistInfo == isArtistInfo)
                return;

            IsRichInfoExist = false;
            EmptyRichInfoMessages = EmptyRichInfoMessages.Loading;

            _filePath = selectedItem["FilePath"].ToString();
            _trackId = selectedItem["TrackID"].ToString();
            _albumId = selectedItem["AlbumID"].ToString();
            _performerId = selectedItem["PerformerID"].ToString();

            // Fields are cleared before the request here, so no stale value stays on screen while
            // results are awaited.
            InitData();

            _amgHelper.RequestTrackInfoAsync(new AMGRequestParam(null, _trackId, _albumId, _performerId, _filePath));

            Plugin.PluginHost.KiesLogger.Log(string.Format("Request RichInfo - IsArtist:{0},FilePath:{1}", isArtistInfo.ToString(), _filePath));
        }
    }
}
