/*
 * Builds the set of device data stores that a message viewer needs for one connection, driven by
 * the device profile, and then hands them to the base service's Initialize. The constructor
 * registers privacy-lock widget types and, for supported devices, adds phonebook and SMS stores
 * when the profile lists Phonebook, and an MMS store when it lists MMSViewer and the platform is
 * not "space". It then reads box-support and delete flags from the profile. When the model
 * database marks a SIM phonebook, SIM stores are added later by OnMetaDataReloaded. Initialize
 * runs only once both the constructor has finished (_isCreated) and any pending metadata reload
 * has completed (_isCallbacked), called from whichever of the two finishes last. GetItems returns
 * data only once loading is done.
 */
using System;
using CalleVex.Common.Interfaces.DeviceDataService;
using DeviceDataServiceLib;
using DevFileServiceLib;
using SyncServiceLib;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Data.SqlClient;
using CalleVex.Common;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    #region Thunder
    /// <summary>
    /// Message viewer service that holds the stores and capability flags for one device; the item
    /// type EntrySaveData is passed to the generic base.
    /// </summary>
    public class MessageDevService : PimsDeviceServiceBase<EntrySaveData>
    {

        /// <summary>
        /// Each box flag defaults to true and is turned off only by an explicit "false" in the
        /// profile, or by the region and operator rules in the constructor.
        /// </summary>
        public bool SupportInBox
        {
            get
            {
                return _isSupportInbox;
            }
        }

        public bool SupportSentBox
        {
            get
            {
                return _isSupportSentbox;
            }
        }

        public bool SupportQueuedBox
        {
            get
            {
                return _isSupportQueuedbox;
            }
        }

        public bool SupportDraftBox
        {
            get
            {
                return _isSupportDraftbox;
            }
        }

        public bool SupportMyFolder
        {
            get
            {
                return _isSupportMyFolder;
            }
        }
        /// <summary>
        /// Unlike the box flags, this defaults to false and is turned on only when the profile
        /// value is "true".
        /// </summary>
        public bool CanDeleteItem
        {
            get
            {
                return _isCanDeleteItem;
            }
        }

        public bool SupportMMS
        {
            get
            {
                return _isSupportMMS;
            }
        }

        /// <summary>
        /// Set by OnMetaDataReloaded when a SIM phonebook carries an FDN property; nothing in this
        /// class resets it, so once true it stays true.
        /// </summary>
        public bool IsFDNEnabled = false;
        private bool _isSupportInbox = true;
        private bool _isSupportSentbox = true;
        private bool _isSupportQueuedbox = true;
        private bool _isSupportDraftbox = true;
        private bool _isSupportMyFolder = true;
        private bool _isCanDeleteItem = false; // MMS, SMS가 혼재되어 있는 단말을 위한 플래그 값
        /// <summary>
        /// Together with _isCreated this decides who calls Initialize: it is cleared while a
        /// metadata reload is pending and set again when the reload finishes.
        /// </summary>
        private bool _isCallbacked = true;
        private bool _isCreated = true;
        private bool _isSupportMMS = false;

        public MessageDevService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : base(deviceConnection, "Message", stateChanged, isSupportedDevice)
        {
            Log("");

            _isSupportDevice = isSupportedDevice;
            _deviceConnection = deviceConnection;

            // Held false for the rest of the constructor, so a reload callback that arrives early
            // does not start Initialize before the stores and flags are set up.
            _isCreated = false;

            // The private phonebook lock is added only for IsKookpan devices, while the SMS and
            // ODC phonebook locks are added for every device.
            if (null != _deviceConnection && null != _deviceConnection.Parent && _deviceConnection.Parent.IsKookpan)
            {
                _privacyLockTyprForWidgets.Add(PrivacyWidgetType.PRIVATE_PHONEBOOK);
            }
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.PRIVATE_SMS);
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.PRIVATE_ODCPHONEBOOK);

            if (null != deviceConnection && true == _isSupportDevice)
            {
                _deviceConnection = deviceConnection;
                _stateChanged = stateChanged;
                _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();

                // Runs only for supported devices; a device without a loaded profile fails
                // construction here.
                if (null == _deviceProfileForApp)
                {
                    throw new ApplicationException("Device profile (Message.xml) file can't be loaded. It may occured by device.");
                }

                //Phonebook 
                if (null != _deviceProfileForApp && true == _deviceProfileForApp.CheckItem((int)CalleVex.Common.Util.PROFILECATEGORY_DEVICE.Phonebook))
                {
                    PhonebookDeviceDataStoreForMessageViewer phoneDataStore = new PhonebookDeviceDataStoreForMessageViewer(deviceConnection, "Phonebook", "PHONEBOOK", tagDATASTORE.T_DSTORE_PHONEBOOK, tagDATATYPE.T_DType_CONTACT);
                    _dataStores.Add(phoneDataStore);

                    string sim_phonebook = deviceConnection.GetModelDBProperty("Datastore.SIM");
                    // Only the exact lowercase string "true" counts, so "True" or a missing
                    // property leaves the SIM phonebook path off.
                    bool bIsSim_Phonebook = (null != sim_phonebook && "true" == sim_phonebook) ? true : false;

                    if (bIsSim_Phonebook)
                    {
                        // Clearing the flag before the request means the constructor's final step
                        // will not call Initialize; OnMetaDataReloaded calls it instead.
                        _isCallbacked = false;
                        RequestReloadMetaData(OnMetaDataReloaded);
                    }

                    //SMS
                    SMSDeviceDataStore smsDataStore = new SMSDeviceDataStore(deviceConnection, "MESSAGE", "Message", tagDATASTORE.T_DSTORE_SMS, tagDATATYPE.T_DType_MESSAGE);
                    _dataStores.Add(smsDataStore);
                }

                //MMS
                if (null != _deviceProfileForApp && true == _deviceProfileForApp.CheckItem((int)CalleVex.Common.Util.PROFILECATEGORY_MESSAGE.MMSViewer) && deviceConnection.Platform.ToLower() != "space") // for Space
                {
                    _isSupportMMS = true;
                    MMSDeviceDataStore mmsDataStore = new MMSDeviceDataStore(deviceConnection, "MMS", "MMS", tagDATASTORE.T_DSTORE_MMS, tagDATATYPE.T_DType_MMS);
                    _dataStores.Add(mmsDataStore);
                }

                if (null != _deviceProfileForApp)
                {
                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SMSViewer/IsCanItemDelete"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SMSViewer/IsCanItemDelete").ToLower() == bool.TrueString.ToLower())
                        {
                            _isCanDeleteItem = true;
                        }
                    }
                    // A missing property keeps the default true, and any value other than "false"
                    // (case-insensitive) keeps it true as well.
                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportInbox"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportInbox").ToLower() == bool.FalseString.ToLower())
                        {
                            _isSupportInbox = false;
                        }
                    }
                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportSentbox"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportSentbox").ToLower() == bool.FalseString.ToLower())
                        {
                            _isSupportSentbox = false;
                        }
                    }
                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportQueuedbox"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportQueuedbox").ToLower() == bool.FalseString.ToLower())
                        {
                            _isSupportQueuedbox = false;
                        }
                    }
                    else
                    {
                        // For the queued and draft boxes, a missing property combined with region
                        // "KR" turns the box off; a property that is present always wins over the
                        // region.
                        if (RegistryManager.Region == "KR")
                            _isSupportQueuedbox = false;
                    }

                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportDraftbox"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportDraftbox").ToLower() == bool.FalseString.ToLower())
                        {
                            _isSupportDraftbox = false;
                        }
                    }
                    else
                    {
                        if (RegistryManager.Region == "KR")
                            _isSupportDraftbox = false;
                    }

                    // MyFolder reacts to both explicit values, and any other value leaves the
                    // default true.
                    if (null != _deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportMyFolder"))
                    {
                        if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportMyFolder").ToLower() == bool.FalseString.ToLower())
                        {
                            _isSupportMyFolder = false;
                        }
                        else if (_deviceProfileForApp.GetPropertyValue("Message/SupportBox/SupportMyFolder").ToLower() == bool.TrueString.ToLower())
                        {
                            _isSupportMyFolder = true;
                        }
                    }

                    bool _isKT_Space = false;
                    DeviceProfileInfo profileInfo = deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                    // Operator "skt" together with platform "space" (both case-insensitive) forces
                    // MyFolder off, overriding whatever the profile said.
                    if (null != profileInfo && null != profileInfo.Operator && "skt" == profileInfo.Operator.ToLower() && null != deviceConnection.Platform && "space" == deviceConnection.Platform.ToLower())
                        _isKT_Space = true;
                    
                    if (true == _isKT_Space)
                    {
                        _isSupportMyFolder = false;
                    }
                }
            }

            // Set even for unsupported devices, so Initialize runs at the end of the constructor
            // whenever no reload is pending.
            _isCreated = true;

            if (_isCallbacked)
            {
                Initialize();
            }
        }

        /// <summary>
        /// The finalizer calls the base Dispose with false.
        /// </summary>
        ~MessageDevService()
        {
            Log("");
            Dispose(false);
        }

        /// <summary>
        /// Does work only when the reload reports isFinished; in every case it returns true.
        /// </summary>
        private bool OnMetaDataReloaded(IService s, bool isFinished)
        {
            if (isFinished)
            {
                Log("");
                IDeviceConnection conn = s.DeviceConnection;

                // If the XML fails to load, no SIM stores are added, but the flag below is still
                // set and Initialize can still run.
                DeviceMetadatParser parse = new DeviceMetadatParser(conn.DeviceConnectionID);
                if (null != parse && parse.LoadXML())
                {
                    DevPropertyWrapper p1 = parse.GetProperty("SIM_PHONEBOOK", "DISPLAY_NAME"); //check sim_pb1
                    DevPropertyWrapper p2 = parse.GetProperty("SIM_PHONEBOOK2", "DISPLAY_NAME"); //check sim_pb2

                    // A SIM store is added only when that SIM has a DISPLAY_NAME property and no
                    // FDN has been seen yet.
                    if (null != p1)
                    {
                        //check sim_pb1 fdn
                        DevPropertyWrapper fdn = parse.GetProperty("SIM_PHONEBOOK", "FDN");
                        if (null != fdn)
                        {
                            IsFDNEnabled = true;
                        }

                        if (!IsFDNEnabled)
                        {
                            SIMPhonebookDeviceDataStoreForMessageViewer simPb1DataStore = new SIMPhonebookDeviceDataStoreForMessageViewer(conn, "SIMPhonebook", "SIM_PHONEBOOK", tagDATASTORE.T_DSTORE_SIM_PHONEBOOK, tagDATATYPE.T_DType_SIM_CONTACT);
                            _dataStores.Add(simPb1DataStore);
                        }
                    }

                    // Because IsFDNEnabled is shared and sticky, an FDN on the first SIM also
                    // keeps the second SIM's store from being added.
                    if (null != p2)
                    {
                        //check sim_pb2 fdn
                        DevPropertyWrapper fdn = parse.GetProperty("SIM_PHONEBOOK2", "FDN");
                        if (null != fdn)
                        {
                            IsFDNEnabled = true;
                        }

                        if (!IsFDNEnabled)
                        {
                            SIMPhonebookDeviceDataStoreForMessageViewer simPb2DataStore = new SIMPhonebookDeviceDataStoreForMessageViewer(conn, "SIMPhonebook2", "SIM_PHONEBOOK2", tagDATASTORE.T_DSTORE_SIM_PHONEBOOK2, tagDATATYPE.T_DType_SIM_CONTACT);
                            _dataStores.Add(simPb2DataStore);
                        }
                    }
                }
                _isCallbacked = true;

                // Example: if the callback fires while the constructor is still running,
                // _isCreated is false and this is skipped; the constructor then sets _isCreated,
                // sees _isCallbacked true, and calls Initialize itself.
                if (_isCreated)
                {
                    Initialize();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns _data only in the LOADED or PRIVATE_MODE states. Any other state throws, so
        /// callers must wait for loading to finish.
        /// </summary>
        public override object GetItems()
        {
            if (ServiceState.Loaded != State && ServiceState.PRIVATE_MODE != State)
            {
                throw new InvalidOperationException("DB isn't loaded yet!");
            }
            return _data;
        }
    }

    #endregion Thunder
}
