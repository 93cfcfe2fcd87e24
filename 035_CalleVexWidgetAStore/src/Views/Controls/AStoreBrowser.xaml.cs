using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Interop;


namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// AStoreBrowser.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AStoreBrowser : Window 
    {
        public string ResultMsg { get; set; }

        public AStoreBrowser()
        {
            InitializeComponent();
            // ResultMsg starts as "Cancel", so it keeps that value unless other code sets it
            // before the window is read.
            ResultMsg = "Cancel"; 
        }

        public void Navigate(string uri)
        {
            ui_brwFrame.Navigate(new Uri(uri));
        }

        private void BrwFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            string uriToNavigate = e.Uri.ToString();

            if (uriToNavigate.Contains("smas://"))
            {
               
                e.Cancel = true;
            }
        }

    }
            
}
