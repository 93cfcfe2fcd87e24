/*
 * Queries WMI through System.Management for two machine identifiers: the serial number of the
 * first physical medium and the MAC address of the first network adapter. Each method gives an
 * empty string when nothing usable is found.
 */
using System.Management;

namespace CalleVex.Common.Util
{
    class HardDriveInfo
    {
        /// <summary>
        /// Returns on the first Win32_PhysicalMedia result; a null SerialNumber makes ToString
        /// throw, which the catch turns into an empty string like any other WMI failure.
        /// </summary>
        public static string GetHDDSerialNo()
        {
            try
            {
                ManagementObjectSearcher moSearch = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                
                if(moSearch == null)
                {
                    return string.Empty;
                }

                //HDD Serial No
                foreach (ManagementObject wmi_HD in moSearch.Get())
                {
                    // get the hardware serial no.
                    return wmi_HD["SerialNumber"].ToString();
                }

                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }



        public static string GetMacAddress()
        {
            string address = "select * FROM Win32_NetworkAdapter";

            ObjectQuery query = new ObjectQuery(address);

            if(query == null)
            {
                return string.Empty;
            }

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

            if(searcher == null)
            {
                return string.Empty;
            }

            // Only the first adapter is examined: if it has no MACAddress the result is empty even
            // when later adapters have one. WMI errors in this method are not caught.
            foreach (ManagementObject collection in searcher.Get())
            {
                if (collection["MACAddress"] == null)
                {
                    return string.Empty;
                }

                return collection["MACAddress"].ToString();

            }

            return string.Empty;
        }   
    }
}
