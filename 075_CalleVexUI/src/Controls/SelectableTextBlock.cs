/*
 * A WPF user control that switches between a display state and a combo box edit state through
 * IsComboBoxMode, and reports each switch as a bubbling routed event. Setting IsComboBoxMode to
 * true does four things: it saves Text as the old value, ends editing on the previously selected
 * control, records itself in SelectableTextBlockManager.LastSelectedItem and raises
 * SelectableTextChanging. Setting it to false clears that shared selection and raises
 * SelectableTextChanged with the new text, the old text and Reason, except when Reason is ESC. The
 * key handler commits the combo text on Enter or cancels on Escape, and the load handler fills in
 * and focuses the combo box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    public partial class SelectableTextBlock : UserControl
    {
        #region [ define variables ]

        /// <summary>
        /// Reason is reset to LOSTFOCUS each time edit mode starts; only the Escape path sets ESC,
        /// so an Enter commit also reports LOSTFOCUS.
        /// </summary>
        public TextChangedResultReason Reason { get; set; }

        /// <summary>
        /// Bubble routing lets any ancestor element, such as the containing list, handle the event
        /// raised by an individual cell.
        /// </summary>
        public static readonly RoutedEvent SelectableTextChangedEvent =
            EventManager.RegisterRoutedEvent("SelectableTextChanged", RoutingStrategy.Bubble,
            typeof(SelectableTextChangedEventHandler), typeof(SelectableTextBlock));

        public event SelectableTextChangedEventHandler SelectableTextChanged
        {
            add { AddHandler(SelectableTextChangedEvent, value); }
            remove { RemoveHandler(SelectableTextChangedEvent, value); }
        }

        public static readonly RoutedEvent SelectableTextChangingEvent =
            EventManager.RegisterRoutedEvent("SelectableTextChanging", RoutingStrategy.Bubble,
            typeof(SelectableTextChangingEventHandler), typeof(SelectableTextBlock));

        public event SelectableTextChangingEventHandler SelectableTextChanging
        {
            add { AddHandler(SelectableTextChangingEvent, value); }
            remove { RemoveHandler(SelectableTextChangingEvent, value); }
        }

        /// <summary>
        /// Changed handlers get EditableTextChangedEventArgs with this control, the new Text, the
        /// saved old text and Reason; changing handlers get plain RoutedEventArgs.
        /// </summary>
        public delegate void SelectableTextChangedEventHandler(Object sender, EditableTextChangedEventArgs e);
        public delegate void SelectableTextChangingEventHandler(Object sender, RoutedEventArgs e);

        private static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SelectableTextBlock),
            new PropertyMetadata(""));

        private static readonly DependencyProperty EditingTextProperty =
            DependencyProperty.Register("EditingText", typeof(string), typeof(SelectableTextBlock),
            new PropertyMetadata(""));

        private static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(SelectableTextBlock), new PropertyMetadata(null));

        /// <summary>
        /// Text saved at the moment edit mode opens, passed as the old value when the changed event
        /// is raised.
        /// </summary>
        private string _oldText;

        /// <summary>
        /// EditString
        /// </summary>        
        private string _currentText = "";

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string EditingText
        {
            get { return _currentText; }
        }

        public Object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static readonly DependencyProperty IsComboBoxModeProperty =
            DependencyProperty.Register("IsComboBoxMode", typeof(bool), typeof(SelectableTextBlock), new PropertyMetadata(false));

        /// <summary>
        /// The setter's side effects run on every assignment, even when the value is unchanged, so
        /// setting true twice saves the old text again and raises the changing event again.
        /// </summary>
        public bool IsComboBoxMode
        {
            get { return (bool)GetValue(IsComboBoxModeProperty); }
            set
            {
                SetValue(IsComboBoxModeProperty, value);
                if (value == true)
                {
                    // Resetting here keeps an ESC left over from an earlier cancel from
                    // suppressing the next commit's changed event.
                    Reason = TextChangedResultReason.LOSTFOCUS;
                    _oldText = Text;
                    // 이전에 선택되었던 컨트롤이 편집상태이면  Textbox모드로 전환
                    if (SelectableTextBlockManager.LastSelectedItem != null
                        && SelectableTextBlockManager.LastSelectedItem != this
                        && SelectableTextBlockManager.LastSelectedItem.IsComboBoxMode)
                    {
                        // This assignment runs the false branch on the other control first, so its
                        // changed event fires and LastSelectedItem becomes null before this
                        // control registers itself.
                        SelectableTextBlockManager.LastSelectedItem.IsComboBoxMode = false;
                    }
                    // 최초 편집 입력
                    SelectableTextBlockManager.LastSelectedItem = this;

                    RoutedEventArgs newEventArgs = new RoutedEventArgs(SelectableTextChangingEvent);
                    // Only TargetInvocationException from handlers is caught and written to the
                    // console; any other exception propagates to whoever set the property.
                    try
                    {
                        RaiseEvent(newEventArgs);
                    }
                    catch (System.Reflection.TargetInvocationException exception)
                    {
                        Console.Write(exception.ToString());
                    }
                }
                else
                {
                    SelectableTextBlockManager.LastSelectedItem = null;
                    // Esc 키로 Text모드로 되는 경우 이벤트 발생 제외
                    if (Reason != TextChangedResultReason.ESC)
                    {
                        // For example, editing "A" and pressing Enter with "B" in the combo sends
                        // new text "B", old text "A" and reason LOSTFOCUS.
                        EditableTextChangedEventArgs newEventArgs = new EditableTextChangedEventArgs(SelectableTextChangedEvent, this, Text, _oldText, Reason);
                        try
                        {
                            RaiseEvent(newEventArgs);
                        }
                        catch (System.Reflection.TargetInvocationException exception)
                        {
                            Console.Write(exception.ToString());
                        }

                    }
                }
            }
        }

        #endregion

        public SelectableTextBlock()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles keys raised by the edit combo box; the Enter path acts only when the sender is a
        /// ComboBox.
        /// </summary>
        private void OnKeyDownEvent(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:       //  Enter key
                    ComboBox obj = sender as ComboBox;
                    if (obj != null)
                    {
                        // Enter on an empty combo text does nothing, so edit mode stays open and
                        // Text is unchanged.
                        if (string.IsNullOrEmpty(obj.Text) == true)
                        {
                            break;
                        }
                        Text = obj.Text;
                        IsComboBoxMode = false;
                    }
                    break;

                case System.Windows.Input.Key.Escape:       // ESC Key
                    // Reason must be set before leaving edit mode because the setter checks it to
                    // skip the changed event; Text is not overwritten, so the typed value is
                    // discarded.
                    Reason = TextChangedResultReason.ESC;
                    IsComboBoxMode = false;
                    break;
            }
        }

        /// <summary>
        /// When the combo box loads, it first selects the item equal to Text. If no item matches,
        /// it writes Text into the editable field so the value is not lost, then gives the box
        /// keyboard focus.
        /// </summary>
        private void OnComboBoxLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //set the focus and select the Text
            if (sender is ComboBox)
            {
                ComboBox combobox = sender as ComboBox;
                if (!string.IsNullOrEmpty(Text))
                {
                    combobox.SelectedItem = this.Text;
                    //We need to write this because the combo seems to not search if the list is situated on a listview 
                    //so, when the focus is lost, the SelectedItem loses it's value and the following if will redirect the value to the Text var
                    if (combobox.SelectedItem == null)
                        combobox.Text = Text;
                }
                combobox.Focus();
            }
        }
    }
}
