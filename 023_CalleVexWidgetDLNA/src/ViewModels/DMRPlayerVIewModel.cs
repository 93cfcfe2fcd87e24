/*
 * Holds volume state for a player view tied to one DMR element. The volume value, its enabled flag
 * and its tooltip raise change notifications through ViewModelBase, while SavedVolume is a plain
 * store with no notification.
 */
using CalleVex.UI;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public class DMRPlayerViewModel : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// SavedVolume starts at 0 and VolumeValue at 5; the tooltip starts with the mute-on text
        /// resource.
        /// </summary>
        private double _savedVolume = 0;
        private double _volume = 5;
        private bool _volume_IsEnabled = true;
        private string _volume_ToolTip = Res.CTM_TIP_Mute_On;
        private DMRElement _dmrElement = null;
        #endregion

        #region Properties
        public double SavedVolume
        {
            get { return _savedVolume; }
            set
            {
                _savedVolume = value;
            }
        }

        public double VolumeValue
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
                OnPropertyChanged("VolumeValue");
            }
        }

        public bool VolumeIsEnabled
        {
            get
            {
                return _volume_IsEnabled;
            }
            set
            {
                _volume_IsEnabled = value;
                OnPropertyChanged("VolumeIsEnabled");
            }
        }

        public string VolumeToolTip
        {
            get
            {
                return _volume_ToolTip;
            }
            set
            {
                _volume_ToolTip = value;
                OnPropertyChanged("VolumeToolTip");
            }
        }

        /// <summary>
        /// Read-only and fixed by the constructor, so bindings never receive a change notice for
        /// it.
        /// </summary>
        public DMRElement DMR
        {
            get
            {
				return _dmrElement;
            }
        }
        #endregion

        #region Constructors
        public DMRPlayerViewModel(DMRElement dmrElement)
        {
            _dmrElement = dmrElement;
        }
        #endregion
    }
}
