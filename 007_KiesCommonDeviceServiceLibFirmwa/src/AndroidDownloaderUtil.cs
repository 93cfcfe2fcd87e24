/*
 * Rewrites an Android-platform device's slash-separated firmware version strings into labelled
 * PDA, PHONE and CSC display text. Recovery registry reads and writes are handed to the shared
 * helpers of DownloaderUtil. DownloaderUtil.GetDownloaderUtil creates this class for the ADKR,
 * ADCDMA and ADGSM platforms.
 */
using System;

using Microsoft.Win32;

using Kies.Interface.Device;
using Kies.Locale;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
	public class AndroidDownloaderUtil : DownloaderUtil
	{
		protected override void GetDisplayInfo(UpdateDeviceInfo info)
		{
			// A platform whose name contains ADKR gets no CSC part; every other platform is
			// treated as a phone and gets one.
			bool isPhone = false;
			if(info.DevicePlatform.ToUpperInvariant().Contains("ADKR"))
			{
			}
			else
			{
				isPhone = true;
			}

			// Number of trailing characters kept from each version part: 3 normally, or 4 when the
			// platform is exactly ADKR.
			int lastIndex = 3;
			if(info.DevicePlatform.ToUpperInvariant().CompareTo("ADKR") == 0)
			{
				lastIndex = 4;
			}

			string[] Arr;
			string pdaVersion , phoneVersion;

			Arr = info.DisplayFirmwareVersion.Split('/');
			// Only a version with exactly four parts is rewritten; any other shape is left as it
			// is. Each part used must be at least lastIndex characters long, or Substring throws.
			// Example with lastIndex 3: "AAXJF3/AAOJF3/AAXJF1/x" becomes "PDA:JF3 / PHONE:JF1 /
			// CSC:JF3".
			if(Arr.Length == 4)
			{
				pdaVersion = Arr[0].Substring(Arr[0].Length-lastIndex);
				phoneVersion = Arr[2].Substring(Arr[2].Length-lastIndex);
				info.DisplayFirmwareVersion = string.Format("PDA:{0}", pdaVersion);
					
				// The PHONE part is added only for phone-type devices that are not one of the
				// three listed models.
				if( info.TypeOfDevice == DeviceType.Phone && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180W") != 0 && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180K") != 0 && info.ModelName.ToUpperInvariant().CompareTo("GT-P1010") != 0 )
				{
					info.DisplayFirmwareVersion = info.DisplayFirmwareVersion + " / PHONE:" + phoneVersion;
				}

				if(isPhone)
				{
					info.DisplayFirmwareVersion = info.DisplayFirmwareVersion + " / CSC:" + Arr[1].Substring(Arr[1].Length-lastIndex);
				}
			}
			Arr.Initialize();
				
			// Applies the same rewriting to the new version offered by the update.
			Arr = info.DisplayNewVersion.Split('/');
			if(Arr.Length == 4)
			{
				pdaVersion = Arr[0].Substring(Arr[0].Length-lastIndex);
				phoneVersion = Arr[2].Substring(Arr[2].Length-lastIndex);
				info.DisplayNewVersion = string.Format("PDA:{0}", pdaVersion);
				
				if( info.TypeOfDevice == DeviceType.Phone && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180W") != 0 && info.ModelName.ToUpperInvariant().CompareTo("SHW-M180K") != 0 && info.ModelName.ToUpperInvariant().CompareTo("GT-P1010") != 0 )
				{
					info.DisplayNewVersion = info.DisplayNewVersion + " / PHONE:" + phoneVersion;
				}

				if(isPhone)
				{
					info.DisplayNewVersion = info.DisplayNewVersion + " / CSC:" + Arr[1].Substring(Arr[1].Length-lastIndex);
				}
			}

			info.DisplayModelName = info.ModelName;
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
