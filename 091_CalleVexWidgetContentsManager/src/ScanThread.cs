/*
 * Runs a ScanWorker's BackgoundScan on its own background STA thread and passes the worker's
 * progress and completion events on to this class's subscribers. Suspend, Resume, Abort, Stop and
 * Kill only set flags on the current worker, and Resume and Abort also signal its WaitEvent. Join
 * waits briefly for the thread and aborts it if it has not ended.
 */
using System.Linq;
using System.Threading;
using CalleVex.Media;
using CalleVex.Common.Util;
using System.Web;

namespace CalleVex.Widget.ContentsManager
{
    class ScanThread
    {
        private ScanWorker _scanWorker = null;
        private Thread _threadHandleScan = null;

        public event ScanCompleteEventHandler _scanCompleteEvent;
        public event ProgressChangeEventHandler _progressEvent;

        /// <summary>
        /// Each call creates a new worker. The apartment state has to be set before Start, and the
        /// scan settings reach the worker as the thread start argument.
        /// </summary>
        public void ScanStart(ScanSetting scanInfo)
        {
            _scanWorker = new ScanWorker();
            _scanWorker._scanCompleteEvent += new ScanCompleteEventHandler(ScanWorkerCompleteEvent);
            _scanWorker._progressEvent += new ProgressChangeEventHandler(ScanWorkerProgressEvent);

            _threadHandleScan = new Thread(_scanWorker.BackgoundScan);
            _threadHandleScan.IsBackground = true;
            _threadHandleScan.SetApartmentState(ApartmentState.STA);
            _threadHandleScan.Start(scanInfo);
        }

        private void ScanWorkerProgressEvent(int current, int total, string fileName, string msg, EMediaType type)
        {
            if (_progressEvent != null)
                _progressEvent(current, total, fileName, msg, type);
        }

        /// <summary>
        /// Subscribers are notified first. When this runs on the scan thread itself, Abort raises
        /// ThreadAbortException right there and ends that thread's call stack.
        /// </summary>
        private void ScanWorkerCompleteEvent(ScanResult scanResult)
        {
            if (_scanCompleteEvent != null)
            {
                _scanCompleteEvent(scanResult);
            }

            if (_threadHandleScan != null && _threadHandleScan == Thread.CurrentThread)
            {
                _threadHandleScan.Abort();
                _threadHandleScan = null;
            }
        }

        public void Suspend()
        {
            if (this._scanWorker != null)
            {
                _scanWorker.IsSuspend = true;
            }
        }

        /// <summary>
        /// Clearing IsCancel and setting WaitEvent lets a worker waiting on the event continue.
        /// </summary>
        public void Resume()
        {
            if (this._scanWorker != null)
            {
                _scanWorker.IsSuspend = false;
                _scanWorker.IsCancel = false;
                _scanWorker.WaitEvent.Set();
            }
        }

        /// <summary>
        /// The event is signalled so a suspended worker wakes up and can see IsCancel.
        /// </summary>
        public void Abort()
        {
            if (this._scanWorker != null)
            {
                _scanWorker.IsCancel = true;
                _scanWorker.WaitEvent.Set();
            }
        }

        /// <summary>
        /// Handlers are detached before IsStop is set, so no later progress or completion reaches
        /// subscribers; Kill sets the same flag but keeps them attached.
        /// </summary>
        public void Stop()
        {
            if (this._scanWorker != null)
            {
                _scanWorker._progressEvent -= ScanWorkerProgressEvent;
                _scanWorker._scanCompleteEvent -= ScanWorkerCompleteEvent;
                _scanWorker.IsStop = true;
            }
        }

        /// <summary>
        /// Waits up to 1000 ms; on timeout the thread is aborted. In both cases the reference is
        /// cleared.
        /// </summary>
        public void Join()
        {
            if (_threadHandleScan != null)
            {
                if (_threadHandleScan.Join(1000))
                {
                    OBRARENLogger.Log("[CTM] ScanThread Join Success");
                    _threadHandleScan = null;
                }
                else
                {
                    OBRARENLogger.Log("[CTM] ScanThread Join Fail");
                    _threadHandleScan.Abort();
                    _threadHandleScan = null;
                }

                
            }
        }

        public void Kill()
        {
            if (this._scanWorker != null)
            {
                _scanWorker.IsStop = true;
            }
        }
    }
}
