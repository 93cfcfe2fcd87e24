namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System.Windows.Controls;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Commons;

    /// <summary>
    /// This page has find email result.
    /// </summary>
    public partial class FindResultEmail : UserControl
    {
        private FindEmail _findEmail;

        /// <summary>
        /// Initializes a new instance of the FindResultEmail class
        /// </summary>
        /// <param name="findEmail">FindEmail instance</param>
        public FindResultEmail(FindEmail findEmail)
        {
            this.InitializeComponent();
            this._findEmail = findEmail;
        }

        /// <summary>
        /// Add a email address to the listbox item..
        /// </summary>
        /// <param name="item">An email address like *****@gmail.com</param>
        public void Add(string item)
        {
            ((SearchEmailCollection)this.ui_lbxFindResult.ItemsSource).Add(item);
        }

        /// <summary>
        /// Visualize a number of items.
        /// </summary>
        public void Show()
        {
            // Reads Items.Count, which mirrors the collection, so it must run after all Add calls.
            if (this.ui_lbxFindResult.Items.Count > 0)
            {
                this.ui_dplErrorInformation.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.ui_dplErrorInformation.Message = Models.CommonResource.StringResource.CFindEmailFailure;
                this.ui_dplErrorInformation.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// When research button is clicked.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">RoutedEventArgs instance.</param>
        private void BtnReSearchEmail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this._findEmail.ui_cclFindResultEmail.Visibility = System.Windows.Visibility.Hidden;
            this._findEmail.ui_grdFindEmail.Visibility = System.Windows.Visibility.Visible;
            // Clears the names and date selections so the form opens empty for a new search.
            this._findEmail.InitAllFields();

            // Releases the parent; a second click after this would throw, as this view is not
            // reused.
            this._findEmail = null;
        }
    }
}
