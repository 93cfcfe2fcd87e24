/*
 * Shows the progress of the automatic backup in one popup at a time. OpenPopup builds the view and
 * this view model, disables the main window, and waits for Closed; that handler clears the static
 * popup, runs the caller's callback and re-enables the window. The view model subscribes to the
 * backup manager and the progress manager: each bundle that becomes current is marked Ing, given
 * the progress manager and announced in the tray. Each registered task provider pushes its Min,
 * Max, Current and Title into the bound properties until it completes. CloseCommand unhooks the
 * manager events through Clear before closing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Kies.Locale.Resources;
using Kies.Interface.MainUI;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Common.MainUI;

namespace DeviceHost.Popup
{
    public class AutoBackupProcessQueuePopupVM : ViewModelBase
    {
        /// <summary>
        /// One popup is shared by the whole application, and null means no popup is open. The
        /// Closed handler resets it.
        /// </summary>
        private static AutoBackupProcessQueuePopup popup;
        public static bool IsPopupOpened
        {
            get
            {
                return popup != null;
            }
        }

        public static void OpenPopup(Kies.Plugin.DeviceHost.AutoBackupManager autoBackupManager, ProgressManager progressManager, Action afterPopupClosedAction)
        {
            // If a popup is already open, the call does nothing, and the afterPopupClosedAction
            // passed to it is never run.
            if (!IsPopupOpened)
            {
                popup = new AutoBackupProcessQueuePopup();
                
                AutoBackupProcessQueuePopupVM vm = new AutoBackupProcessQueuePopupVM(autoBackupManager, progressManager);
                vm.ClosePopupAction = popup.Close;
                popup.DataContext = vm;
                popup.Closed += () =>
                {
                    // The static reference is cleared before the callback runs, so IsPopupOpened
                    // is already false inside afterPopupClosedAction.
                    popup = null;
                    
                    if (afterPopupClosedAction != null)
                        afterPopupClosedAction();

                    Application.Current.MainWindow.IsEnabled = true;
                };

                // The main window is re-enabled only in the Closed handler. If the popup goes away
                // without Close being called, the window stays disabled.
                Application.Current.MainWindow.IsEnabled = false;

                KiesPopupFrame.Show(Application.Current.MainWindow,
                                              popup,
                                              Res.MNU_DataBackUp,
                                              false,
                                              false,
                                              true,
                                              true,
                                              "NerverDie");
            }
        }

        private Action ClosePopupAction;

        private Kies.Plugin.DeviceHost.AutoBackupManager _autoBackupManager;

        string _CurrentTaskMessage = string.Empty;

        private double _MinValue;
        private double _MaxValue;
        private int _ProgressValue;

        /// <summary>
        /// ArgumentNullException is thrown with no parameter name, whichever argument is null. The
        /// closing SetBundle call picks up a bundle that is already current when the popup opens,
        /// unless that bundle is already Ing.
        /// </summary>
        public AutoBackupProcessQueuePopupVM(Kies.Plugin.DeviceHost.AutoBackupManager autoBackupManager, ProgressManager progressManager)
        {
            if (autoBackupManager == null || progressManager == null)
                throw new ArgumentNullException();

            this.AutoBackupManager = autoBackupManager;
            this.ProgressManager = progressManager;

            AutoBackupManager.AutoSyncCheck_Handler += Finished;
            AutoBackupManager.PropertyChanged += AutoBackupManagerPropertyChanged;

            ProgressManager.Registered += PM_Registered;
            ProgressManager.DeRegistered += PM_DeRegistered;

            SetBundle(AutoBackupManager.CurrentBackupService);
        }

        /// <summary>
        /// Detaches the four manager handlers and drops ProgressManager; AutoBackupManager stays
        /// set. Handlers added to task providers are not removed here; they go only when each
        /// provider raises Completed. Calling Clear twice is harmless, because removing a handler
        /// that is not attached does nothing.
        /// </summary>
        private void Clear()
        {
            if (AutoBackupManager != null)
            {
                AutoBackupManager.AutoSyncCheck_Handler -= Finished;
                AutoBackupManager.PropertyChanged -= AutoBackupManagerPropertyChanged;
            }
            if (this.ProgressManager != null)
            {
                ProgressManager.Registered -= PM_Registered;
                ProgressManager.DeRegistered -= PM_DeRegistered; 
            }
            this.ProgressManager = null;
        }


        private void SetBundle(Kies.Plugin.DeviceHost.BatchServiceBundle batchServiceBundle)
        {
            // Setting Ing first also acts as a guard: a later CurrentBackupService notification
            // for the same bundle finds it Ing and does not announce it again.
            if (batchServiceBundle != null && batchServiceBundle.State != Kies.Plugin.DeviceHost.BatchServiceState.Ing)
            {
                batchServiceBundle.State = Kies.Plugin.DeviceHost.BatchServiceState.Ing;


                // After Clear has nulled ProgressManager, a new bundle is still marked Ing and
                // announced, but it gets no progress manager.
                if (ProgressManager != null)
                {
                    batchServiceBundle.SetProgressManager(this.ProgressManager);
                }   

                Kies.Plugin.DeviceHost.TrayIconMessageInvoker.ShowMessage(string.Format(Res.MSG_StartDataBackup, batchServiceBundle.ModelName));
                Kies.Plugin.DeviceHost.TrayIconMessageInvoker.SetTooltipText(string.Format(Res.MSG_DataBackup, batchServiceBundle.ModelName));
            }
        }
        
        private void Finished(Kies.Plugin.DeviceHost.BatchServiceResultState batchServiceResultState, Kies.Plugin.DeviceHost.BatchServiceSaveFailReason saveFailReason)
        {
         
        }

        #region Property
        void AutoBackupManagerPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // All other property names from the manager are ignored.
            if (args != null && args.PropertyName == "CurrentBackupService")
            {
                SetBundle(AutoBackupManager.CurrentBackupService);
            }
        }


        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                // Each read of a command property creates a new RelayCommand. The whole queue is
                // cancelled only when the user answers Yes. CancelCurrentItemCommand cancels
                // without asking.
                return new RelayCommand(p =>
                {
                    if (KiesMessageBox.Show(Res.MSG_BackupCancelWarning, Res.MNU_DataBackUp, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        AutoBackupManager.Cancel();
                    }
                });
            }
        }
        public System.Windows.Input.ICommand CancelCurrentItemCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    AutoBackupManager.CancelCurrentAutobackup();
                });
            }
        }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Clear();
                    if (ClosePopupAction != null)
                    {
                        ClosePopupAction();
                        // Nulling the action makes a second execution only repeat Clear, so the
                        // popup is not closed twice.
                        ClosePopupAction = null;
                    }
                }
                );
            }
        }

        public Kies.Plugin.DeviceHost.AutoBackupManager AutoBackupManager
        {
            get
            {
                return _autoBackupManager;
            }
            private set
            {
                if (_autoBackupManager == value) return;
                _autoBackupManager = value;
                OnPropertyChanged("AutoBackupManager");
            }
        }

        public ProgressManager ProgressManager { get; private set; }

        void PM_Registered(ITaskProvider obj)
        {
            AddTaskVM(obj);
        }

        void PM_DeRegistered(ITaskProvider obj)
        {
        }

        /// <summary>
        /// Called for each provider registered with the progress manager. Its updates flow into
        /// this view model until it raises Completed, which removes both handlers. DeRegistered
        /// does nothing.
        /// </summary>
        void AddTaskVM(ITaskProvider provider)
        {
            provider.Updated += provider_Updated;
            provider.Completed += provider_Completed;
        }

        void provider_Completed(ITaskProvider obj)
        {
            obj.Updated -= provider_Updated;
            obj.Completed -= provider_Completed;
        }

        void provider_Updated(ITaskProvider obj)
        {
           
            // When several providers are active, these properties show whichever provider updated
            // last.
            this.MinValue = obj.Min;
            this.MaxValue = obj.Max;
            this.ProgressValue = obj.Current;
            this.CurrentTaskMessage = obj.Title;
        }

        public string CurrentTaskMessage
        {
            get
            {
                return _CurrentTaskMessage;
            }
            set
            {
                if (_CurrentTaskMessage == value) return;
                _CurrentTaskMessage = value;
                OnPropertyChanged("CurrentTaskMessage");
            }
        }

        public double MinValue
        {
            get
            {
                return _MinValue;
            }
            set
            {
                if (_MinValue == value) return;

                _MinValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get
            {
                return _MaxValue;
            }
            set
            {
                if (_MaxValue == value) return;

                _MaxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public int ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                if (_ProgressValue == value) return;

                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
                // DisPlayProgressValue and ProgressStyleChange have no setters because they derive
                // from ProgressValue, so their notifications are raised here.
                OnPropertyChanged("ProgressStyleChange");
                OnPropertyChanged("DisPlayProgressValue");
            }
        }



        public string DisPlayProgressValue
        {
            get
            {
                // For example, 42 is shown as "42 %". The value is not clamped.
                return ProgressValue.ToString() + " %";
            }
        }

        public bool ProgressStyleChange
        {
            get
            {
                // This is true when ProgressValue is zero or negative, which includes the starting
                // value 0 before any provider update.
                if (ProgressValue <= 0) return true; else return false;
            }
        }
        #endregion
    }
}
