/*
 * Runs a phonebook import from an MDG data object into the connected device's phonebook. Import
 * first writes each contact's base64 photo to a uniquely named .jpg under TemporaryPath and
 * records that path on the item. It then wraps the data in a file service and queues load, merge
 * and save tasks on the shared task manager. Cancel reaches that run through its first task. Every
 * duplicate met while merging is resolved as REPLACE without asking. OnStateChangedHandler turns
 * Error states into a progress-close popup, then passes every state on to OnServiceStateChanged
 * subscribers.
 */
using System;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale.Resources;
using DeviceHost.Pims;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class PhonebookWorkspaceVMForMDG : PhonebookWorkspaceViewModel, IPimsWorkSpaceVMForMDG
    {
        /// <summary>
        /// Null when the constructor's data is not a PhoneBookData.
        /// </summary>
        PhoneBookData _data;
        
        public event System.Action<IService, ServiceState, EventArgs> OnServiceStateChanged;
        public ServiceState State
        {
            get { return base.State; }
        }

        public int MaxItemCount
        {
            get
            {
                // The limit comes from the current service's phonebook profile; it is 0 when the
                // profile is missing or of another type.
                PhonebookProfile profile = this.CurrentService.PIMSProfile as PhonebookProfile;
                if (profile != null) return profile.MaxItemCount;
                return 0;
            }
        }

        public void EndTransfer()
        {
        }

        public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            return base.Merge(srcData, dstData, srcservice, deviceservice, displayName);
        }

        public int ItemsCount
        {
            get
            {
                // Counts the current service's items, not _data; a null or non-PhoneBookData
                // result gives 0.
                PhoneBookData i = this.CurrentService.GetItems() as PhoneBookData;
                if (i != null) return i.ItemsCount;
                return 0;
            }
        }
        /// <summary>
        /// Root of the thumbnail folder: the user's Personal folder with a fixed subfolder
        /// appended, evaluated once per instance.
        /// </summary>
        private string _applicationPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Quavilor";
        /// <summary>
        /// deviceHost must be non-null, since its PluginHost and DeviceHelper are read here.
        /// </summary>
        public PhonebookWorkspaceVMForMDG(IDeviceHost deviceHost, object data, OnNotify notifyHandler)
        {
            this._isEasyStartMode = true;
            this._isDeviceTab = true;
            this._deviceProfileCategory = PROFILECATEGORY_DEVICE.PHONEBOOK;
            this._data = data as PhoneBookData;
            this.IsForMDG = true;
            this.PluginHost = deviceHost.PluginHost;
            this.DeviceHost = deviceHost;

            SetDevice(deviceHost.DeviceHelper);
            ChangedNotifyHandler(notifyHandler);
        }

        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            // Cancelled and all other non-error states go to the base handler; only Error is
            // handled here, and every state is then relayed to subscribers.
            if (state == ServiceState.Cancelled)
            {
                base.OnStateChangedHandler(service, state, e);
            }
            else if (state == ServiceState.Error)
            {
                // Default popup text, used when the event args are not ServiceEventArgs.
                string popupContents = "errEventArg가 없음";
                ServiceEventArgs eventArg = e as ServiceEventArgs;
                if (eventArg != null)
                {
                    // A missing exception is replaced by a placeholder, so ToString always has
                    // text.
                    string errMsgDetail = string.Format("errType : {0}, errException : {1}",
                        eventArg.err,
                        (eventArg.errExcetion ?? new Exception("예외정보없음")).ToString());

                    popupContents = string.Format("IsDevice ? : {0}, DisplayName : {1}, {2}", service.IsDevice, service.DisplayName, errMsgDetail);
                    // Only the NOTSUPPORTED reason closes the progress as not supported.
                    this.ProgressClose(isStop: false, isNotSupported: eventArg.err == SerivceErrorReason.NOTSUPPORTED, popupMessage : popupContents);
                }
                else
                {
                    this.ProgressClose(isStop : false, isNotSupported : false, popupMessage : popupContents);
                }
                // Clears the pending action on both error paths.
                _requestedAction = null;
            }
            else
            {
                if (state != ServiceState.Cancelled)
                {
                    base.OnStateChangedHandler(service, state, e);
                }
            }

            // Raised after the handling above, so subscribers see each state after it has been
            // acted on.
            if (OnServiceStateChanged != null)
            {
                OnServiceStateChanged(service, state, e);
            }
        }
        /// <summary>
        /// Changes the items in place: each item with a non-empty PhotoDecode gets ThumbNailPath
        /// set to a newly written file, and items without a photo keep their current path. The
        /// parameter hides the field, and a null argument throws on dataList.
        /// </summary>
        private void CreatePhotoImage(PhoneBookData _data)
        {
            foreach (var item in _data.dataList)
            {
                if (!string.IsNullOrEmpty(item.PhotoDecode))
                {
                    item.ThumbNailPath = CreateThunbNail(item.PhotoDecode); 
                }
            }
        }

        /// <summary>
        /// Recomputed on each read, giving
        /// &lt;Personal&gt;\Quavilor\Kies\MDGTransfer\Temp\PhoneBookThunbNail.
        /// </summary>
        public string TemporaryPath
        {
            get
            {
                return string.Format("{0}\\Kies\\MDGTransfer\\Temp\\PhoneBookThunbNail", _applicationPath);
            }
        }
        private string CreateThunbNail(string PhotoDeco)
        {
            string path = string.Empty;
            // Created on demand; CreateDirectory also builds any missing parent folders.
            if (!System.IO.Directory.Exists(TemporaryPath))
            {
                System.IO.Directory.CreateDirectory(TemporaryPath);
            }
            // Names come from DateTime.Now.ToFileTimeUtc, in 100-nanosecond ticks. The 100 ms
            // sleep runs before every attempt, so each photo costs at least 100 ms; for example,
            // 50 photos add at least 5 seconds to Import.
            do
            {
                System.Threading.Thread.Sleep(100);
                path = string.Format("{0}\\{1}.jpg", TemporaryPath, DateTime.Now.ToFileTimeUtc());
            } while (System.IO.File.Exists(path));

            System.IO.FileStream fs = null;
            // Decoding happens before the try, so malformed base64 throws FormatException to the
            // caller instead of being logged.
            byte[] imgArray = System.Convert.FromBase64String(PhotoDeco);
            try
            {
                // The loop above picked a path that did not exist, so OpenOrCreate normally
                // creates a new file here.
                fs = System.IO.File.Open(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                fs.Write(imgArray, 0, imgArray.Length);
            }
            catch (Exception e)
            {
                // Write failures are only logged. The path is still returned, so the item may
                // point at a missing or partial file.
                OBRARENLogger.Log(string.Format("[MDG] Error : {0}", e.ToString()));
                OBRARENLogger.Log(string.Format("[MDG] StackTrace : {0}", e.StackTrace));
                OBRARENLogger.Log(string.Format("[MDG] Source : {0}", e.Source));
            }
            finally
            {
                // Closes the stream whether the write succeeded or failed.
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return path;
       
            
        }
        public override bool Import()
        {
            // Photos are written before the file service is built, so the service receives items
            // whose ThumbNailPath is already set.
            CreatePhotoImage(_data);
            IService fService = _serviceProvider.CreateMDGFileService<PhoneBookData>(_data);            
            if (fService == null)
            {
                return false;
            }

            // Tasks are added in order: load CurrentService, merge the file service into it, then
            // save it.
            _taskManager.Add(new PimsTaskLoad(this.CurrentService, this, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskMergeTo(fService, this, this.CurrentService, null, PluginTypeString, this.DeviceHost.DeviceHelper));
            _taskManager.Add(new PimsTaskSave(this.CurrentService, null, null, PluginTypeString, this.DeviceHost.DeviceHelper));

            _taskManager.Start(true);            
            return true;
        }

        public void Cancel()
        {
            // Only the first queued task's service is cancelled. Nothing happens when the manager
            // is null or empty, or when that service lacks ISupportsCancellation.
            if (_taskManager != null && _taskManager.Count > 0)
            {
                ISupportsCancellation cancelService = _taskManager[0]._actorService as ISupportsCancellation;

                if (cancelService == null)
                {
                    return;
                }

                cancelService.RequestCancelData();
            }
        }

        public override void DuplicateDataHandler(PhonebookItem src, PhonebookItem dst, string popupTitle, ref ProcessType processType, ref bool appliedAllWorked)
        {
            // Every duplicate is overwritten by the incoming item. src, dst and popupTitle are
            // ignored, and appliedAllWorked is set to true on each call.
            processType = ProcessType.REPLACE;
            appliedAllWorked = true;
        }
    }
}
