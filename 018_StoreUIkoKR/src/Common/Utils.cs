/*
 * Gathers static helpers used across the store screens. Most of them build a StoreEventArgs with a
 * name from GetPRIVINIXEventName and string parameters from the Get... converters, then hand it to
 * StoreUI.GenerateEvent. The ones that return a value read a field of that same args object
 * afterwards, so they depend on the event being handled before GenerateEvent returns. The
 * StringToXmlElement overloads parse billing XML, and one of them fetches it through the native
 * GetPage call; RefreshChangeUserInfo feeds that fetch into a ChangeUserInfo event. The rest are
 * WPF helpers: attached properties that pass edge-of-scroll wheel input to a parent and copy
 * paging values into shared static fields, plus visual tree search, sorting, animation, image
 * loading and popup framing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;

using Microsoft.Win32;
using StoreUI_ko_KR.WindowControl;
using StoreUI_ko_KR.Common;
using StoreUI_ko_KR.Properties;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Common;
using CalleVex.Common.Resources;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// Every member is static; the type also serves as owner of the three attached properties
    /// registered below.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Native export that fetches the given URL and writes a pointer to the resulting text into
        /// data; callers turn it into a string with Marshal.PtrToStringAuto, which reads up to the
        /// first null character.
        /// </summary>
        [DllImport("StoreUI_ko_Http.dll", EntryPoint = "GetPage", CharSet = CharSet.Auto)]
        public static extern void GetPage(string url, out System.IntPtr data);

        #region Public methods

        /// <summary>
        /// Takes the control's command bindings out until it is loaded again, so an unloaded control
        /// handles no routed commands and a reloaded one has them back.
        /// </summary>
        public static void ClearCommandBindingsUntilLoaded(FrameworkElement control)
        {
            // The bindings are copied into an array before Clear because those saved instances are
            // what Loaded puts back; an empty collection gives an empty array and a restore that
            // adds nothing.
            CommandBinding[] saved = new CommandBinding[control.CommandBindings.Count];
            control.CommandBindings.CopyTo(saved, 0);
            control.CommandBindings.Clear();
            // restore is declared null first so the anonymous method can refer to itself and
            // unsubscribe; the first Loaded after this call restores the bindings and detaches, so
            // later reloads do nothing more.
            RoutedEventHandler restore = null;
            restore = delegate
            {
                control.Loaded -= restore;
                control.CommandBindings.AddRange(saved);
            };
            control.Loaded += restore;
        }

        /// <summary>
        /// Attached bool, default false; RaiseMouseWheelEvent_Changed hooks the preview wheel
        /// handler on any ScrollViewer it is set on, and that handler passes wheel input to the
        /// parent when the viewer cannot scroll any further.
        /// </summary>
        public static readonly DependencyProperty RaiseMouseWheelEventProperty = DependencyProperty.RegisterAttached("RaiseMouseWheelEvent", typeof(bool), typeof(Utils), new FrameworkPropertyMetadata(false, RaiseMouseWheelEvent_Changed));

        /// <summary>
        /// Depth-first search in visual child order: each child is tested and then searched through
        /// before its next sibling, so the first match in that order wins. A null start or no match
        /// returns default, which is null because the constraint allows only reference types.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    if ((child != null) && (child is childItem))
                    {
                        return (childItem)child;
                    }

                    // A non-matching child is searched before its siblings, so a match deep under
                    // child 0 is returned ahead of a direct match at child 1.
                    childItem childOfChild = FindVisualChild<childItem>(child);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return default(childItem);
        }

        #region PRIVINIX Event Call
        #region Event Agent

        /// <summary>
        /// Both paging properties default to int.MinValue, which PagePropertyChangedCallback treats
        /// as no value, so only explicitly set values reach the static fields below.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.RegisterAttached("CurrentPage", typeof(int), typeof(Utils), new FrameworkPropertyMetadata(int.MinValue, PagePropertyChangedCallback));
        public static readonly DependencyProperty DataPerPageProperty = DependencyProperty.RegisterAttached("DataPerPage", typeof(int), typeof(Utils), new FrameworkPropertyMetadata(int.MinValue, PagePropertyChangedCallback));

        /// <summary>
        /// Shared by every element: the callback writes here for whichever element last set
        /// CurrentPage or DataPerPage, so only one paging state exists at a time. It starts at page
        /// 1 and 0 items per page.
        /// </summary>
        public static int nCurrentPage = 1;
        public static int nDataPerPage = 0;

        /// <summary>
        /// 음원을 다운로드 할 수 있는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="type">다운로드 타입</param>
        /// <param name="contentIDList">콘텐츠 ID</param>
        /// <param name="downCount">MV일 경우 다운로드 가능한 카운트</param>
        public static void DownloadItem(object sender, DownloadType type, string contentIDList, int downCount)
        {
            // Plain download of the Normal kind; the call falls through to the fullest overload,
            // picking up the Normal purchase and NonDrm savebox defaults on the way.
            DownloadItem(sender, type, DownloadKind.Normal, contentIDList, downCount);
        }

        /// <summary>
        /// One selected item: the count is 1.
        /// </summary>
        public static void DownloadItem(object sender, DownloadType type, DownloadKind kind, string contentIDList)
        {
            // Goes through the overload that adds the Normal purchase and NonDrm savebox defaults.
            DownloadItem(sender, type, kind, contentIDList, 1);
        }

        public static void DownloadItem(object sender, DownloadType type, DownloadKind kind, PurchaseType pType, SaveboxType sType, string contentIDList)
        {
            // Keeps the caller's purchase and savebox types and fixes the count at 1.
            DownloadItem(sender, type, kind, pType, sType, contentIDList, 1);
        }

        public static void DownloadItem(object sender, DownloadType type, DownloadKind kind, string contentIDList, int downCount)
        {
            DownloadItem(sender, type, kind, PurchaseType.Normal, SaveboxType.NonDrm, contentIDList, downCount);
        }

        /// <summary>
        /// Every download overload ends here. Param1 carries the ID list unchanged, Param2 to
        /// Param5 the converted type, purchase, savebox and kind names, and Param6 the count as an
        /// int rather than text. Example: DownloadItem(s, DownloadType.Video, "123", 2) sends
        /// "123", Video, Normal, NonDrm, Normal and 2.
        /// </summary>
        public static void DownloadItem(object sender, DownloadType type, DownloadKind kind, PurchaseType pType, SaveboxType sType, string contentIDList, int downCount)
        {
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.Downlaod);

            args.Param1 = contentIDList;
            args.Param2 = GetDownloadType(type);
            args.Param3 = GetPurchaseType(pType);
            args.Param4 = GetSaveboxType(sType);
            args.Param5 = GetDownloadKind(kind);
            args.Param6 = downCount;          

            StoreUI.GenerateEvent(sender, args);
        }

        /// <summary>
        /// 음원을 재생 할 수 있는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="order">재생 순서</param>
        /// <param name="id">음원 ID</param>
        public static void PlaybackItem(object sender, string order, string id)
        {
            // Defaults the kind to Album, while the long overloads default to Normal.
            PlaybackItem(sender, order, id, DownloadKind.Album);
        }

        public static void PlaybackItem(object sender, string order, string id, DownloadKind kindType)
        {
            // Only id, order and kind carry data; the empty strings leave the other event
            // parameters unset in the last overload.
            PlaybackItem(sender, id, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, string.Empty, string.Empty, order, string.Empty,
                        kindType);
        }

        /// <summary>
        /// 음원을 재생하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="id">음원 ID</param>
        /// <param name="streamingUrl">음원 경로</param>
        /// <param name="lyricUrl">가사 경로</param>
        /// <param name="albumImageUrl">앨범 이미지 경로</param>
        /// <param name="songTitle">곡명</param>
        /// <param name="songArtist">곡의 가수명</param>
        /// <param name="albumID">앨범 ID</param>
        /// <param name="adultYn">성인곡 여부</param>
        /// <param name="artistID">아티스드 ID</param>
        public static void PlaybackItem(object sender, string id, string streamingUrl, string lyricUrl,
            string albumImageUrl, string songTitle, string songArtist, string albumID, string adultYn, string artistID)
        {
            // Fixes order as the literal text "NULL", which is not empty and so is always sent as
            // Param11, and uses the Normal kind.
            PlaybackItem(sender, id, streamingUrl, lyricUrl, albumImageUrl, songTitle, songArtist, albumID, artistID,
                        "NULL", adultYn, DownloadKind.Normal);
        }

        public static void PlaybackItem(object sender, string id, string streamingUrl, string lyricUrl,
            string albumImageUrl, string songTitle, string songArtist, string albumID, string artistID,
            string adultYn, DownloadKind kindType)
        {
            // Same as the overload above, but keeps the caller's kind.
            PlaybackItem(sender, id, streamingUrl, lyricUrl, albumImageUrl, songTitle, songArtist, albumID, artistID,
                        "NULL", adultYn, kindType);
        }

        /// <summary>
        /// The parameter slots are fixed: Param5 holds the kind and Param6 is never set here, so
        /// the song, album and artist data start at Param7.
        /// </summary>
        public static void PlaybackItem(object sender, string id, string streamingUrl, string lyricUrl,
            string albumImageUrl, string songTitle, string songArtist, string albumID, string artistID, string order, string adultYN,
            DownloadKind kindType)
        {
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.Playback);

            args.Param1 = id; //음원의 ID 값 전달. (변경 불가)

            // An empty string leaves its parameter unset, so the handler can tell a missing value
            // from a given one; a null argument passes the check and is assigned.
            if (streamingUrl != string.Empty) args.Param2 = streamingUrl;
            if (lyricUrl != string.Empty) args.Param3 = lyricUrl;

            if (albumImageUrl != string.Empty) args.Param4 = albumImageUrl;

            if (songTitle != string.Empty) args.Param7 = songTitle;
            if (songArtist != string.Empty) args.Param8 = songArtist;

            if (albumID != string.Empty) args.Param9 = albumID;

            if (artistID != string.Empty) args.Param10 = artistID;

            if (order != string.Empty) args.Param11 = order;
            if (adultYN != string.Empty) args.Param12 = adultYN;

            // Set after the optional fields; the kind is always sent.
            args.Param5 = GetDownloadKind(kindType);

            StoreUI.GenerateEvent(sender, args);
        }

        /// <summary>
        /// 재생을 중지하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        public static void StopPlayback(object sender)
        {
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.StopPlayback);

            StoreUI.GenerateEvent(sender, args);
        }

        /// <summary>
        /// 다른 페이지로 이동하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="pageUrl">이동할 페이지의 xaml이름</param>
        public static void GoToPageItem(object sender, string pageUrl)
        {
            // Defaults to a non-secure page and refresh "N".
            GoToPageItem(sender, pageUrl, GoPageType.NonSecurePage, "N");
        }

        public static void GoToPageItem(object sender, string pageUrl, GoPageType type, string refresh)
        {
            // These three artist page URLs with artistUid=9 are refused: a notice box is shown and
            // no GoToPage event is raised. Matching is by suffix, so any domain in front still
            // matches, but an extra query parameter after them does not.
            if (pageUrl.EndsWith("artist.xaml?artistUid=9&albumType=A") || pageUrl.EndsWith("artistHit.xaml?artistUid=9") || pageUrl.EndsWith("artistMusicVideo.xaml?artistUid=9"))
            {
                Utils.MessageBox(sender, "편집앨범으로 아티스트 페이지로 이동은 불가합니다", Res.GARTENIX_MainTitle, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Notice, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                return;
            }
            
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.GoToPage);

            args.Param1 = pageUrl; //이동하려는 페이지의 Xaml이름

            // The enum member name is sent as text, for example "SecurePage".
            args.Param2 = type.ToString();
            args.Param3 = refresh;//N : 모든 페이지에 대해 refresh 하지 않음, Y : 캐쉬무시해서 refresh 함.

            StoreUI.GenerateEvent(sender, args);
        }

        #region bell event
        /// <summary>
        /// 조회 및 다운로드.
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="songID">곡ID</param>
        public static void BellDownload(object sender, string songID)
        {
            // Each bell helper asks for login through the LoginCheck event first and does nothing
            // if it reports false. The PhoneMusicControl instance is not kept, so whatever it does
            // starts in its constructor.
            if (LoginCheck(sender))
            {
                // The false flag here and true in BellPresent are the only difference between a
                // download and a present of the same song.
                PhoneMusicControl phone = new PhoneMusicControl(sender,false, songID);
            }
        }
        public static void BellDownload(object sender, string songID, string phonenumber)
        {
            if (LoginCheck(sender))
            {
                PhoneMusicControl phone = new PhoneMusicControl(sender, false, songID, phonenumber);
            }
        }

        public static void BellDownload(object sender, DownloadType type, string songID)
        {
            if (LoginCheck(sender))
            {
                PhoneMusicControl phone = new PhoneMusicControl(sender, false, type, songID);
            }
        }

        /// <summary>
        /// Differs from the overloads above only in passing both the download type and the phone
        /// number to the constructor.
        /// </summary>
        public static void BellDownload(object sender, DownloadType type, string songID, string phonenumber)
        {
            if (LoginCheck(sender))
            {
                PhoneMusicControl phone = new PhoneMusicControl(sender, false, type, songID, phonenumber);
            }
        }

        /// <summary>
        /// 선물하기.
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="songID">곡ID</param>
        public static void BellPresent(object sender, string songID)
        {
            if (LoginCheck(sender))
            {
                PhoneMusicControl phone = new PhoneMusicControl(sender, true, songID);
            }
        }

        public static void BellPresent(object sender, DownloadType type, string songID)
        {
            if (LoginCheck(sender))
            {
                PhoneMusicControl phone = new PhoneMusicControl(sender, true, type, songID);
            }
        }

        /// <summary>
        /// 재다운로드
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="songID">곡ID</param>
        public static void BellReDownload(object sender, string myboxID, string songID, string phonenumber, string telecom)
        {
            if (LoginCheck(sender))
            {
                // Uses the constructor without the bool flag, which takes the savebox ID, the
                // phone number and the telecom value.
                PhoneMusicControl phone = new PhoneMusicControl(sender, myboxID, songID, phonenumber, telecom);
            }
        }

        /// <summary>
        /// 벨 강제 전송하는 이벤트
        /// </summary>
        /// <param name="sender">loading 창을 그릴 상위 객체</param>
        /// <param name="bellUrl">다운로드 받는 파일의 주소</param>
        /// <param name="telecom">사용자 단말기의 이통사 구분값 (KT:KT, SK:SK, LGT:LG, SKL:SK(MVNO), KTL:KT(MVNO), LGTL:LG(MVNO), TRW:MobiLicious)</param>
        /// <param name="poly">벨소리 다운로드 모드 (S:벨, R:링톤, V:영상통화, P:프리컬러링/SK(G) Magic, L: LG(G) 빌, Q:KT(G) Melody)</param>
        /// <param name="phonenumber">사용자 단말번호</param>
        /// <param name="title">재생 시 보여지는 타이틀</param>
        /// <returns>성공 여부</returns>
        public static bool BellTransfer(object sender, string bellUrl, string telecom, string poly, string phonenumber, string title)
        {
            // The five values go through unchanged as Param1 to Param5; the result is read back
            // from RetBellTransfer on the same args object once GenerateEvent returns.
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.BellTransfer);

            args.Param1 = bellUrl;
            args.Param2 = telecom;
            args.Param3 = poly;
            args.Param4 = phonenumber;
            args.Param5 = title;

            StoreUI.GenerateEvent(sender, args);

            return args.RetBellTransfer;
        }
        #endregion
            /// <summary>
        /// 단말기가 벨을 지원하는지 확인하는 이벤트
        /// </summary>
        /// <param name="sender">loading 창을 그릴 상위 객체</param>
        /// <param name="phonenumber">사용자 단말번호</param>
        /// <returns>벨 지원 여부</returns>
        public static bool IsSupportBell(object sender, string phonenumber)
        {
            // The answer comes back in args.IsSupportBell, set by whatever handled the event
            // during GenerateEvent.
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.IsSupportBell);

            args.Param1 = phonenumber;

            StoreUI.GenerateEvent(sender, args);

            return args.IsSupportBell;
        }

        /// <summary>
        /// 메시지박스를 팝업하는 이벤트
        /// </summary>
        /// <param name="sender">messagebox를 띄우면서 선택하는 버튼을 리턴받을 개체</param>
        /// <param name="message">표시할 메세지</param>
        public static void MessageBox(object sender, string message)
        {
            // Every MessageBox overload forwards to WidgetEventAgent.MessageBoxPopup; this one
            // returns nothing, and the typed ones below put the message type ahead of the message
            // in the call.
            WidgetEventAgent.MessageBoxPopup(sender, message);
        }

        public static MessageBoxResult MessageBox(object sender, string message, CalleVex.UI.Dialogs.MessageBoxOption option)
        {
            return WidgetEventAgent.MessageBoxPopup(sender, message, option);
        }

        public static MessageBoxResult MessageBox(object sender, string message, string title, CalleVex.UI.Dialogs.MessageBoxOption option)
        {
            return WidgetEventAgent.MessageBoxPopup(sender, message, title, option);
        }

        public static MessageBoxResult MessageBox(object sender, string message, string title)
        {
            return WidgetEventAgent.MessageBoxPopup(sender, message, title);
        }

        public static MessageBoxResult MessageBox(object sender, string message, string title, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType type)
        {
            return WidgetEventAgent.MessageBoxPopup(sender, type, message, title);
        }

        public static MessageBoxResult MessageBox(object sender, string message, string title, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType type, CalleVex.UI.Dialogs.MessageBoxOption option)
        {
            return WidgetEventAgent.MessageBoxPopup(sender, type, message, title, option);
        }

        /// <summary>
        /// 사용자의 로그인 유무를 체크 하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        public static bool LoginCheck(object sender)
        {
            // Returns args.Result as it stands after GenerateEvent, so if no handler sets it the
            // caller gets the value StoreEventArgs holds by default.
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.LoginCheck);

            StoreUI.GenerateEvent(sender, args);

            return args.Result;
        }

        /// <summary>
        /// 사용자 번호를 리턴하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        public static string GetUserNo(object sender)
        {
            StoreEventArgs args = new StoreEventArgs();
            // GetUserNo and GetUserID raise the same GetUserInfo event and read different fields,
            // so getting both means raising it twice.
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.GetUserInfo);

            StoreUI.GenerateEvent(sender, args);

            return args.RetUserNo;
        }

        /// <summary>
        /// 사용자 아이디를 리턴하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <returns>아이디</returns>
        public static string GetUserID(object sender)
        {
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.GetUserInfo);

            StoreUI.GenerateEvent(sender, args);

            return args.RetUserId;
        }

        /// <summary>
        /// 미성년자 혹은 성인임을 확인하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        public static bool AdultCheck(object sender)
        {
            // The adult flag is read from args.IsAdult after the event has been handled.
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.AdultCheck);

            StoreUI.GenerateEvent(sender, args);

            return args.IsAdult;
        }

        /// <summary>
        /// 사용자 정보를 변경하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="streamDate">스트리밍 시간</param>
        /// <param name="periodDate">스트리밍 구매 가능 날짜</param>
        /// <param name="boughtPack">주문한 패키지</param>
        /// <param name="remainCount">다운로드 가능 개수</param>
        public static void ChangeUserInfo(object sender, string streamDate, string periodDate, string boughtPack, string remainCount)
        {
            StoreEventArgs args = new StoreEventArgs();
            // The four strings pass through unchanged as Param1 to Param4; RefreshChangeUserInfo
            // fills them from the billing info XML.
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.ChangeUserInfo);

            args.Param1 = streamDate;
            args.Param2 = periodDate;
            args.Param3 = boughtPack;
            args.Param4 = remainCount;

            StoreUI.GenerateEvent(sender, args);
        }

        /// <summary>
        /// 기기를 등록해제 하는 이벤트
        /// </summary>
        /// <param name="sender">호출 개체</param>
        /// <param name="serial">기기 시리얼 넘버</param>
        public static void DeviceUnRegistry(object sender, string serial)
        {
            StoreEventArgs args = new StoreEventArgs();
            args.EventName = GetPRIVINIXEventName(PRIVINIXEventName.DeviceUnRegistry);

            // The serial is sent with a "DSN_" prefix; for serial "A1" the handler receives
            // "DSN_A1".
            args.Param1 = "DSN_" + serial;

            StoreUI.GenerateEvent(sender, args);
        }

        /// <summary>
        /// KTFM에 등록된 이벤트의 명을 리턴하는 함수
        /// </summary>
        /// <param name="type">이벤트의 형</param>
        /// <returns>이벤트의 명</returns>
        private static string GetPRIVINIXEventName(PRIVINIXEventName type)
        {
            // Each enum member maps to its own name as text, except Downlaod, which maps to
            // "Download"; any value not listed also falls back to "Download".
            switch (type)
            {
                case PRIVINIXEventName.Downlaod:
                    return "Download";
                case PRIVINIXEventName.GoToPage:
                    return "GoToPage";
                case PRIVINIXEventName.Playback:
                    return "Playback";
                case PRIVINIXEventName.StopPlayback:
                    return "StopPlayback";
                case PRIVINIXEventName.ChangeUserInfo:
                    return "ChangeUserInfo";
                case PRIVINIXEventName.LoginCheck:
                    return "LoginCheck";
                case PRIVINIXEventName.AdultCheck:
                    return "AdultCheck";
                case PRIVINIXEventName.GetUserInfo:
                    return "GetUserInfo";
                case PRIVINIXEventName.DeviceUnRegistry:
                    return "DeviceUnRegistry";
                case PRIVINIXEventName.MVFullScreen:
                    return "MVFullScreen";
                case PRIVINIXEventName.BellTransfer:
                    return "BellTransfer";
                case PRIVINIXEventName.IsSupportBell:
                    return "IsSupportBell";
                default:
                    return "Download";
            }
        }

        /// <summary>
        /// 다운로드 종류를 리턴하는 함수
        /// </summary>
        /// <param name="kind">다운로드 종류</param>
        /// <returns>이벤트에 전달 할 값</returns>
        private static string GetDownloadKind(DownloadKind kind)
        {
            // Any kind not listed falls back to "Normal", the same text DownloadKind.Normal gives.
            switch (kind)
            {
                case DownloadKind.Normal:
                    return "Normal";
                case DownloadKind.Album:
                    return "Album";
                case DownloadKind.RecommendAlbum:
                    return "RecommendAlbum";
                case DownloadKind.Bell:
                    return "Bell";
                default:
                    return "Normal";
            }
        }

        /// <summary>
        /// 다운로드 타입을 리턴하는 함수
        /// </summary>
        /// <param name="type">다운로드 타입</param>
        /// <returns>이벤트에 전달 할 값</returns>
        private static string GetDownloadType(DownloadType type)
        {
            // Any type not listed falls back to "Music".
            switch (type)
            {
                case DownloadType.Music:
                    return "Music";
                case DownloadType.Video:
                    return "Video";
                case DownloadType.MusicVideo:
                    return "MusicVideo";
                default:
                    return "Music";
            }
        }

        /// <summary>
        /// 구매타입을 리턴하는 함수
        /// </summary>
        /// <param name="pType">구매타입</param>
        /// <returns>이벤트에 전달 할 값</returns>
        private static string GetPurchaseType(PurchaseType pType)
        {
            // Only Savebox and CartDownload have their own text; every other value,
            // PurchaseType.Normal included, becomes "Normal".
            switch (pType)
            {
                case PurchaseType.Savebox:
                    return "Savebox";
                case PurchaseType.CartDownload:
                    return "CartDownload";
                default:
                    return "Normal";
            }
        }

        /// <summary>
        /// 보관함 종류를 리턴하는 함수
        /// </summary>
        /// <param name="sType">보관함 종류</param>
        /// <returns>다운로드 이벤트에 전달할 값</returns>
        private static string GetSaveboxType(SaveboxType sType)
        {
            // Every value not listed, SaveboxType.NonDrm included, becomes "NonDrm".
            switch (sType)
            {
                case SaveboxType.Period:
                    return "Period";
                case SaveboxType.DrmPermanent:
                    return "DrmPermanent";
                case SaveboxType.MultiMedia:
                    return "MultiMedia";
                default:
                    return "NonDrm";
            }
        }
        #endregion
        #endregion
        
        /// <summary>
        /// 리스트뷰의 아이템을 정렬하는 함수
        /// </summary>
        /// <param name="listView">정렬하고자 하는 리스트뷰</param>
        /// <param name="sortBy">정렬 기준이 되는 헤더의 이름</param>
        public static void SortListView(ref ListView listView, string sortBy)
        {
            // Ascending by default.
            SortListView(ref listView, sortBy, ListSortDirection.Ascending);
        }

        /// <summary>
        /// 리스트뷰의 아이템을 정렬하는 함수
        /// </summary>
        /// <param name="listView">정렬하고자 하는 리스트뷰</param>
        /// <param name="sortBy">정렬 기준이 되는 헤더의 이름</param>
        /// <param name="direction">정렬 방식</param>
        public static void SortListView(ref ListView listView, string sortBy, ListSortDirection direction)
        {
            // sortBy is used as the property name read from each item, not as a column header.
            SortDescription sd = new SortDescription(sortBy, direction);

            // Descriptions already on the view stay in front, so this key only orders items that
            // the earlier keys leave tied.
            listView.Items.SortDescriptions.Add(sd);
            listView.Items.Refresh();
        }

        /// <summary>
        /// 문자열을 xml 문서로 만드는 함수
        /// </summary>
        /// <param name="xmlData">문자열 xmldata</param>
        /// <param name="detailResult">상세결과</param>
        /// <param name="message">결과에 대한 메시지</param>
        /// <returns>주어진 파라미터의 요청 성공 여부</returns>
        public static bool StringToXmlElement(string xmlData, ref string detailResult, ref string message)
        {
            bool returnFlag = false;

            XmlDocument xml = null;

            try
            {
                xml = new XmlDocument();
                // With no resolver set, the parser does not fetch any external DTD or entity that
                // the text refers to.
                xml.XmlResolver = null;

                xml.LoadXml(xmlData);

                // Each BillingCheckInfo element overwrites all three results, so with several
                // elements the last one wins. With none, the method returns false and leaves
                // detailResult and message as the caller passed them. Each element must contain a
                // Result with a code attribute and a Message child; only code "1" counts as
                // success.
                foreach (XmlNode xn1 in xml.GetElementsByTagName("BillingCheckInfo"))
                {
                    detailResult = xn1.SelectSingleNode("Result").InnerText;

                    returnFlag = xn1.SelectSingleNode("Result").Attributes["code"].Value == "1" ? true : false;

                    message = xn1.SelectSingleNode("Message").InnerText;
                }

                return returnFlag;
            }
            catch
            {
                // Parse and lookup errors reach the caller unchanged.
                throw;
            }
            finally
            {
                if (xml != null) xml = null;
            }
        }

        /// <summary>
        /// 문자열을 xml 문서로 만드는 함수
        /// </summary>
        /// <param name="xmlData">문자열 xmldata</param>
        /// <param name="paymentInfo">결제 정보</param>
        /// <returns>주어진 파라미터의 요청 성공 여부</returns>
        public static bool StringToXmlElement(string xmlData, ref string[] paymentInfo)
        {
            bool returnFlag = false;

            XmlDocument xml = null;

            try
            {
                // The caller's array is replaced before parsing, so even when LoadXml throws it
                // already holds six null slots.
                paymentInfo = new string[6];

                xml = new XmlDocument();
                xml.XmlResolver = null;

                xml.LoadXml(xmlData);

                // Slot 0 holds the package name, 1 the price, 2 the pay tool, 3 the pay date, 4
                // the cash and 5 the point, taken from PayInfo and AccountInfo. Each element needs
                // all of these nodes, and a later BillingInfo element overwrites an earlier one.
                foreach (XmlNode xn1 in xml.GetElementsByTagName("BillingInfo"))
                {
                    returnFlag = xn1.SelectSingleNode("Result").Attributes["code"].Value == "1" ? true : false;
                    paymentInfo[0] = xn1.SelectSingleNode("PayInfo").SelectSingleNode("PackageName").InnerText;
                    paymentInfo[1] = xn1.SelectSingleNode("PayInfo").SelectSingleNode("PayPrice").InnerText;
                    paymentInfo[2] = xn1.SelectSingleNode("PayInfo").SelectSingleNode("PayTool").InnerText;
                    paymentInfo[3] = xn1.SelectSingleNode("PayInfo").SelectSingleNode("PayDate").InnerText;
                    paymentInfo[4] = xn1.SelectSingleNode("AccountInfo").SelectSingleNode("Cash").InnerText;
                    paymentInfo[5] = xn1.SelectSingleNode("AccountInfo").SelectSingleNode("Point").InnerText;
                }

                return returnFlag;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (xml != null) xml = null;
            }
        }

        /// <summary>
        /// 주소에서 받은 xml 문서에서 지정한 노드의 값을 읽는 함수
        /// </summary>
        /// <param name="xmlUrl">xml 문서의 주소</param>
        /// <param name="elementTagName">읽을 요소의 태그 이름</param>
        /// <param name="selectNodeParam">읽을 노드의 이름</param>
        /// <param name="selectNodeValue">읽은 노드의 값</param>
        /// <returns>요청 성공 여부</returns>
        public static bool StringToXmlElement(string xmlUrl, string elementTagName, string[] selectNodeParam, ref string[] selectNodeValue)
        {
            bool returnFlag = false;

            string xmlData = string.Empty;

            XmlDocument xml = null;

            try
            {
                IntPtr buff = IntPtr.Zero;

                // The native call fetches the URL; its text is read from the returned pointer and
                // then parsed.
                Utils.GetPage(xmlUrl, out buff);

                xmlData = Marshal.PtrToStringAuto(buff);

                xml = new XmlDocument();
                xml.XmlResolver = null;
                
                xml.LoadXml(xmlData);

                // Sized to match selectNodeParam, so value i answers name i, and names found in no
                // element stay null. Example: names {"Cash","Point"} with only Cash present give
                // {cash text, null}.
                selectNodeValue = new string[selectNodeParam.Length];

                foreach (XmlNode xn1 in xml.GetElementsByTagName(elementTagName))
                {
                    // Result is optional here: without it the flag keeps its earlier value, which
                    // is false unless an earlier element set it.
                    if (xn1.SelectSingleNode("Result") != null)
                    {
                        returnFlag = xn1.SelectSingleNode("Result").Attributes["code"].Value == "1" ? true : false;
                    }

                    for (int i = 0; i < selectNodeParam.Length; i++)
                    {
                        // A node is copied only when present, so a later element that lacks it
                        // keeps the earlier element's value.
                        if (xn1.SelectSingleNode(selectNodeParam[i]) != null)
                        {
                            selectNodeValue[i] = xn1.SelectSingleNode(selectNodeParam[i]).InnerText;
                        }
                    }
                }

                return returnFlag;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (xml != null) xml = null;
            }
        }

        /// <summary>
        /// 입력한 개체에 넣은 이름의 dependency property에 지정한 값으로 애니메이션을 시키는 함수
        /// </summary>
        /// <param name="obj">적용시킬 개체</param>
        /// <param name="from">애니메이션 시작값</param>
        /// <param name="to">애니메이션 끝값</param>
        /// <param name="duration">애니메이션의 진행 시간(초단위)</param>
        /// <param name="elementName">적용시킬 개체의 이름</param>
        /// <param name="dp">적용시킬 개체의 dependency property</param>
        public static void DynamicAction(FrameworkElement obj, double from, double to, double duration, string elementName, DependencyProperty dp)
        {
            DoubleAnimation doubleAnimation = null;
            Storyboard storyBoard = null;

            try
            {
                doubleAnimation = new DoubleAnimation();
                doubleAnimation.From = from;
                doubleAnimation.To = to;
                // duration is in seconds; 0.5 gives a 500 ms animation.
                doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(duration));

                // The target is looked up by name in the name scope of obj when the storyboard
                // begins, so elementName must be registered there.
                Storyboard.SetTargetName(doubleAnimation, elementName);
                Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(dp));

                storyBoard = new Storyboard();

                storyBoard.Children.Add(doubleAnimation);
                // obj is the containing element; the storyboard is not kept, so nothing returned
                // here can stop or pause it later.
                storyBoard.Begin(obj);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (doubleAnimation != null) doubleAnimation = null;
                if (storyBoard != null) storyBoard = null;
            }
        }
        
        /// <summary>
        /// Image 컨트롤의 source를 바인딩 시키는 함수
        /// </summary>
        /// <param name="imageControl">이미지 컨트롤</param>
        /// <param name="uri">이미지의 경로</param>
        public static void SetBindingImageSource(ref System.Windows.Controls.Image imageControl, string uri)
        {
            // RelativeOrAbsolute accepts relative and pack paths as well as full URLs.
            imageControl.Source = new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        public static BitmapImage GetBitmapImage(string path) {
                BitmapImage image = new BitmapImage();
                
                image.BeginInit();

                // new Uri(path) accepts only absolute URIs; a relative path throws
                // UriFormatException here, whereas SetBindingImageSource accepts it.
                image.UriSource = new Uri(path);

                image.EndInit();

                return image;            
        }
        
        /// <summary>
        /// Borderless Widnow Style을 가지는 팝업창 띄우기
        /// </summary>
        /// <param name="owner">창을 띄우는 객체(씬)</param>
        /// <param name="title">팝업창의 제목</param>
        /// <param name="popupUI">팝업에 표시할 창</param> 
        /// <param name="type">창의 종류(구매/다운로드/구매정보확인/기타)</param>
        public static void OpenWidgetPopup(object owner, string title, UIElement popupUI,string type)
        {
            // Default size is 420 high and 370 wide; the arguments go height first, then width.
            OpenWidgetPopup(owner, title, popupUI, 420, 370, type);
        }

        /// <summary>
        /// Borderless Widnow Style을 가지는 팝업창 띄우기
        /// </summary>
        /// <param name="owner">창을 띄우는 객체(씬)</param>
        /// <param name="title">팝업창의 제목</param>
        /// <param name="popupUI">팝업에 표시할 UI</param> 
        /// <param name="height">표시할 창의 높이</param>
        /// <param name="width">표시할 창의 넓이</param>
        /// <param name="type">창의 종류</param>
        public static void OpenWidgetPopup(object owner, string title, UIElement popupUI, int height, int width, string type)
        {
            SubFrame subFrame = new MessageBoxFrame(popupUI, title);
            // Type "B" keeps the frame's own size; every other type gets the given height and
            // width.
            if (type != "B")
            {
                subFrame.Height = height;
                subFrame.Width = width;
            }

            //창 종류에 따라 처리
            if (type == "P")
            {
                // For "P", "B" and "I" the control receives its frame so it can close it. popupUI
                // must be of the matching type, because the as cast gives null otherwise and the
                // next line throws. Any other type string hands over no frame.
                BuySeasonTicketsControl tmpUI = popupUI as BuySeasonTicketsControl;
                tmpUI.PopupSubFrame = subFrame;
            }
            else if (type == "B")
            {
                BrowserControl tmpUI = popupUI as BrowserControl;
                tmpUI.PopupSubFrame = subFrame;
            }
            else if (type == "I")
            {
                BillingInfoControl tmpUI = popupUI as BillingInfoControl;
                tmpUI.PopupSubFrame = subFrame;
            }

            // The frame is shown through the widget event agent, with owner as the source.
            WidgetEventAgent.PopupSubFrame(owner, subFrame, true);
        }
        #region Mouse Wheel 처리 방법
        public static bool GetRaiseMouseWheelEvent(DependencyObject obj)
        {
            return (bool)obj.GetValue(RaiseMouseWheelEventProperty);
        }

        public static void SetRaiseMouseWheelEvent(DependencyObject obj, bool value)
        {
            obj.SetValue(RaiseMouseWheelEventProperty, value);
        }

        private static void RaiseMouseWheelEvent_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only a ScrollViewer is hooked. The old and new values are boxed bools and never
            // null, so each change removes and re-adds the handler, a change to false included.
            // Removing first keeps the subscription to one, and the handler reads the current
            // value itself.
            if (obj is ScrollViewer)
            {
                if (e.OldValue != null) (obj as UIElement).RemoveHandler(UIElement.PreviewMouseWheelEvent, new MouseWheelEventHandler(RaiseMouseWheelEvent_Handler));
                if (e.NewValue != null) (obj as UIElement).AddHandler(UIElement.PreviewMouseWheelEvent, new MouseWheelEventHandler(RaiseMouseWheelEvent_Handler));
            }
        }

        private static void RaiseMouseWheelEvent_Handler(object sender, MouseWheelEventArgs e)
        {
            // Skipped when the property is false or an inner element has already handled the
            // wheel.
            if (sender is ScrollViewer && GetRaiseMouseWheelEvent(sender as DependencyObject) && !e.Handled)
            {
                UIElement parent = (UIElement)VisualTreeHelper.GetParent(sender as DependencyObject);
                ScrollViewer scrollv = sender as ScrollViewer;

                // Forwarded only at an edge: scrolling up (Delta > 0) at offset 0, or down (Delta
                // <= 0) at the bottom. Example: with extent 1000 and viewport 400, offset 600 is
                // the bottom, so Delta -120 goes to the parent; at offset 300 the viewer scrolls
                // itself.
                if (parent != null && ((e.Delta > 0 && scrollv.VerticalOffset == 0) || (e.Delta <= 0 && scrollv.VerticalOffset >= scrollv.ExtentHeight - scrollv.ViewportHeight)))
                {
                    // Marking the preview event handled also stops the viewer's own MouseWheel
                    // handling, and the new MouseWheel event raised on the parent lets an outer
                    // scroller move instead.
                    e.Handled = true;
                    parent.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = UIElement.MouseWheelEvent, Source = sender });
                }
            }
        }
        #endregion


       public static void RefreshChangeUserInfo(object sender)
        {

            string[] selectNodeParam = null;
            string[] selectNodeValue = null;

            try
            {
                // Order matters: the four values are passed to ChangeUserInfo by position as
                // stream date, period date, bought pack and remaining count.
                selectNodeParam = new string[] { 
                    "StreamingExpireDate", 
                    "PeriodExpireDate",
                    "BoughtPack",
                    "RemainDownload" };

                // The returned success flag is not read; ChangeUserInfo is raised whenever the
                // fetch and parse complete, with null for any node not found.
                Utils.StringToXmlElement(StoreUITemplate.XAML_DOMAIN + "/xml/member/memberBillingInfo.xml", "BillingInfo", selectNodeParam, ref selectNodeValue);

                //ChangeUserInfo
                if (selectNodeValue != null)
                {
                    Utils.ChangeUserInfo(sender, selectNodeValue[0], selectNodeValue[1], selectNodeValue[2], selectNodeValue[3]);
                }
            }
            catch {
                throw;
            }
            finally 
            {
                if (selectNodeParam != null) selectNodeParam = null;
            }
        }

        public static string GetRegexReplace(string pattern, string originalString, string replacement)
        {
            // The argument order differs from Regex.Replace: the pattern comes first here and the
            // input second.
            return Regex.Replace(originalString,pattern,replacement);
        }
        /// <summary>
        /// Setting the value fires PagePropertyChangedCallback, which copies it into the shared
        /// nCurrentPage.
        /// </summary>
        public static void SetCurrentPage(DependencyObject obj, int value)
        {
            obj.SetValue(CurrentPageProperty, value);
        }

        /// <summary>
        /// Setting the value fires PagePropertyChangedCallback, which copies it into the shared
        /// nDataPerPage.
        /// </summary>
        public static void SetDataPerPage(DependencyObject obj, int value)
        {
            obj.SetValue(DataPerPageProperty, value);
        }

        /// <summary>
        /// Both properties share this callback, so it dispatches by property name. int.MinValue is
        /// skipped, so resetting a property to its default leaves the static field at its last
        /// value. Example: SetCurrentPage(list, 3) sets nCurrentPage to 3, and a later
        /// SetCurrentPage(other, 5) overwrites it with 5.
        /// </summary>
        private static void PagePropertyChangedCallback(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            if (!(
                args.NewValue.Equals(int.MinValue) ||
                args.NewValue.Equals(string.Empty)))
            {
                if (args.Property.Name == "CurrentPage")
                    nCurrentPage = System.Convert.ToInt32(args.NewValue);
                else if (args.Property.Name == "DataPerPage")
                    nDataPerPage = System.Convert.ToInt32(args.NewValue);
            }
        }
        #endregion
    }
}
