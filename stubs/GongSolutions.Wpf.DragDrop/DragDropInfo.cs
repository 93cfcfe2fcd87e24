// Stand-in for the GongSolutions.Wpf.DragDrop library (no registry serves it).
// Written from its callers: the information handed to a drag source and a drop target, and the
// two interfaces that view models implement to take part in a drag and drop.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DragInfo
    {
        public object SourceItem { get; set; }
        public IEnumerable SourceItems { get; set; }
        public DragDropEffects Effects { get; set; }
    }

    public class DropInfo
    {
        public object Data { get; set; }
        public DragInfo DragInfo { get; set; }
        public object TargetItem { get; set; }
        public UIElement DropTarget { get; set; }
        public Point CurrentPosition { get; set; }
        public DragDropEffects Effects { get; set; }
        public bool IsDragging { get; set; }
    }

    public interface IDropTarget
    {
        void DragOver(DropInfo dropInfo);
        void Drop(DropInfo dropInfo);
    }

    public interface IDragSource
    {
        void StartDrag(DragInfo dragInfo);
    }
}
