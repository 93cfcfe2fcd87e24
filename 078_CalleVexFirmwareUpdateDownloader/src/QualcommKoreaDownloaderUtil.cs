/*
 * Supplies display text for one platform's devices and reuses the base class's common registry
 * read and write for recovery. GetDisplayInfo derives a short version string from the
 * ';'-separated firmware version and builds a model label that appends the phone number.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.FirmwareUpdate.Common;


namespace CalleVex.FirmwareUpdate.Downloader
{
    public class QualcommKoreaDownloaderUtil : DownloaderUtil
    {
        #region Display Update Info

        /// <summary>
        /// Null fields become empty strings first, so the Split and concatenations below do not
        /// fail on them.
        /// </summary>
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            if (info.NewVersion == null)
                info.NewVersion = "";

            if (info.FirmwareVersion == null)
                info.FirmwareVersion = "";

            if (info.ModelName == null)
                info.ModelName = "";

			if (info.PhoneNumber == null)
				info.PhoneNumber = "";

			// Fields from index 2 up to the second-to-last are joined with '/': "a;b;c;d;e" gives
			// "c/d". With fewer than four fields nothing is appended.
			if (info.DisplayFirmwareVersion == "" || info.DisplayFirmwareVersion == null)
			{
				char[] ch = { ';' };
				string[] Firstver;

				Firstver = info.FirmwareVersion.Split(ch);
				for (int i = 2; i < Firstver.Length - 1; i++)
				{
					info.DisplayFirmwareVersion += Firstver[i];
					if(i != (Firstver.Length - 2))
						info.DisplayFirmwareVersion += "/";
				}
			}

			// An empty result, or one made only of two to four slashes (as from empty fields), is
			// treated as unknown: a fixed placeholder text is shown and the current-version text
			// is collapsed.
			if (info.DisplayFirmwareVersion == "" || info.DisplayFirmwareVersion == "//" || info.DisplayFirmwareVersion == "///" || info.DisplayFirmwareVersion == "////" || info.DisplayFirmwareVersion == null)
			{
				info.txtCurrentVersioneVisible = "Collapsed";
				info.DisplayFirmwareVersion = "알수 없음";
			}

            try
            {
                // Each connection in the matched mode overwrites DisplayModelName, so the last
                // such connection wins. The profile's model name is preferred over the stored one,
                // and the phone number is appended in parentheses.
                foreach (IDeviceConnection connection in info.Device.DeviceConnectionList)
                {
                    if (connection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.QUAVILOR_KIES_MODE)
                    {
                        ProfileAccessor pAccessor = new ProfileAccessor(connection);
                        IDeviceProfile profile = pAccessor.GetDeviceProfile("Device");

                        string apModelName = profile.GetPropertyValue(DeviceProperty.Model);

                        if (apModelName != null && apModelName.Length > 0)
                        {
                            info.DisplayModelName = apModelName + " (" + info.PhoneNumber + ")";
                        }
                        else
                        {
                            info.DisplayModelName = info.ModelName + " (" + info.PhoneNumber + ")";
                        }
                    }

                }

                // Fallback when no matching connection set a label; an exception earlier in the
                // try skips this step and is only traced.
                if (info.DisplayModelName == null || info.DisplayModelName == "")
                {
                    info.DisplayModelName = info.ModelName + " (" + info.PhoneNumber + ")";
                }

            }
            catch(Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.StackTrace);
            }
        }

        #endregion

        #region Recovery Registry

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
			ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
			WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }

        #endregion
    }
}
