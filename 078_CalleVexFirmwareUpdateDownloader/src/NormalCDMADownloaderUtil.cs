using System;
using Microsoft.Win32;
using System.IO;

using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.FirmwareUpdate.Downloader
{
    //<summary>
    // Overridable Class 는 기기에 따라 상이하게 처리되어야 하는 부분만 Override
    // NormalCDMADeviceDownloader and EmergencyCDMADeviceDownloader
    //<summary>
    public class NormalCDMADownloaderUtil : DownloaderUtil
    {
        protected override void
            GetDisplayInfo(UpdateDeviceInfo info)
        {
            try
            {
                // Get Display Mode Name
                foreach (IDeviceConnection connection in info.Device.DeviceConnectionList)
                {
                    // Only PCOMM connections are read; when there are several, the last one wins.
                    if (connection.ConnectionMode == ConnectionMode.PCOMM)
                    {
                        ProfileAccessor profileAccessor = new ProfileAccessor(connection);
                        IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile("Device");
                        //KIES 상에서 보여주는 프로파일 이름입니다.
                        string strDisplayName = deviceProfile.GetPropertyValue(0);
                        if (strDisplayName != null && strDisplayName.Length > 0)
                        {
                            info.DisplayModelName = strDisplayName;
                        }
                        else
                        {
                            info.DisplayModelName = info.ModelName;
                        }
                    }
                }

                // Covers the case where no PCOMM connection was found, so DisplayModelName always
                // ends up set to something.
                if ((info.DisplayModelName == null) || (info.DisplayModelName == ""))
                {
                    info.DisplayModelName = info.ModelName;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, which can leave DisplayModelName unset if the exception
                // comes before the fallback.
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.Message);
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }
        }

        // Registry 상에서 Recovery 정보 읽어오기
        protected override void
            ReadRecoveryInfo(RegistryKey regKey, String deviceID, out UpdateDeviceInfo info)
        {
            ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        // Registry 상에서 Recovery 정보 쓰기
        protected override void WriteRecoveryInfo(
            String deviceID,
            String downFilePath,				// Download File 의 다운로드 서버 상에서의 경로
            bool isFail)						// Recovery 정보를 쓰지 않고 성공하였을 경우 Registry를 지운다
        {
            WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }

    }
}
