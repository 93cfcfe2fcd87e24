/*
 * Code-behind for a WPF user control that loads its XAML in the constructor and holds a MovieBase
 * reference and a SubFrame reference that callers assign.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    public partial class ImportingProgress : UserControl
    {
        MovieBase m_Main = null;

        public MovieBase MainWindow
        {
            get { return m_Main; }
            set { m_Main = value; }
        }

        public CalleVex.UI.Controls.SubFrame SubFrameInstance
        {
            get;
            set;
        }

        public ImportingProgress()
        {
            // Loads the control's XAML markup; named elements exist only after this call.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
