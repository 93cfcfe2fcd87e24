/*
 * Answers questions about the currently connected device from one static AStoreDeviceInfo and
 * offers a few device-related conversions. A null DeviceInfo means no device is connected: each
 * getter checks IsDeviceConnected first and returns false, an empty string or
 * AStorePlatformType.Unknown in that case, so callers need no null checks of their own. Each
 * platform test compares DeviceInfo.Platform with one enum value. The version comparison, the
 * mapping of application types to engine file types, IMEI clipping in GetClippedIMEI and the
 * device renaming do not read DeviceInfo.
 */
using System;
using System.Linq;
using Kies.Interface.DeviceDataService;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    ///  A AStore engine utility class to create file path assoicated with device and Kies engine manager.
    /// </summary>
    internal sealed class AStoreDeviceEngineUtil
    {
        /// <summary>
        /// Shared state for every device getter here. As a public field it is set from outside this
        /// class, and setting it to null makes the class report that no device is connected.
        /// </summary>
        public static AStoreDeviceInfo DeviceInfo;

        /// <summary>
        /// Check whether Device is connected with PC or not.
        /// </summary>
        /// <returns></returns>
        public static bool IsDeviceConnected ()
        {
            if (DeviceInfo == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check whether device platform is Window Mobile or not.
        /// </summary>
        /// <returns></returns>
        public static bool IsWindowsMobileDevice ()
        {
            if (!IsDeviceConnected())
            {
                return false;
            }

            if (DeviceInfo.Platform == AStorePlatformType.Windows_Mobile)
            {
                return true;
            }

            return false;
        }

        public static bool IsBadaDevice ()
        {
            if (!IsDeviceConnected())
            {
                return false;
            }

            if (DeviceInfo.Platform == AStorePlatformType.Bada)
            {
                return true;
            }

            return false;
        }

        public static bool IsSlpDevice()
        {
            if (!IsDeviceConnected())
            {
                return false;
            }

            if (DeviceInfo.Platform == AStorePlatformType.SLP)
            {
                return true;
            }

            return false;
        }

        // Return Is Android Device Connected or not
        public static bool IsAndroidDevice ()
        {
            if (!IsDeviceConnected())
            {
                return false;
            }

            if (DeviceInfo.Platform == AStorePlatformType.Android )
            {
                return true;
            }

            return false;
        }

        // Get connected device's MNC
        public static string GetConnectedDeviceMNC ()
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }
            
            return DeviceInfo.MNC;
        }

        // Get connected device's CSC
        public static string GetConnectedDeviceCSC ()
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }
            string csc = DeviceInfo.CSC;
            return csc;
        }

        // Get connected device's IMEI
        public static string GetConnectedDeviceIMEI ()
        {
            // Returns the IMEI without clipping.
            return GetConnectedDeviceIMEI(false);
        }

        // Get connected device's IMEI - clip
        public static string GetConnectedDeviceIMEI ( bool clip )
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }

            string imei = DeviceInfo.IMEI;
            // With clip set, an IMEI longer than 15 characters is cut to its first 15, so a
            // 16-character value loses its last character; shorter values are returned unchanged.
            if (clip)
            {
                if (imei.Length > 15)
                {
                    imei = imei.Substring(0, 15);
                }
            }
            return imei;
        }

        // Get connected device's platform
        public static AStorePlatformType GetConnectedDevicePlatform ()
        {
            if (!IsDeviceConnected())
            {
                return AStorePlatformType.Unknown;
            }

            return DeviceInfo.Platform;
        }

        // Get connected device ID
        public static string GetConnectedDeviceID ()
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }

            return DeviceInfo.DeviceID;
        }

        // Get connected device group ID
        public static string GetConnectedDeviceGrpID ()
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }

            return DeviceInfo.DeviceGroup;
        }

        // Get connected device platform version
        public static string GetConnectedPlatformVersion ()
        {
            if (!IsDeviceConnected())
            {
                return string.Empty;
            }
            return DeviceInfo.PlatformVer;
        }

        /// <summary>
        /// Overwrites the version in the shared DeviceInfo, so later GetConnectedPlatformVersion
        /// calls return the new value; with no device connected the call does nothing.
        /// </summary>
        public static void SetConnectedPlatformVersion(string platformVer)
        {
            if (!IsDeviceConnected())
            {
                return;
            }
            DeviceInfo.PlatformVer = platformVer;
        }

        /// <summary>
        /// Compares two platform versions ("2.0", "1.2.0"): LeftUpper when left is the higher,
        /// RightUpper when right is, Equal, or Error when either can't be read. Missing parts count
        /// as 0, so "2.0" and "2.0.0" are equal.
        /// </summary>
        public static AStorePlatformVersionComparision ComparePlatfromVersion(string left, string right)
        {
            AStoreVersion leftVer;
            AStoreVersion rightVer;
            // Any exception from parsing either string makes the result Error rather than reaching
            // the caller.
            try
            {
                leftVer = new AStoreVersion(left);
                rightVer = new AStoreVersion(right);
            }
            catch (Exception)
            {
                return AStorePlatformVersionComparision.Error;
            }

            int count = Math.Max(leftVer.VersionList.Count, rightVer.VersionList.Count);
            for (int i = 0; i < count; i++)
            {
                // Parts are compared as integers, not as text: for "1.10" against "1.9", index 0
                // is equal, then 10 > 9 at index 1 gives LeftUpper.
                int l = i < leftVer.VersionList.Count ? leftVer.VersionList[i] : 0;
                int r = i < rightVer.VersionList.Count ? rightVer.VersionList[i] : 0;
                if (l != r)
                {
                    return l > r ? AStorePlatformVersionComparision.LeftUpper : AStorePlatformVersionComparision.RightUpper;
                }
            }

            return AStorePlatformVersionComparision.Equal;
        }

        // Get Kies engine file type from AStore Appl type
        public static FileType GetFileTypeFromApplType ( AStoreApplType applType )
        {
            // Starts at NATIVE_APP, which is also the result for any AStoreApplType value not
            // listed below.
            FileType result = FileType.NATIVE_APP;
            switch (applType)
            {
                case AStoreApplType.Native_App:
                    result = FileType.NATIVE_APP;
                    break;
                case AStoreApplType.Native_Widget:
                    result = FileType.NATIVE_WIDGET;
                    break;
                case AStoreApplType.Java_App:
                    result = FileType.JAVA_APP;
                    break;
                case AStoreApplType.Theme_App:
                    result = FileType.THEME_APP;
                    break;
                case AStoreApplType.Flash_App:
                    result = FileType.FLASH_APP;
                    break;
                case AStoreApplType.Content_App:
                    result = FileType.CONTENT_APP;
                    break;
                // Web_App maps to WEB_TV_APP; each other case maps to the FileType of the same
                // name.
                case AStoreApplType.Web_App:
                    result = FileType.WEB_TV_APP;
                    break;
                default:
                    result = FileType.NATIVE_APP;
                    break;
            }            
            return result;
        }        

        // Utility method - IMEI
        public static string GetClippedIMEI ( string originalImei )
        {
            // Stand-alone form of the clip in GetConnectedDeviceIMEI(bool): null and values of up
            // to 15 characters come back as given.
            if (originalImei == null || originalImei.Length <= 15)
            {
                return originalImei;
            }
            else
            {
                return originalImei.Substring(0, 15);
            }
        }        

        // Read device information
        public static string AdjustDeviceName ( string devName )
        {
            // Only the exact, case-sensitive name "Omnia" is replaced; every other name, null
            // included, is returned unchanged.
            switch (devName)
            {
                case "Omnia":
                    return "SGH-i900";
                default:
                    return devName;
            }
        }

        /// <summary>
        /// Instances carry no state; every member of the class is static.
        /// </summary>
        public AStoreDeviceEngineUtil()
        {

        }
    }
}
