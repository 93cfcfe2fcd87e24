/*
 * Code-behind for a comments view with two editing modes: a box for writing a new comment, and an
 * inline edit area inside each CommentItem of the list ui_lstComments. Both modes keep a live
 * character counter and show a warning once the text reaches 300 characters. Parts inside a
 * comment are found by climbing from the clicked button or text box to its CommentItem and calling
 * Template.FindName on it. Only one item is left in edit mode at a time, because Modify_Click and
 * AddComment_Click first call CloseModifyArea, which puts every listed item back into display
 * mode. The submit handlers in this class only adjust visibility and button states.
 */
namespace Kies.Plugin.AStore.Views
{
    using Kies.Plugin.AStore.Views.Controls;
    using Kies.UI.Util;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// DetailTabCommentsView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailTabCommentsView : UserControl
    {
        #region Initialize
        public DetailTabCommentsView()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Shows the current length of the new comment; at 299 characters the warning stays hidden,
        /// and at 300 or more it is shown.
        /// </summary>
        private void WriteComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbx = sender as TextBox;
            if (tbx != null)
            {
                this.ui_tbkLength.Text = tbx.Text.Length.ToString();
                if (tbx.Text.Length >= 300)
                {
                    this.ui_tbkCommentError.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// Applies the same 300-character rule to an inline edit box, but uses the counter and
        /// warning from that comment's own template, so each item keeps its own state. Setting
        /// Focusable to false keeps the warning control out of keyboard focus.
        /// </summary>
        private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbx = sender as TextBox;
            if (tbx != null)
            {
                CommentItem parent = VisualTreeSearch.FindByParentType(tbx, typeof(CommentItem)) as CommentItem;
                if (parent != null)
                {
                    // FindName is called with the CommentItem as templated parent; a part that is
                    // not found comes back null, and the guard below skips it.
                    TextBlock tbkLength = parent.Template.FindName("ui_tbkModifyLength", parent) as TextBlock;
                    if (tbkLength != null)
                    {
                        tbkLength.Text = tbx.Text.Length.ToString();
                    }
                    WarningMsgControl Error = parent.Template.FindName("ui_grdModifyCommentError", parent) as WarningMsgControl;
                    if (Error != null)
                    {
                        Error.Focusable = false;
                        if (tbx.Text.Length >= 300)
                        {
                            Error.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Error.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Switches one comment into edit mode. It first clears and hides the new-comment area and
        /// shows the Add button again. It then resets every item, and only after that hides this
        /// item's text, shows its edit grid, fills the edit box and disables its Modify button.
        /// </summary>
        private void Modify_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxWriteComment.Text = string.Empty;
            this.ui_bdrAddComment.Visibility = Visibility.Collapsed;
            this.ui_btnAddComment.Visibility = Visibility.Visible;

            // Must run before this item's edit area is opened, since CloseModifyArea also resets
            // this item and would undo the steps below.
            this.CloseModifyArea();
            Button btn = sender as Button;
            if (btn != null)
            {
                CommentItem parent = VisualTreeSearch.FindByParentType(btn, typeof(CommentItem)) as CommentItem;
                if (parent != null)
                {
                    Grid spnComment = parent.Template.FindName("ui_spnComment", parent) as Grid;
                    if (spnComment != null)
                    {
                        spnComment.Visibility = Visibility.Collapsed;
                    }

                    Grid modifyArea = parent.Template.FindName("ui_grdModifyComment", parent) as Grid;
                    if (modifyArea != null)
                    {
                        modifyArea.Visibility = Visibility.Visible;
                    }

                    TextBlock tbkSelectedComment = parent.Template.FindName("ui_tbkComment", parent) as TextBlock;
                    TextBox tbxModifyComment = parent.Template.FindName("ui_tbxModifyComment", parent) as TextBox;
                    if (tbxModifyComment != null && tbkSelectedComment != null)
                    {
                        // Starts the edit box from the displayed comment with leading and trailing
                        // whitespace removed.
                        tbxModifyComment.Text = tbkSelectedComment.Text.Trim();
                    }

                    Button modiBtn = parent.Template.FindName("ui_btnModify", parent) as Button;
                    if (modiBtn != null)
                    {
                        // Keeps the Modify button disabled while its item is in edit mode;
                        // ModifySubmit_Click, ModifyCancel_Click and CloseModifyArea enable it
                        // again.
                        modiBtn.IsEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing when the edited text is empty or only whitespace, or when any of the five
        /// template parts below is missing.
        /// </summary>
        private void ModifySubmit_Click(object sender, RoutedEventArgs e)
        {
            string commentId = string.Empty;
            Button btn = sender as Button;
            if (btn != null)
            {
                CommentItem parent = VisualTreeSearch.FindByParentType(btn, typeof(CommentItem)) as CommentItem;
                if (parent != null)
                {
                    TextBox tbxModifyComment = parent.Template.FindName("ui_tbxModifyComment", parent) as TextBox;
                    if (tbxModifyComment != null)
                    {
                        if (!string.IsNullOrEmpty(tbxModifyComment.Text.Trim()))
                        {
                            FrameworkElement spnComment = parent.Template.FindName("ui_spnComment", parent) as FrameworkElement;
                            FrameworkElement modifyArea = parent.Template.FindName("ui_grdModifyComment", parent) as FrameworkElement;

                            TextBlock tbkCommentId = parent.Template.FindName("ui_tbkHiddenComentId", parent) as TextBlock;

                            Button modifyBtn = parent.Template.FindName("ui_btnModify", parent) as Button;

                            WarningMsgControl Error = parent.Template.FindName("ui_grdModifyCommentError", parent) as WarningMsgControl;

                            if (spnComment != null && modifyArea != null && tbkCommentId != null && modifyBtn != null && Error != null)
                            {
                                spnComment.Visibility = Visibility.Collapsed;
                                btn.IsEnabled = true;
                                Error.Focusable = false;
                                Error.Visibility = Visibility.Collapsed;

                                // The comment id is read from a hidden text block in the item's
                                // template.
                                commentId = tbkCommentId.Text;
                                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
                                this.ui_bdrAddComment.Visibility = Visibility.Collapsed;
                                ui_tbkCommentError.Visibility = Visibility.Collapsed;

                                // Re-enables Modify so that the same comment can be edited again.
                                modifyBtn.IsEnabled = true;
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Returns one comment to display mode: shows its text, hides its edit grid and re-enables
        /// its Modify button. The view's comment error is collapsed whenever the sender is a
        /// Button, even when no CommentItem ancestor is found.
        /// </summary>
        private void ModifyCancel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                CommentItem parent = VisualTreeSearch.FindByParentType(btn, typeof(CommentItem)) as CommentItem;
                if (parent != null)
                {
                    FrameworkElement spnComment = parent.Template.FindName("ui_spnComment", parent) as FrameworkElement;
                    if (spnComment != null)
                    {
                        spnComment.Visibility = Visibility.Visible;
                    }

                    Grid modifyArea = parent.Template.FindName("ui_grdModifyComment", parent) as Grid;
                    if (modifyArea != null)
                    {
                        modifyArea.Visibility = Visibility.Collapsed;
                    }

                    Button ModifyBtn = parent.Template.FindName("ui_btnModify", parent) as Button;
                    if (ModifyBtn != null)
                    {
                        ModifyBtn.IsEnabled = true;
                    }

                }

                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Closes every open edit area before clearing the new-comment box.
        /// </summary>
        private void AddComment_Click(object sender, RoutedEventArgs e)
        {
            this.CloseModifyArea();
            ui_tbxWriteComment.Text = string.Empty;
        }
        /// <summary>
        /// Text that is empty or only whitespace leaves the error block as it was.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ui_tbxWriteComment.Text.Trim()))
            {
                this.ui_tbkCommentError.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Hides the new-comment area and its error and shows the Add button again.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.ui_bdrAddComment.Visibility = Visibility.Collapsed;
            this.ui_tbkCommentError.Visibility = Visibility.Collapsed;

            this.ui_btnAddComment.Visibility = Visibility.Visible;
        }
        #endregion

        #region Function
        /// <summary>
        /// Visits each item in ItemsSource, takes its ListBoxItem container, and puts it back into
        /// display mode: edit grid collapsed, comment text visible, Modify enabled. The parts are
        /// found by a name search in the visual tree, not by Template.FindName, and any part that
        /// is not found is skipped.
        /// </summary>
        private void CloseModifyArea()
        {
            if (ui_lstComments.Items.Count > 0)
            {
                foreach (var item in ui_lstComments.ItemsSource)
                {
                    ListBoxItem lstItem = ui_lstComments.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    Grid modifyArea = VisualTreeSearch.GetDescendantByName(lstItem, "ui_grdModifyComment") as Grid;
                    if (modifyArea != null)
                    {
                        modifyArea.Visibility = Visibility.Collapsed;
                    }

                    Grid spnComment = VisualTreeSearch.GetDescendantByName(lstItem, "ui_spnComment") as Grid;
                    if (spnComment != null)
                    {
                        spnComment.Visibility = Visibility.Visible;
                    }

                    Button ModifyBtn = VisualTreeSearch.GetDescendantByName(lstItem, "ui_btnModify") as Button;
                    if (ModifyBtn != null)
                    {
                        ModifyBtn.IsEnabled = true;
                    }
                }
            }
        }
        #endregion
    }
}
