/*
 * Shows a piece of text that can switch into an inline editing state backed by a LenTextBox, and
 * reports edits through two bubbling routed events. The IsInEditMode setter does most of the work.
 * Entering edit mode snapshots the current Text, closes any other instance that
 * EditableTextBlockManager holds as last selected, and raises EditableTextChanging. Leaving raises
 * EditableTextChanged with the new text, the snapshot text and a Reason, unless nothing changed.
 * Key and focus handlers on the inner box push typed text into Text, set Reason to ENTER, ESC or
 * LOSTFOCUS, and then leave edit mode, while Dispose detaches tracked handlers, clears local
 * property values and disposes the box.
 */
using System;

using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Reflection;
using Kies.Locale.Resources;
using Kies.UI.Controls;


namespace Evvinor.UI.Controls
{
    /// <summary>
    /// Interaction logic for EditableTextBlock.xaml
    /// </summary>
    public partial class EditableTextBlock : UserControl, IDisposable
    {
        /// <summary>
        /// Both routed events are registered with bubbling in the static constructor, so containers
        /// up the tree can handle edits from any instance they host.
        /// </summary>
        public static readonly RoutedEvent EditableTextChangedEvent;
        public static readonly RoutedEvent EditableTextChangingEvent;
        public static readonly DependencyProperty TextProperty;
        private static readonly DependencyProperty IsEditableProperty;
        private static readonly DependencyProperty IsInEditModeProperty;
        private static readonly DependencyProperty TextFormatProperty;
        private static readonly DependencyProperty MaxLengthProperty;
        private static readonly DependencyProperty TextWrappingProperty;
        private static readonly DependencyProperty CodePageProperty;
        private static readonly DependencyProperty MaxBytesProperty;
        private static readonly DependencyProperty RegExpressionProperty;
        private static readonly DependencyProperty NotAllowedCharsProperty;

        /// <summary>
        /// Shared metadata instances that hold the defaults (empty strings and false) used to
        /// register the four balloon properties below.
        /// </summary>
        public static PropertyMetadata BalloonMsgFormatMetadata = new PropertyMetadata("");
        public static PropertyMetadata BalloonMsgMetadata = new PropertyMetadata("");
        public static PropertyMetadata ShowBalloonMetadata = new PropertyMetadata(false);
        public static PropertyMetadata IsBalloonSupportedMetadata = new PropertyMetadata(false);

        /// <summary>
        /// Registered with a default of false and no change callback.
        /// </summary>
        public static readonly DependencyProperty MustRetrieveCodePageFromVmProperty
            = DependencyProperty.Register("MustRetrieveCodePageFromVm", typeof(bool),
            typeof(EditableTextBlock), new PropertyMetadata(false, null));

        public bool MustRetrieveCodePageFromVm
        {
            get { return (bool)GetValue(MustRetrieveCodePageFromVmProperty); }
            set { SetValue(MustRetrieveCodePageFromVmProperty, value); }
        }

        public static readonly DependencyProperty BalloonMsgFormatProperty
            = DependencyProperty.Register("BalloonMsgFormat", typeof(string), 
            typeof(EditableTextBlock),BalloonMsgFormatMetadata);
        public static readonly DependencyProperty BalloonMsgProperty 
            = DependencyProperty.Register("BalloonMsg", typeof(string), typeof(EditableTextBlock),BalloonMsgMetadata);
        public static readonly DependencyProperty ShowBalloonProperty
            = DependencyProperty.Register("ShowBalloon", typeof(bool), typeof(EditableTextBlock), ShowBalloonMetadata);
        public static readonly DependencyProperty IsBalloonSupportedProperty
            = DependencyProperty.Register("IsBalloonSupported", typeof(bool), typeof(EditableTextBlock), IsBalloonSupportedMetadata);
        
        /// <summary>
        /// Records why the editing session ended; the IsInEditMode setter passes this value into
        /// EditableTextChangedEventArgs when edit mode closes.
        /// </summary>
        public TextChangedResultReason Reason { get => cb; set => cb = value; }
        private TextChangedResultReason cb = new TextChangedResultReason();

        /// <summary>
        /// Text as it was when edit mode began, where null means no snapshot is held. On exit it is
        /// compared against Text to decide whether to raise EditableTextChanged, and Escape
        /// restores it.
        /// </summary>
        private System.Text.StringBuilder _oldText = null;
 
        // Provide CLR accessors for the event
        public event EditableTextChangedEventHandler EditableTextChanged
        {
            // Each handler is recorded in a list as well as attached as a routed handler, so
            // Dispose can later detach every handler it knows of.
            add {
                this.EditableTextChangedEventList.Add(value);
                AddHandler(EditableTextBlock.EditableTextChangedEvent, value); 
            }
            remove { 
                this.EditableTextChangedEventList.Remove(value);
                RemoveHandler(EditableTextBlock.EditableTextChangedEvent, value); 
            }
        }

        // Provide CLR accessors for the event
        public event EditableTextChangingEventHandler EditableTextChanging
        {
            add
            {
                this.EditableTextChangingEventList.Add(value);
                AddHandler(EditableTextBlock.EditableTextChangingEvent, value);
            }
            remove
            {
                this.EditableTextChangingEventList.Remove(value);
                RemoveHandler(EditableTextBlock.EditableTextChangingEvent, value);

            }
        }

        public delegate void EditableTextChangedEventHandler(object sender, EditableTextChangedEventArgs e);
        /// <summary>
        /// Changing handlers receive a plain RoutedEventArgs, so they learn that editing began but
        /// get no text.
        /// </summary>
        public delegate void EditableTextChangingEventHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Entries are held as object, and Dispose casts each one back to its handler delegate type
        /// before removing it.
        /// </summary>
        private List<object> EditableTextChangedEventList = new List<object>();
        private List<object> EditableTextChangingEventList = new List<object>();
        /// <summary>
        /// The inner edit box, captured by OnTextBoxLoaded. It is null until the box loads and
        /// again after Dispose, so the context-menu handlers depend on it having loaded.
        /// </summary>
        private LenTextBox txt = null;

        public EditableTextBlock()
        {
            InitializeComponent();
            // Making the control focusable with a null focus visual style lets it take keyboard
            // focus without drawing the default focus outline.
            this.Focusable = true;
            this.FocusVisualStyle = null;
        }

        /// <summary>
        /// Disposes this control when the Closing-style event it handles fires; it leaves Cancel
        /// untouched, so closing proceeds.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            Dispose();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        static EditableTextBlock()
        {
            // Register a custom routed event using the Bubble routing strategy.
            EditableTextChangedEvent =
                EventManager.RegisterRoutedEvent("EditableTextChanged", RoutingStrategy.Bubble, typeof(EditableTextChangedEventHandler), typeof(EditableTextBlock));

            // Register a custom routed event using the Bubble routing strategy.
            EditableTextChangingEvent =
                EventManager.RegisterRoutedEvent("EditableTextChanging", RoutingStrategy.Bubble, typeof(EditableTextChangingEventHandler), typeof(EditableTextBlock));

            // Register the Text property so that binding and animations work.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock), new PropertyMetadata(""));

            // Register the IsEditable property so that binding and animations work. 
            // The default value is true.
            IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(true));

            // Register the IsInEditMode property so that binding and animations work.
            IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(false));

            // Register the TextFormat property so that binding and animations work.
            TextFormatProperty = DependencyProperty.Register("TextFormat", typeof(string), typeof(EditableTextBlock), new PropertyMetadata("{0}"));

            // MaxLength 0 is copied to the inner box, where a TextBox treats 0 as no length limit.
            // CodePage defaults to the code page of Encoding.Unicode (1200).
            MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(EditableTextBlock), new PropertyMetadata(0));
            TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(EditableTextBlock), new PropertyMetadata(TextWrapping.NoWrap));
            CodePageProperty = DependencyProperty.Register("CodePage", typeof(int), typeof(EditableTextBlock), new PropertyMetadata(Encoding.Unicode.CodePage));
            MaxBytesProperty = DependencyProperty.Register("MaxBytes", typeof(int), typeof(EditableTextBlock), new PropertyMetadata(0));
            RegExpressionProperty = DependencyProperty.Register("RegExpression", typeof(string), typeof(EditableTextBlock), new PropertyMetadata(null));
            NotAllowedCharsProperty = DependencyProperty.Register("NotAllowedChars", typeof(string), typeof(EditableTextBlock), new PropertyMetadata(null));
        }

        /// <summary>
        /// Clearing the inner box's selection deletes the selected characters, which is how the
        /// Delete menu entry acts.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            txt.SelectedText = "";
        }

        /// <summary>
        /// Enables the Delete entry only while the inner box has a selection. Entries are matched
        /// by comparing their header text with the localized Res.MNU_Delete string, and anything
        /// that is not a MenuItem is skipped.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu item = (ContextMenu)sender;

            for (int i = 0; i < item.Items.Count; i++)
            {
                MenuItem ptr = item.Items[i] as MenuItem;
                if (ptr == null) continue;

                if (Res.MNU_Delete == ptr.Header.ToString())
                {
                    if (txt.SelectedText.Length > 0)
                    {
                        ptr.IsEnabled = true;
                    }
                    else
                    {
                        ptr.IsEnabled = false;
                    }
                }

            }
        }
        /// <summary>
        /// Gets or sets string to Regular Expression to validate text.
        /// this is DependencyProperty.
        /// </summary>
        public string RegExpression
        {
            get { return (string)this.GetValue(EditableTextBlock.RegExpressionProperty); }
            set { this.SetValue(EditableTextBlock.RegExpressionProperty, value); }
        }

        /// <summary>
        /// Gets or sets characters not to be allowed for the users.
        /// this is DependencyProperty.
        /// </summary>
        public string NotAllowedChars
        {
            get { return (string)this.GetValue(EditableTextBlock.NotAllowedCharsProperty); }
            set { this.SetValue(EditableTextBlock.NotAllowedCharsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text to be edited.
        /// This is DependencyProperty.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(EditableTextBlock.TextProperty); }
            set { this.SetValue(EditableTextBlock.TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets TextWrapping style of TextBox control
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)this.GetValue(EditableTextBlock.TextWrappingProperty); }
            set { this.SetValue(EditableTextBlock.TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the text is editable, or just normal textblock.
        /// This is DependencyProperty.
        /// </summary>
        /// 
        public bool IsEditable
        {
            get { return (bool)this.GetValue(EditableTextBlock.IsEditableProperty); }
            set { this.SetValue(EditableTextBlock.IsEditableProperty, value); }
        }

        public string BalloonMsgFormat
        {
            get { return (string)this.GetValue(EditableTextBlock.BalloonMsgFormatProperty); }
            set { this.SetValue(EditableTextBlock.BalloonMsgFormatProperty, value); }
        }

        public string BalloonMsg
        {
            get { return (string)this.GetValue(EditableTextBlock.BalloonMsgProperty); }
            set { this.SetValue(EditableTextBlock.BalloonMsgProperty, value); }
        }

        public bool ShowBalloon
        {
            get { return (bool)this.GetValue(EditableTextBlock.ShowBalloonProperty); }
            set { this.SetValue(EditableTextBlock.ShowBalloonProperty, value); }
        }

        public bool IsBalloonSupported
        {
            get { return (bool)this.GetValue(EditableTextBlock.IsBalloonSupportedProperty); }
            set { this.SetValue(EditableTextBlock.IsBalloonSupportedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the text is in edit mode, or is displayed as just text.
        /// This is DependencyProperty.
        /// </summary>
        /// 
        public bool IsInEditMode
        {
            // Reports false whenever IsEditable is false, whatever value is stored, so a
            // non-editable control never appears to be in edit mode.
            get
            {
                if (this.IsEditable == true)
                    return (bool)this.GetValue(EditableTextBlock.IsInEditModeProperty);
   
                return false;
            }
            // The stored value changes only when IsEditable is true, but the snapshot, manager and
            // event logic below runs either way.
            set
            {
                if (this.IsEditable)
                    this.SetValue(EditableTextBlock.IsInEditModeProperty, value);

                // Entering edit mode defaults Reason to LOSTFOCUS, so a session that ends without
                // Enter or Escape reports focus loss. The snapshot is taken only if none exists,
                // so re-entering keeps the earliest text until Enter, Escape or OnTextBoxLostFocus
                // clears it.
                if (value)
                {
                    Reason = TextChangedResultReason.LOSTFOCUS;
                    if (null == _oldText)
                        _oldText = new System.Text.StringBuilder(this.Text);

                    // Keeps one instance editing at a time. Closing the previous instance raises
                    // its own Changed event and, through its false branch, resets the manager's
                    // last item to null. That is why this instance registers itself only
                    // afterwards.
                    if (EditableTextBlockManager.LastSelectedItem != null && EditableTextBlockManager.LastSelectedItem != this)
                    {
                        if (EditableTextBlockManager.LastSelectedItem.IsInEditMode)
                        {
                            EditableTextBlockManager.LastSelectedItem.IsInEditMode = false;
                        }
                       
                    }

                    EditableTextBlockManager.SetLastSelectedItem(this);

                    // Handler exceptions that arrive wrapped in TargetInvocationException are
                    // discarded here and in the matching block below, so the mode switch still
                    // completes.
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(EditableTextBlock.EditableTextChangingEvent);
                    try
                    {
                        RaiseEvent(newEventArgs);
                    }
                    catch(TargetInvocationException)
                    {
                    }
                }
                else
                {
                    // Leaving edit mode clears the manager's last item and calls its Close. For
                    // example, with a snapshot of "abc", Enter with "abd" raises Changed with new
                    // "abd", old "abc" and reason ENTER, while Enter with "abc" returns without an
                    // event. Without a snapshot the old text is reported as an empty string and
                    // the event is always raised. The snapshot is not cleared here; the callers
                    // clear it.
                    EditableTextBlockManager.SetLastSelectedItem(null);
                    EditableTextBlockManager.Close();
                    if (null != _oldText && this.Text == _oldText.ToString()) return;
                    EditableTextChangedEventArgs newEventArgs = new EditableTextChangedEventArgs(EditableTextBlock.EditableTextChangedEvent,
                        this, this.Text, _oldText != null ? _oldText.ToString() : "", Reason);
                    try
                    {
                        RaiseEvent(newEventArgs);
                    }
                    catch(TargetInvocationException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the MaxLength. The property is exposed by TextBox
        /// </summary>
        public int MaxLength
        {
            get { return (int)this.GetValue(EditableTextBlock.MaxLengthProperty); }
            set { this.SetValue(EditableTextBlock.MaxLengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the MaxByteLength.This is not exposed by TextBox
        /// </summary>
        public int MaxBytes
        {
            get { return (int)this.GetValue(EditableTextBlock.MaxBytesProperty); }
            set { this.SetValue(EditableTextBlock.MaxBytesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CodePage for checking MaxByteLength value
        /// </summary>
        public int CodePage
        {
            get { return (int)this.GetValue(EditableTextBlock.CodePageProperty); }
            set { this.SetValue(EditableTextBlock.CodePageProperty, value); }
        }

        /// <summary>
        /// Runs when the inner box loads. It applies MaxLength and BalloonMsgFormat to the box and
        /// enters edit mode, which takes the snapshot and raises Changing. It then focuses the box
        /// and selects all its text so that typing replaces it. Nothing happens while this control
        /// itself holds focus.
        /// </summary>
        private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (this.IsFocused) return;
            txt = sender as LenTextBox;
            if (txt == null) return;
            txt.MaxLength = this.MaxLength;
            txt.BalloonMsgFormat = this.BalloonMsgFormat;
            this.IsInEditMode = true;

            // If the box is not yet visible, the Focus and SelectAll calls may not take effect, so
            // this handler repeats them once visibility changes.
            txt.IsVisibleChanged += new DependencyPropertyChangedEventHandler(txt_IsVisibleChanged);
            txt.Focus();
            txt.SelectAll();
        }

        private void txt_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler detaches itself on the first visibility change in either direction. It
            // therefore refocuses at most once per subscription, and only if the box became
            // visible.
            txt.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(txt_IsVisibleChanged);
            if (((bool)e.NewValue))
            {
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Any key press hides the balloon first. For other keys, the inner box's balloon
            // message and flag are copied up afterwards.
            this.ShowBalloon = false;
            LenTextBox txt = sender as LenTextBox;

            if (txt == null) return;

            if (e.Key == Key.Return)
            {
                // Enter copies the typed text into Text before leaving edit mode, so the Changed
                // event carries it. Handled stops the key from reaching further handlers.
                Reason = TextChangedResultReason.ENTER;
                this.Text = txt.Text;
                this.IsInEditMode = false;
                _oldText = null;
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Edit mode closes before Text is restored from the snapshot. Any Changed event
                // therefore reports ESC with the value Text holds at that moment, and only
                // afterwards is Text set back to the snapshot.
                Reason = TextChangedResultReason.ESC;
                this.IsInEditMode = false;
                this.Text = _oldText.ToString();
                _oldText = null;
                e.Handled = true;
            }
            else
            {
                this.BalloonMsg = txt.BalloonMsg;
                this.ShowBalloon = txt.ShowBalloon;
            }
        }

        /// <summary>
        /// Text follows every keystroke, which is why the snapshot, not Text, holds the value to
        /// compare against or restore.
        /// </summary>
        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            LenTextBox txt = sender as LenTextBox;

            if (txt == null) return;

            this.Text = txt.Text;
            this.BalloonMsg = txt.BalloonMsg;
            this.ShowBalloon = txt.ShowBalloon;
        }

        /// <summary>
        /// Acts only while still editing, so a focus loss that follows Enter or Escape, which
        /// already left edit mode, does nothing.
        /// </summary>
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (this.IsInEditMode)
            {
                Reason = TextChangedResultReason.LOSTFOCUS;
                this.IsInEditMode = false;
                this.ShowBalloon = false;
                _oldText = null;
                e.Handled = true;
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Detaches each handler recorded by the event accessors and drops both lists. It then
        /// clears the DataContext and local values so the properties fall back to their registered
        /// defaults, and disposes the inner box.
        /// </summary>
        public void Dispose()
        {
            int i;
            if (null != EditableTextChangingEventList)
            {
                for (i = 0; i < EditableTextChangingEventList.Count; i++)
                {
                    EditableTextChanging -= (EditableTextChangingEventHandler)EditableTextChangingEventList[i];
                }
                EditableTextChangingEventList.Clear();
                EditableTextChangingEventList = null;
            }

            if (null != EditableTextChangedEventList)
            {
                for (i = 0; i < EditableTextChangedEventList.Count; i++)
                {
                    EditableTextChanged -= (EditableTextChangedEventHandler)EditableTextChangedEventList[i];
                }
            }
            
            if (null != EditableTextChangedEventList)
            {
                EditableTextChangedEventList.Clear();
                EditableTextChangedEventList = null;
            }
            this.DataContext = null;

            // ClearValue works directly on the property system and bypasses the IsInEditMode
            // setter, so disposal raises no Changed or Changing event.
            this.ClearValue(TextProperty);
            this.ClearValue(IsEditableProperty);
            this.ClearValue(IsInEditModeProperty);
            this.ClearValue(TextFormatProperty);
            this.ClearValue(MaxLengthProperty);
            this.ClearValue(BalloonMsgFormatProperty);
            this.ClearValue(TextWrappingProperty);
            this.ClearValue(CodePageProperty);
            this.ClearValue(MaxBytesProperty);
            this.ClearValue(RegExpressionProperty);
            this.ClearValue(NotAllowedCharsProperty);
            this.ClearValue(BalloonMsgProperty);
            this.ClearValue(ShowBalloonProperty);

            // Resetting Style, Template, ContentTemplate and Content removes the local values set
            // on this control, including the content assigned by InitializeComponent.
            this.ClearValue(StyleProperty);
            this.ClearValue(TemplateProperty);
            this.ClearValue(ContentTemplateProperty);
            this.ClearValue(ContentProperty);

            if (null != txt)
            {
                txt.Dispose();
                txt = null;
            }
       }
    }
}
