/*
 * A radio button that serves as a colour swatch: the static constructor points its default style
 * at a theme style keyed by this type, and the byte constructor paints the swatch with a solid RGB
 * brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    public class ColorPickButton : RadioButton
    {
        #region Properties

        /// <summary>
        /// Registered with a default of false, so a new button reports not specified until
        /// something sets it.
        /// </summary>
        private static readonly DependencyProperty IsSpecifiedProperty =
            DependencyProperty.Register("IsSpecified", typeof(bool), typeof(ColorPickButton), new PropertyMetadata(false));

        public bool IsSpecified
        {
            get { return (bool) GetValue(IsSpecifiedProperty); }
            set { SetValue(IsSpecifiedProperty, value); }
        }

        #endregion

        #region CTR

        /// <summary>
        /// Without this override the control would keep the plain RadioButton look instead of its
        /// own theme style.
        /// </summary>
        static ColorPickButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickButton), new FrameworkPropertyMetadata(typeof(ColorPickButton)));
        }

        public ColorPickButton() : base() { }

        /// <summary>
        /// For example, (255, 0, 0) gives a solid red, fully opaque background.
        /// </summary>
        public ColorPickButton(byte r, byte g, byte b) 
            : this()
        {
            Background = new SolidColorBrush(Color.FromRgb(r, g, b));
        }

        #endregion

        #region Event Handlers

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #endregion
    }
}
