/*
 * Hosts the store page's action commands in a WPF base control, so buttons anywhere inside a page
 * can trigger navigation, playback, download, cart, popup, coupon and cancellation actions. A
 * static constructor chooses server domains from a registry flag before any instance exists. Each
 * instance creates one CommandBinding per RoutedCommand, adds them on construction, removes them
 * on Unloaded and adds them again on the next Loaded. Command parameters arrive as a string, one
 * XmlElement or an IList of XmlElements. The handlers read uid fields from that XML, build request
 * URLs or id lists, and pass them to Utils for paging, playback, downloading, HTTP requests and
 * message boxes.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Xml;
using System.Collections;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using CalleVex.UI.Dialogs;
using System.Reflection;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using CalleVex.Common;
using CalleVex.Common.Util;
using Microsoft.Win32;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// Derived page controls inherit the command bindings, so a RoutedCommand raised by any
    /// descendant bubbles up to the nearest StoreUITemplate ancestor and runs the matching handler
    /// below. The static domain fields are shared by every instance and by other code that reads
    /// StoreUITemplate.XAML_DOMAIN.
    /// </summary>
    public class StoreUITemplate : UserControl
    {
        //Domain
        public static string XAML_DOMAIN;
        /// <summary>
        /// The static constructor fills these domain strings once per process. XAML_DOMAIN prefixes
        /// page navigation and the general cart requests. DANAL_DAMAIN prefixes the cart requests
        /// for the LiveBell, Ring and Bell item types.
        /// </summary>
        public static string IMAGE_DOMAIN;
        public static string DANAL_DAMAIN;
        
        /// <summary>
        /// The three string dependency properties are registered without metadata, so each defaults
        /// to null until a page sets it in XAML or binds it. Being dependency properties, they can
        /// take part in data binding and styling.
        /// </summary>
        public static readonly DependencyProperty GnbIDProperty = 
            DependencyProperty.Register("GnbID", typeof(string), typeof(StoreUITemplate));

        public static readonly DependencyProperty SnbIDProperty =
            DependencyProperty.Register("SnbID", typeof(string), typeof(StoreUITemplate));

        public static readonly DependencyProperty SnbTypeProperty =
            DependencyProperty.Register("SnbType", typeof(string), typeof(StoreUITemplate));
        
        #region [Command]
        
        /// <summary>
        /// Every command is owned by StoreUITemplate and has no input gestures. A descendant
        /// control fires it with a CommandParameter, and the routed Executed event bubbles until it
        /// reaches a StoreUITemplate holding the matching binding. Without such an ancestor the
        /// command cannot execute.
        /// </summary>
        public static readonly RoutedCommand GoToCommand =
            new RoutedCommand("GoToCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand GoToSecureCommand =
            new RoutedCommand("GoToSecureCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand PlaybackCommand =
            new RoutedCommand("PlaybackCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand DownloadCommand =
            new RoutedCommand("DownloadCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand CartAddCommand =
            new RoutedCommand("CartAddCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand CartDeleteCommand =
            new RoutedCommand("CartDeleteCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand CartDeleteAllCommand =
            new RoutedCommand("CartDeleteAllCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand ScrapCommand =
            new RoutedCommand("ScrapCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand PopupCommand =
            new RoutedCommand("PopupCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand UseCouponCommand =
            new RoutedCommand("UseCouponCommand", typeof(StoreUITemplate));

        public static readonly RoutedCommand RequestCancelCommand =
            new RoutedCommand("RequestCancelCommand", typeof(StoreUITemplate));

        /// <summary>
        /// The bindings are kept in fields so the same instances can be added, checked with
        /// Contains in the Loaded handler, and removed in the Unloaded handler. Building new
        /// bindings each time would break both the Contains test and the Remove calls.
        /// </summary>
        CommandBinding GoToBinding;
        CommandBinding GoToSecureBinding;
        CommandBinding PlaybackBinding;
        CommandBinding DownloadBinding;
        CommandBinding CartAddBinding;
        CommandBinding CartDeleteBinding;
        CommandBinding CartDeleteAllBinding;
        CommandBinding ScrapBinding;
        CommandBinding PopupBinding;
        CommandBinding UseCouponBinding;
        CommandBinding RequestCancelBinding;
        #endregion

        /// <summary>
        /// A static constructor runs once, before the first instance is created or a static member
        /// is touched. So the domain choice and the frame-rate override both apply before any
        /// command handler can run.
        /// </summary>
        static StoreUITemplate()
        {
            // Registry.GetValue returns null when the key named by REGISTRY_ROOT does not exist.
            // It returns the default 0 when the key exists but has no IsDevServer value.
            object attribute = Registry.GetValue(StoreUI_ko_KR.Properties.Resources.REGISTRY_ROOT, "IsDevServer", 0);

            // Only a value whose text is exactly "1" selects the development domains. A DWORD 1
            // and a string "1" both pass, while null, 0 or any other text fall through to the real
            // domains.
            if (attribute != null && attribute.ToString().Equals("1"))
            {
                XAML_DOMAIN = StoreUI_ko_KR.Properties.Resources.DEV_XAML_DOMAIN;
                IMAGE_DOMAIN = StoreUI_ko_KR.Properties.Resources.DEV_IMAGE_DOMAIN;
                // In both branches DANAL_DAMAIN is taken from REAL_DANAL_DOMAIN, so the registry
                // flag changes only the XAML and image domains.
                DANAL_DAMAIN = StoreUI_ko_KR.Properties.Resources.REAL_DANAL_DOMAIN;
            }
            else
            {
                XAML_DOMAIN = StoreUI_ko_KR.Properties.Resources.REAL_XAML_DOMAIN;
                IMAGE_DOMAIN = StoreUI_ko_KR.Properties.Resources.REAL_IMAGE_DOMAIN;
                DANAL_DAMAIN = StoreUI_ko_KR.Properties.Resources.REAL_DANAL_DOMAIN;
            }
            
            //강제로 애니메이션 프레임레이트 수정
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata() { DefaultValue = 20 });
        }

        /// <summary>
        /// Bindings are created first and added right away, so commands work even before Loaded
        /// fires. The Loaded subscription lets an instance that was unloaded and later re-attached
        /// to a visual tree get its bindings back.
        /// </summary>
        public StoreUITemplate()
        {
            GoToBinding = new CommandBinding(GoToCommand, GoToCommand_Executed);
            GoToSecureBinding = new CommandBinding(GoToSecureCommand, GoToSecureCommand_Executed);
            PlaybackBinding = new CommandBinding(PlaybackCommand, PlaybackCommand_Executed);
            DownloadBinding = new CommandBinding(DownloadCommand, DownloadCommand_Executed);
            CartAddBinding = new CommandBinding(CartAddCommand, CartAddCommand_Executed);
            CartDeleteBinding = new CommandBinding(CartDeleteCommand, CartDeleteCommand_Executed);
            CartDeleteAllBinding = new CommandBinding(CartDeleteAllCommand, CartDeleteAllCommand_Executed);
            ScrapBinding = new CommandBinding(ScrapCommand, ScrapCommand_Executed);
            PopupBinding = new CommandBinding(PopupCommand, PopupCommand_Executed);
            UseCouponBinding = new CommandBinding(UseCouponCommand, UseCouponCommand_Executed);
            RequestCancelBinding = new CommandBinding(RequestCancelCommand, RequestCancelCommand_Executed);
            
            // This first call also subscribes the Unloaded handler. That handler is what removes
            // the bindings and later lets Loaded add them again.
            AddCommandBindings();
            this.Loaded += new RoutedEventHandler(StoreUITemplate_Loaded);
        }

        /// <summary>
        /// On the first Loaded after construction the bindings are still present, so the method
        /// returns early. After an Unloaded has removed them, the next Loaded adds them again.
        /// </summary>
        private void StoreUITemplate_Loaded(object sender, RoutedEventArgs e)
        {
            // GoToBinding stands in for all eleven bindings, because AddCommandBindings adds them
            // together and the Unloaded handler removes them together.
            if (this.CommandBindings.Contains(GoToBinding)) return;

            AddCommandBindings();
        }

        /// <summary>
        /// Adds all eleven bindings to this control's CommandBindings. It must run only when none
        /// of them are present, because the Loaded check looks only at GoToBinding.
        /// </summary>
        private void AddCommandBindings()
        {
            this.CommandBindings.Add(GoToBinding);
            this.CommandBindings.Add(GoToSecureBinding);
            this.CommandBindings.Add(PlaybackBinding);
            this.CommandBindings.Add(DownloadBinding);
            this.CommandBindings.Add(CartAddBinding);
            this.CommandBindings.Add(CartDeleteBinding);
            this.CommandBindings.Add(CartDeleteAllBinding);
            this.CommandBindings.Add(ScrapBinding);
            this.CommandBindings.Add(PopupBinding);
            this.CommandBindings.Add(UseCouponBinding);
            this.CommandBindings.Add(RequestCancelBinding);

            // AddCommandBindings is the only place that subscribes Unloaded, and the Unloaded
            // handler unsubscribes itself. So each time the bindings are added there is exactly
            // one Unloaded subscription, and repeated load/unload cycles do not stack handlers.
            this.Unloaded += new RoutedEventHandler(StoreUITemplate_Unloaded);
        }

        /// <summary>
        /// Removes the same binding instances that AddCommandBindings added. Until the next Loaded,
        /// commands raised inside this control are no longer handled here.
        /// </summary>
        private void StoreUITemplate_Unloaded(object sender, RoutedEventArgs e)
        {
            // The Loaded handler adds these bindings again when the instance is loaded again.
            this.CommandBindings.Remove(GoToBinding);
            this.CommandBindings.Remove(GoToSecureBinding);
            this.CommandBindings.Remove(PlaybackBinding);
            this.CommandBindings.Remove(DownloadBinding);
            this.CommandBindings.Remove(CartAddBinding);
            this.CommandBindings.Remove(CartDeleteBinding);
            this.CommandBindings.Remove(CartDeleteAllBinding);
            this.CommandBindings.Remove(ScrapBinding);
            this.CommandBindings.Remove(PopupBinding);
            this.CommandBindings.Remove(UseCouponBinding);
            this.CommandBindings.Remove(RequestCancelBinding);

            // A new delegate for the same method and target compares equal to the subscribed one,
            // so this removes the subscription made in AddCommandBindings. The next
            // AddCommandBindings call subscribes again.
            this.Unloaded -= new RoutedEventHandler(StoreUITemplate_Unloaded);
        }


        #region [Dependency Properties]
        /// <summary>
        /// The CLR wrappers read and write through GetValue and SetValue. Code that sets these
        /// properties in XAML or through bindings goes straight to the dependency property, not
        /// through these accessors.
        /// </summary>
        public string GnbID
        {
            get { return (string)GetValue(GnbIDProperty); }
            set { SetValue(GnbIDProperty, value); }
        }

        public string SnbID
        {
            get { return (string)GetValue(SnbIDProperty); }
            set { SetValue(SnbIDProperty, value); }
        }

        public string SnbType
        {
            get { return (string)GetValue(SnbTypeProperty); }
            set { SetValue(SnbTypeProperty, value); }
        }

        #endregion

        #region [Command Execute]
        /// <summary>
        /// The parameter names the page to open. For an XmlElement its InnerText is used, for
        /// example an element whose text is a page path. Any other non-null object goes through
        /// ToString. The sender is the element that owns the binding, and it is passed on to
        /// Utils.GoToPageItem.
        /// </summary>
        private void GoToCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                // The `is` test matters for XmlElement parameters: calling ToString on them would
                // give the node type name, not its text content.
                if (e.Parameter is XmlElement)
                    Utils.GoToPageItem(sender, (e.Parameter as XmlElement).InnerText);
                else
                    Utils.GoToPageItem(sender, e.Parameter.ToString());//string으로 형변환이 안된다면 null이아니므로 그냥 Parameter값만 넘어옴.

            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null : GoToCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }
        /// <summary>
        /// Works like GoToCommand_Executed, but navigates with GoPageType.SecurePage and the flag
        /// "N". CartAddCommand_Executed also passes "N" after adding to the cart, while the delete
        /// handlers pass "Y".
        /// </summary>
        private void GoToSecureCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                if (e.Parameter is XmlElement)
                    Utils.GoToPageItem(sender, (e.Parameter as XmlElement).InnerText, GoPageType.SecurePage, "N");
                else
                    Utils.GoToPageItem(sender, e.Parameter.ToString(), GoPageType.SecurePage, "N");//string으로 형변환이 안된다면 null이아니므로 그냥 Parameter값만 넘어옴.
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null : GoToSecureCommand_Executed()", LOG_LEVEL.ERROR);                
            }
        }

        /// <summary>
        /// Starts playback. What it sends depends on the parameter shape: a single Song or Album
        /// element, or a list of elements whose first element's name picks the content type. For
        /// lists it works out a position label for each item and calls Utils.PlaybackItem once per
        /// item. A missing child node makes SelectSingleNode return null and InnerText throw; the
        /// catch below logs that error and stops. Items already sent before the failure stay sent.
        /// </summary>
        private void PlaybackCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                // GetType gives the exact runtime type. So the XmlElement comparison matches only
                // XmlElement itself and not a subclass, and a list type falls into the last
                // branch.
                Type type = e.Parameter.GetType();
                string contentsId = string.Empty;
                string streamingURL = string.Empty;
                string lyrics = string.Empty;
                string albumURL = string.Empty;
                DownloadKind songType = DownloadKind.Normal;
                string songTitle = string.Empty;
                string artistName = string.Empty;
                string AlbumUid = string.Empty;
                string ArtistUid = string.Empty;
                string PlayOrder = string.Empty;
                string UnlimitYn = string.Empty;

                
                try
                {
                    // A bare string is rejected and logged. Playback needs the XML fields, which a
                    // string cannot supply.
                    if (type == typeof(string))
                    {
                        OBRARENLogger.Log("[GARTENIX]Playback Parameter Type is string : PlaybackCommand_Executed()", LOG_LEVEL.ERROR);
                        return;                        
                    }
                    else if (type == typeof(XmlElement))
                    {
                        // Unlike DownloadCommand_Executed, which reads the parent node, this
                        // branch reads the passed element itself. So the parameter must be the
                        // Song or Album element, not one of its children.
                        XmlNode hetXmlElement = (e.Parameter as XmlElement);
                        if (hetXmlElement != null)
                        {
                            // Any element name other than Song or Album falls to the empty default
                            // and does nothing, and nothing is logged.
                            switch (hetXmlElement.Name)
                            {
                                case "Song":
                                    contentsId = hetXmlElement.SelectSingleNode("SongUid").InnerText;
                                    streamingURL = hetXmlElement.SelectSingleNode("StreamingUrl").InnerText;
                                    lyrics = hetXmlElement.SelectSingleNode("LdbLyric").InnerText;
                                    albumURL = hetXmlElement.SelectSingleNode("AlbumImageUrl").InnerText;
                                    songType = DownloadKind.Normal;
                                    songTitle = hetXmlElement.SelectSingleNode("SongTitle").InnerText;
                                    artistName = hetXmlElement.SelectSingleNode("ArtistName").InnerText;
                                    AlbumUid = hetXmlElement.SelectSingleNode("AlbumUid").InnerText;
                                    ArtistUid = hetXmlElement.SelectSingleNode("ArtistUid").InnerText;
                                    UnlimitYn = hetXmlElement.SelectSingleNode("Under19Yn").InnerText;
                                    // Sends a single song with no position argument. The Under19Yn
                                    // text goes into the parameter called UnlimitYn.
                                    Utils.PlaybackItem(sender, contentsId, streamingURL, lyrics, albumURL, songTitle, artistName
                                        , AlbumUid, ArtistUid, UnlimitYn, songType);
                                    break;
                                case "Album":// 앨범 상세
                                    contentsId = hetXmlElement.SelectSingleNode("AlbumUid").InnerText;
                                    // The literal "NULL" fills the same slot that the list branch
                                    // fills with a position label. A single album is sent as if it
                                    // were a one-item list.
                                    Utils.PlaybackItem(sender, "NULL", contentsId, DownloadKind.Album);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Any parameter that is neither a string nor an XmlElement is tried as an
                        // IList. Null from the `as` cast, or an empty list, takes the "Not
                        // Supported Parameter Type" log path.
                        IList elementList = e.Parameter as IList;

                        // The Count > 0 check also guarantees that elementList[0] exists for the
                        // type check below.
                        if (elementList != null && elementList.Count > 0)
                        {
                            int ii = 0;
                            string nPos = string.Empty;

                            // Only the first item decides the content type for the whole list, so
                            // a mixed list is handled as the first item's type. If that item is
                            // not an XmlElement, internalElement is null, reading .Name throws,
                            // and the outer catch logs it.
                            XmlElement internalElement = elementList[0] as XmlElement;

                            // Each list case walks every item with an XmlElement foreach. A
                            // non-XmlElement item throws InvalidCastException at that point and
                            // stops the loop there.
                            switch (internalElement.Name)
                            {
                                case "Song":
                                    foreach (XmlElement forElement in elementList)
                                    {
                                        contentsId = forElement.SelectSingleNode("SongUid").InnerText;
                                        streamingURL = forElement.SelectSingleNode("StreamingUrl").InnerText;
                                        lyrics = forElement.SelectSingleNode("LdbLyric").InnerText;
                                        albumURL = forElement.SelectSingleNode("AlbumImageUrl").InnerText;
                                        songType = DownloadKind.Normal;
                                        songTitle = forElement.SelectSingleNode("SongTitle").InnerText;
                                        artistName = forElement.SelectSingleNode("ArtistName").InnerText;
                                        AlbumUid = forElement.SelectSingleNode("AlbumUid").InnerText;
                                        ArtistUid = forElement.SelectSingleNode("ArtistUid").InnerText;
                                        UnlimitYn = forElement.SelectSingleNode("Under19Yn").InnerText;
                                        // Position labels mark each item's place in the queue.
                                        // With 1 item it is "NULL". With 2 items they are Begin
                                        // and End. With 4 items they are Begin, Next, Next, End.
                                        // The same rule is repeated in the two album loops.
                                        if (elementList.Count == 2)
                                        {
                                            if (ii == 0)
                                                nPos = "Begin";
                                            else
                                                nPos = "End";
                                        }
                                        else
                                        {
                                            if (elementList.Count > 2)
                                            {
                                                if (ii == 0)
                                                    nPos = "Begin";
                                                else
                                                {
                                                    if (ii == (elementList.Count - 1))
                                                        nPos = "End";
                                                    else
                                                        nPos = "Next";
                                                }
                                            }
                                            else
                                                nPos = "NULL";
                                        }
                                        // Called once per song, in list order. Each call carries
                                        // its own position label, so the receiver can tell the
                                        // first and last item of the batch.
                                        Utils.PlaybackItem(sender, contentsId, streamingURL, lyrics, albumURL, songTitle, artistName
                                            , AlbumUid, ArtistUid, nPos, UnlimitYn, songType);
                                        ii++;
                                    }break;
                                // Album and AlbumDetail lists send only the AlbumUid with
                                // DownloadKind.Album, leaving the track details to PlaybackItem's
                                // four-argument overload.
                                case "Album":
                                case "AlbumDetail":// 앨범 상세
                                    foreach (XmlElement forElement in elementList)
                                    {
                                        contentsId = forElement.SelectSingleNode("AlbumUid").InnerText;
                                        songType = DownloadKind.Album;
                                        if (elementList.Count == 2)
                                        {
                                            if (ii == 0)
                                                nPos = "Begin";
                                            else
                                                nPos = "End";
                                        }
                                        else
                                        {
                                            if (elementList.Count > 2)
                                            {
                                                if (ii == 0)
                                                    nPos = "Begin";
                                                else
                                                {
                                                    if (ii == (elementList.Count - 1))
                                                        nPos = "End";
                                                    else
                                                        nPos = "Next";
                                                }
                                            }
                                            else
                                                nPos = "NULL";
                                        }
                                        Utils.PlaybackItem(sender, nPos, contentsId, songType);
                                        ii++;
                                    }
                                    break;
                                // Same as the album loop, but tagged DownloadKind.RecommendAlbum
                                // so the receiver can tell recommended albums apart from regular
                                // ones.
                                case "RecommendAlbum":
                                case "RecommendAlbumDetail":// 앨범 상세
                                    foreach (XmlElement forElement in elementList)
                                    {
                                        contentsId = forElement.SelectSingleNode("AlbumUid").InnerText;
                                        songType = DownloadKind.RecommendAlbum;
                                        if (elementList.Count == 2)
                                        {
                                            if (ii == 0)
                                                nPos = "Begin";
                                            else
                                                nPos = "End";
                                        }
                                        else
                                        {
                                            if (elementList.Count > 2)
                                            {
                                                if (ii == 0)
                                                    nPos = "Begin";
                                                else
                                                {
                                                    if (ii == (elementList.Count - 1))
                                                        nPos = "End";
                                                    else
                                                        nPos = "Next";
                                                }
                                            }
                                            else
                                                nPos = "NULL";
                                        }
                                        Utils.PlaybackItem(sender, nPos, contentsId, songType);
                                        ii++;
                                    }
                                    break;
                                // The three bell-type names share one loop. Each item reads only
                                // its SongUid, StreamingUrl, SongTitle and ArtistName. The lyrics,
                                // album, uid, position and Under19Yn arguments keep whatever value
                                // they already have, which in this branch is the initial empty
                                // string.
                                case "LiveBell":
                                case "Ring":
                                case "Bell":
                                    foreach (XmlElement forElement in elementList)
                                    {
                                        contentsId = forElement.SelectSingleNode("SongUid").InnerText;
                                        streamingURL = forElement.SelectSingleNode("StreamingUrl").InnerText;
                                        songTitle = forElement.SelectSingleNode("SongTitle").InnerText;
                                        artistName = forElement.SelectSingleNode("ArtistName").InnerText;
                                        songType = DownloadKind.Bell;
                                        // Uses the same twelve-argument overload as the song list,
                                        // with songType set to DownloadKind.Bell.
                                        Utils.PlaybackItem(sender, contentsId, streamingURL, lyrics, albumURL, songTitle, artistName
                                            , AlbumUid, ArtistUid, nPos, UnlimitYn, songType);
                                    } break;
                                default:
                                    // An unknown first-element name is logged and nothing is
                                    // played. The handler does not retry with later items.
                                    OBRARENLogger.Log("[GARTENIX]Not Supported Contents Type! : PlaybackCommand_Executed()", LOG_LEVEL.ERROR);
                                    break;
                            }
                        
                        }
                        else
                        {
                            OBRARENLogger.Log("[GARTENIX]Not Supported Parameter Type! : PlaybackCommand_Executed()", LOG_LEVEL.ERROR);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, so the command never fails toward the
                    // caller.
                    OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : PlaybackCommand_Executed()", LOG_LEVEL.ERROR);
                }                
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null! : PlaybackCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Starts a download. The host's DataContext, when it is a one-letter string, sets the
        /// purchase and savebox mode. The parameter gives the items: one XmlElement sends a single
        /// uid taken from its parent node, and a list is joined into an underscore-separated id
        /// string with an item count. Bell-type lists go to BellDownload, or to BellReDownload in
        /// Savebox mode, and everything else goes to Utils.DownloadItem. Exceptions are logged and
        /// swallowed.
        /// </summary>
        private void DownloadCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                Type type = e.Parameter.GetType();
                string cidList = string.Empty;
                string myBoxCID = string.Empty;
                string myBoxSPHONE = string.Empty;
                string myBoxSTELECOM = string.Empty;

                DownloadType downloadType = DownloadType.Music;
                PurchaseType purchaseType = PurchaseType.Normal;
                SaveboxType saveboxType = SaveboxType.NonDrm;
                DownloadKind downloadKind = DownloadKind.Normal;

                int itemCount = 0;

                try
                {
                    // The mode letter comes from this control's own DataContext, not from the
                    // parameter. Comparing the type name only lets an actual string through. Any
                    // other DataContext keeps the defaults PurchaseType.Normal and
                    // SaveboxType.NonDrm.
                    if (this.DataContext != null && this.DataContext.GetType().ToString() == "System.String")
                    {
                        // Letter "U" is the only letter that keeps PurchaseType.Normal while
                        // changing the savebox type, to Period. "C" and "B" change only the
                        // purchase type and keep SaveboxType.NonDrm. Unknown letters change
                        // nothing.
                        switch (this.DataContext as String)
                        {
                            case "D":
                                saveboxType = SaveboxType.DrmPermanent;
                                purchaseType = PurchaseType.Savebox;
                                break;
                            case "N":
                                saveboxType = SaveboxType.NonDrm;
                                purchaseType = PurchaseType.Savebox;
                                break;
                            case "U":
                                saveboxType = SaveboxType.Period;
                                purchaseType = PurchaseType.Normal;
                                break;
                            case "M":
                                saveboxType = SaveboxType.MultiMedia;
                                purchaseType = PurchaseType.Savebox;
                                break;
                            case "C":
                                purchaseType = PurchaseType.CartDownload;
                                break;
                            case "B":
                                purchaseType = PurchaseType.Savebox;
                                break;
                            default:
                                break;
                        }
                    }

                    // Like playback, a bare string parameter is logged and ignored.
                    if (type == typeof(string))
                    {
                        OBRARENLogger.Log("[GARTENIX]Download Parameter Type is string : DownloadCommand_Executed()", LOG_LEVEL.ERROR);
                        return;
                    }
                    else if (type == typeof(XmlElement))//곡한개 다운로드
                    {
                        // The single-item path expects the parameter to be a child of the content
                        // element, such as a button bound to one field. The parent's name picks
                        // the uid field and the download type.
                        XmlNode hetXmlNode = (e.Parameter as XmlElement).ParentNode;

                        if (hetXmlNode != null)
                        {
                            switch (hetXmlNode.Name)
                            {
                                case "Song":
                                    cidList = hetXmlNode.SelectSingleNode("SongUid").InnerText;
                                    break;
                                case "Album":
                                case "AlbumDetail":
                                    cidList = hetXmlNode.SelectSingleNode("AlbumUid").InnerText;
                                    break;
                                case "MusicVideo":
                                    cidList = hetXmlNode.SelectSingleNode("MusicVideoUid").InnerText;
                                    downloadType = DownloadType.MusicVideo;
                                    break;
                                case "Movie":
                                    cidList = hetXmlNode.SelectSingleNode("MovieUid").InnerText;
                                    downloadType = DownloadType.Video;
                                    break;
                                default:
                                    break;
                            }
                            // A single item always counts as 1. This three-argument DownloadItem
                            // overload does not receive the purchaseType or saveboxType worked out
                            // from DataContext.
                            itemCount = 1;
                            Utils.DownloadItem(sender, downloadType, cidList, itemCount);
                        }
                    }
                    else
                    {
                        IList elementList = e.Parameter as IList;

                        // Null, empty, or non-IList parameters are logged as unsupported at the
                        // else branch below.
                        if (elementList != null && elementList.Count > 0)
                        {
                            XmlElement internalElement = elementList[0] as XmlElement;
                            string elementUid = "";
                            // Sets which uid field to read and how the count is formed. For Song,
                            // MusicVideo and Movie the count is the list size. Album types start
                            // at 0 and add each album's track count in the loop. Bell types leave
                            // itemCount at 0, because the bell calls do not take a count.
                            switch (internalElement.Name)
                            {
                                case "Song":
                                    elementUid = "SongUid";
                                    downloadType = DownloadType.Music;
                                    downloadKind = DownloadKind.Normal;
                                    itemCount = elementList.Count;
                                    break;
                                case "Album":
                                case "AlbumDetail":
                                    elementUid = "AlbumUid";
                                    downloadType = DownloadType.Music;
                                    downloadKind = DownloadKind.Album;
                                    // Album counts are built in the loop from AlbumSongCount. For
                                    // example, two albums with 10 and 12 songs give 22.
                                    itemCount = 0;
                                    break;
                                case "RecommendAlbum":
                                case "RecommendAlbumDetail":
                                    elementUid = "AlbumUid";
                                    downloadType = DownloadType.Music;
                                    downloadKind = DownloadKind.RecommendAlbum;
                                    itemCount = 0;
                                    break;
                                case "MusicVideo":
                                    elementUid = "MusicVideoUid";
                                    downloadType = DownloadType.MusicVideo;
                                    downloadKind = DownloadKind.Normal;
                                    itemCount = elementList.Count;
                                    break;
                                case "Movie":
                                    elementUid = "MovieUid";
                                    downloadType = DownloadType.Video;
                                    downloadKind = DownloadKind.Normal;
                                    itemCount = elementList.Count;
                                    break;
                                // The bell-type cases pick both a DownloadType and
                                // DownloadKind.Bell. The Bell kind sends the list to the bell
                                // download calls after the loop instead of DownloadItem.
                                case "LiveBell":
                                    elementUid = "SongUid";
                                    downloadKind = DownloadKind.Bell;
                                    downloadType = DownloadType.LiveBell;
                                    break;
                                case "Ring":
                                    elementUid = "SongUid";
                                    downloadKind = DownloadKind.Bell;
                                    downloadType = DownloadType.Ring;
                                    break;
                                case "Bell":
                                    elementUid = "SongUid";
                                    downloadKind = DownloadKind.Bell;
                                    downloadType = DownloadType.Bell;
                                    break;
                                default:
                                    OBRARENLogger.Log("[GARTENIX]Not Supported Contents Type! : DownloadCommand_Executed()", LOG_LEVEL.ERROR);
                                    return;
                            }

                            // Builds the joined id string. For SongUid values 11, 22 and 33 the
                            // result is "11_22_33".
                            foreach (XmlElement itemElement in elementList)
                            {
                                // A separator is added before every item except the one that is
                                // the same object as the first element. This gives exactly one
                                // underscore between ids.
                                if ((itemElement) != internalElement)
                                {
                                    cidList += "_";
                                }
                                cidList += itemElement.SelectSingleNode(elementUid).InnerText;
                                if (downloadKind == DownloadKind.Album || downloadKind == DownloadKind.RecommendAlbum)
                                {
                                    // Convert.ToInt32 throws on empty or non-numeric
                                    // AlbumSongCount text. The catch then logs the error and no
                                    // download starts.
                                    itemCount += Convert.ToInt32(itemElement.SelectSingleNode("AlbumSongCount").InnerText);
                                }
                                else
                                {
                                    // For a bell re-download each item overwrites the three MyBox
                                    // values, so only the last item's MyBoxId, SPHONE and STELECOM
                                    // reach BellReDownload.
                                    if (downloadKind == DownloadKind.Bell && purchaseType == PurchaseType.Savebox)
                                    {
                                        myBoxCID = itemElement.SelectSingleNode("MyBoxId").InnerText;
                                        myBoxSPHONE = itemElement.SelectSingleNode("SPHONE").InnerText;
                                        myBoxSTELECOM = itemElement.SelectSingleNode("STELECOM").InnerText;
                                    }
                                }
                            }
                            // Savebox mode, set by DataContext letters "D", "N", "M" or "B", sends
                            // the bell list to BellReDownload with the stored box values.
                            // Otherwise it goes to BellDownload with only the type and the joined
                            // ids.
                            if (downloadKind == DownloadKind.Bell)
                            {
                                if (purchaseType == PurchaseType.Savebox)
                                    Utils.BellReDownload(sender, myBoxCID, cidList, myBoxSPHONE, myBoxSTELECOM);
                                else
                                    Utils.BellDownload(sender, downloadType, cidList);
                            }
                            else
                                Utils.DownloadItem(sender, downloadType, downloadKind, purchaseType, saveboxType, cidList, itemCount);
                        }
                        else
                        {
                            OBRARENLogger.Log("[GARTENIX]Not Supported Parameter Type! : DownloadCommand_Executed()", LOG_LEVEL.ERROR);
                        }
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : DownloadCommand_Executed()", LOG_LEVEL.ERROR);
                }                
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null. : DownloadCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Adds a list of items to the cart. It checks login, maps the first element's name to an
        /// item type and a one-character content code, joins the uids with underscores, and sends
        /// one request: bell types to DANAL_DAMAIN, everything else to XAML_DOMAIN. It then shows
        /// the server's message and offers to open the matching cart page. A parameter that is not
        /// a non-empty IList does nothing.
        /// </summary>
        private void CartAddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Utils.LoginCheck gets this control, so its UI can be shown against this page. When
            // it returns false, the handler stops before reading the parameter or logging
            // anything.
            if (!Utils.LoginCheck(this)) return;

            if(e.Parameter != null)
            {
                string contentsId = string.Empty;
                string returnResult = string.Empty;

                ITEM_TYPE itemType = ITEM_TYPE.SONG;
                string contentsType = string.Empty;
                try
                {
                    
                    // A single XmlElement parameter is not an IList, so it gives null here and the
                    // handler ends quietly without logging.
                    IList elementList = e.Parameter as IList;

                    if (elementList != null && elementList.Count > 0)
                    {
                        XmlElement internalElement = elementList[0] as XmlElement;

                        // The content codes are letters for the general cart (S, A, R, M, V) and
                        // digits for the bell types (6, 7, 8). They go into the URL as contentType
                        // or stype.
                        switch (internalElement.Name)
                        {
                            case "Song":
                                itemType = ITEM_TYPE.SONG;
                               contentsType = "S";
                                break;
                            case "Album":
                                itemType = ITEM_TYPE.ALBUM;
                                contentsType = "A";
                                break;
                            case "RecommendAlbum":
                                itemType = ITEM_TYPE.RECOMMENDALBUM;
                                contentsType = "R";
                                break;
                            case "MusicVideo":
                                itemType = ITEM_TYPE.MUSICVIDEO;
                                contentsType = "M";
                                break;
                            case "Movie":
                                itemType = ITEM_TYPE.VIDEO;
                                contentsType = "V";
                                break;
                            case "LiveBell":
                                itemType = ITEM_TYPE.LIVEBELL;
                                contentsType = "6";
                                break;
                            case "Ring":
                                itemType = ITEM_TYPE.RING;
                                contentsType = "7";
                                break;
                            case "Bell":
                                itemType = ITEM_TYPE.BELL;
                                contentsType = "8";
                                break;
                            default:
                                OBRARENLogger.Log("[GARTENIX]Not Supported Contents Type. : CartAddCommand_Executed()", LOG_LEVEL.ERROR);
                                return;
                        }

                        // Joins ids the same way as the download handler: reference comparison
                        // with the first element inserts one underscore between ids. For two songs
                        // 11 and 22 the result is "11_22".
                        foreach (XmlElement itemElement in elementList)
                        {
                            if (itemElement != internalElement)
                            {
                                contentsId += "_";
                            }
                            // The uid field depends on the item type. All bell types use SongUid,
                            // and both album types use AlbumUid.
                            switch (itemType)
                            {
                                case ITEM_TYPE.SONG:
                                case ITEM_TYPE.LIVEBELL:
                                case ITEM_TYPE.RING:
                                case ITEM_TYPE.BELL:
                                    contentsId += itemElement.SelectSingleNode("SongUid").InnerText;
                                    break;

                                case ITEM_TYPE.ALBUM:
                                case ITEM_TYPE.RECOMMENDALBUM:
                                    contentsId += itemElement.SelectSingleNode("AlbumUid").InnerText;
                                    break;

                                case ITEM_TYPE.MUSICVIDEO:
                                    contentsId += itemElement.SelectSingleNode("MusicVideoUid").InnerText;
                                    break;

                                case ITEM_TYPE.VIDEO:
                                    contentsId += itemElement.SelectSingleNode("MovieUid").InnerText;
                                    break;
                            }
                        }

                        string sXmlPath = string.Empty;
                        // The bell types go to a separate endpoint with umode=A that also needs
                        // the user number from Utils.GetUserNo. Every other type uses cart.xml
                        // with cartAction=I.
                        switch (itemType)
                        {
                            case ITEM_TYPE.LIVEBELL:
                            case ITEM_TYPE.RING:
                            case ITEM_TYPE.BELL:
                                string strUserNo = Utils.GetUserNo(sender);
                                // With contentsId "11_22", user number 5 and Ring items, the query
                                // becomes idx=11_22&useridx=5&stype=7&umode=A.
                                sXmlPath = string.Format("{0}/xml/basket.asp?idx={1}&useridx={2}&stype={3}&umode=A", DANAL_DAMAIN, contentsId, strUserNo, contentsType);
                                break;
                            default:
                                // With two songs 11 and 22 the query becomes
                                // cartAction=I&contentType=S&contentList=11_22.
                                sXmlPath = string.Format("{0}/xml/member/cart.xml?cartAction=I&contentType={1}&contentList={2}", XAML_DOMAIN, contentsType, contentsId);
                                break;
                        }

                        string returnString = string.Empty;
                        IntPtr returnMessage = IntPtr.Zero;
                        // Utils.GetPage hands back the response as an unmanaged string pointer
                        // through the out parameter. This code only reads it and does not free it.
                        Utils.GetPage(sXmlPath, out returnMessage);
                        // PtrToStringAuto reads the pointer as a null-terminated string in the
                        // platform's default character set. A zero pointer gives null, and LoadXml
                        // then throws.
                        returnString = Marshal.PtrToStringAuto(returnMessage);

                        string resultMessage = string.Empty;
                        XmlDocument xd = null;
                        try
                        {
                            xd = new XmlDocument();
                            xd.LoadXml(returnString);

                            // If the response has several AddCart elements, the last Message wins.
                            // If it has none, resultMessage stays empty and the dialog still
                            // appears.
                            foreach (XmlNode node in xd.GetElementsByTagName("AddCart"))
                            {
                                resultMessage = node.SelectSingleNode("Message").InnerText;
                            }
                        

                            // The dialog shows the server's text with a Yes/No choice. Only Yes
                            // navigates, and the cart change itself has already been made by the
                            // request above.
                            MessageBoxResult result = Utils.MessageBox(this, resultMessage, "장바구니", MessageBoxOption.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                string cartSubPage = string.Empty;
                                // Music videos and the three bell types open the cart filtered by
                                // their content code. Songs, albums, recommended albums and movies
                                // open the unfiltered cart page.
                                if (itemType == ITEM_TYPE.MUSICVIDEO)
                                    cartSubPage = string.Format("{0}?contentType=M", Properties.Resources.PAGE_MEMBER_CART);
                                else if (itemType == ITEM_TYPE.LIVEBELL)
                                    cartSubPage = string.Format("{0}?contentType=6", Properties.Resources.PAGE_MEMBER_CART);
                                else if (itemType == ITEM_TYPE.RING)
                                    cartSubPage = string.Format("{0}?contentType=7", Properties.Resources.PAGE_MEMBER_CART);
                                else if (itemType == ITEM_TYPE.BELL)
                                    cartSubPage = string.Format("{0}?contentType=8", Properties.Resources.PAGE_MEMBER_CART);
                                else
                                    cartSubPage = Properties.Resources.PAGE_MEMBER_CART;

                                Utils.GoToPageItem(this, XAML_DOMAIN + cartSubPage, GoPageType.SecurePage, "N");
                            }

                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            if (xd != null) xd = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches both the rethrown parse failure from the inner block and any earlier
                    // failure, then logs it. The cart request may already have been sent at this
                    // point.
                    OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : CartAddCommand_Executed(", LOG_LEVEL.ERROR);
                }
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null : CartAddCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }
        /// <summary>
        /// Removes the selected cart items after a confirmation that states how many were selected.
        /// It sends one delete request per item, not one joined request, ignores the responses, and
        /// then reloads the cart page with the flag "Y". The item type and content code come from
        /// the first element, as in CartAddCommand_Executed.
        /// </summary>
        private void CartDeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!Utils.LoginCheck(this)) return;

            if (e.Parameter != null)
            {
                string contentsId = string.Empty;
                
                string returnResult = string.Empty;
                string returnResultCode = string.Empty;

                ITEM_TYPE itemType = ITEM_TYPE.SONG;
                string contentsType = string.Empty;
                string goPage = Properties.Resources.PAGE_MEMBER_CART;

                try
                {
                    IList list = e.Parameter as IList;

                    if (list != null && list.Count > 0)
                    {
                        MessageBoxResult result;
                        // The {0} placeholder gets list.Count, so selecting 3 items puts 3 in the
                        // confirmation text. Anything other than Yes leaves the cart unchanged.
                        result = Utils.MessageBox(sender, string.Format("선택한 곡 {0}개를 모두 장바구니에서 삭제 하시겠습니까?", list.Count), "장바구니", TypedMessagePanel.MessageType.Confirm, MessageBoxOption.YesNo);
                        
                        if (result == MessageBoxResult.Yes)
                        {
                            // As in the other list handlers, if the first item is not an
                            // XmlElement this is null and reading .Name throws into the logging
                            // catch.
                            XmlElement internalElement = list[0] as XmlElement;

                            switch (internalElement.Name)
                            {
                                case "Song":
                                    itemType = ITEM_TYPE.SONG;
                                    contentsType = "S";
                                    break;
                                case "Album":
                                    itemType = ITEM_TYPE.ALBUM;
                                    contentsType = "A";
                                    break;
                                case "RecommendAlbum":
                                    itemType = ITEM_TYPE.RECOMMENDALBUM;
                                    contentsType = "R";
                                    break;
                                case "MusicVideo":
                                    itemType = ITEM_TYPE.MUSICVIDEO;
                                    contentsType = "M";
                                    // goPage gets a contentType filter only for music videos and
                                    // the bell types, so after deletion the user returns to the
                                    // same filtered cart view.
                                    goPage = string.Format("{0}?contentType=M", Properties.Resources.PAGE_MEMBER_CART);
                                    break;
                                case "Movie":
                                    itemType = ITEM_TYPE.VIDEO;
                                    contentsType = "V";
                                    break;
                                case "LiveBell":
                                    itemType = ITEM_TYPE.LIVEBELL;
                                    contentsType = "6";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                case "Ring":
                                    itemType = ITEM_TYPE.RING;
                                    contentsType = "7";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                case "Bell":
                                    itemType = ITEM_TYPE.BELL;
                                    contentsType = "8";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                default:
                                    OBRARENLogger.Log("[GARTENIX]Not Supported Contents Type. : CartDeleteCommand_Executed()", LOG_LEVEL.ERROR);
                                    return;
                            }
                            // contentsId is assigned, not appended, so each pass deletes exactly
                            // one item. If a request fails partway, the items before it stay
                            // deleted and the page is not reloaded.
                            foreach (XmlElement itemElement in list)
                            {
                                switch (itemType)
                                {
                                    case ITEM_TYPE.SONG:
                                    case ITEM_TYPE.LIVEBELL:
                                    case ITEM_TYPE.RING:
                                    case ITEM_TYPE.BELL:
                                        contentsId = itemElement.SelectSingleNode("SongUid").InnerText;
                                        break;

                                    case ITEM_TYPE.ALBUM:
                                    case ITEM_TYPE.RECOMMENDALBUM:
                                        contentsId = itemElement.SelectSingleNode("AlbumUid").InnerText;
                                        break;

                                    case ITEM_TYPE.MUSICVIDEO:
                                        contentsId = itemElement.SelectSingleNode("MusicVideoUid").InnerText;
                                        break;

                                    case ITEM_TYPE.VIDEO:
                                        contentsId = itemElement.SelectSingleNode("MovieUid").InnerText;
                                        break;
                                }

                                //선택 삭제
                                string sXmlPath = string.Empty;
                                // Bell types use the basket endpoint with umode=D and the user
                                // number. Other types use cart.xml with cartAction=D and a single
                                // id in contentList.
                                switch (itemType)
                                {
                                    case ITEM_TYPE.LIVEBELL:
                                    case ITEM_TYPE.RING:
                                    case ITEM_TYPE.BELL:
                                        string strUserNo = Utils.GetUserNo(sender);
                                        sXmlPath = string.Format("{0}/xml/basket.asp?idx={1}&useridx={2}&stype={3}&umode=D", DANAL_DAMAIN, contentsId, strUserNo, contentsType);
                                        break;
                                    default:
                                        sXmlPath = string.Format("{0}/xml/member/cart.xml?cartAction=D&contentType={1}&contentList={2}", XAML_DOMAIN, contentsType, contentsId);
                                        break;
                                }
                                IntPtr returnMessage = IntPtr.Zero;
                                // The returned pointer is not read, so the outcome of a delete
                                // shows only in the reloaded page.
                                Utils.GetPage(sXmlPath, out returnMessage);
                            }

                            // Reloads the cart after all deletes have been sent, with the secure
                            // page type and the "Y" flag.
                            Utils.GoToPageItem(this, XAML_DOMAIN + goPage, GoPageType.SecurePage, "Y");
                        }
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : CartDeleteCommand_Executed(", LOG_LEVEL.ERROR);
                }
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null : CartDeleteCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Empties the whole cart for the content type of the first listed element. The list is
        /// used only to find that type and to check that there is something to delete. No ids are
        /// sent: bell types send idx=0 with umode=T, and other types send cartAction=D with no
        /// contentList.
        /// </summary>
        private void CartDeleteAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!Utils.LoginCheck(this)) return;

            if (e.Parameter != null)
            {
                string contentsId = string.Empty;

                string returnResult = string.Empty;
                string returnResultCode = string.Empty;

                ITEM_TYPE itemType = ITEM_TYPE.SONG;
                string contentsType = string.Empty;
                string goPage = Properties.Resources.PAGE_MEMBER_CART;
                try
                {                    
                    IList list = e.Parameter as IList;

                    if (list != null && list.Count > 0)
                    {
                        MessageBoxResult result;
                        // The message has no {0} placeholder, so the list.Count argument does not
                        // appear in the text.
                        result = Utils.MessageBox(sender, string.Format("장바구니에 있는 모든 아이템이 삭제됩니다.\r\n삭제 하시겠습니까?", list.Count), "장바구니", TypedMessagePanel.MessageType.Confirm, MessageBoxOption.YesNo);  
                        if (result == MessageBoxResult.Yes)
                        {
                            // Only the first element is used, so a list from a mixed view clears
                            // only the first item's content type.
                            XmlElement internalElement = list[0] as XmlElement;
                            
                            switch (internalElement.Name)
                            {
                                case "Song":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.SONG;
                                    contentsType = "S";
                                    break;
                                case "Album":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.ALBUM;
                                    contentsType = "A";
                                    break;
                                case "RecommendAlbum":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.RECOMMENDALBUM;
                                    contentsType = "R";
                                    break;
                                case "MusicVideo":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.MUSICVIDEO;
                                    contentsType = "M";
                                    goPage = string.Format("{0}?contentType=M", Properties.Resources.PAGE_MEMBER_CART);
                                    break;
                                case "Movie":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.VIDEO;
                                    contentsType = "V";
                                    break;
                                case "LiveBell":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.LIVEBELL;
                                    contentsType = "6";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                case "Ring":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.RING;
                                    contentsType = "7";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                case "Bell":
                                    //전체 삭제
                                    itemType = ITEM_TYPE.BELL;
                                    contentsType = "8";
                                    goPage = string.Format("{0}?contentType={1}", Properties.Resources.PAGE_MEMBER_CART, contentsType);
                                    break;
                                default:
                                    OBRARENLogger.Log("[GARTENIX]Not Supported Contents Type. : CartDeleteCommand_Executed()", LOG_LEVEL.ERROR);
                                    return;
                            }

                            string sXmlPath = string.Empty;
                            // A single request clears the cart for that type; its response is not
                            // read.
                            switch (itemType)
                            {
                                case ITEM_TYPE.LIVEBELL:
                                case ITEM_TYPE.RING:
                                case ITEM_TYPE.BELL:
                                    string strUserNo = Utils.GetUserNo(sender);
                                    // For Bell items with user number 5 the query is
                                    // idx=0&useridx=5&stype=8&umode=T.
                                    sXmlPath = string.Format("{0}/xml/basket.asp?idx=0&useridx={1}&stype={2}&umode=T", DANAL_DAMAIN, strUserNo, contentsType);
                                    break;
                                default:
                                    // Compared with a selected delete, the contentList parameter
                                    // is left out, so the request covers all items of that content
                                    // type.
                                    sXmlPath = string.Format("{0}/xml/member/cart.xml?cartAction=D&contentType={1}", XAML_DOMAIN, contentsType);
                                    break;
                            }

                            IntPtr returnMessage = IntPtr.Zero;
                            Utils.GetPage(sXmlPath, out returnMessage);

                            // The navigation flag depends on Utils.nCurrentPage: "Y" when it is 1,
                            // "N" otherwise. The target page is the same in both cases.
                            if (Utils.nCurrentPage == 1)
                                Utils.GoToPageItem(this, XAML_DOMAIN + goPage, GoPageType.SecurePage, "Y");
                            else
                                Utils.GoToPageItem(this, XAML_DOMAIN + goPage, GoPageType.SecurePage, "N");
                        }
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : CartDeleteCommand_Executed(", LOG_LEVEL.ERROR);
                }
            }
            else
            {
                OBRARENLogger.Log("[GARTENIX]Parameter is null : CartDeleteCommand_Executed()", LOG_LEVEL.ERROR);
            }
        }
        private void ScrapCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBox.Show("TODO:Scrap");
        }
        
        /// <summary>
        /// Opens a popup by reflection. The parameter must be a Type, for example from {x:Type} in
        /// XAML, with a public constructor taking (object, object). It is called with this control
        /// and the DataContext of the element that raised the command. The new object is not kept,
        /// so any display has to happen inside that constructor. A null parameter does nothing and
        /// logs nothing.
        /// </summary>
        private void PopupCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if(e.Parameter != null)
            {                
                // The `as Type` cast gives null for any parameter that is not a Type, such as a
                // type name string, and the else branch logs that.
                Type type = e.Parameter as Type;//typeof()로 타입으로 파라메터를 날렸을 경우
                if (type != null)
                {
                    try
                    {
                        // GetConstructor with this signature finds only a public instance
                        // constructor whose two parameters are declared exactly as object. A
                        // constructor taking more specific types is not found, and "Not Found
                        // Constructor" is logged.
                        ConstructorInfo hetCI = type.GetConstructor(new Type[] { typeof(object), typeof(object) });

                        if (hetCI != null)
                        {
                            // If OriginalSource is not a FrameworkElement, reading DataContext
                            // throws a NullReferenceException. An exception thrown by the
                            // constructor comes wrapped in TargetInvocationException. The catch
                            // logs both.
                            object objInstance = hetCI.Invoke(new object[] { this, (e.OriginalSource as FrameworkElement).DataContext });

                            if (objInstance == null)
                            {
                                OBRARENLogger.Log("[GARTENIX]Create Popup Failed! : PopupCommand_Executed()", LOG_LEVEL.ERROR);
                            }
                        }
                        else
                        {
                            OBRARENLogger.Log("[GARTENIX]Not Found Constructor! : PopupCommand_Executed()", LOG_LEVEL.ERROR);
                        }
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[GARTENIX]" + ex.ToString() + " : PopupCommand_Executed()", LOG_LEVEL.ERROR);
                    }
                }
                else
                {
                    OBRARENLogger.Log("[GARTENIX]Command Parameter isn't Type : PopupCommand_Executed()", LOG_LEVEL.ERROR);
                }
                
            }
        }

        /// <summary>
        /// Uses a coupon. The parameter is a string prefix, and the CouponName and ChargeNo come
        /// from the XmlElement bound to the element that raised the command. After a Yes
        /// confirmation it passes the prefix plus ChargeNo to Utils.StringToXmlElement, which
        /// returns success and fills in the server's Message. The result dialog, user-info refresh
        /// and coupon-page reload are queued on the dispatcher.
        /// </summary>
        private void UseCouponCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string sAlert = string.Empty;
            string sChargeNo = string.Empty;
            string sChargeName = string.Empty;
            string sChargeData = string.Empty;

            bool isResult = false;
            string[] arryNodeValue = null;

            string[] strResponseField = null;
            
            if (e.Parameter != null)
            {
                try
                {
                    // A non-string parameter gives null here. The later += then yields just the
                    // ChargeNo text, because concatenating with null adds nothing.
                    sChargeNo = e.Parameter as string;
                    // The coupon data comes from the source element's DataContext, not from the
                    // parameter. A DataContext that is not an XmlElement ends the handler without
                    // a message.
                    XmlElement xeHet = (e.OriginalSource as FrameworkElement).DataContext as XmlElement;
                    if (xeHet == null) return;
                    sChargeName = xeHet.SelectSingleNode("CouponName").InnerText;
                    sChargeData = xeHet.SelectSingleNode("ChargeNo").InnerText;

                    sAlert = "쿠폰명 : " + sChargeName + Environment.NewLine + "해당쿠폰을 사용하시겠습니까?";

                    MessageBoxResult result = Utils.MessageBox(this, sAlert, "쿠폰 사용 안내", TypedMessagePanel.MessageType.Image2, MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        strResponseField = new string[] { "Message" }; //메세지
                        // The parameter acts as a prefix for the ChargeNo text. With a parameter
                        // "p=" and ChargeNo 7 the string passed on is "p=7".
                        sChargeNo += sChargeData;

                        // The field list asks for one node, Message, so arryNodeValue[0] holds its
                        // text when the call fills the array. isResult is that call's success
                        // flag, and it decides whether to refresh and navigate.
                        isResult = Utils.StringToXmlElement(sChargeNo, "ConsumeCouponInfo", strResponseField, ref arryNodeValue);

                        // BeginInvoke queues the follow-up at Normal priority, so it runs after
                        // this handler returns. The closure captures sender, isResult and
                        // arryNodeValue as they are at that moment. An exception inside the
                        // delegate is raised on the dispatcher later, not in this try block.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                            delegate()
                            {
                                // The server's message is shown whether or not the call succeeded.
                                // Only success refreshes the user info and reloads the coupon page
                                // with "Y".
                                Utils.MessageBox(sender, arryNodeValue[0], "쿠폰 사용", TypedMessagePanel.MessageType.Image8, MessageBoxOption.OK);
                                if (isResult)
                                {
                                    Utils.RefreshChangeUserInfo(sender);
                                    Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MEMBER_COUPON, GoPageType.SecurePage, "Y");
                                }
                            }));
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (strResponseField != null)
                        strResponseField = null;
                }
            }
        }

        /// <summary>
        /// Cancels a subscription-type purchase. It has the same shape as the coupon handler:
        /// GoodsTitle and PaySeqNo come from the source element's XmlElement DataContext, a Yes
        /// confirmation sends the parameter prefix plus PaySeqNo to Utils.StringToXmlElement under
        /// the "Authentication" root, and the returned Message is shown. Unlike the coupon handler,
        /// the result dialog and navigation run at once, on the same call.
        /// </summary>
        private void RequestCancelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool isResult = false;
            string sAlert = string.Empty;
            string sReturn = string.Empty;            
            string goodID = string.Empty;
            string goodNM = string.Empty;
            string payNO = string.Empty;

            string[] strResponseField = null;
            string[] arryNodeValue = null;

            if (e.Parameter != null)
            {
                try
                {
                    // As in the coupon handler, a non-string parameter gives null. The value read
                    // here is read again before it is used.
                    sReturn = e.Parameter as string;
                    XmlElement xeHet = (e.OriginalSource as FrameworkElement).DataContext as XmlElement;
                    if (xeHet == null) return;
                    goodNM = xeHet.SelectSingleNode("GoodsTitle").InnerText;
                    payNO = xeHet.SelectSingleNode("PaySeqNo").InnerText;

                    sAlert = "서비스명 : " + goodNM + Environment.NewLine + "해당상품을 해지하시겠습니까?";

                    MessageBoxResult result = Utils.MessageBox(this, sAlert, "정기권 해지 안내", TypedMessagePanel.MessageType.Image2, MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        strResponseField = new string[] { "Message" };
                        // Reads the parameter again so the string sent is exactly the prefix plus
                        // PaySeqNo. With a prefix "q=" and PaySeqNo 42 it becomes "q=42".
                        sReturn = e.Parameter as string;
                        sReturn += payNO;

                        // arryNodeValue is passed by ref and filled with the node values asked for
                        // in strResponseField. Index 0 is the Message read on the next line.
                        isResult = Utils.StringToXmlElement(sReturn, "Authentication", strResponseField, ref arryNodeValue);

                        // This dialog is modal, so the navigation below waits until the user
                        // closes it. On success the purchase history page reloads with the "Y"
                        // flag.
                        Utils.MessageBox(sender, arryNodeValue[0], "정기권 해지", TypedMessagePanel.MessageType.Image8, MessageBoxOption.OK);

                        if (isResult)
                        {
                            Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MEMBER_MYPURCHASE, GoPageType.SecurePage, "Y");
                        }
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (strResponseField != null)
                        strResponseField = null;
                }
            }
        }
        #endregion

    }
}
