/*
 * Loads D-day rows from a device table into a shared CalendarItems collection, turning each row's
 * named string fields into a CalendarItem. The store plugs into CalendarTypeDeviceDataStore with
 * the D-day calendar type and the "DDAY" tag. LoadDataFromDB removes old D-day items, reads the
 * "DDay" table, maps each field by name, fills in a start time when the parsed one is too early,
 * and adds the item. Failures are reported through the by-ref collection and the worker's event
 * arguments, not through the return value.
 */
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

	public class DDayDeviceDataStore : CalendarTypeDeviceDataStore
	{
		// Constructor
		public DDayDeviceDataStore ( IDeviceConnection connection , string appNameForDataEngine , string appName , DeviceDataServiceLib.tagDATASTORE dataStore , DeviceDataServiceLib.tagDATATYPE itemType , IDeviceProfile deviceProfile , bool isForceMakeChangeLog )
		: base ( connection , appNameForDataEngine , appName , dataStore , itemType , deviceProfile , isForceMakeChangeLog , CalendarEnumType.CALENDARTYPE_DDAY , "DDAY" )
		{
		}

		public override bool LoadDataFromDB ( ref CalendarItems data , BackgroundWorker worker , DoWorkEventArgs ev )
		{
			try
			{
				// Runs before the table is read, so this clearing happens even when the read
				// returns null.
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
							// Every field value is read as a string; parse failures fall back to 0
							// or DateTime.MinValue.
							string val = propList [ numOfFieldData ].Value as string ;

							switch ( propList [ numOfFieldData ].Name )
							{
								case "ID" :
									if ( val.Length > 0 )
									{
										// An ID that is not a number gives 0; an empty one leaves
										// RecordID unchanged.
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
										// An empty base date becomes today, while an unparsable
										// one becomes MinValue.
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

									// Drops the time of day: a target of 14:30 on some day gives a
									// start of 00:00:00 and an end of 23:59:59 on that day.
									item.EndTime = new DateTime ( item.EndTime.Year , item.EndTime.Month , item.EndTime.Day ) ;
									item.StartTime = item.EndTime ;
									item.EndTime += new TimeSpan ( 23 , 59 , 59 ) ;
									break ;
								// targetDate의 날짜형식 구분(Solar(양력), Lunisolar(음력))
								case "TARGET_DATE_TYPE" :
									// An empty type counts as "SOLAR", and the same value goes to
									// both TargetDateType and DateType.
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
									// Inside the switch this skips to the next field, so unknown
									// field names are ignored.
									continue;
							}
						}

						// A start before 1900, such as MinValue from a missing target date, falls
						// back to the saved time, or to today if that is also before 1900.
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
				// Only ApplicationException cancels the worker's operation; both cases hand back a
				// null collection.
				ev.Cancel = true ;
				data = null ;
			}
			catch ( Exception )
			{
				data = null ;
			}

			// True even after a failure, so callers must check data for null and ev.Cancel.
			return true ;
		}
	}
}
