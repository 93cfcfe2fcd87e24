using System.Windows;
using CalleVex.UI.Common;

namespace CalleVex.Widget.CDRip
{
    /// <summary>
    /// Drop target of the album-art area: what is dropped there is handled by the view's own
    /// drag handlers.
    /// </summary>
    public class CDRipDropTargetAdvisor : DropTargetAdvisorBase
    {
        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
        }
    }
}
