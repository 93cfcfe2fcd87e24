using Kies.MVVM;

namespace Kies.Common.DeviceService.ViewModel
{
    /// <summary>
    /// The view model of the firmware recovery popups. CurrentStep 2 is the recovery itself,
    /// which the X button does not interrupt; leaving any other step marks the popup closed.
    /// </summary>
    public class FirmWareRestoreVM : ViewModelBase
    {
        public bool _isClose = false;

        private int _currentStep;
        public int CurrentStep
        {
            get { return _currentStep; }
            set
            {
                _currentStep = value;
                OnPropertyChanged("CurrentStep");
            }
        }

        /// <summary>
        /// Set when a button's own click already handled the close.
        /// </summary>
        public bool BtnClickedRouted { get; set; }

        public void ExitButtonClickCommand()
        {
            if (CurrentStep != 2)
            {
                _isClose = true;
            }
        }
    }
}
