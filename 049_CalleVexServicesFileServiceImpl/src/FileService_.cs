/*
 * Maintains one shared model of the local folder tree and of connected devices' drives. It builds
 * root-folder collections per connection, caches them, resolves backslash paths to tree nodes, and
 * creates local and device node objects. Device access goes through QueryFileService, which looks
 * up a device file service in the wrapper's pool by connection ID, drive index, mode index and
 * serialized profile data; most static helpers are thin calls over that lookup. MTP operations
 * record each returned job ID in the wrapper's shared job table against a FileJob_, and
 * device-management events add or remove local drive nodes and drop cache entries. Local copies
 * run as a serial queue of chained asynchronous read and write callbacks, while the remaining
 * helpers answer permission, hidden-item and name-length questions from the device profile and
 * keep drive-letter lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Common.VideoConverter;
using CalleVex.Common;
using System.Xml;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;
using System.Windows;
using CalleVex.Common.Resources;
using System.Diagnostics;

namespace CalleVex.Services.FileServiceImpl
{
	/// <summary>
	/// Implement IFileService_
	/// </summary>

   public class FileService_ : IFileService_, IDisposable
	{
        /// <summary>
        /// Root-folder collections keyed by connection: DeviceConnectionID * 100 + HarewareIndex
        /// for devices, so ID 3 with index 1 gives 301, and _localDummyConnectionID for the local
        /// tree. The field is static, so every instance and static helper shares it. Entries are
        /// removed on device disconnect, on a CanNotBeBrowsed state and by RemoveCache, and the
        /// next RootFolder call then rebuilds them.
        /// </summary>
        private static Dictionary<int, ObservableCollection<IFolder_>> _fileSystemCache = new Dictionary<int, ObservableCollection<IFolder_>>();
		/// <summary>
		/// Cache key for the local Desktop tree; RootFolder, GetDrive and GetFileSystemObject use
		/// it whenever the connection is null.
		/// </summary>
		private static int _localDummyConnectionID = -1;
		/// <summary>
		/// Reads music, video and photo metadata for files that CopyToLocalTempAsync copies from an
		/// MTP device, before they are added to the database.
		/// </summary>
		private static MediaFileManager _mediaFileMgr = new MediaFileManager();
		private IDeviceManagement _deviceManagement;
		private static FileService_ _instance = null;
		/// <summary>
		/// Size in bytes of the copy buffer and of every read request in the local asynchronous
		/// copy; FileCopy also opens both streams with this buffer size.
		/// </summary>
		private static int _bufferSize = 524288;
		/// <summary>
		/// Queue of pending single-file copies. Only the entry at index 0 runs; when it finishes it
		/// removes itself and starts the new head. All access locks on the list itself.
		/// </summary>
		private static List<FileCopyInfo> _fileCopys = new List<FileCopyInfo>();
		/// <summary>
		/// Read once from the registry by the static constructor; the private setter keeps it fixed
		/// for the life of the process.
		/// </summary>
		public static bool IsShowHiddenFile {get; private set;}

		/// <summary>
		/// FileMediaType keeps the media category in these bits. Masking 0x01000123 with this value
		/// gives 0x01000000, which equals MediaTypeMusic. ThumbnailWork and the MTP branch of
		/// CopyToLocalTempAsync both test types this way.
		/// </summary>
		private const int MediaTypeMask = 0x0F000000;
		private const int MediaTypeMusic = 0x01000000;
		private const int MediaTypeVideo = 0x02000000;
		private const int MediaTypeImage = 0x04000000;

		#region Public Methodss
		/// <summary>
		/// Create instance.
		/// </summary>
		/// <returns>Return the instance</returns>
		public static FileService_ Instance()
		{
            // Created on the first call. The constructor subscribes to device events and fills the
            // wrapper statics, so this first call also fixes EventDispatcher to the dispatcher of
            // the calling thread.
            if (_instance == null)
            {
                _instance = new FileService_();
            }

            return _instance as FileService_;
		}

		/// <summary>
		/// Dispose instance
		/// </summary>
		public static void DeInstance()
		{
			// Only clears the reference. The device-event subscription and the wrapper statics set
			// by the constructor stay in place, and the next Instance call builds a new object.
			if(_instance != null)
			{				
				_instance = null;
			}
		}

		#endregion

		#region Private Functions
		/// <summary>
		/// Finds the device file service in the wrapper's pool for a connection and drive index.
		/// With no profile it sends a plain context object; with a profile it first checks external
		/// storage-mode volumes and then sends the serialized devInfo. It returns null when the
		/// drive is not ready, when a phone has no license path and no internal connection to copy
		/// one from, or when the pool lookup throws, which is logged. Every caller must handle
		/// null.
		/// </summary>
		private static DevFileServiceLib.IDevFileService QueryFileService(IDeviceConnection connection, uint driveIndex, DeviceProfileInfo dpInfo)
		{
			// Context object passed to the pool when no profile is given.
			object ctx = 0;
			DevFileServiceLib.IDevFileService ret = null;
			
			try
			{                
				if (dpInfo == null)
				{
					ret = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)(connection.DeviceConnectionID), driveIndex, (uint)connection.GetConnectionModeIndex(), ctx);
				}
				else
                {
                    
                    try
                    {
                        // An external volume in storage mode maps to a Windows drive. Its
                        // readiness is checked before the pool is asked, so an unready card gives
                        // null instead of a service.
                        if (connection.VolumeInfo == VolumeInfo.External && connection.ConnectionMode == ConnectionMode.Storage)//폰
                        {
                            try
                            {
                                // connection.Drive may be wrapped in parentheses; trimming both
                                // ends turns "(E:)" into "E:" so DriveInfo can parse it.
                                // Exceptions from this check are swallowed and the lookup goes on.
                                char[] Stringin = {'(', ')'};                            
                                string Drive = connection.Drive;
                                Drive = Drive.Trim(Stringin);
                                DriveInfo di = new DriveInfo(Drive);
                                if (!di.IsReady)
                                {
                                    return null;
                                }
                            }
                            catch(Exception)
                            { }
                        }

                        // An external phone volume in storage mode needs a license path in its
                        // profile. When the path is missing, it is copied from the profile of the
                        // first internal connection of the same device, and the write goes into
                        // the dpInfo object that the caller passed in.
                        if (connection.VolumeInfo == VolumeInfo.External && connection.TypeOfDevice == ConnectedDeviceType.PHONE && connection.ConnectionMode == ConnectionMode.Storage)//폰
                        {
                            if(dpInfo.devInfo.license_Path == null || dpInfo.devInfo.license_Path == "" )
                            {           
                                bool isInternalExist = false;
                                foreach (IDeviceConnection con in connection.Parent.DeviceConnectionList)
                                {
                                    
                                    if (con.VolumeInfo == VolumeInfo.Internal)
                                    {
                                        isInternalExist = true;

                                         // 외장폰 Connection 개체에서 Profile 정보에  DRM정보가 없다면.
                                        DeviceProfileInfo dpInfo_oldPhone = con.GetDeviceProfileInfo() as DeviceProfileInfo;                                     
                                        dpInfo.devInfo.license_Path = dpInfo_oldPhone.devInfo.license_Path;
                                        break;
                                    }
                                }

                                // With no internal connection to copy the path from, the service
                                // is not opened and null is returned.
                                if (!isInternalExist)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    catch (System.Exception) { }
 
					// The connection serializes the profile's devInfo and passes it as the
					// context. Any exception in the checks above is swallowed, so this lookup
					// still runs unless one of them returned first.
					ret = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)(connection.DeviceConnectionID), driveIndex, (uint)connection.GetConnectionModeIndex(), connection.StructSerialize(dpInfo.devInfo));                    
				}
			}
			catch (System.Exception ex)
			{
				// Failures are logged at debug level and the method returns null; the exception is
				// not rethrown.
				OBRARENLogger.Log(ex.Message + " : in QueryFileService", LOG_LEVEL.DEBUG);
			}

			return ret;
		}


		/// <summary>
		/// Subscribes Connected to device-management events. The first time any instance is built,
		/// it creates the wrapper's job table, records the current thread's dispatcher and creates
		/// the service pool. The static helpers below rely on that pool and job table.
		/// </summary>
		public FileService_()
		{
			// _deviceManagement is always null on a new object, so every construction resolves the
			// service again and adds another Connected handler.
			if(_deviceManagement == null)
            {
				_deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
				_deviceManagement.ConnectionEvent += Connected;
			}
			// Once per process: the wrapper's job table, event dispatcher and device file service pool.
			if (CoreWrapper.DevFileServiceWrapper._jobs == null)
				CoreWrapper.DevFileServiceWrapper._jobs = new Dictionary<int, FileJob_>();
			// Job-end updates, dispatcher waits and thumbnail Image creation are all marshalled
			// onto this dispatcher. WPF Image objects belong to the thread that owns the
			// dispatcher, so the first instance is expected on the UI thread.
			if (CoreWrapper.DevFileServiceWrapper.EventDispatcher == null)
				CoreWrapper.DevFileServiceWrapper.EventDispatcher = Dispatcher.CurrentDispatcher;
			if (CoreWrapper.DevFileServiceWrapper._devFileServicePool == null)
				CoreWrapper.DevFileServiceWrapper.CreatePool();
		}

		/// <summary>
		/// Runs once, before the type is first used, and reads the hidden-file display setting from
		/// the registry.
		/// </summary>
		static FileService_()
		{
			IsShowHiddenFile = RegistryManager.IsDisplayHideFile();
		}

        /// <summary>
        /// Handles device-management events. UMSAdded adds a local drive node under My Computer,
        /// and UMSRemoved removes matching nodes and stops their file watchers. Connected
        /// subscribes to each connection's open-state event, and Disconnected drops each
        /// connection's cache entry and unsubscribes. evt is used without a type check, so these
        /// events must carry DeviceManagementEventArgs.
        /// </summary>
        private void Connected(object sender, EventArgs e)
		{
			DeviceManagementEventArgs evt = e as DeviceManagementEventArgs;
			IDevice dev = sender as IDevice;
			
			switch (evt.ErrorCode)
			{
				case DeviceManagementErrorCode.UMSAdded:
				{
					// Only the first character of the message is used, upper-cased, as the drive
					// letter; a message starting with "e:" gives 'E'.
					char tmpDrivename = evt.EventStringMessage.ToUpper()[0];
					// RootFolder(null) builds and caches the local tree first if it is not cached
					// yet, so My Computer exists before the lookup.
					ObservableCollection<IFolder_> rootFolder = RootFolder(null);
					MyComputer_ myComputer = (MyComputer_)GetSpecialObject(rootFolder, SpecialObjectType.MyComputer);
					DriveInfo[] tmpDriveInfos = DriveInfo.GetDrives();
					// A drive matches when its name contains the letter anywhere. With 'E' and the
					// drives "C:\" and "E:\", only "E:\" matches.
					foreach (DriveInfo info in tmpDriveInfos)
					{
						if(info.Name.ToUpper().IndexOf(tmpDrivename)!= -1)
						{
							// Optical drives are never added to the tree.
							if(info.DriveType == DriveType.CDRom)
							{
								break;
							}
							// Locks the My Computer node while its child list is checked and
							// changed.
							lock(myComputer)
							{
								foreach (IDrive_ drive in myComputer.ChildList)
								{
                                    // A drive already listed under the same first letter ends the
                                    // handler without adding a duplicate.
                                    if (((IFileSystemObject_)drive).Name.ToUpper()[0] == info.Name.ToUpper()[0])
                                        return;
								}
								// The new node gets My Computer as its parent before it is
								// appended to the child list.
								LocalDrive_ node = CreateLocalDriveNode(info.Name);
								node.Parent = myComputer;
								myComputer.ChildList.Add(node);
							}
							break;
						}
					}

					break;
				}
				case DeviceManagementErrorCode.UMSRemoved:
				{
					ObservableCollection<IFolder_> rootFolder = RootFolder(null);
					if(rootFolder == null)
                    {
						break;
					}
					MyComputer_ myComputer = (MyComputer_)GetSpecialObject(rootFolder, SpecialObjectType.MyComputer);
					char tmpDrivename = evt.EventStringMessage.ToUpper()[0];
					// Every child whose name contains the letter is removed. A LocalDrive_ has its
					// watcher stopped first.
					for(int i = 0; i < myComputer.ChildList.Count; i++)
					{
						if( myComputer.ChildList[i].Name.ToUpper().IndexOf(tmpDrivename) != -1 )
						{
							LocalDrive_ localDrive = myComputer.ChildList[i] as LocalDrive_;
							if(localDrive != null)
							{
								// Stops the drive's file watcher before the node leaves the tree.
								localDrive.FileWatcherEnd();
							}
									
							myComputer.ChildList.RemoveAt(i);
						}
					}
					break;
				}
				case DeviceManagementErrorCode.Connected:
				{	
					// Subscribes to each connection so that a later CanNotBeBrowsed state drops
					// its cache entry.
					foreach(IDeviceConnection con in dev.DeviceConnectionList)
					{
						con.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(con_OpenStateEvent);
					}
					break;
				}
				case DeviceManagementErrorCode.Disconnected:
				{
					foreach(IDeviceConnection con in dev.DeviceConnectionList)
					{
						// Same key as RootFolder uses; removing it makes the next RootFolder call
						// for this connection query the device again.
						if(_fileSystemCache.ContainsKey(con.DeviceConnectionID * 100 + con.HarewareIndex))
                        {
							_fileSystemCache.Remove(con.DeviceConnectionID * 100 + con.HarewareIndex);
						}

						// Removing a freshly created delegate works because delegates to the same
						// method on the same target compare equal.
						con.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(con_OpenStateEvent);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Drops the cached root folder when a connection reports it cannot be browsed, so the next
		/// RootFolder call queries the device again.
		/// </summary>
		private void con_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
		{
			if(e.ErrorCode == DeviceConnectionErrorCode.CanNotBeBrowsed)
			{
				IDeviceConnection con = sender as IDeviceConnection;
				if(_fileSystemCache.ContainsKey(con.DeviceConnectionID * 100 + con.HarewareIndex))
                {
					_fileSystemCache.Remove(con.DeviceConnectionID * 100 + con.HarewareIndex);
				}
			}
		}
		#endregion

		#region Public Events
		/// <summary>
		/// These events are raised only through the Simulate methods below; handlers receive the
		/// connection, path and object given by the caller.
		/// </summary>
		public event EventHandler<FSObjectEventArgs> FSObjectCreated;
		public event EventHandler<FSObjectEventArgs> FSObjectDeleted;
		public event EventHandler<FSObjectEventArgs> FSObjectChanged;
		/// <summary>
		/// My Computer variants of the three events, raised the same way.
		/// </summary>
		public event EventHandler<FSObjectEventArgs> FSObjectCreatedForMyComputer;
		public event EventHandler<FSObjectEventArgs> FSObjectDeletedForMyComputer;
		public event EventHandler<FSObjectEventArgs> FSObjectChangedForMyComputer;

		/// <summary>
		/// Simulate the FSObjectCreated event
		/// </summary>
		public void SimulateFSObjectCreatedEvent(IDeviceConnection con, String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke. The
            // other Simulate methods follow the same pattern.
            var tmpEvent = FSObjectCreated;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }			
		}
		
		/// <summary>
		/// Simulate the FSObjectDeleted event
		/// </summary>
		public void SimulateFSObjectDeletedEvent(IDeviceConnection con,String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            var tmpEvent = FSObjectDeleted;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }							
		}
		
		/// <summary>
		/// Simulate the FSObjectChanged event
		/// </summary>
		public void SimulateFSObjectChangedEvent(IDeviceConnection con, String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            var tmpEvent = FSObjectChanged;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }							
		}

		/// <summary>
		/// Simulate the FSObjectCreatedForMyComputer event
		/// </summary>
		public void SimulateFSObjectCreatedForMyComputerEvent(IDeviceConnection con, String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            var tmpEvent = FSObjectCreatedForMyComputer;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }			
		}
		
		/// <summary>
		/// Simulate the FSObjectDeletedForMyComputer event
		/// </summary>
		public void SimulateFSObjectDeletedForMyComputerEvent(IDeviceConnection con, String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            var tmpEvent = FSObjectDeletedForMyComputer;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }							
		}
		
		/// <summary>
		/// Simulate the FSObjectChanged event
		/// </summary>
		public void SimulateFSObjectChangedForMyComputerEvent(IDeviceConnection con, String path, IFileSystemObject_ obj)
		{
			FSObjectEventArgs fsArgs = new FSObjectEventArgs(con, path, obj);
       
            var tmpEvent = FSObjectChangedForMyComputer;
            {
                if (tmpEvent != null)
                    tmpEvent(this, fsArgs);
            }							
		}

		#endregion


		/// <summary>
		/// Remove a cached root folder of the specified device
		/// </summary>
		/// <param name="connection">connection</param>
		public static void RemoveCache(IDeviceConnection connection)
		{
			int num = 0;		
			// Same key formula as RootFolder. Removing a key that is not present does nothing.
			num = (connection.DeviceConnectionID * 100 + connection.HarewareIndex);

			_fileSystemCache.Remove(num);
		}

		/// <summary>
		/// Create a root folder(Desktop/All drive node to the specified device connection
		/// </summary>
		/// <param name="connection">Device connecion</param>
		/// <returns>Return a root folder to the specified device connection</returns>
		public static ObservableCollection<IFolder_> RootFolder(IDeviceConnection connection)
		{
			// Returns the cached collection for the connection or builds it. Null gives a
			// one-element list holding the Desktop node; a device connection gives one
			// DeviceDrive_ per drive the device file service reports. The built list is cached
			// even when it is empty, so a failed service lookup is not retried until the entry is
			// removed.
			int tmpCond = 0;

			if (connection == null)
			{
				tmpCond = _localDummyConnectionID;
            }
			else
            {
                // A connection without a parent device, or whose device lists no connections,
                // returns null, and nothing is cached for it.
                if( connection.Parent == null || connection.Parent.DeviceConnectionList.Count == 0 )
                {
                    return null;
                }
                tmpCond = (connection.DeviceConnectionID * 100 + connection.HarewareIndex);
			}

			if (_fileSystemCache.ContainsKey(tmpCond))
            {
				return _fileSystemCache[tmpCond];
			}

			ObservableCollection<IFolder_> rootFolder = new ObservableCollection<IFolder_>();

			if (connection == null)
			{				
				Desktop_ desktop = new Desktop_();			

				// The Desktop path is split at its last backslash into parent path and display
				// name; C:\Users\x\Desktop gives C:\Users\x and Desktop.
				string parentPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				int lastIndex = parentPath.LastIndexOf('\\');
				string fileParentPath = parentPath.Substring(0, lastIndex);
				string disPlayName = parentPath.Substring(lastIndex + 1);
				DirectoryInfo dirInfo = new DirectoryInfo(parentPath);
				FileAttributes attr = dirInfo.Attributes;

				// The Directory, Hidden, ReadOnly and System flags are each tested by masking the
				// attribute bits; size is 0 for a folder.
				desktop.FileInfo = new FileInfo_(fileParentPath, disPlayName, (attr & FileAttributes.Directory) == FileAttributes.Directory, 
					(attr & FileAttributes.Hidden) == FileAttributes.Hidden, (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly, (attr & FileAttributes.System) == FileAttributes.System,
					0, dirInfo.CreationTime, dirInfo.LastAccessTime, dirInfo.LastWriteTime);	
				desktop.FileType = (int)DevFileServiceLib.FileType.FOLDER;
				// DisplayName is the localized resource that GetSpecialObject and the tree-path
				// helpers compare against.
				desktop.DisplayName = Res.SBR_Desktop;
				// Listing of the Desktop's children starts at once. GetSpecialObject later reads
				// My Documents and My Computer from child indexes 0 and 1 of this node.
				IFileJob_ childListJob  = new FileJob_();
				desktop.ListChild(ref childListJob);
				childListJob.Begin();
		
				rootFolder.Add(desktop);
			}
			else
            {							
				//For Existing Deviceconnection to Revise in CR57306
				int nDrivecount=1;

				uint driveIndex = 0;
				bool useConnectionHarewareIndex = true;				        

				// nDrivecount is 1, so the loop runs once. That pass queries drive index 0, or
				// HarewareIndex when it is above 0.
				for (int i = 0; i < nDrivecount; i++)
				{
					DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);

					// useConnectionHarewareIndex is true only on the first pass, giving 0; a
					// second pass would use 1.
					driveIndex = (uint)((useConnectionHarewareIndex) ? 0 : 1);
					// A positive HarewareIndex overrides the index, so a connection with
					// HarewareIndex 2 queries drive 2.
					if (connection.HarewareIndex > 0) //P4, Daytona는 인스턴스가 각각 생성되므로 따로 드라이브 인덱스를 지정해줘야함.
					{
						driveIndex = (uint)connection.HarewareIndex;
					}

                   
					DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, driveIndex, deviceProfileInfo);
					
					if (iDevFileService != null)
					{
						int driveCnt = 0;

                        // DriveCount comes from the device service. Each index j below it becomes
                        // one DeviceDrive_ whose name, total space and free space are read by that
                        // same index.
                        driveCnt = iDevFileService.DriveCount;

                        for (int j = 0; j < driveCnt; j++)
                        {
                            DeviceDrive_ folder = new DeviceDrive_(connection);

                            folder.Name = iDevFileService.get_DriveName(j);
                            folder.DriveSpace = iDevFileService.get_DriveTotalSpace(j);
                            folder.FreeSpace = iDevFileService.get_DriveFreeSpace(j);

                            folder.FileType = (int)DevFileServiceLib.FileType.DRIVE;
                            folder.Init(connection);

                            // PhoneDriveType records the volume side: 1 for external, 0 for
                            // internal.
                            if (connection.VolumeInfo == VolumeInfo.External)
                                folder.PhoneDriveType = 1;
                            else // internal
                                folder.PhoneDriveType = 0;

                            rootFolder.Add(folder);
                        }
					}
					
					iDevFileService = null;

					useConnectionHarewareIndex = false;
				}
			}

			// Cached under the key computed above, also when no drives were found.
			_fileSystemCache.Add(tmpCond, rootFolder);

			return rootFolder;
		}

        /// <summary>
        /// Return Drive name
        /// </summary>
        /// <param name="driveIndex">Drive index</param>
        /// <returns></returns>
        public static String GetDriveName(IDeviceConnection connection, int driveIndex)
        {
            // The service is found by HarewareIndex, while driveIndex selects which name to read.
            // If no service is found, the result is an empty string.
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);
            
            if (iDevFileService != null)
            {
                return iDevFileService.get_DriveName(driveIndex);
            }

            return String.Empty;
        }

        /// <summary>
        /// Return Drive Count
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static int GetDriveCount(IDeviceConnection connection)
        {
            // Returns 0 when the service cannot be found.
            int ret = 0;
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);

            if (iDevFileService != null)
            {
                ret = iDevFileService.DriveCount;
            }

            return ret;
        }

		/// <summary>
		/// Return a special folder
		/// </summary>
		/// <param name="rootFolder">root folder</param>
		/// <param name="type">SpecialFolder Type</param>
		/// <returns>Return a special folder</returns>
		public static IFolder_ GetSpecialObject(ObservableCollection<IFolder_> rootFolder, SpecialObjectType type)
		{

			// The collection must be the local tree with the Desktop at index 0; anything else
			// shows a message box and throws InvalidOperationException. A device root folder
			// therefore always throws, and an empty collection throws from the indexer.
			Desktop_ desktop = rootFolder[0] as Desktop_;
			if (desktop == null)
			{
				MessageBox.Show("rootFolder의 구조가 변경되었습니다. FileService_.cs의 GetSpecialObject() 참조)");
				throw new InvalidOperationException();
			}

			if (type== SpecialObjectType.Desktop)
            {
				return desktop;
			}
			else if (type == SpecialObjectType.MyDocument)
			{
				// My Documents must be the Desktop's first child, with a display name equal to the
				// localized resource.
				IFolder_ myDocument = desktop.ChildList[0] as IFolder_;
				if( (myDocument == null) || (myDocument.DisplayName != Res.SBR_MyDocument ) )
				{
					MessageBox.Show("rootFolder의 구조가 변경되었습니다. FileService_.cs의 GetSpecialObject() 참조)");
					throw new InvalidOperationException();
				}
				return myDocument;
			}
			else if(type == SpecialObjectType.MyComputer)
			{
				// My Computer must be the Desktop's second child, checked the same way.
				MyComputer_ myComputer = desktop.ChildList[1] as MyComputer_;
				if( (myComputer == null) || (myComputer.DisplayName != Res.SBR_MyComputer ) )
				{
					MessageBox.Show("rootFolder의 구조가 변경되었습니다. FileService_.cs의 GetSpecialObject() 참조)");
					throw new InvalidOperationException();
				}
				return myComputer;
			}

			// Any other type value returns null.
			return null;
		}

		/// <summary>
		/// Return path of mydoc or mydesktop
		/// </summary>
		/// <param name="fullPath">full path</param>
		/// <param name="treePath">treepath path</param>
		/// <returns>Return path of mydoc or mydesktop</returns>
		public static string GetAnotherPath(string fullPath, string treePath)
		{
			// Translates a tree path between its Desktop\My Documents form and its file-system
			// form, or between the My Computer\<Desktop folder> form and the Desktop form. The
			// branch is chosen by which special folder fullPath contains, and the result is empty
			// when fullPath lies under neither.
			string result = "";
			// Personal is tested first, so a path under a Personal folder inside the Desktop takes
			// this branch.
			if (fullPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Personal)))
			{
				if (treePath.ToUpper().Contains((Res.SBR_Desktop + "\\" + Res.SBR_MyDocument)))
				{
					// The result is the upper-cased tree path with the prefix replaced, so the
					// rest comes back upper case: <Desktop>\<MyDocument>\music becomes
					// <Personal>\MUSIC.
					result = treePath.ToUpper().Replace((Res.SBR_Desktop + "\\" + Res.SBR_MyDocument).ToUpper(), Environment.GetFolderPath(Environment.SpecialFolder.Personal));													
				}
				else
				{
					// Otherwise a My Computer\<Personal> prefix is mapped back to the My Documents
					// display name.
					result = treePath.ToUpper().Replace((Res.SBR_MyComputer + "\\" + Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToUpper(), Res.SBR_MyDocument);										
				}
			}
			else if (fullPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)))
			{
				if (treePath.ToUpper().Contains((Res.SBR_Desktop + "\\" + Res.SBR_MyComputer).ToUpper()))
				{
					// A Desktop\My Computer form loses its My Computer\<Desktop folder>\ part;
					// <Desktop>\<MyComputer>\<Desktop folder>\a.txt becomes <DESKTOP>\A.TXT.
					result = treePath.ToUpper().Replace((Res.SBR_MyComputer + "\\" + Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+"\\").ToUpper(), 
						"");					
				}
				else
				{					
					// A Desktop form is expanded by replacing the Desktop name with Desktop\My
					// Computer\<Desktop folder>.
					result = treePath.ToUpper().Replace(Res.SBR_Desktop.ToUpper(), Res.SBR_Desktop + "\\" + Res.SBR_MyComputer + "\\" + Environment.GetFolderPath(Environment.SpecialFolder.Desktop));					
				}
			}

			return result;
		}
	
        /// <summary>
        /// The service is found with driveIndex, but outside Normal mode the index passed to
        /// get_DriveFreeSpace is reset to 0, so those services are read at their first drive.
        /// Returns 0 when no service is found.
        /// </summary>
        public static ulong GetDriveFreeSpace(IDeviceConnection connection, uint driveIndex)
		{		
			DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
			DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, driveIndex, deviceProfileInfo);
			if (iDevFileService != null)
			{				
				if (connection.ConnectionMode != ConnectionMode.Normal)
					driveIndex = 0;

				return iDevFileService.get_DriveFreeSpace((int)driveIndex);
			}

			return 0;
		}

        /// <summary>
        /// Return a specified drive's total space
        /// </summary>
        /// <param name="connection">Device connection</param>
        /// <param name="driveIndex">Drive index</param>
        /// <returns>Return a specified drive's total space</returns>
        public static ulong GetDriveTotalSpace(IDeviceConnection connection, uint driveIndex)
		{
			// Same index rule as GetDriveFreeSpace, applied to total space.
			DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
			DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, driveIndex, deviceProfileInfo);

			if (iDevFileService != null)
			{
				if (connection.ConnectionMode != ConnectionMode.Normal)
					driveIndex = 0;		
				
				return iDevFileService.get_DriveTotalSpace((int)driveIndex);
			}
			
			return 0;
		}

        /// <summary>
        /// Return a specified drive's free space.
        /// Only for Symbian phones. 
        /// </summary>
        /// <param name="connection">Device connection</param>
        /// <param name="driveIndex">Drive index</param>
        /// <returns>Return a specified drive's free space</returns>
        public static ulong GetDriveFreeSpaceSymbian(IDeviceConnection connection, uint driveIndex)
        {
            // Unlike GetDriveFreeSpace, the service is found by HarewareIndex and driveIndex is
            // passed through unchanged in every mode.
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);
            if (iDevFileService != null)
            {
                return iDevFileService.get_DriveFreeSpace((int)driveIndex);
            }

            return 0;
        }
        
        /// <summary>
        /// Return a specified drive's total space
        /// Only for Symbian phones.
        /// </summary>
        /// <param name="connection">Device connection</param>
        /// <param name="driveIndex">Drive index</param>
        /// <returns>Return a specified drive's total space</returns>
        public static ulong GetDriveTotalSpaceSymbian(IDeviceConnection connection, uint driveIndex)
        {
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            // Mirror of GetDriveFreeSpaceSymbian for total space; 0 when no service is found.
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);

            if (iDevFileService != null)
            {
                return iDevFileService.get_DriveTotalSpace((int)driveIndex);
            }

            return 0;
        }

		/// <summary>
		/// Return the index of Drive
		/// </summary>
		/// <param name="connection">Device connection</param>
		/// <param name="drive">Drive object</param>
		/// <returns>Return if success, otherwise -1</returns>
		public static int GetDeviceDriveIndex(IDeviceConnection connection, IDrive_ drive)
		{
			// A null connection means the local tree, which has no device drive index, so the
			// result is -1.
			if (connection == null)
				return -1;

			int num = 0;		
			num = (connection.DeviceConnectionID * 100 + connection.HarewareIndex);		

			// The cache entry must already exist; the indexer throws KeyNotFoundException when
			// RootFolder has not yet cached this connection.
			ObservableCollection<IFolder_> rootFolder = _fileSystemCache[num];
			for (int i=0; i < rootFolder.Count; i++)
			{
				// Drives are compared by reference, so only the node object from this cached list
				// is found.
				if (rootFolder[i] == drive)
				{
					return i;
				}
			}

			return -1;
		}


        /// <summary>
        /// Null and the fixed tree nodes return false: the Desktop, My Computer, drives, and the
        /// node whose TreePath is exactly Desktop\My Documents. That last comparison is
        /// case-sensitive.
        /// </summary>
        public static bool IsDeletableObject(IFileSystemObject_ file)
        {
            if (file == null || (file as IDesktop_) != null || (file as IMyComputer_) != null 
                || (file as IDrive_) != null || file.TreePath == (Res.SBR_Desktop + "\\" + Res.SBR_MyDocument) )
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public static bool IsCanCopyObject(IFileSystemObject_ file)
        {
            // Same rule as IsDeletableObject without the My Documents test, so My Documents can be
            // copied.
            if (file == null || (file as IDesktop_) != null || (file as IMyComputer_) != null
                || (file as IDrive_) != null )
            {
                return false;
            }
            else
            {
                return true;
            }
        }
		#region private functions
		/// <summary>
		/// Return a specified drive object
		/// </summary>
		/// <param name="connection">Device connection</param>
		/// <param name="rootFolder">Device root folder</param>
		/// <param name="driveName">Drive name</param>
		/// <returns></returns>
		private static IDrive_ SelectDrive(IDeviceConnection connection, ObservableCollection<IFolder_> rootFolder, String driveName)
		{
			// For the local tree, drives are searched among My Computer's children. For a device,
			// the root folder list itself holds the drives. Names compare case-insensitively by
			// upper-casing both sides.
			if (connection == null)
			{
				IMyComputer_ myComputer = GetSpecialObject(rootFolder, SpecialObjectType.MyComputer) as IMyComputer_;
				if (myComputer != null)
				{
					for (int i = 0; i < myComputer.ChildList.Count; i++)
					{
						if (myComputer.ChildList[i].Name.ToUpper() == driveName.ToUpper())
                        {
							return myComputer.ChildList[i] as IDrive_;
						}
					}
				}
			}
			else
			{
				// Each root-folder item is cast to IDrive_ by the foreach, which holds for device
				// lists built by RootFolder.
				foreach (IDrive_ drive in rootFolder)
				{
					if (drive.Name.ToUpper() == driveName.ToUpper())
                    {
						return drive;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Return a drive by a specified path
		/// </summary>
		/// <param name="connection">Device Connection</param>
		/// <param name="fullPath">path</param>
		/// <returns>Return a drive object</returns>
		public static IDrive_ GetDrive(IDeviceConnection connection, String fullPath)
		{
			// A trailing backslash is dropped first, so "C:\" and "C:" both look up "C:".
			if (fullPath.EndsWith("\\") && fullPath != "")
				fullPath = fullPath.Substring(0, fullPath.Length - 1);

			int num = 0;

			if (connection == null)
			{
				num = _localDummyConnectionID;
			}
			else
			{
				num = (connection.DeviceConnectionID * 100 + connection.HarewareIndex);
			}

			ObservableCollection<IFolder_> rootFolder = null;

			// The root folder is built on demand when not cached; a null result, from a device
			// without parent or connections, returns null.
			if (!_fileSystemCache.ContainsKey(num))
            {
				rootFolder = RootFolder(connection);
			}
            else
            {
				rootFolder = _fileSystemCache[num];
			}

			if (rootFolder == null)
				return null;
			
			String drname;
			IDrive_ dr = null;
			int index = -1;
	
			// The drive name is the text before the first backslash, or the whole path when there
			// is none; "C:\Music\a.mp3" gives "C:".
			index = fullPath.IndexOf('\\');	// get FirstIndexOf '\'						
			if (index < 0)
			{
				drname = fullPath;
				index = drname.Length - 1; //드라이브와 경로가 같은 케이스'\' 표시 제거.
			}
			else
			{
				drname = fullPath.Substring(0, index);
			}
			
			dr = SelectDrive(connection, rootFolder, drname);
			
			return dr;
		}

		/// <summary>
		/// Return a file object by a specified file path
		/// </summary>
		/// <param name="connection">Device connection</param>
		/// <param name="fullPath">file path</param>
		/// <returns>Return a file object</returns>
		public static IFileSystemObject_ GetFileSystemObject(IDeviceConnection connection, String fullPath)
		{
			// Delegates with listing enabled, so unlisted folders on the path are listed during
			// the lookup.
			return GetFileSystemObject(connection, fullPath, false);
		}

		/// <summary>
		/// Return a file object by a specified file path
		/// </summary>
		/// <param name="connection">Device connection</param>
		/// <param name="fullPath">file path</param>
		/// <param name="isChildListingIgnore">Hint to ignore childlist</param>
		/// <returns>Return a file object</returns>
		public static IFileSystemObject_ GetFileSystemObject(IDeviceConnection connection, String fullPath, Boolean isChildListingIgnore)
		{
			IFileSystemObject_ fileSystemObject = null;

			// Paths of one character or less are rejected, which also keeps fullPath[1] below in
			// range.
			if (fullPath.Length <= 1)	//ignore invalid path				
				return null;

			// A trailing \. is removed, and a trailing \.. removes itself plus the last segment,
			// so "C:\A\B\.." becomes "C:\A". If no backslash is left once \.. is gone, the result
			// is null.
			if (fullPath.EndsWith("\\."))	//ignore \.				
				fullPath = fullPath.Substring(0, fullPath.Length - 2);

			else if (fullPath.EndsWith("\\.."))	//ignore \..
			{
				fullPath = fullPath.Substring(0, fullPath.Length - 3);
				int lastIndex = fullPath.LastIndexOf('\\');
				if(lastIndex < 0)
					return null;

				fullPath = fullPath.Substring(0, lastIndex);
			}

			// A local path whose second character is not ':' is read as a tree path starting at
			// the Desktop display name. Drive-letter paths and all device paths go through
			// GetDrive instead.
			if (connection == null && fullPath[1] != ':')
            {
				int num = 0;				
				ObservableCollection<IFolder_> rootFolder = null;

				if (connection == null)
				{
					num = _localDummyConnectionID;
				}
				else
				{
					num = (connection.DeviceConnectionID * 100 + connection.HarewareIndex);
				}

				if (!_fileSystemCache.ContainsKey(num))
                {
					rootFolder = RootFolder(connection);
				}
				else
                {
					rootFolder = _fileSystemCache[num];
				}

				if (rootFolder == null)
					return null;

				// GetSpecialObject throws unless the local tree has the Desktop at index 0.
				IDesktop_ desktop = (IDesktop_) GetSpecialObject(rootFolder, SpecialObjectType.Desktop);

				int index = -1;
				index = fullPath.IndexOf('\\');	// get FirstIndexOf '\'
				if (index < 0)
				{		
					// A single segment matches only the Desktop itself, case-insensitively.
					if (fullPath.ToUpper() == desktop.DisplayName.ToUpper())
						fileSystemObject = desktop;
				}
				else
				{
					String name = fullPath.Substring(0, index);					
					String path = fullPath.Substring(index+1);

					// Otherwise the first segment must be the Desktop name, and the rest is
					// resolved below it without waiting for listings.
					if (name.ToUpper() == desktop.DisplayName.ToUpper())
						fileSystemObject = GetFileSystemObject(desktop, path, false, false);
				}
			}
			else
			{
				// All trailing backslashes are removed before the drive lookup.
				fullPath = fullPath.TrimEnd(new Char[]{'\\'});
				IDrive_ drive = GetDrive(connection, fullPath);

				if (drive == null)
					return null;
				
				int index = -1;

				index = fullPath.IndexOf('\\');	// get FirstIndexOf '\'

				if (index < 0)
				{	
					// With no backslash the path is the drive itself; for "C:" the index becomes
					// 1, Substring(2) gives an empty string, and the drive is returned.
					index = fullPath.Length - 1;
				}
			
				String path = fullPath.Substring(index + 1);
				if (path == "")
					return drive; //root folder

				// Only device paths wait for child listings. Local paths are matched against
				// whatever ChildList holds once the listing has been started.
				if (connection == null)
				{
					fileSystemObject = GetFileSystemObject(drive, path, false, isChildListingIgnore);
				}
				else
				{
					fileSystemObject = GetFileSystemObject(drive, path, true, isChildListingIgnore);
				}
			}

			return fileSystemObject;
		}


		/// <summary>
		/// 날짜 동기화
		/// </summary>
		/// <param name="connection">Device connection</param>
		/// <returns>Return the result of the time table update</returns>
		public static int SetSecureTime(IDeviceConnection connection)
		{
			// Only storage-mode connections do anything; others return 0. It fetches a date
			// document over HTTP, reads its NowDate element, gets a start and end from the DRM
			// expiry lookup, and passes all three to the device service's UpdateTimeTable,
			// returning its result. Network and XML errors are not caught here and reach the
			// caller.
			int nRetValue = 0;
			HttpWebRequest WReq = null;
			if(connection.ConnectionMode == ConnectionMode.Storage)
			{
				// RegistryManager.IsDevServer chooses which of two request URIs is used.
				if (RegistryManager.IsDevServer == 0)
					WReq = (HttpWebRequest)WebRequest.Create("http://timeserver.example/xml/common/nowDate.xml");// 접속할 URI 주소.
				else
					WReq = (HttpWebRequest)WebRequest.Create("http://dev-timeserver.example/xml/common/nowDate.xml");// 접속할 URI 주소.
			    WReq.KeepAlive = false;  
			    // GetResponse blocks until the server answers or the request fails.
			    HttpWebResponse WResp = (HttpWebResponse)WReq.GetResponse();
			    Stream OReceiveStream = WResp.GetResponseStream();
			    StreamReader OStreamReader = new StreamReader(OReceiveStream, Encoding.UTF8);
			    string RData = OStreamReader.ReadToEnd();
				OReceiveStream.Close();
				WResp.Close();

				// An empty body is logged and the return value stays 0.
				if(RData.Length > 0)
				{
					XmlDocument OXmlDoc = new XmlDocument();
					// With XmlResolver set to null, LoadXml resolves no external resources that
					// the document refers to.
					OXmlDoc.XmlResolver = null;
					OXmlDoc.LoadXml(RData);          
					
					XmlNode root = OXmlDoc.DocumentElement; 
					// A document without a NowDate child makes SelectSingleNode return null, and
					// the InnerText access then throws.
					string strNowDate = root.SelectSingleNode("NowDate").InnerText;
                    OBRARENLogger.OutputDebugString(String.Format("[NETSYNC] GetCurrentTime = {0}", strNowDate));

			
					bool Result=false;
					long Start=0;
					long End=0;
                    bool isExpTime = false;

                    // Two DRM names are tried in order; the first that succeeds supplies Start and
                    // End.
                    if (DRMManager.__MA_GetExpTime("multistage@elvafen", out Result, out Start, out End))
                    {
                        isExpTime = true;
                    }
                    else if (DRMManager.__MA_GetExpTime("yepp@elvafen", out Result, out Start, out End))
                    {
                        isExpTime = true;
                    }

					if ( isExpTime )
					{
						DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
						DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);
						if (iDevFileService != null)
						{
							// NowDate is parsed as a long and then cast, with Start and End, to
							// int for the call. Values above int.MaxValue wrap on those unchecked
							// casts.
							nRetValue = iDevFileService.UpdateTimeTable((int)long.Parse(strNowDate),(int)Start,(int)End);                                
						}

						// Logged whether or not a service was found; nRetValue stays 0 when none
						// was.
						OBRARENLogger.OutputDebugString(String.Format("[NETSYNC]Call UpdateTimeTable = {0}", nRetValue));
					}
					else 
					{
						OBRARENLogger.OutputDebugString("[NETSYNC] GetExpTime Error!!");
					}

				}
				else
				{
					OBRARENLogger.OutputDebugString("[NETSYNC] GetCurrentTime Error!!");
				}
			}

			return nRetValue;
		}


		/// <summary>
		/// 2010-09-06 NETSYNC추가됨 
		/// </summary>
		private static void FileService_JobEnd(object sender, JobEndEventArgs e)
		{
			// Marks the sender done and detaches this handler, running synchronously on the
			// wrapper's dispatcher, the same one WaitChildListing pumps while it polls.
			CoreWrapper.DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
			{
                var _job = sender as FileJob_;
				if(_job != null)
				{
					_job.IsJobDone = true;
					// Unsubscribing keeps a listing job from calling this handler again.
					_job.JobEnd -= FileService_JobEnd;
				}
			}));
		}

		/// <summary>
		/// NETSYNC를 위해추가됨
		/// 2010-09-06
		/// </summary>
		private static bool WaitChildListing(IFileJob_ fileJob)
		{
			// Polls IsJobDone up to 1000 times. Each miss runs a 100 ms sleep on the dispatcher at
			// ApplicationIdle priority, so the wait is bounded at about 100 seconds plus queue
			// time. On success it sleeps another 100 ms and returns true; after the last poll it
			// returns false.
			for(int i = 0 ; i < 1000 ; i++)
			{			
				if( ((FileJob_)fileJob).IsJobDone )
				{				
					Thread.Sleep(100);
					return true;
				}			

				CoreWrapper.DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
				{
					Thread.Sleep(100);
				}));
			}

			return false;
		}

		/// <summary>
		/// Walks the path one segment at a time from node, recursing on the child whose name
		/// matches the first segment. Drives match on Name and other nodes on DisplayName, both
		/// case-insensitively. A folder that is not yet listed is listed first; with
		/// isChildListingIgnore it returns null instead, and for devices it waits through
		/// WaitChildListing and returns null on timeout. A non-folder node with path left throws
		/// InvalidDataException, and no match returns null.
		/// </summary>
		private static IFileSystemObject_ GetFileSystemObject(IFileSystemObject_ node, String path, Boolean isDevice, Boolean isChildListingIgnore)
		{
			int index = path.IndexOf('\\'); // get FirstIndexOf '\'
			
			if (index < 0) //without '\'
			{
				IFolder_ folder = node as IFolder_;

				if (folder != null)
				{
					// A local listing is started but not awaited, so a local folder listed just
					// now may still show an empty ChildList.
					if (!folder.IsChildListed)
                    {
						if (isChildListingIgnore)
							return null;

						IFileJob_ childListJob = new FileJob_();

						folder.ListChild(ref childListJob);
						((FileJob_)childListJob).IsJobDone = false;
						// IsJobDone is cleared and the handler attached before Begin, so a job
						// that ends during Begin still sets the flag that WaitChildListing polls.
						childListJob.JobEnd += FileService_JobEnd;
						childListJob.Begin(); // 'obraren.fileservice.IFileJob_.Start()'명령어를 호출하여 실제 파일의 목록을 가져옴.

						bool b = false;

						if(isDevice)
						{
							b = WaitChildListing(childListJob);

							if(!b)
								return null;
						}
					}

					// Last segment: the matching child itself is the result.
					foreach (IFileSystemObject_ child in folder.ChildList)
                    {
						if (child is IDrive_)
						{
							if (child.Name.ToUpper() == path.ToUpper())
							{
								return child;
							}
						}
						else
						{
							if (child.DisplayName.ToUpper() == path.ToUpper())
							{
								return child;
							}
						}
					}
				}
				else
				{
					throw new InvalidDataException();
				}
			}
			else
			{
				// "Music\Album\a.mp3" splits into "Music" and "Album\a.mp3", and the lookup
				// recurses on the matching child with the remainder.
				String tmpName = path.Substring(0, index);					
				string tmpPath = path.Substring(index + 1);

				IFolder_ folder = node as IFolder_;

				if (folder != null)
				{
					if (!folder.IsChildListed)
                    {
						if (isChildListingIgnore)
							return null;

						IFileJob_ childListJob = new FileJob_();

						folder.ListChild(ref childListJob);
						((FileJob_)childListJob).IsJobDone = false;
						childListJob.JobEnd += FileService_JobEnd;
						childListJob.Begin(); // 'obraren.fileservice.IFileJob_.Start()'명령어를 호출하여 실제 파일의 목록을 가져옴.

						bool b = false;

						if(isDevice)
						{
							b = WaitChildListing(childListJob);

							if(!b)
								return null;
						}
					}

					foreach (IFileSystemObject_ child in folder.ChildList)
                    {
						if (child is IDrive_)
						{
                            if (child.Name.ToUpper() == tmpName.ToUpper())
                            {
                                return GetFileSystemObject(child, tmpPath, isDevice, isChildListingIgnore);
                            }
						}
						else
						{
                            if (child.DisplayName.ToUpper() == tmpName.ToUpper())
                            {
                                return GetFileSystemObject(child, tmpPath, isDevice, isChildListingIgnore);
                            }
						}
					}
				}
				else
				{
					throw new InvalidDataException();
				}
			}
            return null;
		}
		#endregion

		/// <summary>
		/// Copies a device file into the system temp folder and returns the expected local path at
		/// once, before the copy finishes. Progress and completion go to callback. For MTP sources,
		/// a finished music, video or image file is read for metadata and added to the database,
		/// and a photo's description keywords are then fetched from the device.
		/// </summary>
		public static String CopyToLocalTempAsync(IFileSystemObject_ file, ProgressCallback callback)
		{
			String localTempPath = String.Empty;
			IFileJob_ job;

			{
				// The temp path without its trailing backslash is split into parent and folder
				// name for a local folder node that serves as the copy target; "C:\Temp\" gives
				// "C:" and "Temp".
				String tempPath = Path.GetTempPath().TrimEnd(new Char[] { '\\' });
				String parentPath = tempPath.Substring(0, tempPath.LastIndexOf('\\'));
				String folderName = tempPath.Substring(tempPath.LastIndexOf('\\') + 1);
				IFolder_ localTempFolder = CreateLocalFolderNode(parentPath, folderName);
				job = new FileJob_();
				
				file.CopyTo(localTempFolder, ref job); // source : Device, target : Local
				// The returned path is the temp folder plus the source file name.
				localTempPath = String.Concat(tempPath, "\\", file.Name); 
				// max keeps the last reported total so JobEnd can report completion as max of max.
				double max = 0;
				job.ProgressChanged += delegate(Object obj, ProgressChangedEventArgs e)
				{
					max = e.JobInfo.Max;

					// last progress of jobCenter is too fast that UI thread has not time to notify UI
					// so, try to fix this problem
					if (e.JobInfo.Current == e.JobInfo.Max)
					{
						// With Max 100, a Current of 100 is sent as 99, so only JobEnd reports
						// full progress.
						e.JobInfo.Current--;
					}

					callback(e.JobInfo.Error, e.JobInfo.Current, e.JobInfo.Max);
				};
				job.JobEnd += delegate(Object obj, JobEndEventArgs e)
				{
                    // Completion is reported with both values equal to max, which stays 0 when no
                    // progress event arrived.
                    callback(e.JobInfo.Error, max, max);

					((FileJob_)obj).IsJobDone = true;

					IDeviceConnection srcCon = ((FileJob_)obj).SrcConnection;
					// The copied file's local path is rebuilt from the job's TargetPath and Name.
					String targetFullPath = ((FileJob_)obj).TargetPath + "\\" + ((FileJob_)obj).Name;

					// Add DB.
					if (srcCon.ConnectionMode == ConnectionMode.MTP)
					{
						// Only MTP sources reach these checks; the masked media type picks the
						// music, video or photo table.
						if ((file.FileMediaType & MediaTypeMask) == MediaTypeMusic)
						{
							MusicInfo music = new MusicInfo(targetFullPath);

							if(_mediaFileMgr.GetMusicInfo(ref music)) //곡정보 얻기
							{
								DBManager.Instance.AddMusic(music, true);
								DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);
							}
						}
						else if ((file.FileMediaType & MediaTypeMask) == MediaTypeVideo)
						{
							VideoInfo video = new VideoInfo(targetFullPath);

							if(_mediaFileMgr.GetVideoInfo(ref video, true)) //곡정보 얻기
							{
								DBManager.Instance.AddVideo(video, true);
								DBManager.Instance.UpdateTable(DBManager._tableEnum.TableVideo);
							}
						}
						else if ((file.FileMediaType & MediaTypeMask) == MediaTypeImage)
						{
							PhotoInfo photo = new PhotoInfo(targetFullPath);

							if(_mediaFileMgr.GetPhotoInfo(ref photo)) //곡정보 얻기
							{
								DBManager.Instance.AddPhoto(photo, true);
								DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePhoto);
							}

							// The photo's database ID is read back by path so the keywords below
							// can be attached to it.
							long itemID = DBManager.Instance.GetNID(targetFullPath, DBManager._tableEnum.TablePhoto);

							// w855 try to import keyword from MTP DB
							CoreWrapper.DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
							{
								// Runs on the wrapper's dispatcher: finds the file's PUOID on the
								// device, then sends a content-info request whose SyncListed event
								// carries the description.
								String PUOID = GetPUOID(srcCon, ((FileJob_)obj).SourceFullPath);
								FileJob_ fj = new FileJob_();
								String desc = "";

								fj.SyncListed += delegate(Object innerObj, SyncListedEventArgs innerEvent)
								{
									DevFileServiceLib.IContentInfo fileInfo = (innerEvent.FileInfo as DevFileServiceLib.IContentInfo);
									desc = fileInfo.Description;
									// Each ';'-separated part becomes one keyword row; "sea;beach"
									// adds "sea" and "beach".
									String[] keywords = desc.Split(';');

									foreach (String keyword in keywords)
									{
										DBManager.Instance.AddFileKeyword(itemID, keyword, EContentsType.Photo);
									}
								};

								fj.JobEnd += delegate(Object innerObj, JobEndEventArgs innerEvent)
								{
									((FileJob_)innerObj).IsJobDone = true;
								};

								// GetSyncContentInfo links the returned job ID to fj in the shared
								// job table; nothing is registered when the connection has no MTP
								// service.
								GetSyncContentInfo(srcCon, PUOID, fj);
							}));
						}
					}
				};
			}

			// Begin runs only after both handlers are attached, so no progress or end event is
			// missed.
			job.Begin();

			return localTempPath;
		}
		/// <summary>
		/// Builds a LocalFile_ from the file on disk: attribute flags, length, timestamps and a
		/// media type from the file format table. Any exception, such as the one Length raises for
		/// a missing file, is logged and gives null.
		/// </summary>
		public static LocalFile_ CreateLocalFileNode(String parentPath, String name)
		{
			LocalFile_ ret = new LocalFile_();

			try
			{
				// Trailing backslashes are trimmed so that exactly one separator joins parent and
				// name.
				parentPath = parentPath.TrimEnd(new Char[] { '\\' });

				FileInfo file = new FileInfo(parentPath + "\\" + name);			
				FileAttributes attr = file.Attributes;

				ret.FileInfo = new FileInfo_(parentPath, name,
											(attr & FileAttributes.Directory) == FileAttributes.Directory, (attr & FileAttributes.Hidden) == FileAttributes.Hidden,
											(attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly, (attr & FileAttributes.System) == FileAttributes.System,
											(ulong)file.Length, file.CreationTime, file.LastAccessTime, file.LastWriteTime);
				ret.FileType = (int)(DevFileServiceLib.FileType.FILE);
				ret.FileMediaType = (int)FileFormat.Instance.RetrieveFileMediaType(file.FullName);
			}
			catch (Exception err)
			{
				OBRARENLogger.Log(err.Message, LOG_LEVEL.DEBUG);
				return null;
			}

			return ret;
		}

		/// <summary>
		/// Thread-pool worker that sets a LocalFile_ thumbnail. Music uses embedded album art,
		/// images get a scaled decode, video gets nothing, and other types get a fixed document
		/// icon. Each Image is built on the wrapper's dispatcher at SystemIdle priority. A failed
		/// music or image decode waits 100 ms and queues the same work on the thread pool again,
		/// with no retry limit.
		/// </summary>
		private static void ThumbnailWork(object obj)
		{
			LocalFile_ file = obj as LocalFile_;

			switch (file.FileMediaType & MediaTypeMask)
			{
				case MediaTypeMusic:
				{
					MP3FileInfo mp3Meta = new MP3FileInfo();
					Byte[] btImg = null;

					// Artwork extraction time is measured with TickCount and written to the trace
					// output.
					int startTime = System.Environment.TickCount;
					mp3Meta.GetArtworkImage(file.FullPath, out btImg, ID3_PictureType.ID3PT_ALBUMART);
					int endTime = System.Environment.TickCount;
					int elapsedTime = endTime - startTime;
					Trace.WriteLine("GetArtworkImage elapsed time : " + elapsedTime.ToString());

					if (btImg != null)
					{
						CoreWrapper.DevFileServiceWrapper.EventDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
						{
							try
							{
								// The artwork bytes are copied into a memory stream for
								// BitmapFrame.Create, and the result is shown 100 units wide.
								MemoryStream m = new MemoryStream();
								m.Write(btImg, 0, btImg.Length);
								BitmapFrame bi = BitmapFrame.Create(m, BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.Default);

								Image _Image = new Image();
								_Image.Width = 100;
								_Image.Source = bi;
								file.Thumbnail = _Image;
							}
							catch (Exception err)
							{
								OBRARENLogger.Log(err.Message + " : in GetImageFromFile", LOG_LEVEL.DEBUG);

								Thread.Sleep(100);
								// Queues the whole ThumbnailWork again, so the artwork is read
								// from the file once more.
								ThreadPool.QueueUserWorkItem(new WaitCallback(ThumbnailWork), obj);
							}
						}));
					}
				}
				break;
				case MediaTypeImage:
				{
					CoreWrapper.DevFileServiceWrapper.EventDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
					{
						try
						{
							// A first decode at 50 pixels wide exposes the DPI, which selects the
							// final decode. Above 100 DPI the longer side is decoded at 150
							// pixels; between 71 and 95 exclusive, 40 wide; below 40, 10 wide; any
							// other DPI keeps the 50-pixel decode.
							BitmapImage bi = new BitmapImage();

							bi.BeginInit();
							bi.UriSource = new Uri(file.FullPath);
							bi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
							// OnLoad reads the whole image at EndInit, so the file is not kept
							// open afterwards.
							bi.CacheOption = BitmapCacheOption.OnLoad;
							bi.DecodePixelWidth = 50;
							bi.EndInit();

							// A 300 DPI portrait image has Height above Width, so it is decoded at
							// DecodePixelHeight 150.
							if (bi.DpiX > 100 || bi.DpiY > 100)
							{
								bool bs = false;
								if (bi.Height > bi.Width)
									bs = true;

								bi = new BitmapImage();

								bi.BeginInit();
								bi.UriSource = new Uri(file.FullPath);
								bi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
								bi.CacheOption = BitmapCacheOption.OnLoad;
								if (bs)
									bi.DecodePixelHeight = 150;
								else
									bi.DecodePixelWidth = 150;
								bi.EndInit();
							}
							else if ((bi.DpiX > 71 && bi.DpiX < 95) || (bi.DpiY > 71 && bi.DpiY < 95))
							{
								bi = new BitmapImage();

								bi.BeginInit();
								bi.UriSource = new Uri(file.FullPath);
								bi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
								bi.CacheOption = BitmapCacheOption.OnLoad;
								bi.DecodePixelWidth = 40;
								bi.EndInit();
							}
							else if( bi.DpiX < 40 || bi.DpiY < 40)
							{
								bi = new BitmapImage();

								bi.BeginInit();
								bi.UriSource = new Uri(file.FullPath);
								bi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
								bi.CacheOption = BitmapCacheOption.OnLoad;
								bi.DecodePixelWidth = 10;
								bi.EndInit();
							}

							// Every image thumbnail is shown at width 50, whatever decode size was
							// chosen.
							Image _Image = new Image();
							_Image.Width = 50;
							_Image.Source = bi;
							file.Thumbnail = _Image;
						}
						catch (Exception err)
						{
							OBRARENLogger.Log(err.Message + " : in GetImageFromFile", LOG_LEVEL.DEBUG);

							Thread.Sleep(100);
							ThreadPool.QueueUserWorkItem(new WaitCallback(ThumbnailWork), obj);
						}
					}));
				}
				break;
				// Video files get no thumbnail here.
				case MediaTypeVideo:
				{               
				}
				break;
				default:
				{
					CoreWrapper.DevFileServiceWrapper.EventDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
					{
						try
						{
							BitmapImage bi = new BitmapImage();

							bi.BeginInit();
							bi.UriSource = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/myComputer/Icon50/50x50_document_icon.png");			
							bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
							bi.CacheOption = BitmapCacheOption.OnLoad;
							bi.DecodePixelWidth = 50;
							bi.EndInit();

							Image _Image = new Image();
							_Image.Width = 50;
							_Image.Source = bi;
							file.Thumbnail = _Image;
						}
						catch (Exception err)
						{
							// Icon failures are only logged; unlike music and images there is no
							// retry.
							OBRARENLogger.Log(err.Message + " : in GetImageFromFile", LOG_LEVEL.DEBUG);
						}
					}));
				}
				break;
			}
		}

		/// <summary>
		/// Same as CreateLocalFileNode for a directory: size 0, FOLDER type and no media type.
		/// Exceptions are logged and give null.
		/// </summary>
		public static LocalFolder_ CreateLocalFolderNode(String parentPath, String name)
		{
			LocalFolder_ ret = new LocalFolder_();

			try
			{
				parentPath = parentPath.TrimEnd(new Char[] { '\\' });

				DirectoryInfo dir = new DirectoryInfo(parentPath + "\\" + name);
				FileAttributes attr = dir.Attributes;

				ret.FileInfo = new FileInfo_(parentPath, name,
											(attr & FileAttributes.Directory) == FileAttributes.Directory, (attr & FileAttributes.Hidden) == FileAttributes.Hidden,
											(attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly, (attr & FileAttributes.System) == FileAttributes.System,
											(ulong)0, dir.CreationTime, dir.LastAccessTime, dir.LastWriteTime);
				ret.FileType = (int)DevFileServiceLib.FileType.FOLDER;
			}
			catch (Exception err)
			{
				OBRARENLogger.Log(err.Message, LOG_LEVEL.DEBUG);
				return null;
			}

			return ret;
		}

		/// <summary>
		/// Only NotSupportedException and UnauthorizedAccessException give null. Other exceptions,
		/// such as the ArgumentException DriveInfo raises for an invalid drive name, reach the
		/// caller.
		/// </summary>
		public static LocalDrive_ CreateLocalDriveNode(String name)
		{
			LocalDrive_ ret = new LocalDrive_();

			try
			{
				DriveInfo drive = new DriveInfo(name);				
				ret.Init(drive);
			}
			catch (System.NotSupportedException)
			{
				return null;
			}
			catch (System.UnauthorizedAccessException)
			{
				return null;
			}

			return ret;
		}

		public static DeviceFile_ CreateDeviceFileNode(DevFileServiceLib.IFileInfo fileInfo, IDeviceConnection connection)
		{
			// Copies the device's file info and derives the media type from its full path.
			return new DeviceFile_(connection)
			{
				FileInfo = new FileInfo_(fileInfo),
				FileType = (int)DevFileServiceLib.FileType.FILE,
				FileMediaType = (int)FileFormat.Instance.RetrieveFileMediaType(fileInfo.fullPath)
			};
		}

		public static DeviceFolder_ CreateDeviceFolderNode(DevFileServiceLib.IFileInfo fileInfo, IDeviceConnection connection)
		{
			DeviceFolder_ ret = new DeviceFolder_(connection);

			ret.FileInfo = new FileInfo_(fileInfo);			
			ret.FileType = (int)DevFileServiceLib.FileType.FOLDER;
			// In Normal mode a device folder is marked as already listed, so path lookups never
			// start a listing job for it.
			if(connection.ConnectionMode == ConnectionMode.Normal)
				ret.IsChildListed = true;
	
			return ret;
		}


		public static DeviceFile_ CreateDeviceFileNode(String folderPath, String fileName, IDeviceConnection connection)
		{		
			DeviceFile_ ret = new DeviceFile_(connection);

			// A placeholder built from a path alone: no attribute flags, size 0 and today's date
			// for all three timestamps.
			ret.FileInfo = new FileInfo_(folderPath, fileName, false, false, false, false, 0, DateTime.Today, DateTime.Today, DateTime.Today);				
			ret.FileType = (int)DevFileServiceLib.FileType.FILE;
			ret.FileMediaType = (int)FileFormat.Instance.RetrieveFileMediaType(ret.FullPath);
			return ret;
		}


		public static DeviceFolder_ CreateDeviceFolderNode(String folderPath, IDeviceConnection connection)
		{
			DeviceFolder_ ret = new DeviceFolder_(connection);
			// Name is the text after the last backslash and the parent the text before it;
			// "Music\Album" gives "Album" and "Music", and a path with no backslash gives the
			// whole path and an empty parent.
			String name = folderPath.Substring(folderPath.LastIndexOf('\\') + 1);
			String fParentPath = String.Empty;

			if (folderPath.LastIndexOf('\\') >= 0)
			{
				fParentPath = folderPath.Substring(0, folderPath.LastIndexOf('\\'));
			}

			ret.FileInfo = new FileInfo_(fParentPath, name, false, false, false, false, 0, DateTime.Today, DateTime.Today, DateTime.Today);
			ret.FileType = (int)DevFileServiceLib.FileType.FOLDER;
			// Folders in Normal mode and in two other modes are marked as already listed, so
			// lookups do not list them.
			if (connection.ConnectionMode == ConnectionMode.Normal ||
				connection.ConnectionMode == ConnectionMode.iPod1G2G ||
				connection.ConnectionMode == ConnectionMode.GET40)
			{
				ret.IsChildListed = true;
			}

			return ret;
		}

		public static DeviceDrive_ CreateDeviceDriveNode(IDeviceConnection connection, int index)
		{
			DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
			// Always queries drive index 0; the lookup must succeed here, since DriveCount is read
			// from the result directly.
			DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, 0, deviceProfileInfo);

			int driveCount = 0;

            driveCount = iDevFileService.DriveCount;

			// An index at or beyond the reported drive count returns null.
			if (index >= driveCount)
				return null;

			DeviceDrive_ ret = new DeviceDrive_(connection);

			ret.Name = iDevFileService.get_DriveName(index);
			ret.DriveSpace = iDevFileService.get_DriveTotalSpace(index);
			ret.FreeSpace = iDevFileService.get_DriveFreeSpace(index);

			ret.Init(connection);

			return ret;
		}
		#region IDisposable 멤버

		public void Dispose()
		{

		}

		#endregion


        #region For MTP Drive Related
        /// <summary>
        /// Asks the device whether a file is present. subscription is 1 when the local file is a
        /// DRM file with a subscription license and 0 otherwise. Returns 0 when no service is
        /// found; any other result comes from the device service.
        /// </summary>
        public static int IsExistFileInDevice(IDeviceConnection connection, string targetPath, String path)
        {
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);
            DRMManager drmMag = new DRMManager();
            int subscription = 0;

            if (DRMManager.__MA_IsDrmFile(path) == true)
            {
                Int64 start = 0;
                Int64 end = 0;

                // IsSubScription fills start and end, which are not used further here.
                if (drmMag.IsSubScription(path, ref start, ref end))
                {                   
                    subscription = 1;
                }
            }

            if (iDevFileService == null)
                return 0;

            return iDevFileService.IsExistFileInDevice(path, targetPath, subscription);
        }

        public static void IsExistPlayListInDevice(IDeviceConnection connection, string playlistname)
        {
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, (uint)connection.HarewareIndex, deviceProfileInfo);

            // The result of IsExistPlaylist is not kept; the service lookup must succeed, since
            // the call uses it directly.
            iDevFileService.IsExistPlaylist(playlistname);
        }

        // MTP의 DRMPartnerShip의 Name
        public static string GetPartnershipName(IDeviceConnection connection)
        {
            // Reads SyncRelationshipID from the drive-0 service; the lookup must succeed.
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, 0, deviceProfileInfo);

            return iDevFileService.SyncRelationshipID;            
        }

        public static void SetPartnershipName(IDeviceConnection connection, string partnershipName)
        {
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            // Writes SyncRelationshipID on the drive-0 service; the lookup must succeed.
            DevFileServiceLib.IDevFileService iDevFileService = QueryFileService(connection, 0, deviceProfileInfo);

            iDevFileService.SyncRelationshipID = partnershipName;
        }

        public static void GetSyncContentInfo(IDeviceConnection connection, String PUOID, FileJob_ fileJob)
        {
            DeviceProfileInfo deviceProfileInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            // SrcConnection is set even when no MTP service is found; fileJob then gets no job
            // entry.
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				// The job table is locked because every MTP helper here adds to it; Dictionary.Add
				// throws if the ID is already present.
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
	                CoreWrapper.DevFileServiceWrapper._jobs.Add(iDevFileService.GetSyncContentInfo(PUOID, true).ID, fileJob);
            }
        }

        public static void RequestSyncContentList(IDeviceConnection connection, FileJob_ fileJob, DevFileServiceLib.ContentType contentType)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // A null profile takes the QueryFileService branch that skips the drive and license
            // checks and sends no serialized profile.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService =  QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
	                // The request and the Add both run under the lock on the job table.
	                DevFileServiceLib.IJob job = iDevFileService.RequestSyncContentList(contentType, true);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static void RequestSyncUpdatedList(IDeviceConnection connection, FileJob_ fileJob, DevFileServiceLib.ContentType contentType)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Same pattern as RequestSyncContentList, for the updated-content list.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
					DevFileServiceLib.IJob job = iDevFileService.RequestSyncUpdatedList(contentType, true);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static void RequestSyncAcquiredList(IDeviceConnection connection, FileJob_ fileJob, DevFileServiceLib.ContentType contentType)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Same pattern as RequestSyncContentList, for the acquired-content list.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
					DevFileServiceLib.IJob job = iDevFileService.RequestSyncAcquiredList(contentType, true);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static void CreatePlayList(IDeviceConnection connection, FileJob_ fileJob, string playListName, string fileLists)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Creates a playlist from fileLists and links its job to fileJob, as the sync requests
            // do.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
					DevFileServiceLib.IJob job = iDevFileService.CreatePlayList(playListName, fileLists);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static void DeletePlayList(IDeviceConnection connection, FileJob_ fileJob, string playListName)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Deletes a playlist by name and links its job to fileJob in the same way.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            fileJob.SrcConnection = connection;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
					DevFileServiceLib.IJob job = iDevFileService.DeletePlayList(playListName);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static string GetPUOID(IDeviceConnection connection, string filePath)
        {
            object ctx = 0;
            // Queries the pool directly with HarewareIndex and the plain context instead of going
            // through QueryFileService, so pool exceptions are not caught here. Without an MTP
            // service the result is an empty string.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)connection.DeviceConnectionID, (uint)connection.HarewareIndex, (uint)connection.GetConnectionModeIndex(), ctx) as DevFileServiceLib.IDevFileServiceMTP;
            string ret = "";
            if (iDevFileService != null)
            {
                ret = iDevFileService.GetPUOID(filePath);
            }

            return ret;
        }

        public static String GetPlayLists(IDeviceConnection connection)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Returns the service's playlist text, or an empty string without an MTP service.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            string ret = "";

            if (iDevFileService != null)
            {
                ret = iDevFileService.GetPlayLists();
            }

            return ret;
        }

        public static String GetPlayListItems(IDeviceConnection connection, String playListName)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Returns the items of one playlist as text, or an empty string without an MTP
            // service.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            string ret = "";

            if (iDevFileService != null)
            {
                ret = iDevFileService.GetPlayListItems(playListName);
            }

            return ret;
        }

        public static void AddPlayListItem(IDeviceConnection connection, FileJob_ fileJob, string playListName, string fileLists)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            // Unlike the playlist create and delete helpers, this one and DeletePlayListItem leave
            // fileJob.SrcConnection unset.
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
					DevFileServiceLib.IJob job = iDevFileService.AddPlayListItem(playListName, fileLists);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        public static void DeletePlayListItem(IDeviceConnection connection, FileJob_ fileJob, string playListName, string fileLists)
        {
            DeviceProfileInfo deviceProfileInfo = null;
            DevFileServiceLib.IDevFileServiceMTP iDevFileService = QueryFileService(connection, 0, deviceProfileInfo) as DevFileServiceLib.IDevFileServiceMTP;
            if(iDevFileService != null)
            {
				lock (CoreWrapper.DevFileServiceWrapper._jobs)
				{
	                DevFileServiceLib.IJob job = iDevFileService.DeletePlayListItem(playListName, fileLists);
					CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
            }
        }

        /// <summary>
        /// Starts one file copy. It opens the source for shared reading and the target for
        /// exclusive creation, both asynchronous with _bufferSize buffers, connects the chunk's
        /// events to info, and begins the first read. ReadContinue and WriteContinue then alternate
        /// until the end. An exception while opening reports Fail through info, which also starts
        /// the next queued copy.
        /// </summary>
        private static void FileCopy(String src, String dst, FileCopyInfo info)
        {
            try
            {
                FileStream fsRead = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read, _bufferSize, FileOptions.Asynchronous);
                FileStream fsWrite = new FileStream(dst, FileMode.Create, FileAccess.Write, FileShare.None, _bufferSize, FileOptions.Asynchronous);
                Byte[] buffer = new Byte[_bufferSize];
                FileChunk chunk = new FileChunk(fsRead, fsWrite, buffer, 0, _bufferSize, info);

                // SetChunk runs before BeginRead so the progress and completion events already
                // have handlers.
                info.SetChunk(chunk);
                fsRead.BeginRead(chunk.Buffer, 0, _bufferSize, new AsyncCallback(ReadContinue), chunk);
            }
            catch (Exception)
            {
                info.Fail();
            }
        }

        /// <summary>
        /// Callback for each read. A positive count is written with WriteContinue as the next
        /// callback, so reads and writes alternate over one buffer. Zero bytes means end of file:
        /// both streams are closed and Done is raised after a 500 ms pause.
        /// </summary>
        private static void ReadContinue(IAsyncResult ar)
        {
            FileChunk chunk = ar.AsyncState as FileChunk;

            if (chunk != null)
            {
                int read = chunk.FSRead.EndRead(ar);

                if (read > 0)
                {
                    // Cancellation is checked only after a read that returned data. The streams
                    // are closed, the partial target is deleted and Cancel is raised.
                    if (chunk.FileCopyInfo.IsCancel())
                    {
                        chunk.FSRead.Close();
                        chunk.FSWrite.Close();
                        File.Delete(chunk.FileCopyInfo.Target);
                        chunk.SimulateCopyDoneEvent(FileChunk.CopyDoneStatus.Cancel);
                        return;
                    }

                    // Offset counts total bytes read; Size holds this read's count, which the next
                    // progress event reports.
                    chunk.Offset = chunk.Offset + read;
                    chunk.Size = read;
                    chunk.FSWrite.BeginWrite(chunk.Buffer, 0, read, new AsyncCallback(WriteContinue), chunk);
                    return;
                }

                chunk.FSRead.Close();
                chunk.FSWrite.Close();
                Thread.Sleep(500);
                chunk.SimulateCopyDoneEvent(FileChunk.CopyDoneStatus.Done);
            }
        }

        /// <summary>
        /// After each write, progress is raised with the chunk size and the next read continues
        /// from the source stream's current position.
        /// </summary>
        private static void WriteContinue(IAsyncResult ar)
        {
            FileChunk chunk = ar.AsyncState as FileChunk;

            if (chunk != null)
            {
                chunk.FSWrite.EndWrite(ar);
                chunk.SimulateProgressEvent();
                chunk.FSRead.BeginRead(chunk.Buffer, 0, _bufferSize, new AsyncCallback(ReadContinue), chunk);
            }
        }

        /// <summary>
        /// Directories are expanded into a list of file copies that DirectoryCopyInfo runs one
        /// after another. A single file joins the _fileCopys queue and starts at once only when the
        /// queue was empty; otherwise it starts when the copies before it finish.
        /// </summary>
        public static void AsyncFileCopy(String src, String dst, FileCopyProgress callback, IFileJob_ fileJob)
        {
            FileInfo srcInfo = new FileInfo(src);

            // FileInfo on a directory path still reports its attributes, which is how a directory
            // source is recognized.
            if ((srcInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                DirectoryCopyInfo dirInfo = new DirectoryCopyInfo(src, dst, callback, fileJob);
                DirectoryCopy(src, dst, true, ref dirInfo, fileJob);
                // Start runs after the whole tree has been walked, so the total size is known
                // before the first file begins.
                dirInfo.Start();
                return;
            }

            FileCopyInfo copyInfo = new FileCopyInfo(src, dst, srcInfo.Length, callback, fileJob);

            lock (_fileCopys)
            {
                _fileCopys.Add(copyInfo);
                if (_fileCopys.Count == 1)
                    _fileCopys[0].Start();
            }
        }

        /// <summary>
        /// Recursively creates the destination folders and adds one entry per source file to info,
        /// a folder's own files before those of its subfolders. No data is copied here.
        /// </summary>
        private static void DirectoryCopy(String sourceDirName, String destDirName, Boolean copySubDirs, ref DirectoryCopyInfo info, IFileJob_ fileJob)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Folders are created during the walk, so empty source folders still appear in the
            // target.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                String tempPath = Path.Combine(destDirName, file.Name);
                info.AddFileCopyInfo(file.FullName, tempPath, file.Length, fileJob);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    String tempPath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, tempPath, copySubDirs, ref info, fileJob);
                }
            }
        }

        #region Helper Class
        /// <summary>
        /// State carried through the read and write callbacks of one file copy: both streams, the
        /// shared buffer, the running byte count and the FileCopyInfo that receives its events.
        /// </summary>
        private class FileChunk
        {
            public enum CopyDoneStatus
            {
                Done,
                Fail,
                Cancel,
            }

            private FileStream _fsRead;
            private FileStream _fsWrite;
            private byte[] _buffer;
            private int _offset;
            private int _size;

		    public event EventHandler<FileCopyProgressEventArgs> Progress;
            public event EventHandler<FileCopyDoneEventArgs> CopyDone;

            public FileStream FSRead
            {
                get { return _fsRead; }
            }

            public FileStream FSWrite
            {
                get { return _fsWrite; }
            }

            public byte[] Buffer
            {
                get { return _buffer; }
            }

            public int Offset
            {
                get { return _offset; }
                set { _offset = value; }
            }

            public int Size
            {
                get { return _size; }
                set { _size = value; }
            }

            public FileCopyInfo FileCopyInfo
            {
                get;
                set;
            }

		    public void SimulateProgressEvent()
		    {
			    // Reports the byte count of the last write, taken from Size.
			    FileCopyProgressEventArgs progress = new FileCopyProgressEventArgs(_size);
       
                var tmpEvent = Progress;
                {
                    if (tmpEvent != null)
				        tmpEvent(this, progress);
                }
		    }

            public void SimulateCopyDoneEvent(CopyDoneStatus status)
            {
                // Done and Cancel are always reported with JobError.None; a Fail status carries
                // its own code from FileCopyInfo.Fail.
                FileCopyDoneEventArgs done = new FileCopyDoneEventArgs(status, DevFileServiceLib.JobError.None);

                var tmpEvent = CopyDone;
                {
                    if (tmpEvent != null)
                        tmpEvent(this, done);
                }
            }

            public FileChunk(FileStream fsRead, FileStream fsWrite, Byte[] buffer, Int32 offset, Int32 size, FileCopyInfo info)
            {
                _fsRead = fsRead;
                _fsWrite = fsWrite;
                _buffer = buffer;
                _offset = offset;
                _size = size;
                FileCopyInfo = info;
            }

            public class FileCopyProgressEventArgs : EventArgs
            {
			    public FileCopyProgressEventArgs(int written)
			    {
				    Written = written;
			    }

                public int Written
                {
                    get;
                    private set;
                }
            }

            public class FileCopyDoneEventArgs : EventArgs
            {
                public FileCopyDoneEventArgs(CopyDoneStatus status, DevFileServiceLib.JobError errorCode)
                {
                    Status = status;
                    ErrorCode = errorCode;
                }

                public CopyDoneStatus Status
                {
                    get;
                    private set;
                }

                public DevFileServiceLib.JobError ErrorCode
                {
                    get;
                    private set;
                }
            }
        }

        /// <summary>
        /// One file copy: source, target, byte counts, the progress delegate and the job checked
        /// for cancellation. Its completion calls the delegate, removes this entry from _fileCopys
        /// and starts the new head, which keeps the queued single-file copies serial. Entries made
        /// by DirectoryCopyInfo are never added to _fileCopys.
        /// </summary>
        private class FileCopyInfo
        {
            public string Source
            {
                get;
                set;
            }

            public string Target
            {
                get;
                set;
            }

            public Int64 Current
            {
                get;
                set;
            }

            public Int64 Total
            {
                get;
                set;
            }

            public FileCopyProgress _fileCopyProgress;

		    public IFileJob_ FileJob
		    {
			    get;
			    set;
		    }
  
            public FileCopyInfo(String source, String target, Int64 total, FileCopyProgress fileCopyProgress, IFileJob_ fileJob)
		    {
			    Source = source;
			    Target = target;
			    Current = 0;
			    Total = total;
			    _fileCopyProgress = fileCopyProgress;
			    FileJob = fileJob;
		    }

            public void Start()
            {
                FileCopy(Source, Target, this);
            }

            public Boolean IsCancel()
            {
                // The job must be a FileJob_ for this cast to succeed.
                if (((FileJob_)FileJob).IsCancel)
                    return true;

                return false;
            }

            public void SetChunk(FileChunk chunk)
            {
                chunk.Progress += chunk_Progress;
                chunk.CopyDone += chunk_CopyDone;
            }

            public void Fail()
		    {
			    // Fail is reported through the same handler as chunk results, so the queue still
			    // advances.
			    FileChunk.FileCopyDoneEventArgs done = new FileChunk.FileCopyDoneEventArgs(FileChunk.CopyDoneStatus.Fail, DevFileServiceLib.JobError.Fail);
			    chunk_CopyDone(this, done);
		    }

		    void chunk_CopyDone(object sender, FileChunk.FileCopyDoneEventArgs e)
		    {
                // The chunk status maps one to one onto FileCopyStatus and is reported with the
                // bytes counted so far.
                if (e.Status == FileChunk.CopyDoneStatus.Fail)
				{
				    _fileCopyProgress(Current, Total, FileCopyStatus.Fail, e.ErrorCode, FileJob);
				}
				else if (e.Status == FileChunk.CopyDoneStatus.Cancel)
				{
                    _fileCopyProgress(Current, Total, FileCopyStatus.Cancel, e.ErrorCode, FileJob);
				}
				else // done
				{
                    _fileCopyProgress(Current, Total, FileCopyStatus.Done, e.ErrorCode, FileJob);
                }

				lock(_fileCopys)
                {
                    _fileCopys.Remove(this);
                    if (_fileCopys.Count > 0)
                        _fileCopys[0].Start();
                }

		    }

		    void chunk_Progress(object sender, FileChunk.FileCopyProgressEventArgs e)
		    {
                // Current accumulates the bytes written; writes of 524288 and 1000 bytes bring it
                // to 525288.
                Current += e.Written;
                _fileCopyProgress(Current, Total, FileCopyStatus.Progress, DevFileServiceLib.JobError.None, FileJob);
		    }
        }

        /// <summary>
        /// Runs a directory's file copies one at a time through FileCallback and turns each file's
        /// progress into progress for the whole tree. _total is the sum of all file lengths,
        /// _totalCurrent the bytes of finished files and _index the running entry.
        /// </summary>
        private class DirectoryCopyInfo
        {
            public List<FileCopyInfo> _fileCopyInfoList = new List<FileCopyInfo>();
            public FileCopyProgress _callback;
            public int _index;
            public Int64 _current;
            public Int64 _totalCurrent;
            public Int64 _total;
            public String _source;
            public String _target;
		    public IFileJob_ _fileJob;

            public void FileCallback(Int64 cur, Int64 total, FileCopyStatus status, DevFileServiceLib.JobError errorCode, IFileJob_ fileJob)
            {
                if (status == FileCopyStatus.Done)
			    {
				    // When a file that is not the last finishes, the next one starts,
				    // _totalCurrent grows by the finished file's total and no Done goes to the
				    // caller. With files of 100 and 50 bytes, 30 bytes into the second file the
				    // caller sees 130 of 150.
				    if (_index < _fileCopyInfoList.Count - 1)
				    {
					    _index++;

					    _fileCopyInfoList[_index].Start();
					    _totalCurrent += total;
				    }
				    else // final file
				    {
					    // Only the last file's Done reaches the caller, with the whole tree
					    // counted.
					    _callback(cur + _totalCurrent, _total, FileCopyStatus.Done, DevFileServiceLib.JobError.None, fileJob);					
				    }
			    }
			    else if (status == FileCopyStatus.Cancel || status == FileCopyStatus.Fail)
			    {
				    // Cancel or Fail deletes the whole target directory, including files already
				    // copied, before the status is reported.
				    Directory.Delete(_target, true);
				    _callback(cur + _totalCurrent, _total, status, errorCode, fileJob);
			    }
			    else
			    {				
				    _callback(cur + _totalCurrent, _total, status, errorCode, fileJob);				
			    }
            }

		    public DirectoryCopyInfo(String source, String target, FileCopyProgress callback, IFileJob_ fileJob)
		    {
			    _source = source;
			    _target = target;
			    _callback = callback;
			    _fileJob = fileJob;
		    }

            public void Start()
            {
                // An empty directory reports Done with 0 of 0 at once.
                if (_fileCopyInfoList.Count > 0)
                {
                    _fileCopyInfoList[0].Start();
                }
                else
                {
                    _callback(0, 0, FileCopyStatus.Done, DevFileServiceLib.JobError.None, _fileJob);
                }
            }

		    public void AddFileCopyInfo(String source, String target, Int64 length, IFileJob_ fileJob)
		    {
			    _total += length;

                // Each file reports to FileCallback instead of the caller's delegate.
                FileCopyInfo fileInfo = new FileCopyInfo(source, target, length, new FileCopyProgress(FileCallback), fileJob);
			    _fileCopyInfoList.Add(fileInfo);
		    }
        }

        public enum FileCopyStatus
        {
            Progress,
            Done,
            Fail,
            Cancel
        }

        /// <summary>
        /// Progress signature shared by single-file and directory copies: bytes so far, total
        /// bytes, status, error code and the job.
        /// </summary>
        public delegate void FileCopyProgress(Int64 cur, Int64 total, FileCopyStatus status, DevFileServiceLib.JobError errorCode, IFileJob_ fileJob);

        /// <summary>
        /// Signature of CopyToLocalTempAsync's callback; the values come from the job info as
        /// doubles.
        /// </summary>
        public delegate void ProgressCallback(JobError error, double current, double total);

        /// <summary>
        /// Selects which node GetSpecialObject returns.
        /// </summary>
        public enum SpecialObjectType
        {
            Desktop,
            MyComputer,
            MyDocument
        }
        #endregion

        #endregion

        /// <summary>
		/// Finalize DB on Local
		/// </summary>
		/// <param name="dpInfo">Device Profile information</param>
		/// <param name="device">Device</param>
		public static void FinalizeBnR(Object dpInfo, IDevice device)
		{	
			// Uses the first Normal-mode connection only. It queries that connection's service
			// with the given profile serialized, calls Finalize on it, and then removes the
			// service from the pool.
			DevFileServiceLib.IDevFileService iDevFileService;

			foreach (IDeviceConnection conn in device.DeviceConnectionList)
			{
				if (conn.ConnectionMode == ConnectionMode.Normal)
				{
					iDevFileService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)(conn.DeviceConnectionID), (uint)conn.HarewareIndex, (uint)(conn.GetConnectionModeIndex()), conn.StructSerialize(dpInfo));
					iDevFileService.Finalize();
					CoreWrapper.DevFileServiceWrapper._devFileServicePool.RemoveDevFileService((uint)(conn.DeviceConnectionID), (uint)conn.HarewareIndex);
					break;
				}
			}
		}

		/// <summary>
		/// Initialize DB and Path Settings by Series
		/// </summary>
		/// <param name="dpInfo">Device Profile information</param>
		/// <param name="device">Device</param>
		public static void ReInitializeDeviceInfo(Object dpInfo, IDevice device)
		{
			// Every connection that is not in Normal mode has its service queried and
			// reinitialized with the newly serialized profile; Normal-mode connections are
			// skipped.
			DevFileServiceLib.IDevFileService iDevFileService;

			foreach (IDeviceConnection conn in device.DeviceConnectionList)
			{
				if (conn.ConnectionMode != ConnectionMode.Normal)
				{
					// PhoneFileSystem을 PC에서 보유하기 때문에 갱신할 필요가 없음
					DeviceProfileInfo dpInfoNew = (DeviceProfileInfo)dpInfo;

					iDevFileService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)(conn.DeviceConnectionID), (uint)conn.HarewareIndex, (uint)(conn.GetConnectionModeIndex()), conn.StructSerialize(dpInfo));
					iDevFileService.ReInitialize(conn.StructSerialize(dpInfo));
				}
			}
		}
	
		/// <summary>
		/// Get Maximum file name count
		/// </summary>
		/// <param name="dpInfo">Device Profile Info</param>
		/// <param name="connection">Device connection</param>
		/// <param name="fileName">Source file name</param>
		/// <returns>Return count</returns>
		public static int GetMaxNameLen(DeviceProfileInfo dpInfo, IDeviceConnection connection, String fileName)
		{				
			// The limit starts at 256, takes the model database's MaxFileNameLen when present and
			// 251 in one connection mode. The profile file-system table then usually overrides it:
			// a known extension selects the entry with the matching name, and any other extension
			// uses entry 0.
			int maxNamelen = 256; // 기본값. Default
			String dbDefine = null;

			dbDefine = connection.GetModelDBProperty("MaxFileNameLen");
			if (dbDefine != null)
			{
				// int.Parse throws FormatException when the property text is not a number.
				maxNamelen = int.Parse(dbDefine);
			}

			if (connection.ConnectionMode == ConnectionMode.iPod1G2G)
			{
				maxNamelen = 251;
			}

            String extStr = System.IO.Path.GetExtension(fileName);
			// The extension is compared without its dot and upper-cased: .jpg maps to Jpeg, .mp4
			// to Mpeg, and .smp, .sap, .dcf and .mp3 to MP3.
			extStr = extStr.TrimStart(new Char[] { '.' });

			String fstyle = "";

			if (extStr.ToUpper() == "JPG")
			{
				fstyle = "Jpeg";
			}
			else if (extStr.ToUpper() == "MP4")
			{
				fstyle = "Mpeg";
			}
			else if(extStr.ToUpper() == "SMP" || extStr.ToUpper() == "SAP" || extStr.ToUpper() == "DCF" || extStr.ToUpper() == "MP3")
			{
				fstyle = "MP3";
			}

			if (fstyle != "") //MTP인 경우 파일 확장자에 맞는 파일 심볼을 찾아줌.
			{
				// The first entry whose Name matches the style wins; with no match the earlier
				// limit stays.
				foreach (Filesystem fs in dpInfo._PhoneFileSystem._PhoneFileSystem)
				{
					if (fstyle.ToUpper() == fs.Name.ToUpper())
					{
						maxNamelen = fs.FileMaxLen; //각 단말별 폴더 이름 영역으로 배분 + 공통영역 합산 + 문자열 byte사이즈 차이
						break;
					}
				}
			}
            else
            {
                //MTP가 아닌 경우 Filesystem[0]의 PATH 의 Len 를 Check (지금까지 MTP 가 아닌경우는 Filesystem[0]이 전부다.)
                try
                {
                    // An empty or missing table throws here, and the earlier limit is kept.
                    maxNamelen = dpInfo._PhoneFileSystem._PhoneFileSystem[0].FileMaxLen;
                }
                catch (Exception)
                {
                }
            }
			return maxNamelen;
		}

		/// <summary>
		/// True when a copy job ended done with no error; a move deletes its source only then.
		/// </summary>
		internal static bool CopyEndedWell(JobEndEventArgs e)
		{
			// Both None and Success count as no error, and only together with the Done state.
			return e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.Done &&
				(e.JobInfo.Error == CalleVex.Common.Interfaces.FileService.JobError.None || e.JobInfo.Error == CalleVex.Common.Interfaces.FileService.JobError.Success);
		}

		/// <summary>
		/// Get write possible permission
		/// </summary>
		/// <param name="dpInfo">Device Profile Info</param>
		/// <param name="connection">Device connection</param>
		/// <param name="path">Path to put a file</param>
		/// <returns>Return the path availavble return true, otherwise if root or not permitted return false</returns>
		public static Boolean CanCreateSubFolder(DeviceProfileInfo dpInfo, IDeviceConnection connection, String Path)
		{
			// For each profile file-system entry, a root is built as the drive name plus the entry
			// path when Path starts with the drive name, or the entry path alone otherwise. At the
			// first root found in Path, the root itself answers isUseMakeDir, a deeper nested path
			// answers isSubSubDir, one fixed folder name answers isSubMakeDir, and any other
			// direct subfolder stops the search. Anything left unmatched returns true.
			String rootPath;
			String drviePath;
			drviePath = GetDriveName(connection, 0);

			foreach (Filesystem fl in dpInfo._PhoneFileSystem._PhoneFileSystem)
			{
				if (fl != null)
				{
					// Substring throws ArgumentOutOfRangeException when Path is shorter than the
					// drive name.
					if( drviePath != string.Empty && Path.ToUpper().Substring(0, drviePath.Length) == drviePath.ToUpper())
					{
						rootPath = drviePath.TrimEnd(new Char[] { '\\' }) + "\\" + fl.Path.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
					}
					else
					{
						rootPath = fl.Path.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
					}

						
					//내부적으로 Path비교시 anaDevice 혼동을 막고자 FullPath를 넘겨주지 않는다.
					Path = Path.TrimStart(new Char[] { '\\' });
					// Path is trimmed in place, and the trimmed value carries over to the
					// following entries.
					Path = Path.TrimEnd(new Char[] { '\\' });
				

					// A root matches when it appears anywhere in Path, compared
					// case-insensitively, not only as a prefix.
					if (Path.ToUpper().IndexOf(rootPath.ToUpper()) != -1)
					{
						// With root "Pictures", the Path "Pictures\Trip\Day1" leaves "Trip\Day1",
						// which contains a backslash and so answers isSubSubDir.
						Path = Path.Replace(rootPath, "");
						Path = Path.TrimStart(new Char[] { '\\' });						
						//Sub Folder
						if( Path == "" )
						{
							return fl.isUseMakeDir;
						}
						//SubSub Folder
						if( Path.Contains("\\") )
						{
							return fl.isSubSubDir;
						}

						if (Path == "기본앨범")
						{
							return fl.isSubMakeDir;
						}
                    	break;
					}
				}
			}

			// Also reached when no entry matches or when the matched path is some other direct
			// subfolder.
			return true; //not defined 새 폴더 생성이 가능하다.
		}

      /// <summary>
      /// Get write possible permission
      /// </summary>
      /// <param name="dpInfo">Device Profile Info</param>
      /// <param name="connection">Device connection</param>
      /// <param name="path">Path to put a file</param>
      /// <returns>Return the path availavble return true, otherwise if root or not permitted return false</returns>
        public static Boolean CanWrite(DeviceProfileInfo dpInfo, IDeviceConnection connection, String Path)
        {
            // A null or empty mode means no restriction; otherwise writing needs a W anywhere in
            // the mode text, in either case.
            String rwMode = GetRWMode(dpInfo, connection, Path);

            if (rwMode==null || rwMode == "" || rwMode.ToUpper().IndexOf('W') >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get Delete possible permission
        /// </summary>
        /// <param name="dpInfo">Device Profile Info</param>
        /// <param name="connection">Device connection</param>
        /// <param name="path">full path to delete</param>
        /// <returns>Return the path availavble return true, otherwise if root or not permitted return false</returns>
        public static Boolean CanDelete(DeviceProfileInfo dpInfo, IDeviceConnection connection, String Path)
        {
            // Same rule as CanWrite with a D for delete.
            String rwMode = GetRWMode(dpInfo, connection, Path);

            if (rwMode == null || rwMode == "" || rwMode.ToUpper().IndexOf('D') >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
      


		/// <summary>
		/// Return the '~.RW' field string of DbXml
		/// </summary>
		/// <param name="dpInfo">Device Profile Info</param>
		/// <param name="connection">Device connection</param>
		/// <param name="path">full path to get</param>
		/// <returns>Return the string of Filesystem[n].RW among '~.xml'</returns>
        private static String GetRWMode(DeviceProfileInfo dpInfo, IDeviceConnection connection, String Path)
        {
			// Uses the same root matching as CanCreateSubFolder. The root itself gives the entry's
			// RWMode, and a remainder containing the fixed sub-album name gives Sub_RWMode. Every
			// other case, exceptions included, gives an empty string, which CanWrite and CanDelete
			// read as allowed.
			try
			{
				String rootPath;
				String drviePath;
				drviePath = GetDriveName(connection, 0);

                foreach (Filesystem fl in dpInfo._PhoneFileSystem._PhoneFileSystem)
				{
					if (fl != null)
					{
						if( drviePath != string.Empty && Path.ToUpper().Substring(0, drviePath.Length) == drviePath.ToUpper())
						{
							rootPath = drviePath.TrimEnd(new Char[] { '\\' }) + "\\" + fl.Path.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
						}
						else
						{
							rootPath = fl.Path.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
						}

						//내부적으로 Path비교시 anaDevice 혼동을 막고자 FullPath를 넘겨주지 않는다.
						Path = Path.TrimStart(new Char[] { '\\' });
						Path = Path.TrimEnd(new Char[] { '\\' });
				
						if (Path.ToUpper().IndexOf(rootPath.ToUpper()) != -1)
						{
							Path = Path.Replace(rootPath, "");						
							Path = Path.TrimStart(new Char[] { '\\' });
							// Trailing backslashes are removed again once the root has been cut
							// out.
							Path = Path.TrimEnd(new Char[] { '\\' });
							if( Path == "" )
							{							
								return fl.RWMode;
							}

							//sub folder가 다른 category를 사용하는 폰의 경우가 존재 ( 몇몇 Sec, GT45xx, LGP ... 등 )
							if(Path.ToUpper().IndexOf("기본앨범") != -1)
							{
								return fl.Sub_RWMode;
							}
							
             				break;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return "";
        }

        /// <summary>
        /// Get Hidden file information
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="file">file</param>
        /// <returns></returns>
		public static Boolean IsHiddenFile(IDeviceConnection connection, String Path)
		{   
			// A path is hidden when its extension, dot included, equals a profile entry
			// case-insensitively; "a.TMP" gives ".TMP", which matches an entry ".tmp".
			DeviceProfileInfo dpInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);
            String drviePath;
            drviePath = GetDriveName(connection, 0);

            foreach(String file in dpInfo._PhoneFileSystem._HiddenFiles)
            {
                if (file != null && file != "")
                {
                    String extStr = System.IO.Path.GetExtension(Path);
                    if (file.ToUpper() == extStr.ToUpper())
                    {
                        return true;
                    }
                }
			}

			return false;
		}

        /// <summary>
        /// Get Hidden file information
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="file">file</param>
        /// <returns></returns>
		public static Boolean IsHiddenFolder(IDeviceConnection connection, String Path)
		{   
			// A folder is hidden only when its trimmed path equals a listed folder's root exactly,
			// case-insensitively, with the drive name prefixed under the same rule as
			// CanCreateSubFolder. Subfolders of a hidden folder do not match.
			DeviceProfileInfo dpInfo = (connection.GetDeviceProfileInfo() as DeviceProfileInfo);

			String rootPath;
			String drviePath;
			drviePath = GetDriveName(connection, 0);
		
			foreach (String fl in dpInfo._PhoneFileSystem._HiddenFolders)
			{
				if (fl != null && fl != "")
				{
					if( drviePath != string.Empty && Path.ToUpper().Substring(0, drviePath.Length) == drviePath.ToUpper())
					{
						rootPath = drviePath.TrimEnd(new Char[] { '\\' }) + "\\" + fl.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
					}
					else
					{
						rootPath = fl.TrimStart(new Char[] { '\\' }).TrimEnd(new Char[] { '\\' });
					}

						
					//내부적으로 Path비교시 anaDevice 혼동을 막고자 FullPath를 넘겨주지 않는다.
					Path = Path.TrimStart(new Char[] { '\\' });
					Path = Path.TrimEnd(new Char[] { '\\' });
				

					if( rootPath.ToUpper() == Path.ToUpper() ) //Hidden File Path is absolute path.
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Add Privacy Lock Drive
		/// </summary>
		/// <param name="driveLetter">Drive letter</param>
		public static void AddPrivacyLockDrive(String driveLetter)
		{
			// Letters are stored upper-case and at most once; changes are made under the list's
			// lock.
			String tmpDrive = driveLetter.ToUpper();
			lock (_privacyLockList)
			{
				if (_privacyLockList.Contains(tmpDrive) == false)
				{
					_privacyLockList.Add(tmpDrive);
				}
			}
		}

		/// <summary>
		/// Delete Privacy Lock Drive
		/// </summary>
		/// <param name="driveLetter">Drive letter</param>
		public static void DeletePrivacyLockDrive(String driveLetter)
		{
			String tmpDrive = driveLetter.ToUpper();
			lock (_privacyLockList)
			{
				if (_privacyLockList.Contains(tmpDrive) == true)
				{
					_privacyLockList.Remove(tmpDrive);
				}
			}
		}	
		/// <summary>
		/// Whether the drive contains in a PrivacyLock drive list
		/// </summary>
		/// <param name="driveLetter">Drive letter</param>
		/// <returns>Return true if contain false otherwise</returns>
		public static Boolean ContainPrivacyLockDrive(String driveLetter)
		{
			// Upper-cases before comparing, so "e:" and "E:" match the same entry.
			String tmpDrive = driveLetter.ToUpper();
			return _privacyLockList.Contains(tmpDrive);
		}

		/// <summary>
		/// Add VELLAVAN Drive
		/// </summary>
		/// <param name="driveLetter">Drive letter</param>
		public static void AddVELLAVANDrive(String driveLetter)
		{
			// Same storage rule as the privacy lock list: upper-case, at most once.
			String tmpDrive = driveLetter.ToUpper();
			lock (_vellavanDriveList)
			{
				if (_vellavanDriveList.Contains(tmpDrive) == false)
				{
					_vellavanDriveList.Add(tmpDrive);
				}
			}
		}

		/// <summary>
		/// Whether the drive contains in a VELLAVAN drive list
		/// </summary>
		/// <param name="driveLetter">Drive letter</param>
		/// <returns>Return true if contain false otherwise</returns>
        public static Boolean ContainVELLAVANDrive(String driveLetter)
        {
            String tmpDrive = driveLetter.ToUpper();
            return _vellavanDriveList.Contains(tmpDrive);
        }


        /// <summary>
        /// Add Hidden Drive
        /// </summary>
        /// <param name="driveLetter">Drive letter</param>
        public static void AddHiddenDrive(String driveLetter)
        {
            String tmpDrive = driveLetter.ToUpper();
            lock (_hiddenDriveList)
            {
                if (_hiddenDriveList.Contains(tmpDrive) == false)
                {
                    _hiddenDriveList.Add(tmpDrive);
                }
            }
        }

       

        /// <summary>
        /// Delete Drive
        /// </summary>
        /// <param name="driveLetter">Drive letter</param>
        public static void DeleteDrive(String driveLetter)
        {
            // Removes the letter from the hidden list, or, only when it is not there, from the
            // VELLAVAN list; the privacy lock list is untouched. Both lists change under the
            // hidden list's lock.
            String tmpDrive = driveLetter.ToUpper();
            lock (_hiddenDriveList)
            {
                if (_hiddenDriveList.Contains(tmpDrive) == true)
                {
                    _hiddenDriveList.Remove(tmpDrive);
                }
                else if (_vellavanDriveList.Contains(tmpDrive))
                {
                    _vellavanDriveList.Remove(tmpDrive);
                }
            }
        }

        /// <summary>
        /// Whether the drive contains in a hidden drive list
        /// </summary>
        /// <param name="driveLetter">Drive letter</param>
        /// <returns>Return true if contain false otherwise</returns>
        public static Boolean ContainHiddenDrive(String driveLetter)
        {
            // Upper-cases before comparing, like the other Contain methods.
            String tmpDrive = driveLetter.ToUpper();
            return _hiddenDriveList.Contains(tmpDrive);
        }

        /// <summary>
        /// Declared after their users, but static field initializers run before the static
        /// constructor, so these lists exist before any method here runs.
        /// </summary>
        private static List<String> _privacyLockList = new List<String>();
        private static List<String> _vellavanDriveList = new List<String>();
        private static List<String> _hiddenDriveList = new List<String>();


        /// <summary>
        /// Update INI File for Setting MyImage
        /// </summary>
        /// <param name="connection">Device connection</param>
        /// <param name="filePath">File path</param>
        /// <param name="setImageType">Image type to set</param>
        public static void UpdateINIforMyImage(IDeviceConnection connection, String filePath, PhotoInfo.MyImage setImageType)
        {
            // Appends one entry to Update.ini at the root of the connection's drive. COUNT is
            // read, incremented and written back, then FILENAME_n and TYPE_n are written with the
            // new n. A missing or unreadable count starts from 0, so the first entry is 1, and all
            // errors are ignored.
            String drv = connection.Drive;
            
            try
            {


                // Parentheses, colon and backslash are trimmed from both ends, so "(E:)" becomes
                // "E" before ":\Update.ini" is appended.
                char[] Stringin = { '(', ')', ':', '\\' };
                drv = drv.TrimStart(Stringin);
                drv = drv.TrimEnd(Stringin);

                String filePathtoWrite = drv + ":" + "\\Update.ini";
                String count = INIReadValue("MY_IMAGE", "COUNT", filePathtoWrite);

                int number = 0;

                try
                {
                    number = int.Parse(count);
                }
                catch (Exception)
                {
                }


                INIWriteValue("MY_IMAGE", "COUNT", String.Format("{0}", (number + 1)), filePathtoWrite);
                INIWriteValue("MY_IMAGE", String.Format("FILENAME_{0}", number + 1), filePath, filePathtoWrite);
                // TYPE_n stores the enum's integer value.
                INIWriteValue("MY_IMAGE", String.Format("TYPE_{0}", number + 1), String.Format("{0}", (int)setImageType), filePathtoWrite);
            }
            catch (Exception)
            {

            }
        }



		  /// <summary>
		  /// Win32 profile API: copies one key's value from an INI file into retVal, or the default
		  /// when the key is missing.
		  /// </summary>
		  [DllImport("kernel32.dll")]
			private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		  /// <summary>
        /// INI File Read
        /// </summary>
        /// <param name="section">Section Name</param>
        /// <param name="key">Key Name</param>
        /// <param name="iniPath">Path for ini path</param>
        /// <returns>Return Values</returns>
		  public static string INIReadValue(string section, string key, string iniPath)
        {
            // The buffer holds 10 characters, so at most 9 characters of the value come back;
            // longer values are cut off.
            StringBuilder sb = new StringBuilder(10);
            GetPrivateProfileString(section, key, "", sb, 10, iniPath);
            return sb.ToString();
        }


       /// <summary>
       /// Win32 profile API: writes the key, creating the section, key or file as needed.
       /// </summary>
       [DllImport("kernel32.dll")]
				 private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
		
		  /// <summary>
        /// INI File Write
        /// </summary>
        /// <param name="section">Section Name</param>
        /// <param name="key">Key Name</param>
        /// <param name="value">Value</param>
        /// <param name="iniPath">Path for ini path</param>
	    public static void INIWriteValue(string section, string key, string value, string iniPath)
        {
            WritePrivateProfileString(	section,       key,        value,      iniPath);    
        }



        /// <summary>
        /// Refresh File infromation for .modem Music files
        /// </summary>
        /// <param name="Connection"></param>
        public static void RefreshModemFileInfo(IDeviceConnection Connection)
        {
            // Runs only for a browsable Normal-mode connection or a GET40 connection. It starts
            // the service's refresh job and files it in the shared job table under a new FileJob_
            // whose CurrentJob is that job. Exceptions from the request or the Add are ignored.
            if (((Connection.ConnectionMode == ConnectionMode.Normal) && (Connection.CanBeBrowsed == true)) || //Normal mode
                (Connection.ConnectionMode == ConnectionMode.GET40)) //.40
            {
                DevFileServiceLib.IDevFileService iDevFileService = null;

                DeviceProfileInfo deviceProfileInfo = (Connection.GetDeviceProfileInfo() as DeviceProfileInfo);

                // Queries the pool directly with the serialized devInfo, bypassing the checks and
                // exception handling in QueryFileService.
                iDevFileService = CoreWrapper.DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)Connection.DeviceConnectionID, (uint)Connection.HarewareIndex, (uint)(Connection.GetConnectionModeIndex()), Connection.StructSerialize(deviceProfileInfo.devInfo));
                
                if (iDevFileService != null)
                {
                   DevFileServiceLib.IJob job = null;

				   lock (CoreWrapper.DevFileServiceWrapper._jobs)
				   {
					   FileJob_ fj = new FileJob_();

					   try
					   {
						    job = iDevFileService.RefreshModemFileInfo();
						    fj.CurrentJob = job;
							CoreWrapper.DevFileServiceWrapper._jobs.Add(job.ID, fj);
					   }
					   catch (System.Exception)
					   { }
				   }
				}                
            }
        }

        public static void NotifyDeviceDisconnectedStatus( int deviceID, int hardwareIndex )
        {
            // Passes a Disconnected status to the pool for the given device ID and hardware index.
            CoreWrapper.DevFileServiceWrapper._devFileServicePool.NotifyDeviceStatus((uint)deviceID, (uint)hardwareIndex, DevFileServiceLib.DeviceStatus.Disconnected );
        }

    }

}
