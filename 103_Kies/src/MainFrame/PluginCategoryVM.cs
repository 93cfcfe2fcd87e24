/*
 * Represents one plugin category as a tree node whose children are PluginVM items built from the
 * category's PluginList, and keeps that list and the children in step as plugins are added or
 * removed. Drag-over and drop events that reach the category are routed by category type: Playlist
 * forwards to its first child, PC to the DeviceHostVM under the pointer, and Service to the
 * PluginVM under the pointer. IsDragOver drives the category's drag highlight. The drag-enter,
 * drag-leave and preview-drop commands set or clear it, and drag-leave also clears the highlight
 * on every child.
 */
namespace Kies.MainFrame
{
	using Kies.Interface.Framework;
	using Kies.Interface.Util;
	using Kies.MVVM;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using GongSolutions.Wpf.DragDrop;

	// Plugin 의 Category
	public class PluginCategoryVM : PluginTreeItemVM
	{
	    /// <summary>
	    /// The wrapped model: Name and CategoryType read through to it, and its PluginList is
	    /// edited together with Children so the two stay parallel.
	    /// </summary>
	    public readonly PluginCategory _pluginCategory;
	    private bool _IsDragOver;
	    private RelayCommand _DragEnterCommand;
	    private RelayCommand _DragLeaveCommand;
	    private RelayCommand _CategoryPreviewDropCommand;

	    /// <summary>
	    /// The category is a root node, so the base gets a null parent and the tree reference comes
	    /// from the caller.
	    /// </summary>
	    public PluginCategoryVM(PluginCategory pluginCategory, IPluginTree pluginTree)
	        : base(null, false)
	    {
	        this._pluginCategory = pluginCategory;
	        PluginTree = pluginTree;
	    }

	    public string Name
	    {
	        get { return _pluginCategory.Name; }
	    }

	    public PluginCategoryEnum CategoryType
	    {
	        get { return _pluginCategory.Type; }
	    }

	    /// <summary>
	    /// Builds one PluginVM per plugin in PluginList order, so index i in Children matches index
	    /// i in PluginList; AddChildren relies on this when it inserts at the same index in both
	    /// lists.
	    /// </summary>
	    protected override void LoadChildren()
	    {
	        // Plugin Tree에 Plugin 추가
	        foreach (IPlugin plugin in _pluginCategory.PluginList)
	        {
	            this.Children.Add(new PluginVM(plugin, this));
	        }
	    }

	    public override void AddChildren(PluginTreeItemVM pluginTreeItemVM)
	    {
	        IPlugin newPlugin = ((PluginVM)pluginTreeItemVM).Plugin;

	        // Stops at the first child with a larger OrderInCategory, so equal orders go after the
	        // existing ones. Example: with child orders 1, 3, 3, 5, a new plugin with order 3 gets
	        // index 3, just before the 5.
	        int index = 0;
	        foreach (PluginVM pluginVM in Children)
	        {
	            if (newPlugin.OrderInCategory < pluginVM.Plugin.OrderInCategory)
	                break;
	            index++;
	        }
	        Children.Insert(index, pluginTreeItemVM);
	        // Inserting at the same index in the model list keeps it parallel to Children.
	        _pluginCategory.PluginList.Insert(index, ((PluginVM)pluginTreeItemVM).Plugin);

	        if (pluginTreeItemVM is DeviceHostVM)
	            IsExpanded = true;
	    }

	    public override void RemoveChildren(PluginTreeItemVM pluginTreeItemVM)
	    {
	        // The index is taken before removal, so after the base removal it points at the child
	        // that followed the removed one.
	        int index = Children.IndexOf(pluginTreeItemVM);

	        base.RemoveChildren(pluginTreeItemVM);

	        _pluginCategory.PluginList.Remove(((PluginVM)pluginTreeItemVM).Plugin);

	        if (PluginTree.CurrentPlugin == ((PluginVM)pluginTreeItemVM).Plugin)
	        {
	            // When the removed plugin was current, another child is selected. Example:
	            // removing B at index 1 from A, B, C, D leaves A, C, D; 2 < 3, so index becomes 2
	            // and D is selected. Removing D at index 3 from A, B, C, D leaves three children;
	            // 4 >= 3, so index becomes 2 and C is selected.
	            if (Children.Count > 0)
	            {
	                if (index + 1 >= Children.Count)
	                    index = Children.Count - 1;
	                else
	                    index++;
	                if (index >= 0 && index < Children.Count)
	                    ((PluginVM)Children[index]).IsSelected = true;
	            }
	            else
	            {
	                // No children remain, so no plugin stays current.
	                PluginTree.CurrentPlugin = null;
	            }
	        }
	    }

	    /// <summary>
	    /// Hit-tests at the drop position within the drop target. The filter stops at the first
	    /// FrameworkElement whose DataContext is a T, and the result callback always continues, so
	    /// only the filter chooses the match. Returns null when nothing under the point matches.
	    /// </summary>
	    private T FindPluginVM<T>(DropInfo dropInfo)
	        where T : PluginTreeItemVM
	    {
	        T pluginVM = null;
	        VisualTreeHelper.HitTest(dropInfo.DropTarget as Visual, (p) =>
	        {
	            if (p is FrameworkElement)
	            {
	                Object o = (p as FrameworkElement).DataContext;
	                if (o != null && o is T)
	                {
	                    pluginVM = (T)o;
	                    return HitTestFilterBehavior.Stop;
	                }
	            }
	            return HitTestFilterBehavior.Continue;
	        }, (r) => { return HitTestResultBehavior.Continue; }, new PointHitTestParameters(dropInfo.CurrentPosition));
	        return pluginVM;
	    }

	    public override void DragOver(GongSolutions.Wpf.DragDrop.DropInfo dropInfo)
	    {
	        base.DragOver(dropInfo);

	        // A category type other than these three gets only the base handling.
	        if (CategoryType == PluginCategoryEnum.Playlist)
	        {
	            // Playlist 영역에서만 Drag Over 처리
	            IsDragOver = true;

	            DragFromType dragFrom = GetDragFrom(dropInfo);
	            // In Playlist categories, items being moved are refused before any child sees the
	            // drag.
	            if (dragFrom == DragFromType.MoveItem)
	            {
	                dropInfo.Effects = System.Windows.DragDropEffects.None;
	                return;
	            }

	            // Only the first child gets the drag-over, whatever lies under the pointer.
	            PluginVM pluginVM = Children.FirstOrDefault() as PluginVM;
	            if (pluginVM != null)
	                pluginVM.DragOver(dropInfo);
	        }
	        else if (CategoryType == PluginCategoryEnum.PC)
	        {
	            // PC categories show no category highlight; only a device host under the pointer
	            // reacts.
	            IsDragOver = false;

	            DeviceHostVM hostVM = FindPluginVM<DeviceHostVM>(dropInfo);
	            if (hostVM != null)
	                hostVM.DragOver(dropInfo);
	        }
	        else if (CategoryType == PluginCategoryEnum.Service)
	        {
	            IsDragOver = true;

	            PluginVM pluginVM = FindPluginVM<PluginVM>(dropInfo);
	            if (pluginVM != null)
	                pluginVM.DragOver(dropInfo);
	        }
	    }

	    public override void Drop(GongSolutions.Wpf.DragDrop.DropInfo dropInfo)
	    {
	        base.Drop(dropInfo);

	        // The highlight is cleared for every category type before the drop is routed.
	        IsDragOver = false;

	        if (CategoryType == PluginCategoryEnum.Playlist)
	        {
	            PluginVM pluginVM = Children.FirstOrDefault() as PluginVM;
	            if (pluginVM != null)
	                pluginVM.Drop(dropInfo);
	        }
	        else if (CategoryType == PluginCategoryEnum.PC)
	        {
	            DeviceHostVM hostVM = FindPluginVM<DeviceHostVM>(dropInfo);
	            if (hostVM != null)
	                hostVM.Drop(dropInfo);
	        }
	        else if (CategoryType == PluginCategoryEnum.Service)
	        {
	            // Service drops go to the child under the pointer, the same child that
	            // Service drag-over uses.
	            PluginVM pluginVM = FindPluginVM<PluginVM>(dropInfo);
	            if (pluginVM != null)
	                pluginVM.Drop(dropInfo);
	        }
	    }

	    /// <summary>
	    /// The getter is always false. The setter drives IsDragOver, and this is how
	    /// DragLeaveCommand_Execute clears the children's highlights.
	    /// </summary>
	    public override bool IsDragOverPluginTreeItem
	    {
	        get
	        {
	            return false;
	        }
	        set
	        {
	            IsDragOver = value;
	        }
	    }

	    public bool IsDragOver
	    {
	        get
	        {
	            return _IsDragOver;
	        }
	        set
	        {
	            _IsDragOver = value;
	            OnPropertyChanged("IsDragOver");
	        }
	    }

	    public ICommand CategoryDragEnterCommand
	    {
	        get
	        {
	            if (_DragEnterCommand == null)
	            {
	                _DragEnterCommand = new RelayCommand((execute) => DragEnterCommand_Execute(execute), (canexecute) => true);
	            }
	            return _DragEnterCommand;
	        }
	    }

	    /// <summary>
	    /// Highlights this category only when the argument is a TreeViewItem whose header is a
	    /// Playlist PluginCategoryVM; any other argument leaves IsDragOver unchanged.
	    /// </summary>
	    public void DragEnterCommand_Execute(object obj)
	    {
	        TreeViewItem target = (obj as TreeViewItem);

	        if (target != null)
	        {
	            PluginCategoryVM category = target.Header as PluginCategoryVM;
	            if (category != null)
	            {
	                // Drag Category is Playlist
	                if (category.CategoryType == PluginCategoryEnum.Playlist)
	                {
	                    // DragOver TreeView 테두리 포인트 컬러 변경
	                    IsDragOver = true;
	                }
	            }
	        }
	    }

	    public void DragEnterCommand_Execute()
	    {
	        IsDragOver = true;
	    }

	    public ICommand CategoryDragLeaveCommand
	    {
	        get
	        {
	            if (_DragLeaveCommand == null)
	            {
	                _DragLeaveCommand = new RelayCommand((execute) =>
	                {
	                    DragLeaveCommand_Execute();
	                }, (canexecute) => true);
	            }
	            return _DragLeaveCommand;
	        }
	    }

	    public void DragLeaveCommand_Execute()
	    {
	        // Playlist Drag Over라고 해도 DragLeave 시에 White 테두리로 초기화 해준다
	        IsDragOver = false;

	        // Drag Leave 설정을 해주지 않았던 Playlist 아이템에 대한 Dragover UI 초기화
	        foreach (PluginTreeItemVM treeItem in Children)
	        {
	            // Each child's IsDragOverPluginTreeItem override decides how this reset is
	            // applied.
	            treeItem.IsDragOverPluginTreeItem = false;
	        }

	    }

	    public ICommand CategoryPreviewDropCommand
	    {
	        get
	        {
	            if (_CategoryPreviewDropCommand == null)
	            {
	                _CategoryPreviewDropCommand = new RelayCommand((execute) =>
	                {
	                    CategoryPreviewDropCommand_Execute();
	                }, (canexecute) => true);
	            }
	            return _CategoryPreviewDropCommand;
	        }
	    }

	    public void CategoryPreviewDropCommand_Execute()
	    {
	        // Clears the flag only when it is set, so no change notice is raised when it is
	        // already false.
	        if (IsDragOver)
	        {
	            IsDragOver = false;
	        }
	    }
	}
}
