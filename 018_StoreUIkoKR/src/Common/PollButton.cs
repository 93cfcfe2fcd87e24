/*
 * Casts a music-poll vote for the items selected in a bound ListBox. On click it reads the user's
 * earlier votes from DataProvider's XML document and keeps the newly selected items that are not
 * already voted. It then checks the combined count against MinSelectCount and MaxSelectCount. Only
 * when that check passes does it send the item sequence numbers in one request and reload the XML.
 * DataProvider and DataControl must both be set before a click, because OnClick dereferences both.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Runtime.InteropServices;
using Dialogs = CalleVex.UI.Dialogs;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// 뮤직폴 컨텐츠 투표 버튼
    /// </summary>
    public class PollButton : ButtonBase
    {
        #region Properties

        /// <summary>
        /// Source of the poll XML; both the earlier votes and the CpSeq page value are read from
        /// its Document.
        /// </summary>
        public XmlDataProvider DataProvider
        {
            get { return (XmlDataProvider)this.GetValue(DataProviderProperty); }
            set { this.SetValue(DataProviderProperty, value); }
        }

        /// <summary>
        /// ListBox whose SelectedItems must be XmlElement nodes holding a CpiSeq child, since
        /// OnClick casts each one.
        /// </summary>
        public ListBox DataControl
        {
            get { return (ListBox)this.GetValue(DataControlProperty); }
            set { this.SetValue(DataControlProperty, value); }
        }

        public int MinSelectCount
        {
            get { return minSelectCount; }
            set { minSelectCount = value; }
        }

        public int MaxSelectCount
        {
            get { return maxSelectCount; }
            set { maxSelectCount = value; }
        }

        #endregion Properties

        #region Member Variable

        int minSelectCount;
        int maxSelectCount;

        #endregion Member Variable

        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(
                    "DataProvider", typeof(XmlDataProvider), typeof(PollButton), new PropertyMetadata());

        public static readonly DependencyProperty DataControlProperty = DependencyProperty.Register(
                    "DataControl", typeof(ListBox), typeof(PollButton), new PropertyMetadata());

        /// <summary>
        /// Until a caller sets other limits, these defaults allow exactly one vote in total.
        /// </summary>
        public PollButton()
        {
            this.MinSelectCount = 1;
            this.MaxSelectCount = 1;
        }

        protected override void OnClick()
        {
            base.OnClick();

            // Nothing else runs unless Utils.LoginCheck returns true.
            if (!Utils.LoginCheck(this)) return;

            string pageUrl;
            IntPtr bufferPtr;

            IList voteLists = new List<string>();
            IList selectedItems = new List<string>();
            XmlElement contentElement;

            // Content nodes flagged VoteYn='Y' are the earlier votes; their CpiSeq values seed
            // voteLists.
            foreach (XmlNode node in DataProvider.Document.SelectNodes("/MSOnlineshop/Content/*[VoteYn='Y']"))
            {
                contentElement = (XmlElement)node;
                string cpiSeq = contentElement.SelectSingleNode("CpiSeq").InnerText;
                voteLists.Add(cpiSeq);//이전에 투표한 항목
            }

            foreach (XmlElement contentElementItem in DataControl.SelectedItems)//현재 선택된 항목
            {
                string cpiSeqItem = contentElementItem.SelectSingleNode("CpiSeq").InnerText;

                // Items already voted are skipped, so reselecting them neither counts twice nor is
                // sent again.
                if (!voteLists.Contains(cpiSeqItem))
                    selectedItems.Add(cpiSeqItem);
            }

            // The checks run in order. With MaxSelectCount 3, three earlier votes stop here; one
            // earlier vote plus three new items gives 4 and fails the next check. One earlier vote
            // plus no new items fails the last check even when MinSelectCount is 1, because at
            // least one new item is required.
            if (voteLists.Count >= MaxSelectCount)
            {
                Utils.MessageBox(this, "더 이상 투표하실 수 없습니다.", "뮤직폴",
                                    Dialogs.TypedMessagePanel.MessageType.Warning, Dialogs.MessageBoxOption.OK);
                return;
            }
            else if ((voteLists.Count + selectedItems.Count) > MaxSelectCount)
            {
                Utils.MessageBox(this, string.Format("최대 {0}개의 항목을 선택하실수 있습니다.", MaxSelectCount), "뮤직폴",
                                    Dialogs.TypedMessagePanel.MessageType.Warning, Dialogs.MessageBoxOption.OK);
                return;
            }
            else if ((voteLists.Count + selectedItems.Count) < MinSelectCount || selectedItems.Count == 0)
            {
                Utils.MessageBox(this, string.Format("최소 {0}개의 항목을 선택하셔야 합니다.", MinSelectCount), "뮤직폴",
                                    Dialogs.TypedMessagePanel.MessageType.Warning, Dialogs.MessageBoxOption.OK);
                return;
            }
            else
            {
                bufferPtr = IntPtr.Zero;

                string cpSeq = DataProvider.Document.SelectSingleNode("/MSOnlineshop/PageInfo/CpSeq").InnerText;
                string cpiSeqList = string.Empty;
                
                // Joins the new sequence numbers with underscores; for example, 12 and 15 become
                // 12_15.
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    if (i > 0) cpiSeqList += "_";
                    cpiSeqList += selectedItems[i];
                }

                pageUrl = string.Format("{0}/xml/poll/contentPollVote.xml?cpSeq={1}&cpiSeqList={2}", StoreUITemplate.XAML_DOMAIN, cpSeq, cpiSeqList);
                Utils.GetPage(pageUrl, out bufferPtr);

                Utils.MessageBox(this, "투표 완료 되었습니다.", "뮤직폴",
                                    Dialogs.TypedMessagePanel.MessageType.Success, Dialogs.MessageBoxOption.OK);

                // Reloads the provider's document, which is the source the next click reads
                // earlier votes from.
                DataProvider.Refresh();
                voteLists.Clear();
                selectedItems.Clear();
            }
        }
    }
}
