/*
 * Defines the payloads passed to device job, progress, serial search, connection and working-state
 * event handlers. JobInfo holds a job's state, error and texts and is fixed once built, since its
 * setters are private. JobProgressEventArgs adds a ProgressInfo to JobEventArgs, so handlers
 * written for plain job events can also take progress events. The other argument types expose
 * public fields that any handler can change after the event is raised.
 */
using System;
using System.Collections.Generic;

namespace Kies.Interface.Device
{
    public class JobInfo
    {
        #region prop
        public DeviceJobState State { get; private set; }
        public DeviceJobError Error { get; private set; }
        public string ErrorMessage { get; private set; }
        public string Description { get; private set; }
        public uint CRMError { get; private set; }
        public string CRMErrorMessage { get; private set; }
        #endregion prop

        #region ctor
        /// <summary>
        /// Stores every value exactly as given; no argument is checked, so null texts stay null.
        /// </summary>
        public JobInfo(DeviceJobState state, DeviceJobError error, string errorMessage, string description, uint crmError, string crmErrorMessage)
        {
            this.State = state;
            this.Error = error;
            this.ErrorMessage = errorMessage;
            this.Description = description;
            this.CRMError = crmError;
            this.CRMErrorMessage = crmErrorMessage;
        }

        /// <summary>
        /// A state and error with no message, description or CRM error.
        /// </summary>
        public JobInfo(DeviceJobState state, DeviceJobError error)
            : this(state, error, string.Empty, string.Empty, 0, string.Empty)
        {
        }
        #endregion ctor
    }

    /// <summary>
    /// Current and Max are stored as given, with no range check between them; any ratio is left to
    /// the reader of the event.
    /// </summary>
    public class ProgressInfo
    {
        #region prop
        public double Current { get; private set; }
        public double Max { get; private set; }
        #endregion prop

        #region ctor
        public ProgressInfo(double current, double max)
        {
            this.Current = current;
            this.Max = max;
        }
        #endregion ctor
    }

    public class JobEventArgs : EventArgs
    {
        public JobInfo JobInfo { get; private set; }

        #region ctor
        public JobEventArgs(JobInfo jobInfo)
        {
            this.JobInfo = jobInfo;
        }
        #endregion ctor
    }
    /// <summary>
    /// Derives from JobEventArgs so the job state and error travel together with each progress
    /// value.
    /// </summary>
    public class JobProgressEventArgs : JobEventArgs
    {
        public ProgressInfo ProgressInfo { get; private set; }

        #region ctor
        public JobProgressEventArgs(JobInfo jobInfo, ProgressInfo progressInfo)
            : base(jobInfo)
        {
            this.ProgressInfo = progressInfo;
        }
        #endregion ctor
    }

    public class SerialSearchEventArgs : EventArgs
    {
        #region filed
        public string hwid;
        public string state;
        #endregion

        #region ctro

        public SerialSearchEventArgs(string hwid, string state)
        {
            this.hwid = hwid;
            this.state = state;
        }
        #endregion ctor
    }

    /// <summary>
    /// ErrorCode and EventStringMessage are set only by the constructor, while CanClose and
    /// fromWidgets are filled in or changed afterwards.
    /// </summary>
    public class DeviceConnectionEventArgs : EventArgs
    {
        #region member
        public string EventStringMessage;
        /// <summary>
        /// Starts as true, so a handler that does not touch it leaves the value true.
        /// </summary>
        public bool CanClose = true;
        #endregion member

        #region regacy
        public DeviceConnectionErrorCode ErrorCode;
        #region ctro

        public DeviceConnectionEventArgs(DeviceConnectionErrorCode errorCode, string Message)
        {
            this.ErrorCode = errorCode;
            this.EventStringMessage = Message;
        }
        #endregion ctor
        #endregion regacy

        #region added in 2013/9/5
        /// <summary>
        /// Set to an empty list when the object is built, so handlers can add to it at once without
        /// a null check.
        /// </summary>
        public List<string> fromWidgets = new List<string>();
        #endregion 
    }

    public class DeviceWorkingEventArgs : EventArgs
    {
        public string DeviceStateMsg;
        public bool IsWorking;

        public DeviceWorkingEventArgs(string msg, bool working)
        {
            IsWorking = working;
            DeviceStateMsg = msg;
        }
    }
}
