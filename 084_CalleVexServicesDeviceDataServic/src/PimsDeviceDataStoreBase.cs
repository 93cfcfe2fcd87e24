/*
 * Abstract base for stores that move items of type T between a local database and a device through
 * a DeviceDataProvider created in the constructor. Count, load, session and item requests are
 * passed to the provider together with internal callbacks. Those callbacks decrement the shared
 * left count, forward progress to the caller's NotifyProgressHandler, and call the caller's load
 * or save handler when the provider signals the end. An ACTION_GET_COUNT response sets TotalCount
 * and LeftCount. Subclasses supply the database load/save and the device save request. Dispose,
 * which the finalizer also runs, releases the provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.Common.Util;

using DeviceDataServiceLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public abstract class PimsDeviceDataStoreBase<T> : IDisposable
    {
        #region Safety Area
        /// <summary>
        /// Set to null by Dispose. RequestLoadToDENG checks for null before using it.
        /// </summary>
        public DeviceDataProvider _deviceDataProvider;
        protected IDeviceConnection _connection;
        protected string _appNameForDataEngine;
        protected string _appName;
        protected tagDATASTORE _dataStore;
        protected tagDATATYPE _itemType;
        protected tagDATATYPE _categoryType;
        protected IDeviceProfile _deviceProfile;
        public TwoPhoneModeType _twoPhoneMode;
        #endregion

        /// <summary>
        /// Set from the count response and doubled when isReadOperationIncluded is true.
        /// </summary>
        protected int _totalCount;
        /// <summary>
        /// Do not change. it can be read on callback function.
        /// </summary>
        public int TotalCount
        {
            get { return _totalCount; }
        }

        /// <summary>
        /// Reset to the total on a count response and decremented once per provider response, so it
        /// can drop below zero.
        /// </summary>
        protected int _leftCount;
        /// <summary>
        /// Do not change. it can be read on callback function.
        /// </summary>
        public int LeftCount
        {
            get { return _leftCount; }
        }

        #region for ResponseCount
        List<ulong> _recentActionID = new List<ulong>();

        protected bool isReadOperationIncluded;
        protected ulong RecentActionID
        {
            set
            {
                // ulong.MaxValue is never recorded. Every other action ID is appended in arrival
                // order, duplicates included.
                if (0xffffffffffffffff != value)
                {
                    _recentActionID.Add(value);
                }
            }
        }
        /// <summary>
        /// When false, a count response that arrives during a load is handled by
        /// OnResponseLoadInternal instead of through RequestCount.
        /// </summary>
        public bool IsRequestCountRequired = true;
        #endregion for ResponseCount



        #region DataItemHandling Member
        public abstract bool LoadDataFromDB(ref T data, BackgroundWorker worker, DoWorkEventArgs ev);
        public abstract bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev);
        #endregion DataItemHandling Member

        #region DENGDataHandling member
        // The variables below are not the 'must' variable

        protected bool _isForceMakeChangeLog = true; // 강제이든 유효성을 판단해서 SaveDataToDENG 시 changeLog를 만들어낼 지 물어보는 변수.
        private NotifyCountHandler _onResponseCount;
        private NotifyProgressHandler _onNotifyProgress;
        protected ActionResultHandler _onResponseLoad;
        protected ActionResultHandler _onResponseSave;

        public abstract bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave);
        #endregion DENGDataHandling member

        #region Constructors
        /// <summary> 
        /// Constructor.
        /// </summary>
        protected PimsDeviceDataStoreBase(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType)
        {
            _connection = connection;
            _appNameForDataEngine = appNameForDataEngine;
            _appName = appName;
            _dataStore = dataStore;
            _itemType = itemType;

            // The provider is created and initialized with the same connection before any request
            // method can use it.
            this._deviceDataProvider = DeviceDataProvider.CreateInstance(connection, appNameForDataEngine, appName, dataStore, itemType);
            this._deviceDataProvider.Init(connection);
        }

        /// <summary> 
        /// Destructor.
        /// </summary>
        ~PimsDeviceDataStoreBase()
        {
            // The finalizer reuses Dispose, which is safe to run again because it nulls the
            // provider after releasing it.
            Dispose();
        }
        #endregion Constructors

        #region Action Member
        /// <summary>
        /// Every action member passes OnResponseSaveInternal, so each response counts down
        /// LeftCount. _onResponseSave, which a subclass must assign, runs at the end.
        /// </summary>
        internal ulong StartSession(uint actionID, uint count)
        {
            return _deviceDataProvider.StartSession(actionID, count, OnResponseSaveInternal);
        }
        internal ulong EndSession(ulong sessionID)
        {
            return _deviceDataProvider.EndSession(sessionID, OnResponseSaveInternal);
        }
        internal ulong CreateItem(uint id)
        {
            return _deviceDataProvider.SaveItemInDevice(id, OnResponseSaveInternal);
        }
        internal ulong UpdateItem(uint id)
        {
            return _deviceDataProvider.UpdateItem(id, OnResponseSaveInternal);
        }
        internal ulong DeleteItem(uint id)
        {
            return _deviceDataProvider.DeleteItem(id, OnResponseSaveInternal);
        }
        internal ulong UpdateItemEx(tagDATATYPE dataType, uint id)
        {
            return _deviceDataProvider.UpdateItemEx(dataType, id, OnResponseSaveInternal);
        }
        public void SetSyncStatusStart()
        {
            this._deviceDataProvider.SetSyncStatusStart();
        }
        #endregion Action Member

        public bool CancelAllRequests()
        {
            // The counters are zeroed before cancelling so that late progress reports start from
            // zero.
            _totalCount = 0;
            _leftCount = 0;
            return this._deviceDataProvider.CancelAllActions();
        }

        public delegate void NotifyCountHandler(int totalCount);
        public delegate void NotifyProgressHandler(int totalCount, int remainCount, SerivceErrorReason reason);

        public bool RequestCount(NotifyCountHandler onResponseCount, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseCount = onResponseCount;
            _onNotifyProgress = onNotifyProgress;

            // A provider return of zero means the request was not issued.
            return (_deviceDataProvider.RequestCount(OnResponseCountInternal) != 0);
        }
        protected void OnResponseCountInternal(bool isEnd)
        {
            var response = _deviceDataProvider.LastActionResponse;
            var isActionSuccessed = _deviceDataProvider.IsLastActionSuccessed;
            SerivceErrorReason reason = _deviceDataProvider.GetLastErrorReason();
            // Any provider error is reported as progress (1, 1, reason), and the response is not
            // treated as a count.
            if (reason != SerivceErrorReason.None)
            {
                _onNotifyProgress(1, 1, _deviceDataProvider.GetLastErrorReason());
                return;
            }
            if (response.actionFlag == tagACTIONFLAG.ACTION_GET_COUNT)
            {
                _totalCount = (int)response.response;
                // For example, a count of 10 with read operations included gives a total and left
                // count of 20.
                if (isReadOperationIncluded) _totalCount *= 2;
                _leftCount = _totalCount;

                Log(string.Format("itemCount({0})", LeftCount));

                if (this._onResponseCount != null)
                {
                    this._onResponseCount(this._totalCount);
                }
            }
        }

        public virtual bool RequestLoadToDENG(ActionResultHandler onResponseLoad, NotifyCountHandler onResponseCount, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseLoad = onResponseLoad;
            _onNotifyProgress = onNotifyProgress;
            // A null count handler keeps the one already stored.
            if (onResponseCount != null) _onResponseCount = onResponseCount;

            if (_deviceDataProvider != null)
            {
                this.SetSyncStatusStart();
                return (_deviceDataProvider.LoadData(OnResponseLoadInternal) != 0);
            }
            return false;
        }
        protected virtual void OnResponseLoadInternal(bool isEnd)
        {
            if (_deviceDataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTION_GET_COUNT && false == IsRequestCountRequired)
            {
                // Lets a single load request also deliver the item count when no separate
                // RequestCount was made.
                OnResponseCountInternal(isEnd);
            }

            // Every response counts as progress, including the count response itself.
            NotifyProgressToService();
            if (isEnd == true)
            {
                _deviceDataProvider.SetSyncStatusEnd();
                // _onResponseLoad is called without a null check, so a handler must be given to
                // RequestLoadToDENG.
                _onResponseLoad(isEnd);
            }
        }
        protected void NotifyProgressToService()
        {
            _leftCount--;
            Log(string.Format("[{0}/{1}], {2}", LeftCount, TotalCount, _deviceDataProvider.LastActionResponse.ToString()));
            _onNotifyProgress(TotalCount, LeftCount, _deviceDataProvider.GetLastErrorReason());
        }
        protected void OnResponseSaveInternal(bool isEnd)
        {
            NotifyProgressToService();
            // A save finishes only when the provider signals the end and no responses remain. An
            // end signal that arrives while LeftCount is still positive is only reported as
            // progress.
            if (isEnd && LeftCount <= 0)
            {
                _deviceDataProvider.SetSyncStatusEnd();
                _onResponseSave(isEnd);
            }
        }

        internal virtual bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            // The default reports success; subclasses override it to do extra work when saving
            // completes.
            return true;
        }

        internal virtual object MakeChangeLog(T oldData, T newData)
        {
            // The default produces no change log; subclasses override it to compare the old and
            // new data.
            return null;        
        }

        protected void Log(string msg)
        {
            // Every message from this class is logged at level 3.
            OBRARENLogger.Log(msg, 3);
        }

        /// <summary> 
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            if (_deviceDataProvider != null)
            {
                _deviceDataProvider.Dispose();
                _deviceDataProvider = null;
            }
        }
    }
}
