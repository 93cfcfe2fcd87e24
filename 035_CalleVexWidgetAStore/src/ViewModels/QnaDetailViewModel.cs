/*
 * View model for one Q&A detail page. When the matching myQnaView reply arrives, it publishes the
 * QnA, its purchase info, a derived OrderYn flag and a fresh Answers collection, and puts the
 * question title on the last breadcrumb item. Its one command navigates back.
 */
using CalleVex.Widget.AStore.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using System.Collections.Generic;
using CalleVex.UI.Common;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class QnaDetailViewModel : PageViewModelBase
    {
        #region [ Private Variable ]
        private ObservableCollection<Answer> answers;
        private QnA _qna;
        private IEnumerable<PurchaseProduct> purchaseProducts;
        private PurchaseProduct purchaseProduct;
        #endregion

        #region [ Commands ]
        private RelayCommand gotoQnaListCommmand;
        #endregion

        #region [ Public Property ]

        /// <summary>
        /// Holds the text "true" or "false", set in OnModelLoaded from whether purchase info is
        /// present.
        /// </summary>
        private string orderYn;//응답string true, false
        public string OrderYn
        {
            get { return orderYn; }
            set
            {
                orderYn = value;
                OnPropertyChanged("OrderYn");
            }
        }

        public QnA QnA
        {
            get { return _qna; }
            set { _qna = value; OnPropertyChanged("QnA"); }
        }

        public PurchaseProduct PurchaseProduct
        {
            get { return purchaseProduct; }
            // Unlike the other properties, this setter raises no change notification.
            set { purchaseProduct = value; }
        }

        public ObservableCollection<Answer> Answers
        {
            get { return answers; }
            set
            {
                answers = value;
                OnPropertyChanged("Answers");
            }
        }

        public IEnumerable<PurchaseProduct> PurchaseProducts
        {
            get
            {
                return purchaseProducts;
            }
            set
            {
                purchaseProducts = value;
                OnPropertyChanged("PurchaseProducts");
            }
        }
        /// <summary>
        /// QNA 목록 화면으로 가기위한 커맨드
        /// </summary>
        public ICommand GotoQnaListCommmand
        {
            get
            {
                if (gotoQnaListCommmand == null)
                {
                    gotoQnaListCommmand = new RelayCommand((param) => OnGotoQnaListClicked());
                }
                return gotoQnaListCommmand;
            }
        }
        #endregion

        #region [ Constructor ]
        public QnaDetailViewModel(AStoreQnaDetailRequestArgs args)
        {
            _currentArgument = args;
            // Starts empty so that bindings have a collection before the reply arrives.
            Answers = new ObservableCollection<Answer>();
        }
        #endregion

        #region [ Override ]

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only a myQnaView reply with a QnA model and this view model's request ID is handled.
            if (e.ServiceType == AStoreServiceRequest.myQnaView &&
                e.Model as QnA != null &&
                e.RequestID == _requestID)
            {
                QnA _Qna = e.Model as QnA;
                QnA = _Qna;

                PurchaseProducts = QnA.PurchaseProductInfo;
                // Only null counts as no order: an empty purchase list still sets "true".
                if (PurchaseProducts == null)
                {
                    OrderYn = "false";
                }
                else
                {
                    OrderYn = "true";
                }

                // A new collection is filled and then assigned once, so views get one Answers
                // notification instead of one per answer.
                ObservableCollection<Answer> answerInfo = new ObservableCollection<Answer>();
                foreach (Answer tmpAnswer in _Qna.AnswerInfoList)
                {
                    answerInfo.Add(tmpAnswer);
                }
                Answers = answerInfo;

                // Every breadcrumb item flagged as last gets the question title.
                foreach (Controllers.Commons.AStoreLineMapItem lineMap in LineMapNavigation)
                {
                    if (lineMap.IsLastItem)
                    {
                        lineMap.LineMapTitle = QnA.QuestionInfo.QuestionTitle;
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// QNA 목록 화면으로 가기
        /// </summary>
        private void OnGotoQnaListClicked()
        {
            // Goes back to the previous page instead of opening the list anew.
            Manager.NavigateBack();
        }
        #endregion
    }
}
