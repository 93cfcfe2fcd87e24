/*
 * Serves memo data from a connected device. The constructor registers a memo data store and, when
 * the model database flags voice memo support, a second voice memo store, both in the base class's
 * _dataStores list. Once all saves complete, each store reloads in list order into the shared
 * _data, which the getters then read. GetItems hands out a clone only in the Ready or Saved state,
 * and the two count methods split the same item list into text memos and voice memos. Cancelling
 * passes a transfer-cancel reason to the base class's CancelAllRequests.
 */
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MemoDeviceService : PimsDeviceServiceBase<MemoItems>
    {
        #region Constructor/Destructor
        public MemoDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Memo", stateChanged, isSupportedDevice)
        {
            Log("");

            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;

            // Adds the privacy memo widget type to the base class's privacy-lock widget list.
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.PrivacyMemo);

            ProfileAccessor profileAccessor = new ProfileAccessor(_deviceConnection);

            _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();

            MemoDeviceDataStore memoPreviewStore = new MemoDeviceDataStore(deviceConnection, "MEMO", "MEMOS",
                       DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_MEMO, DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_MEMO, _twoPhoneMode);

            _dataStores.Add(memoPreviewStore);

            string isSupportedVoiceMemo = deviceConnection.GetModelDBProperty("Datastore.Voicememo");

            // The property must equal the exact string "true"; null, "True" or any other value
            // leaves the voice memo store out.
            if (isSupportedVoiceMemo == "true")
            {
                VoiceMemoDeviceDataStore voiceMemoPreviewStore = new VoiceMemoDeviceDataStore(deviceConnection, "VOICEMEMO", "VOICEMEMO",
                                            DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_VOICEMEMO, DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_MMO, _twoPhoneMode);

                _dataStores.Add(voiceMemoPreviewStore);
            }
        }

        ~MemoDeviceService()
        {
            Dispose(false);
        }
        #endregion

        #region Abstract member overriding

        public override object GetItems()
        {
            MemoItems memoItemSource = _data;
            // In any state other than Ready or Saved, null is returned; otherwise the caller gets
            // the result of Clone() instead of _data itself.
            if (State != ServiceState.Ready && State != ServiceState.Saved)
            {
                Log("State is invalid.");
                Trace.WriteLine("[MemoDeviceService]Device Data == null");
                return null;
            }

            return memoItemSource.Clone();
        }

        public override int GetItemCount()
        {
            // _data is read into a local once, so the null check and the loop use the same
            // instance.
            MemoItems memoItemSource = _data;
            if (memoItemSource == null)
                return 0;

            int itemCount = 0;

            foreach (var item in memoItemSource.Items)
            {
                // Counts text memos and MRA entries, private or not, and leaves voice memo types
                // to GetVoiceMemoCout. For example, 3 memos, 1 PrivacyMRA and 2 voice memos give
                // 4.
                if (item.MemoType == MemoEnumType.Memo || item.MemoType == MemoEnumType.PrivacyMemo ||
                    item.MemoType == MemoEnumType.MRA || item.MemoType == MemoEnumType.PrivacyMRA)
                    itemCount++;
            }

            return itemCount;
        }

        public int GetVoiceMemoCout()
        {
            MemoItems memoItemSource = _data;
            if (memoItemSource == null)
                return 0;

            int voicecount = 0;

            foreach (var item in memoItemSource.Items)
            {
                if (item.MemoType == MemoEnumType.VoiceMemo || item.MemoType == MemoEnumType.PrivacyVoiceMemo)
                {
                    voicecount++;
                }
            }
            return voicecount;
        }

        protected override void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
        {
            for (int index = 0; index < _dataStores.Count; index++)
            {
                // The cast requires every entry in _dataStores to derive from
                // PimsDeviceDataStoreBase<MemoItems>; any other entry throws InvalidCastException.
                PimsDeviceDataStoreBase<MemoItems> dataStore = (PimsDeviceDataStoreBase<MemoItems>)_dataStores[index];
                // Each store loads into the shared _data by reference, so a later store may add
                // to or replace what an earlier store loaded.
                dataStore.LoadDataFromDB(ref _data, null, null);
            }
        }

        public override void RequestCancelData()
        {
            ServiceEventArgs err = new ServiceEventArgs();
            err.err = SerivceErrorReason.TransferCancel;
            CancelAllRequests(err);
        }
        #endregion
    }
}
