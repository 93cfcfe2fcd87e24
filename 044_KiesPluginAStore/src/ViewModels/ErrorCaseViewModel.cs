/*
 * Shows an error message whose confirm button retries the stage that failed. The constructor takes
 * the message and rollback type from AStoreRollbackArgs. For any other argument it uses a fixed
 * string resource and plugin initialization. A five-second timer started in the constructor turns
 * ButtonEnabled off. Confirming closes the flash frame and then, by rollback type, navigates home,
 * reruns store initialization or reruns plugin initialization.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Interfaces;
using Kies.MVVM;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ErrorCaseViewModel : ManagedViewModelBase
    {
        private string _message = string.Empty;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        private bool _buttonEnabled;
        public bool ButtonEnabled
        {
            get { return _buttonEnabled; }
            set
            {
                _buttonEnabled = value;
                OnPropertyChanged("ButtonEnabled");
            }
        }

        /// <summary>
        /// Chooses which recovery OnConfirm performs. Unknown values fall through to plugin
        /// initialization.
        /// </summary>
        private AStoreRollbackType _rollbackType;


        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so
        /// ButtonEnabled changes on that thread.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();

        #region Command

        private RelayCommand _confirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                // No can-execute predicate is given. Disabling the button rests only on the
                // ButtonEnabled binding.
                if (_confirmCommand == null)
                    _confirmCommand = new RelayCommand((param) => OnConfirm(param));

                return _confirmCommand;
            }
        }

        #endregion

        public ErrorCaseViewModel(AStoreManagedArgs rollbackArgs)
        {
            AStoreRollbackArgs arg = rollbackArgs as AStoreRollbackArgs;
            if (arg != null)
            {
                // Backing fields are set directly; no notification is needed before the view
                // binds.
                _message = arg.Message;
                _rollbackType = arg.RollBackType;
            }
            else
            {
                _message = CommonResource.StringResource.AQuavilorApps642;
                _rollbackType = AStoreRollbackType.PlguinInit;
            }

            // The button starts enabled and is disabled five seconds after construction.
            _timer.Interval = TimeSpan.FromSeconds(5);
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
            ButtonEnabled = true;
        }

        /// <summary>
        /// Single-shot: the handler stops the timer and detaches itself, so ButtonEnabled is turned
        /// off only once.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            ButtonEnabled = false;
            _timer.Stop();
            _timer.Tick -= new EventHandler(_timer_Tick);
        }

        private void OnConfirm(object param)
        {
            // With no Manager, confirming does nothing.
            if (Manager != null)
            {
                Manager.CloseFlashFrame();
                switch (_rollbackType)
                {
                    case AStoreRollbackType.HomeInit:
                        Manager.NavigateHome();
                        break;
                    case AStoreRollbackType.StoreInit:
                        // Store init is retried with the current GALSAREN.
                        Manager.DoManagerJob(AStoreManagerJob.StoreInit, null, new AStoreStoreNationInfoArgs(Manager.CurrentGALSAREN));
                        break;
                    case AStoreRollbackType.PlguinInit:
                    default:
                        Manager.DoManagerJob(AStoreManagerJob.PluginInit, null, null);
                        break;
                }
            }
        }
    }
}
