/*
 * Keeps per-device firmware recovery state in the current user's registry and picks a
 * platform-specific subclass to read it, write it and format it for display. Each device is a
 * subkey named by its device ID under RegKeyStr, with EmergencyMode ("true"/"false"),
 * EmergencyFilePath and LastUpdate values. A failed update calls WriteRecoveryRegInfo to set the
 * flag. GetRecoveryRegList later lists the flagged devices: each one is read through its subclass,
 * enriched by FirmwareUpdateInfo.GetUpdateInformation and formatted by GetDisplayInfo.
 * DeleteRecoveryRegInfo or WriteNoEmergencyRecoveryInfo clears the flag again.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;

using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
	public abstract class DownloaderUtil
	{
		/// <summary>
		/// Path relative to HKEY_CURRENT_USER. Its subkeys are device IDs.
		/// </summary>
		const string RegKeyStr = @"Software\Quavilor\Kies\DeviceDB";

		protected abstract void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info);
		protected abstract void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail);
		protected abstract void GetDisplayInfo(UpdateDeviceInfo info);

		/// <summary>
		/// Does nothing when info is null or its platform maps to no subclass.
		/// </summary>
		public static void GetDisplayUpdateInfo(UpdateDeviceInfo info)
		{
			DownloaderUtil util = null;
			
			if( info != null )
			{
				util = DownloaderUtil.GetDownloaderUtil(info.DevicePlatform);
			}
			
			if( util != null )
			{
				util.GetDisplayInfo(info);
			}
		}

		/// <summary>
		/// Clears the recovery flag, blanks the stored path and deletes the downloaded file. The
		/// path is read before it is blanked, so this order must be kept.
		/// </summary>
		public static void DeleteRecoveryRegInfo(string deviceID)
		{
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
			
			if(regKey == null)
				return;

			// Registry.SetValue and GetValue need the full key name including the root, which
			// regKey.Name provides. SetValue creates the device subkey if it is missing.
			string subKeyPath = regKey.Name + "\\" + deviceID;

			try
			{
				Registry.SetValue(subKeyPath, "EmergencyMode", "false");
				
				string path = Registry.GetValue(subKeyPath, "EmergencyFilePath", "") as string;
				Registry.SetValue(subKeyPath, "EmergencyFilePath", "");
				try
				{
					// An empty or missing path makes FileInfo throw. That exception is caught
					// below and traced, and the registry changes above stay in place.
					FileInfo fileInfo = new FileInfo(path);
					FileAttributes fileAttribute = fileInfo.Attributes;
					// Clears ReadOnly first so that File.Delete can remove a read-only file.
					fileInfo.Attributes = fileAttribute & ~FileAttributes.ReadOnly;
					File.Delete(path);
				}
				catch(Exception e)
				{
					FirmwareUpdateInfo.WriteTrace(e.StackTrace);
				}
			}
			catch(NullReferenceException e)
			{
				FirmwareUpdateInfo.WriteTrace(e.StackTrace);
			}

			regKey.Close();
		}

		/// <summary>
		/// Unknown platforms write nothing.
		/// </summary>
		public static void WriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail)
		{
			DownloaderUtil util = DownloaderUtil.GetDownloaderUtil(devicePlatform);
			
			if( util != null )
			{
				util.WriteRecoveryInfo(deviceID, downFilePath, isFail);
			}
		}

		/// <summary>
		/// Returns an empty collection when the DeviceDB key does not exist.
		/// </summary>
		public static ObservableCollection<UpdateDeviceInfo> GetRecoveryRegList()
		{
			ObservableCollection<UpdateDeviceInfo> deviceInfoList = new ObservableCollection<UpdateDeviceInfo>();
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);

			if(regKey == null)
			{
				return deviceInfoList;
			}

			string[] subKeyNames = regKey.GetSubKeyNames();

			foreach(string item in subKeyNames)
			{
				try
				{
					string subKeyPath = regKey.Name + "\\" + item;
					// A missing value defaults to "false". A value that is not a string gives
					// null, so ToUpperInvariant throws NullReferenceException, which is caught
					// below and only that device is skipped.
					string emerMode = Registry.GetValue( subKeyPath, "EmergencyMode", "false" ) as string;

					if(emerMode.ToUpperInvariant() == "TRUE")
					{
						UpdateDeviceInfo ret_info = null;
						string platformType = Registry.GetValue( subKeyPath,"DevicePlatform","") as string;
						// GetDownloaderUtil has no entry for QUALCOMM, so such devices are handled
						// by the BROADCOM3G subclass.
						if(platformType != null && platformType.ToUpperInvariant() == "QUALCOMM") {
							platformType = "BROADCOM3G";
						}
						DownloaderUtil util = GetDownloaderUtil(platformType);
						if( util != null )
						{
							util.ReadRecoveryInfo(regKey, item, out ret_info);
						}
						else
						{
							ret_info = null;
						}

						//
						// download file정보도 복구 정보를 이용하여 얻어옴.
						//
						if( ret_info != null )
						{
							bool ret = false;
							FirmwareUpdateInfo.FirmwareException firmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.None, "");

							// Only devices for which GetUpdateInformation succeeds are formatted
							// and returned; the rest are dropped silently.
							ret = FirmwareUpdateInfo.GetUpdateInformation(ref ret_info, ref firmwareException);

							if(ret)
							{
								DownloaderUtil.GetDisplayUpdateInfo(ret_info);
							}

							if(ret)
							{
								deviceInfoList.Add(ret_info);
							}
						}
					}
				}
				catch(NullReferenceException)
				{
					FirmwareUpdateInfo.WriteTrace( "Recovery Registery read error\n" );
				}
			}
						
			regKey.Close();

			return deviceInfoList;
		}

		/// <summary>
		/// Clears only the flag; the stored file path and the file itself are kept.
		/// </summary>
		public static void WriteNoEmergencyRecoveryInfo(string deviceID)
		{
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
			if(regKey == null)
				return;

			string subKeyPath = regKey.Name + "\\" + deviceID;

			try
			{
				Registry.SetValue(subKeyPath, "EmergencyMode", "false");
			}
			catch(NullReferenceException e)
			{
				FirmwareUpdateInfo.WriteTrace( e.StackTrace );
			}
			
			regKey.Close();
		}
		
		/// <summary>
		/// isFail true marks the device for recovery on a later GetRecoveryRegList. LastUpdate is
		/// stored as local short date and short time.
		/// </summary>
		protected void WriteCommonRecoveryInfo(string deviceID, string downFilePath, bool isFail)
		{
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
			if(regKey == null)
				return;

			string subKeyPath = regKey.Name + "\\" + deviceID;
			
			try
			{
				if(isFail)
				{
					Registry.SetValue(subKeyPath, "EmergencyMode", "true");
				}
				else
				{
					Registry.SetValue(subKeyPath, "EmergencyMode", "false");
				}
				
				Registry.SetValue(subKeyPath, "LastUpdate", System.DateTime.UtcNow.ToLocalTime().ToShortDateString() + " " + System.DateTime.UtcNow.ToLocalTime().ToShortTimeString() );
					
				Registry.SetValue(subKeyPath, "EmergencyFilePath", downFilePath);
			}
			catch(NullReferenceException e)
			{
				FirmwareUpdateInfo.WriteTrace(e.StackTrace);
			}

			regKey.Close();
		}
		
		/// <summary>
		/// Fills a new UpdateDeviceInfo from the device subkey. info is assigned before the try, so
		/// a NullReferenceException part-way still returns a partly filled object to the caller.
		/// </summary>
		protected void ReadCommonRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
		{
			info = new UpdateDeviceInfo();

			string subKeyPath = regKey.Name + "\\" + deviceID;
			
			try
			{
				info.DeviceID = deviceID;
				// "MP3" maps to MP3; any other value, including a missing one, maps to Phone.
				string type_of_device = Registry.GetValue( subKeyPath, "TYPE", "PHONE") as string;

				switch(type_of_device)
				{
					case "MP3":
						info.TypeOfDevice = DeviceType.MP3;
						break;
					default:
						info.TypeOfDevice = DeviceType.Phone;
						break;
				}

				info.ModelName = Registry.GetValue( subKeyPath,"Model Name","") as string;
			    info.DisplayModelName = info.ModelName;

				info.DevicePlatform = Registry.GetValue( subKeyPath,"DevicePlatform","") as string;
				FirmwareUpdateInfo.WriteTrace(subKeyPath + " DevicePlatform = " + info.DevicePlatform);

				bool isForged = true;
				{
      					RegistryKey debugRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\Debug");
      					if (debugRegKey != null)
      					{
      						object val = debugRegKey.GetValue("Level2", 0);
      						if (val.ToString() == "3")
      						{
      							isForged = true;
      						}
      					}
				}
				
				string forgedPath = @"Software\Quavilor\Kies\DeviceDB\" + deviceID;
				// Opened relative to HKEY_CURRENT_USER. If the subkey is missing this is null, and
				// the GetValue calls below throw NullReferenceException, which is caught at the
				// end.
				RegistryKey forgedRegKey = Registry.CurrentUser.OpenSubKey(forgedPath);
				Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.AES aes = new Common.AES();
				byte[] encryptedValue = null;
				
				if (isForged == true)
				{
				  // The firmware version comes from DATAC, falling back to DATAB when that gives
				  // an empty string. When the decrypted text contains the key string, that text is
				  // stripped out; otherwise the record is flagged through isforgedDeivceDB.
				  encryptedValue = forgedRegKey.GetValue("DATAC") as byte[];
				  if (encryptedValue != null && encryptedValue.Length > 0)
				  {
					info.FirmwareVersion = aes.DecryptString(encryptedValue, aes._strDefaultKey);
				  }
				  else
				  {
					info.FirmwareVersion = "";
				  }
				  
				  if(info.FirmwareVersion == "") {
					encryptedValue = forgedRegKey.GetValue("DATAB") as byte[];
					if (encryptedValue != null && encryptedValue.Length > 0)
					{
						info.FirmwareVersion = aes.DecryptString(encryptedValue, aes._strDefaultKey);
					}
				  }
				  
				  if (info.FirmwareVersion.Contains(aes._strDefaultKey))
				  {
					info.FirmwareVersion = info.FirmwareVersion.Replace(aes._strDefaultKey, "");
				  }
				  else
				  {
					  info.isforgedDeivceDB = true;
				  }
				      
				}
				else
				{
				  info.FirmwareVersion = Registry.GetValue(subKeyPath, "HIDSWVER", "") as string;
				  if(info.FirmwareVersion == "")
					info.FirmwareVersion = Registry.GetValue(subKeyPath, "SoftwareRevision", "") as string;
				}

				if (isForged == true)
				{
				  // For QUALCOMM_KOREA the product code is not read here and keeps whatever value
				  // UpdateDeviceInfo starts with.
				  if(info.DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") != 0)
				  {
  					encryptedValue = forgedRegKey.GetValue("DATAA") as byte[];
  					if (encryptedValue != null && encryptedValue.Length > 0)
  					{
  						info.ProductCode = aes.DecryptString(encryptedValue, aes._strDefaultKey);
  					}
  					else
  					{
  						info.ProductCode = "";
  					}
  					
  					if (info.ProductCode.Contains(aes._strDefaultKey))
  					{
  						info.ProductCode = info.ProductCode.Replace(aes._strDefaultKey, "");
  					}
  					else if (info.ProductCode != "")
  					{
  						info.isforgedDeivceDB = true;
  					}
  
  					if (info.ProductCode != "")
  					{
  						// Keeps the last three characters after trimming. Example: "GT-I9000XEU "
  						// becomes "XEU".
  						if (info.ProductCode.Length >= 3)
  						{
  							info.ProductCode = info.ProductCode.Trim();
  							info.ProductCode = info.ProductCode.Substring(info.ProductCode.Length - 3, 3);
  						}
  					}
  				      }
				}
				else
				{
					info.ProductCode = Registry.GetValue( subKeyPath, "ProductCode", "") as string;
					if (info.ProductCode != "")
					{
						if (info.ProductCode.Length >= 3)
						{
							info.ProductCode = info.ProductCode.Trim();
							info.ProductCode = info.ProductCode.Substring(info.ProductCode.Length - 3, 3);
						}
					}
				}

				// Normalized after the reads above so that the next check and later subclass
				// selection see BROADCOM3G.
				if(info.DevicePlatform.ToUpperInvariant() == "QUALCOMM")
				{
					info.DevicePlatform = "BROADCOM3G";
				}
				
				if(info.DevicePlatform.ToUpperInvariant() == "BROADCOM3G" || info.DevicePlatform.ToUpperInvariant() == "QSCGSM")
				{					
					// Removes a lowercase character just before the first '/', then a lowercase
					// last character, then upper-cases the result. Example: "ABC1a/DEF2b" becomes
					// "ABC1/DEF2b", then "ABC1/DEF2", then stays "ABC1/DEF2".
					if ( info.FirmwareVersion.IndexOf('/') > 0 && Char.IsLower(info.FirmwareVersion[info.FirmwareVersion.IndexOf('/')-1] ) )
					{
						info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.IndexOf('/')-1, 1);
					}
					
					if ( info.FirmwareVersion.Length > 0 && Char.IsLower(info.FirmwareVersion[info.FirmwareVersion.Length-1] ) )
					{
						info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.Length-1, 1);
					}

					info.FirmwareVersion = info.FirmwareVersion.ToUpperInvariant();
				}

				info.BuyerCode = Registry.GetValue(subKeyPath, "BuyerCode", "") as string;

				// Opened so that the stored kind of IMEI and PhoneNumber can be checked. The "Not
				// Exist" default is tested first, so GetValueKind only runs when the value exists.
				RegistryKey regKeyValueType = Registry.CurrentUser.OpenSubKey(subKeyPath.Replace(@"HKEY_CURRENT_USER\", string.Empty));

				if(Registry.GetValue( subKeyPath, "IMEI", "Not Exist").ToString() != "Not Exist" && regKeyValueType.GetValueKind("IMEI") == RegistryValueKind.Binary)
				{
					// Binary values are decrypted; any other stored value is read as a plain
					// string.
					info.ProductNumber = aes.Decrypt((System.Byte[])Registry.GetValue(subKeyPath,"IMEI",""));
				}
				else
				{
					info.ProductNumber = (string) Registry.GetValue(subKeyPath,"IMEI","");
				}
				if(Registry.GetValue( subKeyPath, "PhoneNumber", "Not Exist").ToString() != "Not Exist" && regKeyValueType.GetValueKind("PhoneNumber") == RegistryValueKind.Binary)
				{
					info.PhoneNumber = aes.Decrypt((System.Byte[])Registry.GetValue(subKeyPath,"PhoneNumber","")); 
				}
				else
				{
					info.PhoneNumber = (string) Registry.GetValue(subKeyPath,"PhoneNumber",""); 
				}
				
				info.LastUpdate = Registry.GetValue(subKeyPath,"LastUpdate","") as string;
				info.EmergencyFilePath = Registry.GetValue(subKeyPath,"EmergencyFilePath","") as string;

				// When FUS Setting_1 holds the specific value below, non-empty test_version and
				// test_productcode values override the firmware version and product code read
				// above.
				int mode = 0;
				RegistryKey regKey1 = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
				if (regKey1 != null)
				{
					mode = (int)regKey1.GetValue("Setting_1", 0);
				}

				if (mode == (int)91929394)
				{
					string version =  Registry.GetValue(subKeyPath, "test_version", "") as string;
					string productCode = Registry.GetValue(subKeyPath, "test_productcode", "") as string;
					if(version != "")
					{
						info.FirmwareVersion = version;
					}
					if( productCode != "")
					{
						info.ProductCode = productCode;
					}
				}
			}
			catch(NullReferenceException e)
			{
				FirmwareUpdateInfo.WriteTrace(e.StackTrace);
			}
		}
		/// <summary>
		/// Maps a platform name, ignoring case, to a new subclass instance on each call. Unlisted
		/// names return null. A null name throws NullReferenceException.
		/// </summary>
		static private DownloaderUtil GetDownloaderUtil(string devicePlatform)
		{
			DownloaderUtil ret_util = null;

			if(devicePlatform.ToUpperInvariant() == "QUALCOMM_KOREA")
			{
				ret_util = new QualcommKoreaDownloaderUtil();
			}
			else if(devicePlatform.ToUpperInvariant() == "BROADCOM3G" || devicePlatform.ToUpperInvariant() == "QSCGSM")
			{
				ret_util = new BroadCom3GDownloaderUtil();
			}
			else if(devicePlatform.ToUpperInvariant() == "ADKR" || devicePlatform.ToUpperInvariant() == "ADCDMA" || devicePlatform.ToUpperInvariant() == "ADGSM")
			{
				ret_util = new AndroidDownloaderUtil();
			}
			else if(devicePlatform.ToUpperInvariant() == "MP3")
			{
				ret_util = new MP3DownloaderUtil();
			}

			return ret_util;
		}
	}
}
