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
    /// The Android phone guide popup, shown when an Android phone is connected or an install to it
    /// starts. Its "don't show again" box keeps it closed for that case from then on.
    /// </summary>
    public class AboutAndroidPhoneViewModel : LayerPopupViewModelBase
    {
        private bool _isNotShowAgain;

        public AndroidGuidPopupType GuidType { get; private set; }

        public bool IsNotShowAgain
        {
            get { return _isNotShowAgain; }
            set
            {
                _isNotShowAgain = value;
                if (GuidType == AndroidGuidPopupType.INSTALL_STARTED)
                {
                    Settings.Default.IsCheckedAndroidPopupInstall = value;
                }
                else
                {
                    Settings.Default.IsCheckedAndroidPopupConnect = value;
                }
                OnPropertyChanged("IsNotShowAgain");
            }
        }

        public AboutAndroidPhoneViewModel(AndroidGuidPopupType guidType)
        {
            GuidType = guidType;
        }
    }
}
