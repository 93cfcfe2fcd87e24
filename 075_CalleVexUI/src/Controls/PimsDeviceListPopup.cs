/*
 * Wraps PimsDeviceListCtrl in a MessageBoxFrame and turns the user's pick into an index into the
 * view model's Services. Setting ParentsWindow copies its Services and builds the inner control.
 * Popup must be called after that, or it returns -1. Popup attaches the frame to the inner
 * control, shows it with WidgetEventAgent.PopupSubFrame and then reads the inner control's
 * SelectedIndex.
 */
namespace CalleVex.UI.Controls
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.UI.Events;
    using CalleVex.UI.Common;

    public class PimsDeviceListPopup : UserControl
    {
        #region [ Fields ]
        private PimsDeviceListCtrl _innerCtrl;

        public MessageBoxFrame _popup;

        private string _titleText, _message;

        private ObservableCollection<IService> _services;

        private PimsWorkspaceViewModel _parents;
        #endregion

        #region [ Properties ]

        public ObservableCollection<IService> Services
        {
            get
            {
                return this._services;
            }

            set
            {
                this._services = value;
            }
        }

        /// <summary>
        /// Setting this builds the inner control at once, so the view model's Services must be
        /// ready before assignment.
        /// </summary>
        public PimsWorkspaceViewModel ParentsWindow
        {
            get
            {
                return this._parents;
            }

            set
            {
                this._parents = value;
                this.SetPopup();
            }
        }
        #endregion

        #region [ Initializer ]
        public PimsDeviceListPopup(string titleText, string message)
            : this(null, titleText, message)
        {
        }

        /// <summary>
        /// The icon path argument is not stored or passed on; the inner control is built without
        /// icons.
        /// </summary>
        public PimsDeviceListPopup(List<string> iconPath, string titleText, string message)
        {
            this._titleText = titleText;
            this._message = message;
        }

        private void SetPopup()
        {
            List<string> customNames = new List<string>();
            List<string> phoneNumbers = new List<string>();

            this.Services = this.ParentsWindow.Services;

            foreach (IService service in this.Services)
            {

                if (service.IsSupportedDevice && service.StorageLocation != StorageLocationType.None)
                {                    
                    customNames.Add(service.DisplayName);                    
                    phoneNumbers.Add(service.PhoneNumber);
                }
            }

            this._innerCtrl = new PimsDeviceListCtrl(this.Services, this._message);
        }
        #endregion

        public int Popup(object parent)
        {
            if (null == this._innerCtrl)
            {
                return -1;
            }

            this._popup = new MessageBoxFrame(this._innerCtrl, this._titleText);            
            // IsEnableClose is turned off, so the frame closes only through the inner control.
            this._popup.IsEnableClose = false;
            this._innerCtrl._parentFrame = this._popup;

            WidgetEventAgent.PopupSubFrame(parent, this._popup, true);

            int nSel = this._innerCtrl.SelectedIndex;
            // An out-of-range index returns -1, for example the -1 that remains when no row was
            // chosen.
            if (nSel < 0 || nSel >= this._innerCtrl.DeviceList.Count)
            {
                return -1;
            }

            // Row positions differ from Services positions because rows skip services with
            // StorageLocation None. With Services [A(None), B, C] and row 1 chosen, row 1 is C and
            // 2 is returned.
            int nRtn = this.Services.IndexOf(this._innerCtrl.DeviceList[nSel].Service);
            return nRtn;
        }    
    }
}
