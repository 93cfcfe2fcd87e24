/*
 * Sets up a video player widget. The constructor sets the title, icons, description and a start-up
 * size. InitializeSubFrame wraps a new player window in a BigSubFrame and sizes both the frame and
 * the player. It sends the frame's close, key, mouse and wheel events to the player. It also ties
 * the player's full-screen and settings buttons to the frame's dimmed state. InitializeSubFrame
 * reads Title, StartupMessage, WidgetTopIconUri and the start-up size, so these must be set first.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using CalleVex.Common;

namespace CalleVex.Widget.VideoPlayer
{
    public class VideoPlayerWidget : WidgetBase
    {

        public VideoPlayerWidget()
        {

            Title =Res.VPW_MainTitle;

            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.VideoPlayer;component/Images/widget_icon_VideoPlayer.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.VideoPlayer;component/Images/widget_top_icon_videoplayer.png";
            Description = Res.VPW_MainDescription;

            // The start-up size is the content size plus the frame's gaps. InitializeSubFrame
            // subtracts the same gaps again, so the player itself starts at 483 by 391.
            StartUpWidth = 483 + BigSubFrame.WidthGap;
            StartUpHeight = 391 + BigSubFrame.HeightGap;

        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            VideoPlayerMainWindow2 video = new VideoPlayerMainWindow2();
            MainSubFrame = new BigSubFrame(video, Title, StartupMessage, WidgetTopIconUri);
            // The title block is found by name in the frame's visual tree, and the margin is only
            // set when it is found.
            TextBlock tbk = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(MainSubFrame, "ui_tbkWidgetTitle") as TextBlock;

            if (tbk != null)
            {
                Thickness margin = new Thickness();
                margin.Right = 50;
                tbk.Margin = margin;
            }

            //================= Set Frame icon
            BitmapImage dimimage = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.VideoPlayer;component/Images/widget_top_icon_videoplayer_dim.png"));
            MainSubFrame.DimmedIcon = dimimage;
            dimimage.Freeze();

            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.VideoPlayer;component/Images/widget_top_icon_videoplayer_small.png"));

            MainSubFrame.MinWidth = 469;
            MainSubFrame.MinHeight = 389;

            MainSubFrame.Width = this.StartUpWidth;
            MainSubFrame.Height = this.StartUpHeight;

            video.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            video.Height = this.StartUpHeight - BigSubFrame.HeightGap;

            // The player keeps a reference to the frame that hosts it.
            video._videoSubFrame = MainSubFrame;
            MainSubFrame.Closed += new SubFrameCloseEventHandler(video.OnClosed);

            MainSubFrame.SubFrameKeyDown += new KeyEventHandler(video.VideoPlayerMainWindow_KeyDown);
            MainSubFrame.MouseDown += new MouseButtonEventHandler(video.VideoPlayerMainWindow_MouseDown);
            MainSubFrame.MouseWheel += new MouseWheelEventHandler(video.VideoPlayerMainWindow_MouseWheel);

            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame tmpSubFrame = MainSubFrame as BigSubFrame;
                // Setting Source makes IsDIM resolve on the frame rather than on each button's own
                // data context. Both buttons share this one binding.
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding("IsDIM") { 
                    Source=tmpSubFrame
                  };
                video.ui_btnFullScreen.SetBinding(btnSystemGroupStyle.IsDimProperty, binding);

                video.ui_btnSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, binding);
            }
                
        }
    }
}
