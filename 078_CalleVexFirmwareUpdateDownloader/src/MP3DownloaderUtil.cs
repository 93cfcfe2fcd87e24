/*
 * Supplies post-download display information for MP3 devices and keeps no recovery state. The
 * display-name logic reads the CDC "Device" profile and falls back to ModelName, as the IFN
 * utility does. Reading recovery info always yields null, and writing it stores nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Management;

using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public class MP3DownloaderUtil : DownloaderUtil
    {
        /// <summary>
        /// 모듈 별 다운로드 후 디스플레이 정보를 구합니다. 모델명을 불러옵니다.
        /// </summary>
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            try
            {
                // The last CDC connection's "Device" profile property 0 sets DisplayModelName. It
                // falls back to ModelName when that value is empty, or when no CDC connection set
                // a name.
                foreach(IDeviceConnection con in info.Device.DeviceConnectionList)
                {
                    if (con.ConnectionMode == ConnectionMode.CDC)
                    {
                        ProfileAccessor pf = new ProfileAccessor(con);
                        IDeviceProfile dp = pf.GetDeviceProfile("Device");
                        String disp = dp.GetPropertyValue(0);
                        if (disp != null && disp.Length > 0)
                        {
                            info.DisplayModelName = disp;
                        }
                        else
                        {
                            info.DisplayModelName = info.ModelName;
                        }
                    }
                }

                if (info.DisplayModelName == null || info.DisplayModelName == "")
                {
                    info.DisplayModelName = info.ModelName;
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, and the name may stay unset if the exception comes
                // before the fallback.
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.Message);
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }
        }

        /// <summary>
        /// 이상동작 종료 후 모듈 별로 저장해 놓았던 정보를 읽어 저장합니다.
        /// </summary>
        protected override void ReadRecoveryInfo(RegistryKey regKey, String deviceID, out UpdateDeviceInfo info)
        {
            // Always yields null, matching WriteRecoveryInfo, which saves nothing for this device.
            info = null;
        }

        /// <summary>
        /// 해당 모듈에 해당되는 recovery 정보를 Registry 에 입력합니다.
        /// </summary>
        protected override void WriteRecoveryInfo(String deviceID, string downFilePath, Boolean isFail)
        {
        }

    }
}
