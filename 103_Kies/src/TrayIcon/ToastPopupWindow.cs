/*
 * Shows a small topmost tool window with a bold title and wrapped text at the bottom-right of the
 * screen's work area, and closes it after the given number of milliseconds. However it closes, it
 * then runs the next-toast action if one is set, and otherwise the no-more action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Kies.TrayIcon
{
    /// <summary>
    /// A toast above the tray icon: title and text for a while, then it closes and shows the next
    /// toast queued behind it (NextPopupShowAction), or says that none is left (NomorePopupAction).
    /// </summary>
    public class ToastPopupWindow : Window
    {
        private DispatcherTimer _closeTimer;

        public Action NextPopupShowAction { get; set; }
        public Action NomorePopupAction { get; set; }

        public ToastPopupWindow(string text, string title, int durationMs)
        {
            Title = title;
            WindowStyle = WindowStyle.ToolWindow;
            // The window is not activated, so showing a toast does not take focus from the window
            // in use.
            ShowActivated = false;
            Topmost = true;
            ShowInTaskbar = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = 300 });
            Content = panel;

            _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(durationMs) };
            _closeTimer.Tick += (sender, e) => Close();
            Loaded += (sender, e) =>
            {
                // Positioned on Loaded, when ActualWidth and ActualHeight hold the size fitted to
                // the content. The countdown also starts only from here.
                Left = SystemParameters.WorkArea.Right - ActualWidth;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight;
                _closeTimer.Start();
            };
            Closed += ToastPopupWindow_Closed;
        }

        private void ToastPopupWindow_Closed(object sender, EventArgs e)
        {
            // The timer is stopped here too, because the window may be closed before it fires.
            _closeTimer.Stop();
            if (NextPopupShowAction != null)
                NextPopupShowAction();
            else if (NomorePopupAction != null)
                NomorePopupAction();
        }
    }
}
