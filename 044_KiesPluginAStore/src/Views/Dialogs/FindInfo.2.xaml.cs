namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System.Windows.Controls;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Utils;

    /// <summary>
    /// This class is for Find information view.
    /// </summary>
    public partial class FindInfo : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the FindInfo class.
        /// </summary>
        /// <param name="manager">AStoreManager instance</param>
        public FindInfo(AStoreManager manager)
        {
            this.InitializeComponent();

            // Each view gets the same manager and is built once, so they keep their state while
            // this control lives.
            this.ui_cclFindEmail.Content = new FindEmail(manager);
            this.ui_cclFindPassword.Content = new FindPassword(manager);
        }
    }
}
