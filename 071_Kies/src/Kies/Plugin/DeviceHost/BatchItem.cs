/*
 * Keeps one batch-task row for WPF binding in step with an ITaskProvider's progress, raising a
 * change notification for each property that changes. SetProvider attaches handlers to the
 * provider's Updated, Completed and Aborted events and seeds the range. Updates copy progress,
 * title, range, unit and status until the task has ended. Completed or Aborted sets the end flags
 * and detaches only its own event. Several setters cascade: ending hides the unit, indeterminate
 * mode hides value and unit, and status NONE turns on the animation flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.MainUI;
using Kies.Common.MainUI;

namespace Kies.Plugin.DeviceHost
{
    public class BatchItem : Kies.MVVM.ViewModelBase
    {
        private Kies.MVVM.RelayCommand _TaskCancelCommand;
        /// <summary>
        /// The row starts collapsed until a caller sets ItemVisibility.
        /// </summary>
        private Visibility _itemvisibility = Visibility.Collapsed;
        private string _Title = "";
        private ITaskProvider _provider;
        private double _MinPosition;
        /// <summary>
        /// Until SetProvider supplies the provider's range, the bar runs from 0 to 100 with a "%"
        /// unit.
        /// </summary>
        private double _MaxPosition = 100;
        private bool _IsTaskEnded;
        private bool _IsIndeterminate;
        private bool _IsTaskCompleted;
        private bool _IsTaskCanceled;
        private string _ValueUnit = "%";
        private bool _IsShowValue = true;
        private bool _IsShowValueUnit = true;
        private Kies.Interface.MainUI.TaskStatus _taskStatus;

        private bool _bProGressAniMation;

        /// <summary>
        /// Handlers are attached before the range is read, and the range comes from the argument.
        /// OnDispose reads Provider, so it relies on this method having run first.
        /// </summary>
        public void SetProvider(ITaskProvider provider)
        {
            Provider = provider;

            Provider.Updated += Provider_Updated;
            Provider.Completed += Provider_Completed;
            Provider.Aborted += Provider_Aborted;

            MinPosition = provider.Min;
            MaxPosition = provider.Max;
        }

        /// <summary>
        /// The base disposal runs first, then all three handlers are removed and the reference is
        /// dropped.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            Provider.Updated -= Provider_Updated;
            Provider.Completed -= Provider_Completed;
            Provider.Aborted -= Provider_Aborted;

            Provider = null;
        }

        /// <summary>
        /// Only the Aborted handler is removed; Updated stays attached. After IsTaskEnded is set,
        /// though, updates change nothing but the title of a MessageTaskProvider. IsTaskEnded is
        /// set before IsTaskCanceled.
        /// </summary>
        void Provider_Aborted(ITaskProvider obj)
        {
            Provider.Aborted -= Provider_Aborted;

            Title = obj.Title;

            IsTaskEnded = true;
            // Once this is true, the IsTaskCompleted setter ignores every later change, so a
            // completion that follows an abort still shows as cancelled.
            IsTaskCanceled = true;
        }

        /// <summary>
        /// Mirrors the abort path. IsTaskCompleted becomes true only if no cancellation was
        /// recorded before.
        /// </summary>
        void Provider_Completed(ITaskProvider obj)
        {
            Provider.Completed -= Provider_Completed;

            Title = obj.Title;

            IsTaskEnded = true;
            IsTaskCompleted = true;
        }

        void Provider_Updated(ITaskProvider obj)
        {
            // A MessageTaskProvider's title is copied even after the task has ended; other
            // providers' titles are frozen at the end.
            if (obj is MessageTaskProvider)
            {
                Title = obj.Title;
            }

            // Once the task has ended, the progress, range, unit and status keep the last values
            // received before the end.
            if (!IsTaskEnded)
            {
                TaskProgressValue = obj.Current;
                Title = obj.Title;
                MinPosition = obj.Min;
                MaxPosition = obj.Max;
                // IsShowValue is set before IsIndeterminate, so a change in indeterminate mode
                // overrides it. For example, with obj.IsShowValue false and IsIndeterminate going
                // from true to false, IsShowValue first becomes false, then the IsIndeterminate
                // setter sets it back to true.
                IsShowValue = obj.IsShowValue;
                IsIndeterminate = obj.IsIndeterminate;
                ValueUnit = obj.UnitFormat;
                // Status is copied last; its setter also updates ProGressAniMation.
                TaskStatus = obj.TaskStatus;
            } 
        }

        /// <summary>
        /// The command is created on first read and cached; its can-execute check always returns
        /// true.
        /// </summary>
        public System.Windows.Input.ICommand TaskCancelCommand
        {
            get
            {
                if (_TaskCancelCommand == null)
                    _TaskCancelCommand = new Kies.MVVM.RelayCommand((execute) => TaskCancelCommand_Execute(), (canexecute) => true);

                return _TaskCancelCommand;
            }
        }

        /// <summary>
        /// Only asks the provider to abort. The row's state changes later, when the provider raises
        /// Aborted.
        /// </summary>
        public void TaskCancelCommand_Execute()
        {
            Provider.Abort();
        }

        public ITaskProvider Provider
        {
            get { return _provider; }
            // The setter is private; only SetProvider and OnDispose assign the provider.
            private set { _provider = value; }
        }

        private BatchServiceType _itemtype;
        public BatchServiceType ItemType
        {
            get
            {
                return _itemtype;
            }
            set
            {
                // Like the other setters, this returns early on an equal value, so bindings get no
                // redundant notifications.
                if (_itemtype == value)
                    return;
                _itemtype = value;
                OnPropertyChanged("ItemType");
            }
        }

        private long _FileSize;
        public long FileSize
        {
            get { return _FileSize; }
            set
            {
                if (_FileSize == value)
                    return;
                _FileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        private long _ItemsCount;
        public long ItemsCount
        {
            get { return _ItemsCount; }
            set
            {
                if (_ItemsCount == value)
                    return;
                _ItemsCount = value;
                OnPropertyChanged("ItemsCount");
            }
        }

        private bool _itemChecked;
        public bool ItemChecked
        {
            get { return _itemChecked; }
            set
            {
                if (_itemChecked == value)
                    return;
                _itemChecked = value;
                OnPropertyChanged("ItemChecked");
            }
        }

        private bool _itemEnable;
        public bool ItemEnable
        {
            get { return _itemEnable; }
            set
            {
                if (_itemEnable == value)
                    return;
                _itemEnable = value;
                OnPropertyChanged("ItemEnable");
            }
        }

        /// <summary>
        /// The UI visibility of the row, defaulting to Collapsed.
        /// </summary>
        public System.Windows.Visibility ItemVisibility
        {
            get { return _itemvisibility; }
            set
            {
                if (_itemvisibility == value)
                    return;
                _itemvisibility = value;
                OnPropertyChanged("ItemVisibility");
            }

        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private int _TaskProgressValue;
        public int TaskProgressValue
        {
            get
            {
                return _TaskProgressValue;
            }
            set
            {
                if (_TaskProgressValue != value)
                {
                    _TaskProgressValue = value;
                    OnPropertyChanged("TaskProgressValue");
                }
            }
        }

        public double MinPosition
        {
            get
            {
                return _MinPosition;
            }
            set
            {
                if (_MinPosition != value)
                {
                    _MinPosition = value;
                    OnPropertyChanged("MinPosition");
                }
            }

        }

        public double MaxPosition
        {
            get
            {
                return _MaxPosition;
            }
            set
            {
                if (_MaxPosition != value)
                {
                    _MaxPosition = value;
                    OnPropertyChanged("MaxPosition");
                }
            }
        }

        /// <summary>
        /// Ending the task also drives IsShowValueUnit.
        /// </summary>
        public bool IsTaskEnded
        {
            get { return _IsTaskEnded; }
            set
            {
                if (_IsTaskEnded != value)
                {
                    _IsTaskEnded = value;
                    OnPropertyChanged("IsTaskEnded");

                    // Ending hides the unit text. If the flag is reset to false, the unit shows
                    // again.
                    IsShowValueUnit = !value;
                }
            }
        }

        /// <summary>
        /// Indeterminate mode drives both display flags.
        /// </summary>
        public bool IsIndeterminate
        {
            get { return _IsIndeterminate; }
            set
            {
                if (_IsIndeterminate != value)
                {
                    _IsIndeterminate = value;

                    OnPropertyChanged("IsIndeterminate");


                    // Turning indeterminate mode on sets both IsShowValue and IsShowValueUnit to
                    // false; turning it off sets both back to true, whatever they held before.
                    IsShowValue = IsShowValueUnit = !value;
                }
            }
        }

        public string ValueUnit
        {
            get
            {
                return _ValueUnit;
            }
            set
            {
                if (_ValueUnit != value)
                {
                    _ValueUnit = value;

                    OnPropertyChanged("ValueUnit");
                }
            }
        }

        public bool IsShowValue
        {
            get
            {
                return _IsShowValue;
            }
            set
            {
                if (_IsShowValue != value)
                {
                    _IsShowValue = value;
                    OnPropertyChanged("IsShowValue");
                }
            }
        }

        /// <summary>
        /// Written directly, and also by IsTaskEnded and IsIndeterminate. The last of these writes
        /// wins.
        /// </summary>
        public bool IsShowValueUnit
        {
            get
            {
                return _IsShowValueUnit;
            }
            set
            {
                if (_IsShowValueUnit != value)
                {
                    _IsShowValueUnit = value;

                    OnPropertyChanged("IsShowValueUnit");
                }
            }
        }

        /// <summary>
        /// Completion is gated on cancellation.
        /// </summary>
        public bool IsTaskCompleted
        {
            get { return _IsTaskCompleted; }
            set
            {
                if (_IsTaskCompleted != value)
                {
                    // While the cancelled flag is set, the value is not stored and no notification
                    // is raised.
                    if (!_IsTaskCanceled)
                    {
                        _IsTaskCompleted = value;
                        OnPropertyChanged("IsTaskCompleted");
                    }
                }
            }
        }

        public bool IsTaskCanceled
        {
            get { return _IsTaskCanceled; }
            set
            {
                if (_IsTaskCanceled != value)
                {
                    _IsTaskCanceled = value;
                    OnPropertyChanged("IsTaskCanceled");
                }
            }
        }

        /// <summary>
        /// Setting a new status also sets the animation flag.
        /// </summary>
        public Kies.Interface.MainUI.TaskStatus TaskStatus
        {
            get
            {
                return _taskStatus;
            }
            set
            {
                if (_taskStatus != value)
                {
                    _taskStatus = value;

                    // The animation flag is true only for status NONE. It is set before the
                    // TaskStatus notification, so a binding sees ProGressAniMation change first.
                    if (value == Kies.Interface.MainUI.TaskStatus.NONE)
                        ProGressAniMation = true;
                    else
                        ProGressAniMation = false;

                    OnPropertyChanged("TaskStatus");
                }
            }
        }

        /// <summary>
        /// Normally set by the TaskStatus setter, but its setter is public, so it can also be set
        /// directly.
        /// </summary>
        public bool ProGressAniMation
        {
            get { return _bProGressAniMation; }
            set
            {
                if (_bProGressAniMation != value)
                {
                    _bProGressAniMation = value;

                    OnPropertyChanged("ProGressAniMation");
                }
            }
        }
    }
}
