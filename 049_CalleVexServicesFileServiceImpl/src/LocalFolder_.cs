/*
 * Keeps an on-disk folder as a node in an observable file-system tree, with its child nodes held
 * in an ObservableCollection whose filtered default view is what bound controls show. Once
 * FileInfo is set, a FileSystemWatcher on the real path feeds OnChanged and OnRenamed. Those
 * handlers pass their work to the shared DevFileServiceWrapper.EventDispatcher, which adds,
 * updates, renames or removes child nodes and raises simulated create and delete events on
 * FileService_, but only after the children have been listed once. Rename, Delete, MoveTo, CopyTo,
 * ListChild and UpdateTimeTable only put a worker method and its parameters into a FileJob_; the
 * work runs when the job begins and reports through the job's events. Disk-changing operations
 * first stop the watchers of this folder and its subtree and start them again afterwards, and
 * IsFolderProcessing refuses renames and deletes while an asynchronous copy from this folder is
 * running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

using DevFileServiceLib;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using JobState = DevFileServiceLib.JobState;
using JobError = DevFileServiceLib.JobError;

namespace CalleVex.Services.FileServiceImpl
{
/// <summary>
/// Derives from DispatcherObject, so each instance is bound to the thread that creates it. Watcher
/// events change the child list through DevFileServiceWrapper.EventDispatcher, not through this
/// object's own dispatcher.
/// </summary>
public class LocalFolder_ : DispatcherObject, IFolder_
{
	#region -. declare

	/// <summary>
	/// Holds the name, parent path and timestamps. FullPath and most properties read through it, so
	/// they throw NullReferenceException while it is null; ListChildThreadFunc sets FileInfo to
	/// null on the children it discards.
	/// </summary>
	private FileInfo_ _fileInfo;
	/// <summary>
	/// Set by the code that creates the node. TreePath and the ancestor walk in RenameThreadFunc
	/// follow it upward.
	/// </summary>
	private IFileSystemObject_ _parent;

	// childlist
	private ObservableCollection<IFileSystemObject_> _childList;
	/// <summary>
	/// _fileType and _fileMediaType are only stored and announced through their properties; the
	/// constructor starts the media type at 0.
	/// </summary>
	private int _fileType;
	private int _fileMediaType;

	// 폴더 아이콘 결정
	private bool _childListed = false;

	// 실제 경로의 파일 변경 감시. 폴더에서만 사용됨.
	private System.IO.FileSystemWatcher _fsWatcher = null;

	// 폴더 이동 중 복사 후 원본 삭제 여부
	private bool _isFolderMove;

	// for INotifyPropertyChanged
	public event PropertyChangedEventHandler PropertyChanged;

	protected void OnPropertyChanged(string name)
	{
		// The handler is copied to a local first, so an unsubscribe on another thread between the
		// null check and the call cannot leave a null delegate to invoke.
		PropertyChangedEventHandler handler = PropertyChanged;
		if (handler != null)
		{
			handler(this, new PropertyChangedEventArgs(name));
		}
	}

	// 표시 이름
	private string _displayName = "";

	#endregion

	#region -. ctor.

	public LocalFolder_()
	{
		// Only this constructor assigns the collection and there is no setter, so bindings to
		// ChildList stay valid across every Clear below.
		_childList = new ObservableCollection<IFileSystemObject_>();
        // 히든 속성 처리
        ICollectionView view = CollectionViewSource.GetDefaultView(_childList);
        // The default view hides hidden entries unless FileService_.IsShowHiddenFile is set, and
        // it passes only items whose exact type is MyComputer_, LocalDrive_ or LocalFolder_.
        // LocalFile_ children stay in the collection but not in this view, and the exact GetType
        // test rejects other subclasses.
        view.Filter = delegate(object item)
        {
            return ((FileService_.IsShowHiddenFile == true) || (((IFileSystemObject_)item).FileInfo.IsHidden == false)) &&
                    (item.GetType() == typeof(MyComputer_) || item.GetType() == typeof(LocalDrive_) || item.GetType() == typeof(LocalFolder_));
        };

		// All flags start cleared. A watcher starts only when FileInfo is assigned, and watcher
		// events are ignored until ListChildThreadFunc has filled the list.
		_childListed = false;
		_fileMediaType = 0;
		_fsWatcher = null;
        IsFolderProcessing = false;
	}

	#endregion

	#region -. IDisposable Members

	/// <summary>
	/// Does the same teardown as FileWatcherEnd for this node only; the watchers of child folders
	/// are left running.
	/// </summary>
	public void Dispose()
    {
        if (_fsWatcher != null)
        {
            _fsWatcher.Changed -= OnChanged;
            _fsWatcher.Created -= OnChanged;
			_fsWatcher.Deleted -= OnChanged;

			_fsWatcher.Renamed -= OnRenamed;

			_fsWatcher.EnableRaisingEvents = false;
            _fsWatcher = null;
        }
    }

    #endregion

	#region -. IFolder_ Members

	/// <summary>
	/// Gates the watcher handlers and lets ListChildThreadFunc skip a second listing. Setting it to
	/// false makes the next ListChild rebuild the list from disk.
	/// </summary>
	public bool IsChildListed
	{
		get { return _childListed; }
		set { _childListed = value; }
	}

	public IFileInfo_ FileInfo
	{
		get { return _fileInfo; }
		set
		{
			// The cast accepts null or a FileInfo_; any other IFileInfo_ implementation throws
			// InvalidCastException here.
			_fileInfo = (FileInfo_)value;
			// file 이름이 지정된 후에만 fileWatcher가 시작되어야 오류가 없음.
			// 폴더트리 생성시점에 오류가 있으면 OnChanged이벤트핸들러 내에서 나는 오류가 폴더구조를 가져야 하는 객체에
			// 영향을 미칠 수 있음.
			if ((_fileInfo != null) &&
				(this.FullPath != ""))
			{
				// Each assignment replaces the previous watcher, so giving the node a new FileInfo
				// moves watching to the path that FileInfo describes.
				FileWatcherStart();
			}
		}
	}

	/// <summary>
	/// Changing it raises no notification and does not restart the watcher. Callers that change
	/// parent paths restart watching separately, as OnRenamed does after SetNewParentPath.
	/// </summary>
	public string ParentPath
	{
		get { return _fileInfo.ParentPath; }
		set { _fileInfo.ParentPath = value; }
	}

	/// <summary>
	/// An empty ParentPath marks a root whose Name is the whole path. Otherwise one backslash joins
	/// the two, so ParentPath "C:\Data" and Name "Docs" give "C:\Data\Docs". Several methods below
	/// trim a trailing backslash from FullPath before they append a name.
	/// </summary>
	public virtual string FullPath
	{
		get
		{
            if (_fileInfo.ParentPath == "")
            {
                return _fileInfo.Name;
            }
			return _fileInfo.ParentPath + '\\' + _fileInfo.Name;
		}
	}

    /// <summary>
    /// DisplayName is notified as well, because it falls back to Name whenever no display override
    /// is stored.
    /// </summary>
    public string Name
	{
		get { return _fileInfo.Name; }
		set
		{
            _fileInfo.Name = value;
			OnPropertyChanged("Name");
			OnPropertyChanged("DisplayName");
		}
	}

	/// <summary>
	/// drive, folder, file 등에서 확장한다.
	/// </summary>
	public virtual string DisplayName
	{
		get
		{
			if (_displayName == "")
				return Name;
			else
				return _displayName;
		}
		// The only override the setter accepts is the MyDocument resource string. Any other value
		// throws InvalidOperationException and leaves the stored name unchanged.
		set
		{
			// MyDocument에서만 표시됨.
			if (value == Res.SBR_MyDocument)
			{
				_displayName = value;
			}
			else
				throw new InvalidOperationException();
		}
	}
	/// <summary>
	/// Full Digital Library, DDMS에서 객체를 구분하기 위한 경로 속성. 각각의 클래스에서 구현됨.
	/// </summary>
	public virtual string TreePath
	{
		// Built recursively from the parent's TreePath and this node's DisplayName, so a parent at
		// "X\Y" and a display name "A" give "X\Y\A". A null Parent makes this throw.
		get { return Parent.TreePath + "\\" + DisplayName; }
	}

	public virtual int FileType
	{
		get
		{
			return _fileType;
		}
		set
		{
			_fileType = value;
			OnPropertyChanged("FileType");
		}
	}

	public int FileMediaType
	{
		get
		{
			return _fileMediaType;
		}
		set
		{
			_fileMediaType = value;
			OnPropertyChanged("FileMediaType");
		}
	}

	/// <summary>
	/// Each time setter writes into the shared _fileInfo before it raises its notification, so a
	/// binding reads the new value.
	/// </summary>
	public virtual DateTime TimeCreation
	{
		get
		{
			return _fileInfo.TimeCreation;
		}
		set
		{
			_fileInfo.TimeCreation = value;
			OnPropertyChanged("TimeCreation");
		}
	}

	public virtual DateTime TimeLastAccess
	{
		get
		{
			return _fileInfo.TimeLastAccess;
		}
		set
		{
			_fileInfo.TimeLastAccess = value;
			OnPropertyChanged("TimeLastAccess");
		}
	}

	public virtual DateTime TimeLastWrite
	{
		get
		{
			return _fileInfo.TimeLastWrite;
		}
		set
		{
			_fileInfo.TimeLastWrite = value;
			OnPropertyChanged("TimeLastWrite");
		}
	}

	/// <summary>
	/// A plain field with no notification. Nodes built in OnChanged, OnRenamed and
	/// ListChildThreadFunc get their parent here right after they are created.
	/// </summary>
	public IFileSystemObject_ Parent
	{
		get { return _parent; }
		set { _parent = value; }
	}

	/// <summary>
	/// LocalFolder_의 생성자에서 초기화됨.
	/// </summary>
	public ObservableCollection<IFileSystemObject_> ChildList
	{
		get { return _childList; }
	}

	/// <summary>
	/// Goes through ParentPath, so it neither notifies nor restarts the watcher.
	/// </summary>
	public void ChangeParentPath(string path)
	{
		this.ParentPath = path;
	}

	public override string ToString()
	{
		return this.DisplayName;
	}

	/// <summary>
	/// Static, so every folder shares it. RenameThreadFunc stores the temporary path of a case-only
	/// rename in it. OnRenamed skips restarting watchers when a renamed folder's FullPath equals
	/// this value, compared case-insensitively, and clears it only after a restart that does
	/// happen.
	/// </summary>
	static string _ignoreWatcherStartFolder = string.Empty;

	/// <summary>
	/// Disables any previous watcher before it creates the next, so a repeated call does not leave
	/// two watchers raising events for one node. If the directory is missing or setup throws,
	/// _fsWatcher is left as a new instance with events off, and FileWatcherEnd still tears it
	/// down.
	/// </summary>
	public void FileWatcherStart()
	{
		if (_fsWatcher != null)
		{
			_fsWatcher.Changed -= OnChanged;
			_fsWatcher.Created -= OnChanged;
			_fsWatcher.Deleted -= OnChanged;

			_fsWatcher.Renamed -= OnRenamed;

			_fsWatcher.EnableRaisingEvents = false;
			_fsWatcher = null;
		}
		_fsWatcher = new System.IO.FileSystemWatcher();

		try
		{
			if (Directory.Exists(this.FullPath))
			{
				_fsWatcher.Path = this.FullPath;
				// LastAccess is included, so merely reading a file can raise Changed. OnChanged
				// then only refreshes that file's size and last write time.
				_fsWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
				_fsWatcher.Filter = "*.*";

				_fsWatcher.Changed += OnChanged;
				_fsWatcher.Created += OnChanged;
				_fsWatcher.Deleted += OnChanged;

				_fsWatcher.Renamed += OnRenamed;

				_fsWatcher.EnableRaisingEvents = true;
			}
			else
			{
				OBRARENLogger.Log("Directory does not exist!", LOG_LEVEL.DEBUG);
			}

		}
		catch (SecurityException)
		{
			// 관리 권한 없는 폴더. 무시함. FileWatcher는 생성되지 않음.
		}
		catch (System.IO.FileNotFoundException e)
		{
			OBRARENLogger.Log(e.Message + " : Exception Occured Init fileWatching", LOG_LEVEL.DEBUG);
		}
		catch (Exception e)
		{
			OBRARENLogger.Log(e.Message + " : Exception Occured Init fileWatching", LOG_LEVEL.DEBUG);
		}

	}

	/// <summary>
	/// Covers only this node's watcher; callers pair it with ChildFileWatcherEnd to quiet a whole
	/// subtree. Once the field is null, further calls do nothing.
	/// </summary>
	public void FileWatcherEnd()
	{
		if (_fsWatcher != null)
		{
			_fsWatcher.Changed -= OnChanged;
			_fsWatcher.Created -= OnChanged;
			_fsWatcher.Deleted -= OnChanged;

			_fsWatcher.Renamed -= OnRenamed;

			_fsWatcher.EnableRaisingEvents = false;
			_fsWatcher = null;
		}
	}

	/// <summary>
	/// Matches on Name only, with a case-sensitive comparison, so "a.txt" and "A.txt" count as
	/// different children. Watcher handlers use it so that an event for an already listed item does
	/// not add a duplicate.
	/// </summary>
	private bool IsFileExist(IFileSystemObject_ file)
	{
		foreach (IFileSystemObject_ item in _childList)
		{
			if (item.Name == file.Name)
				return true;
		}

		return false;
	}

	/// <summary>
	/// 디지털 라이브러리 컨텐츠 탐색기에서 감시되는 파일이 아래와 같은 경로의 객체일때들 해당됨
	/// My Documents : 데스크톱 - 내 문서 - 내 다운로드 등
	/// DDMS : 데스크톱 - 내 컴퓨터 - DDMS
	/// Desktop에서 디렉토리를 옮기는 등 데스크톱 폴더 경로가 1Depth가 되도록 하는 상황에는 TreePath가 광역에 대해서 변경이 있기때문에 처리해주어야 함.
	/// </summary>
	/// <param name="fullPath"></param>
	/// <returns></returns>
	private string FullPath2TreePath(string fullPath)
	{
		// Maps a real path to the tree path that FileService_.GetFileSystemObject expects,
		// choosing the rule by where this folder's own TreePath lies. Under the Desktop\MyDocument
		// branch the Personal folder prefix becomes those two resource names joined by a
		// backslash. Under Desktop\MyComputer the path stays as it is. In every other case the
		// Desktop directory prefix becomes the Desktop resource name.
		string myDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		string desktopDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
		string result = "";

		string mydocumentPath = Res.SBR_Desktop + "\\" + Res.SBR_MyDocument;
		string myDDMSPath = Res.SBR_Desktop + "\\" + Res.SBR_MyComputer;

		//경로가 포함되는 확인이기 때문에 대소문자에 관계없이 비교
		if (this.TreePath.ToUpper().Contains(mydocumentPath.ToUpper()))
		{
			// String.Replace is case-sensitive and replaces every occurrence, unlike the
			// case-insensitive Contains tests on TreePath that choose this branch.
			result = fullPath.Replace(myDocuments, Res.SBR_Desktop + "\\" + Res.SBR_MyDocument);
		}
		//경로가 포함되는 확인이기 때문에 대소문자에 관계없이 비교
		else if (this.TreePath.ToUpper().Contains(myDDMSPath.ToUpper()))
		{
			result = fullPath;
		}
		else
		{
			result = fullPath.Replace(desktopDirectory, Res.SBR_Desktop);
		}
		return result;
	}

	#region -. Dispatcher member

    /// <summary>
    /// Dispatcher.Invoke needs a concrete delegate type, so this parameterless type wraps the
    /// anonymous blocks passed to it.
    /// </summary>
    delegate void ChildListOperation();

	#endregion

	/// <summary>
	/// 파일 감시 이벤트(수정, 생성, 삭제) 처리
	/// </summary>
	/// <param name="source"></param>
	/// <param name="e"></param>
    private void OnChanged(object source, FileSystemEventArgs e)
    {
		// FileSystemWatcher raises events on thread-pool threads. Here they are dropped until the
		// list has been built once, so folders whose children were never listed ignore disk
		// activity.
		if (_childListed == false)
		{
			return;
		}

		// Invoke is synchronous, so the watcher thread waits until the dispatcher thread has
		// applied the change. An ObservableCollection behind a WPF view has to be changed on that
		// view's thread.
		DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal, new ChildListOperation(delegate()
		{
			#region -. 파일 수정

			if (e.ChangeType == WatcherChangeTypes.Changed)
			{
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(e.FullPath);
                IFileSystemObject_ item = null;
                // 폴더 수정은 처리하지 않는다.
				if ((fileInfo.Attributes & System.IO.FileAttributes.Directory) == FileAttributes.Directory)
				{
					return;
				}
                // Rebuilds the child's full path from this folder's path and the event's relative
                // Name with exactly one separator, so "C:\Data" and "a.txt" give "C:\Data\a.txt".
                String fullpath = this.FullPath;
                if (!fullpath.EndsWith("\\"))
                {
					fullpath += "\\";
                }
				fullpath += e.Name;

				String treePath = FullPath2TreePath(fullpath);
				// The node is looked up by tree path in the service's tree, not by scanning
				// _childList.
				item = FileService_.GetFileSystemObject(null, treePath);
                // A DeviceFile_ result throws InvalidDataException inside the dispatched block,
                // and the exception comes back out of Invoke on the watcher thread.
                if (item is DeviceFile_)
                {
                    throw new InvalidDataException("Device에서 LocalFile의 생성 Event발생!!!");
                }
				// 이 객체가 없으면 아무일도 할 필요는 없다.
				if (item != null)
				{
					// The casts expect the found item to be a LocalFile_. Any other type lands in
					// the catch, and the refresh of size and write time is skipped.
					try
					{
						((LocalFile_)item).FileSize = (UInt64)fileInfo.Length;
						((LocalFile_)item).TimeLastWrite = fileInfo.LastWriteTime;
					}
					catch (Exception ex)
					{
						ex.Message.ToString();
					}
				}
			#endregion
            }
			#region -. 파일생성
			else if (e.ChangeType == WatcherChangeTypes.Created)
			{
				// The new node is built under this folder's path with any trailing backslash
				// removed, parented here, and added only if no child already has that Name. It is
				// announced through SimulateFSObjectCreatedForMyComputerEvent even when it was
				// already present.
				IFileSystemObject_ newFile = null;
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(e.FullPath);
				string path = this.FullPath;
				path = path.TrimEnd('\\');

				// A Created event can arrive after the item is already gone again, for example a
				// short-lived temporary file; then nothing is added or announced.
				if (!File.Exists(e.FullPath) && !Directory.Exists(e.FullPath))
				{
					return;
				}

				if ((fileInfo.Attributes & System.IO.FileAttributes.Directory) == FileAttributes.Directory)
				{
					newFile = FileService_.CreateLocalFolderNode(path, e.Name);
					if (newFile == null)
					{
						OBRARENLogger.Log("잘못 된 Path 존재 in OnChanged", LOG_LEVEL.DEBUG);
						return;
					}

					(newFile as LocalFolder_).Parent = this;
				}
				else
				{
					newFile = FileService_.CreateLocalFileNode(path, e.Name);
					if (newFile == null)
					{
						OBRARENLogger.Log("잘못 된 Path 존재 in OnChanged", LOG_LEVEL.DEBUG);
						return;
					}

					(newFile as LocalFile_).Parent = this;
				}

				if (!IsFileExist(newFile) == true)
				{
					_childList.Add(newFile);
				}
				FileService_.Instance().SimulateFSObjectCreatedForMyComputerEvent(null, this.TreePath, newFile);
			}
			#endregion
			#region -. 파일 삭제
			else if (e.ChangeType == WatcherChangeTypes.Deleted)
			{
                // The deleted node is found by tree path and removed from _childList by reference.
                // If it is not a direct child, Remove just returns false, and the delete event is
                // still raised.
                IFileSystemObject_ item = null;

				String treePath = FullPath2TreePath(e.FullPath);
                item = FileService_.GetFileSystemObject(null, treePath);
                if (item != null)
                {
                    try
                    {
                        _childList.Remove(item);
                    }
                    catch (Exception ex)
                    {
                        // An exception from the collection change, such as one thrown by a bound
                        // view, is shown in a message box on the dispatcher thread, and the delete
                        // event still follows.
                        MessageBox.Show(ex.Message);
                    }
                    FileService_.Instance().SimulateFSObjectDeletedForMyComputerEvent(null, this.TreePath, item);
                }
			#endregion
			}
		}));
	}

	#region --. 백그라운드 쓰레드 처리 코드

	/// <summary>
	/// FileWatcherd의 Event Delegate처리부
	/// Rename후에 감시되는 대상의 Event호출에 의한 실행
	/// 하위 폴더들 객체 정리 처리
	/// </summary>
	/// <param name="source"></param>
	/// <param name="e"></param>
	private void OnRenamed(object source, RenamedEventArgs e)
	{
		// e.OldFullPath locates the existing node, which is renamed in place. If no node matches,
		// the new name is handled as a fresh entry and a node is built the same way as for a
		// creation.
		if (_childListed == false)
		{
			return;
		}

		DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal, new ChildListOperation(delegate()
		{
			IFileSystemObject_ item = null;
			String treePath = FullPath2TreePath(e.OldFullPath);
			item = FileService_.GetFileSystemObject(null, treePath);

			if (item != null)
			{
				// Setting Name raises the Name and DisplayName notifications. ParentPath stays the
				// same, because a rename inside one watched folder keeps the parent.
				item.Name = e.Name;

                if (item is IFolder_)
                {
					// Rewrites ParentPath for the whole subtree under this folder, starting with
					// this folder's own path. With this folder at "C:\Data" and a child renamed
					// from "Old" to "New", the grandchildren get "C:\Data\New", because recursion
					// reads each child's FullPath after its ParentPath is set.
					SetNewParentPath(this.FullPath.TrimEnd(new char[] { '\\' }), this.ChildList);
                    // For a case-only rename of "C:\Data\abc", the first step ends at the marker
                    // path "C:\Data\abc0" and is skipped here. The second step ends at
                    // "C:\Data\ABC", which differs from the marker, so watchers restart and the
                    // marker is cleared.
                    if(_ignoreWatcherStartFolder.ToUpper() != item.FullPath.ToUpper())
                    {
                        // Restarts the watchers of this folder and of every LocalFolder_ below it,
                        // which also brings back the watchers that the renamed folder turned off
                        // before it moved.
                        FileWatcherStart();
                        ChildFileWatcherStart(this._childList);
                        _ignoreWatcherStartFolder = string.Empty;
                    }
                }
			}

            // Binding되어 있는 UI에서 이름을 변경해도 Rename이 호출되기 때문에
            // 한번 더 걸러질 방법이 필요함.
            else
            {
                // The new path is joined with a single backslash. The resulting node is added if
                // no child has that Name and is then announced as created.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.FullPath + "\\" + e.Name);

                if ((fileInfo.Attributes & System.IO.FileAttributes.Directory) == FileAttributes.Directory)
                {
                    item = FileService_.CreateLocalFolderNode(this.FullPath, e.Name);

                    if (item == null)
                    {
                        OBRARENLogger.Log("잘못 된 Path 존재 in OnChanged", LOG_LEVEL.DEBUG);
                        return;
                    }

                    (item as LocalFolder_).Parent = this;
                }
                else
                {
                    item = FileService_.CreateLocalFileNode(this.FullPath, e.Name);

                    if (item == null)
                    {
                        OBRARENLogger.Log("잘못 된 Path 존재 in OnChanged", LOG_LEVEL.DEBUG);
                        return;
                    }

                    (item as LocalFile_).Parent = this;
                }

                if (!IsFileExist(item) == true)
                {
                    _childList.Add(item);
                }
                FileService_.Instance().SimulateFSObjectCreatedForMyComputerEvent(null, this.TreePath, item);
            }

		}));
	}
	
    /// <summary>
    /// Reuses one job object for every direct child that is an IFolder_. Each ListChild call
    /// replaces the job's BeginFunc before Begin runs it, and file children are skipped.
    /// </summary>
    public void ListChildChild(ref IFileJob_ fileJob)
    {
		(fileJob as FileJob_).SrcConnection = null;
        foreach (IFileSystemObject_ item in _childList)
        {
            if (item is IFolder_)
            {
                (item as IFolder_).ListChild(ref fileJob);
                fileJob.Begin();
            }
        }
    }

	/// <summary>
	/// 부분 폴더의 경로가 변경될 경우 이하 폴더들의 parentPath를 모두 갱신하게 함.
	/// </summary>
	/// <param name="childList"></param>
	private void SetNewParentPath(string newPath, ObservableCollection<IFileSystemObject_> childList)
	{
		// Depth-first. A folder gets its new parent path before its own FullPath is read and
		// passed down, so the order of these two statements matters. An item that is neither a
		// LocalFolder_ nor a LocalFile_ makes the as-cast null and throws NullReferenceException.
		foreach (IFileSystemObject_ item in childList)
		{
			if (item is LocalFolder_)
			{
				(item as LocalFolder_).ParentPath = newPath;
				SetNewParentPath(item.FullPath, (item as LocalFolder_).ChildList);
			}
			else
			{
				(item as LocalFile_).ParentPath = newPath;
			}
		}
	}

	/// <summary>
	/// 폴더 이름 변경
	/// MyComputer에서사용불가능
	/// </summary>
	/// <param name="state"></param>
	private void RenameThreadFunc(object state)
	{
		// Runs when the rename job begins. The checks run in order: forbidden characters, empty
		// name, this folder or any LocalFolder_ ancestor busy with a copy, unchanged name, missing
		// directory. Each check ends the job on its own with a Done state. Only the real directory
		// is moved here; the parent folder's watcher renames the node later through OnRenamed.
		FileJob_ fileJob = (FileJob_)state;
		fileJob.SrcConnection = null;

		FileJobInfo_ fileJobInfo = null;

		string newName = (string)fileJob.ParameterList[0];

		// /, :, *, ?, ", <, >, | <-사용 불가능 ex) 사과?, 사과/, "사과" 등 / . 은 쌓이나 확인
		if (newName.Contains(@"\") || newName.Contains(@"/") || newName.Contains(@":") ||
			newName.Contains(@"*") || newName.Contains(@"?") || newName.Contains(@"""") ||
			newName.Contains(@"<") || newName.Contains(@">") || newName.Contains(@"|"))
		{
			// Forbidden characters end the job with JobError.Fail and a restriction message before
			// any disk access.
			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Fail, Res.CMN_MSG_RestrictFileName);
			fileJob.SimulateJobEndEvent(fileJobInfo);
			return;
		}

		if (newName == "")
		{
			// An empty name ends the job with the default JobError and an empty message, and the
			// folder stays as it is.
			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, default(JobError), "");
			fileJob.SimulateJobEndEvent(fileJobInfo);
			return;
		}

		if (IsFolderProcessing)
		{
			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Unexpected, Res.CMN_MSG_UnauthFolder);
			fileJob.SimulateJobEndEvent(fileJobInfo);
			return;
		}
		// Walks up through Parent while the parent is a LocalFolder_, including subclasses because
		// of the as-cast. It stops at the first other parent or at null, and a busy ancestor
		// refuses the rename.
		LocalFolder_ itemsParent = this;
		while (true)
		{
			if (itemsParent.Parent as LocalFolder_ != null)
			{
				if ((itemsParent.Parent as LocalFolder_).IsFolderProcessing)
				{
					fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Unexpected, Res.CMN_MSG_UnauthFolder);
					fileJob.SimulateJobEndEvent(fileJobInfo);
					return;
				}
				itemsParent = (itemsParent.Parent as LocalFolder_);
			}
			else
			{
				break;
			}
		}

		try
		{
			/// 바탕화면에 가서 Dir 이름을 바꾸면 Event 두번 들어옴
			/// 중복 되었을때 Event도 계속 들어옴. --> OnRenamed이벤트를 타기때문에 이벤트한번에 이름갱신은 이루어짐

			if (this.Name == newName)
			{
				// 이름이 같으면 바꿀 필요가 없다
				fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.None, null);
				fileJob.SimulateJobEndEvent(fileJobInfo);
				return;
			}

			// The equality test above is exact, so renaming "abc" to "ABC" passes on to the
			// case-only branch below.
			if (!Directory.Exists(FullPath))
			{
				fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.PathNotFound, Res.CMN_MSG_FileOperationFail);
				fileJob.SimulateJobEndEvent(fileJobInfo);
				return;
			}

			// 현재 폴더의 tree path에 대한 다른 경로의 폴더가 목록 갱신에 최근에 사용된 폴더라면 목록갱신으로 생성된 watcher을 죽이는 코드가 필요
			string anotherPath = FileService_.GetAnotherPath(this.FullPath, this.TreePath);

			LocalFolder_ anotherWatcher = null;
			// When the service reports another tree path for this folder, the node found there is
			// cast to LocalFolder_ and the watchers of its subtree are stopped as well. This
			// method does not restart those watchers.
			if (anotherPath != "")
			{
				anotherWatcher = (LocalFolder_)FileService_.GetFileSystemObject(null, anotherPath);
				anotherWatcher.FileWatcherEnd();
				anotherWatcher.ChildFileWatcherEnd(anotherWatcher.ChildList);
			}

			// 파일 감시 일시 정지
			/// 폴더명 수정 후에 watcher에 대한 구독을 해지시켜야 Rename메서드가 타지 않는다. 안그러면 자기 스스로의 폴더 이름 변경 이벤트에 대한 Rename메서드 처리가 일어나 childList 객체가 null로 되는 문제가 있음
			FileWatcherEnd();
			// 탐색시에 생성되었던 remoteCompare식별 플래그를 가진 폴더들의 파일감시자도 제거
			ChildFileWatcherEnd(this._childList);

			// Clears read-only flags on the folder and everything under it before the move.
			FileUnlock(this.FullPath);

			// 메모리상의 object의 rename은 Watcher를 통해서 하기 때문에 입력 event만 발생시켜야 함.
			// 바꿀 경로 (새 전체경로(부모 경로) + 새로운 name)
			string targetPath = this.ParentPath + '\\' + newName;

			/// 대소문자만 바뀌는 Dir이름 변경이라면
			if(this.Name.ToUpper() == newName.ToUpper())
			{
				// Names that differ only in case are moved in two steps through a free temporary
				// name. With "C:\Data\abc0" already taken, i becomes 1, and the folder goes to
				// "C:\Data\abc1" and then to "C:\Data\ABC".
				int i = 0;
				/// 원래경로에 i값을 붙여가며 원래경로와 동일한 경로가 없는경우
				while(Directory.Exists(this.FullPath + i.ToString()) == true)
					i++;
				/// 그 경로로 일단 이동시킨다.
                _ignoreWatcherStartFolder = this.FullPath + i;
				// The static marker is set before the first move, so the parent's OnRenamed
				// already sees it when the intermediate rename arrives.
				Directory.Move(this.FullPath, this.FullPath + i);
				/// 다시 원래경로로 이동시킨다. 즉 실질적인 대소문자 Dir이름 변경이 일어남.
				Directory.Move(this.FullPath + i, targetPath);
			}
			else
                /// 대소문자만 바뀌는 Dir이름 변경이 아니면 바로 실제 이름 변경
			{
				Directory.Move(this.FullPath, targetPath);
			}
			// Success is reported right after the move. Watchers stay off here and come back when
			// the parent's OnRenamed restarts them.
			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.None, null);
			fileJob.SimulateJobEndEvent(fileJobInfo);
		}
		/// 관리자 권한 획득 실패
		catch (UnauthorizedAccessException e)
		{
			// 파일 실제 경로 감시를 다시 개시
			FileWatcherStart();
			ChildFileWatcherStart(this._childList);

			// Every failure path restarts watching on this folder's current FullPath, then ends
			// the job with JobError.Protected and a message chosen by the exception type.
			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
			fileJob.SimulateJobEndEvent(fileJobInfo);

			OBRARENLogger.Log(e.Message + " : Exception Occured duing Rename()", LOG_LEVEL.WARN);
		}
		/// 32,767자 이상
		catch (PathTooLongException e)
		{
			// 파일 실제 경로 감시를 다시 개시
			FileWatcherStart();
			ChildFileWatcherStart(this._childList);

			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
			fileJob.SimulateJobEndEvent(fileJobInfo);

			OBRARENLogger.Log(e.Message + " : Exception Occured duing Rename()", LOG_LEVEL.WARN);
		}
		catch (Exception e)
		{
			// 파일 실제 경로 감시를 다시 개시
			FileWatcherStart();
			ChildFileWatcherStart(this._childList);

			fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
			fileJob.SimulateJobEndEvent(fileJobInfo);

			OBRARENLogger.Log(e.Message + " : Exception Occured duing Rename()", LOG_LEVEL.WARN);
		}
	}

	/// <summary>
	/// Only prepares the job. The new name goes into ParameterList[0], and nothing on disk changes
	/// until the job's Begin runs RenameThreadFunc.
	/// </summary>
	public void Rename(ref IFileJob_ fileJob, string name)
	{
		(fileJob as FileJob_).ParameterList.Clear();
		(fileJob as FileJob_).ParameterList.Add(name);
		(fileJob as FileJob_).BeginFunc = this.RenameThreadFunc;
	}

	/// <summary>
	/// 개별 폴더의 감시자를 시작
	/// </summary>
	/// <param name="childList"></param>
	private void ChildFileWatcherStart(ObservableCollection<IFileSystemObject_> childList)
	{
		// Recurses through nested ChildList collections and starts a watcher for each LocalFolder_
		// it finds. The folder that owns the list passed in is not started here, so callers start
		// it separately.
		foreach (IFileSystemObject_ item in childList)
		{
			LocalFolder_ childFolder = item as LocalFolder_;

			if (childFolder != null)
			{
				childFolder.FileWatcherStart();

				ChildFileWatcherStart(childFolder.ChildList);
			}
		}
	}

	/// <summary>
	/// 개별 폴더의 감시자를 해지
	/// </summary>
	/// <param name="childList"></param>
	private void ChildFileWatcherEnd(ObservableCollection<IFileSystemObject_> childList)
	{
		// Mirrors ChildFileWatcherStart: every LocalFolder_ in the subtree stops watching, but the
		// owner of the list passed in does not.
		foreach (IFileSystemObject_ item in childList)
		{
			LocalFolder_ childFolder = item as LocalFolder_;

			if (childFolder != null)
			{
				childFolder.FileWatcherEnd();

				ChildFileWatcherEnd(childFolder.ChildList);
			}
		}
    }

    /// <summary>
    /// 하위 폴더와 파일의 읽기 전용 속성을 해제
    /// </summary>
    /// <param name="path"></param>
    private void FileUnlock(string path)
	{
		// Clears ReadOnly on the folder, then recursively under each subfolder, then on each file
		// directly inside. An exception stops the rest of that level's walk and is caught and
		// ignored.
		try
		{
			// 두 글자 이상의 뜻을 가진 문자라서 문제가 일어나므로 예외처리
			if (path.IndexOf('\u3000') >= 0)
				return;

			DirectoryInfo parentFolder = new DirectoryInfo(path);

			// 읽기 전용 해제
			FileAttributes fa = parentFolder.Attributes;
			// The bitwise clear keeps every other attribute, so ReadOnly|Hidden becomes Hidden.
			parentFolder.Attributes = fa & ~FileAttributes.ReadOnly;

			// 하위 폴더 탐색
			DirectoryInfo[] childFolders = parentFolder.GetDirectories();
			if (childFolders.Length > 0)
			{
				foreach (DirectoryInfo folder in childFolders)
				{
					FileUnlock(folder.FullName);
				}
			}

			// 하위 폴더 파일에 대한 읽기 전용 해제
			FileInfo[] files = parentFolder.GetFiles();
			foreach (FileInfo file in files)
			{
				FileInfo fileInfo = new FileInfo(file.FullName);

				FileAttributes fa1 = fileInfo.Attributes;

				fileInfo.Attributes = fa1 & ~FileAttributes.ReadOnly;
			}
		}
		catch (Exception e)
		{
            e.ToString();
		}
	}

    public bool DeleteDirectory(string target_dir)
    {
        // Deletes the files directly inside, recurses into each subfolder, then removes the folder
        // itself. Only the final Directory.Delete is caught; a failing File.Delete, for example on
        // a read-only file, propagates to the caller.
        bool result = false;

        string[] files = Directory.GetFiles(target_dir);
        string[] dirs = Directory.GetDirectories(target_dir);

        foreach (string file in files)
        {
            File.Delete(file);
        }

        foreach (string dir in dirs)
        {
            DeleteDirectory(dir);
        }

        try
        {
            Directory.Delete(target_dir, true);
        }
        catch (Exception)
        {
        }

        // The 100 ms pause runs once per directory, nested ones included, so a tree of 10 folders
        // takes at least one second.
        Thread.Sleep(100);

        return result;
	}

	private void DeleteThreadFunc(object state)
	{
		// Runs when the delete job begins. It refuses while a copy from this folder is in
		// progress, then stops watchers, clears read-only flags, empties the child list and
		// deletes the directory tree.
		FileJob_ fileJob = (FileJob_)state;
		fileJob.SrcConnection = null;

		// Only this folder's own flag is checked here, unlike the ancestor walk in
		// RenameThreadFunc.
		if (IsFolderProcessing)
		{
			FileJobInfo_ unauthUseErrResult = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Unexpected, Res.CMN_MSG_UnauthFolder);
			fileJob.SimulateJobEndEvent(unauthUseErrResult);
			return;
		}

		try
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(this.FullPath);

            string anotherPath = FileService_.GetAnotherPath(this.FullPath, this.TreePath);
            // For the other tree path only that node's own watcher is stopped, not the watchers of
            // its children.
            if (anotherPath != "")
            {
                LocalFolder_ items = (LocalFolder_)FileService_.GetFileSystemObject(null, anotherPath);
                items.FileWatcherEnd();
            }

			// 파일 감시 일시 정지
            FileWatcherEnd();
            // 하위 파일 감시 일시 정지
            ChildFileWatcherEnd(this._childList);

			FileUnlock(this.FullPath);

			/// 한 글자가 두 글자 이상인 문자의 경우 Exception 발생. 임시 폴더로 Move 후 다시 Delete
			string deleteFullpath = this.FullPath;

			if (this.FullPath.IndexOf('\u3000') >= 0)
			{
				string temp_pathLastFolder = this.FullPath.Replace("\u3000", "_temp_folder");

				Directory.Move(this.FullPath, temp_pathLastFolder);
				deleteFullpath = temp_pathLastFolder;
			}

			// The child list is emptied before the disk delete. This node itself stays in its
			// parent's list until the parent's watcher reports the deletion.
			_childList.Clear();

			DeleteDirectory(deleteFullpath);

            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.None, null);
            fileJob.SimulateJobEndEvent(fileJobInfo);
		}
		catch (UnauthorizedAccessException e)
		{
            // Failures map to JobError.Protected with a message chosen by the exception type, in
            // the same way as in RenameThreadFunc.
            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
            fileJob.SimulateJobEndEvent(fileJobInfo);

			OBRARENLogger.Log(e.Message + " : Exception Occured duing Delete()", LOG_LEVEL.WARN);
		}
		/// 32,767자 이상
		catch (PathTooLongException e)
		{
            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
            fileJob.SimulateJobEndEvent(fileJobInfo);

            OBRARENLogger.Log(e.Message + " : Exception Occured duing Delete()", LOG_LEVEL.WARN);
		}
		catch (Exception e)
		{
            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
            fileJob.SimulateJobEndEvent(fileJobInfo);

			OBRARENLogger.Log(e.Message + " : Exception Occured duing Delete()", LOG_LEVEL.WARN);
		}
	}

	/// <summary>
	/// Stores DeleteThreadFunc as the job's work; nothing is removed until Begin.
	/// </summary>
	public void Delete(ref IFileJob_ fileJob)
	{
		(fileJob as FileJob_).BeginFunc = this.DeleteThreadFunc;
	}

    /// <summary>
    /// 폴더 처리중임을 표시
    /// </summary>
    public bool IsFolderProcessing
    {
        // Set true when an asynchronous copy starts from this folder and cleared by
        // AsyncFileCopyCallback on failure, cancel or completion. RenameThreadFunc and
        // DeleteThreadFunc refuse to run while it is true.
        get;
        set;
    }

    private void MoveToThreadFunc(object state)
	{
		// Chooses the strategy from the exact type of the target in ParameterList[0]. Local
		// targets on the same first path character use Directory.Move, and other local targets use
		// an asynchronous copy whose callback deletes the source. Device targets set
		// DstConnection, run CopyToThreadFunc and then attach FileCopyForMove_JobEnd, which
		// deletes the source when the job ends well. Any other target type throws
		// NotSupportedException.
		FileJob_ fileJob = (FileJob_)state;
		fileJob.SrcConnection = null;

		IFolder_ targetItems = (IFolder_)fileJob.ParameterList[0];

		if (targetItems.GetType() == typeof(LocalFolder_) ||
			targetItems.GetType() == typeof(LocalDrive_) ||
			targetItems.GetType() == typeof(Desktop_))
		{
			fileJob.DstConnection = null;
			// A non-empty NewName renames the folder at the target. Target "D:\Backup\" with
			// NewName "X" gives "D:\Backup\X"; otherwise the current Name is kept.
			string targetFullPath = "";

			// 주어진 파일 객체에 폴더가 지정되어 있는 경우
			if (fileJob.NewName != "")
			{
				// 폴더 이동 + 폴더 이름 변경 시
				targetFullPath = targetItems.FullPath.TrimEnd('\\') + "\\" + fileJob.NewName;
			}
			else
			{
				targetFullPath = targetItems.FullPath.TrimEnd('\\') + "\\" + this.Name;
			}

			try
			{
                this.FileWatcherEnd();
                this.ChildFileWatcherEnd(this._childList);

				// A target equal to the current path, ignoring case, restarts the watchers and
				// ends the job as done without touching the disk.
				if (this.FullPath.ToUpper().CompareTo(targetFullPath.ToUpper()) != 0)
				{
					// Only the first character of each path is compared, which is the drive letter
					// for paths like "C:\A". So "C:\A" to "c:\B" counts as one volume and uses
					// Directory.Move.
					string firstSource = this.FullPath.Substring(0, 1);
					string firstTarget = targetFullPath.Substring(0, 1);

					if (firstSource.ToUpper() == firstTarget.ToUpper())
					{
						// An existing target folder is unlocked and deleted first, because
						// Directory.Move throws when the destination already exists.
						if (Directory.Exists(targetFullPath))
						{
							FileUnlock(targetFullPath);
							DeleteDirectory(targetFullPath);
						}
						Directory.Move(this.FullPath, targetFullPath);

                        this.FileWatcherStart();
                        this.ChildFileWatcherStart(this._childList);
                        // 목록갱신 작동 코드 유지를 위해서 이벤트는 발생시킴, 복사와 동일한 조건에 이벤트발생시킴.
                        FileJobInfo_ updateJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
						// A 100/100 progress event comes before the end event, matching the events
						// that a copy-based move raises.
						fileJob.SimulateProgressChangedEvent(updateJobInfo);

						FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
						fileJob.SimulateJobEndEvent(fileJobInfo);
					}
					else
					{
						//폴더 이동 - > 이동하면서 Process 전달
						_isFolderMove = true;
                        // _isFolderMove, set just above, tells AsyncFileCopyCallback to delete the
                        // source after a successful copy. IsFolderProcessing blocks rename and
                        // delete until the callback clears it.
                        this.IsFolderProcessing = true;
						// Returns once the copy has started; progress and the end of the job
						// arrive later through AsyncFileCopyCallback. The watchers stopped above
						// are restarted only in the callback's success branch.
						FileService_.AsyncFileCopy(this.FullPath, targetFullPath, AsyncFileCopyCallback, fileJob);
					}
				}
				else
				{
					this.FileWatcherStart();
					this.ChildFileWatcherStart(this._childList);

					FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
					fileJob.SimulateJobEndEvent(fileJobInfo);
				}
			}
			/// 관리자 권한 획득 실패
			catch (UnauthorizedAccessException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			/// 32,767자 이상
			catch (PathTooLongException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			catch (Exception e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
		}
		else if (targetItems.GetType() == typeof(DeviceFolder_) ||
				targetItems.GetType() == typeof(DeviceDrive_))
		{
			// 위치를 이동함. ParameterList[0]값에 해당하는 위치를 DeviceFolder_로 캐스팅 Connection객체의 값을 넣어줌.
			// 이후 복사를 하고 나서 원본쪽은 삭제됨
            if (targetItems is DeviceFolder_)
			{
				(fileJob as FileJob_).DstConnection = (targetItems as DeviceFolder_).Connection;
			}
			else
			{
				(fileJob as FileJob_).DstConnection = (targetItems as DeviceDrive_).Connection;
			}

			// 복사함
			CopyToThreadFunc(state);

			// Job이 끝나면 Folder를 삭제
			fileJob.JobEnd += this.FileCopyForMove_JobEnd;
		}
		else
		{
			// Any other target type, including a folder class not named above, is rejected.
			throw new NotSupportedException();
		}
    }

	private void AsyncFileCopyCallback(long cur, long total, FileService_.FileCopyStatus status, DevFileServiceLib.JobError errorCode, IFileJob_ fileJob)
	{
		// FileService_.AsyncFileCopy calls this with progress and status, and each report is
		// passed to the shared dispatcher so the job events fire there. Progress passes its
		// numbers straight through: cur 40 and total 100 give a progress event with those values.
		DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal, new ChildListOperation(delegate()
		{
			if (status == FileService_.FileCopyStatus.Progress)
			{
				FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, total, cur, null, JobError.None, null);
                (fileJob as FileJob_).SimulateProgressChangedEvent(fileJobInfo);
            }
			else if (status == FileService_.FileCopyStatus.Fail)
			{
				FileJobInfo_ fileJobInfo = null;
				// A failure without a specific code is reported as JobError.Protected; any other
				// code is passed on unchanged.
				if (errorCode == default(JobError))
				{
					fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Protected, null);
				}
				else
				{
					fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, errorCode, null);
				}

                IsFolderProcessing = false;

                (fileJob as FileJob_).SimulateJobEndEvent(fileJobInfo);
			}
			else if (status == FileService_.FileCopyStatus.Cancel)
			{
				// A cancel ends the job as Canceled, and the source stays in place even for a
				// move.
				FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Canceled, 100, 100, null, default(JobError), null);
                (fileJob as FileJob_).SimulateJobEndEvent(fileJobInfo);

                IsFolderProcessing = false;
			}
			else
			{
                // The flag is cleared before the move's delete job begins, so DeleteThreadFunc is
                // not refused by its IsFolderProcessing check.
                IsFolderProcessing = false;
                //폴더 Move의 경우 복사 후 원본위치 폴더 삭제
				if (_isFolderMove)
				{
					IFileJob_ deleteFileJob = new FileJob_();
					this.Delete(ref deleteFileJob);
					deleteFileJob.Begin();

                    this.FileWatcherStart();
                    this.ChildFileWatcherStart(this._childList);
				}

				FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
                (fileJob as FileJob_).SimulateJobEndEvent(fileJobInfo);
            }

		}));
    }

	private void FileCopyForMove_JobEnd(object sender, JobEndEventArgs e)
	{
		// The source is deleted only when FileService_.CopyEndedWell accepts the end event;
		// otherwise the local folder is kept.
		if (!FileService_.CopyEndedWell(e))
			return;
		// Drive - 복사 - 폴더삭제 return;
		IFileJob_ fileJob = new FileJob_();
		this.Delete(ref fileJob);
		fileJob.Begin();
	}

	public void MoveTo(IFolder_ target, ref IFileJob_ fileJob)
	{
		// A null target is rejected at once; every other check waits until the job runs.
		if (target == null)
		{
			throw new ArgumentNullException();
		}

		(fileJob as FileJob_).ParameterList.Clear();
		(fileJob as FileJob_).ParameterList.Add(target);
		(fileJob as FileJob_).BeginFunc = this.MoveToThreadFunc;
	}

    private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
    {
        // Get the subdirectories for the specified directory.
        DirectoryInfo dir = new DirectoryInfo(sourceDirName);
        // Recursive copy that overwrites existing destination files. With copySubDirs false, only
        // the files directly inside the source are copied.
        DirectoryInfo[] dirs = dir.GetDirectories();

        if (!dir.Exists)
        {
            throw new DirectoryNotFoundException(
                "Source directory does not exist or could not be found: "
                + sourceDirName);
        }

        // If the destination directory doesn't exist, create it. 
        if (Directory.Exists(destDirName) == false)
        {
            Directory.CreateDirectory(destDirName);
        }


        // Get the files in the directory and copy them to the new location.
        FileInfo[] files = dir.GetFiles();
        string temppath;
        foreach (FileInfo file in files)
        {
            // Path.Combine adds a separator only when one is needed, so "D:\Out" and "a.txt" give
            // "D:\Out\a.txt".
            temppath = Path.Combine(destDirName, file.Name);
            file.CopyTo(temppath, true);
        }

        // If copying subdirectories, copy them and their contents to new location. 
        string temppath1;
        if (copySubDirs)
        {
            foreach (DirectoryInfo subdir in dirs)
            {
                temppath1 = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath1, copySubDirs);
            }
        }
    }

    private void UpdateTimeZoneThreadFunc(object state)
    {
        // Gets a device file service for the connection in ParameterList[0] and starts its
        // timezone update on this folder's FullPath. Starting the job and registering it under its
        // ID both happen inside one lock on _jobs, so code that locks the same table never sees
        // the ID without its FileJob_.
        FileJob_ fileJob = (FileJob_)state;
        IDeviceConnection connection = (IDeviceConnection)fileJob.ParameterList[0];

        DeviceProfileInfo ProfileInfo = connection.GetDeviceProfileInfo() as DeviceProfileInfo;

        IDevFileService m_FileService = ((IDevFileServicePool)DevFileServiceWrapper._devFileServicePool).QueryDevFileService((uint)connection.DeviceConnectionID,
                                        (uint)connection.HarewareIndex, (uint)connection.GetConnectionModeIndex(), connection.StructSerialize(ProfileInfo.devInfo));


        lock (DevFileServiceWrapper._jobs)
        {
            IJob JobId = m_FileService.UpdateTimezoneInfo(this.FullPath);

            fileJob.CurrentJob = JobId;
            DevFileServiceWrapper._jobs.Add(JobId.ID, fileJob);
        }
    }

    private void CopyToThreadFunc(object state)
	{
		// Local targets start an asynchronous copy reported through AsyncFileCopyCallback, with no
		// delete afterwards. Device targets check writability, then hand the transfer to the
		// device file service and register the returned job in _jobs, so the progress and end
		// events of that job come from outside this class.
		FileJob_ fileJob = (FileJob_)state;
		fileJob.SrcConnection = null;

		IFolder_ targetItems = (IFolder_) fileJob.ParameterList[0];

		if (targetItems.GetType() == typeof(LocalFolder_) ||
			targetItems.GetType() == typeof(LocalDrive_) ||
			targetItems.GetType() == typeof(Desktop_))
		{
			fileJob.DstConnection = null;

			string targetFullPath = "";

			if (fileJob.NewName != "")
			{
				// 폴더 복사 + 폴더 이름 변경 시
				targetFullPath = targetItems.FullPath.TrimEnd('\\') + "\\" + fileJob.NewName;
			}
			else
			{
				targetFullPath = targetItems.FullPath.TrimEnd('\\') + "\\" + this.Name;
			}

			try
			{
				// Reset on every local copy so that a flag left over from an earlier move of this
				// folder cannot make the callback delete the source.
				_isFolderMove = false;

				this.IsFolderProcessing = true;
				FileService_.AsyncFileCopy(this.FullPath, targetFullPath, this.AsyncFileCopyCallback, fileJob);
			}
			/// 관리자 권한 획득 실패
			catch (UnauthorizedAccessException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			/// 32,767자 이상
			catch (PathTooLongException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			catch (Exception e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
		}
		else if (targetItems.GetType() == typeof(DeviceFolder_) ||
				targetItems.GetType() == typeof(DeviceDrive_))
		{
			try
			{
                // Local -> Device복사는 서비스에서 진행함.
                IDeviceConnection connection = null;
                if (targetItems is DeviceFolder_)
                {
                    connection = (targetItems as DeviceFolder_).Connection;
                }
                else
                {
                    connection = (targetItems as DeviceDrive_).Connection;
                }

				// 복사할 대상 정보 셋
				fileJob.DstConnection = connection;

                DeviceProfileInfo ProfileInfo = connection.GetDeviceProfileInfo() as DeviceProfileInfo;
                
                // 복사할 방식 체크
                bool CanWrite = FileService_.CanWrite(ProfileInfo, connection, targetItems.FullPath);
                // A refused write ends the job at once as Done with JobError.Unexpected, passing
                // the extra true argument to FileJobInfo_.
                if (CanWrite == false)
				{
                    FileJobInfo_ unauthUseErrResult = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Unexpected, Res.CMN_MSG_FileOperationFail, true);
					fileJob.SimulateJobEndEvent(unauthUseErrResult);
					return;
				}
                
                IDevFileService m_FileService = ((IDevFileServicePool)DevFileServiceWrapper._devFileServicePool).QueryDevFileService((uint)connection.DeviceConnectionID, 
                                                (uint)connection.HarewareIndex, (uint)connection.GetConnectionModeIndex(), connection.StructSerialize(ProfileInfo.devInfo));
                // When no service is returned, the method ends without raising a job end.
                if (m_FileService == null)
                {
                    return;
                }


                lock (DevFileServiceWrapper._jobs)
                {
                    // The transfer gets this folder's FullPath and the target folder's FullPath.
                    // No destination name is built in this branch, so NewName is not applied for
                    // device targets.
                    IJob JobId = m_FileService.TransferFile(FullPath, targetItems.FullPath, false, null, null, false);

            
                    fileJob.CurrentJob = JobId;
                    DevFileServiceWrapper._jobs.Add(JobId.ID, fileJob);
                }
                m_FileService = null;

			}
			catch (UnauthorizedAccessException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			/// 32,767자 이상
			catch (PathTooLongException e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
			catch (Exception e)
			{
                FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
                fileJob.SimulateJobEndEvent(jobInfo);

                OBRARENLogger.Log(e.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.WARN);
			}
		}
		else
		{
			throw new NotSupportedException();
		}
    }

    public void CopyTo(IFolder_ target, ref IFileJob_ fileJob)
	{
		if (target == null)
		{
			throw new ArgumentNullException();
		}

		(fileJob as FileJob_).ParameterList.Clear();
		(fileJob as FileJob_).ParameterList.Add(target);
		(fileJob as FileJob_).BeginFunc = this.CopyToThreadFunc;
	}

    /// <summary>
    /// Queues UpdateTimeZoneThreadFunc with the connection as its only parameter.
    /// </summary>
    public void UpdateTimeTable(IDeviceConnection connection, ref IFileJob_ fileJob)
    {
        (fileJob as FileJob_).ParameterList.Clear();
        (fileJob as FileJob_).ParameterList.Add(connection);
        (fileJob as FileJob_).BeginFunc = this.UpdateTimeZoneThreadFunc;
    }

	/// <summary>
	/// Local folders do not accept moves or copies into themselves from a source object; both
	/// methods clear the source connection and throw.
	/// </summary>
	public void MoveFrom(IFileSystemObject_ source, ref IFileJob_ fileJob)
	{
		(fileJob as FileJob_).SrcConnection = null;

		throw new NotSupportedException();
	}

	public void CopyFrom(IFileSystemObject_ source, ref IFileJob_ fileJob)
	{
		(fileJob as FileJob_).SrcConnection = null;

		throw new NotSupportedException();
	}

	public void CreateChildFolder(ref IFileJob_ fileJob, string name)
	{
		try
		{
			// Runs at once rather than through BeginFunc. Success and an already existing folder
			// raise no job event; only failures end the job. The new node is not added here, so it
			// appears when a listed and watched folder's Created event adds it.
			string newFolder = this.FullPath.TrimEnd('\\') + "\\" + name;

			if (Directory.Exists(newFolder))
			{
				return;
			}

			Directory.CreateDirectory(newFolder);
		}
		/// 관리자 권한 획득 실패
		catch (UnauthorizedAccessException e)
		{
            FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_UnauthPath);
            (fileJob as FileJob_).SimulateJobEndEvent(jobInfo);

            OBRARENLogger.Log(e.Message + " : Exception Occured duing CreateChildFolder()", LOG_LEVEL.WARN);
		}
		/// 32,767자 이상
		catch (PathTooLongException e)
		{
            FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_PathTooLongException);
            (fileJob as FileJob_).SimulateJobEndEvent(jobInfo);

            OBRARENLogger.Log(e.Message + " : Exception Occured duing CreateChildFolder()", LOG_LEVEL.WARN);
		}
		catch (Exception e)
		{
            FileJobInfo_ jobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_MSG_FileOperationFail);
            (fileJob as FileJob_).SimulateJobEndEvent(jobInfo);

            OBRARENLogger.Log(e.Message + " : Exception Occured duing CreateChildFolder()", LOG_LEVEL.WARN);
		}
	}

	/// <summary>
	/// LocalFolder_, LocalDrive_, Desktop_
	/// 모두 동일하게 처리됨.
	/// </summary>
	/// <param name="state"></param>
	public virtual void ListChildThreadFunc(object state)
	{
		// Builds _childList from disk. A folder already listed only reports done. Otherwise old
		// children lose their watchers and their FileInfo, then subfolders and files are listed
		// and the folder is marked as listed. The end event and the flag also follow a listing
		// failure that was only logged, but the protected-drive returns leave the list empty and
		// unlisted.
		FileJob_ fileJob = (FileJob_)state;
		fileJob.SrcConnection = null;

		if (_childListed)
		{
            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
            fileJob.SimulateJobEndEvent(fileJobInfo);
			return;
		}

		foreach (IFileSystemObject_ child in _childList)
		{
			if (child is LocalFolder_)
			{
				((LocalFolder_)child).FileWatcherEnd();
				if (((LocalFolder_)child)._childList != null)
				{
					// 탐색시에 생성되었던 remoteCompare식별 플래그를 가진 폴더들의 파일감시자도 제거
					((LocalFolder_)child).ChildFileWatcherEnd(((LocalFolder_)child)._childList);
				}
			}
			// The FileInfo setter starts a watcher only for a non-null value, so clearing it here
			// starts nothing. The dropped node's path properties throw from now on.
			child.FileInfo = null;
		}
		_childList.Clear();

		try
		{
			bool systemDir = false;
			if (this is LocalDrive_)
			{
				// Drive checks use the first character of the drive's Name, so "C:\" gives "C".
				// Privacy-locked and hidden drives end the job as Protected.
				if (FileService_.ContainPrivacyLockDrive(this.Name.Substring(0, 1)))
				{
					FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_PrivacyLock_ReConnect);
					fileJob.SimulateJobEndEvent(fileJobInfo);

					return;
				}

				if (FileService_.ContainHiddenDrive(this.Name.Substring(0, 1)))
				{
					FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Protected, Res.CMN_HiddenDrive);
					fileJob.SimulateJobEndEvent(fileJobInfo);

					return;
				}

				// On a drive that matches ContainVELLAVANDrive, only top-level folders named
				// SYSTEM in any case are listed. The files at the drive root are still listed.
				if (FileService_.ContainVELLAVANDrive(this.Name.Substring(0, 1)))
				{
					systemDir = true;
				}
			}

			DirectoryInfo rootDir = new DirectoryInfo(this.FullPath);

			DirectoryInfo[] directories = rootDir.GetDirectories();
			foreach (DirectoryInfo directory in directories)
			{
				try
				{
					if (systemDir == true)
					{
                        if (directory.Name.ToUpper() != "SYSTEM" )
                        {
							continue;
						}
					}

					// 디지털 라이브러리에 SYSTEM/MYD/Dealer 폴더가 있으므로 복잡성을 피하기 위해서 이 폴더 보이지 않게 조치.
					if (directory.FullName.ToUpper().Contains("SYSTEM\\MYD"))
					{
						continue;
					}

					// The parent path is everything before the last backslash, so "C:\Data\Docs"
					// gives "C:\Data" and "C:\Docs" gives "C:". FullPath joins them back with one
					// backslash.
					string parentPath = directory.FullName.Substring(0, directory.FullName.LastIndexOf('\\'));
					IFileSystemObject_ folder = FileService_.CreateLocalFolderNode(parentPath, directory.Name);
					if (folder == null)
					{
						OBRARENLogger.Log("잘못 된 Path 존재 in ListChildThreadFunc", LOG_LEVEL.DEBUG);
						continue;
					}

					(folder as LocalFolder_).Parent = this;

					// Each new folder gets at most one child in advance: the first subfolder that
					// passes the hidden check. The folder itself stays unlisted, so its own
					// ListChild later clears that entry and lists it fully.
					DirectoryInfo childFolder = new DirectoryInfo((folder as LocalFolder_).FullPath);

					DirectoryInfo[] childFolders = childFolder.GetDirectories();
					if (childFolders.Length > 0)
					{
						foreach (DirectoryInfo item in childFolders)
						{
							if (FileService_.IsShowHiddenFile || ((item.Attributes & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden))
							{
								IFileSystemObject_ innerItem = FileService_.CreateLocalFolderNode((folder as LocalFolder_).FullPath, item.Name);

								if (innerItem == null)
								{
									break;
								}

								(innerItem as LocalFolder_).Parent = this;

								(folder as IFolder_).ChildList.Add(innerItem);
								break;
							}
						}
					}

					// An exception for one folder, for example access denied on its
					// GetDirectories, skips only that folder.
					_childList.Add(folder);
				}
				catch (Exception e)
				{
					e.ToString();
				}
			}

			// Files are added after all folders, so the list holds folders first and each group
			// keeps the order in which the file system returned it.
			FileInfo[] fileInfos = rootDir.GetFiles();
			foreach (System.IO.FileInfo fileInfo in fileInfos)
			{
				try
				{
					string parentPath = fileInfo.FullName.Substring(0, fileInfo.FullName.LastIndexOf('\\'));

					IFileSystemObject_ newFile = FileService_.CreateLocalFileNode(parentPath, fileInfo.Name);
					if (newFile == null)
					{
						OBRARENLogger.Log("잘못 된 Path 존재 in ListChildThreadFunc", LOG_LEVEL.DEBUG);
						continue;
					}
					(newFile as LocalFile_).Parent = this;

					_childList.Add(newFile);
				}
				catch (Exception e)
				{
					e.ToString();
				}
			}
		}
		catch (Exception e)
		{
			// A failure reading this folder itself is only logged; the job still ends as Done with
			// no error below.
			OBRARENLogger.Log(e.Message + " : Exception Occured duing ListChild()", LOG_LEVEL.WARN);
		}

		{
            FileJobInfo_ fileJobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.None, null);
            fileJob.SimulateJobEndEvent(fileJobInfo);

			// The flag is set after the end event is raised, so handlers of that event still see
			// IsChildListed as false.
			_childListed = true;
		}
	}

	/// <summary>
	/// Queues the listing; when the job begins, ListChildThreadFunc runs with the job as its state.
	/// </summary>
	public void ListChild(ref IFileJob_ fileJob)
	{
		(fileJob as FileJob_).BeginFunc = this.ListChildThreadFunc;
	}

    public void RefreshChildList(ref IFileJob_ fileJob)
    {
        // Forces a fresh listing: child watchers stop, the list empties and the flag clears.
        // ListChildThreadFunc then runs on the calling thread, so this returns only after the list
        // is rebuilt and the end event has been raised.
        ChildFileWatcherEnd(_childList);
        _childList.Clear();
        _childListed = false;

        // 동기적으로
        ListChildThreadFunc(fileJob);
    }
	#endregion

	#endregion

}

}
