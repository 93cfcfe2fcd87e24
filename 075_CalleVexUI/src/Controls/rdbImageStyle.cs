/*
 * Extends RadioButton with dependency properties for two image sources, two flags and two icon
 * sizes, which a style or template can bind to; the class itself adds no code that reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    public class rdbImageStyle : RadioButton
    {
        #region DependencyProperty
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        /// <summary>
        /// Null metadata means no change callback and a default of null, so DefaultImage and
        /// DisabledImage read null until set.
        /// </summary>
        public static readonly DependencyProperty DefaultImageProperty = DependencyProperty.Register(
            "DefaultImage", typeof(ImageSource), typeof(rdbImageStyle), null);

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register(
            "DisabledImage", typeof(ImageSource), typeof(rdbImageStyle), null);

        public bool IsStart
        {
            get { return (bool)GetValue(IsStartProperty); }
            set { SetValue(IsStartProperty, value); }
        }

        /// <summary>
        /// With null metadata, IsStart and IsEnd default to false; nothing in this class reads
        /// them.
        /// </summary>
        public static readonly DependencyProperty IsStartProperty = DependencyProperty.Register(
            "IsStart", typeof(bool), typeof(rdbImageStyle), null);

        public bool IsEnd
        {
            get { return (bool)GetValue(IsEndProperty); }
            set { SetValue(IsEndProperty, value); }
        }

        public static readonly DependencyProperty IsEndProperty = DependencyProperty.Register(
            "IsEnd", typeof(bool), typeof(rdbImageStyle), null);

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// The icon sizes default to 0.0 with null metadata, and no coercion or validation limits
        /// the values assigned.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth", typeof(double), typeof(rdbImageStyle), null);

        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register(
            "IconHeight", typeof(double), typeof(rdbImageStyle), null);
        #endregion
    }
}
