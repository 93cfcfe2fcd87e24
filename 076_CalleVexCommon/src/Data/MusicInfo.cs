using System;
using System.Collections.Generic;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// 音楽情報クラス
    /// </summary>
    public class MusicInfo : MediaFileInfo
    {
        /// <summary>
        /// 歌詞の有無
        /// </summary>
        public bool HasLyrics { get; set; }
        /// <summary>
        /// 読み取り専用フラグ
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// -1 means the song has no database row yet; both constructors set it again, so a new
        /// instance never starts with another value.
        /// </summary>
        public long dbID = -1;

        /// <summary>
        /// 曲名
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// アルバム名
        /// </summary>
        public string Album { get; set; }
        /// <summary>
        /// アーティスト名
        /// </summary>
        public string Artist { get; set; }
        /// <summary>
        /// ジャンル
        /// </summary>
        public string Genre { get; set; }
        /// <summary>
        /// 作曲者
        /// </summary>
        public string Composer { get; set; }
        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 歌詞
        /// </summary>
        public string Lyrics { get; set; }
        /// <summary>
        /// アルバム・アーティスト
        /// </summary>
        public string AlbumArtist { get; set; }
        /// <summary>
        /// トラック番号
        /// </summary>
        public int TrackNo { get; set; }
        /// <summary>
        /// 合計トラック数
        /// </summary>
        public int TotalTrack { get; set; }
        /// <summary>
        /// ディスク
        /// </summary>
        public int DiscNum { get; set; }
        /// <summary>
        /// 作成年
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// サンプリング周波数
        /// </summary>
        public float SampleRate { get; set; }
        /// <summary>
        /// ビットレート
        /// </summary>
        public int Bitrate { get; set; }
        /// <summary>
        /// 再生時間(1000 == 1sec)
        /// </summary>
        public long PlayLength { get; set; }

        /// <summary>
        /// VBRフラグ
        /// </summary>
        public bool IsVBR { get; set; }
        /// <summary>
        /// チャンネル数
        /// </summary>
        public int StreamChannelCount { get; set; }
        /// <summary>
        /// BPM
        /// </summary>
        public int BPM { get; set; }

        public string GracenoteTagID { get; set; }

        /// <summary>
        /// 楽曲イメージのパス
        /// </summary>
        public string AlbumArtPath { get; set; }

        /// <summary>
        /// 楽曲アルバムアーティストのパス
        /// </summary>
        public string AlbumArtistArtPath { get; set; }

        /// <summary>
        /// 楽曲アーティストのパス
        /// </summary>
        public string ArtistArtPath { get; set; }

        /// <summary>
        /// ジャンルイメージのパス
        /// </summary>
        public string GenreArtPath { get; set; }

        /// <summary>
        /// 楽曲イメージの表示用アルバム名
        /// </summary>
        public string PreviewAlbumName;

        /// <summary>
        /// 楽曲イメージの表示用アーティス名
        /// </summary>
        public string PreviewArtistName;

        /// <summary>
        /// 楽曲イメージの表示用ジャンル名
        /// </summary>
        public string PreviewGenreName;

        /// <summary>
        /// 楽曲アルバムの見本画像データの格納場所
        /// </summary>
        public byte[] AlbumArtBuffer;

        /// <summary>
        /// 楽曲アルバムアーティストの見本画像データの格納場所
        /// </summary>
        public byte[] AlbumArtistArtBuffer;

        /// <summary>
        /// 楽曲アーティストの見本画像データの格納場所
        /// </summary>
        public byte[] ArtistArtBuffer;

        /// <summary>
        /// 最後に再生した日付
        /// </summary>
        public string DateLastPlayed { get; set; }
        /// <summary>
        /// 再生回数
        /// </summary>
        public int PlayCount { get; set; }
        /// <summary>
        /// JukeboxとCD焼くの再生情報の統合
        /// </summary>
        /// JukeboxChannel
        public int MoodType { get; set; }
        /// <summary>
        /// Theme, Volume, Equalizer and EqualizerName have no defaults here, so unset numbers read
        /// 0 and the name reads null.
        /// </summary>
        public int Theme { get; set; }          // VSBMetadata ThemeIDプロパティ(.mkx,.avx,.r2f対応)
        public int Volume { get; set; }
        public int Equalizer { get; set; }
        public string EqualizerName { get; set; }

        #region ストリーミングインタフェースで扱う情報群
        /// <summary>
        ///An integer (dollars) displayed price of the file.
        /// </summary>
        public Int32 Price { get; set; }
        /// <summary>
        /// The streaming values below are not set by any constructor; strings stay null and numbers
        /// 0 until the store data fills them.
        /// </summary>
        public Int32 NonDRMPrice { get; set; }
        public string SongID { get; set; }
        public string AlubmID { get; set; }
        public string AlubmArtistID { get; set; }
        public string ArtistID { get; set; }
        public string LyricsURL { get; set; }
        /// <summary>
        /// Kept as text rather than bool, so callers compare the string value; null means not
        /// supplied.
        /// </summary>
        public string IsLimitedSong { get; set; }
        public string DatePublished { get; set; }
        //for preview delete button.
        public Boolean IsLicenseExpired { get; set; }
        /// <summary>
        /// NonDRM and AllLifeDRM are integers, not bools, and start at 0.
        /// </summary>
        public Int32 NonDRM { get; set; }
        public Int32 AllLifeDRM { get; set; }
        #endregion


        /// <summary>
        /// ArtistTab情報
        /// </summary>
        public ArtistInfo ArtistSubInfo { get; set; }


        /// <summary>
        /// アルバム情報(ArtistTab用)
        /// </summary>
        public IList<AlbumInfo> Albums { get; set; }

        /// <summary>
        /// Rich情報クラスオブジェクト
        /// </summary>
        public RichInfo RichInfoData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MusicInfo()
        {
            // -1 marks track number, total tracks and year as unknown, since 0 could be a read
            // value; code that shows or sorts these must treat -1 as missing.
            this.TrackNo = -1;
            this.TotalTrack = -1;
            this.Year = -1;

            // Preview tracks are built without this constructor, so their text fields may be null
            // rather than empty; callers handling previews must check for null.
            this.IsLicenseExpired = false;

            //for preview tracks, don't use this constructor
            this.Title = String.Empty;
            this.Album = String.Empty;
            this.Artist = String.Empty;
            this.Genre = String.Empty;
            this.Composer = String.Empty;
            this.Comment = String.Empty;
            this.Lyrics = String.Empty;
            this.AlbumArtist = String.Empty;
            // Every instance made by a constructor gets its own RichInfo, so RichInfoData is never
            // null straight after construction and can be filled in without a check.
            this.RichInfoData = new RichInfo();
            this.dbID = -1;
            // The preview names are public fields, not properties, so binding that needs
            // properties will not see them; they start empty here.
            this.PreviewAlbumName = String.Empty;
            this.PreviewArtistName = String.Empty;
            this.PreviewGenreName = String.Empty;
            //for preview tracks, above is not applied
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filePath">ファイルフルパス</param>
        public MusicInfo(string filePath)
            : base(filePath)
        {
            this.TrackNo = -1;
            this.TotalTrack = -1;
            this.Year = -1;

            this.Title = String.Empty;
            this.Album = String.Empty;
            this.Artist = String.Empty;
            this.Genre = String.Empty;
            this.Composer = String.Empty;
            this.Comment = String.Empty;
            this.Lyrics = String.Empty;
            this.AlbumArtist = String.Empty;
            // Title defaults to the file name without extension only when the base class gives a
            // non-empty FileName; otherwise it stays empty, and tag reading may overwrite it
            // later.
            if (this.FileName.Length > 0)
            {
                // The extension is cut at the last dot only, so "a.b.mp3" gives "a.b" and ".mp3"
                // gives an empty title; a name with no dot is used whole.
                if (this.FileName.LastIndexOf('.') >= 0)
                {
                    this.Title = this.FileName.Substring(0, this.FileName.LastIndexOf('.'));
                }
                else
                {
                    this.Title = this.FileName;
                }
            }
            // As in the parameterless constructor, RichInfoData and the preview names start
            // non-null for file-based songs as well.
            this.RichInfoData = new RichInfo();
            this.dbID = -1;
            this.PreviewAlbumName = String.Empty;
            this.PreviewArtistName = String.Empty;
            this.PreviewGenreName = String.Empty;
        }

        /// <summary>
        /// 曲名を返す
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the title, which may be empty but not null after either constructor, so list
            // displays never show the type name.
            return Title;
        }
    }


    /// <summary>
    /// オンライン情報クラス
    /// </summary>
    public class RichInfo
    {
        /// <summary>
        /// No constructor sets any value in RichInfo, so every string and artwork array starts null
        /// and every number 0; readers must check for null.
        /// </summary>
        public Int32 DBLinkID { get; set; }
        public Int32 MusicNID { get; set; }


        /// <summary>
        /// AMG tag ID
        /// </summary>
        public string TrackAMGId { get; set; }

        #region Album Information
        public string AlbumTitle { get; set; }
        public string AlbumArtist { get; set; }
        public string AlbumReleaseDate { get; set; }
        public string AlbumLabel { get; set; }
        public Int32 AlbumRating { get; set; }
        public string AlbumGenre { get; set; }
        public string AlbumCredits { get; set; }
        /// <summary>
        /// Artwork arrays and their Uri fields are set apart from each other; either may be present
        /// without the other.
        /// </summary>
        public byte[] AlbumArtwork { get; set; }
        public string AbumAMGId { get; set; }
        public string AlbumArtworkUri { get; set; }
        #endregion

        #region Artist Information
        public string ArtistName { get; set; }
        public string ArtistMembers { get; set; }
        public string ArtistActiveYear { get; set; }
        public string ArtistBrith { get; set; }
        public string ArtistDeath { get; set; }
        public string ArtistGenre { get; set; }
        public string ArtistStyles { get; set; }
        public byte[] ArtistArtwork { get; set; }
        public string ArtistAMGId { get; set; }
        public string ArtistArtworkUri { get; set; }
        #endregion

        /// <summary>
        /// Left empty so all members keep their default values.
        /// </summary>
        public RichInfo()
        {
        }
    }


    /// <summary>
    /// 曲情報クラス
    /// </summary>
    public class TrackInfo
    {
        /// <summary>
        /// 曲名
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// トラックID
        /// </summary>
        public string TrackId { get; set; }

        /// <summary>
        /// アーティスト名
        /// </summary>
        public string ArtistName { get; set; }

        /// <summary>
        /// アーティスト画像URI
        /// </summary>
        public string ArtistImageUrl { get; set; }

        /// <summary>
        /// アーティストID
        /// </summary>
        public string ArtistId { get; set; }

        /// <summary>
        /// ジャンル
        /// </summary>
        public string Genre { get; set; }

        /// <summary>
        /// 作曲者
        /// </summary>
        public string Composers { get; set; }

        /// <summary>
        /// 再生可能かどうか
        /// </summary>
        public bool IsMatched { get; set; }

        /// <summary>
        /// 購入可能かどうか
        /// </summary>
        public bool IsBuy { get; set; }

        /// <summary>
        /// 何番目の曲か
        /// </summary>
        public int Number { get; set; }

        public TrackInfo()
        {
            // Text fields start empty so list views can bind them without null checks;
            // ArtistImageUrl is included here, unlike in AlbumInfo.
            Title = "";
            TrackId = "";
            ArtistName = "";
            ArtistId = "";
            Genre = "";
            Composers = "";
            ArtistImageUrl = "";

            // A new track is neither playable nor buyable until the store data says so; Number
            // starts at 0.
            IsMatched = false;
            IsBuy = false;
        }
    }

    /// <summary>
    /// アルバム情報クラス
    /// </summary>
    public class AlbumInfo
    {
        /// <summary>
        /// アルバムID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// アルバムタイトル
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// アルバム画像URI
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// アーティスト画像URI
        /// </summary>
        public string ArtistImageUrl { get; set; }

        /// <summary>
        /// アーティスト名
        /// </summary>
        public string Performer { get; set; }

        /// <summary>
        /// アーティストID
        /// </summary>
        public string PerformerId { get; set; }

        /// <summary>
        /// 公開日
        /// </summary>
        public string ReleaseDate { get; set; }

        /// <summary>
        /// レーベル名
        /// </summary>
        public string LabelText { get; set; }

        /// <summary>
        /// レーティング
        /// </summary>
        public int Rating { get; set; }

        /// <summary>
        /// ジャンル
        /// </summary>
        public string Genre { get; set; }

        /// <summary>
        /// クレジット
        /// </summary>
        public string Credits { get; set; }

        /// <summary>
        /// レビュー
        /// </summary>
        public string Review { get; set; }

        /// <summary>
        /// 曲の総数
        /// </summary>
        public int TotalTrack { get; set; }

        /// <summary>
        /// 選択した曲
        /// </summary>
        public int SelectTrack { get; set; }

        /// <summary>
        /// 何枚目のCDか
        /// </summary>
        public int DiscNum { get; set; }

        /// <summary>
        /// トラック情報を表示するか
        /// </summary>
        public bool ShowTracks { get; set; }

        /// <summary>
        /// 収録曲
        /// </summary>
        public IList<TrackInfo> Tracks { get; set; }

        /// <summary>
        /// 同アーティスト類似アルバム
        /// </summary>
        public IList<AlbumInfo> Similar { get; set; }

        public AlbumInfo()
        {
            // ArtistImageUrl and PerformerId are not set and stay null; Tracks and Similar also
            // stay null, so callers must create the lists before adding to them.
            Id = "";
            Title = "";
            ImageUrl = "";
            Performer = "";
            ReleaseDate = "";
            LabelText = "";
            Genre = "";
            Credits = "";
            Review = "";

            // Track lists are hidden by default; TotalTrack, SelectTrack, DiscNum and Rating start
            // at 0, not the -1 used in MusicInfo.
            ShowTracks = false;
        }
    }

    /// <summary>
    /// アーティスト情報クラス
    /// </summary>
    public class ArtistInfo
    {
        /// <summary>
        /// アーティストID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// アーティスト名
        /// </summary>
        public string ArtistName { get; set; }

        /// <summary>
        /// アーティストの画像URI
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// グループメンバー
        /// </summary>
        public string GroupMembers { get; set; }

        /// <summary>
        /// 活動期間
        /// </summary>
        public string ActiveYears { get; set; }

        /// <summary>
        /// 誕生年
        /// </summary>
        public string Birth { get; set; }

        /// <summary>
        /// 死亡年
        /// </summary>
        public string Death { get; set; }

        /// <summary>
        /// 出生地
        /// </summary>
        public string BirthPlace { get; set; }

        /// <summary>
        /// ジャンル
        /// </summary>
        public string Genre { get; set; }

        /// <summary>
        /// スタイル
        /// </summary>
        public string Styles { get; set; }

        /// <summary>
        /// バイオグラフィー
        /// </summary>
        public string Biography { get; set; }

        /// <summary>
        /// 作品
        /// </summary>
        public IList<AlbumInfo> Albums { get; set; }

        /// <summary>
        /// 影響を受けたアーティスト
        /// </summary>
        public IList<ArtistInfo> Influences { get; set; }

        /// <summary>
        /// フォロワー
        /// </summary>
        public IList<ArtistInfo> Followers { get; set; }

        public ArtistInfo()
        {
            // Death and BirthPlace are not set and stay null, unlike the other text fields;
            // Albums, Influences and Followers also stay null until assigned.
            Id = "";
            ArtistName = "";
            ImageUrl = "";
            GroupMembers = "";
            ActiveYears = "";
            Birth = "";
            Genre = "";
            Styles = "";
            Biography = "";
        }
    }
}
