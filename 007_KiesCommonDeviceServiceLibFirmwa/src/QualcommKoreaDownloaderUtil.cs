/*
 * Registers the display and recovery behaviour for this device name with the shared downloader
 * utility. Recovery reading and writing go to the common base routines, and GetDisplayInfo
 * normalises text fields and builds a readable firmware version and model label.
 */
using System;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Microsoft.Win32;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    // Do not rename this class. It should be named based on Device Name registered in CML
    public class QualcommKoreaDownloaderUtil : DownloaderUtil
    {
        /// <summary>
        /// Null version, model and phone fields become empty strings first, so the Split and
        /// concatenations below do not meet null.
        /// </summary>
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            if (info.NewVersion == null)
            {
                info.NewVersion = "";
            }
            if (info.FirmwareVersion == null)
            {
                info.FirmwareVersion = "";
            }
            if (info.ModelName == null)
            {
                info.ModelName = "";
            }
            if (info.PhoneNumber == null)
            {
                info.PhoneNumber = "";
            }

            if (info.DisplayFirmwareVersion == "" || info.DisplayFirmwareVersion == null)
            {
                char[] sep = { ';' };
                string[] ver = info.FirmwareVersion.Split(sep);
                // Joins the segments from index 2 to the second-to-last with "/", dropping the
                // first two and the last; for example "a;b;c;d;e" gives "c/d". Fewer than four
                // segments add nothing.
                for (int i = 2; i < ver.Length - 1; i++)
                {
                    info.DisplayFirmwareVersion += ver[i];
                    if (i != ver.Length - 2)
                        info.DisplayFirmwareVersion += "/";
                }
            }
            // A result that is empty, null or only separators from empty segments is treated as
            // unknown, and the current-version text is marked "Collapsed".
            if (info.DisplayFirmwareVersion == "" || info.DisplayFirmwareVersion == "//" || info.DisplayFirmwareVersion == "///"
                || info.DisplayFirmwareVersion == "////" || info.DisplayFirmwareVersion == null )
            {

                info.txtCurrentVersioneVisible = "Collapsed";
                info.DisplayFirmwareVersion = Res.MNU_UnknownInfo;
            }
            // The label puts the phone number in parentheses, for example "M (123)", or "M ()"
            // when no number is known.
            info.DisplayModelName = info.ModelName + " (" + info.PhoneNumber + ")";
            
        }

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
            WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }
    }
}
