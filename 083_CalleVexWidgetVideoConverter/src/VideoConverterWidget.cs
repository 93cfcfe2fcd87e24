/*
 * Describes the video converter widget: the constructor sets its title, description, icons and
 * start-up size, and InitializeSubFrame builds a ConverterWindow inside a BigSubFrame. Frame sizes
 * are content sizes plus the frame's WidthGap and HeightGap. The frame's close and key-down events
 * go to the content.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CalleVex.Widget.VideoConverter
{
    public class VideoConverterWidget : WidgetBase
    {
        public VideoConverterWidget()
            : base()
        {
            Title = Res.VCW_MainTitle;
            Description = Res.VCW_MainDescription;

            WidgetIconUri = @"pack://application:,,,/CalleVex.Widget.VideoConverter;component/images/widget_icon_Converter.png";
            WidgetTopIconUri = @"pack://application:,,,/CalleVex.Widget.VideoConverter;component/images/widget_topIcon_Convert.png";
            // The start-up size is a 680 by 423 content area plus the frame's gaps.
            StartUpWidth = 680 + BigSubFrame.WidthGap;
            StartUpHeight = 423 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            ConverterWindow content = new ConverterWindow();
            MainSubFrame = new BigSubFrame(content, Title, StartupMessage, WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.VideoConverter;component/images/widget_topIcon_Convert_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.VideoConverter;component/images/widget_topIcon_Convert_small.png"));
            
            // MinWidth leaves out the width gap, while MinHeight includes the height gap through
            // StartUpHeight.
            MainSubFrame.MinWidth = 680;
            MainSubFrame.MinHeight = StartUpHeight;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            // Subtracting the gaps gives the content back exactly 680 by 423 at start-up.
            content.Width = StartUpWidth - BigSubFrame.WidthGap;
            content.Height = StartUpHeight - BigSubFrame.HeightGap;

            content._mainSubFrame = this.MainSubFrame;
            
            this.MainSubFrame.Closed += new SubFrameCloseEventHandler(content.OnClosed);
            this.MainSubFrame.SubFrameKeyDown += new System.Windows.Input.KeyEventHandler(content.MainSubFrame_KeyDown);

            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Opacity, false);

            // The check always holds here, since the frame was just created as a BigSubFrame.
            if (this.MainSubFrame is BigSubFrame)
            {
                BigSubFrame subframe = this.MainSubFrame as BigSubFrame;
                // The binding keeps the settings button's dim state in step with the frame's IsDIM
                // value.
                Binding binding = new Binding("IsDIM");
                binding.Source = subframe;
                content.ui_btnSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, binding);
            }
        }
    }

}
