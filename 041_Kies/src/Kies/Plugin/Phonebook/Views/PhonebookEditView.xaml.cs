/*
 * Code-behind for a contact edit form: it cleans up phone numbers as they are typed, shows and
 * hides the picture edit buttons as the pointer moves over the picture, changes keyboard handling
 * for combo boxes and the date field, and turns Enter and Escape in text boxes into the confirm
 * and cancel button commands. The hover and key handlers are attached when the view loads and the
 * same six are removed when it unloads, so an added subscription needs a matching removal in both
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.UI.Util;
using Kies.UI.Controls;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class PhonebookEditView : UserControl
    {
        public PhonebookEditView()
        {
            InitializeComponent();
            Loaded += OnPhonebookEditViewLoaded;
            Unloaded += OnPhonebookEditViewUnloaded;
        }

        /// <summary>
        /// With the drop-down closed the wheel event is marked handled, so the wheel does not step
        /// through the selection; with it open the list scrolls as usual.
        /// </summary>
        private void OnGroupComboboxPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (null != cmb && !cmb.IsDropDownOpen)
            {
                e.Handled = true;
            }
        }

        private void OnPhonebookEditViewLoaded(object sender, RoutedEventArgs e)
        {
            ui_tbxDateData1.PreviewKeyDown += OnDatePickerPreviewKeyDown;
            btn_ImageButton.MouseEnter += OnButtonMouseEnter;
            ui_GridDeleteModifyImageButtons.MouseLeave += OnEditOrDeleteButtonMouseLeave;
            btn_ModifyImage.Click += OnBtnModifyOrDeleteImageClick;
            btn_DeleteImage.Click += OnBtnModifyOrDeleteImageClick;
            LayoutRoot.PreviewKeyDown += OnGridPreviewKeyDown;
        }

        /// <summary>
        /// Either button hides the hover panel at once, so it does not stay on screen after the
        /// action.
        /// </summary>
        private void OnBtnModifyOrDeleteImageClick(object sender, RoutedEventArgs e)
        {
            ui_GridDeleteModifyImageButtons.Visibility = Visibility.Collapsed;
        }

        private void OnPhonebookEditViewUnloaded(object sender, RoutedEventArgs e)
        {
            ui_tbxDateData1.PreviewKeyDown -= OnDatePickerPreviewKeyDown;
            btn_ImageButton.MouseEnter -= OnButtonMouseEnter;
            ui_GridDeleteModifyImageButtons.MouseLeave -= OnEditOrDeleteButtonMouseLeave;
            btn_ModifyImage.Click -= OnBtnModifyOrDeleteImageClick;
            btn_DeleteImage.Click -= OnBtnModifyOrDeleteImageClick;
            LayoutRoot.PreviewKeyDown -= OnGridPreviewKeyDown;
        }

        /// <summary>
        /// Rewrites the number in place: w and p become W and P, and a plus sign anywhere after the
        /// first character is dropped.
        /// </summary>
        private void ui_tbxTelNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox textbox = e.Source as LenTextBox;
            if (null == textbox)
                return;

            // Numbers of the custom type are left exactly as typed.
            TelItemVM item = textbox.DataContext as TelItemVM;
            if (null != item)
                if (null != item.TelType && item.TelType.Icon == TypeCategory.TRC_CUSTOM)
                    return;

            string originalNumber = textbox.Text;
            string revisedNumber = "";
            if (originalNumber.Contains("w"))
            {
                originalNumber = originalNumber.Replace("w", "W");
            }
            if (originalNumber.Contains("p"))
            {
                originalNumber = originalNumber.Replace("p", "P");
            }
            if (originalNumber.Contains("+"))//if with +, more than 1 length and there is second "+"
            {
                // Only one plus sign is removed per call. For example "+12+3" finds the plus at
                // index 3 and becomes "+123", and "1+2" finds it at index 1 and becomes "12".
                if ((originalNumber.Length > 1) && (originalNumber.IndexOf("+", 1) > 0))
                {
                    originalNumber = originalNumber.Remove(originalNumber.IndexOf("+", 1), 1);
                }

            }

            revisedNumber = originalNumber;
            // Nothing is written back when the text is already normal, so if the write raises this
            // handler again, the second pass finds no change and stops.
            if (!textbox.Text.Equals(revisedNumber))
            {
                // The selection is restored by index. After a character is removed, the caret
                // keeps its numeric position rather than following the deleted character.
                int selectionStart = textbox.SelectionStart;
                int selectionLength = textbox.SelectionLength;
                textbox.SetBaseTextDirectly(revisedNumber);
                textbox.SelectionStart = selectionStart;
                textbox.SelectionLength = selectionLength;
            }
        }


        /// <summary>
        /// Shows the picture edit panel while the pointer is over the picture. A default picture
        /// offers only the add button, and a real picture offers the modify/delete panel.
        /// </summary>
        private void OnButtonMouseEnter(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && ui_GridDeleteModifyImageButtons != null)
            {
                // Show add/delete image panel when mouse enter Default image
                bool isDefaultPicture = false;
                // The picture counts as default when the Image has no Source or its source name
                // contains the default image file name. Content that is not an Image leaves the
                // flag false, so the modify/delete panel is shown.
                if (button.Content is Image)
                {
                    if (((Image)button.Content) != null && ((Image)button.Content).Source != null)
                    {
                        string resourceName = ((Image)button.Content).Source.ToString();
                        if (!string.IsNullOrEmpty(resourceName) && resourceName.ToLower().Contains("contact_default_image.png"))
                            isDefaultPicture = true;
                    }
                    else
                        isDefaultPicture = true;
                }
                ui_GridDeleteModifyImageButtons.Visibility = Visibility.Visible;
                if (isDefaultPicture)
                {
                    if (ui_btnAddProfilePicture != null)
                    {
                        if (ui_panEditProfilePicture != null)
                        {
                            ui_panEditProfilePicture.Visibility = Visibility.Collapsed;
                        }
                        ui_btnAddProfilePicture.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (ui_btnAddProfilePicture != null)
                    {
                        if (ui_panEditProfilePicture != null)
                        {
                            ui_panEditProfilePicture.Visibility = Visibility.Visible;
                        }
                        ui_btnAddProfilePicture.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// The panel collapses only when the pointer is over none of the grid, its two buttons or
        /// the add button, so moving between them keeps it open.
        /// </summary>
        private void OnEditOrDeleteButtonMouseLeave(object sender, MouseEventArgs e)
        {
            if (ui_GridDeleteModifyImageButtons != null &&
                btn_ModifyImage != null &&
                btn_DeleteImage != null &&
                ui_btnAddProfilePicture != null)
            {
                if (!ui_GridDeleteModifyImageButtons.IsMouseOver &&
                    !btn_ModifyImage.IsMouseOver &&
                    !btn_DeleteImage.IsMouseOver)
                {
                    if (ui_btnAddProfilePicture.IsMouseOver)
                        return;

                    ui_GridDeleteModifyImageButtons.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Tab is let through so focus can leave the combo box.
        /// </summary>
        private void OnComboBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
                return;
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                if (cb.IsDropDownOpen)
                {
                    // With the drop-down open, Space toggles the category check box inside the
                    // focused item, so several categories can be ticked from the keyboard. Items
                    // with no generated container are skipped.
                    if (e.Key == Key.Space)
                    {
                        ComboBoxItem focusedItem = null;
                        foreach (var item in cb.Items)
                        {
                            var comboBoxItem = cb.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                            if (comboBoxItem != null && comboBoxItem.IsFocused)
                            {
                                focusedItem = comboBoxItem;
                                break;
                            }
                        }

                        if (null != focusedItem)
                        {
                            CheckBox ckb = VisualTreeSearch.GetDescendantByName(focusedItem, "ui_chhCategory") as CheckBox;
                            if (null != ckb)
                            {
                                // A null (indeterminate) state counts as unchecked and becomes
                                // checked.
                                if (ckb.IsChecked == true)
                                    ckb.IsChecked = false;
                                else
                                    ckb.IsChecked = true;
                            }
                        }
                    }
                }
                else
                {
                    // With the drop-down closed, Down opens it and every other key is swallowed,
                    // so arrows and letters cannot change the selection while it is closed.
                    if (e.Key == Key.Down)
                        cb.IsDropDownOpen = true;
                    else
                        e.Handled = true;
                }
            }
        }

        private void OnDatePickerPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed in the date text box keep their normal behaviour.
            if (e.OriginalSource is TextBox)
                return;

            ToggleButton tb = e.OriginalSource as ToggleButton;
            if(tb != null)
            {
                if (e.Key == Key.Tab)
                    return;

                // Down on an unchecked toggle button checks it, as a click would. Down on a
                // checked one does nothing.
                if(tb.IsChecked == false && e.Key == Key.Down)
                    tb.IsChecked = true;
            }
        }

        /// <summary>
        /// Only keys from a LenTextBox are handled, and the event is not marked handled, so the
        /// text box still receives the key.
        /// </summary>
        private void OnGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            LenTextBox textBox = e.OriginalSource as LenTextBox;
            if (textBox != null)
            {
                if (e.Key == Key.Return)
                {
                    // Multi-line boxes keep Enter for new lines instead of confirming.
                    if (textBox.AcceptsReturn)
                        return;

                    ICommand command = btn_EditConfirmButton.Command;
                    // Confirm runs only when its command allows it. Cancel below is executed
                    // without a CanExecute check.
                    if (command != null && command.CanExecute(btn_EditConfirmButton.CommandParameter))
                        command.Execute(btn_EditConfirmButton.CommandParameter);
                }
                else if (e.Key == Key.Escape)
                {
                    ICommand command = btn_EditCancelButton.Command;
                    if (command != null)
                        command.Execute(btn_EditCancelButton.CommandParameter);
                }
            }
        }
    }
}
