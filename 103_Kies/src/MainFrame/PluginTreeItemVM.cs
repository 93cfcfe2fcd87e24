/*
 * Holds one node of a view-model tree, with the behaviour every kind of node shares. A node keeps
 * its children in an observable collection. A lazily loaded node starts with one shared
 * placeholder child, which its first expansion swaps for the real children from LoadChildren.
 * Selection and expansion raise change notifications, and expanding a node also expands each
 * ancestor. Derived nodes override the load, selection and drag-and-drop hooks, and GetDragFrom
 * sorts out for them what is being dragged.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.MVVM;

namespace Kies.MainFrame
{
    /// <summary>
    /// A node of the plug-in tree (category, plug-in, device host or playlist): its children,
    /// selection and expansion, and the drag and drop that the tree hands to it.
    /// </summary>
    public abstract class PluginTreeItemVM : ViewModelBase, IPluginTreeItem
    {
        /// <summary>
        /// What is dragged over a node: files, items of a plug-in's view, or a node of the tree.
        /// </summary>
        public enum DragFromType
        {
            Unknown,
            File,
            Item,
            MoveItem
        }

        private bool _isSelected;
        private bool _isExpanded;
        private bool _isUsedUpdateAnimation;
        private int _updateItemCount;
        private bool _isVisiblityOfCancelButton;

        // Stands in the children of a lazily loaded node until it is first expanded.
        private static readonly PluginTreeItemVM DummyChild = new DummyItemVM();

        /// <summary>
        /// Built once for the static placeholder. It passes false, so building it never touches
        /// DummyChild itself.
        /// </summary>
        private class DummyItemVM : PluginTreeItemVM
        {
            public DummyItemVM() : base(null, false) { }
        }

        /// <summary>
        /// A lazily loaded node loads its children (LoadChildren) when it is first expanded;
        /// the others are given theirs by their makers.
        /// </summary>
        protected PluginTreeItemVM(PluginTreeItemVM parent, bool lazyLoadChildren)
        {
            Parent = parent;
            Children = new ObservableCollection<PluginTreeItemVM>();
            // The lone placeholder makes Children.Count equal 1, which lets the expansion check
            // below recognise a node that has not been loaded yet.
            if (lazyLoadChildren)
                Children.Add(DummyChild);
        }

        public PluginTreeItemVM Parent { get; private set; }
        public ObservableCollection<PluginTreeItemVM> Children { get; private set; }
        public IPluginTree PluginTree { get; set; }

        protected virtual void LoadChildren()
        {
        }

        public virtual void AddChildren(PluginTreeItemVM pluginTreeItemVM)
        {
            Children.Add(pluginTreeItemVM);
        }

        public virtual void RemoveChildren(PluginTreeItemVM pluginTreeItemVM)
        {
            Children.Remove(pluginTreeItemVM);
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Setting the same value returns early, so the notification and OnSelected run
                // only on a real change.
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                OnSelected();
            }
        }

        protected virtual void OnSelected()
        {
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
                // Only the untouched placeholder state counts: exactly one child, and it is the
                // shared DummyChild. DummyChild is private and added only in the constructor, so
                // this load runs at most once per node.
                if (_isExpanded && Children.Count == 1 && Children[0] == DummyChild)
                {
                    // The placeholder goes before loading, so LoadChildren adds to an empty
                    // collection.
                    Children.Remove(DummyChild);
                    LoadChildren();
                }
                // Expansion walks up the tree one ancestor at a time. The walk stops at the root,
                // or at an ancestor already expanded, because that setter returns early.
                if (_isExpanded && Parent != null)
                    Parent.IsExpanded = true;
            }
        }

        public virtual object DataContext { get; set; }
        public virtual ContextMenu ContextMenu { get { return null; } }
        public virtual bool IsEditable { get; set; }
        public virtual bool IsInEditMode { get; set; }
        public virtual bool IsDragOverPluginTreeItem { get; set; }

        public bool IsUsedUpdateAnimation
        {
            get { return _isUsedUpdateAnimation; }
            set { _isUsedUpdateAnimation = value; OnPropertyChanged("IsUsedUpdateAnimation"); }
        }

        public int UpdateItemCount
        {
            get { return _updateItemCount; }
            set { _updateItemCount = value; OnPropertyChanged("UpdateItemCount"); }
        }

        public bool IsVisiblityOfCancelButton
        {
            get { return _isVisiblityOfCancelButton; }
            set { _isVisiblityOfCancelButton = value; OnPropertyChanged("IsVisiblityOfCancelButton"); }
        }

        /// <summary>
        /// Order matters. Data holding an IPluginPlaylist is reported as MoveItem even if it also
        /// holds a file list. A file list gives File. Any other DataObject, and any non-null
        /// payload that is not a DataObject, counts as Item. Null data gives Unknown.
        /// </summary>
        protected DragFromType GetDragFrom(DropInfo dropInfo)
        {
            DataObject dataObject = dropInfo.Data as DataObject;
            if (dataObject == null)
                return dropInfo.Data != null ? DragFromType.Item : DragFromType.Unknown;
            if (dataObject.GetDataPresent(typeof(IPluginPlaylist)))
                return DragFromType.MoveItem;
            if (dataObject.GetDataPresent(DataFormats.FileDrop))
                return DragFromType.File;
            return DragFromType.Item;
        }

        public virtual void DragOver(DropInfo dropInfo)
        {
            // By default a node refuses every drop; nodes that accept drops override this.
            dropInfo.Effects = DragDropEffects.None;
        }

        public virtual void Drop(DropInfo dropInfo)
        {
        }
    }
}
