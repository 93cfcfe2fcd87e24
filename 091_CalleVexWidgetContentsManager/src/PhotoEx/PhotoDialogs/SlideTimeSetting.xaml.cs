/*
 * Code-behind for a user control that only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager.PhotoEx.PhotoDialogs
{
	public partial class SlideTimeSetting : UserControl
	{

		public SlideTimeSetting()
		{
			this.InitializeComponent();
		}
	}
}
