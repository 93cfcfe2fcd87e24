/*
 * Shows the properties of one downloaded product in a dialog. The constructor scans the Product
 * nodes under MyDownloads/ProductList in MyAppList.MyAppXmlDoc. For each node whose title and
 * productId both match the arguments, it fills the thumbnail and text fields from that node's
 * children. The Loaded handler finds the hosting SubFrame, and the button click closes it.
 */
using System;
using System.Net.Cache;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using AStoreUI.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace AStoreUI.Dialog
{
    /// <summary>
    /// PropertiesWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PropertiesWindow : UserControl
    {
        /// <summary>
        /// Set only in the Loaded handler, so Button_Click relies on the control having been loaded
        /// first.
        /// </summary>
        SubFrame subframe;
        public PropertiesWindow(string title, string productId)
        {
            // Subscribed before InitializeComponent; the handler runs later, once the control is
            // loaded.
            this.Loaded += new RoutedEventHandler(PropertiesWindow_Loaded);
            InitializeComponent();
            foreach (XmlNode node in MyAppList.MyAppXmlDoc.SelectSingleNode("MyDownloads/ProductList").ChildNodes)
            {
                if (node.Name == "Product")
                {
                    // No break follows a match, so if several nodes match, the last one's values
                    // are shown.
                    if (title == node.SelectSingleNode("title").InnerText && productId == node.SelectSingleNode("productId").InnerText)
                    {
                        BitmapImage bit = new BitmapImage();
                        string imgName = node.SelectSingleNode("imgUri").InnerText == null ? "" : node.SelectSingleNode("imgUri").InnerText;
                        // Without an image address, the thumbnail keeps whatever source the XAML
                        // gave it.
                        if (!string.IsNullOrEmpty(imgName))
                        {
                            
                            bit.BeginInit();
                            bit.UriCachePolicy = new RequestCachePolicy(
                                         System.Net.Cache.RequestCacheLevel.Default);
                            bit.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bit.UriSource = new Uri(imgName, UriKind.RelativeOrAbsolute);
                            bit.EndInit();
                            ui_imgThumnail.Source = bit;
                        }
                        ui_tbxTitle.Text = title;
                        // The file type is always the fixed application label and is not read from
                        // the node.
                        ui_tbxFiletype.Text = Res.ASW_Application;
                        ui_tbxFilesize.Text = node.SelectSingleNode("size").InnerText == null ? "" : node.SelectSingleNode("size").InnerText;
                        ui_tbxVersion.Text = node.SelectSingleNode("version").InnerText == null ? "" : node.SelectSingleNode("version").InnerText;
                        // A date is shown only when its completion flag is exactly "true".
                        // Otherwise the download date reads Not Downloaded and the install date
                        // shows the not-installed resource string.
                        ui_tbxImportDate.Text = (node.SelectSingleNode("downloadComplete").InnerText == "true") ? node.SelectSingleNode("importDate").InnerText : "Not Downloaded";
                        ui_tbxInstallDate.Text = (node.SelectSingleNode("installComplete").InnerText == "true") ? node.SelectSingleNode("isntallDate").InnerText : Res.ASW_PropNotInstalled;
                        ui_tbxAccount.Text = node.SelectSingleNode("userId").InnerText == null ? "" : node.SelectSingleNode("userId").InnerText;
                        ui_tbxLocation.Text = node.SelectSingleNode("filePath").InnerText == null ? "" : node.SelectSingleNode("filePath").InnerText;
                    }
                }
            }
        }

        private void PropertiesWindow_Loaded(object sender, RoutedEventArgs e)
        {
            subframe = FrameManager.FindSubFrame(this);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            subframe.Close();
        }
    }
}
