using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.InternetConnector
{
    /// <summary>
    /// Internet connector widget: the stage loads it by its namespace and shows ICMainWindow in a
    /// BigSubFrame. The window finds that frame itself once loaded and handles its close.
    /// </summary>
    public class InternetConnectorWidget : WidgetBase
    {
        public InternetConnectorWidget()
        {
            this.Title = Res.ICW_WIDGET_NAME;
            this.Description = Res.ICW_WIDGET_DESCRIPTION;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            ICMainWindow mainWindow = new ICMainWindow();
            MainSubFrame = new BigSubFrame(mainWindow, Title, null, WidgetTopIconUri);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);
        }

        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (MainSubFrame != null)
            {
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(Frame_Closed);
                MainSubFrame = null;
            }
        }
    }
}
