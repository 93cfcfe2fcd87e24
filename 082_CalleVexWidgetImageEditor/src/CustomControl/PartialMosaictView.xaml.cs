/*
 * Lets the user pick a partial-mosaic strength between 0 and 100 with a slider and a text box kept
 * in step, and pushes each change live to the detail canvas of the parent ModifyMenuView. Both
 * input handlers share the bRaiseEvent flag, so when one handler writes into the other control,
 * the change event that write echoes back is swallowed instead of looping. OK and Cancel are
 * enabled only while the chosen value differs from the mosaic value of the last saved image. OK
 * records an undo step and applies the mosaic, and Cancel restores the last image data. Nothing
 * happens when the control's Parent is not a ModifyMenuView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public partial class PartialMosaictView : Expander,IApplyCancel
    {
        private bool bedited = false;
        /// <summary>
        /// Setting this enables or disables the OK and Cancel buttons together, along with storing
        /// the flag.
        /// </summary>
        public bool bEdited
        {
            get { return this.bedited; }
            set
            {
                bedited = value;
                this.okBtn.IsEnabled = bedited;
                this.cancelBtn.IsEnabled = bedited;
            }
        }

        /// <summary>
        /// One-shot suppression flag: when it is false, the next TextChanged or slider ValueChanged
        /// handler to run resets it to true and returns without doing anything, which is how each
        /// handler ignores the event its own write causes.
        /// </summary>
        public bool bRaiseEvent = true;
        public PartialMosaictView()
        {
            InitializeComponent();
            MoveThumbSlider.ValueChanged +=new RoutedPropertyChangedEventHandler<double>(MoveThumbSlider_ValueChanged);
            ValueInputText.TextChanged +=new TextChangedEventHandler(ValueInputText_TextChanged);
            ValueInputText.PreviewTextInput += new TextCompositionEventHandler(ValueInputText_PreviewTextInput);
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        /// <summary>
        /// Detaches the handlers wired in the constructor plus the two button Click handlers; call
        /// it when the control is being discarded.
        /// </summary>
        public void ReleaeEvent()
        {
            MoveThumbSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(MoveThumbSlider_ValueChanged);
            ValueInputText.TextChanged -= new TextChangedEventHandler(ValueInputText_TextChanged);
            ValueInputText.PreviewTextInput -= new TextCompositionEventHandler(ValueInputText_PreviewTextInput);
            okBtn.Click -= new RoutedEventHandler(okBtn_Click);
            cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);
        }

        /// <summary>
        /// Rejects a typed character unless it passes the numeric filter and the box still has room
        /// for one more character.
        /// </summary>
        void ValueInputText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericChars(e.Text);
            if (!e.Handled)
            {
                e.Handled = !IsTwoChars(e.Text);
            }
            this.OnPreviewTextInput(e);
        }

        void ValueInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Consumes a suppression set either by the clamping below or by the slider handler
            // writing the text.
            if (bRaiseEvent == false)
            {
                bRaiseEvent = true;
                return;
            }
            // Empty text and a lone minus sign are left alone so the user can keep typing without
            // the partial entry being parsed.
            if (ValueInputText.Text == "")
                return;
            if (ValueInputText.Text == "-")
                return;
            double curVal = 0;
            try
            {
                // Parsing uses the current culture; text such as "5-" or "." throws and lands in
                // the catch, which shows the message and leaves the slider and canvas untouched.
                curVal = System.Convert.ToDouble(ValueInputText.Text);
                // Out-of-range input is clamped and written back, e.g. "150" becomes "100" with
                // curVal 100; that write re-enters this handler, which the cleared flag makes
                // return at once, while this call carries on with the clamped value.
                if (curVal < 0)
                {
                    curVal = 0;
                    bRaiseEvent = false;
                    ValueInputText.Text = "0";
                }
                else if (curVal > 100)
                {
                    curVal = 100;
                    bRaiseEvent = false;
                    ValueInputText.Text = "100";
                }
            }
            catch (Exception msg)
            {
                WidgetEventAgent.MessageBoxPopup(this, msg.Message, Res.IEW_MainTitle);
                return;
            }
            ModifyMenuView partialview = this.Parent as ModifyMenuView;
            if (partialview == null)
                return;
            partialview.MainUI.detailCanvas.SetPartialMosaicValue(curVal);
            // Suppresses the slider ValueChanged this assignment raises; the flag is set back to
            // true afterwards in case the value was unchanged and no event fired.
            bRaiseEvent = false;
            MoveThumbSlider.Value = curVal;
            bRaiseEvent = true;
            // The buttons are offered only when the value differs from the mosaic value stored
            // with the last saved image.
            if (partialview.MainUI.ImageCanvas.LastSavingImageData.mosaicval != curVal)
            {
                this.okBtn.IsEnabled = true;
                this.cancelBtn.IsEnabled = true;
            }
            else
            {
                this.okBtn.IsEnabled = false;
                this.cancelBtn.IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns true for a single culture-specific symbol such as a decimal or group separator,
        /// a currency, percent or sign symbol. Otherwise it returns true only when every character
        /// is a digit, and an empty string also passes.
        /// </summary>
        private bool AreAllValidNumericChars(string str)
        {
            Boolean ret = true;
            if (str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentDecimalSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentGroupSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PerMilleSymbol |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveSign) return ret;
            int len = str.Length;
            for (int i = 0; i < len; i++)
            {
                char c = str[i];
                ret = ret && Char.IsDigit(c);
            }

            return ret;
        }

        /// <summary>
        /// Uses only the current text length, not the typed string: with MaxLength 3, text "10"
        /// accepts one more key but "100" does not, and a MaxLength of 0 makes it return false.
        /// </summary>
        bool IsTwoChars(string str)
        {
            int iPotLen = this.ValueInputText.Text.Length + 1;
            if ((ValueInputText.MaxLength != 0) && (iPotLen <= ValueInputText.MaxLength))
                return true;
            return false;
        }

        void MoveThumbSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bRaiseEvent == false)
            {
                bRaiseEvent = true;
                return;
            }
            ModifyMenuView partialview = this.Parent as ModifyMenuView;
            if (partialview == null) return;
            // The canvas receives the raw slider value, while the text box and the saved-value
            // comparison use Convert.ToInt32, which rounds to nearest with ties to even, e.g. 37.6
            // shows "38" and 12.5 shows "12".
            partialview.MainUI.detailCanvas.SetPartialMosaicValue(this.MoveThumbSlider.Value);
            // Keeps the TextChanged fired by the next line from re-parsing and re-applying the
            // value.
            bRaiseEvent = false;
            ValueInputText.Text = System.Convert.ToString(System.Convert.ToInt32(MoveThumbSlider.Value));
            bRaiseEvent = true;
            if (partialview.MainUI.ImageCanvas.LastSavingImageData.mosaicval !=  System.Convert.ToInt32(MoveThumbSlider.Value))
            {
                this.okBtn.IsEnabled = true;
                this.cancelBtn.IsEnabled = true;
            }
            else
            {
                this.okBtn.IsEnabled = false;
                this.cancelBtn.IsEnabled = false;
            }
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView partialview = this.Parent as ModifyMenuView;
            if (partialview == null) return;
            // The undo step is recorded before the mosaic is made into the new image; then the
            // last-image data and the parent's options are reloaded, and both buttons go back to
            // disabled.
            partialview.MainUI.ImageCanvas.AddUndo(true);
            partialview.MainUI.detailCanvas.MakeNewImagewithMosaic();
            partialview.MainUI.ImageCanvas.MakeLastImageData();
            partialview.LoadOption();
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView partialview = this.Parent as ModifyMenuView;
            if (partialview == null) return;
            // Discards the previewed mosaic by restoring the last image data; the slider and text
            // box are not reset here.
            partialview.MainUI.ImageCanvas.ReturntoLastImageData();
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        #region IApplyCancel Members

        public void Apply()
        {
            okBtn.PerformClick();
        }

        public void Cancel()
        {
            cancelBtn.PerformClick();
        }

        #endregion

        /// <summary>
        /// Keyboard handling for the slider is handed to a shared helper, together with the
        /// slider's LargeChange.
        /// </summary>
        private void MoveThumbSlider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CalleVex.Widget.ImageEditor.CustomControl.Common.SliderExtension.ProcessKey(
                MoveThumbSlider, e, MoveThumbSlider.LargeChange);
        }
    }
}
