/*
 * Shows a popup whose content and behaviour are all defined in its markup, with no code logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls.EasyStart.PopUp
{
    /// <summary>
    /// EzOverlappingFileNamePopup.xaml 的互動邏輯
    /// </summary>
    public partial class EzOverlappingFileNamePopup : UserControl
    {
        public EzOverlappingFileNamePopup()
        {
            InitializeComponent();
        }
    }
}
