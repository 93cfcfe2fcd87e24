/*
 * One smart-playlist rule, made of a condition column, a comparison, a between flag and up to two
 * values, which SmartPlaylistProperty turns into a filter clause.
 */
using System;

namespace Kies.Interface.Multimedia
{
    public class SmartPlaylistInfo
    {
        public SmartPlaylistInfo(SmartPlayCondition condType, ConditionCompare condItem, Boolean condDetail, String condVal1, String condVal2)
        {
            ConditionType = condType;
            ConditionItem = condItem;
            ConditionDetail = condDetail;
            ConditionValue1 = condVal1;
            ConditionValue2 = condVal2;
        }

        public SmartPlaylistInfo()
        {
        }

        public SmartPlayCondition ConditionType
        {
            get;
            set;
        }
        public ConditionCompare ConditionItem
        {
            get;
            set;
        }
        /// <summary>
        /// When true, the filter builds a between clause from ConditionValue1 and ConditionValue2;
        /// when false, only ConditionValue1 is used.
        /// </summary>
        public Boolean ConditionDetail
        {
            get;
            set;
        }
        public String ConditionValue1
        {
            get;
            set;
        }
        public String ConditionValue2
        {
            get;
            set;
        }
    }
}
