/*
 * Shows a store popup by pairing a view model and a UserControl that subclasses build from the
 * same parameter. The view model is created first, and if either piece is null the call logs and
 * returns false before anything is shown. Otherwise the control gets the view model as its
 * DataContext and opens in one of two frames, and the frame's result is returned.
 */
using System.Windows;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using System.Windows.Controls;

namespace Kies.Plugin.StoreLib.Popup
{
    public abstract class StorePopupProviderBase : IPopupProvider
    {
        #region Methods

        protected abstract IPopupableVM CreatePopupVM(IPopupParam popupParam);
        protected abstract UserControl CreatePopup(IPopupParam popupParam);

        public bool Popup(IPopupParam popupParam)
        {
            IPopupableVM vm = CreatePopupVM(popupParam);

            if (vm == null) {
                KiesLogger.Log("[Popup] vm is null-15");
                return false;
            }
            UserControl control = CreatePopup(popupParam);
            if (control == null){
                KiesLogger.Log("[Popup] control is null-16");
                return false;
            }
            control.DataContext = vm;

            // An enum's ToString gives its member name, so any popup type whose member is named
            // Video uses the video frame.
            if (popupParam.PopupType.ToString().Equals("Video"))
            {
                return VideoPlayerPopupFrame.Show(vm.PopupTitle, control);
            }
            
            // Other popups open over the application's main window, using the view model's title,
            // close-button, full-screen and centering flags.
            return KiesPopupFrame.Show(Application.Current.MainWindow, control, vm.PopupTitle, vm.HasCloseButton, vm.IsFullScreenMode, vm.IsCenterScreen);
            
        }

        #endregion Methods
    }
}
