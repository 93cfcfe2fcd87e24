using System;
using Kies.Interface.Device;
using Kies.Plugin.SyncProviderLib;
using Kies.Locale.Resources;
using DeviceHost.Pims;
using DeviceHost;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Contact sync: the view model is re-read from _deviceHostVM.syncvm_phonebook on every
    /// InitSyncJob call, so this property tracks whatever the host currently holds.
    /// </summary>
    public class ContactSyncBatchService : SyncBatchService
    {
        public SyncVM_Common syncvm_phonebook
        {
            get;
            set;
        }

        public ContactSyncBatchService()
        {
            this.Type = BatchServiceType.ContactSync;
        }
        /// <summary>
        /// Each call replaces syncvm_phonebook._SyncJob with a new job, so anything still holding
        /// the earlier job keeps a separate instance.
        /// </summary>
        public override SyncJob InitSyncJob()
        {
            syncvm_phonebook = _deviceHostVM.syncvm_phonebook;

            // The job is created on the view model first so that the following lines configure the
            // same instance that is later stored in _syncJob.
            syncvm_phonebook._SyncJob = new SyncJob();
            syncvm_phonebook._SyncJob.BeginFunc = _deviceHostVM.ContactSyncStart;

            // The provider comes from the view model's own _taskProvider, whereas the media
            // services take theirs from _deviceHostVM.
            syncvm_phonebook._SyncJob.provider = syncvm_phonebook._taskProvider;

            // The format string receives the device name and the contact label as its two
            // arguments.
            syncvm_phonebook._SyncJob.JobTitle = string.Format(Res.MSG_PIMSSyncStatus1, DeviceHost.DeviceHelper.DeviceName, Res.MNU_Contact);
            syncvm_phonebook._SyncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            // Routes this job's completion to the base class's _SyncJob_JobEnd handler.
            syncvm_phonebook._SyncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);

            // Storing the same job in _syncJob keeps it reachable from both the service and the
            // view model.
            _syncJob = syncvm_phonebook._SyncJob;
            return _syncJob;
        }
    }

    /// <summary>
    /// Same steps as the contact service, using syncvm_schedule, CalendarSyncStart and
    /// Res.MNU_Calendar.
    /// </summary>
    public class CalendarSyncBatchService : SyncBatchService
    {
        public SyncVM_Common syncvm_schedule
        {
            get;
            set;
        }

        public CalendarSyncBatchService()
        {
            this.Type = BatchServiceType.CalendarSync;
        }
        public override SyncJob InitSyncJob()
        {
            syncvm_schedule = _deviceHostVM.syncvm_schedule;

            syncvm_schedule._SyncJob = new SyncJob();
            syncvm_schedule._SyncJob.BeginFunc = _deviceHostVM.CalendarSyncStart;

            syncvm_schedule._SyncJob.provider = syncvm_schedule._taskProvider;

            syncvm_schedule._SyncJob.JobTitle = string.Format(Res.MSG_PIMSSyncStatus1, DeviceHost.DeviceHelper.DeviceName, Res.MNU_Calendar);
            syncvm_schedule._SyncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            syncvm_schedule._SyncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);

            _syncJob = syncvm_schedule._SyncJob;
            return _syncJob;
        }
    }

    public class TodoSyncBatchService : SyncBatchService
    {
        public SyncVM_Common syncvm_Task
        {
            get;
            set;
        }

        public TodoSyncBatchService()
        {
            this.Type = BatchServiceType.TodoSync;
        }
        public override SyncJob InitSyncJob()
        {
            syncvm_Task = _deviceHostVM.syncvm_Task;

            syncvm_Task._SyncJob = new SyncJob();
            syncvm_Task._SyncJob.BeginFunc = _deviceHostVM.TodoSyncStart;

            syncvm_Task._SyncJob.provider = syncvm_Task._taskProvider;

            syncvm_Task._SyncJob.JobTitle = string.Format(Res.MSG_PIMSSyncStatus1, DeviceHost.DeviceHelper.DeviceName, Res.MNU_TodoString);
            syncvm_Task._SyncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            syncvm_Task._SyncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);

            _syncJob = syncvm_Task._SyncJob;
            return _syncJob;
        }
    }

    /// <summary>
    /// Same steps as the contact service, using syncvm_memo, MemoSyncStart and Res.MNU_Memo.
    /// </summary>
    public class MemoSyncBatchService : SyncBatchService
    {
        public SyncVM_Common syncvm_memo
        {
            get;
            set;
        }

        public MemoSyncBatchService()
        {
            this.Type = BatchServiceType.MemoSync;
        }
        public override SyncJob InitSyncJob()
        {
            syncvm_memo = _deviceHostVM.syncvm_memo;

            syncvm_memo._SyncJob = new SyncJob();
            syncvm_memo._SyncJob.BeginFunc = _deviceHostVM.MemoSyncStart;

            syncvm_memo._SyncJob.provider = syncvm_memo._taskProvider;

            syncvm_memo._SyncJob.JobTitle = string.Format(Res.MSG_PIMSSyncStatus1, DeviceHost.DeviceHelper.DeviceName, Res.MNU_Memo);
            syncvm_memo._SyncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            syncvm_memo._SyncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);

            _syncJob = syncvm_memo._SyncJob;
            return _syncJob;
        }
    }

    /// <summary>
    /// Music sync builds its job only in _syncJob. It uses MusicSyncStart as the start callback and
    /// musicTaskProvider as the provider, with a title from Res.MSG_SyncMusicDevice formatted with
    /// the device name alone.
    /// </summary>
    public class MusicSyncBatchService : SyncBatchService
    {

        public MusicSyncBatchService()
        {
            this.Type = BatchServiceType.MusicSync;
        }

        public override SyncJob InitSyncJob()
        {
            // Assigning _syncJob first lets the following lines configure the same instance that
            // is returned.
            _syncJob = new SyncJob();
            this._syncJob.BeginFunc = this._deviceHostVM.MusicSyncStart;
            _syncJob.JobTitle = string.Format(Res.MSG_SyncMusicDevice, DeviceHost.DeviceHelper.DeviceName);

            _syncJob.provider = _deviceHostVM.musicTaskProvider;
            _syncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            _syncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);
            
            return _syncJob;
        }
    }

    /// <summary>
    /// Photo sync follows the music pattern, with PhotoSyncStart, photoTaskProvider and
    /// Res.MSG_SyncPhotoDevice.
    /// </summary>
    public class PhotoSyncBatchService : SyncBatchService
    {
        public SyncJob MusicJob
        {
            get;
            set;
        }
        public PhotoSyncBatchService()
        {
            this.Type = BatchServiceType.PhotoSync;
        }

        public override SyncJob InitSyncJob()
        {
            _syncJob = new SyncJob();
            this._syncJob.BeginFunc = this._deviceHostVM.PhotoSyncStart;
            _syncJob.JobTitle = string.Format(Res.MSG_SyncPhotoDevice, DeviceHost.DeviceHelper.DeviceName);

            _syncJob.provider = _deviceHostVM.photoTaskProvider;
            _syncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            _syncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);
            
            return _syncJob;
        }
    }

    /// <summary>
    /// Video sync follows the music pattern, with VideoSyncStart, videoTaskProvider and
    /// Res.MSG_SyncVideoDevice.
    /// </summary>
    public class VideoSyncBatchService : SyncBatchService
    {

        public VideoSyncBatchService()
        {
            this.Type = BatchServiceType.VideoSync;
        }

        public override SyncJob InitSyncJob()
        {
            _syncJob = new SyncJob();
            this._syncJob.BeginFunc = this._deviceHostVM.VideoSyncStart;
            _syncJob.JobTitle = string.Format(Res.MSG_SyncVideoDevice, DeviceHost.DeviceHelper.DeviceName);

            _syncJob.provider = _deviceHostVM.videoTaskProvider;
            _syncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            _syncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);
            
            return _syncJob;
        }
    }

    /// <summary>
    /// Podcast sync follows the music pattern, with PodcastSyncStart, podcastTaskProvider and
    /// Res.MSG_SyncPodcastDevice.
    /// </summary>
    public class PodCastSyncBatchService : SyncBatchService
    {

        public PodCastSyncBatchService()
        {
            this.Type = BatchServiceType.PodCastSync;
        }

        public override SyncJob InitSyncJob()
        {
            _syncJob = new SyncJob();
            this._syncJob.BeginFunc = this._deviceHostVM.PodcastSyncStart;
            _syncJob.JobTitle = string.Format(Res.MSG_SyncPodcastDevice, DeviceHost.DeviceHelper.DeviceName);

            _syncJob.provider = _deviceHostVM.podcastTaskProvider;
            _syncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            _syncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);
            return _syncJob;
        }
    }

    /// <summary>
    /// Ebook sync follows the music pattern, with EbookSyncStart, ebookTaskProvider and
    /// Res.MSG_SyncEbookDevice.
    /// </summary>
    public class EbookSyncBatchService : SyncBatchService
    {

        public EbookSyncBatchService()
        {
            this.Type = BatchServiceType.EbookSync;
        }

        /// <summary>
        /// Each call creates a new job and a new JobEnd subscription on it, replacing the reference
        /// in _syncJob.
        /// </summary>
        public override SyncJob InitSyncJob()
        {
            _syncJob = new SyncJob();
            this._syncJob.BeginFunc = this._deviceHostVM.EbookSyncStart;
            _syncJob.JobTitle = string.Format(Res.MSG_SyncEbookDevice, DeviceHost.DeviceHelper.DeviceName);

            _syncJob.provider = _deviceHostVM.ebookTaskProvider;
            _syncJob.DeviceName = DeviceHost.DeviceHelper.DeviceName;

            _syncJob.JobEnd += new EventHandler<JobEventArgs>(_SyncJob_JobEnd);
            
            return _syncJob;
        }
    }
}
