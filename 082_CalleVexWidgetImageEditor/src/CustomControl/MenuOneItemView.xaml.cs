/*
 * Drives one adjustable image-effect setting through three linked inputs: a slider, a numeric text
 * box and a 3D carousel of 11 thumbnails, with OK and Cancel buttons. Values run from -100 to 100
 * in steps of 20, or from 0 to 100 in steps of 10 when bStartZero is set, and each step maps to a
 * thumbnail index from 0 to 10. Frame and Sticker items instead map the raw value to the index by
 * dividing by 5 or by 3. Each input's handler updates the other two, and the shared changectrl
 * flag names the control being written by code, so the handlers it fires return early instead of
 * feeding back. User changes end in SetNewEffect, which raises the bubbling ValueChanged event.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.Widget.ImageEditor.CustomControl.Common;
using CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib;
using CalleVex.Widget.ImageEditor.Thumbnail;
using Res = CalleVex.Common.Resources.Res;


#endregion

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// MenuOneItemView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MenuOneItemView : Expander, IApplyCancel
    {
        /// <summary>
        /// Set by the constructor and cleared after the first OnPanel3DLoaded, so the carousel gets
        /// its starting position only once even if the panel loads again.
        /// </summary>
        private bool bFirstLoaded;
        private bool bedited;
        /// <summary>
        /// Setting this property also enables or disables both buttons. Code that assigns the
        /// bedited field directly leaves the buttons as they are.
        /// </summary>
        public bool bEdited
        {
            get { return bedited; }
            set
            {
                bedited = value;
                okBtn.IsEnabled = bedited;
                cancelBtn.IsEnabled = bedited;
            }
        }
        /// <summary>
        /// Chooses between the 0..100 range in steps of 10 and the -100..100 range in steps of 20.
        /// The default is false, the signed range.
        /// </summary>
        public static readonly DependencyProperty bStartZeroProperty =
            DependencyProperty.Register("bStartZero", typeof (bool),
                typeof (MenuOneItemView), new PropertyMetadata(false, bStartZeroChangedCallback));

        public bool bStartZero
        {
            get { return (bool) GetValue(bStartZeroProperty); }
            set { SetValue(bStartZeroProperty, value); }
        }
        /// <summary>
        /// Captured in OnPanel3DLoaded. Every carousel move checks it for null, so moves asked for
        /// before the panel loads are ignored.
        /// </summary>
        private CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib.Panel3D _panel3D;

        /// <summary>
        /// Copies the new value into the bstartzero field, which every range and index calculation
        /// in the class reads.
        /// </summary>
        private static void bStartZeroChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var bStartZeroVal = obj as MenuOneItemView;
            if (bStartZeroVal != null)
                bStartZeroVal.bstartzero = (bool) e.NewValue;
        }

        private bool bstartzero;
        /// <summary>
        /// The 0.3 s length is used when the user clicks the carousel. The 0.1 s length below is
        /// used when the carousel is moved to match a value typed or set on the slider.
        /// </summary>
        private readonly TimeSpan ANIMATION_LENGTH = TimeSpan.FromSeconds(0.3);
        private readonly TimeSpan TEMPANIMATION_LENGTH = TimeSpan.FromSeconds(0.1);

        /// <summary>
        /// Builds the control and subscribes the handlers that ReleaseEvent later removes. The XAML
        /// parts must exist first, so InitializeComponent has to run before anything touches
        /// thumbList or the text boxes.
        /// </summary>
        public MenuOneItemView()
        {
            InitializeComponent();
            // Eleven items give indices 0 to 10, matching the eleven steps of either value range.
            InsertThumbNails(11);
            bFirstLoaded = true;
           
            bedited = false; 
            // Records the starting text, in the same way later edits refresh prevtextvalue after
            // they rewrite the box.
            prevtextvalue = ValueInputText.Text;
            ValueText.Visibility = Visibility.Collapsed;

            KeyDown += MenuOneItemView_KeyDown;
            MoveThumbSlider.PreviewMouseLeftButtonUp += MoveThumbSlider_PreviewMouseLeftButtonUp;
            ValueInputText.TextChanged += ValueInputText_TextChanged;
            Expanded += MenuOneItemView_Expanded;
            Collapsed += MenuOneItemView_Collapsed;
        }

        /// <summary>
        /// Undoes the constructor's subscriptions, plus the button clicks, and lets go of the panel
        /// and thumbnails. Call it before dropping the control.
        /// </summary>
        public void ReleaseEvent()
        {
            KeyDown -= MenuOneItemView_KeyDown;
            MoveThumbSlider.PreviewMouseLeftButtonUp -= MoveThumbSlider_PreviewMouseLeftButtonUp;
            ValueInputText.TextChanged -= ValueInputText_TextChanged;
            okBtn.Click -= okBtn_Click;
            cancelBtn.Click -= cancelBtn_Click;
            Expanded -= MenuOneItemView_Expanded;
            Collapsed -= MenuOneItemView_Collapsed;

            if (null != _panel3D)
            {
                _panel3D.ReleaseEvent();
                _panel3D = null;
            }

            if (null != thumbList)
            {
                // Each thumbnail is released first, in a separate pass, because removing items
                // while a foreach enumerates the same collection would throw.
                foreach (ThumbnailData data in thumbList.Items)
                {
                    data.ReleaseEvent();
                }
                // Walks back from the last index so each removal leaves the indices still to be
                // visited unchanged.
                for (int i = thumbList.Items.Count - 1; i >= 0; i--)
                {
                    var list = thumbList.Items[i] as ThumbnailData;
                    list.ImageSource = null;
                    list.ThumbPath = null;
                    thumbList.Items.Remove(list);
                }
                thumbList.Items.Clear();
            } 
            ValueInputText.RleaseEvent();
        }

        /// <summary>
        /// Replaces all items with the given number of empty ThumbnailData entries. The index
        /// mappings in this class need at least 11.
        /// </summary>
        public void InsertThumbNails(int counts)
        {
            thumbList.Items.Clear();
            for (var i = 0; i < counts; ++i)
            {
                var item = new ThumbnailData();
                thumbList.Items.Add(item);
            }
        }

        /// <summary>
        /// Enter commits whatever is typed: it pushes the text onto the slider and raises
        /// ValueChanged.
        /// </summary>
        private void MenuOneItemView_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                 // Marks the slider as the control being written, so the slider mouse-up path
                 // returns early while this runs.
                 changectrl =  CHANGECONTROL.VALUESILDER;
                 try
                 {
                     MoveThumbSlider.Value = Convert.ToDouble(ValueInputText.Text);
                 }
                 catch (Exception)
                 {
                     changectrl = CHANGECONTROL.INPUTTEXTBOX;
                     ValueInputText.Text = "0";
                     return;
                 }
                 // Raises ValueChanged and clears changectrl back to NONE.
                 SetNewEffect();
            }
        }

        /// <summary>
        /// Called when the slider is released and also by MoveThumbSlider_KeyUp for arrow keys,
        /// which passes null arguments. It copies the slider value into both texts and moves the
        /// carousel to match.
        /// </summary>
        private void MoveThumbSlider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A change started from the text box or the Enter key is already in progress, so
            // nothing is synced here.
            if (changectrl == CHANGECONTROL.VALUESILDER)
            {
                return;
            }
            // Snaps the rounded value to its bucket. For example, in the signed range 47 rounds to
            // 47 and snaps to 40, which later selects index 7.
            int layoutCode = GetNewEffectValue(Math.Round(MoveThumbSlider.Value, 0, MidpointRounding.AwayFromZero));
            {
            
                // Stops when the shown value already matches, so releasing without moving the
                // slider changes nothing. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2
                // here, while the line above rounds it away from zero.
                if(ValueText.Text == Convert.ToString(Convert.ToInt32(MoveThumbSlider.Value)))
                {
                    return;
                }
                // Guards the text writes so ValueInputText_TextChanged returns before it feeds the
                // value back into the slider.
                changectrl = CHANGECONTROL.INPUTTEXTBOX;
                ValueText.Text = Convert.ToString(Convert.ToInt32(MoveThumbSlider.Value));
                ValueInputText.Text = ValueText.Text;

                prevtextvalue = ValueInputText.Text;
                // From here the carousel moves below change the selection, and the THUMBLIST flag
                // keeps thumbList_SelectionChanged from raising a value of its own.
                changectrl = CHANGECONTROL.THUMBLIST;
                   
           }
            // Frame and Sticker take the raw slider value, because their thumbnail index scales by
            // 5 or 3. The zero-based range uses steps of 10. Exposure leaves the carousel where it
            // is.
            if (ThumbnailView.Visibility == Visibility.Visible)
            {
                int selindex = thumbList.SelectedIndex;
                if ((ItemText.Text == Res.IEW_FRAME || ItemText.Text == Res.IEW_STICKER))
                {

                    Movepanel3DbyoffsetFrame(selindex, ((int)MoveThumbSlider.Value));
                }
                else if (bstartzero)
                {
                    Movepanel3DbyoffsetinPosterize(selindex, layoutCode);
                }
                else if (ItemText.Text != Res.IEW_EXPOSURE)
                    Movepanel3Dbyoffset(selindex, layoutCode);
            }
            // Enables OK and Cancel without setting bEdited.
            SetButtons(true);
        }
        private void MenuOneItemView_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Stores the panel each time it loads, but positions it only on the first load. Frame,
        /// Sticker and the zero-based range start at index 0. The signed range moves 3 forward and
        /// then selects the index for the slider's current value.
        /// </summary>
        private void OnPanel3DLoaded(object sender, RoutedEventArgs e)
        {
            _panel3D = sender as Panel3D;
            if (!bFirstLoaded)
                return;

            if (null != _panel3D)
            {
                // Selection changes made while positioning must not raise ValueChanged, so the
                // flag is held at THUMBLIST until the end of this block.
                changectrl = CHANGECONTROL.THUMBLIST;
                if (ItemText.Text == Res.IEW_FRAME || ItemText.Text == Res.IEW_STICKER || bstartzero)
                {
                    _panel3D.MoveItems(2, false, TimeSpan.FromSeconds(0.1));
                    thumbList.SelectedIndex = 0;
                }
                else
                {
                    _panel3D.MoveItems(3, true, TimeSpan.FromSeconds(0.1));
                    SetupThumbnail(bstartzero, ((int) MoveThumbSlider.Value));
                }
                changectrl = CHANGECONTROL.NONE;
            }

            if (bFirstLoaded)
                bFirstLoaded = false;
        }
        /// <summary>
        /// Splits a click by its x position on the panel. At 15 or less it moves back 2, above 15
        /// up to 46 back 1, from 120 to under 170 forward 1, and from 170 up forward 2. A click
        /// between 46 and 120 raises DoAddDecorate instead. Clicks during an animation are ignored.
        /// </summary>
        private void Panel3D_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_panel3D.IsMovingItems)
            {
                return;
            }
            var position = e.GetPosition(_panel3D);
            if (position.X <= 15.0)
            {
                // Holds SelectionChanged off during the animated move. The selection is then set
                // once, after the flag returns to NONE.
                changectrl = CHANGECONTROL.THUMBLIST;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>
                {
                    _panel3D.MoveItems(2, false, this.ANIMATION_LENGTH);
                }));
                
            }
            else if (position.X > 15.0 && position.X <= 46.0)
            {
                changectrl = CHANGECONTROL.THUMBLIST;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    _panel3D.MoveItems((1), false, this.ANIMATION_LENGTH);
                }));
            }
            else if (position.X >= 120.0 && position.X < 170.0)
            {
                changectrl = CHANGECONTROL.THUMBLIST;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    _panel3D.MoveItems((1), true, this.ANIMATION_LENGTH);
                }));
            }
            else if (position.X >= 170.0)
            {
                changectrl = CHANGECONTROL.THUMBLIST;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    _panel3D.MoveItems(2, true, this.ANIMATION_LENGTH);
                }));
                
            }
            else
            {
                // The middle band is the centre thumbnail. Its click bubbles out as DoAddDecorate
                // and is marked handled, so the carousel does not move.
                RaiseEvent(new RoutedEventArgs(AddDecorateEvent, this));
                e.Handled = true;
                return;
            }
            // With the flag at NONE, the selection change below runs thumbList_SelectionChanged,
            // which turns the new index into a value and raises ValueChanged.
            changectrl = CHANGECONTROL.NONE;
            // Advances the selection by 2 and wraps at the item count. For example, with 11 items
            // index 9 becomes 0.
            int newvalue = (thumbList.SelectedIndex + 2)%(thumbList.Items.Count);
            thumbList.SelectedIndex = newvalue;

            // Marks the second click of a double-click as handled so it goes no further.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
            }
        }

       
        /// <summary>
        /// Before the panel closes, copies the typed value into ValueText so the header still shows
        /// it. Then resets the arrow to 0 degrees and a grey fill.
        /// </summary>
        private void MenuOneItemView_Collapsed(object sender, RoutedEventArgs e)
        {
            ValueText.Text = ValueInputText.Text;
            var rotationTransform = ExpandImage.FindResource("arrowangle") as RotateTransform;
            if (rotationTransform != null)
            {
                rotationTransform.Angle = 0;
                ExpandImage.Fill =
                                      new SolidColorBrush(Color.FromArgb(255, (byte)(85), (byte)(85), (byte)(85)));
            }

        }

        /// <summary>
        /// Turns the arrow to 90 degrees with a blue fill. It clears bedited through the field, so
        /// the buttons keep their state.
        /// </summary>
        private void MenuOneItemView_Expanded(object sender, RoutedEventArgs e)
        {
            var rotationTransform = ExpandImage.FindResource("arrowangle") as RotateTransform;
            if (rotationTransform != null)
            {
                ExpandImage.Fill =
                     new SolidColorBrush(Color.FromArgb(255, (byte)(61), (byte)(119), (byte) (214)));
                rotationTransform.Angle = 90;
            }

            bedited = false;
        }

        /// <summary>
        /// Filters typing in the value box. Input is accepted only if it is all digits and one more
        /// character still fits within MaxLength.
        /// </summary>
        private void ValueInputText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericChars(e.Text);
            if (!e.Handled)
            {
                e.Handled = !IsTwoChars(e.Text);
            }
            
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Returns false for any single culture symbol, such as the minus sign or a separator.
        /// Otherwise it returns true only when every character is a decimal digit.
        /// </summary>
        private bool AreAllValidNumericChars(string str)
        {
            bool ret = false;

            if (str == NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator |
                str == NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator ||
                str == NumberFormatInfo.CurrentInfo.CurrencySymbol ||
                str == NumberFormatInfo.CurrentInfo.NegativeSign ||
                str == NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol ||
                str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator ||
                str == NumberFormatInfo.CurrentInfo.NumberGroupSeparator ||
                str == NumberFormatInfo.CurrentInfo.PercentDecimalSeparator ||
                str == NumberFormatInfo.CurrentInfo.PercentGroupSeparator ||
                str == NumberFormatInfo.CurrentInfo.PercentSymbol ||
                str == NumberFormatInfo.CurrentInfo.PerMilleSymbol ||
                str == NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol ||
                str == NumberFormatInfo.CurrentInfo.PositiveSign
                )
            {
                return ret;
            }

            // ret starts true and is ANDed with each character, so one non-digit makes the result
            // false.
            int nCount = str.Length;
            ret = true;
            for (int n = 0; n < nCount; n++)
            {
                Char c = str[n];
                ret &= Char.IsDigit(c);
            }

            return ret;
        }

        /// <summary>
        /// Counts the box as one character longer and accepts only while that stays within
        /// MaxLength. With MaxLength at 0, every keystroke is rejected.
        /// </summary>
        private bool IsTwoChars(string str)
        {
           
            int textCount = ValueInputText.Text.Length + 1;
            if (ValueInputText.MaxLength != 0 && textCount <= ValueInputText.MaxLength)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Snaps a value down to the lower edge of its bucket. In the zero-based range 0..100 the
        /// buckets are 10 wide: 47 gives 40, and 100 or more gives 100. In the signed range they
        /// are 20 wide: -35 gives -40, 47 gives 40, and anything below -80 gives -100.
        /// </summary>
        public int GetNewEffectValue(double paramval)
        {
            double val = paramval;
            if (bstartzero)
            {
                if (val >= 0 && (val < 10))
                    return 0;
                if (val >= 10 && (val < 20))
                    return 10;
                if (val >= 20 && (val < 30))
                    return 20;
                if (val >= 30 && (val < 40))
                    return 30;
                if (val >= 40 && (val < 50))
                    return 40;
                if (val >= 50 && (val < 60))
                    return 50;
                if (val >= 60 && (val < 70))
                    return 60;
                if (val >= 70 && (val < 80))
                    return 70;
                if (val >= 80 && (val < 90))
                    return 80;
                if (val >= 90 && (val < 100))
                    return 90;
                if (val >= 100)
                    return 100;
            }
            else
            {
                if (val< -80)
                    return -100;
                if ((val >= -80) && (val < -60))
                    return -80;
                if ((val >= -60) && (val < -40))
                    return -60;
                if ((val >= -40) && (val < -20))
                    return -40;
                if ((val >= -20) && (val < 0))
                    return -20;
                if ((val >= 0) && (val < 20))
                    return 0;
                if ((val >= 20) && (val < 40))
                    return 20;
                if ((val >= 40) && (val < 60))
                    return 40;
                if ((val >= 60) && (val < 80))
                    return 60;
                if ((val >= 80) && (val < 100))
                    return 80;
                if (val >= 100)
                    return 100;
            }
            // Reached only for a negative value in the zero-based range, which maps to 0.
            return 0;
        }

        /// <summary>
        /// Turns a snapped value into a thumbnail index. The zero-based range uses integer division
        /// by 10, so 70 gives 7 and 75 also gives 7.
        /// </summary>
        public int ConvertValueToIndex(bool bstartzeo, int value)
        {
            int retval = 0;
            if (bstartzeo)
            {
                retval = value / 10;
            }
            else
            {
                // In the signed range only exact multiples of 20 from -100 to 100 are matched,
                // with 0 at the centre index 5. Any other value falls through to index 0.
                switch (value)
                {
                    case -100:
                        retval = 0;
                        break;
                    case -80:
                        retval = 1;
                        break;
                    case -60:
                        retval = 2;
                        break;
                    case -40:
                        retval = 3;
                        break;
                    case -20:
                        retval = 4;
                        break;
                    case 0:
                        retval = 5;
                        break;
                    case 20:
                        retval = 6;
                        break;
                    case 40:
                        retval = 7;
                        break;
                    case 60:
                        retval = 8;
                        break;
                    case 80:
                        retval = 9;
                        break;
                    case 100:
                        retval = 10;
                        break;
                }
            }
            return retval;
        }
        /// <summary>
        /// Handles each text change. It clamps the number to the active range and, when the user
        /// typed it, syncs the slider and carousel to the snapped value. Text that does not parse
        /// as an integer is left alone.
        /// </summary>
        private void ValueInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            int value = 0;
            int paraminput = 0;
            bool success = Int32.TryParse(ValueInputText.Text, out paraminput);
            if(success)
            {
                value = paraminput;
                // Writing the clamped text back runs this handler again with the in-range value.
                // For example, typing 150 shows 100.
                if (bstartzero)
                {
                    if(value > 100)
                    {
                        value = 100;
                        ValueInputText.Text = Convert.ToString(value);
                    }
                    if(value < 0)
                    {
                        value = 0;
                        ValueInputText.Text = Convert.ToString(value);
                    }

                }
                else
                {
                    if(value > 100)
                    {
                        value = 100;
                        ValueInputText.Text = Convert.ToString(value);
                    }
                    if(value < -100)
                    {
                        value = -100;
                        ValueInputText.Text = Convert.ToString(value);
                    }
                }
                
                // The text was written by the slider or by other code, so clamping is all that is
                // needed here.
                if (changectrl == CHANGECONTROL.INPUTTEXTBOX)
                {
                    return;
                }
                // Tells listeners a user edit has begun, before the value is applied.
                RaiseEvent(new RoutedEventArgs(ButtonStateEvent, this));
                int newvalue = GetNewEffectValue(value);
                // The VALUESILDER flag makes the slider mouse-up path return early while the
                // slider is set from here.
                changectrl = CHANGECONTROL.VALUESILDER;
                MoveThumbSlider.Value = newvalue;
               
                // The carousel follows the snapped value, but ValueText below gets the exact typed
                // number. For example, 47 moves to index 7 and shows 47.
                MoveThumbnail(newvalue);
                ValueText.Text = Convert.ToString(value);
                prevtextvalue = ValueInputText.Text;
            }
        }

        /// <summary>
        /// Moves the carousel in the signed range from oldindex to the index for a value in steps
        /// of 20, from -100 (index 0) to 100 (index 10), then selects that index. Any other value
        /// does nothing.
        /// </summary>
        public void Movepanel3Dbyoffset(int oldindex, int lastval)
        {
            if (null == _panel3D)
            {
                return;
            }
            // Each case moves by the difference between the target and current index, forward when
            // positive. For example, with oldindex 3 and value 40 the target is 7, a move of 4
            // forward.
            switch (lastval)
            {
                case -100:
                    if (oldindex != 0)
                    {
                        // Going from index 4 down to 0 gives -4, a move of 4 backward.
                        int newval = 0 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    // The selection is set even when no move was needed, so thumbList ends on the
                    // target index. Callers set changectrl first so this does not raise
                    // ValueChanged.
                    thumbList.SelectedIndex = 0;
                    break;
                case -80:
                    if (oldindex != 1)
                    {
                        int newval = 1 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 1;
                    break;
                case -60:
                    if (oldindex != 2)
                    {
                        int newval = 2 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 2;
                    break;
                case -40:
                    if (oldindex != 3)
                    {
                        int newval = 3 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 3;
                    break;
                case -20:
                    if (oldindex != 4)
                    {
                        int newval = 4 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 4;
                    break;
                case 0:
                    if (oldindex != 5)
                    {
                        int newval = 5 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 5;
                    break;
                case 20:
                    if (oldindex != 6)
                    {
                        int newval = 6 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 6;
                    break;
                case 40:
                    if (oldindex != 7)
                    {
                        int newval = 7 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 7;
                    break;
                case 60:
                    if (oldindex != 8)
                    {
                        int newval = 8 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 8;
                    break;
                case 80:
                    if (oldindex != 9)
                    {
                        int newval = 9 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 9;
                    break;
                case 100:
                    if (oldindex != 10)
                    {
                        int newval = 10 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 10;
                    break;
            }
        }

        /// <summary>
        /// Sticker index scales by 3, with 0 and 100 pinned to the ends. For example, 50 gives 16,
        /// 99 gives 33 and 100 gives 35.
        /// </summary>
        private int GetIndexbyValueinSticker(int lastval)
        {
            if (lastval == 0)
                return 0;
            if (lastval == 100)
                return 35;
            int newindex = lastval / 3;
            return newindex;
        }

        /// <summary>
        /// Frame index scales by 5, with 100 pinned to index 20. For example, 50 gives 10 and 99
        /// gives 19.
        /// </summary>
        private int GetIndexbyValueinFrame(int lastval)
        {
            if (lastval == 0)
                return 0;
            if (lastval == 100)
                return 20;
            int ret = lastval / 5;
            return ret;
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
        /// <summary>
        /// Moves the carousel to the Frame or Sticker index computed from the raw value. For any
        /// other item the target is index 0.
        /// </summary>
        public void Movepanel3DbyoffsetFrame(int oldindex, int lastval)
        {
            if (null == _panel3D)
            {
                return;
            }
            int nfindex = 0;
            if (ItemText.Text == Res.IEW_FRAME)
            {
                //value / max number = index / maxindex
                nfindex = GetIndexbyValueinFrame(lastval);
            }
            else if (ItemText.Text == Res.IEW_STICKER)
            {
                nfindex = GetIndexbyValueinSticker(lastval);
            }
            // Steps by the difference, as in Movepanel3Dbyoffset. For example, moving from index 2
            // to Frame value 50 (index 10) goes 8 forward.
            if (oldindex != nfindex)
            {
                int newval = nfindex - oldindex;
                if (newval > 0)
                {
                    _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                }
                else
                {
                    _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                }
            }
            // Set before the selection changes so thumbList_SelectionChanged does not turn the
            // index back into a value.
            changectrl = CHANGECONTROL.THUMBLIST;
            thumbList.SelectedIndex = nfindex;
        }
        /// <summary>
        /// Zero-based counterpart of Movepanel3Dbyoffset. Values 0, 10, ..., 100 map to indices 0
        /// to 10. Any other value leaves the carousel and selection unchanged, but the flag is
        /// still set.
        /// </summary>
        public void Movepanel3DbyoffsetinPosterize(int oldindex, int lastval)
        {
            if (null == _panel3D)
            {
                return;
            }
            changectrl = CHANGECONTROL.THUMBLIST;
            switch (lastval)
            {
                case 0:
                    if (oldindex != 0)
                    {
                        int newval = 0 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 0;
                    break;
                case 10:
                    if (oldindex != 1)
                    {
                        int newval = 1 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 1;
                    break;
                case 20:
                    if (oldindex != 2)
                    {
                        int newval = 2 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 2;
                    break;
                case 30:
                    if (oldindex != 3)
                    {
                        int newval = 3 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 3;
                    break;
                case 40:
                    if (oldindex != 4)
                    {
                        int newval = 4 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 4;
                    break;
                case 50:
                    if (oldindex != 5)
                    {
                        int newval = 5 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 5;
                    break;
                case 60:
                    if (oldindex != 6)
                    {
                        int newval = 6 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 6;
                    break;
                case 70:
                    if (oldindex != 7)
                    {
                        int newval = 7 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 7;
                    break;
                case 80:
                    if (oldindex != 8)
                    {
                        int newval = 8 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 8;
                    break;
                case 90:
                    if (oldindex != 9)
                    {
                        int newval = 9 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 9;
                    break;
                case 100:
                    if (oldindex != 10)
                    {
                        int newval = 10 - oldindex;
                        if (newval > 0)
                        {
                            _panel3D.MoveItems(newval, true, TEMPANIMATION_LENGTH);
                        }
                        else
                        {
                            _panel3D.MoveItems(Math.Abs(newval), false, TEMPANIMATION_LENGTH);
                        }
                    }
                    thumbList.SelectedIndex = 10;
                    break;
            }
        }
        /// <summary>
        /// Inverse of ConvertValueToIndex for the eleven standard steps. For example, index 5 gives
        /// 50 in the zero-based range and 0 in the signed range. An index outside 0 to 10 gives 0.
        /// </summary>
        public int ConvertSelectedIndexToValue(int selindex)
        {
            int retval = 0;
            if (bstartzero)
            {
                switch (selindex)
                {
                    case 0:
                        retval = 0;
                        break;
                    case 1:
                        retval = 10;
                        break;
                    case 2:
                        retval = 20;
                        break;
                    case 3:
                        retval = 30;
                        break;
                    case 4:
                        retval = 40;
                        break;
                    case 5:
                        retval = 50;
                        break;
                    case 6:
                        retval = 60;
                        break;
                    case 7:
                        retval = 70;
                        break;
                    case 8:
                        retval = 80;
                        break;
                    case 9:
                        retval = 90;
                        break;
                    case 10:
                        retval = 100;
                        break;
                }  
            }
            else
            {
                switch (selindex)
                {
                    case 0:
                        retval = -100;
                        break;
                    case 1:
                        retval = -80;
                        break;
                    case 2:
                        retval = -60;
                        break;
                    case 3:
                        retval = -40;
                        break;
                    case 4:
                        retval = -20;
                        break;
                    case 5:
                        retval = 0;
                        break;
                    case 6:
                        retval = 20;
                        break;
                    case 7:
                        retval = 40;
                        break;
                    case 8:
                        retval = 60;
                        break;
                    case 9:
                        retval = 80;
                        break;
                    case 10:
                        retval = 100;
                        break;
                }
            }
            return retval;
        }
        /// <summary>
        /// Holds the text box content after each sync.
        /// </summary>
        public string prevtextvalue;
        /// <summary>
        /// Reentrancy guard shared by all the handlers. It names the control being written by code,
        /// so that control's change handler returns early. NONE means the next change comes from
        /// the user.
        /// </summary>
        public CHANGECONTROL changectrl;          //CHANGECONTROL: none, valuesilder, inputtextbox, thumblist
        /// <summary>
        /// Returns value capped at max.
        /// </summary>
        private int FitIn(int min, int max, int value)
        {
            int ret = max < value ? max : value;
            return ret;
        }
        /// <summary>
        /// Linear step from index to value. For example, increment 20, base -100 and index 3 give
        /// -40.
        /// </summary>
        private int IndexToValue(int increment, int baseValue, int index)
        {
            return increment * index + baseValue;
        }

        /// <summary>
        /// Uses steps of 20, the signed range's spacing.
        /// </summary>
        private int IndexToValue(int baseValue, int index)
        {
            return IndexToValue(20, baseValue, index);
        }
        /// <summary>
        /// Turns a user-chosen thumbnail into a value, writes it to the slider and both texts, then
        /// raises ValueChanged. Selections made by code arrive with THUMBLIST set and are ignored.
        /// </summary>
        private void thumbList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(changectrl == CHANGECONTROL.THUMBLIST)
            {
                return;
            }
            int newVal = 0;

            // Frame and Sticker pin the first and last thumbnails to 0 and 100 and scale the ones
            // between by 5 or 3. Other zero-based items use 10 per index.
            if (bstartzero)
            {
                if (ItemText.Text == Res.IEW_FRAME)
                {
                    if (thumbList.SelectedIndex == 0)
                    {
                        newVal = 0;
                    }
                    else if(thumbList.SelectedIndex == thumbList.Items.Count - 1)
                    {
                        newVal = 100;
                    }
                    else
                    {
                        // For example, Frame index 7 gives 35.
                        newVal = FitIn(0, 100, thumbList.SelectedIndex * 5);
                    }
                }
                else if (ItemText.Text == Res.IEW_STICKER)
                {
                    if(thumbList.SelectedIndex == 0)
                    {
                        newVal = 0;
                    }
                    else if(thumbList.SelectedIndex == thumbList.Items.Count - 1)
                    {
                        newVal = 100;
                    }
                    else
                    {
                        // For example, Sticker index 12 gives 36.
                        newVal = FitIn(0, 100, thumbList.SelectedIndex * 3);
                    }
                }
                else
                {
                    newVal = IndexToValue(10, 0, thumbList.SelectedIndex);
                }
                    
            }
            else if (ItemText.Text == Res.IEW_BRIGHT)
            {
                // Brightness starts at -80, so index 5 gives 20 rather than 0.
                newVal = IndexToValue(-80, thumbList.SelectedIndex);
            }
            else
            {
                // Index 5 gives 0 and index 10 gives 100.
                newVal = IndexToValue(-100, thumbList.SelectedIndex);
            }
            // Each write is guarded by the flag for its own target: VALUESILDER while the slider
            // moves, then INPUTTEXTBOX while the text is set.
            changectrl = CHANGECONTROL.VALUESILDER;
            MoveThumbSlider.Value = newVal;
            changectrl = CHANGECONTROL.INPUTTEXTBOX;
            ValueText.Text = Convert.ToString(newVal);
            ValueInputText.Text = ValueText.Text;
            prevtextvalue = ValueInputText.Text;
            // Raises ValueChanged and resets the flag to NONE.
            SetNewEffect();
        }
        /// <summary>
        /// Common commit step, reached from Enter, the OK button, slider Enter, and a thumbnail
        /// chosen by the user. Listeners read the new value from this control.
        /// </summary>
        private void SetNewEffect()
        {
            RaiseEvent(new RoutedEventArgs(ValueChangedEvent, this));
            changectrl = CHANGECONTROL.NONE;
            bedited = true;
        }
        /// <summary>
        /// Shows defaultnum in every input without raising ValueChanged. Each step sets the flag
        /// matching the control it writes, and the flag ends at NONE. The carousel moves only if
        /// defaultnum is one of the step values.
        /// </summary>
        public void InitializeControl(int defaultnum)
        {
            ValueText.Text = defaultnum.ToString();
            changectrl = CHANGECONTROL.INPUTTEXTBOX;
            ValueInputText.Text = defaultnum.ToString();
            prevtextvalue = ValueInputText.Text;
            changectrl = CHANGECONTROL.THUMBLIST;
            if (bstartzero)
            {
                Movepanel3DbyoffsetinPosterize(thumbList.SelectedIndex, defaultnum);
            }
            else
            {
                Movepanel3Dbyoffset(thumbList.SelectedIndex, defaultnum);
            }
            changectrl = CHANGECONTROL.VALUESILDER;
            MoveThumbSlider.Value = defaultnum;
            changectrl = CHANGECONTROL.NONE;
        }
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
        }
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            SetNewEffect();
        }

        /// <summary>
        /// Sets the slider's range and value, then selects the matching thumbnail index.
        /// </summary>
        public void SetupValue(double min, double max, double defaultValue)
        {
            SetupSlider(min, max, defaultValue);
            SetupThumbnail(defaultValue);
        }

        private void SetupSlider(double min, double max, double defaultValue)
        {
            MoveThumbSlider.Minimum = min;
            MoveThumbSlider.Maximum = max;
            MoveThumbSlider.Value = defaultValue; //Apply default value
        }

        /// <summary>
        /// The start-from-zero mode comes from the bStartZero property, so a value of 0 maps to
        /// index 0 in zero-based mode and to the centre index 5 otherwise.
        /// </summary>
        private void SetupThumbnail(double value)
        {
            SetupThumbnail(bstartzero, value);
        }
        /// <summary>
        /// Selects the index directly, without animating the panel. A value that is not a step
        /// value selects index 0 in the signed range, or is truncated in the zero-based range.
        /// </summary>
        private void SetupThumbnail(bool isStartFromZero, double value)
        {
            var layoutCode = ConvertValueToIndex(isStartFromZero, (int)value);
            thumbList.SelectedIndex = layoutCode;
        }
        private void SetButtons(bool flag)
        {
            okBtn.IsEnabled = flag;
            cancelBtn.IsEnabled = flag;
        }
        /// <summary>
        /// Moves the carousel to a snapped value, choosing the method by range. It leaves
        /// changectrl at THUMBLIST, and the move is skipped while the thumbnails are hidden.
        /// </summary>
        private void MoveThumbnail(int newValue)
        {
            changectrl = CHANGECONTROL.THUMBLIST;
            if (ThumbnailView.Visibility == Visibility.Visible)
            {
                int selindex = thumbList.SelectedIndex;
                if (bstartzero)
                {
                    Movepanel3DbyoffsetinPosterize(selindex, newValue);
                }
                else
                {
                    Movepanel3Dbyoffset(selindex, newValue);
                }
            }
        }
        private void Panel3D_MoveItemEnd(object sender, RoutedEventArgs e)
        {

        }

        private void MoveThumbSlider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key handling for the slider is handed to SliderExtension.ProcessKey, which gets the
            // slider's LargeChange.
            SliderExtension.ProcessKey(MoveThumbSlider, e, MoveThumbSlider.LargeChange);
        }

        /// <summary>
        /// Mirrors each slider change into the text box, rounded away from zero, so 12.5 shows 13.
        /// The INPUTTEXTBOX flag lets the text handler clamp the value without syncing it back.
        /// </summary>
        private void MoveThumbSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            string curValue = Math.Round(e.NewValue, 0, MidpointRounding.AwayFromZero).ToString();
            changectrl = CHANGECONTROL.INPUTTEXTBOX;
            ValueInputText.Text = curValue;
        }

        /// <summary>
        /// Releasing an arrow key syncs as if the mouse had been released. Releasing Enter commits.
        /// </summary>
        private void MoveThumbSlider_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Left || e.Key == Key.Right)
            {
                // The mouse-up handler does not read its arguments, so passing null is accepted.
                MoveThumbSlider_PreviewMouseLeftButtonUp(this, null);
                return;
            }
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                SetNewEffect();
            }
        }

        /// <summary>
        /// IApplyCancel members go through the dialog buttons, so they follow the same path as a
        /// user click.
        /// </summary>
        public void Apply()
        {
            okBtn.PerformClick();
        }

        public void Cancel()
        {
            cancelBtn.PerformClick();
        }

        /// <summary>
        /// ValueChanged Routed Event
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (MenuOneItemView));

        /// <summary>
        /// ValueChanged Event
        /// </summary>
        public event RoutedEventHandler ValueChanged
        {
            // Raised from SetNewEffect.
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// ButtonStateEvent Routed Event
        /// </summary>
        public static readonly RoutedEvent ButtonStateEvent = EventManager.RegisterRoutedEvent("ButtonStateChanged",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (MenuOneItemView));

        /// <summary>
        /// ButtonStateChanged Event
        /// </summary>
        public event RoutedEventHandler ButtonStateChanged
        {
            // Raised from ValueInputText_TextChanged when the user edits the number.
            add { AddHandler(ButtonStateEvent, value); }
            remove { RemoveHandler(ButtonStateEvent, value); }
        }


        /// <summary>
        /// MoveItemEnd Routed Event
        /// </summary>
        public static readonly RoutedEvent MoveItemEndEvent = EventManager.RegisterRoutedEvent("MoveItemEnd",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (MenuOneItemView));

        /// <summary>
        /// MoveItemEnd Event
        /// </summary>
        public event RoutedEventHandler MoveItemEnd
        {
            add { AddHandler(MoveItemEndEvent, value); }
            remove { RemoveHandler(MoveItemEndEvent, value); }
        }

        /// <summary>
        /// AddDecorateEvent Routed Event
        /// </summary>
        public static readonly RoutedEvent AddDecorateEvent = EventManager.RegisterRoutedEvent("DoAddDecorate",
            RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (MenuOneItemView));

        /// <summary>
        /// AddDecorate Event
        /// </summary>
        public event RoutedEventHandler DoAddDecorate
        {
            // Raised when the centre band of the carousel is clicked.
            add { AddHandler(AddDecorateEvent, value); }
            remove { RemoveHandler(AddDecorateEvent, value); }
        }

    }
}
