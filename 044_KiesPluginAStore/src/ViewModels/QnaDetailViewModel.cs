/*
 * Backs the detail page of one question from the user's Q&A list. After construction,
 * OnModelLoaded waits for the Q&A view reply whose request ID matches the current request. It
 * copies that reply into bindable state: the question, its linked purchase products, an OrderYn
 * flag, a fresh answer collection and the title of the last breadcrumb item. The single command
 * navigates back to the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    public class QnaDetailViewModel : PageViewModelBase
    {
        private ObservableCollection<Answer> answers;
        private QnA _qna;
        private IEnumerable<PurchaseProduct> purchaseProducts;
        private PurchaseProduct purchaseProduct;

        private RelayCommand gotoQnaListCommmand;

        /// <summary>
        /// Holds the text "true" or "false" rather than a bool; OnModelLoaded sets it from whether
        /// linked purchase products exist.
        /// </summary>
        private string orderYn;

        private MyPageMenuControlViewModel _myPageMenuControlViewModel;

        public string OrderYn
        {
            get
            {
                return this.orderYn;
            }
            set
            {
                this.orderYn = value;
                OnPropertyChanged("OrderYn");
            }
        }
        
        public QnA QnA
        {
            get
            {
                return _qna;
            }
            set
            {
                this._qna = value;
                OnPropertyChanged("QnA");
            }
        }

        public PurchaseProduct PurchaseProduct
        {
            get
            {
                return this.purchaseProduct;
            }
            set
            {
                this.purchaseProduct = value;
            }
        }

        public ObservableCollection<Answer> Answers
        {
            get
            {
                return answers;
            }
            set
            {
                this.answers = value;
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
                this.purchaseProducts = value;
                OnPropertyChanged("PurchaseProducts");
            }
        }

        public System.Windows.Input.ICommand GotoQnaListCommmand
        {
            get
            {
                if (gotoQnaListCommmand == null)
                {
                    gotoQnaListCommmand = new RelayCommand((param) => this.OnGotoQnaListClicked());
                }
                return gotoQnaListCommmand;
            }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // Each read creates a new menu view model preselected on the Q&A list entry, so no
                // instance is cached.
                this._myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.QnAList);
                return this._myPageMenuControlViewModel;
            }
        }

        public QnaDetailViewModel(AStoreQnaDetailRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            this._currentArgument = args;

            // Starts empty so the answer list binding has a collection before the reply arrives.
            this.Answers = new ObservableCollection<Answer>();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only the Q&A view reply for the current request ID is handled; any other reply also
            // skips the base handler.
            if (e.ServiceType == AStoreServiceRequest.myQnaView && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is QnA)
                {
                    QnA qna = e.Model as QnA;

                    this.QnA = qna;

                    this.PurchaseProducts = this.QnA.PurchaseProductInfo;

                    // Only null counts as no order, so an empty product sequence still sets
                    // OrderYn to "true".
                    if (this.PurchaseProducts == null)
                    {
                        this.OrderYn = "false";
                    }
                    else
                    {
                        this.OrderYn = "true";
                    }

                    // The answers are copied into a new collection that is assigned once, so
                    // bindings see one property change instead of one event per answer.
                    // AnswerInfoList must not be null, or the loop throws.
                    ObservableCollection<Answer> newCollection = new ObservableCollection<Answer>();
                    foreach (var item in this.QnA.AnswerInfoList)
                    {
                        newCollection.Add(item);
                    }
                    this.Answers = newCollection;

                    // The last breadcrumb entry takes the question's title, so QuestionInfo must
                    // be present on every loaded QnA.
                    foreach (AStoreLineMapItem lineMapItem in LineMapNavigation)
                    {
                        if (lineMapItem.IsLastItem)
                        {
                            lineMapItem.LineMapTitle = this.QnA.QuestionInfo.QuestionTitle;
                        }
                    }
                }

                // Runs for each matching reply, even when the model is missing or is not a QnA.
                base.OnModelLoaded(sender, e);
            }
        }

        private void OnGotoQnaListClicked()
        {
            Manager.NavigateBack();
        }
    }
}
