/*
 * Drives one personal-data tab (contacts, schedules, memos and similar): the view model picks a
 * current IService from a ServiceProvider, reacts to its state callbacks and turns user requests
 * into queued PimsTask objects. Import, ExportToDevice, ExportToFile, ConvertFile and
 * RequestLoadData add Load, MergeTo, Save or Custom tasks to the nested PimsTaskManager and call
 * Start, which enqueues jobs on a device job queue or posts work to the WPF dispatcher. Each job
 * executes the task at the head of the queue, which finishes at once or when OnStateChangedHandler
 * calls ProgressClose. End hands the head's _dataToSave to the next task through a shared result
 * field, and CancelAll drains the queue.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Calendar;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.SyncProviderLib;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using TaskStatus = Kies.Interface.MainUI.TaskStatus;
using Trace = System.Diagnostics.Trace;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Abstract base for the tab view models. Subclasses supply RefreshContent, Merge, GetFilter
    /// and CreateLocalService. The class passes itself to its task manager as the
    /// IShowLoadingMessage target, so the manager switches ShowLoadingAnimation, ShowMessage and
    /// ShowProgressPercentage on and off as batches start and end.
    /// </summary>
    public abstract class PimsWorkspaceViewModel : ViewModelBase, IShowLoadingMessage, IShowLoadingAnimation
    {
        public enum PimsViewType
        {
            None,
            GuideView,
            ContentView,
            PasswordView
        };

        public enum ModeType
        {
            None,
            Normal,
            EasyStart,
            UnitTest
        }

        public delegate bool ServiceLoadedHandler();

        /// <summary>
        /// An ordered task queue. Index 0 is always the task being executed: End removes it from
        /// the front, and CancelAll empties the collection from the back. Because it is an
        /// ObservableCollection, bound views see each add and remove. Start and End both lock on
        /// the collection itself, so they do not interleave with each other.
        /// </summary>
        public class PimsTaskManager : ObservableCollection<PimsTask>
        {
            /// <summary>
            /// Passed as the sender of EndAllTasksEvent, with a null EventArgs argument. TestType
            /// carries the text of the contact action last chosen by CRMInfoSetting.
            /// </summary>
            public class TaskResult
            {
                public string TestType
                {
                    get;
                    set;
                }
                public bool IsSuccess
                {
                    get;
                    set;
                }
                public string ErrMessage
                {
                    get;
                    set;
                }

                public TaskResult()
                    : this(null, false, null)
                {
                }

                public TaskResult(string testType, bool isSuccessed, string errMessage)
                {
                    TestType = testType;
                    IsSuccess = isSuccessed;
                    ErrMessage = errMessage;
                }
            }

            /// <summary>
            /// Raised with a finished task's actor service, so a listener can release that service.
            /// CancelAll raises it for every task it removes; End raises it only once the queue
            /// empties.
            /// </summary>
            public delegate void ServiceDisposeEventHandler(IService service);

            /// <summary>
            /// Raised once per accepted Start call, before any task is enqueued, with a null sender
            /// and null arguments.
            /// </summary>
            public event EventHandler StartAllTasksEvent;

            public event EventHandler EndAllTasksEvent;

            public event ServiceDisposeEventHandler ServiceDisposeEvent;

            /// <summary>
            /// Type name of the head task, captured by StartTimer and used only to label the timing
            /// log lines.
            /// </summary>
            private string CurrentTaskName = string.Empty;

            /// <summary>
            /// Method found two stack frames above StartTimer when the batch timer first started.
            /// It labels every timing line of the batch.
            /// </summary>
            private string TaskManagerStartFuncName = string.Empty;

            /// <summary>
            /// Measures the whole batch. StartTimer starts it only when it is not already running,
            /// and EndTimer stops it once the queue is empty.
            /// </summary>
            private Stopwatch TaskManagerTimer = new Stopwatch();

            /// <summary>
            /// Marker meaning _wholeCount must be captured again at the next Start.
            /// CallEndAllTaskEvent restores it after every batch.
            /// </summary>
            private const int WHOLECOUNT_INVALID = -1;

            private IDeviceHelper _deviceHelper;

            private IProgressManager _progressManager;

            private IShowLoadingMessage _animationShowTarget;

            /// <summary>
            /// Task count at the moment a batch started, so UpdateProgress can turn per-task
            /// progress into an overall percentage for the display task. Tasks added after Start do
            /// not change it until the next batch.
            /// </summary>
            private int _wholeCount = -1;

            /// <summary>
            /// True when the manager was created with a device helper. It selects the device branch
            /// of Start, and it makes EnqueJob report failure rather than success when no helper is
            /// available.
            /// </summary>
            private bool _isDeviceTaskManager = true;

            /// <summary>
            /// Output handed from one task to the next. End stores the finished task's _dataToSave
            /// here, and ExcuteTask passes it to the next Execute. It is cleared when the queue
            /// becomes empty.
            /// </summary>
            private object result;

            /// <summary>
            /// Per-task stopwatch, replaced with a new instance each time StartTimer runs for a
            /// head task.
            /// </summary>
            private Stopwatch TaskTimer;

            /// <summary>
            /// Set by Start(bool). When true, the device branch of Start registers no tasks with
            /// the progress manager.
            /// </summary>
            public bool IsForMDG;

            /// <summary>
            /// Copied onto every task by the first two branches of Start, so tasks can skip message
            /// boxes. ExportToFile copies the workspace flag here before starting.
            /// </summary>
            public bool IsInBATTest;

            /// <summary>
            /// Together with taskDS, remembers a calendar task data store that a Load removed from
            /// its device service. RestoreTaskDS uses them to add the store back when a later Save
            /// of the same batch ends.
            /// </summary>
            private bool IsSubtractTaskDS;

            public PimsDeviceDataStoreBase<CalendarItems> taskDS;

            /// <summary>
            /// Copied onto each task by the first two branches of Start.
            /// </summary>
            public bool IsWifiAutoBackup;

            /// <summary>
            /// When true, the device branch of Start leaves device Load tasks of non-EasyStart
            /// workspaces out of the progress manager, unless the task forces its progress to show.
            /// SetTaskManager always passes true.
            /// </summary>
            private bool _hideNonEasyStartLoadTaskProgress;

            /// <summary>
            /// Optional umbrella task shown by the progress manager instead of the individual
            /// tasks. While it is set, UpdateProgress reports overall progress on it, and End or
            /// CancelAll finalise it and set it back to null.
            /// </summary>
            private PimsWorkspaceViewModel.PimsTaskForDisplay _displayTask;
            /// <summary>
            /// Category and actions worked out by CRMInfoSetting at Start and reported through
            /// _CRMManager by SendCRMInfo when the batch ends. They are not cleared between
            /// batches.
            /// </summary>
            private CRM_Category _crmCategory;
            private SyncAction _syncAction;
            private DContactAction _contactAction;
            private ICRMManager _CRMManager;

            /// <summary>
            /// Only stores its collaborators; nothing is queued or timed until tasks are added and
            /// Start is called.
            /// </summary>
            public PimsTaskManager(IDeviceHelper deviceHelper, IProgressManager progressMgr, IShowLoadingMessage animationShowTarget, bool hideNonEasyStartLoadTaskProgress, bool isDevice)
            {
                _deviceHelper = deviceHelper;
                _progressManager = progressMgr;
                _animationShowTarget = animationShowTarget;
                _hideNonEasyStartLoadTaskProgress = hideNonEasyStartLoadTaskProgress;
                _isDeviceTaskManager = isDevice;
            }

            /// <summary>
            /// Called by ExcuteTask before each head task runs. The first call of a batch starts
            /// the batch timer and records the caller from frame 2 of the stack; frame 0 is this
            /// method and frame 1 is ExcuteTask. Every call then starts a fresh stopwatch for the
            /// current head task.
            /// </summary>
            private void StartTimer()
            {
                if (!TaskManagerTimer.IsRunning)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    StackFrame frame = stackTrace.GetFrames()[2];

                    this.TaskManagerStartFuncName = frame.GetMethod().ToString();

                    string msg = string.Format("[KIES] TaskManager(From :{0}) Start ", this.TaskManagerStartFuncName);

                    OBRARENLogger.Log(msg);

                    TaskManagerTimer.Start();
                }
                // With an empty queue no per-task stopwatch is created, and EndTimer skips its
                // per-task line.
                if (this.Count > 0)
                {
                    this.CurrentTaskName = this[0].GetType().Name;

                    string msg = string.Format("[KIES] TaskManager(From :{0}) : {1} : start", this.TaskManagerStartFuncName, this.CurrentTaskName);

                    OBRARENLogger.Log(msg);
                    TaskTimer = new Stopwatch();
                    TaskTimer.Start();
                }
            }
            /// <summary>
            /// Called by End after the head is removed and by CancelAll after the queue is drained.
            /// It logs the elapsed time of the last task timed. Once the queue is empty, it stops
            /// the batch timer and logs the batch total together with the success flag.
            /// </summary>
            private void EndTimer(bool isSuccessed)
            {
                if (TaskTimer != null)
                {
                    TaskTimer.Stop();
                    string msg = string.Format("[KIES] TaskManager(From :{0}) : {1} : End : {2} Milliseconds : 정상종료?: {3}", this.TaskManagerStartFuncName, this.CurrentTaskName, TaskTimer.ElapsedMilliseconds, isSuccessed);
                    OBRARENLogger.Log(msg);
                }

                if (this.Count == 0)
                {
                    TaskManagerTimer.Stop();

                    string msg = string.Format("[KIES] TaskManager(From :{0})가 끝나는데 걸린시간 : {1}  Milliseconds : 정상종료?: {2}", this.TaskManagerStartFuncName, this.TaskManagerTimer.ElapsedMilliseconds, isSuccessed);
                    OBRARENLogger.Log(msg);
                }
            }

            /// <summary>
            /// Sets IsForMDG before starting, so the device branch registers no progress entries
            /// for this batch.
            /// </summary>
            public bool Start(bool IsForMDG)
            {
                this.IsForMDG = IsForMDG;
                return this.Start();
            }
            /// <summary>
            /// True while an umbrella display task is attached.
            /// </summary>
            bool _useDisplayTask
            {
                get
                {
                    return _displayTask != null;
                }
            }
            /// <summary>
            /// Guards Start against a second concurrent batch. CallEndAllTaskEvent clears it, and
            /// the DataSaved handler clears it by hand to restart a queue that still holds tasks.
            /// </summary>
            public bool IsStarted { get; set; }
            /// <summary>
            /// Attaches the umbrella task before starting. The display task is registered only if a
            /// progress manager exists, and End or CancelAll drop it again.
            /// </summary>
            public bool Start(PimsWorkspaceViewModel.PimsTaskForDisplay displayTask)
            {
                _displayTask = displayTask;

                return Start();
            }
            /// <summary>
            /// Returns false without doing anything on an empty queue or while a batch is running.
            /// Otherwise it enqueues one job per task that is not yet enqueued. Each job's
            /// BeginFunc is ExcuteTask, which always runs the current head rather than the task the
            /// job was built for, so the jobs only need to run in order. The return value is the
            /// outcome of the last enqueue attempted; when it is false, every task is cancelled as
            /// a failure before returning.
            /// </summary>
            public bool Start()
            {
                if (Count == 0)
                    return false;
                if (IsStarted)
                    return false;

                IsStarted = true;

                // Captured only when invalid, so a restart after IsStarted was cleared by hand
                // (the DataSaved path) keeps the batch's original total.
                if (_wholeCount == WHOLECOUNT_INVALID)
                    _wholeCount = this.Count;

                if (StartAllTasksEvent != null)
                    StartAllTasksEvent(null, null);

                // Stays false unless at least one enqueue is attempted and the last attempted one
                // succeeds.
                bool lastEnqueSucceed = false;
                // Iterating a snapshot means the loops are not broken by tasks added or removed
                // while enqueuing. An InvalidOperationException is still caught below and treated
                // as a failed enqueue.
                lock (this)
                {
                    PimsTask[] tempArray = new PimsTask[this.Count];
                    this.CopyTo(tempArray, 0);

                    try
                    {
                        // Worked out from the head task before anything is enqueued. An exception
                        // here lands in the general catch and aborts every task.
                        CRMInfoSetting();
                        // Display-task branch: only the umbrella appears in the progress manager.
                        // Enqueuing stops at the first job the queue refuses, leaving later tasks
                        // unenqueued.
                        if (_useDisplayTask && _progressManager != null)
                        {
                            _progressManager.RegisterTask(_displayTask);

                            foreach (PimsTask t in tempArray)
                            {
                                t.IsInBATTest = this.IsInBATTest;
                                t.IsWifiAutoBackup = this.IsWifiAutoBackup;
                                // IsTaskEnqueued keeps a task that already owns a job from getting
                                // a second one when Start runs again for the same queue.
                                if (t.IsTaskEnqueued)
                                    continue;

                                lastEnqueSucceed = EnqueJob(t);
                                if (!lastEnqueSucceed)
                                    break;

                                t.IsTaskEnqueued = true;
                            }
                        }
                        else if (_isDeviceTaskManager)
                        {
                            foreach (PimsTask t in tempArray)
                            {
                                t.IsInBATTest = this.IsInBATTest;
                                t.IsWifiAutoBackup = this.IsWifiAutoBackup;
                                if (t.IsTaskEnqueued)
                                    continue;

                                // Progress rules for the device branch. Nothing is registered for
                                // MDG batches, for custom tasks (including MergeTo), or when there
                                // is no progress manager. With the hide flag set, a Load task
                                // shows only when forced, when its workspace is in EasyStart mode,
                                // or when its actor service is not a device. For example, a device
                                // Load of a normal tab stays hidden, while a local file Load
                                // shows. All other task types always show.
                                if (!IsForMDG && !(t is PimsTaskCustom) && _progressManager != null)
                                {
                                    if (_hideNonEasyStartLoadTaskProgress)
                                    {
                                        if (t is PimsTaskLoad)
                                        {
                                            if (t.IsForceShowProgress)
                                                _progressManager.RegisterTask(t);
                                            else
                                            {
                                                if (t.IsEasyStartMode)
                                                    _progressManager.RegisterTask(t);
                                                else if (!t.IsDeviceTask)
                                                    _progressManager.RegisterTask(t);
                                            }
                                        }
                                        else
                                        {
                                            _progressManager.RegisterTask(t);
                                        }
                                    }
                                    else
                                    {
                                        _progressManager.RegisterTask(t);
                                    }
                                }

                                lastEnqueSucceed = EnqueJob(t);
                                if (!lastEnqueSucceed)
                                    break;

                                t.IsTaskEnqueued = true;

                            }
                        }
                        else
                        {
                            // Non-device manager whose head task carries its own device helper:
                            // every task is enqueued through that helper. A refused job does not
                            // stop the loop, and only the last attempt decides the return value.
                            if (this[0].TaskDeviceHelper != null)
                            {
                                foreach (var t in tempArray)
                                {
                                    if (t.IsTaskEnqueued)
                                        continue;

                                    if (!(t is PimsTaskCustom) && _progressManager != null)
                                        _progressManager.RegisterTask(t);

                                    lastEnqueSucceed = EnqueJob(t, this[0].TaskDeviceHelper);
                                    if (lastEnqueSucceed)
                                        t.IsTaskEnqueued = true;
                                }
                            }
                            else
                            {
                                // With no helper at all, only the head task is registered and its
                                // execution is posted straight to the dispatcher, and the call
                                // reports success at once. If the head is already enqueued,
                                // nothing is posted and the return value stays false.
                                if (_progressManager != null && !this[0].IsTaskEnqueued)
                                {
                                    _progressManager.RegisterTask(this[0]);

                                    lastEnqueSucceed = true;
                                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
                                        {
                                            ExcuteTask(null);
                                        }));
                                }
                            }

                        }
                    }
                    catch (System.InvalidOperationException ex)
                    {
                        // Logs the type names of the snapshot for diagnosis and treats the batch
                        // as not enqueued.
                        Trace.WriteLine("PimsTaskManager가 변경됨");

                        string listString = "This : ";
                        for (int i = 0; i < this.Count; i++)
                        {
                            listString += string.Format("{0},", this[i].GetType().ToString());
                        }
                        listString = "tempArray : ";
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            listString += string.Format("{0},", tempArray[i].GetType().ToString());
                        }

                        Trace.WriteLine(listString);
                        Trace.WriteLine(ex.Message + ex.StackTrace);

                        lastEnqueSucceed = false;
                    }
                    catch (Exception e)
                    {
                        // Any other exception aborts every task of the snapshot through
                        // ITaskProvider.Abort. lastEnqueSucceed keeps the value it had before the
                        // exception.
                        OBRARENLogger.Log(e.Message);

                        foreach (var t in tempArray)
                        {
                            if (t != null)
                                ((ITaskProvider)t).Abort();
                        }
                    }

                    // Switched on even for a batch about to be cancelled; CancelAll then switches
                    // it off again through CallEndAllTaskEvent.
                    if (_animationShowTarget != null)
                        _animationShowTarget.ShowLoadingAnimation = true;

                    if (!lastEnqueSucceed)
                    {
                        CancelAll(false, "모든Task가 JobQueue에 올라가지못함");
                    }

                    return lastEnqueSucceed;
                }
            }

            /// <summary>
            /// BeginFunc of every job built by EnqueJob, and the dispatcher callback of the
            /// helper-less path; state is ignored. It starts the timers and posts the real work to
            /// the UI dispatcher. There the head task is executed with the previous task's result,
            /// and its bool outcome picks between End and CancelAll.
            /// </summary>
            private void ExcuteTask(object state)
            {
                Debug.Assert(this.Count > 0, "There's no task to start", "Fatal");

                if (this.Count == 0)
                    return;

                StartTimer();

                // The work runs later on the dispatcher, so the queue may already have been
                // emptied, for example by CancelAll; the second Count check covers that.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
                {
                    try
                    {
                        if (this.Count == 0)
                            return;

                        PimsTask currentTask = this[0];

                        if (_displayTask != null)
                            _displayTask.ExcutedTask = currentTask;

                        // Execute returns object, which is unboxed as bool. A null return, which
                        // PimsTaskSave gives when it finds no data, makes the unboxing throw and
                        // ends in the catch below as a failure.
                        bool isExecuteSucceed = false;
                        // Export-to-file tasks get the IPimsDataModel overload. The cast succeeds
                        // for null or a model; any other result type throws into the catch below.
                        if (currentTask._isExportToFileTask)
                            isExecuteSucceed = (bool)currentTask.Execute((IPimsDataModel)result);
                        else
                            isExecuteSucceed = (bool)currentTask.Execute(result);

                        // Failure handling: progress is shown as complete first, then the reason
                        // picks the cancel mode. A PimsTaskSave whose FailReason is neither Cancel
                        // nor NONE fails with that reason's name. MergeTo maps USERCANCEL to a
                        // user cancel, and NODATATOSAVE or anything else to a failure. Other
                        // custom tasks fail with their FailReason. Every remaining case counts as
                        // cancelled by the user, including a Save that returned false with
                        // FailReason NONE or Cancel.
                        if (!isExecuteSucceed)
                        {
                            this.UpdateProgress(100, 100);

                            if (currentTask is PimsTaskSave && (currentTask as PimsTaskSave).FailReason != SaveFailReason.Cancel
                                && (currentTask as PimsTaskSave).FailReason != SaveFailReason.NONE)
                            {
                                CancelAll(false, (currentTask as PimsTaskSave).FailReason.ToString());
                            }
                            else if (currentTask is PimsTaskMergeTo)
                            {
                                // PimsTaskMergeTo derives from PimsTaskCustom, so this test must
                                // stay ahead of the PimsTaskCustom test to be reached.
                                PimsTaskMergeTo pimsTask = currentTask as PimsTaskMergeTo;
                                if (pimsTask != null)
                                {
                                    OBRARENLogger.Log(string.Format("[PimsTask] PimsTaskMergeTo error : {0}", pimsTask.MergeFailReason));

                                    switch (pimsTask.MergeFailReason)
                                    {
                                        case PimsTaskMergeTo.MergeResult.USERCANCEL:
                                            {
                                                CancelAll(true, "사용자가 취소함");
                                            }
                                            break;
                                        case PimsTaskMergeTo.MergeResult.NODATATOSAVE:
                                            {
                                                CancelAll(false, "NoDataToSave");
                                            }
                                            break;
                                        case PimsTaskMergeTo.MergeResult.FAIL:
                                        case PimsTaskMergeTo.MergeResult.NONE:
                                        default:
                                            {
                                                CancelAll(false, "무엇인가 에러가 발생함");
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    CancelAll(false, "무엇인가 에러가 발생함");
                                }
                            }
                            else if (currentTask is PimsTaskCustom)
                            {
                                CancelAll(false, (currentTask as PimsTaskCustom).FailReason.ToString());
                            }
                            else
                                CancelAll(true, "중간에 설정POPUP에서 사용자에의해 취소됨");
                        }

                        // Custom tasks (including MergeTo) and tasks with IsSupportAsyncObex set
                        // are finished here by End. Every other task stays at the head until a
                        // service state callback calls ProgressClose. After a CancelAll above, the
                        // queue is empty and End just returns false.
                        if (currentTask is PimsTaskCustom)
                        {
                            this.End();
                        }
                        else
                        {
                            if (currentTask.IsSupportAsyncObex)
                                this.End();
                        }
                    }
                    catch (Exception e)
                    {
                        CancelAll(false, e.ToString());
                        OBRARENLogger.Log(e.Message + e.StackTrace);
                    }
                }));
            }

            /// <summary>
            /// Ends the whole batch. The umbrella task is marked cancelled or failed first. Tasks
            /// are then processed from last to first: each is marked, has its calendar data store
            /// restored, is removed, and has its actor service announced through
            /// ServiceDisposeEvent. When the last one goes, its other service is disposed if it is
            /// stand-alone. Finally CRM info is sent with canceledByUser as its result, the end
            /// event is raised as unsuccessful and the timers stop. It always returns true.
            /// </summary>
            public bool CancelAll(bool canceledByUser, string errMessage)
            {
                if (_useDisplayTask)
                {
                    if (canceledByUser)
                        _displayTask.Canceled(null);
                    else
                        _displayTask.Failed(null);
                }

                while (Count > 0)
                {
                    // Working from the tail means the task currently running is the last one
                    // touched.
                    PimsTask currentTask = this[Count - 1];

                    if (canceledByUser)
                        currentTask.Canceled(null);
                    else
                        currentTask.Failed(null);

                    RestoreTaskDS(currentTask);

                    // Guards against a Canceled or Failed handler having removed the task already.
                    if (Contains(currentTask))
                        this.Remove(currentTask);

                    if (ServiceDisposeEvent != null)
                        ServiceDisposeEvent(currentTask._actorService);

                    if (Count == 0)
                    {
                        if (currentTask._otherService != null)
                        {
                            if (currentTask._otherService.IsStandAlone)
                                currentTask._otherService.Dispose();
                        }
                    }
                    // Runs when one task is left after a removal, so the progress shown reaches
                    // 100 just before the last task is processed.
                    if (this.Count == 1)
                        this.UpdateProgress(100, 100);

                }

                _displayTask = null;

                SendCRMInfo(canceledByUser);

                // A user cancel without a message, or any message equal to "user" ignoring case,
                // is replaced by a fixed text. For example, CancelAll(true, null) and
                // CancelAll(false, "User") both report that text, while CancelAll(true,
                // "UserCancel") passes "UserCancel" through.
                CallEndAllTaskEvent(false, (canceledByUser && string.IsNullOrEmpty(errMessage)) || errMessage.ToLower() == "user" ? "사용자가 취소함" : errMessage);

                this.EndTimer(false);
                return true;
            }

            /// <summary>
            /// Completes the head task and returns what it produced. The head is marked successful,
            /// its _dataToSave becomes the result for the next Execute, its calendar store is
            /// restored, its service and workspace references are dropped, and it is removed. If
            /// that empties the queue, the umbrella task succeeds, CRM info is sent as success, the
            /// end event fires, the completed service is announced and result is cleared. The
            /// return is therefore null after the last task, and a boxed false on an empty queue.
            /// </summary>
            internal object End()
            {
                lock (this)
                {
                    if (this.Count == 0)
                        return false;

                    PimsTask currentTask = this[0];

                    currentTask.Successed(null);

                    result = currentTask._dataToSave;

                    // Must run before _actorService is cleared just below, because RestoreTaskDS
                    // adds the store back into that service.
                    this.RestoreTaskDS(currentTask);

                    IService completeService = currentTask._actorService;
                    currentTask._actorService = null;
                    currentTask._actorWorkspace = null;

                    // Done before the removal so the final task still shows 100 percent. With an
                    // umbrella task and four tasks this gives (100 + 100 × 3) / 4 = 100.
                    if (this.Count == 1)
                        this.UpdateProgress(100, 100);

                    bool isSuccessed = this.Remove(currentTask);

                    OBRARENLogger.Log(string.Format("TaskManger.End(), CurrentTask 삭제 성공여부 : {0}", isSuccessed));

                    this.EndTimer(true);
                    if (this.Count == 0)
                    {
                        if (_useDisplayTask)
                        {
                            _displayTask.Successed(null);
                            _displayTask = null;
                        }
                    }

                    if (this.Count == 0)
                    {
                        SendCRMInfo(true);
                        CallEndAllTaskEvent(true, null);

                        if (ServiceDisposeEvent != null)
                            ServiceDisposeEvent(completeService);

                        result = null;

                        if (currentTask._otherService != null)
                        {
                            if (currentTask._otherService.IsStandAlone)
                                currentTask._otherService.Dispose();
                        }
                    }

                    return result;
                }
            }

            /// <summary>
            /// Keeps calendar task data stores balanced across a batch. After a Load that was an
            /// export and removed a store, the store goes straight back into its own service. After
            /// any other Load, the manager copies that Load's flag and store, which also clears
            /// them when the Load removed nothing. After a Save, a store still held by the manager
            /// is added to the Save's service. For example, a device Load that removes a store
            /// followed by a Save puts the store back into the Save's service when the Save
            /// completes or is cancelled.
            /// </summary>
            private void RestoreTaskDS(PimsTask currentTask)
            {
                if (currentTask._actionType == PimsTask.DataProcessFlowEnum.Load)
                {
                    if (currentTask.isExport && currentTask.IsSubtractTaskDS && currentTask.taskDS != null)
                    {
                        (currentTask._actorService as PimsDeviceServiceBase<CalendarItems>)._dataStores.Add(currentTask.taskDS);
                        IsSubtractTaskDS = false;
                        this.taskDS = null;
                    }
                    else
                    {
                        IsSubtractTaskDS = currentTask.IsSubtractTaskDS;
                        this.taskDS = currentTask.taskDS;
                    }
                }

                else if (currentTask._actionType == PimsTask.DataProcessFlowEnum.Save)
                {
                    if (IsSubtractTaskDS && this.taskDS != null)
                    {
                        (currentTask._actorService as PimsDeviceServiceBase<CalendarItems>)._dataStores.Add(this.taskDS);
                        IsSubtractTaskDS = false;
                        this.taskDS = null;
                    }
                }
            }

            /// <summary>
            /// Resets the batch state first (IsStarted false, _wholeCount invalid), so a handler of
            /// EndAllTasksEvent may call Start again. It then hides the loading animation, message
            /// and percentage, and raises the event with a TaskResult as sender.
            /// </summary>
            internal void CallEndAllTaskEvent(bool isSuccessed, string exceptionString)
            {
                IsStarted = false;
                _wholeCount = WHOLECOUNT_INVALID;

                if (this._animationShowTarget != null)
                {
                    this._animationShowTarget.ShowLoadingAnimation = false;

                    if (this._animationShowTarget.ShowMessage)
                        this._animationShowTarget.ShowMessage = false;
                    if (this._animationShowTarget.ShowProgressPercentage)
                        this._animationShowTarget.ShowProgressPercentage = false;
                }

                if (this.EndAllTasksEvent != null)
                    this.EndAllTasksEvent(new TaskResult(_contactAction.ToString(), isSuccessed, exceptionString), null);
            }

            /// <summary>
            /// Maps progress onto the visible entry. Without an umbrella task, the head task's
            /// Current is set to current directly. With one, current is clamped to max and 100 is
            /// added for every finished task before dividing by _wholeCount; four tasks with three
            /// left and current 50 give (50 + 100) / 4 = 37. Current only ever rises and is capped
            /// at max, and the title is refreshed whenever the value changes or is still zero.
            /// Exceptions are only logged.
            /// </summary>
            public void UpdateProgress(int current, int max)
            {
                try
                {
                    if (this.Count == 0)
                        return;

                    ITaskProvider targetTask;

                    if (_useDisplayTask)
                        targetTask = _displayTask;
                    else
                        targetTask = this[0];

                    targetTask.TaskStatus = TaskStatus.Processing;
                    int s = 0;

                    if (_useDisplayTask)
                    {
                        int tempCount = current > max ? max : current;
                        s = (tempCount + (100 * (_wholeCount - this.Count))) / _wholeCount;
                    }
                    else
                        s = current;

                    if (s != targetTask.Current || targetTask.Current == 0)
                    {
                        if (s > targetTask.Current)
                            targetTask.Current = s > max ? max : s;

                        if (!_useDisplayTask)
                            targetTask.Title = this[0].StartMessage;
                        else
                            targetTask.Title = _displayTask.StartMessage;
                    }
                    targetTask.Max = max;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message + e.StackTrace);
                }
            }

            /// <summary>
            /// Enqueues with the manager's own device helper.
            /// </summary>
            protected bool EnqueJob(PimsTask task)
            {
                return EnqueJob(task, null);
            }
            /// <summary>
            /// Wraps the task in a SyncJob whose BeginFunc is ExcuteTask and returns what
            /// JobEnQueue reports. It uses useOtherTaskHelper when given and the manager's helper
            /// otherwise. Without any helper, a non-device manager reports success without queuing
            /// anything, and a device manager reports failure, which makes Start cancel the batch.
            /// </summary>
            protected bool EnqueJob(PimsTask task, IDeviceHelper useOtherTaskHelper)
            {
                IDeviceHelper taskHelper = null;
                if (useOtherTaskHelper != null)
                    taskHelper = useOtherTaskHelper;
                else
                    taskHelper = this._deviceHelper;

                if (taskHelper != null)
                {
                    ISyncJob job = new SyncJob();
                    job.BeginFunc = new BeginFuncDelegate(this.ExcuteTask);
                    job.provider = task;
                    job.JobTitle = task.StartMessage;
                    job.DeviceName = taskHelper.DeviceName;

                    // The job's JobEndEvent is set when the task raises either Completed or
                    // Aborted.
                    task.Aborted += (c) => job.JobEndEvent.Set();
                    task.Completed += (c) => job.JobEndEvent.Set();

                    return taskHelper.JobEnQueue(job);
                }
                else if (!_isDeviceTaskManager)
                {
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Reports the batch outcome for the category CRMInfoSetting chose; any other category
            /// reports nothing.
            /// </summary>
            public void SendCRMInfo(bool result)
            {
                if (_crmCategory == CRM_Category.CRM_SYNC)
                {
                    _CRMManager.AddAction(_crmCategory, _syncAction, result);
                }
                else if (_crmCategory == CRM_Category.CRM_DCONTACT)
                {
                    _CRMManager.AddAction(_crmCategory, _contactAction, result);
                }
            }
            /// <summary>
            /// Called at the beginning of Start to classify the batch from the head task. It
            /// returns early when the head has no workspace or the workspace is an MDG one.
            /// EasyStart workspaces get the sync category. Other workspaces get the contact
            /// category, with an action chosen from the task type and from where the actor service
            /// stores its data. Exceptions are swallowed only in the contact branch.
            /// </summary>
            public void CRMInfoSetting()
            {
                PimsTask currentTask = this[0];

                if (currentTask._actorWorkspace != null && currentTask._actorWorkspace.IsForMDG)
                    return;
                if (currentTask._actorWorkspace == null)
                    return;

                this._CRMManager = currentTask._actorWorkspace.PluginHost.CRMManager;
                if (currentTask._actorWorkspace._isEasyStartMode)
                {
                    this._crmCategory = CRM_Category.CRM_SYNC;
                    // Exactly two queued tasks picks a SYNC_ action; any other count picks a BNR_
                    // action. Unlisted profiles and PIMS_CONTACTGROUP leave _syncAction at its
                    // previous value.
                    if (Count == 2)
                    {
                        switch (currentTask._actorWorkspace._deviceProfileCategory)
                        {
                            case PROFILECATEGORY_DEVICE.PIMS_CONTACTS:
                                this._syncAction = SyncAction.SYNC_CONTACT;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_CONTACTGROUP:
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_APPOINTMENT:
                                this._syncAction = SyncAction.SYNC_SCHEDULE;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_DIARY: // My Diary == LifeTime == GoalGuru
                                this._syncAction = SyncAction.SYNC_MEMO;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_MESSAGE:
                                this._syncAction = SyncAction.SYNC_MESSAGE;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_TASK:
                                this._syncAction = SyncAction.SYNC_TASK;
                                break;
                        }
                    }
                    else
                    {
                        switch (currentTask._actorWorkspace._deviceProfileCategory)
                        {
                            case PROFILECATEGORY_DEVICE.PIMS_CONTACTS:
                                // Device-to-device is chosen only when the head and the second
                                // task both act on device services. This reads this[1], so these
                                // cases expect at least two queued tasks.
                                if (currentTask._actorService.IsDevice && this[1]._actorService.IsDevice)
                                    this._syncAction = SyncAction.BNR_CONTACT_DTOD;
                                else
                                    this._syncAction = SyncAction.BNR_CONTACT_DTOP;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_CONTACTGROUP:
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_APPOINTMENT:
                                if (currentTask._actorService.IsDevice && this[1]._actorService.IsDevice)
                                    this._syncAction = SyncAction.BNR_SCHEDULE_DTOD;
                                else
                                    this._syncAction = SyncAction.BNR_SCHEDULE_DTOP;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_DIARY: // My Diary == LifeTime == GoalGuru
                                this._syncAction = SyncAction.BNR_MEMO;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_MESSAGE:
                                this._syncAction = SyncAction.BNR_MESSAGE;
                                break;
                            case PROFILECATEGORY_DEVICE.PIMS_TASK:
                                this._syncAction = SyncAction.BNR_TASK;
                                break;
                        }
                    }
                }
                else
                {
                    try
                    {
                        this._crmCategory = CRM_Category.CRM_DCONTACT;
                        PimsTask theTask = this[0];

                        if (theTask == null)
                            return;

                        IService service = theTask._actorService;

                        if (service == null)
                            return;

                        PimsWorkspaceViewModel pws = theTask._actorWorkspace;
                        // For a device SIM load, a workspace whose current service is a
                        // PhonebookLocalService gives LOCAL_TO_SIM; any other workspace gives
                        // DEVICE_TO_SIM.
                        bool isLocal = pws.CurrentService != null && pws.CurrentService is PhonebookLocalService;


                        // Load tasks pick between LOCAL_TO_SIM, DEVICE_TO_SIM, DEVICE_TO_PHONE and
                        // LOCAL_TO_DEVICE. Every other task type picks among the IMPORT_FROM_
                        // actions, again by whether the service is a device phonebook and whether
                        // it stores on the SIM.
                        if (theTask is PimsTaskLoad)
                        {
                            if (service is PhonebookDeviceService)
                            {
                                if (service.StorageLocation == StorageLocationType.SIM)
                                {
                                    if (isLocal)
                                        //PC->Import SIM
                                        this._contactAction = DContactAction.LOCAL_TO_SIM;
                                    else
                                        //Device -> Export SIM
                                        this._contactAction = DContactAction.DEVICE_TO_SIM;
                                }
                                else
                                {
                                    //Device  ->  Export Phone
                                    this._contactAction = DContactAction.DEVICE_TO_PHONE;
                                }
                            }
                            else
                            {
                                //PC  ->  Import Device
                                this._contactAction = DContactAction.LOCAL_TO_DEVICE;
                            }
                        }
                        else
                        {
                            if (service is PhonebookDeviceService)
                            {
                                if (service.StorageLocation == StorageLocationType.SIM)
                                    //Device -> Import SIM
                                    this._contactAction = DContactAction.IMPORT_FROM_SIM;
                                else
                                    //Device -> Import Phone
                                    this._contactAction = DContactAction.IMPORT_FROM_PHONE;
                            }
                            else
                            {
                                //Device  -> Import PC
                                this._contactAction = DContactAction.IMPORT_FROM_PC;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #region contstant Values
        /// <summary>
        /// Null when no DeviceHost is set, which is the case for view models built with the
        /// parameterless constructor.
        /// </summary>
        protected IDeviceHelper DeviceHelper
        {
            get
            {
                if (DeviceHost == null)
                    return null;
                return DeviceHost.DeviceHelper;
            }
        }

        public bool IsForMDG { get; set; }

        public bool IsCallFromMDG { get; set; }

        /// <summary>
        /// Passed to the device ServiceProvider by SetDevice and copied onto CurrentService by
        /// Import. Tasks read the flag from their service only when built with the second PimsTask
        /// constructor.
        /// </summary>
        public bool IsSupportAsyncObex { get; set; }

        /// <summary>
        /// Set only by the device constructors.
        /// </summary>
        protected IDeviceHost DeviceHost;

        /// <summary>
        /// Defers to the current service. Without one, local tabs report true and device tabs
        /// false.
        /// </summary>
        public bool IsCanPrivacyUnlock
        {
            get
            {
                if (CurrentService != null)
                    return CurrentService.IsCanPrivacyUnlock;
                else
                    return !IsDevice;
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// Pending user request. It is cleared at the end of every state callback, and by
        /// RequstClose unless closing must wait.
        /// </summary>
        public PimsWorkspaceViewModel.Action _requestedAction;
        public PimsWorkspaceViewModel _theOther;
        /// <summary>
        /// Created once by SetTaskManager; replacing it raises PropertyChanged so bindings follow.
        /// </summary>
        public PimsTaskManager TaskManager
        {
            get
            {
                return _taskManager;
            }
            set
            {
                _taskManager = value;
                OnPropertyChanged("TaskManager");
            }
        }
        protected PimsTaskManager _taskManager;
        /// <summary>
        /// Only tested for null here: when set, RequestLoadData forces its Load task to appear in
        /// the progress manager.
        /// </summary>
        protected IPimsDataModel _dropedData;
        protected IPluginHost PluginHost;
        /// <summary>
        /// When set, MergeTo merges the source items into this object instead of the target
        /// service's current items.
        /// </summary>
        public object PimsBackUpData;
        /// <summary>
        /// Set by every device constructor. It suppresses the automatic load on ReadyToUse and in
        /// DoDefaultActionForChangedService. It also adds the extra Load and Save tasks in Import
        /// and the exports, selects umbrella display tasks and the sync CRM category, and makes
        /// state callbacks update EzSaveState.
        /// </summary>
        protected bool _isEasyStartMode;
        protected PROFILECATEGORY_DEVICE _deviceProfileCategory;
        private bool _isLoaded;
        public bool IsProgressbarDynamic;
        protected bool _isLocked;
        private bool _disposed;
        private bool _canClose = true;
        protected bool _isPhone;
        protected bool _isSupportDiary;
        protected bool _isDeviceSupportThisApplication;
        public bool NotValidDataChange;
        private bool _isIncomingCall = false;

        public bool IsInBATTest;

        /// <summary>
        /// Read by MergeTo when Merge returns null: false means there was nothing to merge, true
        /// means the user cancelled.
        /// </summary>
        public bool areThereDatasToMerge = true;

        private bool _isFunctionAreaEnabled = true;

        /// <summary>
        /// Kept in step with the provider's service count each time Services is read.
        /// </summary>
        private int _ServiceProviderCount;

        private bool _isAsyncLoading = false;

        protected ServiceProvider _serviceProvider;
        #endregion

        #region Properties
        // Hosting serviceProvider object
        public ServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
        }

        // Function Area(ActionButton + Calendar) 컨트롤 활성화 여부 결정
        //SolidArea는 항상 활성화 상태임
        public bool IsFunctionAreaEnabled
        {
            // Switched off by OnStateChangedHandler while a service reports Loading, and on again
            // for every other state.
            get
            {
                return _isFunctionAreaEnabled;
            }
            set
            {
                _isFunctionAreaEnabled = value;
                OnPropertyChanged("IsFunctionAreaEnabled");
            }
        }

        /// <summary>
        /// Reading this also refreshes ServiceProviderCount and raises its change notification, so
        /// every read has a side effect. Returns null when there is no provider.
        /// </summary>
        public ObservableCollection<IService> Services
        {
            get
            {
                if (_serviceProvider != null)
                    ServiceProviderCount = _serviceProvider.Services.Count;
                return _serviceProvider == null ? null : _serviceProvider.Services;
            }
        }

        public int ServiceProviderCount
        {
            get
            {
                return _ServiceProviderCount;
            }
            set
            {
                _ServiceProviderCount = value;
                OnPropertyChanged("ServiceProviderCount");
            }
        }

        /// <summary>
        /// Backing field. The Closed handler writes it directly to roll back without running the
        /// setter's loading logic.
        /// </summary>
        protected IService _currentService;
        /// <summary>
        /// Service that was current before the last assignment. The Locked, Loaded and Closed
        /// handlers use it to remove a failed or replaced local service and return to the earlier
        /// one.
        /// </summary>
        protected IService PrevService { get; set; }

        // 현재 작업을 하기 원하는 Service
        // DeviceServices + LocalServices
        public virtual IService CurrentService
        {
            get { return _currentService; }
            // Assigning null is ignored while a current service exists in any state other than
            // TrialVersionOver or Merged; with a Loaded service, CurrentService = null changes
            // nothing. Otherwise the old service goes to PrevService and the new one gets its
            // default action (initialize or load). Change notifications follow, with State raised
            // only when IsStateNeededToUpdateUI accepts the state. Assigning the same service
            // again repeats all of this. Exceptions from the notifications are shown in a message
            // box.
            set
            {
                Log("- before");


                if (_currentService != null && _currentService.State != ServiceState.TrialVersionOver && _currentService.State != ServiceState.Merged)
                {
                    if (value == null)
                        return;
                }
                PrevService = _currentService;
                _currentService = value;
                Log("-afer");

                try
                {
                    DoDefaultActionForChangedService();
                    OnPropertyChanged("CurrentService"); // CurrentService가 실제 변경된 시점에서 호출되도록 보강했음
                }
                catch (Exception e)
                {
                    OutputExceptionMessage("OnPropertyChanged(\"CurrentService\") failed.", e);
                }

                try
                {
                    if (this.CurrentService == null || IsStateNeededToUpdateUI(CurrentService.State))
                        OnPropertyChanged("State");
                }
                catch (Exception e)
                {
                    OutputExceptionMessage("OnPropertyChanged(\"State\") failed.", e);
                }

                // A local service that carries an input password puts the view into the locked
                // state with that password.
                if (value != null && !string.IsNullOrEmpty(value.InputPassword) && IsDevice == false)
                {
                    this.Password = value.InputPassword;
                    this.IsLocked = true;
                }
            }
        }

        public int CurrentServiceItemCount
        {
            get;
            set;
        }

        public int CurrentServiceAccountCount
        {
            get;
            set;
        }

        public int ImportingItemCount
        {
            get;
            set;
        }

        /// <summary>
        /// Starts the next step for a newly current service. Initial gets Initialize; ReadyToUse
        /// outside EasyStart mode gets RequestLoadData; any other state is left alone.
        /// </summary>
        private void DoDefaultActionForChangedService()
        {
            // 로컬 파일이라면 제일 처음 State는 Initial일 것이다.
            if ((_currentService != null) &&
               (_currentService.State == ServiceState.Initial))
            {
                _currentService.Initialize();
                return;
            }

            // 만약 로컬 파일이 비어 있다고 표시되어 있다면 로딩 자체도 안 한 상태 임으로 로딩을 한다.
            if ((_currentService != null) &&
               (_currentService.State == ServiceState.ReadyToUse && !_isEasyStartMode))
            {
                RequestLoadData();
                return;
            }
        }

        /// <summary>
        /// Only affects State for a device tab with no current service. The State change is raised
        /// only when the value actually changes.
        /// </summary>
        public bool IsAsyncLoading
        {
            get
            {
                return _isAsyncLoading;
            }
            set
            {
                if (_isAsyncLoading != value)
                {
                    _isAsyncLoading = value;
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Precedence: the view's own lock wins, then the current service's state. Without a
        /// service, a device tab shows Loading or ReadyToUse depending on IsAsyncLoading, and a
        /// local tab shows Initial.
        /// </summary>
        public ServiceState State
        {
            get
            {
                if (this._isLocked)
                    return ServiceState.Locked;
                if (this._currentService != null)
                    return this._currentService.State;
                else
                {
                    if (IsDevice)
                    {
                        if (IsAsyncLoading)
                            return ServiceState.Loading;
                        else
                            return ServiceState.ReadyToUse;
                    }
                    else
                        return ServiceState.Initial;
                }
            }
        }

        /// <summary>
        /// Mirror of the last state reported to OnStateChangedHandler, kept only in EasyStart mode.
        /// </summary>
        private ServiceState _ezSaveState;
        public ServiceState EzSaveState
        {
            get
            {
                return this._ezSaveState;
            }
            set
            {
                this._ezSaveState = value;
                this.OnPropertyChanged("EzSaveState");
            }
        }

        protected bool _isDataChanged;
        public virtual bool IsDataChanged
        {
            get
            {
                return _isDataChanged;
            }
            set
            {
                _isDataChanged = value;
                Log(string.Format("IsDataChanged({0})", IsDataChanged.ToString()));
                OnPropertyChanged("IsDataChanged");
            }
        }

        public string Password
        {
            get;
            set;
        }

        protected bool _isDeviceTab;
        /// <summary>
        /// Backed by _isDeviceTab, which only the device constructors set; views built without a
        /// device are local tabs.
        /// </summary>
        public bool IsDevice
        {
            get { return _isDeviceTab; }
            private set { _isDeviceTab = value; }
        }

        public bool IsLocked
        {
            get
            {
                return this._isLocked;
            }
            set
            {
                this._isLocked = value;
                this.OnPropertyChanged("IsLocked");
            }
        }

        public bool CanClose
        {
            get { return _canClose; }
        }

        /// <summary>
        /// Folder offered for file operations, chosen in this order: the Wi-Fi auto-backup folder,
        /// the batch folder, the last folder saved in settings if it still exists, the host's
        /// default folder, and finally a fixed folder under the user's Documents. Only the first
        /// two are created here; ShowOpenFileDialog creates any other folder it is given.
        /// </summary>
        public string DefaultPIMSFolderPath
        {
            get
            {
                string path = "";

                if (IsWifiAutoBackup)
                {
                    path = WifiAutoBackupFolder;
                    if (!Directory.Exists(WifiAutoBackupFolder))
                        Directory.CreateDirectory(WifiAutoBackupFolder);
                }
                else if (this.IsBatchImportExportMode)
                {
                    path = BatchServiceBundleManagerHelper.DefaultFolderPath;

                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                else
                {
                    path = Properties.Settings.Default.Pims_DefaultFolder;

                    if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                    {

                        if (this.PluginHost != null && this.PluginHost.EnvironVar != null)
                            path = this.PluginHost.EnvironVar.DefaultPIMSFolder;
                        else
                            path = string.Format("{0}\\Quavilor\\Kies\\PIMS", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    }
                }
                return path;
            }
        }

        private string _wifiautobackupFolder = "";

        /// <summary>
        /// An explicit value wins. Otherwise the path is rebuilt on each read under Documents, from
        /// the device model name and DeviceHost.HashString of the device IMEI, so it needs a
        /// DeviceHost with a connected device.
        /// </summary>
        public string WifiAutoBackupFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_wifiautobackupFolder))
                {
                    return string.Format("{0}\\Quavilor\\Kies\\AutoBackup\\{1}_{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceHost.DeviceHelper.Device.ModelName, DeviceHost.HashString(DeviceHost.DeviceHelper.Device.IMEI));
                }
                else
                {
                    return _wifiautobackupFolder;
                }
            }
            set
            {
                _wifiautobackupFolder = value;
            }
        }

        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        public bool IsWifiAutoBackup
        {
            get;
            set;
        }
        public string PreloadedFilePath
        {
            get;
            set;
        }

        protected string BatchImportExportFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Switches Wi-Fi mode off so the batch branch applies in DefaultPIMSFolderPath and Import.
        /// It also stores the file that Import then uses without a dialog. The task manager keeps
        /// whichever progress manager it was created with.
        /// </summary>
        public void SettingForBatchImportExport(string batchFilePath)
        {
            this.IsWifiAutoBackup = false;
            this.IsBatchImportExportMode = true;

            this.BatchImportExportFilePath = batchFilePath;
        }

        /// <summary>
        /// Raises no change notification.
        /// </summary>
        public bool IsBatchImportExportMode
        {
            get
            {
                return _isBatchImportExportMode;
            }
            set
            {
                if (_isBatchImportExportMode != value)
                {
                    _isBatchImportExportMode = value;
                }
            }
        }
        public bool _isBatchImportExportMode = false;
        #endregion

        #region str/field
        protected string PluginTypeString = "";
        public string DeviceNameTemp = "";

        /// <summary>
        /// Used for local tabs. There is no DeviceHost or PluginHost yet, so IsDevice stays false
        /// and SetTaskManager creates nothing until PluginHost is set. The view listens to its own
        /// PropertyChanged through the virtual OnPropertyChanged hook, which Dispose detaches.
        /// </summary>
        protected PimsWorkspaceViewModel()
        {
            PropertyChanged += OnPropertyChanged;

            this.Log();
            this.IsWifiAutoBackup = false;
        }

        /// <summary>
        /// Device-tab constructor. The mode flags must be in place before SetDevice runs, because
        /// SetDevice creates the task manager (choosing the progress manager from those flags) and
        /// the device ServiceProvider.
        /// </summary>
        protected PimsWorkspaceViewModel(IDeviceHost deviceHost, IDeviceHelper targetHelper, PROFILECATEGORY_DEVICE profileCategory, string pluginTypeString, string displayName)
        {
            this.PluginHost = deviceHost.PluginHost;
            this.DeviceHost = deviceHost;

            this._deviceProfileCategory = profileCategory;
            this.PluginTypeString = pluginTypeString;
            this.DisplayName = displayName;

            this._isEasyStartMode = true;

            this._isDeviceTab = true;

            SetDevice(targetHelper);
        }

        /// <summary>
        /// Same as the constructor above, with Wi-Fi auto-backup mode set before SetDevice picks
        /// the progress manager.
        /// </summary>
        protected PimsWorkspaceViewModel(IDeviceHost deviceHost, IDeviceHelper targetHelper, PROFILECATEGORY_DEVICE profileCategory, string pluginTypeString, string displayName, bool isWifiAutoBackup)
        {
            this.PluginHost = deviceHost.PluginHost;
            this.DeviceHost = deviceHost;

            this._deviceProfileCategory = profileCategory;
            this.PluginTypeString = pluginTypeString;
            this.DisplayName = displayName;

            this._isEasyStartMode = true;

            this._isDeviceTab = true;

            this.IsWifiAutoBackup = isWifiAutoBackup;

            SetDevice(targetHelper);
        }

        /// <summary>
        /// Same again, with batch import/export mode also set before SetDevice.
        /// </summary>
        protected PimsWorkspaceViewModel(IDeviceHost deviceHost, IDeviceHelper targetHelper, PROFILECATEGORY_DEVICE profileCategory, string pluginTypeString, string displayName, bool isWifiAutoBackup, bool isBatchImportExport)
        {
            this.PluginHost = deviceHost.PluginHost;
            this.DeviceHost = deviceHost;

            this._deviceProfileCategory = profileCategory;
            this.PluginTypeString = pluginTypeString;
            this.DisplayName = displayName;

            this._isEasyStartMode = true;

            this._isDeviceTab = true;

            this.IsWifiAutoBackup = isWifiAutoBackup;

            this.IsBatchImportExportMode = isBatchImportExport;

            SetDevice(targetHelper);
        }

        ~PimsWorkspaceViewModel()
        {
            Dispose();
        }
        #endregion

        /// <summary>
        /// Hook for the view model's own PropertyChanged events; empty in the base class.
        /// </summary>
        public virtual void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// Decides whether the CurrentService setter must raise State. It returns false for Merged,
        /// TrialVersionOver, Loading, Progress and ReadyToUse, and true for every other state, such
        /// as Loaded, Locked or Closed.
        /// </summary>
        public bool IsStateNeededToUpdateUI(ServiceState state)
        {
            switch (state)
            {
                case ServiceState.Merged:
                    return false;
                case ServiceState.TrialVersionOver:
                    return false;
                case ServiceState.Loading:
                    return false;
                case ServiceState.Progress:
                    return false;
                case ServiceState.ReadyToUse:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// One-shot DispatcherTimer handler: it stops the timer that fired, then requests a load if
        /// a service is current.
        /// </summary>
        private void TimerHandlerToRequestLoad(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer senderTimer = sender as System.Windows.Threading.DispatcherTimer;
            if (senderTimer != null)
                senderTimer.Stop();
            if (this.CurrentService != null)
                RequestLoadData();
        }

        /// <summary>
        /// True only for a device phonebook service with IsFDNEnabled set.
        /// </summary>
        public bool CanAccessData
        {
            get
            {
                return CurrentService != null &&
                    CurrentService is PhonebookDeviceService &&
                    (CurrentService as PhonebookDeviceService).IsFDNEnabled;
            }
        }

        /// <summary>
        /// Device tabs check access first. Without a DeviceHost nothing happens, and an FDN-enabled
        /// device phonebook or any active privacy lock locks the view and returns. Passing the
        /// checks unlocks the view; an exception during the checks is swallowed and the load still
        /// goes ahead. Local tabs skip the load if one is already queued for the current service.
        /// The Load task is then appended and Start is called, which returns false without
        /// enqueuing while a batch is running.
        /// </summary>
        public virtual void RequestLoadData()
        {
            // 올바른 상황이면 로딩을 시작하고, 아니면 로그만 올린다.
            try
            {
                if (IsDevice)
                {
                    if (DeviceHost == null)
                        return;
                    #region 잠금
                    if (this.CurrentService != null &&
                        this.CurrentService.IsDevice &&
                        this.CurrentService is PhonebookDeviceService &&
                        ((this.CurrentService as PhonebookDeviceService).IsFDNEnabled == true))
                    {
                        KiesMessageBox.Show("FDN(Fixed dialling mode) is Enabled. Can't access data.");

                        _isLocked = true;
                        OnPropertyChanged("State");

                        return;
                    }

                    if (DeviceHost.CheckPrivacyLock(PrivacyLockType.All) != LockResponseInfo.None)
                    {
                        _isLocked = true;
                        OnPropertyChanged("State");
                        return;
                    }
                    #endregion
                }
                _isLocked = false;
                OnPropertyChanged("State");
            }
            catch (Exception)
            {
            }


            ShowMessage = true;

            if (IsDevice)
                ShowProgressPercentage = true;

            if (IsDevice == false)
            {
                Log("RequestLoad");

                foreach (var task in TaskManager)
                {
                    if (task is PimsTaskLoad && task._actorService == this.CurrentService)
                    {
                        Log("RequestLoad Duplicated!!!!");
                        return;
                    }
                }
            }

            // Dropped data forces this Load into the progress manager even when the progress of
            // non-EasyStart device loads is hidden.
            TaskManager.Add(new PimsTaskLoad(CurrentService, this, PluginTypeString, DeviceHelper, this._dropedData != null));
            TaskManager.Start();
        }

        /// <summary>
        /// Queues a plain save of data into the current service (not a file export) and starts it.
        /// Data that is not an IPimsDataModel becomes null, and the Save then looks for data in the
        /// previous task's result.
        /// </summary>
        public void RequestSaveData(object data)
        {
            ShowMessage = true;
            ShowProgressPercentage = true;

            TaskManager.Add(new PimsTaskSave(CurrentService, this, null, data as IPimsDataModel, PluginTypeString, false, DeviceHelper));
            TaskManager.Start();
        }

        #region Event
        public event EventHandler RequestAction;
        /// <summary>
        /// Raises RequestAction on the dispatcher after logging the action. e must be a
        /// LocalEventArgs, because the cast result is dereferenced without a check.
        /// </summary>
        public void RaiseRequestActionEvent(EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
            {
                LocalEventArgs tempEvent = e as LocalEventArgs;
                if (tempEvent.service != null)
                {
                    var name = tempEvent.service.DisplayName;
                }
                this.Log(string.Format("Action({0}), Serivce({1})",
                                        tempEvent.action.ToString(),
                                        tempEvent));

                var tempHandler = this.RequestAction;
                if (tempHandler != null)
                    tempHandler(this, e);
            }));
        }

        public event EventHandler ReponseAction;
        /// <summary>
        /// Same pattern for ReponseAction.
        /// </summary>
        public void RaiseResponseEvent(EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
            {
                LocalEventArgs tempEvent = e as LocalEventArgs;
                if (tempEvent.service != null)
                {
                    var name = tempEvent.service.DisplayName;
                }
                this.Log(string.Format("Action({0}), Serivce({1})",
                                        tempEvent.action.ToString(),
                                        tempEvent));

                var tempHandler = this.ReponseAction;
                if (tempHandler != null)
                    tempHandler(this, e);
            }));
        }

        public enum ActionType
        {
            None,
            Load,
            Save,
            Close,
            ChangeService
        };

        /// <summary>
        /// Payload of RequestAction and ReponseAction.
        /// </summary>
        public class LocalEventArgs : EventArgs
        {
            public ActionType action;
            public IService service;
            public object data;
            public ClosingResponseType closingResponse;
            public ServiceResponseType serviceResponse;
        }

        public class LocalSaveEventArgs : LocalEventArgs
        {
            public string password;
        }

        /// <summary>
        /// Request kept in _requestedAction.
        /// </summary>
        public class Action
        {
            public ActionType type;
            public object data; // getData, OpenFile 시에 nulll 이고, 나머지는 this기본객체가 들어온다.
        }
        #endregion

        /// <summary>
        /// Body of a PimsTaskCustom. It receives the previous task's result, and its return value
        /// is the task's outcome.
        /// </summary>
        public delegate bool CustomTaskFunc(object param);

        /// <summary>
        /// Local-tab setup. It makes sure a non-device task manager exists and subscribes the two
        /// virtual batch hooks; each call subscribes them again. The first call creates the
        /// ServiceProvider and, if the file exists, makes a phonebook local file service current.
        /// Later calls select the provider's service whose ModelName equals DisplayName. Exceptions
        /// are shown in a message box.
        /// </summary>
        public void SetLocal(string FileName)
        {
            try
            {
                this.SetTaskManager(null);
                TaskManager.StartAllTasksEvent += TaskManager_StartAllTasksEvent;
                TaskManager.EndAllTasksEvent += TaskManager_EndAllTasksEvent;

                if (_serviceProvider == null)
                {
                    // The last argument is true only outside EasyStart mode.
                    _serviceProvider = new ServiceProvider(this._deviceProfileCategory, OnStateChangedHandler, OnNotifyHandler, !_isEasyStartMode);
                    if (File.Exists(FileName))
                        CurrentService = _serviceProvider.CreateLocalFileService(PROFILECATEGORY_DEVICE.PIMS_PHONEBOOK, FileName, false, "");
                    else
                        CurrentService = null;
                    return;
                }
                else
                {
                    foreach (IService service in _serviceProvider.Services)
                    {
                        if (service.ModelName == DisplayName)
                        {
                            SetService(service);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OutputExceptionMessage("_serviceProvider.Initialize (adding devices) failed.", e);
            }
        }
        protected virtual void TaskManager_StartAllTasksEvent(object sender, EventArgs e)
        {
        }

        protected virtual void TaskManager_EndAllTasksEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Device-tab setup: creates the device task manager and, on the first call, the device
        /// ServiceProvider. With no services, a notice is shown and nothing becomes current.
        /// Otherwise the first service becomes current, which starts initialization or loading
        /// through the CurrentService setter. Later calls select the service whose ModelName
        /// matches the device's display name.
        /// </summary>
        public void SetDevice(IDeviceHelper deviceHelper)
        {
            try
            {
                this.SetTaskManager(deviceHelper);

                if (_serviceProvider == null)
                {
                    _serviceProvider = new ServiceProvider(deviceHelper, this._deviceProfileCategory, OnStateChangedHandler, OnNotifyHandler, true, IsSupportAsyncObex);
                    if (Services.Count == 0)
                    {
                        // Invoke is synchronous, so the notice is shown at ContextIdle priority
                        // before SetDevice returns.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(
            System.Windows.Threading.DispatcherPriority.ContextIdle,
            (System.Action)(() =>
            {
                KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_CannotStartDeviceService, Locale.Resources.Res.MNU_Notice);
            }));
                        return;
                    }
                    else
                        CurrentService = Services[0];
                }
                else
                {
                    foreach (var service in this._serviceProvider.Services)
                    {
                        if (service.ModelName == deviceHelper.Device.DisplayName)
                        {
                            SetService(service);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OutputExceptionMessage("_serviceProvider.Initialize (adding devices) failed.", e);
            }
        }

        /// <summary>
        /// Creates the manager only once, and only when PluginHost is set. The progress manager
        /// comes from the mode: Wi-Fi auto-backup first, then batch, then normal. The hide flag is
        /// always true, and the manager is a device manager exactly when a helper is given.
        /// </summary>
        protected void SetTaskManager(IDeviceHelper deviceHelper)
        {
            // Start task with TaskManager
            if (this.PluginHost != null)
            {
                if (TaskManager == null)
                {
                    if (IsWifiAutoBackup)
                    {
                        TaskManager = new PimsTaskManager(deviceHelper, this.PluginHost.WifiProgressManager, this, true, deviceHelper != null);
                    }
                    else if (IsBatchImportExportMode)
                    {
                        TaskManager = new PimsTaskManager(deviceHelper, this.PluginHost.BatChExportImportProgressManager, this, true, deviceHelper != null);
                    }
                    else
                    {
                        TaskManager = new PimsTaskManager(deviceHelper, this.PluginHost.ProgressManager, this, true, deviceHelper != null);
                    }

                }
            }
        }

        /// <summary>
        /// Makes receivedService current. A device tab accepts only a service already in Services
        /// and silently ignores any other. A local tab throws on purpose to reach the catch, which
        /// disposes and replaces the first service, or adds the service when the list is empty; an
        /// exception during the device check also ends up there. The service then reports its
        /// states to this view and, if it is new, is marked not stand-alone and made current.
        /// </summary>
        public void SetService(IService receivedService)
        {
            this.Log();
            try
            {
                if (IsDevice)
                {
                    bool isExisted = false;
                    foreach (IService service in this.Services)
                    {
                        if (service == receivedService)
                        {
                            isExisted = true;
                            break;
                        }
                    }
                    if (!isExisted)
                        return;
                }
                else
                {
                    throw new Exception();
                }
            }
            catch
            {
                // try 블록에서 리턴하지 못했으면 장치의 입장이 아니라는 것이다.
                if (this.Services.Count != 0)
                {
                    this.Services[0].Dispose();
                    this.Services[0] = receivedService;
                }
                else
                    this.Services.Add(receivedService);
            }
            receivedService.OnStateChangedHandler = new OnStateChanged(OnStateChangedHandler);

            if (this.CurrentService != receivedService)
            {
                receivedService.IsStandAlone = false;
                this.CurrentService = receivedService;
            }
        }

        #region Local/Device Control
        /// <summary>
        /// Returns false for an empty or nonexistent path. Otherwise a local file service is
        /// created and made current, and the CurrentService setter starts its initialization. A
        /// null provider makes this throw.
        /// </summary>
        public virtual bool LoadFile(string filePath)
        {
            this.Log(filePath);
            if (filePath == null || filePath.Length == 0)
                return false;
            if (!File.Exists(filePath))
                return false;
            IService localService = null;
            localService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, filePath, true, null);
            CurrentService = localService;
            return true;
        }

        /// <summary>
        /// Converts service progress counts into a percentage for the task manager. For example, 40
        /// actions with 10 remaining give (30 × 100) / 40 = 75. A total of zero is ignored, so
        /// there is no division by zero.
        /// </summary>
        public virtual void OnNotifyHandler(IService service, ServiceEventArgs e)
        {
            if (service == null || e == null || TaskManager == null)
                return;
            this.Log(string.Format("{0} / {1}", e.remainedActionCount, e.totalActionCount));

            if (e.totalActionCount == 0)
                return;

            int maxValue = 100;
            int currentValue = ((e.totalActionCount - e.remainedActionCount) * maxValue) / e.totalActionCount;

            TaskManager.UpdateProgress(currentValue, maxValue);

            OnPropertyChanged("TaskManager");
        }

        public virtual void OnServiceReady()
        {
        }
        public virtual bool IsCanceled { get; set; }
        /// <summary>
        /// Central reaction to service state changes, and the place where most queued tasks end.
        /// Loaded and DataSaved end the head task successfully through ProgressClose; Initial,
        /// Locked, Merged and Closed cancel the queue; ReadyToUse may start a load. Local tabs also
        /// roll back to PrevService when a new service is locked or fails. Exceptions are only
        /// logged. Afterwards the requested action is cleared, and the Services and, when relevant,
        /// State notifications are raised.
        /// </summary>
        public virtual void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            try
            {
                Log(string.Format("[PimsWorkSpaveVM] Working service({0}/{1})", service.DisplayName, state.ToString()));

                if (state == ServiceState.Loading)
                    this.IsFunctionAreaEnabled = false;
                else
                    this.IsFunctionAreaEnabled = true;

                if (this._isEasyStartMode)
                    this.EzSaveState = state;

                OnPropertyChanged("TaskManager");

                // A service falling back to Initial cancels any pending tasks as a user cancel.
                if (state == ServiceState.Initial)
                {
                    if (TaskManager.Count > 0)
                        ProgressClose(false, true, null);

                }
                else if (state == ServiceState.ReadyToUse)
                {
                    // Auto-loading happens only for the current service outside EasyStart mode,
                    // and only when the service and the tab are both local or both device.
                    // Otherwise a local tab adopts a ready service that already belongs to its
                    // provider.
                    Password = "";
                    if (CurrentService == service && !this._isEasyStartMode)
                    {
                        if ((!IsDevice && !CurrentService.IsDevice) || (IsDevice && CurrentService.IsDevice))
                        {
                            OnServiceReady();
                            RequestLoadData();
                        }
                    }
                    else if (IsDevice == false)
                    {
                        if (this.Services != null && this.Services.Contains(service))
                            CurrentService = service;
                    }
                }
                else if (state == ServiceState.Locked)
                {
                    // On a device tab a locked service cancels the queue. If a file password is
                    // known and no password popup is already open, the user is asked; after OK the
                    // password is copied into InputPassword and the service is passed to Import.
                    if (IsDevice)
                    {
                        ProgressClose(false, true, null);
                        if (!string.IsNullOrEmpty(service.CurrentFilePassword))
                        {
                            string filePassword = service.CurrentFilePassword;

                            if (PasswordInputVM._IsPopuped)
                                return;

                            var passwordPopup = new PasswordInput();
                            var passwordInputVM = new PasswordInputVM(filePassword);

                            passwordPopup.DataContext = passwordInputVM;
                            PasswordInputVM._IsPopuped = true;
                            KiesPopupFrame.Show(Application.Current.MainWindow, passwordPopup, Kies.Locale.Resources.Res.MSG_ImportContacts, true);
                            PasswordInputVM._IsPopuped = false;

                            if (passwordPopup.Result == MessageBoxResult.OK)
                            {
                                service.InputPassword = service.CurrentFilePassword;

                                Import(service);
                            }
                        }
                    }
                    else
                    {
                        // On a local tab the view locks, then asks for the file password. Success
                        // unlocks the view and reloads the service. Failure removes the new
                        // service from the provider, tries to return to PrevService, and cancels
                        // the queue as a user cancel.
                        this.IsLocked = true;

                        if (this.CurrentService != null && PimsWorkspaceViewModel.CheckLocalFilePassword(this.CurrentService))
                        {
                            this.IsLocked = false;
                            this.CurrentService.RequestLoadData();
                        }
                        else
                        {
                            if (this.CurrentService == null)
                                this.CurrentService = service;
                            if (this.CurrentService != null && PrevService != CurrentService)
                            {
                                _serviceProvider.RemoveService(CurrentService);
                                this.IsLocked = false;
                                this.CurrentService = PrevService;
                                PrevService = null;
                            }
                            ProgressClose(false, true, null);
                        }
                    }

                }
                else if (state == ServiceState.Loading)
                {
                    try
                    {
                        ProgressStart();
                    }
                    catch
                    {
                        Trace.WriteLine(string.Format("[PimsWorkSpaveVM][OnStateChangedHandler]Loading Exception"));
                        state = ServiceState.Closed;
                    }
                }
                else if (state == ServiceState.Progress)
                {
                    ProgressStart();
                }
                else if (state == ServiceState.Loaded)
                {
                    // 기기에서 읽거나 다른 기기에서 이동해 왔을 때는 timestamp 차이를 알려줘야 하므로 reset 하지 않는다.
                    service.ResetIsLastModifiedTimeStampDiff();

                    // Loaded: the item count is refreshed from the loaded data.
                    Object data = service.GetItems();					// GetItems
                    if (data is IPimsDataModel)
                        CurrentServiceItemCount = (data as IPimsDataModel).ItemsCount;

                    // For the current service with zero items, a PhoneBookData gets
                    // CurrentServiceAccountCount set to the item count minus the entries whose
                    // SyncAccountName contains the fixed account marker; the view is refreshed
                    // afterwards.
                    if (CurrentService != null && CurrentServiceItemCount == 0 && CurrentService == service)
                    {
                        OBRARENLogger.Log("Local Count Start");
                        if (data is PhoneBookData)
                        {
                            PhoneBookData baseData = data as PhoneBookData;
                            int pc2SimCount = 0;
                            foreach (PhonebookItem item in baseData.dataList)
                            {
                                if (item.SyncAccountName.Contains("vnd.sec.contact.phone"))
                                {
                                    ++pc2SimCount;
                                }
                            }
                            CurrentServiceAccountCount = CurrentServiceItemCount - pc2SimCount;
                            OBRARENLogger.Log("ToTal ItemCount : " + baseData.dataList.Count + ", AccountCount : " + CurrentServiceAccountCount);
                        }
                        OBRARENLogger.Log("Local Count End");
                        RefreshContent(data);					// Change UI
                    }
                    else if (CurrentService != null && this.CurrentService == service)
                    {
                        // Calendar 탭에서는 destStore를 사용하지 않으므로 여기서 업데이트를 해줘야한다.
                        if (data is IPimsDataModel)
                            CurrentServiceItemCount = (data as IPimsDataModel).ItemsCount;

                        RefreshContent(data);
                    }

                    // The load counts as successful: the head task ends and its result passes to
                    // the next task.
                    ProgressClose();								// Invisible Progress
                    // A local tab keeps the loaded service and removes the one it replaced from
                    // the provider.
                    if (!IsDevice)
                    {
                        if (CurrentService == null)
                            CurrentService = service;
                        if (PrevService != null && PrevService != CurrentService)
                        {
                            _serviceProvider.RemoveService(PrevService);
                            PrevService = null;
                        }
                    }

                }
                else if (state == ServiceState.DataSaved)					// Ready to use with data in service
                {
                    // DataSaved refreshes the view without resetting it when the saved service is
                    // current, then ends the head task.
                    if (this.CurrentService != null && this.CurrentService == service && this.CurrentService.State != ServiceState.TrialVersionOver)
                        this.RefreshContent(this.CurrentService.GetItems(), false);

                    this.ProgressClose();

                    // If the next task acts on a device SIM phonebook that is not yet Loaded, the
                    // queue is restarted at SystemIdle priority. IsStarted is cleared by hand
                    // because the batch has not ended, and Start would otherwise refuse.
                    if (TaskManager.Count > 0 && TaskManager[0]._actorService is PhonebookDeviceService)
                    {
                        var service2 = TaskManager[0]._actorService as PhonebookDeviceService;

                        if (service2.StorageLocation == StorageLocationType.SIM && service2.State != ServiceState.Loaded)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, (System.Action)(() =>
                            {
                                this.ShowMessage = true;
                                this.ShowProgressPercentage = true;
                                TaskManager.IsStarted = false;
                                TaskManager.Start();
                            }));
                        }
                    }
                }
                else if (state == ServiceState.Merged)
                {
                    // Merged clears the changed flag, and cancels the queue as a user cancel
                    // unless the service is stand-alone.
                    IsDataChanged = false;
                    if (!service.IsStandAlone)
                        ProgressClose(false, true, null);
                    try
                    {
                        OnPropertyChanged("Services");
                    }
                    catch
                    {
                    }
                }
                else if (state == ServiceState.Closed)
                // Impossible to load
                {
                    
                    // Closed: the queue is cancelled first, as a user cancel for CANCELED and as a
                    // failure otherwise, with a message built from the error type and exception
                    // when arguments are present. The checks that follow add error-specific
                    // handling: reloading while the connection is still open, notices to the user,
                    // and logging.
                    string errString = "errEventArg가 없음";
                    ServiceEventArgs eventArgs = e as ServiceEventArgs;
                    // Message boxes below are shown only when not running a BAT test.
                    bool isTest = IsInBATTest;
                    if (eventArgs != null &&
                        (eventArgs.err == SerivceErrorReason.DeviceBusy ||
                            eventArgs.err == SerivceErrorReason.CANCELED))
                    {
                        if (eventArgs.err == SerivceErrorReason.CANCELED)
                            ProgressClose(false, true, eventArgs.err.ToString());
                        else
                            ProgressClose(false, false, eventArgs.err.ToString());
                    }
                    else
                    {
                        if (eventArgs != null)
                        {
                            string eventArgString = string.Format("errType : {0}, errException : {1}", eventArgs.err, eventArgs.errExcetion ?? new Exception("예외정보없음"));

                            errString = string.Format("IsDevice ? : {0}, DisplayName : {1}, {2}", service.IsDevice, service.DisplayName, eventArgString);

                            if (eventArgs.err == SerivceErrorReason.CANCELED)
                                ProgressClose(false, true, errString);
                            else
                                ProgressClose(false, false, errString);
                        }
                        else
                        {
                            ProgressClose(false, false, errString);
                        }
                    }

                    if (eventArgs != null && eventArgs.err == SerivceErrorReason.ReceiveInvalid)//begin rcl - 장치의 응답이 이상한 경우에 대한 언어 문제
                    {
                        // Reloads only while the device connection is still open and the service
                        // is neither Merged nor Closed.
                        if (service.DeviceConnection.OpenState == OpenState.Open)
                        {
                            if (service.State != ServiceState.Merged && service.State != ServiceState.Closed)
                                service.RequestLoadData();
                            Log(string.Format("Service State :Fail : {0} : {1}", eventArgs.err, service.State));
                        }
                    }
                    else if (eventArgs != null &&
                            (eventArgs.err == SerivceErrorReason.DEV_DISCONNECTED ||
                                eventArgs.err == SerivceErrorReason.DataConnFail))
                    {
                        if (service.DeviceConnection.OpenState == OpenState.Open)
                        {
                            Log("Kies 사용중에 장치의 정보가 변경되었습니다. 장치의 정보를 다시 읽어 옵니다.");
                            if (!isTest)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_DeviceInfoHavebeenChanged_Reloading, Locale.Resources.Res.MNU_Notice);
                            }
                            if (!_isEasyStartMode)
                                service.RequestLoadData();
                        }

                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.EXTERNAL)// 서비스에서의 DS 구성이 제대로 되지 못했을 경우 데이터 연산이 불가능한 상황
                    {
                        if (service.DeviceConnection.OpenState == OpenState.Open)
                        {
                            Log("Kies 사용중에 장치의 정보가 변경되었습니다. 장치의 정보를 다시 읽어 옵니다.22");
                            if (!isTest)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_DeviceInfoHavebeenChanged_Reloading, Locale.Resources.Res.MNU_Notice);
                            }
                            if (!_isEasyStartMode)
                                service.RequestLoadData();
                        }
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.DMO_DS_AREA_FULL)
                    {
                        // Storage full: with an open connection a notice is shown and the service
                        // is reloaded outside EasyStart mode. An IOException additionally reports
                        // low space on the PC.
                        if (service.DeviceConnection != null && service.DeviceConnection.OpenState == OpenState.Open)
                        {
                            Log("기기에 저장공간이 부족합니다.");

                            if (!isTest)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_MDGFileSizeInteralNoty1, Locale.Resources.Res.MNU_Notice);
                            }
                            if (!_isEasyStartMode)
                                service.RequestLoadData();
                        }
                        if (eventArgs.errExcetion != null)
                        {
                            if (eventArgs.errExcetion is IOException)
                            {
                                Log(string.Format("{0} : 저장용량초과로 인한 저장 실패", service.FileName));
                                if (!isTest)
                                    KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_NotEnoughPCSpace, Locale.Resources.Res.MNU_Notice, MessageBoxButton.OK);
                            }
                        }
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.WaitNoResponse)
                    {
                        Log("장치로부터 응답이 없습니다.");

                        if (!isTest)
                        {
                            KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_DeviceNoResponse, Locale.Resources.Res.MNU_Notice);
                        }
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.UnknowType)
                    {
                        // These exception types mark a local file as unreadable. Any other cause
                        // shows the generic loading-stopped message with the service and plugin
                        // names.
                        bool isInvalidFile = eventArgs.errExcetion != null &&
                            (eventArgs.errExcetion is InvalidDataException || eventArgs.errExcetion is NullReferenceException ||
                            eventArgs.errExcetion is IndexOutOfRangeException || eventArgs.errExcetion is InvalidOperationException);

                        if (isInvalidFile)
                        {
                            if (!service.IsDevice)
                            {
                                Log(string.Format("{0} : 정상적인 형식의 파일이 아닙니다.", service.FileName));

                                if (!isTest)
                                    KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_NormalTypeFile, Locale.Resources.Res.MNU_Notice);
                            }
                        }
                        else
                        {
                            string inFirmString = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingStop, service.DisplayName, this.PluginTypeString);
                            Log(inFirmString);

                            if (!isTest)
                                KiesMessageBox.Show(Application.Current.MainWindow, inFirmString, Locale.Resources.Res.MNU_Notice);
                        }
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.CANCELED && this.IsDevice)
                    {
                        // A user cancel on a non-EasyStart phonebook device tab queues a fresh
                        // Load of the current service; Start accepts it because the earlier
                        // ProgressClose already ended the batch. Other tabs call CancelAll again
                        // on the now empty queue, which raises the end event once more.
                        if (!_isEasyStartMode && PluginTypeString == Locale.Resources.Res.MNU_Phonebook)
                        {
                            TaskManager.Add(new PimsTaskLoad(this.CurrentService, this, PluginTypeString, DeviceHelper));
                            TaskManager.Start();
                        }
                        else
                            TaskManager.CancelAll(true, "UserCancel");

                        OnPropertyChanged("TaskManager");
                        this.ShowMessage = true;
                        ShowProgressPercentage = true;

                        Log("사용자가 취소함");
                    }
                    //data 작성중 에러 .....return false로 빠져버림....
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.DSWriteFail)
                    {
                        this.Log(string.Format("{0} : WM단말 이슈로 모든 필드를 Full로 채웠을 경우에는 저장되지 않습니다.", eventArgs.err));

                        string strMsg = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, this.CurrentService.DisplayName, this.PluginTypeString);
                        strMsg += "\r\n" + string.Format(Kies.Locale.Resources.Res.MSG_WMFullSavingErr1, this.PluginTypeString) +
                                    "\r\n" + string.Format(Kies.Locale.Resources.Res.MSG_WMFullSavingErr2, this.PluginTypeString);
                        if (!isTest)
                            KiesMessageBox.Show(Application.Current.MainWindow, strMsg, Locale.Resources.Res.MNU_Notice);
                    }
                    else if (eventArgs != null &&
                            (eventArgs.err == SerivceErrorReason.USB_THREAD_CREATE_FAIL ||
                            eventArgs.err == SerivceErrorReason.Disconnected))
                    {
                        // Only logs the calling thread's last Win32 error, with its message and
                        // stack trace.
                        var lastError = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
                        string data = string.Empty;

                        if (lastError != null)
                            data = lastError.Message + "\r\n" + lastError.StackTrace;

                        this.Log("Disconnected by USER\n" + data);
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.TooLong)
                    {
                        this.Log("파일을 저장하기에는 Directory이름이 너무 깁니다.");

                        if (!isTest)
                            KiesMessageBox.Show(Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_AlertFileSaveState,
                                        Locale.Resources.Res.MNU_Notice);
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.ConnFail)
                    {
                        Log(Kies.Locale.Resources.Res.MSG_NoResponseFromDevice);
                        if (!isTest)
                            KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_NoResponseFromDevice, Locale.Resources.Res.MNU_Notice);
                    }
                    else if (eventArgs != null && eventArgs.err == SerivceErrorReason.DeviceBusy)
                    {
                        Log(Kies.Locale.Resources.Res.MSG_IncommingCalled1);
                        // _isIncomingCall keeps a second busy callback from opening another notice
                        // while one is already shown.
                        if (!isTest && !_isIncomingCall)
                        {
                            this._isIncomingCall = true;
                            string closeButtonContent = string.Empty;
                            string confirmMessage = string.Empty;
                            string title = string.Empty;

                            // While an import or export tab of the device host plugin is active, a
                            // call popup with a tab-specific title and button is shown; otherwise
                            // a plain notice appears.
                            if (this.DeviceHost.MultimediaSync is DeviceHostVM && ((this.DeviceHost.MultimediaSync as DeviceHostVM).IsImportOrExportTab)
                                && this.DeviceHost.PluginHost.PluginTree.CurrentPlugin != null && this.DeviceHost.PluginHost.PluginTree.CurrentPlugin.ToString() == "Kies.Plugin.DeviceHost.DeviceHost")
                            {
                                if ((this.DeviceHost.MultimediaSync as DeviceHostVM).CurrentTab == CurrentImportExportTransferTab.IMPORT_TAB)
                                {
                                    title = Locale.Resources.Res.MNU_DataBackUp;
                                    closeButtonContent = Locale.Resources.Res.MNU_CancelBackup;
                                    confirmMessage = string.Format(Locale.Resources.Res.MSG_BackupCancelGuideFromCall, DeviceHelper.DeviceName);
                                }
                                else if ((this.DeviceHost.MultimediaSync as DeviceHostVM).CurrentTab == CurrentImportExportTransferTab.EXPORT_TAB)
                                {
                                    title = Locale.Resources.Res.MNU_RestoreStep3Title;
                                    closeButtonContent = Locale.Resources.Res.MNU_CancelRestore;
                                    confirmMessage = string.Format(Locale.Resources.Res.MSG_RestoreCancelGuideFromCall, DeviceHelper.DeviceName);
                                }

                                var alerPopup = new global::DeviceHost.Popup.CallReceivedAlertPopup(closeButtonContent, confirmMessage);

                                KiesPopupFrame.Show(Application.Current.MainWindow, alerPopup, title);
                            }
                            else
                            {
                                KiesMessageBox.Show(string.Format("{0}\n{1}", Locale.Resources.Res.MSG_IncommingCalled1, Locale.Resources.Res.MSG_FWU_Complete_Desc4), Locale.Resources.Res.MNU_Notice);
                            }
                            this._isIncomingCall = false;
                        }
                    }
                    else
                    {
                        Log("알수없는 오류 발생");

                        var lastError = new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error());
                        string data = string.Empty;

                        if (lastError != null)
                        {
                            data = lastError.Message + "\r\n" + lastError.StackTrace;
                            Log(data);
                        }
                    }
                    // Local-tab rollback: a current service that has neither saved nor loaded is
                    // removed from the provider. PrevService is restored by writing the field, so
                    // the setter's initialize-or-load logic does not run again.
                    if (IsDevice == false)
                    {
                        if (CurrentService != null &&
                            PrevService != CurrentService &&
                            CurrentService.State != ServiceState.DataSaved &&
                            CurrentService.State != ServiceState.Loaded)
                        {
                            _serviceProvider.RemoveService(this.CurrentService);
                            this.IsLocked = false;
                            _serviceProvider.RemoveService(this._currentService);
                            _currentService = PrevService;
                            PrevService = null;
                        }
                    }
                    if (eventArgs != null)
                    {
                        Log(string.Format("eventArgs.err == {0}", eventArgs.err));
                        if (eventArgs.errExcetion != null)
                        {
                            Log(string.Format("{0} ", eventArgs.errExcetion.Message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("Error : {0} ", ex.Message));
            }
            // Runs after every callback, even when the branches above threw.
            this._requestedAction = null;
            this.OnPropertyChanged("Services");
            // State is raised only for the current service, or when no service is current.
            if (this.CurrentService == service || this.CurrentService == null)
                this.OnPropertyChanged("State");
        }

        public void ProgressStart()
        {
            if (TaskManager.Count > 0)
            {
            }
        }

        /// <summary>
        /// Ends the head task as successful.
        /// </summary>
        public void ProgressClose()
        {
            ProgressClose(true, false, null);
        }

        /// <summary>
        /// Does nothing on an empty queue. Otherwise success ends only the head task, while failure
        /// cancels the whole queue.
        /// </summary>
        public void ProgressClose(bool isSuccessed, bool canceledByUser, string errMessage)
        {
            if (TaskManager.Count > 0)
            {
                PimsTask task = TaskManager[0];

                if (isSuccessed)
                    TaskManager.End();
                else
                    TaskManager.CancelAll(canceledByUser, errMessage);
            }
        }

        /// <summary>
        /// Asks the provider to close. The pending request is kept only when the provider answers
        /// WaitUntilCompleted, so the next state callback can clear it.
        /// </summary>
        public virtual ClosingResponseType RequstClose()
        {
            this.Log();
            ClosingResponseType result = ClosingResponseType.None;

            if (_serviceProvider != null)
                result = _serviceProvider.Close();

            if (result != ClosingResponseType.WaitUntilCompleted)
            {
                this._requestedAction = null;
            }

            return result;
        }

        /// <summary>
        /// Refresh that resets the view.
        /// </summary>
        public virtual bool RefreshContent(object data)
        {
            return RefreshContent(data, true);
        }

        /// <summary>
        /// Must be overridden: the base asserts in debug builds and returns true. reset is false
        /// only on the DataSaved path.
        /// </summary>
        public virtual bool RefreshContent(object data, bool reset)
        {
            Debug.Assert(false, "You must implement this method first", "RefreshContent");
            return true;
        }

        /// <summary>
        /// Must be overridden. Its result becomes MergeTo's _dataToSave, which the following Save
        /// writes. A null result makes MergeTo fail as NODATATOSAVE or USERCANCEL, depending on
        /// areThereDatasToMerge.
        /// </summary>
        public virtual object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            Debug.Assert(false, "You must implement this method first", "MergeTo");
            return null;
        }

        protected virtual void OnCloseCurrentSerivce()
        {
        }

        /// <summary>
        /// File dialog filter for the given direction; the base returns an empty filter.
        /// </summary>
        protected virtual string GetFilter(PimsWorkspaceViewModel.PimsTask.DataProcessFlowEnum type)
        {
            return "";
        }

        public virtual bool ExportToFile()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Used by PimsTaskSave when it has no actor service yet. It may replace the data through
        /// ref, which is why the Save checks the item count again afterwards.
        /// </summary>
        public virtual IService CreateLocalService(ref object sourceData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the chosen file path, or null when no dialog is available, the user cancels, or
        /// the file is empty or missing. The start folder is created first, and the chosen folder
        /// is stored for next time.
        /// </summary>
        public virtual string ShowOpenFileDialog(string defaultFolderPath)
        {
            string file = string.Empty;
            IOpenFileDialog openDialog = PluginHost.CommonDialog.OpenFileDlg;
            if (openDialog == null)
                return null;

            if (!Directory.Exists(defaultFolderPath))
                Directory.CreateDirectory(defaultFolderPath);

            openDialog.Filter = GetFilter(PimsWorkspaceViewModel.PimsTask.DataProcessFlowEnum.Load);
            openDialog.IsMultiSelect = false;
            openDialog.InitialDirectory = defaultFolderPath;

            if (!openDialog.ShowDialog())
                return null;

            if (!ValidateFile(openDialog.FileName))
                return null;

            file = openDialog.FileName;

            SaveLastLocation(file);
            return file;
        }

        /// <summary>
        /// Rejects missing and zero-length files; only the zero-length case tells the user.
        /// </summary>
        private bool ValidateFile(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            FileInfo info = new FileInfo(filePath);
            if (info.Length == 0)
            {
                this.Log(string.Format("{0} : fileSize : {1}", info.Name, info.Length));
                KiesMessageBox.Show(Application.Current.MainWindow, Locale.Resources.Res.MSG_NormalTypeFile, Locale.Resources.Res.MNU_Notice);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null without a provider.
        /// </summary>
        protected virtual IService CreateLocalFileService(string filename)
        {
            if (_serviceProvider == null)
                return null;
            return _serviceProvider.CreateLocalFileService(_deviceProfileCategory, filename, true, null);
        }

        #endregion

        #region Persistent Save/Load
        /// <summary>
        /// Keeps everything before the last backslash as the folder and saves it in the settings.
        /// For example, C:\Data\Pims\book.xml splits into four parts and gives C:\Data\Pims. A
        /// failing settings save is only traced.
        /// </summary>
        public void SaveLastLocation(string fileName)
        {
            string[] strFolders = fileName.Split('\\');
            string directory = strFolders[0];
            for (int i = 1; i < strFolders.Length - 1; i++)
            {
                directory = directory + "\\" + strFolders[i];
            }
            Properties.Settings.Default.Pims_DefaultFolder = directory;
            try
            {
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + e.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Redirects progress notifications to another handler: those of the provider, and those of
        /// the current service when it reports progress.
        /// </summary>
        public void ChangedNotifyHandler(OnNotify notifyHandler)
        {
            if (this._serviceProvider != null)
                this._serviceProvider.OnNotifyHandler = notifyHandler;
            if (this.CurrentService != null && this.CurrentService is IReportsProgress)
                (this.CurrentService as IReportsProgress).OnNotifyHandler = notifyHandler;
        }

        /// <summary>
        /// Returns true at once for a file without a password, and false if a password popup is
        /// already open; the static _IsPopuped flag prevents nesting. Otherwise the popup is shown
        /// modally, and on OK the file password is copied into InputPassword and true is returned.
        /// </summary>
        public static bool CheckLocalFilePassword(IService localService)
        {
            if (string.IsNullOrEmpty(localService.CurrentFilePassword))
                return true;

            if (PasswordInputVM._IsPopuped)
                return false;

            var passwordPopup = new PasswordInput();
            var passwordInputVM = new PasswordInputVM(localService.CurrentFilePassword);

            passwordPopup.DataContext = passwordInputVM;
            PasswordInputVM._IsPopuped = true;
            KiesPopupFrame.Show(Application.Current.MainWindow, passwordPopup, Kies.Locale.Resources.Res.MSG_ImportContacts, true);
            PasswordInputVM._IsPopuped = false;

            if (passwordPopup.Result == MessageBoxResult.OK)
            {
                localService.InputPassword = localService.CurrentFilePassword;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Estimates the space needed by XML-serializing the data into memory and compares it with
        /// the drive's free space. Too little space shows a notice (except in BAT tests) and
        /// returns false. A missing drive name or data also returns false. Any exception, such as
        /// an unknown drive or a type XmlSerializer cannot handle, is logged and the check passes
        /// with true.
        /// </summary>
        public bool CheckPCMemory(Type type, string DriveName, Object _data)
        {
            //디스크의 여유공간 체크
            if (string.IsNullOrEmpty(DriveName))
            {
                this.Log("DriveName is Null");
                return false;
            }
            if (_data == null)
            {
                this.Log("Data is Null");
                return false;
            }
            DriveInfo driverinfo = null;
            System.Xml.Serialization.XmlSerializer serial = null;
            MemoryStream mem = null;
            long needSize = 0;
            try
            {
                driverinfo = new DriveInfo(DriveName);
                serial = new System.Xml.Serialization.XmlSerializer(type, "CalleVex.Common.Data");
                mem = new MemoryStream();
                serial.Serialize(mem, _data);
                needSize = mem.Length;

                if (driverinfo.TotalFreeSpace < (long)needSize)
                {
                    if(!this.IsInBATTest)
                        KiesMessageBox.Show(String.Format("{0}\n{1}", Kies.Locale.Resources.Res.MSG_SaveShortage, Kies.Locale.Resources.Res.MSG_SaveShortage2), Kies.Locale.Resources.Res.MNU_PIMS_Export, MessageBoxButton.OK);
                    return false;
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.ToString());
            }
            finally
            {
                if (mem != null)
                    mem.Close();
            }
            return true;
        }

        /// <summary>
        /// Takes the first character as the drive; D:\Backup\a.xml gives D, which DriveInfo accepts
        /// as a drive letter. An empty path throws.
        /// </summary>
        public string GetDriveName(string FilePath)
        {
            string drive = FilePath.Substring(0, 1);
            return drive;
        }

        #region protected / private
        /// <summary>
        /// Runs once. Managed cleanup detaches the PropertyChanged hook and drops references; the
        /// ServiceProvider is disposed on both the Dispose and the finalizer paths.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (_disposed == true)
                return;

            if (isDisposing)
            {
                PropertyChanged -= OnPropertyChanged;
                // Dispose services and controls
                _theOther = null;

                _requestedAction = null;
            }
            if (_serviceProvider != null)
            {
                _serviceProvider.Dispose();
                _serviceProvider = null;
            }

            base.Dispose(isDisposing);
            _disposed = true;
        }

        protected void Log()
        {
            if (PluginHost != null && this.PluginHost.KiesLogger != null)
                PluginHost.KiesLogger.Log("", KiesLogConstants.Debug);
        }

        /// <summary>
        /// Prefixes each entry with the current service's display name, or None, and the view's
        /// State.
        /// </summary>
        protected void Log(string msg)
        {
            string deviceName = CurrentService != null ? CurrentService.DisplayName : "None";
            if (PluginHost != null)
                PluginHost.KiesLogger.Log(string.Format("[KIES][{0}/{1}] {2}", deviceName, State, msg), KiesLogConstants.Info);
        }

        /// <summary>
        /// Besides logging, shows a modal message box, which blocks the calling thread until it is
        /// closed.
        /// </summary>
        protected void OutputExceptionMessage(string msg, Exception e)
        {
            string errMsg = msg;
            if (e != null)
                errMsg += e.Message + "\r\n" + e.StackTrace;
            Log(errMsg);
            MessageBox.Show(errMsg, "Exception");
        }

        protected string GetDefaultFileName(IService service)
        {
            string name = service.DisplayName;
            return name;
        }
        #endregion

        #region Export / Import

        /// <summary>
        /// Converts a local file through the task queue after validating the file and its password.
        /// The chain is a Load of the file followed by an export-to-file Save with no target
        /// service. The Load hands on a null result, so the Save falls back to the loaded file
        /// service's items and creates its target through CreateLocalService.
        /// </summary>
        public bool ConvertFile(IService localService)
        {
            if (localService == null)
            {
                KiesMessageBox.Show(Application.Current.MainWindow, "파일을 읽을 수 없어서, 작업을 수행할 수 없습니다.", Locale.Resources.Res.MNU_Error);
                return false;
            }

            if (ValidateFile(localService.FilePath) == false)
                return false;

            if (CheckLocalFilePassword(localService) == false)
                return false;

            this._taskManager.Add(new PimsTaskLoad(localService, this, this.PluginTypeString, DeviceHelper));
            this._taskManager.Add(new PimsTaskSave(null, this, localService, null, this.PluginTypeString, true, DeviceHelper));
            this.TaskManager.Start();
            return true;
        }

        /// <summary>
        /// Chooses the source file. Wi-Fi auto-backup mode chooses none, so false is returned;
        /// batch mode uses the stored batch path; otherwise the preloaded path is used when set,
        /// and the open-file dialog when it is not. The file becomes a local service that the
        /// overload below imports.
        /// </summary>
        public virtual bool Import()
        {
            string file = "";

            if (!IsWifiAutoBackup)
            {
                if (IsBatchImportExportMode)
                {
                    file = BatchImportExportFilePath;
                }
                else if (string.IsNullOrEmpty(this.PreloadedFilePath))
                {
                    file = ShowOpenFileDialog(this.DefaultPIMSFolderPath);
                }
                else
                {
                    file = this.PreloadedFilePath;
                }
            }
            if (string.IsNullOrEmpty(file))
                return false;

            IService localService = CreateLocalFileService(file);
            if (localService == null)
                return false;
            _theOther = null;
            return Import(localService);
        }

        /// <summary>
        /// Same as Import() but with a given batch file, which is also stored as
        /// BatchImportExportFilePath.
        /// </summary>
        public virtual bool ImportBatchExportedFile(string filePath)
        {
            this.BatchImportExportFilePath = filePath;

            if (string.IsNullOrEmpty(BatchImportExportFilePath))
                return false;

            IService localService = CreateLocalFileService(BatchImportExportFilePath);
            if (localService == null)
                return false;
            _theOther = null;
            return Import(localService);
        }

        /// <summary>
        /// Builds the import chain: a Load of the file; in EasyStart mode without
        /// IsSupportAsyncObex, a Load of the current service; a MergeTo from the file into the
        /// current service; and in EasyStart mode, a Save into the current service. The Save gets
        /// the merged data through End's result. Outside EasyStart the merge is shown in the view
        /// instead of being saved. A batch is started only if none is running; otherwise the tasks
        /// join the running queue.
        /// </summary>
        protected virtual bool Import(IService localService)
        {
            // After a cancel has left no current service, the first service is taken again.
            if (this.CurrentService == null && this.IsCanceled && this.Services != null && this.Services.Count > 0)
                this.CurrentService = this.Services[0];
            if (this.CurrentService == null)
            {
                KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_CannotStartDeviceService, Locale.Resources.Res.MNU_Notice);
                return false;
            }


            if (localService == null)
            {
                KiesMessageBox.Show(Application.Current.MainWindow, "파일을 읽을 수 없어서, 작업을 수행할 수 없습니다.", Locale.Resources.Res.MNU_Error);
                return false;
            }

            // BAT tests give the password to the file service directly, so the prompt is skipped.
            if (!IsInBATTest)
                if (CheckLocalFilePassword(localService) == false)
                    return false;

            TaskManager.Add(new PimsTaskLoad(localService, this, PluginTypeString, DeviceHelper));
            this.CurrentService.IsSupportAsyncObex = this.IsSupportAsyncObex;
            if (!this.CurrentService.IsSupportAsyncObex && _isEasyStartMode)
                TaskManager.Add(new PimsTaskLoad(CurrentService, this, PluginTypeString, DeviceHelper));
            TaskManager.Add(new PimsTaskMergeTo(localService, this, CurrentService, null, PluginTypeString, DeviceHelper));

            if (_isEasyStartMode)
                TaskManager.Add(new PimsTaskSave(CurrentService, null, null, PluginTypeString, DeviceHelper));

            if (TaskManager.IsStarted == false)
            {
                if (_isEasyStartMode)
                {
                    TaskManager.Start(new PimsTaskImportFromPC(CurrentService.DisplayName, PluginTypeString));
                }
                else
                {
                    TaskManager.Start(new PimsTaskPCtoImport(localService.DisplayName, PluginTypeString));
                }
            }
            return true;
        }

        /// <summary>
        /// Exports to another device by creating a new device service for the target helper. The
        /// chain is a Load of the current service in EasyStart mode, a Load of the target, a
        /// MergeTo from the current service into the target with exportData, and a Save into the
        /// target. Each device task uses the helper of the device it acts on. With exportData on a
        /// device tab, the MergeTo passes the data on unmerged.
        /// </summary>
        public virtual bool ExportToDevice(IDeviceHelper targetDeviceHelper, IPimsDataModel exportData)
        {
            IService service = null;
            try
            {
                service = _serviceProvider.CreateDeviceService(this._deviceProfileCategory, targetDeviceHelper, true, true);
            }
            catch (Exception ex)
            {
                service = null;
                this.Log(ex.ToString());
            }
            if (service == null)
            {
                KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_CannotStartDeviceService, Locale.Resources.Res.MNU_Notice);
                return false;
            }

            if (this._isEasyStartMode)
                TaskManager.Add(new PimsTaskLoad(this.CurrentService, this, this.PluginTypeString, DeviceHelper));
            TaskManager.Add(new PimsTaskLoad(service, this, PluginTypeString, targetDeviceHelper));
            TaskManager.Add(new PimsTaskMergeTo(this.CurrentService, this, service, exportData, PluginTypeString, DeviceHelper));
            TaskManager.Add(new PimsTaskSave(service, null, null, PluginTypeString, targetDeviceHelper));


            if (_isEasyStartMode)
                TaskManager.Start(new PimsTaskExportToDevice(CurrentService.DisplayName, service.DisplayName, PluginTypeString));
            else
                TaskManager.Start();
            return true;
        }

        public virtual bool ExportToDevice(IDeviceHelper targetDeviceHelper)
        {
            return ExportToDevice(targetDeviceHelper, null);
        }

        /// <summary>
        /// Exports to a file target. A current service with a storage location other than None
        /// needs a DeviceHelper with a device. The chain is a Load of the current service in
        /// EasyStart mode, then an export-to-file Save of exportData, or of the current service's
        /// items when exportData is null. EasyStart wraps the batch in a display task labelled with
        /// the device IMEI.
        /// </summary>
        public bool ExportToFile(IService targetService, object exportData)
        {
            if (TaskManager == null)
            {
                return false;
            }

            if (TaskManager == null)
            {
                this.Log("TaskManager is null");
                return false;
            }

            if (CurrentService == null)
            {
                this.Log("CurrentService is null");
                return false;
            }

            var storage = CurrentService.StorageLocation;

            if (CurrentService.StorageLocation != StorageLocationType.None && DeviceHelper == null)
            {
                this.Log("DeviceHelper is null");
                return false;
            }

            if (CurrentService.StorageLocation != StorageLocationType.None && DeviceHelper.Device == null)
            {
                this.Log("DeviceHelper.Device is null");
                return false;
            }

            // Copied so the tasks of this batch suppress message boxes during BAT tests.
            TaskManager.IsInBATTest = this.IsInBATTest;

            if (this._isEasyStartMode)
                TaskManager.Add(new PimsTaskLoad(this.CurrentService, this, this.PluginTypeString, DeviceHelper));

            if (exportData != null)
                TaskManager.Add(new PimsTaskSave(targetService, this, null, exportData as IPimsDataModel, PluginTypeString, true, DeviceHelper));
            else
                TaskManager.Add(new PimsTaskSave(targetService, this, this.CurrentService, null, PluginTypeString, true, DeviceHelper));

            if (_isEasyStartMode)
                TaskManager.Start(new PimsTaskExportToPC(CurrentService == null ? "" : CurrentService.DisplayName, PluginTypeString, DeviceHelper.Device.IMEI));
            else
                TaskManager.Start();

            return true;
        }
        #endregion

        //for test automation
        public string GetDeviceName()
        {
            if (this.DeviceHelper != null)
                return this.DeviceHelper.DeviceName;
            else
                return string.Empty;
        }

        #region abstract class and Impl
        /// <summary>
        /// Base of every queued task. Subclasses implement Execute, which returns a boxed bool.
        /// Successed, Failed and Canceled set the final title and status; the task manager calls
        /// them when the task leaves the queue.
        /// </summary>
        public abstract class PimsTask : TaskProvider
        {
            protected IDeviceHelper _deviceHelper;
            public IDeviceHelper TaskDeviceHelper
            {
                get
                {
                    return _deviceHelper;
                }
            }

            public enum DataProcessFlowEnum
            {
                None,
                Load,
                Save,
                MergeTo
            };

            /// <summary>
            /// Read by RestoreTaskDS to decide whether a calendar store is put back after this
            /// task.
            /// </summary>
            public DataProcessFlowEnum _actionType;
            // Model
            public IService _actorService;
            /// <summary>
            /// Partner service: the data source of a Save and the target of a MergeTo. After the
            /// last task, CancelAll and End dispose it if it is stand-alone.
            /// </summary>
            public IService _otherService;

            /// <summary>
            /// Data supplied when the task is built, or produced by Execute; End passes it to the
            /// next task as its param.
            /// </summary>
            public object _dataToSave;

            // View
            public PimsWorkspaceViewModel _actorWorkspace;

            /// <summary>
            /// True when the actor service has a DeviceConnection; it picks device or file wording
            /// for Load messages.
            /// </summary>
            protected bool _isActorDevice;

            // ExportToFile Flag
            public bool _isExportToFileTask;

            //Localization 
            public string StartMessage;
            public string EndMessage;
            public string FailedMessage;
            public string AbortedMessage;
            public bool IsInBATTest;

            /// <summary>
            /// Set by Start once a job exists for this task.
            /// </summary>
            public bool IsTaskEnqueued = false;

            public bool IsWifiAutoBackup;

            /// <summary>
            /// Makes a Load visible in the progress manager even when device load progress is
            /// hidden.
            /// </summary>
            public bool IsForceShowProgress;

            /// <summary>
            /// Copied from the service only by the second constructor. ExcuteTask ends tasks with
            /// this flag straight after Execute.
            /// </summary>
            public bool IsSupportAsyncObex { get; set; }

            public bool IsEasyStartMode
            {
                get
                {
                    if (this._actorWorkspace == null)
                        return false;
                    else
                        return this._actorWorkspace._isEasyStartMode;
                }
            }

            public bool IsDeviceTask
            {
                get
                {
                    if (this._actorService == null)
                        return false;
                    else
                        return this._actorService.IsDevice;
                }
            }

            /// <summary>
            /// Set by a calendar Load that removed its task data store, which taskDS then holds.
            /// isExport marks a calendar Load without a source service.
            /// </summary>
            public bool IsSubtractTaskDS = false;
            public bool isExport = false;
            public PimsDeviceDataStoreBase<CalendarItems> taskDS = null;

            /// <summary>
            /// Used by display tasks; leaves every field at its default and attaches no Aborted
            /// handler.
            /// </summary>
            internal PimsTask() { }

            /// <summary>
            /// Leaves the task blank when actorService is null. Tasks built this way never copy
            /// IsSupportAsyncObex, so unless they are custom tasks they end through service
            /// callbacks. The export flag is still false at this point, so the device flag always
            /// reflects the actor's DeviceConnection.
            /// </summary>
            internal PimsTask(IService actorService, PimsWorkspaceViewModel actorWorkspace, DataProcessFlowEnum actionType, IService otherService, object actorData, IDeviceHelper deviceHelper)
            {
                if (actorService == null)
                    return;

                this.Title = Locale.Resources.Res.MNU_PrepareToSomething;
                this._actorService = actorService;

                this._actionType = actionType;
                this._otherService = otherService;

                this._dataToSave = actorData;
                this._actorWorkspace = actorWorkspace;

                if (!_isExportToFileTask)
                    this._isActorDevice = actorService.DeviceConnection != null;


                if (deviceHelper != null && deviceHelper.Device != null && deviceHelper.Device.IMEI != null)
                    this.IMEI = deviceHelper.Device.IMEI;

                this.Current = 0;

                // Progress is indeterminate unless the service reports progress.
                this.IsIndeterminate = !(actorService is IReportsProgress);
                this.IsShowAbortButton = false;

                this.Aborted += Taskprovider_Aborted;
                this._deviceHelper = deviceHelper;
            }

            /// <summary>
            /// Same setup, but it accepts a null actor service, because an export Save creates its
            /// target later. It also records the export-to-file flag and the service's
            /// IsSupportAsyncObex.
            /// </summary>
            internal PimsTask(IService actorService, PimsWorkspaceViewModel actorWorkspace, DataProcessFlowEnum actionType, IService otherService, object actorData, bool isExportToFileTask, IDeviceHelper deviceHelper)
            {
                this.Title = Locale.Resources.Res.MNU_PrepareToSomething;
                this._actorService = actorService;

                this._actionType = actionType;
                this._otherService = otherService;

                this._dataToSave = actorData;
                this._actorWorkspace = actorWorkspace;

                this._isExportToFileTask = isExportToFileTask;

                if (deviceHelper != null && deviceHelper.Device != null && deviceHelper.Device.IMEI != null)
                    this.IMEI = deviceHelper.Device.IMEI;

                if (!_isExportToFileTask && actorService != null)
                    this._isActorDevice = actorService.DeviceConnection != null;


                this.Current = 0;

                this.IsIndeterminate = !(actorService is IReportsProgress);
                this.IsShowAbortButton = false;

                if (actorService != null)
                    this.IsSupportAsyncObex = actorService.IsSupportAsyncObex;

                this.Aborted += Taskprovider_Aborted;

                this._deviceHelper = deviceHelper;
            }

            /// <summary>
            /// Overridden by every concrete task; ExcuteTask unboxes the returned object as bool.
            /// </summary>
            public virtual object Execute(object param)
            {
                Debug.Assert(false, "You must be implemented.", "Execute");
                throw new NotImplementedException();
            }

            /// <summary>
            /// Overload that ExcuteTask calls for export-to-file tasks.
            /// </summary>
            public virtual object Execute(IPimsDataModel param)
            {
                Debug.Assert(false, "You must be implemented.", "Execute");
                throw new NotImplementedException();
            }

            /// <summary>
            /// Called by End. The title switches to EndMessage before the status change and the
            /// Complete call, and the service's timestamp difference is reset. Returns null.
            /// </summary>
            public virtual object Successed(object param)
            {
                OBRARENLogger.Log("PimsTask.Successed");

                this.Title = EndMessage;

                ((ITaskProvider)this).TaskStatus = TaskStatus.Completed;
                ((ITaskProvider)this).Complete();

                if (_actorService != null)
                    _actorService.ResetIsLastModifiedTimeStampDiff();

                return null;
            }

            /// <summary>
            /// Called by CancelAll. The title is set before Abort so the Aborted handler sees
            /// FailedMessage and keeps it.
            /// </summary>
            public virtual void Failed(object param)
            {
                this.Title = FailedMessage;
                ((ITaskProvider)this).TaskStatus = TaskStatus.Failed;
                ((ITaskProvider)this).Abort();

                if (_actorService != null)
                    _actorService.ResetIsLastModifiedTimeStampDiff();
            }

            /// <summary>
            /// Same as Failed, but with the abort text and the Aborted status, for user cancels.
            /// </summary>
            public virtual void Canceled(object param)
            {
                this.Title = AbortedMessage;
                ((ITaskProvider)this).TaskStatus = TaskStatus.Aborted;
                ((ITaskProvider)this).Abort();

                if (_actorService != null)
                    _actorService.ResetIsLastModifiedTimeStampDiff();
            }

            /// <summary>
            /// Runs on every abort. A title that is neither the abort nor the failure text becomes
            /// the abort text. A service that supports cancellation is asked to cancel and marks
            /// its workspace IsCanceled, which Import later uses to pick the first service again.
            /// </summary>
            private void Taskprovider_Aborted(ITaskProvider taskProvider)
            {
                if (taskProvider.Title != AbortedMessage && taskProvider.Title != FailedMessage)
                    taskProvider.Title = AbortedMessage;

                if (_actorService is ISupportsCancellation == false)
                    return;

                (_actorService as ISupportsCancellation).RequestCancelData();

                if (_actorWorkspace != null)
                    _actorWorkspace.IsCanceled = true;
            }

            private object End()
            {
                return null;
            }
        }

        /// <summary>
        /// Loads its actor service through RequestLoadData. The messages say loading for device
        /// services and importing for file services.
        /// </summary>
        protected class PimsTaskLoad : PimsTask
        {
            public PimsWorkspaceViewModel ActorWorkspace
            {
                get { return _actorWorkspace; }
                set { _actorWorkspace = value; }
            }
            /// <summary>
            /// Set only by the calendar constructors; it enables the task store handling in
            /// Execute.
            /// </summary>
            public bool isCalendar = false;
            public bool isExportToDevice = false;
            public bool isSupportSPlanner = false;
            /// <summary>
            /// Local calendar file whose header decides whether the task store is removed.
            /// </summary>
            public IService SourceService { get; set; }

            /// <summary>
            /// Adds IsForceShowProgress on top of the standard Load.
            /// </summary>
            public PimsTaskLoad(IService actorService, PimsWorkspaceViewModel actorWorkspace, string pluginTypeString, IDeviceHelper deviceHelper, bool isForceShowProgress)
                : this(actorService, actorWorkspace, pluginTypeString, deviceHelper)
            {
                IsForceShowProgress = isForceShowProgress;
            }

            string _currentDBVersion = "Version:2.0;";

            /// <summary>
            /// Passes a null workspace to the base, then sets it through ActorWorkspace. With a
            /// null service it returns before any message or title is set.
            /// </summary>
            public PimsTaskLoad(IService actorService, PimsWorkspaceViewModel actorWorkspace, string pluginTypeString, IDeviceHelper deviceHelper)
                : base(actorService, null, DataProcessFlowEnum.Load, null, null, deviceHelper)
            {
                if (actorService == null)
                    return;

                this.ActorWorkspace = actorWorkspace;
                string name = String.Empty;
                this.ItemType = pluginTypeString;
                this.TaskStatus = TaskStatus.None;
                if (actorService != null)
                    name = actorService.DisplayName;
                if (this._isActorDevice)
                {
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoading, actorService.DisplayName, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingCompleted, actorService.DisplayName, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingStop, actorService.DisplayName, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingCanceled, actorService.DisplayName, pluginTypeString);
                }
                else
                {
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImporting, actorService.DisplayName, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCompleted, actorService.DisplayName, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingStop, actorService.DisplayName, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCanceled, actorService.DisplayName, pluginTypeString);
                }
                this.Title = this.StartMessage;
            }

            /// <summary>
            /// Calendar Load; without a source service it counts as an export.
            /// </summary>
            public PimsTaskLoad(IService actorService, IService sourceService, PimsWorkspaceViewModel actorWorkspace, string pluginTypeString,
                            IDeviceHelper deviceHelper, bool isExportToDevice)
                : base(actorService, null, DataProcessFlowEnum.Load, null, null, deviceHelper)
            {
                if (actorService == null)
                    return;

                this.isCalendar = true;
                this.isExportToDevice = isExportToDevice;
                this.SourceService = sourceService;
                if (sourceService == null)
                {
                    this.isExport = true;
                }
                this.ActorWorkspace = actorWorkspace;
                string name = String.Empty;
                if (actorService != null)
                    name = actorService.DisplayName;
                if (this._isActorDevice)
                {
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoading, actorService.DisplayName, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingCompleted, actorService.DisplayName, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingStop, actorService.DisplayName, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageLoadingCanceled, actorService.DisplayName, pluginTypeString);
                }
                else
                {
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImporting, actorService.DisplayName, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCompleted, actorService.DisplayName, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingStop, actorService.DisplayName, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCanceled, actorService.DisplayName, pluginTypeString);
                }
                this.Title = this.StartMessage;
            }
            public PimsTaskLoad(IService actorService, IService sourceService, PimsWorkspaceViewModel actorWorkspace, string pluginTypeString,
                                IDeviceHelper deviceHelper, bool isExportToDevice, bool isSupportSPlanner)
                : this(actorService, sourceService, actorWorkspace, pluginTypeString, deviceHelper, isExportToDevice)
            {
                this.isSupportSPlanner = isSupportSPlanner;
            }

            /// <summary>
            /// Shows the abort button only for cancellable services. For calendar loads without
            /// isSupportSPlanner, it removes the device service's TaskDeviceDataStore before
            /// loading in these cases: the load is an export or an export to a device; or it comes
            /// from a local file whose header version equals _currentDBVersion and whose data
            /// supports tasks; or from one whose version differs and whose data does not. The
            /// removed store is kept for RestoreTaskDS. The result is whatever the service's
            /// RequestLoadData returns.
            /// </summary>
            public override object Execute(object param)
            {
                this.IsShowAbortButton = _actorService is ISupportsCancellation;

                //obex에서 calendar load 시 phonenumber 로딩을위한 Task 제거..
                CalendarLocalService localService = SourceService as CalendarLocalService;
                if (isCalendar && !isSupportSPlanner)
                {
                    if (isExport || isExportToDevice || ((localService != null && localService._header.version == _currentDBVersion && localService._data.IsSupportTask) || (localService != null && localService._header.version != _currentDBVersion && !localService._data.IsSupportTask)))
                    {
                        foreach (var temp in (_actorService as PimsDeviceServiceBase<CalendarItems>)._dataStores)
                        {
                            if (temp is TaskDeviceDataStore)
                            {
                                this.taskDS = temp;
                                (_actorService as PimsDeviceServiceBase<CalendarItems>)._dataStores.Remove(taskDS);
                                this.IsSubtractTaskDS = true;
                                break;
                            }
                        }
                    }
                }

                return _actorService.RequestLoadData();
            }
        }

        /// <summary>
        /// Writes data into its actor service, creating that service through the workspace when
        /// there is none. FailReason tells ExcuteTask how to cancel on failure.
        /// </summary>
        protected class PimsTaskSave : PimsTask
        {
            private string _pluginTypeString;
            public SaveFailReason FailReason;

            /// <summary>
            /// Save without a workspace or export flag. The messages name the actor service, or
            /// nothing when it is null.
            /// </summary>
            public PimsTaskSave(IService actorService, IService dataContainerService, object data, string pluginTypeString, IDeviceHelper deviceHelper)
                : base(actorService, null, DataProcessFlowEnum.Save, dataContainerService, data, deviceHelper)
            {
                string serviceName = actorService != null ? actorService.DisplayName : "";
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSaving, serviceName, pluginTypeString);
                this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCompleted, serviceName, pluginTypeString);
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, serviceName, pluginTypeString);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, serviceName, pluginTypeString);
                this.Title = this.StartMessage;
                _pluginTypeString = pluginTypeString;
            }

            /// <summary>
            /// With isExportToFileTask set, the messages name the PC until Execute knows the real
            /// target.
            /// </summary>
            public PimsTaskSave(IService actorService, PimsWorkspaceViewModel actorWorkspace, IService dataContainerService, IPimsDataModel data, string pluginTypeString, bool isExportToFileTask, IDeviceHelper deviceHelper)
                : base(actorService, null, DataProcessFlowEnum.Save, dataContainerService, data, isExportToFileTask, deviceHelper)
            {
                this._isExportToFileTask = isExportToFileTask;
                this._actorWorkspace = actorWorkspace;
                _pluginTypeString = pluginTypeString;
                this.ItemType = pluginTypeString;

                this.TaskStatus = TaskStatus.None;
                if (!_isExportToFileTask)
                {
                    string serviceName = actorService != null ? actorService.DisplayName : "";
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSaving, serviceName, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCompleted, serviceName, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, serviceName, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, serviceName, pluginTypeString);
                    this.Title = this.StartMessage;
                }
                else
                {
                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSaving, Kies.Locale.Resources.Res.MNU_PC, pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCompleted, Kies.Locale.Resources.Res.MNU_PC, pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, Kies.Locale.Resources.Res.MNU_PC, pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, Kies.Locale.Resources.Res.MNU_PC, pluginTypeString);
                    this.Title = this.StartMessage;
                }
            }

            /// <summary>
            /// Data comes from the task itself, then from the previous task's result, then from the
            /// partner service's items; no data returns null. Without an actor service one is
            /// created through the workspace, and if there is still none, false is returned. The
            /// messages are refreshed with the real service name before saving. A FailReason of
            /// NONE or Cancel counts as success; any other, or an exception (recorded as
            /// EXCEPTION_HANDLE), returns false.
            /// </summary>
            public override object Execute(object param)
            {
                try
                {
                    OBRARENLogger.Log("[PimsTask] PimsTaskSave");
                    this.IsShowAbortButton = _actorService is ISupportsCancellation;

                    if (this._dataToSave == null)
                    {
                        if (param != null)
                            this._dataToSave = param;
                        else if (this._otherService != null)
                            this._dataToSave = _otherService.GetItems();
                    }
                    if (this._dataToSave == null)
                        return null;

                    if (this._actorService == null)
                        this._actorService = this._actorWorkspace.CreateLocalService(ref this._dataToSave);

                    if (this._actorService == null)
                        return false;
                    this._isActorDevice = this._actorService.DeviceConnection != null;

                    this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSaving, _actorService.DisplayName, _pluginTypeString);
                    this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCompleted, _actorService.DisplayName, _pluginTypeString);
                    this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, _actorService.DisplayName, _pluginTypeString);
                    this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, _actorService.DisplayName, _pluginTypeString);
                    this.Title = this.StartMessage;

                    this.FailReason = this._actorService.RequestSaveData(this._dataToSave);

                    if (this.FailReason != SaveFailReason.NONE && this.FailReason != SaveFailReason.Cancel)
                        return false;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message + ex.StackTrace);
                    this.FailReason = SaveFailReason.EXCEPTION_HANDLE;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Export-to-file path with the same data lookup, but data that is not an
            /// IPimsDataModel returns null. An export with zero items returns false with NoData,
            /// telling the user only outside BAT, Wi-Fi and batch modes. The count is checked again
            /// after CreateLocalService, because that call may replace the data.
            /// </summary>
            public override object Execute(IPimsDataModel param)
            {
                try
                {
                    if (this._dataToSave == null)
                    {
                        if (param != null)
                            this._dataToSave = param;
                        else if (this._otherService != null)
                            this._dataToSave = _otherService.GetItems();
                    }
                    if (this._dataToSave == null)
                        return null;

                    if (!(this._dataToSave is IPimsDataModel))
                        return null;

                    if (_isExportToFileTask)
                    {
                        OBRARENLogger.Log(string.Format("[Kies] itemCount: {0}", (this._dataToSave as IPimsDataModel).ItemsCount));
                        if ((this._dataToSave as IPimsDataModel).ItemsCount == 0)
                        {
                            if (!this.IsInBATTest && !IsWifiAutoBackup &&
                                this._actorWorkspace != null && !this._actorWorkspace.IsBatchImportExportMode)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, string.Format(Kies.Locale.Resources.Res.MSG_NoItemToSave, this._pluginTypeString),
                                    Locale.Resources.Res.MNU_Notify, "PimsImportExport");
                            }
                            this.FailReason = SaveFailReason.NoData;
                            return false;
                        }

                        if (this._actorService == null)
                            this._actorService = this._actorWorkspace.CreateLocalService(ref this._dataToSave);

                        if (this._actorService == null)
                            return false;

                        if (this._dataToSave != null && this._dataToSave is IPimsDataModel && (this._dataToSave as IPimsDataModel).ItemsCount == 0)
                        {
                            if (!IsInBATTest && !IsWifiAutoBackup && this._actorWorkspace != null && !this._actorWorkspace.IsBatchImportExportMode)
                            {
                                KiesMessageBox.Show(string.Format(Kies.Locale.Resources.Res.MSG_NoItemToSave, this._pluginTypeString),
                                                    Locale.Resources.Res.MNU_Notify);
                            }
                            this.FailReason = SaveFailReason.NoData;
                            return false;
                        }

                        this._isActorDevice = this._actorService.DeviceConnection != null;
                        this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSaving, this._actorService.DisplayName, this._pluginTypeString);
                        this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCompleted, this._actorService.DisplayName, this._pluginTypeString);
                        this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, this._actorService.DisplayName, this._pluginTypeString);
                        this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, this._actorService.DisplayName, this._pluginTypeString);
                        this.Title = this.StartMessage;
                    }
                    this.FailReason = this._actorService.RequestSaveData(this._dataToSave);
                    if (this.FailReason != SaveFailReason.NONE && this.FailReason != SaveFailReason.Cancel)
                        return false;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message + ex.StackTrace);
                    this.FailReason = SaveFailReason.EXCEPTION_HANDLE;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Merges source items into a target. As a PimsTaskCustom it is ended by ExcuteTask right
        /// after Execute, and the merged data reaches the following Save through End.
        /// </summary>
        protected class PimsTaskMergeTo : PimsTaskCustom
        {
            public enum MergeResult
            {
                NONE,
                SUCCESS,
                USERCANCEL,
                NODATATOSAVE,
                FAIL,
            }
            private string _pluginTypeString;
            /// <summary>
            /// Read by ExcuteTask to pick between a user cancel and a failure.
            /// </summary>
            public MergeResult MergeFailReason;

            /// <summary>
            /// Needs a non-null actorService, whose DisplayName goes into the messages.
            /// </summary>
            public PimsTaskMergeTo(IService actorService, PimsWorkspaceViewModel actorWorkspace, IService targetService, object data, string pluginTypeString, IDeviceHelper deviceHelper)
                : base(actorService, actorWorkspace, DataProcessFlowEnum.MergeTo, targetService, data, deviceHelper)
            {
                this._actorWorkspace = actorWorkspace;
                _pluginTypeString = pluginTypeString;

                this.StartMessage = Kies.Locale.Resources.Res.MNU_PrepareToSomething;
                this.EndMessage = Locale.Resources.Res.MNU_Complete;
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, this._actorService.DisplayName, _pluginTypeString);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, this._actorService.DisplayName, _pluginTypeString);
                this.Title = Kies.Locale.Resources.Res.MNU_PrepareToSomething;
            }

            /// <summary>
            /// Without given data, the actor's items are merged into PimsBackUpData when that is
            /// set, and otherwise into the partner service's items. On a local tab, given data is
            /// merged into the partner's items; on a device tab it passes through unchanged. An
            /// empty source stops with NODATATOSAVE. Outside EasyStart, a device tab shows the
            /// merged data and marks it changed. Any exception gives FAIL.
            /// </summary>
            public override object Execute(object param)
            {
                try
                {
                    OBRARENLogger.Log("[PimsTask] PimsTaskMergeTo");
                    this.IsShowAbortButton = _actorService is ISupportsCancellation;


                    if (this._dataToSave == null && this._actorWorkspace != null)
                    {
                        IPimsDataModel srcData = _actorService.GetItems() as IPimsDataModel;
                        if (srcData.ItemsCount == 0)
                        {
                            KiesLogger.Log("srcData.ItemsCount is 0");
                            if (!IsInBATTest && !IsWifiAutoBackup && this._actorWorkspace != null && !this._actorWorkspace.IsBatchImportExportMode)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, string.Format(Kies.Locale.Resources.Res.MSG_NoItemToSave, this._pluginTypeString),
                                    Locale.Resources.Res.MNU_Notify, "PimsImportExport");
                            }
                            this.MergeFailReason = MergeResult.NODATATOSAVE;
                            return false;
                        }

                        if (this._actorWorkspace.PimsBackUpData != null)
                        {
                            this._dataToSave = this._actorWorkspace.Merge(srcData, this._actorWorkspace.PimsBackUpData, _actorService, this._otherService, this._otherService.DisplayName);
                        }
                        else
                        {
                            this._dataToSave = this._actorWorkspace.Merge(srcData, _otherService.GetItems(), _actorService, this._otherService, this._otherService.DisplayName);
                        }
                    }
                    else if (this._actorWorkspace != null && !this._actorWorkspace.IsDevice && this._dataToSave != null)
                    {
                        var srcData = this._dataToSave as IPimsDataModel;
                        if (srcData.ItemsCount == 0)
                        {
                            if (!IsInBATTest && !IsWifiAutoBackup && this._actorWorkspace != null && !this._actorWorkspace.IsBatchImportExportMode)
                            {
                                KiesMessageBox.Show(Application.Current.MainWindow, string.Format(Kies.Locale.Resources.Res.MSG_NoItemToSave, this._pluginTypeString),
                                                    Locale.Resources.Res.MNU_Notify, "PimsImportExport");
                            }
                            this.MergeFailReason = MergeResult.NODATATOSAVE;
                            return false;
                        }

                        this._dataToSave = this._actorWorkspace.Merge(srcData, this._otherService.GetItems(), this._actorService, this._otherService, this._otherService.DisplayName);
                    }

                    if (this._dataToSave == null)
                    {
                        if (!_actorWorkspace.areThereDatasToMerge)
                        {
                            this.MergeFailReason = MergeResult.NODATATOSAVE;
                        }
                        else
                        {
                            this.MergeFailReason = MergeResult.USERCANCEL;
                        }
                        return false;
                    }

                    if (!this._actorWorkspace._isEasyStartMode)
                    {
                        if (this._actorWorkspace.IsDevice)
                        {
                            this._actorWorkspace.RefreshContent(_dataToSave);
                            this._actorWorkspace.IsDataChanged = true;
                        }
                    }

                    this.MergeFailReason = MergeResult.SUCCESS;

                    return true;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(string.Format("[PimsTask] PimsTaskMergeTo error : {0}", e.ToString()));
                    this.MergeFailReason = MergeResult.FAIL;
                    return false;
                }
            }
        }

        /// <summary>
        /// Umbrella for an EasyStart import. Only StartMessage differs; the other three texts share
        /// one generic text.
        /// </summary>
        public class PimsTaskImportFromPC : PimsTaskForDisplay
        {
            public PimsTaskImportFromPC(string deviceName, string contantsName)
                : base(contantsName)
            {
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_RestoringContent, contantsName);
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_RestoringContent, contantsName);
                this.EndMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.Title = StartMessage;

            }
        }

        /// <summary>
        /// Umbrella for an EasyStart export to a file, tagged with the device IMEI.
        /// </summary>
        public class PimsTaskExportToPC : PimsTaskForDisplay
        {
            public PimsTaskExportToPC(string deviceName, string contantsName, string imei)
                : base(contantsName)
            {
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_BackupProgress, contantsName);
                this.EndMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.IMEI = imei;
                this.Title = StartMessage;
            }
        }

        /// <summary>
        /// Umbrella for an EasyStart export to another device. The message takes the other device,
        /// this device and the content type, in that order.
        /// </summary>
        protected class PimsTaskExportToDevice : PimsTaskForDisplay
        {
            public PimsTaskExportToDevice(string deviceName, string otherDeviceName, string contantsName)
                : base(contantsName)
            {
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_ExportToDevice, otherDeviceName, deviceName, contantsName);
                this.EndMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MNU_PrepareToSomething);
                this.Title = StartMessage;
            }
        }

        /// <summary>
        /// Umbrella for a non-EasyStart import, with the usual import messages.
        /// </summary>
        public class PimsTaskPCtoImport : PimsTaskForDisplay
        {
            public PimsTaskPCtoImport(string DisplayName, string contantsName)
                : base(contantsName)
            {
                this.StartMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImporting, DisplayName, contantsName);
                this.EndMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCompleted, DisplayName, contantsName);
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingStop, DisplayName, contantsName);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageImportingCanceled, DisplayName, contantsName);
                this.Title = this.StartMessage;
            }
        }

        /// <summary>
        /// Umbrella task shown in place of the batch's tasks. The manager points ExcutedTask at the
        /// task it runs, so an abort from the progress UI can reach that task's service.
        /// </summary>
        public class PimsTaskForDisplay : PimsTask
        {
            public PimsTask ExcutedTask;

            public PimsTaskForDisplay(string pluginTypeString)
            {
                this.IsIndeterminate = false;
                this.IsShowAbortButton = true;
                this.ItemType = pluginTypeString;

                this.Aborted += PimsTaskImportExport_Aborted;
            }

            /// <summary>
            /// Takes the abort text unless the title is already the failure or abort text. It asks
            /// the running task's service to cancel if it can, and marks that task's workspace
            /// IsCanceled even when the service cannot cancel.
            /// </summary>
            private void PimsTaskImportExport_Aborted(ITaskProvider obj)
            {
                if (this.Title != AbortedMessage && this.Title != FailedMessage)
                    this.Title = AbortedMessage;

                if (ExcutedTask != null)
                {
                    var supportsCancellation = ExcutedTask._actorService as ISupportsCancellation;
                    {
                        if (supportsCancellation != null)
                            supportsCancellation.RequestCancelData();
                        if (ExcutedTask._actorWorkspace != null)
                            ExcutedTask._actorWorkspace.IsCanceled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a CustomTaskFunc as a queued step; ExcuteTask ends it right after Execute, whatever
        /// the outcome.
        /// </summary>
        protected class PimsTaskCustom : PimsTask
        {
            private string _pluginTypeString;
            private PimsWorkspaceViewModel.CustomTaskFunc _customFunc;

            public SaveFailReason FailReason;

            /// <summary>
            /// Constructor for subclasses such as PimsTaskMergeTo; no messages are set.
            /// </summary>
            public PimsTaskCustom(IService actorService, PimsWorkspaceViewModel actorWorkspace, DataProcessFlowEnum process, IService targetService, object data, IDeviceHelper deviceHelper)
                : base(actorService, actorWorkspace, process, targetService, data, deviceHelper)
            {
            }

            /// <summary>
            /// Uses the save wording for the failure and cancel messages.
            /// </summary>
            public PimsTaskCustom(IService actorService, PimsWorkspaceViewModel actorWorkspace, string pluginTypeString, IDeviceHelper deviceHelper, PimsWorkspaceViewModel.CustomTaskFunc func)
                : base(actorService, actorWorkspace, DataProcessFlowEnum.None, null, null, deviceHelper)
            {
                this._actorWorkspace = actorWorkspace;
                _pluginTypeString = pluginTypeString;
                this._customFunc = func;
                string serviceName = actorService != null ? actorService.DisplayName : "";

                this.ItemType = pluginTypeString;

                this.TaskStatus = TaskStatus.None;
                this.StartMessage = Kies.Locale.Resources.Res.MNU_PrepareToSomething;
                this.EndMessage = Locale.Resources.Res.MNU_Complete;
                this.FailedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingStop, serviceName, _pluginTypeString);
                this.AbortedMessage = string.Format(Kies.Locale.Resources.Res.MSG_TaskMessageSavingCanceled, serviceName, _pluginTypeString);
                this.Title = Kies.Locale.Resources.Res.MNU_PrepareToSomething;
            }

            /// <summary>
            /// Without given data, an empty actor service stops the task with NoData, telling the
            /// user only outside BAT, Wi-Fi and batch modes. Otherwise the function receives the
            /// previous task's result; without a function the task fails.
            /// </summary>
            public override object Execute(object param)
            {
                OBRARENLogger.Log("[PimsTask] PimsTaskCustom");

                if (this._dataToSave == null && this._actorWorkspace != null)
                {
                    IPimsDataModel srcData = this._actorService.GetItems() as IPimsDataModel;
                    if (srcData.ItemsCount == 0)
                    {
                        KiesLogger.Log("srcData.ItemsCount is 0");

                        if (!IsInBATTest && !IsWifiAutoBackup && this._actorWorkspace != null && !this._actorWorkspace.IsBatchImportExportMode)
                        {
                            KiesMessageBox.Show(Application.Current.MainWindow, string.Format(Kies.Locale.Resources.Res.MSG_NoItemToSave, this._pluginTypeString),
                                        Locale.Resources.Res.MNU_Notify, "PimsImportExport");
                        }
                        this.FailReason = SaveFailReason.NoData;
                        return false;
                    }
                }

                if (this._customFunc != null)
                    return this._customFunc(param);

                return false;
            }
        }
        #endregion

        #region ShowLoadingAnimation property
        /// <summary>
        /// Switched on by Start and off by CallEndAllTaskEvent. Switching it off on a phonebook
        /// main view model, detected by its runtime type name, also calls
        /// SetMainMenuForPhonebookPluginCommand.
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get
            {
                return _showLoadingAnimation;
            }
            set
            {
                _showLoadingAnimation = value;

                if (!value == true)
                {
                    var typeString = this.GetType();
                    if (typeString.FullName.Contains("PhonebookMainViewModel"))
                    {
                        this.SetMainMenuForPhonebookPluginCommand();
                    }
                }

                OnPropertyChanged("ShowLoadingAnimation");
            }
        }

        /// <summary>
        /// Hook for the phonebook main view model; empty here.
        /// </summary>
        public virtual void SetMainMenuForPhonebookPluginCommand()
        {
        }

        private bool _showLoadingAnimation = false;
        #endregion

        #region  ShowMessage property
        /// <summary>
        /// Turned on by the request methods and off at the end of each batch.
        /// </summary>
        public bool ShowMessage
        {
            get
            {
                return _showMessage;
            }
            set
            {
                _showMessage = value;

                OnPropertyChanged("ShowMessage");
            }
        }

        /// <summary>
        /// Same lifecycle as ShowMessage; RequestLoadData turns it on only for device tabs.
        /// </summary>
        public bool ShowProgressPercentage
        {
            get
            {
                return _showProgressPercentage;
            }
            set
            {
                _showProgressPercentage = value;

                OnPropertyChanged("ShowProgressPercentage");
            }
        }

        private bool _showMessage = false;
        private bool _showProgressPercentage = false;

        #endregion

        /// <summary>
        /// Maps the concrete view model type to the profile category used by the BAT helpers. An
        /// unknown type throws NotImplementedException, which those helpers turn into false.
        /// </summary>
        private PROFILECATEGORY_DEVICE GetDeviceCategory()
        {
            PROFILECATEGORY_DEVICE temp = PROFILECATEGORY_DEVICE.PIMS_PHONEBOOK;

            if (this is global::DeviceHost.Pims.PhonebookWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_PHONEBOOK;
            else if (this is global::DeviceHost.Pims.MemoWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_DIARY;
            else if (this is global::DeviceHost.Pims.MyDiaryWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_MYDIARY;
            else if (this is global::DeviceHost.Pims.CalendarWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_CALENDAR;
            else if (this is global::DeviceHost.Pims.TaskWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_TASK;
            else if (this is global::DeviceHost.Pims.MessageWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_MESSAGE;
            else if (this is global::DeviceHost.Pims.SMemoWorkspaceViewModel)
                temp = PROFILECATEGORY_DEVICE.PIMS_SMEMO;
            else
                throw new NotImplementedException();

            return temp;
        }

        /// <summary>
        /// Imports a named file for tests. A missing or empty file gives false, the password goes
        /// straight to the file service, and any exception gives false.
        /// </summary>
        public virtual bool BATTest_Import(string fileName, string password, object option)
        {
            FileInfo file = new FileInfo(fileName);

            if (!file.Exists || file.Length == 0)
                return false;

            try
            {
                PROFILECATEGORY_DEVICE category = GetDeviceCategory();
                IService service = _serviceProvider.CreateLocalFileService(category, fileName, false, password);

                if (service == null) return false;

                return Import(service);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Exports the current items to a named file. It returns true even when no file service
        /// could be created, and false only when something throws, such as there being no current
        /// service.
        /// </summary>
        public virtual bool BATTest_ExportToFile(string fileName, string password)
        {
            try
            {
                PROFILECATEGORY_DEVICE category = GetDeviceCategory();
                IService service = _serviceProvider.CreateLocalFileService(category, fileName, true, password);
                if (service != null)
                {
                    this.ExportToFile(service, this.CurrentService.GetItems());
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The base has nothing to clear and reports false.
        /// </summary>
        public virtual bool BATTest_Clear()
        {
            return false;
        }
    }
}
