/*
 * Shows a prompt when an application restore is blocked and lets the user choose to retry or skip.
 * The choice is held in a field and reported later to PopupClosed subscribers. Close raises Closed
 * at once and also starts a five-second timer. When the timer fires, it posts a call to the UI
 * dispatcher that raises PopupClosed once with the stored result. A Closing flag turns every Close
 * call after the first into a no-op.
 */
using Kies.UI.Dialogs;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// ApplicationRestoreVerifyPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ApplicationRestoreVerifyPopup : UserControl, IPopupFrame
    {
        /// <summary>
        /// Defaults to Retry, so a Close that comes from the host rather than a button click
        /// reports Retry.
        /// </summary>
        private ApplicationRestoreVerifyPopupResult _popupResult = ApplicationRestoreVerifyPopupResult.Retry;

        /// <summary>
        /// The guide text always comes from the caller; when the verify option is on, the
        /// hazardous-app message is swapped for the verify-option message, otherwise the XAML
        /// visibilities stay as they are.
        /// </summary>
        public ApplicationRestoreVerifyPopup(bool isVerifiyOptionOn, string disableGuideText)
            : this()
        {
            this.ui_tbkDisableGuide.Text = disableGuideText;
            if(isVerifiyOptionOn)
            {
                this.ui_tbkDenyByHazzardAppPopup.Visibility = Visibility.Collapsed;
                this.ui_tbkDenyByVerifyOptionOn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reached only through constructor chaining, so InitializeComponent has created the named
        /// elements before the public constructor touches them.
        /// </summary>
        private ApplicationRestoreVerifyPopup()
        {
            this.InitializeComponent();
        }

        public event ApplicationRestoreVerifyPopupClosed PopupClosed;

        private Close _closed;
        public event Close Closed
        {
            add
            {
                this._closed += value;
            }
            remove
            {
                this._closed -= value;
            }
        }

        private Timer timer;
        private bool Closing = false;
        public void Close()
        {
            // The flag is never reset, so a second call raises Closed no more times and creates no
            // second timer.
            if(Closing)
            {
                return;
            }

            this.Closing = true;
            
            // 작업이 종료되면 popup을 닫는데 팝업이 닫힐 때 팝업이 얼었는지 확인하기 위해서
            // 일정 시간 후에 callback을 불러 팝업을 닫을 것을 명시적으로 해줌
            // 팝업이 얼었다면 timer가 정상 작동하지 않게 되어 callback을 불러주지 않을 것이고
            // 팝업이 얼지 않았다면 팝업은 close() 함수를 통해 정상적으로 닫혔을 것임
            if(this.timer == null)
            {
                // The first tick comes five seconds after Close; the callback disposes the timer
                // on that tick, so the five-second period does not repeat in practice.
                this.timer = new Timer(OnCloseTimerTimeout, null, new System.TimeSpan(0, 0, 5), new System.TimeSpan(0, 0, 5));
            }

            if(this._closed != null)
            {
                this._closed();
            }
        }

        private void OnCloseTimerTimeout(object state)
        {
            // Timer callbacks run on a thread-pool thread, so PopupClosed is queued to the WPF
            // dispatcher to run on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(
                new System.Action(
                    () =>
                    {
                        if (this.PopupClosed != null)
                        {
                            this.PopupClosed(this._popupResult);
                            // Clearing the handlers means the result is delivered at most once.
                            this.PopupClosed = null;
                        }
                    }), new object[0]);
            this.timer.Dispose();
            this.timer = null;
        }

        private SetTitle _TitleChange;
        public event SetTitle TitleChange
        {
            add
            {
                _TitleChange += value;
            }
            remove
            {
                _TitleChange -= value;
            }
        }

        public void SetTitle(string title)
        {
            _TitleChange?.Invoke(title);
        }

        public bool DialogResult { get; set; }

        /// <summary>
        /// The result is recorded before Close, so the later timer callback reports Retry; the Skip
        /// handler below does the same with Skip.
        /// </summary>
        private void ui_btnRetry_Click(object sender, RoutedEventArgs e)
        {
            this._popupResult = ApplicationRestoreVerifyPopupResult.Retry;
            this.Close();
        }

        private void ui_btnSkip_Click(object sender, RoutedEventArgs e)
        {
            this._popupResult = ApplicationRestoreVerifyPopupResult.Skip;
            this.Close();
        }
    }
}
