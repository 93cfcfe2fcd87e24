/*
 * Shows the window for a set number of milliseconds and closes it when a DispatcherTimer ticks,
 * while the close button can end it sooner; the link button raises a PopupSettingEventArgs
 * carrying GeneralSetting through WidgetEventAgent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Events;
using CalleVex.MainStage;
using System.Windows.Threading;

namespace CalleVex.MainStage
{
    /// <summary>
    /// AlertWindow.xaml 的互動邏輯
    /// </summary>
    public partial class AlertWindow : Window
    {
        DispatcherTimer _closeTimer = new DispatcherTimer();
        public AlertWindow()
        {
            InitializeComponent();
            _closeTimer.Tick += new EventHandler(OnTimer_CloseTick);
        }

        /// <summary>
        /// 決定是否自動呼叫Popup視窗
        /// </summary>
        /// <param name="closeTime">Popup時間</param>
        public void Popup(int closeTime)
        {
            // A closeTime of zero or less does nothing, so the window stays hidden; Popup(3000)
            // shows it and closes it after 3 seconds.
            if (closeTime > 0)
            {
                this.Show();
                _closeTimer.Interval = TimeSpan.FromMilliseconds(closeTime);
                _closeTimer.Start();
            }
        }

        /// <summary>
        /// 當關閉時間到了, 關閉視窗
        /// </summary>
        private void OnTimer_CloseTick(object sender, EventArgs e)
        {
            this.Close();
            // Stopping the timer keeps it from ticking again and calling Close on an already
            // closed window.
            _closeTimer.Stop();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnLink_Click(object sender, RoutedEventArgs e)
        {
            PopupSettingEventArgs args = new PopupSettingEventArgs(SettingTabList.GeneralSetting);
            WidgetEventAgent.CallEvent(this, args);
        }
    }
}
