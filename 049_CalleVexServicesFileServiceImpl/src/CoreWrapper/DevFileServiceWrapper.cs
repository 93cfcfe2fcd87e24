/*
 * Carries events from the device file service pool into the cached file tree and into the FileJob_
 * objects kept in _jobs. CreatePool subscribes the handlers here to the pool's events and to
 * device management's connection event, and RegisterEventWindow gives the pool a window handle.
 * Each handler finds its FileJob_ by job ID, mostly while holding a lock on _jobs. The Listed,
 * Created, Deleted and JobEnd handlers, and both sync handlers, queue their work on
 * EventDispatcher, so the folder ChildLists change on that dispatcher's thread. EventDispatcher
 * and _jobs must be non-null before the pool raises any event, because the handlers use them
 * without checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using CalleVex.Common.Interfaces.FileService;
using DevFileServiceLib;
using JobState = DevFileServiceLib.JobState;
using JobError = DevFileServiceLib.JobError;
using System.Windows;
using System.IO;
using System.Windows.Interop;
using System.Diagnostics;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Services.FileServiceImpl.CoreWrapper
{
    public class DevFileServiceWrapper
    {
        /// <summary>
        /// A parameterless delegate type, so that the anonymous methods below can be passed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        public delegate void ChildListOperation();

        public static DevFileServicePool _devFileServicePool;
        /// <summary>
        /// Maps pool job IDs to their FileJob_. Every handler indexes it directly, so an event for
        /// an ID that is not present throws KeyNotFoundException. Entries leave only when JobEnd
        /// runs.
        /// </summary>
        public static Dictionary<int, FileJob_> _jobs;
        private static CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement _deviceManagement;
        public static System.Windows.Threading.Dispatcher EventDispatcher = null;

        private static void _devFileServicePool_SyncAcquired(IJob job, IFileInfo info)
        {
              // The lookup and the re-raised event run later on the dispatcher thread, not on the
              // thread that called back from the pool.
              EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new ChildListOperation(
                    delegate
                    {
                        FileJob_ fileJob;
                        lock (_jobs)
                        {
                            fileJob = _jobs[job.ID];
                            fileJob.SimulateSyncAcquiredEvent(new FileJobInfo_(job), info);
                        }
                    }
                ));
        }
        /// <summary>
        /// Same pattern as SyncAcquired. The job's FileJob_ is looked up at dispatch time and the
        /// sync-listed event is re-raised with a fresh FileJobInfo_.
        /// </summary>
        private static void _devFileServicePool_SyncListed(IJob job, IFileInfo info)
        {

            EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new ChildListOperation(
                    delegate
                    {
                        FileJob_ fileJob;
                        lock (_jobs)
                        {
                            fileJob = _jobs[job.ID];
                            fileJob.SimulateSyncListedEvent(new FileJobInfo_(job), info);
                        }
                    }
                ));
        }

        /// <summary>
        /// Acts only when the error code is Connected; every other code is ignored. It subscribes
        /// to OpenStateEvent on each of the device's connections, so the pool is told when each one
        /// opens.
        /// </summary>
        private static void Connected(object sender, EventArgs e)
        {
            DeviceManagementEventArgs args = e as DeviceManagementEventArgs;
            IDevice device = sender as IDevice;
            switch (args.ErrorCode)
            {
                case DeviceManagementErrorCode.Connected:
                    foreach (IDeviceConnection connection in device.DeviceConnectionList)
                    {
                        connection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(con_OpenStateEvent);
                    }
                    break;
            }
        }
        private static void con_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorCode == DeviceConnectionErrorCode.Opened)
            {
                EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ChildListOperation(
                    delegate
                    {
                        IDeviceConnection connection = sender as IDeviceConnection;
                        // Removing a new delegate for the same static method detaches the earlier
                        // subscription, because delegate equality compares target and method. The
                        // pool is therefore told about each subscription only once.
                        connection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(con_OpenStateEvent);
                        if (_devFileServicePool != null)
                        {
                            // The pool takes unsigned IDs, so the connection's int ID and hardware
                            // index are cast to uint.
                            _devFileServicePool.NotifyDeviceStatus((uint)connection.DeviceConnectionID, 
                                (uint)connection.HarewareIndex, 
                                DeviceStatus.Connected);
                        }
                    }));
            }
        }
        /// <summary>
        /// Chooses the connection that a pool event refers to by matching job.Owner.deviceID
        /// against the job's source and destination connection IDs. Example: for a copy from
        /// connection 3 to connection 5 with owner 3, the result is connection 5. If the
        /// destination is null or is the same object as the source, the source is returned. This
        /// method does not lock, and every caller calls it while holding _jobs.
        /// </summary>
        private static IDeviceConnection GetJobDeviceConnection(IJob job)
        {
            FileJob_ fileJob;
            fileJob = _jobs[job.ID];
            IDeviceConnection connection = null;
            if (fileJob.SrcConnection != null && (int)job.Owner.deviceID == fileJob.SrcConnection.DeviceConnectionID)
            {
                if (fileJob.DstConnection != null && fileJob.SrcConnection != fileJob.DstConnection)
                    connection = fileJob.DstConnection;
                else
                    connection = fileJob.SrcConnection;
            }
            else if (fileJob.DstConnection != null && (int)job.Owner.deviceID == fileJob.DstConnection.DeviceConnectionID)
            {
                connection = fileJob.DstConnection;
            }
            else
            {
                // No side matches, so the error is logged and null is returned. Every caller then
                // stops without raising anything.
                OBRARENLogger.Log(Properties.Resources.Log_InvalidConnectID, LOG_LEVEL.ERROR);
                return null;
            }
            return connection;
        }

        /// <summary>
        /// Adds a listed entry to its cached parent folder. Hidden entries, entries whose parent is
        /// not found, and entries already present by FullPath are skipped. The job's Listed event
        /// is raised only when an entry is actually inserted. Any exception is traced and
        /// swallowed.
        /// </summary>
        private static void DevFileServicePool_Listed(IJob job, IFileInfo info)
        {
  
        EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
            new ChildListOperation(
            delegate
            {
                try
                {
                    Trace.WriteLine("DevFileServicePool_Listed " + job.ID + " " + info.fullPath );

                    // A return here leaves only the queued delegate, not the outer handler.
                    if (info.isHidden)
                        return;

                    lock (_jobs)
                    {
                        FileJob_ fileJob;
                        fileJob = _jobs[job.ID];
                        IDeviceConnection connection = GetJobDeviceConnection(job);
                        if (connection == null)
                            return;

                        // The cast throws if the object found at info.parent is not an IFolder_.
                        // The catch below traces that exception.
                        CalleVex.Common.Interfaces.FileService.IFolder_ parentFolder = (CalleVex.Common.Interfaces.FileService.IFolder_)FileService_.GetFileSystemObject(connection, info.parent, true);
                        if (parentFolder == null)
                            return;

                        if (info.isDirectory)
                        {
                            if (FileService_.IsHiddenFolder(connection, info.fullPath))
                                return;
                            DeviceFolder_ newFolderNode = FileService_.CreateDeviceFolderNode(info, connection);
                            newFolderNode.Parent = parentFolder;
                            // check duplicate
                            foreach (IFileSystemObject_ item in parentFolder.ChildList)
                            {
                                if (item.FullPath == newFolderNode.FullPath)
                                    return;   // Already exist. No need to insert.
                            }
                            parentFolder.ChildList.Add(newFolderNode);
                        }
                        else
                        {
                            if (FileService_.IsHiddenFile(connection, info.fullPath))
                                return;
                            DeviceFile_ newFileNode = FileService_.CreateDeviceFileNode(info, connection);
                            newFileNode.Parent = parentFolder;
                            // check duplicate
                            foreach (IFileSystemObject_ item in parentFolder.ChildList)
                            {
                                if (item.FullPath == newFileNode.FullPath)
                                    return;   // Already exist. No need to insert.
                            }
                            parentFolder.ChildList.Add(newFileNode);
                        }
                        fileJob.SimulateListedEvent(new FileJobInfo_(job), new FileInfo_(info));
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
            ));
    }

        /// <summary>
        /// Puts a new node into the parent's children, but only when that parent's children have
        /// already been listed. Otherwise it returns early and does not raise even the job's
        /// Created event. Any existing child with the same name is removed first and reported as
        /// deleted, and the new node is then reported as created.
        /// </summary>
        private static void DevFileServicePool_Created(IJob job, IFileInfo info)
        {
            EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new ChildListOperation(
            delegate
            {
                lock (_jobs)
                {
                    FileJob_ fileJob;
                    fileJob = _jobs[job.ID];

                    Trace.WriteLine("DevFileServicePool_Created " + job.ID + " " + info.fullPath);
                    IDeviceConnection connection = GetJobDeviceConnection(job);
                    if (connection == null)
                        return;

                    CalleVex.Common.Interfaces.FileService.IFolder_ parentFolder = (CalleVex.Common.Interfaces.FileService.IFolder_)FileService_.GetFileSystemObject(connection, info.parent, true);
                    if (parentFolder == null || parentFolder.IsChildListed == false)
                        return;

                    if (!parentFolder.IsChildListed)
                        return; // no child list, no need to process

                    IFileSystemObject_ newObject = null;

                    // The loop breaks right after Remove, so the list is never enumerated after it
                    // has been modified. At most one match is replaced.
                    foreach (IFileSystemObject_ item in parentFolder.ChildList)
                    {
                        // The comparison ignores case, so "Photo.JPG" replaces an existing
                        // "photo.jpg".
                        if (item.Name.ToUpper() == info.name.ToUpper())
                        {
                            parentFolder.ChildList.Remove(item);
                            FileService_.Instance().SimulateFSObjectDeletedEvent(connection, item.ParentPath, item);
                            break;
                        }
                    }

                    if (info.isDirectory)
                    {
                        newObject = FileService_.CreateDeviceFolderNode(info, connection);
                        ((DeviceFolder_)newObject).Parent = parentFolder;
                    }
                    else
                    {
                        newObject = FileService_.CreateDeviceFileNode(info, connection);
                        ((DeviceFile_)newObject).Parent = parentFolder;
                    }

                    parentFolder.ChildList.Add(newObject);

                    // parent is added on destination connection
                    if (fileJob.DstConnection != null)
                        FileService_.Instance().SimulateFSObjectCreatedEvent(fileJob.DstConnection, parentFolder.FullPath, newObject);
                    else
                        FileService_.Instance().SimulateFSObjectCreatedEvent(fileJob.SrcConnection, parentFolder.FullPath, newObject);

                    fileJob.SimulateCreatedEvent(new FileJobInfo_(job), new FileInfo_(info));
                }
            }
                ));
        }

        /// <summary>
        /// Removes the cached object at path from its parent's ChildList and raises the deleted
        /// events. If the object is not cached, nothing is raised. Any exception inside the try,
        /// including one from a parent that is not an IFolder_, is shown in a message box rather
        /// than propagated.
        /// </summary>
        private static void DevFileServicePool_Deleted(IJob job, string path)
        {
            EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new ChildListOperation(
                delegate
                {
                    lock (_jobs)
                    {
                        FileJob_ fileJob;
                        fileJob = _jobs[job.ID];

                        Trace.WriteLine("DevFileServicePool_Delete " + job.ID + " " + path);
                        IDeviceConnection connection = GetJobDeviceConnection(job);
                        if (connection == null)
                            return;

                        IFileSystemObject_ fileSystemObj = FileService_.GetFileSystemObject(connection, path, true);
                        if (fileSystemObj == null)
                            return;

                        CalleVex.Common.Interfaces.FileService.IFolder_ parentFolder = fileSystemObj.Parent as CalleVex.Common.Interfaces.FileService.IFolder_;
                        try
                        {
                            parentFolder.ChildList.Remove(fileSystemObj);
                            // Reports the removal using the object's ParentPath, read after it has
                            // left the list.
                            FileService_.Instance().SimulateFSObjectDeletedEvent(connection, fileSystemObj.ParentPath, fileSystemObj);
                            fileJob.SimulateDeletedEvent(new FileJobInfo_(job), path);
                        }
                        catch (Exception e1)
                        {
                            MessageBox.Show(e1.Message);
                        }
                    }
                }
                ));
        }

        /// <summary>
        /// Unlike Listed, Created and Deleted, this runs synchronously on the pool's callback
        /// thread. It only renames the cached object. If that object is not cached, the job's
        /// NameChanged event is not raised.
        /// </summary>
        private static void DevFileServicePool_NameChanged(IJob job, string path, string newName)
        {
            FileJob_ fileJob;
            lock (_jobs)
            {
                fileJob = _jobs[job.ID];
                IDeviceConnection connection = GetJobDeviceConnection(job);
                if (connection == null)
                    return;

                IFileSystemObject_ fileSystemObj = FileService_.GetFileSystemObject(connection, path, true);
                if (fileSystemObj == null)
                    return;
                fileSystemObj.Name = newName;
                fileJob.SimulateNameChangedEvent(new FileJobInfo_(job), path, newName);
            }
        }

        /// <summary>
        /// Runs synchronously. It replaces the cached object's FileInfo with a new wrapper, and
        /// gives the job event a separate FileInfo_ instance.
        /// </summary>
        private static void DevFileServicePool_AttributeChanged(IJob job, IFileInfo info)
        {
            FileJob_ fileJob;
            lock (_jobs)
            {
                fileJob = _jobs[job.ID];
                IDeviceConnection connection = GetJobDeviceConnection(job);
                if (connection == null)
                    return;

                IFileSystemObject_ fileSystemObj = FileService_.GetFileSystemObject(connection, info.fullPath, true);
                if (fileSystemObj == null)
                    return;
                fileSystemObj.FileInfo = new FileInfo_(info);
                fileJob.SimulateAttributeChangedEvent(new FileJobInfo_(job), new FileInfo_(info));
            }
        }

        /// <summary>
        /// The progress, start, ready and idle handlers re-raise on the pool's callback thread
        /// without going through the dispatcher.
        /// </summary>
        private static void DevFileServicePool_ProgressChanged(IJob job)
        {
            FileJob_ fileJob;
            lock (_jobs)
            {
                fileJob = _jobs[job.ID];
                fileJob.SimulateProgressChangedEvent(new FileJobInfo_(job));
            }
        }
        private static void DevFileServicePool_JobStart(IJob job)
        {
            FileJob_ fileJob;
            lock (_jobs)
            {
                fileJob = _jobs[job.ID];
                fileJob.SimulateJobStartEvent(new FileJobInfo_(job));
            }
        }
        /// <summary>
        /// Queued on the dispatcher at Normal priority, so it runs after the Listed, Created and
        /// Deleted work queued before it at the same priority. Those handlers therefore still find
        /// the job. After the end event the job is removed, and any later event for this ID throws.
        /// </summary>
        private static void DevFileServicePool_JobEnd(IJob job)
        {
            EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
            new ChildListOperation(
            delegate
            {
                lock (_jobs)
                {
                    FileJob_ fileJob;
                    fileJob = _jobs[job.ID];
                    Trace.WriteLine("JobEnd " + job.ID);
                    fileJob.SimulateJobEndEvent(new FileJobInfo_(job));
                    _jobs.Remove(job.ID);
                }
            }));
        }

        private static void DevFileServicePool_JobReady(IJob job)
        {
            // This is the only handler that reads _jobs without taking the lock.
            FileJob_ fileJob = _jobs[job.ID];
            fileJob.SimulateJobReadyEvent(new FileJobInfo_(job));
        }
        /// <summary>
        /// The idle notice is routed to the FileJob_ of the device's last job, and the device ID is
        /// passed through.
        /// </summary>
        private static void DevFileServicePool_JobIdle(uint deviceID, IJob lastJob)
        {
            FileJob_ fileJob;
            lock (_jobs)
            {
                fileJob = _jobs[lastJob.ID];
                fileJob.SimulateJobIdleEvent(deviceID, new FileJobInfo_(lastJob));
            }
        }


        /// <summary>
        /// Creates the device file service pool and subscribes the handlers above to its events;
        /// device management's connections are watched so that the pool hears of each one opened.
        /// </summary>
        public static void CreatePool()
        {
            // Every pool event, including the sync-listed and sync-acquired events, is wired to
            // the static handlers above.
            _devFileServicePool = new DevFileServicePoolClass();
            _devFileServicePool.Listed += DevFileServicePool_Listed;
            _devFileServicePool.Created += DevFileServicePool_Created;
            _devFileServicePool.Deleted += DevFileServicePool_Deleted;
            _devFileServicePool.NameChanged += DevFileServicePool_NameChanged;
            _devFileServicePool.AttributeChanged += DevFileServicePool_AttributeChanged;
            _devFileServicePool.ProgressChanged += DevFileServicePool_ProgressChanged;
            _devFileServicePool.JobStart += DevFileServicePool_JobStart;
            _devFileServicePool.JobEnd += DevFileServicePool_JobEnd;
            _devFileServicePool.JobReady += DevFileServicePool_JobReady;
            _devFileServicePool.JobIdle += DevFileServicePool_JobIdle;
            _devFileServicePool.SyncListed += _devFileServicePool_SyncListed;
            _devFileServicePool.SyncAcquired += _devFileServicePool_SyncAcquired;
            // Device management is resolved from the service manager. Its connection event feeds
            // Connected, which leads to the pool's NotifyDeviceStatus calls.
            _deviceManagement = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
            _deviceManagement.ConnectionEvent += Connected;
        }

        /// <summary>
        /// The visual must be displayed in a window backed by an HwndSource, since the handler uses
        /// its handle. The handle goes through int and then uint to match the pool's parameter
        /// type.
        /// </summary>
        public static void RegisterEventWindow(System.Windows.Media.Visual visual)
        {
            HwndSource presentationSource = PresentationSource.FromVisual(visual) as HwndSource;
            
            _devFileServicePool.RegisterEventHandler((uint)(int)presentationSource.Handle);
        }

    }
}
