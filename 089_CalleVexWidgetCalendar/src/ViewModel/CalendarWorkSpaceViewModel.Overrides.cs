/*
 * Tracks the user's edits to the current calendar collection and mirrors each one into the
 * calendar view and the list view. A CollectionChanged handler turns every add, replace, remove or
 * reset into entries in the collection's Added, Updated and Deleted logs. RefreshContent installs
 * a clone of the incoming data, empties the log and attaches the handler. ApplyChange detaches the
 * handler before the data goes to the service or to the save dialog. MergeDatas snapshots the
 * items and the log, asks for a sync account where one is needed, runs the duplicate check and
 * tests per-type capacity limits. If a limit is exceeded, it restores the snapshot and returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows;
using DevComponents.WpfSchedule;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.Helper;
using CalleVex.Widget.Calendar.Popup;
using CalleVex.Widget.Calendar.View;
using Microsoft.Win32;

namespace CalleVex.Widget.Calendar.ViewModel
{
	public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
	{
		/// <summary>
		/// Gets or sets a value indicating whether this instance is data changed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is data changed; otherwise, <c>false</c>.
		/// </value>
		public override bool IsDataChanged
		{
			// The value comes from the current collection's change log, not from _isDataChanged.
			// With no collection loaded, it is false.
			get
			{
				if (CurrentCalendarItems != null)
				{
					return CurrentCalendarItems.IsChangedLog();
				}
				return false;
			}

			set
			{
				// Setting false empties all three log lists, so a later save has nothing pending.
				// Setting true only stores the field and raises the notification; no log entry is
				// added.
				if (value == false && CurrentCalendarItems != null && CurrentCalendarItems.ChangeLog != null)
				{
                    CurrentCalendarItems.ChangeLog.Added.Clear();
                    CurrentCalendarItems.ChangeLog.Deleted.Clear();
                    CurrentCalendarItems.ChangeLog.Updated.Clear();
				}

				_isDataChanged = value;
				OnPropertyChanged("IsDataChanged");
			}
		}

		/// <summary>
		/// Plain notifying flag. SaveExternalDataAsFileDialog resets it to false before it opens
		/// any dialog.
		/// </summary>
		public bool IsChangeStatus
		{
			get { return _IsChangeStatus; }
			set
			{
				_IsChangeStatus = value;
				OnPropertyChanged("IsChangeStatus");
			}
		}

		/// <summary>
		/// Pops up outlook.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <returns></returns>
		public override bool PopupOutLook(IService service)
		{
			// The popup is built on the connection of the service that is current now. The service
			// passed in becomes current, and a reload is requested, only if the popup reports an
			// OK close.
			SubFrame messageBoxFrame = null;
			OutlookApptSyncPopup popup = new OutlookApptSyncPopup(CurrentService.DeviceConnection, "", false);
			messageBoxFrame = new MessageBoxFrame(popup, Res.DSW_DeviceEasyStartPhoneBookOutlookSync);

			popup.SubFrameInstance = messageBoxFrame;

			// The popup is reachable through _syncAppPopup only while it is shown. The field is
			// cleared afterwards on both the OK and the cancel path.
			_syncAppPopup = popup;

			WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, messageBoxFrame, true);

			// OKClose is read right after PopupSubFrame returns. The method returns true whether
			// the user confirmed or not.
			if (popup.OKClose == true)
			{
				CurrentService = service;
				DeviceDataProvider tmpProvider = CurrentService.DataProvider as DeviceDataProvider;
				// SkipRequestOnce is set on the provider before RequestLoadData is called. The
				// as-cast expects the new service's provider to be a DeviceDataProvider.
				tmpProvider.SkipRequestOnce = true;
				CurrentService.RequestLoadData();
			}

			_syncAppPopup = null;
			return true;
		}


		/// <summary>
		/// Dialogs of file save
		/// </summary>
		/// <param name="defaultFileName">Default name</param>
		/// <param name="modelName">ModelName</param>
		/// <returns>Save Status</returns>
		public override bool SaveAsFileDialog( string defaultFileName, string modelName )
		{
			return SaveFileDialogPopup(this.CurrentCalendarItems, defaultFileName, modelName);
		}

		/// <summary>
		/// Saving dates treatment for files of specified
		/// </summary>
		/// <param name="defaultFileName">Default name</param>
		/// <param name="modelName">ModelName</param>
		/// <param name="saveItems">Save date</param>
		public override bool SaveExternalDataAsFileDialog( string defaultFileName, string modelName, object saveItems )
		{
			// If saveItems is not a CalendarItems, no dialog opens and false is returned. The
			// folder path and IsChangeStatus are still reset first.
			CalendarItems saveData = saveItems as CalendarItems;

            this._outFolderPath = "";

			//Save Status
            this.IsChangeStatus = false;

			// The defaultFileName argument is discarded and replaced by a name taken from the
			// current service.
			defaultFileName = GetDefaultFileNameOfCurrentService();

			return (saveData !=null)? SaveFileDialogPopup(saveData, defaultFileName, modelName): false;
		}
        
		protected override object GetContentData()
		{
			if (CurrentCalendarItems != null)
				return CurrentCalendarItems;
			else
				return null;
		}

		/// <summary>
		/// Callers of the base signature get the device-sending behaviour, which empties and
		/// possibly restores the current log.
		/// </summary>
		public override object MergeDatas(object srcData, object dstData, IPimsProfile deviceprofile, ref int number)
		{
			return MergeDatas(srcData, dstData, deviceprofile, ref number, true);
		}
		/// <summary>
		/// Returns null when the account prompt is cancelled or when a capacity limit is exceeded;
		/// in both cases, nothing is merged. Otherwise it returns the duplicate-checked data and
		/// sets number to the total count of its Added, Updated and Deleted entries.
		/// </summary>
		public object MergeDatas(object srcData, object dstData, IPimsProfile deviceprofile, ref int number, bool isSendToDevice)
		{
			// Copies of the current items and log are taken first, so either early-exit path can
			// put the collection back exactly as it was.
			List<CalendarItem> sourceList = new List<CalendarItem>();
			List<CalendarItem> originalLogAdded = new List<CalendarItem>();
			List<CalendarItem> originalLogChanged = new List<CalendarItem>();
			List<CalendarItem> originalLogDeleted = new List<CalendarItem>();
			bool originalPasswordChanged = false;
			
			CalendarItems destData = dstData as CalendarItems;

			// Capture Old Status.
			foreach (CalendarItem item in this.CurrentCalendarItems.Items)
			{
				sourceList.Add(item);
			}

			if (this.CurrentCalendarItems.ChangeLog != null)
			{
				foreach (CalendarItem changed in this.CurrentCalendarItems.ChangeLog.Added)
				{
					originalLogAdded.Add(changed);
				}

				foreach (CalendarItem changed in this.CurrentCalendarItems.ChangeLog.Updated)
				{
					originalLogChanged.Add(changed);
				}

				foreach (CalendarItem changed in this.CurrentCalendarItems.ChangeLog.Deleted)
				{
					originalLogDeleted.Add(changed);
				}

				originalPasswordChanged = this.CurrentCalendarItems.ChangeLog.IsChangedPassword;
			}


            // The current log is emptied before the merge. The cancel path below refills it from
            // the snapshot only under the same isSendToDevice condition, so the two branches stay
            // paired.
            if (isSendToDevice)
            {
                this.CurrentCalendarItems.ChangeLog.Added.Clear();
                this.CurrentCalendarItems.ChangeLog.Deleted.Clear();
                this.CurrentCalendarItems.ChangeLog.Updated.Clear();
            }

			// When both sides support multiple accounts, index becomes the position of the first
			// destination account whose name matches any source account. That position preselects
			// the popup entry. Example: destination [A, B, C] and source [C] gives tmp 0, 1, 2, so
			// index is 2. With no match, or a single-account source, index stays -1 and there is
			// no preselection.
			if (((CalendarItems)dstData).IsSupportMultiAccount)
			{
				int index = -1;
				if (((CalendarItems)srcData).IsSupportMultiAccount)
				{
					int tmp = 0;
					foreach (SyncAccountInfo account in ((CalendarItems)dstData).AccountList)
					{
						foreach (SyncAccountInfo account2 in ((CalendarItems)srcData).AccountList)
						{
							if (account.Name == account2.Name)
							{
								index = tmp;
								break;
							}
						}
						if (index >= 0)
							break;
						tmp++;
					}
				}

                SyncAccountInfo selectSyncAccount = null;
                
                if (index == -1)
					selectSyncAccount = SelectSyncAccountPopup.PopupWindow(CalendarWidget.MainView, ((CalendarItems)dstData).AccountList);
				else
					selectSyncAccount = SelectSyncAccountPopup.PopupWindow(CalendarWidget.MainView, ((CalendarItems)dstData).AccountList, index);

				// The chosen account name is stamped onto every source item. A null result means
				// the prompt was cancelled: the log is restored and null is returned.
				if (selectSyncAccount != null)
				{
					foreach (CalendarItem item in ((CalendarItems)srcData).Items)
					{
						item.SyncAccountName = selectSyncAccount.Name;
					}
				}
                else 
                {
                    if (isSendToDevice)
                    {
                        this.CurrentCalendarItems.ChangeLog.Added.AddRange(originalLogAdded);
                        this.CurrentCalendarItems.ChangeLog.Deleted.AddRange(originalLogDeleted);
                        this.CurrentCalendarItems.ChangeLog.Updated.AddRange(originalLogChanged);
                    }
                    return null;
                }
			}

			// A null result skips every capacity check. The method then falls through and returns
			// null after the notification.
			object dupCheckedData = CheckDuplicate((CalendarItems)srcData, (CalendarItems)dstData, isSendToDevice);

            if (((CalendarItems)dupCheckedData) != null)
			{
				eOverFlowTypes OverFlowTypes = eOverFlowTypes.None;

				// An EventMaxCount above -1 is one overall schedule limit, where 0 means
				// unlimited. Otherwise the limits are read per supported data field.
				if (destData.EventMaxCount > -1)
				{
                    if (destData.EventMaxCount != 0 && ((CalendarItems)dupCheckedData).GetEventCount() > destData.EventMaxCount)
                    {
                        OverFlowTypes |= eOverFlowTypes.Appointment;
                    }
				}
                else
                {
                    // Each field is counted in turn, and the loop stops at the first field over
                    // its limit. An Anniversary field sets the Anniversary flag; any other field
                    // sets Appointment. Example: a field with MaxCount 50 and 51 matching items
                    // raises a flag. With no supported fields, the loop body never runs and no
                    // item is retyped.
                    for( int i = 0; i < destData.SupportDataFields.Count; )
		            {
                        int count = 0;

						foreach (CalendarItem item in ((CalendarItems)dupCheckedData).Items)
						{
                            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                            {
                                // A schedule item whose Type matches none of the destination's
                                // fields is rewritten, in place, to the first field's type before
                                // counting. This mutates the merged items themselves.
                                if (destData.SupportDataFields.FindAll(delegate(SupportDataFieldWrapper tempItem) { return ((int)tempItem.TypeValue).ToString() == item.Type; }).Count == 0)
                                {
                                    item.Type = ((int)destData.SupportDataFields[0].TypeValue).ToString();
                                }                                    
                            }

                            if (item.Type == ((int)destData.SupportDataFields[i].TypeValue).ToString())
		                    {
		                        count++;
		                    }
		                }

		                if (destData.SupportDataFields[i].SupportDataField.MaxCount != 0 && count > destData.SupportDataFields[i].SupportDataField.MaxCount)
		                {
							if (destData.SupportDataFields[i].TypeValue == ScheduleEnumType.Anniversary)
							{
								OverFlowTypes |= eOverFlowTypes.Anniversary;
								break;
							}
							else
							{
								OverFlowTypes |= eOverFlowTypes.Appointment;
								break;
							}
                        }

		                i++;
		            }
                }
				
				// To-do and D-day limits are checked only for a device that supports those types.
				// A limit of 0 means no limit.
				int maxCountTodo = GetMaxCount(destData, null, CalendarEnumType.CALENDARTYPE_TODO);
				int maxCountDDay = GetMaxCount(destData, null, CalendarEnumType.CALENDARTYPE_DDAY);

				if (IsDevice)
				{
					if( destData.IsSupportDDay == true && maxCountDDay != 0 && ((CalendarItems)dupCheckedData).GetTypeCount(CalendarEnumType.CALENDARTYPE_DDAY) > maxCountDDay )
						OverFlowTypes |= eOverFlowTypes.DDay;

					if (destData.IsSupportTask == true && maxCountTodo != 0 && ((CalendarItems)dupCheckedData).GetTypeCount(CalendarEnumType.CALENDARTYPE_TODO) > maxCountTodo)
						OverFlowTypes |= eOverFlowTypes.Todo;
				}
								
				// On overflow, a notice is shown, the merged items are cleared and the snapshot is
				// put back. Null is returned so the caller applies nothing.
				if (OverFlowTypes != CalleVex.Widget.Calendar.Popup.eOverFlowTypes.None)
				{
                    OverflowPopup popup = new OverflowPopup(this.CurrentService.DisplayName, OverFlowTypes, this.CurrentService.DeviceProfileForApp, ePIMSAppType.Calendar, false);

					SubFrame messageBoxFrame = new MessageBoxFrame(popup, Res.CDB_NOTICE_TITLE);

					popup.SubFrameInstance = messageBoxFrame;

					WidgetEventAgent.PopupSubFrame(CalendarWidget.MainView, messageBoxFrame, true);

                    ((CalendarItems)dupCheckedData).Items.Clear();

                    // The handler is detached while the snapshot items are re-added, so they are
                    // not logged as new additions. The two views are updated directly instead.
                    CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
                    foreach (CalendarItem item in sourceList)
					{
						CurrentCalendarItems.Items.Add(item);
						ContentCalendalViewModel.AddCalendarItem2OutlookViewByColor(item);
						ContentListViewModel.ItemsSource.Add(item);
					}
                    CurrentCalendarItems.Items.CollectionChanged += CurrentCalendarItems_CollectionChanged;

					((CalendarItems)dupCheckedData).ChangeLog.Added        = originalLogAdded;
					((CalendarItems)dupCheckedData).ChangeLog.Deleted      = originalLogDeleted;
					((CalendarItems)dupCheckedData).ChangeLog.Updated      = originalLogChanged;
					((CalendarItems)dupCheckedData).ChangeLog.IsChangedPassword = originalPasswordChanged;

					// Counts and IsDataChanged are refreshed because the visible collection was
					// rebuilt outside the handler.
					RefreshCountFields();
					OnPropertyChanged("IsDataChanged");
					return null;
				}
				else
				{
					// Example: 3 added, 1 updated and 0 deleted entries give number = 4.
					number = ((CalendarItems)dupCheckedData as CalendarItems).ChangeLog.Added.Count + ((CalendarItems)dupCheckedData as CalendarItems).ChangeLog.Updated.Count + ((CalendarItems)dupCheckedData as CalendarItems).ChangeLog.Deleted.Count;
				}
			}

			OnPropertyChanged("IsDataChanged");
			return dupCheckedData;
		}

		/// <summary>
		/// Refreshes the content.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		public override bool RefreshContent(object data)
		{
			// Delegates with forceToCreateContentViewModel false. That flag is not read in the
			// overload shown.
			return RefreshContent(data, false);
		}

		public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
		{
			try
			{
                // The workspace edits a clone, never the caller's object. False is returned only
                // when the clone is not a CalendarItems. Any exception in this block is logged,
                // and true is returned.
                var clone = (data as CalendarItems).Clone();
                CalendarItems contentsData = clone as CalendarItems;
				if (contentsData == null)
					return false;

                if (contentsData != null)
				{
					CurrentCalendarItems = contentsData;
					this.OnPropertyChanged("AccountListVisibility");
					if (contentsData.IsSupportMultiAccount)
					{
						this.OnPropertyChanged("AccountList");
						this.OnPropertyChanged("SelectedAccount");
					}

					ContentCalendalViewModel.ItemsSource = CurrentCalendarItems;
				    if (CurrentCalendarItems != null && CurrentCalendarItems.Items != null)
				    {
				        CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
				    }
                    
					// The newly loaded items start with an empty log, so nothing is pending right
					// after a load.
					if (CurrentCalendarItems.ChangeLog == null)
					{
                        CurrentCalendarItems.ChangeLog = new CalendarItems.ChangeLogClass();
					}
					else
					{
                        CurrentCalendarItems.ChangeLog.Added.Clear();
                        CurrentCalendarItems.ChangeLog.Deleted.Clear();
                        CurrentCalendarItems.ChangeLog.Updated.Clear();
					}


					if (ContentListViewModel != null)
                    {
                        this.ContentListViewModel.ItemsSource = CurrentCalendarItems.Items;
                    }

                    // Removing the handler before adding it keeps a single subscription, even if
                    // this collection was already hooked.
                    CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
                    CurrentCalendarItems.Items.CollectionChanged += CurrentCalendarItems_CollectionChanged;

					// For file sources, saving in place is enabled only when the part of the path
					// after the last dot equals SSC, case-insensitively. Example: "backup.ssc"
					// enables it and "cal.ics" disables it. Device sources and sources without a
					// path disable it.
					if (!IsDevice && CurrentService != null && CurrentService.FilePath != null)
					{
						String[] str = CurrentService.FilePath.Split('.');

						if (str[str.Length - 1].ToUpper() != "SSC")
							SaveButtonActive = false;
						else SaveButtonActive = true;
					}
					else SaveButtonActive = false;

					RefreshCountFields();
					OnPropertyChanged("IsListingTypesVisibility");
				}
			}
			catch (Exception e)
			{
				OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
			}

			return true;
		}



		/// <summary>
		/// When click on save button it will call service.requestsavedata
		/// </summary>
		/// <returns>bool</returns>
		public override bool ApplyChange()
		{
			// Without items or a log, false is returned. Without a service, true is returned and
			// nothing is saved.
			if (CurrentCalendarItems == null || CurrentCalendarItems.ChangeLog == null)
				return false;
			if (CurrentService == null)
				return true;

			try
			{
				// Both branches detach the handler before handing the data off, so edits made
				// during the save are not logged. In the code shown, the handler is attached again
				// only in RefreshContent and in MergeDatas's overflow path.
				if (IsDevice || SaveButtonActive)
				{
					CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
					CurrentService.RequestSaveData(CurrentCalendarItems);
				}
				else
				{
					CurrentCalendarItems.Items.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
					SaveAsFileDialog();
				}
			}
			catch
			{
				// Any exception from the save request or the dialog is traced, and false is
				// returned.
				Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
				return false;
			}

		    return true;
		}

      	public override void OnSelectionChanged()
		{
			base.OnSelectionChanged();
		}

		public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
		{
			ServiceEventArgs svcEventArgs = e as ServiceEventArgs;

			// Only an AccessDenied error after PostSendData on a device is handled here; every
			// other state goes to the base handler. If the device is no longer connected, the
			// error is dropped silently.
			if (IsDevice == true && state == ServiceState.PostSendData && svcEventArgs != null && svcEventArgs.err == SerivceErrorReason.AccessDenied)
			{
				if (service.DeviceConnection.OpenState == OpenState.Connected)
				{
					// During easy start, the account is marked invalid and the state is recorded.
					// The easy-start view then handles the state change, and the normal unlock
					// path is skipped.
					if (CalendarWidget._ezStartStart)
					{
                        this.IsValidAccount = false;
                        this.CurrentService.IsValidAccount = false;
						this.EzSaveState = ServiceState.PostSendData;
                        this.EzStartView.AfterServiceStateChanged();

						return;
					}

					IsLocked = false;
					// Setting false runs the setter, which empties the log, so the rejected
					// changes are no longer pending.
					IsDataChanged = false;

					ProgressClose();

					SetVisualMode();

					InvalidAccountBodyText = Res.SCH_Notify_InvalidAccount1 + " " + Res.SCH_Notify_InvalidAccount2;

                    this.IsValidAccount = false;
                    this.CurrentService.IsValidAccount = false;
				}
			}
			else
			{
				base.OnStateChangedHandler(service,state,e);
			}
            
        }

		protected override void OnCloseCurrentSerivce()
		{
			// Closes the subframe of an open item view and drops the reference, so a later close
			// does not touch it again.
			if (ItemsView != null)
			{
				// Notify Close
				ItemsView.SubFrameInstance.Close();
				ItemsView = null;
			}
		}

		/// <summary>
		/// Only the first element of NewItems or OldItems is read, through SyncRoot cast to
		/// object[]. A multi-item event therefore logs and mirrors one item. Nothing is done when
		/// no collection is loaded.
		/// </summary>
		private void CurrentCalendarItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		    if (this.CurrentCalendarItems == null)
		    {
		        return;
		    }

			object[] newObj = null;
			object[] oldObj = null;
			int replaceIndex_log = -1;

			// A new item is logged as added and pushed into both the calendar view and the list
			// view.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{				
				newObj = e.NewItems.SyncRoot as object[];

					CurrentCalendarItems.ChangeLog.Added.Add(newObj[0] as CalendarItem);

					ContentCalendalViewModel.AddCalendarItem2OutlookView(newObj[0] as CalendarItem);

					ContentListViewModel.ItemsSource.Add((CalendarItem)newObj[0]);
				
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				oldObj = e.OldItems.SyncRoot as object[];
				newObj = e.NewItems.SyncRoot as object[];

			    // For a replace, an item whose UniqueID is already in Added is swapped in place,
			    // so it stays a pending add. Otherwise, if it is already in Updated, that entry is
			    // swapped. Failing both, it is appended to Updated. Example: adding and then
			    // editing an item leaves one Added entry and no Updated entry. The early returns
			    // skip the count and header refresh at the end.
			    replaceIndex_log = CurrentCalendarItems.ChangeLog.Added.FindIndex(delegate(CalendarItem item) {
			       return (item.UniqueID == (newObj[0] as CalendarItem).UniqueID); });

				if (replaceIndex_log != -1)
				{
					CurrentCalendarItems.ChangeLog.Added[replaceIndex_log] = newObj[0] as CalendarItem;

					// Change Calendar View
					ContentCalendalViewModel.UpdateAppointmentView(newObj[0] as CalendarItem);

					// Change List View
					ContentListViewModel.UpdateItem(newObj[0] as CalendarItem);

					OnPropertyChanged("IsDataChanged");
					return;

				}
                int updated_replaceIndex_log = CurrentCalendarItems.ChangeLog.Updated.FindIndex(delegate(CalendarItem item)
                    {
                        return (item.UniqueID == (newObj[0] as CalendarItem).UniqueID);
                    });

                if (updated_replaceIndex_log != -1)
                {
                    CurrentCalendarItems.ChangeLog.Updated[updated_replaceIndex_log] = newObj[0] as CalendarItem;

                    // Change Calendar View
                    ContentCalendalViewModel.UpdateAppointmentView(newObj[0] as CalendarItem);

                    // Change List View
                    ContentListViewModel.UpdateItem(newObj[0] as CalendarItem); 

                    OnPropertyChanged("IsDataChanged");
                    return;
                }

				// Change Calendar View
				ContentCalendalViewModel.UpdateAppointmentView(newObj[0] as CalendarItem);

				// Change List View
				ContentListViewModel.UpdateItem(newObj[0] as CalendarItem);				

				CurrentCalendarItems.ChangeLog.Updated.Add(newObj[0] as CalendarItem);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				oldObj = e.OldItems.SyncRoot as object[];

				// On a device, only items with IsSaved are logged as deleted. An unsaved item is
				// simply dropped from Added, so nothing is sent for it. For file sources, every
				// removal is logged as deleted.
				if (IsDevice)
				{
					if ((oldObj[0] as CalendarItem).IsSaved)
					{
						CurrentCalendarItems.ChangeLog.Deleted.Add(oldObj[0] as CalendarItem);
					}
					else
					{
						CurrentCalendarItems.ChangeLog.Added.Remove(oldObj[0] as CalendarItem);
					}
				}
				else if(!IsDevice)
				{
					CurrentCalendarItems.ChangeLog.Deleted.Add(oldObj[0] as CalendarItem);
				}

				// Change Calendar View
				ContentCalendalViewModel.DeleteItem(oldObj[0] as CalendarItem);

				// Change List View
				ContentListViewModel.DelteItem(oldObj[0] as CalendarItem);

			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// A reset empties all three log lists and both views. No item is logged as
				// deleted.
				CurrentCalendarItems.ChangeLog.Added.Clear();
				CurrentCalendarItems.ChangeLog.Updated.Clear();
				CurrentCalendarItems.ChangeLog.Deleted.Clear();

				ContentCalendalViewModel.CalendarModel.ClearAppointment();
				ContentListViewModel.ItemsSource.Clear();
			}
		
		    // Counts, the list header check box and IsDataChanged are refreshed after every
		    // non-returning branch.
		    RefreshCountFields();
            ContentListViewModel.RefreshHeaderCheckBox();
			OnPropertyChanged("IsDataChanged");
		}

        /// <summary>
        /// Picks the edit view by the item's CalendarType and attaches a new CalendarEventViewModel
        /// to it. For a schedule item on a device with per-field limits and more than one field, it
        /// also collects the fields that are already full. Those fields go to the view model as
        /// _notSupportDataFields.
        /// </summary>
        public FrameworkElement CreateAddItemView(CalendarItem item)
        {
            FrameworkElement itemView = null;
            List<SupportDataFieldWrapper> notSupportDataField = new List<SupportDataFieldWrapper>();

            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                int maxCounts = 0;
                string itemType = item.Type;
                                
                if (IsDevice && CurrentCalendarItems.EventMaxCount <= -1 && CurrentCalendarItems.SupportDataFields != null && CurrentCalendarItems.SupportDataFields.Count > 1)
                {
                    // item.Type is set to each field's type in turn so that GetMaxCount can
                    // evaluate that field, and the original type is restored after the loop. A
                    // field counts as full when its current count reaches its limit. Example: a
                    // limit of 100 with 100 existing items adds the field to the list.
                    for (int i = CurrentCalendarItems.SupportDataFields.Count - 1; i >= 0; i-- )
	                {
                        item.Type = ((int)CurrentCalendarItems.SupportDataFields[i].TypeValue).ToString();
                        maxCounts = GetMaxCount(CurrentCalendarItems, item, CalendarEnumType.CALENDARTYPE_SCHEDULE);

                        if (maxCounts != 0 && CurrentCalendarItems.GetTypeCount(item.CalendarType, item.Type) >= maxCounts)
                        {
                            notSupportDataField.Add(CurrentCalendarItems.SupportDataFields[i]);
                        }
	                }

                    item.Type = itemType;
                }
                
                itemView = new CalendarEventView();
            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                itemView = new CalendarTodoView();
            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                itemView = new CalendarDDayView();
            }

            CalendarEventViewModel eventViewModel = new CalendarEventViewModel(item, this);
            eventViewModel._notSupportDataFields = notSupportDataField;
            
            itemView.DataContext = eventViewModel;

            return itemView;
        }
	}
}
