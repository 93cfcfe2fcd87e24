/*
 * Code-behind for a user control; its only logic loads the XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Calendar.Popup
{
    public partial class EditCategoryPopup : UserControl
    {
        public EditCategoryPopup()
        {
            InitializeComponent();
        }
    }
}
