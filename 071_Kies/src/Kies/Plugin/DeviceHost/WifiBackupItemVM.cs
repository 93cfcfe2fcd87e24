/*
 * Mirrors one running task, exposed through an ITaskProvider, into bindable properties for a
 * progress item in a popup. The constructor subscribes to the provider's Updated, Completed and
 * Aborted events and copies its initial range, title and display flags. Later Updated events keep
 * copying them until the item is marked ended. Completed and Aborted are forwarded as this item's
 * own events, so an owner receives the view model rather than the provider. The cancel command
 * calls back into the provider, and OnDispose removes the three subscriptions and drops the
 * provider reference.
 */
using Kies.Interface.MainUI;
using Kies.MVVM;
using System;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost
{
    namespace Popup
    {
        public class WifiBackupItemVM : ViewModelBase
        {
            /// <summary>
            /// Raised with this item only from Provider_Aborted, which does nothing at all when no
            /// handler is attached here.
            /// </summary>
            public event Action<WifiBackupItemVM> Aborted;
            public event Action<WifiBackupItemVM> Completed;

            public WifiBackupItemVM(ITaskProvider provider)
            {
                this.Provider = provider;
                this.Provider.Updated += new Action<ITaskProvider>(Provider_Updated);
                this.Provider.Completed += new Action<ITaskProvider>(Provider_Completed);
                this.Provider.Aborted += new Action<ITaskProvider>(Provider_Aborted);

                // TaskProgressValue, TaskStatus and ItemType are not copied here; they keep their
                // defaults until the first Updated event.
                this.MinPosition = provider.Min;
                this.MaxPosition = provider.Max;
                this.Title = provider.Title;
                this.IsShowCancelButton = provider.IsShowAbortButton;
                this.IsShowValue = provider.IsShowValue;
                // Set after IsShowValue, and its setter overwrites IsShowValue and IsShowValueUnit
                // when it changes: a provider with IsShowValue true and IsIndeterminate true
                // leaves IsShowValue false.
                this.IsIndeterminate = provider.IsIndeterminate;
                this.ValueUnit = provider.UnitFormat;
                this.IsRunning = true;
            }

            protected override void OnDispose()
            {
                base.OnDispose();
                // Removing a freshly created delegate works because delegates compare equal when
                // they point to the same method on the same target.
                this.Provider.Updated -= new Action<ITaskProvider>(Provider_Updated);
                this.Provider.Completed -= new Action<ITaskProvider>(Provider_Completed);
                this.Provider.Aborted -= new Action<ITaskProvider>(Provider_Aborted);
                // From here on Provider is null, so the provider handlers and
                // TaskCancelCommand_Execute rely on not being called after disposal.
                this.Provider = null;
            }


            void Provider_Aborted(ITaskProvider obj)
            {
                // All abort handling sits inside this check, so with no Aborted subscriber the
                // title and flags stay as they were.
                if (Aborted != null)
                {
                    // Unsubscribing first means a repeated abort from the same provider is handled
                    // only once.
                    this.Provider.Aborted -= new Action<ITaskProvider>(Provider_Aborted);
                    this.Title = obj.Title;
                    // IsTaskEnded is set before IsTaskCanceled; the ended setter hides the value,
                    // unit and cancel button, and the canceled flag then blocks any later change
                    // to IsTaskCompleted.
                    IsTaskEnded = true;
                    IsTaskCanceled = true;
                    Aborted.Invoke(this);
                }
            }

            void Provider_Completed(ITaskProvider obj)
            {
                // Completed is raised before the title and flags below are set, so its handlers
                // still see the earlier state; unlike the abort path, the state update below runs
                // even with no subscriber.
                if (Completed != null)
                {
                    this.Provider.Completed -= new Action<ITaskProvider>(Provider_Completed);
                    Completed.Invoke(this);
                }
                this.Title = obj.Title;
                IsTaskEnded = true;
                // Has no effect if the item was already canceled, because the IsTaskCompleted
                // setter ignores writes once IsTaskCanceled is true.
                IsTaskCompleted = true;
            }

            void Provider_Updated(ITaskProvider obj)
            {
                // Message providers get their title copied even after the task has ended; every
                // other field stops following the provider once IsTaskEnded is true, so a late
                // update cannot bring back the hidden cancel button.
                if (obj is Kies.Common.MainUI.MessageTaskProvider)
                {
                    this.Title = obj.Title;
                }
                if (!IsTaskEnded)
                {
                    this.TaskProgressValue = obj.Current;
                    this.Title = obj.Title;
                    this.MinPosition = obj.Min;
                    this.MaxPosition = obj.Max;
                    this.IsShowCancelButton = obj.IsShowAbortButton;
                    this.IsShowValue = obj.IsShowValue;
                    // Written after IsShowValue, so an indeterminate state switches IsShowValue
                    // back off within the same update.
                    this.IsIndeterminate = obj.IsIndeterminate;
                    this.ValueUnit = obj.UnitFormat;
                    this.TaskStatus = obj.TaskStatus;
                    this.ItemType = obj.ItemType;
                }
            }

            private RelayCommand _TaskCancelCommand;

            public ICommand TaskCancelCommand
            {
                get
                {
                    // Created on first read and reused; canexecute always returns true, so the
                    // command never disables itself.
                    if (_TaskCancelCommand == null)
                    {
                        _TaskCancelCommand = new RelayCommand(execute => TaskCancelCommand_Execute(),
                                                              canexecute => true);
                    }
                    return _TaskCancelCommand;
                }
            }
            public void TaskCancelCommand_Execute()
            {
                // Only asks the provider to abort; this item's state changes if the provider then
                // raises Aborted, which reaches Provider_Aborted.
                this.Provider.Abort();
            }

            /// <summary>
            /// Each property below raises PropertyChanged only when the value actually changes, so
            /// repeated updates with the same values do not notify the view again.
            /// </summary>
            private bool _IsShowCancelButton = true;
            public bool IsShowCancelButton
            {
                get
                {
                    return _IsShowCancelButton;
                }
                set
                {
                    if (_IsShowCancelButton != value)
                    {
                        _IsShowCancelButton = value;
                        OnPropertyChanged("IsShowCancelButton");
                    }
                }
            }

            private ITaskProvider _provider;
            public ITaskProvider Provider
            {
                get
                {
                    return _provider;
                }
                // Assigned in the constructor and cleared in OnDispose.
                private set
                {
                    _provider = value;
                }
            }

            private string _Title = "";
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

            private double _MinPosition;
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

            /// <summary>
            /// Defaults to 100 with MinPosition 0, but the constructor replaces both with the
            /// provider's range.
            /// </summary>
            private double _MaxPosition = 100;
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
            /// Nothing in this class writes this position; progress from updates goes to
            /// TaskProgressValue instead.
            /// </summary>
            private double _CurrentPostion;
            public double CurrentPostion
            {
                get
                {
                    return _CurrentPostion;
                }
                set
                {
                    if (_CurrentPostion != value)
                    {
                        _CurrentPostion = value;
                        OnPropertyChanged("CurrentPostion");
                    }
                }
            }

            private bool _IsTaskEnded;
            public bool IsTaskEnded
            {
                get
                {
                    return _IsTaskEnded;
                }
                set
                {
                    if (_IsTaskEnded != value)
                    {
                        _IsTaskEnded = value;
                        OnPropertyChanged("IsTaskEnded");
                        // The chained assignment runs right to left: IsShowCancelButton gets
                        // !value first, then IsShowValue and IsShowValueUnit take the same value,
                        // so ending the task hides all three together.
                        this.IsShowValueUnit =
                            this.IsShowValue = this.IsShowCancelButton = !value;
                    }
                }
            }

            private bool _IsIndeterminate;
            public bool IsIndeterminate
            {
                get
                {
                    return _IsIndeterminate;
                }
                set
                {
                    if (_IsIndeterminate != value)
                    {
                        _IsIndeterminate = value;
                        OnPropertyChanged("IsIndeterminate");
                        // Turning indeterminate on hides both the number and its unit; turning it
                        // off shows both again, whatever IsShowValue the provider reported
                        // earlier.
                        this.IsShowValue = this.IsShowValueUnit = !value;
                    }
                }
            }

            /// <summary>
            /// Unit shown next to the value, "%" until the provider's UnitFormat replaces it.
            /// </summary>
            private string _ValueUnit = "%";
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

            private bool _IsShowValue = true;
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

            private bool _IsShowValueUnit = true;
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

            private bool _IsTaskCompleted;
            public bool IsTaskCompleted
            {
                get
                {
                    return _IsTaskCompleted;
                }
                set
                {
                    // Once IsTaskCanceled is true this flag is frozen in either direction, so an
                    // item canceled first can never also read as completed.
                    if (_IsTaskCompleted != value && _IsTaskCanceled == false)
                    {
                        _IsTaskCompleted = value;
                        OnPropertyChanged("IsTaskCompleted");
                    }
                }
            }

            private bool _IsTaskCanceled;
            public bool IsTaskCanceled
            {
                get
                {
                    return _IsTaskCanceled;
                }
                set
                {
                    if (_IsTaskCanceled != value)
                    {
                        _IsTaskCanceled = value;
                        OnPropertyChanged("IsTaskCanceled");
                    }
                }
            }
            private TaskStatus _taskStatus;
            public TaskStatus TaskStatus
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
                        OnPropertyChanged("TaskStatus");
                    }
                }
            }

            /// <summary>
            /// Set to true by the constructor; nothing in this class clears it.
            /// </summary>
            internal bool IsRunning { get; set; }

            /// <summary>
            /// Stays empty until the first Updated event, since the constructor does not copy the
            /// provider's ItemType.
            /// </summary>
            private string _ItemType = "";
            public string ItemType
            {
                get
                {
                    return _ItemType;
                }
                set
                {
                    if (_ItemType != value)
                    {
                        _ItemType = value;
                        OnPropertyChanged("ItemType");
                    }
                }
            }

            internal int ShowOnTopCount { get; set; }
        }
    }
}
