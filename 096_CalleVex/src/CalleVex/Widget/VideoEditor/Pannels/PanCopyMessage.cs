using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using Microsoft.Win32;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Tells that the files chosen on a device are copied to the PC before they are edited, and
    /// answers its message frame OK (copy) or Cancel; its check box stops the message for later
    /// opens (the NoShowCopyMsg value that the editor reads from its widget key).
    /// </summary>
    public class PanCopyMessage : UserControl
    {
        private const string WidgetKey = "SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget";

        public PanCopyMessage()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = Res.VEW_DEVICE_FILECOPY, TextWrapping = TextWrapping.Wrap });
            CheckBox noShow = new CheckBox { Content = Res.CMN_NoQuestionLater };
            noShow.Click += delegate
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(WidgetKey);
                key.SetValue("NoShowCopyMsg", noShow.IsChecked == true);
                key.Close();
            };
            panel.Children.Add(noShow);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = Res.CMN_Confirm };
            ok.Click += delegate { CloseFrame(MessageBoxResult.OK); };
            Button cancel = new Button { Content = Res.CMN_Cancel };
            cancel.Click += delegate { CloseFrame(MessageBoxResult.Cancel); };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            Content = panel;
        }

        private void CloseFrame(MessageBoxResult result)
        {
            MessageBoxFrame frame = VisualTreeSearch.FindByParentType(this, typeof(MessageBoxFrame)) as MessageBoxFrame;
            if (frame != null)
            {
                frame.ReturnMessageBoxResult = result;
                frame.Close();
            }
        }
    }
}
