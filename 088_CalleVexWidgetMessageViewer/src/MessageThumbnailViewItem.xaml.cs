using System.Windows.Controls;
using System.Windows.Markup;
namespace CalleVex.Widget.MessageViewer
{
	public partial class MessageThumnailViewItem : UserControl, IComponentConnector
	{
	}
}
