/*
 * Keeps the media database tables in step with watched folders. AddFolderNameToWatch gives each
 * folder its own FileSystemWatcher. A created file is handed to a thread-pool wait that retries
 * opening it until it can be read; then, under a mutex shared by all instances, it is added
 * through the main window and the matching music, photo or video view is refreshed. Deletes and
 * renames go straight to the manager for the file's main media type. SyncDBnFolders, run directly
 * or on its own thread, first checks the database rows under each folder and then the folder's
 * files. Close detaches the watchers and drops pending creations.
 */
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using CalleVex.Common.Util;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
	using System;
	using System.Collections.Generic;
	using System.Data;

	using CalleVex.Common.Data;

	public class FolderWatcher
	{
		/// <summary>
		/// Every add, removal and rename goes through this window's music, photo and video
		/// managers, and their views are refreshed from here.
		/// </summary>
		private readonly ContentsManagerMainWindow _MainWnd;

		/// <summary>
		/// Static, so one mutex serializes adding and refreshing for every pending creation in
		/// every FolderWatcher instance.
		/// </summary>
		static private readonly Mutex _AddMediaFileMutex = new Mutex( false );

		/// <summary>
		/// One pending creation. As a struct it is copied into the async call and into the list.
		/// The copies share one ChangedEvent object, but isAvailable set on the worker's copy
		/// reaches only the copy returned to FileWatchCreateDone.
		/// </summary>
		private struct FileCreateDoneInfo
		{
			public readonly AutoResetEvent ChangedEvent;
			public readonly string FilePath;
			public bool isAvailable;

			public FileCreateDoneInfo( string filePathArg )
			{
				this.FilePath = filePathArg;
				this.ChangedEvent = new AutoResetEvent( false );
				this.isAvailable = false;
			}
		}
		/// <summary>
		/// Creations still waiting for their file to become readable. It is guarded by locking the
		/// list itself, because watcher events and async completions reach it on different threads.
		/// </summary>
		private readonly List<FileCreateDoneInfo> _FileCreateWatchingList = new List<FileCreateDoneInfo>();


		readonly DataTable _PhotoTable;
		readonly DataTable _VideoTable;

		private DataTable _musicTable;
		private readonly ArrayList _WatchingFolders = new ArrayList();

		public FolderWatcher( ContentsManagerMainWindow mainWnd )
		{
			this._MainWnd = mainWnd;

			this._musicTable = DBManager.Instance.GetTable( DBManager._tableEnum.MusicTable );
			this._PhotoTable = DBManager.Instance.GetTable( DBManager._tableEnum.PhotoTable );
			this._VideoTable = DBManager.Instance.GetTable( DBManager._tableEnum.VideoTable );
		}

		/// <summary>
		/// Returns false only when the folder does not exist. A path that is already watched
		/// returns true without adding a second watcher. The match is an exact, case-sensitive
		/// string comparison, so the same folder spelled with different case or a trailing
		/// backslash counts as new.
		/// </summary>
		public bool AddFolderNameToWatch( string folderPath, bool isIncludeSubdirectories )
		{
			DirectoryInfo di = new DirectoryInfo( folderPath );
			if ( di.Exists == false ) return false;

			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				if ( string.Compare( fileWatcher.Path, folderPath ) == 0 )
				{
					return true;
				}
			}

			FileSystemWatcher newWatcher = new FileSystemWatcher( folderPath );
			newWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes;

			newWatcher.Changed += new FileSystemEventHandler( FolderChangeEventHandler );
			newWatcher.Created += new FileSystemEventHandler( FolderAddEventHandler );
			newWatcher.Deleted += new FileSystemEventHandler( FolderDeleteEventHandler );
			// Deleted is hooked here, so FolderDeleteEventHandler removes deleted files from the
			// library.
			newWatcher.Renamed += new RenamedEventHandler( FolderRenameEventHandler );

			newWatcher.IncludeSubdirectories = isIncludeSubdirectories;
			// Enabled only after all four handlers are attached.
			newWatcher.EnableRaisingEvents = true;

			lock( this._WatchingFolders.SyncRoot )
				this._WatchingFolders.Add( newWatcher );
			return true;
		}

		/// <summary>
		/// Stops the first watcher whose path matches exactly and removes it. It returns right
		/// after Remove, so the foreach never continues over the changed list. A result of false
		/// means no watcher had that path.
		/// </summary>
		public bool DeleteFolderWatcher( string folderPath )
		{
			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				if ( string.Compare( fileWatcher.Path, folderPath ) == 0 )
				{
					fileWatcher.EnableRaisingEvents = false;
					lock( this._WatchingFolders.SyncRoot )
						this._WatchingFolders.Remove( fileWatcher );

					return true;
				}
			}

			return false;
		}

		public void ResumeWatching()
		{
			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				fileWatcher.EnableRaisingEvents = true;
			}
		}

		public void StopWatching()
		{
			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				fileWatcher.EnableRaisingEvents = false;
			}
		}

		/// <summary>
		/// The list is copied under its lock, so folders added or removed during a long sync don't
		/// disturb the loop. Rows are checked before files, so stale rows are already removed or
		/// refreshed when the folder's files are compared.
		/// </summary>
		public void SyncDBnFolders()
		{
			object[] watchers;
			lock( this._WatchingFolders.SyncRoot )
				watchers = this._WatchingFolders.ToArray();
			foreach( FileSystemWatcher fileWatcher in watchers )
			{
				CheckForSync_DBtoFolder( fileWatcher.Path );
				CheckForSync_FoldertoDB( fileWatcher.Path );
			}
		}

		/// <summary>
		/// Returns at once. The new thread is not marked as background, so it keeps the process
		/// alive until the sync ends.
		/// </summary>
		public void RunSyncDBFoldersThread()
		{
			ThreadStart syncProc = new ThreadStart( this.SyncDBnFolders );
			Thread syncThread = new Thread( syncProc );

			syncThread.Start();
		}


		/// <summary>
		/// Matches only files that sit directly in a watched folder: the text before the last
		/// backslash must equal a watcher path. For example, C:\Media\a.jpg yields C:\Media and
		/// matches, but C:\Media\Sub\a.jpg yields C:\Media\Sub and does not, even when subfolders
		/// are watched. A path with no backslash makes Substring throw.
		/// </summary>
		public bool IsThisFileInWatchingFolder( string filePath )
		{
			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				if ( fileWatcher.Path == filePath.Substring( 0, filePath.LastIndexOf( "\\" ) ) )
				{
					return true;
				}
			}
			return false;
		}

		public bool IsThereWatchingFolderFileinThisList( string[] filePathList )
		{
			foreach( string file in filePathList )
			{
				if ( this.IsThisFileInWatchingFolder( file ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Logs the change, then wakes any pending creation wait for the same path, so that wait
		/// retries opening the file before its timeout runs out.
		/// </summary>
		private void FolderChangeEventHandler( object sender, FileSystemEventArgs e )
		{
			try
			{
				// Length throws when the path is gone or is a directory. The catch below absorbs
				// this, so the signalling step still runs.
				FileInfo fileInfo = new FileInfo( e.FullPath );
				string info = e.FullPath + "Changed Size" + e.ChangeType + "(" + fileInfo.Length + "bytes)" + fileInfo.LastAccessTime.Ticks + "/" + DateTime.Now.ToShortTimeString();
				Console.WriteLine( info );
			}
			catch( Exception ex )
			{
				Console.WriteLine( ex.ToString() );
			}

			try
			{
				// Events come on thread-pool threads while the list is added to and removed from
				// elsewhere, so the loop holds the list's lock.
				lock( this._FileCreateWatchingList )
				foreach( FileCreateDoneInfo createInfo in this._FileCreateWatchingList )
				{
					if ( createInfo.FilePath == e.FullPath )
					{
						// FileWatchCreateDone closes the event before it removes the entry, so Set
						// can hit a closed event; this catch keeps that from ending the loop.
						try
						{
							createInfo.ChangedEvent.Set();
						}
						catch( Exception ex )
						{
                            Console.WriteLine(ex);
						}
					}

				}
			}
			catch( Exception ex )
			{
                Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// The delegate's BeginInvoke starts the wait on a thread-pool thread, with
		/// FileWatchCreateDone as the completion callback. The entry is then listed so that change
		/// events can signal it.
		/// </summary>
		private void FolderAddEventHandler( object sender, FileSystemEventArgs e )
		{
			FileCreateDoneInfo info = new FileCreateDoneInfo( e.FullPath );

			WaitUntilCreateDoneFunc doCreateDoneCB = WaitUntilCreateDoneThreadFunc;
			doCreateDoneCB.BeginInvoke( info, FileWatchCreateDone, null );

			lock( this._FileCreateWatchingList )
				this._FileCreateWatchingList.Add( info );
			Console.WriteLine("Create Event Start");
		}

		private void FolderDeleteEventHandler( object sender, FileSystemEventArgs e )
		{
			this.RemoveItemFromFolderWatcher( e.FullPath );
		}

		private void FolderRenameEventHandler( object sender, RenamedEventArgs e )
		{
			this.RenameFilePathFromFolderWatcher( e.OldFullPath, e.FullPath );
		}

		/// <summary>
		/// Takes no lock itself; FileWatchCreateDone calls it inside the list lock. With no match
		/// it returns a default struct with a null event, which equals no listed entry, so Remove
		/// changes nothing.
		/// </summary>
		FileCreateDoneInfo FindInFileCreateWatchingList( string filePath )
		{
			foreach( FileCreateDoneInfo info in this._FileCreateWatchingList )
			{
				if ( info.FilePath == filePath )
					return info;
			}
			return new FileCreateDoneInfo();
		}

		// 해당 파일 사용 여부 확인
		private bool IsAvailableFile( string filePath, ref int errorNum )
		{
			errorNum = 0;
			try
			{
				FileStream file = new FileStream( filePath, FileMode.Open, FileAccess.Read );
				file.Close();
				return true;
			}
			catch( System.IO.IOException e )
			{
				errorNum = Marshal.GetLastWin32Error();
				Console.WriteLine( e );
				return false;
			}
			catch( Exception e )
			{
				errorNum = Marshal.GetLastWin32Error();
				Console.WriteLine( e );
				return false;
			}
		}


		//==================================FileWatcher Thread Helper=========================


		private delegate FileCreateDoneInfo WaitUntilCreateDoneFunc( FileCreateDoneInfo createDoneFuncArg );

		/// <summary>
		/// The loop repeats only while the recorded error number is 32. Success sets isAvailable
		/// and breaks; any other failure ends the loop with isAvailable false. A change event only
		/// cuts the current wait short, and the open is retried either way.
		/// </summary>
		private FileCreateDoneInfo WaitUntilCreateDoneThreadFunc( FileCreateDoneInfo createDoneFuncArg )
		{
            createDoneFuncArg.isAvailable = false;
			// Waits 1, 2, 4 … 32 seconds, doubling after each failed open; past 60 seconds it
			// retries every 60 seconds, or sooner when a change event comes.
			int sleepTime = 1000;
			bool isChanged = false;

			int errorNum;
			do
			{
				if ( sleepTime > 1000 * 60 )
				{
					isChanged = createDoneFuncArg.ChangedEvent.WaitOne( 1000 * 60, false );
				}
				else
				{
					isChanged = createDoneFuncArg.ChangedEvent.WaitOne( sleepTime, false );
				}
				Console.WriteLine( "isChanged{0} , filePath{1}", isChanged, createDoneFuncArg.FilePath );

				errorNum = 0;
				if ( this.IsAvailableFile( createDoneFuncArg.FilePath, ref errorNum ) )
				{
					Console.WriteLine( "{0} is available", createDoneFuncArg.FilePath );
					createDoneFuncArg.isAvailable = true;
					break;
				}
				sleepTime *= 2;
			}
            while( errorNum == 32 );

			Console.WriteLine( "Wait Mutex{0}", createDoneFuncArg.FilePath );
			FileStream file = new FileStream( createDoneFuncArg.FilePath, FileMode.Open, FileAccess.Read );
			// Adding and refreshing both happen inside the shared mutex, which is released in
			// finally so an exception from AddMediaFile cannot leave it held.
			_AddMediaFileMutex.WaitOne();
			try
			{
				file.Close();
				Console.WriteLine( "In Mutex{0}", createDoneFuncArg.FilePath );
				if ( createDoneFuncArg.isAvailable )
				{
					bool result = true;
					this._MainWnd.AddMediaFile( createDoneFuncArg.FilePath, false, ref result );

					this.RefreshContentsView( createDoneFuncArg.FilePath );
				}
			}
			finally
			{
				_AddMediaFileMutex.ReleaseMutex();
			}
			Console.WriteLine( "Release Mutex{0}", createDoneFuncArg.FilePath );

			return createDoneFuncArg;
		}

		/// <summary>
		/// EndInvoke returns the worker's copy, which is the only copy carrying isAvailable, and
		/// rethrows any exception from the worker; that exception is logged here. Then the shared
		/// event is closed and the pending entry is removed.
		/// </summary>
		private void FileWatchCreateDone( IAsyncResult result )
		{
			try
			{
				AsyncResult async = ( AsyncResult ) result;
				WaitUntilCreateDoneFunc createDoneCB = ( WaitUntilCreateDoneFunc ) async.AsyncDelegate;
				FileCreateDoneInfo createDoneInfo = createDoneCB.EndInvoke( result );

				Console.WriteLine( "CreateDone {0} , success{1}", createDoneInfo.FilePath, createDoneInfo.isAvailable );

				createDoneInfo.ChangedEvent.Close();
				lock( this._FileCreateWatchingList )
					this._FileCreateWatchingList.Remove( this.FindInFileCreateWatchingList( createDoneInfo.FilePath ) );
			}
			catch( Exception e )
			{
				Console.WriteLine( e.ToString() );
			}
		}

		/// <summary>
		/// Masking with 0xff000000 keeps only the top byte of the type, so the switch sees just the
		/// main kind. For example, 0x12345678 becomes 0x12000000. Any other kind refreshes nothing.
		/// </summary>
		private void RefreshContentsView( string filePath )
		{
			EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType( filePath );

			EMediaType extMainType = ( EMediaType ) ( ( ( int ) mediaType ) & 0xff000000 );
			OBRARENLogger.Log( "[CTM] RefreshContentsView"+filePath );
			switch( extMainType )
			{
				case EMediaType.Music:
					{
						this._MainWnd._MusicManagerEx.RefreshView();
						break;
					}
				case EMediaType.Photo:
					{
						this._MainWnd._PhotoManagerEx.RefreshView();
						break;
					}
				case EMediaType.Video:
					{
						this._MainWnd._VideoManagerEx.RefreshView();
						break;
					}
			}
		}

		/// <summary>
		/// Uses the same top-byte dispatch: the matching manager drops the path and then its view
		/// refreshes. Other types are ignored.
		/// </summary>
		private void RemoveItemFromFolderWatcher( string filePath )
		{
			EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType( filePath );

			EMediaType extMainType = ( EMediaType ) ( ( ( int ) mediaType ) & 0xff000000 );
			switch( extMainType )
			{
				case EMediaType.Music:
					{
						this._MainWnd._MusicManagerEx.RemoveMusicFromFolderWatcher( filePath );
						this._MainWnd._MusicManagerEx.RefreshView();
						break;
					}
				case EMediaType.Photo:
					{
						this._MainWnd._PhotoManagerEx.RemovePhotoFromFolderWatcher( filePath );
						this._MainWnd._PhotoManagerEx.RefreshView();
						break;
					}
				case EMediaType.Video:
					{
						this._MainWnd._VideoManagerEx.RemoveVideoFromFolderWatcher( filePath );
						this._MainWnd._VideoManagerEx.RefreshView();
						break;
					}
			}
		}

		/// <summary>
		/// The type comes from the old path, so the manager that holds the existing entry handles
		/// the rename. No view refresh follows.
		/// </summary>
		private void RenameFilePathFromFolderWatcher( string oldFilePath, string newFilePath )
		{
			EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType( oldFilePath );

			EMediaType extMainType = ( EMediaType ) ( ( ( int ) mediaType ) & 0xff000000 );
			switch( extMainType )
			{
				case EMediaType.Music:
					{
						this._MainWnd._MusicManagerEx.RenameMusicFilePathFromFolderWatcher( oldFilePath, newFilePath );
						break;
					}
				case EMediaType.Photo:
					{
						this._MainWnd._PhotoManagerEx.RenamePhotoFilePathFromFolderWatcher( oldFilePath, newFilePath );
						break;
					}
				case EMediaType.Video:
					{
						this._MainWnd._VideoManagerEx.RenameVideoFilePathFromFolderWatcher( oldFilePath, newFilePath );
						break;
					}
			}
		}

		//-------------Check For Sync DB<->FileSystem----------------
		private void CheckForSync_DBtoFolder( string watchFolderPath )
		{
			string goodPath = DBManager.Instance.Make_GoodSQLStatement( watchFolderPath );
			string selectStr = "(FilePath Like '" + goodPath + "\\%') AND IsManaged=True";

			List<DataRow[]> list = new List<DataRow[]>();
			if ( this._MainWnd._MusicManagerEx != null ) list.Add( this._MainWnd._MusicManagerEx.MusicTable.Select( selectStr ) );
			if ( this._MainWnd._PhotoManagerEx != null ) list.Add( this._MainWnd._PhotoManagerEx.PhotoTable.Select( selectStr ) );
			if ( this._MainWnd._VideoManagerEx != null ) list.Add( this._MainWnd._VideoManagerEx.VideoTable.Select( selectStr ) );

			string curFilePath = "";
			foreach( DataRow[] rows in list )
			{
				foreach( DataRow row in rows )
				{
					curFilePath = ( string ) row[ "FilePath" ];

					// Select returned arrays, so rows removed here don't disturb the loop. Files
					// that are missing are removed; files whose size differs are added again.
					if ( !File.Exists( curFilePath ) )
					{
						this.RemoveItemFromFolderWatcher( curFilePath );
					}
					else if ( this.IsEqualFileAndData( curFilePath ) == false )
					{
						this._MainWnd.AddMediaFile( curFilePath );
						this.RefreshContentsView( curFilePath );
					}
				}
			}
		}

		/// <summary>
		/// Lists only the folder's top-level files. Any exception, such as a vanished folder, is
		/// logged and ends the pass for that folder.
		/// </summary>
		private void CheckForSync_FoldertoDB( string folderPath )
		{
			try
			{
				string[] fileList = Directory.GetFiles( folderPath );
				foreach( string curFilepath in fileList )
				{
					if ( this.IsEqualFileAndData( curFilepath ) == false )
					{
						this._MainWnd.AddMediaFile( curFilepath );
						this.RefreshContentsView( curFilepath );
					}
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( e );
			}
		}

		/// <summary>
		/// True only when the file's type has a table, Rows.Find locates a row by primary key using
		/// this path, and that row's FileSize equals the file length. Length throws for a missing
		/// file, so one caller checks File.Exists first and the other catches.
		/// </summary>
		private bool IsEqualFileAndData( string filePath )
		{
			if ( string.IsNullOrEmpty( filePath ) )
			{
				return false;
			}
			var fileInfo = new FileInfo( filePath );
			DataTable table = this.GetProfitTable( filePath );

			if ( table == null )
			{
				return false;
			}
			DataRow row = table.Rows.Find( filePath );

			if ( fileInfo == null || row == null )
			{
				return false;
			}

			if ( fileInfo.Length == ( long ) row[ "FileSize" ] )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Music is fetched from DBManager on every call, while photo and video use the tables
		/// cached in the constructor; any other type gives null.
		/// </summary>
		private DataTable GetProfitTable( string filePath )
		{
			EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType( filePath );

			EMediaType extMainType = ( EMediaType ) ( ( ( int ) mediaType ) & 0xff000000 );
			switch( extMainType )
			{
				case EMediaType.Music:
					return DBManager.Instance.GetTable( DBManager._tableEnum.MusicTable );
				case EMediaType.Photo:
					return this._PhotoTable;
				case EMediaType.Video:
					return this._VideoTable;

				default:
					return null;
			}
		}

		//========================OnClosing Function=========================
		public void Close()
		{
			this.StopWatching();

			foreach( FileSystemWatcher fileWatcher in this._WatchingFolders )
			{
				fileWatcher.Changed -= new FileSystemEventHandler( FolderChangeEventHandler );
				fileWatcher.Created -= new FileSystemEventHandler( FolderAddEventHandler );
				fileWatcher.Deleted -= new FileSystemEventHandler( FolderDeleteEventHandler );
				fileWatcher.Renamed -= new RenamedEventHandler( FolderRenameEventHandler );
			}

			lock( this._FileCreateWatchingList )
				this._FileCreateWatchingList.Clear();
		}
	}
}
