/*
 * Review board for a poll. A user picks an album or music video from CbxList, types a short review
 * into TxtContent and posts it, or deletes an existing review. Two flags carry state between the
 * handlers: bNotify records that a logged-in focus has cleared the placeholder text, and bChecked
 * records that the current text fits the length limit. Posting and deleting both call
 * Utils.GetPage with a query URL built on StoreUITemplate.XAML_DOMAIN, then reload ReviewProvider
 * so the list shows the change.
 */
namespace StoreUI_ko_KR.Board
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Xml;

    using CalleVex.UI.Dialogs;
    using System.Runtime.InteropServices;
    using StoreUI_ko_KR.Common;

    /// <summary>
    /// Interaction logic for PollBoard.xaml
    /// </summary>
    public partial class PollBoard : UserControl
    {
        #region Fields

        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register("Provider", typeof(string), typeof(PollBoard), new PropertyMetadata());

        public static readonly DependencyProperty ItemProviderProperty =
            DependencyProperty.Register("ItemProvider", typeof(XmlDataProvider), typeof(PollBoard), new PropertyMetadata());

        /// <summary>
        /// Supplies the review list. BtnRegist_Click reads ContentSeq and CurrentPage from its
        /// document under /MSOnlineshop/PageInfo, and both handlers reload it after a change.
        /// </summary>
        public static readonly DependencyProperty ReviewProviderProperty =
            DependencyProperty.Register("ReviewProvider", typeof(XmlDataProvider), typeof(PollBoard), new PropertyMetadata());

        /// <summary>
        /// Defaults to Album. BtnRegist_Click uses it to word the message shown when no item is
        /// selected.
        /// </summary>
        public static readonly DependencyProperty PollTypeProperty =
            DependencyProperty.Register("PollType", typeof(PollTypeEnum), typeof(PollBoard), new PropertyMetadata(PollTypeEnum.Album));

        /// <summary>
        /// True once a logged-in user has focused the box and the placeholder was cleared. Until
        /// then a submit is refused, even if the box holds text.
        /// </summary>
        private bool bNotify = false;
        /// <summary>
        /// True while the text is within the 100-byte limit checked in TxtContent_TextChanged. A
        /// submit is refused while it is false.
        /// </summary>
        private bool bChecked = false;
        #endregion

        public enum PollTypeEnum
        {
            Album = 0,
            MusicVideo = 1,
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PollBoard"/> class.
        /// </summary>
        public PollBoard()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        public string Provider
        {
            get { return (string)this.GetValue(PollBoard.ProviderProperty); }
            set { this.SetValue(PollBoard.ProviderProperty, value); }
        }

        public XmlDataProvider ItemProvider
        {
            get { return (XmlDataProvider)this.GetValue(PollBoard.ItemProviderProperty); }
            set { this.SetValue(PollBoard.ItemProviderProperty, value); }
        }

        public XmlDataProvider ReviewProvider
        {
            get { return (XmlDataProvider)this.GetValue(PollBoard.ReviewProviderProperty); }
            set { this.SetValue(PollBoard.ReviewProviderProperty, value); }
        }

        public PollTypeEnum PollType
        {
            get { return (PollTypeEnum)this.GetValue(PollBoard.PollTypeProperty); }
            set { this.SetValue(PollBoard.PollTypeProperty, value); }
        }
#endregion

        #region Methods
        #region EventHandler

        private void TxtContent_GotFocus(object sender, RoutedEventArgs e)
        {
            // A failed login check leaves the placeholder in place and bNotify false.
            if (Utils.LoginCheck(this) == false)
                return;

            if (bNotify == false)
            {
                bNotify = true;
                // Clearing the text raises TextChanged with zero bytes, which sets bChecked to
                // true.
                TxtContent.Text = "";
            }
        }

        private void TxtContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            // UnicodeEncoding is UTF-16, which uses two bytes per character outside surrogate
            // pairs, so 100 bytes equals 50 characters. For example, 50 characters give 100 bytes
            // and pass, while 51 give 102 and fail.
            var bytes = new UnicodeEncoding().GetBytes(TxtContent.Text);
            if (bytes.Length > 100)
            {
                bChecked = false;
                // The warning is raised on every change past the limit. The extra text is not
                // removed; only bChecked blocks the submit.
                Utils.MessageBox(sender, "50자 까지 입력 가능합니다.", "평가 하기",
                        TypedMessagePanel.MessageType.User, MessageBoxOption.None);
            }
            else
            {
                bChecked = true;
            }
        }
        private void BtnRegist_Click(object sender, RoutedEventArgs e)
        {
            if (Utils.LoginCheck(this) == false)
                return;

            // Checks run in this order: empty or untouched placeholder, then over-length text,
            // then no item selected. Only the first failing check is reported.
            if (TxtContent.Text.Length == 0 || bNotify == false)
            {
                Utils.MessageBox(sender, "1자 이상 작성하셔야 등록 가능합니다.", "평가 하기",
                        TypedMessagePanel.MessageType.User, MessageBoxOption.None);
                TxtContent.Focus();
            }
            else if (bChecked == false)
            {
                Utils.MessageBox(sender, "50자 까지 입력 가능합니다.", "평가 하기",
                        TypedMessagePanel.MessageType.User, MessageBoxOption.None);
                TxtContent.Focus();
            }
            else if (CbxList.SelectedIndex == -1)
            {
                Utils.MessageBox(sender, (this.PollType == PollTypeEnum.Album) ? "앨범을 선택해 주십시오." : "뮤직비디오를 선택해 주십시오.",
                        "평가 하기", TypedMessagePanel.MessageType.User, MessageBoxOption.None);
            }
            else
            {
                // ContentSeq identifies the reviewed content and CbxList.SelectedValue supplies
                // the item sequence. EscapeDataString percent-encodes the review so that spaces,
                // ampersands and Korean text survive in the query string.
                string seq = this.ReviewProvider.Document.SelectSingleNode("/MSOnlineshop/PageInfo/ContentSeq").InnerText;
                string cpseq = CbxList.SelectedValue as string;
                string encoding = Uri.EscapeDataString(TxtContent.Text);
                IntPtr result = IntPtr.Zero;

                string url = string.Format("{0}/xml/poll/contentPollReview.xml?reviewAction=I&cpSeq={1}&cpItemSeq={2}&review={3}",
                    StoreUITemplate.XAML_DOMAIN, seq, cpseq, encoding);

                // GetPage hands back a native pointer to the response text, which PtrToStringAuto
                // turns into a managed string.
                Utils.GetPage(url, out result);

                string strRet = Marshal.PtrToStringAuto(result);

                string message = string.Empty;
                XmlDocument xmldoc = null;

                try
                {
                    xmldoc = new XmlDocument();
                    xmldoc.LoadXml(strRet);

                    // If several ReviewProcess elements exist, the last one's Message wins. If
                    // none exist, an empty message is shown.
                    XmlNodeList addNodes = xmldoc.GetElementsByTagName("ReviewProcess");

                    foreach (XmlNode node in addNodes)
                    {
                        message = node.SelectSingleNode("Message").InnerText;
                    }

                    Utils.MessageBox(sender, message, "평가 하기", MessageBoxOption.None);

                }
                catch (Exception)
                {
                    // Any failure while parsing or reading the reply ends here, including a
                    // missing Message element.
                    Utils.MessageBox(sender, "인터넷 연결을 확인해 주십시오.", "평가 하기", TypedMessagePanel.MessageType.Warning);
                }
                finally
                {
                    if (xmldoc != null)
                        xmldoc = null;
                }


                // 평가글은 최신순으로 나오므로 1페이지의 글들을 refresh해준다. 
                if (this.ReviewProvider.Document.SelectSingleNode("/MSOnlineshop/PageInfo/CurrentPage").InnerText == "1")
                {
                    // Refresh re-requests the same Source when the list is already on page 1.
                    this.ReviewProvider.Refresh();
                }
                else
                {
                    // Assigning a new Source reloads the provider, with every currentPage=N in the
                    // URL rewritten to page 1; for example, ...currentPage=3 becomes
                    // ...currentPage=1. This reload runs whether or not the post succeeded.
                    this.ReviewProvider.Source = new Uri(
                            Regex.Replace(this.ReviewProvider.Source.ToString(), "currentPage=[0-9]+", "currentPage=1"));
                }

                CbxList.SelectedIndex = -1;
                // Restoring the placeholder raises TextChanged and sets bChecked to true, so the
                // flag resets below must come after this line.
                TxtContent.Text = "한글/영문 50자";
                bNotify = false;
                bChecked = false;

            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Deletes the review bound to the clicked button after a Yes answer. The button's
        /// DataContext must be the review's XmlElement with a CprSeq child; otherwise nothing is
        /// sent.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

            MessageBoxResult result = MessageBoxResult.None;

            result = Utils.MessageBox(sender, "삭제 하시겠습니까?", "평가 하기", TypedMessagePanel.MessageType.Question, MessageBoxOption.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                Button btn = sender as Button;
                XmlElement xml = btn.DataContext as XmlElement;

                if (xml != null)
                {
                    string reviewSeq = xml.SelectSingleNode("CprSeq").InnerText;
                    string url = string.Format("{0}/xml/poll/contentPollReview.xml?reviewAction=D&reviewSeq={1}",
                                StoreUITemplate.XAML_DOMAIN, reviewSeq);
                    IntPtr pageData = IntPtr.Zero;

                    // The server's reply is not read, and the list is reloaded regardless of the
                    // outcome.
                    Utils.GetPage(url, out pageData);

                    ReviewProvider.Refresh();
                }
            }

        }
    }

}
