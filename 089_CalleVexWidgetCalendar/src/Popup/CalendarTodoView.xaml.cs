/*
 * Keeps the to-do editor's task name and description text boxes in step with the
 * CalendarEventViewModel taken from DataContext. On first load it copies Subject and Detail into
 * the boxes and then attaches its change handlers. The task-name handler writes Subject back only
 * while the text's byte count in the view model's code page stays under the box's MaxBytes.
 * OnSaveButtonClicked copies both boxes into the view model and recomputes the item's IsNewItem
 * flag.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.UI;
using CalleVex.Common.Data;

using CalleVex.Common;

namespace CalleVex.Widget.Calendar.Popup
{
    /// <summary>
    /// CalendarTodoView.xaml에 대한 상호 작용 논리를 제공합니다.
    /// </summary>
    public partial class CalendarTodoView : UserControl
    {
        CalendarEventViewModel vm;

        public CalendarTodoView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(CalendarTodoView_Loaded);            
        }

        /// <summary>
        /// Detaches the handlers attached in CalendarTodoView_Loaded; it runs only when the object
        /// is finalized.
        /// </summary>
        ~CalendarTodoView()
        {
            ui_tbxTaskName.TextChanged -= new TextChangedEventHandler(Todo_TextChanged);
            ui_tbxDescription.TextChanged -= new TextChangedEventHandler(Todo_TextChanged);
            ui_cbbRecurrenceList.DropDownClosed -= new EventHandler(ComboBox_DropDownClosed);
            
        }      

        void CalendarTodoView_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model comes from DataContext, so DataContext must already be a
            // CalendarEventViewModel when the control loads; it also receives a reference back to
            // this view.
            vm = this.DataContext as CalendarEventViewModel;
            vm.View = this;
            
            ui_tbxTaskName.Text = vm.Subject;
            ui_tbxDescription.Text = vm.Detail;
            
            ui_tbxTaskName.TextChanged += new TextChangedEventHandler(Todo_TextChanged);
            ui_tbxDescription.TextChanged += new TextChangedEventHandler(Todo_TextChanged);
            ui_cbbRecurrenceList.DropDownClosed += new EventHandler(ComboBox_DropDownClosed);

            // Loaded can fire again when the control is re-added to the tree; removing this
            // handler keeps the text from being reloaded and the handlers from being attached
            // twice.
            this.Loaded -= new RoutedEventHandler(CalendarTodoView_Loaded);
        }

        private void ui_tbxTaskName_TextChanged(object sender, TextChangedEventArgs e)
        {
            UI.Controls.LenTextBox tbxTaskName = e.Source as UI.Controls.LenTextBox;

            int realTextLength = 0;

            // With exception fallbacks, GetByteCount throws an EncoderFallbackException for any
            // character the code page cannot encode, rather than counting a replacement.
            Encoding uft8Encoding = Encoding.GetEncoding(
                vm.CodePage,
                new EncoderExceptionFallback(),
                new DecoderExceptionFallback());

            realTextLength = uft8Encoding.GetByteCount(tbxTaskName.Text);

            // The comparison is strict, so with MaxBytes 10 a 9-byte text is stored in Subject but
            // a 10-byte text is not.
            if (tbxTaskName.MaxBytes > realTextLength)
            {
                vm.Subject = tbxTaskName.Text;
            }
        }

        public void OnSaveButtonClicked()
        {
            vm.Subject = ui_tbxTaskName.Text;
            vm.Detail = ui_tbxDescription.Text;

            // IsNewItem is cleared and set again only when SubjectValue or DetailValue is true, so
            // its earlier value never carries over.
            vm.Item.IsNewItem = false;
            if (vm.SubjectValue || vm.DetailValue)
            {
                vm.Item.IsNewItem = true;
            }
        }

        void Todo_TextChanged(object sender, TextChangedEventArgs e)
        {
        }


        #region event handler

        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            string item = cb.SelectedItem as string;

            if (cb.SelectedIndex == vm.RecurrenceDropDownList.Count - 1
                && item == vm.RecurrenceDropDownList[vm.RecurrenceDropDownList.Count - 1])
            {
                // Writing an empty string first means the property always changes value, even when
                // the last entry was already the current type.
                vm.RecurrenceDropDownType = "";
                vm.RecurrenceDropDownType = vm.RecurrenceDropDownList[vm.RecurrenceDropDownList.Count - 1];
            }
        }
        #endregion

    }
}
