/*
 * A clickable notice control. A left click queues a firmware-update widget event carrying Device,
 * raises the bubbling MessageClick routed event and collapses the control. StartTimer arms a
 * one-shot path: after ten seconds the opacity fades to 0 over one second, and the control is then
 * collapsed. The close button's handler collapses it immediately.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for UpdateMessage.xaml
    /// </summary>
    public partial class UpdateMessage : UserControl
    {
        public UpdateMessage()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(UpdateMessage_MouseLeftButtonDown);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UpdateMessage_IsVisibleChanged);
        }

        void UpdateMessage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Created once by StartTimer. Because of the null check, later calls neither recreate nor
        /// restart it.
        /// </summary>
        private DispatcherTimer _Timer;

        private void _Timer_Tick(object sender, EventArgs e)
        {
            // Detaching the handler limits the fade to the first tick.
            _Timer.Tick -= _Timer_Tick;

            // Animates from the current opacity to 0. SnapshotAndReplace takes over any opacity
            // animation already running.
            DoubleAnimation animation = new DoubleAnimation(0, TimeSpan.FromSeconds(1));
            animation.Completed += new EventHandler(OpacityAnimation_Completed);
            this.BeginAnimation(OpacityProperty, animation, HandoffBehavior.SnapshotAndReplace);
        }

        /// <summary>
        /// Bubbling routing lets ancestors handle MessageClick without a reference to this control.
        /// </summary>
        public static readonly RoutedEvent MessageClickEvnet =
             EventManager.RegisterRoutedEvent("MessageClick", RoutingStrategy.Bubble,
              typeof(RoutedEventHandler), typeof(UpdateMessage));
        public event RoutedEventHandler MessageClick
        {
            add { AddHandler(MessageClickEvnet, value); }
            remove { RemoveHandler(MessageClickEvnet, value); }
        }

        private void StartTimer()
        {
            if (_Timer == null)
            {
                _Timer = new DispatcherTimer();
                _Timer.Interval = TimeSpan.FromSeconds(10);
                _Timer.Tick += new EventHandler(_Timer_Tick);
                _Timer.Start();
            }
        }

        void UpdateMessage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Queued at ContextIdle, so it runs after this handler has raised MessageClick and
            // collapsed the control. Device is read when the queued action runs, not at click
            // time.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,(Action)(()=>{
                FirmwareUpgradeEventArgs args = new FirmwareUpgradeEventArgs();
                args.Destination = WidgetEventDestination.Widget_FirmwareUpdate;
                args.EventName = WidgetEventName.FirmwareUpdate;

                // The widget namespace is fixed, and the widget argument is always an empty
                // string.
                args.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
                args.WidgetArgument = "";

                args.Device = this.Device;
                WidgetEventAgent.CallEvent(this, args);
            }));

            RoutedEventArgs newEventArgs = new RoutedEventArgs(UpdateMessage.MessageClickEvnet);
            this.RaiseEvent(newEventArgs);

            this.Visibility = Visibility.Collapsed;
        }

        void OpacityAnimation_Completed(object sender, EventArgs e)
        {
            // The Completed sender is the animation's clock. The empty catch means a failed detach
            // still lets the control collapse.
            try
            {
                (sender as AnimationClock).Completed -= OpacityAnimation_Completed;
            }
            catch
            {
            }
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// This is sent with the firmware-update event on click; it is null unless the caller sets
        /// it.
        /// </summary>
        public IDevice Device { get; set; }
        /// <summary>
        /// Reads and writes the XAML text element PART_tbkContent directly, so it holds no state of
        /// its own.
        /// </summary>
        public string strContent
        {
            get { return this.PART_tbkContent.Text; }
            set { this.PART_tbkContent.Text = value; }
        }
    }
}
