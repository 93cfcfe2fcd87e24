/*
 * Empty-state control shown when no music is registered. Its register button raises a custom
 * Register routed event, which a parent handles to start registration.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// NoMusicRegistered.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoMusicRegistered : UserControl
    {
        #region RouteEvent
        /// <summary>
        /// Direct strategy means handlers must be attached to this control itself; the event does
        /// not bubble to ancestors.
        /// </summary>
        public static readonly RoutedEvent RegisterEvent = EventManager.RegisterRoutedEvent("Register", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NoMusicRegistered));

        public event RoutedEventHandler Register
        {
            add { base.AddHandler(RegisterEvent, value); }
            remove { base.RemoveHandler(RegisterEvent, value); }
        }

        protected virtual void OnRegister(RoutedEventArgs e)
        {
            base.RaiseEvent(e);
        }
        #endregion RouteEvent

        #region Method
        public NoMusicRegistered()
        {
            InitializeComponent();
        }
        #endregion Method
        #region Event Method
        private void ui_btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // The new args carry RegisterEvent with this control as source, so listeners get a
            // Register event rather than the button's Click.
            RoutedEventArgs newArgs = new RoutedEventArgs(NoMusicRegistered.RegisterEvent, this);
            OnRegister(newArgs);
        }
        #endregion Event Method
    }
}
