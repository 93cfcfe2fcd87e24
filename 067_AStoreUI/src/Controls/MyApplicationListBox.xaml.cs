/*
 * Shows the user's applications from the XmlDataProvider resource, which is filled at construction
 * from MyAppList.MyAppXmlDoc and pointed at DataUri when that property changes. Install and Remove
 * turn the selected data items into AStoreEventArgs by reading named TextBlocks inside each item's
 * generated container, then raise them through AStoreUI.GenerateEvent. Remove asks the user first,
 * then sends "RemoveAppInit", one "RemoveAppAdd" per item and finally "RemoveAppDo". The per-row
 * install button narrows the selection to its own row before reusing the Install path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using AStoreUI.Common;
using System.Xml;

using AStoreUI.Dialog;
using CalleVex.UI.Dialogs;
using System.Xml.XPath;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class MyApplicationListBox : UserControl
    {
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri", typeof(Uri), typeof(MyApplicationListBox), new PropertyMetadata(new PropertyChangedCallback(DataUriPropertyChanged)));
        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Points the list's provider at the new URI. The event args carry the same type-level
            // property metadata for every instance, so the instance is taken from d.
            if (e.OldValue != e.NewValue)
                (((MyApplicationListBox)d).FindResource("ui_pvdMyApplicationList") as XmlDataProvider).Source = e.NewValue as Uri;
        }

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        public MyApplicationListBox()
        {
            // Must run first, because the provider resource looked up below is defined by the
            // markup it loads.
            this.InitializeComponent();

            (this.FindResource("ui_pvdMyApplicationList") as XmlDataProvider).Document = global::AStoreUI.Common.MyAppList.MyAppXmlDoc;
            (this.FindResource("ui_pvdMyApplicationList") as XmlDataProvider).Refresh();
        }

        /// <summary>
        /// Builds every event before raising any, so the events go out in selection order.
        /// </summary>
        private void Install_Click(object sender, RoutedEventArgs e)
        {
            ListBox lb = this.FindName("ui_myDownLoadListBox") as ListBox;
            List<AStoreEventArgs> argsList = new List<AStoreEventArgs>();
            for (int i = 0; i < lb.SelectedItems.Count; i++)
            {
                XmlElement xe = lb.SelectedItems[i] as XmlElement;
                AStoreEventArgs args = new AStoreEventArgs();
                // Items whose container cannot be found, such as rows that were never generated,
                // produce no event and are skipped without notice.
                if (GetItemEventInfo(args, xe, "Install"))
                {
                    argsList.Add(args);
                }
            }
            foreach (AStoreEventArgs args in argsList)
            {
                AStoreUI.GenerateEvent(null, args);
            }
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // Choosing Cancel leaves everything unchanged and raises no events.
            MessageBoxResult msgBoxResult = WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Info, Res.ASW_DelAppsDesc, Res.ASW_DelAppsTitle, MessageBoxOption.OKCancel);
            if (msgBoxResult == MessageBoxResult.OK)
            {
                if (e.OriginalSource is FrameworkElement)
                {
                    ListBox lb = this.FindName("ui_myDownLoadListBox") as ListBox;
                    List<AStoreEventArgs> argsList = new List<AStoreEventArgs>();
                    if (lb != null)
                    {
                        for (int i = 0; i < lb.SelectedItems.Count; i++)
                        {
                            XmlElement xe= lb.SelectedItems[i] as XmlElement;
                            AStoreEventArgs args = new AStoreEventArgs();
                            if (GetItemEventInfo(args, xe, "Remove"))
                            {
                                argsList.Add(args);
                            }
                        }
                    }
                    // The Init and Do events are raised even when no selected item produced a
                    // RemoveAppAdd.
                    AStoreEventArgs argsInit = new AStoreEventArgs();
                    argsInit.EventName = "RemoveAppInit";
                    AStoreUI.GenerateEvent(null, argsInit);

                    foreach (AStoreEventArgs args in argsList)
                    {
                        AStoreUI.GenerateEvent(null, args);
                    }

                    AStoreEventArgs argsDo = new AStoreEventArgs();
                    argsDo.EventName = "RemoveAppDo";
                    AStoreUI.GenerateEvent(null, argsDo);
                }
            }

        }

        /// <summary>
        /// sender is the bound data item, which is mapped to its ListBoxItem container. Returns
        /// false only when no container exists; otherwise every named TextBlock is read. A flag
        /// other than "Install" or "Remove" leaves EventName unset.
        /// </summary>
        private bool GetItemEventInfo(AStoreEventArgs sArgs, object sender, string flag)
        {
            ListBoxItem item = this.ui_myDownLoadListBox.ItemContainerGenerator.ContainerFromItem(sender) as ListBoxItem;
            if (item == null)
                return false;

            TextBlock _tbkImgUrl = VisualTreeSearch.GetDescendantByName(item, "ui_tbkImgUrlName") as TextBlock;
            TextBlock _tbkDownLoadLink = VisualTreeSearch.GetDescendantByName(item, "ui_tbkDownLoadLink") as TextBlock;
            TextBlock _tbkInstallLink = VisualTreeSearch.GetDescendantByName(item, "ui_tbkInstallLink") as TextBlock;
            TextBlock _tbkProductName = VisualTreeSearch.GetDescendantByName(item, "ui_tbkProductName") as TextBlock;
            TextBlock _tbkCategory = VisualTreeSearch.GetDescendantByName(item, "ui_tbkCategory") as TextBlock;
            TextBlock _tbkSellerID = VisualTreeSearch.GetDescendantByName(item, "ui_tbkSellerID") as TextBlock;
            TextBlock _tbkFileSize = VisualTreeSearch.GetDescendantByName(item, "ui_tbkFileSize") as TextBlock;
            TextBlock _tbkSellingMeony = VisualTreeSearch.GetDescendantByName(item, "ui_tbkSellingMeony") as TextBlock;
            TextBlock _tbkNormalMoney = VisualTreeSearch.GetDescendantByName(item, "ui_tbkNormalMoney") as TextBlock;
            TextBlock _tbkProductId = VisualTreeSearch.GetDescendantByName(item, "ui_tbkProductId") as TextBlock;
            TextBlock _tbkDownloadComplete = VisualTreeSearch.GetDescendantByName(item, "ui_tbkDownloadComplete") as TextBlock;
            TextBlock _tbkExpired = VisualTreeSearch.GetDescendantByName(item, "ui_tbkExpired") as TextBlock;

            switch (flag)
            {
                case "Install":
                    sArgs.EventName = "Install";
                    break;
                case "Remove":
                    sArgs.EventName = "RemoveAppAdd";
                    break;
            }
            // The Param order is set here and does not follow the lookup order above: Param1 is
            // the download link, Param9 the image URL and Param10 the install link.
            sArgs.Param1 = _tbkDownLoadLink.Text;
            sArgs.Param2 = _tbkProductName.Text;
            sArgs.Param3 = _tbkCategory.Text;
            sArgs.Param4 = _tbkSellerID.Text;
            sArgs.Param5 = _tbkFileSize.Text;
            sArgs.Param6 = _tbkSellingMeony.Text;
            sArgs.Param7 = _tbkNormalMoney.Text;
            sArgs.Param8 = _tbkProductId.Text;
            sArgs.Param9 = _tbkImgUrl.Text;
            sArgs.Param10 = _tbkInstallLink.Text;
            sArgs.Param11 = _tbkDownloadComplete.Text;
            sArgs.Param12 = _tbkExpired.Text;
            return true;
        }

        /// <summary>
        /// Clears the selection before selecting the button's own row. With three rows selected,
        /// clicking the button in row 2 installs only row 2.
        /// </summary>
        private void ui_btnInstall_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button install = sender as Button;
            ListBoxItem item = VisualTreeSearch.FindParentControlOfType(install,typeof(ListBoxItem)) as ListBoxItem;
            ListBox itemlist = VisualTreeSearch.FindParentControlOfType(install, typeof(ListBox)) as ListBox;
            if (itemlist != null)
            {
                itemlist.UnselectAll();
            }
            if (item!=null)
            {
                item.IsSelected = true;

            }
            Install_Click(sender, e);

        }

        /// <summary>
        /// SelectedIndex is the first selected row, so with several rows selected, only the first
        /// one's properties are shown. The window opens only when both text blocks are found.
        /// </summary>
        private void Properties_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ListBoxItem item = this.ui_myDownLoadListBox.ItemContainerGenerator.ContainerFromIndex(this.ui_myDownLoadListBox.SelectedIndex) as ListBoxItem;
            TextBlock _tbkProductName = VisualTreeSearch.GetDescendantByName(item, "ui_tbkProductName") as TextBlock;
            TextBlock _tbkProductId = VisualTreeSearch.GetDescendantByName(item, "ui_tbkProductId") as TextBlock;
           if(_tbkProductName!=null && _tbkProductId !=null)
           {
               PropertiesWindow propertieswin = new PropertiesWindow(_tbkProductName.Text, _tbkProductId.Text);
               WidgetEventAgent.PopupSubFrame(this, new MessageBoxFrame(propertieswin, "Properties"), true);
           }

        }
    }
}
