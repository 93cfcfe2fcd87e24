/*
 * Code-behind for a popup user control. Its constructor only calls InitializeComponent to build
 * the XAML-defined content.
 */
#region DLLIMPORTS

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;


#endregion


namespace CalleVex.UI.Controls.EasyStart.PopUp
{
    /// <summary>
    /// EzPasswordPopup.xaml 的交互逻辑
    /// </summary>
    public partial class EzPasswordPopup : UserControl
    {
        public EzPasswordPopup()
        {
            InitializeComponent();
        }
    }
}
