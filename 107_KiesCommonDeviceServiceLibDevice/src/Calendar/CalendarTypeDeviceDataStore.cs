/*
 * Turns one save of the calendar page into work for a single calendar type, through calls the
 * caller makes in order. MakeChangeLog picks this type's items and sets the total count.
 * SaveDataToDB writes added and updated items to the local copy of the device database and leaves
 * a CalendarCompareResult in ev.Result. RequestSaveToDENG hands that result to DeviceActionHelper,
 * and OnSavingWorkCompleted reloads the table through the subclass.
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
	/// <summary>
	/// The save side shared by the calendar stores that hold one calendar type in one table of
	/// the device's calendar database (D-day: DDAY, to-do: TASK): the change log of that type,
	/// writing added and updated items to the table, sending them to the phone and reading the
	/// table again afterwards. A subclass loads its table in LoadDataFromDB.
	/// </summary>
	public abstract class CalendarTypeDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
	{
		/// <summary>
		/// Set at the start of SaveDataToDB and RequestSaveToDENG. AddItem and UpdateItem read its
		/// CancellationPending after every item, so it must be assigned before they run.
		/// </summary>
		private BackgroundWorker _curBackgroundWorker = null ;
		protected readonly CalendarEnumType _calendarType ;
		protected readonly string _tableName ;

		protected CalendarTypeDeviceDataStore ( IDeviceConnection connection , string appNameForDataEngine , string appName , DeviceDataServiceLib.tagDATASTORE dataStore , DeviceDataServiceLib.tagDATATYPE itemType , IDeviceProfile deviceProfile , bool isForceMakeChangeLog , CalendarEnumType calendarType , string tableName )
		: base ( connection , appNameForDataEngine , appName , dataStore , itemType )
		{
			_deviceProfile = deviceProfile ;
			_isForceMakeChangeLog = isForceMakeChangeLog ;
			_calendarType = calendarType ;
			_tableName = tableName ;
		}

		public override bool SaveDataToDB ( object changeLog , BackgroundWorker worker , DoWorkEventArgs ev )
		{
			_curBackgroundWorker = worker ;
			CalendarItems calendarItems = ev.Argument as CalendarItems ;

			CalendarCompareResult res = new CalendarCompareResult ( ) ;

			// QueryHelper keeps the connection in a static field, so it is set on each save,
			// before the null checks, ahead of the queries built in AddItem and UpdateItem.
			QueryHelper._connection = _connection ;

			if ( calendarItems == null )
			{
				return false ;
			}

			calendarItems.ChangeLog = changeLog as CalendarItems.ChangeLogClass ;

			// A change log of another type fails the cast and becomes null. The items are then
			// handed back unchanged as the result, and nothing is written.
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

			// Deleted items of this type are only counted here, and no row is removed from the
			// table. Example: two deleted to-dos and one deleted D-day give 2 when this store's
			// type is to-do.
			int numberOfDeleted = calendarItems.ChangeLog.Deleted.FindAll ( item => { return item.CalendarType == _calendarType ; } ).Count ;
			_leftCount = _totalCount ;
		    

		    // When there is nothing of this type to save, the CalendarCompareResult is replaced by
		    // the items and false is returned.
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
			// Reads the result that SaveDataToDB left. After a false return there, the result
			// holds CalendarItems, the cast gives null and nothing is sent.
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
			// Added and updated are the items just written, with RecordIDs set by AddItem. The
			// deleted list is passed whole, together with this store's type.
			deviceActionHelper.SaveToDevice ( res.added , res.updated , calendarItems.ChangeLog.Deleted , _calendarType ) ;
		    
			ev.Result = calendarItems as object ;

			return true ;
		}

		/// <summary>
		/// Example without the force flag: newData holding three to-dos and two events gives a
		/// to-do store three added items, no updated or deleted ones, and a _totalCount of 3.
		/// </summary>
		internal override object MakeChangeLog ( CalendarItems oldData , CalendarItems newData )
		{
			CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass ( ) ;

			// Without the force flag, every item of this store's type in newData is treated as new and
			// oldData is not used. With the flag, that type's part of newData's existing change log
			// is copied instead.
			if ( !_isForceMakeChangeLog )
			{
				foreach ( CalendarItem item in newData.Items )
				{
					if ( item.CalendarType == _calendarType )
					{
						changeLog.Added.Add(item);
					}
				}
			}
			else
			{
				changeLog.Added = newData.ChangeLog.Added.FindAll ( item => { return item.CalendarType == _calendarType ; } ) ;
				changeLog.Updated = newData.ChangeLog.Updated.FindAll ( item => { return item.CalendarType == _calendarType ; } ) ;
				changeLog.Deleted = newData.ChangeLog.Deleted.FindAll ( item => { return item.CalendarType == _calendarType ; } ) ;
			}

			_totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count ;


			return changeLog ;
		}

		private List<CalendarItem> AddItem ( List<CalendarItem> changeLogAddedItems )
		{
			CalendarDBHandler _calDBHandler = new CalendarDBHandler ( _connection , false ) ;
			// The database file is named from the connection ID padded to eight digits, so ID 42
			// gives \00000042.dat under the application data path.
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
					if ( _calDBHandler.CurrentDBState ( ) == (int)DBState.Closed )
					{
						_calDBHandler.OpenDB ( dbPath ) ;
					}

					calendarItem = ( CalendarItem ) item ;
					lastId = 0 ;

					if ( calendarItem.CalendarType == _calendarType )
					{
						string sqlQuery = QueryHelper.GetInsertQuery ( calendarItem ) ;
						_calDBHandler.ExecuteQuery ( sqlQuery ) ;

						// The new row's ID is read from the table right after the insert and
						// stored in the item, so the item passed on to the device carries it.
						lastId = _calDBHandler.GetLastIDFromTable ( _tableName ) ;
						calendarItem.RecordID = ( int ) lastId ;

						result.Add(calendarItem);
					}
				    

				    // Cancellation is checked after each item. The exception is passed on below
				    // once the store is closed.
				    if ( _curBackgroundWorker.CancellationPending )
				    {
				        throw new ApplicationException ( "CanceledByUser" ) ;
				    }
				}

				_calDBHandler.CloseDB ( ) ;
			}
			catch ( Exception ex )
			{
				// On any failure, cancellation included, the database is closed and the exception
				// is rethrown with its stack, so SaveDataToDB returns nothing and its caller gets
				// the exception.
				Log ( ex.Message ) ;
				_calDBHandler.CloseDB ( ) ;
				throw ;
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

					if ( item.CalendarType == _calendarType )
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
				throw ;
			}

			return result ;
		}

		/// <summary>
		/// Returns true whatever LoadDataFromDB does. A subclass that sets newItems to null on
		/// failure makes that null the result.
		/// </summary>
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

			LoadDataFromDB ( ref newItems , sender as BackgroundWorker , ev ) ;
			ev.Result = newItems ;
			return true ;
		}
	}
}
