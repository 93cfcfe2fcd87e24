/*
 * Turns a click on the control's register button into a Register routed event raised on the
 * control itself, so the host can react.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    public partial class NoVideoRegistered : UserControl
    {
        /// <summary>
        /// Direct routing means only handlers attached to this control's Register event run; the
        /// event does not bubble to parent elements.
        /// </summary>
        public static readonly RoutedEvent RegisterEvent = EventManager.RegisterRoutedEvent(
            "Register", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NoVideoRegistered));


        public event RoutedEventHandler Register
        {
            add { AddHandler(RegisterEvent, value); }
            remove { RemoveHandler(RegisterEvent, value); }
        }

        protected virtual void OnRegister(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }


        public NoVideoRegistered()
        {
            InitializeComponent();
        }


        private void ui_btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // Sets this control, not the inner button, as the event's source.
            RoutedEventArgs args = new RoutedEventArgs(RegisterEvent, this);
            OnRegister(args);
        }

    }
}
