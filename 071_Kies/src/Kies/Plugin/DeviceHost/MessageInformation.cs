/*
 * Message backup entry that adds SMS and MMS counts. Its Specified flags let XmlSerializer write
 * the counts until MakeDataForRestoreItem turns them off and hands on to the base type.
 */
using System.Xml.Serialization;


namespace Kies.Plugin.DeviceHost
{  
    public class MessageInformation : BatchInformation
    {
        public MessageInformation()
            : base()
        {
        }

        public int SMSCount { get; set; }
        public int MMSCount { get; set; }

        [XmlIgnore]
        public bool SMSCountSpecified = true;
        [XmlIgnore]
        public bool MMSCountSpecified = true;

        public override void MakeDataForRestoreItem(bool isBundleInfo)
        {
            SMSCountSpecified = false;
            MMSCountSpecified = false;
            base.MakeDataForRestoreItem(isBundleInfo);
        }
    }

}
