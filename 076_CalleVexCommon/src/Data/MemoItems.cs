/*
 * Collects the memos of one device together with the limits and options read from its profile.
 * SetProfileInfo fills the limits, the code page and date support once, while CopePage is still 0,
 * and pushes the date setting down to every item. Clone makes a deep copy by cloning each
 * MemoItem. ClearFlags resets per-item editing state.
 */
using System;
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Serializable memo container. Clone copies every setting and a cloned copy of each item.
    /// </summary>
    [System.Serializable]
    public class MemoItems : ICloneable
    {
        # region Properties
        public ObservableCollection<MemoItem> Items
        {
            get;
            set;
        }

        public string ModelName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Code page for memo text. A value of 0 means the profile has not been applied yet, and
        /// SetProfileInfo acts only in that state.
        /// </summary>
        public int CopePage
        {
            get;
            set;
        }

        /// <summary>
        /// Default of 256 in the constructor. SetProfileInfo replaces it with the profile's
        /// maxLength, or 512 when no Content field exists.
        /// </summary>
        public int MemoMaxBytes
        {
            get;
            set;
        }
        /// <summary>
        /// The constructor sets -1, and the profile's count replaces it.
        /// </summary>
        public int MemoMaxCount
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at -1 and stays there unless the profile has a CallingTextMemo value. It feeds
        /// the ManageTextMemoIntegrated test.
        /// </summary>
        int _memoCallingTextMaxCount = -1;
        public int MemoCallingTextMaxCount
        {
            get { return _memoCallingTextMaxCount; }
            set { _memoCallingTextMaxCount = value; }
        }

        public DateTime OriginalTime
        {
            get;
            set;  
        }

        public bool SupportDateTime
        {
            get;
            set;
        }
        public bool SaveFromPcToDevice
        {
            get;
            set;
        }

        public int MemoPhoneinfoVersion
        {
            get;
            set;
        }

        /// <summary>
        /// MemoPhoneinfoVersion이 2이거나,
        /// 1이면서 PhoneInfo의 Memo.MemoCallingTextMaxCount가 -1이면 true
        /// </summary>
        public bool ManageTextMemoIntegrated
        {
            get;
            set;
        }
        #endregion

        #region IMGMEMO, VOICEMEMO Added

        public int PictureMemoCount
        {
            get;
            set;
        }

        public int VoiceMemoCount
        {
            get;
            set;
        }

        #endregion

        public MemoItems()
        {
            Items = new ObservableCollection<MemoItem>();
            CopePage = 0;

            MemoMaxBytes = 256; // count of chars
            MemoMaxCount = -1;
        }

        #region ICloneable 멤버
        /// <summary>
        /// Deep copy: each item is cloned, so changes to the copy's items do not reach this
        /// instance.
        /// </summary>
        public object Clone()
        {
            MemoItems memoItems = new MemoItems();
            memoItems.ModelName = this.ModelName;
            memoItems.Name = this.Name;
            memoItems.SerialNumber = this.SerialNumber;
            memoItems.CopePage = this.CopePage;
            memoItems.MemoMaxBytes = this.MemoMaxBytes;
            memoItems.MemoMaxCount = this.MemoMaxCount;
            memoItems.MemoCallingTextMaxCount = this.MemoCallingTextMaxCount;
            memoItems.OriginalTime = this.OriginalTime;
            memoItems.SupportDateTime = this.SupportDateTime;
            memoItems.MemoPhoneinfoVersion = this.MemoPhoneinfoVersion;
            memoItems.ManageTextMemoIntegrated = this.ManageTextMemoIntegrated;
            memoItems.PictureMemoCount = this.PictureMemoCount;
            memoItems.VoiceMemoCount = this.VoiceMemoCount;
            memoItems.SaveFromPcToDevice = this.SaveFromPcToDevice;

            foreach (var item in Items)
            {
                memoItems.Items.Add(item.Clone() as MemoItem);
            }

            return memoItems;
        }
        #endregion

        /// <summary>
        /// Marks every item as unchecked, saved and not updated.
        /// </summary>
        public void ClearFlags()
        {
            foreach (var item in Items)
            {
                item.IsChecked = false;
                item.IsSaved = true;
                item.IsUpdate = false;
            }
        }

        /// <summary>
        /// A null profile is ignored. Once CopePage is nonzero, later calls change nothing.
        /// </summary>
        public void SetProfileInfo(IDeviceProfile profile)
        {
            if (profile == null) return;
            if (CopePage == 0)
            {
                // The count comes from FIELD_MAXITEMCOUNT, falling back to SupportTextMemo. A
                // non-numeric value makes Int32.Parse throw.
                DataFieldInfo info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.FIELD_MAXITEMCOUNT);
                if (info != null && info.value.Length > 0)
                {
                    this.MemoMaxCount = Int32.Parse(info.value);
                }
                else
                {

                    info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.SupportTextMemo);
                    if (info != null && info.value.Length > 0)
                    {
                        this.MemoMaxCount = Int32.Parse(info.value);
                    }
                }

                info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.CallingTextMemo);
                if (info != null && info.value.Length > 0)
                {
                    this.MemoCallingTextMaxCount = Int32.Parse(info.value);
                }

                info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.MemoPhoneinfoVer);
                if (info != null && info.value.Length > 0)
                {
                    this.MemoPhoneinfoVersion = Int32.Parse(info.value);
                }

                // Version 2, or version 1 with no calling-text count (still -1), gives true.
                // Version 1 with a count of 10 gives false.
                if (MemoPhoneinfoVersion == 2 || (MemoPhoneinfoVersion == 1 && MemoCallingTextMaxCount == -1))
                {
                    ManageTextMemoIntegrated = true;
                }
                else
                {
                    ManageTextMemoIntegrated = false;
                }

                // A present Content field supplies both the byte limit and a code page derived
                // from its charset. A missing field uses fixed defaults.
                info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.Content);
                if (info != null)
                {
                    MemoMaxBytes = info.maxLength;
                    CopePage = (int)Util.ImportPrePIMSData.Charset2CodePage(info.charset);
                }
                else
                {
                    CopePage = 1200;
                    MemoMaxBytes = 512;
                }

                // Date support depends only on whether the field exists, not on its value.
                info = profile.GetFieldInfo((int)PROFILECATEGORY_MEMO.SupportDateTime);
                if (info != null)
                {
                    this.SupportDateTime = true;
                }
                else
                {
                    this.SupportDateTime = false;
                }

                // Copies the device's date support onto every item, which controls whether its
                // date getters return text.
                foreach (MemoItem item in Items)
                {
                    if (item.SupportCreateDate != this.SupportDateTime)
                        item.SupportCreateDate = this.SupportDateTime;
                }

            }
        }

    }
}
