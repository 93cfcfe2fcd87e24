/*
 * Lets a child panel of a grouped, virtualizing list receive the ScrollViewer whose scroll state
 * it should follow.
 */
using System.Windows.Controls;



namespace Kies.Interface.MainUI
{
	public interface IGroupVirtualizingChildPanel
	{
		void UpdateScrollInfo(ScrollViewer sv);
	}
}
