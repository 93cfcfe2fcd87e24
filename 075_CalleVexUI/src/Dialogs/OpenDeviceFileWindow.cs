/*
 * Hides the button panel that holds the inherited ui_btnBatang by giving it zero width and hiding
 * it, but only when that parent is a StackPanel.
 */
using System.Windows;
using System.Windows.Controls;


namespace CalleVex.UI.Dialogs
{
    public class OpenDeviceFileWindow : OpenFileWindow
    {
        public OpenDeviceFileWindow()
        {
            if (ui_btnBatang.Parent is StackPanel)
            {
                (ui_btnBatang.Parent as StackPanel).Width = 0;
                (ui_btnBatang.Parent as StackPanel).Visibility = Visibility.Hidden;
            }
        }
    }
}
