/*
 * Shows read-only properties of one downloaded item. The constructor keeps the manager and the
 * item and defers filling the fields to the first Loaded event. There, text boxes and a thumbnail
 * are set from the item, and the manager resolves the device name. The button closes the hosting
 * frame.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for PropertiesWindow.xaml
    /// </summary>
    public partial class PropertiesWindow : UserControl
    {
        /// <summary>
        /// Set by the host after construction. Button_Click calls Close on it, so a null value at
        /// that point throws NullReferenceException.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        AStoreManager _manager;
        DownloadStatusItem _item;
        string _availableDeviceDP;

        public PropertiesWindow(AStoreManager manager, AStoreMyDownPropArgs args)
        {
            this.InitializeComponent();
            this._manager = manager;
            this._item = args.Item;
            // Fields are filled on Loaded, after the named elements exist. The handler then
            // unsubscribes itself so that it runs only once.
            this.Loaded += new RoutedEventHandler(this.PropertiesWindow_Loaded);
        }

        private void PropertiesWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_tbxTitle.Text = _item.ProductName;
            this.ui_tbxSeller.Text = _item.SellerName;
            this.ui_tbxCategory.Text = _item.CategoryName;

            // Three cases: the two listed application types get their own labels, and any other
            // type gets a third label.
            if (_item.ApplType == AStoreApplType.Native_AQuavilorApps)
            {
                this.ui_tbxFiletype.Text = CommonResource.StringResource.CApplication;
            }
            else
            {
                if (_item.ApplType == AStoreApplType.Native_Widget)
                {
                    this.ui_tbxFiletype.Text = CommonResource.StringResource.AQuavilorApps002;
                }
                else
                {
                    this.ui_tbxFiletype.Text = CommonResource.StringResource.AQuavilorApps131;
                }
            }
            if (string.IsNullOrEmpty(_item.FileSize))
            {
                // An empty size shows "??" before the unit suffix. A present size has the suffix
                // appended directly, with no space between them.
                this.ui_tbxFilesize.Text = "?? " + CommonResource.StringResource.AQuavilorApps110;
            }
            else
            {
                this.ui_tbxFilesize.Text = _item.FileSize + CommonResource.StringResource.AQuavilorApps110;
            }
            if (string.IsNullOrEmpty(_item.Version))
            {
                this.ui_tbxVersion.Text = "??";
            }
            else
            {
                this.ui_tbxVersion.Text = _item.Version;
            }
            // Keeps the first 8 characters. A null DownloadDate, or one shorter than 8 characters,
            // throws, and the rest of the handler does not run.
            this.ui_tbxImportDate.Text = _item.DownloadDate.Substring(0, 8);
            if (string.IsNullOrEmpty(_item.InstallDate))
            {
                this.ui_tbxInstallDate.Text = CommonResource.StringResource.DownLoadNotInstallStr;
            }
            else
            {
                // A value of fourteen zeros counts as not installed, just like an empty one. Any
                // other value must be at least 8 characters long or Substring throws.
                this.ui_tbxInstallDate.Text = _item.InstallDate.Equals("00000000000000") ? CommonResource.StringResource.DownLoadNotInstallStr : _item.InstallDate.Substring(0, 8);
            }
            this.ui_tbxAccount.Text = _item.UserID;
            this.ui_tbxDevice.Text = _manager.GetAvailableDeviceName(_item.AvailableDevice);
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            // The Uri(string) constructor throws if ContentImgSmall is null or not an absolute
            // URI.
            bitmap.UriSource = new Uri(_item.ContentImgSmall);
            bitmap.EndInit();
            this.ui_imgThumnail.Source = (BitmapImage)bitmap.Clone();
            bitmap = null;
            // A new delegate with the same target and method compares equal, so this removal
            // works. Later Loaded events, such as re-adding the control to the tree, leave the
            // fields as they are.
            this.Loaded -= new RoutedEventHandler(this.PropertiesWindow_Loaded);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }
    }
}
