/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls.EasyStart.PopUp
{
    public partial class EzOutlookSyncChoiceItemsPopup : UserControl
    {
        public EzOutlookSyncChoiceItemsPopup()
        {
            InitializeComponent();
        }
    }
}
