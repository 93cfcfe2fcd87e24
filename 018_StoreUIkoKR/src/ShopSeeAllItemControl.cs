/*
 * Button subclass with five string dependency properties (ImageUrl, Album, Musician, Price,
 * ReleaseDate), each defaulting to an empty string. It adds no behavior of its own, and its
 * appearance comes from a style keyed to its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR
{
    public class ShopSeeAllItemControl : Button
    {
        public static readonly DependencyProperty ImageUrlProperty =
                        DependencyProperty.Register("ImageUrl", typeof(string), typeof(ShopSeeAllItemControl), new PropertyMetadata(""));

        public static readonly DependencyProperty AlbumProperty =
                        DependencyProperty.Register("Album", typeof(string), typeof(ShopSeeAllItemControl), new PropertyMetadata(""));

        public static readonly DependencyProperty MusicianProperty =
                        DependencyProperty.Register("Musician", typeof(string), typeof(ShopSeeAllItemControl), new PropertyMetadata(""));

        public static readonly DependencyProperty PriceProperty =
                        DependencyProperty.Register("Price", typeof(string), typeof(ShopSeeAllItemControl), new PropertyMetadata(""));

        public static readonly DependencyProperty ReleaseDateProperty =
                        DependencyProperty.Register("ReleaseDate", typeof(string), typeof(ShopSeeAllItemControl), new PropertyMetadata(""));

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the implicit style for
        /// ShopSeeAllItemControl in theme resources instead of the Button style. Without it, the
        /// control renders as a plain Button.
        /// </summary>
        static ShopSeeAllItemControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ShopSeeAllItemControl), new FrameworkPropertyMetadata(typeof(ShopSeeAllItemControl)));

        }

        /// <summary>
        /// Dependency-property wrappers must stay plain GetValue and SetValue calls, because
        /// bindings and styles set the value directly and bypass these accessors.
        /// </summary>
        public string ImageUrl
        {
            get { return (string)GetValue(ImageUrlProperty); }
            set { SetValue(ImageUrlProperty, value); }

        }

        public string Album
        {
            get { return (string)GetValue(AlbumProperty); }
            set { SetValue(AlbumProperty, value); }
        }

        public string Musician
        {
            get { return (string)GetValue(MusicianProperty); }
            set { SetValue(MusicianProperty, value); }
        }

        public string Price
        {
            get { return (string)GetValue(PriceProperty); }
            set { SetValue(PriceProperty, value); }
        }

        public string ReleaseDate
        {
            get { return (string)GetValue(ReleaseDateProperty); }
            set { SetValue(ReleaseDateProperty, value); }
        }
    }
}
