/*
 * Code-behind for a user control that only loads its markup.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{    
	public partial class NoticeView : UserControl
	{
		public NoticeView()
		{
			this.InitializeComponent();
		}
	}
}
