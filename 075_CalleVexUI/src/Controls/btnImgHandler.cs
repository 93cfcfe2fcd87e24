/*
 * Extends Button with four image-valued dependency properties, one each for the default, hover,
 * pressed and disabled looks, so a style or template can bind to them. The class holds no logic of
 * its own. Its CLR properties only wrap GetValue and SetValue, and bindings and styles that set
 * the dependency properties bypass those accessors.
 */
using System.Windows;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// CUstomized button
    /// </summary>
    public class btnImgHandler : System.Windows.Controls.Button
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with null metadata, so the default value is null and no change callback runs.
        /// A template that reads an unset image gets no image.
        /// </summary>
        public static readonly DependencyProperty DefaultImageProperty = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(btnImgHandler), null);

        public static readonly DependencyProperty OverImageProperty = DependencyProperty.Register("OverImage", typeof(ImageSource), typeof(btnImgHandler), null);

        public static readonly DependencyProperty PressImageProperty = DependencyProperty.Register("PressImage", typeof(ImageSource), typeof(btnImgHandler), null);

        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(btnImgHandler), null);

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
