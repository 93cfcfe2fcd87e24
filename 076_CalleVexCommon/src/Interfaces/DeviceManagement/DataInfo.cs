/*
 * Public-field containers for device data descriptions. DataFieldInfo describes one field: its
 * tag, name, count, type, value, charset and maximum length. EnumInfo holds a fixed array of name,
 * value and type elements, and CommunicationInfo carries one command string. Only EnumInfo's
 * constructor has any logic.
 */
using System.Dynamic;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public class DataFieldInfo
    {
        public TagType tagType;
        public string name;
        public int count;
        public string dataType;
        public string value;
        public string charset;
        public int maxLength;

        /// <summary>
        /// Phone book fields by the profile paths that GetFieldInfo takes.
        /// </summary>
        public enum ITEM_FIELD
        {
            /// <summary>
            /// Each value is copied from a PROFILECATEGORY_PHONEBOOK constant, so these numbers
            /// follow those constants whenever they change.
            /// </summary>
            DISPLAY_NAME = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.DisplayName,
            READING_NAME = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.ReadingFirstName,
            TEL = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.TelLength,
            TEL2 = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.TelCount2_sim,
            TEL3 = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.TelCount3_sim,
            EMAIL = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.EmailLength,
            EMAIL1 = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.EmailCount,
            DIAL_CHAR = CalleVex.Common.Util.PROFILECATEGORY_PHONEBOOK.DialChar
        }
    }

    public class EnumElement
    {
        public string name;
        public string value;
        public string type;
    }

    public class EnumInfo
    {
        public string name;
        public int count;
        public EnumElement[] elements;

        /// <summary>
        /// Fills elements with nCount fresh EnumElement objects, so callers can set elements[i]
        /// fields at once. count stays 0 whatever nCount is, so count and elements.Length are
        /// independent. An nCount of 0 gives an empty array, and a negative nCount throws
        /// OverflowException.
        /// </summary>
        public EnumInfo(int nCount)
        {
            name = "";
            count = 0;

            elements = new EnumElement[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                elements[i] = new EnumElement();
            }
        }
    }

    public class CommunicationInfo
    {
        public string command;        
    }
}
