/*
 * Code-behind for a user control; its only logic loads the XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.Calendar.Popup
{
    public partial class DataProgressPopup : UserControl
    {
        public DataProgressPopup()
        {
            InitializeComponent();
        }
    }
}
