/*
 * Validates a typed API level and stores it in user settings with the connected phone's IMEI and
 * the current day. It then applies the level to the manager and the device engine, closes, and
 * resumes a waiting action. The constructor takes that action from AStoreObjectArgs. OkCommand
 * drives OnOk, which either flags IsInvalidInput and stops, or runs save, apply, close and resume
 * in that order.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Asks for the Android API level of a phone that doesn't report it. The level entered is kept
    /// for that phone (IMEI and date; CheckAndroidVersionSetting reuses it for 90 days), becomes the
    /// selected phone's platform version, and the action that asked for it goes on.
    /// </summary>
    public class AndroidVersionInputViewModel : LayerPopupViewModelBase
    {
        /// <summary>
        /// Stays null when args isn't an AStoreObjectArgs or its DeliveryObject isn't an Action;
        /// the popup then only saves and closes.
        /// </summary>
        private readonly Action _postAction;
        /// <summary>
        /// Starts empty, and the setter turns null into empty, so the Trim in OnOk never meets a
        /// null.
        /// </summary>
        private string _inputApiLevel = string.Empty;
        private bool _isInvalidInput;
        private RelayCommand _okCommand;

        public AndroidVersionInputViewModel(AStoreManagedArgs args)
        {
            AStoreObjectArgs objArgs = args as AStoreObjectArgs;
            if (objArgs != null)
            {
                _postAction = objArgs.DeliveryObject as Action;
            }
        }

        public string InputApiLevel
        {
            get { return _inputApiLevel; }
            set
            {
                _inputApiLevel = value ?? string.Empty;
                OnPropertyChanged("InputApiLevel");
            }
        }

        public bool IsInvalidInput
        {
            get { return _isInvalidInput; }
            set
            {
                _isInvalidInput = value;
                OnPropertyChanged("IsInvalidInput");
            }
        }

        public ICommand OkCommand
        {
            // Created on first use and reused, so bindings always get the same command instance.
            get { return _okCommand ?? (_okCommand = new RelayCommand(param => this.OnOk(param))); }
        }

        private void OnOk(object param)
        {
            // Surrounding spaces are dropped before both the check and the save; e.g. " 15 " is
            // checked and stored as "15".
            string apiLevel = InputApiLevel.Trim();
            // An entry the converter maps to null or empty is rejected: IsInvalidInput is set,
            // nothing is saved and the popup stays open for another try.
            if (string.IsNullOrEmpty(AStoreUtil.ConvertAndroidApiVerToVersion(apiLevel)))
            {
                IsInvalidInput = true;
                return;
            }

            // Clears a flag left set by an earlier rejected entry.
            IsInvalidInput = false;
            Settings.Default.AndroidStoredApiLevel = apiLevel;
            Settings.Default.AndroidStoredIMEI = AStoreDeviceEngineUtil.GetConnectedDeviceIMEI();
            Settings.Default.AndroidStoredDate = DateTime.Now.ToString("yyyyMMdd");
            // The three values are only held in memory until Save writes them to the user's
            // settings store.
            Settings.Default.Save();

            // The trimmed level, not the raw input, is what the manager and the device engine
            // receive.
            Manager.CurrentSelectedDevicePlatformVer = apiLevel;
            AStoreDeviceEngineUtil.SetConnectedPlatformVersion(apiLevel);
            // The popup is closed before the waiting action runs, so anything that action opens
            // appears without this popup in front of it.
            Close("close");

            if (_postAction != null)
            {
                _postAction();
            }
        }
    }
}
