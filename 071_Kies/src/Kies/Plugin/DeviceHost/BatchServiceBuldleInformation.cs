/*
 * Bundle-level backup record that adds model name, phone number, user-given name, and saved and
 * loaded times to BatchInformation.
 */
using System;
using System.Xml.Serialization;

using Kies.Common.Util;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost
{
    public class BatchServiceBuldleInformation : BatchInformation
    {
        public String UserInputName { get; set; }
        public String ModelName { get; set; }
        /// <summary>
        /// Gives the model name alone when there is no phone number, such as "M", and otherwise
        /// "M(P)".
        /// </summary>
        public String DisplayName
        {
            get
            {
                if (String.IsNullOrEmpty(this.PhoneNumber))
                    return string.Format("{0}", this.ModelName);
                return string.Format("{0}({1})", this.ModelName, this.PhoneNumber);
            }
        }
        public DateTime SavedTime { get; set; }
        public DateTime LoadedTime { get; set; }
        public String PhoneNumber { get; set; }

        /// <summary>
        /// XmlSerializer writes SavedTime and LoadedTime only while these flags are true.
        /// </summary>
        [XmlIgnore]
        public bool SavedTimeSpecified = true;
        [XmlIgnore]
        public bool LoadedTimeSpecified = true;

        public String SavedTimeCulture
        {
            get { return SavedTime.ToString(Res.Culture); }
        }

        /// <summary>
        /// Turns the bundle record into a restore item. It clears the bundle-only fields and stops
        /// the times from being written, then lets the base type do its own part.
        /// </summary>
        public override void MakeDataForRestoreItem(bool isBundleInfo)
        {
            this.SavedTimeSpecified = false;
            this.LoadedTimeSpecified = false;
            this.UserInputName = null;
            this.ModelName = null;
            this.PhoneNumber = null;
            base.MakeDataForRestoreItem(isBundleInfo);
        }
    }  
}
