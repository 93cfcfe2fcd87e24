using System ;
using System.Collections.Generic ;
using System.ComponentModel ;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService ;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement ;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data ;
using Kies.Interface.Device ;
using CalleVex.Services.DeviceDataServiceImpl.Calendar ;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Calendar
{

	public class DDayDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
	{
		private BackgroundWorker _curBackgroundWorker = null ;

		// Constructor
		public DDayDeviceDataStore ( IDeviceConnection connection , string appNameForDataEngine , string appName , DeviceDataServiceLib.tagDATASTORE dataStore , DeviceDataServiceLib.tagDATATYPE itemType , IDeviceProfile deviceProfile , bool isForceMakeChangeLog )
		: base ( connection , appNameForDataEngine , appName , dataStore , itemType )
		{
			_deviceProfile = deviceProfile ;
			_isForceMakeChangeLog = isForceMakeChangeLog ;
		}

		public override bool LoadDataFromDB ( ref CalendarItems data , BackgroundWorker worker , DoWorkEventArgs ev )
		{
			try
			{
				// Only D-day entries are removed before reloading, so items of other calendar
				// types in the same collection survive.
				data.ClearByType ( CalendarEnumType.CALENDARTYPE_DDAY ) ;

				int numOfRecordData = 0 ;
				int numOfFieldData = 0 ;

				int retIntValue = 0 ;
				DateTime retTimeValue = new DateTime ( ) ;

				List<IDataItem> dataItemList = GetFieldValuePairListFromTable ( "DDay" , "DDAY" , Debug_TableState.DDAY_STATE ) ;
				if ( dataItemList != null )
				{
					Log ( dataItemList.Count.ToString ( ) ) ;
					for ( numOfRecordData = 0 ; numOfRecordData < dataItemList.Count ; numOfRecordData ++ )
					{
						List<IProperty> propList = dataItemList [ numOfRecordData ].PropertyList ;

						CalendarItem item = new CalendarItem ( ) ;

						// calendar type
						item.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY ;

						for ( numOfFieldData = 0 ; numOfFieldData < propList.Count ; numOfFieldData ++ )
						{
							string val = propList [ numOfFieldData ].Value as string ;

							switch ( propList [ numOfFieldData ].Name )
							{
								case "ID" :
									// Only a non-null string is expected here, because Length is
									// read without a null check. An empty value leaves RecordID
									// unchanged, and an unparsable one sets it to 0.
									if ( val.Length > 0 )
									{
										item.RecordID = Int32.TryParse ( val , out retIntValue ) ? retIntValue : 0 ;
									}
									break ;
								case "SUID" :
									if ( val.Length > 0 )
									{
										item.SUID = Int32.TryParse ( val , out retIntValue ) ? retIntValue : 0 ;
									}
									break ;
								// 내용
								case "CONTENT" :
									item.Detail = val ;
									break ;
								// 기준일
								case "BASIC_DATE" :
									if ( val == null || val.Length <= 0 )
									{
										item.BasicDate = DateTime.Today ;
									}
									else
									{
										item.BasicDate = DateTime.TryParse ( val , out retTimeValue ) ? retTimeValue : DateTime.MinValue ;
									}

									break;
								// 기준일의 날짜형식 구분(Solar(양력), Lunisolar(음력))
								case "BASIC_DATE_TYPE" :
									item.BasicDateType = val ;
									break ;
								// 목표일
								case "TARGET_DATE" :
									if ( val == null || val.Length <= 0 )
									{
										item.EndTime = DateTime.MinValue ;
									}
									else
									{
										item.EndTime = DateTime.TryParse ( val , out retTimeValue ) ? retTimeValue : DateTime.MinValue ;
									}

									// Drops any time of day parsed from the store so the entry
									// spans the whole target day: a target of 2024-05-10 14:30
									// becomes a start of 2024-05-10 00:00 and an end of 2024-05-10
									// 23:59:59. An empty or unparsable target yields
									// DateTime.MinValue, which the check after the field loop
									// replaces.
									item.EndTime = new DateTime ( item.EndTime.Year , item.EndTime.Month , item.EndTime.Day ) ;
									item.StartTime = item.EndTime ;
									item.EndTime += new TimeSpan ( 23 , 59 , 59 ) ;
									break ;
								// targetDate의 날짜형식 구분(Solar(양력), Lunisolar(음력))
								case "TARGET_DATE_TYPE" :
									// An empty target date type defaults to "SOLAR", and the same
									// value is written to both TargetDateType and DateType so they
									// stay equal. A null value throws here, unlike BASIC_DATE and
									// TARGET_DATE, which check for null.
									item.TargetDateType = ( val.Length == 0 ) ? "SOLAR" : val ;
									item.DateType = ( val.Length == 0 ) ? "SOLAR" : val ;
									break ;
								// 알람 종류
								case "ALARM_TYPE" :
									item.AlarmType = val ;
									break ;
								// 알람 시간
								case "ALARM_BEFORETARGET_TIME" :
									item.AlarmBeforeTargetTime = DateTime.TryParse ( val , out retTimeValue ) ? retTimeValue : DateTime.MinValue;
									break ;
								// 알람 값
								case "ALARM_BEFORETARGET_VALUE" :
									item.AlarmBeforeTargetValue = Int32.TryParse ( val , out retIntValue ) ? retIntValue : 0 ;
									break ;
								// 저장 시간
								case "SAVE_TIME" :
									item.SavedTime = DateTime.TryParse ( val , out retTimeValue ) ? retTimeValue : DateTime.MinValue ;
									break ;
								default :
									continue;
							}
						}

						// A start before 1900-01-01 (including MinValue from an empty or
						// unparsable target date) falls back to the saved time, or to today when
						// that is also before 1900 or missing.
						if ( item.StartTime < new DateTime ( 1900 , 1 , 1 ) )
						{
							if ( item.SavedTime < new DateTime ( 1900 , 1 , 1 ) )
							{
								item.StartTime = DateTime.Today ;
							}
							else
							{
								item.StartTime = item.SavedTime ;
							}
						}

						item.IsSaved = true ;
						item.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY ;
						item.PriorityType = PriorityEnumType.NONE ;

						data.AddItem ( item ) ;
					}
				}
			}
			catch ( ApplicationException )
			{
				ev.Cancel = true ;
				data = null ;
			}
			catch ( Exception )
			{
				data = null ;
			}

			return true ;
		}

		public override bool SaveDataToDB ( object changeLog , BackgroundWorker worker , DoWorkEventArgs ev )
		{
			_curBackgroundWorker = worker ;
			CalendarItems calendarItems = ev.Argument as CalendarItems ;

			CalendarCompareResult res = new CalendarCompareResult ( ) ;

			QueryHelper._connection = _connection ;

			if ( calendarItems == null )
			{
				return false ;
			}

			calendarItems.ChangeLog = changeLog as CalendarItems.ChangeLogClass ;

			if ( calendarItems.ChangeLog == null )
			{
				ev.Result = calendarItems as object ;
				return false ;
			}

			// add item
			res.added = AddItem ( calendarItems.ChangeLog.Added ) ;

			// update item
			res.updated = UpdateItem ( calendarItems.ChangeLog.Updated ) ;

			ev.Result = res as object ;

			// Deletions are not written to the store here. They are only counted, so that a change
			// log holding only deletions still returns true and goes on to be sent to the phone.
			int numberOfDeleted = calendarItems.ChangeLog.Deleted.FindAll ( item => { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY ; } ).Count ;
			// The remaining count starts at the total worked out by MakeChangeLog, so
			// MakeChangeLog must run before this save.
			_leftCount = _totalCount ;
		    

		    // Returning false with the original items in ev.Result tells the caller there is
		    // nothing to send to the phone.
		    if ( res.added.Count == 0 && res.updated.Count == 0 && numberOfDeleted == 0 )
		    {
			    ev.Result = calendarItems as object ;
			    return false ;
		    }

			return true ;
		}

		public override bool RequestSaveToDENG ( object changeLog , BackgroundWorker worker , DoWorkEventArgs ev , ActionResultHandler onResponseSave )
		{
			_onResponseSave = onResponseSave ;

			_curBackgroundWorker = worker ;
			// This relies on SaveDataToDB having left a CalendarCompareResult in ev.Result. When
			// SaveDataToDB returned early it holds CalendarItems instead, and this method returns
			// false.
			CalendarCompareResult res = ev.Result as CalendarCompareResult ;
			if ( res == null )
			{
				return false ;
			}

			CalendarItems calendarItems = ev.Argument as CalendarItems ;
			if ( calendarItems == null )
			{
				return false ;
			}

			DeviceActionHelper<CalendarItems> deviceActionHelper = new DeviceActionHelper<CalendarItems> ( this , new ActionResultHandler ( OnResponseSaveInternal ) ) ;
			// Only the items actually written to the store are sent as added or updated. The
			// deleted list is passed unfiltered, so it may hold entries of other calendar types.
			deviceActionHelper.SaveToDevice ( res.added , res.updated , calendarItems.ChangeLog.Deleted , CalendarEnumType.CALENDARTYPE_DDAY ) ;
		    
			ev.Result = calendarItems as object ;

			return true ;
		}

		internal override object MakeChangeLog ( CalendarItems oldData , CalendarItems newData )
		{
			CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass ( ) ;

			// Without the force flag, every D-day item in newData is treated as new and oldData is
			// not used. With the flag, the D-day part of newData's existing change log is copied
			// instead.
			if ( !_isForceMakeChangeLog )
			{
				foreach ( CalendarItem item in newData.Items )
				{
					if ( item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY )
					{
						changeLog.Added.Add(item);
					}
				}
			}
			else
			{
				changeLog.Added = newData.ChangeLog.Added.FindAll ( item => { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY ; } ) ;
				changeLog.Updated = newData.ChangeLog.Updated.FindAll ( item => { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY ; } ) ;
				changeLog.Deleted = newData.ChangeLog.Deleted.FindAll ( item => { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY ; } ) ;
			}

			_totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count ;


			return changeLog ;
		}

		private List<CalendarItem> AddItem ( List<CalendarItem> changeLogAddedItems )
		{
			CalendarDBHandler _calDBHandler = new CalendarDBHandler ( _connection , false ) ;
			// The store file is named after the connection ID padded to 8 digits, so ID 42 gives
			// "\00000042.dat" under the app data path.
			string profilePath = string.Format ( "\\{0:D8}.dat" , _connection.DeviceConnectionID ) ;
			string dbPath = PimsEnvironment._appDataPath + profilePath ;

			List<CalendarItem> result = new List<CalendarItem>();

		    try
			{
				_calDBHandler.OpenDB ( dbPath ) ;

				CalendarItem calendarItem;
				uint lastId;
				foreach ( object item in changeLogAddedItems )
				{
					// The store can close during the loop, so it is reopened before each item.
					if ( _calDBHandler.CurrentDBState ( ) == (int)DBState.Closed )
					{
						_calDBHandler.OpenDB ( dbPath ) ;
					}

					calendarItem = ( CalendarItem ) item ;
					lastId = 0 ;

					if ( calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY )
					{
						string sqlQuery = QueryHelper.GetInsertQuery ( calendarItem ) ;
						_calDBHandler.ExecuteQuery ( sqlQuery ) ;

						// The row ID the store assigns to the new row is copied back into the
						// item, so the phone and later updates refer to the same record.
						lastId = _calDBHandler.GetLastIDFromTable ( "DDAY" ) ;
						calendarItem.RecordID = ( int ) lastId ;

						result.Add(calendarItem);
					}
				    

				    // Cancellation is checked after each item. The exception is caught below, so
				    // items already inserted stay in the store and are still returned.
				    if ( _curBackgroundWorker.CancellationPending )
				    {
				        throw new ApplicationException ( "CanceledByUser" ) ;
				    }
				}

				_calDBHandler.CloseDB ( ) ;
			}
			catch ( Exception ex )
			{
				Log ( ex.Message ) ;
				_calDBHandler.CloseDB ( ) ;
			}

			return result ;
		}

		private List<CalendarItem> UpdateItem ( List<CalendarItem> changeLogUpdatedItems )
		{
			CalendarDBHandler _calDBHandler = new CalendarDBHandler ( _connection , false ) ;
			string profilePath = string.Format ( "\\{0:D8}.dat" , _connection.DeviceConnectionID ) ;
			string dbPath = PimsEnvironment._appDataPath + profilePath ;

			var result = new List<CalendarItem> ( ) ;

			try
			{
				_calDBHandler.OpenDB ( dbPath ) ;

				foreach ( object itemObject in changeLogUpdatedItems )
				{
					if ( _calDBHandler.CurrentDBState ( ) == (int)DBState.Closed )
					{
						_calDBHandler.OpenDB ( dbPath ) ;
					}

					var item = ( CalendarItem )itemObject ;

					// Items of other calendar types are skipped and left out of the result.
					if ( item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY )
					{
						string updateQuery = QueryHelper.GetUpdateQuery ( item ) ;
						_calDBHandler.ExecuteQuery ( updateQuery ) ;
						result.Add(item);
					}

					if ( _curBackgroundWorker.CancellationPending )
					{
						throw new ApplicationException( "CanceledByUser" ) ;
					}
				}

				_calDBHandler.CloseDB ( ) ;
			}
			catch ( Exception ex )
			{
				Log ( ex.Message ) ;
				_calDBHandler.CloseDB ( ) ;
			}

			return result ;
		}

		internal override bool OnSavingWorkCompleted ( object sender , DoWorkEventArgs ev )
		{
			var cloneCalendarItems = ev.Argument as CalendarItems ;
			CalendarItems newItems = null ;

			if ( cloneCalendarItems == null )
			{
				newItems = new CalendarItems ( ) ;
			}
			else
			{
				newItems = cloneCalendarItems.Clone ( ) as CalendarItems ;
			}

			// After the phone save, the collection is rebuilt from the store so that record IDs
			// and saved values match what was written. It works on a clone, so the argument passed
			// in is not changed.
			LoadDataFromDB ( ref newItems , sender as BackgroundWorker , ev ) ;
			ev.Result = newItems ;
			return true ;
		}
	}
}
