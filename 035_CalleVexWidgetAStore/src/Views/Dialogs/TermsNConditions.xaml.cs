/*
 * Fetches a disclaimer text and reports whether the user accepts it. Loading disables the fields,
 * the checkbox and the sub frame's right button, and shows an animation while the request runs.
 * OnModelLoaded then hides the animation, fills the text box from the response's singleStringValue
 * element and re-enables input. Confirm, cancel and a bad response all end in DisclaimerProcess,
 * which sends a CheckDisclaimer job and closes the hosting sub frame.
 */
using System.Xml.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// TermsNConditions.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TermsNConditions : UserControl
    {
        #region : Fields :

        /// <summary>
        /// The host must assign this before the control loads, because Loaded disables its right
        /// button and DisclaimerProcess closes it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        AStoreManager _manager;

        #endregion


        public TermsNConditions(AStoreManager manager)
        {
            InitializeComponent();
            _manager = manager;

            // The handler unsubscribes itself and clears the manager reference, so the manager is
            // not held after the control leaves the tree.
            this.Unloaded += TermsNConditions_Unloaded;


        }

        void TermsNConditions_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= TermsNConditions_Unloaded;
            _manager = null;
        }

        #region : Event Handling :

        private void TermsNConditions_Loaded(object sender, RoutedEventArgs e)
        {
            // The checkbox stays disabled until a response arrives, so the user cannot agree to
            // text that has not been shown.
            ui_chbTermsAndConditions.IsEnabled = false;

            // The disclaimer text depends on the current GALSAREN; the reply arrives later through
            // OnModelLoaded.
            _manager.WebDataEngine.Request(AStoreServiceRequest.disclaimer, OnModelLoaded, string.Format("?galsaren={0}", _manager.CurrentGALSAREN));

            KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.RightBtn, false);

            ui_LoadingAni.Visibility = Visibility.Visible;

            DisableAllFields();
        }

        private void OnModelLoaded(int requestID, XDocument xDoc)
        {
            ui_LoadingAni.Visibility = Visibility.Collapsed;

            EnableAllFields();

            AStoreLogger.Information("[TermsNConditions] OnModelLoaded() is started.");
            string content = string.Empty;

            try
            {
                // A missing root or singleStringValue element throws here and lands in the catch,
                // which reports a network error and declines.
                content = xDoc.Root.Element("singleStringValue").Value;

                AStoreLogger.Information("[TermsNConditions] Response of disclaimer.as is below");
                AStoreLogger.Information("\r\n" + xDoc.Document.ToString());
            }
            catch
            {
                AStoreLogger.Error("[TermsNConditions] Parsing error - disclaimer.as");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                DisclaimerProcess(false);
                return;
            }

            // An element that is present but empty is also treated as a failure: the decline is
            // sent and the frame is closed.
            if (string.IsNullOrEmpty(content) == true)
            {
                AStoreLogger.Error("[TermsNConditions] Response of disclaimer.as is invalid.");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                DisclaimerProcess(false);
            }
            else
                ui_tbxTermsNCondition.Text = content;


            ui_chbTermsAndConditions.IsEnabled = true;

            AStoreLogger.Information("[TermsNConditions] OnModelLoaded() is end.");
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
            => DisclaimerProcess(true);

        private void BtnCancle_Click(object sender, RoutedEventArgs e)
            => DisclaimerProcess(false);

        private void DisclaimerProcess(bool isConfirm)
        {
            var arg = new AStoreSimpleArgs();
            arg.SimpleBooleanValue = isConfirm;

            // The decision travels in SimpleBooleanValue: true for confirm, false for cancel or a
            // failed response.
            _manager.DoManagerJob(AStoreManagerJob.CheckDisclaimer, null, arg);

            KiesSubFrame.Close();
        }
        #endregion

        #region : Private Method :

        private void DisableAllFields()
        {
            ui_grdCheckBoxArea.IsEnabled = false;
            ui_tbxTermsNCondition.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            ui_grdCheckBoxArea.IsEnabled = true;
            ui_tbxTermsNCondition.IsEnabled = true;
        }

        #endregion
    }
}
