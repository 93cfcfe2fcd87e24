/*
 * View model for a product's comments tab. It loads the comment list, lets a signed-in user
 * submit, edit and delete comments, and records a star rating. Each server action goes through
 * Manager.DoManagerJob with an args object and a callback. Comment changes end in
 * CallbackChangeComment, which reloads the list on success. List loads end in CallbackCommentList,
 * which rebuilds CommentList and decides which rating UI to show. Three click flags are set before
 * a request and cleared in those callbacks, so repeated clicks send nothing while a request is
 * pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class DetailTabCommentsViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Page of comments requested by reloads after a change, a rating or a page switch. It
        /// starts at "1" and only the paging command changes it.
        /// </summary>
        private string _currentPageNumber;

        /// <summary>
        /// Returns the same object as Manager; the class uses it to show the sign-in popup and to
        /// read the login state afterwards.
        /// </summary>
        public AStoreManager AManager
        {
            get
            {
                return Manager;
            }
        }
        public string CurrentProductID { get; set; }

        private Visibility ratingErrorMsgVisible = Visibility.Collapsed;
        private Visibility addCommentButtonVisible;
        private bool isMyRatingVisible;
        private Visibility isCommentVisible = Visibility.Collapsed;
        /// <summary>
        /// Set when a submit, delete or modify request goes out, and cleared at the end of
        /// CallbackChangeComment. While it is set, those three commands send nothing more.
        /// </summary>
        private bool _isCommentButtonClicked;
        /// <summary>
        /// Set when the user asks to open the rating panel. CallbackCommentList reads it to decide
        /// whether to show the rating input, then clears it.
        /// </summary>
        private bool _isMyRateClicked;
        /// <summary>
        /// Set when a rating is sent. It blocks further rating and open-rating actions until
        /// CallbackCommentList clears it. It also makes that callback refresh the page and show the
        /// recorded message.
        /// </summary>
        private bool _isMyRateSubmitClicked;

        private bool modifyButtonEnabled = true;

        private string ratingErrorMsg;
        private CommentList commentList;
        private RelayCommand submitCommentCommand;
        private RelayCommand modifyCommentCommand;
        private RelayCommand deleteCommentCommand;
        private RelayCommand modifySubmitCommand;
        private RelayCommand modifyCancelCommand;
        private RelayCommand openCommentCommand;
        private RelayCommand closeCommentCommand;
        private RelayCommand rateCommand;
        private RelayCommand openMyRateCommand;
        private RelayCommand closeMyRateCommand;
        private RelayCommand listPagingChangedCommand;
        /// <summary>
        /// Built once in the constructor for page one. LoadModel reuses it, so it keeps page "1"
        /// even after the paging command changes _currentPageNumber.
        /// </summary>
        private AStoreDetailTabRequestArgs _args;

        /// <summary>
        /// Stores the product id and fixes the first load at page one. It marks the view as loading
        /// until CallbackCommentList clears IsLoading.
        /// </summary>
        public DetailTabCommentsViewModel(String productID)
        {
            this.CurrentProductID = productID;
            this._currentPageNumber = "1";
            this._args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
            this.IsLoading = true;
        }

        ~DetailTabCommentsViewModel()
        {
        }

        /// <summary>
        /// Each command below is created the first time it is read and then cached, so bindings get
        /// the same instance every time. The parameter given to Execute is passed unchanged to the
        /// matching handler.
        /// </summary>
        public ICommand ModifySubmitCommand
        {
            get
            {
                if (modifySubmitCommand == null)
                {
                    modifySubmitCommand = new RelayCommand(param =>
                    {
                        OnModifySubmit(param);
                    });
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
                    modifyCancelCommand = new RelayCommand(param =>
                    {
                        OnModifyCancel(param);
                    });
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
                    submitCommentCommand = new RelayCommand(param =>
                    {
                        OnSubmitComment(param);
                    });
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
                    modifyCommentCommand = new RelayCommand(param =>
                    {
                        OnModifyComment(param);
                    });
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
                    deleteCommentCommand = new RelayCommand(param =>
                    {
                        OnDeleteComment(param);
                    });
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
                    openCommentCommand = new RelayCommand(param =>
                    {
                        OnOpenComment(param);
                    });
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
                    closeCommentCommand = new RelayCommand(param =>
                    {
                        OnCloseComment(param);
                    });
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
                    rateCommand = new RelayCommand(param =>
                    {
                        OnRate(param);
                    });
                }
                return rateCommand;
            }
        }

        public ICommand OpenMyRateCommand
        {
            get
            {
                if (openMyRateCommand == null)
                {
                    openMyRateCommand = new RelayCommand(param =>
                    {
                        OnOpenMyRate(param);
                    });
                }
                return openMyRateCommand;
            }
        }

        public ICommand CloseMyRateCommand
        {
            get
            {
                if (closeMyRateCommand == null)
                {
                    closeMyRateCommand = new RelayCommand(param =>
                    {
                        OnCloseMyRate(param);
                    });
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
                    listPagingChangedCommand = new RelayCommand(param =>
                    {
                        OnListPagingSettingChanged(param);
                    });
                }
                return listPagingChangedCommand;
            }
        }

        /// <summary>
        /// Setting it raises change notification. CallbackCommentList assigns null here when the
        /// server answers with a result code other than "0".
        /// </summary>
        public CommentList CommentList
        {
            get { return commentList; }
            set
            {
                commentList = value;
                OnPropertyChanged("CommentList");
            }
        }

        public string RatingErrorMsg
        {
            get { return ratingErrorMsg; }
            set
            {
                ratingErrorMsg = value;
                OnPropertyChanged("RatingErrorMsg");
            }
        }

        /// <summary>
        /// Read-only from outside; OnListPagingSettingChanged is the only place that changes it.
        /// </summary>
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
                OnPropertyChanged("ModifyButtonEnabled");
            }
        }

        public Visibility RatingErrorMsgVisible
        {
            get { return ratingErrorMsgVisible; }
            set
            {
                ratingErrorMsgVisible = value;
                OnPropertyChanged("RatingErrorMsgVisible");
            }
        }

        public Visibility AddCommentButtonVisible
        {
            get { return addCommentButtonVisible; }
            set
            {
                addCommentButtonVisible = value;
                OnPropertyChanged("AddCommentButtonVisible");
            }
        }

        public bool IsMyRatingVisible
        {
            get { return isMyRatingVisible; }
            set
            {
                isMyRatingVisible = value;
                OnPropertyChanged("IsMyRatingVisible");
            }
        }

        public Visibility IsCommentVisible
        {
            get { return isCommentVisible; }
            set
            {
                isCommentVisible = value;
                OnPropertyChanged("IsCommentVisible");
            }
        }

        public override void Activate()
        {
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }

        /// <summary>
        /// Requests the list with the constructor's page-one args; the response goes to
        /// CallbackCommentList.
        /// </summary>
        public override void LoadModel()
        {
            Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, _args, CallbackCommentList);
        }

        // Invoked when SubmitCommentCommand is fired.
        private void OnSubmitComment(object param)
        {
            // A signed-out user gets no sign-in prompt here; the call simply returns.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                return;
            }

            // The parameter is expected to be the comment text. Blank or whitespace-only text is
            // dropped without a message, and text that contains a prohibited string shows a
            // warning instead of being sent.
            String content = param as String;
            if (content != null)
            {
                if (String.IsNullOrEmpty(content.Trim()))
                {
                    return;
                }

                if (AStoreFieldValidUtil.IsContainProhibitString(content))
                {
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.SpecialCharComment);
                    return;
                }
            }

            // Nothing is sent until the user confirms; any answer other than OK cancels.
            if (Manager.MessageBoxPopup(AStoreMessageBoxNormal.ConfirmSubmitComment) != MessageBoxResult.OK)
            {
                return;
            }

            // Comment content adjust special character
            content = AStoreUtil.AdjustCommentSpeciaChar(content);

            // The flag is checked after the confirmation dialog. A second click while a request is
            // pending still shows the dialog, but sends nothing.
            if (!_isCommentButtonClicked)
            {
                _isCommentButtonClicked = true;

                // Submit args carry the product id and the adjusted text. The comment-id slot
                // stays empty, and the current page is kept for the reload.
                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, content, string.Empty, _currentPageNumber);
                Manager.DoManagerJob(AStoreManagerJob.SubmitComment, this, args, CallbackChangeComment);
            }
        }

        // Invoked when ModifyCommentCommand is fired.
        private void OnModifyComment(object param)
        {
            // Only hides the new-comment editor; the edited text is sent by ModifySubmitCommand.
            IsCommentVisible = Visibility.Collapsed;
        }

        // Invoked when OnDeleteComment is fired.
        private void OnDeleteComment(object param)
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                return;
            }

            // As with submit, anything but OK cancels the delete before the pending-request flag
            // is checked.
            if (Manager.MessageBoxPopup(AStoreMessageBoxNormal.ConfirmDeleteComment) != MessageBoxResult.OK)
            {
                return;
            }

            if (!_isCommentButtonClicked)
            {

                _isCommentButtonClicked = true;

                // Delete needs only the comment id, taken from the Comment passed as the
                // parameter. The product-id and text slots stay empty.
                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(string.Empty, string.Empty, ((Comment)param).ID, _currentPageNumber);
                Manager.DoManagerJob(AStoreManagerJob.DeleteComment, this, args, CallbackChangeComment);
            }
        }

        // Invoked when OnOpenComment is fired.
        private void OnOpenComment(object param)
        {
            // Opens the editor and hides the add button only when the user is signed in, possibly
            // after the sign-in popup.
            if (LoginChecked())
            {
                AddCommentButtonVisible = Visibility.Collapsed;
                IsCommentVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns true at once when signed in. Otherwise it shows the sign-in popup and reads the
        /// login state again once Popup returns, so a sign-in that did not complete yields false.
        /// </summary>
        private bool LoginChecked()
        {
            // popup login window or close popup
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                AManager.Popup(PopupName.SignIn);
                return (AManager.CurrentUserLoginState == AStoreUserLoginState.Login);
            }
            return true;
        }

        // Invoked when OnCloseCommen is fired.
        private void OnCloseComment(object param)
        {
            // Restores the add button and hides the editor; this is the same state a successful
            // change leaves.
            AddCommentButtonVisible = Visibility.Visible;
            IsCommentVisible = Visibility.Collapsed;
        }

        // Invoked when OnRate is fired.
        private void OnRate(object param)
        {
            // Ignored while a rating request is pending.
            if ( _isMyRateSubmitClicked )
            {
                return;
            }

            // Only an int parameter is sent; for example, 4 goes into the request as the string
            // "4". The rating panel is hidden, and further ratings are blocked until
            // CallbackCommentList runs.
            if (param is int)
            {
                int rate = (int)param;
                IsMyRatingVisible = false;
                _isMyRateSubmitClicked = true;
                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, rate.ToString(), _currentPageNumber);
                // The response goes to the shared change callback. On code "0", its reload reaches
                // CallbackCommentList while _isMyRateSubmitClicked is still set, which leads to
                // the recorded message.
                Manager.DoManagerJob(AStoreManagerJob.SubmitMyRate, this, args, CallbackChangeComment);
            }
        }

        // Invoked when OnCloseMyRate is fired.
        private void OnCloseMyRate(object param)
        {
            IsMyRatingVisible = false;
        }

        // Invoked when OnOpenMyRate is fired.
        private void OnOpenMyRate(object param)
        {
            // When signed out, it shows sign-in and continues only if Manager now holds a
            // non-empty user id.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                AManager.Popup(PopupName.SignIn);
                if (string.IsNullOrEmpty(Manager.CurrentUserID))
                {
                    return;
                }
            }

            if ( _isMyRateSubmitClicked )
            {
                return;
            }

            try
            {
                // RatingYN is stored as text and parsed here. A user who has already rated sees a
                // message instead of the panel. A null CommentList or text other than true/false
                // ends in the catch, which shows the network error.
                if ( Boolean.Parse(this.CommentList.RatingYN) )
                {
                    this.RatingErrorMsg = CommonResource.StringResource.RatingalreadyRateErrMessageStr;
                    this.RatingErrorMsgVisible = Visibility.Visible;
                    return;
                }
            }
            catch
            {
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                return;
            }

            // The panel is not shown directly. The list is reloaded so CallbackCommentList can
            // check fresh buyYn and ratingYn values first, and this flag tells it to do so.
            _isMyRateClicked = true;
            AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
            Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
        }

        private void OnListPagingSettingChanged(object param)
        {
            // The parameter is the new page number as a string; other types are ignored. The
            // stored value is used by this load and by every later reload after a change or a
            // rating.
            String newPageNum = param as String;
            if(newPageNum != null)
            {
                _currentPageNumber = newPageNum;
                AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
                Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
            }
        }

        private void OnModifySubmit(object param)
        {
            // The parameter is the TextBox being edited. Its DataContext must be the Comment under
            // edit, which supplies the id sent below.
            TextBox textBox = (TextBox)param;

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                return;
            }

            // ModifyButtonEnabled also gates sending; while it is false, nothing happens.
            if (!ModifyButtonEnabled)
            {
                return;
            }

            if (string.IsNullOrEmpty(textBox.Text.Trim()))
            {
                return;
            }

            DetailTabCommentsModifyArgs args = new DetailTabCommentsModifyArgs();
            args.CommentContent = textBox.Text;
            args.CommentID = ((Comment)textBox.DataContext).ID; ;

            // Comment content adjust special character
            args.CommentContent = AStoreUtil.AdjustCommentSpeciaChar(args.CommentContent);

            if (!_isCommentButtonClicked)
            {
                _isCommentButtonClicked = true;

                // Modify args carry the adjusted text and the comment id, with no product id, plus
                // the current page for the reload.
                AStoreDetailTabRequestArgs modifyArgs = new AStoreDetailTabRequestArgs(string.Empty, args.CommentContent, args.CommentID, _currentPageNumber);
                Manager.DoManagerJob(AStoreManagerJob.ModifyComment, this, modifyArgs, CallbackChangeComment);
            }
        }

        private void OnModifyCancel(object param)
        {
        }

        // Submit, Delete, Modify comment common callback
        private void CallbackChangeComment(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                // A response without a resultCode element throws here, and the catch reports it as
                // a network error.
                resultCode = xDoc.Root.Element("resultCode").Value;

                // Code "0" means success: the editor closes and the current page is reloaded. Code
                // "1" shows the prohibited-comment message. Any other code is logged and shown as
                // a general error.
                switch (resultCode)
                {
                    case "0":
                        // 처리 모두 정상적으로 이루어짐.
                        // list 갱신 필요
                        this.AddCommentButtonVisible = Visibility.Visible;
                        this.IsCommentVisible = Visibility.Collapsed;

                        AStoreDetailTabRequestArgs args = new AStoreDetailTabRequestArgs(CurrentProductID, string.Empty, string.Empty, _currentPageNumber);
                        Manager.DoManagerJob(AStoreManagerJob.ProductCommentList, this, args, CallbackCommentList);
                        break;
                    case "1":
                        this.MessageBoxPopup(AStoreMessageBoxNormal.ProhibitComment);
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for *ProductComment.as - resultCode : {0}", resultCode));
                        this.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        break;
                }
            }
            catch
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] Failed to parse response of *ProductComment.as.as!");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Cleared on every path, failures included, so the submit, delete and modify commands
            // work again.
            _isCommentButtonClicked = false; // 버튼 활성화
        }

        // Get comment list callback
        private void CallbackCommentList(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            // Starts as an empty list; it stays empty or is replaced by null depending on the
            // result code.
            CommentList parsedResult = new CommentList();
            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        // Missing summary elements fall back to defaults: no averageRating gives
                        // "0" and no ratingYn gives "false". Absent elements therefore still give
                        // text that the Int32.Parse and bool.Parse calls below accept.
                        parsedResult.AverageRating = (string)xDoc.Root.Element("averageRating") ?? "0";
                        parsedResult.MyRating = (string)xDoc.Root.Element("myRating") ?? "0";
                        parsedResult.RatingYN = (string)xDoc.Root.Element("ratingYn") ?? "false";
                        parsedResult.BuyYN = (string)xDoc.Root.Element("buyYn") ?? "false";
                        parsedResult.TotalCount = (string)xDoc.Root.Element("totalCount") ?? "0";
                        parsedResult.LoginYN = (string)xDoc.Root.Element("loginYn") ?? "false";

                        // Comment Setting
                        if ( Int32.Parse(parsedResult.TotalCount) > 0)
                        {
                            ObservableCollection<Comment> commentsResult = new ObservableCollection<Comment>();
                            // A positive count without a commentList element throws here. Each
                            // commentInfo becomes one Comment, and any missing field becomes an
                            // empty string.
                            foreach (XElement element in xDoc.Root.Element("commentList").Elements("commentInfo"))
                            {
                                Comment comment = new Comment();

                                comment.Name = (string)element.Element("name") ?? String.Empty;
                                comment.Date = (string)element.Element("date") ?? String.Empty;
                                comment.Content = (string)element.Element("comment") ?? String.Empty;
                                comment.ID = (string)element.Element("commentId") ?? String.Empty;
                                comment.ButtonAuthYN = (string)element.Element("buttonAuthYn") ?? String.Empty;

                                commentsResult.Add(comment);
                            }
                            parsedResult.Comments = commentsResult;
                        }
                        break;
                    default:
                        // A code other than "0" sets CommentList to null, which skips the rating
                        // logic below.
                        parsedResult = null;
                        AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for productCommentList.as - resultCode : {0}", resultCode));
                        break;
                }

                this.CommentList = parsedResult;

                if ( parsedResult != null )
                {
                    // Both values must read as true or false; other text throws into the catch.
                    bool buyYN = bool.Parse(this.CommentList.BuyYN);
                    bool ratingYN = bool.Parse(this.CommentList.RatingYN);

                    // After a rating submit, the page is refreshed and the rating is reported as
                    // recorded. After an open-rating request by a user who has not rated, the
                    // input is shown if buyYn is true; otherwise the RatingRatedByTheBuyer message
                    // is shown.
                    if ( _isMyRateSubmitClicked )
                    {
                        Manager.RefreshCurrentPage();
                        this.RatingErrorMsg = CommonResource.StringResource.RatingRecordedStr;
                        this.RatingErrorMsgVisible = Visibility.Visible;
                    }
                    else if ( _isMyRateClicked && !ratingYN )
                    {
                        if (buyYN)
                        {
                            this.RatingErrorMsgVisible = Visibility.Collapsed;
                            this.IsMyRatingVisible = true;
                        }
                        else
                        {
                            this.RatingErrorMsg = CommonResource.StringResource.RatingRatedByTheBuyerErrMessageStr;
                            this.RatingErrorMsgVisible = Visibility.Visible;
                        }
                    }
                }
            }
            catch
            {
                AStoreLogger.Error("[DetailTabCommentsViewModel] Failed to parse response of productCommentList.as!");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Both rating flags are cleared on every path, including parse failures, so the rating
            // commands become usable again.
            _isMyRateClicked = false; // 버튼 활성화
            _isMyRateSubmitClicked = false; // 버튼 활성화

            // Ends the loading state that the constructor set.
            this.IsLoading = false;
        }
    }
}
