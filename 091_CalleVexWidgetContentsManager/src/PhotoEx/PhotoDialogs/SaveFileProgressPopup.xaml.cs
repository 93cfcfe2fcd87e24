/*
 * Code-behind for a popup user control; its constructor only loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.ContentsManager.PhotoEx.PhotoDialogs
{
    public partial class SaveFileProgressPopup : UserControl
    {
        public SaveFileProgressPopup()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
