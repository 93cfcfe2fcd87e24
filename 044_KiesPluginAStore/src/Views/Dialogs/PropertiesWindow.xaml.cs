/*
 * Shows read-only properties of one downloaded item in a popup. The constructor stores the manager
 * and the item and defers filling the view to Loaded. Loaded fills the name, seller and category
 * fields and their tooltips and maps the application type to a file-type label. It also formats
 * size, version and dates with fallbacks, asks the manager for the device text and loads a
 * thumbnail from the item's image URI. The button raises Closed through ClosePopup.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.UI.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// PropertiesWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PropertiesWindow : UserControl, IPopupFrame
    {
        private AStoreManager _manager;
        /// <summary>
        /// Set once in the constructor from the args. It is the source of every displayed value.
        /// </summary>
        private Models.DownloadStatusItem _item;

        #region IPopupFrame event

        private event Close _closedHandler;
        public event Close Closed
        {
            add { _closedHandler += value; }
            remove { _closedHandler -= value; }
        }

        public void Close()
        {
            //Dummy for the event
        }

        public bool DialogResult { set; get; }

        private event SetTitle _titleChangeHandler;
        public event SetTitle TitleChange
        {
            add
            {
                _titleChangeHandler += value;
            }

            remove
            {
                _titleChangeHandler -= value;
            }
        }

        public void SetTitle(string title)
        {
            if (_titleChangeHandler != null)
            {
                _titleChangeHandler(title);
            }
        }

        #endregion


        public PropertiesWindow(AStoreManager manager, AStoreMyDownPropArgs args)
        {
            InitializeComponent();

            _manager = manager;
            _item = args.Item;
            // Filling is deferred until the control is loaded. The handler detaches itself at the
            // end, so the fields are filled once even if Loaded fires again.
            this.Loaded += PropertiesWindow_Loaded;
        }

        void PropertiesWindow_Loaded(object sender, RoutedEventArgs e)
        {

            this.ui_tbxTitle.Text = _item.ProductName;
            this.ui_tbxTitle.ToolTip = _item.ProductName;
            this.ui_tbxSeller.Text = _item.SellerName;
            this.ui_tbxCategory.Text = _item.CategoryName;

            this.ui_tbxTitle.ToolTip = _item.ProductName;
            this.ui_tbxSeller.ToolTip = _item.SellerName;
            this.ui_tbxCategory.ToolTip = _item.CategoryName;

            // Native, Java and Theme apps and any other type all show CApplication. Only
            // Native_Widget gets a different label.
            switch (_item.ApplType)
            {
                case AStoreApplType.Native_App:
                case AStoreApplType.Java_App:
                case AStoreApplType.Theme_App:
                    this.ui_tbxFiletype.Text = StringResource.CApplication;
                    break;
                case AStoreApplType.Native_Widget:
                    this.ui_tbxFiletype.Text = StringResource.AQuavilorApps002;
                    break;
                default:
                    this.ui_tbxFiletype.Text = StringResource.CApplication;
                    break;
            }
            // The emptiness test uses FileSize, but the text shown is FileSizeDouble followed by
            // the unit string. An empty size shows "??" with the same unit.
            if (String.IsNullOrEmpty(_item.FileSize))
            {
                this.ui_tbxFilesize.Text = "?? " + StringResource.AQuavilorApps110;
            }
            else
            {
                this.ui_tbxFilesize.Text = _item.FileSizeDouble + StringResource.AQuavilorApps110;
            }


            if (String.IsNullOrEmpty(_item.Version))
            {
                this.ui_tbxVersion.Text = "??";
            }
            else
            {
                this.ui_tbxVersion.Text = _item.Version;
            }

            // Keeps only the first 8 characters, so DownloadDate must have at least 8 or Substring
            // throws. A 14-character value keeps only its first 8.
            this.ui_tbxImportDate.Text = _item.DownloadDate.Substring(0, 8);
            if (String.IsNullOrEmpty(_item.InstallDate))
            {
                this.ui_tbxInstallDate.Text = StringResource.DownLoadNotInstallStr;
            }
            else
            {
                // An all-zero 14-character InstallDate is treated like a missing one and shows the
                // not-installed text. Otherwise it is cut to its first 8 characters.
                this.ui_tbxInstallDate.Text = _item.InstallDate.Equals("00000000000000") ? StringResource.DownLoadNotInstallStr : _item.InstallDate.Substring(0, 8);
            }

            // The literal account ID "ospguestid" is shown as empty text; any other ID is shown as
            // is.
            this.ui_tbxAccount.Text = _item.EMailID.Equals("ospguestid") ? string.Empty : _item.EMailID;
            this.ui_tbxDevice.Text = this._manager.GetAvailDeviceID(_item.AvailableDevice);

            // The Uri constructor throws on a malformed or relative ContentImgSmall. That failure,
            // or any bitmap failure, is logged and leaves the thumbnail empty instead of stopping
            // the rest of the view.
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmap.UriSource = new Uri(_item.ContentImgSmall);
                bitmap.EndInit();
                // The image shows a clone of the bitmap rather than the bitmap that was just
                // initialised.
                this.ui_imgThumnail.Source = bitmap.Clone();
                bitmap = null;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(String.Format("[PropertiesWindow] An exception has occurred while get thumbnail image from {0}", _item.ContentImgSmall), ex);
                this.ui_imgThumnail.Source = null;
            }

            this.Loaded -= PropertiesWindow_Loaded;

        }

        /// <summary>
        /// The only close path in this view. It raises Closed and does no other cleanup.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePopup();
        }

        private void ClosePopup()
        {
            if (this._closedHandler != null)
            {
                this._closedHandler();
            }
        }

    }
}
