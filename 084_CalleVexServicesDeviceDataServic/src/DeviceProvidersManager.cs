/*
 * Runs a list of device data providers one after another, loading data from each or writing data
 * to each, and reports to a single end handler when the chain finishes. Three parallel lists hold
 * the providers and their load and modify calls at matching indexes. Each call receives either the
 * relay handler, which advances _currProviderIndex and starts the next call, or the end handler if
 * it is the last call. When a progress callback is given, a counting pass first asks each provider
 * for its item count to fill the total and remaining counters, then restarts the real run from
 * index 0. Progress reports arrive through the same relay handler with isEnd false; they post
 * progress to the UI dispatcher and may arm a timeout timer that cancels the outstanding actions.
 */
namespace CalleVex.Services.DeviceDataServiceImpl
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;

    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Util;

    /// <summary>
    /// The manager owns the providers it holds: Dispose disposes each of them.
    /// </summary>
    public class DeviceProvidersManager : IDisposable
    {
        #region PrivateMembers
        /// <summary>
        /// Index i of this list pairs with index i of _providerLoadCalls and _providerModifyCalls,
        /// and a run walks them in order, so insertion order is execution order.
        /// </summary>
        private List<DeviceDataProvider> _providerList = new List<DeviceDataProvider>();
        private List<DeviceProviderLoadCall> _providerLoadCalls = new List<DeviceProviderLoadCall>();
        private List<DeviceProviderModifyCall> _providerModifyCalls = new List<DeviceProviderModifyCall>();
        /// <summary>
        /// Holds the action IDs returned by the calls of the current step, for CancelAllRequest to
        /// use; it is cleared whenever a step or count reply ends.
        /// </summary>
        private List<ulong> _recentActionID = new List<ulong>();
        private ActionResultHandler _relayHandler;
        /// <summary>
        /// This handler is given to the last call of a run. By default it is ProviderProcessEnd,
        /// which stops the timer before forwarding to _dummyEndHandler, the handler passed to the
        /// constructor.
        /// </summary>
        private ActionResultHandler _endHandler;
        private ActionResultHandler _dummyEndHandler;
        private DispatcherTimer _timer;
        private int _currProviderIndex;
        /// <summary>
        /// True for a load run and false for a modify run; OnDeviceResponse uses it to choose which
        /// call list to walk.
        /// </summary>
        private bool _isLoadProcessFlag = true;
        private OnNotify _progressNotifyHandler;
        private IService _parent;
        /// <summary>
        /// Both progress counters are filled by the counting pass, and only added to there, so they
        /// grow across counting passes of the same instance.
        /// </summary>
        private int _totalProgressCount;
        private int _remainProgressCount;
        private ActionResultHandler _getCountHandler;
        /// <summary>
        /// Set by CancelAllRequest; the next finished step or count reply then jumps the index to
        /// the end, so the run stops.
        /// </summary>
        private bool _isCancelProcessFlag;
        private object _modifyData;

        #endregion

        #region public methods

        /// <summary>
        /// A load or modify step starts work on the provider, reports through responseHandler, and
        /// returns an action ID, where ulong.MaxValue means there is nothing to record.
        /// </summary>
        public delegate ulong DeviceProviderLoadCall(DeviceDataProvider provider, ActionResultHandler responseHandler);

        public delegate ulong DeviceProviderModifyCall(DeviceDataProvider provider, ActionResultHandler responseHandler, object modifyObject);

        public DeviceDataProvider HeaderProvider
        {
            get
            {
                if (_providerList != null && _providerList.Count > 0)
                {
                    return _providerList[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Records an action ID for cancelling. ulong.MaxValue, which DefaultLoadData returns when
        /// nothing was started, is ignored.
        /// </summary>
        public ulong RecentActionID
        {
            set
            {
                if (value != ulong.MaxValue)
                { _recentActionID.Add(value); }
            }
        }

        /// <summary>
        /// The caller's handler is kept aside and reached through ProviderProcessEnd, so until
        /// ReInit runs, the timeout timer is stopped before the caller hears of the end.
        /// </summary>
        public DeviceProvidersManager(ActionResultHandler endHandler)
        {
            _relayHandler = OnDeviceResponse;
            _getCountHandler = ResponseProviderCount;
            _dummyEndHandler = endHandler;
            _endHandler = ProviderProcessEnd;
        }

        public DeviceProvidersManager(IService parent, ActionResultHandler endHandler)
        {
            _parent = parent;
            _relayHandler = OnDeviceResponse;
            _getCountHandler = ResponseProviderCount;
            _dummyEndHandler = endHandler;
            _endHandler = ProviderProcessEnd;
        }

        private void ProviderProcessEnd(bool result)
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }

            _dummyEndHandler(result);
        }

        public void AddProviderLoad(DeviceDataProvider provider, DeviceProviderLoadCall call)
        {
            if (provider == null)
            {
                return;
            }

            // Registering a load-only provider while modify calls exist discards the whole
            // previous set, providers included. The modify list is not filled here, so it can be
            // shorter than the provider list.
            if (_providerModifyCalls != null && _providerModifyCalls.Count > 0)
            {
                _providerModifyCalls.Clear();
                _providerLoadCalls.Clear();
                _providerList.Clear();
            }

            _providerList.Add(provider);
            _providerLoadCalls.Add(call);
        }

        public void AddProviderLoad(DeviceDataProvider provider)
        {
            if (provider == null)
            {
                return;
            }

            if (_providerModifyCalls != null && _providerModifyCalls.Count > 0)
            {
                _providerModifyCalls.Clear();
                _providerLoadCalls.Clear();
                _providerList.Clear();
            }

            _providerList.Add(provider);

            // With no call given, the provider's own LoadData runs through DefaultLoadData.
            _providerLoadCalls.Add(DefaultLoadData);
        }

        public void AddProvider(DeviceDataProvider provider, DeviceProviderLoadCall callLoad, DeviceProviderModifyCall callModify)
        {
            if (provider == null)
            {
                return;
            }

            _providerList.Add(provider);
            // A null load call falls back to DefaultLoadData, but a null modify call is stored as
            // it is; a run later skips null entries.
            if (callLoad == null)
            {
                _providerLoadCalls.Add(DefaultLoadData);
            }
            else
            {
                _providerLoadCalls.Add(callLoad);
            }

            _providerModifyCalls.Add(callModify);
        }

        public DeviceDataProvider GetProvider(int nIndex)
        {
            // Any index past the end gives null, while a negative index makes the list indexer
            // throw.
            if (_providerList != null && _providerList.Count > nIndex)
            {
                return _providerList[nIndex];
            }

            return null;
        }

        /// <summary>
        /// Empties all three lists and swaps in a new end handler, which from then on receives the
        /// end signal directly rather than through ProviderProcessEnd.
        /// </summary>
        public void ReInit(ActionResultHandler endHandler)
        {
            _providerList.Clear();
            _providerLoadCalls.Clear();
            _providerModifyCalls.Clear();
            _endHandler = endHandler;
        }

        /// <summary>
        /// Starts a load run without the counting pass. The first call always gets the relay
        /// handler, even when it is the only call: when it ends, OnDeviceResponse moves to index 1,
        /// finds no further call and fires the end handler.
        /// </summary>
        public void ProcessProviderLoadData()
        {
            _isLoadProcessFlag = true;
            _isCancelProcessFlag = false;
            _currProviderIndex = 0;
            if (_providerList != null && _providerLoadCalls.Count >= 1)
            {
                // A null first call counts as finished at once, so the relay handler advances to
                // the next provider.
                if (_providerLoadCalls[0] == null)
                {
                    _relayHandler(true);
                    return;
                }

                RecentActionID = _providerLoadCalls[0](_providerList[0], _relayHandler);
            }
        }

        /// <summary>
        /// Without a callback the run starts directly. With a callback it starts the counting pass
        /// at provider 0, and ResponseProviderCount later calls the parameterless overload for the
        /// real run.
        /// </summary>
        public void ProcessProviderLoadData(OnNotify notifyProgress)
        {
            _isLoadProcessFlag = true;
            _isCancelProcessFlag = false;
            _currProviderIndex = 0;
            _progressNotifyHandler = notifyProgress;
            if (_progressNotifyHandler == null)
            {
                if (_providerList != null && _providerList.Count > 1)
                {
                    if (_providerLoadCalls[0] == null)
                    {
                        _relayHandler(true);
                        return;
                    }

                    RecentActionID = _providerLoadCalls[0](_providerList[0], _relayHandler);
                }
                else if (_providerList != null && _providerList.Count == 1)
                {
                    if (_providerLoadCalls[0] == null)
                    {
                        _endHandler(true);
                        return;
                    }

                    RecentActionID = _providerLoadCalls[0](_providerList[0], _endHandler);
                }
            }
            else
            {
                if (_providerList != null && _providerList.Count > 0)
                {
                    RequestProviderCount(_providerList[0], _getCountHandler);
                }
            }
        }

        public void ProcessProviderModifyData(object modifyData)
        {
            _isLoadProcessFlag = false;
            _isCancelProcessFlag = false;
            // Null data leaves the call with no further effect once the flags have been reset;
            // _currProviderIndex is not touched in that case.
            if (modifyData != null)
            {
                _modifyData = modifyData;
            }
            else
            {
                return;
            }

            _currProviderIndex = 0;
            if (_providerList != null && _providerModifyCalls.Count >= 1)
            {
                if (_providerModifyCalls[0] == null)
                {
                    _relayHandler(true);
                    return;
                }

                RecentActionID = _providerModifyCalls[0](_providerList[0], _relayHandler, _modifyData);
            }
        }

        /// <summary>
        /// Same shape as the loading overload that takes a callback, but it walks
        /// _providerModifyCalls and passes _modifyData to every step.
        /// </summary>
        public void ProcessProviderModifyData(OnNotify notifyProgress, object modifyData)
        {
            _isLoadProcessFlag = false;
            _isCancelProcessFlag = false;
            _currProviderIndex = 0;
            _progressNotifyHandler = notifyProgress;
            _modifyData = modifyData;
            if (_progressNotifyHandler == null)
            {
                if (_providerList != null && _providerList.Count > 1)
                {
                    if (_providerModifyCalls[0] == null)
                    {
                        _relayHandler(true);
                        return;
                    }

                    RecentActionID = _providerModifyCalls[0](_providerList[0], _relayHandler, _modifyData);
                }
                else if (_providerList != null && _providerList.Count == 1)
                {
                    if (_providerModifyCalls[0] == null)
                    {
                        _endHandler(true);
                        return;
                    }

                    RecentActionID = _providerModifyCalls[0](_providerList[0], _endHandler, _modifyData);
                }
            }
            else
            {
                if (_providerList != null && _providerList.Count > 0)
                {
                    RequestProviderCount(_providerList[0], _getCountHandler);
                }
            }
        }

        #endregion

        /// <summary>
        /// The relay handler for every non-final step. When isEnd is true, the current step has
        /// finished: the index advances and the next call starts, with the end handler chosen for
        /// the last index. For three providers, step 0 ending moves to index 1, which gets the
        /// relay handler since 1 &lt; 2, and step 2 then gets the end handler.
        /// </summary>
        private void OnDeviceResponse(bool isEnd)
        {
            if (isEnd)
            {
                _currProviderIndex++;
                _recentActionID.Clear();
                if (_isCancelProcessFlag)
                {
                    _currProviderIndex = _providerList.Count;
                }

                // The index is past the end of the active call list, which covers a cancel that
                // set the index to the provider count as well as a call list shorter than the
                // provider list.
                if (_isLoadProcessFlag && _providerLoadCalls.Count < _currProviderIndex + 1 ||
                    _isLoadProcessFlag == false && _providerModifyCalls.Count < _currProviderIndex + 1)
                {
                    _endHandler(isEnd);
                    return;
                }

                if (_isLoadProcessFlag)
                {
                    // A null call is skipped by invoking the right handler at once with true; for
                    // the relay handler this recurses into the next index.
                    if (_providerLoadCalls[_currProviderIndex] == null)
                    {
                        if (_currProviderIndex >= _providerLoadCalls.Count - 1)
                        {
                            _endHandler(isEnd);
                        }
                        else
                        {
                            _relayHandler(isEnd);
                        }

                        return;
                    }

                    RecentActionID = _providerLoadCalls[_currProviderIndex](_providerList[_currProviderIndex], _currProviderIndex >= _providerLoadCalls.Count - 1 ? _endHandler : _relayHandler);
                }
                else
                {
                    if (_providerModifyCalls[_currProviderIndex] == null)
                    {
                        if (_currProviderIndex >= _providerModifyCalls.Count - 1)
                        {
                            _endHandler(isEnd);
                        }
                        else
                        {
                            _relayHandler(isEnd);
                        }

                        return;
                    }

                    RecentActionID = _providerModifyCalls[_currProviderIndex](_providerList[_currProviderIndex], _currProviderIndex >= _providerModifyCalls.Count - 1 ? _endHandler : _relayHandler, _modifyData);
                }
            }
            else
            {
                // When isEnd is false, this is a progress report, and the provider's last response
                // says what kind.
                DeviceDataServiceLib.tagACTION_RESPONSE nowException = _providerList[_currProviderIndex].LastActionResponse;
                // Inform reports carry job information rather than finishing an item, so only
                // other reports reduce the remaining count.
                if (nowException.actionFlag != DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_INFORM_JOB)
                {
                    _remainProgressCount--;
                    Log(string.Format("[{0}/{1}], {2}", _remainProgressCount, _totalProgressCount, nowException.ToString()));
                }

                ServiceEventArgs newEvnet = new ServiceEventArgs();
                newEvnet.totalActionCount = _totalProgressCount;
                newEvnet.remainedActionCount = _remainProgressCount;
                if (_progressNotifyHandler != null)
                {
                    // The event object is built for each report and posted asynchronously to the
                    // application's UI dispatcher, so the callback runs on that thread after this
                    // method returns.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)(() => { _progressNotifyHandler(_parent, newEvnet); }));
                }

                if (nowException.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_INFORM_JOB)
                {
                    if (nowException.response > 0)
                    {
                        Log(string.Format("DeviceProvidersManager : TimeOverCheckStart - ItemCount({0})", nowException.response));
                        // Any earlier timer is stopped and dropped first, so only one timeout is
                        // live.
                        if (_timer != null)
                        {
                            _timer.Stop();
                            _timer = null;
                        }

                        _timer = new DispatcherTimer();
                        // The timeout scales with the announced item count: 50 seconds plus 1.5
                        // seconds per item, so a response of 10 gives 65000 ms.
                        _timer.Interval = TimeSpan.FromMilliseconds(50000 + nowException.response * 1500);
                        _timer.Tick += InvokeTimeOverHandler;
                        _timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Fires once: the timer is stopped and dropped before everything still running is
        /// cancelled.
        /// </summary>
        protected void InvokeTimeOverHandler(object sender, EventArgs e)
        {
            _timer.Stop();
            _timer = null;
            Log(string.Format("DeviceProvidersManager : TimeOver Invoked"));
            CancelAllRequest();
        }

        protected void Log(string msg)
        {
            // Prefixes the message with the current provider, or "Null Provider" when the index
            // has run past the list, as it does at the end of a run.
            OBRARENLogger.Log(string.Format("[{0}/{1}]", (_providerList.Count == 0 || _providerList.Count <= _currProviderIndex) ? "Null Provider" : _providerList[_currProviderIndex].ToString(), msg), LOG_LEVEL.DEBUG);
        }

        #region Default process handler
        /// <summary>
        /// Returns ulong.MaxValue without calling responseHandler when the provider or its
        /// connection is missing, so the RecentActionID setter records nothing.
        /// </summary>
        private ulong DefaultLoadData(DeviceDataProvider provider, ActionResultHandler responseHandler)
        {
            Log("");
            if (provider != null && provider.DeviceConnection != null)
            {
                Log("[Service]" + provider.ToString() + ": LoadStart");
                return provider.LoadData(responseHandler);
            }

            return ulong.MaxValue;
        }
        #endregion

        /// <summary>
        /// Asks the provider for its item count. With a missing provider or connection nothing is
        /// sent, and the counting pass gets no reply.
        /// </summary>
        private void RequestProviderCount(DeviceDataProvider provider, ActionResultHandler responseHandler)
        {
            if (provider != null && provider.DeviceConnection != null)
            {
                Log("[Service] RequestCount" + provider.ToString());
                provider.CountItem(responseHandler);
            }
        }

        /// <summary>
        /// Handles every count request. Only a response flagged as inform is taken as the count;
        /// other replies are ignored, and the pass waits.
        /// </summary>
        private void ResponseProviderCount(bool isEnd)
        {
            if (_providerList[_currProviderIndex].LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_INFORM_JOB)
            {
                long totalCount = _providerList[_currProviderIndex].LastActionResponse.response;
                // The long count is cast to int before it is added.
                _totalProgressCount += (int)totalCount;
                _remainProgressCount += (int)totalCount;
                Log("[Service] ResponseCount" + _providerList[_currProviderIndex].ToString());
                _currProviderIndex++;
                _recentActionID.Clear();
                if (_isCancelProcessFlag)
                {
                    _currProviderIndex = _providerList.Count;
                }

                // A provider listed twice in a row is counted once. For [A, A, B], after A the
                // index moves to 1, matches A at 0, and skips to B at 2; only one adjacent repeat
                // is skipped per step.
                if (_currProviderIndex > 0 && _currProviderIndex < _providerList.Count && _providerList.Count > 1 && _providerList[_currProviderIndex - 1] == _providerList[_currProviderIndex])
                {
                    _currProviderIndex++;
                }

                if (_currProviderIndex < _providerList.Count)
                {
                    RequestProviderCount(_providerList[_currProviderIndex], _getCountHandler);
                }
                else
                {
                    // Counting is done, so the real run starts unless it was cancelled.
                    // _currProviderIndex is reset to 0 there.
                    if (_isCancelProcessFlag)
                    {
                        _endHandler(true);
                    }
                    else if (_isLoadProcessFlag)
                    {
                        ProcessProviderLoadData();
                    }
                    else
                    {
                        ProcessProviderModifyData(_modifyData);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels every recorded action of the current provider and raises the cancel flag. Steps
        /// already running still report back, and the next finished step or count reply then ends
        /// the run. Always returns true.
        /// </summary>
        public bool CancelAllRequest()
        {
            if (_recentActionID.Count > 0)
            {
                Log("[Service] CancelAction : " + _providerList[_currProviderIndex].ToString());
                foreach (ulong actionId in _recentActionID)
                {
                    _providerList[_currProviderIndex].CancelAction(actionId);
                }
            }

            _recentActionID.Clear();
            _isCancelProcessFlag = true;
            return true;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes every provider held, then drops the action IDs, the provider and load lists,
        /// the handlers and the timer, setting these fields to null.
        /// </summary>
        public void Dispose()
        {
            if (_recentActionID != null)
            {
                _recentActionID.Clear();
                _recentActionID = null;
            }

            if (_providerList != null)
            {
                foreach (DeviceDataProvider provider in _providerList)
                {
                    provider.Dispose();
                }

                _providerList.Clear();
                _providerList = null;
            }

            if (_providerLoadCalls != null)
            {
                _providerLoadCalls.Clear();
                _providerLoadCalls = null;
            }

            _relayHandler = null;
            _endHandler = null;
            if (_timer != null)
            {
                if (_timer.IsEnabled)
                {
                    _timer.Stop();
                }

                _timer = null;
            }

            _progressNotifyHandler = null;
            _parent = null;
        }

        #endregion
    }
}
