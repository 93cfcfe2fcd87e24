/*
 * A ComboBox-based control that shows a download-complete popup named PART_Popup from its template
 * and hides it again on a timer. Two DispatcherTimers share the work. On the tick where tickCount
 * is already 2, timer opens the popup and calls ClosePopup. ClosePopup stops timer, resets
 * tickCount and starts popUpTimer. popUpTimer counts its own ticks, then closes the popup and
 * stops itself on the tick where popUpTickCount is 2. Every popup lookup goes through FindName on
 * the applied Template, so these paths assume a template has been applied.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;

    using static CalleVex.Widget.AStore.Controllers.Commons.DownloadManager;
    using CalleVex.Widget.AStore.Models;

    public class DownloadCompleteControl : ComboBox
    {
        /// <summary>
        /// Sets the delay before the popup opens. It ticks once a second, and its ticks are counted
        /// in tickCount.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Sets the delay before the popup closes. Each ClosePopup call sets its Interval.
        /// </summary>
        private DispatcherTimer popUpTimer;
        /// <summary>
        /// Ticks of timer seen so far. ClosePopup resets it to 0.
        /// </summary>
        private int tickCount;
        /// <summary>
        /// Ticks of popUpTimer seen so far. It is reset to 0 only once the closing branch runs, so
        /// a ClosePopup call made partway through continues from the current count.
        /// </summary>
        private int popUpTickCount;

        public static readonly DependencyProperty IsCompletedProperty =
        DependencyProperty.RegisterAttached("IsCompleted", typeof(bool), typeof(DownloadCompleteControl),
                                        new PropertyMetadata(IsCompletedPropertyChanged));

        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(DownloadStatusItem), typeof(DownloadCompleteControl),
                new PropertyMetadata(ModelPropertyChanged));

       
        public bool IsCompleted
        {
            get { return (bool)GetValue(IsCompletedProperty); }
            set { SetValue(IsCompletedProperty, value); }
        }

        public DownloadStatusItem Model
        {
            get { return (DownloadStatusItem)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        private static void IsCompletedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
        }

        private static void ModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public DownloadCompleteControl()
        {
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;

            popUpTimer = new DispatcherTimer();
            popUpTimer.Tick += PopUpTimer_Tick;

            // Replaces the control's Resources with the dictionary loaded from the assembly's
            // Themes XAML, so resource lookups from this control find those entries first.
            Resources = (ResourceDictionary)Application.LoadComponent(new Uri("CalleVex.Widget.AStore;component/Themes/DownloadCompleteControl.xaml", UriKind.Relative));
        }

        static DownloadCompleteControl()
        {
            // Makes WPF look up the default style keyed by this type instead of the inherited
            // ComboBox style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DownloadCompleteControl), new FrameworkPropertyMetadata(typeof(DownloadCompleteControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The close button is optional in the template. When it is absent, no click handler is
            // attached.
            var button = Template.FindName("ui_btnClose", this) as Button;
            if (button != null)
            {
                button.Click += Close_Click;
            }
        }

        private void Close_Click(object sender, object e)
        {
            // A zero-second interval lets popUpTimer tick as fast as the dispatcher allows.
            // Starting from a zero count, the popup closes on the third quick tick rather than
            // after a delay.
            ClosePopup(0);
        }

        private void OpenPopup()
        {
            var popup = Template.FindName("PART_Popup", this) as Popup;

            if (popup != null)
            {
                if (popup.IsOpen)
                {
                    // Setting IsOpen to false and then true shows an already open popup anew
                    // instead of leaving it as it was.
                    popup.IsOpen = false;
                    popup.IsOpen = true;
                    DownloadStatusViewModel.OnModelChanged();
                }
                else
                {
                    popup.IsOpen = true;
                    DownloadStatusViewModel.OnModelChanged();
                }
            }
        }

        private void ClosePopup(int seconds)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                timer.Stop();
            }));
            tickCount = 0;
            popUpTimer.Interval = TimeSpan.FromSeconds(seconds);
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                popUpTimer.Start();
            }));
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Timer ticks every second and tickCount starts at 0, so this branch runs on the third
            // tick, about three seconds after timer starts.
            if (tickCount == 2)
            {
                var popup = Template.FindName("PART_Popup", this) as Popup;

                if (popup != null)
                {
                    if (popup.IsOpen)
                    {
                        // ClosePopup(0) stops timer and resets tickCount before the popup is
                        // shown. The later ClosePopup(1) then sets popUpTimer's interval to one
                        // second, so the popup stays up for about three more ticks.
                        ClosePopup(0);
                        popup.IsOpen = true;
                        DownloadStatusViewModel.OnModelChanged();
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ClosePopup(1);
                        }));
                    }
                    else
                    {
                        popup.IsOpen = true;
                        DownloadStatusViewModel.OnModelChanged();
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            ClosePopup(1);
                        }));
                    }
                }
                
            }
            else
            {
                tickCount++;
            }
        }

        private void PopUpTimer_Tick(object sender, EventArgs e)
        {
            // Example: with a one-second interval and popUpTickCount at 0, ticks one and two only
            // count up, and the third closes the popup, roughly three seconds after ClosePopup(1).
            if (popUpTickCount == 2)
            {
                var popup = Template.FindName("PART_Popup", this) as Popup;
                if (popup != null)
                {
                    popup.IsOpen = false;
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        popUpTimer.Stop();
                    }));
                }

                // The count is reset even when no popup is found, so the next ClosePopup starts a
                // fresh count.
                popUpTickCount = 0;
            }
            else
            {
                popUpTickCount++;
            }
        } 
    }
}
