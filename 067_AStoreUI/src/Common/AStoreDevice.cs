/*
 * Holds device identity and phone-list state as static members shared by all callers. IMEI, IMSI
 * and ODCVersion ask AStoreDevInstance when it is set and otherwise AStoreBadaDevInstance, and
 * return an empty string when neither is set or the call throws. Connected devices come from
 * device-management services that are resolved on first use and then reused. The default and
 * registered phones are read from the XML document in MyDevXMLDoc. The comparison methods pass
 * both sides through AdjustDeviceName, so the default id and the connected model names are
 * compared in the same form.
 */
namespace AStoreUI.Common
{
    using System;
    using System.Collections;
    using System.Linq;

    using System.Xml;

    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Interfaces.DeviceDataService;

    public class AStoreDevice
    {
        /// <summary>
        /// Stays null until the first GetConnectedDeviceList call and is reused by every later
        /// call.
        /// </summary>
        private static IDeviceManagement DM;
        private static IDeviceDataService _DeviceDataService;
        /// <summary>
        /// These two instances are assigned from outside. AStoreDevInstance wins whenever it is
        /// non-null, and the other instance is only consulted when it is null.
        /// </summary>
        public static IAStore AStoreDevInstance;
        public static IAStoreEx AStoreBadaDevInstance;
        public static String AStoreDevPlatform;
        
        /// <summary>
        /// Starts with an empty document, so GetDefaultPhone returns "" rather than throwing before
        /// any device XML is assigned.
        /// </summary>
        static AStoreDevice()
        {
            MyDevXMLDoc = new XmlDocument();
        }

        private static XmlDocument _myDevXMLDoc;
        public static XmlDocument MyDevXMLDoc
        {
            get
            {
                return _myDevXMLDoc;
            }
            set
            {
                _myDevXMLDoc = value;
            }
        }
        public static string IMEI
        {
            get
            {
                // Because of the else-if, an exception here falls through to "" and does not retry
                // the other instance.
                if (AStoreDevInstance != null)
                {
                    try
                    {
                        return AStoreDevInstance.GetIMEI();
                    }
                    catch (Exception)
                    { 
                    }
                }
                else if (AStoreBadaDevInstance != null)
                {
                    try
                    {
                        return AStoreBadaDevInstance.GetIMEI();

                    }
                    catch (Exception)
                    { 
                    }
                }

                return "";
            }
        }
        public static string IMSI
        {
            get
            {
                if (AStoreDevInstance != null)
                {
                    try
                    {
                        return AStoreDevInstance.GetIMSI();

                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }
                else if (AStoreBadaDevInstance != null)
                {
                    try
                    {
                        return AStoreBadaDevInstance.GetIMSI();
                    }
                    catch (Exception)
                    { 
                    }
                }

                return "";
            }
        }
        public static string ODCVersion
        {
            get
            {
                if (AStoreDevInstance != null)
                {
                    try
                    {
                        return AStoreDevInstance.GetODCVersion();

                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }
                else if (AStoreBadaDevInstance != null)
                {
                    try
                    {
                        return AStoreBadaDevInstance.GetODCVersion();
                    }
                    catch (Exception)
                    { 
                    }
                }

                return "";
            }
        }

        /// <summary>
        /// Builds a new list on every call. Each entry is a model name passed through
        /// AdjustDeviceName, so a connected "Omnia" appears as "SGH-i900".
        /// </summary>
        public static ArrayList GetConnectedDeviceList()
        {
            ArrayList devIdList = new ArrayList();

            if (DM == null)
            {
                DM = ServiceManager.Resolve<IDeviceManagement>();
            }

            if (_DeviceDataService == null)
            {
                _DeviceDataService = ServiceManager.Resolve<IDeviceDataService>();
            }

            foreach (IDevice device in DM.DeviceList)
            {
                // DeviceID: 上海挖应用是使用设备型号作为唯一辨认, check Device.CheckSupportApp     
                if (device.CheckSupportApp(CalleVex.Common.Util.PROFILECATEGORY_DEVICE.SUPPORTAPPS_AVAILABLE))
                    devIdList.Add(AdjustDeviceName(device.ModelName));
            }

            return devIdList;
        }
        public static string GetDefaultPhone()
        {
            // Looks up a fixed path under the deviceList root. A document without that node,
            // including the initial empty one, yields "".
            if (MyDevXMLDoc.SelectSingleNode("deviceList/default/deviceId") == null)
            {
                return "";
            }
            else
            {
                return AdjustDeviceName(MyDevXMLDoc.SelectSingleNode("deviceList/default/deviceId").InnerText);
            }
        }
        /// <summary>
        /// Collects the deviceId text of each direct "device" child of deviceList. These ids are
        /// returned as stored, without AdjustDeviceName. If any step throws, such as a missing root
        /// or a device with no deviceId, the ids gathered before the failure are returned.
        /// </summary>
        public static ArrayList GetRegisteredPhoneList()
        {
            ArrayList devIdList = new ArrayList();
            try
            {
                XmlNode root = MyDevXMLDoc.SelectSingleNode("deviceList");
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name == "device")
                    {
                        devIdList.Add(node.SelectSingleNode("deviceId").InnerText);
                    }
                }
            }
            catch
            {
                return devIdList;
            }
            return devIdList;
        }
        /// <summary>
        /// Returns true only when some connected model name equals the adjusted default id. For
        /// example, a stored default "Omnia" becomes "SGH-i900" and matches a connected Omnia
        /// device.
        /// </summary>
        public static bool AreConnectedPhonesContainDefaultPhone()
        {
            string RegPhone = GetDefaultPhone();
            ArrayList ConnDevList = GetConnectedDeviceList();
            foreach (string devId in ConnDevList)
            {
                if (devId == RegPhone)
                    return true;  
            }
            return false;
        }
        /// <summary>
        /// Same comparison as above, except that an empty connected list counts as a match and
        /// returns true.
        /// </summary>
        public static bool AreConnectedPhonesContainDefaultPhoneorNoConnDev()
        {
            string RegPhone = GetDefaultPhone();
            ArrayList ConnDevList = GetConnectedDeviceList();
            if (ConnDevList.Count < 1)
                return true;
            foreach (string devId in ConnDevList)
            {
                if (devId == RegPhone)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// An exact, case-sensitive match. Every other name passes through unchanged.
        /// </summary>
        public static string AdjustDeviceName(string devName)
        {
            if (devName == "Omnia")
                return "SGH-i900";
            return devName;
        }

    }
}
