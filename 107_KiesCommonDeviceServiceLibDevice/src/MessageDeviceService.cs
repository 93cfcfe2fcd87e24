/*
 * Puts together the phone's message data and the stores that load it. The constructor fills the
 * shared EntrySaveData with the model name, the MMS version and the folder flags. It then adds the
 * data stores in a fixed order: phonebook, SMS, and MMS only when the profile asks for an MMS
 * viewer. The SMS and MMS stores get the same SupportMessageFolder object and profile, so both
 * filter by one set of folder flags. GetItems hands out that EntrySaveData only once a load or
 * save has finished.
 */
using System.Diagnostics;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

using DeviceDataServiceLib;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// The messages on the phone: the contacts that name their senders, the SMS and, where the
    /// phone's message profile has an MMS viewer, the MMS, in one EntrySaveData. The SMS and MMS
    /// stores keep only the messages of the folders that the profile supports.
    /// </summary>
    public class MessageDeviceService : PimsDeviceServiceBase<EntrySaveData>
    {
        public MessageDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Message", stateChanged, isSupportedDevice)
        {
            Log("");
            _data = new EntrySaveData();

            _privacyLockTyprForWidgets.Add(PrivacyLockType.MESSAGE);
            _privacyLockTyprForWidgets.Add(PrivacyLockType.MMS);

            // With no connection or an unsupported device, the service keeps an empty
            // EntrySaveData and no data stores, but the privacy lock types are already set.
            if (deviceConnection == null || !isSupportedDevice)
                return;

            IDeviceProfile profile = _deviceProfileForApp;
            _data.ModelName = deviceConnection.Parent.ModelName;
            _data.SupportMMSVersion = _supportMMSVersion;
            // A folder counts as supported unless the profile says otherwise.
            _data.BoxSupport = new SupportMessageFolder(
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportInbox),
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportSentbox),
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportOutbox),
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportQueuedbox),
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportDraftbox),
                IsBoxSupported(profile, PROFILECATEGORY_MESSAGE.SupportMyFolder));

            _dataStores.Add(new PhonebookDeviceDataStoreForMessageViewer(deviceConnection, "Phonebook", "PHONEBOOK", tagDATASTORE.T_DSTORE_PHONEBOOK, tagDATATYPE.T_DType_CONTACT));
            _dataStores.Add(new SMSDeviceDataStore(deviceConnection, "MESSAGE", "Message", tagDATASTORE.T_DSTORE_SMS, tagDATATYPE.T_DType_MESSAGE, _data.BoxSupport, profile));
            if (profile != null && profile.CheckItem((int)PROFILECATEGORY_MESSAGE.MMSViewer))
                _dataStores.Add(new MMSDeviceDataStore(deviceConnection, "MMS", "MMS", tagDATASTORE.T_DSTORE_MMS, tagDATATYPE.T_DType_MMS, _data.BoxSupport, profile));
        }

        ~MessageDeviceService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only a profile value equal to "false", in any letter case, turns a folder off; a null
        /// profile, a missing value, or a value such as "0" or "no" counts as supported.
        /// </summary>
        private static bool IsBoxSupported(IDeviceProfile profile, PROFILECATEGORY_MESSAGE box)
        {
            string value = profile == null ? null : profile.GetPropertyValue((int)box);
            return value == null || value.ToLower() != bool.FalseString.ToLower();
        }

        public override object GetItems()
        {
            // Any other state, such as Loading or Failed, gives null rather than a partly filled
            // object.
            if (State != ServiceState.Loaded && State != ServiceState.Saved)
            {
                Log("State is invalid.");
                Trace.WriteLine("[MessageDeviceService]Device Data == null");
                return null;
            }

            return _data;
        }
    }
}
