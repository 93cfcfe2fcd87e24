/*
 * Handles a review form in which the user types a short comment and picks a score, then registers,
 * edits or deletes that review by requesting reviewEval.xml with a query string whose
 * valuationAction is I, U or D. Hidden text boxes supply the content type, the content id and, for
 * an existing review, its sequence number; a non-empty txtSeq turns registration into editing. The
 * bNotify flag tracks whether the placeholder text in txtContent has been replaced, and bChecked
 * holds the result of the last length check. After a save or delete, the XmlDataProviders named in
 * Provider are reloaded so bound lists show the change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using CalleVex.UI.Dialogs;
using StoreUI_ko_KR.Common;
using System.Collections;
using System.Xml;

namespace StoreUI_ko_KR.Board
{
    /// <summary>
    /// ReplyBoard.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReplyBoard : UserControl
    {
        /// <summary>
        /// True once txtContent holds the user's own text rather than the placeholder; set by
        /// focusing the box or by an existing review (txtSeq non-empty), and cleared again after a
        /// delete restores the placeholder.
        /// </summary>
        bool bNotify = false;
        /// <summary>
        /// Starts false, so Button_Click refuses to save until txtContent_TextChanged has run at
        /// least once and found the text within the limit.
        /// </summary>
        bool bChecked = false;
        public ReplyBoard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pipe-separated list of resource keys, for example "A|B", naming XmlDataProviders to
        /// reload after a save or delete; the empty default skips the reload.
        /// </summary>
        public static readonly DependencyProperty ProviderProperty = DependencyProperty.Register( 
            "Provider", typeof( string ), typeof( ReplyBoard ), new UIPropertyMetadata( string.Empty ) );

        public string Provider
        {
            get
            {
                return (string)GetValue( ProviderProperty );
            }
            set
            {
                SetValue( ProviderProperty, value );
            }
        }

        private void txtContent_TextChanged( object sender, TextChangedEventArgs e )
        {
            // UnicodeEncoding is UTF-16, so each ordinary character takes two bytes and the
            // 100-byte limit allows 50 characters: 50 characters give 100 bytes and pass, 51 give
            // 102 and fail; a character outside the basic plane takes four bytes.
            System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
            byte[] tmp = encoding.GetBytes( txtContent.Text );
            if( tmp.Length > 100 )
            {
                // The caution appears on every change while the text is over the limit, and
                // Button_Click checks this flag again before saving.
                bChecked = false;
                Utils.MessageBox( sender, "50자 까지 입력 가능합니다.", "평가 하기", TypedMessagePanel.MessageType.Caution, MessageBoxOption.OK );
            }
            else
                bChecked = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if( !Utils.LoginCheck( this ) )  return;
            // An existing review (txtSeq filled) counts as user text even if the box was never
            // focused.
            if( !bNotify && txtSeq.Text.Length > 0 ) bNotify = true;
            // Rejects an empty box and also the untouched placeholder, because bNotify is still
            // false while the placeholder is shown.
            if( txtContent.Text.Length == 0 || !bNotify )
            {
                Utils.MessageBox( sender, "1자 이상 작성하셔야 등록 가능합니다.", "평가 하기", TypedMessagePanel.MessageType.Caution, MessageBoxOption.OK );
                txtContent.Focus();
                return;
            }
            if( !bChecked )
            {
                Utils.MessageBox( sender, "50자 까지 입력 가능합니다.", "평가 하기", TypedMessagePanel.MessageType.Caution, MessageBoxOption.OK );
                txtContent.Focus();
                return;
            }
            // A score of 0 means no mark has been selected.
            if( evalutionMarks.PRIVINIXSelectedMarksValue == 0 )
            {
                Utils.MessageBox( sender, "평가 점수를 선택하여 주십시오.", "평가 하기", TypedMessagePanel.MessageType.Caution, MessageBoxOption.OK );
                return;
            }
            string parameter = string.Empty;
            string uphook;
            IntPtr dummy = IntPtr.Zero;

            // uphook first holds the score and is then overwritten with the whole query string.
            uphook = evalutionMarks.PRIVINIXSelectedMarksValue.ToString();
            // Only the review text is escaped with Uri.EscapeDataString; the other fields go into
            // the query as they stand.
            parameter = Uri.EscapeDataString(txtContent.Text);
            // Example: score 4 with no sequence number gives
            // valuationAction=I&contentType=...&contentUid=...&point=4&userReview=<escaped text>;
            // with txtSeq set, action U and cvSeq are used instead.
            if( txtSeq.Text.Length > 0 )
                uphook = string.Format( "valuationAction=U&contentType={0}&contentUid={1}&point={2}&cvSeq={3}&userReview={4}",
                                        txtContentType.Text, txtContentUid.Text, uphook, txtSeq.Text, parameter );
            else
                uphook = string.Format( "valuationAction=I&contentType={0}&contentUid={1}&point={2}&userReview={3}", txtContentType.Text, txtContentUid.Text, uphook, parameter );

            // The success message below follows once GetPage returns; its return value and out
            // handle are not read here.
            Utils.GetPage( string.Format( "{0}/xml/common/reviewEval.xml?{1}", StoreUITemplate.XAML_DOMAIN, uphook ), out dummy );
            if( txtSeq.Text.Length > 0 )
                Utils.MessageBox( sender, "수정되었습니다.", "평가 하기", MessageBoxOption.OK );
            else
                Utils.MessageBox( sender, "등록되었습니다.", "평가 하기", MessageBoxOption.OK );

            if( !Provider.Equals( string.Empty ) )
            {
                string[] sourceName = Provider.Split( new char[] { '|' } );
                for( int i = 0; i < sourceName.Length; i++ )
                {
                    XmlDataProvider dataProvider = this.TryFindResource( sourceName[i] ) as XmlDataProvider;
                    if( dataProvider != null )
                    {
                        // Assigning a new Uri built from the same address and then calling Refresh
                        // makes the provider fetch the document again, so bound lists show the
                        // saved review.
                        dataProvider.Source = new Uri( dataProvider.Source.ToString() );
                        dataProvider.Refresh();
                    }
                }
            }
        }

        private void txtContent_GotFocus(object sender, RoutedEventArgs e)
        {
            if( !Utils.LoginCheck( this ) )  return;
            // On the first focus of a new review the placeholder is cleared; for an existing
            // review bNotify is set first, so its loaded text is kept.
            if( !bNotify && txtSeq.Text.Length > 0 ) bNotify = true;
            if( !bNotify )
            {
                txtContent.Text = "";
                bNotify = true;
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBoxResult.None;
            // Deletion proceeds only on Yes; the request carries the sequence number and the
            // current score but not the review text.
            result = Utils.MessageBox( sender, "삭제 하시겠습니까?", "평가 하기", TypedMessagePanel.MessageType.Question, MessageBoxOption.YesNo );
            if( result == MessageBoxResult.Yes )
            {
                string parameter;
                string strValue = evalutionMarks.PRIVINIXSelectedMarksValue.ToString();

                parameter = string.Format( "valuationAction=D&contentType={0}&contentUid={1}&cvSeq={2}&point={3}", txtContentType.Text, txtContentUid.Text, txtSeq.Text, strValue );
                IntPtr dummy = IntPtr.Zero;
                Utils.GetPage( string.Format( "{0}/xml/common/reviewEval.xml?{1}", StoreUITemplate.XAML_DOMAIN, parameter ), out dummy );
                if( !Provider.Equals( string.Empty ) )
                {
                    string[] sourceName = Provider.Split( new char[] { '|' } );
                    for( int i = 0; i < sourceName.Length; i++ )
                    {
                        XmlDataProvider dataProvider = this.TryFindResource( sourceName[i] ) as XmlDataProvider;
                        if( dataProvider != null )
                        {
                            dataProvider.Source = new Uri( dataProvider.Source.ToString() );
                            dataProvider.Refresh();
                        }
                    }
                }
                // Restores the placeholder and clears bNotify so the next focus empties the box
                // again and a save without editing is refused.
                txtContent.Text = "한글/영문 50자";
                bNotify = false;
            }
        }

        private void txtContent_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // The new data context is expected to be a collection of XmlNode items; foreach casts
            // each item, and any item whose UserReview child is present but empty puts the
            // placeholder in the box, without changing bNotify.
            ICollection dataList = e.NewValue as ICollection;
            if( dataList == null ) return;
            foreach( XmlNode node  in dataList )
                if( node.SelectSingleNode( "UserReview" ) != null )
                    if( node.SelectSingleNode( "UserReview" ).InnerText.Equals( string.Empty ) ) txtContent.Text = "한글/영문 50자";
        }

    }
}
