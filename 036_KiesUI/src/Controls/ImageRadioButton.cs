/*
 * Extends a WPF radio button with eight image-valued dependency properties, one for each pairing
 * of unchecked or checked with normal, hover, pressed or disabled appearance. The class only
 * stores images and has no code that picks one to show, so that choice rests with whatever binds
 * to these properties, such as a control template. Each property is registered without metadata,
 * so its default is null and setting it runs no callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.UI.Controls
{
    public class ImageRadioButton : RadioButton
    {
        /// <summary>
        /// Each registration's string name must match its CLR wrapper's property name below,
        /// because XAML and bindings find the property through this registration and not through
        /// the wrapper.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty OverImageProperty = DependencyProperty.Register("OverImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty PressedImageProperty = DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImageRadioButton));

        /// <summary>
        /// These four repeat the same four appearance states a second time, giving separate images
        /// for the checked state.
        /// </summary>
        public static readonly DependencyProperty CheckedNormalImageProperty = DependencyProperty.Register("CheckedNormalImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty CheckedOverImageProperty = DependencyProperty.Register("CheckedOverImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty CheckedPressedImageProperty = DependencyProperty.Register("CheckedPressedImage", typeof(ImageSource), typeof(ImageRadioButton));
        public static readonly DependencyProperty CheckedDisabledImageProperty = DependencyProperty.Register("CheckedDisabledImage", typeof(ImageSource), typeof(ImageRadioButton));

        public ImageRadioButton()
            : base()
        { 
        }

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue, and XAML and data binding call
        /// SetValue directly without going through them, so logic added inside a getter or setter
        /// would not run on those paths.
        /// </summary>
        public ImageSource NormalImage
        {
            // Casts the stored object back to ImageSource; an unset property yields null, so
            // anything drawing it must allow for a missing image.
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource OverImage
        {
            get { return (ImageSource)GetValue(OverImageProperty); }
            set { SetValue(OverImageProperty, value); }
        }

        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public ImageSource CheckedNormalImage
        {
            get { return (ImageSource)GetValue(CheckedNormalImageProperty); }
            set { SetValue(CheckedNormalImageProperty, value); }
        }

        public ImageSource CheckedOverImage
        {
            get { return (ImageSource)GetValue(CheckedOverImageProperty); }
            set { SetValue(CheckedOverImageProperty, value); }
        }

        public ImageSource CheckedPressedImage
        {
            get { return (ImageSource)GetValue(CheckedPressedImageProperty); }
            set { SetValue(CheckedPressedImageProperty, value); }
        }

        public ImageSource CheckedDisabledImage
        {
            get { return (ImageSource)GetValue(CheckedDisabledImageProperty); }
            set { SetValue(CheckedDisabledImageProperty, value); }
        }
    }
}
