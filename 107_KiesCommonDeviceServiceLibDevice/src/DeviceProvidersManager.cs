/*
 * Runs an ordered list of device data providers one after another, either as a load pass or as a
 * modify pass. Each provider's asynchronous completion is chained to the next provider through a
 * relay callback, and the pass finishes through an end callback. Providers are paired by index
 * with a load call and an optional modify call. When a progress handler is supplied, a first pass
 * asks each provider for its item count to build the totals, and then the real pass starts from
 * index 0. Intermediate responses lower the remaining count and post progress to the UI
 * dispatcher, and a process-end response with items arms a timeout that cancels outstanding
 * actions.
 */
using DeviceManagerLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using DeviceDataServiceLib;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.Util;
using Kies.Locale;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	public class DeviceProvidersManager : IDisposable
	{
		/// <summary>
		/// Both call shapes return the started action ID, or ulong.MaxValue when no action was
		/// started; the RecentActionID setter ignores that value.
		/// </summary>
		public delegate ulong DeviceProviderLoadCall(DeviceDataProvider provider, ActionResultHandler responseHandler);
		public delegate ulong DeviceProviderModifyCall(DeviceDataProvider provider, ActionResultHandler responseHandler, object modifyObject);

		/// <summary>
		/// Bound to OnDeviceResponse and handed to every provider except the last, so that its
		/// completion advances the chain.
		/// </summary>
		private ActionResultHandler _relayHandler;
		/// <summary>
		/// Handed to the last provider of a pass. At first it is ProviderProcessEnd, but ReInit
		/// replaces it with the caller's handler directly.
		/// </summary>
		private ActionResultHandler _endHandler;

		/// <summary>
		/// The caller's end handler, which ProviderProcessEnd calls after it stops the timeout
		/// timer.
		/// </summary>
		private ActionResultHandler _dummyEndHandler;
		private DispatcherTimer _timer;

		/// <summary>
		/// These three lists run in parallel by index. The modify list stays empty when providers
		/// are only added through AddProviderLoad.
		/// </summary>
		private List<DeviceDataProvider> _providerList= new List<DeviceDataProvider>();
		private List<DeviceProviderLoadCall> _providerLoadCalls = new List<DeviceProviderLoadCall>();
		private List<DeviceProviderModifyCall> _providerModifyCalls = new List<DeviceProviderModifyCall>();

		/// <summary>
		/// Index of the provider whose action is in flight; the count pass and the real pass both
		/// move it.
		/// </summary>
		private int _currProviderIndex = 0;

		/// <summary>
		/// Action IDs started on the current provider, kept for CancelAllRequest and cleared every
		/// time the index advances.
		/// </summary>
		private List<ulong> _recentActionID = new List<ulong>();

		private OnNotify _progressNotifyHandler = null;
		private IService _parent = null;

		/// <summary>
		/// True for a load pass and false for a modify pass; OnDeviceResponse and
		/// ResponseProviderCount use it to pick which call list to walk.
		/// </summary>
		private bool _isLoadProcessFlag = true;
		/// <summary>
		/// Set by CancelAllRequest. On the next completion the index jumps to the end so that the
		/// chain finishes.
		/// </summary>
		private bool _isCancelProcessFlag = false;

		/// <summary>
		/// The total is filled by the count pass, and the remaining count is lowered by each
		/// non-end progress response; here they are only ever added to.
		/// </summary>
		private int _totalProgressCount = 0;
		private int _remainProgressCount = 0;

		public ulong RecentActionID
		{
			set
			{
				if (ulong.MaxValue != value)
				{
					_recentActionID.Add(value);
				}
			}
		}

		ActionResultHandler _getCountHandler;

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

		void ProviderProcessEnd(bool result)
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
			if (null == provider) return;
			
			// Once any modify call is registered, adding a load-only provider discards all three
			// lists. For example, after two AddProvider calls, one AddProviderLoad leaves only the
			// new provider.
			if (null != _providerModifyCalls && 0 < _providerModifyCalls.Count)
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
			if (null == provider) return;

			if (null != _providerModifyCalls && 0 < _providerModifyCalls.Count)
			{
				_providerModifyCalls.Clear();
				_providerLoadCalls.Clear(); 
				_providerList.Clear();
			}

			_providerList.Add(provider);
			_providerLoadCalls.Add(DefaultLoadData);
		}

		public void AddProvider(DeviceDataProvider provider, DeviceProviderLoadCall callLoad, DeviceProviderModifyCall callModify)
		{
			if (null == provider) return;
			_providerList.Add(provider);
					
			// A null load call falls back to DefaultLoadData. A null modify call is stored as is,
			// and the pass treats a null entry as "skip, already done".
			if (null == callLoad)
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
			if (null != _providerList && _providerList.Count > nIndex)
			{
				return _providerList[nIndex];
			}

			return null;
		}

		/// <summary>
		/// Clears every list and swaps the end handler; the timer and the counters are left as they
		/// are.
		/// </summary>
		public void ReInit(ActionResultHandler endHandler)
		{
			_providerList.Clear();
			_providerLoadCalls.Clear();
			_providerModifyCalls.Clear(); 
			_endHandler = endHandler;
		}

        public DeviceDataProvider HeaderProvider
        {
            get {
                if (_providerList != null && _providerList.Count > 0)
                {
                    return _providerList[0];
                }

                return null;
            }
        }

		/// <summary>
		/// Always starts at provider 0 with the relay handler, even when there is only one
		/// provider. OnDeviceResponse then finds the index past the end and calls the end handler.
		/// With no load calls registered, nothing runs and no end handler fires.
		/// </summary>
		public void ProcessProviderLoadData()
		{
			_isLoadProcessFlag = true;
			_isCancelProcessFlag = false;

			_currProviderIndex = 0;

			if (_providerList == null || _providerLoadCalls.Count < 1)
			{
				return;
			}
			
            // A null call is treated as a finished provider by invoking the relay handler straight
            // away.
            if (_providerLoadCalls[0] == null)
            {
                _relayHandler(true);
                return;
            }

            RecentActionID = _providerLoadCalls[0](_providerList[0], _relayHandler);
		}

		/// <summary>
		/// Without a notify handler, a single provider gets the end handler directly, while several
		/// providers start with the relay handler. With a handler, the count pass runs first. With
		/// zero providers, nothing happens.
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
                    }
                    else
                    {
                        RecentActionID = _providerLoadCalls[0](_providerList[0], _relayHandler);
                    }
                }
                else if (_providerList != null && _providerList.Count == 1)
                {

                    if (_providerLoadCalls[0] == null)
                    {
                        _endHandler(true);
                    }
                    else
                    {
                        RecentActionID = _providerLoadCalls[0](_providerList[0], _endHandler);
                    }
                }
            }
            else if (_providerList != null && _providerList.Count > 0)
            {
                RequestProviderCount(_providerList[0], _getCountHandler);
            }
		}

		object _modifyData = null;
		/// <summary>
		/// A null modifyData returns without starting, although the pass has already been switched
		/// to modify mode.
		/// </summary>
		public void ProcessProviderModifyData(object modifyData)
		{
			_isLoadProcessFlag = false;
			_isCancelProcessFlag = false;

			if (null !=	modifyData)
			{
				_modifyData = modifyData;
			}
			else
			{
				return;
			}
			
			_currProviderIndex = 0;

            if (_providerList == null || _providerModifyCalls.Count < 1)
            {
                return;
            }

            if (_providerModifyCalls[0] == null)
            {
                _relayHandler(true);
                return;
            }

            RecentActionID = _providerModifyCalls[0](_providerList[0], _relayHandler, _modifyData);
		}

		/// <summary>
		/// Unlike the other overload, this one stores and passes on a null modifyData.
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
                    }
                    else
                    {
                        RecentActionID = _providerModifyCalls[0](_providerList[0], _relayHandler, _modifyData);
                    }
                }
                else if (_providerList != null && _providerList.Count == 1)
                {

                    if (_providerModifyCalls[0] == null)
                    {
                        _endHandler(true);
                    }
                    else
                    {
                        RecentActionID = _providerModifyCalls[0](_providerList[0], _endHandler, _modifyData);
                    }
                }
            }
            else if (_providerList != null && _providerList.Count > 0)
            {
                RequestProviderCount(_providerList[0], _getCountHandler);

            }
		}

		/// <summary>
		/// Disposes every provider and drops the handlers, and stops the timeout timer if it is
		/// running.
		/// </summary>
		public void Dispose()
		{
			if (null != _recentActionID)
			{
				_recentActionID.Clear();
				_recentActionID = null;
			}

			if (null != _providerList)
			{
                foreach (DeviceDataProvider provider in _providerList)
				{
					provider.Dispose();
				}

				_providerList.Clear();
				_providerList = null;
			}

			if (null != _providerLoadCalls)
			{
				_providerLoadCalls.Clear();
				_providerLoadCalls = null;
			}
			 
			_relayHandler = null;
			_endHandler = null;

			if (null != _timer)
			{
				if (_timer.IsEnabled)
					_timer.Stop();

				_timer = null;
			}

			_progressNotifyHandler = null;
			_parent = null;
		}

		/// <summary>
		/// An isEnd of true means the current provider finished. For example, with three load
		/// calls: after provider 0 ends, the index becomes 1 and provider 1 runs with the relay
		/// handler; after that, the index becomes 2, and since 2 &gt;= 3 - 1, provider 2 gets the
		/// end handler.
		/// </summary>
		private void OnDeviceResponse(bool isEnd)
		{
			if (isEnd == true)
			{
				_currProviderIndex++;
				_recentActionID.Clear();

				if (_isCancelProcessFlag == true)
				{
					// Pushing the index to the provider count makes the range test below choose
					// the end handler.
					_currProviderIndex = _providerList.Count;
				}

				if ((_isLoadProcessFlag == true && _providerLoadCalls.Count < (_currProviderIndex + 1))
					|| (_isLoadProcessFlag != true && _providerModifyCalls.Count < (_currProviderIndex + 1)))
				{
					_endHandler(isEnd);
				}
				else
				{
					if (_isLoadProcessFlag == true)
					{
						if (_providerLoadCalls[_currProviderIndex] == null)
						{
							// A null entry is skipped by invoking the relay or end handler itself,
							// so the chain keeps moving.
							if (_currProviderIndex >= _providerLoadCalls.Count - 1)
							{
								_endHandler(isEnd);
							}
							else
							{
								_relayHandler(isEnd);
							}
						}
						else
						{
							RecentActionID = _providerLoadCalls[_currProviderIndex](_providerList[_currProviderIndex], (_currProviderIndex >= _providerLoadCalls.Count - 1) ? _endHandler : _relayHandler);
						}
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
						}
						else
						{
							RecentActionID = _providerModifyCalls[_currProviderIndex](_providerList[_currProviderIndex], (_currProviderIndex >= _providerModifyCalls.Count - 1) ? _endHandler : _relayHandler, _modifyData);
						}
					}	
				}
			}
            else
            {
                // An isEnd of false is a progress response from the current provider, read through
                // LastActionResponse.
                tagACTION_RESPONSE response = _providerList[_currProviderIndex].LastActionResponse;

				// The process-end response is not an item, so it does not lower the remaining
				// count.
				if (response.actionFlag != tagACTIONFLAG.ACTIONFLAG_PROCESSEND)
				{
					_remainProgressCount--;

                    Log(string.Format("[{0}/{1}], {2}", _remainProgressCount, _totalProgressCount , response.ToString()));
				}

				Action action = null;

					ServiceEventArgs newEvnet = new ServiceEventArgs();

					newEvnet.totalActionCount = _totalProgressCount;
					newEvnet.remainedActionCount = _remainProgressCount;

					if (_progressNotifyHandler != null)
					{
						// BeginInvoke queues the handler to run later on the application's
						// dispatcher; newEvnet holds the counts as they were at this moment.
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action = () =>
															{
																_progressNotifyHandler(_parent, newEvnet);
															});
					}
					

				if (response.actionFlag == tagACTIONFLAG.ACTIONFLAG_PROCESSEND)
				{
					if (0 < response.response)
					{
						Log(string.Format("DeviceProvidersManager : TimeOverCheckStart - ItemCount({0})", response.response));

						if (_timer != null)
						{
							_timer.Stop();
							_timer = null;
						}

						_timer = new DispatcherTimer();
						// The timeout grows with the item count: 20 items give 50000 + 20 * 1500 =
						// 80000 ms. Each new process-end response replaces any running timer.
						_timer.Interval = TimeSpan.FromMilliseconds(50000 + response.response * 1500);
						_timer.Tick += new EventHandler(InvokeTimeOverHandler);
						_timer.Start();
					}
				}
            }		
		}

		/// <summary>
		/// When the timer fires, it is stopped and cleared so that it fires only once, and then
		/// every recorded action is cancelled.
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
			// Each message is prefixed with the current provider, or with "Null Provider" when the
			// index is past the list.
			OBRARENLogger.Log(string.Format("[{0}/{1}]", (_providerList.Count == 0 || _providerList.Count <= _currProviderIndex)
					? "Null Provider" : _providerList[_currProviderIndex].ToString(), msg));
		}

		/// <summary>
		/// When the provider or its connection is null, this returns ulong.MaxValue and no callback
		/// is invoked, so the chain waits there.
		/// </summary>
		private ulong DefaultLoadData(DeviceDataProvider provider, ActionResultHandler responseHandler)
		{
			Log("");

			if (provider != null)
			{
				if (provider.DeviceConnection != null)
				{
                    Log("[Service]" + provider.ToString() + ": LoadStart");
                    return provider.LoadData(responseHandler);
				}
			}
			return ulong.MaxValue;
		}

		/// <summary>
		/// When there is no connection, no count is requested and no callback follows.
		/// </summary>
		private void RequestProviderCount(DeviceDataProvider provider, ActionResultHandler responseHandler)
		{
			if (provider != null)
			{
				if (provider.DeviceConnection != null)
				{
					Log("[Service] RequestCount" + provider.ToString());
					provider.CountItem(responseHandler);
				}
			}
		}

		/// <summary>
		/// Only a process-end response counts, and its response value is the provider's item count,
		/// added to both the total and the remaining count after a cast to int.
		/// </summary>
		private void ResponseProviderCount(bool isEnd)
		{
			tagACTION_RESPONSE response = _providerList[_currProviderIndex].LastActionResponse;

			if (response.actionFlag == tagACTIONFLAG.ACTIONFLAG_PROCESSEND)
			{
				long processCount = response.response;
				_totalProgressCount += (int)processCount;
                _remainProgressCount += (int)processCount;

				Log("[Service] ResponseCount" + _providerList[_currProviderIndex].ToString());

				_currProviderIndex++;
				_recentActionID.Clear();

				if (_isCancelProcessFlag == true)
				{
					_currProviderIndex = _providerList.Count;
				}

				// A provider equal to the one just counted is skipped, so that its items are not
				// added twice. This works only for neighbours: [A, A, B] counts A once and then B.
				if(_currProviderIndex > 0 && _currProviderIndex < _providerList.Count && _providerList.Count > 1)
				{
					if(_providerList[_currProviderIndex - 1] == _providerList[_currProviderIndex])
					{
						_currProviderIndex++;
					}
				}

				if (_currProviderIndex < _providerList.Count)
				{
					RequestProviderCount(_providerList[_currProviderIndex], _getCountHandler);
				}
				else
				{
					// After every provider has been counted, the real pass starts again from index
					// 0, unless it was cancelled. The ProcessProvider methods without a notify handler
					// set the index back to 0 themselves.
					if (_isCancelProcessFlag == true)
					{
						_endHandler(true);
					}
					else if (_isLoadProcessFlag == true)
					{
						// Starting the real pass resets the index to 0 and uses _modifyData kept
						// from the earlier call.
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
		/// Cancels every recorded action on the current provider and flags the pass as cancelled;
		/// the flag takes effect at the next completion. It always returns true.
		/// </summary>
		public bool CancelAllRequest()
		{
			if (0 < _recentActionID.Count)
			{
				Log("[Service] CancelAction : " + _providerList[_currProviderIndex].ToString());
				foreach (ulong actionid in _recentActionID)
				{
					_providerList[_currProviderIndex].CancelAction(actionid); 
				}
			}

			_recentActionID.Clear();
			_isCancelProcessFlag = true;
			return true;
		}
	}
}
