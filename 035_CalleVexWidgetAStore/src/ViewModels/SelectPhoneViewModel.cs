#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.ViewModels
{
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Models;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Define the SelectPhone ViewModel.
    /// </summary>
    public class SelectPhoneViewModel : ManagedViewModelBase
    {
        /// <summary>
        /// Holds a default Device so ChangeDevice can assign its fields before any selection event
        /// has arrived.
        /// </summary>
        private Device _myDevice = new Device();

        private RelayCommand _selectPhoneCommand;

        private DispatcherTimer _timer = new DispatcherTimer();
        private bool _isClicked = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectPhoneViewModel"/> class.
        /// </summary>
        public SelectPhoneViewModel()
        {
            // The timer is wired here but left stopped; it only starts when the select command
            // runs.
            InitTimer();
        }

        /// <summary>
        /// Gets or sets my device.
        /// </summary>
        public Device MyDevice
        {
            get
            {
                return _myDevice;
            }

            set
            {
                _myDevice = value;
                OnPropertyChanged("MyDevice");
            }
        }

        /// <summary>
        /// Gets the select phone command.
        /// </summary>
        public ICommand SelectPhoneCommand
        {
            get
            {
                if (_selectPhoneCommand == null)
                {
                    // Created once on first read, so every binding gets the same command instance.
                    _selectPhoneCommand = new RelayCommand((param) => OnSelectPhone());
                }

                return _selectPhoneCommand;
            }
        }

        /// <summary>
        /// Change device device.
        /// </summary>
        /// <param name="currentDeviceStatus">Current device status.</param>
        /// <param name="deviceID">Device ID.</param>
        /// <param name="deviceName">Device name.</param>
        /// <param name="deviceImg">Device image.</param>
        public void ChangeDevice(SelectedPhoneStatus currentDeviceStatus, string deviceID, string deviceName, string deviceImg)
        {
            // Sets the fields on the existing Device instead of replacing it, so MyDevice raises
            // no change notification here; only Device's own properties can update the view.
            MyDevice.CurrentDeviceStatus = currentDeviceStatus;
            MyDevice.DeviceID = deviceID;
            MyDevice.DeviceName = deviceName;
            MyDevice.DeviceImg = deviceImg;
        }

        /// <summary>
        /// Do vm job.
        /// </summary>
        /// <param name="context">This is the AStoreManagerJob class.</param>
        /// <param name="args">This is the AStoreManagedArgs class.</param>
        public void DoVMJob(AStoreManagerJob context, AStoreManagedArgs args)
        {
            this.DoJob(context, args);
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public override void Activate()
        {
            // Subscribed on activate and removed on deactivate, so an inactive view model gets no
            // phone changes.
            Manager.SelectedPhoneChanged += new System.EventHandler<SelectedPhoneChangedArgs>(_manager_SelectedPhoneChanged);
            base.Activate();
        }

        /// <summary>
        /// DeActivates this instance.
        /// </summary>
        public override void DeActivate()
        {
            // A new delegate over the same target and method is equal to the one added in
            // Activate, so this removal works.
            Manager.SelectedPhoneChanged -= new System.EventHandler<SelectedPhoneChangedArgs>(_manager_SelectedPhoneChanged);
            base.DeActivate();
        }

        /// <summary>
        /// Inits the timer.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new System.EventHandler(_timer_Tick);
            // One second is how long further clicks on the select command are ignored.
            _timer.Interval = new System.TimeSpan(0, 0, 1);
            // Enabling and then stopping at once leaves the timer idle until OnSelectPhone starts
            // it.
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Handles the <see cref="E:SelectedPhoneChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectedPhoneChangedArgs"/> instance containing the event data.</param>
        private void _manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            this.ChangeDevice(e.SelectType, e.deviceId, e.deviceName, e.deviceImgUri);
        }

        /// <summary>
        /// Called when the select phone command is executed.
        /// </summary>
        private void OnSelectPhone()
        {
            // Clicks are ignored until the timer ticks, so a fast double click opens the popup
            // only once.
            if (_isClicked == false)
            {
                _isClicked = true;
                // Stop before Start resets the one-second interval from this click.
                _timer.Stop();
                _timer.Start();

                // With a phone already connected the click only starts the lockout and opens no
                // popup.
                if (Manager.CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected)
                {
                    this.Popup(PopupName.SelectPhone);
                }
            }
        }

        /// <summary>
        /// Handles the Tick event of the _timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _timer_Tick(object sender, System.EventArgs e)
        {
            // Stopping here makes the timer fire once per click instead of repeating every second.
            _isClicked = false;
            _timer.Stop();
        }
    }
}
