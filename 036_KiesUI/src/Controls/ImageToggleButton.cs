/*
 * Extends a WPF toggle button with twelve image-valued dependency properties, in three sets of
 * four covering normal, hover, pressed and disabled appearance: one set unprefixed, one prefixed
 * Checked and one prefixed Third. ToggleButton's IsChecked is a nullable bool that can also be
 * null when IsThreeState is set, giving a third value beside true and false, but no code in this
 * class ties any image set to a value of IsChecked. As with ImageRadioButton, the class stores
 * images only, every property defaults to null and has no change callback, and whatever binds to
 * these properties decides which one is drawn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Kies.UI.Controls
{
    public class ImageToggleButton : ToggleButton
    {
        /// <summary>
        /// Owned by ImageToggleButton, so these are distinct properties from the like-named ones on
        /// ImageRadioButton; the same name may be registered once per owner type, but registering a
        /// name twice on one owner throws when the type initializes.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty OverImageProperty = DependencyProperty.Register("OverImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty PressedImageProperty = DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImageToggleButton));

        /// <summary>
        /// The Checked set mirrors the four unprefixed states one for one, so adding a fifth state
        /// means adding it to every set to keep them parallel.
        /// </summary>
        public static readonly DependencyProperty CheckedNormalImageProperty = DependencyProperty.Register("CheckedNormalImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty CheckedOverImageProperty = DependencyProperty.Register("CheckedOverImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty CheckedPressedImageProperty = DependencyProperty.Register("CheckedPressedImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty CheckedDisabledImageProperty = DependencyProperty.Register("CheckedDisabledImage", typeof(ImageSource), typeof(ImageToggleButton));

        /// <summary>
        /// The Third set completes the three parallel groups; like the others, each property
        /// returns null until something sets it.
        /// </summary>
        public static readonly DependencyProperty ThirdNormalImageProperty = DependencyProperty.Register("ThirdNormalImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty ThirdOverImageProperty = DependencyProperty.Register("ThirdOverImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty ThirdPressedImageProperty = DependencyProperty.Register("ThirdPressedImage", typeof(ImageSource), typeof(ImageToggleButton));
        public static readonly DependencyProperty ThirdDisabledImageProperty = DependencyProperty.Register("ThirdDisabledImage", typeof(ImageSource), typeof(ImageToggleButton));

        /// <summary>
        /// The constructor adds nothing to the base one; all image state lives in the dependency
        /// properties.
        /// </summary>
        public ImageToggleButton()
            : base()
        { 
        }

        /// <summary>
        /// The getter casts the stored object to ImageSource; with no default metadata an unset
        /// property returns null, so consumers must handle a missing image.
        /// </summary>
        public ImageSource NormalImage
        {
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

        /// <summary>
        /// Checked wrappers follow the same pass-through pattern, so any validation or change
        /// handling belongs in the registration metadata above rather than in these accessors,
        /// which XAML and bindings bypass.
        /// </summary>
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

        /// <summary>
        /// Third wrappers likewise only forward to the dependency property system and hold no value
        /// of their own.
        /// </summary>
        public ImageSource ThirdNormalImage
        {
            get { return (ImageSource)GetValue(ThirdNormalImageProperty); }
            set { SetValue(ThirdNormalImageProperty, value); }
        }

        public ImageSource ThirdOverImage
        {
            get { return (ImageSource)GetValue(ThirdOverImageProperty); }
            set { SetValue(ThirdOverImageProperty, value); }
        }

        public ImageSource ThirdPressedImage
        {
            get { return (ImageSource)GetValue(ThirdPressedImageProperty); }
            set { SetValue(ThirdPressedImageProperty, value); }
        }

        public ImageSource ThirdDisabledImage
        {
            get { return (ImageSource)GetValue(ThirdDisabledImageProperty); }
            set { SetValue(ThirdDisabledImageProperty, value); }
        }
    }
}
