using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using AStoreUI;

namespace AStoreUI.Controls
{
    /// <summary>
    /// AStoreBrowser.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AStoreBrowser : Window
    {
        bool isDownloadCompleted; // download 이벤트가 여러번 호출 됨을 방지 하기 위함.

        public string ResultMsg
        { get; set; }
        
        public AStoreBrowser()
        {
            isDownloadCompleted = false;        
            InitializeComponent();
            // Stays Cancel unless one of the commands in the Navigating handler replaces it.
            ResultMsg = "Cancel";
        }

        #region Public Method

        public void Navigate(string uri)
        {
            ui_brwFrame.Navigate(new Uri(uri));
        }

        #endregion

        #region Private Method

        private void ui_brwFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            string eUri = e.Uri.ToString();

            // Contains matches the text anywhere in the address, not only as its scheme.
            if (eUri.Contains("smas://"))
            {
                // Only the purchase branch sets the flag, so after one purchase later commands are
                // skipped but still cancelled.
                if (!isDownloadCompleted)
                {
                    // The part before the first '|' must contain '='; the text between the first
                    // '=' and the next '=' picks the command.
                    string[] targetUri = eUri.Split('|');
                    string[] name = targetUri[0].Split('=');
                    switch( name[1])
                    {
                        case "purchaseComplete":
                            {
                                AStoreEventArgs aStoreEventArgs = new AStoreEventArgs();
                                aStoreEventArgs.EventName = "ClosePaymentDialog";
                                AStoreUI.GenerateEvent(this, aStoreEventArgs);
                                Close();
                                isDownloadCompleted = true;


                                AStoreEventArgs aStoreEventArgs2 = new AStoreEventArgs();
                                aStoreEventArgs2.EventName = "Download";
                                // Drops the first eight characters of the segment between the
                                // first and second '|': for abcdefgh123 the parameter is 123.
                                aStoreEventArgs2.Param1 = targetUri[1].Substring(8);
                                AStoreUI.GenerateEvent(this, aStoreEventArgs2);
                                ResultMsg = "puchaseComplete";
                            }
                            break;
                        case "Close":
                            {
                                ResultMsg = "Close";
                                Close();
                            }
                            break;
                    }
                }
                e.Cancel = true;
            }
        }

        #endregion
    }
}
