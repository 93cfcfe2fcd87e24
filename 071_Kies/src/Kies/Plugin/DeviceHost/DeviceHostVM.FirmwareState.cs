namespace Kies.Plugin.DeviceHost
{
    // The firmware update panel's state (written from SetFusStatus and the update check).
    public partial class DeviceHostVM
    {
        /// <summary>The update check's result code; SetFusStatus maps it to the panel (see there).</summary>
        private int _FusGetUpdateInfoResult = -1;

        private string _firmwareVersionDesc;
        /// <summary>The firmware panel's first description line.</summary>
        public string FirmwareVersionDesc
        {
            get { return _firmwareVersionDesc; }
            set
            {
                _firmwareVersionDesc = value;
                OnPropertyChanged("FirmwareVersionDesc");
            }
        }

        private string _firmwareVersionDesc2;
        /// <summary>The firmware panel's second description line.</summary>
        public string FirmwareVersionDesc2
        {
            get { return _firmwareVersionDesc2; }
            set
            {
                _firmwareVersionDesc2 = value;
                OnPropertyChanged("FirmwareVersionDesc2");
            }
        }
    }
}
