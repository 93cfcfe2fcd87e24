/*
 * Base class for popup view models. It stores the popup's type and title and exposes a lazily
 * created close command that calls the virtual Close. Close shuts the popup through
 * CloseLayerPopup by its stored type. Subclasses such as AuthenticationViewModel override Close to
 * release their own state and then call this base version.
 */
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public abstract class LayerPopupViewModelBase : ManagedViewModelBase
    {
        #region Properties
        private LayerPopupType _popupType;
        /// <summary>
        /// The setter raises no change notification; the value is read only when Close runs.
        /// </summary>
        public LayerPopupType PopupType
        {
            get { return _popupType; }
            set { _popupType = value; }
        }

        private string _layerPopupTitle;
        public string LayerPopupTitle
        {
            get { return _layerPopupTitle; }
            set 
            {
                _layerPopupTitle = value;
                OnPropertyChanged("LayerPopupTitle");
            }
        }

        public ICommand CloseLayerPopupCommand
        {
            get
            {
                if (_closeLayerPopupCommand == null)
                {
                    _closeLayerPopupCommand = new RelayCommand((param) => Close(param));
                }
                return _closeLayerPopupCommand;
            }
        }
        private ICommand _closeLayerPopupCommand;
        #endregion

        protected virtual void Close(object param)
        {
            // Closes by the stored type, so PopupType must be set before the popup can close the
            // intended layer.
            CloseLayerPopup(_popupType);
        }
    }
}
