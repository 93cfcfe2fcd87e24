/*
 * Adds the Q&A list page's commands: deleting the questions whose rows are checked, opening a
 * question's detail page, and switching result pages. Deletion reads check boxes straight from the
 * list view's visual tree and sends one delete job for all selected IDs. It uses _deleteCount both
 * as a pending-reply counter and as a guard against a second delete while replies are outstanding.
 * CallbackMyQnaDelete lowers that counter through OnDeleteReplied, which reloads the list when it
 * reaches zero. Paging writes the chosen page into the stored request arguments and reloads the
 * model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class QnaListViewModel
    {
        private QuestionList questionList;

        private RelayCommand deleteClickCommmand;
        private RelayCommand qnaListItemClickCommand;
        private RelayCommand _listPagingChangedCommand;
        private string _currentPageNumber;

        /// <summary>
        /// Zero means no delete is pending; while the counter is above zero, OnDeleteClicked
        /// returns at once.
        /// </summary>
        private int _deleteCount = 0;

        public QnaDetailViewModel CurrentQnaDetailVM { get; set; }

        public System.Windows.Input.ICommand DeleteClickCommmand
        {
            get
            {
                if (this.deleteClickCommmand == null)
                {
                    this.deleteClickCommmand = new RelayCommand((param) => OnDeleteClicked(param));
                }
                return this.deleteClickCommmand;
            }
        }

        public System.Windows.Input.ICommand QnaListItemClickCommand
        {
            get
            {
                if (this.qnaListItemClickCommand == null)
                    this.qnaListItemClickCommand = new RelayCommand((param) => OnQnaListItemClicked(param));
                return this.qnaListItemClickCommand;
            }
        }

        public System.Windows.Input.ICommand ListPagingChangedCommand
        {
            get
            {
                if (this._listPagingChangedCommand == null)
                {
                    this._listPagingChangedCommand = new RelayCommand((param) => OnListPagingChanged(param));
                }
                return this._listPagingChangedCommand;
            }
        }

        public QuestionList QuestionList
        {
            get
            {
                return questionList;
            }
            set
            {
                this.questionList = value;
                OnPropertyChanged("QuestionList");
            }
        }

        public string CurrentPageNumber
        {
            get
            {
                return this._currentPageNumber;
            }
            set
            {
                this._currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        private void OnDeleteClicked(object param)
        {
            if (this._deleteCount != 0)
            {
                return;
            }

            // The parameter must be the ListView itself; anything else makes the click do nothing.
            ListView listView = param as ListView;

            if (listView != null)
            {
                List<string> deletedQuestionIdList = new List<string>();
                // Each item is cast to Question, so every entry in the list must be one.
                foreach (Question item in listView.Items)
                {
                    ListViewItem listViewItem = listView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                    // A container that is not realized yet yields no check box; that row is then
                    // skipped.
                    CheckBox checkBox = VisualTreeSearch.GetDescendantByType((Visual)listViewItem, typeof(CheckBox)) as CheckBox;
                    if (checkBox == null)
                    {
                        continue;
                    }

                    var mod = checkBox.IsChecked;
                    // IsChecked is a nullable bool, so an indeterminate (null) check box counts as
                    // not checked.
                    if (mod == true)
                    {
                        var objValue = checkBox.DataContext;
                        deletedQuestionIdList.Add(((Question)objValue).QuestionID);
                    }
                }

                // With nothing checked, the counter stays at zero and no request is sent.
                if (deletedQuestionIdList.Count == 0)
                {
                    return;
                }

                // The counter takes the number of selected IDs (3 checked rows set it to 3), and
                // only OnDeleteReplied lowers it again.
                this._deleteCount = deletedQuestionIdList.Count;
                IsLoading = true;

                AStoreMyQnaDeleteRequestArgs args = new AStoreMyQnaDeleteRequestArgs(deletedQuestionIdList);
                Manager.DoManagerJob(AStoreManagerJob.DeleteQna, this,
                    args, CallbackMyQnaDelete);
            }
        }

        private void OnQnaListItemClicked(object sender)
        {
            this.GoToQnaDetailView(sender);
        }

        private void GoToQnaDetailView(object param)
        {
            Question qna = param as Question;
            if (qna != null)
            {
                // The question, order and shop IDs of the clicked row form the arguments for the
                // detail page.
                Navigate(PageName.MyQnaDetail, new AStoreQnaDetailRequestArgs(qna.QuestionID, qna.OrderID, qna.ShopID));
            }
        }

        private void OnListPagingChanged(object param)
        {
            // The paging control is expected to pass the page number as a string; other values are
            // ignored.
            string pageNumber = param as string;
            if (pageNumber != null)
            {
                this.CurrentPageNumber = pageNumber;

                // The stored arguments must be the Q&A list request type, or the cast throws. They
                // are changed in place, so the page number is set before LoadModel is called.
                AStoreQnaListRequestArgs args = (AStoreQnaListRequestArgs)this._currentArgument;
                args.PageNo = this._currentPageNumber;

                LoadModel();
            }
        }

        /// <summary>
        /// Reloads the list only once the counter reaches zero. A non-zero resultCode or a parse
        /// error is logged and also lowers the counter, so the reload still happens.
        /// </summary>
        private void CallbackMyQnaDelete(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        OnDeleteReplied();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[QnaListViewModel] An unhandled resultCode for myQnaDelete.as - resultCode : {0}", resultCode));
                        OnDeleteReplied();
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[QnaListViewModel] An exception has occurred while parse response of myQnaDelete.as!", e);
                // A resultCode of "0" means OnDeleteReplied was already reached in the try block,
                // so the counter is not lowered a second time for the same reply.
                if (resultCode != "0")
                {
                    OnDeleteReplied();
                }
            }
        }

        /// <summary>
        /// Counts one delete reply; the list reloads after the last one.
        /// </summary>
        private void OnDeleteReplied()
        {
            // With the counter at 3, replies bring it to 2 and then 1, and the third reply reaches
            // 0 and triggers the reload.
            this._deleteCount--;
            if (this._deleteCount == 0)
            {
                LoadModel();
            }
        }
    }
}
