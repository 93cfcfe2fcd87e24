using System;
using Kies.MVVM;
using Kies.Plugin.AStore.Models.CommonResource;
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
    public class DetailTabCommentsViewModel : PageItemViewModelBase
    {
        private Visibility commentErrorMsgVisible = Visibility.Collapsed;
        private Visibility ratingErrorMsgVisible = Visibility.Collapsed;
        private Visibility ratingOkMsgVisible = Visibility.Collapsed;
        private Visibility isCommentVisible = Visibility.Collapsed;

        private bool modifyButtonEnabled = true;
        public AStoreManager AManager
        {
            get { return Manager; }
        }
        public string CurrentProductID { get; set; }

        private string _currentPageNumber;

        private Visibility addCommentButtonVisible;
        private bool isMyRatingVisible;
        private bool _isCommentButtonClicked = false;
        private bool _isMyRateClicked = false;
        private bool _isMyRateSubmitClicked = false;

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

        private CommentList commentList;
        private AStoreDetailTabRequestArgs _args;

        private DispatcherTimer _timer = new DispatcherTimer();

        public ICommand ModifySubmitCommand
        {
            get
            {
                if (modifySubmitCommand == null)
                {
                    modifySubmitCommand = new RelayCommand((param) => this.OnModifySubmit(param));
                }
                return modifySubmitCommand;
            }
        }

        public ICommand ModifyCancelCommand
        {
            get
            {
                if (modifyCancelCommand == null)
                {
                    modifyCancelCommand = new RelayCommand((param) => this.OnModifyCancel(param));
                }
                return modifyCancelCommand;
            }
        }


        public ICommand SubmitCommentCommand
        {
            get
            {
                if (submitCommentCommand == null)
                {
                    submitCommentCommand = new RelayCommand((param) => this.OnSubmitComment(param));
                }
                return submitCommentCommand;
            }
        }

        public ICommand ModifyCommentCommand
        {
            get
            {
                if (modifyCommentCommand == null)
                {
                    modifyCommentCommand = new RelayCommand((param) => this.OnModifyComment(param));
                }
                return modifyCommentCommand;
            }
        }

        public ICommand DeleteCommentCommand
        {
            get
            {
                if (deleteCommentCommand == null)
                {
                    deleteCommentCommand = new RelayCommand((param) => this.OnDeleteComment(param));
                }
                return deleteCommentCommand;
            }
        }

        public ICommand OpenCommentCommand
        {
            get
            {
                if (openCommentCommand == null)
                {
                    openCommentCommand = new RelayCommand((param) => this.OnOpenComment(param));
                }
                return openCommentCommand;
            }
        }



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

        public ICommand RateCommand
        {
            get
            {
                if (rateCommand == null)
                {
                    rateCommand = new RelayCommand((param) => this.OnRate(param));
                }
                return rateCommand;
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

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (listPagingChangedCommand == null)
                {
                    listPagingChangedCommand = new RelayCommand((param) => this.OnListPagingSettingChanged(param));
                }
                return listPagingChangedCommand;
            }
        }

        public CommentList CommentList
        {
            get { return commentList; }
            set
            {
                commentList = value;
                this.OnPropertyChanged("CommentList");
            }
        }

        public string RatingErrorMsg
        {
            get { return ratingErrorMsg; }
            set
            {
                ratingErrorMsg = value;
                this.OnPropertyChanged("RatingErrorMsg");
            }
        }

        public string CommentErrorMsg
        {
            get { return commentErrorMsg; }
            set
            {
                commentErrorMsg = value;
                this.OnPropertyChanged("CommentErrorMsg");
            }
        }


        #region Properties

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
        }

        public bool ModifyButtonEnabled
        {
            get { return modifyButtonEnabled; }
            set
            {
                modifyButtonEnabled = value;
                this.OnPropertyChanged("ModifyButtonEnabled");
            }
        }

        public Visibility CommentErrorMsgVisible
        {
            get
            {
                return commentErrorMsgVisible;
            }
            set
            {
                commentErrorMsgVisible = value;
                this.OnPropertyChanged("CommentErrorMsgVisible");
            }
        }
        public Visibility RatingErrorMsgVisible
        {
            get
            {
                return ratingErrorMsgVisible;
            }
            set
            {
                ratingErrorMsgVisible = value;
                this.OnPropertyChanged("RatingErrorMsgVisible");
            }
        }
        public Visibility RatingOkMsgVisible
        {
            get
            {
                return ratingOkMsgVisible;
            }
            set
            {
                ratingOkMsgVisible = value;
                this.OnPropertyChanged("RatingOkMsgVisible");
            }
        }
        public Visibility AddCommentButtonVisible
        {
            get { return addCommentButtonVisible; }
            set
            {
                addCommentButtonVisible = value;
                this.OnPropertyChanged("AddCommentButtonVisible");
            }
        }

        public bool IsMyRatingVisible
        {
            get { return isMyRatingVisible; }
            set
            {
                isMyRatingVisible = value;
                this.OnPropertyChanged("IsMyRatingVisible");
            }
        }
        public Visibility IsCommentVisible
        {
            get
            {
                return isCommentVisible;
            }
            set
            {
                isCommentVisible = value;
                this.OnPropertyChanged("IsCommentVisible");
            }
        }
        #endregion
       

        #region Constructor, Methods

        /// <summary>
        /// Paging starts at page "1"; the empty strings in the request args are the comment text
        /// and comment ID, which a list request does not use.
        /// </summary>
        public DetailTabCommentsViewModel(string productID)
        {
            this.CurrentProductID = productID;
            this._currentPageNumber = "1";
            // These default args serve only LoadModel. Paging and reloads build their own args
            // from the current page number.
            this._args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
            this.IsLoading = true;
            InitTimer();
        }

        ~DetailTabCommentsViewModel()
        {
        }



        private void InitTimer()
        {
             // The handler is attached once here, so calling InitTimer a second time would make
             // each tick run the handler twice.
             _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            // Setting IsEnabled and then calling Stop leaves the timer idle; it only runs after an
            // error or success banner calls Start.
            _timer.Stop();
        }


        public override void Activate()
        {
            // Subscribes on Activate and unsubscribes on DeActivate, so that a finished purchase
            // reloads the list only while this tab is active.
            Manager.PurchaseCompleted += Manager_PurchaseCompleted;
            base.Activate();
        }

        public override void DeActivate()
        {
            Manager.PurchaseCompleted -= Manager_PurchaseCompleted;
            base.DeActivate();
        }

        public override void LoadModel()
        {
            IsLoading = true;
            Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, _args, CallbackCommentList);
        }

        private void Manager_PurchaseCompleted(object sender, PurchaseCompleteEventArgs e)
        {
            // A purchase changes BuyYN, so the list is reloaded to pick up the new buyer status
            // for rating.
            if (e.IsPurchaseComplete)
            {
                IsLoading = true;
                LoadModel();
            }
        }

        private void OnSubmitComment(object param)
        {

            // A signed-out user sees the sign-in popup, and no comment is sent.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                #region show signIn popup
                this.Manager.OpenLayerPopup(LayerPopupName.SignIn);
                #endregion
            }
            else
            {
                string comment = param as string;
                // Only a string parameter is checked for blank text and forbidden characters. A
                // parameter of any other type skips both checks and still reaches the confirmation
                // with a null comment.
                if (comment != null)
                {
                    // Whitespace-only input is ignored silently, with no error shown.
                    if (string.IsNullOrEmpty(comment.Trim()))
                    {
                        return;
                    }

                    if (AStoreFieldValidUtil.IsContainProhibitString(comment))
                    {
                        // Calling Stop before Start resets the countdown, so a repeated error
                        // stays visible for a full three seconds from its latest display.
                        _timer.Stop();
                        CommentErrorMsg = StringResource.CSpecialCharError;
                        CommentErrorMsgVisible = Visibility.Visible;
                        _timer.Start();
                        return;
                    }
                }
                
                
                #region cofirm popup

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmSubmitComment, new Action<MessageBoxResult>((result) =>
                {
                    // The flag drops a second confirmation that arrives while a submit, modify or
                    // delete is still in flight. The three comment actions share this one flag, so
                    // only one of them can run at a time.
                    if (result == MessageBoxResult.Yes && !_isCommentButtonClicked)
                    {
                        _isCommentButtonClicked = true;

                        this.IsLoading = true;

                        // The comment is taken from the outer scope as it was when the click
                        // happened, and it is sent untrimmed.
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID, comment, string.Empty, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.SubmitComment, this, args, CallbackChangeComment);
                    }
                }));

                #endregion

            }
        }

        private void OnModifyComment(object param)
        {

            // This only hides the new-comment editor; the edit itself is submitted through
            // ModifySubmitCommand.
            this.IsCommentVisible = Visibility.Collapsed;
        }


        private void OnDeleteComment(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                #region show signIn popup
                this.Manager.OpenLayerPopup(LayerPopupName.SignIn);
                #endregion
            }
            else
            {
                #region cofirm popup

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmDeleteComment, new Action<MessageBoxResult>((result) =>
                {
                    if (result == MessageBoxResult.Yes && !_isCommentButtonClicked)
                    {
                        _isCommentButtonClicked = true;

                        this.IsLoading = true;
                        // The parameter must be a Comment; the cast inside the callback throws
                        // only after the user confirms.
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(string.Empty, string.Empty, ((Comment)param).ID, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.DeleteComment, this, args, CallbackChangeComment);
                    }
                }));
                #endregion
            }
        }

        private void OnOpenComment(object param)
        {

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                this.Manager.OpenLayerPopup(LayerPopupName.SignIn);
            }
            else
            {
                // Opening the editor hides the add button. CallbackChangeComment shows the button
                // again only after a successful change.
                AddCommentButtonVisible = Visibility.Collapsed;
                IsCommentVisible = Visibility.Visible;
            }

        }



        private void OnCloseComment(object param)
        {

            this.IsCommentVisible = Visibility.Collapsed;
        }

        private void OnRate(object param)
        {
            // Drops repeated rating clicks until CallbackRating clears the flag.
            if (_isMyRateSubmitClicked)
            {
                return;
            }

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                #region show signIn popup

                // Opens the sign-in popup and then carries on only if an e-mail ID is already
                // known. If it is empty, the rating stops here.
                this.OpenLayerPopup(LayerPopupName.SignIn);
                if (string.IsNullOrEmpty(Manager.CurrentEMailID)) 
                { 
                  return;
                } 
                #endregion
               
            }

            // Rating needs BuyYN from a loaded list; a null list means the last load failed, so
            // the user is sent home.
            if (CommentList == null)
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] CommentList is null when process OnRate()!");
                #region Network Error

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, new Action<MessageBoxResult>((result) =>
                {
                   Manager.NavigateHome();
                }));
                #endregion

                return;
            }
            Boolean isBuyed = false;
            // If BuyYN is missing or does not parse, TryParse leaves isBuyed false and the
            // buyer-only error is shown.
            Boolean.TryParse(CommentList.BuyYN, out isBuyed);
            if (isBuyed == false)
            {
                _timer.Stop();
                RatingErrorMsg = StringResource.RatingRatedByTheBuyerErrMessageStr;
                RatingErrorMsgVisible = Visibility.Visible;
                _timer.Start();
                return;
            }


            // Only an int parameter submits a rating. Any other type falls through after the
            // purchase check and does nothing.
            if (param is int)
            {
                int rateValue = (int)param;

                // A value of 0 is sent as 2, so the server never receives a zero rating.
                if (rateValue == 0)
                {
                    rateValue = 2;
                }

                IsMyRatingVisible = false;

                // The flag is set before the request so that a double click cannot send two
                // ratings.
                _isMyRateSubmitClicked = true;

                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID,

                    rateValue.ToString(), _currentPageNumber);

                IsLoading = true;

                Manager.DoManagerJob(AStoreManagerJob.SubmitMyRate, this, args, CallbackRating);
            }
        }

        private void OnCloseMyRate(object param)
        {
            IsMyRatingVisible = false;
        }

        private void OnListPagingSettingChanged(object param)
        {
          


            // The bound list is cleared first so that the previous page's comments disappear while
            // the new page loads.
            CommentList = new CommentList();
            this.IsLoading = true;  // circular progress em
            string selectedPageNumber = param as string;
           
            // A parameter that is not a string leaves the list empty and IsLoading true, because
            // no request is sent.
            if (selectedPageNumber != null)
            {

                // The page number is stored so that later reloads after a submit, delete or rating
                // come back to this page.
                _currentPageNumber = selectedPageNumber;

                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
                Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
            }

        }

        private void OnModifySubmit(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                #region show signIn popup

                this.Manager.OpenLayerPopup(LayerPopupName.SignIn);
                #endregion
            }
            else
            {
                // While ModifyButtonEnabled is false, modify submissions are ignored.
                if (ModifyButtonEnabled == false)
                {
                    return;
                }
                TextBox textBox = param as TextBox;

                // The edit text and the comment ID both come from the TextBox, so its DataContext
                // must be a Comment.
                if (textBox is TextBox)
                {
                    // Unlike a new comment, an edited comment is trimmed before it is sent, and it
                    // is not checked for forbidden characters.
                    string comment = textBox.Text.Trim();

                    if (string.IsNullOrEmpty(comment))
                    {
                        return;
                    }
                    // The text and ID are captured now, so later edits in the box do not change
                    // what is sent after confirmation.
                    DetailTabCommentsModifyArgs modifyArg = new DetailTabCommentsModifyArgs();
                    modifyArg.CommentContent = comment;
                    modifyArg.CommentID = ((Comment)textBox.DataContext).ID;


                    #region cofirm popup

                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmModifyComment, new Action<MessageBoxResult>((result) =>
                    {
                        if (result == MessageBoxResult.Yes && !_isCommentButtonClicked)
                        {
                            _isCommentButtonClicked = true;
                            this.IsLoading = true;

                            AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(string.Empty, modifyArg.CommentContent, modifyArg.CommentID, this._currentPageNumber);
                            Manager.DoManagerJob(AStoreManagerJob.ModifyComment, this, args, CallbackChangeComment);
                        }
                    }));
                    #endregion

                }
            }
        }

        private void OnModifyCancel(object param)
        {

        }
        
        #endregion


        #region Callback Methods
        /// <summary>
        /// Handles the reply to a submit, modify or delete. Result "0" closes the editor and
        /// reloads the current page, "1" shows the comment error banner, and any other code shows a
        /// network error that includes the code.
        /// </summary>
        private void CallbackChangeComment(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
               
                switch (resultCode)
                {
                    // The list is reloaded on the current page so that the change appears without
                    // losing the user's place.
                    case "0":   // Success,Complete
                        AddCommentButtonVisible = Visibility.Visible;
                        IsCommentVisible = Visibility.Collapsed;
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID, string.Empty,string.Empty, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
                        break;
                    case "1":   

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
            // On success IsLoading stays true because a list reload has just started, and
            // CallbackCommentList clears it. Any other result has nothing pending, so loading ends
            // here.
            if (resultCode != "0")
            {
                this.IsLoading = false;
            }
            // The flag is cleared even after an exception; otherwise every later comment action
            // would be ignored.
            _isCommentButtonClicked = false;
        }

        /// <summary>
        /// Handles the rating reply. Result "0" shows the success banner and reloads the list, "1"
        /// shows the already-rated banner, and any other code shows a network error.
        /// </summary>
        private void CallbackRating(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode= AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

             
                switch (resultCode)
                {
                    case "0":   // Success,Complete
                


                        _timer.Stop();
                        RatingOkMsgVisible = Visibility.Visible;
                        _timer.Start();
                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(this.CurrentProductID, string.Empty, string.Empty, this._currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
                        break;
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

            // This clears the flag before the list reload that was started on "0" comes back.
            // CallbackCommentList therefore sees it as false and does not repeat the success
            // banner or the page refresh.
            _isMyRateSubmitClicked = false;
        }

        /// <summary>
        /// Builds a new CommentList from the reply and then replaces the bound property in one
        /// assignment. A reply whose code is not "0" sets the list to null, which OnRate later
        /// treats as a network error.
        /// </summary>
        private void CallbackCommentList(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            CommentList tempList = new CommentList();
            try
            {
                resultCode= AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

               

                switch (resultCode)
                {
                    case "0":   // Success,Complete

                        // Each missing summary element falls back to a default ("0" or "false"),
                        // so the bool.Parse calls below see "false" rather than null when an
                        // element is absent.
                        tempList.AverageRating = AStoreUtil.GetElementValue(xDoc.Root, "averageRating","0");
                        tempList.MyRating = AStoreUtil.GetElementValue(xDoc.Root, "myRating", "0");
                        tempList.RatingYN = AStoreUtil.GetElementValue(xDoc.Root, "ratingYn","false");
                        tempList.BuyYN = AStoreUtil.GetElementValue(xDoc.Root, "buyYn","false");
                        tempList.TotalCount = AStoreUtil.GetElementValue(xDoc.Root, "totalCount", "0");
                        tempList.LoginYN = AStoreUtil.GetElementValue(xDoc.Root, "loginYn", "false");


                        int resultCount = 0;
                        int.TryParse(tempList.TotalCount, out resultCount);

                        // Comments are read only when totalCount parses to a number above zero.
                        // With zero, or a count that does not parse, Comments keeps its default
                        // value.
                        if (resultCount > 0)
                        {
                            ObservableCollection<Comment> commentList = new ObservableCollection<Comment>();
                            XElement commentElement = xDoc.Root.Element("commentList");
                            // A missing commentList element yields an empty collection rather than
                            // an error.
                            if (commentElement != null)
                            {
                                foreach (XElement item in commentElement.Elements("commentInfo"))
                                {
                                    Comment comment = new Comment();
                                    comment.Name = AStoreUtil.GetElementValue(item, "name");
                                    comment.Date = AStoreUtil.GetElementValue(item, "date");
                                    comment.Content = AStoreUtil.GetElementValue(item, "comment");
                                    comment.ID = AStoreUtil.GetElementValue(item, "commentId");
                                    comment.ButtonAuthYN = AStoreUtil.GetElementValue(item, "buttonAuthYn");
                                    commentList.Add(comment);
                                }

                            }
                            tempList.Comments = commentList;
                        }

                        break;
                    default:
                        tempList = null;
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for productCommentList.as - resultCode : {0}", resultCode));
                        break;
                }

                

                CommentList = tempList;

                if( tempList!=null){

                	// Unlike OnRate, bool.Parse throws on a value that is neither true nor false.
                	// The catch below logs it, but the rating banners are then skipped.
                	Boolean isBuyed = bool.Parse(CommentList.BuyYN);
                    Boolean isRatedBefore = bool.Parse(CommentList.RatingYN);
                    // This branch runs only if the flag is still set when the list arrives. The
                    // success path in CallbackRating clears the flag first.
                    if(this._isMyRateSubmitClicked) {
                        Manager.RefreshCurrentPage();
                        _timer.Stop();
                        RatingOkMsgVisible = Visibility.Visible;
                        _timer.Start();
                      
                    }
                    else 
                    if(this._isMyRateClicked && !isRatedBefore )
                    {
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
                AStoreLogger.Error("[DetailTabCommentsViewModel] An exception has occurred while parse response of productCommentList.as!", e);
            }

          
                // These run after every reply, including failures, so a stale click flag cannot
                // affect a later load and the spinner always stops.
                _isMyRateClicked = false;
                _isMyRateSubmitClicked = false;
                this.IsLoading = false;
        }


        #endregion

        #region Timer Methods

        /// <summary>
        /// One shared timer hides all three messages together, so a new message restarts the
        /// three-second window for every banner that is still showing.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            RatingOkMsgVisible = Visibility.Collapsed;
            RatingErrorMsgVisible = Visibility.Collapsed;
            CommentErrorMsgVisible = Visibility.Collapsed;
        }
        #endregion

     


    

    }
}
