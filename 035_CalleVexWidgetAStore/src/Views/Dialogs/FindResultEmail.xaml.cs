/*
 * Shows the results of an email search in a list and lets the user start a new search. Add puts
 * found addresses into the list's SearchEmailCollection, and Show then hides or reveals the
 * no-result message by the item count. The back button puts a fresh FindEmail into the tab that
 * holds this view, reusing the earlier search's manager.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Common;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// FindResultEmail.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FindResultEmail : UserControl
    {
        #region Field
        private FindEmail _findEmail;
        #endregion

        #region Constructor
        public FindResultEmail(FindEmail findEmail)
        {
            InitializeComponent();
            _findEmail = findEmail;
        }
        #endregion

        #region Inner Method
        /// <summary>
        /// Expects ItemsSource to already be a SearchEmailCollection.
        /// </summary>
        public void Add(string item)
        {
            ((SearchEmailCollection)ui_lbxFindResult.ItemsSource).Add(item);
        }

        public void Show()
        {
            // With no items added, the failure text is shown.
            if (ui_lbxFindResult.Items.Count > 0)
            {
                ui_dplErrorInformation.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_tbkEmailResultInformation.Text = CommonResource.StringResource.CFindEmailFailure;
                ui_dplErrorInformation.Visibility = Visibility.Visible;
            }
        }
        #endregion

        private void BtnReSearchEmail_Click(object sender, RoutedEventArgs e)
        {
            //Search Email(back Button) 버튼을 누르면 처음 화면으로..
            TabControl tabControl = VisualTreeSearch.FindByParentType(this, typeof(TabControl)) as TabControl;
            TabItem tab = tabControl.SelectedItem as TabItem;
            AStoreManager lManager = _findEmail.Manager;
            // A new FindEmail replaces the selected tab's content, so the search starts over with
            // the same manager.
            _findEmail = new FindEmail();
            _findEmail.Manager = lManager;
            tab.Content = _findEmail;
        }
    }
}
