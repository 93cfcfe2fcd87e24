/*
 * Three descriptor classes feed a smart playlist editor. The first describes a property that can
 * act as a condition and/or a restriction, with its value type, range flag and database column.
 * The second describes a comparison operator flagged as numeric and/or text, and the third maps
 * restriction text to a LimitType. Each class has a static finder that scans a list in order and
 * returns the first entry whose display string matches exactly, or null when none does.
 */
using System.Collections.Generic;
using static CalleVex.Common.Data.PlayListProperty;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Smart play list property info.
    /// </summary>
    public class SmartPlayListPropertyInfo
    {
        /// <summary>
        /// Enum identity of the property, separate from the display name used for lookup.
        /// </summary>
        public SmartPlayCondition PropertyNameID { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// IsCondition and IsRestriction are independent flags, so one property may be usable in
        /// both roles.
        /// </summary>
        public bool IsCondition { get; set; }

        public bool IsRestriction { get; set; }

        public SmartPlayListPropertyValueType PropertyType { get; set; }

        public bool CanHaveRange { get; set; }

        /// <summary>
        /// Column name the property maps to in the database.
        /// </summary>
        public string DBColumnName { get; set; }

        public SmartPlayListPropertyInfo(SmartPlayCondition nameID, string name, bool condition, bool restriction,
                                         SmartPlayListPropertyValueType type, bool haveRange, string columnName)
        {
            PropertyNameID = nameID;
            PropertyName = name;
            IsCondition = condition;
            IsRestriction = restriction;
            PropertyType = type;
            CanHaveRange = haveRange;
            DBColumnName = columnName;
        }

        /// <summary>
        /// Find the SmartPlayListPropertyInfo by specify str.
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="strToFind">string to find</param>
        /// <returns>the SmartPlayListPropertyInfo</returns>
        public static SmartPlayListPropertyInfo FindPropertyInfo(List<SmartPlayListPropertyInfo> list,
                                                                 string strToFind)
        {
            // Uses string ==, which is ordinal and case-sensitive. The first match wins if names
            // repeat, and a null list throws when enumerated.
            foreach (SmartPlayListPropertyInfo info in list)
            {
                if (info.PropertyName == strToFind)
                {
                    return info;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Condition operator info.
    /// </summary>
    public class ConditionOperatorInfo
    {
        public string Text { get; set; }

        public ConditionCompare OperatorValue { get; set; }

        /// <summary>
        /// IsNumericOperator and IsTextOperator are independent, so an operator such as equality
        /// can be flagged for both kinds of property.
        /// </summary>
        public bool IsNumericOperator { get; set; }

        public bool IsTextOperator { get; set; }

        public ConditionOperatorInfo(string text, ConditionCompare value, bool isNum, bool isText)
        {
            Text = text;
            OperatorValue = value;
            IsNumericOperator = isNum;
            IsTextOperator = isText;
        }

        /// <summary>
        /// Find the ConditionOperatorInfo by specify str.
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="strToFind">string to find</param>
        /// <returns>the ConditionOperatorInfo</returns>
        public static ConditionOperatorInfo FindOperatorInfo(List<ConditionOperatorInfo> list, string strToFind)
        {
            // Matches on the displayed Text, not on OperatorValue, with the same first-match,
            // case-sensitive rule as the property finder.
            foreach (ConditionOperatorInfo info in list)
            {
                if (info.Text == strToFind)
                {
                    return info;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Restriction operator info.
    /// </summary>
    public class RestrictionOperatorInfo
    {
        public string Text { get; set; }

        public LimitType OperatorValue { get; set; }

        public RestrictionOperatorInfo(string text, LimitType value)
        {
            Text = text;
            OperatorValue = value;
        }

        /// <summary>
        /// Find the RestrictionOperatorInfo by specify str.
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="strToFind">string to find</param>
        /// <returns>the RestrictionOperatorInfo</returns>
        public static RestrictionOperatorInfo FindOperatorInfo(List<RestrictionOperatorInfo> list, string strToFind)
        {
            // The same linear first-match scan by Text, returning null when nothing matches.
            foreach (RestrictionOperatorInfo info in list)
            {
                if (info.Text == strToFind)
                {
                    return info;
                }
            }
            return null;
        }
    }
}
