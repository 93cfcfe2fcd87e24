/*
 * A TextBox that keeps its content within a byte budget and shows a placeholder while empty. The
 * budget is MaxBytes, measured in the CodePage encoding or by GSMEncodingHelper when CodePage is
 * 9999. OnPreviewKeyDown blocks typing once the budget is reached. OnTextChanged measures each
 * edit and publishes the size in GetByteNow; when the size, ValidateRule or RegExpression rejects
 * the edit, it restores oldText and the selection saved by OnSelectionChanged. Setting Text
 * through this class, or changing CodePage, MaxBytes or GetByteNow, instead trims the text through
 * ReviseText. The flags textRollback and _updatingByteCount keep these paths from re-checking each
 * other's changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Common;
using System.Text;
using System.Reflection;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public class LenTextBox : TextBox
    {
        /// <summary>
        /// ÊöÇÊó∂‰ΩøÁî®sim code display
        /// </summary>
        private const int _temporarySimCodePage = 9999;

        /// <summary>
        /// The default is true, but the callback only runs on a change, so focus is taken only when
        /// the value later becomes true.
        /// </summary>
        public static PropertyMetadata ForceFocusMetadata = new PropertyMetadata(true, OnForceFocusPropertyChanged);

        /// <summary>
        /// The default code page is that of Encoding.Unicode, where every char costs two bytes.
        /// </summary>
        public static PropertyMetadata CodePageMetadata = new PropertyMetadata(Encoding.Unicode.CodePage, OnCodePagePropertyChanged);

        /// <summary>
        /// A value of 0 means no byte limit: key blocking is off and ReviseText uses a budget of
        /// three bytes per char.
        /// </summary>
        public static PropertyMetadata MaxByteMetadata = new PropertyMetadata(0, OnMaxBytesPropertyChagned);

        public static PropertyMetadata GuideTextMetadata = new PropertyMetadata("", OnGuideTextPropertyChagned);

        public static PropertyMetadata ValidateRuleMetadata = new PropertyMetadata(null, OnValidateRulePropertyChagned);

        public static PropertyMetadata RegExpressionMetadata = new PropertyMetadata("", OnRegExpressionPropertyChagned);

        /// <summary>
        /// Holds the last measured size. An outside change calls ReviseText, which OnTextChanged
        /// suppresses through _updatingByteCount.
        /// </summary>
        public static PropertyMetadata GetByteNowMetadata = new PropertyMetadata(0, GetByteNowPropertyChagned);

        public static readonly DependencyProperty ForceFocusProperty =
            DependencyProperty.Register("ForceFocus", typeof(bool), typeof(LenTextBox), ForceFocusMetadata, null);

        /// <summary>
        /// Setting a code page the validator rejects makes SetValue throw ArgumentException.
        /// </summary>
        public static readonly DependencyProperty CodePageProperty =
            DependencyProperty.Register("CodePage", typeof(int), typeof(LenTextBox), CodePageMetadata,
                                        ValidateCodePageValue);

        public static readonly DependencyProperty MaxBytesProperty =
            DependencyProperty.Register("MaxBytes", typeof(int), typeof(LenTextBox), MaxByteMetadata,
                                        ValidateMaxBytesValue);

        public static readonly DependencyProperty GuideTextProperty =
            DependencyProperty.Register("GuideText", typeof(string), typeof(LenTextBox), GuideTextMetadata, null);

        public static readonly DependencyProperty ValidateRuleProperty =
            DependencyProperty.Register("ValidateRule", typeof(ValidationRule), typeof(LenTextBox), ValidateRuleMetadata,
                                        null);

        public static readonly DependencyProperty RegExpressionProperty =
            DependencyProperty.Register("RegExpression", typeof(string), typeof(LenTextBox), RegExpressionMetadata, null);

        public static readonly DependencyProperty GetByteNowProperty =
            DependencyProperty.Register("GetByteNow", typeof(int), typeof(LenTextBox), GetByteNowMetadata,ValidateGetByteNowValue);

        /// <summary>
        /// The last accepted text, restored by OnTextChanged when an edit is rejected.
        /// </summary>
        private string oldText = null;

        /// <summary>
        /// The selection saved by OnSelectionChanged outside rollbacks and put back after one.
        /// </summary>
        private int oldSelectionStart;

        private int oldSelectionLength;

        /// <summary>
        /// Set while OnTextChanged restores or revises text, so the changes it causes are not
        /// checked again and the saved selection is kept.
        /// </summary>
        private bool textRollback = false;

        /// <summary>
        /// Placeholder flag. SetGuidetextBlock inverts it after applying it, so callers set it
        /// right before each call.
        /// </summary>
        private bool isGuideTextActive = false;

        /// <summary>
        /// GuideText block.
        /// </summary>
        private TextBlock GuideTextBlock;

        /// <summary>
        /// The _in text property changing.
        /// </summary>
        private bool _inTextPropertyChanging;

        /// <summary>
        /// Whether the last pressed key is backspace.
        /// </summary>
        private bool IsBackSpace;

        /// <summary>
        /// Set while OnTextChanged updates GetByteNow, so the count change does not rewrite the text.
        /// </summary>
        private bool _updatingByteCount;

        /// <summary>
        /// Gets or sets ForceFocus.
        /// </summary>
        public bool ForceFocus
        {
            get { return (bool)GetValue(ForceFocusProperty); }
            set
            {
                SetValue(ForceFocusProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets GuideText.
        /// </summary>
        public string GuideText
        {
            get { return (string)GetValue(GuideTextProperty); }
            set
            {
                SetValue(GuideTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets RegExpression.
        /// </summary>
        public string RegExpression
        {
            get { return (string)GetValue(RegExpressionProperty); }
            set
            {
                SetValue(RegExpressionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the codepage for text encoding
        /// </summary>
        public int CodePage
        {
            get { return (int)GetValue(CodePageProperty); }
            set
            {
                SetValue(CodePageProperty, value);
            }
        }

        /// <summary>
        /// input char bytes Count.
        /// </summary>
        public int GetByteNow 
        {
            get { return (int)GetValue(GetByteNowProperty); }
            set
            {
                SetValue(GetByteNowProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of bytes allowed for this control
        /// </summary>
        public int MaxBytes
        {
            get { return (int)GetValue(MaxBytesProperty); }
            set
            {
                SetValue(MaxBytesProperty, value);
            }
        }

        /// <summary>
        /// Input text.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Empty text skips ReviseText and turns the placeholder on; other text is trimmed
                // to fit before it reaches the base property. Only callers typed as LenTextBox use
                // this setter. Bindings and TextBox-typed references write TextProperty directly
                // and are checked by OnTextChanged alone.
                if (value == string.Empty)
                {
                    ActivateGuideText(true);
                    SetGuideText(GuideText);
                    base.Text = value;
                }
                else
                {
                    ActivateGuideText(false);
                    SetGuidetextBlock(GuideText);

                    // Lets the rollback in OnTextChanged, raised by the next assignment, know that
                    // the change came from this setter, so it can rebuild an empty oldText.
                    this._inTextPropertyChanging = true;
                    base.Text = this.ReviseText(value, CodePage, MaxBytes);
                    this._inTextPropertyChanging = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets TextValidateRule
        /// </summary>
        public ValidationRule ValidateRule
        {
            // A plain auto-property, separate from ValidateRuleProperty; the property callback
            // copies into it, and OnTextChanged reads it.
            get;
            set;
        }

        public LenTextBox()
        {
            // The placeholder's template part is looked up by name, so its state is applied again
            // once the control is loaded.
            this.Loaded += new RoutedEventHandler(LenTextBox_Loaded);
        }

        void LenTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (base.Text == string.Empty)
            {
                ActivateGuideText(true);
                SetGuideText(GuideText);
            }
        }

        /// <summary>
        /// 激活 显示提示语（GuideText）
        /// </summary>
        /// <param name="activate">true for activate; false for deactivate</param>
        private void ActivateGuideText(bool activate)
        {
            if (activate)
            {
                this.isGuideTextActive = true;
            }
            else
            {
                this.isGuideTextActive = false;
            }
        }

        /// <summary>
        /// check does the codePage has been suppported.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool ValidateCodePageValue(object obj)
        {
            // Accepts any code page listed by Encoding.GetEncodings, plus _temporarySimCodePage.
            int codePage = (int)obj;

            foreach (EncodingInfo encodingInfo in Encoding.GetEncodings())
            {
                if (encodingInfo.CodePage == codePage || codePage == _temporarySimCodePage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// make sure it 's positive
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool ValidateMaxBytesValue(object obj)
        {
            int maxBytes = (int)obj;
            // Negative limits are rejected; 0 is allowed and means no limit.
            return maxBytes >= 0;
        }

        private static bool ValidateGetByteNowValue(object obj)
        {
            int getByteNow = (int)obj;
            return getByteNow >= 0;
        }

        /// <summary>
        /// Force Focus propery changed event, triggerd by Update notification;
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnForceFocusPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true focuses the control; a change to false does nothing.
            if (e.NewValue is bool && (bool)e.NewValue) 
            {
                LenTextBox textBox = obj as LenTextBox;
                textBox.Focus();
            }
        }

        private static bool _isCodePageChange = false;
        //判定是否来自 编码方式与转换方式的 改变。
        /// <summary>
        /// Code page property changed event, trigger ReviseText method execution
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnCodePagePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            // The flag is static and shared by all instances; it is set only for the duration of
            // this ReviseText call.
            LenTextBox._isCodePageChange = true;

            LenTextBox.ReviseText();

            LenTextBox._isCodePageChange = false;
        }

        /// <summary>
        /// Maximum bytes property value changed event, trigger ReviseText method execution
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnMaxBytesPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            if (LenTextBox == null)
            {
                return;
            }
            else
            {
                LenTextBox.ReviseText();
            }
        }

        /// <summary>
        /// 获取输入字符数量
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void GetByteNowPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            // Skips revising when the change came from OnTextChanged's own count update.
            if (LenTextBox._updatingByteCount)
                return;
            LenTextBox.ReviseText();
        }

        /// <summary>
        /// GuideText proerty value changed event, set GuideText block's Text property
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnGuideTextPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            LenTextBox.SetGuideText(e.NewValue);
        }

        /// <summary>
        /// TextValideRule property changed event, add text validate rule
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void OnValidateRulePropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            if (LenTextBox == null)
            {
                return;
            }
            else
            {
                // The rule is attached only if Text already has a binding when ValidateRule
                // changes. Each change adds another rule without removing earlier ones.
                Binding b = BindingOperations.GetBinding(LenTextBox, TextProperty);
                if (b != null)
                {
                    if (e.NewValue is ValidationRule)
                    {
                        LenTextBox.ValidateRule = e.NewValue as ValidationRule;
                        if (b != null)
                        {
                            b.ValidationRules.Add(e.NewValue as ValidationRule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Regular expression property changed
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e">Changed event argument</param>
        private static void OnRegExpressionPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            LenTextBox LenTextBox = obj as LenTextBox;
            if (LenTextBox == null)
            {
                return;
            }
            LenTextBox.RegExpression = e.NewValue as string;
        }

        /// <summary>
        /// Gets or sets FilterString.
        /// </summary>
        public string FilterString 
        { 
            get; 
            set;
        }

        /// <summary>
        /// Check if it greaters than max value.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // IsBackSpace keeps the value set here until the next key press, and OnTextChanged
            // reads it for every change up to then.
            if (e.Key != System.Windows.Input.Key.Back)
                this.IsBackSpace = false;
            else
                this.IsBackSpace = true;

            if (this.MaxBytes > 0)
            {
                int currentByteCount = -1;
                if (this.CodePage != _temporarySimCodePage)
                {
                    // With the Unicode default, "ab" measures 4 bytes.
                    currentByteCount = Encoding.GetEncoding(CodePage).GetByteCount(Text);
                }
                else
                {
                    // The GSM size can be -1, which the check below treats as unknown and never
                    // blocks on.
                    currentByteCount = GSMEncodingHelper.WmGetSimCodeSizeN(Text.ToCharArray(), Text.ToCharArray().Length);
                }

                // Copy, cut and paste pass; a paste that overflows is undone in OnTextChanged.
                if ((e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control && e.Key == System.Windows.Input.Key.C) ||
                    (e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control && e.Key == System.Windows.Input.Key.X) ||
                    (e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control && e.Key == System.Windows.Input.Key.V))
                {
                    return;
                }

                if (e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right ||
                    e.Key == System.Windows.Input.Key.Home || e.Key == System.Windows.Input.Key.End || e.Key == System.Windows.Input.Key.Prior || e.Key == System.Windows.Input.Key.Next ||
                    e.Key == System.Windows.Input.Key.Insert || e.Key == System.Windows.Input.Key.Delete || e.Key == System.Windows.Input.Key.Back)
                {
                    return;
                }

                // With a selection, a typed char replaces it and may shrink the text, so the key
                // is let through and checked afterwards.
                if (SelectedText.Length > 0)
                {
                    return;
                }

                // Example: MaxBytes 10 with a current size of 10 blocks the key; at 9 the key
                // passes and OnTextChanged judges the result.
                if (currentByteCount > -1 && this.MaxBytes <= currentByteCount)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 提示收信人名称或地址样式。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // After a Backspace the text is stored as the new rollback target without measuring,
            // and GetByteNow is not updated on this path.
            if (IsBackSpace)
            {
                this.oldText = base.Text;
                return;
            }

            this.isGuideTextActive = false;
            SetGuideText(GuideText);

            // Skipped during a rollback, whose Clear and AppendText raise this method again.
            if (!this.textRollback)
            {
                string currentText = base.Text;
                int maxBytes = MaxBytes;
                // Keeps the GetByteNow assignments below from calling ReviseText; it is reset in
                // finally.
                this._updatingByteCount = true;
                try
                {
                    int maxChars = 0;
                    //Check the encodering
                    if (this.CodePage != _temporarySimCodePage)
                    {
                        // Exception fallbacks make any char the code page cannot encode throw
                        // EncoderFallbackException, which the catch below handles.
                        Encoding enc = Encoding.GetEncoding(CodePage, new EncoderExceptionFallback(), new DecoderExceptionFallback());
                        if (FilterString != null && FilterString.Length > 0)
                            currentText = currentText.Replace(FilterString, "");
                        // FilterString occurrences are removed before measuring, so they cost no
                        // bytes; the filtered text is also what gets validated and saved as
                        // oldText.
                        maxChars = enc.GetByteCount(currentText);
                        this.GetByteNow = maxChars;
                    }
                    else
                    {
                        // The helper returns -1 when the text contains a char outside the GSM tables.
                        maxChars = Math.Max(0, GSMEncodingHelper.WmGetSimCodeSizeN(currentText.ToCharArray(), currentText.ToCharArray().Length));//安字节算
                        this.GetByteNow = maxChars;
                    }

                    //Check the rules
                    ValidationResult result = ValidationResult.ValidResult;
                    if (ValidateRule != null)
                    {
                        result = ValidateRule.Validate(currentText, System.Globalization.CultureInfo.CurrentUICulture);
                    }

                    //rollback
                    if (maxBytes > 0 && maxChars > maxBytes || result != ValidationResult.ValidResult || !this.ValidateExpression(currentText))
                    {
                        // The edit is rejected when it exceeds a positive MaxBytes, or when
                        // ValidateRule or RegExpression fails. This assignment leaves GetByteNow
                        // equal to maxChars, the size of the rejected text.
                        this.GetByteNow -= this.GetByteNow - maxChars;
                        this.textRollback = true;

                        // DeclareChangeBlock batches the clear and the append into one text
                        // change.
                        using (this.DeclareChangeBlock())
                        {
                            this.Clear();
                            //把输入框清空，恢复原始值。
                            //从粘贴当中进来。
                            #region Do While Inpute Text property changing and oldText is emptyed by Control clear function
                            //计算后oldText值还是为空。
                            if (string.IsNullOrEmpty(this.oldText) && this._inTextPropertyChanging == true)
                            {
                                // oldText can be empty when the Text setter pushes text into an
                                // empty box; it is then rebuilt from the rejected text cut to its
                                // first MaxBytes bytes. Example: with a single-byte code page and
                                // MaxBytes 5, "abcdefg" becomes "abcde".
                                Encoding enc = Encoding.GetEncoding(CodePage);
                                byte[] strByte = enc.GetBytes(currentText);
                                this.oldText = enc.GetString(strByte, 0, Math.Min(MaxBytes, strByte.Length));

                                //AFter Byte encoded, I got the string that is too long.
                                if (this.oldText.Length > 0 && this.oldText[this.oldText.Length - 1] == (char)0xFFFD)
                                {
                                    // Drops one trailing 0xFFFD char from the cut text.
                                    this.oldText = this.oldText.Substring(0, this.oldText.Length - 1);
                                }
                            }
                            #endregion
                            //bug描述，input text content, paste text content, then the oldText value is still empty.

                            this.AppendText(oldText);//此oldText值始终是正确的。
                        }

                        // Restored after the change block so the caret returns to where it was
                        // before the rejected edit.
                        this.SelectionStart = this.oldSelectionStart;
                        this.SelectionLength = this.oldSelectionLength;

                        this.textRollback = false;
                    }
                    else
                    {
                        // An accepted edit becomes the next rollback target.
                        this.oldText = currentText;
                    }
                }
                catch (EncoderFallbackException)
                {
                    // For an unencodable char, ReviseText re-encodes with the encoding's default
                    // fallback. It runs under textRollback so its own text change is not checked
                    // again.
                    this.textRollback = true;
                    this.ReviseText();
                    this.textRollback = false;
                }
                finally
                {
                    this._updatingByteCount = false;
                }
            }
        }

        /// <summary>
        /// ÈáçÁΩÆÂÖâÊ†áÊâÄÂú®‰ΩçÁΩÆ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!this.textRollback)
            {
                // Saved only outside rollbacks, so the selection from before a rejected edit
                // survives the Clear and AppendText.
                this.oldSelectionStart = this.SelectionStart;
                this.oldSelectionLength = this.SelectionLength;
            }
        }

        /// <summary>
        /// Put target text in a string builder and calls revise method.
        /// </summary>
        /// <param name="text">Target text.</param>
        /// <param name="codePage">Code page.</param>
        /// <param name="maxBytes">Max bytes value.</param>
        /// <returns>Revised text.</returns>
        private string ReviseText(string text, int codePage, int maxBytes)
        {
            #region Defect_ID 633660 when in edit mode, switch encode mode, can't see horizontal scroll bar.
            // Returns text unchanged when it fits, else a trimmed copy. During a CodePage change,
            // the text is first replaced by the TelContent property of a DataContext whose type
            // name contains TelItemVM, read by reflection.
            if (_isCodePageChange && this.DataContext != null)
            {
                if (this.DataContext.GetType().ToString().Contains("TelItemVM"))
                {
                    PropertyInfo telProperty = this.DataContext.GetType().GetProperty("TelContent");
                    if (telProperty != null)
                    {
                        text = telProperty.GetValue(this.DataContext, null).ToString();
                    }
                }
            }
            #endregion

            if (text != null && text.Length > 0)
            {
                #region 替换掉特殊输入的字符

                string repString = text;
                // FilterString is removed for measuring. When nothing is trimmed, the original
                // text is returned with the filter string still in it.
                if (this.FilterString != null && this.FilterString.Length > 0)
                {
                    repString = text.Replace(this.FilterString, "");
                }

                #endregion

                char[] ChirArr = repString.ToCharArray();

                if (maxBytes == 0)
                {
                    // With no limit set, the budget is three bytes per char, for example 12 for 4
                    // chars.
                    maxBytes = ChirArr.Length * 3;
                }

                bool fallback = false;

                bool reviseText = false;

                try
                {
                    if (this.CodePage == _temporarySimCodePage)
                    {
                        fallback = GSMEncodingHelper.WmGetSimCodeSizeN(ChirArr, ChirArr.Length) > maxBytes;
                    }
                    else
                    {
                        Encoding enc = Encoding.GetEncoding(codePage,
                                                            new EncoderExceptionFallback(),
                                                            new DecoderExceptionFallback());

                        // Exception fallbacks make an unencodable char throw, which marks the text
                        // for trimming instead.
                        fallback = enc.GetByteCount(ChirArr) > maxBytes;
                    }
                }
                catch (EncoderFallbackException)
                {
                    //invalid character
                    reviseText = true;
                }


                if (fallback || reviseText)
                {
                    int byteSize = 0;

                    if (this.CodePage == _temporarySimCodePage)
                    {
                        // The char count kept is the longest prefix of the filtered chars whose
                        // GSM size fits maxBytes.
                        byteSize = ChirArr.Length;
                        // Example: MaxBytes 5 with 'A', 'B', 0x416, 0x429. All four chars measure
                        // 3 + 4 = 7 and three measure 6, but two measure 2 by the pure GSM count,
                        // so 2 chars are kept. A size of -1 never exceeds maxBytes, so it also
                        // stops the loop.
                        while (byteSize > 0 && GSMEncodingHelper.WmGetSimCodeSizeN(ChirArr, byteSize) > maxBytes)
                        {
                            byteSize--;
                        }
                    }
                    else
                    {
                        // Encodes as many chars as fit in maxBytes bytes with the encoding's
                        // default fallback. GetChars then decodes the first charsUsed bytes of
                        // inStr back over ChirArr, and its char count sets the returned length.
                        byte[] inStr = new byte[maxBytes];

                        int charsUsed;
                        bool completed;

                        Encoding enc = Encoding.GetEncoding(codePage);
                        enc.GetEncoder().Convert(ChirArr, 0, ChirArr.Length, inStr, 0, maxBytes, true, out byteSize, out charsUsed, out completed);
                        byteSize = enc.GetDecoder().GetChars(inStr, 0, charsUsed, ChirArr, 0);
                    }

                    return new string(ChirArr, 0, byteSize);

                }
            }
            return text;
        }

        /// <summary>
        /// Call ReviseText method, put caret to the end
        /// </summary>
        private void ReviseText()
        {
            // Applies the trim to the current text and clamps the old selection to the new length;
            // the base.Text assignment also runs OnTextChanged. Example: a caret at 6 in "abcdef"
            // trimmed to "abcd" moves to 4 with length 0.
            int start = SelectionStart;
            int length = SelectionLength;

            base.Text = ReviseText(base.Text, CodePage, MaxBytes);
            SelectionStart = Math.Min(base.Text.Length, start);
            SelectionLength = Math.Min(length, base.Text.Length - SelectionStart);
        }

        /// <summary>
        /// ËÆæÁΩÆGuideTextÂùóÁöÑÂÜÖÂÆπ
        /// </summary>
        /// <param name="obj"></param>
        private void SetGuideText(object obj)
        {
            // Sets the flag from whether Text is empty; SetGuidetextBlock then shows or hides the
            // placeholder from it.
            if (Text == string.Empty)
            {
                isGuideTextActive = true;
            }
            else
            {
                isGuideTextActive = false;
            }
            SetGuidetextBlock(obj);
        }


        private void SetGuidetextBlock(object obj)
        {
            // The placeholder is the template part named PART_GuidText; before the template is
            // applied it is not found and nothing changes.
            GuideTextBlock = VisualTreeSearch.GetDescendantByName(this, "PART_GuidText")as TextBlock;
            if (GuideTextBlock != null)
            {
                GuideTextBlock.Text = obj as string;

                if (isGuideTextActive)
                {
                    GuideTextBlock.Visibility = System.Windows.Visibility.Visible;
                    // The flag is flipped after use, so it does not reflect the current
                    // visibility; each caller sets it first.
                    isGuideTextActive = false;
                }
                else
                {
                    GuideTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                    isGuideTextActive = true;
                }
            }
        }

        /// <summary>
        /// get focus occurs
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Focus always hides the placeholder, even when the box is empty; OnLostFocus shows it
            // again if the box is still empty.
            this.isGuideTextActive = false;
            SetGuidetextBlock(GuideText);
            base.OnGotKeyboardFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            //LostFocus Execute
            SetGuideText(GuideText);
            base.OnLostFocus(e);
        }

        /// <summary>
        /// check input text is match the regular expression.
        /// </summary>
        /// <param name="targetStr">the input text.</param>
        /// <returns>return bool value.</returns>
        private bool ValidateExpression(string targetStr)
        {
            // Valid when there is no pattern or no text. An invalid pattern makes every non-empty
            // text invalid.
            if (string.IsNullOrEmpty(this.RegExpression) || string.IsNullOrEmpty(targetStr))
            {
                return true;
            }

            string destinationString;
            System.Text.RegularExpressions.Regex regularEx;
            try
            {
                destinationString = targetStr;
                regularEx = new System.Text.RegularExpressions.Regex(RegExpression);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }

            // Valid only when the pattern yields one match per char. Example: "[0-9]" on "123"
            // gives 3 matches for 3 chars and passes, and on "12a" gives 2 and fails; "[0-9]+" on
            // "123" gives 1 match and fails.
            if (regularEx.Matches(destinationString).Count == destinationString.Length)
            {
                return true;
            }
            return false;
        }

        public void ErrorToolTipDispatcherTimer(object Message)
        {
            // Shows Message in a tooltip placed above the control and opens it at once; a 2-second
            // DispatcherTimer then closes it.
            System.Windows.Controls.ToolTip errorMsgTip = new System.Windows.Controls.ToolTip();//errorMsgTip initial.
            errorMsgTip.Content = Message;
            errorMsgTip.PlacementTarget = this;
            errorMsgTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            errorMsgTip.PlacementRectangle = new Rect(10, 0, 0, 0);
            this.ToolTip = errorMsgTip;
            errorMsgTip.IsOpen = true;

            System.Windows.Threading.DispatcherTimer _dtimer = new System.Windows.Threading.DispatcherTimer();
            _dtimer.Interval = new TimeSpan(0, 0, 2);//2s
            _dtimer.IsEnabled = true;

            // Closes the tooltip on the timer's tick.
            _dtimer.Tick += new EventHandler(delegate(object timerSender, EventArgs timerArgs)
            {
                if (errorMsgTip != null)
                {
                    errorMsgTip.IsOpen = false;
                }

                errorMsgTip = null;
                _dtimer = null;
            });
        }
    }
}
