/*
 * Extends RadioButton with five image-valued dependency properties: default, checked, hover,
 * pressed and disabled. A style or template can bind to them to swap images by state. The class
 * contains no state-switching logic itself. Its CLR properties only wrap GetValue and SetValue, so
 * values set through styles or bindings bypass those accessors.
 */
using System.Windows;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// CUstomized button
    /// </summary>
    public class rdoImgHandler : System.Windows.Controls.RadioButton
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with null metadata, so each image defaults to null and no change callback
        /// runs when it is set.
        /// </summary>
        public static readonly DependencyProperty DefaultImageProperty = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(rdoImgHandler), null);

        /// <summary>
        /// CheckedImage is the one image this class adds beyond btnImgHandler, for the radio
        /// button's checked state.
        /// </summary>
        public static readonly DependencyProperty CheckedImageProperty = DependencyProperty.Register("CheckedImage", typeof(ImageSource), typeof(rdoImgHandler), null);

        public static readonly DependencyProperty OverImageProperty = DependencyProperty.Register("OverImage", typeof(ImageSource), typeof(rdoImgHandler), null);

        public static readonly DependencyProperty PressImageProperty = DependencyProperty.Register("PressImage", typeof(ImageSource), typeof(rdoImgHandler), null);

        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(rdoImgHandler), null);


        #endregion Dependency Properties

        /// <summary>
        /// Any logic added to these accessors will not run when XAML, styles or bindings set the
        /// value.
        /// </summary>
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        public ImageSource CheckedImage
        {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }

        public ImageSource OverImage
        {
            get { return (ImageSource)GetValue(OverImageProperty); }
            set { SetValue(OverImageProperty, value); }
        }

        public ImageSource PressImage
        {
            get { return (ImageSource)GetValue(PressImageProperty); }
            set { SetValue(PressImageProperty, value); }
        }

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }
    }
}
