/*
 * Code-behind for the download popup view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Controls;

namespace Kies.UI.Dialogs
{
	public partial class CommonDownLoadPopup : UserControl
	{

        public CommonDownLoadPopup()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
