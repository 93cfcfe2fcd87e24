/*
 * Sets up the image viewer widget. The constructor fills in its title, description, icons and
 * startup size. InitializeSubFrame later wraps an ImageViewerMainWindow in a BigSubFrame, sizes
 * both, and wires the frame's close events, key events and dim state to that window.
 */
using System;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.ImageViewer
{
    public class ImageViewerWidget : WidgetBase
    {
        public ImageViewerWidget()
            : base()
        {
            
            Title = Res.IVW_MainTitle;
            IsPriorityLoadWidget = false;
            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/widget_icon_PhotoViewer.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/widget_topIcon_PhotoViewer.png";
            Description = Res.IVW_MainDescription;
            // The startup size is the content size plus the frame's gap, for example width 385 +
            // BigSubFrame.WidthGap; subtracting the gaps again gives the content window exactly
            // 385 by 357.
            StartUpWidth = 385.0 + BigSubFrame.WidthGap;
            StartUpHeight = 357.0 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            // Base initialization runs first, and MainSubFrame is then assigned here with the new
            // frame.
            base.InitializeSubFrame();
            ImageViewerMainWindow contentWindow = new ImageViewerMainWindow(this);
            MainSubFrame = new BigSubFrame(contentWindow, Title, StartupMessage, WidgetTopIconUri);
            
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/widget_topIcon_PhotoViewer_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/widget_topIcon_PhotoViewer_small.png"));

            MainSubFrame.MinWidth = 395 + 0.0;
            MainSubFrame.MinHeight = 377 + 20.0;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            contentWindow.Width = StartUpWidth - BigSubFrame.WidthGap;
            contentWindow.Height = StartUpHeight - BigSubFrame.HeightGap;
            // Routes the frame's close-preview and key events to handlers on the content window.
            MainSubFrame.PreviewClose += contentWindow.OnPreviewClose;
            MainSubFrame.SubFrameKeyDown += contentWindow.MainSubFrame_SubFrameKeyDown;
            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame mainSubFrameTmp = MainSubFrame as BigSubFrame;
                // Binds the settings button's IsDim to the frame's IsDIM, so the button's dim
                // state follows the frame.
                Binding bindingImage = new Binding("IsDIM");
                bindingImage.Source = mainSubFrameTmp;
                contentWindow.ui_btnTempSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, bindingImage);
            }
        }

        
    }
}
