/*
 * Keeps a device's profile files as XML in a per-model cache folder under the common application
 * data folder, downloading them through a shared data engine when a file is absent. Init stores
 * the connection, builds a dictionary key from it and gets or creates the engine registered under
 * that key. The load methods rely on that connection and engine, so Init must succeed first.
 * LoadProfile reuses a cached file, while RefreshProfile deletes it to force a download. DeInit
 * and Dispose release the engine by the same key.
 */
using System;
using System.Windows;

using CalleVex.Common.Interfaces;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Controls;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	public class Profile : IProfile, IDisposable
	{
		#region Data member & Properties

		private IDeviceConnection _connection = null;


		private CoreDataEngine _dataService = null;
		/// <summary>
		/// Key under which the engine is registered with CoreDataEngineProvider; set by Init and
		/// reused to remove or dispose that engine.
		/// </summary>
		private string _key = "";
		#endregion //Data members & Properties
		#region Constructor

		public Profile(IDeviceConnection connection)
		{
			_dataService = null;
			_connection = null;
		}
		#endregion // Constructor 
		#region Internal Methods

		private void Log(string strMsg)
		{
			string strLog = "[Profile] " + strMsg;
			OBRARENLogger.Log(strLog, LOG_LEVEL.INFO);
		}
		#endregion // Internal Methods
		#region Public Methods

		public bool Init(IDeviceConnection connection)
		{
			try
			{
				_connection = connection;
				_key = DeviceDataProvider.MakeKeyForDictionary("PROFILE", connection, tagDATASTORE.DATASTORE_PROFILE);

				// An engine left from an earlier Init is reused rather than created again.
				if (_dataService == null)
				{
					_dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
				}

				// On failure the registered engine is dropped so a later Init creates a new one;
				// the exception is caught below and turned into a false result.
				if (_dataService.IsInitDataEngine("PROFILE", connection, tagDATASTORE.DATASTORE_PROFILE, WIN32Message.NPS_MAINLIST_LOADING) == false)
				{
					CoreDataEngineProvider.RemoveValue(_key);
					_dataService = null;

					throw new Exception("Fail to initialize PROFILE dataengine.");
				}
			}

			catch (Exception e)
			{
				Log(e.Message + e.StackTrace);
				return false;
			}

			return true;
		}

		public void DeInit()
		{
			if (_dataService != null)
			{
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}
		/// dpc 값으로 Profile File을 XML로 다운로드 하여 다운로드한 위치를 리턴

		public bool LoadProfile(string dpc, out string path)
		{
			_CreateCacheFolder();
			path = _GetCacheFileName(dpc);

			bool bResult = _LoadProfile(dpc, path);
			if (!bResult)
			{
				// Callers get an empty path rather than the path of a file that does not exist.
				path = "";
			}
			return bResult;
		}

		public bool RefreshProfile(string dpc, out string path)
		{
			// The cache folder is not created separately here, but _GetCacheFileName creates the
			// model folder, and CreateDirectory also creates its missing parents.
			path = _GetCacheFileName(dpc);
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			bool bResult = _LoadProfile(dpc, path);
			if(!bResult)
			{
				path = "";
			}
			return bResult;
		}

		/// 캐시 폴더 생성
		private void _CreateCacheFolder()
		{
			// 다운로드 폴더 경로 설정
			string commDocument = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			string strDownPath = commDocument + "\\Quavilor\\DeviceProfile\\Cache";

			if (!Directory.Exists(strDownPath))
				Directory.CreateDirectory(strDownPath);
		}

		private string _CreateModelFolder(string modelName)
		{
			string commDocument = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			string strDownPath = commDocument + "\\Quavilor\\DeviceProfile\\Cache\\";
			strDownPath += modelName;
			if (!Directory.Exists(strDownPath))
				Directory.CreateDirectory(strDownPath);
			return strDownPath;
		}
		/// XML 파일명 조합
		private string _GetCacheFileName(string dpc)
		{
			// 다운로드 폴더 경로 설정
			string strCacheFile = _CreateModelFolder(_connection.Parent.ModelName) + "\\";

			// 파일 명 조합
			string strFile = dpc + ".xml";
			// For model "M" and dpc "A1" this gives ...\Quavilor\DeviceProfile\Cache\M\A1.xml.
			strCacheFile += strFile;

			return strCacheFile;
		}
		/// 프로파일 다운로드
		/// 한장의 프로파일만 다운로드 합니다.
		public bool _LoadProfile(string dpc, string path)
		{
			// An existing cache file counts as success without contacting the device.
			if (!File.Exists(path))
			{
				// Only these two connection modes download; for any other mode no file appears, so
				// the check below returns false.
				if (_connection.ConnectionMode == ConnectionMode.ConnectionMode_NetCastPartner ||
					_connection.ConnectionMode == ConnectionMode.ConnectionMode_Default)
				{
					_dataService.LoadDeviceProfile(dpc, path);
				}
			}
			else
			{
				return true;
			}

			// Success is judged by whether the download produced the file, not by anything the
			// engine call reports.
			if (!File.Exists(path))
			{
				return false;
			}

			return true;
		}

		public void Dispose()
		{
			if (_dataService != null)
			{
				// Same release as DeInit; a second call does nothing because the field is cleared.
				CoreDataEngineProvider.Dispose(_key);
				_dataService = null;
			}
		}
		#endregion Public Methods

	}
}
