/*
 * Keeps a list of BnRApplicationInfo records built from device-supplied XML files and answers
 * path-matching questions about it during backup and restore. MakeXMLBody parses a list file into
 * records, and AddApplicationDetailInfo then attaches a launch count and an icon to each ID.
 * Calling InitItemExistStatus before a reload and ExcludeRemovedItemInAppListInfo after it drops
 * applications that are no longer reported. During transfer, SetTransferredApplication and
 * SetTransferredApplicationForRestore mark the record whose path appears inside a transferred file
 * path and refresh the counters that GetTotalAndTransferredCount reads. A separate dummy-folder
 * list tracks empty folders so that placeholder files can be written for them. Most matching is a
 * case-insensitive substring test on paths with the leading "drive:" part removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Kies.Interface.Framework;
using System.Xml;
using Kies.Common.MDG;
using System.IO;
using Kies.Common.Util;
using System.Diagnostics;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class BnRApplicationListManager
    {
        /// <summary>
        /// The kind bits of GetApplicationCheckvalue: phone apps ("app"), the internal drive's
        /// ("java") and the SD card's ("widget"), as the list loads name them.
        /// </summary>
        public enum APP_INFO : uint
        {
            ANDROID_PHONE = 0x00010000,
            ANDROID_INTERNAL = 0x00200000,
            ANDROID_SD = 0x00800000,
        }

        /// <summary>
        /// The drive bits of ApplicationDriveList: 0x02 chains the internal drive's list load and
        /// 0x04 the SD card's.
        /// </summary>
        public enum APP_DRIVE_INFO
        {
            DEVICE_RAM = 0x02,
            DEVICE_ROM = 0x04,
        }

        private bool _continueLoad = true;
        public bool ContinueLoad
        {
            get { return this._continueLoad; }
            set { this._continueLoad = value; }
        }

        /// <summary>
        /// Shared by every method, kept in load order; the integer indexes taken by
        /// GetApplicationElement and ChangeCheckedStatus point into this list.
        /// </summary>
        public List<BnRApplicationInfo> _ListAppListInfo;
        /// <summary>
        /// Set to true by MakeXMLBody as soon as it adds a record, and never set back to false in
        /// this class.
        /// </summary>
        private bool _bXMLLoaded;
        public bool BXMLLoaded
        {
            get { return this._bXMLLoaded; }
        }
        private int _applicationDriveList;
        public int ApplicationDriveList
        {
            get { return this._applicationDriveList; }
            set { this._applicationDriveList = value; }
        }

        private bool _isListingFinished = false;
        public bool IsListingFinished
        {
            get { return this._isListingFinished; }
            set { this._isListingFinished = value; }
        }

        /// <summary>
        /// Tested with Contains("android") in IsExistInXMLList but with Equals("android") in
        /// GetApplicationDrvName, so a value such as "android2" takes the ID-matching branch of the
        /// first method but not the folder trimming of the second.
        /// </summary>
        private string _platForm = string.Empty;
        public string PlatForm
        {
            get { return this._platForm; }
            set { this._platForm = value; }
        }

        /// <summary>
        /// Reset only by the constructor and lowered only by ReduceRequestItemIndex, which stops at
        /// zero.
        /// </summary>
        private int _currentRequestItemIndex = 0;
        /// <summary>
        /// Semicolon-joined "drive:path" entries appended by every MakeXMLBody call and never
        /// cleared here, so exception folders from earlier loads stay in effect.
        /// </summary>
        private string _appExceptFolderList = "";

        private string _topNamespace = null;
        private string _topNamespaceAttribute = null;

        /// <summary>
        /// Both counts are recomputed from the list by UpdateTransferCount after each transfer
        /// match attempt.
        /// </summary>
        private int _totalTransferAppCount = 0;
        private int _transferredAppCount = 0;
        /// <summary>
        /// Drive-stripped path of the most recently matched application; an empty value means
        /// nothing has matched yet, and IsSameApplicationTransfer then returns false.
        /// </summary>
        private string _currentDataPath = "";

        /// <summary>
        /// Entries have the form "~Drive:\folder", which is the same shape that SetDummyFolder
        /// builds and that RemoveDummyFolderList compares against.
        /// </summary>
        private List<String> _dummyFolderList = new List<string>();
        public void ReduceRequestItemIndex()
        {
            if (this._currentRequestItemIndex > 0)
                this._currentRequestItemIndex--;
        }

        /// <summary>
        /// Drops everything up to and including the first colon, e.g. "8:\komrade\opera" becomes
        /// "\komrade\opera". With no colon the index is 0, and with a colon as the last character
        /// it equals the length; in both cases the input comes back unchanged.
        /// </summary>
        public string TrimDriveLetterFromFullPath(string fullpath)
        {
            int _startIndex = fullpath.IndexOf(':') + 1;

            string _trimForDriveLetter = fullpath;
            
            if(_startIndex > 0 && _startIndex < fullpath.Length)
            {
                _trimForDriveLetter = fullpath.Substring(_startIndex, fullpath.Length - _startIndex);
            }

            return _trimForDriveLetter;
        }

        public BnRApplicationListManager()
        {
            this._ListAppListInfo = new List<BnRApplicationInfo>();
            this._currentRequestItemIndex = 0;

            this.IsListingFinished = false;

        }

        /// <summary>
        /// Uses culture-sensitive CompareTo. As a side effect it sets IsExist on the matching
        /// record, which is how a reload marks already-known applications as still present.
        /// </summary>
        private bool IsDuplicatedApplicationID(string applicationID)
        {
            bool _isDuplicated = false;

            foreach (BnRApplicationInfo item in _ListAppListInfo)
            {
                if (item.ApplicationID.CompareTo(applicationID) == 0)
                {
                    item.IsExist = true;

                    _isDuplicated = true;
                    break;
                }
            }

            return _isDuplicated;
        }

        /// <summary>
        /// Also sets IsChecked back to true on every record, so any unchecking done earlier is lost
        /// when this runs before a reload.
        /// </summary>
        public void InitItemExistStatus()
        {
            foreach (BnRApplicationInfo item in this._ListAppListInfo)
            {
                if (item == null)
                    continue;

                item.IsExist = false;
                item.IsChecked = true;
            }
        }

        /// <summary>
        /// Only clears the flags; the transfer counters keep their old values until the next
        /// SetTransferred call recomputes them.
        /// </summary>
        public void InitTransferStatus()
        {
            foreach (BnRApplicationInfo item in this._ListAppListInfo)
            {
                if (item == null)
                    continue;

                item.IsTransferred = false;
            }
        }

        /// <summary>
        /// Among checked records, preload-type apps are matched by their data path and all others
        /// by their full path, each with the "drive:" part removed. For example, full path
        /// "8:\komrade\opera" reduces to "\komrade\opera" and matches "C:\tmp\komrade\opera\a.jar".
        /// The first match wins. An empty reduced path matches any input, because Contains("") is
        /// true.
        /// </summary>
        public bool SetTransferredApplication(string transferPath)
        {
            bool _bSetTransferedApplication = false;
            string _fullPath;

            foreach (BnRApplicationInfo item in this._ListAppListInfo)
            {
                if (item.IsChecked)
                {
                    int _startIndex;

                        if (item.ApplicationType.ToLowerInvariant().Contains("preload"))
                        {
                            _startIndex = item.ApplicationDataPath.IndexOf(':') + 1;
                            _fullPath = item.ApplicationDataPath.Substring(_startIndex, item.ApplicationDataPath.Length - _startIndex);
                        }
                        else
                        {
                            _startIndex = item.ApplicationFullPath.IndexOf(':') + 1;
                            _fullPath = item.ApplicationFullPath.Substring(_startIndex, item.ApplicationFullPath.Length - _startIndex);
                        }

                    if (transferPath.ToLowerInvariant().Contains(_fullPath.ToLowerInvariant()))
                    {
                        item.IsTransferred = true;
                        _bSetTransferedApplication = true;
                        
                        _currentDataPath = _fullPath;
                        System.Diagnostics.Trace.WriteLine(string.Format("[APPLISTMANAGER] IS IN PATH path : {0}, infoPAth : {1}", transferPath, _fullPath));
                        break;
                    }
                }
            }
            // Runs whether or not anything matched, so the counters always reflect the current
            // flags.
            UpdateTransferCount();
            return _bSetTransferedApplication;
        }

        /// <summary>
        /// Same matching as SetTransferredApplication, except that it always uses ApplicationPath
        /// whatever the application type is.
        /// </summary>
        public bool SetTransferredApplicationForRestore(string transferPath)
        {
            bool _bSetTransferedApplication = false;
            string _fullpath;
            
            foreach (BnRApplicationInfo item in this._ListAppListInfo)
            {
                if (item.IsChecked)
                {
                    int _startIndex = item.ApplicationPath.IndexOf(':') + 1;

                    _fullpath = item.ApplicationPath.Substring(_startIndex, item.ApplicationPath.Length - _startIndex);

                    if (transferPath.ToLowerInvariant().Contains(_fullpath.ToLowerInvariant()))
                    {
                        _currentDataPath = _fullpath;
                        item.IsTransferred = true;
                        _bSetTransferedApplication = true;
                        System.Diagnostics.Trace.WriteLine(string.Format("[APPLISTMANAGER] IS IN PATH path : {0}, infoPAth : {1}", transferPath, _fullpath));
                        break;
                    }
                }
            }

            UpdateTransferCount();
            return _bSetTransferedApplication;
        }

        /// <summary>
        /// Total counts checked records with Status 0, and transferred counts the flagged records
        /// within that set. For example, 5 checked records, one with a nonzero Status and 2
        /// flagged, give total 4 and transferred 2 (or fewer if a flagged record is the excluded
        /// one).
        /// </summary>
        private void UpdateTransferCount()
        {
            List<BnRApplicationInfo> listAppAppInf = this._ListAppListInfo.FindAll(m => m.IsChecked && m.Status == 0);
            _totalTransferAppCount = listAppAppInf.Count;

            _transferredAppCount = listAppAppInf.FindAll(delegate(BnRApplicationInfo obj) { return obj.IsTransferred; }).Count;
        }

        /// <summary>
        /// Lets a caller tell whether a new file still belongs to the application matched last,
        /// without searching the list again.
        /// </summary>
        public bool IsSameApplicationTransfer(string path)
        {
            if (_currentDataPath != "" && path.ToLowerInvariant().Contains(_currentDataPath.ToLowerInvariant()))
            {
                return true;
            }

            return false;
        }

        public void GetTotalAndTransferredCount(out int transferred, out int total)
        {
            transferred = this._transferredAppCount;
            total = this._totalTransferAppCount;
        }

        // remove the items that have not existed.
        public void ExcludeRemovedItemInAppListInfo()
        {
            // Records re-found during a reload had IsExist set again by IsDuplicatedApplicationID;
            // the others still carry the false set by InitItemExistStatus.
            this._ListAppListInfo.RemoveAll(m => !m.IsExist);
        }

        /// <summary>
        /// Unlike the transfer matchers, this checks unchecked records too. categoryType is written
        /// only on a match; otherwise the caller's value is left as it was.
        /// </summary>
        public bool IsExistInXMLList(string strPath, ref string categoryType)
        {
            bool _exist = false;
            string _fullPath;

            if (this.PlatForm.Contains("android"))
            {

                // On this platform the file path is expected to contain the application ID itself,
                // so the ID is searched for inside the path instead of a folder path.
                BnRApplicationInfo item = this._ListAppListInfo.Find(m => strPath.ToLowerInvariant().Contains(m.ApplicationID.ToLowerInvariant()));

                if (item != null)
                {
                    _exist = true;
                    categoryType = item.ApplicationTypeCategory.ToLowerInvariant();
                    OBRARENLogger.Log(string.Format("[APPLISTMANAGER] IS IN PATH path : {0}, infoPAth : {1}, category : {2}", strPath, item.ApplicationFullPath, categoryType));
                }
            }
            else
            {
                foreach (BnRApplicationInfo item in this._ListAppListInfo)
                {
                    int _startIndex;

                    if (item.ApplicationType.ToLowerInvariant().Contains("preload"))
                    {
                        _startIndex = item.ApplicationDataPath.IndexOf(':') + 1;
                        _fullPath = item.ApplicationDataPath.Substring(_startIndex, item.ApplicationDataPath.Length - _startIndex);
                    }
                    else
                    {
                        _startIndex = item.ApplicationFullPath.IndexOf(':') + 1;
                        _fullPath = item.ApplicationFullPath.Substring(_startIndex, item.ApplicationFullPath.Length - _startIndex);
                    }

                    if (strPath.ToLowerInvariant().Contains(_fullPath.ToLowerInvariant()))
                    {
                        _exist = true;

                        categoryType = item.ApplicationTypeCategory.ToLowerInvariant();
                        System.Diagnostics.Trace.WriteLine(string.Format("[APPLISTMANAGER] IS IN PATH path : {0}, infoPAth : {1}, category : {2}", strPath, _fullPath, categoryType));
                        break;
                    }
                }
            }
                
            return _exist;
        }

        /// <summary>
        /// Each entry needs a colon; the text after the first colon has doubled backslashes
        /// collapsed. For example, an entry whose text is 0:\\data\\skip becomes \data\skip, and it
        /// then matches any path containing that text, ignoring case.
        /// </summary>
        public bool IsExceptFolder(string Listedpath)
        {
            bool _exist = false;

            string[] exceptFolderList = this._appExceptFolderList.Split(';');

            foreach (string list in exceptFolderList)
            {
                if (list == "")
                    continue;

                int startIndex = list.IndexOf(':');
                if (startIndex < 0)
                    continue;

                string path = list.Substring(startIndex+1).Replace("\\\\", "\\");

                if (Listedpath.ToLowerInvariant().Contains(path.ToLowerInvariant()))
                {
                    _exist = true;

                    break;
                }
            }

            return _exist;
        }

        /// <summary>
        /// pathValue has the form "N:file". Only a prefix that parses to 0, or that fails to parse
        /// and so yields 0, is loaded. For example, "0:C:\tmp\list.xml" loads "C:\tmp\list.xml".
        /// pathValue must contain a colon, because the slicing happens before the try block.
        /// </summary>
        public bool MakeXMLBody(string pathValue, string driveName)
        {
            bool _loadXMLBody = true;
            string _filePath = "";
            int _driveName = 0;

            _filePath = pathValue.Substring(pathValue.IndexOf(":") + 1);
            int.TryParse(pathValue.Substring(0, pathValue.IndexOf(":")), out _driveName);

            if (_driveName != 0)
            { 
                return false;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the device-supplied file
                // are not fetched.
                doc.XmlResolver = null;
                doc.Load(_filePath);

                XmlElement root = doc.DocumentElement;
                this._topNamespace = root.Name;
                this._topNamespaceAttribute = root.GetAttribute("xmlns");

                XmlElement e = (XmlElement)root.FirstChild;

                // Stops at the first self-closing element. A node that is not an element fails the
                // cast, and the catch block then returns false.
                while (e != null && !e.IsEmpty)
                {
                    // Already-listed IDs are skipped, so reloading never creates duplicates and
                    // the existing record keeps its state.
                    if (IsDuplicatedApplicationID(e.GetAttribute("AppId")) == true)
                    {
                        e = (XmlElement)e.NextSibling;
                        continue;
                    }

                    XmlNodeList Childnodelist = e.ChildNodes;
                    BnRApplicationInfo listElements = new BnRApplicationInfo();

                    listElements.ApplicationID = e.GetAttribute("AppId");
                    listElements.ApplicationName = e.GetAttribute("Name");
                    // This flag is for finding files in preload folder - only used in preload application type
                    bool bCheckpointdata = false;

                    foreach (XmlElement type in Childnodelist)
                    {

                        // Child names are compared lowercased and exactly. Any other child element
                        // is ignored.
                        if (type.LocalName.ToLowerInvariant().CompareTo("type") == 0)
                            listElements.ApplicationType = type.InnerText;
                        else if (type.LocalName.ToLowerInvariant().CompareTo("version") == 0)
                            listElements.ApplicationVersion = type.InnerText;
                        else if (type.LocalName.ToLowerInvariant().CompareTo("size") == 0)
                        {
                            uint _size = 0;
                            // A size that does not parse is stored as 0.
                            uint.TryParse(type.InnerText, out _size);
                            listElements.ApplicaionSize = _size;
                        }
                        else if (type.LocalName.ToLowerInvariant().CompareTo("datapath") == 0)
                        {
                            // Records that a data path was given, so the fallback "\Data" path
                            // further down is not applied.
                            bCheckpointdata = true;
                            listElements.ApplicationDataPath = type.InnerText.Replace("\"", "");
                        }
                        else if (type.LocalName.ToLowerInvariant().CompareTo("exceptionfolderpath") == 0)
                        {
                            string exceptionPath = type.InnerText.Replace("\"", "");
                            if (exceptionPath != "")
                            {
                                _appExceptFolderList += exceptionPath + ";";
                            }
                        }
                        else if (type.LocalName.ToLowerInvariant().CompareTo("path") == 0)
                            listElements.ApplicationFullPath = type.InnerText.Replace("\"", "");
                    }

                    listElements.IsChecked = true;
                    // The driveName argument becomes the category ("app", "java" or "widget" per
                    // the enum notes), which later drives file types, load types and check bits.
                    listElements.ApplicationTypeCategory = driveName;
                    string applicationDriveName = "";
                    string _checkdriveName;

                    // The exact "preload" test here is stricter than the Contains("preload") used
                    // by the matchers, so a type such as "preload2" takes its drive name from the
                    // full path.
                    if (listElements.ApplicationType.ToLowerInvariant().CompareTo("preload") == 0)
                        _checkdriveName = listElements.ApplicationDataPath;
                    else
                        _checkdriveName = listElements.ApplicationFullPath;


                    int driveNameIndex = -1;

                    driveNameIndex = _checkdriveName.IndexOf(':');

                    // A colon at index 0 or no colon at all leaves the name empty, and the record
                    // then falls back to the driveName argument.
                    if (driveNameIndex > 0 && driveNameIndex < _checkdriveName.Length)
                    {
                        applicationDriveName = _checkdriveName.Substring(0, driveNameIndex);
                    }

                    if (applicationDriveName != "")
                    {
                        if (applicationDriveName.ToLowerInvariant().CompareTo("internal".ToLowerInvariant()) == 0)
                        {
                            listElements.ApplicationDriveName = "internal";
                        }
                        else
                        {
                            // For example, "~8:\komrade\x" yields "8". Any name other than
                            // "internal" (compared ignoring case) keeps its text with tildes
                            // removed.
                            listElements.ApplicationDriveName = applicationDriveName.Replace("~", "");
                        }
                    }
                    else
                    {
                        listElements.ApplicationDriveName = driveName;
                    }

                    if (listElements.ApplicationFullPath == "")
                    {
                        // Synthesized when no path child was given, e.g. "java:\com.example" for
                        // category "java" and ID "com.example".
                        listElements.ApplicationFullPath = driveName + ":\\" + listElements.ApplicationID;
                    }

                    if ((bCheckpointdata == false) && (listElements.ApplicationType.ToLowerInvariant().Contains("preload")))
                    {
                        listElements.ApplicationDataPath = listElements.ApplicationFullPath + "\\Data";
                    }


                    this._ListAppListInfo.Add(listElements);
                    this._bXMLLoaded = true;

                    e = (XmlElement)e.NextSibling;
                }

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] MakeXMLBody " + e.Message + e.StackTrace);
                return false;
            }

            return _loadXMLBody;
        }


        /// <summary>
        /// Uses the same "N:file" prefix rule as MakeXMLBody. Only the root's first child element
        /// is read, so each detail file describes one application.
        /// </summary>
        public bool AddApplicationDetailInfo(string pathValue)
        {
            bool _addDetailInfo = true;
            string _filePath = "";
            _filePath = pathValue.Substring(pathValue.IndexOf(":") + 1);
            int _driveName = 0;
            int.TryParse(pathValue.Substring(0, pathValue.IndexOf(":")), out _driveName);

            if (_driveName != 0)
            {
                return false;
            }

            try
            {
                string strAppId = "";
                int nLaunchCount = 0;
                
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                byte[] _iconImage;
                doc.Load(_filePath);

                XmlElement root = doc.DocumentElement;
                this._topNamespace = root.Name;
                this._topNamespaceAttribute = root.GetAttribute("xmlns");

                XmlElement e = (XmlElement)root.FirstChild;
                XmlNodeList Childnodelist = e.ChildNodes;

                if (e != null)
                {
                    _iconImage = null;
                    nLaunchCount = 0;

                    strAppId = e.GetAttribute("AppId");

                    foreach (XmlElement type in Childnodelist)
                    {
                        // Names are matched by substring here, unlike the exact match in
                        // MakeXMLBody.
                        if (type.LocalName.ToLowerInvariant().Contains("launchcount"))
                            int.TryParse(type.InnerText, out nLaunchCount);
                        else if (type.LocalName.ToLowerInvariant().Contains("icon"))
                        {
                            // A bad base64 icon is logged and left null without aborting the rest
                            // of the element.
                            try
                            {
                                if (type.InnerXml != "")
                                {
                                    _iconImage = Convert.FromBase64String(type.InnerXml);
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] AddApplicationDetailInfo " + ex.Message + ex.StackTrace);

                                _iconImage = null;
                            }
                        }
                    }

                    // Overwrites the icon even when it is null, so a detail file without a usable
                    // icon clears any earlier one. The method still returns true when no record
                    // has this ID.
                    this.UpdateApplicationLoadCount(strAppId, nLaunchCount, _iconImage);
                }

                return _addDetailInfo;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] LoadXMLDetailInfo Exception occured Msg : " + ex.Message + ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Adds "~Drive:dir" only when the folder lies under a checked application and has a
        /// parent, i.e. its last backslash is after index 0. Before adding, entries that the parent
        /// path contains are removed. For example, with "~0:\a\b" listed, adding "\a\b\c" removes
        /// it and stores "~0:\a\b\c", so only the deepest empty folders remain.
        /// </summary>
        public bool SetDummyFolder(string strDirectoryPath, string DriveName)
        {
            // The strDirectoryPath is always started with '\\' 
            bool _bChecked = false;
            string dummyTgt = "~" + DriveName + ":" + strDirectoryPath;

            if (isBackupTarget(dummyTgt) == true)
            {
                string dummyPath = "";
                int lastSlash = strDirectoryPath.LastIndexOf('\\');
                if (lastSlash > 0)
                {
                    dummyPath = "~" + DriveName + ":" + strDirectoryPath.Substring(0, lastSlash);

                    // Duplicate check && Remove sub folder path
                    for (int i = _dummyFolderList.Count - 1; i >= 0; i--)
                    {
                        string item = this._dummyFolderList[i];
                        System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] RemoveDummyPathChk : " + dummyPath + ". / dummy path : " + item);

                        if (dummyPath.ToLowerInvariant().Contains(item.ToLowerInvariant()))
                        {
                            System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] RemoveDummyPath : " + dummyPath + ". / dummy path : " + item);
                            this._dummyFolderList.RemoveAt(i);
                        }
                    }

                    this._dummyFolderList.Add(dummyTgt);

                    _bChecked = true;
                }
            }

            return _bChecked;
        }

        /// <summary>
        /// BnRApplicatonList Info chunk also send to client
        /// this function prepare additional informaiton and BnRapplicationListInfo (ApplicationID and Icon Image) chunk
        /// </summary>
        public void MakeApplicationIconsInTargetFolder(ref SBUManager sbuManager, string version)
        {
            // sbuManager is only read from and written into, never replaced, so the ref does not
            // change the caller's variable.
            if (sbuManager == null)
            {
                return;
            }

            // Each package gets an icon block and an ID block, which is why the count is doubled.
            // One more slot holds the count block at index 0. For example, 3 packages give the
            // text "6" and Init(7), with packages numbered 1 to 3.
            AdditionalInfo _addIconInfo = new AdditionalInfo();

            int checkedCount = this.GetCheckedApplicationListCount() * 2;
            _addIconInfo.Init((int)(checkedCount + 1));
            _addIconInfo.setAddBlock(ADDTYPE.AF_PKG_COUNT, 0, Encoding.UTF8.GetBytes(checkedCount.ToString()));

            int applicationCount = 1;

            foreach (BnRApplicationInfo info in this._ListAppListInfo)
            {

                if (info == null)
                    continue;

                if (info.IsChecked && info.Status == 0)
                {
                    // The same filter as the count above, so the number of blocks matches the size
                    // given to Init.
                    _addIconInfo.setAddBlock(ADDTYPE.AF_PKG_ICON, (uint)applicationCount, info.AppIcon);
                    _addIconInfo.setAddBlock(ADDTYPE.AF_PKG_ID, (uint)applicationCount, Encoding.UTF8.GetBytes(info.ApplicationID));

                    applicationCount++;
                }
            }

            ContentBlock _additionalContentType = new ContentBlock();
            _additionalContentType.Init();

            _additionalContentType.eDataType = DATATYPE.DT_TYPE_ADDITIONALINFO;
            _additionalContentType.ulBlockSize = (ulong)_addIconInfo.size();
            _additionalContentType.strTitle = "TestBlock AddInfo";
            _additionalContentType.strVersion = version;
            _additionalContentType.byContentBlock = _addIconInfo.toByte();

            sbuManager.AddInfoType = SBUTYPE.SBU_ADDINFO;
            sbuManager.AddInfoBlock = _additionalContentType;
        }

        /// <summary>
        /// Always returns a new entry with size 0 and internal storage. The category is matched by
        /// substring, and anything that is neither "java" nor "widget", including an empty
        /// category, becomes a phone file.
        /// </summary>
        private SBUFile MakeSBUFileItem(int fileCount, string filePath, string driveName, string tempPath, string category)
        {  
            SBUFile tmpFile = new SBUFile();

            tmpFile.m_index = fileCount;
            tmpFile.m_dataItem.strFilepath = tempPath + filePath;
            tmpFile.m_field.orginalPath = driveName + ":" + filePath;
            tmpFile.m_field.savePath = tempPath + filePath;

            if (category.ToLowerInvariant().Contains("java"))
            {
                tmpFile.m_field.efileType = FILETYPE.FTYPE_JAVAAPP;
            }
            else if (category.ToLowerInvariant().Contains("widget"))
            {
                tmpFile.m_field.efileType = FILETYPE.FTYPE_WIDGET;
            }
            else
            {
                tmpFile.m_field.efileType = FILETYPE.FTYPE_PHONE;
            }

            tmpFile.m_field.eStorage = STORAGETYPE.STORAGE_INTERNAL;
            tmpFile.m_dataItem.ullSize = 0;

            return tmpFile;
        }

        /// <summary>
        /// Writes a zero-byte placeholder file on disk for each remaining dummy folder and adds a
        /// matching entry, advancing _fileCount each time.
        /// </summary>
        public void MakeDummyFileListInSBU(ref SBUManager _sbuManager, ref int _fileCount, string _tempPath, int caller)
        {
            foreach (string item in this._dummyFolderList)
            {
                int dummyFolderDriveName = item.IndexOf(":");
                // Everything before the colon is kept, tilde included, so the original path comes
                // out as e.g. "~0:\a\b\BnRDummyZeroFile.bnr".
                string driveName = item.Substring(0, dummyFolderDriveName);
                string furtherFolderName = item.Substring(dummyFolderDriveName + 1) + "\\BnRDummyZeroFile.bnr";

                string category = GetApplicationCategory(furtherFolderName);

                string savePath = _tempPath;
                // With caller 2 the files go under an APPLICATION subfolder, e.g.
                // "C:\t\APPLICATION\a\b\BnRDummyZeroFile.bnr" for the entry "~0:\a\b" and temp
                // path "C:\t".
                if (caller == 2)
                {
                    savePath += "\\APPLICATION";
                }

                MakeDummyFolderAndFile(savePath + furtherFolderName);

                SBUFile _item = MakeSBUFileItem(_fileCount, furtherFolderName, driveName, savePath, category);

                if (_item != null)
                {
                    _fileCount++;
                    _sbuManager.FileList.Add(_item);
                }
            }
        }

        /// <summary>
        /// Returns the category of the first checked record whose drive-stripped path occurs in
        /// folderPath, or "" when none does.
        /// </summary>
        private string GetApplicationCategory(string folderPath)
        {
            string _category = "";

            foreach (BnRApplicationInfo appInfo in this._ListAppListInfo)
            {
                if (appInfo.IsChecked == false)
                {
                    continue;
                }

                string _removedDriveLetterFromPath = "";

                if (appInfo.ApplicationType.ToLowerInvariant().Contains("preload"))
                {
                    _removedDriveLetterFromPath = this.TrimDriveLetterFromFullPath(appInfo.ApplicationDataPath);
                }
                else
                {
                    _removedDriveLetterFromPath = TrimDriveLetterFromFullPath(appInfo.ApplicationFullPath);
                }

                if (folderPath.ToLowerInvariant().Contains(_removedDriveLetterFromPath.ToLowerInvariant()))
                {
                    _category = appInfo.ApplicationTypeCategory;
                    break;
                }
            }

            return _category;
        }

        private void MakeDummyFolderAndFile(string path)
        {
            string dirPath = path.Substring(0, path.LastIndexOf('\\'));

            // If the folder cannot be created, the method returns without a file and without
            // reporting the failure.
            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (IOException)
            {
                return;
            }
            catch (Exception)
            {
                return;
            }

            // OpenOrCreate leaves an existing file's contents in place; any exception thrown here
            // reaches the caller.
            FileStream dummyFile = new FileStream(path, FileMode.OpenOrCreate);

            if (dummyFile != null)
            {
                dummyFile.Close();
                dummyFile.Dispose();
            }
        }

        /// <summary>
        /// A file arriving in a folder means that folder, and any folder above it, is no longer
        /// empty. For example, "\a\b\c\f.txt" gives "~0:\a\b\c", which contains and so removes
        /// "~0:\a\b". Returns true whenever the path has a backslash after index 0, even if nothing
        /// was removed.
        /// </summary>
        public bool RemoveDummyFolderList(string filePath, string DriveName)
        {
            // The strDirectoryPath is always started with '\\' 
            bool _bChecked = false;
            string dummyPath = "";
            int lastSlash = filePath.LastIndexOf('\\');
            if (lastSlash > 0)
            {
                dummyPath = "~" + DriveName + ":" + filePath.Substring(0, lastSlash);

                System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] RemoveDummyFolder : " + dummyPath + ". / file path : " + filePath + " / lastindex : " + lastSlash.ToString());
                // Remove Dummy Folder
                for (int i = _dummyFolderList.Count - 1; i >= 0; i--)
                {
                    string item = this._dummyFolderList[i];

                    if (dummyPath.ToLowerInvariant().Contains(item.ToLowerInvariant()))
                    {
                        System.Diagnostics.Trace.WriteLine("[Kies2.0][BnR] RemoveDummyPath : " + dummyPath + ". / dummy path : " + item);
                        this._dummyFolderList.RemoveAt(i);
                    }
                }

                _bChecked = true;
            }

            return _bChecked;
        }

        /// <summary>
        /// Compares the full stored path, drive prefix included, so a "~Drive:" target matches apps
        /// stored with a tilde form such as "~8:\komrade\x". Preload apps are tested only against
        /// their data path.
        /// </summary>
        private bool isBackupTarget(string folderPath)
        {
            bool _isbackupTarget = false;

            foreach (BnRApplicationInfo info in this._ListAppListInfo)
            {
                if (info.IsChecked == false)
                    continue;

                if (info.ApplicationType.ToLowerInvariant().Contains("preload"))
                {
                    if(folderPath.ToLowerInvariant().Contains(info.ApplicationDataPath.ToLowerInvariant()) == false)
                        continue;

                    _isbackupTarget = true;
                    break;
                }

                if (folderPath.ToLowerInvariant().Contains(info.ApplicationFullPath.ToLowerInvariant()))
                {
                    _isbackupTarget = true;
                    break;
                }
            }

            return _isbackupTarget;
        }

        // app full path = "8:\komrade\opera_mini_declean"
        // remove discriminant and only make name of volume.
        public string GetApplicationDrvName(string folderPath)
        {
            string driveName = "";

            foreach (BnRApplicationInfo info in this._ListAppListInfo)
            {
                if (info.IsChecked == false)
                {
                    continue;
                }

                string _removedDriveLetterFromPath = "";

                if (info.ApplicationType.ToLowerInvariant().Contains("preload"))
                {
                    _removedDriveLetterFromPath = this.TrimDriveLetterFromFullPath(info.ApplicationDataPath);
                }
                else
                {
                    _removedDriveLetterFromPath = TrimDriveLetterFromFullPath(info.ApplicationFullPath);

                    // On exactly "android", the last folder is cut off as well, so for example
                    // "8:\komrade\opera_mini_declean" matches by "\komrade".
                    if (this._platForm.Equals("android"))
                    {
                        _removedDriveLetterFromPath = _removedDriveLetterFromPath.Substring(0, _removedDriveLetterFromPath.LastIndexOf("\\"));
                    }
                }

                if (folderPath.ToLowerInvariant().Contains(_removedDriveLetterFromPath.ToLowerInvariant()))
                {
                    driveName = info.ApplicationDriveName;
                    break;
                }
            }

            return driveName;
        }

        /// <summary>
        /// Updates every record with this ID using ordinal equality, and stores the icon even when
        /// it is null.
        /// </summary>
        public void UpdateApplicationLoadCount(string appID, int nCount, byte[] bt)
        {
            foreach (BnRApplicationInfo element in this._ListAppListInfo)
            {
                if (element.ApplicationID == appID)
                {
                    element.LoadCount = nCount;
                    element.AppIcon = bt;
                }
            }
        }

        public void UpdateApplicationIcon(string appID, byte[] bt)
        {

            foreach (BnRApplicationInfo element in this._ListAppListInfo)
            {
                // An empty array is ignored, so an existing icon is kept rather than blanked.
                if (element.ApplicationID == appID && bt.Length != 0)
                    element.AppIcon = bt;
            }
        }

        public bool IsJavaApplicationListExist()
        {
            bool _isexisted = false;

            // Unchecked records count as well.
            foreach (BnRApplicationInfo m in this._ListAppListInfo)
            {
                if (m.ApplicationTypeCategory.ToLowerInvariant().Contains("java".ToLowerInvariant()))
                {
                    _isexisted = true;
                    break;
                }
            }

            return _isexisted;
        }

        /// <summary>
        /// ORs together the APP_INFO bits of checked records, comparing categories exactly. For
        /// example, checked "app" and "java" records give 0x00210000.
        /// </summary>
        public uint GetApplicationCheckValue()
        {
            uint checkValue = 0;
            foreach (BnRApplicationInfo info in this._ListAppListInfo)
            {
                if (info.IsChecked == true)
                {
                    if (info.ApplicationTypeCategory.ToLowerInvariant().CompareTo("java") == 0)
                    {
                        checkValue = checkValue | 0x00200000;
                    }
                    else if (info.ApplicationTypeCategory.ToLowerInvariant().CompareTo("widget") == 0)
                    {
                        checkValue = checkValue | 0x00800000;
                    }
                    else if (info.ApplicationTypeCategory.ToLowerInvariant().CompareTo("app") == 0)
                    {
                        checkValue = checkValue | 0x00010000;
                    }
                }
            }

            return checkValue;
        }

        /// <summary>
        /// Hands out each record once, in list order, marking it as requested. No mark is cleared
        /// in this class. When every record has been handed out it returns null and leaves
        /// nLoadType as it was.
        /// </summary>
        public string GetNextApplicationID(ref int nLoadType)
        {
            foreach (BnRApplicationInfo element in this._ListAppListInfo)
            {
                if (element._isLoadingRequested == true)
                    continue;

                if (element.ApplicationTypeCategory.ToLowerInvariant().Contains("java".ToLowerInvariant()))
                    nLoadType = 3;
                else if (element.ApplicationTypeCategory.ToLowerInvariant().Contains("widget".ToLowerInvariant()))
                    nLoadType = 5;
                else
                            nLoadType = 1;

                element._isLoadingRequested = true;
                return element.ApplicationID;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the index is at or beyond the end of the list.
        /// </summary>
        public BnRApplicationInfo GetApplicationElement(int index)
        {
            if (index < this._ListAppListInfo.Count())
            {
                return this._ListAppListInfo[index];
            }
            else return null;
        }

        /// <summary>
        /// Returns the first record whose ID is ordinally equal, or null.
        /// </summary>
        public BnRApplicationInfo GetApplicationElement(string ApplicationID)
        {
            return this._ListAppListInfo.Find(item => item.ApplicationID.Equals(ApplicationID));
        }

        public int GetApplicationListCount()
        {
            return this._ListAppListInfo.Count();
        }

        public bool IsAppListFinished()
        {
            // Reports whether listing has completed.
            return this.IsListingFinished;
        }

        /// <summary>
        /// Uses the same filter as UpdateTransferCount and the icon packaging, so these counts
        /// agree.
        /// </summary>
        public int GetCheckedApplicationListCount()
        {
            return this._ListAppListInfo.FindAll(m => m.IsChecked && m.Status == 0).Count;
        }

        /// <summary>
        /// Unlike the count, this includes checked records with a nonzero Status. A size above
        /// Int32.MaxValue makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        public uint GetCheckedApplicationSize()
        {
            uint _size = 0;

            foreach (BnRApplicationInfo info in this._ListAppListInfo)
            {
                if (info == null)
                    continue;

                if (info.IsChecked == false)
                    continue;

                _size = _size + (uint)Convert.ToInt32(info.ApplicaionSize);
            }

            return _size;
        }

        /// <summary>
        /// Unlike GetApplicationCheckValue, this matches by substring and tests "app" first, so a
        /// category containing both "app" and "java" sets only the phone bit.
        /// </summary>
        public uint GetApplicationCheckvalue()
        {
            uint _checkValue = 0;

            foreach (BnRApplicationInfo item in _ListAppListInfo)
            {
                if (item.IsChecked == false)
                    continue;

                if (item.ApplicationTypeCategory.ToLowerInvariant().Contains("app"))
                {
                    _checkValue = _checkValue | 0x00010000;
                }
                else if (item.ApplicationTypeCategory.ToLowerInvariant().Contains("java"))
                {
                    _checkValue = _checkValue | 0x00200000;
                }
                else if (item.ApplicationTypeCategory.ToLowerInvariant().Contains("widget"))
                {
                    _checkValue = _checkValue | 0x00800000;
                }
            }

            return _checkValue;
        }

        public void ChangeCheckedStatus(bool checkedStatus, int index)
        {
            // An index at or beyond the end of the list is silently ignored.
            if (index < this._ListAppListInfo.Count())
            {
                this._ListAppListInfo[index].IsChecked = checkedStatus;
            }
        }
    }
}
