/*
 * Code-behind for the face detection view: the constructor loads the XAML layout, whose
 * mainCanvas, lblPath and listBox are filled in directly by FaceDetectVM.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// Interaction logic for FaceDetectView.xaml
    /// </summary>
    public partial class FaceDetectView : UserControl
    {
        public FaceDetectView()
        {
            InitializeComponent();
        }

		private void chkFace_Checked(object sender, RoutedEventArgs e)
		{

		}

		private void chkFace_Unchecked(object sender, RoutedEventArgs e)
		{

		}

		private void btnPrev_Click(object sender, RoutedEventArgs e)
		{

		}

		private void btnNext_Click(object sender, RoutedEventArgs e)
		{

		}
    }
}
