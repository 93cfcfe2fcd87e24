/*
 * Gives access to memo data on a connected device. The constructor registers a single
 * MemoDeviceDataStore, with its loaded-data cache turned off, and adds Memo to the privacy-lock
 * types for widgets. GetItems hands out a clone of the shared _data, but only after a load or save
 * has finished. The two count methods split that same _data by memo type into text memos and voice
 * memos. After every save completes, each registered store reloads into _data, and cancelling
 * reports the user as the reason.
 */
using System.Diagnostics;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

using DeviceDataServiceLib;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class MemoDeviceService : PimsDeviceServiceBase<MemoItems>
    {
        public MemoDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice, IDeviceProfile deviceProfile)
            : base(deviceConnection, "Memo", stateChanged, isSupportedDevice)
        {
            Log("");
            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;

            _privacyLockTyprForWidgets.Add(PrivacyLockType.Memo);
            IsDevice = true;
            MemoDeviceDataStore memoStore = new MemoDeviceDataStore(deviceConnection, "MEMO", "MEMOS", tagDATASTORE.DS_MEMO, tagDATATYPE.DT_MEMO, _twoPhoneMode, deviceProfile);
            memoStore._deviceDataProvider.EnableLoadedDataCache = false;
            // This is the only store the service registers, so OnResponseAllSaved reloads from
            // this store alone.
            _dataStores.Add(memoStore);

        }

        ~MemoDeviceService()
        {
            Dispose(false);
        }

        public override object GetItems()
        {
            MemoItems memo = _data;
            // Only the Loaded and Saved states return data. Any other state, such as a load still
            // running, returns null even if _data holds items.
            if (State != ServiceState.Loaded && State != ServiceState.Saved)
            {
                Log("State is invalid.");
                Trace.WriteLine("[MemoDeviceService]Device Data == null");
                return null;
            }

            return memo.Clone();
        }

        public override int GetItemCount()
        {
            MemoItems mItems = _data;

            if (mItems == null)
                return 0;

            int realCount = 0;

            foreach (MemoItem item in mItems.Items)
            {
                // Only the four text memo types are counted. Voice types are counted by
                // GetVoiceMemoCout, so items made of 3 text memos and 2 voice memos give 3 here.
                if (item.MemoType == MemoEnumType.NORMAL_TEXT_MEMO || item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO || item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO || item.MemoType == MemoEnumType.MEMOTYPE_TEXT)
                {
                    realCount++;
                }
            }

            return realCount;
        }

        public int GetVoiceMemoCout()
        {
            MemoItems mItems = _data;

            if (mItems == null)
                return 0;

            int realCount = 0;

            foreach (MemoItem item in mItems.Items)
            {
                // Counts only home-mode and business-mode voice memos, which is the other half of
                // the split made in GetItemCount.
                if (item.MemoType == MemoEnumType.H_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.B_MODE_VOICE_MEMO)
                {
                    realCount++;
                }
            }

            return realCount;
        }

        public override IPimsProfile PIMSProfile
        {
            get
            {
                // This service provides no profile, so callers always get null.
                return null;
            }
        }

        protected override void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
        {
            foreach (PimsDeviceDataStoreBase<MemoItems> dStore in _dataStores)
            {
                // Refreshes _data from the device store after the save finishes. A null worker and
                // null event args are passed because this runs outside a background job.
                dStore.LoadDataFromDB(ref _data, null, null);
            }
        }

        public override void RequestCancelData()
        {
            ServiceEventArgs args;
            args = new ServiceEventArgs();
            // Marks the cancel as user-initiated before every pending request is cancelled.
            args.err = SerivceErrorReason.User;
            CancelAllRequests(args);
        }

    }
}
