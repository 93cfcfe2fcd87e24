namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// ExpandedEvent delegate. Generalized EvenArgs class added at Common.cs
    /// </summary>
    public delegate void ExpandedEventHandler(object sender, ModeChangedEventArgs args);

    // 페이지이동타입
    public enum GoPageType
    {
        NonSecurePage,                  // NonSecurePage.xaml
        SecurePage                      // SecurePage.xaml
    }

    //결제방법
    public enum PaymentMethod
    {
        Cash,
        Point
    };

    // 창타입
    public enum WindowType
    {
        LayerWindow,
        SingleBorderWindow,
        ThreeDBorderWindow,
        ToolWindow,
    }

    // 다운로드 파일 타입
    public enum DownloadType
    {
        Music,
        Video,
        MusicVideo,
        AudioBook,
        Game,
        LiveBell,
        Ring,
        Bell
    }

    // 다운로드 종류
    public enum DownloadKind
    {
        Normal,

        Album,

        //하단('좋은음악')의 경우만 적용
        RecommendAlbum,

        //Bell 관련
        Bell
    }

    // Purchase 타입
    public enum PurchaseType
    {
        Normal,             // 다운로드/구매
        Savebox,            // 보관함 구매
        CartDownload        // 장바구니에서 다운로드
    }

    // 보관함 타입
    public enum SaveboxType
    {
        Period,             // 기간
        NonDrm,
        DrmPermanent,
        MultiMedia
    }

    // GreenStar 연동 이벤트명
    public enum PRIVINIXEventName
    {
        Downlaod,
        Playback,
        StopPlayback,
        GoToPage,
        ChangeUserInfo,
        LoginCheck,
        AdultCheck,
        GetUserInfo,
        DeviceUnRegistry,
        MVFullScreen,
        BellTransfer,
        IsSupportBell
    }

    //Item type : 결제 팝업창에서 다운로드할 유형(곡, 음악, 동영상 등)에 따라 창제목이 달라짐
    public enum ITEM_TYPE
    {
        SONG,
        ALBUM,
        RECOMMENDALBUM,
        MUSICVIDEO,
        VIDEO,
        LIVEBELL,
        RING,
        BELL
    };

    //클릭한 버튼 종류
    public enum ButtonType
    {
        yes,
        close,
        join,
        link,
        payment,
        charge,
        confirm
    }
}
