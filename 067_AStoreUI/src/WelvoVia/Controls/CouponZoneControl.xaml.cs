/*
 * Hosts the small coupon panel on the store main page. Setting CouponZoneDataUri points the
 * XmlDataProvider resource named ui_pvdSetCouponZone at the new address, and anything bound to
 * that provider then gets the new data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using WelvoVia.Common;
using CalleVex.Common;
namespace WelvoVia.Controls
{
    /// <summary>
    /// 스토어메인페이지 중간의 쿠폰 작은창 컨트롤
    /// </summary>
    public partial class CouponZoneControl : UserControl
    {
        public static readonly DependencyProperty CouponZoneDataUriProperty =
            DependencyProperty.Register("CouponZoneDataUri", typeof(Uri), typeof(CouponZoneControl), new PropertyMetadata(CouponZoneDataUriPropertyChanged));

        public Uri CouponZoneDataUri
        {
            get { return (Uri)GetValue(CouponZoneDataUriProperty); }
            set { SetValue(CouponZoneDataUriProperty, value); }
        }

        private static void CouponZoneDataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The comparison is on the boxed objects by reference, so it only skips the update
            // when the same Uri instance, or null twice, arrives.
            if (e.OldValue == e.NewValue) return;
            CouponZoneControl control = d as CouponZoneControl;
            // FindResource throws when the key cannot be found, so the control's XAML or the
            // application resources must declare ui_pvdSetCouponZone as an XmlDataProvider.
            XmlDataProvider provider = (XmlDataProvider)control.FindResource("ui_pvdSetCouponZone");
            provider.Source = e.NewValue as Uri;
        }
        /// <summary>
        /// 생성자
        /// </summary>
        public CouponZoneControl()
        {
            this.InitializeComponent();
        }
    }
}
