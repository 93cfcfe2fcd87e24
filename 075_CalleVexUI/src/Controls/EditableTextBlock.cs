/*
 * Shows one TextBlock and swaps the control's Content to one TextBox while editing, then swaps it
 * back. The Text dependency property stays the single source: OnTextChanged copies each new value
 * into the block, and leaving edit mode writes the box's text back into Text. The key handler sets
 * _reason before it clears IsInEditMode, because the IsInEditMode setter reads _reason to decide
 * whether to commit the edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// A text block that turns into a text box while IsInEditMode is true (a file or folder name
    /// being renamed). Entering edit mode raises EditableTextChanging; leaving it by Enter or by
    /// losing the focus raises EditableTextChanged with the old and the new text; Esc restores
    /// the old text and raises nothing.
    /// </summary>
    public class EditableTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly RoutedEvent EditableTextChangedEvent =
            EventManager.RegisterRoutedEvent("EditableTextChanged", RoutingStrategy.Bubble,
            typeof(EditableTextChangedEventHandler), typeof(EditableTextBlock));

        public static readonly RoutedEvent EditableTextChangingEvent =
            EventManager.RegisterRoutedEvent("EditableTextChanging", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(EditableTextBlock));

        public delegate void EditableTextChangedEventHandler(Object sender, EditableTextChangedEventArgs e);

        private readonly TextBlock _textBlock = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };
        private readonly TextBox _textBox = new TextBox();
        private bool _isInEditMode;
        private string _oldText;
        /// <summary>
        /// Stays LOSTFOCUS unless Enter or Esc overrides it. It is reset on each entry into edit
        /// mode, so an earlier Esc cannot suppress a later commit.
        /// </summary>
        private TextChangedResultReason _reason = TextChangedResultReason.LOSTFOCUS;

        public EditableTextBlock()
        {
            _textBox.KeyDown += OnTextBoxKeyDown;
            // Enter and Esc already leave edit mode before the box loses focus, so this second
            // call hits the equal-value guard and does nothing.
            _textBox.LostFocus += delegate { IsInEditMode = false; };
            Content = _textBlock;
        }

        public event EditableTextChangedEventHandler EditableTextChanged
        {
            add { AddHandler(EditableTextChangedEvent, value); }
            remove { RemoveHandler(EditableTextChangedEvent, value); }
        }

        public event RoutedEventHandler EditableTextChanging
        {
            add { AddHandler(EditableTextChangingEvent, value); }
            remove { RemoveHandler(EditableTextChangingEvent, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                // The guard keeps the events from firing twice, for example from the key handler
                // and then from LostFocus.
                if (_isInEditMode == value)
                    return;
                _isInEditMode = value;
                if (value)
                {
                    _oldText = Text;
                    _reason = TextChangedResultReason.LOSTFOCUS;
                    _textBox.Text = Text;
                    Content = _textBox;
                    RaiseEvent(new RoutedEventArgs(EditableTextChangingEvent, this));
                    // A box that has only just become Content is not loaded yet, so the Loaded
                    // handler focuses it later. If it is already loaded, the direct call below
                    // focuses it and unhooks the handler at once.
                    _textBox.Loaded += FocusTextBox;
                    FocusTextBox(null, null);
                }
                else
                {
                    Content = _textBlock;
                    // On Esc nothing is written back to Text and no changed event is raised.
                    if (_reason == TextChangedResultReason.ESC)
                        return;
                    // Text is set before the event is raised, so handlers already read the new
                    // value. The event is raised even when the text did not change.
                    Text = _textBox.Text;
                    RaiseEvent(new EditableTextChangedEventArgs(EditableTextChangedEvent, this, Text, _oldText, _reason));
                }
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EditableTextBlock)d)._textBlock.Text = e.NewValue as string;
        }

        private void FocusTextBox(object sender, RoutedEventArgs e)
        {
            if (_textBox.IsLoaded)
            {
                _textBox.Loaded -= FocusTextBox;
                _textBox.Focus();
                _textBox.SelectAll();
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The reason is stored first because the setter reads it while leaving edit mode.
                _reason = TextChangedResultReason.ENTER;
                IsInEditMode = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                _reason = TextChangedResultReason.ESC;
                _textBox.Text = _oldText;
                IsInEditMode = false;
                e.Handled = true;
            }
        }
    }
}
