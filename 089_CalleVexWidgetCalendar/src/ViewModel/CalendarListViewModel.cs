/*
 * Backs the calendar list: it holds the shown items, filters them by listing type and search text,
 * and picks an item when the user tabs to a date. Almost every method reads WorkSpaceViewModel and
 * View, so both must be set before use. ItemsSource copies incoming items into one kept
 * collection, limited to the selected account when multiple accounts are supported.
 * RefreshListView installs Filter on the list's collection view, then asks the workspace to update
 * its search text and counts. DeleteItems builds a confirmation message and returns the items to
 * delete only when the user answers Yes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Widget.Calendar.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CalleVex.Common.Resources;
using DevComponents.WpfSchedule;
using DevComponents.WpfSchedule.Model;
using CalleVex.UI.Events;
using CalleVex.UI;
using System.ComponentModel;
using CalleVex.Common;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public class CalendarListViewModel : ViewModelBase
    {
        /* Flags */
        public bool _isCalledByMouseLbtnUp = false;

        /* Members */
        List<CalendarItem> _delItems;
        eCalendarView _selectedView = eCalendarView.Week;
        
        #region Properties
        private CalendarListView _view;
        public CalendarListView View
        {
            get { return _view; }
            set { _view = value; }
        }

        private CalendarWorkSpaceViewModel _workSpaceViewModel;
        public CalendarWorkSpaceViewModel WorkSpaceViewModel
        {
            get { return _workSpaceViewModel; }
            set { _workSpaceViewModel = value; }
        }

        public eCalendarView SelectedView
        {
            get { return this._selectedView; }
            set { this._selectedView = value; }
        }

        DevComponents.WpfSchedule.Model.CalendarModel _calendarModel;
        public DevComponents.WpfSchedule.Model.CalendarModel CalendarModel
        {
            get 
            {
                // The model is created on first read, so this getter never returns null unless
                // null was assigned through the setter.
                if (_calendarModel == null)
                {
                    _calendarModel = new DevComponents.WpfSchedule.Model.CalendarModel();
                }

                return _calendarModel; 
            }
            set { _calendarModel = value; }
        }

        private ObservableCollection<CalendarItem> _ItemsSource;
        public ObservableCollection<CalendarItem> ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                // Assigning null empties the existing collection but keeps the same instance; it
                // returns without refreshing the list or raising a change notification.
                if (value == null)
                {
                    if (_ItemsSource != null)
                    {
                        _ItemsSource.Clear();
                    }
                    return;
                }

                if (_ItemsSource == null)
                {
                    _ItemsSource = new ObservableCollection<CalendarItem>();
                }

                // One collection instance is reused and only its contents are replaced, so
                // anything bound to it keeps the same object.
                _ItemsSource.Clear();

                foreach (CalendarItem item in value)
                {
                    if (WorkSpaceViewModel.CurrentCalendarItems != null &&
                        WorkSpaceViewModel.CurrentCalendarItems.IsSupportMultiAccount)
                    {
                        // In multi-account mode, only items whose SyncAccountName equals the
                        // selected account's Name are kept. With account "A" selected, items from
                        // "A" are copied and items from "B" are dropped.
                        if (WorkSpaceViewModel.SelectedAccount.Name == item.SyncAccountName)
                        {
                            _ItemsSource.Add(item);
                        }
                    }
                    else
                    {
                        _ItemsSource.Add(item);
                    }
                }

                if (this.View != null)
                {
                    this.View.ui_calendarListView.Items.Refresh();
                }

                OnPropertyChanged("ItemsSource");
            }
        }

        private CalendarItem _SelectedItem;
        public CalendarItem SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                _SelectedItem = value;
            }
        }

        public ICollectionView CalendarCollectionView
        {
            get
            {
                // View itself must be non-null here; only a missing list view control yields null.
                if (View.ui_calendarListView == null)
                {
                    return null;
                }

                return CollectionViewSource.GetDefaultView(View.ui_calendarListView);
            }
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// 아이템 업데이트
        /// </summary>
        /// <param name="upItem"></param>
        public void UpdateItem(CalendarItem upItem)
        {
            for (int i = 0; i < ItemsSource.Count; i++)
            {
                // Items are matched by UniqueID and only the first match is replaced. If nothing
                // matches, the list is still refreshed.
                if (ItemsSource[i].UniqueID == upItem.UniqueID)
                {
                    ItemsSource[i] = upItem;
                    break;
                }
            }
            
            if (this.View != null)
            {
                this.View.ui_calendarListView.Items.Refresh();
            }
        }

        /// <summary>
        /// 리스트 뷰에 포커스 설정
        /// </summary>
        public void Focus()
        {
            this.View.ui_calendarListView.Focus();
        }
                
        /// <summary>
        /// 선택한 날짜에 해당하는 아이템이 있으면 선택하는 함수(Tab, Shift+Tab 이동시 호출)
        /// </summary>
        /// <param name="selectionDate"></param>
        public void SelectListItemByMovingTab(DateTime? selectionDate)
        {
            if (selectionDate != null)
            {
                List<CalendarItem> Items = new List<CalendarItem>();
                // Items holds what the list view currently shows, so items hidden by Filter are
                // never selected.
                foreach (CalendarItem ci in View.ui_calendarListView.Items)
                {
                    Items.Add(ci);
                }

                // The first pass takes the first item in list order that starts on the same day,
                // not the earliest by time.
                List<CalendarItem> eventItems = Items.FindAll(delegate(CalendarItem item)
                    {
                        if ((item.StartTime.Year == ((DateTime)selectionDate).Year) &&
                        (item.StartTime.Month == ((DateTime)selectionDate).Month) &&
                        (item.StartTime.Day == ((DateTime)selectionDate).Day))
                        {
                            return true;
                        }
                        return false;
                    }
                );

                if (eventItems.Count > 0)
                {
                    View.ui_calendarListView.SelectedItem = eventItems[0];
                }
                else
                {
                    eventItems = Items.FindAll(delegate(CalendarItem item)
                    {
                        if ((item.StartTime.Year == ((DateTime)selectionDate).Year) &&
                        (item.StartTime.Month == ((DateTime)selectionDate).Month))
                        {
                            return true;
                        }
                        return false;
                    }
                    );

                    CalendarItem cmpItem;
                    if (eventItems.Count > 0)
                    {
                        cmpItem = eventItems[0];
                        foreach (CalendarItem item in eventItems)
                        {
                            // Only a strictly earlier StartTime replaces the current pick, so on a
                            // tie the item earlier in the list wins.
                            cmpItem = cmpItem.StartTime > item.StartTime ? item : cmpItem;
                        }

                        View.ui_calendarListView.SelectedItem = cmpItem;
                    }
                    else
                    {
                        // With no items in the selected month, the earliest item in a later month
                        // of the same year is chosen. For a selection of 15 March with items in
                        // May and July, the May item is selected.
                        eventItems = Items.FindAll(delegate(CalendarItem item)
                        {
                            if ((item.StartTime.Year == ((DateTime)selectionDate).Year) &&
                            (item.StartTime.Month > ((DateTime)selectionDate).Month))
                            {
                                return true;
                            }
                            return false;
                        }
                        );

                        CalendarItem cmpItem2;
                        if (eventItems.Count > 0)
                        {
                            cmpItem2 = eventItems[0];
                            foreach (CalendarItem item in eventItems)
                            {
                                cmpItem2 = cmpItem2.StartTime > item.StartTime ? item : cmpItem2;
                            }

                            View.ui_calendarListView.SelectedItem = cmpItem2;
                        }
                        else
                        {
                            // Otherwise the latest item in an earlier month of the same year is
                            // chosen; with items in January and February, the February one wins.
                            // If the year has no items at all, the selection is left as it was.
                            eventItems = Items.FindAll(delegate(CalendarItem item)
                            {
                                if ((item.StartTime.Year == ((DateTime)selectionDate).Year) &&
                                (item.StartTime.Month < ((DateTime)selectionDate).Month))
                                {
                                    return true;
                                }
                                return false;
                            }
                            );

                            CalendarItem cmpItem3;
                            if (eventItems.Count > 0)
                            {
                                cmpItem3 = eventItems[0];
                                foreach (CalendarItem item in eventItems)
                                {
                                    cmpItem3 = cmpItem3.StartTime < item.StartTime ? item : cmpItem3;
                                }

                                View.ui_calendarListView.SelectedItem = cmpItem3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 리스트뷰를 필터와 검색 결과를 갱신
        /// </summary>
        /// <param name="strFilter"></param>
        public void RefreshListView(string strFilter)
        {
            if (this.View == null || this.View.ui_calendarListView == null)
            {
                return;
            }

            ICollectionView calendarItems = CollectionViewSource.GetDefaultView(View.ui_calendarListView.ItemsSource);
            if (calendarItems != null)
            {
                // Filter is assigned on every call; Refresh runs it again against the current
                // workspace flags and search text. The workspace is notified only afterwards, so
                // its search text and counts see the filtered view.
                calendarItems.Filter = Filter;
                calendarItems.Refresh();
                WorkSpaceViewModel.OnPropertyChanged("SearchResultText");

                WorkSpaceViewModel.RefreshCountFields();
            }
        }

        /// <summary>
        /// 삭제 대상 일정 가져오기
        /// </summary>
        /// <param name="isDeleteAll">false: 체크된 항목만, true: 현재 검색 결과의 모든 항목</param>
        /// <returns></returns>
        public List<CalendarItem> DeleteItems(bool isDeleteAll)
        {
            // Returns null in three cases: when there are no current items, when nothing is
            // selected, and when the user does not answer Yes. The candidates are also kept in
            // _delItems.
            if (WorkSpaceViewModel.CurrentCalendarItems != null)
            {
                _delItems = new List<CalendarItem>();

                string CaptionStr = Res.SCH_Event + " " + Res.CMN_Delete;

                // Delete checked items
                if (!isDeleteAll)
                {
                    foreach (CalendarItem item in ItemsSource)
                    {
                        if (item.IsChecked)
                        {
                            _delItems.Add(item);
                        }
                    }
                }
                // Delete all items being displayed as Search result 
                else
                {
                    foreach (CalendarItem item in ItemsSource)
                    {
                        _delItems.Add(item);
                    }
                }

                string MsgTextStr = "";

                // Delete items count
                if (_delItems.Count > 1)
                {
                    MsgTextStr = _delItems.Count.ToString();
                    MsgTextStr = string.Format(Res.SCH_MainWnd_DeleteItems, MsgTextStr);
                }
                // Delete a item
                else if (_delItems.Count == 1)
                {
                    // A single item is labelled by Detail for a D-day, and otherwise by Subject,
                    // then Detail, then its start date as yyyy.MM.dd.
                    if (_delItems[0].CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        MsgTextStr = _delItems[0].Detail;
                    }
                    else
                    {
                        if (_delItems[0].Subject.Length == 0)
                        {
                            if (_delItems[0].Detail.Length == 0)
                            {
                                MsgTextStr = _delItems[0].StartTime.ToString("yyyy.MM.dd");
                            }
                            else
                            {
                                MsgTextStr = _delItems[0].Detail;
                            }
                        }
                        else
                        {
                            MsgTextStr = _delItems[0].Subject;
                        }
                    }

                    // Line breaks become spaces and carriage returns are removed, so a multi-line
                    // text stays on one line before it is cut.
                    MsgTextStr = MsgTextStr.Replace("\n", " ");
                    MsgTextStr = MsgTextStr.Replace("\r", "");

                    // A 25-character label keeps its first 20 characters plus "..."; the label is
                    // then quoted and placed into the single-item message.
                    if (MsgTextStr.Length > 20)
                    {
                        MsgTextStr = MsgTextStr.Substring(0, 20) + "...";
                    }

                    MsgTextStr = "'" + MsgTextStr + "'";
                    MsgTextStr = string.Format(Res.SCH_MainWnd_DeleteItem, MsgTextStr);
                }
                else
                {
                    // With nothing selected, only an information box is shown and no confirmation
                    // is asked.
                    WidgetEventAgent.MessageBoxPopup(this, MessageType.Information, Res.SCH_NoSelectedItem, CaptionStr, MessageBoxOption.OK);
                    return null;
                }

                // Show deletion check dialog
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(CalendarWidget.MainView, MessageType.Information, MsgTextStr, CaptionStr, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    return _delItems;                    
                }
            }

            return null;
        }

        public void DelteItem(CalendarItem item)
        {
            // Removes the item from ItemsSource only.
            ItemsSource.Remove(item);
        }

        public void RefreshHeaderCheckBox()
        {
            if (View != null)
            {
                // The header check box is found by name in the list view's visual tree; if it is
                // not found, nothing changes.
                CheckBox headerCells = VisualTreeSearch.GetDescendantByName(View.ui_calendarListView, "ui_chkHeaderCell") as CheckBox;

                if (headerCells != null)
                {
                    // The flag is true only while IsChecked is assigned, so code that reads it
                    // during the resulting check events can tell that the change came from here.
                    // The box is unchecked when there are no current items.
                    _isCalledByMouseLbtnUp = true;
                    headerCells.IsChecked = (WorkSpaceViewModel.CurrentCalendarItems != null && WorkSpaceViewModel.CurrentCalendarItems.IsAllChecked);
                    _isCalledByMouseLbtnUp = false;
                }
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Type checks run first. Schedule items with Type "1" are governed by the anniversary
        /// flag, other schedule items by the appointment flag, and to-dos and D-days by their own
        /// flags. On the All tab, every item that passes is shown. On any other tab, an item is
        /// shown only when the search text is non-empty and is found, ignoring case, in its Subject
        /// or Detail.
        /// </summary>
        private bool Filter(object obj)
        {
            CalendarItem cItem = obj as CalendarItem;

            if (cItem == null)
                return false;
            // 1.Filter Appointments
            if (WorkSpaceViewModel.IsListingTypeAppointment == false
                && cItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE
                && cItem.Type != "1")
            {
                return false;
            }

            // 2.Filter Birthday
            if (WorkSpaceViewModel.IsListingTypeAnniversary == false
                && cItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE
                && cItem.Type == "1")
            {
                return false;
            }

            // 3.Filter Task
            if (WorkSpaceViewModel.IsListingTypeTask == false
                && cItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                return false;
            }

            // 4.Filter DDay
            if (WorkSpaceViewModel.IsListingTypeDDay == false
                && cItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                return false;
            }

            // show all items with out serach text string
            if (WorkSpaceViewModel.SelectedTabType == CalendarTab.All)
            {
                return true;
            }

            // 5.Filtering serach text string
            if (WorkSpaceViewModel.SearchText.Length > 0)
            {
                if (cItem.Subject.ToUpper().Contains(WorkSpaceViewModel.SearchText.ToUpper()) ||
                    cItem.Detail.ToUpper().Contains(WorkSpaceViewModel.SearchText.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }


        #endregion
    }
}
