/*
 * Code-behind for a preview slide popup control; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager.PhotoEx.PhotoDialogs
{
    public partial class PreviewSlidePopup : UserControl
    {
        public PreviewSlidePopup()
        {
            InitializeComponent();
        }
    }
}
