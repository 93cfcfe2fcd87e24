/*
 * Syncs contacts between a connected phone and one contact store chosen in the sync settings:
 * Outlook, Google, Yahoo, Lotus, or a Windows address book or contact folder. The constructor
 * reads the phone's profile flags and a registry direction value, then prepareProvider fixes the
 * target and the folders that hold sync metadata. loadPhonedata asks the phone for a sync ID when
 * history is supported, and then loads either the change history or the full phonebook through
 * callbacks that report progress and finally start prepareSync. createProvider builds a phone
 * provider and a target provider, copies shared flags onto both, and item_conflictHandler settles
 * conflicts, asking the user through a dialog when needed. finalizeSync starts a 500 ms timer
 * whose callback waits for the phone to finish, after which CloseAllInstance saves web tokens,
 * disposes the providers and ends the job.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Threading;

using Kies.Interface.Framework;
using Kies.Interface.Device;

using DeviceHost.Model;
using Kies.Common.DeviceServiceLib;

using DeviceDataServiceLib;
using Kies.Plugin.SyncProviderLib;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Contact-specific sync view model. The base class owns most of the shared state used here,
    /// such as _eSyncTarget, the folder paths, _providerPhone, _providerTarget, _dataProvider and
    /// the flags that createProvider copies onto the providers.
    /// </summary>
    public class SyncVM_Phonebook : SyncVM_Common
    {

        #region Variables
        /// <summary>
        /// Typed references to the concrete providers. createProvider also stores them in the base
        /// _providerPhone and _providerTarget, and initProvider and CloseAllInstance dispose them
        /// through these typed fields.
        /// </summary>
        private PhoneContactProvider _providerPhoneContact = null;
        private OutlookContactProvider _providerOutlook = null;
        private GoogleProvider_Contact _providerGoogle = null;
        private YahooProvider_Contact _providerYahoo = null;
        private WindowsAddressProvider _providerWindowsAddress = null;
        private WindowsContactProvider _providerWindowsContact = null;
        // Added for Group Sync
        private bool _bSupportGroup = false;
        /// <summary>
        /// _bIsGroupSync holds the result of IsGroupSync, captured by IsGroupSyncOptionChanged
        /// during loadPhonedata; createProvider uses it to choose the group-aware provider classes.
        /// _bSupportGroup starts from the phone profile and can only be turned off again by
        /// createProvider.
        /// </summary>
        private bool _bIsGroupSync = false;
        /// <summary>
        /// Set only by IsSyncDirectionChanged and never cleared in this class. When it is true,
        /// GetSyncIDResultHandler abandons sync history, and createProvider passes it on to the
        /// phone provider.
        /// </summary>
        private bool _bIsSyncDirectionChanged = false;
        #endregion

        #region Properties
        /// <summary>
        /// Each of the six Is...Sync properties compares _eSyncTarget, which prepareProvider sets
        /// once from the settings text. Every branch there assigns exactly one target, so exactly
        /// one of these properties is true after construction.
        /// </summary>
        public bool IsOutlookSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_OUTLOOK) return false;
                return true;
            }
        }

        public bool IsGoogleSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_GOOGLE) return false;
                return true;
            }
        }

        public bool IsYahooSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_YAHOO) return false;
                return true;
            }
        }

        public bool IsLotusSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_LOTUS) return false;
                return true;
            }
        }

        public bool IsWindowsAddressSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_WINDOWSADDRESS) return false;
                return true;
            }
        }

        public bool IsWindowsContactSync
        {
            get
            {
                if (_eSyncTarget != SyncTarget.SYNC_TARGET_WINDOWSCONTACT) return false;
                return true;
            }
        }
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Reads the phone's Phonebook profile to set the last-modified-time, sync history and
        /// group flags, then applies a model database option and a registry value, and finally
        /// calls prepareProvider. The flags set here stay in fields until createProvider copies
        /// them onto both providers.
        /// </summary>
        public SyncVM_Phonebook(IDeviceHelper deviceHelper, IPluginHost pluginHost, string sAccount, Kies.Plugin.DeviceHost.DeviceHostVM deviceHostVM)
            : base(deviceHelper, pluginHost, sAccount, deviceHostVM)
        {
	        SetLastProcessMethodInfo("Begin : SyncVM_Phonebook");

            // Marks the datastore as phonebook; item_conflictHandler checks this value before it
            // applies the Outlook one-way rules.
            this._eSyncDatastore = SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK;
            _phoneProfile = _deviceConnection.Parent.GetDeviceProfile("Phonebook");
            if (_phoneProfile != null)
            {
                // The property value is compared to "true" case-insensitively. For example "TRUE"
                // enables the flag, while "1", an empty value or a missing profile leaves the flag
                // as it was.
                string lastModifiedFieldSupport = _phoneProfile.GetPropertyValue("Phonebook/LastModifiedTime");
                if (!String.IsNullOrEmpty(lastModifiedFieldSupport) && lastModifiedFieldSupport.ToLowerInvariant() == "true")
                {
                    _bSupportLastModificationTime = true;
                }
            }

            //Phone으로부터 Syncheader로 들어오는 정보를 확인해서 최종적으로 Sync History flow를 탈지 결정해야 한다.
            //Syncheader 가 들어오지 않으면 내부 _bSupportSyncHistoryInDevice = false
            if (_phoneProfile != null)
            {
                // Sync history is tracked in two flags. _bSupportSyncHistory can be switched off
                // for this run by GetSyncIDResultHandler, while _bSupportSyncHistoryInDevice keeps
                // the device capability and decides in timer_SyncEnd whether a new sync ID is
                // written back.
                string syncHistory = _phoneProfile.GetPropertyValue("Phonebook/SyncHistory");
                if (!String.IsNullOrEmpty(syncHistory) && syncHistory.ToLowerInvariant() == "true")
                {
                    _bSupportSyncHistory = true;
                    _bSupportSyncHistoryInDevice = true;
                }

                //Check Support Group Sync
                DataFieldInfo groupNameInfo = _phoneProfile.GetFieldInfo(327771);
                // Group support comes from the numeric value of a profile field, and an empty
                // value is read as 0. So only a positive number such as "30" sets _bSupportGroup,
                // and createProvider may still clear it later.
                if (groupNameInfo != null)
                {
                    //Support Group Sync
                    if (Convert.ToInt32(String.IsNullOrEmpty(groupNameInfo.value) ? "0" : groupNameInfo.value) > 0)
                    {
                        _bSupportGroup = true;
                    }
                }
            }

            // 가장 큰 문제는 Low 단말이다. 예를 들면 6.x에서 Syncheader를 생성하지 않음...
            if (deviceHelper.Device.Platform.Contains("Android") && !_bSupportSyncHistoryInDevice && _bSupportLastModificationTime)
            {
                // On a device whose platform name contains "Android" (a case-sensitive match),
                // reporting last-modified support but no device sync history turns last-modified
                // support off. The providers then get SupportLastModificationTime false, and
                // loadPhonedata_ActionResultHandler does not copy photos.
                _bSupportLastModificationTime = false;
            }

            // Only an exact "true" for this model property counts. It makes finalizeSync call
            // SendLastEndSessionAction instead of SendAction2Phone, and it is handed to the phone
            // provider as SupportDirectSendAction.
            if (this._deviceConnection.Parent.GetModelDBProperty("ImmediateSendingAction") == "true")
            {
                _bDirectSendAction = true;
            }

            string keyPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\";
            // Registry.GetValue returns the default 1 when the value name is absent and null when
            // the key is absent, which ?? turns into 1. So phone-first ordering is on unless the
            // value holds something other than 1, and createProvider later clears it for
            // non-Outlook targets.
            int regValue = (int) (Microsoft.Win32.Registry.GetValue(keyPath, "ReverseSyncDirection", 1) ?? 1);
            if (regValue == 1)
            {
                _bToPhoneSyncFirst = true;
            }
            
            // The Is...Sync properties only give meaningful results after this call, because
            // prepareProvider is what sets _eSyncTarget.
            prepareProvider();

            SetLastProcessMethodInfo("End : SyncVM_Phonebook");
        }

        /// <summary>
        /// Chooses the sync target from the contacts selection text and, for each target, derives
        /// the persistent metadata folders (_folderLocal, _folderRemote), the temp folders under
        /// _tempFolderUri, and the path of a static target profile. Any text other than the five
        /// named values selects Outlook.
        /// </summary>
        private void prepareProvider()
        {
            SetLastProcessMethodInfo("Begin : prepareProvider");

            SyncSettingObject sso = this._deviceHostVM.DeviceHost.SyncSetting;
            string items = sso.CONTACTS_ItemSelectText;

            // Builds a per-device folder name. For example, model "M1", connection ID 42, account
            // folder name "acc" and a two-phone mode whose name starts with "m" give
            // Sync_Contact_M1_00000042_acc_M. {1:D8} pads the ID to eight digits, and only the
            // first letter of the mode is kept, upper-cased.
            string path2 = PimsEnvironment._appDataPath + "\\" + String.Format("Sync_Contact_{0}_{1:D8}_{2}_{3}",
                this._deviceHelper.Device.ModelName,
                this._deviceConnection.DeviceConnectionID,
                Kies.Plugin.SyncProviderLib.SyncHelper.MakeAccountString2FolderName(this._sCurrentAccount),
                this._deviceConnection.Parent.CurrentTwoPhoneMode.ToString().Substring(0, 1).ToUpperInvariant());

            // Static target profiles live under the machine-wide application data folder, and each
            // branch appends its own relative file path. The Lotus branch appends nothing, so
            // File.Exists below is false for a folder and no target profile is loaded.
            string path3 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // The selection text is compared case-sensitively, so a value such as "google" falls
            // through to the Outlook branch.
            if (items == "GOOGLE")
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_GOOGLE;
                this._targetName = Res.MNU_Google;

                // The stored web account ID is decrypted only to name the folders. This keeps
                // metadata apart per account: two accounts on the same device get separate Local
                // and Remote folders.
                string googleAccount = WebSync_CryptSettings.Unprotect(sso.SYNC_Google_ID);
                _folderLocal = path2 + string.Format(@"\Google\{0}\Local", googleAccount);
                _folderRemote = path2 + string.Format(@"\Google\{0}\Remote", googleAccount);
                _tempFolderLocal = _tempFolderUri + string.Format(@"\Google\{0}\Local", googleAccount);
                _tempFolderRemote = _tempFolderUri + string.Format(@"\Google\{0}\Remote", googleAccount);

                path3 += @"\Quavilor\DeviceProfile\Static\WebSync\Google_Phonebook.xml";
            }
            else if (items == "YAHOO")
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_YAHOO;
                this._targetName = Res.MNU_Yahoo;
                string yahooAccount = WebSync_CryptSettings.Unprotect(sso.SYNC_Yahoo_ID);
                _folderLocal = path2 + string.Format(@"\Yahoo\{0}\Local", yahooAccount);
                _folderRemote = path2 + string.Format(@"\Yahoo\{0}\Remote", yahooAccount);
                _tempFolderLocal = _tempFolderUri + string.Format(@"\Yahoo\{0}\Local", yahooAccount);
                _tempFolderRemote = _tempFolderUri + string.Format(@"\Yahoo\{0}\Remote", yahooAccount);

                path3 += @"\Quavilor\DeviceProfile\Static\WebSync\Yahoo_Phonebook.xml";
            }
            else if (items == "LOTUS")
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_LOTUS;
                // Lotus sets only the target and its label, with no folders or profile path of its
                // own.
                this._targetName = Res.MNU_LotusNotes;
            }
            else if (items == "WINDOWSADDRESS")
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_WINDOWSADDRESS;
                this._targetName = Res.MNU_WindowsAddress;
                // Windows address book folders are keyed by the current Windows user name rather
                // than by a web account.
                string userName = Environment.UserName.ToString();
                _folderLocal = path2 + string.Format(@"\WindowsAddress\{0}\Local", userName);
                _folderRemote = path2 + string.Format(@"\WindowsAddress\{0}\Remote", userName);

                _tempFolderLocal = _tempFolderUri + string.Format(@"\WindowsAddress\{0}\Local", userName);
                _tempFolderRemote = _tempFolderUri + string.Format(@"\WindowsAddress\{0}\Remote", userName);

                path3 += @"\Quavilor\DeviceProfile\Static\WindowsAddress\WindowsAddress_Phonebook.xml";
            }
            else if (items == "WINDOWSCONTACT")
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_WINDOWSCONTACT;
          
                OperatingSystem osInfo = System.Environment.OSVersion;

                // The label is set only on NT 6.0 and 6.1. On any other version _targetName is not
                // assigned here and keeps its earlier value.
                if (osInfo.Platform == PlatformID.Win32NT && osInfo.Version.Major == 6)
                {
                    switch (osInfo.Version.Minor)
                    {
                        case 0:
                            this._targetName = Res.MNU_WindowsAddressVista;
                            break;
                        case 1:
                            this._targetName = Res.MNU_WindowsAddress7;
                            break;
                    }
                }

                string userName = Environment.UserName.ToString();
                _folderLocal = path2 + string.Format(@"\WindowsContact\{0}\Local", userName);
                _folderRemote = path2 + string.Format(@"\WindowsContact\{0}\Remote", userName);

                _tempFolderLocal = _tempFolderUri + string.Format(@"\WindowsContact\{0}\Local", userName);
                _tempFolderRemote = _tempFolderUri + string.Format(@"\WindowsContact\{0}\Remote", userName);

                path3 += @"\Quavilor\DeviceProfile\Static\WindowsAddress\WindowsAddress_Phonebook.xml";
            }
            else
            {
                this._eSyncTarget = SyncTarget.SYNC_TARGET_OUTLOOK;
                this._targetName = Res.MNU_Outlook;
                // Outlook folders carry no account part, so all Outlook syncs for one device,
                // account and mode share one pair of metadata folders.
                _folderLocal = path2 + string.Format(@"\Outlook\Local");
                _folderRemote = path2 + string.Format(@"\Outlook\Remote");
                _tempFolderLocal = _tempFolderUri + string.Format(@"\Outlook\Local");
                _tempFolderRemote = _tempFolderUri + string.Format(@"\Outlook\Remote");

                path3 += @"\Quavilor\DeviceProfile\Static\Outlook\Phonebook.xml";
            }

            // CreateDirectory creates any missing parent folders and does nothing for a folder
            // that already exists, so first and later runs behave alike.
            Directory.CreateDirectory(_folderLocal);
            Directory.CreateDirectory(_folderRemote);

            // _targetProfile is replaced only when the static profile file exists; otherwise it
            // keeps its previous value.
            if (File.Exists(path3))
            {
                this._targetProfile = _deviceConnection.Parent.GetDeviceProfileFromFile(path3);
            }
            
            SetLastProcessMethodInfo("End : prepareProvider");
        }
        #endregion

        #region Method

        /// <summary>
        /// Starts loading phone data. It first restores the previous run's settings from
        /// _folderLocal, because both change checks read _PrevSettingInfo. It then creates and
        /// initializes the data provider once, marks the phonebook sync as started, and either
        /// requests the sync ID (history mode) or loads every item. The result arrives later
        /// through GetSyncIDResultHandler or loadPhonedata_ActionResultHandler.
        /// </summary>
        protected override void loadPhonedata()
        {
            DebugPrint("Start loadPhonedata()");
            SetLastProcessMethodInfo("Begin : loadPhonedata");

            this._datastoreName = Res.MNU_Contact;

            SyncVM_Common.TryGetPrevSettingInfo(this._folderLocal, out this._PrevSettingInfo);

            IsSyncDirectionChanged();

            // Both change checks run before the sync ID request below, because
            // GetSyncIDResultHandler reads _bGroupSyncOptionChanged and _bIsSyncDirectionChanged
            // when the phone answers.
            IsGroupSyncOptionChanged();

            try
            {
                if (this._dataProvider == null)
                {
                    // A provider is created only when none exists yet, so a reload reuses it. If
                    // Init throws, the error is logged and the method returns without starting a
                    // load, so no callback follows.
                    this._dataProvider = DeviceDataProvider.CreatePhonebookInstance(this._deviceConnection);
                    try
                    {
                        this._dataProvider.Init(this._deviceConnection);
                    }
                    catch (System.Exception ie)
                    {
                        DebugPrint(String.Format("[SYNC] Init DataProvider Fail in ReloadMetadataforCheckAccount - {0}", ie.ToString()));
                        return;
                    }
                }
            }
            catch
            {
                throw;
            }

            // Reached only after a provider exists and, when it was just created, its Init has
            // succeeded.
            this._dataProvider.SetSyncStatusStart(tagDATASTORE.DATASTORE_PHONEBOOK);

            if (this._bSupportSyncHistory)
            {
                //일단 read request만 보낸다.
                DebugPrint("Request Sync ID...");
                // Only the read request is sent here. GetSyncIDResultHandler chooses between a
                // history load and a full load once the phone answers.
                this._dataProvider.GetSyncID(tagDATATYPE.DATATYPE_PIM, new ActionResultHandler(this.GetSyncIDResultHandler));
            }
            else
            {
                DebugPrint("Loading phonebook data...");

                // _loadPhonedata marks a fresh load, so that the completion callback copies photos
                // once and then clears the flag.
                _loadPhonedata = true;
                this._dataProvider.LoadData(new ActionResultHandler(this.loadPhonedata_ActionResultHandler));
            }

            DebugPrint("End loadPhonedata()");

            SetLastProcessMethodInfo("End : loadPhonedata");
        }

        /// <summary>
        /// Callback for LoadData and LoadSyncHistory, which is called many times: once for an
        /// item-count notice, once per item, and finally with isEnd true. It raises progress up to
        /// at most 40 and, at the end, starts prepareSync asynchronously and possibly photo
        /// copying. It returns early without acting when PhoneErrorChk reports a problem.
        /// </summary>
        private void loadPhonedata_ActionResultHandler(bool isEnd)
        {
            DebugPrint(String.Format("Callback [loadPhonedata_ActionResultHandler] called isEnd = {0}", isEnd.ToString()));
            SetLastProcessMethodInfo("Begin : loadPhonedata_ActionResultHandler");

           if (!PhoneErrorChk())
            {
                return;
            }

            if (isEnd)
            {
                // With the in-memory database, photos are copied synchronously before prepareSync
                // starts. Without it (the block below), they are copied on a separate thread after
                // prepareSync has started. Both paths require last-modified support and the
                // fresh-load flag.
                if(_bSupportLastModificationTime && this._deviceConnection.Parent.GetModelDBProperty("UseMemDB") == "true" && _loadPhonedata)
                {
                    LoadPhonebookPicture();
                    _loadPhonedata = false;
                }
                DebugPrint("End Phone Data Loading... Call prepareSync()");

                NoArgDelegate dele = new NoArgDelegate(this.prepareSync);
                // Delegate BeginInvoke runs prepareSync on a thread-pool thread, so this callback
                // returns at once. _eSyncStatus is set to ready while prepareSync may already be
                // running.
                dele.BeginInvoke(null, null);

                this._eSyncStatus = SyncStatus.SYNC_STATUS_READY;

                if (_bSupportLastModificationTime && this._deviceConnection.Parent.GetModelDBProperty("UseMemDB") != "true" && _loadPhonedata)
                {
                    Thread pictureThread = new Thread(new ThreadStart(this.LoadPhonebookPicture));
                    pictureThread.Start();
                    _loadPhonedata = false;
                }
            }
            else if (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.PHONEBOOK_COUNT_TO_BE_RECEIVED)
            {
                DebugPrint(String.Format("loadPhonedata_ActionResultHandler : Count to be loaded({0})", this._dataProvider.LastActionResponse.response));
                // The total announced by the phone before items arrive is stored as the
                // denominator of the progress ratio below.
                this._totalPhonedataCount = (int)this._dataProvider.LastActionResponse.response;
            }
            else if ((this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTION_FLAG_ADD) ||
                    (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTION_FLAG_MOD) ||
                    (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTION_FLAG_DEL) ||
                    (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTION_FLAG_READ))
            {
                // Each added, modified, deleted or read item moves progress forward. For example,
                // 25 loaded of 100 gives 40 × 0.25 = 10, and Math.Min caps the value at 40 when
                // more items arrive than announced. A zero total pins progress at 0, rather than
                // letting the ratio become infinite and jump to 40.
                this._loadedPhonedataCount++;
                if (this._totalPhonedataCount == 0) { this._taskProvider.Current = 0; } else { this._taskProvider.Current = (int)(40 * Math.Min(1.0, (double)this._loadedPhonedataCount / (double)this._totalPhonedataCount)); }


                DebugPrint(String.Format("loadPhonedata_ActionResultHandler : Loaded ({0} / {1})", this._loadedPhonedataCount, this._totalPhonedataCount));
            }

            SetLastProcessMethodInfo("End : loadPhonedata_ActionResultHandler");
        }

        /// <summary>
        /// Handles the phone's reply to GetSyncID. It parses the reply, compares the phone's
        /// session ID with the one stored in _folderLocal, and decides between loading the phone's
        /// sync history and loading its full data. Along the way it adjusts the history flags that
        /// createProvider later copies onto both providers.
        /// </summary>
        private void GetSyncIDResultHandler(bool bIsEnd)
        {
            DebugPrint(String.Format("[Sync] GetSyncIDResultHandler() bIsEnd = {0}", bIsEnd.ToString()));
            SetLastProcessMethodInfo("Begin : GetSyncIDResultHandler");
          
            // Intermediate callbacks are ignored; only the final one carries the reply.
            if (!bIsEnd)
            {
                return;
            }

            if (!PhoneErrorChk())
            {
                return;
            }

            //세션 ID를 읽어온다.
            string SyncIDNovalidInfo = _dataProvider.LastActionResponse.@params as String;
            // The reply is read as semicolon-separated fields: field 0 is a validity flag and
            // field 1 the phone's session ID. RemoveEmptyEntries drops empty fields, so "1;;abc"
            // yields the two fields "1" and "abc".
            string[] split = { ";" };

            string[] lines = null; 

            bool bIsHistory = false;

            // A null or empty reply leaves bIsHistory false and the history flags untouched, so a
            // full LoadData follows.
            if(!String.IsNullOrEmpty(SyncIDNovalidInfo))
            {
              lines = SyncIDNovalidInfo.Split(split, StringSplitOptions.RemoveEmptyEntries);

              // A changed group option or sync direction turns history off for this run whatever
              // the reply says, so the full phonebook is compared.
              if (_bGroupSyncOptionChanged || _bIsSyncDirectionChanged)
              {
                  bIsHistory = false;
                  _bFirstSyncHistory = false;
                  _bSupportSyncHistory = false;

                  if (_bGroupSyncOptionChanged)
                  {
                      DebugPrint(String.Format("[Sync] GroupSyncOptionChanged. Not SyncHistoryMode. "));
                  }
                  else
                  {
                      DebugPrint(String.Format("[Sync] SyncDirectionChanged. Not SyncHistoryMode. "));                      
                  }
              }
              else if (lines.Length >= 2)
              {
                  //변경 유효 여부 판단
                  string sValid = lines[0];

                  //Phone Sync Session ID
                  string PhoneSyncSessionId = lines[1];
                  string pimSyncSessionId = string.Empty;

                  SyncVM_Common.TryGetSyncId(this._folderLocal, out pimSyncSessionId);

                  // History is used only when the phone marks the data valid and its session ID
                  // equals the stored one. Reply "1;abc" with stored "abc" loads history; "1;abd"
                  // reaches the last branch, which deletes metadata and marks a first history
                  // sync.
                  if (sValid == "1" && pimSyncSessionId == PhoneSyncSessionId)
                  {
                      bIsHistory = true;
                  }
                  else if (sValid == "0" || String.IsNullOrEmpty(PhoneSyncSessionId)) //폰 reset or subphone연결 등의 이슈로 sync history 를 지원하니 않는 경우.
                  {
                      // A "0" flag, as in "0;abc", disables history for this run and leaves the
                      // stored metadata in place.
                      bIsHistory = false;
                      _bFirstSyncHistory = false;
                      _bSupportSyncHistory = false;
                      DebugPrint(String.Format("[Sync] GetSyncIDResultHandler() _bSupportSyncHistory = false, sValid == 0"));
                  }
                    else //유효하지 않은 경우  
                  {
                      // A valid flag with an unmatched ID, or any other flag value, discards the
                      // stored metadata and marks this as the first history sync, so a full load
                      // follows and a new baseline is built.
                      DeleteMetadata();
                      _bFirstSyncHistory = true;
                  }
              }
              else if (lines.Length == 1)
              {
                  // A single field, such as "1", is handled like an unmatched ID. A reply made
                  // only of semicolons leaves zero fields, matches no branch, and leads to a full
                  // load with the flags unchanged.
                  DeleteMetadata();
                  _bFirstSyncHistory = true;
              }
            }


            // _loadPhonedata is set on both paths, so the completion callback treats either load
            // as fresh and copies photos.
            if (bIsHistory)
            {
                _bFirstSyncHistory = false;
                DebugPrint("Loading phonebook Sync History data...");

                _loadPhonedata = true;
                this._dataProvider.LoadSyncHistory(tagDATATYPE.DATATYPE_PIM, new ActionResultHandler(this.loadPhonedata_ActionResultHandler));
            }
            else
            {
                DebugPrint("Loading phonebook data...");

                _loadPhonedata = true;
                this._dataProvider.LoadData(new ActionResultHandler(this.loadPhonedata_ActionResultHandler));
            }
            
            SetLastProcessMethodInfo("End : GetSyncIDResultHandler");
        }

        /// <summary>
        /// Copies contact photos from the phone into the Photo subfolder of _tempFolderLocal. It
        /// walks the phone provider's item list, converts each item to a PhonebookItem, skips items
        /// whose photo type isn't IMAGE_PHOTO, and copies every photo whose source path the
        /// provider recognises. An exception for one item is logged and the loop continues; any
        /// other SystemException ends the method after logging.
        /// </summary>
        private void LoadPhonebookPicture()
        {
            SetLastProcessMethodInfo("Begin : LoadPhonebookPicture");
            try
            {
                // Phone Provider에서 가지고 있는 메모리 DB에 대한 참조 얻기
                List<IDataItem> aList = _dataProvider.GetDataStream("PhonebooK", "PHONEBOOK");
                // A null list means no data stream is available, and nothing is copied.
                if (aList == null)
                {
                    return;
                }
                string iniPath = "";
                string destPath = "";
                iniPath = this._tempFolderLocal + "\\Photo\\";

                // The folder is created on first use; an existing folder is left as it is.
                if (!Directory.Exists(iniPath))
                {
                    Directory.CreateDirectory(iniPath);
                }

                foreach (IDataItem anItem in aList)
                {
                    PhonebookItem anItemConvertor = new PhonebookItem();
                    anItemConvertor.MakeDevPhoneBookItemList(anItem);

                    // Items without an IMAGE_PHOTO type only have the thumbnail path cleared on
                    // their converted copy.
                    if (anItemConvertor.Photo_Type != "IMAGE_PHOTO")
                    {
                        anItemConvertor.ThumbNailPath = null;
                        continue;
                    }

                    // From here on, iniPath holds the phone-side source path of the current photo.
                    iniPath = anItemConvertor.ThumbNailPath;

                    // Copy 수행
                    string fileName = ExtractFileName(anItemConvertor.ThumbNailPath);
                    // The destination keeps only the source file name, so two photos with the same
                    // name in different phone folders get the same destination path.
                    destPath = this._tempFolderLocal + "\\Photo\\" + fileName;
                    try
                    {
                        bool isCopied = false;
                        // A photo counts as copied only if the provider recognises the path and
                        // the copy returns true. Otherwise the converted item is marked NONE and
                        // its thumbnail path is cleared.
                        if (_dataProvider.IsPhoneBookPhoto(iniPath))
                        {
                            if (_dataProvider.CopyPhoneBookPhoto(anItemConvertor.ThumbNailPath, destPath))
                            {
                                // 복사한 경로로 변경
                                anItemConvertor.ThumbNailPath = destPath;
                                isCopied = true;
                            }
                        }
                        if (!isCopied)
                        {
                            anItemConvertor.Photo_Type = "NONE";
                            anItemConvertor.ThumbNailPath = null;
                        }

                    }
                    catch (SystemException se)
                    {
                        DebugPrint(se.ToString());
                    }
                }

                // GetDataStream builds a new list on each call, so clearing it frees only this copy.
                aList.Clear();
            }
            catch (SystemException se1)
            {
                DebugPrint(se1.ToString());
            }

            SetLastProcessMethodInfo("End : LoadPhonebookPicture");
        }

        /// <summary>
        /// Returns the text after the last backslash. With no backslash, LastIndexOf gives -1 and
        /// Substring(0) returns the whole string, so "pic.jpg" stays "pic.jpg", while "a\b\pic.jpg"
        /// gives "pic.jpg". Forward slashes are not treated as separators.
        /// </summary>
        string ExtractFileName(string filePath)
        {
            int RightCount = 0;

            // 마지막 구분자 위치 찾기
            RightCount = filePath.LastIndexOf("\\");

            // 특정 위치부터 오른쪽 문자열 추출
            string FileName = filePath.Substring(RightCount + 1);
            return FileName;
        }
        #region Phone Group
        /// <summary>
        /// Decides whether group sync applies to this run, checking in order. The target must not
        /// be a Windows address book or Yahoo, and the device platform must be one of two names.
        /// The phone profile must list group support, under a different key for upgrade-capable
        /// models. For Outlook, the installed version must also be at least 11, and the UI group
        /// option must be visible and checked. Google and Lotus pass once the device checks
        /// succeed.
        /// </summary>
        private bool IsGroupSync()
        {
            // 1. Windows Type
            if (IsWindowsAddressSync == true || IsWindowsContactSync == true || IsYahooSync == true)
            {
                return false;
            }

            // 2. Platform Type
            if (_deviceHelper == null || _deviceHelper.Device == null)
            {
                return false;
            }

            string osType = this._deviceHelper.Device.Platform;
            
            // The platform name is compared case-insensitively against the two accepted names;
            // anything else, including an empty name, returns false.
            if ((osType.ToLowerInvariant() != "android") && (osType.ToLower() != "bada"))
            {
                return false;
            }

            // 3. Device Capability Check
            if (_phoneProfile == null)
            {
                return false;
            }

            bool bSupport = false;
            if (this._deviceHelper.Device.IsSupportUpgrageModel())
            {
                bSupport = _phoneProfile.CheckItem("Phonebook/PhonebookGroup");
            }
            else
            {
                bSupport = _phoneProfile.CheckItem("PhonebookGroup");
            }

            if (bSupport == false)
            {
                return false;
            }

            if (IsOutlookSync == true)
            {
                // The helper is disposed right after the version is read. The version text must
                // parse as a whole number: an empty or non-numeric string, or a dotted form such
                // as "12.0", leaves nVersion at 0 and disables group sync.
                OutlookProvider_Helper helper = new OutlookProvider_Helper();
                string sVersion = helper.getVersion();
                helper.Dispose();

                int nVersion = 0;
                if (String.IsNullOrEmpty(sVersion) == false)
                {
                    Int32.TryParse(sVersion, out nVersion);
                }

                if (nVersion < 11)
                {
                    return false;
                }

                if (_deviceHostVM.IsVisibilityOutlookGroupSync == Visibility.Collapsed)
                {
                    return false;
                }

                if (_deviceHostVM.ContactsSyncGroupIsChecked == false)
                {
                    return false;
                }           
            }
            
            return true;
        }


        //On-Off 또는 Off-On 의 경우 
        private  void IsSyncDirectionChanged()
        {
            // Flags a direction change for Outlook only, and only when the previous direction
            // index was 1 and the current one differs. Previous 1 with current 0 sets the flag;
            // previous 0 with current 1 doesn't. With no saved settings, nothing changes.
            if (_PrevSettingInfo == null)
            {
                return;
            }

            if (this._eSyncTarget == SyncTarget.SYNC_TARGET_OUTLOOK)
            {
                if (_PrevSettingInfo.SyncDirection != _deviceHostVM.SyncItemSelectedindex)
                {
                    if (_PrevSettingInfo.SyncDirection == 1)
                    {
                        _bIsSyncDirectionChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the current group-sync decision in _bIsGroupSync, and sets
        /// _bGroupSyncOptionChanged when group sync is on now but was off in the saved settings. An
        /// exception from IsGroupSync is logged and leaves _bIsGroupSync at its previous value. The
        /// change flag is never cleared here, and switching group sync off sets nothing.
        /// </summary>
        private void IsGroupSyncOptionChanged()
        {
            try
            {
                _bIsGroupSync = IsGroupSync();
            }
            catch
            {
                DebugPrint("Fail to Check Group Support!.");
            }

            if (_bIsGroupSync == true)
            {
                if (_PrevSettingInfo == null)
                {
                    return;
                }
            
                if (_PrevSettingInfo.PrevGroupSync == false)
                {
                    _bGroupSyncOptionChanged = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the phone-side provider (group-aware when _bIsGroupSync is set) and one target
        /// provider for the selected target, logging in to web services where needed. It then
        /// copies the shared flags and settings onto both and subscribes the progress handlers.
        /// Each provider takes its replica ID, its temp folder, and the Knowledge, Metadata and
        /// TickCount files from its own metadata folder. If construction throws, it cleans up
        /// through CloseAllInstance and returns false; otherwise it returns true.
        /// </summary>
        protected override bool createProvider(Guid folder1ReplicaId, Guid folder2ReplicaId)
        {
            SetLastProcessMethodInfo("Begin : createProvider");

            // Only Outlook passes the UI's direction index to the providers; every other target
            // passes 0.
            int outlookSyncType = (this._eSyncTarget == SyncTarget.SYNC_TARGET_OUTLOOK) ? this._deviceHostVM.SyncItemSelectedindex : 0;
  
            #region Create Local Provider
            try
            {
                if (!_bIsGroupSync)
                {
                    this._providerPhoneContact = new PhoneContactProvider(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK, folder1ReplicaId, this._tempFolderLocal,
                                                                    Path.Combine(this._folderLocal, "Knowledge.Sync"),
                                                                    Path.Combine(this._folderLocal, "Metadata.Sync"),
                                                                    Path.Combine(this._folderLocal, "TickCount.Sync"), this._deviceConnection, null, this._sCurrentAccount, outlookSyncType);
                    this._providerPhone = this._providerPhoneContact;
                    // Without group sync, group support is cleared, so the later assignment sends
                    // false to both providers.
                    _bSupportGroup = false;
                }
                else
                {
                    this._providerPhoneContact = new PhoneContactProviderWithGroup(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK, folder1ReplicaId, this._tempFolderLocal,
                                                                Path.Combine(this._folderLocal, "Knowledge.Sync"),
                                                                Path.Combine(this._folderLocal, "Metadata.Sync"),
                                                                Path.Combine(this._folderLocal, "TickCount.Sync"), this._deviceConnection, null, this._sCurrentAccount, outlookSyncType);
                    this._providerPhone = this._providerPhoneContact;
                }
                SyncSettingObject sso = this._deviceHostVM.DeviceHost.SyncSetting;

                // UI 참조
                if (this.IsOutlookSync)
                {
                	    #region Outlook Settings Configuration

                    bool chkAll = sso.CONTACTS_IsCheckAll;
                    bool chkBase = sso.CONTACTS_IsCheckBase;
                    bool chkFolder = sso.CONTACTS_IsCheckFolder;

                    // When the Outlook folder path isn't known yet, this waits up to 30 seconds
                    // for checkSyncTargetFolderEvent. It then reads the path whatever the outcome
                    // of the wait, so the path can still be empty.
                    if (String.IsNullOrEmpty(this._deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderPath))
                    {
                        this._deviceHostVM.checkSyncTargetFolderEvent.WaitOne(30000);
                    }

                    string folderPath = this._deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderPath;
                    ArrayList folderSourceList = this._deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderListSource;

                    if (!_bIsGroupSync)
                    {
                        this._providerOutlook = new OutlookContactProvider(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                    																folder2ReplicaId, this._tempFolderRemote,
                                                                            Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                            Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                            Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection,
                                                                            chkAll, chkBase, chkFolder, folderPath,
                                                                            folderSourceList, outlookSyncType);
                    }
                    else
                    {
                        this._providerOutlook = new OutlookContactProviderWithGroup(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                                                                                        folder2ReplicaId, this._tempFolderRemote,
                                                                                        Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                                        Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                                        Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection,
                                                                                        chkAll, chkBase, chkFolder, folderPath,
                                                                                        folderSourceList, outlookSyncType);
                    }
                    this._providerTarget = this._providerOutlook;
                    #endregion
                    // Both providers of a pair always get the same sync type, and
                    // PhonebookSyncHelper._SyncType is later derived from the phone provider's
                    // value.
                    this._providerPhone._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_ReverseMAPTOWMANDROID;
                    this._providerTarget._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_ReverseMAPTOWMANDROID;

                    // The phone-first flag and the group-option change are handed to the providers
                    // only in this Outlook branch.
                    this._providerPhone._bToPhoneSyncFirst = this._bToPhoneSyncFirst;
                    this._providerTarget._bToPhoneSyncFirst = this._bToPhoneSyncFirst;

                    this._providerPhone.GroupSyncOptionChanged = this._bGroupSyncOptionChanged;
                    this._providerTarget.GroupSyncOptionChanged = this._bGroupSyncOptionChanged;
                }
                else if (this.IsGoogleSync)
                {
                    #region Google Settings Configuration

                    this._providerGoogle = new GoogleProvider_Contact(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                                                                        folder2ReplicaId, this._tempFolderRemote,
                                                                        Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                        Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                        Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection );

                    this._providerTarget = this._providerGoogle;

                    string id = sso.SYNC_Google_ID;
                    string pw = sso.SYNC_Google_Auth;

                    id = WebSync_CryptSettings.Unprotect(id);
                    pw = WebSync_CryptSettings.Unprotect(pw);

                    // The stored ID and secret are decrypted just before Login. If Login throws,
                    // the general catch below handles it.
                    this._providerGoogle.Login(id, pw);
                    #endregion
                    this._providerPhone._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_YANDEX;
                    this._providerTarget._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_YANDEX;
                }
                else if (this.IsYahooSync)
                {
                    #region Yahoo Settings Configuration

                    this._providerYahoo = new YahooProvider_Contact(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                                                                        folder2ReplicaId, this._tempFolderRemote,
                                                                        Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                        Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                        Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection);

                    // The stored token data is decrypted and passed in a fixed order, followed by
                    // the last revision number, which is stored unencrypted. CloseAllInstance
                    // later writes the possibly refreshed tokens and revision back to the
                    // settings.
                    this._providerTarget = this._providerYahoo;

                    // For expired token
                    this._providerYahoo.SetAuthInfo(new string[]{   WebSync_CryptSettings.Unprotect(sso.SYNC_Yahoo_AuthToken), 
                                                                            WebSync_CryptSettings.Unprotect(sso.SYNC_Yahoo_AuthTokenSecret),
                                                                            WebSync_CryptSettings.Unprotect(sso.SYNC_Yahoo_AuthSessionHandle),
                                                                            WebSync_CryptSettings.Unprotect(sso.SYNC_Yahoo_AuthUserGuid),
                                                                            sso.SYNC_Yahoo_LastRevisionNumber
                                                                        });

                    // Login receives empty strings, so no ID or password is supplied on this path;
                    // the session details come from SetAuthInfo above.
                    this._providerYahoo.Login("", "");
                    #endregion
                    this._providerPhone._enSyncType = SYNC_TYPE.SYNC_TYPE_TMP_ContactYANDEX;
                    this._providerTarget._enSyncType = SYNC_TYPE.SYNC_TYPE_TMP_ContactYANDEX;
                }
                else if (this.IsWindowsAddressSync)
                {
                    #region WindowsAddress Contact Settings Configuration
                    // Windows address and contact targets use the same folder selection options as
                    // Outlook. Unlike Outlook, they don't wait for a folder path, so an empty path
                    // is passed on as it is.
                    bool chkAll = sso.CONTACTS_IsCheckAll;
                    bool chkBase = sso.CONTACTS_IsCheckBase;
                    bool chkFolder = sso.CONTACTS_IsCheckFolder;

                    string folderPath = this._deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderPath;

                    this._providerWindowsAddress = new WindowsAddressProvider(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                                                                        folder2ReplicaId, this._tempFolderRemote,
                                                                        Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                        Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                        Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection,
                                                                        chkAll, chkBase, chkFolder, folderPath);

                    this._providerTarget = this._providerWindowsAddress;
                    #endregion
                    this._providerPhone._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_WindowsADDRESS;
                    this._providerTarget._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_WindowsADDRESS;
                }
                else if (this.IsWindowsContactSync)
                {
                    #region WindowsContact Contact Settings Configuration
                    bool chkAll = sso.CONTACTS_IsCheckAll;
                    bool chkBase = sso.CONTACTS_IsCheckBase;
                    bool chkFolder = sso.CONTACTS_IsCheckFolder;


                    string folderPath = this._deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderPath;

                    this._providerWindowsContact = new WindowsContactProvider(SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK,
                                                                        folder2ReplicaId, this._tempFolderRemote,
                                                                        Path.Combine(this._folderRemote, "Knowledge.Sync"),
                                                                        Path.Combine(this._folderRemote, "Metadata.Sync"),
                                                                        Path.Combine(this._folderRemote, "TickCount.Sync"), this._deviceConnection,
                                                                        chkAll, chkBase, chkFolder, folderPath);

                    this._providerTarget = this._providerWindowsContact;
                    #endregion
                    this._providerPhone._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_WindowsCONTACT;
                    this._providerTarget._enSyncType = SYNC_TYPE.SYNC_TYPE_PIM_WindowsCONTACT;
                }
            }
            catch (CustomOutlookException ex)
            {
                // An Outlook-specific failure either ends a BAT test run with a general error or
                // shows the message in a box on the UI thread. Dispatcher.Invoke blocks this
                // thread until that box has been handled. Then message code 5 is shown, both
                // providers are cancelled and everything is closed.
                DebugPrint(ex.Message);

                if(this._deviceHostVM != null && this._deviceHostVM.DeviceHost != null && this._deviceHostVM.DeviceHost.isBAT_TestMode)
                {
                    Endtest(BATErrorCode.GENERAL_ERROR, ex.Message);
                    this._deviceHostVM.DeviceHost.isBAT_TestMode = false;
                }
                else
                {
                    System.Windows.Threading.Dispatcher dispathcer = System.Windows.Application.Current.Dispatcher;
                    dispathcer.Invoke(new Action(() =>
                    {
                        KiesMessageBox.Show(ex.Message, Res.MNU_Outlook);
                    }));
                }
                showMessage(5);

                if(this._providerPhone!=null)
                {
                    this._providerPhone.IsSyncCancel = true;
                }

                if(this._providerTarget!=null)
                {
                    this._providerTarget.IsSyncCancel = true;
                }

                CloseAllInstance();

                return false;
            }
            catch (Exception ex)
            {
                // Any other construction failure skips the message box, shows message code 2, and
                // then runs the same cancel and close steps.
                DebugPrint(ex.Message);
                showMessage(2);

                if (this._providerPhone != null)
                {
                    this._providerPhone.IsSyncCancel = true;
                }

                if (this._providerTarget != null)
                {
                    this._providerTarget.IsSyncCancel = true;
                }

                CloseAllInstance();
                return false;
            }
            #endregion

            try
            {
                // The static sync type is found by matching enum names. If the phone provider's
                // type has no namesake in SYNC_TYPES, Enum.Parse throws, the exception is ignored,
                // and the previous static value stays.
                PhonebookSyncHelper._SyncType = (SYNC_TYPES)Enum.Parse(typeof(SYNC_TYPES), this._providerPhone._enSyncType.ToString());
            }
            catch (Exception)
            { }

            // Both providers share one SettingInfo instance and the same last-modified, group,
            // history and first-history flags; direct-send applies only to the phone provider.
            // LoadSettingInfo runs outside any try block, so an exception from it leaves this
            // method.
            SettingInfo info = LoadSettingInfo();
            this._providerPhone.PbSettingInfo = this._providerTarget.PbSettingInfo = info;
            this._providerTarget.SupportLastModificationTime = this._providerPhone.SupportLastModificationTime = this._bSupportLastModificationTime;
            // Group support reaches the providers only when both the phone profile and the target
            // provider support it. For example, a phone with group support and a target reporting
            // false sends false to both.
            if (_bSupportGroup && !_providerTarget.SupportGroup)
            {
                _bSupportGroup = false;
            }
            this._providerTarget.SupportGroup = this._providerPhone.SupportGroup = this._bSupportGroup;

            this._providerTarget.SupportSyncHistory = this._providerPhone.SupportSyncHistory = this._bSupportSyncHistory;
            this._providerTarget.IsFirstSyncHistory = this._providerPhone.IsFirstSyncHistory = this._bFirstSyncHistory;
            this._providerPhone.SupportDirectSendAction = this._bDirectSendAction;

            // Phone-first ordering is dropped for non-Outlook targets after provider setup, but
            // the field still steers item_conflictHandler and timer_SyncEnd for the rest of the
            // run.
            if (!this.IsOutlookSync)
            {
                _bToPhoneSyncFirst = false;
            }

            this._providerPhone._isChangeSyncDirection = this._bIsSyncDirectionChanged;

            // initProvider removes these handlers before it disposes the providers.
            this._providerPhone.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(phone_changeProgressHandler);
            this._providerTarget.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(target_changeProgressHandler);

            SetLastProcessMethodInfo("End : createProvider");

            return true;
        }

        /// <summary>
        /// Reads field-selection settings from Setting.dat under the phonebook root, as XML with
        /// the given default namespace. When the file is missing, or deserialization yields null,
        /// it returns defaults with Name, Tel and Messenger on and Email off. A malformed file
        /// makes Deserialize throw, and the exception reaches the caller.
        /// </summary>
        private SettingInfo LoadSettingInfo()
        {
            string path = PimsEnvironment._rootPath + "\\Phonebook\\Setting.dat";

            SettingInfo st = new SettingInfo();
            if (File.Exists(path))
            {
                FileStream fs = File.OpenRead(path);
                XmlSerializer _xmls = new XmlSerializer(typeof(SettingInfo), "CalleVex.Widget.SettingInfo");
                st = (SettingInfo)_xmls.Deserialize(fs);
                fs.Close();
            }
            else
            {
                st = null;
            }

            if (st == null)
            {
                st = new SettingInfo();
                st.Name = true;
                st.Tel = true;
                st.Email = false;
                st.Messenger = true;
            }
            return st;
        }

        /// <summary>
        /// Tears down the providers. It unsubscribes each progress handler, disposes the typed
        /// provider that matches the current target, and clears both base references. For Yahoo it
        /// also clears the stored last revision number and saves the settings, so the next
        /// SetAuthInfo in createProvider passes an empty revision number.
        /// </summary>
        protected override void initProvider()
        {
            SetLastProcessMethodInfo("Begin : initProvider");

            if (this._providerPhone != null)
            {
                this._providerPhone.FindLocalChangeProgress -= phone_changeProgressHandler;
                if (this._providerPhoneContact != null)
                {
                    this._providerPhoneContact.Dispose();
                    this._providerPhoneContact = null;
                }
                this._providerPhone = null;
            }

            if (this._providerTarget != null)
            {
                this._providerTarget.FindLocalChangeProgress -= target_changeProgressHandler;

                if (this.IsOutlookSync && this._providerOutlook != null)
                {
                    this._providerOutlook.Dispose();
                    this._providerOutlook = null;
                }
                else if (this.IsGoogleSync && this._providerGoogle != null)
                {
                    this._providerGoogle.Dispose();
                    this._providerGoogle = null;
                }
                else if (this.IsYahooSync && this._providerYahoo != null)
                {
                    this._providerYahoo.Dispose();
                    this._providerYahoo = null;

                    SyncSettingObject sso = this._deviceHostVM.DeviceHost.SyncSetting;
                    sso.SYNC_Yahoo_LastRevisionNumber = "";
                    this._deviceHostVM.PropertySettingSave();

                    if (this._deviceHostVM != null && this._deviceHostVM.DeviceHost != null && this._deviceHostVM.DeviceHost.SyncSetting != null)
                    {
                        this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_LastRevisionNumber = sso.SYNC_Yahoo_LastRevisionNumber;
                    }
                }
                else if (this.IsWindowsAddressSync && this._providerWindowsAddress != null)
                {
                    this._providerWindowsAddress.Dispose();
                    this._providerWindowsAddress = null;
                }
                else if (this.IsWindowsContactSync && this._providerWindowsContact != null)
                {
                    this._providerWindowsContact.Dispose();
                    this._providerWindowsContact = null;
                }

                this._providerTarget = null;
            }

            SetLastProcessMethodInfo("End : initProvider");
        }

        /// <summary>
        /// Resolves one item conflict synchronously on the sync thread. For Outlook with a one-way
        /// direction the winner is fixed. Otherwise, mergeable and update-only conflicts are
        /// settled automatically, and the rest open a dialog on the UI thread while this thread
        /// waits for the user's choice.
        /// </summary>
        protected override void item_conflictHandler(object sender, Microsoft.Synchronization.ItemConflictingEventArgs e)
        {
            SetLastProcessMethodInfo("Begin : item_conflictHandler");

            if (this._eSyncDatastore == SYNC_DATASTORE.SYNC_DATASTORE_PHONEBOOK
                && this._eSyncTarget == SyncTarget.SYNC_TARGET_OUTLOOK)
            {
                // 한쪽 방향
                if (this._deviceHostVM.SyncItemSelectedindex == 1)
                {
                    //Phone  Priority
                    if (_bToPhoneSyncFirst)
                    {
                        // Direction index 1 picks SourceWins with phone-first ordering and
                        // DestinationWins without it; index 2 below picks the opposite pair. Any
                        // other index falls through to the general rules.
                        e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.SourceWins);
                    }
                    else
                    {
                        e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.DestinationWins);
                    }
                    
                    return;
                }
                // 한쪽 방향
                else if (this._deviceHostVM.SyncItemSelectedindex == 2)
                {
                    //Target  Priority
                    if (_bToPhoneSyncFirst)
                    {
                        e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.DestinationWins);
                    }
                    else
                    {
                        e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.SourceWins);
                    }
                    
                    return;
                }
            }
            
            // When canMerge agrees, the target provider's UpdatedCount is incremented and the
            // change is merged. Otherwise, an update on both sides is still merged but not
            // counted, and a one-sided update wins. Only conflicts where neither side is an
            // update, for example a delete on both sides, reach the dialog.
            if (canMerge(e.SourceChangeData, e.DestinationChangeData))
            {
                _providerTarget.UpdatedCount++;
                e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.Merge);
                return;
            }
            else if (e.SourceChange.ChangeKind == Microsoft.Synchronization.ChangeKind.Update && e.DestinationChange.ChangeKind == Microsoft.Synchronization.ChangeKind.Update)
            {
                e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.Merge);
                return;
            }
            else if (e.SourceChange.ChangeKind == Microsoft.Synchronization.ChangeKind.Update)
            {
                e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.SourceWins);
                return;
            }
            else if (e.DestinationChange.ChangeKind == Microsoft.Synchronization.ChangeKind.Update)
            {
                e.SetResolutionAction(Microsoft.Synchronization.ConflictResolutionAction.DestinationWins);
                return;
            }
            else
            {
                // Status stays CONFLICT while the dialog is pending and returns to SYNCING once
                // the answer has been applied.
                this._eSyncStatus = SyncStatus.SYNC_STATUS_CONFLICT;

                // Each side's contact or group item is taken from its transfer object for the
                // dialog. Null change data clears the field, while another transfer type leaves
                // the field holding its previous value.
                if (e.SourceChangeData == null)
                    _phoneConflictData = null;
                else if (e.SourceChangeData is TransferContactMechanism)
                    _phoneConflictData = (e.SourceChangeData as TransferContactMechanism).Contact;
                else if (e.SourceChangeData is TransferGroupMechanism)
                    _phoneConflictData = (e.SourceChangeData as TransferGroupMechanism).ItemData;

                if (e.DestinationChangeData == null)
                    _targetConflictData = null;
                else if (e.DestinationChangeData is TransferContactMechanism)
                    _targetConflictData = (e.DestinationChangeData as TransferContactMechanism).Contact;
                else if (e.DestinationChangeData is TransferGroupMechanism)
                    _targetConflictData = (e.DestinationChangeData as TransferGroupMechanism).ItemData;

                // With phone-first ordering, the two sides are swapped before the dialog is shown,
                // and a SourceWins or DestinationWins answer is swapped back below. This maps the
                // dialog's choice onto the framework's source and destination; Merge and other
                // actions pass through unchanged.
                if (_bToPhoneSyncFirst)
                {
                    object tmpData = _phoneConflictData;
                    _phoneConflictData = _targetConflictData;
                    _targetConflictData = tmpData;
                }

                // BeginInvoke queues makeConflictDialog on the UI thread and returns at once. This
                // sync thread then blocks on _conflictEvent, with no timeout, until the event is
                // set, and only after that does it read _resolutionAction.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new SyncVM_Common.NoArgDelegate(makeConflictDialog));

                _conflictEvent.Reset();
                _conflictEvent.WaitOne();

                if (_bToPhoneSyncFirst)
                {
                    if (_resolutionAction == Microsoft.Synchronization.ConflictResolutionAction.DestinationWins)
                    {
                        _resolutionAction = Microsoft.Synchronization.ConflictResolutionAction.SourceWins;
                    }
                    else if (_resolutionAction == Microsoft.Synchronization.ConflictResolutionAction.SourceWins)
                    {
                        _resolutionAction = Microsoft.Synchronization.ConflictResolutionAction.DestinationWins;
                    }
                }


                // A final SourceWins is recorded with the item ID in the phone provider's
                // ConflictDataList normally, and in the target provider's list under phone-first
                // ordering. Other outcomes are not recorded.
                if (_resolutionAction == Microsoft.Synchronization.ConflictResolutionAction.SourceWins && !_bToPhoneSyncFirst)
                {
                    _providerPhone.ConflictDataList.Add(new ConflictData(e.SourceChange.ItemId, _resolutionAction));
                }
                else if (_resolutionAction == Microsoft.Synchronization.ConflictResolutionAction.SourceWins && _bToPhoneSyncFirst)
                {
                    _providerTarget.ConflictDataList.Add(new ConflictData(e.SourceChange.ItemId, _resolutionAction));
                }

                e.SetResolutionAction(_resolutionAction);

                this._eSyncStatus = SyncStatus.SYNC_STATUS_SYNCING;
            }

            SetLastProcessMethodInfo("End : item_conflictHandler");
        }

        /// <summary>
        /// Decides whether two conflicting changes can be merged field by field. Contacts merge
        /// unless some field differs on both sides with a non-empty value on each side; groups
        /// merge only when their URIs are equal. Null inputs, mismatched types or a missing contact
        /// give false, and a source of any other type gives true.
        /// </summary>
        protected override bool canMerge(object src, object tgt)
        {
            SetLastProcessMethodInfo("Begin : canMerge");

            if (src == null || tgt == null) return false;

            if (src is TransferContactMechanism)
            {
                TransferContactMechanism objSrc = src as TransferContactMechanism;
                TransferContactMechanism objTgt = tgt as TransferContactMechanism;

                if (objSrc == null || objTgt == null) return false;

                // A missing contact on either side can't be merged.
                if (objTgt.Contact == null || objSrc.Contact == null)
                {
                    return false;
                }
                else if (objSrc.Contact != null && objTgt.Contact != null)
                {                     
                    // SourceContact와 TargetContact의 값이 다를 경우에 대해서만 고려.
                    Dictionary<string, string> diffSourceDict = PhonebookSyncHelper.GetDataDiff(PhonebookSyncHelper.GetDataDictionary(objSrc.Contact), PhonebookSyncHelper.GetDataDictionary(objTgt.Contact));
                    Dictionary<string, string> diffTargetDict = PhonebookSyncHelper.GetDataDiff(PhonebookSyncHelper.GetDataDictionary(objTgt.Contact), PhonebookSyncHelper.GetDataDictionary(objSrc.Contact));

                    // SourceContact와 TargetContact에 차이가 있는 item에 대해서 값 비교
                    IEnumerator<KeyValuePair<string, string>> diffSourceDictEnum = diffSourceDict.GetEnumerator();
                    // Example: source Tel "111" against target Tel "222" puts the key in both
                    // difference dictionaries with non-empty values, so the result is false. When
                    // the target's value for a key in its difference dictionary is empty, the loop
                    // moves on.
                    while (diffSourceDictEnum.MoveNext())
                    {
                        // TargetContact 차이 딕셔너리에 키 항목이 존재하는지 확인
                        if (diffTargetDict.ContainsKey(diffSourceDictEnum.Current.Key))
                        {
                            // 키 항목을 찾은 경우 해당 키 항목의 값을 비교
                            if (!String.IsNullOrEmpty(diffSourceDictEnum.Current.Value))
                            {
                                if (!String.IsNullOrEmpty(diffTargetDict[diffSourceDictEnum.Current.Key]))
                                    return false;
                            }
                        }
                    }
                }
            }
            else if (src is TransferGroupMechanism)
            {
                TransferGroupMechanism objSrc = src as TransferGroupMechanism;
                TransferGroupMechanism objTgt = tgt as TransferGroupMechanism;

                if (objSrc == null || objTgt == null) return false;

                //Conflict가 발생된 Group에 아이템을 담고자 할 때 Group의 Uri로만 판단합니다.
                if (objSrc.Uri != objTgt.Uri) return false;
            }

            SetLastProcessMethodInfo("End : canMerge");

            return true;
        }

        /// <summary>
        /// Prepares the conflict dialog's content from _phoneConflictData and _targetConflictData:
        /// a full field dictionary for each side, their difference, and a list of basic keys for
        /// the rows that addConflictData accepted. For contacts the basic rows are first name, last
        /// name, company, first e-mail and one telephone number; for groups, only the group name.
        /// When both sides are null, every output except the empty basicKey stays null.
        /// </summary>
        protected override void getConflictInfo(out Dictionary<string, string> srcDic, out Dictionary<string, string> tarDic, out Dictionary<string, string> diffDic, out List<string> basicKey)
        {
            #region set Conflict initial values
            srcDic = tarDic = null;
            diffDic = null;
            basicKey = new List<string>();
            #endregion

            if (_phoneConflictData == null && _targetConflictData == null) return;

            if ((_phoneConflictData != null && _phoneConflictData is Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem) ||
                (_targetConflictData != null && _targetConflictData is Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem))
            {
                PhonebookItem p = _phoneConflictData as PhonebookItem;
                PhonebookItem t = _targetConflictData as PhonebookItem;

                if (_phoneConflictData != null && p != null)
                    srcDic = Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(p);
                else
                    srcDic = new Dictionary<string, string>();

                if (_targetConflictData != null && t != null)
                    tarDic = Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(t);
                else
                    tarDic = new Dictionary<string, string>();

                diffDic = PhonebookSyncHelper.GetDataDiff(srcDic, tarDic);

                // A missing phone-side contact shows the delete label in the first-name row and
                // empty strings in the other rows; a missing target side shows empty strings
                // throughout.
                if (addConflictData(GetMatchFieldName("FirstName"), p == null ? Res.MNU_Delete : p.FirstName, t == null ? String.Empty : t.FirstName))
                {
                    basicKey.Add("FirstName");
                }
                if (addConflictData(GetMatchFieldName("LastName"), p == null ? String.Empty : p.LastName, t == null ? String.Empty : t.LastName))
                {
                    basicKey.Add("LastName");
                }
                if (addConflictData(GetMatchFieldName("CompanyName"), p == null ? String.Empty : p.CompanyName, t == null ? String.Empty : t.CompanyName))
                {
                    basicKey.Add("CompanyName");
                }
                if (addConflictData(GetMatchFieldName("Email1Address"), p == null || p.Email == null || p.Email.Count == 0 ? String.Empty : p.Email[0].Value, t == null || t.Email == null || t.Email.Count == 0 ? String.Empty : t.Email[0].Value))
                {
                    basicKey.Add("Email1Address");
                }

                // Only the first telephone number of each side is compared. Its type comes from
                // the phone side unless the phone has no number (type 0), and then from the target
                // side. For example, a phone without numbers and a target whose first number is
                // HOME give HomeTelephoneNumber.
                TelNumbers.TEL_TYPE pType = p == null || p.TelNum == null || p.TelNum.Count == 0 ? 0 : p.TelNum[0].Type;
                TelNumbers.TEL_TYPE tType = t == null || t.TelNum == null || t.TelNum.Count == 0 ? 0 : t.TelNum[0].Type;

                TelNumbers.TEL_TYPE srcType = pType == 0 ? tType : pType;

                string telType = "";
                switch (srcType)
                {
                    // Mobile Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_MOBILE:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_MMS:
                        telType = "MobileTelephoneNumber";
                        break;
                    // Home Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_HOME:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_PCS:
                        telType = "HomeTelephoneNumber";
                        break;
                    //Home2Numbber
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_HOME2:
                        telType = "Home2TelephoneNumber";
                        break;
                    // Business Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_COMPANY:
                        telType = "BusinessTelephoneNumber";
                        break;
                    //Business2Numbber
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_COMPANY2:
                        telType = "Business2TelephoneNumber";
                        break;
                    // Home Fax Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_FAX:
                        telType = "HomeFaxNumber";
                        break;
                    // Business Fax Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_COMPANY_FAX:
                        telType = "BusinessFaxNumber";
                        break;
                    // Car Phone
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_CAR:
                        telType = "CarTelephoneNumber";
                        break;
                    // ISDN Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_ISDN:
                        telType = "ISDNNumber";
                        break;
                    // Radio Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_RADIO:
                        telType = "RadioTelephoneNumber";
                        break;
                    // Other Numbers
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_OTHER:
                        telType = "OtherTelephoneNumber";
                        break;
                    // Types listed here, and any type without a case, leave telType empty. The row
                    // is then looked up under "", for which GetMatchFieldName returns an empty
                    // label.
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_PAGE:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_COMPANY_MAIN:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_MRS:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_CALLBACK:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_FNS:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_RED:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_SIM:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_PICKED:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_ASSISTANT:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_ATS:
                    case TelNumbers.TEL_TYPE.PPE_TEL_TYPE_PAGER_NUMBER:
                    default:
                        break;
                }

                // The telephone row is added only when diffDic doesn't already hold that key, so a
                // number already listed among the differences isn't shown twice.
                if(!diffDic.ContainsKey(telType))   //이미 diffdic에 포함되어있는 경우 추가하지 않음.
                {
                    if (addConflictData(GetMatchFieldName(telType), p == null || p.TelNum == null || p.TelNum.Count == 0 ? String.Empty : p.TelNum[0].Value, t == null || t.TelNum == null || t.TelNum.Count == 0 ? String.Empty : t.TelNum[0].Value))
                    {
                        basicKey.Add(telType);
                    }
                }
            }
            else if ((_phoneConflictData != null && _phoneConflictData is Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem) ||
                (_targetConflictData != null && _targetConflictData is Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem))
            {
                // For group conflicts either side may be null, and a null side shows the delete
                // label.
                PhoneBookGroupItem p = _phoneConflictData as PhoneBookGroupItem;
                PhoneBookGroupItem t = _targetConflictData as PhoneBookGroupItem;

                if (addConflictData(Res.MNU_PodcastGroupName, p == null ? Res.MNU_Delete : p.GroupName, t == null ?  Res.MNU_Delete : t.GroupName))
                {
                    basicKey.Add("GroupName");
                }
            }
        }

        /// <summary>
        /// Sends the closing action to the phone: models with immediate sending end the session,
        /// and others call SendAction2Phone. It then starts polling, with timer_SyncEnd running at
        /// once and then every 500 ms on a thread-pool thread until the timer is disposed.
        /// </summary>
        protected override void finalizeSync()
        {
            if (_bDirectSendAction)
            {
                this._providerPhone.SendLastEndSessionAction();
            }
            else
            {
                this._providerPhone.SendAction2Phone();
            }

            this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.timer_SyncEnd), null, 0, 500);
        }

        /// <summary>
        /// Polled completion check. The run finishes when the phone has no pending requests and has
        /// sent its end-session marker (and, under phone-first ordering, the target sync is
        /// complete), or when a device error or a phone-side cancel occurs. Otherwise the tick only
        /// updates progress. A System.Threading.Timer callback can start before the previous one
        /// has returned.
        /// </summary>
        protected override void timer_SyncEnd(object state)
        {
            //진행률바, 끝났는지 체크

            if (this._providerPhone == null)
            {
                // Once the providers have been released by initProvider or CloseAllInstance, the
                // next tick stops the timer.
                if (_timer != null)
                {
                    _timer.Dispose();
                }
                return;
            }

            if ((this._providerPhone.RequestCount == 0 && this._providerPhone._bReceivedEndSession &&
                ((!_bToPhoneSyncFirst) || (_bToPhoneSyncFirst && _bIsSyncCompleteToTarget))) ||
                this._providerPhone._bDeviceError ||
                _bCancelPhoneAction == true)
            {
                // A device error takes precedence over a cancel. An incoming-call error also shows
                // a notice on the UI thread unless a BAT test is running; then message code 6 is
                // shown and everything is closed.
                if (this._providerPhone._bDeviceError)
                {
                    if (this._providerPhone._bCallError == true)
                    {
                        System.Windows.Threading.Dispatcher dispathcer = System.Windows.Application.Current.Dispatcher;

                        dispathcer.BeginInvoke(new System.Action(() =>
                        {
                            if(this._deviceHostVM != null && this._deviceHostVM.DeviceHost != null && this._deviceHostVM.DeviceHost.isBAT_TestMode)
                            {
                                return;
                            }
                            KiesMessageBox.Show(String.Format("{0}\n{1}", Res.MSG_IncommingCalled1, Res.MSG_FWU_Complete_Desc4), Res.MNU_Notice);
                        }));
                    }
                    if (this._providerPhone != null)
                    {
                        this._providerPhone.IsSyncCancel = true;
                    }
                    if (this._providerTarget != null)
                    {
                        this._providerTarget.IsSyncCancel = true;
                    }
                    showMessage(6);
                    CloseAllInstance();
                    DebugPrint("Device Error is Occured : timer_SyncEnd");
                    return;
                }
                // A phone-side cancel shows message code 1 and closes without reporting
                // completion.
                if (_bCancelPhoneAction == true)
                {
                    if (this._providerPhone != null)
                    {
                        this._providerPhone.IsSyncCancel = true;
                    }
                    if (this._providerTarget != null)
                    {
                        this._providerTarget.IsSyncCancel = true;
                    }
                    showMessage(1);
                    CloseAllInstance();
                    DebugPrint("Sync Canceled : timer_SyncEnd");
                    return;
                }

                // Once the sync-ID request has been sent, later ticks return here instead of
                // sending it again. The timer keeps ticking until it is disposed.
                if (_isRequestSyncID)
                {
                    return;
                }

                // Progress jumps to 100 and the applied count is updated before the sync-ID step.
                this._taskProvider.Current = 100;
                this.updateApplyPhoneCount();

                // Devices with sync history get the new sync ID written back, and the timer isn't
                // disposed in this branch. Other devices stop the timer, show message code 0 and
                // close at once.
                if (_bSupportSyncHistoryInDevice)
                {
                    _isRequestSyncID = true;
                    this.SendSetSyncIDAction2Phone(tagDATATYPE.DATATYPE_PIM);
                }
                else
                {
                    if (_timer != null)
                    {
                        _timer.Dispose();
                    }

                    showMessage(0);
                    CloseAllInstance();
                }

                // When folder selection is on, the folder list used in this run is remembered as
                // the last synced list.
                if (_deviceHostVM.DeviceHost.SyncSetting.CONTACTS_IsCheckFolder == true)
                {
                    _deviceHostVM.DeviceHost.SyncSetting.CONTACTS_LastSync_FolderListSource = _deviceHostVM.DeviceHost.SyncSetting.CONTACTS_FolderListSource;
                }


                DebugPrint("Sync Completed : timer_SyncEnd");
            }
            else
            {
                int totalPhoneRequestCount = 0;
                int incompletedPhoneCount = 0;

                double dIncompletedPhonePercent = 0;

                if (this._providerPhone != null && this._taskProvider != null)
                {
                    // Under phone-first ordering, progress spans 30 to 100 and includes the
                    // Outlook-side counts, of which half of _iOutlookCompleteCount counts as done.
                    // Example: phone total 10 with 4 pending, Outlook total 20 and complete count
                    // 20 give a total of 30 and pending 4 + (20 - 10) = 14. That makes 16/30 ≈
                    // 0.53 and progress 30 + 37 = 67.
                    if(_bToPhoneSyncFirst == true && _bIsStartedOutlookSyncCount == true)
                    {
                        totalPhoneRequestCount = this._providerPhone.TotalRequestCount + _iOutlookTotalCount;
                        incompletedPhoneCount = this._providerPhone.RequestCount + (_iOutlookTotalCount - ( _iOutlookCompleteCount / 2 ));

                        DebugPrint(string.Format("[SYNC COUNT] : TotalRequestCount:{0}, RequestCount:{1}, _iOutlookTotalCount:{2}, _iOutlookCompleteCount:{3}", this._providerPhone.TotalRequestCount, this._providerPhone.RequestCount, _iOutlookTotalCount, _iOutlookCompleteCount / 2));
                    }
                    else if(_bToPhoneSyncFirst == false)
                    {
                        // Otherwise progress spans 70 to 100 from phone requests alone: a total of
                        // 10 with 4 pending gives 0.6 and 70 + 18 = 88. Under phone-first ordering
                        // before the Outlook count has started, neither branch applies and
                        // progress isn't updated.
                        totalPhoneRequestCount = this._providerPhone.TotalRequestCount;
                        incompletedPhoneCount = this._providerPhone.RequestCount;
                    }
                    
                    // A zero total or a negative pending count is treated as fully done, a ratio
                    // of 1.
                    if (totalPhoneRequestCount == 0)
                        dIncompletedPhonePercent = 1;
                    else
                        dIncompletedPhonePercent = (incompletedPhoneCount < 0) ? 1 : (double)((totalPhoneRequestCount - incompletedPhoneCount) / (double)totalPhoneRequestCount);
                    
                    if(_bToPhoneSyncFirst == true && _bIsStartedOutlookSyncCount == true)
                    {
                        //30 + 70
                        this._taskProvider.Current = 30 + (int)(70.0 * dIncompletedPhonePercent);
                    }
                    else if(_bToPhoneSyncFirst == false)
                    {
                        //70 + 30
                        this._taskProvider.Current = 70 + (int)(30.0 * dIncompletedPhonePercent);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the run. It stops the timer, saves Yahoo session data on the UI thread, and
        /// disposes the target provider of the current kind and then the phone provider. It then
        /// calls deConstruct, cancels the sync job if it is still active while reporting it as
        /// finished with Aborted, and refreshes the Outlook folders when folder sync is checked. It
        /// is reached from createProvider's error paths and from timer_SyncEnd.
        /// </summary>
        public override void CloseAllInstance()
        {
            SetLastProcessMethodInfo("Begin : CloseAllInstance");

            if (_timer != null)
            {
                _timer.Dispose();
            }

            // Yahoo tokens are saved on the UI thread, run before the providers are disposed
            // below. The revision number is kept only when the sync wasn't cancelled.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                // Dispatcher.Invoke blocks the calling thread until this delegate has run on the
                // UI thread, and called from the UI thread it runs inline. The early return only
                // skips the token saving, and exceptions inside are logged without stopping the
                // disposal below.
                try
                {
                    DebugPrint("[CloseAllInstance] : BeginInvoke Start");
                    
                   if(this._deviceHostVM == null || this._deviceHostVM.DeviceHost == null || this._deviceHostVM.DeviceHost.SyncSetting == null)
                    {
                        return;
                    }

                    if (this.IsYahooSync && this._providerYahoo != null)
                    {
                        SyncSettingObject sso = this._deviceHostVM.DeviceHost.SyncSetting;
                        // Tokens are encrypted with Protect before storing, mirroring the
                        // Unprotect calls in createProvider, and PropertySettingSave persists
                        // them.
                        sso.SYNC_Yahoo_AuthToken = WebSync_CryptSettings.Protect(this._providerYahoo.GetAuthToken);
                        sso.SYNC_Yahoo_AuthTokenSecret = WebSync_CryptSettings.Protect(this._providerYahoo.GetAuthTokenSecret);
                        sso.SYNC_Yahoo_AuthSessionHandle = WebSync_CryptSettings.Protect(this._providerYahoo.GetAuthSessionHandle);
                        sso.SYNC_Yahoo_AuthUserGuid = WebSync_CryptSettings.Protect(this._providerYahoo.GetAuthUserGuid);

                        if (!this._providerYahoo.IsSyncCancel)
                        {
                            sso.SYNC_Yahoo_LastRevisionNumber = this._providerYahoo.GetLastRevisionNumber;
                        }

                        this._deviceHostVM.PropertySettingSave();

                        if (this._deviceHostVM != null && this._deviceHostVM.DeviceHost != null && this._deviceHostVM.DeviceHost.SyncSetting != null)
                        {
                            this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_AuthToken = sso.SYNC_Yahoo_AuthToken;
                            this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_AuthTokenSecret = sso.SYNC_Yahoo_AuthTokenSecret;
                            this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_AuthSessionHandle = sso.SYNC_Yahoo_AuthSessionHandle;
                            this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_AuthUserGuid = sso.SYNC_Yahoo_AuthUserGuid;
                            this._deviceHostVM.DeviceHost.SyncSetting.SYNC_Yahoo_LastRevisionNumber = sso.SYNC_Yahoo_LastRevisionNumber;
                        }
                    }

                    DebugPrint("[CloseAllInstance] : BeginInvoke End");
                }
                catch (System.Exception e)
                {
                    DebugPrint("[Exception(CloseAllInstance)] : " + e.ToString() + "-" + e.StackTrace);
                }
            }));



            try
            {
                // Only the target provider matching _eSyncTarget is disposed. Any Dispose
                // exception is logged, and when the target's Dispose throws, disposal of the phone
                // provider in the same try block is skipped.
                if (this.IsOutlookSync && this._providerOutlook != null)
                {
                    this._providerOutlook.Dispose();
                    this._providerOutlook = null;
                }
                else if (this.IsGoogleSync && this._providerGoogle != null)
                {
                    this._providerGoogle.Dispose();
                    this._providerGoogle = null;
                }
                else if (this.IsYahooSync && this._providerYahoo != null)
                {
                    this._providerYahoo.Dispose();
                    this._providerYahoo = null;
                }
                else if (this.IsWindowsAddressSync && this._providerWindowsAddress != null)
                {

                    this._providerWindowsAddress.Dispose();
                    this._providerWindowsAddress = null;
                }
                else if (this.IsWindowsContactSync && this._providerWindowsContact != null)
                {
                    this._providerWindowsContact.Dispose();
                    this._providerWindowsContact = null;
                }

                if (this._providerPhoneContact != null)
                {
                    this._providerPhoneContact.Dispose();
                    this._providerPhoneContact = null;
                }
            }
            catch (System.Exception e)
            {
                DebugPrint("[Exception(CloseAllInstance)] : " + e.ToString() + "-" + e.StackTrace);

            }

            this.deConstruct();

            // The job is cancelled only if it isn't cancelled already, and SimulateJobEndEvent
            // then reports Finished with Aborted as its end state.
            if (this._SyncJob != null)
            {
                if (this._SyncJob.IsCanceled == false)
                {
                    this._SyncJob.Cancel();
                    this._SyncJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.Finished, DeviceJobError.Aborted)); // cancel event 발생 안함.
                }
            }

            if (_deviceHostVM != null)
            {
                if (_deviceHostVM.ContactsSyncFolderIsChecked)
                    _deviceHostVM.RefreshOutlookFolders(Res.MNU_Contact);
            }

            this.DebugPrint("CloseAllInstance");

            SetLastProcessMethodInfo("End : CloseAllInstance");
        }

        /// <summary>
        /// After the base log is written, this saves the current group-sync decision, an Outlook
        /// group checkbox from the UI and the direction index to _folderLocal. The next
        /// loadPhonedata reads them back through TryGetPrevSettingInfo, where
        /// IsSyncDirectionChanged and IsGroupSyncOptionChanged compare them with the new settings.
        /// IsGroupSync is evaluated again here, and nothing catches an exception from it.
        /// </summary>
        protected override void saveSyncLog()
        {
            base.saveSyncLog();

            PrevSettingInfo info = new PrevSettingInfo(IsGroupSync(), _deviceHostVM.CalendarSyncOutlookGroupIsChecked, _deviceHostVM.SyncItemSelectedindex);

            SetPrevSettingInfo(_folderLocal, info);

        }
        #endregion

        #region match PROFILES
        /// <summary>
        /// Maps a phonebook profile category to its localized display label for the conflict
        /// dialog; a category without a case returns the Title label.
        /// </summary>
        internal static string GetMatchFieldName(PROFILECATEGORY_PHONEBOOK enumValue)
        {
            switch (enumValue)
            {
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_TITLE:
                    return Res.MNU_Title;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_FIRSTNAME:
                    return Res.MNU_FirstName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MIDDLENAME:
                    return Res.MNU_MiddleName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_LASTNAME:
                    return Res.MNU_LastName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_SUFFIX:
                    return Res.MNU_NameSuffix1;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_DISPLAYNAME:
                    return Res.MNU_DisplayName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_NICKNAME:
                    return Res.MNU_NickName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICFIRSTNAME:
                    return Res.MNU_PhoneticFirstName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICMIDDLENAME:
                    return Res.MNU_PhoneticMiddleName1;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICLASTNAME:
                    return Res.MNU_PhoneticLastName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_IMDISPNAME:
                    return Res.MNU_Image;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_TEL_TYPE:
                    return Res.MNU_DetailPhoneName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_EMAIL_TYPE:
                    return Res.MNU_Email;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_HOMEPAGE_TYPE:
                    return Res.MNU_DetailHomepageName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_IMADDRESS_TYPE:
                    return Res.MNU_Messenger;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ADDRESS_TYPE:
                    return Res.MNU_Address;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_COUNTRY:
                    return Res.MNU_Country;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ADDRESSANDREGION:
                    return Res.MNU_AddrRegion;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_EXTEDNEDADDRESS:
                    return Res.MNU_AddrLocality;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_STREET_NAME:
                    return Res.MNU_AddrStreet;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_LOCALITY:
                    return Res.MNU_ExtendedAddress;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_POSTALCODE:
                    return Res.MNU_AddrZip;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_COMPANYNAME:
                    return Res.MNU_Company;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_DEPARTMENT:
                    return Res.MNU_Department;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_JOBTITLE:
                    return Res.MNU_OfficialTitle;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_OFFICELOCATION:
                    return Res.MNU_Office;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ASSISTANTNAME:
                    return Res.MNU_AssistantName;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ASSISTANTTEL:
                    return Res.MNU_AssistantTelephone;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MANAGERNAME:
                    return Res.MNU_Manager;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_BIRTHDAY:
                    return Res.MNU_Birthday;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ANNIVERSARY:
                    return Res.MNU_Anniversary;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_BLOOD_TYPE:
                    return Res.MNU_BloodType;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_HOBBY:
                    return Res.MNU_Hobby;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MEMO:
                    return Res.MNU_Memo;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_TWOPHONEMODE:
                    return Res.MNU_TwoPhoneMode;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_VOICE_RECOGNITION:
                    return Res.MNU_VoiceRecognition;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_GOVERNMENTIDNUMBER:
                    return Res.MNU_GovernmentID;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_CUSTOMERID:
                    return Res.MNU_CustomerID;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ACCOUNT:
                    return Res.MNU_Account;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_SPOUSE:
                    return Res.MNU_Spouse;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_CHILDREN:
                    return Res.MNU_Children;
                case PROFILECATEGORY_PHONEBOOK.PHONEBOOK_GROUPNAME_LENGTH:
                    return Res.MNU_Group;
            }

            return Res.MNU_Title;
        }

        /// <summary>
        /// Maps a field key, such as the keys getConflictInfo passes, to a display label. Home,
        /// business and other address parts collapse to one label each: "HomeAddressCity" and
        /// "OtherAddressCity" both go through PHONEBOOK_EXTEDNEDADDRESS. Unknown keys, including
        /// the empty string, return String.Empty.
        /// </summary>
        internal static string GetMatchFieldName(string enumString)
        {
            switch (enumString)
            {
                case "Title":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_TITLE);
                case "FirstName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_FIRSTNAME);
                case "MiddleName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MIDDLENAME);
                case "LastName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_LASTNAME);
                case "Suffix":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_SUFFIX);
                case "DisplayName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_DISPLAYNAME);
                case "NickName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_NICKNAME);
                case "ReadingFirstName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICFIRSTNAME);
                case "ReadingMiddleName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICMIDDLENAME);
                case "ReadingLastName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_PHONETICLASTNAME);
                case "IMAddress":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_IMADDRESS_TYPE);
                case "Address":
                case "HomeAddress":
                case "BusinessAddress":
                case "OtherAddress":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ADDRESS_TYPE);
                case "AddressCountry":
                case "HomeAddressCountry":
                case "BusinessAddressCountry":
                case "OtherAddressCountry":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_COUNTRY);
                case "AddressRegion":
                case "HomeAddressState":
                case "BusinessAddressState":
                case "OtherAddressState":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ADDRESSANDREGION);
                case "AddressLocality":
                case "HomeAddressCity":
                case "BusinessAddressCity":
                case "OtherAddressCity":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_EXTEDNEDADDRESS);
                case "AddressStreet":
                case "HomeAddressStreet":
                case "BusinessAddressStreet":
                case "OtherAddressStreet":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_STREET_NAME);
                case "AddressExtended":
                case "HomeAddressPostOfficeBox":
                case "BusinessAddressPostOfficeBox":
                case "OtherAddressPostOfficeBox":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_LOCALITY);
                case "AddressZip":
                case "HomeAddressPostalCode":
                case "BusinessAddressPostalCode":
                case "OtherAddressPostalCode":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_POSTALCODE);
                case "CompanyName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_COMPANYNAME);
                case "Department":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_DEPARTMENT);
                case "JobTitle":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_JOBTITLE);
                case "OfficeLocation":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_OFFICELOCATION);
                case "AssistantName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ASSISTANTNAME);
                case "AssistantTel":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ASSISTANTTEL);
                case "ManagerName":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MANAGERNAME);
                case "Birthday":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_BIRTHDAY);
                case "Anniversary":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ANNIVERSARY);
                case "BloodType":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_BLOOD_TYPE);
                case "Hobby":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_HOBBY);
                case "Memo":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_MEMO);
                case "TwoPhoneMode":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_TWOPHONEMODE);
                case "VoiceRecognition":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_VOICE_RECOGNITION);
                case "GovernmentIDNumber":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_GOVERNMENTIDNUMBER);
                case "CustomerID":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_CUSTOMERID);
                case "Account":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_ACCOUNT);
                case "Spouse":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_SPOUSE);
                case "Children":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_CHILDREN);
                case "PhonebookGroupNameLength":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_GROUPNAME_LENGTH);

                // Telephone keys produced by getConflictInfo's type switch resolve here, and pairs
                // such as Home and Home2 share one label.
                case "MobileTelephoneNumber":
                    return Res.MNU_Mobile1;
                case "HomeTelephoneNumber":
                case "Home2TelephoneNumber":
                    return Res.MNU_Home;
                case "BusinessTelephoneNumber":
                case "Business2TelephoneNumber":
                    return Res.MNU_Office;
                case "HomeFaxNumber":
                case "BusinessFaxNumber":
                    return Res.MNU_Fax;
                case "CarTelephoneNumber":
                    return Res.MNU_CarPhone;
                case "ISDNNumber":
                    return Res.MNU_ISDN;
                case "RadioTelephoneNumber":
                    return Res.MNU_RadioTel;
                case "OtherTelephoneNumber":
                    return Res.MNU_CalType_Other;

                // All three e-mail keys share one label, so the dialog shows them under the same
                // name.
                case "Email1Address":
                case "Email2Address":
                case "Email3Address":
                    return Res.MNU_Email;
                case "PersonalHomePage":
                case "BusinessHomePage":
                    return GetMatchFieldName(PROFILECATEGORY_PHONEBOOK.PHONEBOOK_HOMEPAGE_TYPE);
                case "Group":
                    return Res.MNU_Group;
                case "Relation":
                    return Res.MNU_Relationship;
            }

            return String.Empty;
        }
        #endregion
    }
}
