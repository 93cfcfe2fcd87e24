using System;
using System.Windows;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// Setting widget: the main stage loads it by its namespace and pops up its frame, which holds
    /// the setting window; closing the frame releases the setting pages.
    /// </summary>
    public class SettingWidget : WidgetBase
    {
        private SettingMainWindow _main = null;

        public SettingWidget()
        {
            this.Title = CalleVex.Common.Resources.Res.CMN_Settings;
            base.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.Setting;component/Images/widget_icon_Setting.png";
            base.Description = CalleVex.Common.Resources.Res.SET_Description;
        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            _main = new SettingMainWindow(this);
            MainSubFrame = new BigSubFrame(_main, Title);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(_main.MainSubFrame_Closed);
            MainSubFrame.Closed += new SubFrameCloseEventHandler(Frame_Closed);
        }

        private void Frame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (MainSubFrame != null)
            {
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(this.Frame_Closed);
                MainSubFrame = null;
            }
            _main = null;
        }
    }
}
