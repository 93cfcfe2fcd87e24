/*
 * A product pop-over that fades in and shows a store item's details and purchase buttons. A static
 * reference to the newest instance lets each constructor remove the previous pop-over from its
 * Grid parent, so one stays on screen. The dependency properties hold the item data. Once the
 * template is applied, Price, the sign-in state and availableDevice decide which of the Buy, Get
 * and Cart buttons are shown or enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    public partial class EasyViewOver : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the most recently constructed pop-over, for the next constructor to remove.
        /// </summary>
        public static EasyViewOver prevThis = null;
        public static readonly DependencyProperty ImageUriProperty =
        DependencyProperty.Register("ImageUri", typeof(Uri), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register("Title", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty CategoryProperty =
        DependencyProperty.Register("Category", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        /// <summary>
        /// With no default given in the metadata, Rating reads 0 and availableDevice reads false
        /// until they are set.
        /// </summary>
        public static readonly DependencyProperty RatingProperty =
        DependencyProperty.Register("Rating", typeof(int), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty SellerProperty =
        DependencyProperty.Register("Seller", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty PriceProperty =
        DependencyProperty.Register("Price", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty loginYnProperty =
        DependencyProperty.Register("loginYn", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty availableDeviceProperty =
        DependencyProperty.Register("availableDevice", typeof(bool), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty buyUriProperty =
        DependencyProperty.Register("buyUri", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty freeTrialUriProperty =
        DependencyProperty.Register("freeTrialUri ", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty wishListUriProperty =
        DependencyProperty.Register("wishListUri", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty getUriProperty =
        DependencyProperty.Register("getUri", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public static readonly DependencyProperty DetailUrlProperty =
        DependencyProperty.Register("DetailUrl", typeof(string), typeof(EasyViewOver), new PropertyMetadata());

        public string loginYn
        {
            get { return (string)GetValue(loginYnProperty); }
            set { SetValue(loginYnProperty, value); }
        }

        public bool availableDevice
        {
            get { return (bool)GetValue(availableDeviceProperty); }
            set { SetValue(availableDeviceProperty, value); }
        }
        public string buyUri
        {
            get { return (string)GetValue(buyUriProperty); }
            set { SetValue(buyUriProperty, value); }
        }

        public string wishListUri
        {
            get { return (string)GetValue(wishListUriProperty); }
            set { SetValue(wishListUriProperty, value); }
        }

        public string freeTrialUri
        {
            get { return (string)GetValue(freeTrialUriProperty); }
            set { SetValue(freeTrialUriProperty, value); }
        }

        public string getUri
        {
            get { return (string)GetValue(getUriProperty); }
            set { SetValue(getUriProperty, value); }
        }

        public Uri ImageUri
        {
            get { return (Uri)GetValue(ImageUriProperty); }
            set { SetValue(ImageUriProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public string Seller
        {
            get { return (string)GetValue(SellerProperty); }
            set { SetValue(SellerProperty, value); }
        }

        public string Price
        {
            get { return (string)GetValue(PriceProperty); }
            set { SetValue(PriceProperty, value); }
        }

        public string DetailUrl
        {
            get { return (string)GetValue(DetailUrlProperty); }
            set { SetValue(DetailUrlProperty, value); }
        }

        /// <summary>
        /// The parameterless form waits 500 ms and then fades in over 500 ms.
        /// </summary>
        public EasyViewOver() : this(500, 500) {}

        public EasyViewOver(int latency, int duration)
        {
            InitializeComponent();

            // The previous pop-over is removed only while it still has a parent. That parent must
            // be a Grid, or the cast throws InvalidCastException.
            if (prevThis != null && prevThis.Parent != null && prevThis != this)
            {
                if (prevThis != null)
                    ((Grid)prevThis.Parent).Children.Remove(prevThis);
            }
            prevThis = this;

            // The border starts invisible and fades to full opacity over duration milliseconds
            // after a delay of latency milliseconds. For example, (200, 300) is fully shown 500 ms
            // after construction.
            this.border.Opacity = 0;
            System.Windows.Media.Animation.DoubleAnimation buttonopacityanimation = new System.Windows.Media.Animation.DoubleAnimation();
            buttonopacityanimation.From = 0;
            buttonopacityanimation.To = 1;
            buttonopacityanimation.Duration = new TimeSpan(0, 0, 0, 0, duration);
            
            buttonopacityanimation.BeginTime = new TimeSpan(0, 0, 0, 0, latency);
            buttonopacityanimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            this.border.BeginAnimation(Button.OpacityProperty, buttonopacityanimation);

        }


        /// <summary>
        /// Paints the given Border opaque white. Null is ignored, and a non-Border argument throws
        /// InvalidCastException.
        /// </summary>
        public void ResetBorderBackground(object obj)
        {
            if(obj!=null)
                ((Border)obj).Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Button state is computed once per template application. Later changes to Price or
            // availableDevice do not re-run it.
            SetButtonStatus();
        }

        /// <summary>
        /// Price must parse as a number in the current culture: null throws ArgumentNullException
        /// and non-numeric text throws FormatException. For example, Price "0" shows Get, hides Buy
        /// and disables Cart. Price "1.5" while signed in shows Buy, enabled to match
        /// availableDevice. A negative price hides both Buy and Get.
        /// </summary>
        private void SetButtonStatus()
        {
            ui_btnBuy.Visibility = double.Parse(this.Price) > 0 ? Visibility.Visible : Visibility.Collapsed;
            // When the user is not signed in, Buy's IsEnabled keeps whatever value it already had.
            if (FrameManager.IsSignedIn == true)
            {
                ui_btnBuy.IsEnabled = availableDevice ? true : false;
            }

            ui_btnGet.Visibility = double.Parse(this.Price) == 0 ? Visibility.Visible : Visibility.Collapsed;

            // Cart is enabled only when availableDevice is false, the price is above zero and the
            // user is signed in. If any one of these fails, Cart is disabled.
            ui_btnCart.IsEnabled =
                availableDevice || !(double.Parse(this.Price) > 0) || !FrameManager.IsSignedIn ?
                false :
                true;
        }
    }
}
