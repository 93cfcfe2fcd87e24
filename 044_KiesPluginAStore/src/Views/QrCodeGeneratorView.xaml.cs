/*
 * Code-behind for a user control that only loads its markup.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	public partial class QrCodeGeneratorView : UserControl
	{
		public QrCodeGeneratorView()
		{
			this.InitializeComponent();
		}
	}
}
