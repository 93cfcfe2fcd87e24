/*
 * Onlineshop widget entry point. The constructor sets the title, icons, description and a startup
 * size equal to the content size plus the big frame's border gaps. InitializeSubFrame builds the
 * main window and wraps it in a BigSubFrame with dimmed and small icons. It sizes the frame to the
 * startup size and the window to the inner area, then links the two so that closing the frame
 * reaches the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Onlineshop
{
    public class OnlineshopWidget:WidgetBase
    {
        public OnlineshopWidget() : base()
        {
            this.Title = Common.Resources.Res.GARTENIX_MainTitle;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/widget_icon_Onlineshop.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/widget_topIcon_OnlineShop.png";
            this.Description = Common.Resources.Res.GARTENIX_MainDescription;
            // The 828 by 625 content area is enlarged by the frame gaps, so the inner window still
            // gets exactly that size.
            this.StartUpWidth = 828 + BigSubFrame.WidthGap;
            this.StartUpHeight = 625 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            OnlineshopMainWindow newOnlineShopMainWindow = new OnlineshopMainWindow();
            this.MainSubFrame = new BigSubFrame(newOnlineShopMainWindow, this.Title, null, this.WidgetTopIconUri);
            this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/widget_topIcon_OnlineShop_dim.png"));
            this.MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.Onlineshop;component/images/widget_topIcon_OnlineShop_small.png"));
            this.MainSubFrame.MinHeight = 342;
            // Minimum width equals the startup width, so the frame cannot be made narrower than it
            // opens, while its height may shrink to 342.
            this.MainSubFrame.MinWidth = this.StartUpWidth;

            ((FrameworkElement)this.MainSubFrame).Width = this.StartUpWidth;
            ((FrameworkElement)this.MainSubFrame).Height = this.StartUpHeight;
            // Subtracting the gaps undoes the constructor's addition, which gives the window 828
            // by 625.
            newOnlineShopMainWindow.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            newOnlineShopMainWindow.Height = this.StartUpHeight - BigSubFrame.HeightGap;

            this.MainSubFrame.Closed += new SubFrameCloseEventHandler(newOnlineShopMainWindow.OnClosed);
            newOnlineShopMainWindow.SubFrame = this.MainSubFrame;
        }
    }
}
