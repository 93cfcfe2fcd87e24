/*
 * Code-behind for a restore guide control whose construction only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common;
using CalleVex;



namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public partial class RestoreFileGuide : UserControl
    {
        public RestoreFileGuide()
        {
            InitializeComponent();
        }
    }

}
