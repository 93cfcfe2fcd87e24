/*
 * Bridges the native device file service pool to the managed FileJob_ objects through static
 * state. CreatePool builds the pool and hooks its events, and _jobs maps each pool job ID to the
 * FileJob_ that receives them. Each handler looks the job up under a lock on _jobs, turns the
 * pool's state, error and file data into JobInfo, File_ and metadata objects, and calls the job's
 * matching Simulate method. Name changes and progress run on the raising thread. List, create,
 * delete, metadata and end events are queued on EventDispatcher, and JobEnd removes the job after
 * raising its end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FileService.CoreWrapper
{
	public class DevFileServiceWrapper
	{
		public delegate void ChildListOperation();

		// Fields
		public static DevFileServiceLib.DevFileServicePool _devFileServicePool;

		/// <summary>
		/// Maps pool job IDs to managed jobs. Every handler locks on this dictionary itself, so
		/// lookups from the pool's thread and from the dispatcher thread don't interleave.
		/// </summary>
		public static Dictionary<Int32, FileJob_> _jobs;

		/// <summary>
		/// Must be set before the pool raises JobEnd, because that handler, like the Listed,
		/// Created, Deleted and metadata handlers, queues its work here with BeginInvoke.
		/// </summary>
		public static System.Windows.Threading.Dispatcher EventDispatcher;

		// Methods
		public static Boolean CertificateDosirak(String phoneNumber)
		{
			// Reports false only when the pool returns 401028; every other return value yields
			// true.
			Boolean ok = true;
			Int32 nRet = 0;

			nRet = DevFileServiceWrapper._devFileServicePool.EncryptionMP3("", "", phoneNumber, "", "", 4);
			if (nRet == 401028)
			{
				ok = false;
			}
			
			return ok;
		}

		// 주의 : DevFileServicePool_* 로 전달되는 job의 객체는 dll에서 온 것이기 때문에 객체 변경시 job테이블의 job과는 다를 수 있으니 참고 바람

		private static IDeviceConnection GetJobDeviceConnection(DevFileServiceLib.IJob job)
		{
			// Requires job.ID to be in _jobs, since the indexer throws KeyNotFoundException
			// otherwise. The source connection is checked first, so if both connections carry the
			// owner's device ID the source wins. Null means the owner matches neither connection.
			FileJob_ jobObject = _jobs[job.ID];
			IDeviceConnection con = null;

			if (jobObject.SrcConnection != null && job.Owner.deviceID == jobObject.SrcConnection.DeviceConnectionID)
			{
				con = jobObject.SrcConnection;
			}
			else if (jobObject.DstConnection != null && job.Owner.deviceID == jobObject.DstConnection.DeviceConnectionID)
			{
				con = jobObject.DstConnection;
			}
			else
			{
				return null;
			}

			return con;
		}

		/// <summary>
		/// Creates the device file service pool and subscribes the handlers below that take its
		/// events' shapes. Listed and Created here take metadata and Deleted a file info, where the
		/// pool's events give none and a path; the pool raises no metadata event: those four stay
		/// unsubscribed.
		/// </summary>
		public static void CreatePool()
		{
			_devFileServicePool = new DevFileServiceLib.DevFileServicePoolClass();
			_devFileServicePool.NameChanged += DevFileServicePool_NameChanged;
			_devFileServicePool.AttributeChanged += DevFileServicePool_AttributeChanged;
			_devFileServicePool.ProgressChanged += DevFileServicePool_ProgressChanged;
			_devFileServicePool.JobStart += DevFileServicePool_JobStart;
			_devFileServicePool.JobEnd += DevFileServicePool_JobEnd;
		}

		public static void NotifyDeviceStatus(IDeviceConnectionInfo con)
		{
			// Both IDs are narrowed to UInt32, and the status passed is always NEW_DEVICE whatever
			// else con holds.
			_devFileServicePool.NotifyDeviceStatus((UInt32)(con.DeviceConnectionID), (UInt32)(con.HardwareIndex), DevFileServiceLib.DeviceStatus.NEW_DEVICE);
		}

		// DevFileServicePool 의 Event Handling

		private static void DevFileServicePool_Listed(DevFileServiceLib.IJob job, DevFileServiceLib.IFileInfo info, DevFileServiceLib.IMetaDataInfo metaInfo)
		{
			// The work is queued, so the pool callback returns before the file is built. The job
			// lookup happens later on the dispatcher thread, under the lock.
			EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
										new ChildListOperation(() =>
																	{
																		try
																		{
																			Trace.WriteLine("DevFileServicePool_Listed " + job.ID + ", jobs Count " + _jobs.Count + " " + info.fullPath);
																			// Hidden entries are dropped before the lock is
																			// taken, so no Listed event is raised for them.
																			if (info.isHidden)
																			{
																				Trace.WriteLine("DevFileServicePool_Listed INFO HIDDEN");
																				return;
																			}
																			lock (DevFileServiceWrapper._jobs)
																			{
																				FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];
																				IDeviceConnection con = DevFileServiceWrapper.GetJobDeviceConnection(job);
																				// A null connection means the pool job's owner
																				// matches neither SrcConnection nor DstConnection.
																				// The entry is then dropped rather than raised
																				// without a connection.
																				if (con == null)
																				{
																					Trace.WriteLine("DevFileServicePool_Listed connection null");
																					return;
																				}

																				File_ file = new File_();
																				file.Name = info.name;
																				file.FullName = info.fullPath;
																				file.Connection = con;
																				file.IsDirectory = info.isDirectory;
																				file.CreatedTime = info.timeCreation;
																				file.ModifiedTime = info.timeLastWrite;
																				file.PUOID = info.PUOID;
																				file.ObjectID = info.ObjectID;
																				// Rebuilds the 64-bit size from two halves: sizeHigh
																				// 1 and sizeLow 5 give 4294967296 + 5 = 4294967301.
																				file.Size = (ulong)info.sizeHigh << 32 | info.sizeLow;
																				file.MetaDataInfo = null;

																				if (metaInfo != null)
																				{
																					file.MetaDataInfo = DevFileServiceWrapper.ConvertMetaDataInfo(metaInfo);
																				}

																				jobObject.SimulateListedEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), file);
																			}
																		}
																		catch (System.Exception nError)
																		{
																			// Any exception, including a missing job ID, is
																			// traced and swallowed here, so it doesn't propagate
																			// out of the queued dispatcher work. The Created and
																			// Deleted handlers have no such catch.
																			System.Diagnostics.Trace.WriteLine("Exception Occured : " + nError.Message);
																		}
																	}));
		}

		/// <summary>
		/// Copies the pool's metadata field by field into a MetaDataInfo_ and returns null for null
		/// input. Some fields are renamed on the way: genre goes to AlbumGenre, comment to
		/// Description and timePictured to TimeShooting.
		/// </summary>
		public static IMetaDataInfo_ ConvertMetaDataInfo(DevFileServiceLib.IMetaDataInfo source)
		{
			if (source == null)
			{
				return null;
			}

			MetaDataInfo_ target = new MetaDataInfo_();
			target.AlbumArtist = source.albumArtist;
			target.AlbumGenre = source.genre;
			target.AlbumTitle = source.album;
			target.AudioCodec = source.audioCodec;
			target.Composer = source.composer;
			target.Description = source.comment;
			target.Duration = source.duration;
			target.FileSize = (ulong)source.sizeHigh << 32 | source.sizeLow;
			target.TrackNumber = source.TrackNo;
			target.TrackTitle = source.trackName;
			target.VideoCodec = source.videoCodec;
			target.Year = source.year;
			target.Bitrate = source.bitrate;
			target.Samplingrate = source.samplingRate;
			target.SourcePath = source.sourcePath;
			target.Artist = source.Artist;
			target.Width = source.width;
			target.Height = source.height;

			// This method takes ownership of the native thumbnail buffer. It copies
			// ThumbnailLength bytes and then frees the pointer with FreeCoTaskMem, so the pointer
			// must not be used afterwards. The arrays are one byte longer than the data: length 10
			// gives an 11-byte array whose last byte stays zero.
			if (source.ThumbnailLength > 0)
			{
				Byte[] temporaryThumbnail = new Byte[source.ThumbnailLength + 1];
				System.IntPtr ptr = source.Thumbnail;

				System.Runtime.InteropServices.Marshal.Copy(ptr, temporaryThumbnail, 0, source.ThumbnailLength);
				target.Thumbnail = new Byte[source.ThumbnailLength + 1];
				temporaryThumbnail.CopyTo(target.Thumbnail, 0);
				temporaryThumbnail = null;
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptr);
			}

			// An ArgumentOutOfRangeException from this block is swallowed. Dates assigned before
			// it are kept, and later ones stay unset.
			try
			{
				// The OLE Automation zero date counts as an unset date, so a matching timestamp
				// leaves the target property at its default.
				System.DateTime nullDayTime = new System.DateTime();
				nullDayTime = System.DateTime.FromOADate(0);
				if (!source.timeCreation.Equals(nullDayTime))
				{
					target.TimeCreation = source.timeCreation;
				}

				if (!source.timeLastWrite.Equals(nullDayTime))
				{
					target.TimeLastWrite = source.timeLastWrite;
				}

				if (!source.timePictured.Equals(nullDayTime))
				{
					target.TimeShooting = source.timePictured;
				}
			}
			catch (System.ArgumentOutOfRangeException)
			{
			}

			return target;
		}

		private static void DevFileServicePool_Created(DevFileServiceLib.IJob job, DevFileServiceLib.IFileInfo info, DevFileServiceLib.IMetaDataInfo metaInfo)
		{
			// Unlike the Listed handler, this one has no try/catch and no hidden-file filter. It
			// always attaches SrcConnection instead of matching the owner's device ID, and it
			// reduces the name to its last path segment.
			EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
										new ChildListOperation(() =>
																	{
																		lock (DevFileServiceWrapper._jobs)
																		{
																			FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];

																			Trace.WriteLine("DevFileServicePool_Created " + job.ID + " " + info.fullPath);

																			File_ file = new File_();
																			file.Name = System.IO.Path.GetFileName(info.name);
																			file.FullName = info.fullPath;
																			file.Connection = jobObject.SrcConnection;
																			file.IsDirectory = info.isDirectory;
																			file.CreatedTime = info.timeCreation;
																			file.ModifiedTime = info.timeLastWrite;
																			file.PUOID = info.PUOID;
																			file.ObjectID = info.ObjectID;
																			file.Size = (ulong)info.sizeHigh << 32 | info.sizeLow;

																			if (metaInfo != null)
																			{
																				file.MetaDataInfo = DevFileServiceWrapper.ConvertMetaDataInfo(metaInfo);
																			}

																			jobObject.SimulateCreatedEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), file);
																		}
																	}));

		}

		private static void DevFileServicePool_Deleted(DevFileServiceLib.IJob job, DevFileServiceLib.IFileInfo info)
		{
			// Builds the deleted entry from path info alone: IsDirectory is forced to false and no
			// metadata is attached.
			EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
										new ChildListOperation(() =>
																	{
																		lock (DevFileServiceWrapper._jobs)
																		{
																			FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];

																			Trace.WriteLine("DevFileServicePool_Delete " + job.ID + " " + info.fullPath);

																			File_ file = new File_();
																			file.Name = System.IO.Path.GetFileName(info.name);
																			file.FullName = info.fullPath;
																			file.Connection = jobObject.SrcConnection;
																			file.IsDirectory = false;
																			file.CreatedTime = info.timeCreation;
																			file.ModifiedTime = info.timeLastWrite;
																			file.PUOID = info.PUOID;
																			file.ObjectID = info.ObjectID;
																			file.Size = (ulong)info.sizeHigh << 32 | info.sizeLow;

																			jobObject.SimulateDeletedEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), file);
																		}
																	}));
		}

		private static void DevFileServicePool_NameChanged(DevFileServiceLib.IJob job, String path, String newName)
		{
			// Runs synchronously on the pool's raising thread, not through EventDispatcher, and
			// needs job.ID to be present in _jobs.
			lock (DevFileServiceWrapper._jobs)
			{
				FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];

				Trace.WriteLine("DevFileServicePool_NameChanged " + job.ID + " " + path);
				string puoid = string.Empty;
				// A new name of the form [PUOID]id\name carries the object ID: for
				// [PUOID]123\song.mp3 the puoid is 123 and the name is song.mp3. With any other
				// number of backslash-separated parts, the whole string stays the name and puoid
				// stays empty.
				if (newName.StartsWith("[PUOID]"))
				{
					string[] str = newName.Split('\\');
					if (str.Length == 2)
					{
						puoid = str[0].Replace("[PUOID]", "");
						newName = str[1];
					}
				}
				// The new full path keeps the old directory: C:\Music\old.mp3 renamed to song.mp3
				// gives C:\Music\song.mp3. TrimEnd avoids a doubled separator when the directory
				// is a root, so C:\ gives C:\song.mp3.
				string pathName = System.IO.Path.GetDirectoryName(path).TrimEnd('\\') + "\\" + newName;
				jobObject.SimulateNameChangedEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), pathName, newName, puoid);
			}
		}

		private static void DevFileServicePool_AttributeChanged(DevFileServiceLib.IJob job, DevFileServiceLib.IFileInfo info)
		{
			lock (DevFileServiceWrapper._jobs)
			{
				FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];
			}
		}

		// 출력 : progress
		private static void DevFileServicePool_ProgressChanged(DevFileServiceLib.IJob job)
		{
			// Dispatcher가 필요없음. Single Thread에서 처리함.
			lock (DevFileServiceWrapper._jobs)
			{
				// Progress for an unknown or already removed job ID is dropped silently.
				if (DevFileServiceWrapper._jobs.ContainsKey(job.ID) == true)
				{
					FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];

					jobObject.SimulateProgressChangedEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), new ProgressInfo(job.ProgressCurrent, job.ProgressMax));
				}
			}
		}

		private static void DevFileServicePool_JobStart(DevFileServiceLib.IJob job)
		{
			// Dispatcher가 필요없음. Single Thread에서 처리함.
			lock (DevFileServiceWrapper._jobs)
			{
				if (DevFileServiceWrapper._jobs.ContainsKey(job.ID))
				{
					FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];
				}

			}
		}

		private static void DevFileServicePool_JobEnd(DevFileServiceLib.IJob job)
		{
			// The end is queued on the dispatcher like the Listed, Created and Deleted work.
			// BeginInvoke runs items of equal priority in queue order, so entry work queued
			// earlier still finds the job in _jobs.
			EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
										new ChildListOperation(() =>
                                                                {
                                                                    Trace.WriteLine("JobEnd Lock Before " + job.ID.ToString());
                                                                    lock (DevFileServiceWrapper._jobs)
                                                                    {
                                                                        if (DevFileServiceWrapper._jobs.ContainsKey(job.ID) == true)
                                                                        {
                                                                            FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];

                                                                            // 아래 Trace는 반드시 필요하다...
                                                                            // 이유는 위 Lock 이전에 Dispatcher에 BeginInvoke로 작업이 올라가 있을 수도 있기 때문
                                                                            Trace.WriteLine("JobEnd " + job.ID);

                                                                            jobObject.SimulateJobEndEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage));

                                                                            // Removal happens after the job's end handlers have
                                                                            // run. Afterwards the progress and metadata handlers
                                                                            // ignore this ID, while the Listed handler's lookup
                                                                            // throws and is caught.
                                                                            _jobs.Remove(job.ID);
                                                                        }
                                                                    }
                                                                }));
		}

		public static void RegisterEventWindow(Visual visual)
		{
			// The visual must be shown in an HwndSource, because _source is dereferenced without a
			// check. The window handle is narrowed to 32 bits before it is handed to the pool.
			HwndSource _source = PresentationSource.FromVisual(visual) as HwndSource;
			_devFileServicePool.RegisterEventHandler((UInt32)_source.Handle.ToInt32());
		}

		private static void DevFileServicePool_JobMetaData(DevFileServiceLib.IJob job, DevFileServiceLib.IMetaDataInfo info)
		{
			EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
										new ChildListOperation(() =>
                                                                {
                                                                    lock (DevFileServiceWrapper._jobs)
                                                                    {
                                                                        // A metadata event for a job already removed by
                                                                        // JobEnd is ignored. A null info gives a null
                                                                        // metadata object from ConvertMetaDataInfo.
                                                                        if (DevFileServiceWrapper._jobs.ContainsKey(job.ID) == true)
                                                                        {
                                                                            FileJob_ jobObject = DevFileServiceWrapper._jobs[job.ID];
                                                                            Trace.WriteLine("JobGetMetaData " + job.ID);
                                                                            IMetaDataInfo_ metaData = DevFileServiceWrapper.ConvertMetaDataInfo(info);
                                                                            jobObject.SimulateMetaDataEvent(new JobInfo((DeviceJobState)job.State, (DeviceJobError)job.Error, job.ErrorMessage, job.Description, job.CRMError, job.CRMErrorMessage), metaData);
                                                                        }
                                                                    }
																}));
		}
	}
}
