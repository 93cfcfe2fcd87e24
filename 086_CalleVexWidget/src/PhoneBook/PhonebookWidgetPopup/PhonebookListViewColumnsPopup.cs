/*
 * Lets the user choose which phonebook list columns are shown, through a checkable list hosted in
 * a popup frame. Each static Show overload builds the control, either from name lists or from a
 * column dictionary, and fills _columnList with one PhonebookColumnItem per offered column. It
 * then opens the popup through WidgetEventAgent.PopupSubFrame and reads the results once that call
 * returns. The Initial and Adjust Size buttons each set a flag and close the enclosing SubFrame.
 * The caller gets back either the checked names (or the default list after Initial) or the
 * dictionary updated in place. GroupListReturnValue is a separate holder for three group
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System.Collections.ObjectModel;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.View;



namespace CalleVex.Widget.PhoneBook.PhonebookWidgetPopup
{
    /// <summary>
    /// ListViewColumnsPopup.xaml 的互動邏輯
    /// </summary>
    public partial class PhonebookListViewColumnsPopup : UserControl
    {
        /// <summary>
        /// Backing collection bound to ui_lbxColumnList; the bChecked state of its items is what
        /// the dialog reports back.
        /// </summary>
        ObservableCollection<PhonebookColumnItem> _columnList = new ObservableCollection<PhonebookColumnItem>();
        List<string> _standardList = new List<string>();
        /// <summary>
        /// Returned as-is by ColumnsList once the Initial button has been pressed, instead of the
        /// user's check marks.
        /// </summary>
        List<string> _defaultList = new List<string>();
        /// <summary>
        /// When false, the list-based constructor leaves out the group column even if standardList
        /// contains it.
        /// </summary>
        bool _supportGroup = true;

        /// <summary>
        /// Set to true only by the Adjust Size button; Show copies it into the result.
        /// </summary>
        private bool _bSetSize = false;

        /// <summary>
        /// Set to true only by the Initial button; it switches ColumnsList to _defaultList.
        /// </summary>
        private bool _bInitial = false;

        #region property
        /// <summary>
        /// The getter reports the current selection and the setter marks columns as checked by
        /// name.
        /// </summary>
        public List<string> ColumnsList
        {
            get
            {
                if (_bInitial)//按initial按鈕按下了，返回預設值
                {
                    return _defaultList;
                }

                // Checked names are collected in list order. For example, Name checked, Tel_1
                // unchecked and Email checked gives [Name, Email].
                List<string> lstResult = new List<string>();

                if (_columnList == null)
                {
                    return null;
                }

                foreach (PhonebookColumnItem item in _columnList)
                {
                    if (item.bChecked)
                    {
                        lstResult.Add(item.ColumnName);
                    }
                }
                return lstResult;
            }
            set
            {
                // Only ever sets bChecked to true and never clears it. Names with no matching item
                // are ignored, and a duplicate name just re-checks the same item. A null value
                // throws when the foreach starts.
                foreach (string columnName in value)
                {
                    foreach (PhonebookColumnItem item in _columnList)
                    {
                        if (item.ColumnName == columnName)
                        {
                            item.bChecked = true;
                            break;
                        }
                    }
                }
            }
        }

        public bool SetSize
        {
            get
            {
                return _bSetSize;
            }
            set
            {
                _bSetSize = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public PhonebookListViewColumnsPopup()
        {
            // Must run before the handlers are wired, because ui_btnIntial and ui_btnAdjustSize
            // are created by InitializeComponent.
            InitializeComponent();
            if (_columnList == null)
            {
                _columnList = new ObservableCollection<PhonebookColumnItem>();
            }

            ui_btnIntial.Click += new RoutedEventHandler(ui_btnIntial_Click);
            ui_btnAdjustSize.Click += new RoutedEventHandler(ui_btnAdjustSize_Click);
        }
        /// <summary>
        /// Constructor with ColumnList
        /// </summary>
        /// <param name="colStrList">已經選擇的ColumnNames</param>
        /// <param name="defaultList"></param>
        /// <param name="standardList"></param>
        /// <param name="supportGroup"></param>
        public PhonebookListViewColumnsPopup(List<string> colStrList, List<string> defaultList, List<string> standardList, bool supportGroup)
            : this()
        {
            if (colStrList != null)
            {
                ColumnsList = colStrList;
            }
            else
            {
                // A null selection becomes an empty list, so every Contains check below fails and
                // each offered column starts unchecked.
                colStrList = new List<string>();
            }

            _defaultList = defaultList;
            _standardList = standardList;

            // Binding happens before any items are added; because the collection is observable,
            // the Add calls below still show up in the list box.
            ui_lbxColumnList.ItemsSource = _columnList;
            _supportGroup = supportGroup;

            PhonebookColumnItem item;

            // Columns are offered in this fixed order whatever the order of standardList. A name
            // in standardList outside this set gets no item.
            if (standardList.Contains(PhonebookListView._col_Name))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Name))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                // Only the Name and Tel_1 items get bUntoubable false; every other column below
                // gets true.
                item.bUntoubable = false;
                item.ColumnName = PhonebookListView._col_Name;
                item.ColumnResource = PhonebookListView._rcol_Name;
                _columnList.Add(item);

            }

            if (standardList.Contains(PhonebookListView._col_Tel_1))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Tel_1))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = false;
                item.ColumnName = PhonebookListView._col_Tel_1;
                item.ColumnResource = PhonebookListView._rcol_Tel_1;
                _columnList.Add(item);

            }

            if (standardList.Contains(PhonebookListView._col_Tel_2))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Tel_2))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Tel_2;
                item.ColumnResource = PhonebookListView._rcol_Tel_2;
                _columnList.Add(item);

            }

            if (standardList.Contains(PhonebookListView._col_Tel_3))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Tel_3))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Tel_3;
                item.ColumnResource = PhonebookListView._rcol_Tel_3;
                _columnList.Add(item);

            }

            // The group column needs both the standard list entry and _supportGroup.
            if (standardList.Contains(PhonebookListView._col_Group) && _supportGroup)
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Group))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Group;
                item.ColumnResource = PhonebookListView._rcol_Group;
                _columnList.Add(item);

            }
            if (standardList.Contains(PhonebookListView._col_Email))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Email))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Email;
                item.ColumnResource = PhonebookListView._rcol_Email;
                _columnList.Add(item);

            }
            if (standardList.Contains(PhonebookListView._col_Email_P))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Email_P))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Email_P;
                item.ColumnResource = PhonebookListView._rcol_Email_P;
                _columnList.Add(item);

            }

            if (standardList.Contains(PhonebookListView._col_Email_B))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Email_B))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Email_B;
                item.ColumnResource = PhonebookListView._rcol_Email_B;
                _columnList.Add(item);

            }
            if (standardList.Contains(PhonebookListView._col_URL))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_URL))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_URL;
                item.ColumnResource = PhonebookListView._rcol_URL;
                _columnList.Add(item);

            }
            if (standardList.Contains(PhonebookListView._col_Company))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Company))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Company;
                item.ColumnResource = PhonebookListView._rcol_Company;
                _columnList.Add(item);

            }
            if (standardList.Contains(PhonebookListView._col_Nick))
            {
                item = new PhonebookColumnItem();
                if (colStrList.Contains(PhonebookListView._col_Nick))
                {
                    item.bChecked = true;
                }
                else
                {
                    item.bChecked = false;
                }
                item.bUntoubable = true;
                item.ColumnName = PhonebookListView._col_Nick;
                item.ColumnResource = PhonebookListView._rcol_Nick;
                _columnList.Add(item);
            }
        }


        #region UI event

        void ui_btnIntial_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before closing, so Show sees it when it reads ColumnsList after the
            // popup returns.
            _bInitial = true;
            CloseDetailPopup();
        }

        void ui_btnAdjustSize_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as Initial: the flag is recorded first, then the frame is closed.
            _bSetSize = true;
            CloseDetailPopup();
        }


        #endregion

        #region method
        private void CloseDetailPopup()
        {
            // Walks up the visual tree to the hosting SubFrame. If the control is not inside a
            // SubFrame, the as-cast yields null and the Close call below throws.
            var subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

            subFrame.Close();
        }

        /// <summary>
        /// Show method
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="colStrList">已經顯示的名稱</param>
        /// <returns></returns>
        public static ColEditInfo Show(object owner, List<string> colStrList, List<string> defaultList, List<string> standardList, bool supportGroup)
        {
            // The constructor fills and binds the item list before the control is placed in the
            // frame.
            var userControl = new PhonebookListViewColumnsPopup(colStrList, defaultList, standardList, supportGroup);
            var popup = new MessageBoxFrame(userControl, Res.PHB_DetailPopupTitle);

            // Results are read only after this call returns, so the flags and check marks reflect
            // the user's last action.
            WidgetEventAgent.PopupSubFrame(owner, popup, true);

            ColEditInfo colEditInfo = new ColEditInfo();

            // After Initial this is _defaultList; otherwise it is the checked names, e.g. [Name,
            // Tel_1].
            colEditInfo.ColumnList = userControl.ColumnsList;

            colEditInfo.bSetSizeSame = userControl.SetSize;

            return colEditInfo;

        }

        /// <summary>
        /// Dictionary-based variant: it edits the IsDisplayed flags in columnDic directly and
        /// reports the two button flags through the ref parameters. It always returns true.
        /// </summary>
        public static bool Show(object owner, Dictionary<string, PhonbookListViewColInfo> columnDic, ref bool bInitial,
                                ref bool bSetSizeSame)
        {

            PhonebookListViewColumnsPopup userControl = new PhonebookListViewColumnsPopup();
            // Uses the parameterless constructor, so _defaultList stays empty and the item list
            // comes only from the dictionary.
            userControl.ColumnDicToColumnList(columnDic);

            var popup = new MessageBoxFrame(userControl, Res.PHB_DetailPopupTitle);

            WidgetEventAgent.PopupSubFrame(owner, popup, true);

            // Writes the check marks back even when Initial or Adjust Size closed the popup. The
            // caller decides what to do from the flags.
            userControl.ColumnListToColumnDic(columnDic);

            bSetSizeSame = userControl._bSetSize;
            bInitial = userControl._bInitial;

            return true;

        }

        private void ColumnDicToColumnList(Dictionary<string, PhonbookListViewColInfo> columnDic)
        {

            // Clears any previous items and rebinds so the list box shows only this dictionary's
            // columns.
            _columnList.Clear();
            ui_lbxColumnList.ItemsSource = _columnList;
            PhonebookColumnItem item;
            // Item order follows the dictionary's enumeration order.
            foreach (KeyValuePair<string, PhonbookListViewColInfo> columnKey in columnDic)
            {
                item = new PhonebookColumnItem();
                PhonbookListViewColInfo colInfo = columnKey.Value;

                // Unsupported columns get no item, so they are not shown and ColumnListToColumnDic
                // leaves their IsDisplayed unchanged.
                if (colInfo.IsSupported)
                {
                    if (colInfo.IsDisplayed)
                    {
                        item.bChecked = true;
                    }
                    else
                    {
                        item.bChecked = false;
                    }

                    //電話，名字big跟小名抑制
                    if (columnKey.Key == PhonebookListView._col_Tel_1 ||
                        columnKey.Key == PhonebookListView._col_FirstName ||
                        columnKey.Key == PhonebookListView._col_LastName)
                    {
                        item.bUntoubable = false;
                    }
                    else
                    {
                        item.bUntoubable = true;
                    }

                    // The dictionary key becomes ColumnName, which is later used to look the entry
                    // up again. The entry's own ColumnName becomes ColumnResource.
                    item.ColumnName = columnKey.Key;
                    item.ColumnResource = colInfo.ColumnName;
                    _columnList.Add(item);
                }

            }
        }

        private void ColumnListToColumnDic(Dictionary<string, PhonbookListViewColInfo> columnDic)
        {

            foreach (PhonebookColumnItem item in _columnList)
            {
                // Each item's name came from a key of this same dictionary, so the indexer finds
                // it unless entries were removed in the meantime.
                columnDic[item.ColumnName].IsDisplayed = item.bChecked;
            }


        }

        #endregion

    }

    /// <summary>
    /// GroupListReturnValue
    /// </summary>
    public class GroupListReturnValue
    {
        public CalleVex.Common.Data.PhoneBookGroupItems AddList
        {
            get; set;
        }

        public CalleVex.Common.Data.PhoneBookGroupItems UpdateList
        {
            get; set;
        }

        public CalleVex.Common.Data.PhoneBookGroupItems DeleteList
        {
            get; set;
        }
        /// <summary>
        /// All three collections start empty rather than null, so callers can add to them without
        /// checking first.
        /// </summary>
        public GroupListReturnValue()
        {
            AddList = new CalleVex.Common.Data.PhoneBookGroupItems();

            UpdateList = new CalleVex.Common.Data.PhoneBookGroupItems();

            DeleteList = new CalleVex.Common.Data.PhoneBookGroupItems();
        }
    }
}
