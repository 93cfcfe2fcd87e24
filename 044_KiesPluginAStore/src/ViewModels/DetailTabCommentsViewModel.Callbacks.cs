/*
 * Handles the server replies for a product's comment and rating tab, and closes its comment and
 * rating panels. The change-comment and rating callbacks read "resultCode". On "0" they ask the
 * manager for the comment list again, with CallbackCommentList as the handler. On "1" they show a
 * message, and on any other code they log it and open a network error popup. CallbackCommentList
 * builds a CommentList from the reply, publishes it, and then uses the _isMyRateClicked and
 * _isMyRateSubmitClicked flags to choose between opening the rating panel and showing a message.
 * IsLoading stays true after a "0" reply until the list callback clears it.
 */
using System;
using Kies.MVVM;
using System.Windows.Input;
using System.Windows;
using Kies.Plugin.AStore.Controllers;
using System.Xml.Linq;
using System.Windows.Threading;
using Kies.Plugin.AStore.Models;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Collections.ObjectModel;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class DetailTabCommentsViewModel
    {
        /// <summary>
        /// The message and comment-area visibilities all start Collapsed, so nothing shows until a
        /// callback or command sets them.
        /// </summary>
        private Visibility commentErrorMsgVisible = Visibility.Collapsed;
        private Visibility ratingErrorMsgVisible = Visibility.Collapsed;
        private Visibility ratingOkMsgVisible = Visibility.Collapsed;
        private Visibility isCommentVisible = Visibility.Collapsed;

        private bool modifyButtonEnabled = true;
        /// <summary>
        /// Exposes the inherited Manager through a public property.
        /// </summary>
        public AStoreManager AManager
        {
            get { return Manager; }
        }

        private Visibility addCommentButtonVisible;
        private bool isMyRatingVisible;

        private string ratingErrorMsg;
        private string commentErrorMsg;

        private RelayCommand submitCommentCommand;
        private RelayCommand modifyCommentCommand;
        private RelayCommand deleteCommentCommand;
        private RelayCommand modifySubmitCommand;
        private RelayCommand modifyCancelCommand;
        private RelayCommand openCommentCommand;
        private RelayCommand closeCommentCommand;
        private RelayCommand rateCommand;
        private RelayCommand closeMyRateCommand;
        private RelayCommand listPagingChangedCommand;

        /// <summary>
        /// Backing field for the CommentList property, which CallbackCommentList replaces after
        /// each list reply.
        /// </summary>
        private CommentList commentList;
        private AStoreDetailTabRequestArgs _args;



        /// <summary>
        /// Builds the command on first read and reuses it after that, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand CloseCommentCommand
        {
            get
            {
                if (closeCommentCommand == null)
                {
                    closeCommentCommand = new RelayCommand((param) => this.OnCloseComment(param));
                }
                return closeCommentCommand;
            }
        }

        public ICommand CloseMyRateCommand
        {
            get
            {
                if (closeMyRateCommand == null)
                {
                    closeMyRateCommand = new RelayCommand((param) => this.OnCloseMyRate(param));
                }
                return closeMyRateCommand;
            }
        }

#region Properties
        #endregion
       

        #region Constructor, Methods

        /// <summary>
        /// Starts on page "1" and builds the first request args with empty middle arguments.
        /// IsLoading is set before any request is made, and the timer is prepared here because the
        /// callbacks stop and start it.
        /// </summary>
        public DetailTabCommentsViewModel(string productID)
        {
            this.CurrentProductID = productID;
            this._currentPageNumber = "1";
            this._args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
            this.IsLoading = true;
            InitTimer();
        }

        ~DetailTabCommentsViewModel()
        {
        }

        /// <summary>
        /// Reloads the tab after a finished purchase, setting IsLoading first so the view shows
        /// loading until the reload completes. An incomplete purchase is ignored.
        /// </summary>
        private void Manager_PurchaseCompleted(object sender, PurchaseCompleteEventArgs e)
        {
            if (e.IsPurchaseComplete)
            {
                IsLoading = true;
                LoadModel();
            }
        }

#region show signIn popup
#endregion
#region cofirm popup
#endregion
#region show signIn popup
#endregion
#region cofirm popup
#endregion



        /// <summary>
        /// Hides the comment area and shows the add-comment button again, the same state a
        /// successful comment change leaves.
        /// </summary>
        private void OnCloseComment(object param)
        {
            this.AddCommentButtonVisible = Visibility.Visible;
            this.IsCommentVisible = Visibility.Collapsed;
        }

#region show signIn popup
#endregion
#region Network Error
#endregion

        /// <summary>
        /// Only hides the rating panel; no request is sent.
        /// </summary>
        private void OnCloseMyRate(object param)
        {
            IsMyRatingVisible = false;
        }

#region show signIn popup
#endregion
#region cofirm popup
#endregion
        
        #endregion


        #region Callback Methods
        /// <summary>
        /// Reply handler for a comment change. On success it closes the editor and reloads the
        /// current page of comments; "1" shows a comment error message instead.
        /// </summary>
        private void CallbackChangeComment(int requestID, XDocument xDoc)
        {
            // Starts empty so that a throw inside the parse leaves it not equal to "0", and the
            // loading flag is still cleared below.
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
               
                switch (resultCode)
                {
                    case "0":   // Success,Complete
                        AddCommentButtonVisible = Visibility.Visible;
                        IsCommentVisible = Visibility.Collapsed;
                        // Requests the same page the user is on, so the list does not jump back to
                        // page 1 after a change.
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID, string.Empty,string.Empty, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
                        break;
                    case "1":   

                        // Stopping before starting restarts the timer for the message shown now,
                        // instead of letting an earlier run continue.
                        _timer.Stop();
                        CommentErrorMsg = StringResource.AQuavilorApps053;
                        CommentErrorMsgVisible = Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabCommentsViewModel] An unhandled resultCode for *ProductComment.as - resultCode : {0}", resultCode));

                        #region Network Error
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        #endregion

                        break;
                }

                
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] An exception has occurred while parse response of *ProductComment.as!", e);
                #region Network Error
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                #endregion
            }
            // On "0" IsLoading stays true, because the comment list request sent above clears it
            // in CallbackCommentList.
            if (resultCode != "0")
            {
                this.IsLoading = false;
            }
            // Cleared whatever the result, so the comment button can be used again.
            _isCommentButtonClicked = false;
        }

        /// <summary>
        /// Reply handler for a rating submission. It follows the same resultCode pattern as
        /// CallbackChangeComment.
        /// </summary>
        private void CallbackRating(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode= AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

             
                switch (resultCode)
                {
                    case "0":   // Success,Complete
                


                        // Shows the rating success message at once, then reloads the current page
                        // so the new average and the user's own rating can appear.
                        _timer.Stop();
                        RatingOkMsgVisible = Visibility.Visible;
                        _timer.Start();
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID, string.Empty, string.Empty, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
                        break;
                    // Code "1" means the user has already rated; only a message is shown and the
                    // list is not reloaded.
                    case "1":  //이미 평가 했음.
                        _timer.Stop();
                        RatingErrorMsg = StringResource.RatingalreadyRateErrMessageStr;
                        RatingErrorMsgVisible = Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabCommentsViewModel] An unhandled resultCode for ratingRegister.as - resultCode : {0}", resultCode));
                        #region Network Error
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        #endregion

                        break;
                }
                
                
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] An exception has occurred while parse response of ratingRegister.as!", e);
                #region Network Error
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                #endregion

            }

            if (resultCode != "0")
            {
                this.IsLoading = false;
            }

            // Reset after the reply, whether it succeeded or failed.
            _isMyRateSubmitClicked = false;
        }

        /// <summary>
        /// Parses a productCommentList reply into a new CommentList. It then decides from the click
        /// flags what rating UI to show, and it always ends by clearing those flags and IsLoading.
        /// </summary>
        private void CallbackCommentList(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            // Built fresh on each reply, so no comments from an earlier page stay behind.
            CommentList tempList = new CommentList();
            try
            {
                resultCode= AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

               

                switch (resultCode)
                {
                    case "0":   // Success,Complete

                        // Each value is kept as text, with defaults for a missing element: "0" for
                        // numbers and "false" for the yes/no flags used by bool.Parse below.
                        tempList.AverageRating = AStoreXmlUtil.GetElementValue(xDoc.Root, "averageRating","0");
                        tempList.MyRating = AStoreXmlUtil.GetElementValue(xDoc.Root, "myRating", "0");
                        tempList.RatingYN = AStoreXmlUtil.GetElementValue(xDoc.Root, "ratingYn","false");
                        tempList.BuyYN = AStoreXmlUtil.GetElementValue(xDoc.Root, "buyYn","false");
                        tempList.TotalCount = AStoreXmlUtil.GetElementValue(xDoc.Root, "totalCount", "0");
                        tempList.LoginYN = AStoreXmlUtil.GetElementValue(xDoc.Root, "loginYn", "false");


                        // A total that does not parse leaves resultCount at 0. For example "abc"
                        // gives 0, so Comments is never assigned.
                        int resultCount = 0;
                        int.TryParse(tempList.TotalCount, out resultCount);

                        if (resultCount > 0)
                        {
                            ObservableCollection<Comment> commentList = new ObservableCollection<Comment>();
                            XElement commentElement = xDoc.Root.Element("commentList");
                            // A reply without a commentList element still gets an empty collection
                            // when the total is above zero.
                            if (commentElement != null)
                            {
                                foreach (XElement item in commentElement.Elements("commentInfo"))
                                {
                                    Comment comment = new Comment();
                                    comment.Name = AStoreXmlUtil.GetElementValue(item, "name");
                                    comment.Date = AStoreXmlUtil.GetElementValue(item, "date");
                                    comment.Content = AStoreXmlUtil.GetElementValue(item, "comment");
                                    comment.ID = AStoreXmlUtil.GetElementValue(item, "commentId");
                                    comment.ButtonAuthYN = AStoreXmlUtil.GetElementValue(item, "buttonAuthYn");
                                    commentList.Add(comment);
                                }

                            }
                            tempList.Comments = commentList;
                        }

                        break;
                    default:
                        // Any other code publishes null as the list, and the rating checks below
                        // are skipped.
                        tempList = null;
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for productCommentList.as - resultCode : {0}", resultCode));
                        break;
                }

                

                CommentList = tempList;

                if( tempList!=null){

                	// bool.Parse accepts only "true" or "false", ignoring case. A value such as
                	// "Y" throws, and the catch below handles it; the flags and IsLoading are
                	// still reset.
                	Boolean isBuyed = bool.Parse(CommentList.BuyYN);
                    Boolean isRatedBefore = bool.Parse(CommentList.RatingYN);
                    // A pending rating submission wins: the page is refreshed and the success
                    // message is shown again. Otherwise, a rate click by a user who has not rated
                    // yet either opens the rating panel or, for a user who has not bought the
                    // product, shows the buyer-only error.
                    if(this._isMyRateSubmitClicked) {
                        Manager.RefreshCurrentPage();
                        _timer.Stop();
                        RatingOkMsgVisible = Visibility.Visible;
                        _timer.Start();
                      
                    }
                    else 
                    if(this._isMyRateClicked && !isRatedBefore )
                    {
                        // Any earlier rating error is hidden before the panel opens, so both are
                        // never visible together.
                        if (isBuyed == true)
                        {
                            RatingErrorMsgVisible = Visibility.Collapsed;
                            IsMyRatingVisible = true;
                        }
                        else
                        {
                            _timer.Stop();
                            RatingErrorMsg = StringResource.RatingRatedByTheBuyerErrMessageStr;
                            RatingErrorMsgVisible = Visibility.Visible;
                            _timer.Start();
                        }
                    }
                }

              
            }
            catch (Exception e)
            {
                // Unlike the other callbacks, a parse failure here is only logged, and no network
                // error popup is opened.
                AStoreLogger.Error("[DetailTabCommentsViewModel] An exception has occurred while parse response of productCommentList.as!", e);
            }

          
                // Always runs, so a failed or odd reply cannot leave a rate click pending for the
                // next list reply, or leave the view loading.
                _isMyRateClicked = false;
                _isMyRateSubmitClicked = false;
                this.IsLoading = false;
        }

#endregion
#region Timer Methods
        #endregion

     


    

    }
}
