/*
 * Hosts a schedule view, ui_CalendarViewCtrl, whose data comes from the
 * CalendarOutlookCtrlViewModel held in DataContext, and gives its month, week and day views one
 * shared context menu of routed commands. On Loaded the control registers itself as the view
 * model's View, creates the copy buffer and calls InitCalendarView. That method subscribes the
 * view handlers, creates the static commands, binds them to this control's CommandBindings and
 * assigns the menu. Each command pairs a CanExecute check with an Executed handler. The check
 * looks at the current selection or at the capability flags of CurrentCalendarItems, and the
 * handler mostly delegates to WorkSpaceViewModel. Copy, Cut and Paste share _copiedItems and
 * _isCut, and drag or resize edits return through AppointmentChanged to UpdateItem.
 */
using DevComponents.WpfSchedule.Model;
using DevComponents.WpfSchedule;
using CalleVex.Common.Data;
using CalleVex.Widget.Calendar.ViewModel;
using CalleVex.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;
using System.Windows.Media;
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Windows.Threading;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Calendar.Controls
{
	/// <summary>
	/// Interaction logic for CalendarOutlookCtrl.xaml
	/// </summary>
	public partial class CalendarOutlookCtrl : UserControl
	{
		#region IsPopupAll field
		bool _isPopupAll;
		#endregion

		#region Copied Item field.
		/// <summary>
		/// Clipboard for Copy/Cut/Paste. Copy fills it with detached clones, while Cut fills it
		/// with the original items after removing them from the model. It is only created in the
		/// Loaded handler, so it stays null until the control has loaded, and CanExecute_Paste
		/// treats null as disabled.
		/// </summary>
		private List<CalendarItem> _copiedItems;
		// a field defines that last operation is copy and cut
		private bool _isCut;
		#endregion

		#region commands
		/// <summary>
		/// The command fields are static, but CreateContextMenuCommands assigns new instances to
		/// them on every InitCalendarView call, so they hold whichever commands were created last.
		/// The CommandBinding fields belong to each instance.
		/// </summary>
		private static RoutedUICommand AddEventCommand;
		private CommandBinding AddEventCommandBinding;

		private static RoutedUICommand AddAnniversaryCommand;
		private CommandBinding AddAnniversaryCommandBinding;

		private static RoutedUICommand AddTodoCommand;
		private CommandBinding AddTodoCommandBinding;

		private static RoutedUICommand AddDDayCommand;
		private CommandBinding AddDDayCommandBinding;

		private static RoutedUICommand UpdateCommand;
		private CommandBinding UpdateCommandBinding;

		private static RoutedUICommand DeleteCommand;
		private CommandBinding DeleteCommandBinding;

		private static RoutedUICommand SaveSelectedCommand;
		private CommandBinding SaveSelectedCommandBinding;

		private static RoutedUICommand CopyCommand;
		private CommandBinding CopyCommandBinding;

		private static RoutedUICommand CutCommand;
		private CommandBinding CutCommandBinding;

		private static RoutedUICommand PasteCommand;
		private CommandBinding PasteCommandBinding;

		private static RoutedUICommand SelectAllCommand;
		private CommandBinding SelectAllCommandBinding;

		private static RoutedUICommand UnSelectAllCommand;
		private CommandBinding UnSelectAllCommandBinding;

		private static RoutedUICommand DeleteAllCommand;
		private CommandBinding DeleteAllCommandBinding;

		private static RoutedUICommand PrintAllCommand;
		private CommandBinding PrintAllCommandBinding;
		#endregion

		#region constructor

		public CalendarOutlookCtrl()
		{
			this.InitializeComponent();

			// Setup that needs the view model waits for Loaded, because ViewModel is read from
			// DataContext rather than passed in.
			this.Loaded += new RoutedEventHandler(CalendarOutlookCtrl_Loaded);
			this.Unloaded += new RoutedEventHandler(CalendarOutlookCtrl_Unloaded);
		}

		#endregion

		#region Unloaded
		private void CalendarOutlookCtrl_Unloaded(object sender, RoutedEventArgs e)
		{
			// With the Loaded handler removed, a later reload of the same instance does not run
			// InitCalendarView again, so handlers and command bindings are not added a second
			// time.
			this.Loaded -= CalendarOutlookCtrl_Loaded;
			this.Unloaded -= CalendarOutlookCtrl_Loaded;
		}
		#endregion

		#region Loaded
		private void CalendarOutlookCtrl_Loaded(object sender, RoutedEventArgs e)
		{
			// InitCalendarView below uses ViewModel without a null check, so DataContext must
			// already hold a CalendarOutlookCtrlViewModel when Loaded fires.
			if (this.ViewModel != null) this.ViewModel.View = this;
			// Initialize _copiedItems
			_copiedItems = new List<CalendarItem>();
			// Initialize calendar view
			InitCalendarView();
		}
		#endregion

		#region Commands for context menus

		// Add Event
		private void Executed_AddEvent(object sender, ExecutedRoutedEventArgs e)
		{
			// WPF runs this only after CanExecute_AddEvent has returned true, and that check has
			// already confirmed that WorkSpaceViewModel and CurrentCalendarItems are present.
			ViewModel.WorkSpaceViewModel.PopupAddEvent();
		}

		private void CanExecute_AddEvent(object sender, CanExecuteRoutedEventArgs e)
		{
			// Both null guards fall through to false, so the menu item stays disabled until a
			// calendar collection is current. The Add checks below follow the same pattern.
			if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
			{
				e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent;
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_AddAnniversary(object sender, ExecutedRoutedEventArgs e)
		{
			ViewModel.WorkSpaceViewModel.PopupAddAnniversary();
		}

		private void CanExecute_AddAnniversary(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
			{
				// An anniversary needs event support plus at least one SupportDataFields entry
				// whose TypeValue is ScheduleEnumType.Annual. Find returns null when no entry
				// matches, which disables the command.
				e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent &&
					ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields.Find(item => item.TypeValue == ScheduleEnumType.Annual) != null;
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_AddTodo(object sender, ExecutedRoutedEventArgs e)
		{
			ViewModel.WorkSpaceViewModel.PopupAddTodo();
		}

		private void CanExecute_AddTodo(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
			{
				// To-do creation is gated by IsSupportTask; there is no separate to-do flag.
				e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportTask;
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_AddDDay(object sender, ExecutedRoutedEventArgs e)
		{
			ViewModel.WorkSpaceViewModel.PopupAddDDay();
		}

		private void CanExecute_AddDDay(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ViewModel.WorkSpaceViewModel != null && ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
			{
				e.CanExecute = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportDDay;
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_Update(object sender, ExecutedRoutedEventArgs e)
		{
			// Editing needs exactly one selected real appointment, whose Tag carries the
			// CalendarItem. A Tag that is not a CalendarItem is skipped quietly. CanExecute_Update
			// counts SelectedAppointments (the views), whereas this handler reads
			// SelectedRealAppointments.
			if (ui_CalendarViewCtrl != null && this.ui_CalendarViewCtrl.SelectedRealAppointments.Count == 1)
			{
				CalendarItem item = this.ui_CalendarViewCtrl.SelectedRealAppointments[0].Tag as CalendarItem;
				if (item != null)
					this.ViewModel.WorkSpaceViewModel.PopupEditEvent(item);
			}
		}

		private void CanExecute_Update(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count == 1;
		}

		private void Executed_Delete(object sender, ExecutedRoutedEventArgs e)
		{
			// The false argument is what separates a normal delete from DeleteAll, which passes
			// true. Which items go is decided inside WorkSpaceViewModel.
			this.ViewModel.WorkSpaceViewModel.DelteItems(false);
		}

		private void CanExecute_Delete(object sender, CanExecuteRoutedEventArgs e)
		{
			// In Month view, delete is also enabled when the selected date cell contains
			// appointment views, even if no appointment is selected. If either collection is null,
			// CanExecute keeps its default of false.
			if (this.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				if (this.ui_CalendarViewCtrl.MonthView.GetAppointmentViewInSelectionDate() != null &&
					this.ui_CalendarViewCtrl.SelectedAppointments != null)
				{
					e.CanExecute = this.ui_CalendarViewCtrl.MonthView.GetAppointmentViewInSelectionDate().Count > 0 ||
						this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
				}
			}
			else
			{
				e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
			}
		}

		private void Executed_SaveSelected(object sencer, ExecutedRoutedEventArgs e)
		{
			ObservableCollection<CalendarItem> items = new ObservableCollection<CalendarItem>();
			CalendarItem item;
			foreach (Appointment select in this.ui_CalendarViewCtrl.SelectedRealAppointments)
			{
				// Every selected appointment's Tag must be a CalendarItem, or the Clone call
				// fails. Cloning keeps later edits to the live items from reaching this set.
				item = ((CalendarItem)(select.Tag as CalendarItem).Clone());
				items.Add(item);
			}

			// The container receives the current collection's model name, serial number, code
			// page, per-kind description byte limits, supported fields and support flags, so the
			// cloned items carry the same capability description as their source.
			CalendarItems calendaritems = new CalendarItems();
			calendaritems.Items = items;
			calendaritems.ModelName = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.ModelName;
			calendaritems.SerialNumber = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SerialNumber;
			calendaritems.CodePage = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.CodePage;
			calendaritems.EventDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.EventDiscMaxBytes;
			calendaritems.DDayDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.DDayDiscMaxBytes;
			calendaritems.TodoDiscMaxBytes = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.TodoDiscMaxBytes;
			calendaritems.SupportDataFields = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields;
			calendaritems.SupportTodoType = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType;
			calendaritems.SupportDDayType = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDDayType;

			calendaritems.IsSupportEvent = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportEvent;
			calendaritems.IsSupportTask = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportTask;
			calendaritems.IsSupportDDay = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportDDay;
			calendaritems.IsSupportLunar = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.IsSupportLunar;
		}

		private void CanExecute_SaveSelected(object sender, CanExecuteRoutedEventArgs e)
		{
			// Both branches count SelectedAppointments. Month view adds a null check, and a null
			// collection leaves CanExecute false.
			if (this.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				if (this.ui_CalendarViewCtrl.SelectedAppointments != null)
				{
					e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
				}
			}
			else
			{
				e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
			}
		}

		private void Executed_Copy(object sender, ExecutedRoutedEventArgs e)
		{
			if (_copiedItems != null)
			{
				_copiedItems.Clear();
			}
			// Marking the buffer as a copy makes Paste keep it afterwards, so the same items can
			// be pasted several times.
			_isCut = false;
			foreach (AppointmentView select in ui_CalendarViewCtrl.SelectedAppointments)
			{
				// The buffer stores a clone, not the live item. The clone loses its recurrence
				// (type "0", interval 1), its UniqueID becomes 0 and it is marked unsaved, so a
				// paste creates independent entries.
				CalendarItem clone = (CalendarItem)(select.Appointment.Tag as CalendarItem).Clone();
				clone.RecurrenceType = "0";
				clone.RecurrenceEvery = 1;
				clone.UniqueID = 0;
				clone.IsSaved = false;
				DateTime? startTime = select.StartTime;
				DateTime clone_StartTime = clone.StartTime;
				// When the selected view starts at a different time than the stored item, the
				// clone takes the view's own start and end. For example, an item stored from the
				// 1st 09:00 but selected as a view starting the 8th 09:00 is copied as starting on
				// the 8th.
				if (!startTime.HasValue || startTime.GetValueOrDefault() != clone_StartTime)
				{
					clone.StartTime = select.StartTime.Value;
					clone.EndTime = select.EndTime.Value;
				}
				_copiedItems.Add(clone);
			}
		}

		private void CanExecute_Copy(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				if (this.ui_CalendarViewCtrl.SelectedAppointments != null)
				{
					e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
				}
			}
			else
			{
				e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
			}
		}

		private void Executed_Cut(object sender, ExecutedRoutedEventArgs e)
		{
			if (_copiedItems != null)
			{
				_copiedItems.Clear();
			}
			// Marking the buffer as a cut makes Paste empty it after one paste, because the
			// originals have already been taken out of the calendar.
			_isCut = true;

			foreach (Appointment select in ui_CalendarViewCtrl.SelectedRealAppointments)
			{
				// Unlike Copy, Cut buffers the original objects, with their UniqueID and
				// recurrence unchanged; Paste later clones them and resets recurrence and alarm
				// type.
				_copiedItems.Add(select.Tag as CalendarItem);
				ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items.Remove(select.Tag as CalendarItem);
				this.ui_CalendarViewCtrl.UnSelectAllAppointment();
				// The loop runs backwards so that RemoveAt does not shift indices that are still
				// to be visited. It removes every appointment in CalendarModel whose tag shares
				// the cut item's UniqueID, not only the selected one.
				for (int i = this.ui_CalendarViewCtrl.CalendarModel.Appointments.Count - 1; i >= 0; i--)
				{
					if (((CalendarItem)this.ui_CalendarViewCtrl.CalendarModel.Appointments[i].Tag).UniqueID == ((CalendarItem)select.Tag).UniqueID)
					{
						this.ui_CalendarViewCtrl.CalendarModel.Appointments.RemoveAt(i);
					}
				}
			}
			this.ui_CalendarViewCtrl.ClearSelection();
		}

		private void CanExecute_Cut(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				if (this.ui_CalendarViewCtrl.SelectedAppointments != null)
				{
					e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
				}
			}
			else
			{
				e.CanExecute = this.ui_CalendarViewCtrl.SelectedAppointments.Count > 0;
			}
		}

		private void Executed_Paste(object sender, ExecutedRoutedEventArgs e)
		{
			// Sorting by start, then by end, puts the earliest item at index 0, so the day offset
			// is measured from it.
			_copiedItems.Sort(SortByDate);
			CalendarItems calendarItems = new CalendarItems();
			// Invoked through the command, CanExecute_Paste has already required a non-empty
			// buffer and a DateSelectionStart value. The offset counts whole days between dates
			// only, so times of day are kept. For example, items on the 3rd 09:00 and the 5th
			// 14:00 pasted at the 10th give 7 days, placing them on the 10th 09:00 and the 12th
			// 14:00.
			TimeSpan spgn = this.ui_CalendarViewCtrl.DateSelectionStart.Value.Date - _copiedItems[0].StartTime.Date;
			if (!ui_CalendarViewCtrl.DateSelectionStart.HasValue)
			{
				return;
			}
			foreach (CalendarItem _copiedItem in _copiedItems)
			{
				// Each paste clones again, so the buffer itself is never inserted and can be
				// reused after a copy. Recurrence type and alarm type are both reset to "0".
				CalendarItem cloneItem = _copiedItem.Clone() as CalendarItem;
				cloneItem.StartTime = _copiedItem.StartTime.AddDays(spgn.Days);
				cloneItem.EndTime = _copiedItem.EndTime.AddDays(spgn.Days);
				cloneItem.RecurrenceType = "0";
				cloneItem.AlarmType = "0";
				calendarItems.Items.Add(cloneItem);
			}
			int conflicknum = 0;
			// The shifted clones are merged into CurrentCalendarItems through the workspace view
			// model. The conflict count is passed by reference.
			ViewModel.WorkSpaceViewModel.MergeDatas(calendarItems, ViewModel.WorkSpaceViewModel.CurrentCalendarItems, null, ref conflicknum, false);

			// After a cut the buffer is emptied, which disables Paste until the next Copy or Cut.
			if (_isCut && (_copiedItems != null))
			{
				_copiedItems.Clear();
			}
		}

		private void CanExecute_Paste(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this._copiedItems != null)
			{
				e.CanExecute = this._copiedItems.Count > 0 && ui_CalendarViewCtrl.DateSelectionStart.HasValue;
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_SelectAll(object sender, ExecutedRoutedEventArgs e)
		{
			this.ui_CalendarViewCtrl.SelectAllAppointment();
		}

		private void CanExecute_SelectAll(object sender, CanExecuteRoutedEventArgs e)
		{
			// Select All is enabled only while the active view is not fully selected. Any other
			// view kind leaves CanExecute at its default of false.
			if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				e.CanExecute = !ui_CalendarViewCtrl.MonthView.IsSelectedAll;
			}
			else if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Week)
			{
				e.CanExecute = !ui_CalendarViewCtrl.WeekView.IsSelectedAll;
			}
			else if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Day)
			{
				e.CanExecute = !ui_CalendarViewCtrl.DayView.IsSelectedAll;
			}
		}

		private void Executed_UnSelectAll(object sender, ExecutedRoutedEventArgs e)
		{
			this.ui_CalendarViewCtrl.UnSelectAllAppointment();
		}

		private void CanExecute_UnSelectAll(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Month)
			{
				// This mirrors CanExecute_SelectAll: Unselect All is enabled only once the active
				// view reports that everything is selected.
				e.CanExecute = ui_CalendarViewCtrl.MonthView.IsSelectedAll;
			}
			else if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Week)
			{
				e.CanExecute = ui_CalendarViewCtrl.WeekView.IsSelectedAll;
			}
			else if (ui_CalendarViewCtrl.SelectedView == eCalendarView.Day)
			{
				e.CanExecute = ui_CalendarViewCtrl.DayView.IsSelectedAll;
			}
		}

		private void Executed_DeleteAll(object sender, ExecutedRoutedEventArgs e)
		{
			this.ViewModel.WorkSpaceViewModel.DelteItems(true);
		}

		private void CanExecute_DeleteAll(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.ViewModel.WorkSpaceViewModel != null
				&&
				this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems != null)
			{
				// Delete All needs at least one item in the current collection. An empty
				// collection, or no collection, disables it.
				if (this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items.Count > 0)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			else
			{
				e.CanExecute = false;
			}
		}

		private void Executed_PrintAll(object sender, ExecutedRoutedEventArgs e)
		{
			var itemsCollection = new List<CalendarItem>();
			foreach (CalendarItem item in this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items)
			{
				itemsCollection.Add(item);
			}
			// use Dispatcher for the follow operation, because async thread may effect the calendar control to print the calendar.
			Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					// Without a date selection, the period popup starts from the current date and
					// time for both ends.
					DateTime selectDatestart = this.ui_CalendarViewCtrl.DateSelectionStart ?? DateTime.Now;
					DateTime selectDateend = this.ui_CalendarViewCtrl.DateSelectionEnd ?? DateTime.Now;

					var periodSelectPopup = new PeriodSelectPopup(selectDatestart, selectDateend,
						this.ViewModel.WorkSpaceViewModel.CurrentService.DisplayName, false, false);
					MessageBoxFrame frame = new MessageBoxFrame(periodSelectPopup, Res.SCH_Print_Section);
					periodSelectPopup.SubFrameInstance = frame;
					// IsOk is read as soon as PopupSubFrame returns, so the result depends on this
					// call with the true argument returning only after the popup has closed.
					WidgetEventAgent.PopupSubFrame(this, frame, true);

					if (!periodSelectPopup.IsOk) return;
					var tempItems = new ObservableCollection<CalendarItem>();
					// For a chosen period, GetItemsBetweenDate fills tempItems with the items
					// between the two dates, using CALENDARTYPE_NONE. Otherwise tempItems refers
					// to the live Items collection itself.
					if (periodSelectPopup.IsSelectPeriod)
					{
						DateTime startDate = periodSelectPopup.StartDate;
						DateTime endDate = periodSelectPopup.EndDate;
						CalendarItems items = new CalendarItems();
						this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.GetItemsBetweenDate(startDate, endDate, CalendarEnumType.CALENDARTYPE_NONE, tempItems);
					}
					else
					{
						tempItems = this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.Items;
					}
					PrintPreviewWindow wndDetailedInfo = new PrintPreviewWindow();
					wndDetailedInfo.TableType = EnumTableType.CALENDAR;

					// The preview shows a title column when any supported data field has Subject
					// set, or when the to-do type exists and has Title set.
					if (this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields.FindAll(item => item.SupportDataField.Subject).Count > 0
						 || (this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType != null
						&& this.ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportTodoType.Title))
					{
						wndDetailedInfo.IsSupportTitle = true;
					}

					foreach (CalendarItem wrapperToBePrinted in tempItems)
					{
						wndDetailedInfo.ItemsSource.Add(wrapperToBePrinted);
					}
					SubFrame subFrame = new MessageBoxFrame(wndDetailedInfo, "Print Preview");
					WidgetEventAgent.PopupSubFrame(this, subFrame, true);
				}));
		}

		private void CanExecute_PrintAll(object sender, CanExecuteRoutedEventArgs e)
		{
			// Print is always enabled, even when the calendar has no items.
			e.CanExecute = true;
		}

		#endregion

		#region ViewModel

		private CalendarOutlookCtrlViewModel _viewModel;

		// instance of CalendarOutlookCtrlViewModel.
		public CalendarOutlookCtrlViewModel ViewModel
		{
			get
			{
				// Nothing is cached: every access re-reads DataContext and returns null when it is
				// missing or of another type.
				return this.DataContext as CalendarOutlookCtrlViewModel;
			}
		}

		#endregion

		#region Event handler
		private void ui_CalendarViewCtrl_DateSelectionChanged(object sender, RoutedEventArgs e)
		{
		}

		private void ui_CalendarViewCtrl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void ui_CalendarViewCtrl_AppointmentChanged(object sender, AppointmentChangedRoutedEventArgs e)
		{
			try
			{
				// WPF raises this after the user moves or resizes an appointment. OriginalSource
				// must be an AppointmentView whose Tag is a CalendarItem, otherwise the catch
				// below logs the failure.
				CalendarItem item = ((e.OriginalSource as AppointmentView).Appointment.Tag as CalendarItem);
				Appointment appt = (e.OriginalSource as AppointmentView).Appointment;

				// The start times are compared through their default ToString text. The end times
				// are compared by date text plus hour and minute, so a change of seconds alone at
				// the end does not count as an edit. Unchanged appointments skip the update
				// entirely.
				if ((item.StartTime.ToString().CompareTo(appt.StartTime.ToString()) != 0) ||
					(item.EndTime.Date.ToString().CompareTo(appt.EndTime.Date.ToString()) != 0) ||
					(item.EndTime.Hour != appt.EndTime.Hour) ||
					(item.EndTime.Minute != appt.EndTime.Minute))
				{
					item.IsUpdate = true;
					item.StartTime = appt.StartTime;
					item.EndTime = appt.EndTime;

					// If the new span no longer fits the recurrence interval (see
					// IsValidRecurrence), recurrence is switched off with type "0", interval 0 and
					// flag 0.
					if (!(IsValidRecurrence(item)))
					{
						item.RecurrenceType = "0";
						item.RecurrenceEvery = 0;
						item.RecurrenceFlag = 0;
					}
					// For recurrence types "1" through "5" with expire type "0", an expiry date
					// earlier than the new end date is pushed to the end date. For example, moving
					// the end to the 20th with an expiry on the 15th sets the expiry to the 20th.
					if (item.RecurrenceType == "1" || item.RecurrenceType == "2" || item.RecurrenceType == "3"
						|| item.RecurrenceType == "4" || item.RecurrenceType == "5")
					{
						if (item.RecurrenceExpireType == "0")
						{
							bool bResult = DateTimeCompare(item.EndTime.Date, item.RecurrenceExpireDate.Date);
							if (bResult == false)
							{
								item.RecurrenceExpireDate = item.EndTime.Date;
							}
						}
					}
					// DoUpdating is held false only while UpdateItem runs and is set back to true
					// afterwards.
					ViewModel.DoUpdating = false;
					this.ViewModel.WorkSpaceViewModel.UpdateItem(item);
					ViewModel.DoUpdating = true;

					item.IsUpdate = false;
					// The appointment is refreshed from the updated item so that the view reflects
					// any recurrence or expiry changes made above.
					this.ViewModel.WorkSpaceViewModel.ConvertCalendarItem2Appointment(appt, item);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged at critical level and not rethrown, so a failed edit
				// leaves the view showing the moved appointment.
				CalleVex.Common.Util.OBRARENLogger.Log(string.Format("[Calendar] msg : {0} {1}", ex.Message, ex.StackTrace), LOG_LEVEL.CRITICAL);
			}
		}

		private void ui_CalendarViewCtrl_CountChanged(object sender, CountChangedEventArgs e)
		{
		}

		private void DayView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only a double-click on the empty hour panel opens the generic add popup and marks
			// the event handled. Double-clicks from other sources are left to the other handlers.
			if (e.OriginalSource is HourViewPanel)
			{
				this.ViewModel.WorkSpaceViewModel.PopupAll(CalendarEnumType.CALENDARTYPE_NONE);
				e.Handled = true;
			}
		}
		private void WeekView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is HourViewPanel)
			{
				this.ViewModel.WorkSpaceViewModel.PopupAll(CalendarEnumType.CALENDARTYPE_NONE);
				e.Handled = true;
			}

		}
		private void MonthView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is MonthWeekPart)
			{
				this.ViewModel.WorkSpaceViewModel.PopupAll(CalendarEnumType.CALENDARTYPE_NONE);
			}

			// Unlike the day and week handlers, the month handler marks every double-click as
			// handled, including those that did not open the popup.
			e.Handled = true;
		}

		private void ui_CalendarViewCtrl_AppointmentDoubleClicked(object sender, AppointmentChangedRoutedEventArgs e)
		{
			AppointmentView view = e.OriginalSource as AppointmentView;
			if (view != null)
			{
				CalendarItem item = view.Appointment.Tag as CalendarItem;
				if (item != null)
				{
					// Double-clicking an appointment opens its editor, the same path as the Edit
					// command. Appointments whose Tag is not a CalendarItem are ignored.
					this.ViewModel.WorkSpaceViewModel.PopupEditEvent(item);
				}
			}
			e.Handled = true;
		}

		private void ui_CalendarViewCtrl_SelectedViewChanged(object sender, RoutedEventArgs e)
		{
			// always not update Currentdate by wpfSchedule's operation,due to many RefreshView Operation.
		}

		private void ui_CalendarViewCtrl_UserDateChanged(object sender, RoutedEventArgs e)
		{
			// After the user navigates to another date, the selection is cleared and the navigator
			// date is synced back to the workspace view model.
			ui_CalendarViewCtrl.UnSelectAllAppointment();
			this.ViewModel.WorkSpaceViewModel.SetNavigatorDate();
		}
		#endregion

		#region additional methods

		private void AddCalendarItem2OutlookView(CalendarItem item)
		{
			// The converted appointment is drawn with blue text. UpdateLayout forces a synchronous
			// measure and arrange, so the new appointment is laid out immediately.
			Appointment itemMonth = this.ViewModel.WorkSpaceViewModel.ConvertCalendarItem2Appointment(item);
			itemMonth.TextColor = Brushes.Blue;
			this.ViewModel.CalendarModel.Appointments.Add(itemMonth);
			this.ui_CalendarViewCtrl.UpdateLayout();
		}

		private int SortByDate(CalendarItem item1, CalendarItem item2)
		{
			// This comparison is used by List.Sort. A null on either side counts as equal, and
			// ties on start time are broken by end time. For example, two items starting at 09:00
			// and ending at 10:00 and 11:00 sort with the 10:00 one first.
			if (item1 == null || item2 == null)
			{
				return 0;
			}
			int result = 0;
			result = item1.StartTime.CompareTo(item2.StartTime);
			if (result == 0)
			{
				result = item1.EndTime.CompareTo(item2.EndTime);
			}
			return result;
		}

		/// <summary>
		/// Initialize calendar view control
		/// </summary>
		private void InitCalendarView()
		{
			// The order matters: CreateContextMenuCommands must run before ComposeContextMenu,
			// because the menu items read the static command fields that it assigns.
			ui_CalendarViewCtrl.UserDateChanged += ui_CalendarViewCtrl_UserDateChanged;
			ui_CalendarViewCtrl.SelectedViewChanged += ui_CalendarViewCtrl_SelectedViewChanged;
			ui_CalendarViewCtrl.AppointmentDoubleClicked += ui_CalendarViewCtrl_AppointmentDoubleClicked;
			ui_CalendarViewCtrl.MonthView.MouseDoubleClick += MonthView_MouseDoubleClick;
			ui_CalendarViewCtrl.WeekView.MouseDoubleClick += WeekView_MouseDoubleClick;
			ui_CalendarViewCtrl.DayView.MouseDoubleClick += DayView_MouseDoubleClick;

			CreateContextMenuCommands();

			// A single ContextMenu instance is shared by the month, week and day views, and its
			// items take their enabled state from the CanExecute handlers bound on this control.
			ContextMenu composedContextMenu = ComposeContextMenu();
			ui_CalendarViewCtrl.MonthView.CalendarContextMenu = composedContextMenu;
			ui_CalendarViewCtrl.WeekView.CalendarContextMenu = composedContextMenu;
			ui_CalendarViewCtrl.DayView.CalendarContextMenu = composedContextMenu;

			ui_CalendarViewCtrl.CountChanged += ui_CalendarViewCtrl_CountChanged;

			ui_CalendarViewCtrl.AppointmentChanged += ui_CalendarViewCtrl_AppointmentChanged;

			// The schedule control's own reminder dialog is switched off.
			ui_CalendarViewCtrl.AutoPopupReminderDialog = false;

			ui_CalendarViewCtrl.PreviewMouseDown += ui_CalendarViewCtrl_PreviewMouseDown;
			ui_CalendarViewCtrl.DateSelectionChanged += ui_CalendarViewCtrl_DateSelectionChanged;

			this.PreviewMouseWheel += CalendarOutlookCtrl_PreviewMouseWheel;

			// This runs after all handlers are attached, so the navigator date and the count
			// fields reflect the view as first shown.
			this.ViewModel.WorkSpaceViewModel.SetNavigatorDate();
			this.ViewModel.WorkSpaceViewModel.RefreshCountFields();
		}

		private void CalendarOutlookCtrl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Wheel scrolling is handled only in Month view. The range moves by a week: wheel down
			// (negative Delta) goes forward 7 days and wheel up goes back 7 days. Start and end
			// move together, so a 1st–35th range becomes 8th–42nd and keeps its length.
			if (this.ui_CalendarViewCtrl.SelectedView != eCalendarView.Month)
				return;
			this.ui_CalendarViewCtrl.UnSelectAllAppointment();
			if (e.Delta < 0)
			{
				this.ui_CalendarViewCtrl.MonthViewStartDate = this.ui_CalendarViewCtrl.MonthViewStartDate.AddDays(7);
				this.ui_CalendarViewCtrl.MonthViewEndDate = this.ui_CalendarViewCtrl.MonthViewEndDate.AddDays(7);
			}
			else
			{
				this.ui_CalendarViewCtrl.MonthViewStartDate = this.ui_CalendarViewCtrl.MonthViewStartDate.AddDays(-7);
				this.ui_CalendarViewCtrl.MonthViewEndDate = this.ui_CalendarViewCtrl.MonthViewEndDate.AddDays(-7);
			}
			this.ViewModel.WorkSpaceViewModel.SetNavigatorDate();
		}

		private void DeInitCalendarView()
		{
			// This undoes InitCalendarView, disposes the schedule control and clears the field.
			// Exceptions are logged and not rethrown.
			try
			{

				ui_CalendarViewCtrl.DateSelectionChanged -= ui_CalendarViewCtrl_DateSelectionChanged;
				ui_CalendarViewCtrl.UserDateChanged -= ui_CalendarViewCtrl_UserDateChanged;
				ui_CalendarViewCtrl.SelectedViewChanged -= ui_CalendarViewCtrl_SelectedViewChanged;
				if (this.ui_CalendarViewCtrl.MonthView != null)
				{
					ui_CalendarViewCtrl.MonthView.MouseDoubleClick -= MonthView_MouseDoubleClick;
				}
				if (this.ui_CalendarViewCtrl.WeekView != null)
				{
					ui_CalendarViewCtrl.WeekView.MouseDoubleClick -= WeekView_MouseDoubleClick;
				}
				if (this.ui_CalendarViewCtrl.DayView != null)
				{
					ui_CalendarViewCtrl.DayView.MouseDoubleClick -= WeekView_MouseDoubleClick;
				}
				ui_CalendarViewCtrl.CountChanged -= ui_CalendarViewCtrl_CountChanged;
				ui_CalendarViewCtrl.AppointmentDoubleClicked -= ui_CalendarViewCtrl_AppointmentDoubleClicked;
				ui_CalendarViewCtrl.AppointmentChanged -= ui_CalendarViewCtrl_AppointmentChanged;
				ui_CalendarViewCtrl.Dispose();
				this.PreviewMouseWheel -= CalendarOutlookCtrl_PreviewMouseWheel;
				// After this point ui_CalendarViewCtrl is null, so no handler in this class that
				// reads it can run afterwards.
				ui_CalendarViewCtrl = null;
			}
			catch (Exception ex)
			{
				OBRARENLogger.Log(ex.Message + ex.StackTrace);
			}
		}

		private void CreateContextMenuCommands()
		{
			// Each command's display text comes from Res. Because the bindings are added to this
			// control's CommandBindings, the commands and their key gestures take effect only
			// while focus is within this control.
			AddEventCommand = new RoutedUICommand(Res.SCH_Event_add_event, "AddEvent", typeof(CalendarOutlookCtrl));
			AddAnniversaryCommand = new RoutedUICommand(Res.SCH_Event_add_anniversary, "AddAnniversary",
				typeof(CalendarOutlookCtrl));
			AddTodoCommand = new RoutedUICommand(Res.SCH_ToDo_add_todo, "AddTodo", typeof(CalendarOutlookCtrl));
			AddDDayCommand = new RoutedUICommand(Res.SCH_Tooltip_AddDDay, "AddDDay", typeof(CalendarOutlookCtrl));

			UpdateCommand = new RoutedUICommand(Res.CMN_Edit, "Edit", typeof(CalendarOutlookCtrl));

			// Key gestures are defined only for Delete, Ctrl+C, Ctrl+X, Ctrl+V and Ctrl+A. The
			// add, edit, unselect, delete-all and print commands are reachable through the menu
			// alone.
			InputGestureCollection deleteGestures = new InputGestureCollection();
			deleteGestures.Add(new KeyGesture(Key.Delete));
			DeleteCommand = new RoutedUICommand(Res.SCH_Tooltip_Delete, "Delete", typeof(CalendarOutlookCtrl), deleteGestures);


			InputGestureCollection copyGestures = new InputGestureCollection();
			copyGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
			CopyCommand = new RoutedUICommand(Res.CMN_Copy, "Copy", typeof(CalendarOutlookCtrl), copyGestures);

			InputGestureCollection cutGestures = new InputGestureCollection();
			cutGestures.Add(new KeyGesture(Key.X, ModifierKeys.Control));
			CutCommand = new RoutedUICommand(Res.MEM_MainWnd_Cut, "Cut", typeof(CalendarOutlookCtrl), cutGestures);

			InputGestureCollection pasteGestures = new InputGestureCollection();
			pasteGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control));
			PasteCommand = new RoutedUICommand(Res.TAB_CMenu_Paste, "Paste", typeof(CalendarOutlookCtrl), pasteGestures);

			InputGestureCollection selectAllGestures = new InputGestureCollection();
			selectAllGestures.Add(new KeyGesture(Key.A, ModifierKeys.Control));
			SelectAllCommand = new RoutedUICommand(Res.CTM_SelectAll, "SelectAll", typeof(CalendarOutlookCtrl), selectAllGestures);

			UnSelectAllCommand = new RoutedUICommand(Res.CTM_SelectAllCancel, "UnSelectAll",
				typeof(CalendarOutlookCtrl));

			DeleteAllCommand = new RoutedUICommand(Res.CMN_DeleteAll, "DeleteAll", typeof(CalendarOutlookCtrl));
			PrintAllCommand = new RoutedUICommand(Res.CMN_Print, "PrintAll", typeof(CalendarOutlookCtrl));

			// The bindings are created last, after every command field holds its new instance.
			BindingContextMenuCommands();
		}

		private ContextMenu ComposeContextMenu()
		{
			// No menu item sets a Header, because a WPF MenuItem takes its header text from the
			// RoutedUICommand's Text when Command is set. The separators group the menu into
			// add/edit/delete, clipboard, selection and print.
			ContextMenu menu = new ContextMenu();

			MenuItem addEventMenuItem = new MenuItem();
			addEventMenuItem.Command = AddEventCommand;
			menu.Items.Add(addEventMenuItem);

			MenuItem addAnniversaryMenuItem = new MenuItem();
			addAnniversaryMenuItem.Command = AddAnniversaryCommand;
			menu.Items.Add(addAnniversaryMenuItem);

			MenuItem addDDayMenuItem = new MenuItem();
			addDDayMenuItem.Command = AddDDayCommand;
			menu.Items.Add(addDDayMenuItem);

			MenuItem addTodoMenuItem = new MenuItem();
			addTodoMenuItem.Command = AddTodoCommand;
			menu.Items.Add(addTodoMenuItem);

			MenuItem edit = new MenuItem();
			edit.Command = UpdateCommand;
			menu.Items.Add(edit);

			MenuItem delete = new MenuItem();
			delete.Command = DeleteCommand;
			menu.Items.Add(delete);

			Separator sep1 = new Separator();
			menu.Items.Add(sep1);

			MenuItem copy = new MenuItem();
			copy.Command = CopyCommand;
			menu.Items.Add(copy);

			MenuItem cut = new MenuItem();
			cut.Command = CutCommand;
			menu.Items.Add(cut);

			MenuItem paste = new MenuItem();
			paste.Command = PasteCommand;
			menu.Items.Add(paste);

			Separator sep2 = new Separator();
			menu.Items.Add(sep2);

			MenuItem selectAll = new MenuItem();
			selectAll.Command = SelectAllCommand;
			menu.Items.Add(selectAll);

			MenuItem unSelectAll = new MenuItem();
			unSelectAll.Command = UnSelectAllCommand;
			menu.Items.Add(unSelectAll);

			MenuItem deleteAll = new MenuItem();
			deleteAll.Command = DeleteAllCommand;
			menu.Items.Add(deleteAll);

			Separator sep3 = new Separator();
			menu.Items.Add(sep3);

			MenuItem printAll = new MenuItem();
			printAll.Command = PrintAllCommand;
			menu.Items.Add(printAll);
			return menu;
		}

		private void BindingContextMenuCommands()
		{
			// Each binding links a command to its Executed and CanExecute handlers. Adding the
			// binding to this control is what lets the menu items, which share that command, route
			// to these handlers.
			AddEventCommandBinding = new CommandBinding(AddEventCommand, Executed_AddEvent, CanExecute_AddEvent);
			CommandBindings.Add(AddEventCommandBinding);

			AddAnniversaryCommandBinding = new CommandBinding(AddAnniversaryCommand, Executed_AddAnniversary,
				CanExecute_AddAnniversary);
			CommandBindings.Add(AddAnniversaryCommandBinding);

			AddTodoCommandBinding = new CommandBinding(AddTodoCommand, Executed_AddTodo, CanExecute_AddTodo);
			CommandBindings.Add(AddTodoCommandBinding);

			AddDDayCommandBinding = new CommandBinding(AddDDayCommand, Executed_AddDDay, CanExecute_AddDDay);
			CommandBindings.Add(AddDDayCommandBinding);

			UpdateCommandBinding = new CommandBinding(UpdateCommand, Executed_Update, CanExecute_Update);
			CommandBindings.Add(UpdateCommandBinding);

			DeleteCommandBinding = new CommandBinding(DeleteCommand, Executed_Delete, CanExecute_Delete);
			CommandBindings.Add(DeleteCommandBinding);

			CopyCommandBinding = new CommandBinding(CopyCommand, Executed_Copy, CanExecute_Copy);
			CommandBindings.Add(CopyCommandBinding);

			CutCommandBinding = new CommandBinding(CutCommand, Executed_Cut, CanExecute_Cut);
			CommandBindings.Add(CutCommandBinding);

			PasteCommandBinding = new CommandBinding(PasteCommand, Executed_Paste, CanExecute_Paste);
			CommandBindings.Add(PasteCommandBinding);

			SelectAllCommandBinding = new CommandBinding(SelectAllCommand, Executed_SelectAll, CanExecute_SelectAll);
			CommandBindings.Add(SelectAllCommandBinding);

			UnSelectAllCommandBinding = new CommandBinding(UnSelectAllCommand, Executed_UnSelectAll,
				CanExecute_UnSelectAll);
			CommandBindings.Add(UnSelectAllCommandBinding);

			DeleteAllCommandBinding = new CommandBinding(DeleteAllCommand, Executed_DeleteAll, CanExecute_DeleteAll);
			CommandBindings.Add(DeleteAllCommandBinding);

			PrintAllCommandBinding = new CommandBinding(PrintAllCommand, Executed_PrintAll, CanExecute_PrintAll);
			CommandBindings.Add(PrintAllCommandBinding);
		}

		public void ComposeAlarmTimeTypeB(CalendarItem item)
		{
			// The first supported data field is the fallback, so SupportDataFields must not be
			// empty.
			SupportDataFieldWrapper emType = ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields[0];

			int type = 0;
			foreach (var datafild in ViewModel.WorkSpaceViewModel.CurrentCalendarItems.SupportDataFields)
			{
				type = 0;
				// item.Type is parsed as an integer and matched against each field's TypeValue. A
				// value that fails to parse gives 0.
				int.TryParse(item.Type, out type);
				if (datafild.TypeValue == ((ScheduleEnumType)type))
				{
					emType = datafild;
					break;
				}
			}

			if (emType.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AlarmTimeTypeB)
			{
				// A target time of exactly midnight leaves the item unchanged.
				if (!(item.AlarmTargetDate.Hour == 0 && item.AlarmTargetDate.Minute == 0))
				{
					// The target is built from the item's start date combined with the alarm's
					// time of day, then moved back by AlarmMinutes days when AlarmType is "Day",
					// or by AlarmMinutes weeks otherwise. For example, a start on the 10th, an
					// alarm at 08:30, type "Day" and AlarmMinutes 2 give the 8th 08:30.
					DateTime tageDate = new DateTime(item.StartTime.Year
						, item.StartTime.Month,
						item.StartTime.Day,
						item.AlarmTargetDate.Hour,
						item.AlarmTargetDate.Minute,
						item.AlarmTargetDate.Second);
					item.AlarmTargetDate = tageDate.AddDays(-(item.AlarmType == "Day"
						? item.AlarmMinutes
						: (item.AlarmMinutes * 7)));
					item.AlarmType = "Target";
				}
			}
		}

		#endregion

		private bool DateTimeCompare(DateTime date1, DateTime date2)
		{
			// The two comparisons are equivalent, so the result is true exactly when date1 is on
			// or before date2. For example, the 15th against the 20th gives true, and the 20th
			// against the 15th gives false.
			if (DateTime.Compare(date1, date2) <= 0 && DateTime.Compare(date2, date1) >= 0)
				return true;
			return false;
		}

		private bool IsValidRecurrence(CalendarItem item)
		{
			TimeSpan spanDate;
			// The span counts calendar days inclusively, from the start date to the day after the
			// end date. For example, a start on the 1st and an end on the 3rd at 10:00 give 4th
			// minus 1st, which is 3 days.
			var ritemDate = item.EndTime.AddDays(1);
			spanDate = ritemDate.Date - item.StartTime.Date;
			int dateLastDays = spanDate.Days;
			if (item.RecurrenceType == "1")
			{
				// For type "1" the item stays valid while RecurrenceEvery is at least the span, so
				// a 3-day item needs an interval of 3 or more.
				if (item.RecurrenceEvery < dateLastDays) return false;
				return true;
			}
			else if (item.RecurrenceType == "2")
			{
				// For type "2" the interval is multiplied by 7 before the comparison, so an
				// interval of 1 allows spans of up to 7 days.
				if ((item.RecurrenceEvery * 7) < dateLastDays) return false;
				return true;
			}
			else if (item.RecurrenceType == "3"
				|| item.RecurrenceType == "4")
			{
				// Types "3" and "4" allow spans of up to 28 days, types "5" and "6" allow up to
				// 365, and any other type is always treated as valid.
				if (28 < dateLastDays) return false;
				return true;
			}
			else if (item.RecurrenceType == "5"
				|| item.RecurrenceType == "6")
			{
				if (365 < dateLastDays) return false;
				return true;
			}
			return true;
		}
	}//End of class declaration
}//End of namespace declaration
