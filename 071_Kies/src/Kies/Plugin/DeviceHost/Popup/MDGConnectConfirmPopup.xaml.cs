using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.MVVM;
using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for MDGConnectConfirmPopup.xaml
    /// </summary>
    public partial class MDGConnectConfirmPopup : UserControl, IPopupFrame
    {
        public MDGConnectConfirmPopup()
        {
            InitializeComponent();
        }

        #region IPopupFrame Members

        /// <summary>
        /// Closed is raised only when there is a subscriber, and nothing else happens, so without
        /// one the popup does not close.
        /// </summary>
        public event Close Closed;
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        /// <summary>
        /// True - StartBackup을 하도록 사용자가 판단했음을 의미한다.
        /// False - StartBackup을 하지 않도록 사용자가 판단했음을 의미한다.
        /// </summary>       
        public bool DialogResult { get; set; }
        /// <summary>
        /// The view model writes this only on Continue; on Cancel it keeps its earlier value.
        /// </summary>
        public bool IsMultiMediaInclude { get; set; }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion

        /// <summary>
        /// Continue Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Continue(object sender, RoutedEventArgs e)
        {            
            // The result is set before Close so that a Closed handler reads the current choice.
            DialogResult = true;
            Close();
        }


        /// <summary>
        /// Cancel Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
