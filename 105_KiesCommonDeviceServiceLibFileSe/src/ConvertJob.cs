/*
 * Runs a conversion as a child of a file job and reports its progress through a task provider on
 * the plugin host's progress manager. Calls go in this order: construction with the parent,
 * CreateProvider, RegistConvertProvider, progress updates through SimulateFilterProgressEvent,
 * then End, which Cancel also calls. End marks the provider aborted or done depending on
 * IsCanceled, deregisters it, sets JobEnded and then sets the parent's SubJobEndEvent, which
 * FileJob_.CreateSubJob resets when it creates this job. Job end notifications are forwarded to
 * the parent FileJob_.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class ConvertJob : DeviceJob, IConvertJob
    {
        public bool JobEnded { get; set; }
        public IFileJob_ ParentJob { get; set; }

        public ITaskProvider ConvertProvider { get; set; }

        private List<Object> _parameterList = null;
        public List<Object> ParameterList
        {
            get
            {
                if (_parameterList == null)
                    _parameterList = new List<Object>();
                return _parameterList;
            }
        }

        public string ConvertedPath { get; set; }
        /// <summary>
        /// True only while this job and its parent are both uncanceled and End has not run.
        /// ParentJob is dereferenced without a check, so it must be set.
        /// </summary>
        public bool IsValidJob
        {
            get { return ((!this.IsCanceled) && (!ParentJob.IsCanceled) && (!JobEnded)); }
        }

        public ConvertJob(IFileJob_ parent)
            : base()
        {
            ParentJob = parent;
            JobEnded = false;
            ConvertedPath = String.Empty;
            ConvertProvider = null;
        }

        IPluginHost _pluginHost = null;

        /// <summary>
        /// Must run before the register and deregister methods, which do nothing until both the
        /// host and the provider exist. The provider starts at 0 on a 0 to 100 scale, in the
        /// running state.
        /// </summary>
        public void CreateProvider(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
            ConvertProvider = new TaskProvider();
            ConvertProvider.Min = 0;
            ConvertProvider.Max = 100;
            ConvertProvider.Current = 0;
            ConvertProvider.TaskStatus = TaskStatus.Running;
            ConvertProvider.IsDelayRemoved = false;
        }

        public void RegistConvertProvider()
        {
            if (_pluginHost != null && ConvertProvider != null)
                _pluginHost.ProgressManager.RegisterTask(ConvertProvider);
        }

        public void DeRegistConvertProvider()
        {
            if (_pluginHost != null && ConvertProvider != null)
                _pluginHost.ProgressManager.DeRegisterTask(ConvertProvider);
        }

        public override void SimulateFilterProgressEvent(JobInfo job, int current)
        {
            if (ConvertProvider != null)
                ConvertProvider.Current = current;
        }

        public override void SimulateJobEndEvent(JobInfo job)
        {
            if (ParentJob != null)
            {
                (ParentJob as FileJob_).SimulateJobEndEvent(job);
            }
        }

        /// <summary>
        /// The IsCanceled guard makes a second Cancel a no-op, so End runs only once from this
        /// path.
        /// </summary>
        public override void Cancel()
        {
            if (!this.IsCanceled)
            {
                base.Cancel();
                this.End();
            }
        }

        public override void End()
        {
            if (ConvertProvider != null)
            {
                if (this.IsCanceled)
                {
                    ConvertProvider.TaskStatus = TaskStatus.Aborted;
                    ConvertProvider.IsDelayRemoved = false;
                    ConvertProvider.Abort();
                }
                else
                {
                    ConvertProvider.TaskStatus = TaskStatus.Done;
                    ConvertProvider.IsDelayRemoved = false;
                    ConvertProvider.Complete();
                }

                DeRegistConvertProvider();
            }

            base.End();

            // JobEnded is set before the parent is signalled, so a thread released by
            // SubJobEndEvent already sees this job as ended.
            JobEnded = true;

            if (ParentJob != null)
            {
                this.ParentJob.SubJobEndEvent.Set();
            }
        }
    }   // End of class ConvertJob
}
