/*
 * Provides an attached int property for Image elements. Setting it stretches the image uniformly
 * and shows a default bitmap that BitmapFactory chooses from the value.
 */
using CalleVex.Common;
using CalleVex.UI.Common;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.Common.Util;
using AStoreUI.Common;

namespace AStoreUI.Common
{
    public static class ImageDownloadManager
    {
        #region Attached Property

        /// <summary>
        /// No default is given, so the default is int's 0. The callback runs only when the value
        /// changes to something other than the current one.
        /// </summary>
        public static readonly DependencyProperty ApplyLoadingImageSizeProperty =
            DependencyProperty.RegisterAttached("ApplyLoadingImageSize", typeof(int), typeof(ImageDownloadManager), 
                                                new PropertyMetadata(new PropertyChangedCallback(ApplyLoadingImageSizeChanged)));

        public static int GetApplyLoadingImageSize(DependencyObject d)
        {
            return (int)d.GetValue(ApplyLoadingImageSizeProperty);
        }

        public static void SetApplyLoadingImageSize(DependencyObject d, int value)
        {
            d.SetValue(ApplyLoadingImageSizeProperty, value);
        }
        #endregion

        #region Private Method

        /// <summary>
        /// 해당 이미지가 로딩이 다 될때까지 기본 이미지 호출
        /// </summary>        
        private static void ApplyLoadingImageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The value goes straight to BitmapFactory as a size selector. The cast to Image
            // throws if the property is attached to any other element.
            int resizeFlag = (int)e.NewValue;
            Image image = (Image)d;
            image.Stretch = Stretch.Uniform;
            BitmapFactory bit = new BitmapFactory();
            image.Source = bit.GetDefaultBitmapImage(resizeFlag);

        }
        #endregion
    }
}
