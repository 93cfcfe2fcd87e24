namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System;
    using System.Windows.Controls;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Utils;

    /// <summary>
    /// Interaction logic for FinishPassword.xaml
    /// </summary>
    public partial class FinishPassword : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the FinishPassword class
        /// </summary>
        public FinishPassword()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Button for sign in is clicked.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">RoutedEventArgs instance.</param>
        private void BtnSignIn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Uses the static manager reference, since this view is built without one; any
                // failure is only logged, and the dialog stays open.
                AStoreStatic.AStoreManagerRef.OpenLayerPopup(LayerPopupName.SignIn);
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[FinishPassword] Exception", exp);
            }
        }
    }
}
