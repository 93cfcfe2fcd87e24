/*
 * Copies media files from one connected device to another by pulling each file into the local temp
 * folder and, when each pull finishes, pushing the temp copy to the destination device. The same
 * code also keeps per-connection file-list caches that listing callbacks fill.
 * TransferDeviceToDevice starts a background thread that checks free space and handles files
 * already on the destination. It then queues pulls whose completion DeviceToDeviceCallback turns
 * into device uploads. One FileTaskProvider carries state through both legs: its TransferInfo job
 * list and counters drive progress, and its Con is the destination connection. The list callbacks
 * append only for connections already present as cache keys, while the RefreshDeviceCache methods
 * empty those caches.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;


using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;

using Kies.Interface.Multimedia;
using Kies.Common.Util;

using System.Windows;

using Kies.Common.DeviceServiceLib.Util;

using Kies.UI.Dialogs;

using Kies.Locale.Resources;
using Kies.Interface.StoreService;
using Kies.Common.Metadata.DRM;


using FileInfo_ = Kies.Interface.Device.FileInfo_;
using IDeviceJob = Kies.Interface.Device.IDeviceJob;



using System.Windows.Threading;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Second leg of a device-to-device copy, called for each pull from the source device into
        /// the temp folder. Start events and failed finishes go to the caller's callback, and a
        /// successful finish uploads the temp file to provider.Con. Statuses other than job_start
        /// and job_finish are dropped. It returns false only when the provider is not a
        /// FileTaskProvider; every other path returns true.
        /// </summary>
        public bool DeviceToDeviceCallback( CallbackInfo info )
        {
            FileTaskProvider provider = info.Provider as FileTaskProvider;
            if ( provider == null )
            {
                return false;
            }
            if ( info.Status != CallStatus.job_finish )
            {
                if ( info.Status == CallStatus.job_start && provider.Callback != null )
                {
                    provider.Callback( info );
                }
            }
            else if ( info.Error != CallError.None )
            {
                if ( provider.Callback != null )
                {
                    provider.Callback( info );
                }
            }
            else
            {
                // Without a file service nothing can be uploaded, so the pulled temp file stays
                // where it is and true is still returned.
                if ( this.FileService == null )
                {
                    return true;
                }
                // info.FileInfo.Path is the local temp copy produced by the pull, so its name and
                // media type decide the destination file.
                string path = info.FileInfo.Path;
                string fileName = Path.GetFileName( path );
                int maxNameLen = this.GetMaxNameLen( (IDeviceConnection)provider.Con, fileName );
                EMediaType eMediaType = this.RetrieveFileMediaType( path );
                // The file service supplies the destination path on the destination device,
                // limited to the length from GetMaxNameLen; its FullName is used for the upload
                // and to derive the subtitle name.
                IFile_ defaultDeviceFile = this.FileService.GetDefaultDeviceFile( (IDeviceConnection)provider.Con, path, maxNameLen, eMediaType, string.Empty );
                // From here on the shared provider describes an upload, so ToPC is switched off
                // before the device transfers are queued.
                provider.ToPC = false;
                // These options go to the main upload, and the subtitle upload gets its own
                // options object built from them through SetOptionalInfo.
                TransferToDeviceOpt transferToDeviceOpt = new TransferToDeviceOpt();
                transferToDeviceOpt.IgnoreCount = true;
                transferToDeviceOpt.IsTempAvailVideoConvertOption = false;
                // Videos going to a destination whose platform is one of the two listed strings
                // also carry a subtitle when GetSubTitlePath returns one for the temp file. That
                // subtitle is queued before the video itself.
                if ( ( eMediaType & EMediaType.Video ) == EMediaType.Video && 
                	( provider.Con.Parent.Platform.ToLowerInvariant() == "bada" || 
                	  provider.Con.Parent.Platform.ToLowerInvariant() == "android" ) )
                {
                    string subTitlePath = this.GetSubTitlePath( path );
                    if ( !string.IsNullOrEmpty( subTitlePath ) )
                    {
                        TransferToDeviceOpt transferToDeviceOpt2 = new TransferToDeviceOpt();
                        transferToDeviceOpt2.SetOptionalInfo( transferToDeviceOpt );

                        // The subtitle is placed next to the video on the device with the same
                        // base name, e.g. a video target of X\clip.mp4 gives X\clip.smi.
                        TransferToDeviceFunc( 
                            provider.Con, 
                            subTitlePath, 
                            this.ChangeVideoExtensionToSMI(defaultDeviceFile.FullName), 
                            new ExecCallback( PCToDeviceCallback ), 
                            provider, 
                            string.Empty, 
                            provider.TransferInfo.TotalCount, 
                            transferToDeviceOpt2 );
                    }
                }
                // Main upload, reported through PCToDeviceCallback; TotalCount from the pull phase
                // is passed on so both legs count against one total.
                TransferToDeviceFunc( 
                    provider.Con, 
                    path, 
                    defaultDeviceFile.FullName, 
                    new ExecCallback( PCToDeviceCallback ), 
                    provider, 
                    string.Empty, 
                    provider.TransferInfo.TotalCount, 
                    transferToDeviceOpt );

            }
            return true; 
        }

        /// <summary>
        /// Returns the byte length of a local file, or 0 when FileInfo throws, so a caller cannot
        /// tell an empty file from a missing or unreadable one.
        /// </summary>
        private long GetFileSize( string localPath )
        {
            long fileSize = 0;

            try
            {
                FileInfo fInfo = new FileInfo( localPath );
                fileSize = fInfo.Length;
            }
            catch ( Exception )
            {

            }

            return fileSize;
        }

        /// <summary>
        /// Sums local file lengths; an exception ends the loop and the sum reached so far is
        /// returned, e.g. files of 10 and 20 bytes followed by a missing file give 30.
        /// </summary>
        private long GetFilesSize( string[] localPaths )
        {
            long totalLength = 0;

            try
            {
                foreach ( string path in localPaths )
                {
                    FileInfo fInfo = new FileInfo( path );
                    totalLength += fInfo.Length;
                }
            }
            catch ( Exception )
            {

            }

            return totalLength;
        }
        
        /// <summary>
        /// Adds up the sizes the file service reports for each path on the given connection; the
        /// transfer thread compares this total with free space on the destination. Exceptions from
        /// the service are not caught here.
        /// </summary>
        private long GetDeviceFilesSize( IDeviceConnection con, string[] devicePaths )
        {
            Int64 size = 0;

            foreach ( string path in devicePaths )
            {
                size += (long)this.FileService.GetFileSize( con, path, "" );
            }

            return size;
        }

        /// <summary>
        /// Entry point that packs the arguments into a TransferDeviceToDeviceInfo and runs the copy
        /// on a new thread. The caller returns at once and hears back only through callback. An
        /// empty path array or a missing file service returns without calling callback.
        /// </summary>
        public void TransferDeviceToDevice( IDeviceConnectionInfo conSrc, string[] sourcePath, IDeviceConnectionInfo conDst, ExecCallback callback, bool useTaskProvider, bool IsShowFailMsgBox )
        {
            if ( sourcePath.Count() <= 0 || this.FileService == null )
            {
                return;
            }

            TransferDeviceToDeviceInfo info = new TransferDeviceToDeviceInfo()
            {
                conSrc = conSrc,
                sourcePath = sourcePath,
                conDst = conDst,
                callback = callback,
                useTaskProvider = useTaskProvider,
                IsShowFailMsgBox = IsShowFailMsgBox
            };

            Thread transferThread = new Thread(TransferDeviceToDeviceThread);
            // A background thread does not keep the process alive if the application exits during
            // a transfer.
            transferThread.IsBackground = true;
            transferThread.Start(info);            
        }


        /// <summary>
        /// Runs the whole copy. Free space is checked first. Each media file is then either
        /// skipped, or any existing copy is deleted and the file is pulled into the temp folder
        /// with DeviceToDeviceCallback chained to push it on. isDuplicatedCheck records whether a
        /// pull has been queued and the task registered, and it decides both how skips are counted
        /// and whether the final cancel callback is sent.
        /// </summary>
        private void TransferDeviceToDeviceThread( object obj )
        {
            TransferDeviceToDeviceInfo info = (TransferDeviceToDeviceInfo)obj; 

            // The first source path alone picks the name limit, media type and destination folder
            // stored on the provider, even when later files are of other media types.
            int maxNameLen = this.GetMaxNameLen( (IDeviceConnection)info.conDst, Path.GetFileName(info.sourcePath[0]) );
            EMediaType type = this.RetrieveFileMediaType( info.sourcePath[0] );
            IFile_ deviceFolder = this.FileService.GetDefaultDeviceFile( (IDeviceConnection)info.conDst, info.sourcePath[0], maxNameLen, type, string.Empty );
            

            // One provider serves every file in the batch: Con is the destination, Src is the
            // source, and the pull phase starts with ToPC true.
            FileTaskProvider provider = new FileTaskProvider()
            {
                IsShowValue = false,
                ToPC = true
            };
            // Aborted is wired before the provider can be registered with the progress manager.
            provider.Aborted += new Action<ITaskProvider>( provider_Aborted );
            provider.UnitFormat = "";
            provider.Con = info.conDst; //dst Device
            provider.TargetFolderPath = deviceFolder.FullName;
            provider.Callback = info.callback; 
            provider.TransferInfo = new TransferInfo();
            provider.TransferInfo.TransferPlugin = true;
            provider.DeviceToDevice = true;
            provider.Src = info.conSrc; //src Device
		
		long freeBytesAvailable = 0;
            long totalBytes = 0;            
            // Free and total space of the destination device are filled in by reference.
            FileService.GetMemorySize( (IDeviceConnection)info.conDst, ref freeBytesAvailable, ref totalBytes );
		
            // A total of 0 or less means the size query gave nothing usable, so the thread ends
            // with no message and no callback.
            if ( totalBytes <= 0 )
            {
                return;
            }

            // Sizes are read from the source device. For example, files of 300 and 500 bytes
            // against 700 free bytes fail the check, and nothing is copied.
            long totalFilesSize = GetDeviceFilesSize( (IDeviceConnection)info.conSrc, info.sourcePath );
            if ( totalFilesSize > freeBytesAvailable )
            {
                // The message box must run on the UI thread, so it goes through the application
                // dispatcher, and Invoke blocks this worker until the box is closed.
                Application.Current.Dispatcher.Invoke( (Action)( () =>
                    {
                        KiesMessageBox.Show( Res.MSG_MDGFileSizeInteralNoty1, info.conSrc.Parent.DisplayName );
                    } ) );
                if ( info.callback != null )
                {
                    // The caller gets a FileSize error with list_end, which marks the batch as
                    // ended.
                    info.callback( new CallbackInfo( CallError.FileSize, CallStatus.list_end, "Duplicated End", 100, 100, null, provider ) );
                }
                return;
            }


            // Provider progress is a percentage from 0 to 100.
            provider.Min = 0;
            provider.Max = 100;
            string delFilePath = string.Empty;

            string tempPath = Path.GetTempPath();

            bool isDuplicateDel = false;
            bool isDuplicatedFail = false;
            bool isDuplicatedCheck = false;

            // sourceCount is passed to each TransferToPCFunc as the batch size. It drops by one
            // for each duplicate skipped before any pull was queued.
            int sourceCount = info.sourcePath.Length;

            // existJob holds the last queued job, so a later skip can close the task using that
            // job's connection and target details.
            IFileJob_ existJob = null;

			if (this.FileService != null)
			{
			
				foreach (string sFilePath in info.sourcePath)
				{
					EMediaType mediaType = this.RetrieveFileMediaType( sFilePath );
					// The temp target is the temp folder plus the source file name, so two sources
					// with the same name share one temp path.
					string tempLocalPath = tempPath.TrimEnd('\\');
                		tempLocalPath += "\\" + Path.GetFileName(sFilePath);

					// Only audio, video, photo and ebook files are copied; any other path passes
					// through the loop untouched.
					if ((mediaType & EMediaType.Audio) == EMediaType.Audio ||
						(mediaType & EMediaType.Video) == EMediaType.Video ||
						(mediaType & EMediaType.Photo) == EMediaType.Photo ||
						(mediaType & EMediaType.Ebook) == EMediaType.Ebook)
					{
						// Duplicates are looked for by file name, and only in the destination's
						// default folder for this media type on internal storage.
						string destFolder = this.GetDefaultFolderFromMediaType( info.conDst, mediaType, VolumeInfo.Internal_Storage );
						string destFile = Path.GetFileName( sFilePath );
						string existFile = this.FileService.IsExistFileInDevice( (IDeviceConnection)info.conDst, destFolder, destFile, false, false );

						if ( !string.IsNullOrEmpty( existFile ) )
						{
							// True means the existing file is replaced. isDuplicateDel and
							// isDuplicatedFail are passed by reference on every file, so the
							// dialog helper can carry a choice across the batch.
							if ( PopupDuplicateMessageBox( existFile, mediaType, info.IsShowFailMsgBox, ref isDuplicateDel, ref isDuplicatedFail ) )
							{//중복 처리

								// A disconnect seen here ends the thread before anything is
								// deleted.
								if ( this.IsDisConnected )
								{
									return;
								}

								// The task title is set and the provider is registered with the
								// progress manager once, on the first file that is actually
								// queued.
								if ( !isDuplicatedCheck )
								{
									if ( info.useTaskProvider )
									{
										provider.Title = string.Format( DeviceToDeviceTaskMsg( provider.TransferInfo.Type, DeviceToDeviceMsgType.Transfer ), AbbreviateDeviceName( info.conDst.Parent.DisplayName ), AbbreviateDeviceName( info.conSrc.Parent.DisplayName ) );

										DeviceCenter.PluginHost.ProgressManager.RegisterTask( provider );
									}
									isDuplicatedCheck = true;
								}

								delFilePath = existFile;

								// The existing destination file is deleted first. The wait below
								// gives the delete up to five seconds to signal
								// _duplicateDeleteEvent; on timeout only a log line is written and
								// the copy still goes ahead.
								this.Delete( info.conDst, delFilePath, null, new ExecCallback( this.DuplicateDeleteCallback ) );

								if ( !_duplicateDeleteEvent.WaitOne( 5000 ) )
								{
									OBRARENLogger.OutputDebugString( string.Format( "[devuser] DuplicateFile Delete Fail = {0}", delFilePath ) );
								}

								// Pulls the file from source to temp; DeviceToDeviceCallback
								// receives its completion and pushes the temp file to the
								// destination.
								this.TransferToPCFunc( info.conSrc, sFilePath, tempLocalPath, provider, DeviceToDeviceCallback, true, false, 
															false, false, false, true, true, sourceCount );

								// If the pull queued a job, it becomes existJob. An empty list
								// means nothing counts as queued yet, so the next queued file
								// registers again.
								if ( provider.TransferInfo.FileJobList.Count > 0 )
								{
									existJob = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
								}
								else
								{
									isDuplicatedCheck = false;
									existJob = null;
								}
							}
							else
							{//중복 Skip
								// A skip after something was queued counts as a completed success,
								// so progress still reaches the total. For example, if
								// GetCurrentCount returns 3 and TotalCount is 10, UnitFormat
								// becomes "  3/10" and Current becomes 30.
								if ( isDuplicatedCheck )
								{
									provider.TransferInfo.CurrentProgressCount += 1;
									provider.TransferInfo.SuccessCount += 1;
									provider.UnitFormat = "  " + provider.TransferInfo.GetCurrentCount() + "/" + provider.TransferInfo.TotalCount;
									provider.Current = ( provider.TransferInfo.GetCurrentCount() * 100 ) / provider.TransferInfo.TotalCount;
									// When no job is left and the progress count equals the
									// expected total plus ignored items, the task is closed
									// through TreatTransferError using the last queued job's
									// details, reported as a cancel of the current item. A false
									// result ends the thread.
									if ( provider.TransferInfo.FileJobList.Count == 0 && 
										( provider.TransferInfo.CurrentProgressCount == provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount ) )
									{                                            
										FileInfo_ info_ = new FileInfo_((IDeviceConnectionInfo)existJob.DstConnection, existJob.TargetPath, string.Empty, string.Empty, existJob.TargetFileSize, DateTime.Now, DateTime.Now, false);
										JobEventArgs jobCallbackArgs = new JobEventArgs( new JobInfo( DeviceJobState.Stop, DeviceJobError.Cancel_Current, string.Empty, string.Empty, 0, string.Empty ) );
										if ( !this.TreatTransferError( existJob, info_, provider, CallError.None, jobCallbackArgs, existJob.SrcConnection, info.callback ) )
										{
											return;
										}
									}
								}
								else
								{
									// Nothing has been queued yet, so the skipped file is taken
									// out of the batch size passed to later pulls and the
									// media-type step below is not run for it.
									sourceCount--;
									continue;
								}
							}
						}
						else
						{
							// A new file with no duplicate gets the same one-time registration as
							// the overwrite path, then the pull.
							if( !isDuplicatedCheck )
							{
								if ( info.useTaskProvider )
								{
									provider.Title = string.Format( DeviceToDeviceTaskMsg( provider.TransferInfo.Type, DeviceToDeviceMsgType.Transfer ), AbbreviateDeviceName( info.conDst.Parent.DisplayName ), AbbreviateDeviceName( info.conSrc.Parent.DisplayName ) );

									DeviceCenter.PluginHost.ProgressManager.RegisterTask( provider );
								}
								isDuplicatedCheck = true;
							}

							TransferToPCFunc( info.conSrc, sFilePath, tempLocalPath, provider, DeviceToDeviceCallback, true, false, 
											  false, false, false, true, true, sourceCount );

							if ( provider.TransferInfo.FileJobList.Count > 0 )
							{
								existJob = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
							}
							else
							{
								isDuplicatedCheck = false;
								existJob = null;
							}
						}

						// TransferInfo.Type follows the latest processed file. Video is tested
						// first, so a type with several flags resolves in the order video, photo,
						// music, ebook.
						if ( ( mediaType & EMediaType.Video ) == EMediaType.Video )
						{
							provider.TransferInfo.Type = TransferInfo.MediaType.Video;
							// For the listed destination platforms, a same-named .smi next to the
							// source video is also pulled into the temp folder beside the video's
							// temp copy. It is passed no callback, so this call does not chain an
							// upload for it.
							if ( ( info.conDst.Parent.Platform.ToLowerInvariant() == "bada" || info.conDst.Parent.Platform.ToLowerInvariant() == "android") )
							{
								// Builds the subtitle path on the source device, e.g.
								// Phone\Video\clip.mp4 gives Phone\Video\clip.smi.
								string deviceSubTitlePath = string.Format( @"{0}\{1}.smi", Path.GetDirectoryName( sFilePath ).TrimEnd( '\\' ), Path.GetFileNameWithoutExtension( sFilePath ) );
								delFilePath = this.FileService.IsExistFileInDevice( (IDeviceConnection)info.conSrc, Path.GetDirectoryName( sFilePath ), Path.GetFileName( deviceSubTitlePath ), false, false );
                        	    if ( !string.IsNullOrEmpty( delFilePath ) )
                        	    {
                        	        this.TransferToPCFunc( info.conSrc, deviceSubTitlePath, this.ChangeVideoExtensionToSMI(tempLocalPath), provider, null, true, true, false, false, false, true, true, sourceCount );
                        	    }
							}
						}
						else if ( ( mediaType & EMediaType.Photo ) == EMediaType.Photo )
						{
							provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
						}
						else if ( ( mediaType & EMediaType.Audio ) == EMediaType.Audio )
						{
							provider.TransferInfo.Type = TransferInfo.MediaType.Music;
						}
						else if ( ( mediaType & EMediaType.Ebook ) == EMediaType.Ebook )
						{
							provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;
						}
					}
				}

				// If no file was queued, because all were skipped or none was a media file, the
				// caller gets Cancel with list_end to mark that the batch ended without transfers.
				if ( !isDuplicatedCheck )
				{
					if ( info.callback != null )
					{
						info.callback(new CallbackInfo(CallError.Cancel, CallStatus.list_end, "Duplicated End", 100, 100, null, provider));
					}
				}
			}
        }
		
	/// <summary>
	/// Swaps the extension for .smi and keeps the folder, e.g. C:\Temp\clip.mp4 becomes
	/// C:\Temp\clip.smi. A trailing backslash on the folder is trimmed so the separator is not
	/// doubled.
	/// </summary>
	public string ChangeVideoExtensionToSMI(string targetPath)
        {      
               	return string.Format(@"{0}\{1}.smi", Path.GetDirectoryName(targetPath).TrimEnd('\\'), Path.GetFileNameWithoutExtension(targetPath));
        }
	
        /// <summary>
        /// Subscription checks apply only when the device supports net sync and its file system
        /// reports subscription support.
        /// </summary>
        private bool IsSupportSubscription( IDeviceInfo deviceInfo )
        {
            if ( !deviceInfo.IsSupportNetsync )
            {
                return false;
            }
            return deviceInfo.DevFileSystemInfo.IsSupportSubcription;
        }

        /// <summary>
        /// Returns true when the files may go to the device. It looks for DRM subscription tracks
        /// among the paths. If one is found, the copy needs a logged-in user, a license on MTP
        /// devices, and either a serial already linked to the account or a confirmed registration
        /// through the music store plugin.
        /// </summary>
        private bool CheckSubscription( IDeviceInfo deviceInfo, string[] sourcePath )
        {
            if ( !this.IsSupportSubscription( deviceInfo ) )
            {
                return true;
            }

            DRMManager DRM_Manager = new DRMManager();
            bool isSubscriptionStatus = false;

            foreach ( string sFilePath in sourcePath )
            {
                // Only extensions containing mp3 are checked, case-insensitively. The scan stops
                // at the first file whose DRM type is 1 and reports subscription status.
                if ( Path.GetExtension( sFilePath ).ToLower().Contains( "mp3" ) )
                {
                    long lLimit = 0;
                    long lPlayCount = 0;

                    if ( DRM_Manager.GetDRMType( sFilePath ) == 1 )
                    {
                        isSubscriptionStatus = DRM_Manager.IsSubScription( sFilePath, ref lLimit, ref lPlayCount ); 
                        if ( isSubscriptionStatus )
                        {
                            break;                        
                        }
                    }
                }
            }

            // The DRM manager is closed once the scan ends, before any dialog is shown.
            DRM_Manager.Close();

            if ( isSubscriptionStatus )
            {
                // Subscription tracks need a store login; with no user ID the user is told to log
                // in and the copy is refused.
                if ( string.IsNullOrEmpty( this.DeviceCenter.LoginInfo.userID ) )
                {
                    string message = string.Format( "{0}\r\n{1}", Res.MSG_KT_MusicStoreLogin1, Res.MSG_KT_MusicStoreLogin2 );
                    KiesMessageBox.Show( message, deviceInfo.DisplayName );
                    return false;
                }

                bool isMTPDevice = false;
                // The connection list is locked while it is read, and any MTP connection marks the
                // device as MTP.
                lock ( deviceInfo.DeviceConnectionList )
                {
                    foreach ( IDeviceConnectionInfo iConInfo in deviceInfo.DeviceConnectionList )
                    {
                        if ( iConInfo.ConnectionMode == ConnectionMode.MTP )
                        {
                            isMTPDevice = true;
                            break;
                        }
                    }
                }

                if ( isSubscriptionStatus )
                {
                    if ( isMTPDevice )
                    {
                        // An MTP device needs a license path that is not empty and does not
                        // contain Error; otherwise the copy is refused.
                        if ( string.IsNullOrEmpty( deviceInfo.MTPNEDLicPath ) ||
                             deviceInfo.MTPNEDLicPath.Contains( "Error" ) )
                        {
                            string message = string.Format( "{0}\r\n{1}", Res.MSG_NetSyncLicenseNotExist1, Res.MSG_NetSyncLicenseNotExist2 );
                            KiesMessageBox.Show( message, deviceInfo.DisplayName );
                            return false;
                        }
                    }

                    // A device UID found in either serial string of the login info is already
                    // registered, so the copy is allowed without asking.
                    if ( this.DeviceCenter.LoginInfo.deviceSerial_1.Contains( deviceInfo.UID ) ||
                        this.DeviceCenter.LoginInfo.deviceSerial_2.Contains( deviceInfo.UID ) )
                    {
                        return true;
                    }

                    bool isResult = false;

                    DeviceRegistryInfo registryInfo = new DeviceRegistryInfo();
                    bool isLoginCheck = true;
                    // The first store message checks login. The flag is read right after the call,
                    // so only a NotifyLoginAction call made during that send can refuse the copy.
                    registryInfo.NotifyLoginAction = new Action( ()=>
                    {
                        string message1 = string.Format( "{0}\r\n{1}", Res.MSG_KT_MusicStoreLogin1, Res.MSG_KT_MusicStoreLogin2 );
                        KiesMessageBox.Show( message1, deviceInfo.DisplayName );
                        isLoginCheck = false;
                    } );
                    this.DeviceCenter.PluginHost.StoreManager.SendMessageToStorePlugin( StoreType.Music, registryInfo );
                    if ( !isLoginCheck )
                    {
                        return false;
                    }
                    // Only subscription users can go on to register the device.
                    if ( !this.DeviceCenter.LoginInfo.isSubscriptionUser )
                    {
                        KiesMessageBox.Show( Res.MSG_NotSupportUnlimitPackage, deviceInfo.DisplayName );
                        return false;
                    }

                    // The user must confirm registration, and any answer other than Yes refuses
                    // the copy.
                    MessageBoxResult result = KiesMessageBox.Show( string.Format( Res.MSG_DeviceRegComment1 + "\r\n" + Res.MSG_DeviceRegComment2 + "\r\n" + Res.MSG_AskingGoOn, deviceInfo.ModelName ),
                                                     deviceInfo.DisplayName, MessageBoxButton.YesNo );
                    if ( result != MessageBoxResult.Yes )
                    {
                        return false;
                    }

                    registryInfo.DeviceUID = deviceInfo.UID;
                    registryInfo.DeviceName = deviceInfo.ModelName;
                    // Codes sent to the store: service S with net sync support, otherwise M;
                    // device type M for a PC, otherwise H.
                    registryInfo.ServiceTypeValue = deviceInfo.IsSupportNetsync ? "S" : "M";
                    registryInfo.DeviceTypeValue = deviceInfo.Type == DeviceType.PC ? "M" : "H";
                    // isResult becomes true only if the store answers true during the second send;
                    // otherwise the method returns false.
                    registryInfo.ResponseAction = ( excute ) =>
                    {
                        if ( !excute )
                        {
                            return;
                        }
                        isResult = true;
                    };
                    this.DeviceCenter.PluginHost.StoreManager.SendMessageToStorePlugin( StoreType.Music, registryInfo );

                    if ( isResult )
                    {
                        // After registration the update time table is refreshed and the MTP
                        // license check is repeated; a missing license still refuses the copy.
                        this.DeviceCenter.SetUpdateTimeTable( deviceInfo );
                        if ( isMTPDevice )
                        {
                            if ( string.IsNullOrEmpty( deviceInfo.MTPNEDLicPath ) ||
                                 deviceInfo.MTPNEDLicPath.Contains( "Error" ) )
                            {
                                string message = string.Format( "{0}\r\n{1}", Res.MSG_NetSyncLicenseNotExist1, Res.MSG_NetSyncLicenseNotExist2 );
                                KiesMessageBox.Show( message, deviceInfo.DisplayName );
                                return false;
                            }
                        }
                    }
                    return isResult;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts every job in the provider's list, from the last queued to the first.
        /// </summary>
        private void DisUseTaskProviderBegin( FileTaskProvider provider )
        {
            for ( int index = provider.TransferInfo.FileJobList.Count() - 1; index >= 0; index-- )
            {
                ( (IDeviceJob)provider.TransferInfo.FileJobList[index] ).Begin();
            }
        }

        /// <summary>
        /// Empties all five cache dictionaries and removes every connection key. The list callbacks
        /// add only to keys already present, so nothing is collected again until keys are added
        /// back.
        /// </summary>
        public void RefreshDeviceCache()
        {
            _dicDeviceVideoCache.Clear();
            _dicDeviceMusicCache.Clear();
            _dicDevicePhotoCache.Clear();
            _dicDeviceEbookCache.Clear();
            _dicDeviceSMICache.Clear();
        }

        /// <summary>
        /// Clears the cached lists for one connection but keeps its keys, so listing callbacks can
        /// refill them. This happens only for connections that IsMobilePhoneForListAllFiles accepts
        /// for all content.
        /// </summary>
        private void RefreshDeviceCache( IDeviceConnectionInfo conInfo )
        {
            if ( this.IsMobilePhoneForListAllFiles( conInfo, EContentsType.All ) )
            {
                if ( this._dicDeviceVideoCache.ContainsKey( conInfo ) )
                {
                    this._dicDeviceVideoCache[conInfo].Clear();
                }

                if ( this._dicDeviceMusicCache.ContainsKey( conInfo ) )
                {
                    this._dicDeviceMusicCache[conInfo].Clear();
                }

                if ( this._dicDevicePhotoCache.ContainsKey( conInfo ) )
                {
                    this._dicDevicePhotoCache[conInfo].Clear();
                }

                if ( this._dicDeviceEbookCache.ContainsKey( conInfo ) )
                {
                    this._dicDeviceEbookCache[conInfo].Clear();
                }

                if ( this._dicDeviceSMICache.ContainsKey( conInfo ) )
                {
                    this._dicDeviceSMICache[conInfo].Clear();
                }
            }
        }

        /// <summary>
        /// Listing callback for music. The work is posted to the dispatcher of the thread raising
        /// the callback, and the method returns true without waiting. Only non-directory entries
        /// reported with device_working are appended, and only when the connection already has a
        /// music list.
        /// </summary>
        private bool listMusicCallback( CallbackInfo info )
        {
            if ( Dispatcher.CurrentDispatcher != null )
            {
                Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( ()=>
                {
                    if ( info.Status == CallStatus.device_working )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }
                        if ( !info.FileInfo.IsDirectory )
                        {
                            // Appends take a lock on the dictionary itself, so any other code
                            // touching this cache needs the same lock.
                            lock ( _dicDeviceMusicCache )
                            {
                                if ( _dicDeviceMusicCache.ContainsKey( info.FileInfo.ConInfo ) )
                                {
                                    List<FileInfo_> list = _dicDeviceMusicCache[info.FileInfo.ConInfo];
                                    list.Add( info.FileInfo );
                                }
                            }
                        }
                    }
                } ) );
            }

            return true;
        }

        /// <summary>
        /// Works like the music callback but fills the photo cache.
        /// </summary>
        private bool listPhotoCallback( CallbackInfo info )
        {
            if ( Dispatcher.CurrentDispatcher != null )
            {
                Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( ()=>
                {
                    if ( info.Status == CallStatus.device_working )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }
                        if ( !info.FileInfo.IsDirectory )
                        {
                            lock ( _dicDevicePhotoCache )
                            {
                                if ( _dicDevicePhotoCache.ContainsKey( info.FileInfo.ConInfo ) )
                                {
                                    List<FileInfo_> list = _dicDevicePhotoCache[info.FileInfo.ConInfo];
                                    list.Add( info.FileInfo );
                                }
                            }
                        }
                    }
                } ) );
            }

            return true;
        }

        /// <summary>
        /// Works like the music callback but fills the ebook cache.
        /// </summary>
        private bool listEbookCallback( CallbackInfo info )
        {
            if ( Dispatcher.CurrentDispatcher != null )
            {
                Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( ()=>
                {
                    if ( info.Status == CallStatus.device_working )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }
                        if ( !info.FileInfo.IsDirectory )
                        {
                            lock ( _dicDeviceEbookCache )
                            {
                                if ( _dicDeviceEbookCache.ContainsKey( info.FileInfo.ConInfo ) )
                                {
                                    List<FileInfo_> list = _dicDeviceEbookCache[info.FileInfo.ConInfo];
                                    list.Add( info.FileInfo );
                                }
                            }
                        }
                    }
                } ) );
            }

            return true;
        }

        /// <summary>
        /// Works like the other list callbacks for video entries. In addition, at list_end it sets
        /// the connection's event in _dicListedEvent, which releases anyone waiting for that
        /// listing to finish.
        /// </summary>
        private bool listVideoCallback( CallbackInfo info )
        {
            if ( Dispatcher.CurrentDispatcher != null )
            {
                Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( ()=>
                {
                    if ( info.Status == CallStatus.device_working )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }
                        if ( !info.FileInfo.IsDirectory )
                        {
                            lock ( _dicDeviceVideoCache )
                            {
                                if ( _dicDeviceVideoCache.ContainsKey( info.FileInfo.ConInfo ) )
                                {
                                    List<FileInfo_> list = _dicDeviceVideoCache[info.FileInfo.ConInfo];
                                    list.Add( info.FileInfo );
                                }
                            }
                        }
                    }
                    else if ( info.Status == CallStatus.list_end )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }

                        if ( _dicListedEvent.ContainsKey( info.FileInfo.ConInfo ) )
                        {
                            _dicListedEvent[info.FileInfo.ConInfo].Set();
                        }
                    }
                } ) );
            }

            return true;
        }

        /// <summary>
        /// Caches nothing; it only sets the connection's listed event at list_end.
        /// </summary>
        private bool listAllCallback( CallbackInfo info )
        {
            if ( Dispatcher.CurrentDispatcher != null )
            {
                Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( ()=>
                {
                    if ( info.Status == CallStatus.list_end )
                    {
                        if ( info.FileInfo == null || info.FileInfo.ConInfo == null )
                        {
                            return;
                        }

                        if ( _dicListedEvent.ContainsKey( info.FileInfo.ConInfo ) )
                        {
                            _dicListedEvent[info.FileInfo.ConInfo].Set();
                        }
                    }
                } ) );
            }

            return true;
        }

        /// <summary>
        /// Works out the longest file name the destination accepts, counted in Encoding.Default
        /// bytes. It starts at 256. An MMP platform gives 64 minus the extension bytes, a
        /// DevicePlatform model property of NXP or QSCGSM replaces that with 52 or 50, and
        /// mass-storage connections subtract the extension bytes again. For example, MMP over mass
        /// storage with song.mp3 gives 64 - 4 - 4 = 56. Phone info, when used, can override the
        /// result last.
        /// </summary>
        private int GetMaxNameLen( IDeviceConnection con, string fileName )
        {
            int MAX_NAME_LEN = 256;
            if ( ( (IDeviceConnectionInfo)con ).Parent.Platform.ToUpper().Equals( "MMP" ) )
            {
                MAX_NAME_LEN = 64;
                MAX_NAME_LEN -= Encoding.Default.GetByteCount( Path.GetExtension( fileName ) );
            }

            string NativeName = ( (IDeviceConnectionInfo)con ).Parent.GetModelDBProperty( "DevicePlatform" );

            if ( !string.IsNullOrEmpty( NativeName ) )
            {
                if ( NativeName.ToUpper() == "NXP" )
                {
                    MAX_NAME_LEN = 52;
                }
                else if ( NativeName.ToUpper() == "QSCGSM" )
                {
                    MAX_NAME_LEN = 50;
                }
            }

            if ( ( (IDeviceConnectionInfo)con ).ConnectionMode == ConnectionMode.MassStorage )
            {
                MAX_NAME_LEN -= Encoding.Default.GetByteCount( Path.GetExtension( fileName ) );
            }

            if ( ( (IDeviceConnectionInfo)con ).Parent.IsUsedPhoneinfo() == true )
            {
                string fileExtension = Path.GetExtension( fileName );
                fileExtension = fileExtension.TrimStart( '.' );

                string mediaFormat = "";
                EMediaType mediaFileType = FileService.FileFormatManager.RetrieveFileMediaType( fileName );

                // Audio files and the SMP, SAP and DCF extensions read the [MP3] element, video
                // reads [Mpeg], and photo reads [Jpeg].
                if ( ( ( mediaFileType & EMediaType.Audio ) == EMediaType.Audio ) ||
            		fileExtension.ToUpper() == "SMP" || fileExtension.ToUpper() == "SAP" || 
            		fileExtension.ToUpper() == "DCF")
                {
                    mediaFormat = "[MP3]";
                }
                else if ( ( mediaFileType & EMediaType.Video ) == EMediaType.Video )
                {
                    mediaFormat = "[Mpeg]";
                }

                else if ( ( mediaFileType & EMediaType.Photo ) == EMediaType.Photo )
                {
                    mediaFormat = "[Jpeg]";
                }

                if ( mediaFormat != "" )
                {
                    bool bFound;
                    // The first matching element that has a MAXFILENAMELEN property supplies the
                    // limit. int.TryParse sets the limit to 0 when that value is not a number.
                    foreach ( PhoneInfoElement phoneInfoElement in ( (IDevice)( (IDeviceConnectionInfo)con ).Parent ).PhoneInfoHelper.PhoneInfoElements )
                    {
                        if ( phoneInfoElement.ElementName.ToUpperInvariant() == mediaFormat.ToUpperInvariant() )
                        {
                            bFound = false;
                            foreach ( PhoneInfoProperty property in phoneInfoElement.PropertyList )
                            {
                                if ( property.PropName.ToUpperInvariant() == "MAXFILENAMELEN" )
                                {
                                    int.TryParse( property.PropValue, out MAX_NAME_LEN );
                                    bFound = true;
                                    break;
                                }
                            }
                            if ( bFound == true )
                                break;
                        }
                    }
                }
                else
                {
                    // Other files take the limit from the first phone file system of this helper's
                    // own device, and any exception leaves the earlier value.
                    try
                    {
                        MAX_NAME_LEN = ( (IDeviceInfo)this._device ).DevFileSystemInfo.PhoneFileSystems[0].MaxNameLen;
                    }
                    catch ( Exception )
                    {
                    }
                }
            }

            return MAX_NAME_LEN;
        }

        /// <summary>
        /// Drops one character at a time from the end of the base name until its byte count fits
        /// maxLen minus the extension bytes. For example, maxLen 20 with .mp3 leaves 16, so an
        /// 18-byte ASCII name loses two characters to reach 16 bytes and the extension is appended
        /// again.
        /// </summary>
        private string ChangeFileName( string path, int maxLen, int nameLen )
        {
            string fileName = Path.GetFileName( path );
            string fileNoEx = Path.GetFileNameWithoutExtension( fileName );
            string fileExtension = Path.GetExtension( path );
            string resultName = null;
            int index = 0;

            int maxNameLen = maxLen - Encoding.Default.GetByteCount( fileExtension );
            while ( maxNameLen < nameLen )
            {
                index++;
                resultName = fileNoEx.Substring( 0, fileNoEx.Length - index );
                nameLen = Encoding.Default.GetByteCount( resultName );
            }

            return resultName + Path.GetExtension( fileName );
        }
    }
}
