/*
 * A RichTextBox that turns its Text dependency property into a FlowDocument. Each non-blank change
 * runs a regex over the text and builds one Paragraph. Every web-address match is wrapped in a
 * blue HyperLinkTextBlock inside an InlineUIContainer, and the text around the matches is kept as
 * Run elements. The whole Document is replaced on each such change.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;


using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class AutoHyperLinkTextBox : RichTextBox
    {
        #region Constructor

        static AutoHyperLinkTextBox()
        {
            // Registered in the static constructor with an empty-string default. OnTextChanged
            // rebuilds the document whenever the value changes.
            TextProperty = DependencyProperty.Register(
                "Text",
                typeof(string),
                typeof(AutoHyperLinkTextBox),
                new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

            //FrameworkElement의 DefaultStyleKeyProperty를 RichTextBox형식으로 가져옴.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoHyperLinkTextBox), new FrameworkPropertyMetadata(typeof(RichTextBox)));
        }
        public AutoHyperLinkTextBox()
            : base()
        {
            // Without this, RichTextBox keeps embedded UI elements such as the HyperLinkTextBlock
            // instances disabled, so they would not receive mouse input.
            this.IsDocumentEnabled = true;
        }
        #endregion

        #region Hide Text Method
        #region Convert To HyperLinkTextBox : 링크만들기
        /// <summary>
        /// Walks the matches from left to right and emits alternating Run and link inlines. offset
        /// marks how much of text has already been emitted, so no character is added twice.
        /// </summary>
        private FlowDocument ConvertToHyperLinkTextBlock(string text)
        {
            Paragraph p = new Paragraph();
            string pattern = string.Empty;
            //http변환           
            pattern = @"(((http|https|ftp|mms):\/\/[0-9a-z-]+(\.[_0-9a-z-])+(:[0-9]{2,4})?\/?)([\.~_0-9a-z-]+\/?)*(\S+\.[_0-9a-z]+\??)?([_0-9a-z#&=-]+)*)|((www+(\.[_0-9a-z-])+(:[0-9]{2,4})?\/?)([\.~_0-9a-z-]+\/?)*(\S+\.[_0-9a-z]+\??)?([_0-9a-z#&=-]+)*)";
            // Matches http, https, ftp or mms addresses, or addresses that begin with www,
            // ignoring case.
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

            Match m = regex.Match(text);
            if (m.Success)
            {
                int offset = 0;
                while (true)
                {
                    string tempText = string.Empty;
                    // This branch handles only the text before the first match. On later passes
                    // the gap step below has already moved offset up to the match's Index, so
                    // offset<m.Index is false. For example, a first match at index 4 emits the 4
                    // leading characters as a Run and sets offset to 4.
                    if (m.Index > 0)
                    {
                        if(offset<m.Index)
                        {
                            tempText = text.Substring(offset, m.Index);
                            p.Inlines.Add(new Run(tempText));
                            offset += m.Index;

                        }
                       
                    }

                    HyperLinkTextBlock linkTextBlock = new HyperLinkTextBlock() { Text = m.Value, Foreground = new SolidColorBrush(Colors.Blue) };
                    InlineUIContainer uiContainer = new InlineUIContainer(linkTextBlock);

                    p.Inlines.Add(uiContainer);
                    // offset now points just past the link. For example, 4 plus a 9-character
                    // match gives 13.
                    offset += m.Length;

                    Match nextMatch = m.NextMatch();
                    if (nextMatch.Success)
                    {
                        // Adjacent matches leave no gap between them, so no empty Run is added.
                        if (offset < nextMatch.Index)
                        {
                            string previousText = text.Substring(offset, nextMatch.Index - offset);
                            p.Inlines.Add(new Run(previousText));
                            offset += previousText.Length;
                        }
                        m = nextMatch;
                    }
                    else
                        break;
                }
                // Any text after the last match becomes a trailing Run.
                if (offset < text.Length)
                {
                    string lastText = text.Substring(offset);
                    p.Inlines.Add(new Run(lastText));
                }
            }
            else
            {
                // No address was found, so the whole text becomes a single Run.
                p.Inlines.Add(new Run(text));
            }

            FlowDocument flowDoc = new FlowDocument();
            flowDoc.Blocks.Add(p);

            return flowDoc;
        }
        #endregion

        #endregion

        #region Text DP : 텍스트 프로퍼티
        public static readonly DependencyProperty TextProperty;
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        #endregion

        #region Text Changed Event Handler : 텍스트 값이 바뀔 때 호출됨.
        /// <summary>
        /// Null or whitespace-only values return early, so the previously built Document stays in
        /// place.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || e.NewValue.ToString().Trim() == string.Empty)
                return;

            AutoHyperLinkTextBox _this = d as AutoHyperLinkTextBox;
            _this.Document = _this.ConvertToHyperLinkTextBlock(e.NewValue.ToString());
        }
        #endregion
    }
}
