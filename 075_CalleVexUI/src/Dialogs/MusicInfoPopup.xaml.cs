/*
 * Shows and edits tag metadata for one or several selected music entries in a popup. The
 * constructor fills the genre and equalizer lists, and InitData then either locks the form for a
 * view-only owner or hands off to DrawItem. DrawItem either merges common values across all
 * entries behind per-field checkboxes (several entries) or shows a single entry in full, including
 * artwork, lyrics and file properties. Artwork picks, drops, deletions and SetImageSource2Ctrl set
 * bits in _artworkChange, and star handlers replace the rating held in ui_lblRating. Confirm
 * starts a background thread that reads the form through Dispatcher.Invoke, writes changed entries
 * to their files and the database, and closes the popup.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
  ///<summary>
  /// Interaction logic for MusicInfoPopup.xaml
  ///</summary>
  public partial class MusicInfoPopup : UserControl, IComponentConnector, IStyleConnector
  {
    /// <summary>
    /// The selection handed in by the owner, holding MusicInfo objects. The save path edits these
    /// objects in place, and the _loadAMGEvent handler receives the field by ref, so it may replace
    /// the whole list before DrawItem redraws.
    /// </summary>
    private ArrayList _musicInfoList = null;
    /// <summary>
    /// Set by DrawItem when more than one entry is selected. Once true, nothing in this class sets
    /// it back to false. ui_tclMusicInfo_SelectionChanged uses it to keep the info button hidden.
    /// </summary>
    private bool _isMultiSelect = false;
    private object _Owner;
    /// <summary>
    /// When false, the popup is view-only: InitData makes the fields read-only and disables the
    /// artwork and genre controls, and Confirm closes without saving.
    /// </summary>
    private bool _isOwnerIsMusicManager = false;

    /// <summary>
    /// Holds the thread started by the confirm handler to run SaveFileNClose. CloseWindow checks it
    /// before closing the frame.
    /// </summary>
    private Thread _saveThread = null;

    /// <summary>
    /// Flags for the artwork slots the user has replaced or cleared. GetChangeInfo rebuilds a
    /// buffer only for the Album, Artist and AlbumArtist bits, and any value other than None makes
    /// the single-entry save report a change.
    /// </summary>
    private ChangeArtwork _artworkChange = ChangeArtwork.None;



    /// <summary>
    /// Exposes the same list the save path edits, so after saving it reflects the new tag values.
    /// </summary>
    public ArrayList MusicInfoList
    {
      get
      {
        return _musicInfoList;
      }
    }
    /// <summary>
    /// Set to true by the constructor. Nothing in this class reads it.
    /// </summary>
    public bool IsUseAMGArtwork { get; set; }
    /// <summary>
    /// The three Preview names are captured in the Loaded handler, so they hold what the form
    /// showed before the user edited anything.
    /// </summary>
    public string PreviewNameAlbum { get; set; }
    public string PreviewNameArtist { get; set; }
    public string PreviewNameGenre { get; set; }

    /// <summary>
    /// NameAlbum, NameGenre and NameArtist read the live control text, not the stored tags.
    /// GetChangeInfo and GetChangeMusicInfoMulti use NameGenre to pick genre artwork.
    /// </summary>
    public string NameAlbum
    {
      get
      {
        return ui_tbxAlbum.Text;
      }
    }
    public string NameGenre
    {
      get
      {
        return ui_comboGenre.Text;
      }
    }
    public string NameArtist
    {
      get
      {
        return ui_tbxArtist.Text;
      }
    }
    /// <summary>
    /// With several entries selected, this returns null unless the artist checkbox is ticked, which
    /// marks the artist as not being changed for the group. With one entry, it always returns the
    /// text box value.
    /// </summary>
    public string GetNameArtist
    {
      get
      {
        if (SelectedItemCount > 1)
        {
          bool? isArtistChecked = ui_cbxArtist.IsChecked;
          if (isArtistChecked != true) return null;

          return ui_tbxArtist.Text;
        }
        else
        {
          return ui_tbxArtist.Text;
        }
      }
    }
    /// <summary>
    /// Count of the list passed to the constructor. A count of 1 selects the single-entry view in
    /// DrawItem and the single-entry branch in SaveFileNClose.
    /// </summary>
    public int SelectedItemCount { get { return _musicInfoList.Count; } }
    /// <summary>
    /// The ArtWork properties are filled during change detection (album and artist in
    /// GetChangeInfo, genre in both change builders), so callers can read the resulting images
    /// after the popup closes.
    /// </summary>
    public Byte[] ArtWorkAlbum { get; set; }
    public Byte[] ArtWorkArtist { get; set; }
    public Byte[] ArtWorkGenre { get; set; }
    /// <summary>
    /// Per-field change flags that IsChangeBaseProperty, GetChangeMusicInfoMulti and GetChangeInfo
    /// set as they copy values into entries. Nothing here ever clears them.
    /// </summary>
    public ChangedInfo ChangeInfo { get; set; }

    /// <summary>
    /// Stays Cancel unless SaveFileNClose stores at least one change, in which case it becomes OK.
    /// </summary>
    public MessageBoxResult DlgResult { get; set; }

    /// <summary>
    /// Raised by the info button with the entry list passed by ref, so a handler may swap in a new
    /// list before the form is redrawn.
    /// </summary>
    public event LoadAMGEventHandler _loadAMGEvent;
    public CalleVex.Common.Data.ImageTypes ImageType { get; set; }
    /// <summary>
    /// Used only by SaveFile to write the edited tags, artwork and lyrics into the media file.
    /// </summary>
    readonly CalleVex.Media.MediaFileManager _mediaFileManager = new CalleVex.Media.MediaFileManager();
    /// <summary>
    /// Path of a genre image the user picked from disk. A non-empty value makes GetChangeInfo copy
    /// that file into the per-user genre image folder under the genre name. The genre delete button
    /// clears it.
    /// </summary>
    private String _userGenreImage = "";

    public MusicInfoPopup(object owner, ArrayList selectMusicInfoList, bool ownerIsMusicManager)
    {
      // Controls must exist before any of the ui_ fields below are touched.
      InitializeComponent();
      this.ChangeInfo = new ChangedInfo();
      this.IsUseAMGArtwork = true;

      _Owner = owner;
      _musicInfoList = selectMusicInfoList;
      _isOwnerIsMusicManager = ownerIsMusicManager;

      // Both combo sources are set before InitData runs, because DrawItem picks genre and
      // equalizer entries by index from these lists.
      ui_comboGenre.ItemsSource = DNSe30Effecter.GenreList;
      ui_comboGenre.SelectedIndex = 0;

      ui_cbxEqualizer.ItemsSource = DNSe30Effecter.EqualizerList;

      // Cancel is the default, so closing without a successful save reports Cancel to the owner.
      this.DlgResult = MessageBoxResult.Cancel;

      if (this.InitData() == true)
      {
        CloseWindow();
      }
      // The handler runs after the form has been filled, so it captures the values as first shown.
      this.Loaded += MusicInfoPopup_Loaded;
    }

    void MusicInfoPopup_Loaded(object sender, RoutedEventArgs e)
    {
      // At this point the fields hold either the single entry's tags or the values common to every
      // selected entry.
      this.PreviewNameAlbum = ui_tbxAlbum.Text;
      this.PreviewNameArtist = ui_tbxArtist.Text;
      this.PreviewNameGenre = ui_comboGenre.Text;
    }

    // Utility method to retrieve a genre image by the genre name
    public static byte[] GetGenreImage(string genreName)
    {
      // A genre's custom artwork in the database takes priority. Otherwise the image comes from
      // the images embedded in the assembly. The result is null when neither has an image or any
      // step throws.
      String strImagePath = "";


      BitmapImage bmp = new BitmapImage();

      byte[] image = null;

      try
      {
        // The database is queried once to test for an image and again to return it.
        byte[] customGenreIcon = DBManager.Instance.GetCustomGenreArtwork(genreName);
        if (customGenreIcon != null)
          return DBManager.Instance.GetCustomGenreArtwork(genreName);

        // The name is mapped to a file path: '/' becomes '_' and spaces become '-'. For example,
        // "Hip Hop/Rap" becomes "image/genreImages/Hip-Hop_Rap.jpg", and it is lower-cased for the
        // lookup below.
        strImagePath = String.Format("image/genreImages/{0}.jpg", genreName.Replace('/', '_').Replace(' ', '-'));

        Assembly a = Assembly.GetAssembly(Type.GetType("CalleVex.UI.Dialogs.MusicInfoPopup"));
        // WPF compiles XAML-project resources into a resource set named after the assembly plus
        // ".g", and stores their keys as lower-case relative paths, which is why the path is
        // lower-cased before lookup.
        string name = a.GetName().Name + ".g";
        ResourceManager rm = new ResourceManager(name, a);
        ResourceSet rs = rm.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true);

        using (rs)
        {
          // GetObject returns null for a missing key, which leaves image null and makes the method
          // return null.
          UnmanagedMemoryStream photoStream = (UnmanagedMemoryStream)(rs.GetObject(strImagePath.ToLower()));

          if (photoStream != null)
          {
            image = new byte[photoStream.Length];
            // The whole resource is read in one Read call sized to the stream length.
            photoStream.Read(image, 0, (Int32)photoStream.Length);
            photoStream.Close();
          }
        }

        return image;
      }
      catch (Exception e)
      {
        // Exceptions are written to the console only. Callers see a null image, the same result as
        // a missing one.
        System.Console.WriteLine(e);
        return null;
      }
    }

    /// <summary>
    /// Closes by finding the hosting SubFrame through the MainSubFrameProperty value on this
    /// control. If no frame is set, the call does nothing visible. A running save thread is dealt
    /// with first.
    /// </summary>
    private void CloseWindow()
    {
      if (_saveThread != null)
      {
        _saveThread.Abort();
        _saveThread.Join();
      }

      SubFrame parentSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

      if (parentSubFrame != null)
        parentSubFrame.Close();
    }

    /// <summary>
    /// Returns false without drawing when the list is null or empty. Otherwise it sets the editing
    /// rules and draws the entries. When the owner is not the music manager, every tag field is
    /// read-only, the artwork, genre and equalizer controls are disabled, and Cancel is collapsed,
    /// leaving Confirm, which then just closes.
    /// </summary>
    private bool InitData()
    {
      this.ui_btnPlayCountInit.Visibility = Visibility.Hidden;

      if (_musicInfoList == null || _musicInfoList.Count <= 0) return false;

      // When the lyrics service is available, lyrics come from the service, so the box is
      // read-only. Only when the service is unavailable can lyrics be typed and saved, which
      // matches updateLyrics in SaveFileNClose.
      ui_tbxLyrics.IsReadOnly = RegistryManager.IsLyricsServiceAvailable();

      if (_isOwnerIsMusicManager == false)
      {
        ui_tbxSong.IsReadOnly = true;
        ui_tbxArtist.IsReadOnly = true;
        ui_tbxAlbumartist.IsReadOnly = true;
        ui_tbxAlbum.IsReadOnly = true;
        ui_tbxComposer.IsReadOnly = true;
        ui_tbxYear.IsReadOnly = true;
        ui_tbxTrackNo.IsReadOnly = true;
        ui_tbxDiscNo.IsReadOnly = true;
        ui_tbxComment.IsReadOnly = true;
        ui_tbxLyrics.IsReadOnly = true;
        ui_btnMusicInfo.Visibility = System.Windows.Visibility.Hidden;
        ui_btnSearchAlbumArt.IsEnabled = false;
        ui_btnSearchAlbumArtistArt.IsEnabled = false;
        ui_btnSearchSongArtistArt.IsEnabled = false;
        ui_btnSearchGenreArt.IsEnabled = false;
        ui_btnAlbumArtDel.IsEnabled = false;
        ui_btnSongArtistArtDel.IsEnabled = false;
        ui_btnAlbumArtistArtDel.IsEnabled = false;
        ui_btnGenreArtDel.IsEnabled = false;
        ui_comboGenre.IsEnabled = false;
        ui_cbxEqualizer.IsEnabled = false;
        this.ui_btnCancel.Visibility = Visibility.Collapsed;
      }

      this.DrawItem();

      return true;
    }

    /// <summary>
    /// With several entries selected, the lyrics, property and image tabs and the info button are
    /// hidden, and DrawMultiItem fills the merged fields. With one entry, every per-field checkbox
    /// and the confirm message are collapsed, because the single-entry save compares every field
    /// directly.
    /// </summary>
    private void DrawItem()
    {
      if (_musicInfoList.Count > 1) _isMultiSelect = true;

      if (_isMultiSelect == true)
      {
        ui_tbILyrics.Visibility = Visibility.Collapsed;
        ui_tbIProperty.Visibility = Visibility.Collapsed;
        ui_tbIImage.Visibility = Visibility.Collapsed;
        ui_btnMusicInfo.Visibility = Visibility.Collapsed;

        // The group view shows a fixed 3-star rating. The multi-entry save path never reads the
        // rating, so this value is only a placeholder on screen.
        UserRating rating = new UserRating();
        rating.Rating = 3;
        ui_lblRating.Content = rating;

        DrawMultiItem();

        return;
      }
      ui_grdInformationCheckArea.Visibility = Visibility.Collapsed;
      ui_cbxAlbum.Visibility = Visibility.Collapsed;
      ui_cbxAlbumArt.Visibility = Visibility.Collapsed;
      ui_cbxAlbumartist.Visibility = Visibility.Collapsed;
      ui_cbxAlbumArtistArt.Visibility = Visibility.Collapsed;
      ui_cbxArtist.Visibility = Visibility.Collapsed;
      ui_cbxComment.Visibility = Visibility.Collapsed;
      ui_cbxComposer.Visibility = Visibility.Collapsed;
      ui_cbxGenre.Visibility = Visibility.Collapsed;
      ui_cbxGenreArt.Visibility = Visibility.Collapsed;
      ui_cbxSong.Visibility = Visibility.Collapsed;
      ui_cbxSongArtistArt.Visibility = Visibility.Collapsed;
      ui_cbxTrack.Visibility = Visibility.Collapsed;
      ui_cbxYear.Visibility = Visibility.Collapsed;
      ui_grdImgCheckArea.Visibility = Visibility.Collapsed;
      ui_cbxTrack.Visibility = Visibility.Collapsed;
      ui_tbkConfirmMsg.Visibility = Visibility.Collapsed;

      // A MediaProperty of 1 or more is the same condition under which DrawSingleItem shows the
      // DRM-protected text. For such entries the info button is disabled.
      if (((MediaFileInfo)((MusicInfo)_musicInfoList[0])).MediaProperty >= 1)
      {
        ui_btnMusicInfo.IsEnabled = false;
      }

      this.DrawSingleItem((MusicInfo)_musicInfoList[0]);
    }

    /// <summary>
    /// Each field starts with the first entry's value and keeps it only while every later entry
    /// matches. For example, titles "A", "A", "B" give "A", then "A", then "". Once a field is
    /// blank it stays blank, because "" matches only an entry whose value is also "". Fields left
    /// with a common non-empty value are filled and ticked, and differing fields stay blank and
    /// unticked.
    /// </summary>
    private void DrawMultiItem()
    {
      string sSong = "";
      string sArtist = "";
      string sAlbumartist = "";
      string sAlbum = "";
      string sComposer = "";
      string sYear = "";
      string sTrackNo = "";
      string sDiscNo = "";
      string sGenre = "";
      string sComment = "";

      for (int i = 0; i < _musicInfoList.Count; i++)
      {
        MusicInfo _info = (MusicInfo)_musicInfoList[i];

        // Every entry records its current album, artist and genre as preview names before any edit
        // is applied to it.
        _info.PreviewAlbumName = _info.Album;
        _info.PreviewArtistName = _info.Artist;
        _info.PreviewGenreName = _info.Genre;


        if (i == 0)
        {
          sSong = _info.Title;
          sArtist = _info.Artist;
          sAlbumartist = _info.AlbumArtist;
          sAlbum = _info.Album;
          sComposer = _info.Composer;
          // Numeric fields are compared as strings. An unset value of -1 therefore merges as "-1"
          // and is filtered out below.
          sYear = _info.Year.ToString();
          sTrackNo = _info.TrackNo.ToString();
          sDiscNo = _info.DiscNum.ToString();
          sGenre = _info.Genre;
          sComment = _info.Comment;
        }
        else
        {
          sSong = sSong == _info.Title ? sSong : "";
          sArtist = sArtist == _info.Artist ? sArtist : "";
          sAlbumartist = sAlbumartist == _info.AlbumArtist ? sAlbumartist : "";
          sAlbum = sAlbum == _info.Album ? sAlbum : "";
          sComposer = sComposer == _info.Composer ? sComposer : "";
          sYear = sYear == _info.Year.ToString() ? sYear : "";
          sTrackNo = sTrackNo == _info.TrackNo.ToString() ? sTrackNo : "";
          sDiscNo = sDiscNo == _info.DiscNum.ToString() ? sDiscNo : "";
          sGenre = sGenre == _info.Genre ? sGenre : "";
          sComment = sComment == _info.Comment ? sComment : "";
        }
      }

      // Ticking the box marks the field for rewrite. Because the value already matches every
      // entry, IsChangeBaseProperty only counts it as changed if the user edits the text.
      if (sSong != null && sSong != "")
      {
        ui_cbxSong.IsChecked = true;
        ui_tbxSong.Text = sSong;
      }
      if (sArtist != null && sArtist != "")
      {
        ui_cbxArtist.IsChecked = true;
        ui_tbxArtist.Text = sArtist;
      }
      if (sAlbumartist != null && sAlbumartist != "")
      {
        ui_cbxAlbumartist.IsChecked = true;
        ui_tbxAlbumartist.Text = sAlbumartist;
      }
      if (sAlbum != null && sAlbum != "")
      {
        ui_cbxAlbum.IsChecked = true;
        ui_tbxAlbum.Text = sAlbum;
      }
      if (sComposer != null && sComposer != "")
      {
        ui_cbxComposer.IsChecked = true;
        ui_tbxComposer.Text = sComposer;
      }
      if (sYear != null && sYear != "" && sYear != "-1")
      {
        ui_cbxYear.IsChecked = true;
        ui_tbxYear.Text = sYear;
      }
      // Track and disc numbers are only filled in here. ui_cbxTrack, which governs both of them on
      // save, is not ticked by this code.
      if (sTrackNo != null && sTrackNo != "" && sTrackNo != "-1")
      {
        ui_tbxTrackNo.Text = sTrackNo;
      }

      if (sDiscNo != null && sDiscNo != "" && sDiscNo != "-1")
      {
        ui_tbxDiscNo.Text = sDiscNo;
      }

      if (String.IsNullOrEmpty(sGenre) == false)
      {
        // ConvertGenreIndex gives the list position for a case-insensitive match, 0 for null or
        // empty text, and -1 when the text is not listed. A listed genre selects its entry, and
        // any other text is typed into the editable combo. The checkbox is ticked only when an
        // entry past index 0 ends up selected.
        int index = ConvertGenreIndex(sGenre);
        if (index > 0 || (index == 0 && string.IsNullOrEmpty(sGenre.Trim())))
          ui_comboGenre.SelectedIndex = index;
        else
          ui_comboGenre.Text = sGenre;

        if (ui_comboGenre.SelectedIndex > 0)
          ui_cbxGenre.IsChecked = true;
      }

      if (sComment != null && sComment != "")
      {
        ui_cbxComment.IsChecked = true;
        ui_tbxComment.Text = sComment;
      }
    }

    /// <summary>
    /// Fills the form from one entry in this order: lock state, text fields, genre, lyrics,
    /// artwork, genre artwork, file properties, equalizer and rating. The preview names are
    /// recorded first so the save path can compare against the values before editing.
    /// </summary>
    private void DrawSingleItem(MusicInfo musicInfo)
    {
      if (musicInfo != null)
      {
        musicInfo.PreviewAlbumName = musicInfo.Album;
        musicInfo.PreviewArtistName = musicInfo.Artist;
        musicInfo.PreviewGenreName = musicInfo.Genre;

        // A read-only entry disables every editor and artwork button. Otherwise, the only lock is
        // on the info button, which is disabled while the device is not authenticated.
        if (musicInfo.IsReadOnly)
        {
          ui_tbxSong.IsEnabled = false;
          ui_tbxArtist.IsEnabled = false;
          ui_tbxAlbumartist.IsEnabled = false;
          ui_tbxAlbum.IsEnabled = false;
          ui_tbxComposer.IsEnabled = false;
          ui_tbxYear.IsEnabled = false;
          ui_tbxTrackNo.IsEnabled = false;
          ui_tbxDiscNo.IsEnabled = false;
          ui_comboGenre.IsEnabled = false;
          ui_tbxComment.IsEnabled = false;
          ui_tbxLyrics.IsEnabled = false;
          ui_btnSearchAlbumArt.IsEnabled = false;
          ui_btnSearchSongArtistArt.IsEnabled = false;
          ui_btnSearchAlbumArtistArt.IsEnabled = false;
          ui_btnSearchGenreArt.IsEnabled = false;
          ui_btnAlbumArtDel.IsEnabled = false;
          ui_btnSongArtistArtDel.IsEnabled = false;
          ui_btnAlbumArtistArtDel.IsEnabled = false;
          ui_btnGenreArtDel.IsEnabled = false;
          ui_btnMusicInfo.IsEnabled = false;
        }
        else
        {
          if ((RegistryManager.IsDeviceAuthenticated() == false))
          {

            ui_btnMusicInfo.IsEnabled = false;
          }
        }

        // Entries of this media type cannot have their artwork searched or deleted. All eight
        // artwork buttons are disabled for them.
        if (((MediaFileInfo)musicInfo).MediaType == 0x01000004)
        {
          ui_btnSearchAlbumArt.IsEnabled = false;
          ui_btnSearchSongArtistArt.IsEnabled = false;
          ui_btnSearchAlbumArtistArt.IsEnabled = false;
          ui_btnSearchGenreArt.IsEnabled = false;
          ui_btnAlbumArtDel.IsEnabled = false;
          ui_btnSongArtistArtDel.IsEnabled = false;
          ui_btnAlbumArtistArtDel.IsEnabled = false;
          ui_btnGenreArtDel.IsEnabled = false;
        }

        ui_tbxSong.Text = musicInfo.Title;
        ui_tbxArtist.Text = musicInfo.Artist;
        ui_tbxAlbumartist.Text = musicInfo.AlbumArtist;
        ui_tbxAlbum.Text = musicInfo.Album;
        ui_tbxComposer.Text = musicInfo.Composer;

        // Year, track and disc values of -1 or below count as unset and leave their boxes blank.
        if (musicInfo.Year > -1)
          ui_tbxYear.Text = musicInfo.Year.ToString();

        if (musicInfo.TrackNo > -1)
          ui_tbxTrackNo.Text = musicInfo.TrackNo.ToString();

        if (musicInfo.DiscNum > -1)
          ui_tbxDiscNo.Text = musicInfo.DiscNum.ToString();

        // A list name, compared without case, selects that entry. Index 0 is applied only when the
        // genre text is blank, and any other case keeps the raw text in the editable combo.
        int index = ConvertGenreIndex(musicInfo.Genre);
        if (index > 0 || (index == 0 && string.IsNullOrEmpty(musicInfo.Genre.Trim())))
          ui_comboGenre.SelectedIndex = index;
        else
          ui_comboGenre.Text = musicInfo.Genre;

        ui_tbxComment.Text = musicInfo.Comment;

        // With the lyrics service available, the full lyrics are read from the file through
        // Lyrics.GetFullLyrics. If that call returns false, the box stays empty. Without the
        // service, the stored Lyrics property is shown.
        if (musicInfo.HasLyrics)
        {
          if (RegistryManager.IsLyricsServiceAvailable())
          {
            String lyrics = String.Empty;
            Lyrics _lyrics = new Lyrics();

            if (_lyrics.GetFullLyrics(((MediaFileInfo)musicInfo).FilePath, ref lyrics))
            {
              ui_tbxLyrics.Text = lyrics;
            }
          }
          else
          {
            ui_tbxLyrics.Text = musicInfo.Lyrics;
          }

        }

        BitmapImage bmp = null;
        MemoryStream imgMStream = null;

        // Each artwork buffer is decoded through a BitmapImage whose StreamSource is a
        // MemoryStream. GetChangeInfo later casts StreamSource back to MemoryStream to recover
        // these bytes, so the stream type must stay MemoryStream. IgnoreColorProfile skips
        // embedded colour profiles when decoding.
        if (musicInfo.AlbumArtBuffer != null)
        {
          bmp = new BitmapImage();
          imgMStream = new MemoryStream(musicInfo.AlbumArtBuffer);
          bmp.BeginInit();
          bmp.StreamSource = imgMStream;
          bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
          bmp.EndInit();
          ui_imgAlbumArt.Source = bmp;
        }

        if (musicInfo.ArtistArtBuffer != null)
        {
          bmp = new BitmapImage();
          imgMStream = new MemoryStream(musicInfo.ArtistArtBuffer);
          bmp.BeginInit();
          bmp.StreamSource = imgMStream;
          bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
          bmp.EndInit();
          ui_imgSongArtistArt.Source = bmp;
        }

        if (musicInfo.AlbumArtistArtBuffer != null)
        {
          bmp = new BitmapImage();
          imgMStream = new MemoryStream(musicInfo.AlbumArtistArtBuffer);
          bmp.BeginInit();
          bmp.StreamSource = imgMStream;
          bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
          bmp.EndInit();
          ui_imgAlbumArtistArt.Source = bmp;
        }

        // The genre is first mapped to an exact list entry by MatchingAMGGenre, which falls back
        // to a fixed entry when there is no match, so genres that are not listed still get that
        // fallback entry's image if one exists.
        if (String.IsNullOrEmpty(musicInfo.Genre) == false)
        {
          byte[] _background = GetGenreImage(MatchingAMGGenre(musicInfo.Genre));
          if (_background != null)
          {
            bmp = new BitmapImage();
            imgMStream = new MemoryStream(_background);
            bmp.BeginInit();
            bmp.StreamSource = imgMStream;
            bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            bmp.EndInit();
            ui_imgGenreArt.Source = bmp;
          }
        }

        ui_tbkFileName2.Text = Path.GetFileName(((MediaFileInfo)musicInfo).FilePath);

        DRMManager _drmmanager = new DRMManager();

        // The numeric media type is cast to EMediaType and turned into display text by FileFormat.
        ui_tbkFileType2.Text = FileFormat.Instance.GetMediaTypeString((EMediaType)((MediaFileInfo)musicInfo).MediaType);

        // Entries with MediaProperty 1 or more show the DRM-protected label. Other entries leave
        // that field as it is.
        if (((MediaFileInfo)musicInfo).MediaProperty >= 1)
        {
          ui_tbkDRM2.Text = Res.CTM_DRMProtected;
        }


        // The file size goes through a string into a float before formatting. For example, 5242880
        // bytes shows as "5 MB".
        ui_tbkFileSize2.Text = FileSizeParser(float.Parse(((MediaFileInfo)musicInfo).FileSize + ""));
        ui_tbkPlayTime2.Text = GetDurationString(musicInfo.PlayLength);
        ui_tbkBitrate2.Text = BitrateParser(musicInfo.Bitrate);
        ui_tbkSampleRate2.Text = SampleRateParser(musicInfo.SampleRate);
        ui_tbkDateLastPlayed2.Text = musicInfo.DateLastPlayed;
        ui_tbkImportedData2.Text = ((MediaFileInfo)musicInfo).DateAdded;
        // The modified date is read from the file system at display time, not from the stored
        // entry.
        ui_tbkFixedDate2.Text = GetLastWriteTime(((MediaFileInfo)musicInfo).FilePath);
        ui_tbkPlayCount2.Text = musicInfo.PlayCount.ToString();
        ui_tbkFilePath2.Text = ((MediaFileInfo)musicInfo).FilePath;
        // An equalizer index outside the list range leaves the combo without a selection.
        if (musicInfo.Equalizer >= 0 && musicInfo.Equalizer < ui_cbxEqualizer.Items.Count)
        {
          ui_cbxEqualizer.SelectedIndex = musicInfo.Equalizer;
        }
        // The label's content is a UserRating object. GetChangeInfo reads it back to decide
        // whether the rating changed.
        UserRating rating = new UserRating();
        rating.Rating = ((MediaFileInfo)musicInfo).Rating;
        ui_lblRating.Content = rating;
      }
    }

    /// <summary>
    /// An empty string returns GENRE_UNKNOWN straight away. A null string or a name that is not in
    /// the enum makes Enum.Parse throw, and that exception is also mapped to GENRE_UNKNOWN.
    /// </summary>
    private GenreType ConvertGenreType(string genre)
    {
      GenreType genreType = GenreType.GENRE_UNKNOWN;
      try
      {
        if (genre != null && genre.Length <= 0)
        {
          return genreType;
        }
        genreType = (GenreType)Enum.Parse(typeof(GenreType), genre);
      }
      catch (Exception)
      {
        genreType = GenreType.GENRE_UNKNOWN;
      }
      return genreType;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, unlike ConvertGenreIndex. A null genre would throw at
    /// Equals, so callers pass only non-empty names.
    /// </summary>
    public static String MatchingAMGGenre(String genre)
    {
      foreach (var item in DNSe30Effecter.GenreList)
      {
        if (genre.Equals(item))
        {
          return item;
        }
      }

      return DNSe30Effecter.GenreList[24];//Unknown
    }

    // Utility method to build a duration string
    private String GetDurationString(Int64 playLength)
    {
      // Convert to minutes
      int min = (int)playLength / 60;

      // Build the string for the information box
      return min.ToString("00") + ":" + ((int)playLength % 60).ToString("00");
    }


    // Converts the bitrate to a human-readable string, and returns it
    public String BitrateParser(int bitRate)
    {
      // Values below 1000 are shown in bps. Larger values use integer division, so 128500 shows as
      // "128 kbps", with the remainder dropped.
      String retString = "";

      if (bitRate < 1000)
        retString = String.Format("{0} bps", bitRate);    // Bits per second
      else
        retString = String.Format("{0} kbps", bitRate / 1000);      // Kilobits per second

      return retString;
    }

    // Converts the sample rate to a human-readable string, and returns it
    public String SampleRateParser(float sampleRate)
    {
      // The rate is divided by 1000 and shown with three decimals, so 44100 is displayed as
      // "44.100 Hz".
      return String.Format("{0:0.000} Hz", (((float)sampleRate) / 1000f));
    }

    // Converts the file size to a human-readable string, and returns it
    public String FileSizeParser(float mbSize)
    {
      // Each unit is used only when the value is strictly above one of that unit. For example,
      // exactly 1048576 shows as "1024 KB", 3145728 as "3 MB", and 500 as "500 B". "0.##" keeps at
      // most two decimals.
      if ((mbSize / 1048576f) > 1f)
      {
        return String.Format("{0:0.##} MB", (mbSize / 1048576f));
      }
      else
      {
        if ((mbSize / 1024f) > 1f)
        {
          return String.Format("{0:0.##} KB", (mbSize / 1024f));
        }
        else
        {
          return String.Format("{0:0.##} B", (mbSize));
        }
      }
    }

    public String GetLastWriteTime(String filePath)
    {
      FileInfo f = new FileInfo(filePath);
      // The time is local and formatted with the current culture's default date and time pattern.
      return f.LastWriteTime.ToString();
    }

    private void ui_btnMusicInfo_Click(object sender, RoutedEventArgs e)
    {
      // Nothing is raised for an empty selection.
      if (_musicInfoList == null || _musicInfoList.Count <= 0) return;

      // The handler gets the list by ref. Whatever list it leaves behind is what DrawItem redraws
      // and what a later save writes.
      if (this._loadAMGEvent != null)
        _loadAMGEvent.Invoke(ref _musicInfoList, this);

      this.DrawItem();
    }

    private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
    {
      // A view-only owner has nothing to save, so Confirm simply closes.
      if (_isOwnerIsMusicManager == false)
      {
        CloseWindow();
        return;
      }

      // Confirm is disabled and the loading animation is shown so the user cannot start a second
      // save while the thread runs.
      ui_btnConfirm.IsEnabled = false;
      ui_grdSaveAni.Visibility = Visibility.Visible;

      Storyboard inDialog = this.FindResource("ui_stbLoading") as Storyboard;
      inDialog.Begin();

      _saveThread = new Thread(SaveFileNClose);
      _saveThread.IsBackground = true;
      // SetApartmentState has to be called before Start. The thread runs as a background thread,
      // so it does not keep the process alive on exit.
      _saveThread.SetApartmentState(ApartmentState.STA);
      _saveThread.Start();
    }


    /// <summary>
    /// Runs off the UI thread. Every read of a control is wrapped in Dispatcher.Invoke, which
    /// blocks until the UI thread has run the delegate. With several entries, a template built from
    /// the checked fields is applied to each entry. With one entry, the whole form is compared
    /// against it. Changed entries are written to their files unless read-only, then added to the
    /// database. The popup is always closed at the end.
    /// </summary>
    private void SaveFileNClose()
    {
      MusicInfo musicInfo = null;
      bool isSave = false;
      MusicInfo tempMusicInfo = null;
      bool result = true;
      int failCnt = 0;
      string errMsg = String.Empty;

      if (_musicInfoList.Count > 1)
      {
        // A fresh MusicInfo serves as the template. Fields whose checkbox is unticked keep this
        // object's defaults, and IsChangeBaseProperty ignores them.
        tempMusicInfo = new MusicInfo();

        this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
         {
           this.GetChangeMusicInfoMulti(ref tempMusicInfo);
         }));

        bool isChange = false;

        for (int i = 0; i < _musicInfoList.Count; i++)
        {
          musicInfo = (MusicInfo)_musicInfoList[i];

          // IsChangeBaseProperty reads checkbox state, so it must run on the UI thread. The
          // captured musicInfo variable is updated in place through the ref.
          this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
          {
            isChange = this.IsChangeBaseProperty(tempMusicInfo, ref musicInfo);
          }));

          if (isChange)
          {
            isSave = true;

            // Read-only entries skip the file write but are still counted as failures and still
            // stored in the database with their new values.
            if (musicInfo.IsReadOnly == false)
              result = SaveFile(musicInfo, true, false, ref errMsg);

            if (result == false || musicInfo.IsReadOnly == true)
              failCnt++;

            // The database is updated even when the file write failed, so the library can hold
            // values the file does not have.
            DBManager.Instance.AddMusic(musicInfo, true);
          }
        }
        if (isSave == true)
        {
          this.DlgResult = MessageBoxResult.OK;
          DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);
        }
        // The warning reports successes as total minus failures. For example, 5 selected entries
        // with 2 failures show 3 and 2. Unchanged entries are counted as successes.
        if (failCnt > 0)
        {
          this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
           {
             WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, String.Format(Res.CTM_InsDel_SuccessFail, _musicInfoList.Count - failCnt, failCnt), Res.SCH_DevInfo_SerializeFail, MessageBoxOption.OK);
           }));

        }
      }
      else
      {
        musicInfo = (MusicInfo)_musicInfoList[0];

        this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
         {
           isSave = this.GetChangeInfo(ref musicInfo);
         }));

        if (isSave == true)
        {
          this.DlgResult = MessageBoxResult.OK;

          // Lyrics are written to the file only when the lyrics service is unavailable, which is
          // also the only case where InitData leaves the lyrics box editable.
          bool updateLyrics = !RegistryManager.IsLyricsServiceAvailable();

          if (musicInfo.IsReadOnly == false)
            result = SaveFile(musicInfo, true, updateLyrics, ref errMsg);

          // errMsg holds the exception message from SaveFile. The entry is still stored in the
          // database after the warning.
          if (result == false)
          {
             this.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
            {
              WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, errMsg, Res.SCH_DevInfo_SerializeFail, MessageBoxOption.OK);
            }));

          }

          DBManager.Instance.AddMusic(musicInfo, true);
          DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);
        }
      }

      // Closing is posted to the UI thread at Normal priority, after any message box the save
      // raised.
      this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
        {
          this.CloseWindow();
        }));

      return;
    }

    /// <summary>
    /// Two stages. First the file is opened for read and write and closed at once, so a missing,
    /// locked or read-only file fails early with its exception message in errMsg. Then the tags are
    /// written through _mediaFileManager, with the flags choosing whether album art and lyrics are
    /// written too.
    /// </summary>
    private Boolean SaveFile(MusicInfo musicInfo, bool updateAlbumArt, bool updateLyrics, ref String errMsg)
    {
      FileStream fs = null;
      try
      {
        fs = new FileStream(((MediaFileInfo)musicInfo).FilePath, FileMode.Open, FileAccess.ReadWrite);
        fs.Close();
        fs = null;
      }
      catch (Exception sysex)
      {
        if (fs != null)
          fs.Close();

        Trace.Write("MusicInfoPopup.SaveFile() " + sysex.Message);
        errMsg = sysex.Message;
        return false;
      }

      // Errors from writing the tags are traced and reported to the caller as a failure.
      try
      {
        _mediaFileManager.SetMusicInfo(musicInfo, updateAlbumArt, updateLyrics);
      }
      catch (Exception sysex)
      {
        Trace.WriteLine(sysex.Message);
        errMsg = sysex.Message;
        return false;
      }
      return true;
    }

    /// <summary>
    /// info1 is the template from GetChangeMusicInfoMulti and info2 is the entry being edited. For
    /// each ticked field that differs, the template value is copied into the entry and a ChangeInfo
    /// flag is set. For text fields, a difference is skipped only when the template is "" and the
    /// entry is null, so an unset tag is not turned into an empty one. Year, track and disc have no
    /// such guard.
    /// </summary>
    private bool IsChangeBaseProperty(MusicInfo info1, ref MusicInfo info2)
    {
      bool isChange = false;

      if (ui_cbxSong.IsChecked.Value)
      {
        if (info1.Title != info2.Title)
        {
          if (info1.Title != "" || info2.Title != null)
          {
            info2.Title = info1.Title;
            isChange = true;
            ChangeInfo.Title = true;
          }
        }
      }
      if (ui_cbxArtist.IsChecked.Value)
      {
        if (info1.Artist != info2.Artist)
        {
          if (info1.Artist != "" || info2.Artist != null)
          {
            info2.PreviewArtistName = info2.Artist;
            info2.Artist = info1.Artist;
            isChange = true;
            ChangeInfo.Artist = true;
          }
        }
      }
      if (ui_cbxAlbumartist.IsChecked.Value)
      {
        if (info1.AlbumArtist != info2.AlbumArtist)
        {
          if (info1.AlbumArtist != "" || info2.AlbumArtist != null)
          {
            info2.AlbumArtist = info1.AlbumArtist;
            isChange = true;
            ChangeInfo.AlbumArtist = true;
          }
        }
      }
      if (ui_cbxAlbum.IsChecked.Value)
      {
        if (info1.Album != info2.Album)
        {
          if (info1.Album != "" || info2.Album != null)
          {
            info2.PreviewAlbumName = info2.Album;
            info2.Album = info1.Album;
            isChange = true;
            ChangeInfo.Album = true;
          }
        }
      }
      if (ui_cbxComposer.IsChecked.Value)
      {
        if (info1.Composer != info2.Composer)
        {
          if (info1.Composer != "" || info2.Composer != null)
          {
            info2.Composer = info1.Composer;
            isChange = true;
            ChangeInfo.Composer = true;
          }
        }
      }
      if (ui_cbxYear.IsChecked.Value)
      {
        if (info1.Year != info2.Year)
        {
          info2.Year = info1.Year;
          isChange = true;
          ChangeInfo.Year = true;
        }
      }
      // One checkbox governs both track and disc. The disc is copied only when the disc box has
      // text.
      if (ui_cbxTrack.IsChecked.Value)
      {
        if (info1.TrackNo != info2.TrackNo)
        {
          info2.TrackNo = info1.TrackNo;
          isChange = true;
          ChangeInfo.TrackNo = true;
        }
        if (ui_tbxDiscNo.Text != "" && info1.DiscNum != info2.DiscNum)
        {
          info2.DiscNum = info1.DiscNum;
          isChange = true;
          ChangeInfo.DiscNum = true;
        }
      }
      if (ui_cbxGenre.IsChecked.Value)
      {
        if (info1.Genre != info2.Genre)
        {
          if (info1.Genre != "" || info2.Genre != null)
          {
            info2.PreviewArtistName = info2.Genre;
            info2.Genre = info1.Genre;
            isChange = true;
            ChangeInfo.Genre = true;
          }
        }
      }
      if (ui_cbxComment.IsChecked.Value)
      {
        if (info1.Comment != info2.Comment)
        {
          if (info1.Comment != "" || info2.Comment != null)
          {
            info2.Comment = info1.Comment;
            isChange = true;
            ChangeInfo.Comment = true;
          }
        }
      }
      // Album art is copied without comparing bytes, so ticking it marks every selected entry as
      // changed.
      if (ui_cbxAlbumArt.IsChecked == true)
      {
        info2.AlbumArtBuffer = info1.AlbumArtBuffer;
        isChange = true;
        ChangeInfo.AlbumArtBuffer = true;
      }


      return isChange;

    }
    /// <summary>
    /// Builds the multi-entry template from the form. Ticked fields take the control value and
    /// unticked fields keep the template's defaults. int.Parse throws on text that is not a valid
    /// integer, including digit strings too long for an int. CheckValidInput strips non-digit
    /// characters from any box that raises it. This runs on the UI thread through
    /// Dispatcher.Invoke.
    /// </summary>
    private void GetChangeMusicInfoMulti(ref MusicInfo musicInfo)
    {
      musicInfo.Title = (ui_cbxSong.IsChecked.Value ? ui_tbxSong.Text : musicInfo.Title);
      musicInfo.Artist = (ui_cbxArtist.IsChecked.Value ? ui_tbxArtist.Text : musicInfo.Artist);
      musicInfo.AlbumArtist = (ui_cbxAlbumartist.IsChecked.Value ? ui_tbxAlbumartist.Text : musicInfo.AlbumArtist);
      musicInfo.Album = (ui_cbxAlbum.IsChecked.Value ? ui_tbxAlbum.Text : musicInfo.Album);
      musicInfo.Composer = (ui_cbxComposer.IsChecked.Value ? ui_tbxComposer.Text : musicInfo.Composer);
      musicInfo.Year = (ui_cbxYear.IsChecked.Value && ui_tbxYear.Text != "" ? int.Parse(ui_tbxYear.Text) : musicInfo.Year);

      musicInfo.TrackNo = (ui_cbxTrack.IsChecked.Value && ui_tbxTrackNo.Text != "" ? int.Parse(ui_tbxTrackNo.Text) : musicInfo.TrackNo);

      musicInfo.DiscNum = (ui_cbxTrack.IsChecked.Value && ui_tbxDiscNo.Text != "" ? int.Parse(ui_tbxDiscNo.Text) : musicInfo.DiscNum);
      

      if (ui_cbxGenre.IsChecked == true)
      {
        // A list entry past 0 sets that genre, index 0 clears the genre to "", and -1 (typed text
        // that matches no entry) stores the raw text when it differs. Each case also flags the
        // genre artwork as changed.
        if (ui_comboGenre.SelectedIndex > 0)
        {
          if (DNSe30Effecter.GenreList[ui_comboGenre.SelectedIndex] != musicInfo.Genre)
          {
            musicInfo.Genre = DNSe30Effecter.GenreList[ui_comboGenre.SelectedIndex];
            ChangeInfo.Genre = true;
            ChangeInfo.ArtWorkGenre = true;
          }
        }
        else if (ui_comboGenre.SelectedIndex == 0)
        {
          musicInfo.Genre = "";
          ChangeInfo.Genre = true;
          ChangeInfo.ArtWorkGenre = true;
        }
        else if (ui_comboGenre.Text.Equals(musicInfo.Genre) == false)
        {
          musicInfo.Genre = ui_comboGenre.Text;
          ChangeInfo.Genre = true;
          ChangeInfo.ArtWorkGenre = true;
        }
        // Genre artwork is loaded from the combo text, so the database's custom image or the
        // embedded image for that name ends up in ArtWorkGenre.
        ArtWorkGenre = GetGenreImage(this.NameGenre);
      }

      musicInfo.Comment = (ui_cbxComment.IsChecked.Value ? ui_tbxComment.Text : musicInfo.Comment);

      // Recovers the album-art bytes from the image control. A MemoryStream source comes from
      // DrawSingleItem, a file URI comes from ChangeAlbumArt or a search button, and no image
      // leaves the buffer null, which removes the art on save. Any other source type also leaves
      // the buffer null.
      if (ui_cbxAlbumArt.IsChecked == true)
      {
        MemoryStream memStream = new MemoryStream();
        musicInfo.AlbumArtBuffer = null;

        if (ui_imgAlbumArt.Source != null)
        {
          memStream = ((ui_imgAlbumArt.Source as BitmapImage).StreamSource as MemoryStream);
          if (memStream != null)
          {
            musicInfo.AlbumArtBuffer = new Byte[memStream.Length];
            musicInfo.AlbumArtBuffer = memStream.ToArray();
          }
          else
          {
            if ((ui_imgAlbumArt.Source as BitmapImage).UriSource != null)
            {
              FileStream fStram = new FileStream((ui_imgAlbumArt.Source as BitmapImage).UriSource.LocalPath,
                                                  System.IO.FileMode.Open, System.IO.FileAccess.Read);
              musicInfo.AlbumArtBuffer = new Byte[fStram.Length];
              fStram.Read(musicInfo.AlbumArtBuffer, 0, (int)fStram.Length);
              fStram.Close();
            }
          }
        }

        ChangeInfo.AlbumArtBuffer = true;
      }
    }

    /// <summary>
    /// Single-entry change detection, run on the UI thread. Each control is compared with the
    /// entry, differing values are written into the entry, and ChangeInfo flags are set. The method
    /// returns true when any field changed or any artwork flag is set. Text fields use the same
    /// rule as IsChangeBaseProperty: "" does not replace null.
    /// </summary>
    private bool GetChangeInfo(ref MusicInfo musicInfo)
    {
      bool isChange = false;

      if (musicInfo != null)
      {
        if (ui_tbxSong.Text != musicInfo.Title)
        {
          if (ui_tbxSong.Text != "" || musicInfo.Title != null)
          {
            musicInfo.Title = ui_tbxSong.Text;
            isChange = true;
            ChangeInfo.Title = true;
          }
        }
        if (ui_tbxArtist.Text != musicInfo.Artist)
        {
          if (ui_tbxArtist.Text != "" || musicInfo.Artist != null)
          {
            musicInfo.PreviewArtistName = musicInfo.Artist;
            musicInfo.Artist = ui_tbxArtist.Text;
            isChange = true;
            ChangeInfo.Artist = true;
          }
        }
        if (ui_tbxAlbumartist.Text != musicInfo.AlbumArtist)
        {
          if (ui_tbxAlbumartist.Text != "" || musicInfo.AlbumArtist != null)
          {
            musicInfo.AlbumArtist = ui_tbxAlbumartist.Text;
            isChange = true;
            ChangeInfo.AlbumArtist = true;
          }
        }
        if (ui_tbxAlbum.Text != musicInfo.Album)
        {
          if (ui_tbxAlbum.Text != "" || musicInfo.Album != null)
          {
            musicInfo.PreviewAlbumName = musicInfo.Album;
            musicInfo.Album = ui_tbxAlbum.Text;
            isChange = true;
            ChangeInfo.Album = true;
          }
        }
        if (ui_tbxComposer.Text != musicInfo.Composer)
        {
          if (ui_tbxComposer.Text != "" || musicInfo.Composer != null)
          {
            musicInfo.Composer = ui_tbxComposer.Text;
            isChange = true;
            ChangeInfo.Composer = true;
          }
        }

        // Year is compared as text. For example, box "1999" against a stored 1998 differs, parses,
        // and sets 1999. Text that does not parse stores -1.
        if (ui_tbxYear.Text != musicInfo.Year.ToString())
        {
          int year = 0;
          if (Int32.TryParse(ui_tbxYear.Text, out year)) { musicInfo.Year = year; }
          else { musicInfo.Year = -1; }
          isChange = true;
          ChangeInfo.Year = true;
        }

        // For example, a blank box against a stored -1 compares "" with "-1", fails to parse, and
        // makes no change because the value is already -1. Any other unparsable text resets the
        // track number to -1.
        if (ui_tbxTrackNo.Text != musicInfo.TrackNo.ToString())
        {
          int num = 0;
          if (Int32.TryParse(ui_tbxTrackNo.Text, out num))
          {
            musicInfo.TrackNo = num;
            isChange = true;
            ChangeInfo.TrackNo = true;
          }
          else
          {
            if (musicInfo.TrackNo != -1)
            {
              musicInfo.TrackNo = -1;
              isChange = true;
              ChangeInfo.TrackNo = true;
            }
          }
        }
        if (ui_tbxDiscNo.Text != musicInfo.DiscNum.ToString())
        {
          int disc = 0;
          if (Int32.TryParse(ui_tbxDiscNo.Text, out disc))
          {
            musicInfo.DiscNum = disc;
            isChange = true;
            ChangeInfo.DiscNum = true;
          }
          else if (musicInfo.DiscNum != -1)
          {
            musicInfo.DiscNum = -1;
            isChange = true;
            ChangeInfo.DiscNum = true;
          }
        }
        // Index 0 means no genre and is stored as "". In the typed-text branch below, no artwork
        // flag is set, unlike in the list branch.
        if (ui_comboGenre.SelectedIndex >= 0)
        {
          if (DNSe30Effecter.GenreList[ui_comboGenre.SelectedIndex] != musicInfo.Genre)
          {
            musicInfo.PreviewGenreName = musicInfo.Genre;
            if (ui_comboGenre.SelectedIndex == 0)
            {
              musicInfo.Genre = "";
            }
            else
            {
              musicInfo.Genre = DNSe30Effecter.GenreList[ui_comboGenre.SelectedIndex];
            }
            isChange = true;
            ChangeInfo.Genre = true;
            ChangeInfo.ArtWorkGenre = true;
          }
        }
        else if (ui_comboGenre.Text.Equals(musicInfo.Genre) != true)
        {
          musicInfo.Genre = ui_comboGenre.Text;
          isChange = true;
          ChangeInfo.Genre = true;
        }
        if (ui_tbxComment.Text != musicInfo.Comment)
        {
          if (ui_tbxComment.Text != "" || musicInfo.Comment != null)
          {
            musicInfo.Comment = ui_tbxComment.Text;
            isChange = true;
            ChangeInfo.Comment = true;
          }
        }
        if (ui_tbxLyrics.Text != musicInfo.Lyrics)
        {
          if (ui_tbxLyrics.Text != "" || musicInfo.Lyrics != null)
          {
            musicInfo.Lyrics = ui_tbxLyrics.Text;
            isChange = true;
            ChangeInfo.Lyrics = true;
          }
        }

        // Artwork buffers are rebuilt only for slots the user touched, using the same three source
        // cases as the multi-entry path. ArtWorkAlbum and ArtWorkArtist are always refreshed for
        // callers, even when nothing changed.
        MemoryStream memStream = new MemoryStream();
        if ((_artworkChange & ChangeArtwork.Album) > 0)
        {
          musicInfo.AlbumArtBuffer = null;

          if (ui_imgAlbumArt.Source != null)
          {
            memStream = ((this.ui_imgAlbumArt.Source as BitmapImage).StreamSource as MemoryStream);
            if (memStream != null)
            {
              musicInfo.AlbumArtBuffer = new Byte[memStream.Length];
              musicInfo.AlbumArtBuffer = memStream.ToArray();
            }
            else
            {
              if ((ui_imgAlbumArt.Source as BitmapImage).UriSource != null)
              {
                FileStream fStram = new FileStream((ui_imgAlbumArt.Source as BitmapImage).UriSource.LocalPath,
                                                    System.IO.FileMode.Open, System.IO.FileAccess.Read);
                musicInfo.AlbumArtBuffer = new Byte[fStram.Length];
                fStram.Read(musicInfo.AlbumArtBuffer, 0, (int)fStram.Length);
                fStram.Close();
              }
            }
          }
          ChangeInfo.AlbumArtBuffer = true;
        }
        ArtWorkAlbum = musicInfo.AlbumArtBuffer;

        if ((_artworkChange & ChangeArtwork.Artist) > 0)
        {
          musicInfo.ArtistArtBuffer = null;

          if (ui_imgSongArtistArt.Source != null)
          {
            memStream = ((this.ui_imgSongArtistArt.Source as BitmapImage).StreamSource as MemoryStream);
            if (memStream != null)
            {
              musicInfo.ArtistArtBuffer = new Byte[memStream.Length];
              musicInfo.ArtistArtBuffer = memStream.ToArray();
            }
            else
            {
              if ((ui_imgSongArtistArt.Source as BitmapImage).UriSource != null)
              {
                FileStream fStram = new FileStream((ui_imgSongArtistArt.Source as BitmapImage).UriSource.LocalPath,
                                                    System.IO.FileMode.Open, System.IO.FileAccess.Read);
                musicInfo.ArtistArtBuffer = new Byte[fStram.Length];
                fStram.Read(musicInfo.ArtistArtBuffer, 0, (int)fStram.Length);
                fStram.Close();
              }
            }
          }
          ChangeInfo.ArtistArtBuffer = true;
        }
        ArtWorkArtist = musicInfo.ArtistArtBuffer;

        if ((_artworkChange & ChangeArtwork.AlbumArtist) > 0)
        {
          musicInfo.AlbumArtistArtBuffer = null;

          if (ui_imgAlbumArtistArt.Source != null)
          {
            memStream = ((this.ui_imgAlbumArtistArt.Source as BitmapImage).StreamSource as MemoryStream);
            if (memStream != null)
            {
              musicInfo.AlbumArtistArtBuffer = new Byte[memStream.Length];
              musicInfo.AlbumArtistArtBuffer = memStream.ToArray();
            }
            else
            {
              if ((ui_imgAlbumArtistArt.Source as BitmapImage).UriSource != null)
              {
                FileStream fStram = new FileStream((ui_imgAlbumArtistArt.Source as BitmapImage).UriSource.LocalPath,
                                                    System.IO.FileMode.Open, System.IO.FileAccess.Read);
                musicInfo.AlbumArtistArtBuffer = new Byte[fStram.Length];
                fStram.Read(musicInfo.AlbumArtistArtBuffer, 0, (int)fStram.Length);
                fStram.Close();
              }
            }
          }
          ChangeInfo.AlbumArtistArtBuffer = true;
        }
        // A user-picked genre file is copied into the genre image folder before GetGenreImage
        // runs, so the reload can find it. Without a pick, the image is looked up by the current
        // combo text.
        if (_userGenreImage != null && _userGenreImage != "")
        {
          ui_imgGenreArt.Source = null;
          SaveGenreImg(_userGenreImage, musicInfo.Genre);
          ArtWorkGenre = GetGenreImage(musicInfo.Genre);
        }
        else
        {
          ArtWorkGenre = GetGenreImage(this.NameGenre);
        }



        // Equalizer and rating changes make the entry count as changed but set no ChangeInfo flag.
        if (ui_cbxEqualizer.SelectedIndex != musicInfo.Equalizer)
        {
          isChange = true;
          musicInfo.Equalizer = ui_cbxEqualizer.SelectedIndex;
        }

        // The rating comes from the UserRating that the star handlers put into the label.
        UserRating rating = ui_lblRating.Content as UserRating;
        if ((rating != null) && (rating.Rating != ((MediaFileInfo)musicInfo).Rating))
        {
          isChange = true;
          ((MediaFileInfo)musicInfo).Rating = rating.Rating;
        }

      }
      // != binds tighter than |, so this reads isChange | (_artworkChange != None). Any touched
      // artwork slot forces a save even when no text changed.
      return isChange | _artworkChange != ChangeArtwork.None;
    }

    /// <summary>
    /// The target is the per-user application data folder plus a fixed GenreImage subfolder, with
    /// the genre name as the file name and no extension. Names that leave the folder or hold a
    /// separator are traced and refused. For example, "Rock" is accepted, while "../x" and "" are
    /// rejected. An existing file is overwritten, and all errors are only traced.
    /// </summary>
    private void SaveGenreImg(String ImagePath, String genreName)
    {
      String strCfgPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
      String _dirPath = strCfgPath + "\\Quavilor\\Kies\\GenreImage\\";
      try
      {

        String targetPath = _dirPath + genreName;
        if (!IsPathInFolder(_dirPath, targetPath))
        {
          Trace.WriteLine("MusicInfoPopup.SaveGenreImg() invalid genre name: " + genreName);
          return;
        }

        if (!Directory.Exists(_dirPath))
        {
          Directory.CreateDirectory(_dirPath);
        }
        File.Copy(ImagePath, targetPath, true);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
      }
    }

    /// <summary>
    /// Both paths are normalised with GetFullPath, and the folder gets a trailing separator. The
    /// file must be longer than the folder, start with it (ignoring case), and have no further
    /// separator, so only direct children pass. For example, with folder C:\A\, the file C:\A\b
    /// passes, C:\A\b\c fails, and C:\A\..\b resolves to C:\b and fails.
    /// </summary>
    private static bool IsPathInFolder(String dirPath, String filePath)
    {
      String fullDir = Path.GetFullPath(dirPath);
      if (!fullDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        fullDir += Path.DirectorySeparatorChar;
      String fullFile = Path.GetFullPath(filePath);
      return fullFile.Length > fullDir.Length
        && fullFile.StartsWith(fullDir, StringComparison.OrdinalIgnoreCase)
        && fullFile.IndexOf(Path.DirectorySeparatorChar, fullDir.Length) < 0;
    }

    private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
    {
      // Cancel discards every change shown in the form. Nothing is written to the entries.
      this.DlgResult = MessageBoxResult.Cancel;
      CloseWindow();
    }

    /// <summary>
    /// Entry point for artwork supplied from outside the popup, such as the load event's handler.
    /// Setting null first forces the control to take the new source. A genre image set here does
    /// not fill _userGenreImage, so it is not copied on save, and album art set here does not tick
    /// ui_cbxAlbumArt.
    /// </summary>
    public void SetImageSource2Ctrl(ImageTypes imgType, ImageSource imgSource)
    {
      if (imgType == ImageTypes.Album)
      {
        ui_imgAlbumArt.Source = null;
        ui_imgAlbumArt.Source = imgSource;
        _artworkChange |= ChangeArtwork.Album;
      }
      if (imgType == ImageTypes.Artist)
      {
        ui_imgSongArtistArt.Source = null;
        ui_imgSongArtistArt.Source = imgSource;
        _artworkChange |= ChangeArtwork.Artist;
      }
      if (imgType == ImageTypes.ArtistAlbum)
      {
        ui_imgAlbumArtistArt.Source = null;
        ui_imgAlbumArtistArt.Source = imgSource;
        _artworkChange |= ChangeArtwork.AlbumArtist;
      }
      if (imgType == ImageTypes.Genre)
      {
        ui_imgGenreArt.Source = null;
        ui_imgGenreArt.Source = imgSource;
        _artworkChange |= ChangeArtwork.Genre;
      }
    }

    /// <summary>
    /// Shared by the album search button and drag-drop. The image is loaded from the file URI, so
    /// GetChangeInfo later reads the bytes back from that path. Ticking ui_cbxAlbumArt makes a
    /// multi-entry save apply it. Decode failures show an error box, and null or empty paths do
    /// nothing.
    /// </summary>
    public void ChangeAlbumArt(string selectFilePath)
    {
      if (!String.IsNullOrEmpty(selectFilePath))
      {
        BitmapImage bmp = new BitmapImage();
        try
        {
          bmp.BeginInit();
          bmp.UriSource = new Uri(selectFilePath);
          bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
          bmp.EndInit();
          ui_imgAlbumArt.Source = bmp;
          _artworkChange |= ChangeArtwork.Album;
          ui_cbxAlbumArt.IsChecked = true;
        }
        catch (Exception)
        {
          WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.IVW_Message_ErrorOpenImage, Res.CMN_Error, MessageBoxOption.OK);
        }
      }
    }

    private void ui_btnSearchAlbumArt_Click(object sender, RoutedEventArgs e)
    {
      // ShowOpenFileDialog returns null on cancel or when the file is not a photo, which
      // ChangeAlbumArt ignores.
      String filepath = ShowOpenFileDialog();
      ChangeAlbumArt(filepath);
    }

    private void ui_btnSearchSongArtistArt_Click(object sender, RoutedEventArgs e)
    {
      String filepath = ShowOpenFileDialog();

      if (filepath != null)
      {
        BitmapImage bmp = new BitmapImage();
        bmp.BeginInit();
        bmp.UriSource = new Uri(filepath);
        bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
        bmp.EndInit();
        ui_imgSongArtistArt.Source = bmp;
        // Marks the artist slot so GetChangeInfo rebuilds its buffer from this file's URI.
        _artworkChange |= ChangeArtwork.Artist;
      }

    }

    private void ui_btnSearchAlbumArtistArt_Click(object sender, RoutedEventArgs e)
    {
      String filepath = ShowOpenFileDialog();

      if (filepath != null)
      {
        BitmapImage bmp = new BitmapImage();
        bmp.BeginInit();
        bmp.UriSource = new Uri(filepath);
        bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
        bmp.EndInit();
        ui_imgAlbumArtistArt.Source = bmp;
        _artworkChange |= ChangeArtwork.AlbumArtist;
      }
    }

    /// <summary>
    /// Besides showing the image, the chosen path is kept so the single-entry save can copy the
    /// file into the genre image folder.
    /// </summary>
    private void ui_btnSearchGenreArt_Click(object sender, RoutedEventArgs e)
    {
      String filepath = ShowOpenFileDialog();

      if (filepath != null)
      {
        BitmapImage bmp = new BitmapImage();
        bmp.BeginInit();
        bmp.UriSource = new Uri(filepath);
        bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
        bmp.EndInit();
        ui_imgGenreArt.Source = bmp;
        _userGenreImage = filepath;
        _artworkChange |= ChangeArtwork.Genre;
      }
    }


    /// <summary>
    /// Returns the chosen file path, or null when the dialog is not confirmed with OK, no file was
    /// chosen, or the file's media type masked with MT_MASK is not a photo. The result is read
    /// right after PopupSubFrame returns.
    /// </summary>
    public String ShowOpenFileDialog()
    {
      String fileExtension = string.Empty;
      FileFormat.Instance.SetFileDialogDefExt(ref fileExtension, EMediaType.MT_PHOTO, EMediaType.MEDIA_TYPE_NORMAL );

      OpenFileWindow _filewindow = new OpenFileWindow();
      _filewindow.MultiSelect = false;
      // The last character of the extension string built by SetFileDialogDefExt is dropped before
      // it is used as the filter.
      _filewindow.Filter = fileExtension.Substring(0, fileExtension.Length - 1);
      _filewindow.FolderSelectable = false;

      MessageBoxFrame mboxFrame = new MessageBoxFrame(_filewindow, Res.CMN_AddFiles);

      WidgetEventAgent.PopupSubFrame(this, mboxFrame, true);

      if (mboxFrame.ReturnMessageBoxResult != MessageBoxResult.OK) return null;

      if (_filewindow.FileName.Length == 0)
        return null;

      {
        EMediaType _mediatype = FileFormat.Instance.RetrieveFileMediaType(_filewindow.FileName);
        EMediaType _type = (_mediatype & EMediaType.MT_MASK);
        if (_type != EMediaType.MT_PHOTO)
        {
          return null;
        }
      }

      return _filewindow.FileName;
    }

    /// <summary>
    /// Clearing the image and setting the flag makes the save store a null buffer, which removes
    /// the album art.
    /// </summary>
    private void ui_btnAlbumArtDel_Click(object sender, RoutedEventArgs e)
    {
      ui_imgAlbumArt.Source = null;
      _artworkChange |= ChangeArtwork.Album;
    }

    private void ui_btnSongArtistArtDel_Click(object sender, RoutedEventArgs e)
    {
      ui_imgSongArtistArt.Source = null;
      _artworkChange |= ChangeArtwork.Artist;
    }

    private void ui_btnAlbumArtistArtDel_Click(object sender, RoutedEventArgs e)
    {
      ui_imgAlbumArtistArt.Source = null;
      _artworkChange |= ChangeArtwork.AlbumArtist;
    }

    /// <summary>
    /// Besides clearing the shown image and any pending pick, this deletes the custom genre file
    /// stored under the first entry's genre name, but only when that path stays directly inside the
    /// genre folder. All exceptions are ignored.
    /// </summary>
    private void ui_btnGenreArtDel_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        _artworkChange |= ChangeArtwork.Genre;
        _userGenreImage = "";

        ui_imgGenreArt.Source = null;
        String strCfgPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
        String _dirPath = strCfgPath + "\\Quavilor\\Kies\\GenreImage\\";

        MusicInfo tmpMusicInfo = (MusicInfo)_musicInfoList[0];

        String genrePath = _dirPath + tmpMusicInfo.Genre;
        if (IsPathInFolder(_dirPath, genrePath) && File.Exists(genrePath))
        {
          File.Delete(genrePath);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Null or empty text gives 0. Otherwise the first case-insensitive match wins, so "rock" finds
    /// "Rock". No match, or an exception such as a null list entry, gives -1.
    /// </summary>
    int ConvertGenreIndex(string genre)
    {
      try
      {
        if (String.IsNullOrEmpty(genre))
        {
          return 0;
        }

        foreach (string item in DNSe30Effecter.GenreList)
        {
          if (item.ToUpper() == genre.ToUpper())
          {
            return DNSe30Effecter.GenreList.IndexOf(item);
          }
        }

      }
      catch (Exception)
      {
      }

      return -1;
    }

    /// <summary>
    /// Keeps only the digits 0-9, so "19a9" becomes "199". Writing Text raises this handler again,
    /// and that second pass finds nothing to strip. It then ticks the year or track checkbox
    /// whenever those boxes hold text, whichever box raised the event.
    /// </summary>
    private void CheckValidInput(object sender, TextChangedEventArgs e)
    {
      string tmpStr = (e.Source as TextBox).Text;
      string newStr = "";
      if (tmpStr.Length > 0)
      {
        foreach (char c in tmpStr)
        {
          if (c >= '0' && c <= '9')
            newStr += c;
        }
      }
      TextBox tbx = e.Source as TextBox;
      tbx.Text = newStr;

      if (ui_tbxYear.Text.Length > 0)
      {
        if (!ui_cbxYear.IsChecked.Value) ui_cbxYear.IsChecked = true;
      }
      if (ui_tbxTrackNo.Text.Length > 0 || ui_tbxDiscNo.Text.Length > 0)
      {
        if (!ui_cbxTrack.IsChecked.Value) ui_cbxTrack.IsChecked = true;
      }
    }
    /// <summary>
    /// These TextChanged handlers tick a field's checkbox as soon as it holds text, so typed edits
    /// are applied in multi-entry mode. Clearing the text never unticks the box.
    /// </summary>
    private void ui_tbxSong_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxSong.IsChecked.Value) ui_cbxSong.IsChecked = true;
      }
    }

    private void ui_tbxArtist_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxArtist.IsChecked.Value) ui_cbxArtist.IsChecked = true;
      }
    }

    private void ui_tbxAlbumartist_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxAlbumartist.IsChecked.Value) ui_cbxAlbumartist.IsChecked = true;
      }
    }

    private void ui_tbxAlbum_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxAlbum.IsChecked.Value) ui_cbxAlbum.IsChecked = true;
      }
    }

    private void ui_tbxComposer_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxComposer.IsChecked.Value) ui_cbxComposer.IsChecked = true;
      }
    }

    private void ui_comboGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Only entries past index 0 tick the genre box. Index 0 and typed text leave it unchanged.
      if (ui_comboGenre.SelectedIndex > 0)
      {
        if (!ui_cbxGenre.IsChecked.Value) ui_cbxGenre.IsChecked = true;
      }
    }
    private void ui_tbxComment_TextChanged(object sender, TextChangedEventArgs e)
    {
      string newStr = (e.Source as TextBox).Text;

      if (newStr.Length > 0)
      {
        if (!ui_cbxComment.IsChecked.Value) ui_cbxComment.IsChecked = true;
      }
    }

    private void StarHolder_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // A click commits the star under the pointer. Dragging with the left button held previews
      // ratings through the same method.
      this.OnStarHolderValueChanged(sender, true);
    }

    private void StarHolder_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        this.OnStarHolderValueChanged(sender, false);
      }
    }

    private void OnStarHolderValueChanged(object sender, bool IsSet)
    {
      // Each star image's DataContext holds its star count, which is parsed as an int. A new
      // UserRating replaces the label content each time.
      int starRatingSelIndex = int.Parse((sender as Image).DataContext.ToString());
      Trace.WriteLine("Rating Chang : " + starRatingSelIndex.ToString());

      UserRating rating = new UserRating();
      rating.Rating = starRatingSelIndex;
      ui_lblRating.Content = rating;
    }

    /// <summary>
    /// Only the first dropped file is checked. It must be a photo by media type. filePath is set
    /// even when the check fails.
    /// </summary>
    private bool IsImageFile(DragEventArgs e, out string filePath)
    {
      filePath = string.Empty;

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] fileList = e.Data.GetData(DataFormats.FileDrop, true) as string[];
        if ((fileList != null) && (fileList.Length > 0))
        {
          filePath = fileList[0];

          EMediaType _mediatype = FileFormat.Instance.RetrieveFileMediaType(filePath);
          EMediaType _type = (_mediatype & EMediaType.MT_MASK);
          if (_type == EMediaType.MT_PHOTO)
          {
            return true;
          }
        }
      }

      return false;
    }

    private void AlbumArt_Drop(object sender, DragEventArgs e)
    {
      string filePath = string.Empty;

      if (IsImageFile(e, out filePath))
      {
        if (filePath.Length > 0)
          ChangeAlbumArt(filePath);
      }

      // The drop is marked handled whether or not the file was accepted.
      e.Handled = true;
    }

    /// <summary>
    /// Copy is shown for photo files and None for anything else. Handled is set in both cases so
    /// other drag handling does not override the effect shown.
    /// </summary>
    private void AlbumArt_PreviewDragOver(object sender, DragEventArgs e)
    {
      string filePath = string.Empty;

      if (IsImageFile(e, out filePath))
      {
        e.Effects = DragDropEffects.Copy;
        e.Handled = true;
      }
      else
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
      }
    }

    private void ui_tclMusicInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The info button is shown only on the first tab, for a single entry, when the owner is the
      // music manager. Every other tab hides it.
      this.ui_btnMusicInfo.Visibility = Visibility.Hidden;
      if (ui_tclMusicInfo.SelectedIndex == 0)
      {
        if (_isMultiSelect == false && _isOwnerIsMusicManager == true)
        {
          this.ui_btnMusicInfo.Visibility = Visibility.Visible;
        }
      }
    }

    private void ui_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      try
      {
        // Context menus opened from inside a scrollbar are suppressed by finding a ScrollBar
        // ancestor of the source. Errors from the search are ignored.
        ScrollBar scrollBar = VisualTreeSearch.FindByParentType((DependencyObject)e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
        if (scrollBar != null)
        {
          e.Handled = true;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Holds the star count shown in ui_lblRating, which GetChangeInfo compares with the entry's
    /// stored rating.
    /// </summary>
    public class UserRating
    {
      public int Rating { get; set; }
    }


  }
}
