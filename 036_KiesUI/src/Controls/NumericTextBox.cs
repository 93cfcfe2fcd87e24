using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    /// <summary>
    /// It can be input numeric the TextBox.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// for PossibleNumberProperty of DependencyProperty
        /// </summary>
        public static readonly DependencyProperty PossibleNumberProperty;
        /// <summary>
        /// for IsEnableMinusProperty of DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsEnableMinusProperty;
        /// <summary>
        /// Shadow copy of PossibleNumber, kept in step by PossibleNumberChangedCallback; its
        /// initial 5 matches the registered default.
        /// </summary>
        private int possiblenumber = 5;
        /// <summary>
        /// Defines the possible number of characters of the certain TextBox.
        /// </summary>
        public int PossibleNumber
        {
            get
            {
                return (int)GetValue(PossibleNumberProperty);
            }
            set
            {
                SetValue(PossibleNumberProperty, value);
            }
        }

        /// <summary>
        /// PossibleNumberChangedCallback
        /// </summary>
        private static void PossibleNumberChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericTextBox t = obj as NumericTextBox;
            if (t != null)
            {
                // Keeps the shadow field in step so the text handlers need not read the dependency
                // property.
                t.possiblenumber = (int)e.NewValue;
            }
        }

        /// <summary>
        /// Defines whether the certain TextBox can (or cannot) input the "Minus" character. 
        /// </summary>
        public bool IsEnableMinus
        {
            get
            {
                return (bool)GetValue(IsEnableMinusProperty);
            }
            set
            {
                SetValue(IsEnableMinusProperty, value);
            }
        }

        /// <summary>
        /// The old text of the Orignal TextBox.
        /// </summary>
        StringBuilder _OldText = new StringBuilder();

        /// <summary>
        /// The old text of the Orignal TextBox.
        /// </summary>
        public StringBuilder OldText
        {
            get
            {
                return _OldText;
            }
            set
            {
                _OldText = value;
            }
        }

        /// <summary>
        /// IsEnableMinusChangedCallback
        /// </summary>
        private static void IsEnableMinusChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericTextBox t = obj as NumericTextBox;
            if (t != null)
            {
                // Writes the same value back through SetValue; as it equals the current value, the
                // callback does not fire again.
                t.IsEnableMinus = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Called before the KeyDown event occurs. Keys processed by the IME are ignored.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Keys composed by the IME are swallowed so full-width or composed characters cannot
            // bypass OnPreviewTextInput.
            if (e.Key == Key.ImeProcessed) e.Handled = true;
            base.OnPreviewKeyDown(e);
        }

         /// <summary>
        /// initialize
        /// </summary>
        static NumericTextBox()
        {

            #region for IsEnableMinus attached property register
            PropertyMetadata metaData = new PropertyMetadata(false, new PropertyChangedCallback(IsEnableMinusChangedCallback));
            IsEnableMinusProperty = DependencyProperty.Register("IsEnableMinus", typeof(bool), typeof(NumericTextBox), metaData);
            metaData = null;
            #endregion
           

            #region for PossibleNumber attached property register
            metaData = new PropertyMetadata(5, new PropertyChangedCallback(PossibleNumberChangedCallback));
            PossibleNumberProperty = DependencyProperty.Register("PossibleNumber", typeof(int), typeof(NumericTextBox), metaData);
            metaData = null;
            #endregion

        }

        /// <summary>
        /// Initializes a new instance of the NumericTextBox class.
        /// </summary>
        public NumericTextBox() : base() 
        {
            // Undo is limited to one step, so undo cannot bring back text that OnTextChanged
            // rejected earlier.
            base.UndoLimit=1;

        }

        /// <summary>
        /// release the attached event.
        /// </summary>
        public void RleaseEvent()
        {
            // Both values return to their defaults, so PossibleNumber falls back to 5 through the
            // callback.
            this.ClearValue(TextBox.IsEnabledProperty);
            this.ClearValue(NumericTextBox.PossibleNumberProperty);


        }

        /// <summary>
        /// Event raised when the text in a TextBox is changed.
        /// </summary>
        /// <param name="e">Provides data for the event.</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            try
            {
                // This also catches pasted or programmatically set text that OnPreviewTextInput
                // never saw.
                bool IsOnlyNumeric = AreAllValidNumericChars(this.Text);

                if (IsOnlyNumeric)
                {

                    // A limit of zero or less means no limit. With limit 5, pasting "1234567"
                    // leaves "12345".
                    if (possiblenumber> 0 && possiblenumber < base.Text.Length)
                    {

                        // Setting Text here raises OnTextChanged again; the second pass sees valid
                        // text within the limit and stores it in OldText.
                        base.Text = base.Text.Substring(0, possiblenumber);

                        base.CaretIndex = base.Text.Length;

                    }

                    // OldText keeps the last accepted text, which the else branch restores when
                    // invalid text arrives.
                    this.OldText.Remove(0,this.OldText.Length);
                    this.OldText.Append(this.Text.ToString());

                }

                //The text of the Original TextBox isn't changed. 
                else
                {
                    // Invalid text is replaced by the last accepted value and the caret moves to
                    // its end.
                    base.Text = OldText.ToString();
                    base.CaretIndex = base.Text.Length;
                }
            }
            catch { }

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Called before the TextInput event occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Input is first checked for digits only, then for room under the length limit.
            e.Handled = !AreAllValidNumericChars(e.Text);
            if (!e.Handled)
            {
                e.Handled = !IsTwoChars(e.Text);
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Check the pressed-key or clipboard-text whether it is numeric. 
        /// </summary>
        /// <param name="str">the input character via keyboard or clipboard.</param>
        /// <returns>
        /// return "true" if the pressed-key or clipboar-text is numeric, otherwise "false"
        /// </returns>
        bool AreAllValidNumericChars(string str)
        {
            bool ret = true;

            // With minus enabled, the current culture's negative sign is accepted as a whole
            // input or ahead of the digits; all other culture number symbols are refused.
            if (IsEnableMinus)
            {
                if ( str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PerMilleSymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveSign
                    )
                    return false;
                else
                    if (str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign)
                        return true;
                    else if (str.StartsWith(System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign, StringComparison.Ordinal))
                        str = str.Substring(System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign.Length);
                
            }

            // not "Negative Sign" 
            else
            {
                // Without minus, the negative sign is refused along with the other culture number
                // symbols.
                if (str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentDecimalSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentGroupSeparator
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PerMilleSymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol
                    || str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveSign)
                    return false;                
            }

            //let know if it is numeric
            for (int i = 0, n = str.Length; i < n; i++)
            {
                char ch = str[i];
                // Every character must be a digit; an empty string passes, so clearing the box is
                // accepted.
                ret &= Char.IsDigit(ch);
            }

            return ret;

        }

        /// <summary>
        /// Check the pressed-key or clipboard-text whether it still fits into the possible number of characters.
        /// </summary>
        /// <param name="str">the input character via keyboard or clipboard.</param>
        /// <returns>
        /// return "true" if the pressed-key or clipboar-text can be added, otherwise "false"
        /// </returns>
        bool IsTwoChars(string str)
        {

            // A selection is deleted first, since the typed text will replace it and the length
            // check must not count it.
            if (this.SelectionLength > 0)
            {
                this.SelectedText = "";
            }
            // Counts one added character, so a paste of several characters is checked as if it
            // were one.
            int length = this.Text.Length + 1;

            // A limit of zero or less means any length is accepted.
            if (possiblenumber <= 0 || length <= possiblenumber)
                return true;


            else
                return false;

        }


    }

}
