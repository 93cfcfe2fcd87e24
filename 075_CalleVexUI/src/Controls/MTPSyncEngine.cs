/*
 * Syncs an MTP device, reached through an IDeviceConnection, with the local media library
 * (DBManager), using change logs kept in MTPSyncDB under a per-device partnership name. SyncStart
 * creates or reuses the partnership, lets the user pick playlists, and asks the device for content
 * lists; their callbacks write device change-log rows. The end of the Photo request starts
 * BackupAndSync on the dispatcher. That copies new device files into the working folder, imports
 * them, and then runs Sync, which applies device metadata updates and hands
 * MTPSyncDB.ProcessChangeLog the device callbacks defined here. Device work runs as FileJob_
 * objects, and most of them are made blocking by WaitFunc, which polls the IsJobDone flag set in
 * each job's JobEnd handler. SyncStart sets _connection and _partnershipName, and later steps read
 * both; _progressWnd is opened by Backup and closed at the end of Sync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Events;
using CalleVex.UI;
using FileService_ = CalleVex.Services.FileServiceImpl.FileService_;



namespace CalleVex.UI.Controls
{

  /// <summary>
  /// Holds one connection and one partnership at a time, so SyncStart must run before the members
  /// that read _connection or _partnershipName.
  /// </summary>
  public class MTPSyncEngine 
  {
    /// <summary>
    /// Partnership key with '-' replaced by '_'. SyncStart reads it from the device; on a first
    /// sync MakeParnership replaces it with a new GUID in the same form.
    /// </summary>
    private string _partnershipName = "";
    private IDeviceConnection _connection;

    private MediaFileManager _mediaFileMgr;
    /// <summary>
    /// Set by PopupProgressWindow. Progress events are dropped while it is null, but Sync uses it
    /// without a check.
    /// </summary>
    private MTPSyncProgressWindow _progressWnd;

    /// <summary>
    /// Raised by Backup while device files are copied to the local folder.
    /// </summary>
    public event EventHandler<ProgressEventArgs> BackupProgressChanged;
    /// <summary>
    /// Raised by Sync and CopyToDeviceFunc while the change log is applied to the device.
    /// </summary>
    public event EventHandler<ProgressEventArgs> SyncProgressChanged;

    public List<string> _puoidList = new List<string>();
    
    /// <summary>
    /// Routes both progress events to the same handler, so every raised update reaches the progress
    /// window if one is open.
    /// </summary>
    public MTPSyncEngine()
    {
      _mediaFileMgr = new MediaFileManager();
      BackupProgressChanged += new EventHandler<ProgressEventArgs>(MTPSyncEngine_ProgressChanged);
      SyncProgressChanged += new EventHandler<ProgressEventArgs>(MTPSyncEngine_ProgressChanged);
    }

    void MTPSyncEngine_ProgressChanged(object sender, ProgressEventArgs e)
    {
      // Progress can be raised before Backup opens the window, so a null window just skips the
      // update.
      if (_progressWnd != null)
      {
        _progressWnd.Progress(e.Current, e.Total, e.CountDisplay, e.FileName);
      }
    }

    protected virtual void OnBackupProgressChanged(ProgressEventArgs e)
    {
      // The handler is copied to a local first, so a subscriber removed between the null check and
      // the call cannot cause a null dereference.
      EventHandler<ProgressEventArgs> handler = BackupProgressChanged;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSyncProgressChanged(ProgressEventArgs e)
    {
      EventHandler<ProgressEventArgs> handler = SyncProgressChanged;

      if (handler != null)
      {
        handler(this, e);
      }
    }


    /// <summary>
    /// Shows the playlist selection window. Returns whether the user started the sync; the chosen
    /// items come back through playListsForSync, which is handed by ref to the window's
    /// constructor.
    /// </summary>
    private bool PopupSyncWindow(List<int> playListsAlready, ref List<MTPSyncMainWindow.PlayListItem> playListsForSync)
    {

      MTPSyncMainWindow window = new MTPSyncMainWindow(_connection, ref playListsForSync);

      
      // Null on a first sync, when nothing is synced yet; otherwise these IDs are marked in the
      // window as already synced.
      if( playListsAlready != null)
      {
        foreach(int id in playListsAlready)
        {
          window.AddAlreadyPlayList(id);
        }
      }
      

      SubFrame subframe = new MessageBoxFrame(window, "");
      window.SubFrameInstance = subframe;      
      window.Width = 576;
      window.Height = 650;
      subframe.WidgetStartupRect = new Rect(100, 100, window.Width, window.Height);

      // Popped up with true, unlike the progress window, and IsStartSync is read right after this
      // call.
      WidgetEventAgent.PopupSubFrame(this, subframe, true);

      return window.IsStartSync;
    }


    /// <summary>
    /// Opened with false and left open while Backup and Sync report into it; Sync closes it when it
    /// ends.
    /// </summary>
    private void PopupProgressWindow()
    {
      _progressWnd = new MTPSyncProgressWindow();
      SubFrame subFrame = new MessageBoxFrame(_progressWnd, "");
      _progressWnd.SubFrameInstance = subFrame;
      _progressWnd.Width = 486;
      _progressWnd.Height = 258;
      subFrame.WidgetStartupRect = new Rect(100, 100, _progressWnd.Width, _progressWnd.Height);

      WidgetEventAgent.PopupSubFrame(this, subFrame, false);

    }

    private void CloseProgressWindow()
    {
      // Closing is skipped when the window was never opened.
      if (_progressWnd != null)
      {
        _progressWnd.Close();
      }
    }

    /// <summary>
    /// Entry point. On a first sync it registers a partnership and the chosen playlists; otherwise
    /// it reconciles the selection when not auto-syncing. Either way it ends by requesting device
    /// content lists, whose completion drives the backup and sync.
    /// </summary>
    public void SyncStart(IDeviceConnection connection, bool isAutoSync)
    {
      _connection = connection;
      _partnershipName = FileService_.GetPartnershipName(connection);
      // Normalized the same way as MakeParnership, so HasPartnership compares names in one form.
      _partnershipName = _partnershipName.Replace('-', '_');

      List<MTPSyncMainWindow.PlayListItem> playListsForSync = new List<MTPSyncMainWindow.PlayListItem>();

      // No partnership yet means a first sync. If the user cancels the window, nothing is written
      // to the device or the databases.
      if (!MTPSyncDB.Instance.HasPartnership(_partnershipName))
      {
        if (PopupSyncWindow(null, ref playListsForSync) == false)
        {
          return;
        }

        // 파트너쉽 관리 정보 저장
        MakeParnership(connection);

        // UI에서 체크된 항목 위주로 작업
        foreach (MTPSyncMainWindow.PlayListItem item in playListsForSync)
        {
          // These run after MakeParnership, because AddPlayListToSyncTarget files rows under the
          // new _partnershipName.
          if (item.IsChecked == true)
          {
            AddPlayListToSyncTarget(item);
          }
        }

        // 기본 플레이리스트 생성 노래, 사진
        AddPlayList(MTPSyncDB.SyncContentType.Music, _connection.Parent.ModelName, MTPSyncDB.PlayListType.SelectMusicDefault);
        // Two default playlists, both titled with the device model name, one for music and one for
        // photo. They later receive the files imported from the device.
        AddPlayList(MTPSyncDB.SyncContentType.Photo, _connection.Parent.ModelName, MTPSyncDB.PlayListType.SelectPhotoDefault);

        // Music is requested first and Photo second. Only the Photo job gets a JobEnd handler, and
        // that handler starts BackupAndSync.
        GetDeviceChangeLog(connection, true, MTPSyncDB.SyncContentType.Music);
        GetDeviceChangeLog(connection, true, MTPSyncDB.SyncContentType.Photo);
      }
      else
      {
        // An automatic call skips the window and keeps the stored playlist selection.
        if (!isAutoSync)    // 자동 호출인 경우 팝업 없이 처리
        {
          List<int> playListsAlready = new List<int>();
          MTPSyncDB.Instance.GetPlayLists(_partnershipName, ref playListsAlready);

          if (playListsAlready.Count == 0)
          {
            Trace.WriteLine("OK");
          }

          // After the loop, playListsAlready holds only IDs that were synced before but are now
          // unchecked. Example: already {4,7} and checked {7,9} gives 9 added, 7 kept, 4 deleted.
          if (PopupSyncWindow(playListsAlready, ref playListsForSync))
          {
            foreach (MTPSyncMainWindow.PlayListItem item in playListsForSync)
            {
              if (item.IsChecked == true)
              {
                if (!playListsAlready.Contains(item.Id))
                {
                  // 원래 기기의 SyncTarget에서 id 정보 업데이트
                  AddPlayListToSyncTarget(item);
                }
                else
                {
                  playListsAlready.Remove(item.Id);
                }
              }
            }

            foreach (int playListID in playListsAlready)
            {
              DeletePlayListFromSyncTarget(playListID);
            }
          }
          else
          {
            return;
          }
        }

        // Incremental sync uses the acquired and updated lists instead of the full content list.
        GetDeviceChangeLog(connection, false, MTPSyncDB.SyncContentType.Music);
        GetDeviceChangeLog(connection, false, MTPSyncDB.SyncContentType.Photo);        
      }

    }
    
    /// <summary>
    /// Creates a local playlist in DBManager and registers it for this partnership. The NID is
    /// found again by content type and title after the insert, and that NID becomes the playlist ID
    /// in MTPSyncDB.
    /// </summary>
    public void AddPlayList(MTPSyncDB.SyncContentType contentType, string playListName, MTPSyncDB.PlayListType playListType)
    {
      var playListProperty = new PlayListProperty();

      EContentsType contentsType;
      if (contentType == MTPSyncDB.SyncContentType.Music)
      {
        contentsType = EContentsType.Music;
        playListProperty.ContentsType = Convert.ToInt32(EContentsType.Music);
      }
      else
      {
        contentsType = EContentsType.Photo;
        playListProperty.ContentsType = Convert.ToInt32(EContentsType.Photo);
      }

      playListProperty.Title = playListName;
      playListProperty.DateAdded = DateTime.Now.ToString();
      playListProperty.PlayListType = 3;

      DBManager.Instance.AddPlayList(playListProperty);
      long nid = DBManager.Instance.GetPlaylistNID(contentsType, playListName);
      MTPSyncDB.Instance.InsertPlayList(_partnershipName, (int)nid, playListName, playListType);
    }

    /// <summary>
    /// Registers a local music playlist for this partnership. It also logs every current track as
    /// New, so the next change-log pass copies those tracks to the device.
    /// </summary>
    public void AddPlayListToSyncTarget(MTPSyncMainWindow.PlayListItem item)
    {
      MTPSyncDB.Instance.InsertPlayList(_partnershipName, item.Id, item.Name, MTPSyncDB.PlayListType.SelectMusic);

      // 최초 해당 장치의 플레이 리스트 싱크 대상으로 추가시 자료가 없으므로 ChangeLog 정비
      DataTable tb = DBManager.Instance.GetPlayListItemsTable(item.Id, DBManager._tableEnum.TableMusic, item.Name);
      foreach (DataRow dr in tb.Rows)
      {
        // NID values come back as table cells and are parsed. A non-numeric cell throws
        // FormatException.
        int nid = int.Parse(dr["NID"].ToString());
        MTPSyncDB.Instance.InsertLocalChangeLog(item.Id, nid, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.New);        
      }
    }

    private void CreatePlayList_JobEnd(object sender, JobEndEventArgs e)
    {

    }

    /// <summary>
    /// Logs every track of the playlist as a Delete, removes the playlist from the partnership, and
    /// then deletes the playlist of the same name on the device, waiting for that job.
    /// </summary>
    public void DeletePlayListFromSyncTarget(int playListID)
    {
      // The name is read first, because the DeletePlayList call below removes this playlist from
      // the partnership.
      string playListName = MTPSyncDB.Instance.GetPlayListName(_partnershipName, playListID);
      DataTable tb = DBManager.Instance.GetPlayListItemsTable(playListID, DBManager._tableEnum.TableMusic, playListName);
      foreach (DataRow dr in tb.Rows)
      {
        int nid = int.Parse(dr["NID"].ToString());        
        MTPSyncDB.Instance.InsertLocalChangeLog(playListID, nid, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Delete);        
      }

      MTPSyncDB.Instance.DeletePlayList(_partnershipName, playListID, MTPSyncDB.PlayListType.SelectMusic);

      // 마지막으로 장치의 재생목록을 삭제함

      FileJob_ fileJob = new FileJob_();

      // WaitFunc polls this flag, so the device deletion finishes before the method returns.
      fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };

      FileService_.DeletePlayList(_connection, fileJob, playListName);

      WaitFunc(fileJob);      
    }

    /// <summary>
    /// Backup runs the whole chain: it copies new items and then calls Sync itself.
    /// </summary>
    public void BackupAndSync()
    {
      Backup();
    }

    /// <summary>
    /// Appends to items one NewItem per device change-log row of the given type (New or Update).
    /// Each row's metadata is fetched from the device one job at a time. The playlist ID is the
    /// device playlist recorded for this content type.
    /// </summary>
    private void MakeItemList(MTPSyncDB.SyncContentType contentType, MTPSyncDB.ChangeLogType changeLogType, ref List<NewItem> items)
    {
      List<MTPSyncDB.DeviceItem> lstItem = new List<MTPSyncDB.DeviceItem>();
      int playListID = MTPSyncDB.Instance.GetDevicePlayList(_partnershipName, contentType);

      if (changeLogType == MTPSyncDB.ChangeLogType.New)
      {
        MTPSyncDB.Instance.GetDeviceNewItems(_partnershipName, contentType, ref lstItem);
      }
      else
      {
        MTPSyncDB.Instance.GetDeviceUpdateItems(_partnershipName, contentType, ref lstItem);
      }

      foreach (var item in lstItem)
      {
        // Handlers read these by position: 0 playlist ID, 1 log ID, 2 content type, 3 device ID, 4
        // output list.
        FileJob_ fileJob = new FileJob_() 
        { 
          ParameterList = { playListID, item.LogID, contentType, item.DevID, items }
        };
        
        // Runs once for each item the device reports. Description and user rating are read from
        // IContentInfo, and a FileInfo that is not an IContentInfo gives a null content here.
        fileJob.SyncListed += (innerObj, innerEvent) => 
        {
          FileJob_ parentFileJob = innerObj as FileJob_;
          int playListID2 = (int)parentFileJob.ParameterList[0];
          int logID = (int)parentFileJob.ParameterList[1];
          int contentType2 = (int)parentFileJob.ParameterList[2];
          string devID = (string)parentFileJob.ParameterList[3];
          List<NewItem> items2 = (List<NewItem>)parentFileJob.ParameterList[4];

          DevFileServiceLib.IContentInfo content = innerEvent.FileInfo as DevFileServiceLib.IContentInfo;
          string desc = content.Description;
          int userRating = (int)content.UserRating;

          NewItem newItem = new NewItem(playListID, logID, contentType2, innerEvent.FileInfo.fullPath, innerEvent.FileInfo.name, devID, desc, userRating);
          items2.Add(newItem);
        };

         // Marking the job done is what lets WaitFunc below return.
         fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };
        FileService_.GetSyncContentInfo(_connection, item.DevID, fileJob);

        // Waiting per row keeps device requests one at a time, and items ends up in the same order
        // as lstItem.
        WaitFunc(fileJob);
      }
    }

    /// <summary>
    /// Opens the progress window, gathers New change-log items for music and then photo, and hands
    /// them to ProcessNewItems, which ends with Sync.
    /// </summary>
    bool Backup()
    {
      PopupProgressWindow();

      List<NewItem> newItems = new List<NewItem>();

      MakeItemList(MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.New, ref newItems);
      MakeItemList(MTPSyncDB.SyncContentType.Photo, MTPSyncDB.ChangeLogType.New, ref newItems);

      ProcessNewItems(newItems);
      return true;
    }

    /// <summary>
    /// Copies each new device file into WorkingFolder\Music\&lt;model&gt;, imports it into the
    /// music or photo table and its playlist, and deletes its device change-log row. It calls Sync
    /// when done, including when the list is empty.
    /// </summary>
    private void ProcessNewItems(List<NewItem> newItems)
    {
      string targetPath = RegistryManager.WorkingFolder + "\\Music\\" + _connection.Parent.ModelName;

      if (!Directory.Exists(targetPath))
      {
        Directory.CreateDirectory(targetPath);
      }

      // With nothing to copy, the sync phase still runs, so device updates and local changes are
      // applied anyway.
      if (newItems.Count == 0)
      {
        Sync();
        return;
      }

      int current = 0;
      // Each item gets 100 progress units. With 3 items, total is 300 and the first report shows
      // "1/3".
      int total = newItems.Count * 100;
      OnBackupProgressChanged(new ProgressEventArgs(current, total, "1/" + newItems.Count.ToString(), ""));

      foreach (NewItem item in newItems)
      {
        // A device path that cannot be resolved is skipped without a log change, so its row is
        // offered again on the next sync.
        IFileSystemObject_ dest = FileService_.GetFileSystemObject(_connection, item.FullPath);

        if (dest != null)
        {
          IFolder_ f = (IFolder_)FileService_.GetFileSystemObject(null, targetPath);

          IFileJob_ fileJob = new FileJob_();
          
          // The job is passed by ref and may be replaced, so the handlers are attached after
          // CopyTo, on the job it leaves behind.
          dest.CopyTo(f, ref fileJob);
          
          fileJob.ProgressChanged += (innerObj, innerEvent) => 
                                      { 
                                        FileJob_ item2 = innerObj as FileJob_;
                                        string fileName = item2.ParameterList[1] as string;
                                        // The item's position adds whole hundreds. The second of
                                        // three items at 40% gives current = 1*100 + 40 = 140 of
                                        // 300, shown as "2/3".
                                        double d = (innerEvent.JobInfo.Current / innerEvent.JobInfo.Max) * 100;
                                        current = newItems.IndexOf(item) * 100 + (int)d;
                                        OnBackupProgressChanged(new ProgressEventArgs(current, total, (newItems.IndexOf(item) + 1).ToString() + "/" + newItems.Count.ToString(), fileName));    
                                      };

          // MusicInfo와 PhotoInfo는 경로, 타입 정도만 사용하므로 item.Name과 item.ContentType로 수집해도 무방하다.
          ((FileJob_)fileJob).ParameterList.Add(item.Name);
          ((FileJob_)fileJob).ParameterList.Add(item.ContentType);

          // 로컬의 플레이리스트 id와 아이템은 MakeItemList에서 획득했음
          ((FileJob_)fileJob).ParameterList.Add(item.PlayListID);
          ((FileJob_)fileJob).ParameterList.Add(item.LogID);
          ((FileJob_)fileJob).ParameterList.Add(item.Desc);
          ((FileJob_)fileJob).ParameterList.Add(item.UserRating);
          ((FileJob_)fileJob).ParameterList.Add((newItems.IndexOf(item) + 1));
                    
          // Reads back the values added above from index 1 on: name, content type, playlist ID,
          // log ID, description, rating, 1-based position. Index 0 is therefore expected to be
          // filled before those adds.
          fileJob.JobEnd += (innerObj, innerEvent) => 
                                { 
                                   string fileName = ((FileJob_)innerObj).ParameterList[1] as string;
                                   int chContentType = (int)((FileJob_)innerObj).ParameterList[2];
                                   int playListID = (int)((FileJob_)innerObj).ParameterList[3];
                                   int logID = (int)((FileJob_)innerObj).ParameterList[4];
                                   string desc = ((FileJob_)innerObj).ParameterList[5] as string;
                                   int userRating = (int)((FileJob_)innerObj).ParameterList[6];
                                   int count = (int)((FileJob_)innerObj).ParameterList[7];
                                   
                                   OnBackupProgressChanged(new ProgressEventArgs(current, total, count.ToString() + "/" + newItems.Count.ToString(), fileName));    
                                   // The saved file is expected under the device file name inside
                                   // targetPath.
                                   string savePath = targetPath + "\\" + fileName;
                                   long nid = 0;
                                   if (chContentType == (int)MTPSyncDB.SyncContentType.Music)
                                   {               
                                     MusicInfo musicInfo = new MusicInfo(savePath);
                                     if (_mediaFileMgr.GetMusicInfo(ref musicInfo) == true)
                                     {
                                       // The device rating is converted to the 0–5 local scale
                                       // before the track is stored.
                                       musicInfo.Rating = GetLocalRating(userRating);
                                       DBManager.Instance.AddMusic(musicInfo, true);
                                       DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic);                              
                                     }
                                     // The NID is looked up by path even if reading the tags
                                     // failed, so the playlist and log steps below still run.
                                     nid = DBManager.Instance.GetNID(savePath, DBManager._tableEnum.TableMusic);
                                   }
                                   else if (chContentType == (int)MTPSyncDB.SyncContentType.Photo)
                                   {
                                     PhotoInfo photoInfo = new PhotoInfo(savePath);
                                     if (_mediaFileMgr.GetPhotoInfo(ref photoInfo) == true)
                                     {
                                       DBManager.Instance.AddPhoto(photoInfo, true);
                                       DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePhoto);             
                                     }
                                     nid = DBManager.Instance.GetNID(savePath, DBManager._tableEnum.TablePhoto);

                                     // Device keywords are ';'-separated and are stored
                                     // comma-separated. An empty description adds no keyword.
                                     string keywordString = desc.Replace(';', ',');
                                     if (keywordString != "")
                                     {
                                       DBManager.Instance.AddFileKeyword(nid, keywordString, EContentsType.Photo);
                                     }
                                   }
                                   else
                                   {
                                     // Only Music and Photo are handled. Any other type throws
                                     // inside the job's end handler, before the job is marked
                                     // done.
                                     throw new InvalidDataException("MTPSyncDB.SyncContentType is not supported (ProcessNewItems)");
                                   }

                                   DBManager.Instance.AddPlayListItem(playListID, nid, true);
                                   DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePlayListProperty);

                                   // Removing the device change-log row keeps the file from being
                                   // imported again. The job is flagged done only after all
                                   // database work, so WaitFunc returns after it.
                                   MTPSyncDB.Instance.DeleteDeviceChangeLog(_partnershipName, logID);

                                   ((FileJob_)innerObj).IsJobDone = true; 
                                  };

          // Started only after every handler and parameter is attached, so no event arrives before
          // its handler exists.
          fileJob.Begin();
          WaitFunc(fileJob);          
        }
      }

      // Sync runs after every copy has been waited for.
      Sync();
    }

    /// <summary>
    /// Blocks until the job's IsJobDone flag is set, for at most 1000 checks of about 100 ms each.
    /// Returns true when the flag is seen, false when the limit runs out.
    /// </summary>
    bool WaitFunc(IFileJob_ fileJob)
    {
      for (int i=0; i<1000; i++)
      {
        if (((FileJob_)fileJob).IsJobDone == true)
        {
          // After the flag is seen, the loop sleeps once more for 100 ms before returning.
          System.Threading.Thread.Sleep(100);
          return true;
        }
        else
        {
          // The 100 ms sleep is queued on the dispatcher at ApplicationIdle priority, so the
          // dispatcher can handle other pending work while the loop waits.
          Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle,
                 new Action(delegate()
                 {
                   System.Threading.Thread.Sleep(100);
                 }
             )
           );
        }
      }

      return false;
    }

    /// <summary>
    /// Adds a track to a device playlist. The device path is built from the local file name alone:
    /// C:\Music\a.mp3 becomes mtp:\Music\a.mp3, the folder CopyToDeviceFunc copies into. A path
    /// with no '\' is used whole.
    /// </summary>
    public bool AddItemToPlayListFunc(string filePath, string playListName)
    {
      string fileName = filePath.Substring(filePath.LastIndexOf('\\') + 1);
      string destPath = @"mtp:\Music\" + fileName;


      FileJob_ fileJob = new FileJob_();

      fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };

      FileService_.AddPlayListItem(_connection, fileJob, playListName, destPath);

      WaitFunc(fileJob);

      return true;
    }

    /// <summary>
    /// Builds the device path the same way as AddItemToPlayListFunc and waits for the removal job.
    /// </summary>
    public bool DeleteItemFromPlayList(string filePath, string playListName)
    {
      string fileName = filePath.Substring(filePath.LastIndexOf('\\') + 1);
      string destPath = @"mtp:\Music\" + fileName;


      FileJob_ fileJob = new FileJob_();

      fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };

      FileService_.DeletePlayListItem(_connection, fileJob, playListName, destPath);

      WaitFunc(fileJob);

      return true;
    }


    /// <summary>
    /// Change-log callback. Copies one local file into mtp:\Music, waits for the job, and returns
    /// the device PUOID of the new file. obj must be an MTPSyncDB.LocalItem.
    /// </summary>
    public string CopyToDeviceFunc(object obj)
    {
      string destPath = @"mtp:\Music";
      MTPSyncDB.LocalItem item = obj as MTPSyncDB.LocalItem;

      string fileName = item.FilePath.Substring(item.FilePath.LastIndexOf('\\') + 1);
      IFileSystemObject_ target = FileService_.GetFileSystemObject(null, item.FilePath);
      IFolder_ folder = (IFolder_)FileService_.GetFileSystemObject(_connection, destPath);

      IFileJob_ fileJob = new FileJob_();

      target.CopyTo(folder, ref fileJob);

      int current = 0;
      // item.Current is 1-based. With Total 5 and Current 2 at 50%, progress is (2-1)*100 + 50 =
      // 150 of 500, shown as "2/5".
      int total = item.Total * 100;
      fileJob.ProgressChanged += (innerObj, innerEvent) =>
      {
        double d = (innerEvent.JobInfo.Current / innerEvent.JobInfo.Max) * 100;
        current = (item.Current - 1) * 100 + (int)d;
        OnSyncProgressChanged(new ProgressEventArgs(current, total, item.Current.ToString() + "/" + item.Total.ToString(), fileName));
      };

      fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };

      fileJob.Begin();
      WaitFunc(fileJob);

      string puoid = "";
      string file2 = "";
      file2 = folder.FullPath + "\\" + fileName;

      // The PUOID is looked up from the folder path plus the original file name.
      puoid = FileService_.GetPUOID(_connection, file2);

      return puoid;
    }

    /// <summary>
    /// Change-log callback. Finds the device path of the object whose ID is passed in obj and
    /// starts its deletion. The deletion job is not waited for, and the method returns the empty
    /// devID set at the top.
    /// </summary>
    public string DeleteFromDeviceFunc(object obj)
    {
      string devID = "";

      string _devID = obj as string;

      FileJob_ fileJob = new FileJob_();

      string fullPath = "";
      // fullPath stays "" unless the device reports the object.
      fileJob.SyncListed += (innerObj, innerEvent) => { fullPath = innerEvent.FileInfo.fullPath; };
      fileJob.JobEnd += (innerObj, innerEvent) => { ((FileJob_)innerObj).IsJobDone = true; };

      FileService_.GetSyncContentInfo(_connection, _devID, fileJob);
      WaitFunc(fileJob);

      // Only traced; the method goes on and looks up the empty path.
      if (fullPath == "")
      {
        Trace.WriteLine("No - SyncListed event not occurred!!");
      }

      IFileSystemObject_ fileSystemObj = FileService_.GetFileSystemObject(_connection, fullPath);

      if (fileSystemObj != null)
      {
        IFileJob_ fileJob2 = new FileJob_();

        fileSystemObj.Delete(ref fileJob2);

        fileJob2.Begin();
      }

      return devID;
    }


    /// <summary>
    /// Change-log callback that returns the device's playlists as the single string from
    /// FileService_.GetPlayLists; obj is not read.
    /// </summary>
    public string GetDevicePlayListsFunc(object obj)
    {
      string strPlayLists = "";

      strPlayLists = FileService_.GetPlayLists(_connection);


      return strPlayLists;
    }

    public bool CreateDevicePlayList(int playListID, string playListName)
    {
      string filePath = "";
      bool first = true;

      // 이제 로컬 플레이 리스트의 내용을 획득함

      DataTable tb = DBManager.Instance.GetPlayListItemsTable(playListID, DBManager._tableEnum.TableMusic, playListName);
      foreach (DataRow dr in tb.Rows)
      {
        if (first == false)
        {
          filePath += "|";
        }

        int musicNID = int.Parse(dr["NID"].ToString());
        string value = DBManager.Instance.GetFilePath(musicNID, EContentsType.Music);
        string fileName = value.Substring(value.LastIndexOf('\\') + 1);

        filePath += @"mtp:\Music\" + fileName;
        first = false;
      }

      // 장치에 플레이리스트 생성

      FileJob_ fileJob = new FileJob_();
      // The end handler does nothing, and this job is not passed to WaitFunc.
      fileJob.JobEnd += CreateDevicePlayList_JobEnd;

      FileService_.CreatePlayList(_connection, fileJob, playListName, filePath);

      return true;
    }

    private void CreateDevicePlayList_JobEnd(object sender, JobEndEventArgs e)
    {

    }

    /// <summary>
    /// Starts the device playlist deletion and returns true without waiting for the job.
    /// </summary>
    public bool DeleteDevicePlayList(string playListName)
    {

      FileJob_ fileJob = new FileJob_();

      fileJob.JobEnd += CreateDevicePlayList_JobEnd;

      FileService_.DeletePlayList(_connection, fileJob, playListName);
      return true;
    }

    /// <summary>
    /// Change-log callback for local updates. It does no work and always reports success.
    /// </summary>
    private bool ProcessLocalUpdateItems(int locID, int contentType, string devID)
    {
      return true;
    }

    /// <summary>
    /// Applies device metadata changes to files already imported. The device ID is mapped to the
    /// local path, then photos get their keywords and music gets its rating on the local scale.
    /// </summary>
    private void ProcessDeviceUpdateItems(List<NewItem> updateItems)
    {
      foreach (NewItem item in updateItems)
      {
        string srcPath = "";
        // srcPath is filled by ref from the partnership's device-to-local mapping.
        MTPSyncDB.Instance.GetLocalByDevice(_partnershipName, (MTPSyncDB.SyncContentType)item.ContentType, item.DevID, ref srcPath);

        if (item.ContentType == (int)MTPSyncDB.SyncContentType.Photo)
        {
          long nid = DBManager.Instance.GetNID(srcPath, DBManager._tableEnum.TablePhoto);
          string keywordString = item.Desc.Replace(';', ',');
          DBManager.Instance.AddFileKeyword(nid, keywordString, EContentsType.Photo);
        }
        else
        {
          long nid = DBManager.Instance.GetNID(srcPath, DBManager._tableEnum.TableMusic);
          int userRating = GetLocalRating(item.UserRating);
          DBManager.Instance.UpdateRating(srcPath, userRating, DBManager._tableEnum.TableMusic);
        }
        
      }
    }

    /// <summary>
    /// Second phase after Backup. Needs _progressWnd already open, because it switches the window's
    /// operation and closes it at the end.
    /// </summary>
    private bool Sync()
    {
      _progressWnd.SetOperation(MTPSyncProgressWindow.Operation.Sync);

      // Runs before the Update items are gathered, so MakeItemList reads the adjusted change log.
      MTPSyncDB.Instance.AdjustChangeLog(_partnershipName);

      List<NewItem> updateItems = new List<NewItem>();
      MakeItemList(MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Update, ref updateItems);
      MakeItemList(MTPSyncDB.SyncContentType.Photo, MTPSyncDB.ChangeLogType.Update, ref updateItems);

      ProcessDeviceUpdateItems(updateItems);

      // MTPSyncDB drives the rest. It calls back for progress, device copy and delete, local
      // updates, and device playlist and playlist-item edits.
      MTPSyncDB.Instance.ProcessChangeLog(
                                      _partnershipName, 
                                      (Func<int, int, string, string, bool>)((current, total, countDisplay, fileName) =>
                                      {
                                        OnSyncProgressChanged(new ProgressEventArgs(current, total, countDisplay, fileName));
                                        return true;
                                      }), 
                                      CopyToDeviceFunc, 
                                      DeleteFromDeviceFunc,
                                      ProcessLocalUpdateItems,
                                      GetDevicePlayListsFunc,
                                      CreateDevicePlayList,
                                      DeleteDevicePlayList,
                                      AddItemToPlayListFunc,
                                      DeleteItemFromPlayList);

      // Queued with BeginInvoke, so the window closes on the dispatcher after the current work
      // returns.
      Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                          _progressWnd.Close();
                        }
                      )
      );

      return true;
    }

    /// <summary>
    /// Starts a new partnership under a fresh GUID, with '-' turned into '_'. The name is written
    /// to the device, so later SyncStart calls read it back, and it is registered in MTPSyncDB.
    /// </summary>
    public void MakeParnership(IDeviceConnection connection)
    {
      Guid g = Guid.NewGuid();
      _partnershipName = g.ToString();
      _partnershipName = _partnershipName.Replace('-', '_');

      FileService_.SetPartnershipName(connection, _partnershipName);
      
      MTPSyncDB.Instance.MakePartnership(_partnershipName);      
    }

    /// <summary>
    /// Maps device ratings 0, 1, 25, 50, 75 and 99 to 0–5. Any other value, such as 60, gives 0.
    /// </summary>
    private int GetLocalRating(int devRating)
    {
      int localRating = 0;

      if (devRating == 0)
      {
        localRating = 0;
      }
      else if (devRating == 1)
      {
        localRating = 1;
      }
      else if (devRating == 25)
      {
        localRating = 2;
      }
      else if (devRating == 50)
      {
        localRating = 3;
      }
      else if (devRating == 75)
      {
        localRating = 4;
      }
      else if (devRating == 99)
      {
        localRating = 5;
      }

      return localRating;
    }

    /// <summary>
    /// Fills the device change log for one content type. A first sync lists all content as New;
    /// later syncs list acquired content as New. Only a Photo request continues the chain when its
    /// job ends.
    /// </summary>
    public void GetDeviceChangeLog(IDeviceConnection connection, bool isFirstSync, MTPSyncDB.SyncContentType contentType)
    {
      // The content type goes in at index 0, where every SyncListed, SyncAcquired and JobEnd
      // handler here reads it.
      FileJob_ fileJob = new FileJob_() { ParameterList = { contentType }};

      if (isFirstSync)
      {
        fileJob.SyncListed += new EventHandler<SyncListedEventArgs>(fileJob_ContentSyncListed);
        if (contentType == MTPSyncDB.SyncContentType.Photo)
        {
          fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_ContentJobEnd);
        }
        
        DevFileServiceLib.ContentType chContentType = (contentType == MTPSyncDB.SyncContentType.Music) ? DevFileServiceLib.ContentType.Content_Music : DevFileServiceLib.ContentType.Content_Photo;
        FileService_.RequestSyncContentList(connection, fileJob, chContentType);
      }
      else
      {
        fileJob.SyncAcquired += new EventHandler<SyncAcquiredEventArgs>(fileJob_AcquiredSyncListed);
        if (contentType == MTPSyncDB.SyncContentType.Photo)
        {
          fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_AcquiredJobEnd);
        }

        DevFileServiceLib.ContentType chContentType = (contentType == MTPSyncDB.SyncContentType.Music) ? DevFileServiceLib.ContentType.Content_Music : DevFileServiceLib.ContentType.Content_Photo;
        FileService_.RequestSyncAcquiredList(connection, fileJob, chContentType);
      }
    }

    /// <summary>
    /// Each device object reported during a first sync is logged as New by its PUOID. Entries that
    /// are not IContentInfo are ignored.
    /// </summary>
    void fileJob_ContentSyncListed(object sender, SyncListedEventArgs e)
    {
      DevFileServiceLib.IContentInfo content = e.FileInfo as DevFileServiceLib.IContentInfo;
      if (content != null)
      {
        FileJob_ parentFileJob = sender as FileJob_;
        MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)parentFileJob.ParameterList[0];
        
        MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, content.PUOID, contentType, MTPSyncDB.ChangeLogType.New);
      }
    }

    /// <summary>
    /// Queued on the dispatcher, so the backup starts from there and not inside the job callback.
    /// </summary>
    void fileJob_ContentJobEnd(object sender, JobEndEventArgs e)
    {
      Application.Current.Dispatcher.BeginInvoke(
        new Action(() =>
        {
          BackupAndSync();
        }
         )
      );
    }


    /// <summary>
    /// Acquired objects are logged as New, like the first-sync listing.
    /// </summary>
    void fileJob_AcquiredSyncListed(object sender, SyncAcquiredEventArgs e)
    {
      DevFileServiceLib.IContentInfo content = e.FileInfo as DevFileServiceLib.IContentInfo;
      if (content != null)
      {
        FileJob_ parentFileJob = sender as FileJob_;
        MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)parentFileJob.ParameterList[0];
        MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, content.PUOID, contentType, MTPSyncDB.ChangeLogType.New);
      }
    }

    /// <summary>
    /// After the acquired list, requests the updated list for the content type of the finished job.
    /// Its entries are logged as Update, and its end starts BackupAndSync.
    /// </summary>
    void fileJob_AcquiredJobEnd(object sender, JobEndEventArgs e)
    {
      Application.Current.Dispatcher.BeginInvoke(
        new Action(() =>
        {
          FileJob_ fileJob = new FileJob_();

          // 새로운 동기화 정보
          fileJob.SyncListed += new EventHandler<SyncListedEventArgs>(fileJob_SyncUpdateListed);
          fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_UpdateJobEnd);

          // 메타정보 변경에 대한 정보
          FileJob_ parentFileJob = sender as FileJob_;
          MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)parentFileJob.ParameterList[0];
          fileJob.ParameterList.Add(contentType);
          DevFileServiceLib.ContentType chContentType = (contentType == MTPSyncDB.SyncContentType.Music) ? DevFileServiceLib.ContentType.Content_Music : DevFileServiceLib.ContentType.Content_Photo;
          // Uses the connection stored on the finished job rather than _connection.
          FileService_.RequestSyncUpdatedList(parentFileJob.SrcConnection, fileJob, chContentType);
        }
        )
      );
    }

    /// <summary>
    /// Updated device objects are logged as Update, which MakeItemList and ProcessDeviceUpdateItems
    /// read during Sync.
    /// </summary>
    void fileJob_SyncUpdateListed(object sender, SyncListedEventArgs e)
    {
      DevFileServiceLib.IContentInfo content = e.FileInfo as DevFileServiceLib.IContentInfo;
      if (content != null)
      {
        FileJob_ parentFileJob = sender as FileJob_;
        MTPSyncDB.SyncContentType contentType = (MTPSyncDB.SyncContentType)parentFileJob.ParameterList[0];
        MTPSyncDB.Instance.InsertDeviceChangeLog(_partnershipName, content.PUOID, contentType, MTPSyncDB.ChangeLogType.Update);
      }
    }

    /// <summary>
    /// Queued on the dispatcher like the first-sync path, so backup and sync start after the
    /// updated list has ended.
    /// </summary>
    void fileJob_UpdateJobEnd(object sender, JobEndEventArgs e)
    {
      Application.Current.Dispatcher.BeginInvoke(
              new Action(() =>
              {
                BackupAndSync();
              }
         )
      );
    }

    /// <summary>
    /// Device item data gathered by MakeItemList. It is used by ProcessNewItems for copying and by
    /// ProcessDeviceUpdateItems for metadata. ContentType holds the MTPSyncDB.SyncContentType value
    /// as an int.
    /// </summary>
    private class NewItem
    {
      public int PlayListID { get; private set; }
      public int LogID { get; private set; }
      public int ContentType { get; private set; }
      public string FullPath { get; private set; }
      public string Name { get; private set; } 
      public string DevID { get; private set; }
      public string Desc { get; private set; } 
      public int UserRating { get; private set; } 

      public NewItem(int playListID, int logID, int contentType, string fullPath, string name, string devID, string desc, int userRating)
      {
        PlayListID = playListID;
        LogID = logID;
        ContentType = contentType;
        FullPath = fullPath;
        Name = name;
        DevID = devID;
        Desc = desc;
        UserRating = userRating;
      }
    }

    /// <summary>
    /// Pairs a local ID with a local path.
    /// </summary>
    private class UpdateItemInfo
    {
      public int LocID { get; private set; }
      public string LocPath { get; private set; }

      public UpdateItemInfo(int locID, string locPath)
      {
        LocID = locID;
        LocPath = locPath;
      }
    }
  }
}
