/*
 * Implements a WPF text box that keeps its text within a byte budget measured in a chosen code
 * page, and can also check it against a regular expression, a set of banned characters and a
 * ValidationRule, while showing a guide text when empty. OnPreviewKeyDown blocks most keys once
 * the budget is reached. Text changes are then checked later on the dispatcher, and an over-limit
 * or invalid edit is rolled back to oldText, the last accepted text. Writes go through TempText,
 * which trims with ReviseText and mirrors the result into RevisedText; the RevisedText change
 * callback pushes outside values back into the box. When MustRetrieveCodePageFromVm is set, early
 * text changes are held back until the CodePage callback or a key press ends the wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Kies.UI.Util;
using Evvinor.UI.Controls;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Windows.Input;

namespace Kies.UI.Controls
{
	/// <summary>
	/// TextBox that is included length check
	/// </summary>
	public class LenTextBox : TextBox, IDisposable
	{
		private const int _gsm7CodePage = 9999;
		private const int _utf16SimCodePage = 9998;

		/// <summary>
		/// Dependency property for focus
		/// </summary>
		public static PropertyMetadata ForceFocusMetadata = new PropertyMetadata(true, new PropertyChangedCallback(OnForceFocusPropertyChanged));
		/// <summary>
		/// When true, DataContextChanged, OnTextChanged and the RevisedText callback hold back text
		/// processing until OnCodePagePropertyChanged or a key press sets _hasSetCodePage.
		/// </summary>
		public static readonly DependencyProperty MustRetrieveCodePageFromVmProperty = DependencyProperty.Register("MustRetrieveCodePageFromVm", typeof(bool), typeof(LenTextBox), new PropertyMetadata(false, null));
		public static readonly DependencyProperty ForceFocusProperty = DependencyProperty.Register("ForceFocus", typeof(bool), typeof(LenTextBox), ForceFocusMetadata, null);
		/// <summary>
		/// Last accepted text. OnTextChanged rolls back to it and uses it as the baseline for
		/// finding the changed character. The RevisedText callback keeps it in step with outside
		/// values.
		/// </summary>
		private StringBuilder oldText;
        /// <summary>
        /// Holds the latest typed text, or, when a balloon message is configured, the character
        /// OnTextChanged found to differ. ValidateExpression formats the banned-character balloon
        /// message from it.
        /// </summary>
        private StringBuilder LastInputString = new StringBuilder();
		/// <summary>
		/// Selection recorded by OnSelectionChanged and restored after a rollback. It is not
		/// updated while textRollback is true, so Clear and AppendText do not overwrite it.
		/// </summary>
		private int oldSelectionStart;
		private int oldSelectionLength;
        /// <summary>
        /// Set on DataContextChanged when the code page must come from the view model. Together
        /// with a false _hasSetCodePage, it makes OnTextChanged only raise the base event.
        /// </summary>
        private bool _skipUntilCodePageIsRetrieved = false;
        /// <summary>
        /// Becomes true when CodePage changes, a key is pressed or OnTextChanged passes its first
        /// gate. Until then, the RevisedText callback writes Text directly without trimming.
        /// </summary>
        private bool _hasSetCodePage = false;
        /// <summary>
        /// Set on the first key down. From then on, OnTextChanged treats the code page as set.
        /// </summary>
        private bool _userPressedKey = false;
		/// <summary>
		/// True while a rollback or re-trim rewrites the text. This pauses selection tracking, and
		/// any dispatched check that runs meanwhile skips its validation.
		/// </summary>
		private bool textRollback;
		/// <summary>
		/// Tells SetGuidetextBlock whether to show the guide. That method flips the flag after each
		/// use, so callers set it right before calling.
		/// </summary>
		private bool isGuideTextActive = false; 
		private TextBlock GuideTextBlock;
        /// <summary>
        /// True only while the TempText setter assigns Text. A rollback during that time rebuilds
        /// an empty oldText from the prefix that fits.
        /// </summary>
        private bool _inTextPropertyChanging = false;

		/// <summary>
		/// Only DataContextChanged is hooked here, so the code-page wait can begin before load. The
		/// other handlers are attached in Loaded.
		/// </summary>
		public LenTextBox()
			: base()
		{
			this.Loaded += new RoutedEventHandler(LenTextBox_Loaded);
			this.Unloaded += new RoutedEventHandler(LenTextBox_Unloaded);
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(LenTextBox_DataContextChanged);
		}
        /// <summary>
        /// On becoming visible, shows the guide if the box is empty and hides it otherwise.
        /// </summary>
        private void LenTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {         
            if (IsVisible)
            {               
                if (string.IsNullOrEmpty(Text))
                {
                    ActivateGuideText(true);
                    SetGuidetextBlock(GuideText);
                }
                else
                {
                    ActivateGuideText(false);
                    SetGuidetextBlock(GuideText);
                }
            }
        }
		/// <summary>
		/// Attaches the handlers that Unloaded removes, so a reloaded box subscribes again.
		/// Deactivated and DataContextChanged are removed before being added, so a repeated Loaded
		/// leaves one subscription of each.
		/// </summary>
		private void LenTextBox_Loaded(object sender, RoutedEventArgs e)
		{   
			if (string.IsNullOrEmpty(Text))
			{
				ActivateGuideText(true);
                SetGuideText(GuideText);  
			}

            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Deactivated -= OnMainWindowDeactivated;
                Application.Current.MainWindow.Deactivated += OnMainWindowDeactivated;
            }

            GotFocus += LenTextBox_GotFocus;
            PreviewTextInput += LenTextBox_PreviewTextInput;
            LostFocus += OnLenTextBoxLostFocus;
            IsVisibleChanged += this.LenTextBox_IsVisibleChanged;
            this.DataContextChanged -= this.LenTextBox_DataContextChanged;
            this.DataContextChanged += this.LenTextBox_DataContextChanged;
		}

        private void LenTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            LenTextBoxManager.SetLastSelectedItem(this);
        }

        /// <summary>
        /// When MustRetrieveCodePageFromVm is set, a new data context restarts the wait for the
        /// code page. The main window's Deactivated handler is detached when the context becomes
        /// null and re-attached otherwise.
        /// </summary>
        private void LenTextBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MustRetrieveCodePageFromVm) {
                _skipUntilCodePageIsRetrieved = true;
            }
            if (e.NewValue == null) {
                if (Application.Current.MainWindow != null) {
                    Application.Current.MainWindow.Deactivated -= OnMainWindowDeactivated;
                }
            } else {

                Application.Current.MainWindow.Deactivated -= OnMainWindowDeactivated;
                Application.Current.MainWindow.Deactivated += OnMainWindowDeactivated;
            }
        }

		/// <summary>
		/// Reverses Loaded. The constructor's DataContextChanged subscription is removed here too,
		/// so data context changes go unhandled until the next Loaded.
		/// </summary>
		private void LenTextBox_Unloaded(object sender, RoutedEventArgs e)
		{
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Deactivated -= OnMainWindowDeactivated;
            }
            GotFocus -= LenTextBox_GotFocus;
            PreviewTextInput -= LenTextBox_PreviewTextInput;
            LostFocus -= OnLenTextBoxLostFocus;
            IsVisibleChanged -= this.LenTextBox_IsVisibleChanged;
            this.DataContextChanged -= this.LenTextBox_DataContextChanged;
		}

        /// <summary>
        /// Hides the balloon when the main window loses activation, just as OnLenTextBoxLostFocus
        /// does when this box loses focus.
        /// </summary>
        private void OnMainWindowDeactivated(object sender, EventArgs e)
        {
            if (ShowBalloon)
            {
                ShowBalloon = false;
            }
        }
        private void OnLenTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (ShowBalloon)
            {
                ShowBalloon = false;
            }
        }
        /// <summary>
        /// Keeps only the latest composition text; for example, typing "a" then "b" leaves "b".
        /// </summary>
        private void LenTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            LastInputString.Remove(0, LastInputString.Length);
            LastInputString.Append(e.Text);
        }

		private void ActivateGuideText(bool activate)
		{
			if (activate)
			{
				isGuideTextActive = true;
			}
			else
			{
				isGuideTextActive = false;
			}
		}

		/// <summary>
		/// Accepts a code page that matches an installed encoding, or one for which
		/// GSMEncodingHelper.IsSimCodePage returns true. Any other value makes SetValue throw
		/// ArgumentException.
		/// </summary>
		private static bool ValidateCodePageValue(object obj)
		{

			int codePage = (int)obj;
			EncodingInfo info;
			EncodingInfo[] encodings = Encoding.GetEncodings();

			for (int count = 0; count < encodings.Length; count++)
			{
				info = encodings[count];
                if (info.CodePage == codePage || GSMEncodingHelper.IsSimCodePage(codePage))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Rejects negative limits. A value of 0 means no limit in OnPreviewKeyDown and in the
		/// dispatched check, and means 3 bytes per character in ReviseText.
		/// </summary>
		private static bool ValidateMaxBytesValue(object obj)
		{
			int maxBytes = (int)obj;
			return maxBytes >= 0;
		}

		/// <summary>
		/// Rejects negative counts. The GetByteNow setter already clamps them to 0.
		/// </summary>
		private static bool ValidateGetByteNowValue(object obj)
		{
			int getByteNow = (int)obj;
			return getByteNow >= 0;
		}

		/// <summary>
		/// Called when RevisedText changes, either from outside or from the TempText setter's
		/// mirror write. The new value always becomes oldText, so it is the rollback target from
		/// then on.
		/// </summary>
		private static void OnRevisedTextPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				if (null != textBox.oldText)
				{
					StringBuilder builder = new StringBuilder((string)e.NewValue);
					if (textBox.oldText.ToString().Equals((string)e.NewValue) == false)
					{
						textBox.oldText = builder;
					}
				}
				else
				{
					textBox.oldText = new StringBuilder((string)e.NewValue);
				}

				// An outside value is pushed in through TempText, which trims it and writes the
				// trimmed text back to RevisedText. That second call equals TempText and stops
				// here. While the code page is still awaited, Text is set directly and untrimmed.
				if (e.NewValue is string &&
					textBox.TempText.Equals((string)e.NewValue) == false)
				{
					if (textBox.MustRetrieveCodePageFromVm) {
						if (!textBox._hasSetCodePage) {
							textBox.Text = (string)e.NewValue;
							return;
						}
					}
					textBox.TempText = (string)e.NewValue;
				}
			}
		}

		/// <summary>
		/// Focuses the box only on a change to true; a change to false does nothing.
		/// </summary>
		private static void OnForceFocusPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is bool && true == (bool)e.NewValue)
			{
				LenTextBox textBox = obj as LenTextBox;

				if (null != textBox)
				{
					textBox.Focus();
				}
			}
		}
        private void SetSkipUntilCodePageIsRetrieved(bool value) {
            _skipUntilCodePageIsRetrieved = value;
        }
        private void SetHasSetCodePage(bool value) {
            _hasSetCodePage = value;
        }
		/// <summary>
		/// Ends the code-page wait and re-trims the current text, because the same text can need a
		/// different number of bytes in the new encoding.
		/// </summary>
		private static void OnCodePagePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				if (textBox.MustRetrieveCodePageFromVm) {
					textBox.SetSkipUntilCodePageIsRetrieved(false);
                    textBox.SetHasSetCodePage(true);
				}
				textBox.ReviseText();
			}
		}

		/// <summary>
		/// A new limit re-trims the current text at once; for example, lowering MaxBytes from 20 to
		/// 10 cuts a 15-byte text.
		/// </summary>
		private static void OnMaxBytesPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				textBox.ReviseText();
			}
		}

		/// <summary>
		/// Every change to GetByteNow, including the count the dispatched check writes, runs
		/// ReviseText. This is a no-op when the trimmed text is unchanged.
		/// </summary>
		private static void GetByteNowPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				textBox.ReviseText();
			}
		}

		private static void OnGuideTextPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				textBox.SetGuideText(e.NewValue);
			}
		}

		/// <summary>
		/// Stores the rule for the dispatched check. It also adds the rule to the Text binding's
		/// ValidationRules, but only if Text is already bound when the rule is set.
		/// </summary>
		private static void OnValidateRulePropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				Binding binding = BindingOperations.GetBinding(textBox, TextBox.TextProperty);

				if (binding != null)
				{
					if (e.NewValue is ValidationRule)
					{
						textBox.ValidateRule = e.NewValue as ValidationRule;
						binding.ValidationRules.Add(e.NewValue as ValidationRule);
					}
				}
			}
		}

		private static void OnRegExpressionPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;

			if (textBox != null)
			{
				textBox.RegExpression = e.NewValue as string;
			}
		}

		private static void OnNotAllowedCharsPropertyChagned(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LenTextBox textBox = obj as LenTextBox;
			if (textBox != null)
			{ 
				textBox.NotAllowedChars = e.NewValue as string;
			}
		}

		/// <summary>
		/// Substring removed before bytes are counted in the dispatched check and in ReviseText;
		/// for example, "-" makes "12-34" count as "1234". OnPreviewKeyDown counts the text
		/// unfiltered.
		/// </summary>
		public string FilterString { get; set; }
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
            if (!_userPressedKey)
                _userPressedKey = true;
            if (MaxBytes > 0)
            {
                // A value of -1 marks a failed measurement, which lets every key through.
                int test = -1;
                try
                {
                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                        test = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, TempText.ToCharArray(), TempText.ToCharArray().Length);
                    else
                        test = Encoding.GetEncoding(CodePage).GetByteCount(TempText);
                }catch{
                    test = -1;
                }
                // Tab is never blocked.
                if (e.Key == Key.Tab)
                {
                }
                else
                {
                    // For example, MaxBytes 10 with a 10-byte text blocks a letter key. With text
                    // selected the key passes, since typing replaces the selection. Return, Left,
                    // Right and Back always pass; any other key, Delete included, is marked
                    // handled.
                    if (test > -1 && MaxBytes <= test)
                    {
                        if (SelectionLength > 0)
                        {
                        }
                        else
                        {
                            if (e.Key != Key.Return && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Back)
                                e.Handled = true;
                        }
                    }
                }
            }
		}
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
		/// <summary>
		/// Assigns Text only when it differs, so an equal value raises no TextChanged.
		/// </summary>
		public void SetBaseTextDirectly(string text)
		{
			if (!this.Text.Equals(text))
				this.Text = text;
		}
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // After any key press, the code-page wait counts as over.
            if (_userPressedKey)
            {
                _hasSetCodePage = true;
            }
            // On the first change while waiting: if RevisedText is empty but Text is not,
            // processing continues. Otherwise the wait ends and the method returns before
            // base.OnTextChanged, so no TextChanged event is raised for that change.
            if (MustRetrieveCodePageFromVm)
            {
                if (!_hasSetCodePage)
                {
                    bool bFalseProcess = false;
                    if (string.IsNullOrEmpty(RevisedText))
                    {
                        if (!string.IsNullOrEmpty(Text))
                        {
                            bFalseProcess = true;
                            _hasSetCodePage = true;
                        }
                    }
                    if (!bFalseProcess)
                    {
                        _hasSetCodePage = true;
                        return;
                    }
                }
            }
             // Still waiting for the code page, so the event is raised with no byte or validation
             // check.
             if (!_hasSetCodePage && _skipUntilCodePageIsRetrieved) {

                base.OnTextChanged(e);
            } else {
                isGuideTextActive = false;
                SetGuideText(GuideText);

                // Only when a balloon message or format is set, LastInputString is replaced by the
                // first character where Text and oldText differ. If they agree up to the shorter
                // length, the last character of Text is used instead.
                if (String.IsNullOrEmpty(BalloonMsg) && String.IsNullOrEmpty(BalloonMsgFormat)) {
                } else {
                    bool changeStringBuilder = false;
                    // Growing text: oldText "abc" with Text "abXc" gives "X"; Text "abcd" gives
                    // "d".
                    if (oldText != null && oldText.Length > 0 && Text.Length >= oldText.Length)
                    {
                        for (int i = 0; i < oldText.Length; i++)
                        {
                            if (oldText[i].CompareTo(Text[i]) != 0)
                            {
                                LastInputString.Remove(0, LastInputString.Length);
                                LastInputString.Append(Text[i]);
                                changeStringBuilder = true;
                                break;
                            }
                        }
                        if (!changeStringBuilder)
                        {
                            if (Text.Length > 0)
                            {
                                LastInputString.Remove(0, LastInputString.Length);
                                LastInputString.Append(Text[Text.Length - 1]);
                            }
                        }
                    }
                    else
                    {
                        // Shrinking text: oldText "abcd" with Text "abd" gives "d". With no
                        // oldText, the last character of Text is used.
                        if (oldText != null && oldText.Length > 0)
                        {
                            for (int i = 0; i < Text.Length; i++)
                            {
                                if (Text[i].CompareTo(oldText[i]) != 0)
                                {
                                    LastInputString.Remove(0, LastInputString.Length);
                                    LastInputString.Append(Text[i]);
                                    changeStringBuilder = true;
                                    break;
                                }
                            }
                        }
                        if (!changeStringBuilder)
                        {
                            if (Text.Length > 0)
                            {
                                LastInputString.Remove(0, LastInputString.Length);
                                LastInputString.Append(Text[Text.Length - 1]);
                            }
                        }
                    }
                }

                // Counting, validation and rollback run later on the main window's dispatcher,
                // once the current change has been applied. base.OnTextChanged is raised from
                // there too, so TextChanged listeners see the text after any rollback. Without a
                // main window, neither runs.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.BeginInvoke(
                        new Action(delegate()
                        {
                            if (!textRollback)
                            {
                                string textP = Text;

                                // Snapshot of the limit used throughout this pass.
                                int _sizeMaxBytes = MaxBytes;
                                try
                                {
                                    int _GetByteNow = 0;
                                    bool testBool = false;
                                    // A sim size of -1 marks text the helper cannot measure. Such
                                    // text is rejected, and GetByteNow keeps its previous value.
                                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                                    {

                                        _GetByteNow = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, textP.ToCharArray(), textP.ToCharArray().Length);
                                        if (_GetByteNow == -1)
                                        {
                                            testBool = true;
                                        }
                                        else
                                        {
                                            GetByteNow = _GetByteNow;
                                        }
                                    }
                                    else
                                    {
                                        // The exception fallbacks make unencodable text throw
                                        // EncoderFallbackException, which the outer catch handles
                                        // by re-trimming. An unknown code page falls back to
                                        // UTF-8.
                                        Encoding encoding = null;
                                        try
                                        {
                                            encoding = Encoding.GetEncoding(
                                                CodePage,
                                                                            new EncoderExceptionFallback(),
                                                                            new DecoderExceptionFallback()
                                                                            );
                                        }
                                        catch
                                        {
                                            encoding = Encoding.UTF8;
                                        }

                                        if (null != FilterString && FilterString.Length > 0)
                                        {
                                            textP = textP.Replace(FilterString, "");
                                        }
                                        if (encoding != null)
                                        {
                                            _GetByteNow = encoding.GetByteCount(textP);
                                            GetByteNow = _GetByteNow;
                                        }
                                    }
                                    

                                    //첫번째 필터로 Max바이트 넘는 값 잡아냄
                                    ValidationResult vResult = ValidationResult.ValidResult;
                                    // The rule and ValidateExpression both receive the text with
                                    // FilterString removed.
                                    if (ValidateRule != null)
                                        vResult = ValidateRule.Validate(textP, System.Globalization.CultureInfo.CurrentUICulture);

                                    // Rejects text that is over the limit, refused by the rule or
                                    // by ValidateExpression, or unmeasurable. For example, with
                                    // MaxBytes 10 in UTF-8, "12345678é" is 10 bytes and is kept;
                                    // one more character rejects it.
                                    if ((_sizeMaxBytes > 0 && _GetByteNow > _sizeMaxBytes) || vResult != ValidationResult.ValidResult || !ValidateExpression(textP) || testBool)
                                    {
                                        // The expression reduces to _GetByteNow, so GetByteNow
                                        // reports the size of the rejected text.
                                        if (!testBool)
                                            GetByteNow = GetByteNow - (GetByteNow - _GetByteNow);
                                        else
                                        {
                                        }

                                        // Clears and re-appends the last accepted text inside one
                                        // change block. textRollback keeps the saved selection
                                        // from being overwritten meanwhile.
                                        textRollback = true;
                                        using (this.DeclareChangeBlock())
                                        {
                                            this.Clear();
                                            // If the rejected text came through the TempText
                                            // setter and there is no earlier text, oldText is
                                            // built from the prefix that fits. A too-long first
                                            // value is thus cut rather than emptied.
                                            if (IsNullOrEmptyByStringBuilder(oldText) && _inTextPropertyChanging)
                                            {
                                                if (GSMEncodingHelper.IsSimCodePage(CodePage))
                                                {
                                                    try
                                                    {
                                                        byte[] _tempByte = new byte[_sizeMaxBytes];

                                                        char[] _text = Text.ToCharArray();
                                                        int _nByteUsed = 0;

                                                        // A non-negative count keeps that many leading
                                                        // characters, capped at the text length. A negative
                                                        // count drops that many from the end; for example,
                                                        // 12 characters and -2 keep 10.
                                                        GSMEncodingHelper.WmConvertPCode2GSM(ref _tempByte, ref _nByteUsed, textP.ToCharArray(), textP.Length);

                                                        if (_nByteUsed > -1)
                                                        {
                                                            if (_nByteUsed > _text.Length)
                                                            {
                                                                _nByteUsed = _text.Length;
                                                            }
                                                            oldText = new StringBuilder(new string(_text, 0, _nByteUsed));
                                                        }
                                                        else
                                                        {
                                                            int _lastIndex = _text.Length + _nByteUsed;
                                                            oldText = new StringBuilder(new string(_text, 0, _lastIndex));
                                                        }
                                                        // A trailing char 65533 (U+FFFD) left by the cut is
                                                        // dropped.
                                                        if (!string.IsNullOrEmpty(oldText.ToString()))
                                                            if (oldText.ToString()[oldText.Length - 1] == 65533)
                                                                oldText = new StringBuilder(oldText.ToString().Substring(0, oldText.Length - 1));
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    Encoding encoding = null;

                                                    try
                                                    {
                                                        encoding = Encoding.GetEncoding(
                                                            CodePage,
                                                                                        new EncoderExceptionFallback(),
                                                                                        new DecoderExceptionFallback()
                                                                                        );
                                                    }
                                                    catch (EncoderFallbackException)
                                                    {
                                                        encoding = Encoding.UTF8;
                                                    }

                                                    if (encoding != null)
                                                    {

                                                        // Only the first MaxBytes bytes of the encoded text
                                                        // are decoded into the new oldText.
                                                        byte[] bytes = encoding.GetBytes(textP);
                                                        oldText = new StringBuilder(encoding.GetString(bytes, 0, MaxBytes));
                                                        if (!string.IsNullOrEmpty(oldText.ToString()))
                                                            if (oldText.ToString()[oldText.Length - 1] == 65533)
                                                                oldText = new StringBuilder(oldText.ToString().Substring(0, oldText.Length - 1));
                                                    }
                                                }
                                            }
                                            if (IsNullOrEmptyByStringBuilder(oldText) == false)
                                            {

                                                this.AppendText(oldText.ToString());
                                            }
                                        }
                                        // Restores the selection recorded before the rollback,
                                        // then re-enables selection tracking.
                                        this.SelectionStart = oldSelectionStart;
                                        this.SelectionLength = oldSelectionLength;
                                        textRollback = false;
                                    }
                                    else
                                    {
                                        // Accepted text becomes the new rollback target.
                                        oldText = new StringBuilder(textP);
                                    }
                                }
                                catch (EncoderFallbackException)
                                {
                                    // Unencodable characters are trimmed away through ReviseText
                                    // while textRollback is set.
                                    textRollback = true;
                                    ReviseText();
                                    textRollback = false;
                                }

                            }

                            // Passing the text through TempText trims it again if needed and
                            // republishes it to RevisedText before TextChanged is raised.
                            TempText = Text;
                            base.OnTextChanged(e);
                        }));
                    
                }
            }
        }
                
		/// <summary>
		/// True for null or zero length.
		/// </summary>
		private static bool IsNullOrEmptyByStringBuilder(StringBuilder sb)
		{
			bool result = false;
			if (null == sb)
				result = true;
			else if ((null != sb) && (0 == sb.Length))
				result = true;

			return result;
		}

		/// <summary>
		/// Records the caret and selection on every change except during a rollback, so the
		/// rollback can restore the pre-rollback position.
		/// </summary>
		protected override void OnSelectionChanged(RoutedEventArgs e)
		{
			base.OnSelectionChanged(e);

			if (false == textRollback)
			{
				oldSelectionStart = this.SelectionStart;
				oldSelectionLength = this.SelectionLength;
			}
		}

		/// <summary>
		/// Finds how many leading characters fit into maxBytes. For example, UTF-8 text "aé€"
		/// (1+2+3 bytes) with maxBytes 4 converts "aé" into 3 bytes, giving charsUsed 2.
		/// </summary>
		private void CalculateCharsUsed(int codePage, char[] chars, byte[] bytes, int maxBytes, ref int charsUsed, ref int bytesUsed, ref bool completed)
		{
			Encoding encoding;

			try
			{
				encoding = Encoding.GetEncoding(
					codePage,
					new EncoderExceptionFallback(),
					new DecoderExceptionFallback()
					);

				encoding.GetEncoder().Convert(chars, 0, chars.Length, bytes, 0, maxBytes, true,
											  out charsUsed, out bytesUsed, out completed);
				// Decoding the written bytes back gives the count of whole characters. It rewrites
				// the start of chars with those same characters.
				charsUsed = encoding.GetDecoder().GetChars(bytes, 0, bytesUsed, chars, 0);
			}
			catch (EncoderFallbackException)
			{
				// On unencodable text, the fit is measured in UTF-8 instead.
				encoding = Encoding.UTF8;

				encoding.GetEncoder().Convert(chars, 0, chars.Length, bytes, 0, maxBytes, true,
											  out charsUsed, out bytesUsed, out completed);
				charsUsed = encoding.GetDecoder().GetChars(bytes, 0, bytesUsed, chars, 0);
			}
		}

		/// <summary>
		/// Returns text cut to the longest prefix whose byte count in codePage fits maxBytes. Text
		/// that already fits comes back unchanged, without FilterString removed.
		/// </summary>
		private string ReviseText(string text, int codePage, int maxBytes)
		{
			if ((null != text) && (text.Length > 0))
			{
				string textString = text;
				if (null != FilterString && FilterString.Length > 0)
				{
					textString = text.Replace(FilterString, "");
				}
				char[] textArray = textString.ToCharArray();

				// With no limit, 3 bytes per character are allowed; for example, 10 characters
				// allow 30 bytes.
				if (maxBytes == 0)
				{
					maxBytes = textArray.Length * 3;
				}

				bool byteExceeded = false;
				bool exceptionOccurred = false;
				try
				{
					if (GSMEncodingHelper.IsSimCodePage(CodePage))
						byteExceeded = GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, textArray, textArray.Length) > maxBytes;
					else
					{
						Encoding encoding = null;
						try
						{
							encoding = Encoding.GetEncoding(
							codePage,
							new EncoderExceptionFallback(),
							new DecoderExceptionFallback()
							);
						}
						catch (EncoderFallbackException)
						{
							encoding = Encoding.UTF8;
						}

						if (null != encoding)
							byteExceeded = encoding.GetByteCount(textArray) > maxBytes;
					}
				}
				catch (EncoderFallbackException)
				{
					exceptionOccurred = true;
				}

				// Over the limit or unencodable: compute how many characters fit, through the sim
				// helper or CalculateCharsUsed.
				if (byteExceeded || exceptionOccurred)
				{
					byte[] bytes = new byte[maxBytes];
					int bytesUsed = 0;
					int charsUsed = 0;
					bool completed = false;

                    if (GSMEncodingHelper.IsSimCodePage(CodePage))
                    {
                        GSMEncodingHelper.WmConvertPCode2GSM(ref bytes, ref charsUsed, text.ToCharArray(), text.Length);
                    }
                    else
                    {
                        CalculateCharsUsed(codePage, textArray, bytes, maxBytes, ref charsUsed, ref bytesUsed, ref completed);
                    }

					string string1;
					// A non-negative count keeps that many characters. A negative count, which
					// only the sim helper can produce, drops that many from the end.
					if (charsUsed > -1)
					{
                        if (charsUsed > textArray.Length)
                        {
                            charsUsed = textArray.Length;
                        }
						string1 = new string(textArray, 0, charsUsed);
						return string1;
					}
                    else
                    {
                        // For example, 10 characters and -3 keep the first 7.
                        int lastIndex = textArray.Length + charsUsed;
                        string textString1 = new string(textArray, 0, lastIndex);
                        char[] text1 = textString1.ToCharArray();
                        // If the shortened text still measures over the limit, the fit falls back
                        // to UTF-16, where a BMP character takes 2 bytes; for example, maxBytes 10
                        // keeps 5 characters.
                        if (GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, text1, text1.Length) > maxBytes)
                        {
                            CalculateCharsUsed(Encoding.Unicode.CodePage, textArray, bytes, maxBytes, ref charsUsed, ref bytesUsed, ref completed);
                            if (charsUsed > -1)
                            {
                                if (charsUsed > textArray.Length)
                                {
                                    charsUsed = textArray.Length;
                                }
                                string1 = new string(textArray, 0, charsUsed);
                                return string1;
                            }
                        }
					
					    return textString1;
                    }
				}
			}

			return text;
		}

		/// <summary>
		/// Re-trims the current text with the current CodePage and MaxBytes and clamps the
		/// selection to the result. For example, an 8-character text cut to 5 with selection start
		/// 7 and length 1 ends with start 5 and length 0.
		/// </summary>
		private void ReviseText()
		{
			int selectionStart = this.SelectionStart;
			int selectionLength = this.SelectionLength;

			string revisedText = ReviseText(TempText, CodePage, MaxBytes);

			if (TempText != revisedText)
			{
				TempText = revisedText;
				this.SelectionStart = Math.Min(TempText.Length, selectionStart);
				this.SelectionLength = Math.Min(selectionLength, TempText.Length - this.SelectionStart);
			}
		}
		/// <summary>
		/// The guide is shown only when Text is exactly empty.
		/// </summary>
		private void SetGuideText(object obj)
		{
			if (this.Text == "")
			{
				isGuideTextActive = true;
			}
			else
			{
				isGuideTextActive = false;
			}
			SetGuidetextBlock(obj);
		}

		/// <summary>
		/// Looks up the template's "PART_GuidText" block on each call. Nothing happens before the
		/// template is applied. The flag is inverted after use.
		/// </summary>
		private void SetGuidetextBlock(object obj)
		{
			GuideTextBlock = VisualTreeSearch.GetDescendantByName(this, "PART_GuidText") as TextBlock;

			if (null != GuideTextBlock)
			{
				GuideTextBlock.Text = obj as string;

				if (isGuideTextActive)
				{
					GuideTextBlock.Visibility = Visibility.Visible;
					isGuideTextActive = false;
				}
				else
				{
					GuideTextBlock.Visibility = Visibility.Hidden;
					isGuideTextActive = true;
				}
			}
		}
		/// <summary>
		/// Editable boxes hide the guide while they have keyboard focus.
		/// </summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			if (!this.IsReadOnly)
			{
				isGuideTextActive = false;
				SetGuidetextBlock(GuideText);
			}
			base.OnGotKeyboardFocus(e);
		}
		/// <summary>
		/// Shows an empty guide block, so no guide text is visible while the box stays editable.
		/// </summary>
		public void GuideTextRemove()
		{
			if (!this.IsReadOnly)
			{
				isGuideTextActive = true;
				this.SetGuidetextBlock("");
			}
		}

		/// <summary>
		/// On focus loss, the guide reappears if the box is empty.
		/// </summary>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			SetGuideText(GuideText);
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Returns false and sets BalloonMsg and ShowBalloon when the text fails the sim-code-page
		/// check, RegExpression or NotAllowedChars. Passing the sim check hides any balloon first.
		/// </summary>
		private bool ValidateExpression(string targetStr)
		{
            if (GSMEncodingHelper.IsSimCodePage(CodePage))
            {
                // Text the sim helper cannot measure fails only when it contains a backtick.
                if (GSMEncodingHelper.WmGetSimCodeSizeN(CodePage, targetStr.ToCharArray(), targetStr.ToCharArray().Length) == -1)
                {
                    if (targetStr.Contains("`"))
                    {
                        if (!string.IsNullOrEmpty(BalloonMsgFormat) && !IsNullOrEmptyByStringBuilder(LastInputString))
                        {
                            BalloonMsg = string.Format(BalloonMsgFormat, LastInputString.ToString());
                        }
                        ShowBalloon = true;
                        return false;
                    }
                }
                if (ShowBalloon)
                {
                    ShowBalloon = false;
                }
            }
			bool result = true;

			// When NotAllowedChars is empty and either RegExpression or the text is empty, the
			// check passes and the balloon is left as it is.
			if (string.IsNullOrEmpty(NotAllowedChars))
			{
				if (string.IsNullOrEmpty(RegExpression) || string.IsNullOrEmpty(targetStr))
					return result;
			}

			string target = targetStr;
			Regex regex;
			String lastOccuredString;
			bool emptyCharCheck = false;


			try
			{
				if (!string.IsNullOrEmpty(RegExpression))
				{
					regex = new Regex(this.RegExpression);

					// Each character is expected to match on its own. For example, "[0-9]" on
					// "12a" gives 2 matches for 3 characters and fails, listing "a"; "1a2b" lists
					// "a,b". Both branches below build the same message.
					if (regex.Matches(target).Count == target.Length)
					{
						ShowBalloon = false;
						result = true;
					}
					else
					{
						if (target.Length - regex.Matches(target).Count == 1)
						{
							lastOccuredString = string.Empty;
							foreach (char ch in target)
							{
								if (!regex.Match(ch.ToString()).Success)
								{
									if (lastOccuredString.Length == 0)
									{
										lastOccuredString += ch.ToString();
									}
									else
									{
										lastOccuredString += ",";
										lastOccuredString += ch.ToString();
									}
								}

							}
							if (!string.IsNullOrEmpty(BalloonMsgFormat) && !IsNullOrEmptyByStringBuilder(LastInputString))
							{
								BalloonMsg = string.Format(BalloonMsgFormat, lastOccuredString);
							}
						}
						else
						{
							lastOccuredString = string.Empty;
							foreach (char ch in target)
							{
								if (!regex.Match(ch.ToString()).Success)
								{
									if (lastOccuredString.Length == 0)
									{
										lastOccuredString += ch.ToString();
									}
									else
									{
										lastOccuredString += ",";
										lastOccuredString += ch.ToString();
									}
								}

							}
							if (!string.IsNullOrEmpty(BalloonMsgFormat) && !IsNullOrEmptyByStringBuilder(LastInputString))
							{
								BalloonMsg = string.Format(BalloonMsgFormat, lastOccuredString);
							}
						}
						ShowBalloon = true;
						result = false;
					}
				}
			}
			catch
			{
				// An invalid pattern fails the check.
				result = false;
			}

			try
			{
				// Any banned character present fails the check. The balloon message is formatted
				// with LastInputString, not with the banned character.
				if (!string.IsNullOrEmpty(NotAllowedChars))
				{
					char[] chars = NotAllowedChars.ToCharArray();

					if (null != chars && chars.Length > 0)
					{
						foreach (char ch in chars)
						{
							if (target.Contains(ch.ToString()))
							{
								if (!string.IsNullOrEmpty(BalloonMsgFormat) && !IsNullOrEmptyByStringBuilder(LastInputString))
								{
									BalloonMsg = string.Format(BalloonMsgFormat, LastInputString.ToString());
								}
								ShowBalloon = true;
								emptyCharCheck = true;
								break;
							}
						}
					}
				}
			}
			catch
			{
				emptyCharCheck = true;
			}
			if (result && !emptyCharCheck)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Opens a tooltip above the box, offset 10 units to the right, assigns it as this box's
		/// ToolTip and closes it after 2 seconds. The timer stops itself on its first tick.
		/// </summary>
		public void ErrorToolTipDispatcherTimer(object message)
		{
			ToolTip toolTip = new ToolTip();
			toolTip.Content = message;
			toolTip.PlacementTarget = this;
			toolTip.Placement = PlacementMode.Top;
			toolTip.PlacementRectangle = new Rect(10, 0, 0, 0);
            this.ToolTip = toolTip;
			toolTip.IsOpen = true;

            //Timer for tooltip close
			DispatcherTimer timer;
			timer = new DispatcherTimer();
			timer.Interval = new TimeSpan(0, 0, 2);
			timer.IsEnabled = true;
			timer.Tick += delegate(object timerSender, EventArgs timerArgs)
			{
				if (null != toolTip)
				{
					toolTip.IsOpen = false;
				}
				if (null != timer)
				{
					timer.Stop();
				}
				toolTip = null;
				timer = null;
			};

		}
		#region IDisposable
		/// <summary>
		/// Resets this control's own dependency properties, plus its Text, Style and Template, to
		/// their defaults, and drops oldText and the guide block reference. It detaches no event
		/// handlers.
		/// </summary>
		public void Dispose()
		{
			this.ClearValue(LenTextBox.ForceFocusProperty);
			this.ClearValue(LenTextBox.CodePageProperty);
			this.ClearValue(LenTextBox.MaxBytesProperty);
			this.ClearValue(LenTextBox.GuideTextProperty);
			this.ClearValue(LenTextBox.ValidateRuleProperty);
			this.ClearValue(LenTextBox.RegExpressionProperty);
			this.ClearValue(LenTextBox.NotAllowedCharsProperty);
			this.ClearValue(LenTextBox.GetByteNowProperty);
			this.ClearValue(LenTextBox.ShowBalloonProperty);
			this.ClearValue(LenTextBox.BalloonMsgProperty);
			this.ClearValue(LenTextBox.BalloonMsgFormatProperty);
			this.oldText = null;

			if (null != this.GuideTextBlock)
			{
				this.GuideTextBlock.ClearValue(TextBlock.TextProperty);
				this.GuideTextBlock.ClearValue(TextBlock.StyleProperty);
				this.GuideTextBlock = null;
			}

			this.ClearValue(TextBox.TextProperty);
			this.ClearValue(TextBox.StyleProperty);
			this.ClearValue(TextBox.TemplateProperty);
			GC.SuppressFinalize(this);
		}
		#endregion

		public bool ShowBalloon
		{
			get { return (bool)GetValue(ShowBalloonProperty); }
			set { SetValue(ShowBalloonProperty, value); }
		}
		public bool MustRetrieveCodePageFromVm
		{
			get { return (bool)GetValue(MustRetrieveCodePageFromVmProperty); }
			set { SetValue(MustRetrieveCodePageFromVmProperty, value); }
		}
		public string BalloonMsg
		{
			get { return (string)GetValue(BalloonMsgProperty); }
			set { SetValue(BalloonMsgProperty, value); }
		}

		public string RevisedText
		{
			get { return (string)GetValue(RevisedTextProperty); }
			set { SetValue(RevisedTextProperty, value);}
		}

		public string BalloonMsgFormat
		{
			get { return (string)GetValue(BalloonMsgFormatProperty); }
			set { SetValue(BalloonMsgFormatProperty, value); }
		}
		
		public bool ForceFocus
		{
			get { return (bool)GetValue(ForceFocusProperty); }
			set { SetValue(ForceFocusProperty, value); }
		}

		public string GuideText
		{
			get { return (string)GetValue(GuideTextProperty); }
			set { SetValue(GuideTextProperty, value); }
		}

		public string RegExpression
		{
			get { return (string)GetValue(RegExpressionProperty); }
			set { SetValue(RegExpressionProperty, value); }
		}

		public string NotAllowedChars
		{
			get { return (string)GetValue(NotAllowedCharsProperty); }
			set { SetValue(NotAllowedCharsProperty, value); }
		}

		public int CodePage
		{
			get { return (int)GetValue(CodePageProperty); }
			set { SetValue(CodePageProperty, value); }
		}

		/// <summary>
		/// Negative values are stored as 0, so setting -1 through this property never reaches the
		/// validate callback as a negative.
		/// </summary>
		public int GetByteNow
		{
			get { return (int)GetValue(GetByteNowProperty); }
			set
			{
				int _getByteNow = 0;
				if (value >= 0)
				{
					_getByteNow = value;
				}

				SetValue(GetByteNowProperty, _getByteNow);
			}
		}

		public int MaxBytes
		{
			get { return (int)GetValue(MaxBytesProperty); }
			set { SetValue(MaxBytesProperty, value); }
		}

        /// <summary>
        /// Reads Text. Writing an empty value shows the guide and sets Text as is. Any other value
        /// hides the guide and is trimmed by ReviseText first.
        /// </summary>
        public string TempText
        {
            get
            {
                return Text;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    ActivateGuideText(true);
                    SetGuideText(GuideText);
                    this.Text = value;
                }
                else
                {
                    ActivateGuideText(false);
                    SetGuidetextBlock(GuideText);
                    _inTextPropertyChanging = true;
                    this.Text = ReviseText(value, CodePage, MaxBytes);
                    _inTextPropertyChanging = false;
                }
                // RevisedText is written only when it differs, which keeps its callback from
                // looping.
                if (this.Text != RevisedText) {
                    RevisedText = this.Text;
                }
            }
        }

		#region ValidateRule
		/// <summary>
		/// Plain field set by the ValidateRuleProperty callback and read by the dispatched check.
		/// </summary>
		private ValidationRule validateRule;
		public ValidationRule ValidateRule
		{
			get { return validateRule; }
			set { validateRule = value; }
		}
		public static PropertyMetadata ValidateRuleMetadata = new PropertyMetadata(
			null,
			new PropertyChangedCallback(OnValidateRulePropertyChagned)
		);
		#endregion

		#region RevisedText
		public static readonly DependencyProperty RevisedTextProperty =
			DependencyProperty.Register
			(
				"RevisedText",
				typeof(string),
				typeof(LenTextBox),
				new PropertyMetadata("", new PropertyChangedCallback(OnRevisedTextPropertyChanged))
			);
		#endregion
		#region CodePageMetadata

		/// <summary>
		/// The default is Encoding.Unicode's code page, so the text is measured as UTF-16 unless
		/// CodePage is set.
		/// </summary>
		public static PropertyMetadata CodePageMetadata = new PropertyMetadata
		(
			Encoding.Unicode.CodePage,
			new PropertyChangedCallback(OnCodePagePropertyChanged)
		);

		#endregion
		#region MaxBytes

		public static PropertyMetadata MaxByteMetadata = new PropertyMetadata
		(
			0,
			new PropertyChangedCallback(OnMaxBytesPropertyChagned)
		);

		#endregion
		#region GuideText

		public static PropertyMetadata GuideTextMetadata = new PropertyMetadata
		(
			"",
			new PropertyChangedCallback(OnGuideTextPropertyChagned)
		);
		#endregion
		#region RegExpression
		public static PropertyMetadata RegExpressionMetadata = new PropertyMetadata
		(
			"",
			new PropertyChangedCallback(OnRegExpressionPropertyChagned)
		);
		#endregion
		#region NonAllowableChars
		public static PropertyMetadata NotAllowedCharsMetadata = new PropertyMetadata
		(
			"",
			new PropertyChangedCallback(OnNotAllowedCharsPropertyChagned)
		);
		#endregion
		#region GetByteNow
		public static PropertyMetadata GetByteNowMetadata = new PropertyMetadata
		(
			0,
			new PropertyChangedCallback(GetByteNowPropertyChagned)
		);
		#endregion
		#region ShowBalloon
		public static PropertyMetadata ShowBalloonMetadata = new PropertyMetadata
		(
			false
		);
		#endregion
		#region BalloonMsg
		public static PropertyMetadata BalloonMsgMetadata = new PropertyMetadata
		(
			""
		);
		#endregion
		#region BalloonMsgFormat
		public static PropertyMetadata BalloonMsgFormatMetadata = new PropertyMetadata
		(
			""
		);

        
		#endregion

		/// <summary>
		/// The Register calls must stay after the metadata fields they use. Static fields
		/// initialize in text order, so moving these above them would register each property with a
		/// null metadata and lose its default and change callback.
		/// </summary>
		public static readonly DependencyProperty CodePageProperty = DependencyProperty.Register("CodePage", typeof(int), typeof(LenTextBox), CodePageMetadata, new ValidateValueCallback(ValidateCodePageValue));
		public static readonly DependencyProperty MaxBytesProperty = DependencyProperty.Register("MaxBytes", typeof(int), typeof(LenTextBox), MaxByteMetadata, new ValidateValueCallback(ValidateMaxBytesValue));
		public static readonly DependencyProperty GuideTextProperty = DependencyProperty.Register("GuideText", typeof(string), typeof(LenTextBox), GuideTextMetadata, null);
		public static readonly DependencyProperty ValidateRuleProperty = DependencyProperty.Register("ValidateRule", typeof(ValidationRule), typeof(LenTextBox), ValidateRuleMetadata, null);
		public static readonly DependencyProperty RegExpressionProperty = DependencyProperty.Register("RegExpression", typeof(string), typeof(LenTextBox), RegExpressionMetadata, null);
		public static readonly DependencyProperty NotAllowedCharsProperty = DependencyProperty.Register("NotAllowedChars", typeof(string), typeof(LenTextBox), NotAllowedCharsMetadata, null);
		public static readonly DependencyProperty GetByteNowProperty = DependencyProperty.Register("GetByteNow", typeof(int), typeof(LenTextBox), GetByteNowMetadata, new ValidateValueCallback(ValidateGetByteNowValue));
		public static readonly DependencyProperty ShowBalloonProperty = DependencyProperty.Register("ShowBalloon", typeof(bool), typeof(LenTextBox), ShowBalloonMetadata);
		public static readonly DependencyProperty BalloonMsgProperty = DependencyProperty.Register("BalloonMsg", typeof(string), typeof(LenTextBox), BalloonMsgMetadata);
		public static readonly DependencyProperty BalloonMsgFormatProperty = DependencyProperty.Register("BalloonMsgFormat", typeof(string), typeof(LenTextBox), BalloonMsgFormatMetadata);
	}
}
