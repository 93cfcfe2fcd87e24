/*
 * Drives the comments-and-rating tab of a product detail page. It loads a paged CommentList and
 * lets a signed-in user add, edit and delete comments and submit a rating. View commands route
 * into the On* handlers, which check login state, validate text, ask for confirmation and then
 * send a request through RequestJob. CallbackChangeComment and CallbackRating read the response's
 * resultCode and, on success, call LoadModel to fetch the list again. The page number lives both
 * in _currentPageNumber and in the stored request arguments, and two flags block a second request
 * until a callback clears them. One DispatcherTimer hides every status message three seconds after
 * the latest one was shown.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class DetailTabCommentsViewModel : PageItemViewModelBase
    {
        #region Private Field
        private bool _isMyRatingVisible;
        /// <summary>
        /// Set when a create, delete or modify comment request is sent and cleared in
        /// CallbackChangeComment, so a second confirmation cannot send a duplicate request while
        /// one is pending.
        /// </summary>
        private bool _isCommentButtonClicked;
        /// <summary>
        /// Read by SetRatingErrorMessage to choose between opening the rating input and showing the
        /// buyer-only message; reset after each comment-list load.
        /// </summary>
        private bool _isMyRateClicked = false;
        /// <summary>
        /// True from the moment a rating request is sent until CallbackRating or the next list load
        /// resets it; while true, OnRate ignores further clicks.
        /// </summary>
        private bool _isMyRateSubmitClicked = false;
        /// <summary>
        /// Page number kept as a string, as exchanged with the paging control; kept in step with
        /// PageNo of the stored list-request arguments.
        /// </summary>
        private string _currentPageNumber = null;
        private string _ratingErrorMsg;
        private string _commentErrorMsg;
        private bool _modifyButtonEnabled = true;
        private CommentList _commentList = null;
        /// <summary>
        /// Shared by every status message; each display restarts it so the message stays three
        /// seconds before _timer_Tick hides it.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        private Visibility _commentErrorMsgVisible = Visibility.Collapsed;
        private Visibility _ratingErrorMsgVisible = Visibility.Collapsed;
        private Visibility _ratingOkMsgVisible = Visibility.Collapsed;
        private Visibility _addCommentButtonVisible;
        private Visibility _isCommentVisible = Visibility.Collapsed;
        private Visibility _commentsVisibility = Visibility.Collapsed;
        private RelayCommand _submitCommentCommand;
        private RelayCommand _modifyCommentCommand;
        private RelayCommand _deleteCommentCommand;
        private RelayCommand _modifySubmitCommand;
        private RelayCommand _modifyCancelCommand;
        private RelayCommand _openCommentCommand;
        private RelayCommand _rateCommand;
        private RelayCommand _listPagingChangedCommand;
        #endregion

        #region Contructor
        public DetailTabCommentsViewModel(AStoreManagedArgs args)
        {
            // Only a comment-list request argument sets up the product, page and timer; any other
            // argument leaves them at their defaults.
            var argChecked = args as AStoreDetailCommentListRequestArgs;
            if (argChecked != null)
            {
                _currentArgument = argChecked;
                CurrentProductID = argChecked.ProductId;
                _currentPageNumber = argChecked.PageNo;
                CommentList = null;
                InitTimer();
            }

            // The comments section is collapsed only when the current GALSAREN equals "432"; every
            // other GALSAREN shows it.
            if (Manager.CurrentGALSAREN == "432")
            {
                CommentsVisibility = Visibility.Collapsed;
            }
            else
            {
                CommentsVisibility = Visibility.Visible;
            }
        }

        #endregion

        #region Public Fields
        public ICommand ModifySubmitCommand
        {
            get
            {
                // Each command is created on first access and the same instance is returned
                // afterwards, so bindings keep one command object.
                _modifySubmitCommand = _modifySubmitCommand ?? new RelayCommand((param) => OnModifySubmit(param));
                return _modifySubmitCommand;
            }
        }

        public ICommand ModifyCancelCommand
        {
            get
            {
                _modifyCancelCommand = _modifyCancelCommand ?? new RelayCommand((param) => OnModifyCancel(param));
                return _modifyCancelCommand;
            }
        }
        public ICommand SubmitCommentCommand
        {
            get
            {
                _submitCommentCommand = _submitCommentCommand ?? new RelayCommand((param) => OnSubmitComment(param));
                return _submitCommentCommand;
            }
        }
        public ICommand ModifyCommentCommand
        {
            get
            {
                _modifyCommentCommand = _modifyCommentCommand ?? new RelayCommand((param) => OnModifyComment(param));
                return _modifyCommentCommand;
            }
        }
        public ICommand DeleteCommentCommand
        {
            get
            {
                _deleteCommentCommand = _deleteCommentCommand ?? new RelayCommand((param) => OnDeleteComment(param));
                return _deleteCommentCommand;
            }
        }
        public ICommand OpenCommentCommand
        {
            get
            {
                _openCommentCommand = _openCommentCommand ?? new RelayCommand((param) => OnOpenComment(param));
                return _openCommentCommand;
            }
        }
        public ICommand RateCommand
        {
            get
            {
                _rateCommand = _rateCommand ?? new RelayCommand((param) => OnRate(param));
                return _rateCommand;
            }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                _listPagingChangedCommand = _listPagingChangedCommand ?? new RelayCommand((param) => OnListPagingSettingChanged(param));
                return _listPagingChangedCommand;
            }
        }

        public CommentList CommentList
        {
            get { return _commentList; } set { _commentList = value; OnPropertyChanged("CommentList"); }
        }
        public string RatingErrorMsg
        {
            get { return _ratingErrorMsg; }
            set { _ratingErrorMsg = value; OnPropertyChanged("RatingErrorMsg"); }
        }
        public string CommentErrorMsg
        {
            get { return _commentErrorMsg; }
            set { _commentErrorMsg = value; OnPropertyChanged("CommentErrorMsg"); }
        }
        /// <summary>
        /// Set from the constructor argument and sent with new-comment and rating requests.
        /// </summary>
        public string CurrentProductID { get; set; }
        /// <summary>
        /// Read-only here; the constructor, paging and delete handlers change the page by writing
        /// _currentPageNumber directly.
        /// </summary>
        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
        }
        public bool ModifyButtonEnabled
        {
            get { return _modifyButtonEnabled; }
            set { _modifyButtonEnabled = value; OnPropertyChanged("ModifyButtonEnabled"); }
        }
        public Visibility CommentErrorMsgVisible
        {
            get { return _commentErrorMsgVisible; }
            set { _commentErrorMsgVisible = value; OnPropertyChanged("CommentErrorMsgVisible"); }
        }
        public Visibility RatingErrorMsgVisible
        {
            get { return _ratingErrorMsgVisible; }
            set { _ratingErrorMsgVisible = value; OnPropertyChanged("RatingErrorMsgVisible"); }
        }
        public Visibility RatingOkMsgVisible
        {
            get { return _ratingOkMsgVisible; }
            set { _ratingOkMsgVisible = value; OnPropertyChanged("RatingOkMsgVisible"); }
        }

        public Visibility AddCommentButtonVisible
        {
            get { return _addCommentButtonVisible; }
            set { _addCommentButtonVisible = value; OnPropertyChanged("AddCommentButtonVisible"); }
        }

        public bool IsMyRatingVisible
        {
            get { return _isMyRatingVisible; }
            set { _isMyRatingVisible = value; OnPropertyChanged("IsMyRatingVisible"); }
        }
        public Visibility IsCommentVisible
        {
            get { return _isCommentVisible; }
            set { _isCommentVisible = value; OnPropertyChanged("IsCommentVisible"); }
        }

        public Visibility CommentsVisibility
        {
            get { return _commentsVisibility; }
            set { _commentsVisibility = value; OnPropertyChanged("CommentsVisibility"); }
        }
        #endregion

        #region Public Methods

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Handles only comment-list responses that match the latest request ID, so replies to
            // earlier or other requests are ignored. Both rating flags are reset even when the
            // model is missing or of another type.
            if (e.ServiceType == AStoreServiceRequest.productCommentList && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is CommentList)
                {
                    CommentList = e.Model as CommentList;
                    // Runs after the new list is in place because it reads BuyYN and RatingYN from
                    // it.
                    SetRatingErrorMessage();
                }
                _isMyRateClicked = false;
                _isMyRateSubmitClicked = false;
                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            IsLoading = true;
            // Clearing the list first lets the view drop the previous page while the new one
            // loads.
            CommentList = null;
            base.LoadModel();
        }

        public override void Activate()
        {
            // A view that was activated before and still has a load flagged as running gets the
            // load started again.
            if (_isActivatedOnce && IsLoading) LoadModel();
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }
        #endregion

        #region Protected Methods
        protected override void OnDispose()
        {
            // Releases the list so the view no longer binds to it.
            CommentList = null;
        }

        #endregion

        #region Private Methods
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            // Setting IsEnabled starts the timer and Stop halts it at once, leaving the handler
            // attached and the 3-second interval ready for the first Start.
            _timer.IsEnabled = true;
            _timer.Stop();
        }        

        private void OnSubmitComment(object param)
        {
            // Signed-out users get the sign-in popup instead of a request.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
            else
            {
                string comment = param as string;
                // The blank and prohibited-text checks run only when the parameter is a string;
                // e.g. "   " trims to empty and returns without a popup.
                if (comment!=null)
                {
                    if (string.IsNullOrEmpty(comment.Trim()))
                        return;

                    if (AStoreFieldValidUtil.IsContainProhibitString(comment))
                    {
                        // Stop then Start restarts the countdown, so a repeated error stays
                        // visible a full three seconds.
                        _timer.Stop();
                        CommentErrorMsg = StringResource.CSpecialCharError;
                        CommentErrorMsgVisible = System.Windows.Visibility.Visible;
                        _timer.Start();
                        return;
                    }
                }
                OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmSubmitComment, (result) =>
                {
                    // The flag is checked inside the confirmation callback, so two confirmations
                    // answered Yes still produce one request until CallbackChangeComment clears
                    // it.
                    if (result == MessageBoxResult.Yes && !_isCommentButtonClicked)
                    {
                        _isCommentButtonClicked = true;
                        IsLoading = true;
                        var currentargs = new AStoreDetailSubmitCommentRequestArgs(this.CurrentProductID,comment);
                        RequestJob(AStoreServiceRequest.createProductComment, new Action<int, XDocument, object>(CallbackChangeComment), currentargs);
                    }
                });
            }
        }

        private void OnModifyComment(object param)
        {
            // Only hides the comment editor; the edited text is sent later by OnModifySubmit.
            IsCommentVisible = System.Windows.Visibility.Collapsed;
        }

        private void OnDeleteComment(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
            else
            {
            var comment = param as Comment;
            if(comment!=null)
            {
                AStoreMessageBoxNormal message = AStoreMessageBoxNormal.ConfirmDeleteComment;

                OpenMessageLayerPopup(message, (result) =>
                {
                    if (result == MessageBoxResult.Yes && !_isCommentButtonClicked)
                    {
                        _isCommentButtonClicked = true;
                        IsLoading = true;
                        // Deleting the last comment on a page past the first moves to the previous
                        // page (see CheckCurrentPageNo), and the new number is written into the
                        // stored list-request arguments, as the paging handler does before
                        // LoadModel.
                        this._currentPageNumber = CheckCurrentPageNo();
                        AStoreDetailCommentListRequestArgs m_args = _currentArgument as AStoreDetailCommentListRequestArgs;
                        if (m_args != null)
                        {
                            m_args.PageNo = _currentPageNumber;
                        }
                        // The delete request needs only the comment's ID.
                        var deletePara = new AStoreDetailDeleteCommentRequestArgs(comment.ID);
                        RequestJob(AStoreServiceRequest.deleteProductComment, new Action<int, XDocument, object>(CallbackChangeComment), deletePara);
                    }
                });
            }
            }
        }

        private void OnOpenComment(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
            else
            {
                // Swaps the add button for the comment editor; CallbackChangeComment swaps them
                // back after a successful change.
                AddCommentButtonVisible = Visibility.Collapsed;
                IsCommentVisible = Visibility.Visible;
            }
        }

        private void OnRate(object param)
        {
            // Ignores clicks while a rating request is pending.
            if (_isMyRateSubmitClicked)
            {
                return;
            }

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                // When signed out, the sign-in popup opens; the handler goes on only if an e-mail
                // ID is already set.
                OpenLayerPopup(LayerPopupName.SignIn);
                if (string.IsNullOrEmpty(Manager.CurrentEMailID))
                {
                    return;
                }    
            }

            // Without a loaded list there is no BuyYN to check, so the error popup sends the user
            // home.
            if (CommentList == null)
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] CommentList is null when process OnRate()!");
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError,
                                      (innerResult) => { Manager.NavigateHome(); });
                return;
            }
            // Only buyers may rate: a BuyYN that parses to false shows the buyer-only message
            // instead of sending.
            bool ratingEnabled = AStoreDataParsingUtil.ParseBooleanValue(CommentList.BuyYN);
            if (!ratingEnabled)
            {
                _timer.Stop();
                RatingErrorMsg = StringResource.RatingRatedByTheBuyerErrMessageStr;
                RatingErrorMsgVisible = System.Windows.Visibility.Visible;
                _timer.Start();
                return;
            }

            // A parameter that is not an int sends nothing.
            if (param is int)
            {
                int RatingValue = (int)param;
                // A value of 0 is sent as 2; e.g. param 0 produces the request value "2", while
                // param 4 produces "4".
                if (RatingValue == 0) RatingValue = 2;

                // Hides the rating input and sets the pending flag before the request, so no
                // second rating goes out before CallbackRating.
                IsMyRatingVisible = false;
                _isMyRateSubmitClicked = true;
                IsLoading = true;
                AStoreDetailRatingRequestArgs newRequestParam = new AStoreDetailRatingRequestArgs(this.CurrentProductID, RatingValue.ToString());
                RequestJob(AStoreServiceRequest.ratingRegister, new Action<int, XDocument, object>(CallbackRating), newRequestParam);
                return;
            }
        }

        private void OnListPagingSettingChanged(object param)
        {
            string newPageNumber = param as string;

            // A null or unchanged page number does nothing; otherwise both the field and the
            // stored arguments get the new page before the list reloads. Without stored
            // comment-list arguments nothing changes.
            if (newPageNumber != null && this.CurrentPageNumber != newPageNumber)
            {
                AStoreDetailCommentListRequestArgs m_args = _currentArgument as AStoreDetailCommentListRequestArgs;
                if (m_args !=null)
                {
                    m_args.PageNo = _currentPageNumber = newPageNumber;
                    LoadModel();
                }
            }
        }

        private void OnModifySubmit(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
            else
            {
                // With ModifyButtonEnabled off, the edit cannot be submitted.
                if (!this.ModifyButtonEnabled)
                {
                    return;
                }
                // The parameter is the edit TextBox; its DataContext supplies the Comment whose ID
                // is updated, and its trimmed text is the new content.
                TextBox parma = param as TextBox;
                if (parma == null)
                    return;

                Comment selectItem = parma.DataContext as Comment;
                if (selectItem==null)
                    return;

                string modifyCommentText = parma.Text.Trim();
                string modifyCommentId = selectItem.ID;
                if (String.IsNullOrEmpty(modifyCommentText))
                    return;

                if (AStoreFieldValidUtil.IsContainProhibitString(modifyCommentText))
                {
                    _timer.Stop();
                    CommentErrorMsg = StringResource.CSpecialCharError;
                    CommentErrorMsgVisible = System.Windows.Visibility.Visible;
                    _timer.Start();
                    return;
                }

                // Unlike submit and delete, the pending check comes before the confirmation popup,
                // so no popup opens while a request is outstanding.
                if (!_isCommentButtonClicked)
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmModifyComment, (result) =>
                    {
                        if (result == MessageBoxResult.Yes)
                        {
                            _isCommentButtonClicked = true;
                            IsLoading = true;
                            var modifyPara = new AStoreDetailModifyCommentRequestArgs(modifyCommentId, modifyCommentText);

                            RequestJob(AStoreServiceRequest.updateProductComment, new Action<int, XDocument, object>(CallbackChangeComment), modifyPara);
                        }
                    });
                }
            }
        }

        private void OnModifyCancel(object param)
        {
        }

        /// <summary>
        /// Shared completion handler for create, delete and update comment requests. A null
        /// document fails at xDoc.Root and is reported as a network error by the catch.
        /// </summary>
        private void CallbackChangeComment(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    // Success restores the add button, hides the editor and reloads the list; "1"
                    // shows a timed comment error; any other code is logged and shown with the
                    // code.
                    case "0":
                        AddCommentButtonVisible = Visibility.Visible;
                        IsCommentVisible = Visibility.Collapsed;
                        LoadModel();
                        break;
                    case "1":
                        _timer.Stop();
                        CommentErrorMsg = StringResource.AQuavilorApps053;
                        CommentErrorMsgVisible = System.Windows.Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[DetailTabCommentsViewModel] An unhandled resultCode for *ProductComment.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode,
                            new AStoreSimpleArgs(resultCode),
                            null);
                        break;
                }
            }
            catch (Exception excepObj)
            {
                AStoreLogger.Error(@"[DetailTabCommentsViewModel] An exception has occurred while parse response of *ProductComment.as!", excepObj);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // On success IsLoading stays on because LoadModel has already set it for the reload;
            // every other path, including an exception, clears it. The pending flag is cleared in
            // all cases so the next request can go out.
            if (resultCode != "0")
            {
                IsLoading = false;
            }
            _isCommentButtonClicked = false;
        }

        /// <summary>
        /// Follows the same pattern for ratings: "0" shows the timed success message and reloads,
        /// "1" shows the already-rated message, and any other code or an exception shows an error
        /// popup.
        /// </summary>
        private void CallbackRating(int requestID, XDocument xDoc, Object obj)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        _timer.Stop();
                        RatingOkMsgVisible = System.Windows.Visibility.Visible;
                        _timer.Start();
                        LoadModel();
                        break;
                    case "1":
                        _timer.Stop();
                        RatingErrorMsg = StringResource.RatingalreadyRateErrMessageStr;
                        RatingErrorMsgVisible = System.Windows.Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[DetailTabCommentsViewModel] An unhandled resultCode for ratingRegister.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode,
                            new AStoreSimpleArgs(resultCode),
                            null);
                        break;
                }
            }
            catch (Exception excepObj)
            {
                AStoreLogger.Error(@"[DetailTabCommentsViewModel] An exception has occurred while parse response of ratingRegister.as!", excepObj);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            if (resultCode != "0")
            {
                IsLoading = false;
            }
            // Clearing the pending flag here lets OnRate accept another rating.
            _isMyRateSubmitClicked = false;
        }

        /// <summary>
        /// Hides all three timed messages at once, whichever one started the timer.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            RatingOkMsgVisible = System.Windows.Visibility.Collapsed;
            RatingErrorMsgVisible = System.Windows.Visibility.Collapsed;
            CommentErrorMsgVisible = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Called after each comment-list load. bool.Parse accepts only "true" or "false" in any
        /// letter case and throws on other text.
        /// </summary>
        private void SetRatingErrorMessage()
        {
            if (CommentList != null)
            {
                bool buyYN = bool.Parse(CommentList.BuyYN);
                bool ratingYN = bool.Parse(CommentList.RatingYN);

                // While a rating submission is pending, the page is refreshed and the success
                // message shown; otherwise a requested rating opens the input for buyers who have
                // not rated yet and shows the buyer-only message to others.
                if (_isMyRateSubmitClicked)
                {
                    Manager.RefreshCurrentPage();
                    _timer.Stop();
                    RatingOkMsgVisible = System.Windows.Visibility.Visible;
                    _timer.Start();
                }
                else
                {
                    if (_isMyRateClicked && !ratingYN)
                    {
                        if (buyYN)
                        {
                            RatingErrorMsgVisible = System.Windows.Visibility.Collapsed;
                            IsMyRatingVisible = true;
                        }
                        else
                        {
                            _timer.Stop();
                            RatingErrorMsg = StringResource.RatingRatedByTheBuyerErrMessageStr;
                            RatingErrorMsgVisible = System.Windows.Visibility.Visible;
                            _timer.Start();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the page to request after a delete: the previous page number when the current
        /// page is not "1" and its list holds exactly one comment, otherwise the current one. E.g.
        /// page "3" with one comment gives "2"; page "3" with five comments stays "3".
        /// </summary>
        private string CheckCurrentPageNo()
        {
            string result = this.CurrentPageNumber;

            if (CommentList != null && CommentList.Comments != null && this.CurrentPageNumber != "1")
            {
                // Converted to a collection only to take its count.
                ObservableCollection<Comment> comments = AStoreCollectionUtil.ToObservableCollection<Comment>(CommentList.Comments);

                int listCnt = comments.Count;
                if (listCnt == 1)
                {
                    int pageNum = -1;
                    int.TryParse(this.CurrentPageNumber, out pageNum);
                    pageNum -= 1;
                    result = pageNum.ToString();
                }
            }
            return result;
        }
        #endregion
    }
}
