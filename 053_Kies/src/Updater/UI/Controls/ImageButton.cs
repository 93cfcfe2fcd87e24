/*
 * Extends Button with four image-valued dependency properties, each exposed through a wrapper
 * property that reads and writes its registered value with GetValue and SetValue. The class adds
 * no drawing or state logic of its own, so anything that shows these images has to read them
 * through the properties or through bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.Updater.UI.Controls
{
    public class ImageButton : Button
    {
        public ImageButton()
            : base()
        {
        }

        /// <summary>
        /// Registered without metadata, so the default value is null and no change callback runs;
        /// each getter below casts the stored value to ImageSource, and that cast gives null while
        /// the property is unset.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
        DependencyProperty.Register("NormalImage", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty OverImageProperty =
        DependencyProperty.Register("OverImage", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty PressedImageProperty =
        DependencyProperty.Register("PressedImage", typeof(ImageSource),
            typeof(ImageButton));

        public static readonly DependencyProperty DisabledImageProperty =
        DependencyProperty.Register("DisabledImage", typeof(ImageSource),
            typeof(ImageButton));

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue, so a binding or style that sets the
        /// dependency property directly gives the same value as this property.
        /// </summary>
        public ImageSource NormalImage
        {
            get
            {
                return (ImageSource)GetValue(NormalImageProperty);
            }
            set
            {
                SetValue(NormalImageProperty, value);
            }
        }

        public ImageSource OverImage
        {
            get
            {
                return (ImageSource)GetValue(OverImageProperty);
            }
            set
            {
                SetValue(OverImageProperty, value);
            }
        }

        public ImageSource PressedImage
        {
            get
            {
                return (ImageSource)GetValue(PressedImageProperty);
            }
            set
            {
                SetValue(PressedImageProperty, value);
            }
        }

        public ImageSource DisabledImage
        {
            get
            {
                return (ImageSource)GetValue(DisabledImageProperty);
            }
            set
            {
                SetValue(DisabledImageProperty, value);
            }
        }
    }
}
