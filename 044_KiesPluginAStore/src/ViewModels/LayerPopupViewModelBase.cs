/*
 * Base class for layer popup view models. It holds the popup's type, style and bound title, and
 * exposes close and disconnected commands that are built on first use. Close asks CloseLayerPopup
 * to close the popup of this instance's PopupType and then records in _userSelected that the close
 * came through this path. DisconnectedLayerPopup has an empty body that subclasses can override.
 */
using System.Windows;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public abstract class LayerPopupViewModelBase : ManagedViewModelBase
    {
        /// <summary>
        /// Set to true only by Close; nothing in this base class resets it.
        /// </summary>
        protected bool _userSelected = false;

        private string _layerPopupTitle;
        private LayerPopupType _popupType;
        private LayerPopupStyle _popupStyle;

        private ICommand _closeLayerPopupCommand;
        private ICommand _disconnectedLayerPopupCommand;
        

        public ICommand CloseLayerPopupCommand
        {
            get
            {
                if (this._closeLayerPopupCommand == null)
                {
                    this._closeLayerPopupCommand = new RelayCommand(param => Close(param));
                }
                return this._closeLayerPopupCommand;
            }
        }

        public ICommand DisconnectedLayerPopupCommand
        {
            get
            {
                if (this._disconnectedLayerPopupCommand == null)
                {
                    this._disconnectedLayerPopupCommand = new RelayCommand(param => DisconnectedLayerPopup(param));
                }
                return this._disconnectedLayerPopupCommand;
            }
        }
       
        

        public LayerPopupType PopupType
        {
            get { return _popupType; }
            // PopupType and PopupStyle raise no change notification, unlike LayerPopupTitle, so
            // views see only the values present when they bind.
            set { _popupType = value; }
        }

        public LayerPopupStyle PopupStyle
        {
            get { return _popupStyle; }
            set { _popupStyle = value; }
        }

        public string LayerPopupTitle
        {
            get
            {
                return this._layerPopupTitle;
            }
            set
            {
                this._layerPopupTitle = value;
                this.OnPropertyChanged("LayerPopupTitle");
            }
        }

       

        protected LayerPopupViewModelBase()
        {
        }
        
        protected virtual void Close(object param)
        {
            // PopupType must be set before Close runs, because it selects which popup is closed.
            CloseLayerPopup(this._popupType);
            _userSelected = true;
        }

        protected virtual void DisconnectedLayerPopup(object param)
        {
        }

        

    
    }
}
