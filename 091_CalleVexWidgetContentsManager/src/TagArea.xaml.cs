/*
 * Shows a WPF panel for creating, deleting and applying keyword tags to the rows selected in a
 * photo or video data grid. The constructor picks the close command by content type and calls
 * InitTagBox. InitTagBox loads the keywords into tagItems, binds that collection to the list and
 * subscribes to commits on the shared TagInfo table, so the list reloads whenever the table
 * changes. Adding, deleting or toggling a tag goes through DBManager, then refreshes the TagInfo
 * or TagMap table and recomputes every tag's checked state with UpdateTagList. Close removes the
 * table subscription, which otherwise keeps a reference to this control.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Data;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// TagArea.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TagArea : UserControl
    {
        #region Fields
        /// <summary>
        /// Selects which keyword set every DBManager call reads or writes.
        /// </summary>
        private EContentsType _contentsType;
        private Xceed.Wpf.DataGrid.DataGridControl _gridControl;
        /// <summary>
        /// Bound as the list's ItemsSource and refilled in place by GetKeywordList, so the binding
        /// never has to be reset.
        /// </summary>
        private TagInfoItems tagItems = new TagInfoItems();
        #endregion

        #region Constructor
        public TagArea()
        {
            InitializeComponent();
        }

        public TagArea(EContentsType contentsType, Xceed.Wpf.DataGrid.DataGridControl gridControl, ContentsManagerMainWindow mainWnd)
            : this()
        {
            _contentsType = contentsType;
            _gridControl = gridControl;
            this.MainWnd = mainWnd;

            // Any content type other than Photo or Video leaves the close button without a
            // command.
            switch (contentsType)
            {
                case EContentsType.Photo:
                    ui_btnCloseTagManager.Command = PhotoManagerCommands.HideTagManager;
                    break;
                case EContentsType.Video:
                    ui_btnCloseTagManager.Command = VideoManagerCommands.HideTagManager;
                    break;
            }
            InitTagBox();
        }
        #endregion

        #region Properties

        public ContentsManagerMainWindow MainWnd
        {
            get;
            set;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Checks run in order: empty, comma, duplicate, then insert, and each failed check except
        /// empty keeps the text for correction.
        /// </summary>
        private void AddTagKeyword()
        {
            string newKeyword = ui_txbKeyword.Text.Trim();
            // Whitespace-only input is ignored and left in the box.
            if (newKeyword.Length == 0)
                return;

            if (newKeyword.Contains(","))
            {
                ui_txbKeyword.SelectAll();
                ui_txbKeyword.Focus();
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Critical, Res.CTM_TagPauseInsertNotAllowed, Res.CMN_Error, MessageBoxOption.None);
                return;
            }

            if (DBManager.Instance.IsKeywordExists(newKeyword, _contentsType))
            {
                ui_txbKeyword.SelectAll();
                ui_txbKeyword.Focus();
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Critical, Res.CTM_SameKeywordExists, Res.CMN_Error, MessageBoxOption.None);
                return;
            }

            // When AddKeyword returns false, nothing else happens and the typed text stays.
            if (DBManager.Instance.AddKeyword(newKeyword, _contentsType) == true)
            {
                DBManager.Instance.UpdateTable(DBManager._tableEnum.TagInfo);

                // With no grid rows selected, the keyword is only created, not linked to any file.
                if (_gridControl.SelectedItems.Count > 0)
                {
                    long nid = -1;
                    // Finds the new keyword's NID by text in tagItems, so the TagInfo refresh
                    // above must already have brought the new row in.
                    foreach (TagInfo tagItem in tagItems)
                    {
                        if (tagItem.Keyword.Equals(newKeyword))
                        {
                            nid = tagItem.NID;
                            break;
                        }
                    }

                    // If the keyword is not found, the box is cleared and the TagMap refresh is
                    // skipped.
                    if(nid == -1)
                    {
                        ui_txbKeyword.Text = "";
                        return;
                    }

                    foreach (DataRow dataRow in _gridControl.SelectedItems)
                    {
                        // Detached or deleted rows are skipped, because reading the NID column of
                        // a deleted row throws.
                        if (dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        DBManager.Instance.UpdateFileKeyword(nid, long.Parse(dataRow["NID"].ToString()), true);
                    }

                    DBManager.Instance.UpdateTable(DBManager._tableEnum.TagMap);
                    UpdateTagList();                    
                }

                ui_txbKeyword.Text = string.Empty;                
            }
        }

        /// <summary>
        /// Deletes every selected tag, then reselects the item at the position of the last selected
        /// one so keyboard deletion can continue.
        /// </summary>
        private void DeleteTagKeyword()
        {
            if (ui_lstTagList.SelectedItems.Count <= 0)
            {
                return;
            }

            int selItemidx = -1;
            // SelectedItems lists items in the order they were selected, so this is the index of
            // the most recently selected tag.
            selItemidx = ui_lstTagList.Items.IndexOf(ui_lstTagList.SelectedItems[ui_lstTagList.SelectedItems.Count-1]);

            // Copies the selection first, so the loop does not walk SelectedItems while deletions
            // may be changing the bound list.
            TagInfoItems seledtedArr = new TagInfoItems();
            foreach (TagInfo selTag in ui_lstTagList.SelectedItems)
            {
                seledtedArr.Add(selTag);
            }

            foreach (TagInfo selTag in seledtedArr)
            {
                DBManager.Instance.DeleteKeyword(selTag);
            }

            ui_lstTagList.SelectedItems.Clear();

            // If the list has shrunk past the saved index, the last item is selected instead; for
            // example, a saved index of 2 in a two-item list selects index 1.
            if (selItemidx >= 0 && selItemidx < ui_lstTagList.Items.Count)
            {
                ui_lstTagList.SelectedItems.Add(ui_lstTagList.Items[selItemidx]);
            }
            else
            {
                if (ui_lstTagList.Items.Count > 0)
                {
                    ui_lstTagList.SelectedItems.Add(ui_lstTagList.Items[(ui_lstTagList.Items.Count - 1)]);
                }
            }
        }

        private void InitTagBox()
        {
            // The collection is filled before it is bound, so the first render already shows the
            // keywords.
            DBManager.Instance.GetKeywordList(tagItems, _contentsType, false);

            DBManager.Instance.GetTable(DBManager._tableEnum.TagInfo).RowChanged += TableTagInfo_RowChanged; ;
            ui_lstTagList.ItemsSource = tagItems;
            UpdateTagList();
            // Starts with nothing selected; SelectionChanged then keeps the delete button
            // disabled.
            ui_lstTagList.SelectedItems.Clear();
        }

        void TableTagInfo_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only commits trigger a reload, so add, change and delete actions that are still in
            // progress are ignored.
            if (e.Action == DataRowAction.Commit)
            {
                // Runs on the control's dispatcher because the table event can arrive from another
                // thread, and Invoke waits until the reload finishes.
                Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    DBManager.Instance.GetKeywordList(tagItems, _contentsType, false);
                    UpdateTagList();
                });
            }
        }

        public void Close()
        {
            this.MainWnd = null;
            tagItems = null;
            DBManager.Instance.GetTable(DBManager._tableEnum.TagInfo).RowChanged -= TableTagInfo_RowChanged;
        }

        /// <summary>
        /// A tag is checked only when every live selected grid row carries it.
        /// </summary>
        public void UpdateTagList()
        {
            bool itemchecked;
            long[] keywordItemArray;
            foreach (TagInfo item in tagItems)
            {
                itemchecked = false;
                keywordItemArray = DBManager.Instance.GetKeywordItemList(item);

                // A keyword with no files, or an empty grid selection, leaves the tag unchecked.
                if (keywordItemArray != null && keywordItemArray.Length > 0 && _gridControl.SelectedItems.Count > 0)
                {
                    itemchecked = true;
                    long nid;
                    foreach (DataRow dataRow in _gridControl.SelectedItems)
                    {
                        if (dataRow.RowState == DataRowState.Detached ||  dataRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        nid = long.Parse(dataRow["NID"].ToString());
                        // Example: selected rows 5 and 7 with keyword files {5, 9} give true, then
                        // false, so the tag is unchecked; if every selected row is skipped, the
                        // tag stays checked.
                        itemchecked &= keywordItemArray.Contains(nid);
                    }
                    item.IsChecked = itemchecked;
                }

                item.IsChecked = itemchecked;
            }
            // Redraws the items so that the new IsChecked values are shown.
            ui_lstTagList.Items.Refresh();
        }
        #endregion

        #region EventHandler
        private void BtnAddTag_Click(object sender, RoutedEventArgs e)
        {
            AddTagKeyword();
            e.Handled = true;
            // Disabled after each add; the next key press in the text box enables it again.
            ui_btnAddTag.IsEnabled = false;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteTagKeyword();
        }

        private void TxbKeyword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ui_btnAddTag.IsEnabled = true;

            // Return adds the keyword directly and is marked handled so the text box does not
            // process it further.
            if (e.Key == Key.Return)
            {
                AddTagKeyword();
                e.Handled = true;
                ui_btnAddTag.IsEnabled = false;
            }
        }

        /// <summary>
        /// Leaving the box empty disables the add button, which was enabled by the earlier key
        /// presses.
        /// </summary>
        private void TxbKeyword_LostFocus(object sender, RoutedEventArgs e)
        {
            string newKeyword = ui_txbKeyword.Text.Trim();
            if (newKeyword.Length == 0)
            {
                ui_btnAddTag.IsEnabled = false;
            }
        }

        //태그리스트의 체크박스 클릭시 이벤트, 스타일에서 등록
        private void BtnApplied_Click(object sender, RoutedEventArgs e)
        {
            // A ToggleButton has already flipped IsChecked when Click is raised, so IsChecked
            // holds the state the user wants.
            ToggleButton button = sender as ToggleButton;
            if (button != null)
            {
                TagInfo selectedTag = button.DataContext as TagInfo;
                if(selectedTag == null)
                {
                    e.Handled = true;
                    return;
                }

                if (_gridControl.SelectedItems.Count > 0)
                {
                    foreach (DataRow dataRow in _gridControl.SelectedItems)
                    {
                        if (dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        // Checked links the tag to each row's NID; unchecked removes the link.
                        if(button.IsChecked == true)
                            DBManager.Instance.UpdateFileKeyword(selectedTag.NID, long.Parse(dataRow["NID"].ToString()), true);
                        else
                            DBManager.Instance.UpdateFileKeyword(selectedTag.NID, long.Parse(dataRow["NID"].ToString()), false);
                    }

                    DBManager.Instance.UpdateTable(DBManager._tableEnum.TagMap);
                    UpdateTagList();
                    // Tells the matching manager view to refresh, so its display reflects the
                    // changed tags.
                    switch (_contentsType)
                    {
                        case EContentsType.Photo:
                            MainWnd._PhotoManagerEx.RefreshViewFromTagArea();
                            break;
                        case EContentsType.Video:
                            MainWnd._VideoManagerEx.RefreshViewFromTagArea();
                            break;
                    }
                }
                else
                {
                    // With no grid rows selected there is nothing to tag, so the toggle is undone.
                    button.IsChecked = !button.IsChecked;
                }
            }
            e.Handled = true;
        }

        private void ui_lstTagList_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key gives the same result as the delete button.
            if (e.Key == Key.Delete)
            {
                DeleteTagKeyword();
            }
        }

        /// <summary>
        /// The delete button is enabled only while at least one tag is selected.
        /// </summary>
        private void LstTagList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_lstTagList.SelectedItems.Count > 0){
                ui_BtnDelete.IsEnabled = true;
            }
            else{
                ui_BtnDelete.IsEnabled = false;
            }
        }
        #endregion
    }
}
