using System.Windows;

namespace CalleVex.UI.Common
{
	/// <summary>
	/// Drop targets receive the raw drag data together with the drop point.
	/// </summary>
	public interface IDropable
	{
		/// <summary>
		///  this interface is for item drag&drop operation.
		/// </summary>
		/// <param name="dragData">dragdrop data</param>
		/// <param name="dropPoint">DropPoint</param>
		void DropTargetControl(IDataObject dragData, Point dropPoint);
	}
}
