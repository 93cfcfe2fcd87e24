/*
 * Holds the settings and read counts of one subscribed cast feed as a plain property bag, with a
 * shallow copy for editing and an observable list type for binding. Nothing here checks or links
 * the values; callers set and read them directly.
 */
using System;
using System.Collections.ObjectModel;

#region Header
// -----------------
// Class : CastListItem
// -------
// 
// This class is the cast item entity.
// ------------------
#endregion

namespace CalleVex.Common.Data
{
    public class CastItem : ICloneable
    {
        public CastItem() { }

        public int RecordID { get; set; }

        public String Title { get; set; }

        public String CastUrl { get; set; }

        public String WebSite { get; set; }

        public String Description { get; set; }

        public int GroupID { get; set; }

        public bool GroupChanged { get; set; }

        public int CheckTime { get; set; }

        public bool AutoErase { get; set; }

        public int AutoEraseNumber { get; set; }

        public bool AutoDownload { get; set; }

        public int AutoDownLoadType { get; set; }

        public bool AutoScrap { get; set; }

        public String Keyword { get; set; }

        public int IconType { get; set; }

        public String ReadState { get; set; }

        public int ReadNum { get; set; }

        public int TotalNum { get; set; }

        /// <summary>
        /// Returns a field-by-field copy; every member is a value type or an immutable string, so
        /// changing the copy leaves this item untouched.
        /// </summary>
        public Object Clone()
        {
            CastItem temp = (CastItem)this.MemberwiseClone();

            return temp;
        }
    }
}

namespace CalleVex.Common.Data
{
    public class CastItems : ObservableCollection<CastItem>
    {
        public CastItems() { }
    }

}
