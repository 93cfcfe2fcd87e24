/*
 * Shows a read-only properties view for one downloaded item. The constructor subscribes to the
 * manager's phone-change event so the popup closes when the selected phone changes, then builds a
 * fresh display copy of the item. In that copy, a missing size or version becomes "??", an unset
 * install date becomes a not-installed text, and the device and OS texts are derived through
 * manager and utility helpers. The finished copy is published through Product in one assignment,
 * while the file type and compatible OS text go to separate properties of the view model.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class PropertiesWindowViewModel : LayerPopupViewModelBase
    {
        #region Member

        private DownloadStatusItem _product = null;

        private string _filetype = string.Empty;

        private string _compatibleOsVer = string.Empty;

        #endregion

        #region Properities

        public DownloadStatusItem Product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged("Product");
            }
        }

        public string Filetype
        {
            get { return _filetype; }
            set
            {
                _filetype = value;
                OnPropertyChanged("Filetype");
            }
        }

        public string CompatibleOsVer
        {
            get { return _compatibleOsVer; }
            set
            {
                _compatibleOsVer = value;
                OnPropertyChanged("CompatibleOsVer");
            }
        }

        #endregion

        #region Contructor/Destructor

        /// <summary>
        /// Setup runs only when both args and Manager are non-null; otherwise the popup shows its
        /// title with Product left null.
        /// </summary>
        public PropertiesWindowViewModel(AStoreMyDownPropArgs args)
        {
            this.LayerPopupTitle = StringResource.PropertyStr;

            if (args != null && Manager != null)
            {
                // 폰이 변경되면 Properties를 Close 한다.
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
                InitPropertiesWindow(args);
            }
        }

        /// <summary>
        /// Removes the phone-change handler when the object is finalized. A new delegate for the
        /// same method on the same instance compares equal, so this removes the one added in the
        /// constructor.
        /// </summary>
        ~PropertiesWindowViewModel()
        {
            if (Manager != null)
            {
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Copies only the fields the properties view displays into a new DownloadStatusItem
        /// instead of showing args.Item itself. Product is assigned last, after every field is set,
        /// so bindings see one change carrying the complete item.
        /// </summary>
        private void InitPropertiesWindow(AStoreMyDownPropArgs args)
        {
            DownloadStatusItem newItem = new DownloadStatusItem();

            DownloadStatusItem orgItem = args.Item;

            // Seller
            newItem.ProductName = orgItem.ProductName;
            newItem.SellerName = orgItem.SellerName;
            newItem.CategoryName = orgItem.CategoryName;

            // File size
            if (String.IsNullOrEmpty(orgItem.FileSize))
            {
                // The emptiness test is on the FileSize string, but the non-empty branch shows
                // FileSizeDouble. Both branches append the same unit text after a space.
                newItem.FileSize = String.Format("{0} {1}", "??", StringResource.AQuavilorApps110);
            }
            else
            {
                newItem.FileSize = String.Format("{0} {1}", orgItem.FileSizeDouble.ToString(), StringResource.AQuavilorApps110);
            }

            // File Type
            switch (orgItem.ApplType)
            {
                case AStoreApplType.Native_Widget:
                    // The file type goes to the view model's Filetype property, not into newItem.
                    // Any type not listed here falls to AQuavilorApps454.
                    Filetype = StringResource.AQuavilorApps455;
                    break;

                case AStoreApplType.Agent_App:
                    Filetype = StringResource.AQuavilorApps457;
                    break;

                case AStoreApplType.Theme_App:
                    Filetype = StringResource.AQuavilorApps458;
                    break;

                case AStoreApplType.Content_App:
                    Filetype = StringResource.AQuavilorApps462;
                    break;

                default:
                    Filetype = StringResource.AQuavilorApps454;
                    break;
            }

            // Version
            if (string.IsNullOrEmpty(orgItem.Version))
            {
                newItem.Version = "??";
            }
            else
            {
                newItem.Version = orgItem.Version;
            }

            // Download Date
            newItem.DownloadDate = AStoreUtil.GetParsingDate(orgItem.DownloadDate);

            // Install Date
            if (string.IsNullOrEmpty(orgItem.InstallDate))
            {
                // An empty install date and a date made entirely of zeros both show the
                // not-installed text. Only other values are parsed as dates.
                newItem.InstallDate = StringResource.DownLoadNotInstallStr;
            }
            else if (orgItem.InstallDate == "00000000000000")
            {
                newItem.InstallDate = StringResource.DownLoadNotInstallStr;
            }
            else
            {
                newItem.InstallDate = AStoreUtil.GetParsingDate(orgItem.InstallDate);
            }

            // The literal account id ospguestid is shown as blank; any other id is copied
            // unchanged.
            newItem.EMailID = orgItem.EMailID == "ospguestid" ? string.Empty : orgItem.EMailID;
            string availableDevice = Manager.GetAvailDeviceID(orgItem.AvailableDevice);

            // For this GALSAREN the device text changes: "Wave578" becomes "Wave588" and "(GT-S5780)"
            // is removed.
            if (Manager.CurrentGALSAREN == "466")
            {
                if (availableDevice.Contains("Wave578"))
                {
                    availableDevice = availableDevice.Replace("Wave578", "Wave588");
                }

                if (availableDevice.Contains("(GT-S5780)"))
                {
                    availableDevice = availableDevice.Replace("(GT-S5780)", string.Empty);
                }
            }

            newItem.AvailableDevice = availableDevice;

            // Compatible device OS
            string osType = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(orgItem.AvailableDevice);

            // Both sides are lowercased, so the match ignores case; for example, an osType of
            // android takes the Android branch. BADA uses PlatformVer as is, Android first
            // converts it from an API version with ConvertAndroidApiVerToVersion, and any other
            // platform shows the raw osType with no version.
            if (osType.ToLowerInvariant() == "BADA".ToLowerInvariant())
            {
                CompatibleOsVer = string.Format(StringResource.AQuavilorApps280,
                    AStoreUtil.ConvertStringToTitleCase(osType), orgItem.PlatformVer);
            }
            else if (osType.ToLowerInvariant() == "Android".ToLowerInvariant())
            {
                CompatibleOsVer = string.Format(StringResource.AQuavilorApps280,
                            AStoreUtil.ConvertStringToTitleCase(osType), AStoreUtil.ConvertAndroidApiVerToVersion(orgItem.PlatformVer));
            }
            else
            {
                CompatibleOsVer = osType;
            }


            newItem.ContentImgSmall = orgItem.ContentImgSmall;

            Product = newItem;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Any selected-phone change closes the popup with a null result, whichever phone is
        /// chosen.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            Close(null);
        }
        #endregion
    }
}
