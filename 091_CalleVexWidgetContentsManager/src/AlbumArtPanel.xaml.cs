/*
 * Code-behind for a user control whose layout comes wholly from its XAML; the constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    public partial class AlbumArtPanel : UserControl
    {        
        public AlbumArtPanel()
        {
            this.InitializeComponent();
        }
    }
}
