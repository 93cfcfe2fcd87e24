/*
 * Extends PimsEnvironment with a resource-based default group name, kept out of XML serialization,
 * and a temporary device-image path.
 */
using System;
using System.Xml.Serialization;
using CalleVex.Common;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.PhoneBook
{
    public class PhonebookEnvironment : PimsEnvironment
    {
        #region Variables

        [XmlIgnore]
        public readonly string _defaultGroupName = Res.PHB_DefaultGroupName;
        /// <summary>
        /// Joins the Templates special folder with _addedPath.
        /// </summary>
        public readonly string _tempDeviceImagePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Templates) + _addedPath;

        public bool test;

        #endregion

        public PhonebookEnvironment()
        {
        }

        public PhonebookEnvironment(string widgetName) : base(widgetName)
        {
        }
    }
}
