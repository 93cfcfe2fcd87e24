#region Using Directives

using System;

#endregion

namespace CalleVex.Widget.CDRip
{
	#region Enum define

  public enum CDTextType
  {
    /** Artist **/
    Artist = 0,
    /** Title **/
    Title = 1
  }

  public enum CancelReason
  {
    /** USER **/
    User = 0,
    /** TRAYOUT **/
    TrayOut = 1,
    /** DISCONNECTED **/
    Disconnected,
    /** FAIL **/
    Fail,
    /** INITIALIZE: no grab cancelled yet **/
    Initialize
  }

  public enum SearchMode
  {
    /** NONE **/
    None = 0,
    /** SEARCH **/
    Search = 1,
    /** COMPLETE **/
    Complete = 2,
    /** FAIL **/
    Fail = 3
  }

  public enum RippState
  {
    /** NONE **/
    None,
    /** NODISC **/
    NoDisc,
    /** DISCLOADING **/
    DiscLoading,
    /** DISCLOADED **/
    DiscLoaded,
    /** AMG DB Loading **/
    AMGLoading,
    /** AMG DB Load Success **/
    AMGLoadSuccess,
    /** AMG DB Load Fail **/
    AMGLoadFail
  }

  /// <summary>
  /// ERROR is -1 and SUCCESS 0; the rest follow in order, so inserting a member shifts their
  /// values.
  /// </summary>
  public enum RippStatus
  {
    /** ERROR **/
    ERROR=-1,

    /** SUCCESS **/
    SUCCESS=0,

    /** RIPPING **/
    RIPPING,

    /** CANCEL **/
    CANCEL,

    /** Ready **/
    READY,
  }

  internal enum DiscRippingUIStatus
  {
    DiscRipping,
    DiscSuccess,
    DiscStop,
    DiscFail
  }

  public enum FileNameType
  {
    /** Album Artist **/
    AlbumArtist = 0,
    /** Track Artist **/
    TrackArtist,
    /** Album Title **/
    AlbumTitle,
    /** Track Number **/
    TrackNo,
    /** Title **/
    Title,
    /** Genre **/
    Genre,
    /** Bitrate **/
    Bitrate
  }

  /// <summary>
  /// Values are bitrates in kbps, so the numeric value can be used directly as the encoder bitrate.
  /// </summary>
  public enum MusicQuality
  {
    /** LOW **/
    LOW = 128,
    /** NORMAL **/
    NORMAL = 192,
    /** HIGH1 **/
    HIGH1 = 256,
    /** HIGH2 **/
    HIGH2 = 320
  }

  public enum ResultCode
  {
    /** SUCCESS **/
    SUCCESS = 0,

    /** FAILED **/
    FAILED = 1,
  }

  /// <summary>
  /// Values are stored or compared by number; keep the existing numbers when adding members.
  /// </summary>
  public enum Delimiter
  {
    /** None **/
    None = 0,
    /** Sapce **/
    Sapce = 1,
    /** Dash **/
    Dash = 2,
    /** Period **/
    Period = 3,
    /** Underscore **/
    Underscore = 4
  }

	/// <summary>
	/// Values follow column order; reordering members changes column indexes.
	/// </summary>
	public enum ColumnType
  {
    /** Track No **/
    Track = 0,
    /** Track Title **/
    Title,
    /** Track Artist **/
    Artist,
    /** Track Play Time **/
    Time
  }

  /// <summary>
  /// Numbering is implicit from zero, so the order must stay fixed for stored selections.
  /// </summary>
  public enum MusicType
  {
    /** Mp3 **/
    MP3 = 0,
    /** OGG **/
    OGG,
    /** Wav **/
    WAV,
    /** WMA **/
    WMA,
    /** AAC **/
    AAC,
    /** mp3 high quality **/
    MP3HD
  }

  public enum DiscState
  {
    /** No disc **/
    NoDisc = 0,
    /** Audio CD **/
    AudioCD,
    /** No Audio CD **/
    NoAudioCD
  }

  public enum DeviceStatus
  {
    /** 능동 상태 **/
    Active = 0,
    /** 비능동 상태 **/
    Disabled
  }

  public enum MediumStatus
  {
    /** Medium이 장착됨 **/
    Inserted = 0,
    /** Medium이 장착되지 않음 **/
    Empty
  }
	#endregion
}
