/*
 * An empty ContentControl subclass that adds nothing to its base.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	public class AStoreDragableControl : ContentControl
	{
		public AStoreDragableControl()
        { }
	}
}
