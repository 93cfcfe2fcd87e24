/*
 * Wraps one phonebook entry for display in a preview list. The constructor stores the item and
 * profile and fills the flat text properties once: name, first phone number, first email,
 * comma-joined group names and the sync account label. HavePhotoData and TotalData are instead
 * computed from PhonebookItem on every read. The text properties are plain auto-properties, so
 * assigning them after construction raises no PropertyChanged.
 */
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using System.ComponentModel;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class PimsLocalViewModel : INotifyPropertyChanged
    {
        #region Properties
        public string PimsName { set; get; }
        public string PimsData1 { set; get; }
        public string PimsData2 { set; get; }
        public string PimsData3 { set; get; }
        public string CurrentSyncAccountName { set; get; }
        public List<PhoneBookGroupItem> GroupItems { set; get; }
        public object Item { set; get; }
        public PhonebookItem PhonebookItem { set; get; }

        /// <summary>
        /// True when decoded photo text is present, or when a thumbnail path is set and that file
        /// exists; the disk check runs on each read.
        /// </summary>
        public bool HavePhotoData
        {
            get
            {
                return !string.IsNullOrEmpty(this.PhonebookItem.PhotoDecode) || (!string.IsNullOrEmpty(this.PhonebookItem.ThumbNailPath) && System.IO.File.Exists(this.PhonebookItem.ThumbNailPath));
            }

        }

        public string TotalData
        {
            get
            {
                // Composed on each read from the entry and the profile passed to the constructor.
                return PhonebookItemHelper.ComposePreviewData(this.PhonebookItem, this._profile);
            }
        }

        private Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile _profile;

        #endregion

        #region Constructor
        /// <summary>
        /// PhoneBookInit reads both PhonebookItem and _profile, so both are assigned before it is
        /// called.
        /// </summary>
        public PimsLocalViewModel(object item, PhonebookProfile profile)
        {
            Item = item;
            PhonebookItem = Item as PhonebookItem;
            _profile = profile;              
            PhoneBookInit();
        }
        #endregion

        #region 전화번호부 정보 강제 초기화
        private void PhoneBookInit()
        {
            PimsName = PhonebookItemHelper.ComposeDisplayNameFromName(PhonebookItem);
            // Only the first phone number is shown; a null or empty list yields "" rather than
            // null.
            PimsData1 = (PhonebookItem.TelNum != null && PhonebookItem.TelNum.Count > 0) ? PhonebookItem.TelNum[0].Value : "";
            PimsData2 = (PhonebookItem.Email != null && PhonebookItem.Email.Count > 0) ? PhonebookItem.Email[0].Value : "";
            GroupItems = PhonebookItem.Groups;
            foreach (PhoneBookGroupItem item in GroupItems)
            {
                // PimsData3 starts null, so the first group is added without a separator; e.g.
                // groups "Family" and "Work" give "Family", then "Family, Work".
                PimsData3 = PimsData3 + (string.IsNullOrEmpty(PimsData3) ? item.ValidName : ", " + item.ValidName);
            }
            this.CurrentSyncAccountName = SyncAccountInfo.GetDisplayText(PhonebookItem.SyncAccountName, _profile.ProfileSimType);
        }
        #endregion
        #region Property 변경 이니셜라이징
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
