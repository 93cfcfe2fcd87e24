/*
 * Reads and writes a desktop memo collection held in one local file and hands it out as a
 * MemoItems object. Loading and saving run as background work from the base class. DoLoadingWork
 * picks a reader by file extension: encrypted .smm through StreamCrypto and XmlSerializer, .nmf
 * through MemoDBHandler, and .dif through ImportPrePIMSData. Saving is done by DoSavingWork and
 * writes only .smm files. Voice memo audio is moved between loose files and Base64 text inside
 * each MemoItem, so the saved file carries the audio. The shared state is _data, the header
 * password and InputPassword.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Policy;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using System.Diagnostics;

using DeviceDataServiceLib;
using System.IO.Packaging;
using System.Threading;
using Kies.Common.Util;
using Kies.Interface.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Load and save failures are reported in two ways: the base-class State becomes Failed, and
    /// the static error flags below are set.
    /// </summary>
    public class MemoLocalService : PimsLocalServiceBase<MemoItems>
    {
        /// <summary>
        /// These static flags are shared by every instance, and this class only ever sets them to
        /// true, never back to false.
        /// </summary>
        public static Boolean IsMemoComputerErrorLoad = false;
        public static Boolean IsMemoComputerErrorSave = false;
        public static Boolean IsMemoComputerErrorUnknown = false;
        /// <summary>
        /// Written into the header of every saved .smm file. A loaded header must match it, or
        /// match _oldDBVersion_1, or the load throws InvalidDataException.
        /// </summary>
        public override string _currentDBVersion
        {
            get
            {
                return "Version:1.00;";
            }
        }

        /// <summary>
        /// Passed into the HeaderData built by SaveSMMFile, next to the version and the password.
        /// </summary>
        public override string _superKey
        {
            get
            {
                return "KiesWin";
            }
        }
        /// <summary>
        /// This older header version is still accepted on load. Its items have their memo types
        /// remapped, and it takes no password check.
        /// </summary>
        string _oldDBVersion_1 = "Version:0.95;";
        /// <summary>
        /// The password is stored both in the header and in InputPassword. An .smm file can be
        /// opened without a prompt only if InputPassword matches the password in the file header.
        /// The collection starts empty, so ReadPMPMemo has a list to append to.
        /// </summary>
        public MemoLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, "", stateChanged)
        {
            _header.password = password;
            InputPassword = password;
            IsDevice = false;
            _data = new MemoItems();
        }

        /// <summary>
        /// Drops the references to the password strings and the collection when the object is
        /// collected.
        /// </summary>
        ~MemoLocalService()
        {
            _header.password = null;
            InputPassword = null;
            _data = null;
        }

        /// <summary>
        /// Each call rewrites the profile limits on _data through SetProfileInfo. This also
        /// overwrites the CopePage and MemoMaxBytes values set by the .nmf and .dif loaders.
        /// </summary>
        public override object GetItems()
        {
            if (_data != null)
            {
                SetProfileInfo();
            }

            return _data;
        }

        public override bool RequestLoadData()
        {
            // A second request while a load or save is in progress is turned down instead of being
            // queued.
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return false;
            }

            return base.RequestLoadData();
        }

        /// <summary>
        /// Checks that the target can be written before storing obj as _data and handing off to the
        /// base class. If the state is busy, the method returns SaveFailReason.None after the
        /// assert, and no save is started.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return SaveFailReason.None;
            }

            DirectoryInfo dangerFolder = new DirectoryInfo(_filePath);
            // If the path already exists, its own access rules and read-only flag are checked. If
            // it does not exist, the access rules of its parent directory are checked instead.
            if (Directory.Exists(_filePath) || File.Exists(_filePath))
            {
                DirectorySecurity dangerFolderSecurity = dangerFolder.GetAccessControl();
                // Protected access rules, meaning rules that do not inherit from the parent, are
                // treated as a folder the user may not write to.
                if (dangerFolderSecurity.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;

                FileInfo fi = new FileInfo(_filePath);
                if (fi.IsReadOnly)
                    return SaveFailReason.Impossible;
            }
            else
            {
                FileInfo fi = new FileInfo(_filePath);
                if (fi.Attributes == FileAttributes.Directory)
                    return SaveFailReason.Impossible;

                dangerFolder = new DirectoryInfo(fi.Directory.FullName);
                DirectorySecurity dangerFolderSecurity = dangerFolder.GetAccessControl();

                if (dangerFolderSecurity.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;
            }

            // If obj is not a MemoItems, the "as" cast leaves _data null.
            _data = obj as MemoItems;

            return base.RequestSaveData(obj);
        }

        /// <summary>
        /// These are fixed limits for the desktop collection. A MemoMaxBytes of 0 replaces the 510
        /// that the .nmf and .dif loaders set.
        /// </summary>
        private void SetProfileInfo()
        {
            _data.SupportDateTime = true;
            _data.CopePage = 1200;
            _data.MemoMaxBytes = 0;
            _data.MemoMaxCount = 100;
            _data.VoiceMemoCount = GetVoiceMemoCout();
        }

        /// <summary>
        /// Only the H_MODE and B_MODE voice types are counted, not MEMOTYPE_VOICE. For example,
        /// items of type text, H_MODE_VOICE_MEMO and MEMOTYPE_VOICE give a count of 1. If there is
        /// no collection, the count is 0.
        /// </summary>
        public int GetVoiceMemoCout()
        {
            MemoItems mItems = _data;

            if (mItems == null)
                return 0;

            int realCount = 0;

            foreach (MemoItem item in mItems.Items)
            {
                if (item.MemoType == MemoEnumType.H_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.B_MODE_VOICE_MEMO)
                {
                    realCount++;
                }
            }

            return realCount;
        }

        protected override void DoSavingWork(object sender, DoWorkEventArgs ev)
        {
            // If the state has not yet become Saving, the method waits up to 10 seconds for the
            // shared event. The wait result is not checked, so the save goes ahead even on
            // timeout.
            if (State != ServiceState.Saving)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            FileInfo fileInfo = new FileInfo(_filePath);

            try
            {
                // The extension is compared in lower case. Any extension other than .smm skips the
                // write and leaves State unchanged.
                if (fileInfo.Extension.ToLower() == ".smm")
                {
                    // SaveSMMFile catches its own exceptions and returns Failed. So the handler
                    // below only sees exceptions raised outside that method.
                    State = SaveSMMFile();
                    if (State == ServiceState.Failed)
                        IsMemoComputerErrorSave = true;
                }
            }
            catch (Exception e)
            {
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                // An IOException deletes the partly written target and reports MemoryFull. Any
                // other exception only raises the save error flag.
                if (e is System.IO.IOException)
                {
                    File.Delete(FilePath);
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저장용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsMemoComputerErrorSave = true;
                }

                _eventArgs = args;
                // PrevState records the state from before the failure, so listeners can tell what
                // was interrupted.
                args.PrevState = State;
                State = ServiceState.Failed;
            }
        }



        protected override void DoLoadingWork(object sender, DoWorkEventArgs ev)
        {
            // This uses the same 10-second, result-ignored wait as DoSavingWork, here for the
            // Loading state.
            if (State != ServiceState.Loading)
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));

            FileInfo fileInfo = new FileInfo(_filePath);
            ServiceState nLoadState = ServiceState.None;

            try
            {
                // Each known extension maps to one reader. Any other extension throws
                // InvalidDataException, and the catch below turns that into Failed.
                if (fileInfo.Extension.ToLower() == ".smm")
                {
                    nLoadState = LoadSMMThread();
                    if (nLoadState == ServiceState.Failed)
                        IsMemoComputerErrorLoad = true;
                }
                else if (fileInfo.Extension.ToLower() == ".nmf")
                {
                    nLoadState = LoadNMFThread();
                    if (nLoadState == ServiceState.Failed)
                        IsMemoComputerErrorLoad = true;
                }
                else if (fileInfo.Extension.ToLower(CultureInfo.InvariantCulture) == ".dif")
                {
                    nLoadState = LoadDifThread();
                    if (nLoadState == ServiceState.Failed)
                        IsMemoComputerErrorLoad = true;
                }
                else
                    throw new InvalidDataException();

                // An older-version .smm load returns None, and None is stored as Loaded. Locked
                // and Failed are stored as they are.
                if (nLoadState != ServiceState.None)
                {
                    State = nLoadState;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception e)
            {
                // On any exception the state becomes Failed and the load error flag is set. Then
                // the exception is logged and passed on in the event args.
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                _eventArgs = args;
                args.PrevState = State;
                Log(string.Format("{0}", e));
                State = ServiceState.Failed;
                IsMemoComputerErrorLoad = true;
            }
        }

        private ServiceState LoadSMMThread()
        {
            //smm file의 Header 읽기, CoreLib의 StreamCryto 클래스 이용, Decrypt 정보도 함께 저장
            StreamCrypto memoHandler = new StreamCrypto(_filePath);
            memoHandler.Initialize();
            HeaderData hdrData = memoHandler.GetHeaderData();

            //Dbversion 체크, 최신 Version이면 그대로 Load;
            ServiceState retState = ServiceState.None;
            // The header version selects one of three paths. The current version checks the
            // password, the old version loads without a check, and an unknown or missing version
            // throws.
            if (hdrData != null && hdrData.version != null && hdrData.version == _currentDBVersion)
            {
                if (hdrData != null && hdrData.password != null && hdrData.password.Length > 0)
                {
                    // If the file has a password and InputPassword is missing or different,
                    // nothing is deserialized. The header password is put in the event args, and
                    // the method returns Locked.
                    if (InputPassword == null || InputPassword != hdrData.password)
                    {
                        ServiceEventArgs args = new ServiceEventArgs();
                        args.Password = hdrData.password;
                        _eventArgs = args;
                        retState = ServiceState.Locked;
                    }
                    else
                    {
                        XmlSerializer serMemo = new XmlSerializer(typeof(MemoItems));
                        try
                        {
                            // If deserializing directly from the stream fails, it is retried
                            // through an XmlTextReader with no XmlResolver, so that no external
                            // resources are resolved. If the retry also fails, the exception goes
                            // on to DoLoadingWork.
                            _data = (MemoItems)serMemo.Deserialize(memoHandler.LoadStream());
                        }
                        catch (Exception ee)
                        {
                            KiesLogger.Log("Deserialize() memos fail => " + ee.ToString() + "\nUsing XmlTextReader as input for Deserialize()");
                            XmlTextReader reader = new XmlTextReader(memoHandler.LoadStream());
                            reader.XmlResolver = null;
                            _data = (MemoItems)serMemo.Deserialize(reader);
                        }

                        foreach (MemoItem item in _data.Items)
                        {
                            // On this password path, every item that is not a plain text memo has
                            // its Base64 audio written out to a temp file.
                            if (item.MemoType != MemoEnumType.NORMAL_TEXT_MEMO)
                                item.VoiceOrginalFilePath = this.SaveVoiceMemoFilesIntoTempFolder(item);
                        }

                        _header.password = InputPassword;

                        retState = ServiceState.Loaded;
                    }
                }
                else
                {
                    XmlSerializer serMemo = new XmlSerializer(typeof(MemoItems));
                    try
                    {
                        _data = (MemoItems)serMemo.Deserialize(memoHandler.LoadStream());
                    }
                    catch (Exception e)
                    {
                        KiesLogger.Log("Deserialize() memos fail => " + e.ToString() + "\nUsing XmlTextReader as input for Deserialize()");
                        XmlTextReader reader = new XmlTextReader(memoHandler.LoadStream());
                        reader.XmlResolver = null;
                        _data = (MemoItems)serMemo.Deserialize(reader);
                    }

                    foreach (MemoItem item in _data.Items)
                    {
                        // Without a password, only the three voice memo types have their audio
                        // written out.
                        if (item.MemoType == MemoEnumType.H_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.B_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.MEMOTYPE_VOICE)
                        {
                            item.VoiceOrginalFilePath = this.SaveVoiceMemoFilesIntoTempFolder(item);
                        }
                    }

                    _header.password = InputPassword;

                    retState = ServiceState.Loaded;
                }
            }
            else if (hdrData != null && hdrData.version != null && hdrData.version == _oldDBVersion_1) //older version
            {
                XmlSerializer serMemo = new XmlSerializer(typeof(MemoItems));
                try
                {
                    _data = (MemoItems)serMemo.Deserialize(memoHandler.LoadStream());
                }
                catch (Exception e)
                {
                    KiesLogger.Log("Deserialize() memos fail => " + e.ToString() + "\nUsing XmlTextReader as input for Deserialize()");
                    XmlTextReader reader = new XmlTextReader(memoHandler.LoadStream());
                    reader.XmlResolver = null;
                    _data = (MemoItems)serMemo.Deserialize(reader);
                }

                // Old-version types are mapped to their newer values. No audio is extracted, and
                // retState stays None.
                foreach (MemoItem item in _data.Items)
                {
                    if (item.MemoType == MemoEnumType.MEMOTYPE_TEXT)
                        item.MemoType = MemoEnumType.NORMAL_TEXT_MEMO;
                    else if (item.MemoType == MemoEnumType.MEMOTYPE_VOICE)
                        item.MemoType = MemoEnumType.H_MODE_CALLING_VOICE_MEMO;
                }
            }
            else
            {
                memoHandler.Close();
                throw new InvalidDataException();
            }

            memoHandler.Close();

            // Cleared after each load that completes. A later load of a protected file then
            // returns Locked until a password is set again.
            InputPassword = null;

            return retState;
        }

        /// <summary>
        /// Writes the item's Base64 audio into Documents\Temp\VoiceMemo. It then points
        /// VoiceFilePath at the new file and clears the Base64 text. For example, a VoiceFilePath
        /// of D:\rec\v01.amr becomes ...\Documents\Temp\VoiceMemo\v01.amr. A null item returns an
        /// empty string.
        /// </summary>
        public string SaveVoiceMemoFilesIntoTempFolder(MemoItem voiceMemoItem)
        {
            if (voiceMemoItem != null)
            {
                string[] path = voiceMemoItem.VoiceFilePath.Split('\\');

                string tempFolder = string.Format("{0}\\Temp\\VoiceMemo",
                            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                // Only the last path segment is kept. The full path is resolved, and any name
                // whose resolved directory is not the temp folder is rejected.
                string fileName = Path.GetFileName(path[path.Length - 1]);
                string targetPath = Path.GetFullPath(Path.Combine(tempFolder, fileName));
                if (!string.Equals(Path.GetDirectoryName(targetPath), Path.GetFullPath(tempFolder), StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException();

                tempFolder = targetPath;

                // File.Create overwrites an existing file of the same name. So two memos whose
                // audio files have the same name end up sharing one temp file.
                FileStream memoFileStream = File.Create(tempFolder);
                Byte[] data = Convert.FromBase64String(voiceMemoItem.VoiceMemoFile);
                memoFileStream.Write(data, 0, data.Length);

                voiceMemoItem.VoiceFilePath = tempFolder;
                voiceMemoItem.VoiceMemoFile = null;
                voiceMemoItem.VoiceMemoFile = null;

                memoFileStream.Close();

                return tempFolder;
            }

            return "";
        }
        /// <summary>
        /// The memos are read from .nmf into _data, and then a fixed page value, a 510-byte limit
        /// and the file's base name are applied. Any failure is logged and returned as Failed.
        /// </summary>
        private ServiceState LoadNMFThread()
        {
            try
            {
                //nmf file 읽기 -> Note
                if (ReadNPSMemo(_filePath) == false)
                {
                    return ServiceState.Failed;
                }
                _data.CopePage = 1200;
                //Maximun Byte
                _data.MemoMaxBytes = 510;
                _data.Name = GetFileNameWithoutExt(_filePath);
            }
            catch (Exception e)
            {
                Log(e.ToString());
                return ServiceState.Failed;
            }
            return ServiceState.Loaded;
        }

        /// <summary>
        /// The database handler fills _data by reference. Any exception gives false.
        /// </summary>
        public bool ReadNPSMemo(string filePath)
        {
            MemoDBHandler memoHandler = new MemoDBHandler();

            string nmfFileName = filePath;
            Boolean result = false;
            try
            {
                memoHandler.OpenDB(nmfFileName);
                result = memoHandler.GetNmfItems(ref _data);
                memoHandler.CloseDB();
            }
            catch
            {
                return false;
            }
            return result;
        }

        /// <summary>
        /// Returns the last backslash-separated segment without its final extension. For example,
        /// C:\a\memo.v1.smm becomes memo.v1: the split gives memo, v1, smm, and the loop adds back
        /// every part except the last. A name with no dot comes back unchanged, and null gives an
        /// empty string.
        /// </summary>
        private string GetFileNameWithoutExt(string filename)
        {
            if (filename == null)
                return "";

            String[] splitByPath = { @"\" };
            string[] fpath = filename.Split(splitByPath, StringSplitOptions.RemoveEmptyEntries);
            string[] fname = fpath[fpath.Length - 1].Split(new char[] { '.' });
            string str = "";

            str = fname[0];
            if (fname.Length > 2)
            {
                for (int i = 1; i < fname.Length - 1; i++)
                {
                    str += ("." + fname[i]);
                }
            }

            return str;
        }
        /// <summary>
        /// Load dif file
        /// </summary>
        /// <returns></returns>
        private ServiceState LoadDifThread()
        {
            try
            {
                //dif file 읽기 -> Note
                if (ReadPMPMemo(_filePath) == false)
                {
                    return ServiceState.Failed;
                }
                _data.CopePage = 1200;
                //Maximun Byte
                _data.MemoMaxBytes = 510;
                _data.Name = GetFileNameWithoutExt(_filePath);
            }
            catch (Exception e)
            {
                Log(e.ToString());
                return ServiceState.Failed;
            }
            return ServiceState.Loaded;
        }

        /// <summary>
        /// Read memo data from dif file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool ReadPMPMemo(string filePath)
        {
            try
            {
                // Items are appended to the existing _data.Items and do not replace them. If a
                // later cast to MemoItem fails, the method returns false, but the items added
                // before it stay in the list.
                ImportPrePIMSData preData = new ImportPrePIMSData(filePath);
                List<object> memoItemList = new List<object>();
                preData.LoadPMPFile(PIMSType.PIMS_MEMO, memoItemList);
                foreach (Object obj in memoItemList)
                {
                    MemoItem memoItem = (MemoItem)obj;
                    memoItem.SupportCreateDate = true;
                    _data.Items.Add(memoItem);
                }


            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Embeds the audio, serializes the whole collection to XML in memory, and then writes it
        /// through StreamCrypto with a header. Any exception is logged and returned as Failed.
        /// </summary>
        private ServiceState SaveSMMFile()
        {
            try
            {
                _data.Name = GetFileNameWithoutExt(_filePath);
                foreach (MemoItem item in _data.Items)
                {
                    if (item.MemoType == MemoEnumType.H_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.B_MODE_VOICE_MEMO || item.MemoType == MemoEnumType.MEMOTYPE_VOICE)
                    {
                        // Locked voice memos are skipped, and their audio is not read from disk.
                        if (!item.IsLock)
                        {
                            FileStream memoFileStream = File.OpenRead(item.VoiceFilePath);

                            // The original path, byte size and Base64 content are stored on the
                            // item so the saved file carries the audio itself.
                            item.VoiceOrginalFilePath = item.VoiceFilePath;
                            item.VoiceFileSize = memoFileStream.Length;
                            Byte[] data = new Byte[memoFileStream.Length];
                            memoFileStream.Read(data, 0, data.Length);
                            try
                            {
                                item.VoiceMemoFile = Convert.ToBase64String(data);
                                memoFileStream.Close();
                            }
                            catch (Exception e)
                            {
                                MemoLocalService.IsMemoComputerErrorUnknown = true;
                                Log(e.ToString());
                            }
                        }
                    }
                }

                //serialize
                MemoryStream stream = new MemoryStream();
                XmlSerializer memoSerializer = new XmlSerializer(typeof(MemoItems));
                memoSerializer.Serialize(stream, _data);

                StreamCrypto memoHandler = new StreamCrypto(_filePath);
                // The header takes the current version and the super key. For the password it uses
                // InputPassword, or the password stored in the header when InputPassword is null,
                // for example after a load has cleared it.
                HeaderData hdrData = new HeaderData(_currentDBVersion, InputPassword ?? _header.password, _superKey, null);
                // A false result from SaveToFileStream becomes InvalidDataException. The catch
                // below logs it and returns Failed.
                if (memoHandler.SaveToFileStream(hdrData, stream) == false)
                {
                    memoHandler.Close();
                    stream.Close();
                    throw new InvalidDataException();
                }
                memoHandler.Close();
                stream.Close();
                return ServiceState.Saved;
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }

            return ServiceState.Failed;
        }

    }
}
