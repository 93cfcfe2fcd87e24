/*
 * Shows the user's questions page by page, opens a question's detail page on click, and deletes
 * the questions checked in the list view. Loading goes through LoadModel, and the matching reply
 * arrives in OnModelLoaded, which stores it in QuestionList for binding. Paging rewrites the page
 * number inside the stored request argument and then reloads. Deleting gathers the checked
 * question ids, sends one DeleteQna job and counts replies in _deleteCount. The list reloads when
 * the count returns to zero, and no new delete starts while it is above zero.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml.Linq;
    using CalleVex.Common;
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;
    using CalleVex.Widget.AStore.Views.Controls;
    using CalleVex.Common.Util;

    /// <summary>
    /// QnaListVIewModel
    /// </summary>
    public class QnaListViewModel : PageViewModelBase
    {
        /// <summary>
        /// questionList
        /// </summary>
        private QuestionList questionList = null;

        /// <summary>
        /// Qna Detail View Model
        /// </summary>
        public QnaDetailViewModel CurrentQnaDetailVM { get; set; }

        /// <summary>
        /// _currentPageNumber
        /// </summary>
        private string _currentPageNumber = null;

        #region Command

        /// <summary>
        /// deleteClickCommmand
        /// </summary>
        private RelayCommand deleteClickCommmand;

        /// <summary>
        /// Gets the DeleteClickCommmand property.
        /// </summary>
        public ICommand DeleteClickCommmand
        {
            get
            {
                if (deleteClickCommmand == null)
                {
                    deleteClickCommmand
                      = new RelayCommand((param) => this.OnDeleteClicked(param));
                }

                return deleteClickCommmand;
            }
        }

        /// <summary>
        /// qnaListItemClickCommand
        /// </summary>
        private RelayCommand qnaListItemClickCommand;

        /// <summary>
        /// Gets the qnaListItemClickCommand property.
        /// </summary>
        public ICommand QnaListItemClickCommand
        {
            get
            {
                if (qnaListItemClickCommand == null)
                {
                    qnaListItemClickCommand
                      = new RelayCommand((param) => this.OnQnaListItemClicked(param));
                }

                return qnaListItemClickCommand;
            }
        }

        /// <summary>
        /// _listPagingChangedCommand
        /// </summary>
        private RelayCommand _listPagingChangedCommand;

        /// <summary>
        /// Gets the ListPagingChangedCommand property.
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand
                      = new RelayCommand((param) => this.OnListPagingChanged(param));
                }

                return _listPagingChangedCommand;
            }
        }

        #endregion

        /// <summary>
        /// _deleteCount
        /// </summary>
        private int _deleteCount = 0;

        /// <summary>
        /// Gets or sets the QuestionList property.
        /// </summary>
        public QuestionList QuestionList
        {
            get { return questionList; }

            set
            {
                // The list is replaced wholesale and announced on every set, even when the value
                // is the same.
                questionList = value;
                OnPropertyChanged("QuestionList");
            }
        }

        /// <summary>
        /// Gets or sets the _currentPageNumber property.
        /// </summary>
        public string CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }

            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        /// <summary>
        /// QnaListViewModel
        /// </summary>
        public QnaListViewModel(AStoreQnaListRequestArgs args)
        {
            // The page number starts from the request argument. The argument object itself is kept
            // so that paging can edit it later.
            _currentArgument = args;
            _currentPageNumber = args.PageNo;
        }

        /// <summary>
        /// OnModelLoaded
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Accepts only a myQnaList reply carrying a QuestionList for this view model's current
            // request id. The list is stored before the base handler runs.
            if (e.ServiceType == AStoreServiceRequest.myQnaList && e.Model is QuestionList && e.RequestID == this._requestID)
            {
                QuestionList myList = e.Model as QuestionList;
                this.QuestionList = myList;
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// OnDeleteClicked
        /// </summary>
        private void OnDeleteClicked(object param)
        {
            // A delete batch is still waiting for replies, so this click is ignored rather than
            // starting an overlapping delete.
            if (_deleteCount != 0)
            {
                return;
            }

            // The command parameter must be the ListView itself; any other value makes the click
            // do nothing.
            ListView listView = param as ListView;
            if (listView != null)
            {
                List<string> deleteQnaList = new List<string>();
                // Reads the check state from the realized containers; items without a
                // generated container are skipped.
                foreach (Question ques in listView.Items)
                {
                    ListViewItem listViewItem = listView.ItemContainerGenerator.ContainerFromItem(ques) as ListViewItem;
                    CheckBox result = VisualTreeSearch.GetDescendantByType(listViewItem, typeof(CheckBox)) as CheckBox;
                    
                    // Skips items that have no check box to read.
                    if (result == null)
                    {
                        continue;
                    }
                    
                    // An indeterminate (null) check state counts as unchecked.
                    if (result.IsChecked ?? false)
                    {
                        var model = result.DataContext;
                        // The check box's DataContext is cast to Question, so the row template has
                        // to give its check box the row's Question as data context.
                        deleteQnaList.Add(((Question)model).QuestionID);
                    }
                }

                // When nothing is checked, no request is sent, the loading state is not set and
                // the counter stays at zero.
                if (deleteQnaList.Count == 0)
                {
                    return;
                }

                // Example: three checked questions set the counter to 3. The list reloads only
                // when OnDeleteReplied has brought the counter back to 0.
                this._deleteCount = deleteQnaList.Count;

                this.IsLoading = true;
                AStoreMyQnaDeleteRequestArgs deleteArgs = new AStoreMyQnaDeleteRequestArgs(deleteQnaList);

                // All selected ids go in one DeleteQna job, and CallbackMyQnaDelete receives the
                // request id and the XML reply.
                Manager.DoManagerJob(AStoreManagerJob.DeleteQna,
                    this,
                    deleteArgs,
                    CallbackMyQnaDelete);
            }
        }

        /// <summary>
        /// OnQnaListItemClicked
        /// </summary>
        private void OnQnaListItemClicked(object sender)
        {
            this.GoToQnaDetailView(sender);
        }

        /// <summary>
        /// GoToQnaDetailView
        /// </summary>
        private void GoToQnaDetailView(Object param)
        {
            Question item = param as Question;
            if (item != null)
            {
                // The detail page needs the question id together with its order id and shop id,
                // all taken from the clicked Question. A parameter that is not a Question is
                // ignored.
                Navigate(PageName.MyQnaDetail,
                    new AStoreQnaDetailRequestArgs(
                        item.QuestionID,
                        item.OrderID,
                        item.ShopID));
            }
        }

        /// <summary>
        /// OnListPagingChanged
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            // The pager passes the page as a string; parameters of any other type are ignored.
            string page = param as string;
            if (page != null)
            {
                this.CurrentPageNumber = page;
                // The cast holds because the constructor stored an AStoreQnaListRequestArgs. The
                // new page is written into that same stored argument object before LoadModel runs.
                AStoreQnaListRequestArgs argument = (AStoreQnaListRequestArgs)
                    this._currentArgument;
                argument.PageNo = this._currentPageNumber;
                this.LoadModel();
            }
        }

        /// <summary>
        /// CallbackMyQnaDelete
        /// </summary>
        private void CallbackMyQnaDelete(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                // A null document, or a missing root or resultCode element, throws inside the try
                // and is handled in the catch as a network error.
                resultCode = xDoc.Root.Element("resultCode").Value;
                switch (resultCode)
                {
                    // "0" is the success code. Any other string is logged and shown as a general
                    // error.
                    case "0":
                        OnDeleteReplied();

                        break;
                    default:
                        // A failure still counts as a reply, so the batch can finish.
                        AStoreLogger.Error(string.Format("[QnaListViewModel] An unhandled resultCode for myQnaDelete.as - resultCode : {0}", resultCode));
                        Manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        OnDeleteReplied();

                        return;
                }
            }
            catch (Exception)
            {
                // A parse failure is reported as a network error. It still calls OnDeleteReplied,
                // so a bad reply does not hold the counter above zero.
                AStoreLogger.Error(string.Format("[QnaListViewModel] Failed to parse response of myQnaDelete.as!"));
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                OnDeleteReplied();

                return;
            }
        }

        /// <summary>
        /// Counts one delete reply; the list reloads after the last one.
        /// </summary>
        private void OnDeleteReplied()
        {
            // Example: with _deleteCount at 1, one reply drops it to 0 and triggers LoadModel. At
            // 2, the first reply only drops it to 1.
            this._deleteCount--;
            if (this._deleteCount == 0)
            {
                LoadModel();
            }
        }
    }
}
