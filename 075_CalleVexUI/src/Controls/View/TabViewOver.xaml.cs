using System.Windows.Controls;

//*******************************************************************************
// The mark that a ContentsTab item shows while the mouse is over it.
//*******************************************************************************
namespace CalleVex.UI.Controls.View
{
    /// <summary>
    /// TabViewOver.xaml: the mouse-over mark of a tab item.
    /// </summary>
    public partial class TabViewOver : UserControl
    {
        public TabViewOver()
        {
            this.InitializeComponent();
        }
    }
}
