/*
 * Code-behind for a comments tab. It counts the characters typed into the new-comment box and into
 * each comment's edit box, and shows a warning once a count reaches 300. It also switches each
 * comment item between its read view and its edit area. Handlers walk up the visual tree from the
 * sender to the enclosing CommentItem, then fetch named parts from that item's control template.
 * Opening an edit first resets every list item through CloseModifyArea. Submitting an edit reports
 * prohibited-string errors through the DetailTabCommentsViewModel found in DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class DetailTabCommentsView : UserControl
    {
        public DetailTabCommentsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Mirrors the new-comment length into the counter and shows the error text at 300 or more
        /// characters. For example, 299 characters hides it and 300 shows it. The cast throws if
        /// the sender is not a TextBox.
        /// </summary>
        private void WriteComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            ui_tbkLength.Text = ((TextBox)sender).Text.Length.ToString();

            if (((TextBox)sender).Text.Length >= 300)
            {
                ui_tbkCommentError.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the error's layout space, so the form does
                // not shift as the warning toggles.
                ui_tbkCommentError.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same counter and 300-character warning, but for the edit box inside a templated comment
        /// item. Parts that are missing are skipped silently.
        /// </summary>
        private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox != null)
            {
                CommentItem commentItem =
                    VisualTreeSearch.FindByParentType(textBox, typeof(CommentItem)) as CommentItem;
                if (commentItem != null)
                {
                    // Template-named parts are outside the view's name scope, so they are found
                    // through the item's Template, passing the item as templated parent.
                    TextBlock modifyCommentLength = commentItem.Template.FindName("ui_tbkModifyLength", commentItem) as TextBlock;
                    if (modifyCommentLength != null)
                    {
                        modifyCommentLength.Text = textBox.Text.Length.ToString();
                    }

                    WarningMsgControl modifyCommentLengthError = commentItem.Template.FindName("ui_grdModifyCommentError", commentItem) as WarningMsgControl;

                    if (modifyCommentLengthError != null)
                    {
                        if (textBox.Text.Length >= 300)
                        {
                            modifyCommentLengthError.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            modifyCommentLengthError.Visibility = Visibility.Hidden;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Enters edit mode for the clicked comment. It clears and hides the new-comment form,
        /// resets all items, then hides this item's read view, shows its edit area, disables its
        /// Modify button and seeds the edit box with the trimmed comment text.
        /// </summary>
        private void Modify_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxWriteComment.Text = string.Empty;
            ui_bdrAddComment.Visibility = Visibility.Hidden;
            ui_btnAddComment.Visibility = Visibility.Visible;
            // Runs before opening so that a previously opened item returns to its read view first.
            CloseModifyArea();

            Button btn = sender as Button;
            CommentItem commentItem = VisualTreeSearch.FindByParentType(btn, typeof(CommentItem)) as CommentItem;

            if (commentItem != null)
            {
                Grid commentGrid = commentItem.Template.FindName("ui_spnComment", commentItem) as Grid;
                Grid modifyCommentArea = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
                TextBox modifyArea = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;
                TextBlock commentArea = commentItem.Template.FindName("ui_tbkComment", commentItem) as TextBlock;
                Button modifyBtn = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;

                if (commentGrid != null)
                {
                    commentGrid.Visibility = Visibility.Hidden;
                }


                if (modifyCommentArea != null)
                {
                    modifyCommentArea.Visibility = Visibility.Visible;
                }

                if (modifyBtn != null)
                {
                    // The disabled Modify button is re-enabled by CloseModifyArea,
                    // ModifyCancel_Click or ModifySubmit_Click.
                    modifyBtn.IsEnabled = false;
                }

                if (modifyArea != null && commentArea != null)
                {
                    modifyArea.Text = commentArea.Text.Trim();
                }
            }
        }

        /// <summary>
        /// Restores every list item to its read view and re-enables its Modify button. Containers
        /// come from ItemContainerGenerator, which returns null for items whose container has not
        /// been generated. Parts are located by descendant name rather than through the template.
        /// </summary>
        private void CloseModifyArea()
        {
            if (ui_lstComments.Items.Count != 0)
            {
                // Iterates ItemsSource, not Items, so the list is expected to be bound.
                foreach (var comment in ui_lstComments.ItemsSource)
                {
                    ListBoxItem item = ui_lstComments.ItemContainerGenerator.ContainerFromItem(comment) as ListBoxItem;
                    Grid modifyCommentArea = VisualTreeSearch.GetDescendantByName(item, "ui_grdModifyComment") as Grid;
                    Grid commentArea = VisualTreeSearch.GetDescendantByName(item, "ui_spnComment") as Grid;
                    Button modifyBtn = VisualTreeSearch.GetDescendantByName(item, "ui_btnModify") as Button;

                    if (modifyCommentArea != null)
                    {
                        modifyCommentArea.Visibility = Visibility.Hidden;
                    }

                    if (commentArea != null)
                    {
                        commentArea.Visibility = Visibility.Visible;
                    }

                    if (modifyBtn != null)
                    {
                        modifyBtn.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commits an edit only when the edit box holds non-whitespace text and all five template
        /// parts are found. It hides the read view and the length warnings, then checks the text
        /// for prohibited strings.
        /// </summary>
        private void ModifySubmit_Click(object sender, RoutedEventArgs e)
        {
            Button submitBtn = sender as Button;

            if (submitBtn != null)
            {
                CommentItem commentItem = VisualTreeSearch.FindByParentType(submitBtn, typeof(CommentItem)) as CommentItem;

                if (commentItem != null)
                {
                    TextBox modifyArea = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;

                    if (modifyArea != null && !string.IsNullOrEmpty(modifyArea.Text.Trim()))
                    {
                        FrameworkElement commentGrid = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
                        FrameworkElement modifyCommentArea =
                            commentItem.Template.FindName("ui_grdModifyComment", commentItem) as FrameworkElement;
                        TextBlock hiddenCommentId = commentItem.Template.FindName("ui_tbkHiddenComentId", commentItem) as TextBlock;
                        Button modifyBtn = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;

                        WarningMsgControl modifyCommentLengthError = commentItem.Template.FindName("ui_grdModifyCommentError", commentItem) as WarningMsgControl;
                        // The edit area's own visibility is not changed on this path.
                        if (commentGrid != null && modifyCommentArea != null && hiddenCommentId != null && modifyBtn != null && modifyCommentLengthError != null)
                        {
                            commentGrid.Visibility = Visibility.Hidden;
                            submitBtn.IsEnabled = true;
                            modifyCommentLengthError.Visibility = Visibility.Hidden;
                            ui_tbkCommentError.Visibility = Visibility.Hidden;
                            ui_bdrAddComment.Visibility = Visibility.Hidden;
                            ui_tbkCommentError.Visibility = Visibility.Hidden;
                            modifyBtn.IsEnabled = true;

                            DetailTabCommentsViewModel vm = this.DataContext as DetailTabCommentsViewModel;

                            if (vm != null)
                            {
                                // On a prohibited string, the view model shows the
                                // special-character error and Modify is disabled, then the method
                                // returns early.
                                if (AStoreFieldValidUtil.IsContainProhibitString(modifyArea.Text))
                                {
                                    vm.CommentErrorMsg = StringResource.CSpecialCharError;
                                    vm.CommentErrorMsgVisible = Visibility.Visible;
                                    vm.ModifyButtonEnabled = false;
                                    modifyBtn.IsEnabled = false;
                                    return;
                                }

                                // Valid text clears the view model's error and re-enables
                                // modification.
                                vm.CommentErrorMsg = string.Empty;
                                vm.CommentErrorMsgVisible = Visibility.Collapsed;
                                vm.ModifyButtonEnabled = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Cancels an edit by showing the read view again, hiding the edit area and re-enabling
        /// Modify. The shared error text is hidden even when no CommentItem is found.
        /// </summary>
        private void ModifyCancel_Click(object sender, RoutedEventArgs e)
        {
            CommentItem commentItem = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
            if (commentItem != null)
            {
                FrameworkElement commentGrid = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
                Grid modifyArea = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
                Button modifyBtn = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;

                if (commentGrid != null)
                {
                    commentGrid.Visibility = Visibility.Visible;
                }

                if (modifyArea != null)
                {
                    modifyArea.Visibility = Visibility.Hidden;
                }

                if (modifyBtn != null)
                {
                    modifyBtn.IsEnabled = true;
                }

            }
            ui_tbkCommentError.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Starting a new comment closes any open edit area and empties the write box.
        /// </summary>
        private void AddComment_Click(object sender, RoutedEventArgs e)
        {
            CloseModifyArea();
            ui_tbxWriteComment.Text = string.Empty;
        }

        /// <summary>
        /// Trimmed input that is empty, such as "   ", leaves the error visibility untouched.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            var comment = ui_tbxWriteComment.Text.Trim();
            if (string.IsNullOrEmpty(comment))
            {
                return;
            }
            ui_tbkCommentError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the new-comment form and its error, and brings back the Add button.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ui_bdrAddComment.Visibility = Visibility.Hidden;
      
            ui_tbkCommentError.Visibility = Visibility.Hidden;

            ui_btnAddComment.Visibility = Visibility.Visible;
        }

    }
}
