/*
 * Represents one playlist as a tree node under a PluginVM. It supplies its icons, its context
 * menu, and a rename flow that first puts the item into edit mode and then forwards the edited
 * text to the owning plugin's main-view model. Selecting the node loads the owning plugin if it is
 * not current and tells the plugin which playlist is selected. Drag-over and drop check the
 * dragged files against the media type chosen by the parent plugin's name. Drop also narrows the
 * file list to matching files, and accepted drags and drops are passed on to the parent plugin as
 * an IPlaylistFramework.
 */
namespace Kies.MainFrame
{
	using Kies.Interface;
	using Kies.Interface.Framework;
	using Kies.Interface.Multimedia;
	using Kies.Interface.Util;
	using Kies.Locale.Resources;
	using Kies.Plugin.ContentsManagerLib;
	using Kies.MVVM;
	using System;
	using System.Collections.Specialized;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using GongSolutions.Wpf.DragDrop;
	using Kies.Plugin.DeviceMusic;
	using Kies.Plugin.DeviceCommonLib;
	using Kies.UI.Controls;

	public class PluginPlaylistVM : PluginTreeItemVM, IDragSource
	{
	    /// <summary>
	    /// The wrapped playlist model; DataContext, ContextMenu, the icon paths and the editable
	    /// check all read from it.
	    /// </summary>
	    private IPluginPlaylist _pluginPlaylist;
	    private bool _IsDragOver;
	    protected bool _isInEditMode;
	    private RelayCommand _renamePlaylistCommand;

	    public IPluginPlaylist PluginPlaylist
	    {
	        get { return _pluginPlaylist; }
	        set
	        {
	            // Assigning the same instance returns early, so no change notice is raised.
	            if (_pluginPlaylist == value)
	                return;

	            _pluginPlaylist = value;
	            OnPropertyChanged("PluginPlaylist");
	        }
	    }

	    public string PluginTreeIcon
	    {
	        get
	        {
	            string iconPath = "";
	            // A null or empty TreeIconPath falls back to the built-in folder icon.
	            if (PluginPlaylist.TreeIconPath == null || PluginPlaylist.TreeIconPath == "")
	            {
	                iconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_folder_icon.png";
	            }
	            else
	            {
	                iconPath = this.PluginPlaylist.TreeIconPath;
	            }
	            return iconPath;
	        }
	    }

	    public string PluginTreeIconSelected
	    {
	        get
	        {
	            string iconPath = "";
	            // Same fallback rule as PluginTreeIcon, using the pressed-state folder icon.
	            if (string.IsNullOrEmpty(PluginPlaylist.TreeIconSelectedPath))
	            {
	                iconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/sidebar_folder_icon_p.png";
	            }
	            else
	            {
	                iconPath = this.PluginPlaylist.TreeIconSelectedPath;
	            }
	            return iconPath;
	        }
	    }

	    /// <summary>
	    /// The getter is always false. The setter only forwards to IsDragOver, so a parent
	    /// resetting drag state clears this item's highlight.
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

	    /// <summary>
	    /// Only the default playlist is not editable. Assignments are ignored because the value
	    /// comes from the playlist type.
	    /// </summary>
	    public override bool IsEditable
	    {
	        get
	        {
	            return !(PluginPlaylist.PlaylistType == EPlaylistType.DefaultPlaylist);
	        }
	        set
	        {

	        }
	    }

	    /// <summary>
	    /// Exposes the playlist model rather than this view model; RenamePlaylistCommand_CanExecute
	    /// reads it through IPluginTreeItem.DataContext. Assignments are ignored.
	    /// </summary>
	    public override object DataContext
	    {
	        get
	        {
	            return PluginPlaylist;
	        }
	        set
	        {
	        }
	    }

	    public override ContextMenu ContextMenu
	    {
	        get
	        {
	            return _pluginPlaylist.ContextMenu;
	        }
	    }

	    public override bool IsInEditMode
	    {
	        get { return _isInEditMode; }
	        set
	        {
	            // Returning early on an unchanged value avoids a change notice and a dispatcher
	            // call.
	            if (_isInEditMode == value)
	                return;

	            _isInEditMode = value;
	            OnPropertyChanged("IsInEditMode");


	            // The edit state is mirrored to a DeviceMusicVM only when the parent is a PluginVM
	            // and the plugin's main view has that type as its DataContext. Dispatcher.Invoke
	            // runs the update on the UI thread and waits for it to finish.
	            if (Parent is PluginVM)
	            {
	                IPlugin plugin = ((PluginVM)Parent).Plugin;
	                if (plugin != null && plugin.MainView != null)
	                {
	                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
	                    {
	                        var treeVM = plugin.MainView.DataContext as DeviceMusicVM;
	                        if (treeVM != null) 
	                            treeVM.IsInEditMode = _isInEditMode;
	                    }));
	                    
	                }
	            }
	        }
	    }

	    public ICommand RenamePlaylistCommand
	    {
	        get
	        {
	            if (_renamePlaylistCommand == null)
	            {
	                _renamePlaylistCommand = new RelayCommand((execute) => RenamePlaylistCommand_Execute(execute),
	                    (canexecute) => RenamePlaylistCommand_CanExecute(canexecute));
	            }
	            return _renamePlaylistCommand;
	        }
	    }

	    /// <summary>
	    /// Returns false only when the sender is a MenuItem whose tree item has a non-null
	    /// DataContext that either is not a playlist or is the default playlist. Any other sender,
	    /// or a menu item without a tree item, returns true.
	    /// </summary>
	    public bool RenamePlaylistCommand_CanExecute(object sender)
	    {
	        MenuItem menuItem = sender as MenuItem;
	        if (menuItem != null)
	        {
	            IPluginTreeItem itemTree = (menuItem.DataContext) as IPluginTreeItem;
	            // Editable 설정 : 자기 자신에도 적용
	            if (itemTree != null
	                && itemTree.DataContext != null)
	            {
	                IPluginPlaylist playlist = itemTree.DataContext as IPluginPlaylist;
	                if ( playlist == null )
	                    return false;

	                if (playlist.PlaylistType == EPlaylistType.DefaultPlaylist)
	                    return false;
	            }
	        }
	        return true;
	    }

	    public void RenamePlaylistCommand_Execute(object sender)
	    {
	        // 플레이어 리스트의 Rename Context Menu를 통해서는 정상적으로 제어가 되지만
	        // Playlist의 rename 로직은 Common을 사용하지 않고, Edit 인터페이스를 통한
	        // Notify 를 받아온다.
	        // Context Menu를 누르면, edit 인터페이스가 나온고, EditableTextChangedEventArgs로 넘어오게 된다
	        // 맨 처음 Context Menu Rename을 클릭해서 edit 처리하는 부분을 담당

	        #region 처음 들어온 Context Menu 처리 - Rename 처리
	        if (sender is MenuItem)
	        {
	            MenuItem menuItem = sender as MenuItem;
	            if ( menuItem !=null )
	            {
	                IPluginTreeItem itemTree = ( menuItem.DataContext ) as IPluginTreeItem;
	                if (itemTree != null)
	                {                
	                    // First phase: the menu's target item enters edit mode, and the edited
	                    // text arrives later as an EditableTextChangedEventArgs.
	                    itemTree.IsInEditMode = true;
	                    return;
	                }
	            }
	        }
	        #endregion 처음 들어온 Context Menu 처리 - Rename 처리

	        #region 두번째로 들어온 Rename 처리 : OnNotify
	        else if (sender is EditableTextChangedEventArgs)
	        {
	            // Second phase: the edit result goes to the ContentsManagerBaseVM behind the
	            // plugin's main view, or to a DeviceMusicVM when it is not one. Any other sender
	            // type does nothing.
	            if ( Parent is PluginVM )
	            {
	                IPlugin plugin = ((PluginVM)Parent).Plugin;
	                if ( plugin != null && plugin.MainView != null )
	                {
	                    ContentsManagerBaseVM treeVM = plugin.MainView.DataContext as ContentsManagerBaseVM;
	                    if ( treeVM !=null )
	                        treeVM.RenamePlaylistCommand_Execute(sender);
	                    else
	                    {
	                        DeviceMusicVM musicVM = plugin.MainView.DataContext as DeviceMusicVM;
	                        if (musicVM != null)
	                            musicVM.RenamePlaylistCommand_Execute(sender);
	                    }
	                }
	            }
	        }
	        #endregion 두번째로 들어온 Rename 처리 : OnNotify
	    }
	    /// <summary>
	    /// The parent PluginVM becomes the base parent and also supplies the tree reference. Every
	    /// method that casts Parent to PluginVM depends on this.
	    /// </summary>
	    public PluginPlaylistVM(IPluginPlaylist pluginPlaylist, PluginVM pluginVM)
	        : base(pluginVM, false)
	    {
	        PluginTree = pluginVM.PluginTree;
	        this.PluginPlaylist = pluginPlaylist;
	    }

	    /// <summary>
	    /// Runs only for a parent whose plugin is an IPlaylistFramework. On selection it unloads
	    /// the current plugin, loads this one and makes it current, but only when it is not already
	    /// current; it then records this item and its playlist as selected. On deselection both are
	    /// cleared. In both cases the plugin is notified and IsPlayListSelected is set to true.
	    /// Exceptions are logged and not rethrown.
	    /// </summary>
	    protected override void OnSelected()
	    {
	        try
	        {
	            if (this == null)
	                return;
	            if (this.Parent is PluginVM && (this.Parent as PluginVM).Plugin is IPlaylistFramework)
	            {
	                IPlaylistFramework plugin = (IPlaylistFramework)((PluginVM)this.Parent).Plugin;
	                if (this.IsSelected)
	                {
	                    if (PluginTree.CurrentPlugin != (this.Parent as PluginVM).Plugin)
	                    {
	                        if (PluginTree.CurrentPlugin != null)
	                            PluginTree.CurrentPlugin.UnloadPlugin();

	                        if ((this.Parent as PluginVM).Plugin != null)
	                            (this.Parent as PluginVM).Plugin.LoadPlugin();
	                        PluginTree.CurrentPlugin = (this.Parent as PluginVM).Plugin;
	                    }
	                    this.PluginTree.LastSelectedPlayListTreeItem = this;
	                    plugin.SelectedPlaylist = this._pluginPlaylist;
	                }
	                else
	                {
	                    plugin.SelectedPlaylist = null;
	                    this.PluginTree.LastSelectedPlayListTreeItem = null;
	                }
	                plugin.OnPlaylistSelected(PluginPlaylist, IsSelected);
	                this.PluginTree.IsPlayListSelected = true;
	            }
	        }
	        catch (Exception ex)
	        {
	            KiesLogger.Log("[PluginTreeItemVM-OnSelected : ]" + ex.ToString());
	        }
	    }

	    /// <summary>
	    /// True only when the data is a DataObject that carries an IPluginPlaylist equal to this
	    /// item's playlist; otherwise false.
	    /// </summary>
	    private bool IsDragOnSelf(DropInfo dropInfo)
	    {
	        DataObject dataObject = dropInfo.Data as DataObject;
	        if (dataObject != null)
	        {
	            bool isSelf = false;
	            if (dataObject.GetDataPresent(typeof(IPluginPlaylist)))
	            {
	                IPluginPlaylist playlist = dataObject.GetData(typeof(IPluginPlaylist)) as IPluginPlaylist;
	                if (playlist != null)
	                    isSelf = playlist.Equals(PluginPlaylist);
	            }
	            return isSelf;
	        }
	        return false;
	    }

	    /// <summary>
	    /// Returns true when at least one dropped file's media type shares a bit with the requested
	    /// type; the types are tested as a flags mask. An empty drop list gives false. The drag
	    /// data itself is left unchanged.
	    /// </summary>
	    public bool CheckIsVaildFileDragOver(DropInfo dropInfo, EMediaType type)
	    {
	        DataObject dataObject = dropInfo.Data as DataObject;
	        // Any data type other than DataObject makes dataObject null here, and the drag is
	        // refused.
	        if (dataObject == null)
	            return false;
	        StringCollection fileCollection = dataObject.GetFileDropList();

	        bool IsVaildMedia = false;
	        foreach (var file in fileCollection)
	        {
	            EMediaType tempMediaType = ((PluginVM)this.Parent).Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(file);
	            if ((tempMediaType & type) > 0)
	            {
	                IsVaildMedia = true;
	            }
	        }

	        return IsVaildMedia;
	    }

	    /// <summary>
	    /// Keeps only the files whose media type matches the mask. When any file matches,
	    /// dropInfo.Data is replaced by a new DataObject that holds the filtered file list plus
	    /// every other format of the original. When none match, the data stays as it was and the
	    /// result is false.
	    /// </summary>
	    public bool CheckIsVaildFileDrop(DropInfo dropInfo, EMediaType type)
	    {
	        DataObject dataObject = dropInfo.Data as DataObject;
	        if (dataObject == null)
	            return false;
	        StringCollection fileCollection = dataObject.GetFileDropList();
	        StringCollection tempCollection = new StringCollection();

	        bool IsVaildMedia = false;
	        foreach (var file in fileCollection)
	        {
	            EMediaType tempMediaType = ((PluginVM)this.Parent).Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(file);
	            if ((tempMediaType & type) > 0)
	            {
	                tempCollection.Add(file);
	                IsVaildMedia = true;
	            }
	        }

	        if (IsVaildMedia)
	        {
	            // Example: a drop of two files onto a Music playlist, where only the first is
	            // reported as Audio, leaves a FileDrop list with just that file.
	            DataObject newDataObject = new DataObject(DataFormats.FileDrop, tempCollection);
	            newDataObject.SetFileDropList(tempCollection);
	            DataObject currDataObject = dropInfo.Data as DataObject;
	            String[] formats = currDataObject.GetFormats();

	            foreach (var format in formats)
	            {
	                // FileDrop is skipped so the original list does not overwrite the filtered
	                // one.
	                if (!format.Equals(DataFormats.FileDrop))
	                {
	                    newDataObject.SetData(format, currDataObject.GetData(format));
	                }
	            }
	            dropInfo.Data = newDataObject;
	        }

	        return IsVaildMedia;
	    }

	    public override void DragOver(DropInfo dropInfo)
	    {
	        // The highlight is set before any check, so it also shows on refused drags.
	        IsDragOver = true;
	        // PluginVM Plugin Check > IPlaylistFramework
	        IPlaylistFramework plugin = ((PluginVM)this.Parent).Plugin as IPlaylistFramework;
	        if (plugin != null)
	        {
	            // 드랍 유지/불가 작업 표시
	            DataObject dataObject = dropInfo.Data as DataObject;
	            if (dataObject != null)
	            {
	                bool isSelf = IsDragOnSelf(dropInfo);
	                // Playlist-property data coming from another playlist is refused. Data from
	                // this same playlist falls through to the file check.
	                if (!isSelf && dataObject.GetDataPresent(typeof(PlaylistProperty)))
	                {
	                    dropInfo.Effects = DragDropEffects.None;
	                    return;
	                }
	            }
	            bool result = false;
	            // The parent plugin's display name chooses the media type: Music uses Audio, Photo
	            // uses Picture and Video uses Video. MusicStore accepts the drag without checking,
	            // and any other name is refused.
	            if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Music))
	            {
	                result = CheckIsVaildFileDragOver(dropInfo, EMediaType.Audio);
	            }
	            else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Photo))
	            {
	                result = CheckIsVaildFileDragOver(dropInfo, EMediaType.Picture);
	            }
	            else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Video))
	            {
	                result = CheckIsVaildFileDragOver(dropInfo, EMediaType.Video);
	            }
	            else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_MusicStore))
	            {
	                result = true;
	            }

	            if (!result)
	            {
	                dropInfo.Effects = DragDropEffects.None;
	                return;
	            }

	            // Only drags that passed the checks reach the plugin, which may set its own
	            // effects.
	            plugin.OnDragOver(dropInfo, PluginPlaylist);
	        }
	        else
	        {
	            dropInfo.Effects = DragDropEffects.None;
	        }
	    }

	    public override void Drop(DropInfo dropInfo)
	    {
	        IsDragOver = false;
	        // PluginVM Plugin Check > IPlaylistFramework
	        IPlaylistFramework plugin = ((PluginVM)this.Parent).Plugin as IPlaylistFramework;
	        if (plugin != null)
	        {
	            // A drop of this item's own playlist onto itself is refused.
	            bool isSelf = IsDragOnSelf(dropInfo);
	            if (!isSelf)
	            {
	                bool result = false;
	                if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Music))
	                {
	                    // Filtering rewrites dropInfo.Data before OnDrop, so the plugin receives
	                    // only the matching files.
	                    result = CheckIsVaildFileDrop(dropInfo, EMediaType.Audio);
	                }
	                else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Photo))
	                {
	                    result = CheckIsVaildFileDrop(dropInfo, EMediaType.Picture);
	                }
	                else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_Video))
	                {
	                    result = CheckIsVaildFileDrop(dropInfo, EMediaType.Video);
	                }
	                else if (((PluginVM)this.Parent).Plugin.PluginName.Equals(Res.MNU_MusicStore))
	                {
	                    result = true;
	                }
	                else
	                {
	                    result = false;
	                }

	                if (result)
	                {
	                    plugin.OnDrop(dropInfo, PluginPlaylist);
	                }
	                else
	                {
	                    dropInfo.Effects = DragDropEffects.None;
	                }
	            }
	            else
	            {
	                dropInfo.Effects = DragDropEffects.None;
	            }
	        }
	        else
	        {
	            dropInfo.Effects = DragDropEffects.None;
	        }
	    }

	    /// <summary>
	    /// As a drag source, the item hands the drag to the parent plugin; when that plugin is not
	    /// an IPlaylistFramework, the drag is refused.
	    /// </summary>
	    public void StartDrag(DragInfo dragInfo)
	    {
	        // PluginVM Plugin Check > IPlaylistFramework
	        IPlaylistFramework plugin = ((PluginVM)this.Parent).Plugin as IPlaylistFramework;
	        if (plugin != null)
	        {
	            plugin.OnStartDrag(dragInfo, PluginPlaylist);
	        }
	        else
	        {
	            dragInfo.Effects = DragDropEffects.None;
	        }
	    }
	}
}
