/*
 * Code-behind for the EasyStartPopup partial class. Its constructor only loads the layout defined
 * in XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    public partial class EasyStartPopup 
    {
        public EasyStartPopup()
        {
            InitializeComponent();
        }
    }
}
