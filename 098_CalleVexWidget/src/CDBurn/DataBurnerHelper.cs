/*
 * Manages a StarBurnX data compilation for a CD-burning widget: it mirrors a tree of
 * CDBurnData.FileItem nodes into the DataBurner's folder hierarchy, then burns it and optionally
 * verifies it on background threads. The add and create methods turn each item's chain of parents
 * into a disk path such as \Docs\Img\ and look up the matching folder on the single DataBurner
 * instance. They share the scratch field m_crossThreadParam_CurFolder, which nested calls
 * overwrite. BurnDataCD reads ActiveDrive, ActiveDriveSpeed, DiskName and _MainWindow, which must
 * be set beforehand, and starts DoBurn on a background thread; when Settings.Verify is on, DoBurn
 * hands off to a second thread running DoVerify. Progress, state changes, errors and ejection
 * reach listeners through the five events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RocketDivision.StarBurnX;
using System.Diagnostics;
using System.IO;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using System.Threading;
using System.Windows;

namespace CalleVex.Widget.CDBurn
{
    internal partial class DataBurnerHelper
    {
        #region 멤버변수
        /// <summary>
        /// The one compilation that every add, create and remove call works on; the constructor
        /// creates it through InitBurner, and BurnDataCD burns this same object.
        /// </summary>
        private RocketDivision.StarBurnX.DataBurner m_dataBurner;
        /// <summary>
        /// BurnDataCD sets this to the same instance as m_dataBurner; DoBurn, DoVerify and Cancel
        /// act through it, and Cancel does nothing while it is still null.
        /// </summary>
        private RocketDivision.StarBurnX.DataBurner m_currentBurner;
        /// <summary>
        /// Written through ActiveDrive; BurnDataCD gives it to the burner, and its DriveInfo.Letter
        /// is the value the eject event reports.
        /// </summary>
        private RocketDivision.StarBurnX.Drive m_activeDrive;
        /// <summary>
        /// Written through ActiveDriveSpeed; BurnDataCD reads its Speed, so it has to be set before
        /// a burn starts.
        /// </summary>
        private RocketDivision.StarBurnX.DriveSpeed m_driveSpeed;
        /// <summary>
        /// Scratch folder shared by AddFile, AddFolder, CreateFolder, CheckParentDir and
        /// CreateParent. Nested calls overwrite it, which is why AddFile looks the folder up again
        /// after CheckParentDir, and the catch blocks read LastErrorCode from whichever folder was
        /// set last.
        /// </summary>
        private RocketDivision.StarBurnX.IDataFolder m_crossThreadParam_CurFolder;
        /// <summary>
        /// Passed to Burn in DoBurn as the disk name argument.
        /// </summary>
        private string m_diskName;
        /// <summary>
        /// Holds the root file list captured when BurnDataCD starts.
        /// </summary>
        private RocketDivision.StarBurnX.IDataFiles m_dataFile;

        /// <summary>
        /// Each BurnDataCD call creates a new background thread here, so it does not keep the
        /// process alive.
        /// </summary>
        public Thread burningThread;
        #endregion

        #region Event위임자 정의
        #region Event Eject
        /// <summary>
        /// Raised with the drive letter after a burn with Verify off, or when DoVerify ends with
        /// success or a null burner. Like the other backing delegates, it is invoked directly from
        /// the burn and verify threads, so handlers run on those threads and not on the UI thread.
        /// </summary>
        private EjectedEventHandler _EjectedEvent;
        public event EjectedEventHandler EjectEvent
        {
            add { _EjectedEvent += value; }
            remove { _EjectedEvent -= value; }
        }
        #endregion

        #region Event OnBurnProgress

        /// <summary>
        /// Fed by OnProgress with the percent done and the time remaining.
        /// </summary>
        private OnProgressEventHandler _OnProgressEvent;
        public event OnProgressEventHandler OnBurnProgressEvent
        {
            add { _OnProgressEvent += value; }
            remove { _OnProgressEvent -= value; }
        }
        #endregion

        #region Event OnVerifyProgress
        /// <summary>
        /// Fed by OnVerify while the library verifies the disc.
        /// </summary>
        private OnVerifyProgressEventHandler _OnVerifyProgressEvent;
        public event OnVerifyProgressEventHandler OnVerifyProgressEvent
        {
            add { _OnVerifyProgressEvent += value; }
            remove { _OnVerifyProgressEvent -= value; }
        }
        #endregion

        #region Event ChangeBurnState
        /// <summary>
        /// Receives BURNING from BurnDataCD, ERROR from DoBurn when the last error code is not
        /// success, and VERIFY from DoVerify.
        /// </summary>
        private ChangeBurnStateEventHandler _ChangeBurnState;
        public event ChangeBurnStateEventHandler ChangeStateEvent
        {
            add { _ChangeBurnState += value; }
            remove { _ChangeBurnState -= value; }
        }
        #endregion

        #region Event OnError
        /// <summary>
        /// Raised with either an exception or the burner's last error code and message.
        /// </summary>
        private ErrorEventHandler _Error;
        public event ErrorEventHandler ErrorEvent
        {
            add { _Error += value; }
            remove { _Error -= value; }
        }
        #endregion
        #endregion
        #region Helper Property 정의
        /// <summary>
        /// The setters are write-only; BurnDataCD and DoBurn read the stored values only when a
        /// burn starts.
        /// </summary>
        public RocketDivision.StarBurnX.Drive ActiveDrive
        {
            set
            {
                m_activeDrive = value;
            }
        }

        public RocketDivision.StarBurnX.DriveSpeed ActiveDriveSpeed
        {
            set
            {
                m_driveSpeed = value;
            }
        }

        public string DiskName
        {
            set { m_diskName = value; }
        }

        #endregion

        #region Property

        /// <summary>
        /// The catch blocks of the add, create and remove methods set this to the StarBurnX last
        /// error code before they rethrow; RemoveAll sets it and carries on.
        /// </summary>
        public RocketDivision.StarBurnX.STARBURN_RESULT_CODES ResultCode { get; set; }
        /// <summary>
        /// The top-level items that RestoreData replays when it is called with null.
        /// </summary>
        public ObservableCollection<CDBurnData.FileItem> RootList { get; set; }
        public bool bFinalized { get; set; }
        /// <summary>
        /// DoBurn uses it for the cancel flag and the burner handle, and it owns the popups and
        /// message boxes.
        /// </summary>
        public CDBurnMainWindow _MainWindow { get; set; }

        #endregion

        #region 생성자
        /// <summary>
        /// The DataBurner exists from construction on, so items can be added before any drive is
        /// chosen.
        /// </summary>
        public DataBurnerHelper()
        {
            InitBurner();
        }
        #endregion

        #region Data Add/Remove
        /// <summary>
        /// 파일 추가
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool AddFile(CDBurnData.FileItem _CurrentItem, CDBurnData.FileItem fileitem)
        {
            // Returns true only when the file is added to a folder that already exists. A
            // duplicate found by either lookup returns false, and the branch that first creates
            // missing parent folders also leaves false, even though it adds the file.
            bool _bReturn = false;
            RocketDivision.StarBurnX.IDataFile _file = null;

            string DestPath = "";

            try
            {
                // No current item, or a current directory of \ or empty, means the root; this
                // branch does not recompute fileitem.DestinationPath, so the duplicate check uses
                // whatever value it already holds.
                if (_CurrentItem == null ||
                    _CurrentItem.CurrentDir == null ||
                    _CurrentItem.CurrentDir == @"\" ||
                    _CurrentItem.CurrentDir == "")
                {
                    m_crossThreadParam_CurFolder = m_dataBurner;
                }
                else if (fileitem.Parent.Name.Equals(""))
                {
                    // ingnore
                    m_crossThreadParam_CurFolder = m_dataBurner;
                }
                else
                {
                    // Walks up the parents, prepending each name and a backslash until it reaches
                    // the nameless root. For a file under Docs then Img this gives Img\ then
                    // Docs\Img\, and the leading backslash added below makes \Docs\Img\. The null
                    // check stops a chain that has no nameless root.
                    CDBurnData.FileItem parent = fileitem.Parent;
                    while (!parent.Name.Equals(""))
                    {
                        DestPath = parent.Name + @"\" + DestPath;
                        parent = parent.Parent;
                        if (null == parent)
                        {
                            break;
                        }
                    }

                    DestPath = @"\" + DestPath;
                    // The as cast yields null when this path is not yet a folder in the
                    // compilation, which sends control to the parent-creating branch.
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(DestPath) as RocketDivision.StarBurnX.IDataFolder;
                    fileitem.DestinationPath = DestPath;
                }

                // Two duplicate checks run before the add: first by the full disk path, then by
                // the bare name relative to the folder just found.
                if (m_crossThreadParam_CurFolder != null)
                {
                    //#1
                    _file = m_crossThreadParam_CurFolder.GetFileObject(fileitem.DestinationPath + @"\" + fileitem.Name);
                    if (_file != null)
                    {
                        Trace.WriteLine(string.Format("중복 : {0}", fileitem.DestinationPath + @"\" + fileitem.Name));
                        return false;
                    }

                    //#2
                    _file = m_crossThreadParam_CurFolder.GetFileObject(fileitem.Name);
                    if (_file != null)
                    {
                        Trace.WriteLine(string.Format("중복 : {0}", fileitem.Name));
                        return false;
                    }

                    // StarBurnX adds the source file under its own name inside the chosen folder.
                    _file = m_crossThreadParam_CurFolder.AddFile(fileitem.FullSourcePath);

                    Trace.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------------");
                    Trace.WriteLine(string.Format(@"Added File:{0}
Source Path:{1}
Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, DestPath));

                    _bReturn = true;
                }
                else
                {
                    //parent 디렉토리를 체크해서 만들지 않았을경우 자동으로 만들어준다.
                    if (CheckParentDir(fileitem))
                    {
                        // CheckParentDir overwrites the shared folder field while it creates
                        // parents, so the target is looked up again. When it returns false, the
                        // folder already existed and CheckParentDir left it in the field.
                        m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(fileitem.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;
                    }
                    m_crossThreadParam_CurFolder.AddFile(fileitem.FullSourcePath);
                    Trace.WriteLine("ADDFile - DestinationPath:" + DestPath);
                }
            }
            catch (Exception E)
            {
                // The code comes from the shared folder field, so it reflects the folder set last;
                // the exception then goes back to the caller.
                ResultCode = m_crossThreadParam_CurFolder.LastErrorCode;
                Trace.WriteLine(string.Format("AddFile()-{0},{1}", E.Message, E.StackTrace));
                throw E;
            }

            return _bReturn;
        }

         /// <summary>
        /// 파일 추가
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool AddFile(CDBurnData.FileItem _CurrentItem, CDBurnData.FileItem fileitem,bool IgnoreDuplicate)
        {
            // Unlike the other overload, duplicates return true here. A match on the full path
            // returns true only with IgnoreDuplicate; otherwise the bare-name check runs, and a
            // match there returns true regardless. The parent-creating branch still returns false.
            bool _bReturn = false;
            RocketDivision.StarBurnX.IDataFile _file = null;
            try
            {
                if (_CurrentItem == null ||
                    _CurrentItem.CurrentDir == null ||
                    _CurrentItem.CurrentDir == @"\" ||
                    _CurrentItem.CurrentDir == "")
                {
                    m_crossThreadParam_CurFolder = m_dataBurner;
                }
                else if (!fileitem.IsDirectory)
                {
                    // Make destination path
                    string DestPath = "";
                    // For files the disk path is rebuilt from the parent chain; a file with no
                    // parent returns true without being added.
                    CDBurnData.FileItem parent = fileitem.Parent;
                    if (parent == null)
                    {
                        return true;
                    }

                    // This loop has no null stop, so every parent chain must end at an item whose
                    // Name is empty.
                    while (!parent.Name.Equals(""))
                    {
                        DestPath = parent.Name + @"\" + DestPath;
                        parent = parent.Parent;
                    }

                    DestPath = @"\" + DestPath;
                    fileitem.DestinationPath = DestPath;
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(DestPath) as RocketDivision.StarBurnX.IDataFolder;

                }
                else
                {
                    // Directory items rely on a DestinationPath that is already set, for example
                    // by CreateFolder.
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(fileitem.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;
                }

                if (m_crossThreadParam_CurFolder != null)
                {
                    //#1
                    //DestinationPath는 Target디스크의 절대경로(첫\에서 부터 시작해서 마지막은 \로 끝남)을 갖는다.
                    _file = m_crossThreadParam_CurFolder.GetFileObject(fileitem.DestinationPath + @"\" + fileitem.Name);
                    if (_file != null)
                    {

                        Trace.WriteLine(string.Format("중복 : {0}", fileitem.DestinationPath + @"\" + fileitem.Name));
                        if (IgnoreDuplicate) return true;
                    }

                    //#2
                    _file = m_crossThreadParam_CurFolder.GetFileObject(fileitem.Name);
                    if (_file != null)
                    {
                        Trace.WriteLine(string.Format("중복 : {0}", fileitem.Name));
                        return true;
                    }

                    _file = m_crossThreadParam_CurFolder.AddFile(fileitem.FullSourcePath);
                    Trace.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------------");
                    Trace.WriteLine(string.Format(@"Added File:{0}
Source Path:{1}
Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, fileitem.DestinationPath));

                    _bReturn = true;
                }
                else
                {
                    //parent 디렉토리를 체크해서 만들지 않았을경우 자동으로 만들어준다.
                    if (CheckParentDir(fileitem))
                    {
                        m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(fileitem.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;
                    }
                    m_crossThreadParam_CurFolder.AddFile(fileitem.FullSourcePath);
                    Trace.WriteLine("ADDFile - DestinationPath:" + fileitem.DestinationPath);
                }
            }
            catch (Exception E)
            {
                ResultCode = m_crossThreadParam_CurFolder.LastErrorCode;
                Trace.WriteLine(string.Format("AddFile()-{0},{1}", E.Message, E.StackTrace));
                throw E;
            }

            return _bReturn;
        }

        /// <summary>
        /// 디스크에 파일이 추가되기전 Destination 루트가 이미 만들어져있는지 확인
        /// 만들어져 있지 않다면 기존 트리구조를 확인하여 재귀함수 방식으로 Destination 루틀 만든뒤 
        /// 파일의 Destination Root 정보를 다시 리턴시킴
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool CheckParentDir(CDBurnData.FileItem file)
        {

            // Returns true when it had to create the parent folder. The recursive call on the
            // parent runs before the parent is created inside its own parent, so missing ancestors
            // are made from the top down; the result of the recursive call is ignored.
            CDBurnData.FileItem _TargetFolder = file.Parent;
            CDBurnData.FileItem _TargetParent = _TargetFolder.Parent;
            // Looks up the folder the file should go into, using the file's own DestinationPath.
            m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(file.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;

            //Burn Root
            if (_TargetFolder.Name == null)
            {
                // A parent whose Name is null is treated as the burn root: the item passed in is
                // created as a folder under it, and that result is returned.
                return CreateFolder(_TargetFolder, file);
            }
            else if (m_crossThreadParam_CurFolder == null)
            {
                CheckParentDir(_TargetFolder);
                Trace.WriteLine(string.Format("Parent Directory Create\n"));
                CreateFolder(_TargetParent, _TargetFolder);
                // Deselects the folder item just created in the tree.
                _TargetFolder.IsSelected = false;
                return true;
            }

            return false;
        }

        public void CreateParent(CDBurnData.FileItem file)
        {
            // Builds the disk path of the item itself, its own name included, so an item Img under
            // Docs gives \Docs\Img\. The method returns at the nameless root. When the folder is
            // missing it first makes the parent chain and then creates the item in its parent; an
            // existing folder is left alone.
            string DestPath = "";
            CDBurnData.FileItem parent = file;

            while (parent.Name != "")
            {
                DestPath = parent.Name + @"\" + DestPath;
                parent = parent.Parent;
            }

            DestPath = @"\" + DestPath;
            m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(DestPath) as RocketDivision.StarBurnX.IDataFolder;

            if (file.Name.Equals(""))
            {
                return;
            }
            else if (file.Parent == null)
            {
                CreateFolder(file.Parent, file);
                return;
            }
            else if (m_crossThreadParam_CurFolder == null)
            {
                CreateParent(file.Parent);
                CreateFolder(file.Parent, file);
            }

        }

        /// <summary>
        /// 폴더 추가
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool AddFolder(CDBurnData.FileItem _CurrentItem, CDBurnData.FileItem file)
        {
            // Creates the folder without checking whether it already exists, unlike CreateFolder.
            // Outside the root it finds the parent through file.DestinationPath, which must
            // already be set. It returns false only when that parent is not found.
            bool _bReturn = false;
            
            try
            {
                if (_CurrentItem == null ||
                    _CurrentItem.CurrentDir == null ||
                    _CurrentItem.CurrentDir == @"\" ||
                    _CurrentItem.CurrentDir == "")
                {
                    m_crossThreadParam_CurFolder = this.m_dataBurner;
                }
                else
                {
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(file.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;
                }

                if (m_crossThreadParam_CurFolder != null)
                {

                    // CreateFolder receives the folder name here, as CreateFolder in the
                    // method below does.
                    RocketDivision.StarBurnX.IDataFolder dataFolder = m_crossThreadParam_CurFolder.CreateFolder(file.Name);
                    // CreateFolder's LastError is only traced, so the method still returns true
                    // after it.
                    if (dataFolder.LastError != null)
                        Trace.WriteLine(string.Format("ErrorCode:{0},Error:{1}", dataFolder.LastErrorCode, dataFolder.LastError));

                    _bReturn = true;

                    Trace.WriteLine(
@"-------------------------------------------------------------------------------------------------------------------------------");
                    Trace.WriteLine(string.Format(@"Added Folder:{0}
Source Path:{1}
Destination Path:{2}", file.Name, file.FullSourcePath, file.DestinationPath));
                }
                else
                {
                    Trace.WriteLine("ADD folder - DestinationPath:" + file.DestinationPath);
                }
            }
            catch (Exception E)
            {
                ResultCode = m_crossThreadParam_CurFolder.LastErrorCode;
                Trace.WriteLine(string.Format("AddFile()-{0},{1}", E.Message, E.StackTrace));
                throw E;
            }

            return _bReturn;
        }

        /// <summary>
        /// 폴더 추가 > 미리만들어줄경우 
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool CreateFolder(CDBurnData.FileItem _CurrentItem, CDBurnData.FileItem file)
        {
            // Returns false when the folder already exists or its parent cannot be found, and true
            // when it is created. In a subfolder the parent path comes from _CurrentItem's chain,
            // _CurrentItem included: with _CurrentItem Img under Docs and file Raw, DestPath is
            // \Docs\Img\ and the existence check uses \Docs\Img\Raw\.
            bool _bReturn = false;

            try
            {
                if (_CurrentItem == null ||
                _CurrentItem.CurrentDir == null ||
                _CurrentItem.CurrentDir == @"\" ||
                _CurrentItem.CurrentDir == "")
                {
                    // At the root the existence check uses \Name\, and the trailing backslash
                    // marks a folder path.
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(@"\" + file.Name + @"\") as RocketDivision.StarBurnX.IDataFolder;
                    if (m_crossThreadParam_CurFolder != null)
                    {
                        return false;
                    }
                    // If the lookup of \ gives no folder, the burner itself serves as the root
                    // folder.
                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(@"\") as RocketDivision.StarBurnX.IDataFolder;
                    if (m_crossThreadParam_CurFolder == null)
                    {
                        m_crossThreadParam_CurFolder = this.m_dataBurner;
                    }
                }
                else
                {
                    //DestinationPath

                    CDBurnData.FileItem parent = _CurrentItem;
                    string DestPath = "";

                    while (!parent.Name.Equals(""))
                    {
                        DestPath = parent.Name + @"\" + DestPath;
                        parent = parent.Parent;
                    }

                    DestPath = @"\" + DestPath;

                    string addPath = DestPath + file.Name + @"\";

                    m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(addPath) as RocketDivision.StarBurnX.IDataFolder;
                    if (m_crossThreadParam_CurFolder != null)
                    {
                        System.Diagnostics.Trace.WriteLine("Folder Exist..... Skip Create Folder Name is {0}", file.Name);
                        return false;
                    }
                    else
                    {
                        m_crossThreadParam_CurFolder = m_dataBurner.GetFileObject(DestPath) as RocketDivision.StarBurnX.IDataFolder;
                    }

                    // Stores the parent's disk path on the item; AddFolder and the directory
                    // branch of the second AddFile read it back.
                    file.DestinationPath = DestPath;

                }
                if (m_crossThreadParam_CurFolder != null)
                {
                    RocketDivision.StarBurnX.IDataFolder dataFolder = m_crossThreadParam_CurFolder.CreateFolder(file.Name);
                    if (dataFolder.LastError != null)
                        Trace.WriteLine(string.Format("ErrorCode:{0},Error:{1}", dataFolder.LastErrorCode, dataFolder.LastError));
                    _bReturn = true;

                    Trace.WriteLine(
@"-------------------------------------------------------------------------------------------------------------------------------");
                    Trace.WriteLine(string.Format(@"Added Folder:{0}
Source Path:{1}
Destination Path:{2}", file.Name, file.FullSourcePath, file.DestinationPath));
                }
                else
                {
                    Trace.WriteLine("ADD folder - DestinationPath:" + file.DestinationPath);
                }
            }

            catch (Exception E)
            {
                ResultCode = m_crossThreadParam_CurFolder.LastErrorCode;
                Trace.WriteLine(string.Format("AddFile()-{0},{1}", E.Message, E.StackTrace));
                throw E;
            }

            return _bReturn;
        }
        
        /// <summary>                   
        /// 하나의 파일을 재거!
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool RemoveFile(CDBurnData.FileItem fileitem)
        {
            // Returns true when the entry is removed or is already absent from its folder, and
            // false when the folder itself is not found. Failures set ResultCode and are rethrown.
            bool _bReturn = false;
            RocketDivision.StarBurnX.IDataFolder _dataFolder = null;
            RocketDivision.StarBurnX.IDataFile _file = null;
            string FileName = "";

            // Folders are looked up with a trailing backslash, files by their bare name.
            if (fileitem.IsDirectory)
                FileName = fileitem.Name + @"\";
            else
                FileName = fileitem.Name;

            // Rebuilds DestinationPath from the parent's own DestinationPath and name, so a parent
            // Img with DestinationPath \Docs\ gives \Docs\Img\. The folder lookup below uses this
            // value.
            if (fileitem.Parent != null)
                fileitem.DestinationPath = fileitem.Parent.DestinationPath + fileitem.Parent.Name + @"\";

            try
            {
                CDBurnData.FileItem parent = fileitem.Parent;
                // An item whose parent is the nameless root is removed straight from the burner's
                // root; Parent has to be non-null at this point.
                if (parent.Name.Equals(""))
                {
                    _dataFolder = m_dataBurner;
                }
                else
                {
                    string DestPath = "";

                    while (!parent.Name.Equals(""))
                    {
                        DestPath = parent.Name + @"\" + DestPath;
                        parent = parent.Parent;
                    }

                    DestPath = @"\" + DestPath;
                    _dataFolder = m_dataBurner.GetFileObject(fileitem.DestinationPath) as RocketDivision.StarBurnX.IDataFolder;
                }
                if (_dataFolder == null)
                {
                    return false;
                }

                _file = _dataFolder.GetFileObject(FileName);

                if (_file == null)
                {
                    return true;
                }
                    
                _dataFolder.Files.Remove(_file);

                Trace.WriteLine(
@"-------------------------------------------------------------------------------------------------------------------------------");
                Trace.WriteLine(string.Format(@"Removed File:{0}
Source Path:{1}
Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, fileitem.DestinationPath));

                _bReturn = true;
            }
            catch (Exception E)
            {
                ResultCode = m_dataBurner.LastErrorCode;
                Trace.WriteLine(E.Message + E.StackTrace);
                throw E;
            }
            return _bReturn;
        }

        private void RemoveSubList(CDBurnData.FileItem file)
        {
            // Walks the children from last to first, skips the .. entry, and removes each child
            // from the compilation, recursing through RemoveFolder for subfolders; the FileList
            // itself is not changed.
            int _Num = file.FileList.Count;
            int _Index = 0;

            for (_Index = _Num - 1; _Index >= 0; _Index--)
            {
                if (!file.FileList[_Index].Name.Equals(".."))
                {
                    if (file.FileList[_Index].IsDirectory)
                    {
                        RemoveFolder(file.FileList[_Index]);
                    }
                    else
                    {
                        RemoveFile(file.FileList[_Index]);
                    }
                }
            }
        }

        /// <summary>
        /// 폴더를 재거!
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool RemoveFolder(CDBurnData.FileItem fileitem)
        {
            // Returns false when either the parent folder or the folder entry is not found, and
            // also when the library reports a non-success code after the removal.
            bool _bReturn = false;
            RocketDivision.StarBurnX.IDataFolder _dataFolder = null;
            RocketDivision.StarBurnX.IDataFile _dataFile = null;
            string FileName = "";
            FileName = fileitem.Name + @"\";
            //@"\" 상위 폴더의 Bullshit 한 destination경로 복구.
            if (fileitem.Parent != null)
                fileitem.DestinationPath = fileitem.Parent.DestinationPath + fileitem.Parent.Name + @"\";
            else fileitem.DestinationPath = @"\";

            try
            {
                // A missing parent or a nameless root parent means the folder sits in the burner's
                // root.
                if (fileitem.Parent == null || fileitem.Parent.Name.Equals(""))
                {
                    _dataFolder = m_dataBurner;
                }
                else
                {
                    CDBurnData.FileItem parent = fileitem.Parent;
                    string DestPath = "";

                    while (!parent.Name.Equals(""))
                    {
                        DestPath = parent.Name + @"\" + DestPath;
                        parent = parent.Parent;
                    }

                    DestPath = @"\" + DestPath;
                    _dataFolder = m_dataBurner.GetFileObject(DestPath) as RocketDivision.StarBurnX.IDataFolder;
                }
                if (_dataFolder == null)
                {
                    return false;
                }
                _dataFile = _dataFolder.GetFileObject(FileName);                 
                if (_dataFile == null)
                {
                    return false;
                }
                //Library bullshit 해결을 위해 아이템 갯수만큼 삭제...흑. 
                RemoveSubList(fileitem);
                _dataFolder.Files.Remove(_dataFile);

                // Success is judged by the parent folder's LastErrorCode after the removal, not by
                // an exception.
                if(_dataFolder.LastErrorCode == STARBURN_RESULT_CODES.ERROR_SUCCESS)
                {
                    Trace.WriteLine(
@"-------------------------------------------------------------------------------------------------------------------------------");
                    Trace.WriteLine(string.Format(@"Removed Folder:{0}
Source Path:{1}
Destination Path:{2}", fileitem.Name, fileitem.FullSourcePath, fileitem.DestinationPath));

                    _bReturn = true;
                }
                else if (_dataFolder.LastError != null)
                {
                    Trace.WriteLine(_dataFolder.LastError);
                }
            }
            catch (Exception E)
            {
                ResultCode = m_dataBurner.LastErrorCode;
                Trace.WriteLine(E.Message + E.StackTrace);
                throw E;
            }
            return _bReturn;
        }

        /// <summary>
        /// Burder에 등록된 파일 전체 삭제!
        /// </summary>
        public void RemoveAll()
        {

            // The entries are copied first so removing them does not disturb the enumeration;
            // each failure only records the error code.
            List<RocketDivision.StarBurnX.IDataFile> _files = new List<RocketDivision.StarBurnX.IDataFile>();
            foreach (RocketDivision.StarBurnX.IDataFile _entry in m_dataBurner.Files)
            {
                _files.Add(_entry);
            }
            foreach (RocketDivision.StarBurnX.IDataFile _file in _files)
            {
                try
                {
                    m_dataBurner.Files.Remove(_file);
                }
                catch
                {
                    ResultCode = m_dataBurner.LastErrorCode;
                }
            }

        }
        #endregion

        /// <summary>
        /// Compared with DiscInfo.DiscType in GetNextSessionAllow.
        /// </summary>
        private const int DISC_TYPE_DATA_MULTI_APPENDABLE = 8;
        private const int DISC_TYPE_DATA_MULTI_ERASABLE = 8192;

        /// <summary>
        /// DataBurner에 추가하기전 CDMasterization 유무를 체크하여 마스터라이제이션이 되었다면
        /// ReMaster를 위하여 m_NextSessionAllow값을 true값으로 설정해준다
        /// </summary>
        /// <param name="discInfo"></param>
        /// <returns></returns>
        private bool GetNextSessionAllow(RocketDivision.StarBurnX.DiscInfo discInfo)
        {
            // True when the disc type equals either constant; any other type gives false.
            if ((discInfo.DiscType == DISC_TYPE_DATA_MULTI_APPENDABLE)
                || (discInfo.DiscType == DISC_TYPE_DATA_MULTI_ERASABLE)
                || (discInfo.DiscType == DISC_TYPE_DATA_MULTI_APPENDABLE))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Called by the constructor; a new DataBurnerClass starts with an empty compilation.
        /// </summary>
        private void InitBurner()
        {
            m_dataBurner = new RocketDivision.StarBurnX.DataBurnerClass();
        }

        private void UninitBurner()
        {
            m_dataBurner = null;
        }

        /// <summary>
        /// 소지된 파일이 없을 경우 Burn시 예외상황 발생 ... 그 경우를 미리 체크
        /// </summary>
        /// <returns></returns>
        public bool IsBurnable()
        {
            // Counts only the root's entries, and folders are among them, so a root that holds
            // just an empty folder still counts as burnable.
            if (m_dataBurner.Files.Count > 0)
                return true;
            else return false;
        }
        public void BurnDataCD()
        {
            // Configures the burner on the calling thread and then hands the burn to a background
            // thread, so the method returns before the burn is done.
            m_dataFile = m_dataBurner.Files;

            // m_currentBurner and m_dataBurner become the same object, so DoBurn's log of
            // m_dataBurner.LastErrorCode and its check of m_currentBurner.LastErrorCode read the
            // same value.
            m_currentBurner = m_dataBurner;
            InitCurrentBurnner();

            m_currentBurner.Drive = m_activeDrive;

            // ActiveDriveSpeed must have been set, since its Speed is read here.
            m_currentBurner.WriteSpeed = m_driveSpeed.Speed;
            m_currentBurner.Mode = RocketDivision.StarBurnX.STARBURN_WRITE_MODE.MODE_AUTO;

            try
            {
                burningThread = new Thread(DoBurn);
                burningThread.IsBackground = true;
                burningThread.Start();
                // BURNING is raised after Start, so DoBurn may already be running when listeners
                // hear it.
                _ChangeBurnState(BurnStatus.BURNING);

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + e.StackTrace);
                // A thread that fails to be created or started reports the burner's last error,
                // and the exception is rethrown.
                _Error(new ErrorEventArgs(m_currentBurner.LastErrorCode, m_currentBurner.LastError));
                throw e;
            }
        }
        /// <summary>
        /// Burn에러시 예외처리 !
        /// 모니터아웃되어있던 아이템 다시 집어넣기 
        /// </summary>
        /// <param name="item"></param>
        private void RestoreData(CDBurnData.FileItem item)
        {
            // Replays a FileItem tree into the compilation. A null item starts at RootList,
            // folders are created with CreateFolder and then descended into, and files go through
            // the first AddFile overload, so a file already present returns false and is skipped.
            ObservableCollection<CDBurnData.FileItem> _RestoreData;

            if (item == null)
            {
                _RestoreData = this.RootList;
            }
            else
            {
                _RestoreData = item.FileList;
            }

            foreach (CDBurnData.FileItem _item in _RestoreData)
            {
                if (!_item.Name.Equals(".."))
                {
                    if (_item.IsDirectory)
                    {
                        CreateFolder(item, _item);
                        RestoreData(_item);
                    }
                    else
                    {
                        AddFile(item, _item);
                    }
                }
            }
        }

        private void RestoreDataFiles(RocketDivision.StarBurnX.DataFiles _dataFiles)
        {
        }

        /// <summary>
        /// Burn중 취소(임시조치..)
        /// </summary>
        public void Cancel()
        {
            // Asks the current burner to stop. Before any burn m_currentBurner is null and nothing
            // happens, and any exception from Cancel is discarded.
            try
            {
                if (m_currentBurner != null)
                {
                    m_currentBurner.Cancel();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Burn이후 Verify에 따라 처리
        /// </summary>
        private void DoBurn()
        {
            try
            {
                // Runs on burningThread. The burner is published to the window and the cancel flag
                // is cleared before Burn, so the flag read after Burn reflects only this burn.
                _MainWindow.burnThread = m_currentBurner;
                _MainWindow.IsBurningCancel = false;
                m_currentBurner.Burn(false, m_diskName, "quavilor", "MediaSuite");  //verify 처리는 다른곳에서..
                // After a cancelled burn the message box goes through the window's Dispatcher,
                // because this code runs off the UI thread. The return still runs the finally
                // blocks below, so the error-code check still follows, and so does the eject event
                // when Verify is off.
                if (_MainWindow.IsBurningCancel)
                {
                    _MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, Res.CDB_MSG_DISK_BURN_CALCEL);

                    }));
                    return;
                }

            }
            catch (Exception E)
            {
                Trace.WriteLine(E.Message + E.StackTrace);

                // Exceptions from Burn are reported but not rethrown; the finally block then acts
                // on the last error code.
                _Error(new ErrorEventArgs(E));
            }
            finally
            {
                Trace.WriteLine(string.Format("LastErrorCode:{0}", m_dataBurner.LastErrorCode));
                try
                {
                    // Any exception from this block is discarded, so the eject step in the outer
                    // finally still runs.
                    try
                    {
                        // Success with Verify on starts the verify thread, which raises eject
                        // itself; success with Verify off releases the burner here; any other code
                        // raises ERROR and the error event.
                        if (m_currentBurner.LastErrorCode == STARBURN_RESULT_CODES.ERROR_SUCCESS)
                        {
                            if (Settings.Verify)
                            {
                                Verify();
                            }
                            else
                            {

                                UnInitCurrentBurnner();
                            }
                        }
                        else
                        {
                            _ChangeBurnState(BurnStatus.ERROR);
                            Trace.Write(m_currentBurner.LastErrorCode + @"," + m_currentBurner.LastError);
                            _Error(new ErrorEventArgs(m_currentBurner.LastErrorCode, m_currentBurner.LastError));
                        }


                    }
                    catch
                    {

                    }

                }
                finally
                {
                    // With Verify off the drive is ejected after every burn, failed and cancelled
                    // ones included. With Verify on, ejection is left to DoVerify, which only
                    // starts after a successful burn.
                    if (!Settings.Verify)
                    {
                        _EjectedEvent(m_activeDrive.DriveInfo.Letter);


                    }

                }
            }
        }
        /// <summary>
        /// Shows an OK-only box owned by the main window's sub frame; DoBurn calls it through the
        /// Dispatcher.
        /// </summary>
        public void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.OK);
        }
        /// <summary>
        /// Works like MessageBoxPopupSayOk but offers OK and Cancel, and returns the button chosen.
        /// </summary>
        private MessageBoxResult MessageBoxPopupSayYes(TypedMessagePanel.MessageType msgType, string msg)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.OKCancel);
            return result;
        }
        private RocketDivision.StarBurnX.STARBURN_NAME_COLLISION_SOLUTION OnNameCollision(
string ExistingFilePath,
string AddingFilePath,
ref string AddingFileName)
        {
            // Only logs the three values. The answer is NAME_SOLUTION_KEEP_NEW in every case and
            // AddingFileName is left unchanged, even when logging throws.
            try
            {
                Trace.WriteLine(string.Format("ExistingFilePath:{0}", ExistingFilePath));
                Trace.WriteLine(string.Format("AddingFilePath:{0}", AddingFilePath));
                Trace.WriteLine(string.Format("AddingFileName:{0}", AddingFileName));
            }
            catch (Exception E)
            {
                Trace.WriteLine(E.Message + E.StackTrace);
            }

            return STARBURN_NAME_COLLISION_SOLUTION.NAME_SOLUTION_KEEP_NEW;
        }

        private void OnProgress(Int32 Percent, Int32 TimeRemaining)
        {
            // Relays the values unchanged; Int32 and int are the same type, so the casts have no
            // effect.
            _OnProgressEvent((int)Percent, (int)TimeRemaining);
        }
        private void OnVerify(Int32 Percent, Int32 TimeRemaining)
        {
            _OnVerifyProgressEvent((int)Percent, (int)TimeRemaining);
        }
        private void OnTestWriteDisabled(ref Boolean CancelBurning)
        {
        }
        private void OnBuffer(Int32 Percent)
        {
        }

        /// <summary>
        /// Verify 명시된 옵션에 따라 처리한다. 처리 이후 Unlock된 Disk는 Call을 통해 완전히 UI에 맞춰 Reset되므로
        /// 대개 Call-Back 메소드는 내부에서 Model데이터를 변경한다
        /// </summary>
        private void DoVerify()
        {
            // Runs on the thread started by Verify and does nothing when Settings.Verify is off.
            // Listeners hear VERIFY before the library verifies; afterwards the drive is ejected
            // on success or the error event fires, and UnInitCurrentBurnner runs last in both
            // cases.
            if (Settings.Verify)
            {
                try
                {
                    _ChangeBurnState(BurnStatus.VERIFY);
                    m_currentBurner.Verify();
                }
                catch (Exception E)
                {
                    // A thrown verify error is reported here, and the finally block may report the
                    // burner's error code a second time.
                    _Error(new ErrorEventArgs(E));
                }
                finally
                {
                    if (m_currentBurner == null)
                    {
                        _EjectedEvent(m_activeDrive.DriveInfo.Letter);
                    }
                    else if (m_currentBurner.LastErrorCode == STARBURN_RESULT_CODES.ERROR_SUCCESS)
                    {
                        _EjectedEvent(m_activeDrive.DriveInfo.Letter);
                    }
                    else
                    {
                        _Error(new ErrorEventArgs(m_currentBurner.LastErrorCode, m_currentBurner.LastError));
                    }
                    UnInitCurrentBurnner();
                }
            }
        }

        /// <summary>
        /// Verify시 프로그래스 팝업을 생성한는 부분  물론 Burn후 Verify가 Setting되어있을때
        /// </summary>
        private void PopupVerifyProgressWindow()
        {
            // Builds a verify progress popup around ProcessingBurning and gives it both the main
            // window and its own frame; closing the frame turns the file list back on.
            ProcessingBurning processingBurning = new ProcessingBurning();
            processingBurning._MainWindow = _MainWindow;
            MessageBoxFrame sub = new CalleVex.UI.Controls.MessageBoxFrame(processingBurning, Res.CDB_MSG_VERIFY_ING);

            processingBurning.SubFrameInstance = sub;
            sub.Closed += new SubFrameCloseEventHandler(PopupProgressWindow_Closed);

            WidgetEventAgent.PopupSubFrame(this, sub, true);
        }

        private void PopupProgressWindow_Closed(object sender, SubFrameCloseEventArgs e)
        {
            _MainWindow.ui_listviewFileList.IsEnabled = true;
        }

        /// <summary>
        /// Verify 쓰레드 생성
        /// </summary>
        public void Verify()
        {
            try
            {
                // Starts DoVerify on its own background thread; when DoBurn calls this, the burn
                // thread then finishes and verification goes on in the new thread.
                Thread verify = new Thread(DoVerify);
                verify.IsBackground = true;
                verify.Start();
            }
            catch (Exception E)
            {
                // Only failures to create or start the thread land here; errors during
                // verification are handled inside DoVerify.
                _Error(new ErrorEventArgs(E));
            }
        }
    }
}
