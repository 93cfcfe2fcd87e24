/*
 * Keeps the widget's list of optical drives and the active disc in step with the burning library
 * and with device notifications. GetDriveList reads drives from the library and keeps those
 * holding an audio CD or passing IsNormal; they are stored in m_driveList and mirrored as
 * CDDeviceInfo rows in _CDDeviceList, which is the drive combo box's item source. RefreshDevice
 * routes connect, disconnect, insert and eject operations to handlers. Several of those handlers
 * put a colon-stripped letter in the shared Eventdrive field and start a thread that marshals its
 * work back to the dispatcher. Selecting a drive loads disc sizes and write speeds for the usage
 * gauge, and an eject clears them and removes file items that IsDiscFile matches to the ejected
 * drive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using RocketDivision.StarBurnX;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Services;
using CalleVex.UI.Dialogs;
using Drive = RocketDivision.StarBurnX.Drive;
using DriveInfo = RocketDivision.StarBurnX.DriveInfo;
using DriveSpeed = RocketDivision.StarBurnX.DriveSpeed;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using CalleVex.UI;
using CDBurnData;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Runtime.Serialization.Formatters.Binary;


namespace CalleVex.Widget.CDBurn
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Drive 정보를 얻어온다.
    /// </summary>
    /// <returns></returns>
    private List<Drive> GetDriveList()
    {
      // Each drive the library reports is kept if the Windows volume on its letter is an audio CD,
      // and otherwise only if IsNormal accepts it. On an exception the drives gathered so far are
      // returned, so a caller can get a partial or empty list.
      List<Drive> reList = new List<Drive>();
      try
      {

        // m_drivesBuff holds the collection as the library reports it now, so every caller runs
        // m_starBurn.Refresh before calling this.
        m_drivesBuff = m_starBurn.Drives;  //Get Drives Object

        foreach (Drive device in m_drivesBuff)
        {
          // The audio CD test comes first, so a drive holding an audio CD is kept without the
          // IsNormal test-write check.
          if (IsAudioDisc(device.DriveInfo.Letter))
            reList.Add(device);
          else
          {
            if (IsNormal(device))
            {
              reList.Add(device);
            }
          }
        }
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }

      return reList;
    }

    /// <summary>
    /// 드라이브 목록 초기설정
    /// </summary>
    private void InitDriveList()
    {
      try
      {
        // The result replaces m_driveList wholesale, whereas RefreshDriveList only adds or removes
        // a single entry.
        m_starBurn.Refresh();
        m_driveList = GetDriveList();
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }
    }
    /// <summary>
    /// StarBurn에서 현재의 드라이브 목록을 가져와서 m_driveList값을 조정(갱신)한다.
    /// </summary>
    private void RefreshDriveList(string _DriveLetter)
    {
      try
      {
        List<Drive> refreshDevices = new List<Drive>();
        m_starBurn.Refresh();
        refreshDevices = GetDriveList();

        // Only the drive counts are compared. One more drive than before adds the given letter if
        // no combo row has it yet, and one fewer removes that letter. Example: m_driveList holds E
        // and F, the refresh returns E, F and G, and the letter is G, so G is taken from the
        // refreshed list and appended.
        if (m_driveList.Count < refreshDevices.Count)
        {//Add device
          // The presence check looks at the combo rows in _CDDeviceList, not at m_driveList.
          if (!IsExistDrive(_DriveLetter))
          {
            Drive device = GetDriveInfo(refreshDevices, _DriveLetter);
            if (device != null)
            {
              m_driveList.Add(device);
            }
          }
        }
        else if (m_driveList.Count > refreshDevices.Count)
        {//device remove 
          // If the letter is not in m_driveList the index is -1 and nothing is removed, even
          // though the count dropped.
          int currentIndex = GetDriveIndex(m_driveList, _DriveLetter);
          if (currentIndex > -1)
            m_driveList.RemoveAt(currentIndex);
        }
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }
    }
    /// <summary>
    /// 드라이브 리스트에 현재의 드라이브 대비중의 인덱스를 가져온다.
    /// </summary>
    /// <param name="_driveList"></param>
    /// <param name="_driveLetter"></param>
    /// <returns></returns>
    private int GetDriveIndex(List<Drive> _driveList, string _driveLetter)
    {
      // Linear scan that returns the first position whose letter equals the given one with exact,
      // case-sensitive string equality, or -1. Null entries are skipped.
      int reVal = -1;
      for (int i = 0; i < _driveList.Count; i++)
      {
        Drive temp = _driveList[i];
        if (temp != null)
        {
          if (temp.DriveInfo.Letter.Equals(_driveLetter))
          {
            reVal = i;
            break;
          }
        }
      }
      return reVal;
    }
    private Drive GetDriveInfo(List<Drive> _driveList, string _driveLetter)
    {
      // Returns the first drive in the given list with that letter, or null when none matches.
      Drive reDriveInfo = null;

      foreach (Drive temp in _driveList)
      {
        if (temp.DriveInfo.Letter.Equals(_driveLetter))
        {
          reDriveInfo = temp;
          break;
        }
      }
      return reDriveInfo;
    }
    private bool IsExistDrive(string _driveLetter)
    {
      // AddDrive uses this to avoid adding a second combo row for a letter that already has one.
      bool reChk = false;
      foreach (CDDeviceInfo des in _CDDeviceList)
      {
        if (des.DriveName.Equals(_driveLetter))
        {
          reChk = true;
          break;
        }
      }
      return reChk;
    }

    /// <summary>
    /// 주어진 DiscInfo의 DiscType에 대한 문자열 명을 가져온다.
    /// </summary>
    /// <param name="_discInfo"></param>
    /// <returns></returns>
    private string GetDiscTypestring(DiscInfo _discInfo)
    {
      // Maps the numeric DiscType to a display label. Unknown codes and the no-disc code fall to
      // "No Disc".
      string reString = "No Disc";

      switch (_discInfo.DiscType)
      {
        case (int)DiscTypes.DISC_TYPE_CD_ROM:
          // Only the CD-ROM case also writes _mediumType; every other case leaves _mediumType as
          // it was.
          _mediumType = MediumType.CD_ROM;
          reString = "CD-ROM";
          break;
        case (int)DiscTypes.DISC_TYPE_CD_RW:
          reString = "CD-RW";
          break;
        case (int)DiscTypes.DISC_TYPE_CD_R:
          reString = "CD-R";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_ROM:
          reString = "DVD-ROM";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_R:
          reString = "DVD-R";
          break;
        // The three DVD-RW recording-mode codes all map to the same label.
        case (int)DiscTypes.DISC_TYPE_DVD_RW_JUMP:
          reString = "DVD-RW";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_RW_SEQUENTIAL:
          reString = "DVD-RW";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_RW_DISC_AT_ONCE:
          reString = "DVD-RW";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_PLUS_R:
          reString = "DVD+R";
          break;
        case (int)DiscTypes.DISC_TYPE_DVD_PLUS_RW:
          reString = "DVD+RW";
          break;
        default:
          reString = "No Disc";
          break;
      }
      return reString;
    }
    /// <summary>
    /// DiscInfo를 새롭게 갱신한다.
    /// </summary>
    /// <param name="_drive"></param>
    /// <returns></returns>
    private string RefreshDiscInfo(Drive _drive)
    {
      // The result starts as the NO_MEDIUM enum name, which is returned if the refresh throws.
      // GetDiscTypestring's own fallback is "No Disc", so an empty drive can be labelled either
      // way.
      string sReVal = MediumType.NO_MEDIUM.ToString();

      try
      {
        // Refresh asks the drive for current disc data before DiscInfo is read, so the label
        // reflects the disc in the drive now.
        _drive.DiscInfo.Refresh();
        DiscInfo discInfo = _drive.DiscInfo;
        if (discInfo != null)
          sReVal = GetDiscTypestring(discInfo);
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }

      return sReVal;
    }
    private string RefreshDiscInfo(string drive)
    {
      string sReVal = MediumType.NO_MEDIUM.ToString();

      try
      {
        // An unknown letter gives a null drive. Reading its DiscInfo then throws into the catch,
        // so the NO_MEDIUM name is returned after the error is reported.
        Drive drv = GetDrive(drive);
        drv.DiscInfo.Refresh();
        DiscInfo discInfo = drv.DiscInfo;
        if (discInfo != null)
          sReVal = GetDiscTypestring(discInfo);
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }

      return sReVal;
    }
    /// <summary>
    /// drive id에 해당하는 Drive 객체 정보를 가져온다.
    /// </summary>
    /// <param name="driveStr"></param>
    /// <returns></returns>
    private Drive GetDrive(string driveStr)
    {
      Drive reVal = null;

      try
      {
        // Searches m_driveList, not the combo rows. Letters are compared exactly, so "E:" does not
        // match a drive whose letter is "E".
        foreach (Drive temp in m_driveList)
        {
          if (temp.DriveInfo.Letter.Equals(driveStr))
          {
            reVal = temp;
            break;
          }
        }
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }
      return reVal;
    }
    /// <summary>
    /// 새로운 드라이브 정보를 받아서 창 상단에 ComboBox에 넣을 아이템을 추가한다.
    /// </summary>
    /// <returns></returns>
    private bool InitDeviceList()
    {
      try
      {
        // Rebuilds the combo rows from m_driveList with the same audio/IsNormal filter as
        // GetDriveList. An empty drive list gives a single placeholder row instead. The method
        // returns true even when an exception was reported.
        _CDDeviceList.Clear();
        if (m_driveList.Count > 0)
        {
          foreach (Drive device in m_driveList)
          {
            if (IsAudioDisc(device.DriveInfo.Letter))
            {
              AddDrive(device, true);
            }
            else if (IsNormal(device)) AddDrive(device, false);
          }

        }
        else AddDrive(null, false);
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }
      return true;
    }
    private bool IsAudioDisc(string driveLetter)
    {
      bool nReVal = false;
      // A volume matches when it is ready, is a CD-ROM drive, uses CDFS and has the label "Audio
      // CD". IsReady is tested first, so DriveFormat and VolumeLabel are read only on ready
      // volumes. The name, for example "E:\", becomes "E" before the comparison, so the letter
      // must be given without a colon.
      System.IO.DriveInfo[] driInfos = System.IO.DriveInfo.GetDrives();

      foreach (System.IO.DriveInfo drInfo in driInfos)
      {
        if ((drInfo.IsReady == true) && (drInfo.DriveType == System.IO.DriveType.CDRom)
            && (drInfo.DriveFormat.Equals("CDFS"))
            && (drInfo.VolumeLabel.Equals("Audio CD"))
            && (drInfo.Name.Replace(@":\", "").Equals(driveLetter)))
        {
          nReVal = true;
          break;
        }
      }
      return nReVal;
    }




    /// <summary>
    /// 등록된 드라이브 설정
    /// </summary>
    private void InitialDriveList()
    {
      try
      {
        // Invoke runs synchronously on the UI thread, so the rows are rebuilt before the combo box
        // is bound to them.
        this.Dispatcher.Invoke(new System.Action(() =>
          {
            InitDeviceList();
            ui_cbDriveList.ItemsSource = _CDDeviceList;
          }));
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
    }
    /// <summary>
    /// 전체드라이브 목록중에 특정 드라이브를 active로 설정
    /// </summary>
    /// <param name="drive"></param>
    private void SetCurrentDrive(string drive)
    {
      // Unlike the Drive overload, this does not run CheckAudioDisc. An unknown letter gives null,
      // which SetDrive stores as the active drive before returning.
      SetDrive(GetDrive(drive));
    }
    private void SetCurrentDrive(Drive _drive)
    {
      //현재의 드라이브를 설정한다.
      SetDrive(_drive);
      //현재 드라이브에 오디오 디스크가 있는지 감지한다.
      CheckAudioDisc();
    }
    private void SetDrive(Drive _drive)
    {
      try
      {
        // Disc details, speeds and the gauge load only while m_currentDiscInfo is null, so a disc
        // already loaded keeps its values until EjectedDisc clears m_currentDiscInfo.
        this.m_activeDrive = _drive;

        if (this.m_activeDrive == null) return;

        if (m_currentDiscInfo == null)
        {
          if (this.m_activeDrive.DiscInfo.DiscType != (int)DiscTypes.DISC_TYPE_NO_DISC)
          {
            this.m_currentDiscInfo = this.m_activeDrive.DiscInfo;
            // GetDriveSpeed fills m_driveSpeeds in reverse of the library's order, so index 0 is
            // the library's last entry. Example: the library lists 4x, 8x and 16x, m_driveSpeeds
            // becomes 16x, 8x, 4x, and 16x is chosen.
            if (GetDriveSpeed(this.m_activeDrive) > 0)
            {
              m_driveSpeed = m_driveSpeeds[0];
              SetBurnSpeed(m_driveSpeed, string.Format("{0}x ({1:0,000} KB/s)", m_driveSpeed.SpeedRatio.ToString(), m_driveSpeed.Speed.ToString()));
            }
          }
          else
          {
            // With no disc, the speeds are cleared, the medium type is reset, and
            // m_currentDiscInfo stays null, so the size step below is skipped.
            m_driveSpeeds.Clear();
            _mediumType = MediumType.NO_MEDIUM;
          }

          if (m_currentDiscInfo != null)
          {
            SetCurrentMediumInfo();
            AnalDiscInfo();
          }
        }
      }
      catch (Exception ex)
      {
        ErrorMessageHandler(ex);
      }
    }
    /// <summary>
    /// 디스크 크기를 계산하고 상단의 디스크 사용율 막대그래프 값을 만든다.
    /// </summary>
    private void AnalDiscInfo()
    {
      // Needs m_currentDiscInfo to be set. Every size goes through ConvertLB2Kb from the disc's
      // UsedSize or TotalSize, and the current and previous session sizes start equal.
      m_curSessionSize = ConvertLB2Kb(m_currentDiscInfo.UsedSize);
      m_prevSessionSize = ConvertLB2Kb(m_currentDiscInfo.UsedSize);
      m_totalDiscCapacity = ConvertLB2Kb(m_currentDiscInfo.TotalSize);

      // The current and previous session sizes both hold UsedSize, so the used size is subtracted
      // once. Example: TotalSize 1000, UsedSize 200 gives a free size of 1000 - 200 = 800, while
      // the used size shown is 200.
      m_currentMediaFreeSize = ConvertLB2Kb(m_currentDiscInfo.TotalSize) - m_curSessionSize;
      m_currentMediaTotalSize = ConvertLB2Kb(m_currentDiscInfo.TotalSize);
      m_currentMediaUsedSize = ConvertLB2Kb(m_currentDiscInfo.UsedSize);

      ControlNotice();

      // For rewritable CD or DVD media, Verify is switched off. Other media types leave the Verify
      // setting as it was.
      if (_mediumType == MediumType.CD_RW ||
          _mediumType == MediumType.DVD_RW)
      {
        Settings.Verify = false;
      }
      // The gauge is initialised before its values are written.
      InitGageCtrl();
      SetGageValues();
    }
    /// <summary>
    /// 드라이브의 속도를 가져온다.
    /// </summary>
    /// <param name="_drive"></param>
    /// <returns></returns>
    private int GetDriveSpeed(Drive _drive)
    {
      // Rebuilds m_driveSpeeds from the drive's supported write speeds in reverse order and logs
      // each one as "<ratio>x (<speed> KB/sec)". It returns how many were added; on an exception
      // it returns the count so far, which matches the list's length.
      int nReVal = 0;

      try
      {
        m_driveSpeeds.Clear();

        DriveSpeeds driveSpeeds = _drive.DriveInfo.SupportedWriteSpeeds;

        for (int count = driveSpeeds.Count - 1; count >= 0; count--)
        {
          StringBuilder _stringBuilder = new StringBuilder();
          _stringBuilder.Append(driveSpeeds[count].SpeedRatio);
          _stringBuilder.Append("x (");
          _stringBuilder.Append(driveSpeeds[count].Speed);
          _stringBuilder.Append(" KB/sec)");

          WriteLog(_stringBuilder.ToString());

          m_driveSpeeds.Add(driveSpeeds[count]);

          nReVal++;
        }
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
      return nReVal;
    }
    /// <summary>
    /// 현재 컴보박스에서 선택된 드라이버의 Drive객체정보를 반환한다.
    /// </summary>
    /// <returns></returns>
    public Drive GetCurrentDrive()
    {
      // With no rows there is nothing to select.
      if (ui_cbDriveList.Items.Count == 0) return null;

      // The drive is taken from the selected combo box row. With no selection or the placeholder
      // row, null is returned.
      CDDeviceInfo selected = ui_cbDriveList.SelectedItem as CDDeviceInfo;
      return selected == null ? null : selected.Drive;
    }
    /// <summary>
    /// 현재 활성화 되어 있는 드라이브에 대한 eject
    /// </summary>
    public void Eject()
    {
      try
      {
        // The drive is copied to a local before the eject is queued, so it targets the drive that
        // was active at call time even if m_activeDrive changes first. The eject runs later at
        // ApplicationIdle priority, and this try covers only the queueing, not the eject itself.
        Drive driver = m_activeDrive;
        if (driver == null) return;

        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() =>
        {
          driver.Eject();
        }));
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
    }
    /// <summary>
    /// 현재 설정되어 있는 Burn Speed를 반환
    /// </summary>
    /// <returns></returns>
    public DriveSpeed GetBurnSpeed()
    {
      // Returns null until SetDrive or SetBurnSpeed has chosen a speed.
      if (m_driveSpeed == null) return null;

      return m_driveSpeed;
    }
    /// <summary>
    /// Burn Speed를 입력된 값으로 변경
    /// </summary>
    /// <param name="driveSpeed"></param>
    public void SetBurnSpeed(DriveSpeed driveSpeed, string speedText)
    {
      // The speed object is what GetBurnSpeed returns; the text is kept in _burnCurrentSpeedText
      // for display.
      m_driveSpeed = driveSpeed;
      _burnCurrentSpeedText = speedText;
    }

    /// <summary>
    /// 디스크 삽입 이벤트
    /// </summary>
    /// <param name="drive"></param>
    private void InsertedDisc(string drive)
    {
      WriteLog(string.Format("Current Drive:{0}", _currentDrive));
      WriteLog(string.Format("Inserted Drive:{0}", drive));

      // Both the drive list and the combo rows are rebuilt before the per-drive refresh, so the
      // inserted drive's row exists when RefreshDriveInfo looks it up.
      InitDriveList();
      InitDeviceList();

      // The row refresh runs later on a background thread that marshals to the dispatcher, so the
      // steps below can run before the row's disc label is updated.
      RefreshDevice(DeviceOperation.Inserted, drive);
      
      // The letter is compared as passed in, before the colon stripping that InsertedDrive
      // applies.
      if (drive.Equals(_currentDrive))
      {
        SetCurrentDrive(drive);
      }
      // The panel for the current burn mode is redrawn whether or not the insert was on the
      // selected drive.
      ChangePanel(_burnMode, true, false);
    }
    /// <summary>
    /// 디스크 분리이벤트
    /// </summary>
    /// <param name="drive"></param>
    private void EjectedDisc(string drive)
    {
      // Eventdrive is set first because ClearDiscFiles, reached through the thread started next,
      // reads it to decide which file items belong to this drive.
      Eventdrive = drive;
      WriteLog(string.Format("Current Drive:{0}", _currentDrive));
      WriteLog(string.Format("Ejected Drive:{0}", drive));
      try
      {
        // The thread only queues ClearDiscFiles on the dispatcher at idle priority, so the
        // clearing runs later on the UI thread.
        Thread thread = new Thread(ClearThread);
        thread.Start();

        // Only an eject from the selected drive resets the medium state. Type, status, speeds,
        // disc info and every size field go to empty or zero before the labels, gauge and notice
        // are refreshed. Clearing m_currentDiscInfo lets the next SetDrive load the new disc.
        if (drive.Equals(_currentDrive))
        {
          // An open burning progress view is told about the eject.
          if (burningProgress != null)
            burningProgress.EjectedEvent(drive);

          _mediumType = MediumType.NO_MEDIUM;
          _mediumStatus = MediumStatus.UNKNOWN_STATUS;
          m_driveSpeeds.Clear();
          m_currentDiscInfo = null;
          m_prevSessionSize = 0;
          m_totalDiscCapacity = 0;

          m_currentMediaFreeSize = 0;
          m_currentMediaTotalSize = 0;
          m_currentMediaUsedSize = 0;

          SetCurrentMediumInfo();
          SetGageValues();

          ControlNotice();
        }
        RefreshDevice(DeviceOperation.Ejected, drive);
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
 
    }

    private void ClearThread()
    {
      this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() =>
      {
        ClearDiscFiles();
      }));
    }

    private void ClearDiscFiles()
    {
      int nCount = 0;
      int itemCount = _srcTemp.Count;
      try
      {
        // Walks _srcTemp from the end, so removing an entry does not shift the indexes still to
        // visit. A matching directory has its children checked against the disk before the
        // directory item itself is removed.
        for (int i = itemCount - 1; i > -1; i--)
        {
          FileItem item = _srcTemp[i];
          if (IsDiscFile(item, Eventdrive))
          {
            if (item.IsDirectory)
            {
              CheckFileItems(item);
            }
            if (RemoveFile(item))
            {
              nCount++;
            }
          }
        }
        // The list view and total size are refreshed only when at least one item was removed.
        if (nCount > 0)
          this.Dispatcher.Invoke(new System.Action(() =>
          {
            ui_listviewFileList.Items.Refresh();
            CalcTotalTotalSize();
          }));
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
    }
    /// <summary>
    /// ListView Item 이 실제 존재하는지 확인
    /// 파일 삭제
    /// </summary>
    /// <returns></returns>
    private bool CheckItemExist()
    {
      bool ok = true;
      int nCount = ui_listviewFileList.SelectedItems.Count;
      int nReuslt = 0;
      FileItem itemList = null;
      // Missing items are removed from the root file list of the current burn mode.
      if (BurnMode.AUDIOCD == _burnMode)
      {
        itemList = _FileSystemForAudio;
      }
      else
      {
        itemList = _FileSystemForData;
      }

      for (int i = nCount - 1; i >= 0; i--)
      {//뒤에서 부터(index가 0이면 IndexOutofbound)
        FileItem item = ui_listviewFileList.SelectedItems[i] as FileItem;
        // Items without a source path are counted as present.
        if (item.FullSourcePath == null)
        {
          ok = true;
          continue;
        }
        if (item.IsDirectory)
        {
          ok = IsExistDirectory(item.FullSourcePath);
        }
        else
        {
          ok = IsExistFile(item.FullSourcePath);
        }

        if (!ok)
        {
          nReuslt++;
          itemList.FileList.Remove(item);
        }
      }
      if (nCount == 0)
      {//Nothing item to BURN
        return true;
      }

      // Example: with 3 selected and 3 missing, the error popup shows the count and false is
      // returned. With 3 selected and 1 missing, a message reports 1 and true is returned.
      if (nReuslt == nCount)
      {//All not exist...
        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, nCount + Res.CDB_MSG_NOT_EXIST_ALL);
        return false;
      }
      else if (nReuslt > 0)
      {
        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, string.Format(Res.CDB_MSG_REMOVE_NOT_EXIST, nReuslt.ToString()));
        return true;
      }
      return true;
    }


    private int CheckFileItems()
    {
      int nCount = 0;
      int itemCount = _srcTemp.Count;
      // Checks each top-level entry of _srcTemp against the disk, from the end. The ".." parent
      // entry and entries without a source path are skipped, and existing directories are checked
      // recursively. Only removals that RemoveFile reports as done are counted and returned.
      for (int i = itemCount - 1; i > -1; i--)
      {
        FileItem item = _srcTemp[i];

        bool ok = true;
        if (item.Name.Equals("..")) continue;
        if (item.FullSourcePath != null)
        {
          if (item.IsDirectory)
          {
            ok = IsExistDirectory(item.FullSourcePath);
            if (ok)
            {
              CheckFileItems(item);
            }
          }
          else
          {
            ok = IsExistFile(item.FullSourcePath);
          }
          if (!ok)
          {
            if (RemoveFile(item))
              nCount++;
          }
        }
      }
      return nCount;
    }
    private bool CheckFileItems(FileItem _item)
    {
      // Recursive check of one directory's children against the disk; missing children go through
      // RemoveFile. The method returns true in every case.
      for (int i = 0; i < _item.FileList.Count; i++)
      {
        FileItem item = _item.FileList[i];
        if (item.Name.Equals("..")) continue;
        if (item.IsDirectory)
        {
          if (IsExistDirectory(item.FullSourcePath))
          {
            CheckFileItems(item);
          }
          else
          {
            RemoveFile(item);
          }
        }
        else
        {
          if (!IsExistFile(item.FullSourcePath))
          {
            RemoveFile(item);
          }
        }
      }

      return true;
    }
    /// <summary>
    /// 드라이브 설정
    /// </summary>
    /// <param name="op"></param>
    /// <param name="drive"></param>
    private void RefreshDevice(DeviceOperation op, string drive)
    {
      // Routes a device operation to its handler. A value outside these four does nothing.
      switch (op)
      {
        case DeviceOperation.Connected:
          ConnectedDrive(drive);
          break;
        case DeviceOperation.Disconnected:
          DisconnectedDrive(drive);
          break;
        case DeviceOperation.Inserted:
          InsertedDrive(drive);
          break;
        case DeviceOperation.Ejected:
          EjectedDrive(drive);
          break;
      }
    }
    /// <summary>
    /// 드라이브 장착 이벤트(USB)
    /// </summary>
    private void ConnectedDriveThread()
    {
      try
      {
        // Runs on a background thread but does all its work in a synchronous dispatcher call. A
        // lone placeholder row is removed first, so the new drive takes its place.
        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
        {
          if (_CDDeviceList.Count == 1)
          {
            CDDeviceInfo _1st = _CDDeviceList[0];
            if (_1st.DisplayName.Equals(Res.CDR_NO_DRIVE))
              _CDDeviceList.Clear();
          }

          // Eventdrive has its colon stripped by ConnectedDrive, which matches the bare letter
          // IsAudioDisc compares against.
          bool bAudioDisc = IsAudioDisc(Eventdrive);
          // GetAddedDevice returns null when the letter is absent or fails IsNormal. AddDrive then
          // adds nothing if other rows exist, or a placeholder if the list is empty.
          AddDrive(GetAddedDevice(Eventdrive), bAudioDisc);

          // When the new drive is the only row, it is selected so that the combo box shows it.
          if (_CDDeviceList.Count == 1)
          {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
              ui_cbDriveList.Items.Refresh();
              ui_cbDriveList.SelectedIndex = 0;
            }));
          }
        }
        ));
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
    }

    private void ConnectedDrive(string drive)
    {
      // Example: "E:" becomes "E". The background flag keeps this thread from holding the process
      // open.
      Eventdrive = drive.Replace(":", "");
      Thread thread = new Thread(ConnectedDriveThread);
      thread.IsBackground = true;
      thread.Start();
    }

   
    /// <summary>
    /// 드라이브 탈착 이벤트 (USB)
    /// </summary>
    /// <param name="drive"></param>
    private void DisconnectedDrive(string drive)
    {
      // The row is removed by the letter as passed, without stripping a colon. When no rows
      // remain, a placeholder row is added and selected on the UI thread.
      RemoveDeviceList(drive);

      if (_CDDeviceList.Count == 0)
      {
        AddDrive(null, false);

        this.Dispatcher.Invoke(new System.Action(() =>
        {
          ui_cbDriveList.Items.Refresh();
          ui_cbDriveList.SelectedIndex = 0;
        }));
      }
    }

    /// <summary>
    /// 디스크 감지 이벤트
    /// </summary>
    /// <param name="drive"></param>
    private void InsertedDrive(string drive)
    {
      // Insert and eject both refresh the row through RefreshDriveInfoThread, which reads the
      // stripped letter from Eventdrive.
      Eventdrive = drive.Replace(":", "");
      Thread thread = new Thread(RefreshDriveInfoThread);
      thread.IsBackground = true;
      thread.Start();
    }

    private void RefreshDriveInfoThread()
    {
      // Eventdrive is read inside the dispatcher call, so the value used is the one current when
      // that call runs.
      this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
      {
        RefreshDriveInfo(Eventdrive);
      }));
    }


    /// <summary>
    /// 디스크 제거 이벤트
    /// </summary>
    /// <param name="drive"></param>
    private void EjectedDrive(string drive)
    {
      Eventdrive = drive.Replace(":", "");
      Thread thread = new Thread(RefreshDriveInfoThread);
      thread.IsBackground = true;
      thread.Start();
    }

    private void RefreshDriveInfo(string drive)
    {  //인식된 CD는 속도가 0 이다.
      try
      {
        // A letter missing from m_driveList leaves the rows unchanged, but the finally block still
        // refreshes the combo box.
        Drive _drive = GetDrive(drive);
        if (_drive == null)
        {
          return;
        }

        // colItem tracks the row position, so the matching row can be selected by index.
        int colItem = -1;
        foreach (CDDeviceInfo devInfo in _CDDeviceList)
        {
          colItem++;

          if (devInfo.DriveName.Equals(drive))
          {
            devInfo.Drive = _drive;
            devInfo.DriveTypeName = RefreshDiscInfo(_drive);
            // This format has a space before the colon, "[E :] name", while AddDrive writes
            // "[E:]name".
            devInfo.DisplayName = string.Format("[{0} :] {1}", devInfo.DriveName, devInfo.DriveHardwareName);
            WriteLog(string.Format("Drive Letter : {0},Disc Type : {1}", devInfo.Drive.DriveInfo.Letter, devInfo.DriveTypeName));

            // The combo box text is cleared and the row re-selected only when the refreshed drive
            // is the current one.
            if (drive.Equals(_currentDrive))
            {
              ui_cbDriveList.Text = "";
              ui_cbDriveList.SelectedIndex = colItem;
            }
            this.Dispatcher.Invoke(new System.Action(() =>
            {
              ui_cbDriveList.Items.Refresh();
            }));

            break;
          }
        }

      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
      finally
      {
        // Runs on every path, including the early return and the exception path.
        this.Dispatcher.Invoke(new System.Action(() =>
        {
          ui_cbDriveList.Items.Refresh();
        }));
      }
    }

    /// <summary>
    /// 드라이브 정보목록에서 해당 드라이브 정보를 지운다.
    /// </summary>
    /// <param name="drive"></param>
    private void RemoveDeviceList(string drive)
    {
      // An unknown letter does nothing. Otherwise the row object found by letter is removed.
      CDDeviceInfo devInfo = GetCDDeviceInfo(drive);
      if (devInfo == null)
        return;

      try
      {
        _CDDeviceList.Remove(devInfo);
      }
      catch (Exception ex)
      {
        WriteError(ex);
      }
    }

    /// <summary>
    /// 드라이브 정보목록에 항목을 추가
    /// </summary>
    /// <param name="drive"></param>
    private void AddDrive(Drive drive, bool isAudio)
    {
      CDDeviceInfo cdDev = new CDDeviceInfo();

      // A null drive becomes the no-drive placeholder only when the list is empty; otherwise
      // nothing is added.
      if (_CDDeviceList.Count > 0 && drive == null)
        return;

      if (drive != null)
      {
        try
        {
          // A letter that already has a row is skipped. If a later property read throws, the row
          // is still added below with only the fields set before the failure.
          if (IsExistDrive(drive.DriveInfo.Letter)) return;
          cdDev.DriveName = drive.DriveInfo.Letter;
          cdDev.DriveHardwareName = drive.DriveInfo.Product;
          cdDev.Drive = drive;
          cdDev.DriveSpeeds = drive.DriveInfo.SupportedWriteSpeeds;
          cdDev.DriveSpeed = GetWriteSpeed(drive);
          // For an audio CD the type label is the NO_MEDIUM name, not the disc type.
          if (isAudio)
            cdDev.DriveTypeName = MediumType.NO_MEDIUM.ToString();
          else
          {
            if (drive.DiscInfo != null)
            {
              cdDev.DriveTypeName = GetDiscTypestring(drive.DiscInfo);
            }
            else
            {
              cdDev.DriveTypeName = MediumType.NO_MEDIUM.ToString();
            }
          }

          cdDev.DisplayName = string.Format("[{0}:]{1}", cdDev.DriveName, cdDev.DriveHardwareName);
        }
        catch (COMException e)
        {
          ErrorMessageHandler(e);
        }
        catch (Exception ex)
        {
          WriteError(ex);
        }
      }
      else
      {
        cdDev.DisplayName = Res.CDR_NO_DRIVE;
      }
      _CDDeviceList.Add(cdDev);
    }


    private List<Drive> GetRefreshedDeviceList()
    {
      // Does the same refresh-and-filter as InitDriveList but returns the list instead of storing
      // it in m_driveList.
      List<Drive> reList = new List<Drive>();
      try
      {
        m_starBurn.Refresh();
        reList = GetDriveList();
      }
      catch (Exception e)
      {
        ErrorMessageHandler(e);
      }
      return reList;
    }

    private Drive GetAddedDevice(string drive)
    {
      // Returns the first refreshed drive that has the given letter and passes IsNormal, or null.
      // An audio-CD drive that fails IsNormal is not returned, even though GetDriveList kept it.
      List<Drive> devices = GetRefreshedDeviceList();
      Drive temp = null;
      System.IO.DriveInfo dInfo = null;
      foreach (Drive device in devices)
      {
        dInfo = new System.IO.DriveInfo(device.DriveInfo.Letter);
        
        if (device.DriveInfo.Letter.Equals(drive) && 
            IsNormal(device) &&
            device.DriveInfo.Letter.Equals(drive))
        {
          temp = device;
          break;
        }
      }

      return temp;
    }

    private bool IsNormal(Drive drive)
    {
      // A drive is accepted by its SupportTestWrite flag. Any exception while reading DiscInfo or
      // DriveInfo, or while logging the drive's details, rejects it.
      bool bRet = true;
      try
      {
        DiscInfo discInfo = drive.DiscInfo;
        DriveInfo driveInfo = drive.DriveInfo;
        bRet = driveInfo.SupportTestWrite;
        WriteDriveInfo(drive.DriveInfo);
      }
      catch (COMException ex)
      {
        WriteError(ex);
        bRet = false;
      }
      catch (Exception ex)
      {
        WriteError(ex);
        bRet = false;
      }
      return bRet;
    }



    private void WriteDriveInfo(DriveInfo di)
    {
      // Called from IsNormal for each drive it checks, with one log line for each property.
      WriteLog(string.Format("DeviceName : {0}", di.DeviceName));
      WriteLog(string.Format("Product : {0}", di.Product));
      WriteLog(string.Format("Vendor : {0}", di.Vendor));
      WriteLog(string.Format("Letter : {0}", di.Letter));
      WriteLog(string.Format("SupportTestWrite : {0}", di.SupportTestWrite));
      WriteLog(string.Format("MaxReadSpeed : {0:d}", di.MaxReadSpeed));
      WriteLog(string.Format("MaxWriteSpeed : {0:d}", di.MaxWriteSpeed));
      WriteLog(string.Format("SupportedMediaWrite : {0:d}", di.SupportedMediaWrite));
      WriteLog(string.Format("SupportedModesWrite : {0:d}", di.SupportedModesWrite));
      WriteLog(string.Format("WriteSpeed : {0:d}", di.WriteSpeed));
    }

    private List<string> GetWriteSpeed(Drive drive)
    {
      // Builds the labels in the library's order, unlike GetDriveSpeed, which reverses it.
      // Example: ratio 16 with speed 2822 gives "16x (2822 KB/sec)".
      List<string> lsSpeed = new List<string>();
      DriveInfo di = drive.DriveInfo;
      DriveSpeeds ds = di.SupportedWriteSpeeds;
      foreach (DriveSpeed speed in ds)
      {
        StringBuilder _stringBuilder = new StringBuilder();
        _stringBuilder.Append(speed.SpeedRatio);
        _stringBuilder.Append("x (");
        _stringBuilder.Append(speed.Speed);
        _stringBuilder.Append(" KB/sec)");

        lsSpeed.Add(_stringBuilder.ToString());
      }
      return lsSpeed;
    }

    private CDDeviceInfo GetCDDeviceInfo(string drive)
    {
      // Returns the first row whose DriveName equals the letter exactly, or null.
      CDDeviceInfo reInfo = null;
      foreach (CDDeviceInfo devInfo in _CDDeviceList)
      {
        if (devInfo.DriveName.Equals(drive))
        {
          reInfo = devInfo;
          break;
        }
      }
      return reInfo;
    }

    private void InitDataBunner()
    {
      // Creates the data burner helper, gives it this window, and subscribes the state, eject,
      // burn progress, verify progress and error handlers.
      this.m_dataBurnerHelper = new DataBurnerHelper();
      this.m_dataBurnerHelper._MainWindow = this;
      this.m_dataBurnerHelper.ChangeStateEvent += new ChangeBurnStateEventHandler(m_dataBurnerHelper_ChangeStateEvent);
      this.m_dataBurnerHelper.EjectEvent += new EjectedEventHandler(m_dataBurnerHelper_EjectEvent);
      this.m_dataBurnerHelper.OnBurnProgressEvent += new OnProgressEventHandler(m_dataBurnerHelper_OnBurnProgressEvent);
      this.m_dataBurnerHelper.OnVerifyProgressEvent += new OnVerifyProgressEventHandler(m_dataBurnerHelper_OnVerifyProgressEvent);
      this.m_dataBurnerHelper.ErrorEvent += new ErrorEventHandler(m_dataBurnerHelper_ErrorEvent);

      // The list view is bound to the data-disc root before it is filled.
      CurrentItem = _FileSystemForData;
      ui_listviewFileList.ItemsSource = _FileSystemForData.FileList;

      // The saved data list is loaded only when deserialising is enabled and the SaveList setting
      // is on. Otherwise AddListFromDetected fills the list for data-CD mode.
      if (_loadDeserialize && Settings.SaveList)
      {
        LoadList(SAVEPATHFRODATA, BurnMode.DATACD);
      }
      else
      {
        AddListFromDetected(BurnMode.DATACD);
      }
    }
  }

}
