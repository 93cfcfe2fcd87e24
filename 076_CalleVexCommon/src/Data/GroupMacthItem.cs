using System;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Collections.Generic;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// GroupMacthItem class for phone book group match information.
    /// </summary>
    [Serializable()]
    public class GroupMacthItem : ICloneable
    {
        /// <summary>
        /// Gets and sets record ID.
        /// </summary>
        public int RecordID { get; set; }
        /// <summary>
        /// Gets and sets phone book record ID.
        /// </summary>
        public int PB_ID { get; set; }
        /// <summary>
        /// Gets and sets group record ID.
        /// </summary>
        public int GROUP_ID { get; set; }

        /// <summary>
        /// Dirty flag; GroupMatchItems.ResetAllChangedValue clears it.
        /// </summary>
        public bool bChanged { get; set; }

        /// <summary>
        /// Create duplicate object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Reads ID, PB_ID and GROUP_ID and ignores other property names. Each value must parse as
        /// an int, or int.Parse throws.
        /// </summary>
        public void MakeDevGroupMatchitem(IDataItem item)
        {

            List<IProperty> propListTmp = item.PropertyList;
            for (int propCnt = 0; propCnt < propListTmp.Count; propCnt++)
            {
                string valueTmp = (string)propListTmp[propCnt].Value;

                switch ((string)propListTmp[propCnt].Name)
                {
                    case "ID":
                        RecordID = int.Parse(valueTmp);
                        break;
                    case "PB_ID":
                        PB_ID = int.Parse(valueTmp);
                        break;
                    case "GROUP_ID":
                        GROUP_ID = int.Parse(valueTmp);
                        break;

                    default:
                        break;
                }
            }
        }     

    }
}
