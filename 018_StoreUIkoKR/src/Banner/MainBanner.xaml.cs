/*
 * Rotates a large banner image through the items of EventList, one item per DispatcherTimer tick,
 * and gives the current item's dot button an "on" image while every other dot gets "off". Each
 * item's XmlElement supplies the EventLargeImageUrl to show and the EventLinkUrl to follow on
 * click, and the shown element is kept as imageBanner1.DataContext. Hovering the banner or a dot
 * stops the timer, hovering a dot shows that item at once, and leaving a dot restarts the
 * rotation. Loaded wires and starts the timer and shows the first item, and Unloaded stops it and
 * drops it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using StoreUI_ko_KR.Common;
using System.Xml;

namespace StoreUI_ko_KR.Banner
{
    public partial class MainBanner : UserControl
    {
        /** ============================
         * PRIVATE 
         * ============================
         */
        private int nItem = 0;
        /// <summary>
        /// Seconds between ticks once the rotation is running; Timer_Tick sets the interval back to
        /// this value whenever it finds it at zero.
        /// </summary>
        private int nInterval = 4;

        /// <summary>
        /// Starts with the DispatcherTimer default of a zero interval, so the first tick after
        /// Start comes without delay.
        /// </summary>
        public DispatcherTimer Timer = new DispatcherTimer();

        /// <summary>
        /// 메인 배너 클래스 생성 초기화 메서드
        /// </summary>
        public MainBanner()
        {
            InitializeComponent();
        }

        #region 메인 배너 컨트롤 이벤트 메서드

        /// <summary>
        /// Starting the timer before InitializeImage still works, because ticks are dispatched
        /// later on this same UI thread. The first tick then shows item 0 again, this time through
        /// Utils.DynamicAction.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Timer == null)
                Timer = new DispatcherTimer();
            Timer.Tick += new EventHandler(Timer_Tick);
            Timer.Start();
            InitializeImage();

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Timer != null)
            {
                Timer.Stop();
                Timer.Tick -= new EventHandler(Timer_Tick);
                // Timer is nulled here, so handlers that run later must check for null; Loaded
                // creates a new timer when the control is reloaded.
                Timer = null;
            }
           
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (Timer == null) return;

            // nItem is the index to show on this tick and is advanced at the end, so it wraps
            // here. With 3 items it runs 0, 1, 2, and then 3 is reset to 0 before use.
            if (nItem == EventList.Items.Count)
                nItem = 0;
            
            for (int i = 0; i < EventList.Items.Count; i++)
            {
                Button button = ListItemVisualChild(i) as Button;
                Image imgBannerDot = button.FindName("imageDot") as Image;
                if (i == nItem)
                {
                    XmlElement xe = button.DataContext as XmlElement;
                    Utils.SetBindingImageSource(ref imageBanner1, xe.SelectSingleNode("EventLargeImageUrl").InnerText);
                    imageBanner1.DataContext = xe;
                    Utils.DynamicAction(this, 0.4, 1.0, 2.0, "imageBanner1", Image.OpacityProperty);
                    SetBannerDotImage(ref imgBannerDot, BannerDotImg.OnImageUrl);
                }
                else
                {
                    SetBannerDotImage(ref imgBannerDot, BannerDotImg.OffImageUrl);

                }
            }

            // A zero interval means this is the first tick after Start or after a restart from
            // btnBannerIcon_MouseLeave. Setting it to nInterval (4 seconds) makes the next tick
            // wait the normal time.
            if (Timer.Interval == System.TimeSpan.FromSeconds(0))
                Timer.Interval = System.TimeSpan.FromSeconds(nInterval);
            nItem++;

        }

        private void imageBanner_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string strGoToURL = string.Empty;
            // The DataContext is the XmlElement last shown by InitializeImage, Timer_Tick or
            // btnBannerIcon_MouseMove, so a click follows the banner currently on screen.
            XmlElement xe = ((Image)sender).DataContext as XmlElement; 
            strGoToURL = xe.SelectSingleNode("EventLinkUrl").InnerText;

            Utils.GoToPageItem(sender, strGoToURL);
        }

        private void imageBanner1_MouseMove(object sender, MouseEventArgs e)
        {
            Timer.Stop();
        }

        private void btnBannerIcon_MouseMove(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            Image imgBannerDot = button.FindName("imageDot") as Image;

            // Compared against the same pack URI that GetBannerDotImage returns, so moving over
            // the dot that is already "on" does not reload the banner on every move event.
            if (imgBannerDot.Source.ToString() != GetBannerDotImage(BannerDotImg.OnImageUrl))
            {
                for (int i = 0; i < EventList.Items.Count; i++)
                {
                    Button buttonChild = ListItemVisualChild(i) as Button;
                    Image imgBannerDotChild = buttonChild.FindName("imageDot") as Image;
                    SetBannerDotImage(ref imgBannerDotChild, BannerDotImg.OffImageUrl);

                }
                // nItem is not changed here, so when rotation resumes it continues from its own
                // index, not from the hovered item.
                XmlElement xe = button.DataContext as XmlElement; 
                Utils.SetBindingImageSource(ref imageBanner1, xe.SelectSingleNode("EventLargeImageUrl").InnerText);
                imageBanner1.DataContext = xe;
                Utils.DynamicAction(this, 0.0, 1.0, 2.0, "imageBanner1", Image.OpacityProperty);

                SetBannerDotImage(ref imgBannerDot, BannerDotImg.OnImageUrl);
               
            }
            Timer.Stop();

        }

        private void btnBannerIcon_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Timer == null) return;
            // A zero interval makes the restarted timer tick at once, and Timer_Tick then restores
            // nInterval.
            Timer.Interval = Timer.Interval = System.TimeSpan.FromSeconds(0);
            Timer.Start();
        }

        #endregion

        #region 메인 배너 컨트롤 조작 메서드
        /// <summary>
        /// 이벤트 아이템중 인덱스를 이용하여 VisualChild를 구합니다
        /// </summary>
        /// <param name="currentIndex">EventList 아이템중 VisualChild를 구할 아이템 번호 </param>
        /// <returns>아이템의 VisualChild</returns>
        private DependencyObject ListItemVisualChild(int currentIndex)
        {
            // Returns null for an empty list. Otherwise it takes the item's ListBoxItem container,
            // finds its ContentPresenter and returns that presenter's templated parent, which
            // callers cast to Button.
            if (EventList.Items.Count > 0)
            {
                ListBoxItem i = (ListBoxItem)EventList.ItemContainerGenerator.ContainerFromItem(EventList.Items[currentIndex]);
                ContentPresenter contentPresent = Utils.FindVisualChild<ContentPresenter>(i);
                return contentPresent.TemplatedParent;
            }
            return null;
        }

        /// <summary>
        /// 메인배너의 첫번째 이벤트 이미지로 초기화하는 메서드
        /// </summary>
        private void InitializeImage()
        {
            // An empty EventList yields null, so no banner and no dot is set.
            Button button = ListItemVisualChild(0) as Button;
            if (button != null)
            {
                Image imgBannerDot = button.FindName("imageDot") as Image;
                XmlElement xe = button.DataContext as XmlElement; 
             
                Utils.SetBindingImageSource(ref imageBanner1, xe.SelectSingleNode("EventLargeImageUrl").InnerText);
                imageBanner1.DataContext = xe;
              
                SetBannerDotImage(ref imgBannerDot, BannerDotImg.OnImageUrl);
            }
        }

        /// <summary>
        /// 각 이벤트에 버튼에 접근하여 해당 이미지도 같이 움직이게 해주는 메서드
        /// </summary>
        /// <param name="imageControl">변경할 이미지 컨트롤</param>
        /// <param name="bannerDotImage">배너 상태 이미지 종류</param>
        private void SetBannerDotImage(ref Image imageControl, BannerDotImg bannerDotImage)
        {
            string strImageURL = GetBannerDotImage(bannerDotImage);
            Utils.SetBindingImageSource(ref imageControl, strImageURL);
        }

        /// <summary>
        /// 메인 배너의 상태에 따라 이미지 파일이 변경되는 메서드
        /// </summary>
        /// <param name="bannerDotImage">배너 상태 이미지 종류</param>
        /// <returns>이미지 경로</returns>
        private string GetBannerDotImage(BannerDotImg bannerDotImage)
        {
            // Any value other than OnImageUrl gets the "off" image.
            switch (bannerDotImage)
            {
                case BannerDotImg.OnImageUrl:
                    return "pack://application:,,,/StoreUI_ko_KR;component/Images/ImgMainBannerDotOn.png";
                case BannerDotImg.OffImageUrl:
                    return "pack://application:,,,/StoreUI_ko_KR;component/Images/ImgMainBannerDotOff.png";
                default:
                    return "pack://application:,,,/StoreUI_ko_KR;component/Images/ImgMainBannerDotOff.png";
            }
        }
        #endregion
    }
}
