using System.Windows;
using System.Windows.Controls.Primitives;

namespace Kies.UI.Controls
{
    public class PopupSupportedToggleButton :ToggleButton
    {
        public PopupSupportedToggleButton()
        {
        }
        
        /// <summary>
        /// This class only stores the flag and defaults to false. Nothing here links it to
        /// IsChecked or to a popup, so the owner must set it.
        /// </summary>
        public bool IsPopUpOpen
        {
            get { return (bool)GetValue(IsPopUpOpenProperty); }
            set { SetValue(IsPopUpOpenProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsPopUpOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsPopUpOpenProperty =
            DependencyProperty.Register("IsPopUpOpen", typeof(bool), typeof(PopupSupportedToggleButton));
    }
}
