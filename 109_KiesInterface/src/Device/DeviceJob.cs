/*
 * Holds a start callback and three events so callers can run a device job and wait for it. Begin
 * passes the job to the stored delegate, the Simulate methods raise the events on demand, Cancel
 * only sets a flag the running work must check, and End signals JobEndEvent.
 */
using System;
using System.Threading;

namespace Kies.Interface.Device
{
	public class DeviceJob : IDeviceJob
	{
		private BeginFuncDelegate _beginFunc;

		public BeginFuncDelegate BeginFunc
		{
			set
			{
				_beginFunc = value;
			}
		}

		public bool IsCanceled { get; private set; }

		public AutoResetEvent JobEndEvent { get; private set; }

		public string JobTitle { get; set; }

		public string DeviceName { get; set; }

		public event System.EventHandler<JobEventArgs> JobStart;

		public event System.EventHandler<JobEventArgs> JobEnd;

		public event System.EventHandler<JobProgressEventArgs> ProgressChanged;

		public void SimulateJobStartEvent(JobInfo job)
		{
			var jobEventArgs = new JobEventArgs(job);
			// Copying the handler first means a subscriber leaving between the null check and the
			// call cannot cause a null invocation.
			EventHandler<JobEventArgs> jobStart = JobStart;
			if (jobStart != null)
			{
				jobStart(this, jobEventArgs);
			}
		}

		public virtual void SimulateJobEndEvent(JobInfo job)
		{
			var jobEventArgs = new JobEventArgs(job);
			EventHandler<JobEventArgs> jobEnd = JobEnd;
			if (jobEnd != null)
			{
				jobEnd(this, jobEventArgs);
			}
		}

		public void SimulateProgressChangedEvent(JobInfo job, ProgressInfo progressInfo)
		{
			var jobProgressEventArgs = new JobProgressEventArgs(job, progressInfo);
			EventHandler<JobProgressEventArgs> progressChanged = ProgressChanged;
			if (progressChanged != null)
			{
				progressChanged(this, jobProgressEventArgs);
			}
		}

		public virtual void SimulateFilterProgressEvent(JobInfo job, int current)
		{
		}

        public DeviceJob()
        {
            _beginFunc = null;
            IsCanceled = false;
            JobEndEvent = new AutoResetEvent(false);
        }

		public void Begin()
		{
			if (_beginFunc != null)
			{
				_beginFunc(this);
			}
		}

		public virtual void Cancel()
		{
			IsCanceled = true;
		}

		public virtual void End()
		{
			// JobEndEvent is auto-reset, so each End releases one waiting thread and the event
			// then resets itself.
			JobEndEvent.Set();
		}
	}
}
