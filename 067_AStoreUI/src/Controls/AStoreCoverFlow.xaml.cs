/*
 * Downloads an XML product feed from DataUri and shows its top-free, top-paid or event entries as
 * two parallel sets of CarouselItem controls. The small items sit in LayoutRoot as a
 * spring-animated vertical carousel or as a 3-by-3 thumbnail grid paged nine at a time, and the
 * big items sit in Layout. Selection lives in CurrentItemIndex, whose change callback fills the
 * detail panel and the buy and get buttons. A DispatcherTimer eases current toward target, which
 * wheel, arrow and item clicks change through SetItemIndex. The flags isWheelOn, doComplete,
 * itemClick and IsEnabledAnimate block input until running animations finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using AStoreUI.Common;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using WelvoVia.Common;

namespace AStoreUI.Controls {
    public partial class AStoreCoverFlow : UserControl {
        #region private double input

        /// <summary>
        /// Largest tilt given to a carousel item; PosCarouselSmallItem scales it by the item's
        /// fade, so an item at opacity 0.7 gets 50 * 0.3 = 15.
        /// </summary>
        private const double ANGLE = 50;
        private const int FPS = 30;
        /// <summary>
        /// Serves twice: as the spring stiffness in Timer_Tick and as the opacity drop per index
        /// step in PosCarouselSmallItem (one step away gives 1 - 0.3 = 0.7).
        /// </summary>
        private const double SPRINESS = 0.30;//상수
        /// <summary>
        /// Fraction of the previous spring velocity carried into the next tick; also used as both
        /// the acceleration and deceleration ratio of every keyframe animation here.
        /// </summary>
        private const double DECAY = 0.20;
        /// <summary>
        /// Scale lost per index step away from the centre, starting from MAX_SCALE: one step gives
        /// 1.1 - 0.18 = 0.92, two steps give 0.74.
        /// </summary>
        private const double SCALE_DOWN_FACTOR = 0.18;
        /// <summary>
        /// Vertical pixels between neighbouring carousel items, multiplied by the item's distance
        /// from the current position.
        /// </summary>
        private const double OFFSET_FACTOR = 38;
        /// <summary>
        /// Opacity drop per step in MakeStoryBoardOut; it also sets the end tilt there as ANGLE *
        /// |distance| * 0.3.
        /// </summary>
        private const double OPACITY_DOWN_FACTOR = 0.3;
        private const double MAX_SCALE = 1.1;
        /// <summary>
        /// Timer_Tick stops the timer when the post-incremented tickLimite equals this, which
        /// happens on the sixteenth tick, about half a second at the 33 ms interval.
        /// </summary>
        private const int MAX_TICK_COUNT = 15;
        private const int itemCountPerRow = 3;//한 줄에 나타낼 갯수
        private const int itemRowCount = 3;//row 갯수
        /// <summary>
        /// True while the lists hold the seven placeholder items built by SetDefaultViewSmall/Big;
        /// the detail panel is then not filled.
        /// </summary>
        public bool IsNullItem { get; set; }
        /// <summary>
        /// The four centres are working values rewritten by the positioning methods before each
        /// use; they carry nothing between calls.
        /// </summary>
        private double small_XCenter = 0;
        private double small_YCenter = 0;
        private double big_XCenter = 0;
        private double big_YCenter = 0;
        private XmlDataProvider xmlDataProvider;
        #endregion

        #region sfLog time check
        /// <summary>
        /// Static, so the load-timing log shares one start and end time among all instances of the
        /// control.
        /// </summary>
        private static DateTime StartTime = new DateTime();
        private static DateTime EndTime = new DateTime();
        #endregion

        /// <summary>
        /// Replaced with a fresh DispatcherTimer on every Start; Stop needs it non-null, so callers
        /// check it first.
        /// </summary>
        DispatcherTimer timer = null;
        List<CarouselItem> carouselSmallItems = null;
        List<CarouselItem> carouselBigItems = null;
        private bool itemClick = false;
        private bool doComplete = true;
        private bool isWheelOn = false;
        /// <summary>
        /// target is the integer index the motion heads for; current is the fractional position
        /// that Timer_Tick moves toward it and that the positioning methods read.
        /// </summary>
        private double target = 0, current = 0;
        /// <summary>
        /// Velocity of current, carried between ticks and damped by DECAY.
        /// </summary>
        private double spring = 0;
        private readonly double smallImage_Width = 80;
        private readonly double smallImage_Height = 80;
        private readonly double bigImage_Width = 162;
        private readonly double bigImage_Height = 161;
        /// <summary>
        /// Grid origin and pitch for the thumbnail view: column c sits at 184 + 62c and row r at 12
        /// + 72r.
        /// </summary>
        private readonly double thumbnailItemInitPosX = 184;
        private readonly double thumbnailItemInitPosY = 12;
        private readonly double thumbnailImageIntervalWidth = 62;
        private readonly double thumbnailImageIntervalHeight = 72;
        /// <summary>
        /// Number of ticks since the last Start; compared with MAX_TICK_COUNT to end the motion.
        /// </summary>
        private int tickLimite = 0;
        /// <summary>
        /// False at start, so the control opens in the thumbnail grid; Sort1 and Sort2 switch it.
        /// </summary>
        private bool IsCarousel = false;

        /// <summary>
        /// Set while a view-switch storyboard from MakeStoryBoardIn or MakeStoryBoardOut runs;
        /// wheel and arrow input is ignored until the ScaleY animation completes and clears it.
        /// </summary>
        public bool IsEnabledAnimate { get; set; }

        /// <summary>
        /// Index of the first of the nine items shown on the current thumbnail page.
        /// </summary>
        public int thumbnailFirstIndex { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// Root of the downloaded XML; until it is set SetTopPaidItem returns without building
        /// anything, so Loaded can run before the data arrives.
        /// </summary>
        public XElement CoverflowXElementRoot { get; set; }

        #region Dependency Properties

        public static readonly DependencyProperty ItemLengthProperty = DependencyProperty.Register("ItemLength", typeof(int), typeof(AStoreCoverFlow), new PropertyMetadata());
        /// <summary>
        /// The default of -1 makes the first assignment of 0 a real change, so the callback selects
        /// the first item.
        /// </summary>
        public static readonly DependencyProperty CurrentItemIndexProperty = DependencyProperty.Register("CurrentItemIndex", typeof(int), typeof(AStoreCoverFlow), new PropertyMetadata(-1, new PropertyChangedCallback(CurrentItemIndexChanged)));
        /// <summary>
        /// Holds the one-based position for display and has only a getter; the CurrentItemIndex
        /// setter writes it.
        /// </summary>
        public static readonly DependencyProperty DisplayItemIndexProperty = DependencyProperty.Register("DisplayItemIndex", typeof(int), typeof(AStoreCoverFlow), new PropertyMetadata(1, new PropertyChangedCallback(DisplayItemIndexChanged)));
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri", typeof(string), typeof(AStoreCoverFlow), new PropertyMetadata(new PropertyChangedCallback(DataUriPropertyChanged)));
        public static readonly DependencyProperty BuyButtonContentProperty = DependencyProperty.Register("BuyButtonContent", typeof(string), typeof(AStoreCoverFlow), new PropertyMetadata(string.Empty, new PropertyChangedCallback(BuyButtonContentChanged)));
        public static readonly DependencyProperty GetButtonContentProperty = DependencyProperty.Register("GetButtonContent", typeof(string), typeof(AStoreCoverFlow), new PropertyMetadata(string.Empty, new PropertyChangedCallback(GetButtonContentChanged)));
        public static readonly DependencyProperty ViewDetailButtonContentProperty = DependencyProperty.Register("ViewDetailButtonContent", typeof(string), typeof(AStoreCoverFlow), new PropertyMetadata(string.Empty, new PropertyChangedCallback(ViewDetailButtonContentChanged)));
        public static readonly DependencyProperty TryButtonContentProperty = DependencyProperty.Register("TryButtonContent", typeof(string), typeof(AStoreCoverFlow), new PropertyMetadata(string.Empty, new PropertyChangedCallback(TryButtonContentChanged)));

        public string DataUri {
            get { return (string)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        public int ItemLength {
            get { return (int)GetValue(ItemLengthProperty); }
            set { SetValue(ItemLengthProperty, value); }
        }

        /// <summary>
        /// Writing through this setter keeps DisplayItemIndex equal to the index plus one, so 0
        /// shows as 1.
        /// </summary>
        public int CurrentItemIndex {
            get { return (int)GetValue(CurrentItemIndexProperty); }
            set {
                SetValue(CurrentItemIndexProperty, value);
                SetValue(DisplayItemIndexProperty, value + 1);
            }
        }

        public string BuyButtonContent {
            get { return (string)GetValue(BuyButtonContentProperty); }
            set { SetValue(BuyButtonContentProperty, value); }
        }

        public string GetButtonContent {
            get { return (string)GetValue(GetButtonContentProperty); }
            set { SetValue(GetButtonContentProperty, value); }
        }

        public string ViewDetailButtonContent {
            get { return (string)GetValue(ViewDetailButtonContentProperty); }
            set { SetValue(ViewDetailButtonContentProperty, value); }
        }

        public int DisplayItemIndex {
            get { return (int)GetValue(DisplayItemIndexProperty); }
        }

        public string TryButtonContent {
            get { return (string)GetValue(TryButtonContentProperty); }
            set { SetValue(TryButtonContentProperty, value); }
        }

        /// <summary>
        /// Each label callback copies the new text straight onto its button, so the labels can be
        /// set or bound from outside.
        /// </summary>
        private static void BuyButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            AStoreCoverFlow flow = (AStoreCoverFlow)d;
            flow.ui_btnBuy.Content = (string)e.NewValue;
        }

        private static void GetButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            AStoreCoverFlow flow = (AStoreCoverFlow)d;
            flow.ui_btnGet.Content = (string)e.NewValue;
        }

        private static void TryButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        }

        private static void ViewDetailButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            AStoreCoverFlow flow = (AStoreCoverFlow)d;
            flow.ui_btnViewDetail.Content = (string)e.NewValue;
        }

        /// <summary>
        /// Starts a new WebClient download of the feed and routes its completion to the instance
        /// handler; a malformed or null URI throws inside the try and is swallowed, leaving the
        /// control empty.
        /// </summary>
        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.OldValue == e.NewValue)
                return;
            try {
                WebClient client = new WebClient();
                if (d != null) client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(((AStoreCoverFlow)d).wc_DownloadDataCompleted);
                client.DownloadDataAsync(new Uri(e.NewValue as string));
                client.Encoding = Encoding.UTF8;
                // Taken after the request is issued; wc_DownloadDataCompleted subtracts it for the
                // loading-time log.
                StartTime = DateTime.Now;
            }
            catch {
            }
        }

        /// <summary>
        /// Runs when the download ends; reading e.Result of a failed or cancelled download throws,
        /// and the catch then leaves the control as it was, loading indicator included.
        /// </summary>
        public void wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e) {
            try {
                WebClient client = (WebClient)sender;
                string result = Encoding.UTF8.GetString(e.Result);
                // Cuts the text down to the span from the first '<' to the last '>', dropping
                // anything around the XML; for "xx<a/>yy" the start is 2 and the length 5 - 2 + 1
                // = 4, giving "<a/>".
                string xml = result.Substring(result.IndexOf("<"), result.LastIndexOf(">") - result.IndexOf("<") + 1);
                XDocument doc;
                // DTDs are ignored and no resolver is set, so parsing never fetches external
                // entities; whitespace nodes are skipped.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings)) {
                    doc = XDocument.Load(reader);
                }
                if (doc == null) return;
                CoverflowXElementRoot = doc.Root;
                // Shows Top Free and checks its radio button. When the button is not yet checked,
                // TopFree_Checked builds the list.
                if (ui_rdbTopFree.IsChecked == true)
                    SetTopPaidItem(CoverflowMode.TopFree);
                // Setting IsChecked only raises Checked when the value changes, which is why the
                // line above builds the list directly in the already-checked case.
                ui_rdbTopFree.IsChecked = true;
                LoadingElement loading = VisualTreeSearch.GetDescendantByType(Root, typeof(LoadingElement)) as LoadingElement;
                if (loading != null) loading.Visibility = Visibility.Collapsed;
                Bg_SeparateImage.Visibility = Visibility.Visible;
                // Removing a new delegate instance works because delegates compare equal by target
                // and method; this detaches the handler from the finished client.
                client.DownloadDataCompleted -= new DownloadDataCompletedEventHandler(wc_DownloadDataCompleted);
                EndTime = DateTime.Now;
                string log = "\r\nXML mainTopProduct : " + StartTime.ToString("HH:mm:ss.ffff") + " Complete : " + EndTime.ToString("HH:mm:ss.ffff") + " Loading Time : " + (EndTime - StartTime).TotalMilliseconds + "ms";
                OBRARENLogger.Log(log);
            }
            catch {
            }
        }

        /// <summary>
        /// Moves the selection flag from the old small item to the new one, then fills the detail
        /// panel, plays the InformationOn storyboard and refreshes the buy and get buttons; nothing
        /// happens before the lists exist or for indexes outside the list.
        /// </summary>
        private static void CurrentItemIndexChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            AStoreCoverFlow flow = sender as AStoreCoverFlow;
            if (flow == null || flow.carouselSmallItems == null)
                return;
            if (e.OldValue == e.NewValue)
                return;
            int oldIndex = (int)e.OldValue;
            int newIndex = (int)e.NewValue;
            if (oldIndex > -1 && oldIndex < flow.carouselSmallItems.Count) {
                flow.carouselSmallItems[oldIndex].IsSelected = false;
            }
            if (newIndex > -1 && newIndex < flow.carouselSmallItems.Count) {
                CarouselItem currItem = flow.carouselSmallItems[newIndex];
                currItem.IsSelected = true;
                // Placeholder items carry only an image and a title, so the detail fill is skipped
                // for them.
                if (!flow.IsNullItem) {
                    flow.SetDetailInfo(flow, currItem);
                }
                Storyboard informationOn = flow.FindResource("InformationOn") as Storyboard;
                if (informationOn != null) {
                    informationOn.Begin();
                }
                flow.SetButtonStatus(currItem);
            }
        }

        private static void DisplayItemIndexChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
        }

        #endregion

        #region StartEnd Timer Functions

        /// <summary>
        /// Resolves the provider resource after InitializeComponent, since resources from the XAML
        /// exist only after that call.
        /// </summary>
        public AStoreCoverFlow() {
            InitializeComponent();
            xmlDataProvider = FindResource("ui_pvdCoverflow") as XmlDataProvider;
            Loaded += new RoutedEventHandler(AStoreCoverFlow_Loaded);
            Unloaded += new RoutedEventHandler(AStoreCoverFlow_Unloaded);
        }

        /// <summary>
        /// Detaches the tick handler so an unloaded control no longer repositions items; the next
        /// Start attaches it to a new timer.
        /// </summary>
        private void AStoreCoverFlow_Unloaded(object sender, RoutedEventArgs e) {
            if (timer != null)
                timer.Tick -= Timer_Tick;
        }

        /// <summary>
        /// Tries to build the top-free list; if the download has not finished, SetTopPaidItem
        /// returns early and wc_DownloadDataCompleted builds it later.
        /// </summary>
        void AStoreCoverFlow_Loaded(object sender, RoutedEventArgs e) {
            SetTopPaidItem(CoverflowMode.TopFree);
            SetHandRect();
        }

        void SetHandRect() {
            hand.Width = 174;
            hand.Height = 177;
        }

        /// <summary>
        /// Rebuilds both item lists for the chosen mode and rebinds both canvases; a missing or
        /// empty list element yields seven placeholders, sets IsNullItem and shows the no-match
        /// notice.
        /// </summary>
        private void SetTopPaidItem(CoverflowMode coverflowMode) {
            if (CoverflowXElementRoot == null)
                return;
            switch (coverflowMode) {
                case CoverflowMode.TopPaid:
                    XElement topPaidListXml = CoverflowXElementRoot.Element("topPaidList");
                    if (topPaidListXml == null) {
                        carouselSmallItems = SetDefaultViewSmall();
                        carouselBigItems = SetDefaultViewBig();
                        noMatchApp.Visibility = Visibility.Visible;
                        IsNullItem = true;
                    } else {
                        XElement[] topPaidElements = topPaidListXml.Elements("topPaid").ToArray();
                        if (topPaidElements.Length == 0) {
                            carouselSmallItems = SetDefaultViewSmall();
                            carouselBigItems = SetDefaultViewBig();
                            noMatchApp.Visibility = Visibility.Visible;
                            IsNullItem = true;
                        } else {
                            // Small and big lists are parsed separately because each CarouselItem
                            // is added to its own canvas, and a WPF element can have only one
                            // parent.
                            carouselSmallItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "topPaidList", "topPaid");
                            carouselBigItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "topPaidList", "topPaid");
                            IsNullItem = false;
                            Information.Visibility = Visibility.Visible;
                            noMatchApp.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case CoverflowMode.TopFree:
                    XElement topFreeListXml = CoverflowXElementRoot.Element("topFreeList");
                    if (topFreeListXml == null) {
                        carouselSmallItems = SetDefaultViewSmall();
                        carouselBigItems = SetDefaultViewBig();
                        IsNullItem = true;
                        noMatchApp.Visibility = Visibility.Visible;
                    } else {
                        XElement[] topFreeElements = topFreeListXml.Elements("topFree").ToArray();
                        if (topFreeElements.Length == 0) {
                            carouselSmallItems = SetDefaultViewSmall();
                            carouselBigItems = SetDefaultViewBig();
                            IsNullItem = true;
                            noMatchApp.Visibility = Visibility.Visible;
                        } else {
                            carouselSmallItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "topFreeList", "topFree");
                            carouselBigItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "topFreeList", "topFree");
                            IsNullItem = false;
                            // Only this mode wires big-item clicks to the detail navigation;
                            // bigItem_Click detaches itself after firing.
                            foreach (CarouselItem item in carouselBigItems) {
                                item.Click += new RoutedEventHandler(bigItem_Click);
                            }
                            Information.Visibility = Visibility.Visible;
                            noMatchApp.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                // Event mode takes no placeholder path and leaves IsNullItem and the no-match
                // notice unchanged.
                case CoverflowMode.Event:
                    carouselSmallItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "eventList", "event");
                    carouselBigItems = XmlElementToSmallItemInfoList(CoverflowXElementRoot, "eventList", "event");
                    break;
                default:
                    break;
            }
            // The explicit string cast yields null when the currency element is missing.
            Currency = (string)CoverflowXElementRoot.Element("currency");

            countPanel.Visibility = Visibility.Visible;
            // ItemLength bounds every loop over the lists and the clamp in itemMoveIndex, so it
            // must be set before the canvases are rebound.
            ItemLength = carouselSmallItems.Count;
            BindCarouselSmallItemCanvas();
            BindCarouselBigItemCanvas();

        }

        /// <summary>
        /// Builds seven placeholder items sharing the localized "no application" text, falling back
        /// to "No Application" when the string resource or its node is absent.
        /// </summary>
        private List<CarouselItem> SetDefaultViewSmall() {
            string noAppStr;
            List<CarouselItem> itemList = new List<CarouselItem>();
            XmlDataProvider prv = StringResources.StringDataProvider;
            XmlDocument doc = prv.Document;

            if (doc != null && doc.SelectSingleNode("stringRes/noAppStr") != null) {
                noAppStr = doc.SelectSingleNode("stringRes/noAppStr").InnerText ?? "No Application";
            } else {
                noAppStr = "No Application";
            }
            for (int i = 0; i < 7; i++) {
                itemList.Add(new CarouselItem { ImageUri = new Uri(@"pack://application:,,,/AStoreUI;component/Images/coverflow/67_67.png", UriKind.RelativeOrAbsolute), Title = noAppStr });
            }
            return itemList;
        }

        /// <summary>
        /// Same as SetDefaultViewSmall but with the larger placeholder image used on the big
        /// canvas.
        /// </summary>
        private List<CarouselItem> SetDefaultViewBig() {
            string noAppStr;
            List<CarouselItem> itemList = new List<CarouselItem>();
            XmlDataProvider prv = StringResources.StringDataProvider;
            XmlDocument doc = prv.Document;

            if (doc != null && doc.SelectSingleNode("stringRes/noAppStr") != null) {
                noAppStr = doc.SelectSingleNode("stringRes/noAppStr").InnerText ?? "No Application";
            } else {
                noAppStr = "No Application";
            }
            for (int i = 0; i < 7; i++) {
                itemList.Add(new CarouselItem { ImageUri = new Uri(@"pack://application:,,,/AStoreUI;component/Images/coverflow/137_137.png", UriKind.RelativeOrAbsolute), Title = noAppStr });
            }
            return itemList;
        }

        /// <summary>
        /// Navigates to the current item's detail page and then unsubscribes, so each big item
        /// triggers navigation on its first click only until the list is rebuilt.
        /// </summary>
        void bigItem_Click(object sender, RoutedEventArgs e) {
            Title_PreviewMouseLeftButtonDown(sender, null);
            if (sender != null) ((CarouselItem)sender).Click -= new RoutedEventHandler(bigItem_Click);
        }

        /// <summary>
        /// Maps every listTag/elementTag child to a CarouselItem; empty rating becomes 0, and empty
        /// availableDevice, buyYn or freeYN become false.
        /// </summary>
        private static List<CarouselItem> XmlElementToSmallItemInfoList(XElement xraw, string listTag, string elementTag) {
            XElement list = xraw.Element(listTag);
            IEnumerable<CarouselItem> itemList;
            if (list == null)
                return new List<CarouselItem>();
            try {
                // ToList inside the try forces the deferred Select to run here, so any element
                // that fails to parse, such as a missing averageRating node, a non-boolean flag or
                // a contentImgfileNm without a link attribute, empties the whole list through the
                // catch.
                itemList = list.Elements(elementTag).Select(topPaidNode => new CarouselItem {
                    ImageURIString = String.IsNullOrEmpty((string)topPaidNode.Element("contentImgfileNm")) ? string.Empty : ((string)topPaidNode.Element("contentImgfileNm")).Trim(),
                    Title = (string)topPaidNode.Element("productName"),
                    Rating = string.IsNullOrEmpty(topPaidNode.Element("averageRating").Value) ? 0 : int.Parse(topPaidNode.Element("averageRating").Value),
                    Category = (string)topPaidNode.Element("categoryName"),
                    Price = ((string)topPaidNode.Element("sellingPrice")).Trim(),
                    NormalPrice = (string)topPaidNode.Element("normalPrice"),
                    ImageUri = string.IsNullOrEmpty((string)topPaidNode.Element("contentImgfileNm")) ? null : new Uri(((string)topPaidNode.Element("contentImgfileNm")).Trim(), UriKind.RelativeOrAbsolute),
                    Seller = String.IsNullOrEmpty((string)topPaidNode.Element("sellerName")) ? null : ((string)topPaidNode.Element("sellerName")).Trim(),
                    Description = (string)topPaidNode.Element("productSimpleDescription"),
                    AvailableDevice = !string.IsNullOrEmpty((string)topPaidNode.Element("availableDevice")) && bool.Parse((string)topPaidNode.Element("availableDevice")),
                    BuyYN = !string.IsNullOrEmpty((string)topPaidNode.Element("buyYn")) && bool.Parse(((string)topPaidNode.Element("buyYn")).Trim()),
                    FreeYN = !string.IsNullOrEmpty((string)topPaidNode.Element("freeYN")) && bool.Parse(((string)topPaidNode.Element("freeYN")).Trim()),
                    BuyUri = (string)topPaidNode.Element("buyUri"),
                    FreeTrialUri = (string)topPaidNode.Element("freeTrialUri"),
                    GetUri = (string)topPaidNode.Element("getUri"),
                    WishListUri = (string)topPaidNode.Element("wishListuri"),
                    ViewDetailUri = topPaidNode.Element("contentImgfileNm").Attribute("link").Value,
                    FreeTrialYN = bool.Parse((string)topPaidNode.Element("freeTrialYn")),
                    EventIcon = String.IsNullOrEmpty((string)topPaidNode.Element("eventIcon")) ? null : new Uri(((string)topPaidNode.Element("eventIcon")).Trim(), UriKind.RelativeOrAbsolute),
                    MedalIcon = String.IsNullOrEmpty((string)topPaidNode.Element("sellerMedalIcon")) ? null : new Uri(((string)topPaidNode.Element("sellerMedalIcon")).Trim(), UriKind.RelativeOrAbsolute),
                    //R1.5 추가 Bug 838 
                    Rank = String.IsNullOrEmpty((string)topPaidNode.Element("rank")) ? null : (string)topPaidNode.Element("rank"),
                }).ToList();
            }
            catch {
                itemList = new List<CarouselItem>();
            }
            // Returns a new list copy of the parsed or empty sequence, never null.
            return new List<CarouselItem>(itemList);
        }

        /// <summary>
        /// Restarts the spring motion: the tick count goes back to zero and a new 33 ms timer,
        /// about thirty ticks a second, replaces the previous one after stopping it.
        /// </summary>
        public void Start() {
            tickLimite = 0;
            if (timer != null) timer.Stop();
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 33);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        public void Stop() {
            timer.Stop();
        }

        /// <summary>
        /// Places every item from the current position and then advances the spring; with target 1,
        /// current 0 and spring 0 the first tick gives spring 0.3 and current 0.3, the second 0.21
        /// + 0.06 = 0.27 and current 0.57.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e) {
            for (int i = 0; i < ItemLength; i++) {
                CarouselItem smallCarouseItem = carouselSmallItems[i];
                CarouselItem bigCarouseItem = carouselBigItems[i];
                // Small items follow the spring only in carousel mode; in the grid their keyframe
                // animations own their position, while big items always follow it.
                if (IsCarousel) {
                    PosCarouselSmallItem(smallCarouseItem, i);
                }
                PosCarouselBigItem(bigCarouseItem, i);
            }
            spring = ((target - current) * SPRINESS) + (spring * DECAY);
            current += spring;

            if (tickLimite++ == MAX_TICK_COUNT) {
                timer.Stop();
            }

        }

        /// <summary>
        /// Turns a click on a small item into a relative move from the current index; with
        /// CurrentItemIndex 2, clicking item 5 calls SetItemIndex(3). Clicks are ignored while a
        /// thumbnail page animation runs.
        /// </summary>
        void ItemClick(object sender, RoutedEventArgs e) {
            if (isWheelOn) return;
            CarouselItem item = sender as CarouselItem;
            for (int i = 0; i < ItemLength; i++) {
                if (item != null)
                    if (item.Equals(carouselSmallItems[i])) {
                        if (timer != null) {
                            Stop();
                        }
                        // In the grid this flag tells SetItemIndex not to lift all items above the
                        // view, and it makes the wheel handler ignore input until SetItemIndex
                        // clears it.
                        if (!IsCarousel)
                            itemClick = true;
                        SetItemIndex(i - CurrentItemIndex, false);
                    }
            }
        }
        /// <summary>
        /// Clears the big canvas and adds each big item with the "BiglItem" style, placing it once
        /// from the current position.
        /// </summary>
        private void BindCarouselBigItemCanvas() {
            Layout.Children.Clear();
            int i = 0;
            foreach (CarouselItem item in carouselBigItems) {
                item.Style = FindResource("BiglItem") as Style;
                Layout.Children.Add(item);
                PosCarouselBigItem(item, i++);
            }
        }

        /// <summary>
        /// Rebuilds the small canvas and resets the spring and selection to the first item; returns
        /// early when the canvas is not there.
        /// </summary>
        private void BindCarouselSmallItemCanvas() {
            if (LayoutRoot == null) return;

            LayoutRoot.Children.Clear();
            int i = 0;

            target = 0;
            current = 0;
            spring = 0;
            // If the index was already 0 no change callback runs, which is why the selection flag
            // is also set at the end and why the radio handlers fill the details themselves.
            CurrentItemIndex = 0;
            foreach (CarouselItem item in carouselSmallItems) {
                // Each item gets its own ScaleTransform, since the grid animations and the ZIndex
                // read in DisplayThumbnailView animate and read ScaleX and ScaleY on
                // RenderTransform.
                item.RenderTransform = new ScaleTransform();
                item.Click += new RoutedEventHandler(ItemClick);
                LayoutRoot.Children.Add(item);
                // Thumbnail View : 2
                // Caorusel View : 1
                item.CurrentView = IsCarousel ? CoverflowViewType.CarouseView : CoverflowViewType.ThumbnailView;
                // Items start invisible; the carousel placement or the grid fade-in gives them
                // their opacity.
                item.Opacity = 0;
                if (IsCarousel) {
                    PosCarouselSmallItem(item, i++);
                }
            }

            // In grid mode the timer runs for the big items and the first page fades in; the top
            // buttons stay locked until a fade completes, and while a page animation is already
            // running the fade and the final selection are skipped.
            if (!IsCarousel) {
                if (timer != null) {
                    Stop();
                }
                Start();
                thumbnailFirstIndex = 0;
                if (isWheelOn) return;
                isWheelOn = true;
                DisableTopButtons();
                DisplayThumbnailView(0, carouselSmallItems.Count);
            }
            if (carouselSmallItems.Count > 0) (carouselSmallItems[CurrentItemIndex]).IsSelected = true;
        }

        /// <summary>
        /// The list radio buttons are locked while a page animation runs, so the lists cannot be
        /// rebuilt under it; each opacity Completed handler in DisplayThumbnailView unlocks them.
        /// </summary>
        private void DisableTopButtons() {
            ui_rdbTopFree.IsEnabled = false;
            ui_rdbTopPaid.IsEnabled = false;
        }

        private void EnableTopButtons() {
            ui_rdbTopFree.IsEnabled = true;
            ui_rdbTopPaid.IsEnabled = true;
        }

        /// <summary>
        /// Places a big item at a fixed 0.9 scale, moved vertically by its distance from the
        /// current position.
        /// </summary>
        void PosCarouselBigItem(CarouselItem bigCarouseItem, int index) {
            var diffFactor = (index) - current;
            big_XCenter = 470;
            big_YCenter = 112;

            var scaleTransform = new ScaleTransform();

            scaleTransform.ScaleX = 0.9;
            scaleTransform.ScaleY = 0.9;
            bigCarouseItem.RenderTransform = scaleTransform;

            // With ScaleX 0.9 this gives 470 - 162 * 0.9 / 3 = 421.4 for every item; top is 112 -
            // 72.45 - 60 * distance, so each step lifts an item 60 pixels.
            var left = big_XCenter + bigImage_Width * scaleTransform.ScaleX / (-3);
            var top = big_YCenter - (bigImage_Height * scaleTransform.ScaleY / 2 + diffFactor * 60);

            bigCarouseItem.IsSelected = index == CurrentItemIndex;

            // The opacity falls twice as fast as the position, reaching 0 half a step from the
            // centre, so only the current item is seen.
            bigCarouseItem.Opacity = 1 - Math.Abs(diffFactor) * 2;
            bigCarouseItem.SetValue(Canvas.LeftProperty, left);
            bigCarouseItem.SetValue(Canvas.TopProperty, top);
            // The cast of the 0.9 scale gives z-index 0 for every big item.
            bigCarouseItem.SetValue(Canvas.ZIndexProperty, (int)Math.Abs(scaleTransform.ScaleX));
        }

        /// <summary>
        /// Places a small carousel item from its fractional distance to current; at distance 0 the
        /// scale is 1.1, left 194 + 88 = 282, opacity 1 and tilt 0.
        /// </summary>
        void PosCarouselSmallItem(CarouselItem smallCarouseItem, int index) {
            var diffFactor = (index) - current;

            // Hides items whose faded opacity would fall under 0.08, which is any item more than
            // about 3.07 steps away.
            if (1 - Math.Abs(diffFactor) * SPRINESS < 0.08) {
                smallCarouseItem.Opacity = 0;
            } else {
                small_XCenter = 194;//R1.5 수정
                // The vertical centre is half of the control's Height property, so it follows the
                // height given to the control.
                small_YCenter = (this.Height / 2);
                var scaleTransform = new ScaleTransform();

                scaleTransform.ScaleX = (MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR);
                scaleTransform.ScaleY = (MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR);
                smallCarouseItem.RenderTransform = scaleTransform;

                // At distance 1: scale 0.92, left 194 + 73.6 + |sin 1| * 10 ≈ 276.0, top = centre
                // - 36.8 + 38, opacity 0.7, tilt 15 and z-index (int)(0.92 * 30 + 10) = 37.
                var left = small_XCenter + smallImage_Width * scaleTransform.ScaleX + Math.Abs(Math.Sin(diffFactor)) * 10;

                var top = small_YCenter - smallImage_Height / 2 * scaleTransform.ScaleY + diffFactor * OFFSET_FACTOR;

                smallCarouseItem.Opacity = 1 - Math.Abs(diffFactor) * SPRINESS;
                smallCarouseItem.Angle = ANGLE * (1 - smallCarouseItem.Opacity);
                smallCarouseItem.SetValue(Canvas.LeftProperty, left);
                smallCarouseItem.SetValue(Canvas.TopProperty, top);
                smallCarouseItem.SetValue(Canvas.ZIndexProperty, (int)(scaleTransform.ScaleY * 30 + 10));
            }
        }

        /// <summary>
        /// Moves target by value, clamps it to 0 through ItemLength - 1 and copies it to
        /// CurrentItemIndex; with 20 items, 15 + 9 clamps to 19, and with an empty list the index
        /// ends at -1.
        /// </summary>
        private void itemMoveIndex(int value) {
            target += value;
            target = Math.Max(0, target);
            target = Math.Min(ItemLength - 1, target);
            // 여기에서도 CurrentItemIndex값을 설정해줌.
            CurrentItemIndex = ((int)target);
        }

        /// <summary>
        /// Restarts the spring and moves the selection; in the grid it also works out which page of
        /// nine to show and animates it.
        /// </summary>
        private void SetItemIndex(int index, bool isWheel) {
            Start();
            if (IsCarousel) {
                itemMoveIndex(index);
            } else {
                // Held false until an opacity animation in DisplayThumbnailView completes; the
                // wheel and arrow handlers ignore input meanwhile.
                doComplete = false;
                if (!itemClick) {
                    foreach (CarouselItem item in carouselSmallItems) {
                        // Outside item clicks every small item jumps to top -80, above the grid,
                        // so the page's Y animation brings the items down into place.
                        Canvas.SetTop(item, -80);
                    }
                }
                itemClick = false;
                if (isWheelOn) {
                    // Page moves jump to the first item of the next or previous page: with
                    // thumbnailFirstIndex 9 and CurrentItemIndex 13, +9 moves by 9 - 13 + 9 = 5 to
                    // index 18, and -9 moves by -13, clamped to 0.
                    if (index == 9)
                        itemMoveIndex(thumbnailFirstIndex - CurrentItemIndex + 9);
                    else if (index == -9)
                        itemMoveIndex(-9 + (thumbnailFirstIndex - CurrentItemIndex));
                }
                else {
                    itemMoveIndex(index);
                }
                int startIndex = 0;

                // Realigns the page when the selection leaves it: before the page it starts at the
                // selection's row, (13 / 3) * 3 = 12; after the page it starts at the multiple of
                // nine, (19 / 9) * 9 = 18.
                if (CurrentItemIndex < thumbnailFirstIndex) {
                    startIndex = CurrentItemIndex / 3;
                    thumbnailFirstIndex += startIndex * 3 - thumbnailFirstIndex;
                } else if (CurrentItemIndex > thumbnailFirstIndex + 9 - 1) {
                    startIndex = CurrentItemIndex / 9;
                    thumbnailFirstIndex = startIndex * 9;
                }

                // The end index is capped at ItemLength, so a last page with fewer than nine items
                // animates only those.
                DisplayThumbnailView(thumbnailFirstIndex, Math.Min(ItemLength, thumbnailFirstIndex + 9));
            }
        }

        /// <summary>
        /// Animates the items from startIndex to endIndex into their grid cells over 500 ms, each
        /// key value reached at 30 percent; the current item sits 4 pixels further left and scales
        /// to 0.85 instead of 0.7.
        /// </summary>
        private void DisplayThumbnailView(int startIndex, int endIndex) {

            int row = 1;

            for (int i = startIndex; i < endIndex; i++) {
                FrameworkElement tmpItem = carouselSmallItems[i];
                if (tmpItem == null) {
                    continue;
                }
                double itemGap = 0;
                if (i == CurrentItemIndex) {
                    itemGap = -4;
                }

                // Column comes from the offset within the page: with thumbnailFirstIndex 9, item
                // 13 is offset 4, column 1, left 184 + 62 = 246.
                double left = thumbnailItemInitPosX + (i - thumbnailFirstIndex) % 3 * thumbnailImageIntervalWidth;
                if (i == CurrentItemIndex) {
                    left += itemGap;
                }
                DoubleAnimationUsingKeyFrames X_Animation = new DoubleAnimationUsingKeyFrames();
                X_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(left, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                X_Animation.Duration = TimeSpan.FromMilliseconds(500);
                X_Animation.DecelerationRatio = X_Animation.AccelerationRatio = DECAY;
                // FillBehavior.Stop drops the animated value when the animation ends, so each
                // Completed handler writes the final value as the local value to keep the item in
                // place.
                X_Animation.FillBehavior = FillBehavior.Stop;
                X_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(Canvas.LeftProperty, left);
                };
                tmpItem.BeginAnimation(Canvas.LeftProperty, X_Animation);

                // Vertical placement is animated only for page moves; an item click keeps the
                // items' current rows.
                if (isWheelOn) {
                    double top = thumbnailItemInitPosY + (i - thumbnailFirstIndex) / 3 * thumbnailImageIntervalHeight;
                    if (i == CurrentItemIndex) {
                        top += itemGap;
                    }
                    // The row counter counts items from startIndex and overrides the computed top:
                    // the first three get 11, the next three 83 and the next three 155, including
                    // the current item; from the tenth item on the computed value stays.
                    if (row < 4) {
                        top = 11;
                    }
                    else if (4 <= row && row < 7) {
                        top = 11 + 72;
                    }
                    else if (7 <= row && row < 10) {
                        top = 11 + 144;
                    }
                    row++;
                    DoubleAnimationUsingKeyFrames Y_Animation = new DoubleAnimationUsingKeyFrames();
                    Y_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(top, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                    Y_Animation.Duration = TimeSpan.FromMilliseconds(500);
                    Y_Animation.DecelerationRatio = Y_Animation.AccelerationRatio = DECAY;
                    Y_Animation.FillBehavior = FillBehavior.Stop;
                    Y_Animation.Completed += (d, e) => {
                        tmpItem.SetValue(Canvas.TopProperty, top);
                    };
                    tmpItem.BeginAnimation(Canvas.TopProperty, Y_Animation);
                }

                DoubleAnimationUsingKeyFrames ScaleX_Animation = new DoubleAnimationUsingKeyFrames();
                if (i == CurrentItemIndex) {
                    ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.85, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                    ScaleX_Animation.Completed += (d, e) => {
                        tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleXProperty, 0.85);
                    };
                }
                else {
                    ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                    ScaleX_Animation.Completed += (d, e) => {
                        tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleXProperty, 0.7);
                    };
                }
                ScaleX_Animation.Duration = TimeSpan.FromMilliseconds(500);
                ScaleX_Animation.DecelerationRatio = ScaleX_Animation.AccelerationRatio = DECAY;
                ScaleX_Animation.FillBehavior = FillBehavior.Stop;
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, ScaleX_Animation);


                DoubleAnimationUsingKeyFrames ScaleY_Animation = new DoubleAnimationUsingKeyFrames();
                if (i == CurrentItemIndex) {
                    ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.85, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                    ScaleY_Animation.Completed += (d, e) => {
                        tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleYProperty, 0.85);
                    };
                }
                else {
                    ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, System.Windows.Media.Animation.KeyTime.FromPercent(0.3)));
                    ScaleY_Animation.Completed += (d, e) => {
                        tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleYProperty, 0.7);
                    };
                }
                ScaleY_Animation.Duration = TimeSpan.FromMilliseconds(500);
                ScaleY_Animation.DecelerationRatio = ScaleY_Animation.AccelerationRatio = DECAY;
                ScaleY_Animation.FillBehavior = FillBehavior.Stop;
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, ScaleY_Animation);

                DoubleAnimationUsingKeyFrames Opacity_Animation = new DoubleAnimationUsingKeyFrames();
                // Items on the page fade from their present opacity, held until 30 percent, to 1
                // at 60 percent; all others go straight to 0.
                if (i >= thumbnailFirstIndex && i < thumbnailFirstIndex + 9) {
                    Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(tmpItem.Opacity, KeyTime.FromPercent(0.3)));
                    Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromPercent(0.6)));
                    Opacity_Animation.Completed += (d, e) => {
                        tmpItem.SetValue(UIElement.OpacityProperty, 1.0);
                        // Every item's fade completion releases the input locks, so the first one
                        // to finish unlocks wheel, arrows and the list buttons.
                        isWheelOn = false;
                        EnableTopButtons();
                        doComplete = true;
                    };
                } else {
                    Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromPercent(0.0)));
                    Opacity_Animation.Completed += (d, e) => {
                        tmpItem.SetValue(UIElement.OpacityProperty, 0.0);
                        isWheelOn = false;
                        EnableTopButtons();
                        doComplete = true;
                    };
                }

                Opacity_Animation.Duration = TimeSpan.FromMilliseconds(500);
                Opacity_Animation.DecelerationRatio = Opacity_Animation.AccelerationRatio = DECAY;
                Opacity_Animation.FillBehavior = FillBehavior.Stop;
                tmpItem.BeginAnimation(UIElement.OpacityProperty, Opacity_Animation);
                // The z-index comes from the item's ScaleY when the animations start, giving 31
                // for 0.7 and 35 for 0.85; RenderTransform must be the ScaleTransform set earlier
                // for this read.
                tmpItem.SetValue(Canvas.ZIndexProperty, (int)((double)carouselSmallItems[i].RenderTransform.GetValue(ScaleTransform.ScaleYProperty) * 30 + 10));
            }
        }

        #endregion

        /// <summary>
        /// Steps one item in the carousel or one page of nine in the grid, with wheel-up moving
        /// back; every path marks the event handled so ancestors do not scroll.
        /// </summary>
        void OnMouseWheel(object sender, MouseWheelEventArgs e) {
            if (IsEnabledAnimate) {
                e.Handled = true;
                return;
            } 

            // Read as (itemClick && !IsCarousel) || !doComplete: input waits for a grid click or a
            // page animation to finish.
            if (itemClick && !IsCarousel || !doComplete) {
                e.Handled = true;
                return;
            }

            if (isWheelOn && !IsCarousel) {
                e.Handled = true;
                return;
            }
            // In the grid the wheel takes the page-move path of SetItemIndex, with the list
            // buttons locked until the fade completes.
            if (!IsCarousel) {
                isWheelOn = true;
                DisableTopButtons();
            }

            if (timer != null) {
                Stop();
            }

            int indexVar = 1;
            if (!IsCarousel) indexVar = 9;
            SetItemIndex(e.Delta > 0 ? -1 * indexVar : +indexVar, true);

            e.Handled = true;
        }


        /// <summary>
        /// Moves back one page of nine in the grid or one item in the carousel, under the same
        /// gates as the wheel.
        /// </summary>
        private void upbtn_Click(object sender, RoutedEventArgs e) {
            if (IsEnabledAnimate)
                return;
            if (itemClick || !doComplete) return;
            if (!IsCarousel && isWheelOn) return;
            if (!IsCarousel) {
                int idx = 9;
                isWheelOn = true;
                DisableTopButtons();
                SetItemIndex(-idx, false);
            } else {
                if (timer != null) {
                    Stop();
                }
                SetItemIndex(-1, false);
            }
        }

        /// <summary>
        /// Moves forward one page of nine in the grid or one item in the carousel, under the same
        /// gates as the wheel.
        /// </summary>
        private void downbtn_Click(object sender, RoutedEventArgs e) {
            if (IsEnabledAnimate)
                return;
            if (itemClick || !doComplete) return;
            if (!IsCarousel && isWheelOn) return;
            if (!IsCarousel) {
                int idx = 9;
                isWheelOn = true;
                DisableTopButtons();
                SetItemIndex(+idx, false);
            } else {
                if (timer != null) {
                    Stop();
                }
                SetItemIndex(+1, false);
            }
        }


        /// <summary>
        /// Disables an element for ms milliseconds by animating IsEnabled, held false for the whole
        /// duration and set back to true on completion.
        /// </summary>
        private void ItemEnablePause(UIElement ele, double ms) {
            if (ele != null) {
                ele.IsEnabled = false;
                BooleanAnimationUsingKeyFrames IsEnabled_Animation = new BooleanAnimationUsingKeyFrames();
                IsEnabled_Animation.KeyFrames.Add(new DiscreteBooleanKeyFrame(false, KeyTime.FromPercent(0)));
                IsEnabled_Animation.KeyFrames.Add(new DiscreteBooleanKeyFrame(true, KeyTime.FromPercent(1)));
                IsEnabled_Animation.Duration = TimeSpan.FromMilliseconds(ms);
                IsEnabled_Animation.FillBehavior = FillBehavior.Stop;
                IsEnabled_Animation.Completed += (d, e) => {
                    ele.IsEnabled = true;
                };
                ele.BeginAnimation(UIElement.IsEnabledProperty, IsEnabled_Animation);
            }
        }

        /// <summary>
        /// Switches to the carousel; the other sort button is held disabled for the 1000 ms the
        /// switch storyboard takes.
        /// </summary>
        private void Sort1_Checked(object sender, RoutedEventArgs e) {
            ItemEnablePause(ui_rdbSort2, 1000);
            IsCarousel = true;
            MakeStoryBoardOut();
        }

        /// <summary>
        /// Switches to the grid; the other sort button is held disabled for the 1000 ms the switch
        /// storyboard takes.
        /// </summary>
        private void Sort2_Checked(object sender, RoutedEventArgs e) {
            ItemEnablePause(ui_rdbSort1, 1000);
            IsCarousel = false;
            MakeStoryBoardIn();
        }

        /// <summary>
        /// Moves every small item from the carousel into the grid over 1000 ms and resets tilt to
        /// 0; input waits on IsEnabledAnimate until the ScaleY animations complete.
        /// </summary>
        void MakeStoryBoardIn() {
            if (ItemLength == 0) return;
            if (timer != null) {
                Stop();
            }
            // Chooses the page so the selection is shown: before the page it starts at the
            // selection's row; after it, the selection's row becomes the third row, so index 14
            // (row 4) gives (4 - 2) * 3 = 6.
            if (CurrentItemIndex < thumbnailFirstIndex) {
                int startIndex = CurrentItemIndex / 3;
                thumbnailFirstIndex += startIndex * 3 - thumbnailFirstIndex;
            }
            else if (CurrentItemIndex > thumbnailFirstIndex + 9 - 1) {
                int startIndex = CurrentItemIndex / 3;
                thumbnailFirstIndex = (startIndex - 2) * 3;
            }
            IsEnabledAnimate = true;
            for (int i = 0; i < ItemLength; i++) {
                CarouselItem tmpItem = carouselSmallItems[i];
                if (tmpItem == null) {
                    continue;
                }
                double itemGap = 0;
                if (i == CurrentItemIndex) {
                    itemGap = -4;
                }

                // With thumbnailFirstIndex 6 and item 14 (current), offset 8 gives column 2 and
                // row 2: left 184 + 124 - 4 = 304 and top 12 + 144 - 4 = 152.
                double left = thumbnailItemInitPosX + (i - thumbnailFirstIndex) % 3 * thumbnailImageIntervalWidth + itemGap;
                DoubleAnimationUsingKeyFrames XKeyFrames_Animation = new DoubleAnimationUsingKeyFrames();
                // Items first gather at the grid origin, held from 30 to 60 percent, then
                // overshoot to 1.05 of the offset at 90 percent and 0.95 at 95 percent before
                // settling.
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX, KeyTime.FromPercent(0.3)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX, KeyTime.FromPercent(0.6)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX + (i - thumbnailFirstIndex) % 3 * thumbnailImageIntervalWidth * 1.05 + itemGap, KeyTime.FromPercent(0.9)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX + (i - thumbnailFirstIndex) % 3 * thumbnailImageIntervalWidth * 0.95 + itemGap, KeyTime.FromPercent(0.95)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(left, KeyTime.FromPercent(1)));
                XKeyFrames_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                XKeyFrames_Animation.FillBehavior = FillBehavior.Stop;
                XKeyFrames_Animation.DecelerationRatio = XKeyFrames_Animation.AccelerationRatio = DECAY;
                XKeyFrames_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(Canvas.LeftProperty, left);
                };
                tmpItem.BeginAnimation(Canvas.LeftProperty, XKeyFrames_Animation);

                double top = thumbnailItemInitPosY + (i - thumbnailFirstIndex) / 3 * thumbnailImageIntervalHeight + itemGap;
                DoubleAnimationUsingKeyFrames YKeyFrames_Animation = new DoubleAnimationUsingKeyFrames();
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY, KeyTime.FromPercent(0.3)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY, KeyTime.FromPercent(0.6)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY + (i - thumbnailFirstIndex) / 3 * thumbnailImageIntervalHeight * 1.05 + itemGap, KeyTime.FromPercent(0.9)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY + (i - thumbnailFirstIndex) / 3 * thumbnailImageIntervalHeight * 0.95 + itemGap, KeyTime.FromPercent(0.95)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(top, KeyTime.FromPercent(1)));
                YKeyFrames_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                YKeyFrames_Animation.DecelerationRatio = YKeyFrames_Animation.AccelerationRatio = DECAY;
                YKeyFrames_Animation.FillBehavior = FillBehavior.Stop;
                YKeyFrames_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(Canvas.TopProperty, top);
                };
                tmpItem.BeginAnimation(Canvas.TopProperty, YKeyFrames_Animation);

                DoubleAnimationUsingKeyFrames Opacity_Animation = new DoubleAnimationUsingKeyFrames();
                Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(tmpItem.Opacity, KeyTime.FromPercent(0.3)));
                if (i >= thumbnailFirstIndex && i < thumbnailFirstIndex + 9) {
                    Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromPercent(0.6)));
                    Opacity_Animation.Completed += (d, e) => {
                        tmpItem.Opacity = 1.0;
                    };
                } else {
                    Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromPercent(0.6)));
                    Opacity_Animation.Completed += (d, e) => {
                        tmpItem.Opacity = 0.0;
                    };
                }
                Opacity_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                Opacity_Animation.DecelerationRatio = Opacity_Animation.AccelerationRatio = DECAY;
                Opacity_Animation.FillBehavior = FillBehavior.Stop;
                tmpItem.BeginAnimation(UIElement.OpacityProperty, Opacity_Animation);

                DoubleAnimationUsingKeyFrames Angle_Animation = new DoubleAnimationUsingKeyFrames();
                Angle_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromPercent(0.6)));
                Angle_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                Angle_Animation.DecelerationRatio = Angle_Animation.AccelerationRatio = DECAY;
                Angle_Animation.FillBehavior = FillBehavior.Stop;
                Angle_Animation.Completed += (d, e) => {
                    tmpItem.Angle = 0;
                };
                tmpItem.BeginAnimation(CarouselItem.AngleProperty, Angle_Animation);

                DoubleAnimationUsingKeyFrames ScaleX_Animation = new DoubleAnimationUsingKeyFrames();
                double scaleX = 0.7;
                ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.3)));
                // Every item shrinks to 0.7; only the current item grows on to 0.85 at the end.
                if (i == CurrentItemIndex) {
                    ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.6)));
                    ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.85, KeyTime.FromPercent(1.0)));
                    scaleX = 0.85;
                }
                ScaleX_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                ScaleX_Animation.DecelerationRatio = ScaleX_Animation.AccelerationRatio = DECAY;
                ScaleX_Animation.FillBehavior = FillBehavior.Stop;
                ScaleX_Animation.Completed += (d, e) => {
                    tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleXProperty, scaleX);
                };
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, ScaleX_Animation);

                DoubleAnimationUsingKeyFrames ScaleY_Animation = new DoubleAnimationUsingKeyFrames();
                double scaleY = 0.7;
                ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.3)));
                if (i == CurrentItemIndex) {
                    ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.6)));
                    ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.85, KeyTime.FromPercent(1.0)));
                    scaleY = 0.85;
                }
                ScaleY_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                ScaleY_Animation.DecelerationRatio = ScaleY_Animation.AccelerationRatio = DECAY;
                ScaleY_Animation.FillBehavior = FillBehavior.Stop;
                ScaleY_Animation.Completed += (d, e) => {
                    tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleYProperty, scaleY);
                    IsEnabledAnimate = false;
                };
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, ScaleY_Animation);

                carouselSmallItems[i].CurrentView = CoverflowViewType.ThumbnailView;
            }
        }

        /// <summary>
        /// Moves every small item from the grid into carousel positions around CurrentItemIndex
        /// over 1000 ms; input waits on IsEnabledAnimate until the ScaleY animations complete.
        /// </summary>
        void MakeStoryBoardOut() {
            if (ItemLength == 0) return;
            if (timer != null) {
                Stop();
            }
            IsEnabledAnimate = true;
            for (int i = 0; i < ItemLength; i++) {
                CarouselItem tmpItem = carouselSmallItems[i];
                if (tmpItem == null) {
                    continue;
                }

                // Integer distance to the selection gives the same layout PosCarouselSmallItem
                // makes once current equals the index: at distance 2 the scale is 0.74, left 194 +
                // 59.2 + |sin 2| * 10 ≈ 262.3, opacity 0.4, tilt 30 and z-index 32.
                int diffFactor = i - CurrentItemIndex;
                small_XCenter = 194;//R1.5 수정
                small_YCenter = (this.Height / 2);
                double left = small_XCenter + smallImage_Width * (MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR) + Math.Abs(Math.Sin(diffFactor)) * 10;
                double top = small_YCenter - smallImage_Height / 2 * (MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR) + diffFactor * OFFSET_FACTOR;
                tmpItem.SetValue(Canvas.ZIndexProperty, (int)((MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR) * 30 + 10));

                DoubleAnimationUsingKeyFrames XKeyFrames_Animation = new DoubleAnimationUsingKeyFrames();
                // Items first gather at the grid origin, held from 30 to 60 percent, before
                // spreading to their carousel places.
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX, KeyTime.FromPercent(0.3)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosX, KeyTime.FromPercent(0.6)));
                XKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(left, KeyTime.FromPercent(1)));
                XKeyFrames_Animation.FillBehavior = FillBehavior.Stop;
                XKeyFrames_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(Canvas.LeftProperty, left);
                };
                XKeyFrames_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                XKeyFrames_Animation.DecelerationRatio = XKeyFrames_Animation.AccelerationRatio = DECAY;
                tmpItem.BeginAnimation(Canvas.LeftProperty, XKeyFrames_Animation);

                DoubleAnimationUsingKeyFrames YKeyFrames_Animation = new DoubleAnimationUsingKeyFrames();
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY, KeyTime.FromPercent(0.3)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(thumbnailItemInitPosY, KeyTime.FromPercent(0.6)));
                YKeyFrames_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(top, KeyTime.FromPercent(1)));
                YKeyFrames_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                YKeyFrames_Animation.DecelerationRatio = YKeyFrames_Animation.AccelerationRatio = DECAY;
                YKeyFrames_Animation.FillBehavior = FillBehavior.Stop;
                YKeyFrames_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(Canvas.TopProperty, (double)(top));
                };
                tmpItem.BeginAnimation(Canvas.TopProperty, YKeyFrames_Animation);

                DoubleAnimationUsingKeyFrames Opacity_Animation = new DoubleAnimationUsingKeyFrames();
                Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(tmpItem.Opacity, KeyTime.FromPercent(0.3)));
                Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(tmpItem.Opacity, KeyTime.FromPercent(0.6)));
                Opacity_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(1 - Math.Abs(diffFactor) * OPACITY_DOWN_FACTOR, KeyTime.FromPercent(1)));
                Opacity_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                Opacity_Animation.DecelerationRatio = Opacity_Animation.AccelerationRatio = DECAY;
                Opacity_Animation.FillBehavior = FillBehavior.Stop;
                Opacity_Animation.Completed += (d, e) => {
                    tmpItem.SetValue(UIElement.OpacityProperty, (double)(1 - Math.Abs(diffFactor) * OPACITY_DOWN_FACTOR));
                };
                tmpItem.BeginAnimation(UIElement.OpacityProperty, Opacity_Animation);

                DoubleAnimationUsingKeyFrames Angle_Animation = new DoubleAnimationUsingKeyFrames();
                Angle_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(tmpItem.Angle, KeyTime.FromPercent(0.6)));
                Angle_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(ANGLE * (Math.Abs(diffFactor) * OPACITY_DOWN_FACTOR), KeyTime.FromPercent(1)));
                Angle_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                Angle_Animation.DecelerationRatio = Angle_Animation.AccelerationRatio = DECAY;
                Angle_Animation.FillBehavior = FillBehavior.Stop;
                Angle_Animation.Completed += (d, e) => {
                    tmpItem.Angle = ANGLE * (Math.Abs(diffFactor) * OPACITY_DOWN_FACTOR);
                };
                tmpItem.BeginAnimation(CarouselItem.AngleProperty, Angle_Animation);

                double scaleX = MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR;
                DoubleAnimationUsingKeyFrames ScaleX_Animation = new DoubleAnimationUsingKeyFrames();
                ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.3)));
                ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.6)));
                ScaleX_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(scaleX, KeyTime.FromPercent(1)));
                ScaleX_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                ScaleX_Animation.DecelerationRatio = ScaleX_Animation.AccelerationRatio = DECAY;
                ScaleX_Animation.FillBehavior = FillBehavior.Stop;
                ScaleX_Animation.Completed += (d, e) => {
                    tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleXProperty, (double)(scaleX));
                };
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, ScaleX_Animation);

                double scaleY = MAX_SCALE - Math.Abs(diffFactor) * SCALE_DOWN_FACTOR;
                DoubleAnimationUsingKeyFrames ScaleY_Animation = new DoubleAnimationUsingKeyFrames();
                ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.3)));
                ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromPercent(0.6)));
                ScaleY_Animation.KeyFrames.Add(new LinearDoubleKeyFrame(scaleY, KeyTime.FromPercent(1)));
                ScaleY_Animation.Duration = TimeSpan.FromMilliseconds(1000);
                ScaleY_Animation.DecelerationRatio = ScaleY_Animation.AccelerationRatio = DECAY;
                ScaleY_Animation.FillBehavior = FillBehavior.Stop;
                ScaleY_Animation.Completed += (d, e) => {
                    tmpItem.RenderTransform.SetValue(ScaleTransform.ScaleYProperty, (double)(scaleY));
                    IsEnabledAnimate = false;
                };
                tmpItem.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, ScaleY_Animation);
                carouselSmallItems[i].CurrentView = CoverflowViewType.CarouseView;
            }
        }
        /// <summary>
        /// Rebuilds the top-free list and shows the detail of the selected item; the explicit
        /// detail fill covers the case where the index was already 0 and no change callback ran.
        /// </summary>
        private void TopFree_Checked(object sender, RoutedEventArgs e) {
            if (Information != null) Information.Visibility = Visibility.Collapsed;
            SetTopPaidItem(CoverflowMode.TopFree);
            // In the carousel the spring restarts from index 0, so items glide into place from the
            // new position.
            if (IsCarousel) {
                Start();
                target = 0;
                CurrentItemIndex = 0;
            }

            if (carouselSmallItems == null || carouselSmallItems.Count == 0)
                return;

            if (IsNullItem)
                return;

            if (0 <= CurrentItemIndex)
                SetDetailInfo(this, carouselSmallItems[CurrentItemIndex]);
        }

        /// <summary>
        /// Rebuilds the top-paid list and shows the selected item's detail unless the list holds
        /// placeholders.
        /// </summary>
        private void TopPaid_Checked(object sender, RoutedEventArgs e) {
            if (Information != null) Information.Visibility = Visibility.Collapsed;
            SetTopPaidItem(CoverflowMode.TopPaid);
            if (carouselSmallItems == null || carouselSmallItems.Count == 0)
                return;

            if (IsNullItem)
                return;

            if (0 <= CurrentItemIndex)
                SetDetailInfo(this, carouselSmallItems[CurrentItemIndex]);

        }

        /// <summary>
        /// Fills the detail panel from one item; Title, Category and Price must not be null since
        /// they are trimmed, and Currency must be present for a non-zero price.
        /// </summary>
        private void SetDetailInfo(AStoreCoverFlow flow, CarouselItem currItem) {
            ImageSourceConverter imgSourceConverter = new ImageSourceConverter();
            RatingControl ratingCtrl = VisualTreeSearch.GetDescendantByType(flow.Information, typeof(RatingControl)) as RatingControl;
            RankIcon ui_rankRankImage = VisualTreeSearch.GetDescendantByType(flow.Information, typeof(RankIcon)) as RankIcon;
            TextBlock ui_tbkBottomCategory = null;
            // The category text block lives in the item's control template, so it is found by name
            // only once a template is applied.
            if (currItem.Template != null) ui_tbkBottomCategory = currItem.Template.FindName("ui_tbkBottomCategory", currItem) as TextBlock;
            flow.Information.Visibility = Visibility.Visible;
            flow.ui_tbkTitle.Text = currItem.Title.Trim();

            //로그관련 추가 2012.07.02 Starts
            flow.ui_tbkTitle.ToolTip = currItem.Title.Trim();
            // The title's Tag carries the buy URI alongside its text and tooltip.
            flow.ui_tbkTitle.Tag = currItem.BuyUri;
            //로그관련 추가 2012.07.02 Ends

            flow.ui_tbkCategory.Text = currItem.Category.Trim();
            flow.ui_tbkSeller.Text = currItem.Seller;
            if (ratingCtrl != null) ratingCtrl.Rating = currItem.Rating;

            // Prices written as 0, 0.0 or 0.00 count as free: the currency is blanked and the
            // localized free text, or "Free", replaces the price.
            if (currItem.Price.Trim() == "0" || currItem.Price.Trim() == "0.0" || currItem.Price.Trim() == "0.00") {
                flow.ui_tbkCurrency.Text = "";
                XmlDataProvider prv = StringResources.StringDataProvider;
                XmlDocument doc = prv.Document;
                string freeStr;
                if (doc != null) {
                    freeStr = doc.SelectSingleNode("stringRes/freeStr").InnerText ?? "Free";
                } else {
                    freeStr = "Free";
                }
                flow.ui_tbkPrice.Text = freeStr;
            }
            else {
                flow.ui_tbkCurrency.Text = flow.Currency.Trim();
                flow.ui_tbkPrice.Text = currItem.Price.Trim();
            }
            // The normal price appears only when the feed gives one; otherwise both it and its
            // currency are collapsed.
            if (!string.IsNullOrEmpty(currItem.NormalPrice)) {
                flow.ui_tbkNormalPrice.Visibility = Visibility.Visible;
                flow.ui_tbkNormalCurrency.Text = flow.Currency.Trim();
                flow.ui_tbkNormalPrice.Text = currItem.NormalPrice.Trim();
            }
            else {
                flow.ui_tbkNormalPrice.Visibility = Visibility.Collapsed;
                flow.ui_tbkNormalCurrency.Visibility = Visibility.Collapsed;
            }
            flow.ui_tbkDescription.Text = currItem.Description;
            flow.ui_btnBuy.CommandParameter = currItem.BuyUri;//Buy는 Cmd 그대로
            // The get command receives the get URI with the purchase flag appended as bool text,
            // so "x?id=1" becomes "x?id=1&buyYn=False".
            flow.ui_btnGet.CommandParameter = currItem.GetUri + "&buyYn=" + currItem.BuyYN;//Get는 buynyn 추가
            flow.ui_btnCart.CommandParameter = currItem.WishListUri;
            flow.ui_btnViewDetail.CommandParameter = currItem.ViewDetailUri;

            if (ui_tbkBottomCategory != null) {
                ui_tbkBottomCategory.Text = flow.ui_tbkCategory.Text;
            }
            // 판매자 배지
            if (currItem.MedalIcon != null) {
                // The medal URI is converted to an image source through its string form; with no
                // medal the image is cleared.
                flow.ui_imgMedalIcon.Source = imgSourceConverter.ConvertFromString(currItem.MedalIcon.ToString()) as ImageSource;
            } else {
                flow.ui_imgMedalIcon.Source = null;
            }
            if (ui_rankRankImage != null) ui_rankRankImage.Rank = currItem.Rank;
            SetButtonStatus(currItem);
        }

        /// <summary>
        /// Paid items show Buy and free items show Get; both buttons then get the
        /// device-compatibility treatment.
        /// </summary>
        private void SetButtonStatus(CarouselItem currItem) {
            ui_btnBuy.Visibility = currItem.FreeYN ? Visibility.Collapsed : Visibility.Visible;
            SetButtonToolTip(ui_btnBuy, currItem.AvailableDevice);
            ui_btnGet.Visibility = currItem.FreeYN ? Visibility.Visible : Visibility.Collapsed;
            SetButtonToolTip(ui_btnGet, currItem.AvailableDevice);
        }

        /// <summary>
        /// Order matches indexes 0 to 2 of each saved state array; index 3 holds the button's
        /// Resources.
        /// </summary>
        private static readonly DependencyProperty[] savedButtonProperties = { Button.CommandProperty, StyleProperty, ToolTipProperty };

        /// <summary>
        /// Snapshot of a button's local values from the first time it is disabled; kept until the
        /// button is restored, so later disables never overwrite the original state.
        /// </summary>
        private readonly Dictionary<Button, object[]> savedButtonStates = new Dictionary<Button, object[]>();

        private void SetButtonToolTip(object obj, bool enabled) {
            // For a device that cannot run the product, the button loses its command, takes the
            // disabled style and shows the incompatibility message as its tooltip; a compatible
            // product gets them back.
            if (!enabled) {
                Button btn = obj as Button;
                if (btn != null) {
                    // ReadLocalValue keeps the distinction between a local value and none
                    // (DependencyProperty.UnsetValue), which the restore step gets back.
                    if (!savedButtonStates.ContainsKey(btn))
                        savedButtonStates[btn] = new object[] { btn.ReadLocalValue(Button.CommandProperty), btn.ReadLocalValue(StyleProperty), btn.ReadLocalValue(ToolTipProperty), btn.Resources };
                    btn.Command = null;
                    btn.CommandParameter = null;
                    // The button gets the theme dictionary as its Resources so that the
                    // disabled-look style below resolves through FindResource.
                    btn.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative));
                    btn.Style = btn.FindResource("ui_stlEnabledSubBuy") as Style;
                }
                AStoreToolTip atip = new AStoreToolTip();
                atip.HasTitle = false;
                Binding tbd = new Binding();
                tbd.Mode = System.Windows.Data.BindingMode.Default;
                tbd.Source = StringResources.StringDataProvider;
                tbd.XPath = "stringRes/inCompatibleMsg";
                // Binding the tooltip to the string provider makes the message follow the loaded
                // string resources.
                if (btn != null) btn.SetBinding(ToolTipProperty, tbd);
            } else {
                Button btn = obj as Button;
                object[] saved;
                // Only a button with a saved state is restored; its CommandParameter is not in the
                // snapshot, and SetDetailInfo sets it before this runs.
                if (btn != null && savedButtonStates.TryGetValue(btn, out saved)) {
                    btn.Resources = (ResourceDictionary)saved[3];
                    for (int i = 0; i < savedButtonProperties.Length; i++)
                        Converters.MultiButtonStatusConverter.RestoreValue(btn, savedButtonProperties[i], saved[i]);
                    savedButtonStates.Remove(btn);
                }
            }
        }

        /// <summary>
        /// Raises a GoToPage event with the current small item's detail URI; nothing is raised when
        /// the item has no URI, and CurrentItemIndex must be within the list.
        /// </summary>
        private void Title_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            AStoreEventArgs arg = new AStoreEventArgs();
            arg.EventName = "GoToPage";
            string uri = carouselSmallItems[CurrentItemIndex].ViewDetailUri;
            if (uri != null) {
                arg.Param1 = uri;
                arg.Param2 = "";
                arg.Param3 = "N";
                AStoreUI.GenerateEvent(sender, arg);
            }
        }

        /// <summary>
        /// Raises the detail navigation once for each big item flagged selected, which
        /// PosCarouselBigItem sets for the item at CurrentItemIndex.
        /// </summary>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (carouselBigItems == null) return;
            foreach (CarouselItem currItem in carouselBigItems) {
                if (currItem.IsSelected) {
                    Title_PreviewMouseLeftButtonDown(currItem, null);
                }
            }
        }
    }
}
