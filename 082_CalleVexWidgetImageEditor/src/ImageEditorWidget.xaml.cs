/*
 * Defines the image editor widget and builds its main frame. The constructor sets the title,
 * icons, description and a start-up size of 724 x 443 for the content plus the frame's gaps.
 * InitializeSubFrame then creates the ImageBase view, wraps it in a BigSubFrame of that size and
 * marks the editor as not saved.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.ImageEditor.CustomCanvas;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.ImageEditor
{
    public class ImageEditorWidget : WidgetBase
    {
        public ImageEditorWidget()
        {
            this.Title = Res.IEW_MainTitle;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.ImageEditor;component/Images/widget_icon_ImageEditor.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.ImageEditor;component/Images/widget_topIcon_ImageEditor.png";
            this.Description = Res.IEW_MainDescription;

            this.StartUpWidth = 724 + BigSubFrame.WidthGap;
            this.StartUpHeight = 443 + BigSubFrame.HeightGap;
        }

        ImageBase _Main;

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            ImageBase main = new ImageBase(this);
            _Main = main;

            MainSubFrame = new BigSubFrame(main, this.Title, null,this.WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ImageEditor;component/Images/widget_topIcon_ImageEditor_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ImageEditor;component/Images/widget_topIcon_ImageEditor_small.png"));

            MainSubFrame.MinWidth = 520;
            MainSubFrame.MinHeight = 483;

            MainSubFrame.Width = this.StartUpWidth;
            MainSubFrame.Height = this.StartUpHeight;

            // Subtracting the gaps gives the content back its 724 x 443; for example, StartUpWidth
            // = 724 + WidthGap leaves main.Width = 724.
            main.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            main.Height = this.StartUpHeight - BigSubFrame.HeightGap;

            MainSubFrame.Focusable = false;

            ImageEditorCommonSettings.IsSaved = false;
        }
    }
}
