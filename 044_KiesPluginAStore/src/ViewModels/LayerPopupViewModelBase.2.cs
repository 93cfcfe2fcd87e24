/*
 * Base class for layer popup view models. It holds the popup's type, style and title. Its close
 * command calls the virtual Close, and by default Close asks CloseLayerPopup to close the popup of
 * the stored type. Of these properties, only LayerPopupTitle raises change notification.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;


namespace Kies.Plugin.AStore.ViewModels
{
    public abstract class LayerPopupViewModelBase : ManagedViewModelBase
    {
        /// <summary>
        /// Identifies which popup the default Close asks to be closed.
        /// </summary>
        private LayerPopupType _popupType;
        private LayerPopupStyle _popupStyle;

        private string _layerPopupTitle = null;

        private ICommand _closeLayerPopupCommand = null;

        /// <summary>
        /// Does not raise change notification, so bindings do not see later changes.
        /// </summary>
        public LayerPopupType PopupType
        {
            get
            {
                return this._popupType;
            }
            set
            {
                this._popupType = value;
            }
        }

        public LayerPopupStyle PopupStyle
        {
            get
            {
                return this._popupStyle;
            }
            set
            {
                this._popupStyle = value;
            }
        }

        public String LayerPopupTitle
        {
            get
            {
                return this._layerPopupTitle;
            }
            set
            {
                this._layerPopupTitle = value;
                OnPropertyChanged("LayerPopupTitle");
            }
        }

        // LayerPopup Command
        public ICommand CloseLayerPopupCommand
        {
            get
            {
                // Created on first read and reused afterwards. Execution goes through the virtual
                // Close, so overrides take effect.
                if (this._closeLayerPopupCommand == null)
                    this._closeLayerPopupCommand = new RelayCommand(param => this.Close(param));
                return (ICommand)this._closeLayerPopupCommand;
            }
        }

        //
        // Override this method in Derived message box class.
        //
        protected virtual void Close(object param)
        {
            // Uses the stored type, so PopupType must be set before the close command runs.
            CloseLayerPopup(this._popupType);
        }

        //
        // Constructor
        //
        protected LayerPopupViewModelBase() {}
    }
}
