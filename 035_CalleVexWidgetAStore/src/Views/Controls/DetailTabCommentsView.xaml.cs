/*
 * Drives a comment tab where the user writes a new comment or edits one shown in a list. Text
 * change handlers show the current character count and reveal a shared error text at 300
 * characters or more. Opening an edit first clears the new-comment area and returns every list
 * item to display mode. It then swaps the chosen item's display part for its edit grid and copies
 * the existing text in. Submitting an edit checks for prohibited text, asks for confirmation
 * through the view model in DataContext and sets its ModifyButtonEnabled flag from the result;
 * cancelling restores display mode.
 */
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// DetailTabCommentsView.xaml 的互動邏輯
    /// </summary>
    public partial class DetailTabCommentsView : UserControl
    {
        public DetailTabCommentsView()
        {
            InitializeComponent();
        }

        #region Events

        private void WriteComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Example: 299 characters shows "299" and hides the error text, while 300 makes it
            // visible. The same error element is shared with the edit box.
            ui_tbkLength.Text = ((TextBox)sender).Text.Length.ToString();
            if (((TextBox)sender).Text.Length >= 300)
            {
                ui_tbkCommentError.Visibility = Visibility.Visible;
            }
            else
            {
                ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
        }

        #region 修改コメント

        private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The edit box lives inside a CommentItem template. The counter is found by walking up
            // to that item and looking the name up in its template, and if either step fails only
            // the counter update is skipped.
            var item = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(sender as TextBox, typeof(CommentItem)) as CommentItem;
            if (item != null)
            {
                var modifyLength = item.Template.FindName("ui_tbkModifyLength", item) as TextBlock;
                if (modifyLength != null)
                {
                    modifyLength.Text = ((TextBox)sender).Text.Length.ToString();
                }
            }
            // This uses the same 300 character limit and the same error element as the new-comment
            // box.
            if (((TextBox)sender).Text.Length >= 300)
            {
                ui_tbkCommentError.Visibility = Visibility.Visible;
            }
            else
            {
                ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
        }

        private void Modify_Click(object sender, RoutedEventArgs e)
        {
            // The new-comment input is cleared and hidden first so that only one editor is open at
            // a time.
            this.ui_tbxWriteComment.Text = string.Empty;
            ui_bdrAddComment.Visibility = Visibility.Collapsed;
            ui_btnAddComment.Visibility = Visibility.Visible;

            // Every item is reset to display mode before this one opens, so an edit left open on
            // another comment is closed.
            this.CloseModifyArea();
            var item = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            if (item != null)
            {
                var comment = item.Template.FindName("ui_spnComment", item) as Grid;
                var grdModifyComment = item.Template.FindName("ui_grdModifyComment", item) as Grid;
                var modifyComment = item.Template.FindName("ui_tbxModifyComment", item) as TextBox;
                var ui_returnComment = item.Template.FindName("ui_tbkComment", item) as TextBlock;
                var btnModify = item.Template.FindName("ui_btnModify", item) as Button;
                if (comment != null)
                {
                    comment.Visibility = Visibility.Collapsed;
                }

                if (grdModifyComment != null)
                {
                    grdModifyComment.Visibility = Visibility.Visible;
                }
                if (btnModify != null)
                {
                    // The modify button stays disabled while this item's edit grid is open;
                    // ModifyCancel_Click, ModifySubmit_Click and CloseModifyArea turn it back on.
                    btnModify.IsEnabled = false;
                }

                if (modifyComment != null && ui_returnComment != null)
                {
                    // The editor starts with the text currently shown, and only when both elements
                    // were found.
                    modifyComment.Text = ui_returnComment.Text;
                }
            }
        }

        /// <summary>
        /// 修正エリアを閉じる
        /// </summary>
        private void CloseModifyArea()
        {
            // With no items there is nothing to reset. ItemsSource is iterated below, so it must
            // be non-null whenever the list has items.
            if (ui_lstComments.Items.Count == 0)
            {
                return;
            }

            foreach (var item in ui_lstComments.ItemsSource)
            {
                // ContainerFromItem returns null for an item whose container has not been
                // generated. The name lookups below search the container's visual tree rather than
                // a template.
                ListBoxItem container = ui_lstComments.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;

                var grdModifyComment = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(container, "ui_grdModifyComment") as Grid;
                var comment = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(container, "ui_spnComment") as Grid;
                var btnModify = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(container, "ui_btnModify") as Button;
                if (grdModifyComment != null)
                {
                    grdModifyComment.Visibility = Visibility.Collapsed;
                }

                if (comment != null)
                {
                    comment.Visibility = Visibility.Visible;
                }

                if (btnModify != null)
                {
                    btnModify.IsEnabled = true;
                }

            }
        }


        private void ModifySubmit_Click(object sender, RoutedEventArgs e)
        {
            var btnSender = sender as Button;
            var item = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            if (item != null)
            {
                var comment = item.Template.FindName("ui_spnComment", item) as FrameworkElement;
                var modifyComment = item.Template.FindName("ui_tbxModifyComment", item) as TextBox;
                var ModifyBtn = item.Template.FindName("ui_btnModify", item) as Button;

                // A blank edit, such as only spaces, returns here with the editor still open and
                // nothing changed.
                if (modifyComment != null && string.IsNullOrEmpty(modifyComment.Text.Trim()))
                {
                    return;
                }
                if (comment != null)
                {
                    comment.Visibility = Visibility.Collapsed;
                }

                if (btnSender != null)
                {
                    btnSender.IsEnabled = true;
                }
                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
                ui_bdrAddComment.Visibility = Visibility.Collapsed;
                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;

                if (ModifyBtn != null)
                {
                    // The button is re-enabled before the checks. Each failing path below disables
                    // it again and returns, so it stays enabled only after OK.
                    ModifyBtn.IsEnabled = true;

                    // The prohibited-character check runs before the confirmation prompt, so an
                    // invalid edit never reaches the OK/Cancel dialog.
                    if (AStoreFieldValidUtil.IsContainProhibitString(modifyComment.Text))
                    {
                        ((DetailTabCommentsViewModel)this.DataContext).AManager.MessageBoxPopup(AStoreMessageBoxNormal.SpecialCharComment);
                        ((DetailTabCommentsViewModel)this.DataContext).ModifyButtonEnabled = false;
                        ModifyBtn.IsEnabled = false;
                        return;
                    }
                    // Any result other than OK, such as Cancel, leaves ModifyButtonEnabled false
                    // and the item's modify button disabled.
                    if (((DetailTabCommentsViewModel)this.DataContext).AManager.MessageBoxPopup(AStoreMessageBoxNormal.ConfirmModifyComment) != MessageBoxResult.OK)
                    {
                        ((DetailTabCommentsViewModel)this.DataContext).ModifyButtonEnabled = false;//投稿
                        ModifyBtn.IsEnabled = false;
                        return;
                    }

                    ((DetailTabCommentsViewModel)this.DataContext).ModifyButtonEnabled = true;//投稿

                }
            }
        }

        /// <summary>
        /// 修正聽キャンセル
        /// </summary>
        private void ModifyCancel_Click(object sender, RoutedEventArgs e)
        {
            var item = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            if (item != null)
            {
                var comment = item.Template.FindName("ui_spnComment", item) as FrameworkElement;
                var grdModifyComment = item.Template.FindName("ui_grdModifyComment", item) as Grid;
                var ModifyBtn = item.Template.FindName("ui_btnModify", item) as Button;

                if (comment != null)
                {
                    comment.Visibility = Visibility.Visible;
                }
                if (grdModifyComment != null)
                {
                    grdModifyComment.Visibility = Visibility.Collapsed;
                }
                if (ModifyBtn != null)
                {
                    ModifyBtn.IsEnabled = true;
                }
            }
            // The shared error text is hidden even when the item lookup fails.
            this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
        }
        #endregion

        private void AddComment_Click(object sender, RoutedEventArgs e)
        {
            // Closes any open edit and starts the new comment from an empty box.
            CloseModifyArea();
            this.ui_tbxWriteComment.Text = string.Empty;
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input returns without hiding the error text.
            if (string.IsNullOrEmpty(ui_tbxWriteComment.Text.Trim()))
            {
                return;
            }

            this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // This hides the editor and shows the add button again but leaves the typed text in
            // place; AddComment_Click and Modify_Click are what clear it.
            ui_bdrAddComment.Visibility = Visibility.Collapsed;
            ui_tbkCommentError.Visibility = Visibility.Collapsed;
            ui_btnAddComment.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
