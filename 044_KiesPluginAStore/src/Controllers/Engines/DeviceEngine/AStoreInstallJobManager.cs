using System;
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    /// <summary>
    /// One application to put on the phone: its package and licence files, its kind, id and
    /// version, how far its transfer and install have come, and how many device callbacks are
    /// still awaited for it.
    /// </summary>
    public class AStoreInstallJob
    {
        public string AppPath { get; set; }
        public string LicensePath { get; set; }
        public AStoreApplType Type { get; set; }
        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public AStoreInstallStatus Status { get; set; }
        public int CallbackCount { get; set; }
    }

    /// <summary>
    /// The device engine's install queue: DoInstall pushes a job, Pop(true) takes the queue head
    /// as the current job that every later step reads, Pop() drops the queue head, and
    /// ClearCurrentJob ends the current one.
    /// </summary>
    public class AStoreInstallJobManager : IDisposable
    {
        private readonly Queue<AStoreInstallJob> _jobs = new Queue<AStoreInstallJob>();
        private AStoreInstallJob _currentJob;

        public void Push(string appPath, string licensePath, AStoreApplType type, string appId, string appVersion)
        {
            _jobs.Enqueue(new AStoreInstallJob
            {
                AppPath = appPath,
                LicensePath = licensePath,
                Type = type,
                AppId = appId,
                AppVersion = appVersion,
                Status = AStoreInstallStatus.Sideloading
            });
        }

        public void Pop()
        {
            Pop(false);
        }

        public void Pop(bool setCurrent)
        {
            AStoreInstallJob head = _jobs.Count > 0 ? _jobs.Dequeue() : null;
            if (setCurrent)
            {
                _currentJob = head;
            }
        }

        public int GetJobCount()
        {
            return _jobs.Count;
        }

        public AStoreInstallJob GetCurrentJob()
        {
            return _currentJob;
        }

        public void ClearCurrentJob()
        {
            _currentJob = null;
        }

        public AStoreInstallStatus GetCurrentJobStatus()
        {
            return _currentJob.Status;
        }

        public void SetCurrentJobStatus(AStoreInstallStatus status)
        {
            _currentJob.Status = status;
        }

        public string GetCurrentJobAppPath()
        {
            return _currentJob.AppPath;
        }

        public string GetCurrentJobLicensePath()
        {
            return _currentJob.LicensePath;
        }

        public void SetCurrentJobLicensePath(string licensePath)
        {
            _currentJob.LicensePath = licensePath;
        }

        public string GetCurrentJobAppId()
        {
            return _currentJob.AppId;
        }

        public AStoreApplType GetCurrentJobType()
        {
            return _currentJob.Type;
        }

        public void IncreaseCallbackCount()
        {
            _currentJob.CallbackCount++;
        }

        public void DecreaseCallbackCount()
        {
            _currentJob.CallbackCount--;
        }

        public void Dispose()
        {
            _jobs.Clear();
            _currentJob = null;
        }
    }
}
