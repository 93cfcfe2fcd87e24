using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;
using System.Windows.Threading;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class AStorePopupBrowsing : UserControl
    {
        private SubFrame _kiesSubFrame;
        private string _itemKey;
        private Action<string> _successCallback;
        private Action _cancelCallback;
        /// <summary>
        /// True only when built through the three-argument constructor; it means a close should
        /// report a cancel.
        /// </summary>
        private bool _isStopDownload;
        public SubFrame KiesSubFrame
        {
            get { return _kiesSubFrame; }
            // Each assignment subscribes the close handler, so the popup must be assigned before
            // any smas navigation, which calls KiesSubFrame.Close.
            set
            {
                _kiesSubFrame = value;
                _kiesSubFrame.PreviewClose += new FeedbackEventHandler(_kiesSubFrame_PreviewClose);
            }
        }
        public Uri UriSource
        {
            // Write-only: assigning starts navigation and shows the loading animation until
            // Frame_LoadCompleted runs.
            set
            {
                ui_wbsFrame.Source = value;
                ui_LoadingAni.Visibility = Visibility.Visible;
            }
        }
        public ViewModels.PersonalProfileViewModel MemberProfileVM { get; set; }
        public AStorePopupBrowsing()
        {
            InitializeComponent();
        }
        public AStorePopupBrowsing(string itemKey, Action<string> successCallback, Action cancelCallback)
        {
            InitializeComponent();
            _itemKey = itemKey;
            _successCallback = successCallback;
            _cancelCallback = cancelCallback;
            _isStopDownload = true;
        }
        void _kiesSubFrame_PreviewClose(Object obj, FeedbackEventArgs args)
        {
            // Clearing the flag makes the cancel callback run at most once.
            if (_isStopDownload && _cancelCallback != null)
            {
                _cancelCallback();
                _isStopDownload = false;
            }
            this.ui_wbsFrame.Visibility = Visibility.Hidden;
            // The new delegate still removes the earlier subscription, because delegate equality
            // compares the target and the method.
            _kiesSubFrame.PreviewClose -= new FeedbackEventHandler(_kiesSubFrame_PreviewClose);
        }
        /// <summary>
        /// Returns the upper-cased value of the first '&amp;'-separated piece that contains "key=",
        /// ignoring case, or an empty string if none does. For example, "a=1&amp;status=authorized"
        /// with key "Status" gives "AUTHORIZED". Because matching uses Contains, "PaymentStatus="
        /// would also match "Status=".
        /// </summary>
        private string GetValueFromParams(string strParams, string paramKey)
        {
            string ResultValue = string.Empty;
            paramKey += "=";
            string[] args = strParams.Split('&');
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].ToUpper().Contains(paramKey.ToUpper()))
                {
                    ResultValue = args[i].Split('=')[1];
                    break;
                }
            }
            return ResultValue.ToUpper();
        }
        private void Frame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                string urlValue = e.Uri.ToString();
                string[] args = null;
                // This branch never cancels, so web pages always load.
                if (urlValue.Contains("https://") || urlValue.Contains("http://"))
                {
                    args = urlValue.Split('?');
                    if (args.Length < 2)
                        return;
                    if (args[0].Contains("/setEasyBuyInfoByPG.as") || args[0].Contains("/setEasyBuyInfoByINI.as") || args[0].Contains("/registSuccess.as") || args[0].Contains("/registFailure.as"))
                    {
                        switch (GetValueFromParams(args[1], "Status"))
                        {
                            case "FAILED": // sign up failed
                                break;
                            case "AUTHORIZED": // sign up success
                                if (MemberProfileVM != null)
                                    MemberProfileVM.IsEasyBuySetting = true;
                                break;
                            default:
                                break;
                        }
                    }
                    return;
                }
                else if (urlValue.Contains("smas://"))
                {
                    args = urlValue.Split('|');     // smas|app/paynow?Command=PURCHASECOMPLETE&faceListID=SM-N900C_FA00001

                    switch(this.GetValueFromParams(args[0], "Command"))     // 대소문자 구분 없이 value 값을 모두 대문자로 변환하여 상수와 비교!
                    {
                        // 소문자로 명령이 들어와서 일단 대문자로 변환하여 비교하여 대소문자 구분 없이 가능하도록 함.
                        case "PURCHASECOMPLETE":
                            if (_successCallback != null)
                            {
                                // The callback is queued on the dispatcher, so it runs after this
                                // handler returns. Clearing the flag keeps the close below from
                                // also reporting a cancel.
                                _isStopDownload = false;
                                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                                    {
                                        _successCallback(_itemKey);
                                    });
                            }
                            else
                                _isStopDownload = true;
                            break;
                        case "CLOSE":
                            break;
                        default:
                            break;
                    }

                    // Every smas URL is cancelled and closes the popup; CLOSE and unknown commands
                    // do nothing else.
                    e.Cancel = true;
                    KiesSubFrame.Close();
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(String.Format("[AStorePopupBrowsing] Exception catched : {0}\n{1}", ex.Message, ex.StackTrace));
                // On any exception the navigation is still cancelled and the popup closed.
                e.Cancel = true;
                KiesSubFrame.Close();
            }
        }
        private void Frame_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Hides rather than collapses the animation, and leaves it alone if it is already
            // collapsed.
            if (this.ui_LoadingAni.Visibility != Visibility.Collapsed)
                this.ui_LoadingAni.Visibility = Visibility.Hidden;
            if(this.ui_wbsFrame.Visibility != Visibility.Visible)
                this.ui_wbsFrame.Visibility = Visibility.Visible;
        }
    }
}
