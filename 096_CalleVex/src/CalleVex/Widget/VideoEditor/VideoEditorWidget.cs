using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.VideoEditor
{
    /// <summary>
    /// The video editor widget, which the main stage loads by its name
    /// (CalleVex.Widget.VideoEditor.VideoEditorWidget); its frame holds the editor, MovieBase,
    /// which is handed the files of the startup message (InitData) when it is shown.
    /// </summary>
    public class VideoEditorWidget : WidgetBase
    {
        public VideoEditorWidget()
        {
            Title = Res.VEW_MainTitle;
            Description = Res.VEW_MainDescription;

            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.VideoEditor;component/Images/widget_icon_VideoEditor.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.VideoEditor;component/Images/widget_topIcon_VideoEditor.png";

            StartUpWidth = 800 + BigSubFrame.WidthGap;
            StartUpHeight = 600 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            MovieBase editor = new MovieBase(this);
            MainSubFrame = new BigSubFrame(editor, Title, StartupMessage, WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.VideoEditor;component/Images/widget_topIcon_VideoEditor_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.VideoEditor;component/Images/widget_topIcon_VideoEditor_small.png"));

            MainSubFrame.MinWidth = StartUpWidth;
            MainSubFrame.MinHeight = StartUpHeight;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            editor.Width = StartUpWidth - BigSubFrame.WidthGap;
            editor.Height = StartUpHeight - BigSubFrame.HeightGap;

            // The editor may refuse to close while an edit is unsaved (OnClosed clears
            // ContinueEvent), so it answers the frame's PreviewClose.
            MainSubFrame.PreviewClose += new FeedbackEventHandler(editor.OnClosed);
            MainSubFrame.SubFrameKeyDown += new KeyEventHandler(editor.MainSubFrame_PreviewKeyDown);
        }
    }
}
