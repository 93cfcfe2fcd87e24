/*
 * A user control that shows stickers on three pages, switched by radio-button clicks that leave
 * one page panel visible and collapse the other two. Each sticker button click loads a bitmap
 * resource named by its number, converts it to a frozen ImageSource and raises StickerSelected
 * with the control as sender. Nothing is cached, so every click builds a new image. Subscribers
 * receive the image and never see which page or button produced it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;


using System.Drawing;
using CalleVex.Services;


namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public partial class StickerTilePanel : UserControl
    {
        /// <summary>
        /// Raised only from RaiseEvent, so only on sticker button clicks; the handler gets this
        /// control as sender and a frozen image.
        /// </summary>
        public event Action<object, ImageSource> StickerSelected;

        public StickerTilePanel()
        {
            // Must run first, because it creates the named page panels and buttons that every
            // click handler below touches.
            InitializeComponent();
        }

        /// <summary>
        /// Each page handler sets exactly one panel Visible and the other two Collapsed, so one
        /// page shows after any click. Collapsed rather than Hidden means the inactive pages take
        /// no layout space.
        /// </summary>
        private void ui_rdbPage01_Click(object sender, RoutedEventArgs e)
        {
            ui_pnlStickers01.Visibility = System.Windows.Visibility.Visible;
            ui_pnlStickers02.Visibility = System.Windows.Visibility.Collapsed;
            ui_pnlStickers03.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ui_rdbPage02_Click(object sender, RoutedEventArgs e)
        {
            ui_pnlStickers02.Visibility = System.Windows.Visibility.Visible;
            ui_pnlStickers01.Visibility = System.Windows.Visibility.Collapsed;
            ui_pnlStickers03.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ui_rdbPage03_Click(object sender, RoutedEventArgs e)
        {
            ui_pnlStickers03.Visibility = System.Windows.Visibility.Visible;
            ui_pnlStickers02.Visibility = System.Windows.Visibility.Collapsed;
            ui_pnlStickers01.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Builds the resource key without zero padding, so index 7 gives "sticker7" even though
        /// its button is named btnSticker07. The "as Bitmap" cast yields null when the object is
        /// absent or is not a Bitmap, and that null is then passed straight to the conversion.
        /// </summary>
        private ImageSource GetImage(int index)
        {
            string resId = string.Format("sticker{0}", index);
            Bitmap bmp = ImageWidgetResource.ImageWidgetResource.ResourceManager.GetObject(resId) as Bitmap;
            // The GDI handle from GetHbitmap is released once WPF has copied the pixels.
            ImageSource iSource = Helper.CommonMethods.BitmapToBitmapSource(bmp);
            // Freezing makes the image read-only, so a subscriber cannot change it and it can be
            // handed to other threads.
            iSource.Freeze();
            return iSource;
        }
        /// <summary>
        /// The null check skips raising when nothing has subscribed, but GetImage has already
        /// loaded and converted the bitmap by then.
        /// </summary>
        private void RaiseEvent(ImageSource image)
        {
            if (StickerSelected != null)
            {
                StickerSelected(this, image);
            }
        }

        /// <summary>
        /// Sticker handlers map btnStickerNN to resource index NN, from 1 through 35. Adding a
        /// sticker needs a new handler with the next index and a matching resource.
        /// </summary>
        private void btnSticker01_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(1));
        }

        private void btnSticker02_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(2));
        }

        private void btnSticker03_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(3));
        }

        private void btnSticker04_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(4));
        }

        private void btnSticker05_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(5));
        }

        private void btnSticker06_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(6));
        }

        private void btnSticker07_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(7));
        }

        private void btnSticker08_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(8));
        }

        private void btnSticker09_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(9));
        }

        private void btnSticker10_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(10));
        }

        private void btnSticker11_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(11));
        }

        private void btnSticker12_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(12));
        }

        private void btnSticker13_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(13));
        }

        private void btnSticker14_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(14));
        }

        private void btnSticker15_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(15));
        }

        private void btnSticker16_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(16));
        }

        private void btnSticker17_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(17));
        }

        private void btnSticker18_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(18));
        }

        private void btnSticker19_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(19));
        }

        private void btnSticker20_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(20));
        }

        private void btnSticker21_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(21));
        }

        private void btnSticker22_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(22));
        }

        private void btnSticker23_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(23));
        }

        private void btnSticker24_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(24));
        }

        private void btnSticker25_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(25));
        }

        private void btnSticker26_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(26));
        }

        private void btnSticker27_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(27));
        }

        private void btnSticker28_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(28));
        }

        private void btnSticker29_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(29));
        }

        private void btnSticker30_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(30));
        }

        private void btnSticker31_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(31));
        }

        private void btnSticker32_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(32));
        }

        private void btnSticker33_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(33));
        }

        private void btnSticker34_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(GetImage(34));
        }

        private void btnSticker35_Click(object sender, RoutedEventArgs e)
        {
            // Highest index in use; any resource above 35 is never requested.
            RaiseEvent(GetImage(35));
        }
    }
}
