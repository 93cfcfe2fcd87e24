/*
 * A WPF text box that keeps its content within a byte budget measured in a chosen code page,
 * optionally checked against a ValidationRule and a regular expression, and shows a guide text
 * overlay while it is empty and unfocused. Every text change goes through OnTextChanged, which
 * measures the bytes with FilterString removed, publishes the count in GetByteNow, and on any
 * failed check rolls back to the last accepted text and selection held in oldText and the
 * selection fields. The textRollback flag guards that restore, so the restored edit is not checked
 * again and selection tracking pauses. The Text setter and changes to CodePage, MaxBytes or
 * GetByteNow instead trim the text through ReviseText. Guide text visibility follows
 * isGuideTextActive, which callers set right before SetGuidetextBlock because that method inverts
 * it after use.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using Kies.UI.Util;
using Kies.Locale.Resources;

namespace Kies.UI.Controls
{
    /// <summary>
    /// SearchTextBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchTextBox : TextBox, INotifyPropertyChanged
    {
        private const int _temporarySimCodePage = 9999 ;
		private const int _temporarySimCodePage2 = 9998 ;
		
        public SearchTextBox()
        {
            InitializeComponent();
            // The guide TextBlock is looked up in the visual tree, so an initially empty box gets
            // its guide text once it has loaded.
            this.Loaded += new RoutedEventHandler(LenTextBox_Loaded);
            this.Style = this.FindResource("TextBoxStyle") as Style;
        }

        /// <summary>
        /// Set from OnTextChanged; the setter raises PropertyChanged on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        private bool _hasText =false;
        public bool HasText
        {
            get { return _hasText; }
            set
            {
                _hasText = value;
                OnPropertyChanged("HasText");
            }
        }

        #region 설정 가능한 프러퍼티 -- ForceFocus, CodePage, MaxBytes, GuideText, ValidateRule

        /// <summary>
        /// 프러퍼티 - ForceFocus
        /// </summary>
        public bool ForceFocus
        {
            get { return (bool) GetValue(ForceFocusProperty); }
            set { SetValue(ForceFocusProperty, value); }
        }
        /// <summary>
        /// Because the default is already true, assigning true to an untouched box raises no
        /// callback and takes no focus; the callback runs only when the value changes.
        /// </summary>
        public static PropertyMetadata ForceFocusMetadata = new PropertyMetadata(true, OnForceFocusPropertyChanged);
        public static readonly DependencyProperty ForceFocusProperty =
            DependencyProperty.Register("ForceFocus", typeof(bool), typeof(SearchTextBox), ForceFocusMetadata);

        /// <summary>
        /// 프러퍼티 - GuideText
        /// </summary>
        public string GuideText
        {
            get { return (string) GetValue(GuideTextProperty); }
            set { SetValue(GuideTextProperty, value); }
        }
        public static PropertyMetadata GuideTextMetadata = new PropertyMetadata("", OnGuideTextPropertyChagned);
        public static readonly DependencyProperty GuideTextProperty 
            = DependencyProperty.Register("GuideText", typeof(string), typeof(SearchTextBox), GuideTextMetadata);

        // 정규식 검증
        public string RegExpression
        {
            get { return (string)GetValue(RegExpressionProperty); }
            set { SetValue(RegExpressionProperty, value); }
        }
        public static PropertyMetadata RegExpressionMetadata = new PropertyMetadata("", OnRegExpressionPropertyChagned);
        public static readonly DependencyProperty RegExpressionProperty
            = DependencyProperty.Register("RegExpression", typeof(string), typeof(SearchTextBox), RegExpressionMetadata);


        /// <summary>
        /// 프러퍼티 - CodePage
        /// </summary>
        public int CodePage
        {
            get { return (int) GetValue(CodePageProperty); }
            set { SetValue(CodePageProperty, value); }
        }
        /// <summary>
        /// Defaults to the UTF-16 code page of Encoding.Unicode; ValidateCodePageValue checks each
        /// new value before it is stored.
        /// </summary>
        public static PropertyMetadata CodePageMetadata = new PropertyMetadata(Encoding.Unicode.CodePage, OnCodePagePropertyChanged);
        public static readonly DependencyProperty CodePageProperty =
            DependencyProperty.Register("CodePage", typeof(int), typeof(SearchTextBox), CodePageMetadata, new ValidateValueCallback(ValidateCodePageValue));

        //get byte value
        public int GetByteNow
        {
            get { return (int)GetValue(GetByteNowProperty); }
            set { SetValue(GetByteNowProperty, value); }
        }

        public static PropertyMetadata GetByteNowMetadata = new PropertyMetadata(0, GetByteNowPropertyChagned);

        /// <summary>
        /// Holds the last measured byte count written by OnTextChanged; its change callback re-runs
        /// ReviseText, so writing a different count also re-trims the text.
        /// </summary>
        public static readonly DependencyProperty GetByteNowProperty =
            DependencyProperty.Register("GetByteNow", typeof(int), typeof(SearchTextBox), GetByteNowMetadata, new ValidateValueCallback(ValidateGetByteNowValue));


        /// <summary>
        /// 프러퍼티 - MaxBytes
        /// </summary>
        public int MaxBytes
        {
            get { return (int) GetValue(MaxBytesProperty); }
            set { SetValue(MaxBytesProperty, value); }
        }
        /// <summary>
        /// In OnKeyDown and OnTextChanged a MaxBytes of 0 means no size limit;
        /// ValidateMaxBytesValue rejects negative values.
        /// </summary>
        public static PropertyMetadata MaxByteMetadata = new PropertyMetadata(0, OnMaxBytesPropertyChagned);
        public static readonly DependencyProperty MaxBytesProperty =
            DependencyProperty.Register("MaxBytes", typeof(int), typeof(SearchTextBox), MaxByteMetadata, new ValidateValueCallback(ValidateMaxBytesValue));

        /// <summary>
        /// 프러퍼티 - Text
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set {
                // This setter hides TextBox.Text with new, so only calls made through a
                // SearchTextBox reference reach it. An empty value switches the guide text on
                // before clearing.
                if (value == "")
                {
                        this.ActivateGuideText(true);
                        SetGuideText(GuideText);
                        base.Text = value;
                }
                else
                {
                    this.ActivateGuideText(false);
                    SetGuidetextBlock(GuideText);
                    // OnTextChanged runs during the base assignment, and on a rollback it uses
                    // this flag to rebuild oldText from the new value when no earlier text was
                    // accepted.
                    _inTextPropertyChanging = true;
                    base.Text = this.ReviseText(value, CodePage, MaxBytes);
                    _inTextPropertyChanging = false;
                }
            }
        }

        /// <summary>
        /// This CLR property is separate from ValidateRuleProperty. OnTextChanged reads this one,
        /// and the dependency property's callback fills it only when Text is bound.
        /// </summary>
        public ValidationRule ValidateRule { get; set; }
        public static PropertyMetadata ValidateRuleMetadata = new PropertyMetadata(default(ValidationRule), OnValidateRulePropertyChagned);
        public static readonly DependencyProperty ValidateRuleProperty =
            DependencyProperty.Register("ValidateRule", typeof(ValidationRule), typeof(SearchTextBox), ValidateRuleMetadata);


        /// <summary>
        /// OnTextChanged and ReviseText remove this substring before measuring and validating; null
        /// or empty turns filtering off.
        /// </summary>
        public string FilterString { get; set; }

        void LenTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (base.Text == "")
            {
                this.ActivateGuideText(true);
                SetGuideText(GuideText);
            }

        }

        #endregion

        #region 내부 프러퍼티 -- Rollback, 이전 Text 정보

        /// <summary>
        /// The last accepted text and selection, which OnTextChanged restores when a change is
        /// rejected.
        /// </summary>
        private string oldText;
        private int oldSelectionStart;
        private int oldSelectionLength;
        /// <summary>
        /// True while the control writes its own text, so OnTextChanged skips its checks and
        /// OnSelectionChanged keeps the saved selection.
        /// </summary>
        private bool textRollback = false;

        #endregion

        #region 이벤트 핸들러

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // The key event is marked handled once the byte count has reached MaxBytes. Example:
            // MaxBytes 10 with UTF-16 text "abcde" gives curlen 10, and since 10 <= 10 the key is
            // handled.
            if (MaxBytes > 0 )
            {
                int curlen = -1;

                // Sim code pages are measured by GSMEncodingHelper instead of a .NET Encoding.
                if (GSMEncodingHelper.IsSimCodePage(CodePage))
                    curlen = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, this.Text.ToCharArray(), this.Text.ToCharArray().Length);
                else
                    curlen = Encoding.GetEncoding(CodePage).GetByteCount(this.Text);

                if (curlen > -1 && MaxBytes <= curlen)
                {
                    e.Handled = true;
                }
            }

            // Escape clears through base.Text, which bypasses the new Text setter; OnTextChanged
            // then updates HasText and the guide text.
            if (e.Key == Key.Escape)
            {
                base.Text = "";
            }
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the new Text setter so the guide text is switched back on.
            this.Text = "";
        }


        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (Text.Length > 0)
            {
                HasText = true;
            }
            else
            {
                HasText = false;
            }

            // Reset so that SetGuideText can recompute it from emptiness and focus.
            isGuideTextActive = false;
            SetGuideText(GuideText);

            if (!textRollback)
            {
                // MaxBytes is copied so the size check uses one value for the whole pass.
                string tempStr = base.Text;
                int coptMaxBytes = MaxBytes;

                try
                {
                    //is SimCode?
                     
                    int curLen = 0;
                     

                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                    {
                        curLen = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, tempStr.ToCharArray(), tempStr.ToCharArray().Length);
                        GetByteNow = curLen; 
                    }
                    else
                    {
                        // Exception fallbacks make a character the code page cannot encode throw
                        // EncoderFallbackException instead of being replaced, which sends control
                        // to the catch that trims the text.
                        Encoding encoding = Encoding.GetEncoding(CodePage,
                                        new EncoderExceptionFallback(),
                                        new DecoderExceptionFallback());

                        if (this.FilterString != null ) 
                        {
                            if(this.FilterString.Length > 0) 
                                tempStr = tempStr.Replace(this.FilterString, "");
                        }
                        
                        curLen = encoding.GetByteCount(tempStr);
                        GetByteNow = curLen;
                    }
                    // Without a ValidateRule the rule check passes.
                    ValidationResult result = ValidationResult.ValidResult ;
                    if(null != ValidateRule)
                        result=ValidateRule.Validate(tempStr, System.Globalization.CultureInfo.CurrentUICulture);

                    // Any one failure rejects the change: a byte count above a positive MaxBytes,
                    // a failed rule, or a failed regular expression check.
                    if ( ( coptMaxBytes > 0 && curLen > coptMaxBytes) || 

                        (result != ValidationResult.ValidResult) ||

                        (ValidateExpression(tempStr) != true) )               // 정규식 검사

                    {
                        // Subtracting (GetByteNow - curLen) leaves GetByteNow equal to curLen.
                        GetByteNow -= GetByteNow - curLen;
                        // Raised so the TextChanged caused by the restore is skipped and the saved
                        // selection is not overwritten.
                        textRollback = true;
						// DeclareChangeBlock groups Clear and AppendText into one change, so the
						// intermediate empty text is never reported on its own.
						using (DeclareChangeBlock())
						{
                            Clear();
                            // When nothing has been accepted yet and the change came from the Text
                            // setter, oldText is rebuilt as the prefix that fits in MaxBytes
                            // bytes. Example: in UTF-8, "가나" is 6 bytes; with MaxBytes 4 the first
                            // 4 bytes decode to "가" followed by U+FFFD for the cut character, and
                            // the trailing U+FFFD is dropped.
                            if(String.IsNullOrEmpty(oldText) && _inTextPropertyChanging)
                            {
                                Encoding encoding = Encoding.GetEncoding(CodePage);
                                byte[] bytes = encoding.GetBytes(tempStr);
                                oldText = encoding.GetString(bytes, 0, Math.Min(bytes.Length, MaxBytes));
                                if (oldText.Length > 0 && oldText[oldText.Length-1] == '\ufffd')oldText = oldText.Substring(0, oldText.Length-1);
                            }
                            AppendText(oldText);
						}
                        // The selection recorded before the rejected edit is restored;
                        // OnSelectionChanged leaves it alone while textRollback is true.
                        SelectionStart = oldSelectionStart;
                        SelectionLength = oldSelectionLength;
                        textRollback = false;
                    }
                    else
                    {
                        // The accepted text is stored with FilterString already removed.
                        oldText = tempStr;
                    }
                }
                catch (EncoderFallbackException )
                {
                    // An unencodable character trims the whole text through ReviseText, again
                    // under textRollback so the resulting TextChanged is not checked.
                    textRollback = true;
                    ReviseText();
                    textRollback = false;
                }
            }
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Skipping updates during a rollback keeps the selection from before the edit
            // available for the restore.
            if (!textRollback)
            {
                oldSelectionStart = SelectionStart;
                oldSelectionLength = SelectionLength;
            }
        }

        #endregion

        #region Get ByteCount
        /// <summary>
        /// Returns the text unchanged when it fits maxBytes and encodes cleanly. Otherwise it
        /// returns the FilterString-stripped text cut to the prefix that encodes within maxBytes
        /// bytes. Null or empty text is returned as is.
        /// </summary>
        private string ReviseText(string text, int codePage, int maxBytes)
        {
            if (text != null && text.Length > 0)
            {
                string filterStr = text;
                if (this.FilterString != null)
                {
                    if (this.FilterString.Length > 0)
                        filterStr = text.Replace(this.FilterString, "");
                }
                char[] ch = filterStr.ToCharArray();

                // A limit of 0 becomes three bytes per character; for example, 4 characters allow
                // 12 bytes.
                if (maxBytes == 0) {
                    maxBytes = ch.Length * 3;
                }

                bool isOldSize = false; ;
                bool isBadCharSize = false;

                //check text size
                try
                {
                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                        isOldSize = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, ch, ch.Length) > maxBytes;
                    else
                    {
                        Encoding encoding = Encoding.GetEncoding(codePage,
                                    new EncoderExceptionFallback(), 
                                    new DecoderExceptionFallback());

                        // An unencodable character throws here and sets isBadCharSize, which
                        // forces the trimming path even when the size would fit.
                        isOldSize = encoding.GetByteCount(ch) > maxBytes;
                    }
                }
                catch (EncoderFallbackException )
                {
                    isBadCharSize = true;
                }

                if (isOldSize || isBadCharSize)
                {
                    byte[] bytes = new byte[maxBytes];
                    int bytesUsed = 0;
                    int charsUsed = 0;
                    bool completed = false;

                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                    {
                        // For sim code pages, only the charsUsed count reported by
                        // GSMEncodingHelper decides how many characters of ch are returned.
                        GSMEncodingHelper.WmConvertPCode2GSM( ref bytes, ref charsUsed, text.ToCharArray(), text.Length );
                    }
                    else
                    {

                        Encoding encoding = Encoding.GetEncoding(codePage);
                        // Convert encodes as many whole characters as fit in the maxBytes buffer,
                        // and the decode writes them back into ch, giving the final count.
                        // Example: UTF-16 "abcd" with maxBytes 5 writes 4 bytes, so "ab" is
                        // returned. This encoding uses the default fallback, so an unencodable
                        // character becomes a replacement here instead of throwing.
                        encoding.GetEncoder().Convert(ch, 0, ch.Length, bytes, 0, maxBytes, true, out charsUsed, out bytesUsed, out completed);
                        charsUsed = encoding.GetDecoder().GetChars(bytes, 0, bytesUsed, ch, 0);
                    }

                    return new string(ch, 0, charsUsed);

                }
            }

            return text;
        }


        /// <summary>
        /// Re-trims the current text in place and clamps the selection to the new length. Example:
        /// start 8 and length 4 on text cut to 6 characters become start 6 and length 0.
        /// </summary>
        private void ReviseText()
        {
            int selectionStart = SelectionStart;
            int selectionLength = SelectionLength;

            base.Text = ReviseText(base.Text, CodePage, MaxBytes);

            SelectionStart = Math.Min(base.Text.Length, selectionStart);
            SelectionLength = Math.Min(selectionLength, base.Text.Length - SelectionStart);
        }

        #endregion

        #region 프러퍼티 변경 핸들러

        /// <summary>
        /// Accepts any code page listed by Encoding.GetEncodings or any value GSMEncodingHelper
        /// reports as a sim code page; a rejected value makes SetValue throw ArgumentException.
        /// </summary>
        private static bool ValidateCodePageValue(object obj)
        {
            int newValue = (int) obj;

            EncodingInfo[] infoList = Encoding.GetEncodings();
            foreach (EncodingInfo info in infoList)
            {
                if (info.CodePage == newValue )
                    return true;
                else if(GSMEncodingHelper.IsSimCodePage(newValue) )
                    return true;
            }
            return false;
        }
        private static bool ValidateMaxBytesValue(object obj)
        {
            int newValue = (int) obj;
            return newValue >= 0;
        }
        private static bool ValidateGetByteNowValue(object obj)
        {
            int newValue = (int)obj;
            return newValue >= 0;
        }
        /// <summary>
        /// Focuses the box only when the new value is true; setting false does nothing.
        /// </summary>
        private static void OnForceFocusPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool) e.NewValue)
            {
                SearchTextBox dateTextBox = obj as SearchTextBox;
                if (dateTextBox == null) return;

                dateTextBox.Focus();
            }
        }
        /// <summary>
        /// Changing the code page re-trims the existing text to the new encoding.
        /// </summary>
        private static void OnCodePagePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;

            dateNumberTextBox.ReviseText();
        }
        /// <summary>
        /// Changing the byte limit re-trims the existing text to it.
        /// </summary>
        private static void OnMaxBytesPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;

            dateNumberTextBox.ReviseText();
        }
        private static void GetByteNowPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;

            dateNumberTextBox.ReviseText();
        }
        private static void OnGuideTextPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;


            dateNumberTextBox.SetGuideText(e.NewValue);
        }
        /// <summary>
        /// Copies the rule to the CLR ValidateRule and adds it to the Text binding's rules, but
        /// only when Text is already bound; rules added earlier stay in the binding.
        /// </summary>
        private static void OnValidateRulePropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;

            Binding binding = BindingOperations.GetBinding(dateNumberTextBox, TextProperty);
            if (binding != null && e.NewValue is ValidationRule)
            {
                dateNumberTextBox.ValidateRule = e.NewValue as ValidationRule;
                binding.ValidationRules.Add(e.NewValue as ValidationRule);
            }
        }

        /// <summary>
        /// Writes the value back to the property that just changed; the property system raises no
        /// further callback for an equal value.
        /// </summary>
        private static void OnRegExpressionPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SearchTextBox dateNumberTextBox = obj as SearchTextBox;
            if (dateNumberTextBox == null) return;

            dateNumberTextBox.RegExpression = e.NewValue as string;
        }

        #endregion

        #region 내부

        /// <summary>
        /// Found by name on each SetGuidetextBlock call; while it is not found, guide text updates
        /// are skipped.
        /// </summary>
        private TextBlock GuideTextBlock;

        /// <summary>
        /// Guide text를 동작 시킨다. 텍스트 박스에 텍스트가 입력 되었을 경우 사라진다
        /// </summary>
        bool isGuideTextActive = false;
        /// <summary>
        /// True only while the Text setter assigns base.Text.
        /// </summary>
        bool _inTextPropertyChanging = false;
        private void ActivateGuideText(bool activate)
        {
             if (activate)
                isGuideTextActive = true;
            else
                isGuideTextActive = false;

        }

        /// <summary>
        /// Shows the guide text only when the box is empty and not focused.
        /// </summary>
        private void SetGuideText(object obj)
        {
            if (base.Text == "" && !this.IsFocused)
            {
                isGuideTextActive = true;
            }
            else
                isGuideTextActive = false ;

            SetGuidetextBlock(obj);
        }
        /// <summary>
        /// Applies the flag to the TextBlock and then inverts it, so each caller sets
        /// isGuideTextActive right before calling. Example: true makes the block Visible and leaves
        /// the flag false.
        /// </summary>
        private void SetGuidetextBlock(object obj)
        {
            GuideTextBlock = VisualTreeSearch.GetDescendantByName(this, "PART_GuidText") as TextBlock;
            if (GuideTextBlock != null)
            {
                GuideTextBlock.Text = obj as string;
                if (isGuideTextActive)
                {
                    GuideTextBlock.Visibility = Visibility.Visible;
                    isGuideTextActive = false;
                }
                else
                {
                    GuideTextBlock.Visibility = Visibility.Collapsed;
                    isGuideTextActive = true;
                }
            }
        }

        /// <summary>
        /// Hides the guide text while the box has keyboard focus.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            isGuideTextActive = false;
            SetGuidetextBlock(GuideText);
            base.OnGotKeyboardFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            SetGuideText(GuideText);
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Passes when no expression is set or the text is empty, and fails on a pattern that
        /// cannot be built. Otherwise the text passes only when the number of matches equals its
        /// character count, so the pattern must match one character at a time: "[0-9]" finds 3
        /// matches in "123" and passes, but finds 2 in "12a" and fails.
        /// </summary>
        private bool ValidateExpression(string targetStr)
        {

            if (string.IsNullOrEmpty(RegExpression) || string.IsNullOrEmpty(targetStr)) return true;

            string mTargetStr;
            Regex mRegex;

            try
            {
                mTargetStr = targetStr;
                mRegex = new Regex(RegExpression);
            }
            catch (System.Exception ex)
            {
                ex.ToString();
                return false;
            }

            if (mRegex.Matches(mTargetStr).Count == mTargetStr.Length)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // IME 입력 오류 메시지는 2초 뒤에 사라지도록
        public void ErrorToolTipDispatcherTimer(Object Message)
        {
            // Replaces the control's ToolTip with one that shows Message at the top of the
            // control, 10 pixels in from the left.
            ToolTip mCommentToolTip = new ToolTip();
            mCommentToolTip.Content = Message;
            mCommentToolTip.PlacementTarget = this;
            mCommentToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            mCommentToolTip.PlacementRectangle = new Rect(10, 0, 0, 0);
            this.ToolTip = mCommentToolTip;
            mCommentToolTip.IsOpen = true;

            // The timer starts at once because IsEnabled is true, and its tick after 2 seconds
            // closes the tooltip.
            DispatcherTimer mTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 2), IsEnabled = true };

            mTimer.Tick += new EventHandler((timerSender, timerArgs) =>
            {
                if (mCommentToolTip != null)
                {
                    mCommentToolTip.IsOpen = false;
                }

                mCommentToolTip = null;
                mTimer = null;
            });

        }



        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// A DEBUG-only check that a name used in notifications is a property of this object; it
        /// throws only when a subclass overrides ThrowOnInvalidPropertyName to return true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// PropertyChanged 이벤트를 발생 시킵니다.
        /// </summary>
        /// <param name="propertyName">PropertyChanged 이벤트를 발생 시킬 프로퍼티의 이름입니다.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

      

        /// <summary>
        /// PropertyChanged 이벤트를 발생 시킵니다.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one event per name, in the order given.
            foreach (var propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }


        #endregion

        /// <summary>
        /// Deletes the selection by replacing it with an empty string, and does nothing when the
        /// box is empty.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (HasText)
            {
                this.SelectedText = "";
            }
        }

        // 삭제 메뉴 활성화 여부
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Enables the item whose header equals the localized Res.MNU_Delete text only while
            // text is selected; entries that are not MenuItem are skipped.
            ContextMenu menu = (ContextMenu)sender;
            for (int i = 0; i < menu.Items.Count; i++)
            {   
                var item = menu.Items[i] as MenuItem;
                if (item == null)
                    continue;

                if (Res.MNU_Delete == item.Header.ToString())
                {

                    if (this.SelectedText.Length > 0)
                        item.IsEnabled = true;
                    else
                        item.IsEnabled = false;
                }

            }

        }
        
    }
}
