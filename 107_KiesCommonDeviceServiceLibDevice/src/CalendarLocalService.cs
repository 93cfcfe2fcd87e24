using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Xml;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// The generic argument makes CalendarItems the data type of the base service. Members used
    /// here without a declaration, such as _data, _filePath, _header, State, _autoResetEvent,
    /// _eventArgs, PimsTempFileFolder and Log, are inherited from PimsLocalServiceBase.
    /// </summary>
    public class CalendarLocalService : PimsLocalServiceBase<CalendarItems>
    {
        /// <summary>
        /// Built once per instance from the current user's roaming ApplicationData folder plus a
        /// fixed relative path. It is a plain string, so no file is touched when it is built.
        /// </summary>
        private string _guestDBPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\Guest.dat";

        /// <summary>
        /// These three process-wide flags are shared by every instance and every thread. The Load
        /// flag is raised by failed reads, the Save flag by failed writes, and the Unknown flag by
        /// attachment file errors and serialization errors. Nothing in this class sets any of them
        /// back to false, so once raised they stay raised until some other code clears them.
        /// </summary>
        public static bool IsCalendarComputerErrorLoad = false;
        public static bool IsCalendarComputerErrorSave = false;
        public static bool IsCalendarComputerErrorUnknown = false;

        /// <summary>
        /// loadOriginalData compares the header version of a file against this exact string and
        /// against "Version:1.15;". Only on a match does it copy the capability fields, size limits
        /// and group lists from the file. Any other version marks _data as IsSuperSet instead.
        /// </summary>
        public override string _currentDBVersion
        {
            get
            {
                return "Version:2.0;";
            }
        }

        public override string _superKey
        {
            get
            {
                return "<super-key>";
            }
        }

        /// <summary>
        /// Reports GZip as the compression type through this base-class override. The override does
        /// not depend on the file's extension.
        /// </summary>
        public override ZipType FileZipType
        {
            get
            {
                return ZipType.GZip;
            }
        }


        private const string _rgbKey = "<encryption-key>";
        private const string _rgbIV = "<encryption-iv>";

        /// <summary>
        /// This static backing field is shared across all instances. MakeOriginalDataTempFile
        /// writes splanner_body.xml into this folder and creates the folder when it is missing, so
        /// it has to hold a usable path before any save. The public field and the property below
        /// give the same access.
        /// </summary>
        public static string _pimsTempFileFolderCalendar = string.Empty;

        public static string PimsTempFileFolderCalendar
        {
            get { return _pimsTempFileFolderCalendar; }
            set { _pimsTempFileFolderCalendar = value; }
        }


        /// <summary>
        /// The base constructor takes the password before the state-change callback, which is the
        /// reverse of this constructor's parameter order. _data starts as an empty CalendarItems,
        /// so GetItems returns a usable object before any load has run.
        /// </summary>
        public CalendarLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, password, stateChanged)
        {
            _data = new CalendarItems();
        }

        /// <summary>
        /// Returns the _data reference as a plain object, and callers cast it back to
        /// CalendarItems. After RequestSaveData this is whatever the caller passed in, because that
        /// method replaces _data with an as-cast.
        /// </summary>
        public override Object GetItems()
        {
            return _data;
        }

        /// <summary>
        /// A load may not start while this service is loading or saving. In that case a trace
        /// assertion fails and false is returned, and the base request is never made. Otherwise the
        /// base class decides whether loading starts.
        /// </summary>
        public override bool RequestLoadData()
        {
            if (this.State == ServiceState.Loading || (this.State == ServiceState.Saving))
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return false;
            }

            return base.RequestLoadData();
        }

        /// <summary>
        /// Worker body for a load. It clears the current items, waits briefly for the reset event,
        /// applies the password gate, runs the reader that matches the extension, records the file
        /// as recent, and sets State to Locked, Loaded, Failed or the state the reader returned.
        /// </summary>
        protected override void DoLoadingWork(object sender, DoWorkEventArgs ev)
        {
            //start loading the file data
            this._data.Items.Clear();
            // When State is not yet Loading, the worker waits for the inherited reset event for at
            // most ten seconds. The result of WaitOne is not checked, so loading goes on whether
            // the event was signalled or the wait timed out.
            if (this.State != ServiceState.Loading)
            {
                this._autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            // The FileInfo is used only for its Extension. Every comparison below lowercases the
            // extension first, so ".SSC" is handled the same as ".ssc".
            FileInfo fileInfo = new FileInfo(this._filePath);
            ServiceState afterState = ServiceState.None;
            try
            {
                // A file with a stored password that was opened with no input password ends in
                // Locked. The return inside the try skips the recent-file update and the State
                // assignment at the end, and no reader runs.
                if ((!string.IsNullOrEmpty(CurrentFilePassword)) && string.IsNullOrEmpty(InputPassword))
                {
                    State = ServiceState.Locked;
                    return;
                }
                // .ssc and .std share a single reader. It returns the state to apply, which may be
                // Failed without any exception being thrown.
                if (fileInfo.Extension.ToLowerInvariant() == ".ssc" || fileInfo.Extension.ToLowerInvariant() == ".std")
                {
                    afterState = LoadSSCThreadByFileStream();
                }
                else if (fileInfo.Extension.ToLowerInvariant() == ".nsf")
                {
                    // Each database extension selects one calendar type: .nsf reads schedule
                    // events, .ntf reads to-dos and .naf reads D-day entries. LoadNPSFileThread
                    // maps the type to a table name.
                    afterState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_SCHEDULE);
                }
                else if (fileInfo.Extension.ToLowerInvariant() == ".ntf")
                {
                    afterState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_TODO);
                }
                else if (fileInfo.Extension.ToLowerInvariant() == ".naf")
                {
                    afterState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_DDAY);
                }
                else if (fileInfo.Extension.ToLowerInvariant() == ".dif")
                {
                    // LoadDIFThread has no return value and adds its records straight into
                    // _data.Items, which was cleared above, so afterState stays None for this
                    // branch.
                    LoadDIFThread();
                }
                else
                {
                    // An unknown extension throws InvalidDataException. That exception is not an
                    // IOException, so the catch below raises the load flag and ends in Failed.
                    throw new InvalidDataException();
                }

                // The recent-file entry is saved after any reader that did not throw, including a
                // reader that returned Failed. Only an exception or the Locked early return skips
                // this step.
                PimsEnvironment env = new PimsEnvironment();
                env._recentFilePath = this._filePath;
                PimsEnvironment.Save(env);

                // The .ssc/.std and .nsf/.ntf/.naf paths set afterState. The other formats end in
                // Loaded unless they throw.
                if (afterState != ServiceState.None)
                {
                    State = afterState;
                }
                else
                {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception ex)
            {
                // Every exception ends in Failed. An IOException, which includes subclasses such
                // as FileNotFoundException, is reported as MemoryFull, and any other exception
                // raises IsCalendarComputerErrorLoad instead. PrevState takes the State value from
                // before Failed is applied.
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = ex;
                if (ex is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsCalendarComputerErrorLoad = true;
                }
                this._eventArgs = args;
                args.PrevState = this.State;
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// Forwards to the inherited LoadZipAndEncryptFile and passes its state back to
        /// DoLoadingWork unchanged. Only a Failed result raises the calendar load flag here, and
        /// other states such as Loaded or Locked are simply returned.
        /// </summary>
        private ServiceState LoadSSCThreadByFileStream()
        {
            string errMsg = "";
            ServiceState RetState = LoadZipAndEncryptFile(ref errMsg);
            if (RetState == ServiceState.Failed)
            {
                IsCalendarComputerErrorLoad = true;
            }
            return RetState;
        }

        /// <summary>
        /// Turns a decoded XML stream into _data in two phases. The first phase parses into
        /// tempItems, and the second copies fields into _data, moves the items in through
        /// EncodeFileBuffer and fixes up the attachment paths. dataStream is closed before every
        /// return, and a Failed result leaves the cause in _eventArgs.
        /// </summary>
        public override ServiceState loadOriginalData(HeaderData header, Stream dataStream)
        {
            // The same serializer instance is used for the plain deserialize, for the fallback
            // deserialize and for the optional unencrypted debug dump.
            XmlSerializer xmlReader = new XmlSerializer(typeof(CalendarItems));
            CalendarItems tempItems = new CalendarItems();

            try
            {
                // Unless header.version contains one of the two marker substrings tested here, the
                // whole stream goes to XmlSerializer. A version that carries either marker is
                // walked by hand instead, node by node.
                if (!header.version.Contains("Kies3") && !header.version.Contains("Kies4"))
                {
                    tempItems = (CalendarItems)xmlReader.Deserialize(dataStream);
                }
                else
                {
                    // The hand walk rewinds to the start of the stream, so the stream must be
                    // seekable. A stream that cannot seek throws here, and the catch below handles
                    // it like any other parse error.
                    dataStream.Seek(0, SeekOrigin.Begin);
                    // With XmlResolver set to null, no external DTD or entity is fetched while the
                    // file is read.
                    XmlReader reader = new XmlTextReader(dataStream) { XmlResolver = null };

                    // skipRead supports a convention used throughout the walker.
                    // ReadElementContentAs already leaves the reader on the node after the
                    // element's end tag, so a true flag means that node has not been looked at
                    // yet, and the next pass examines it without calling Read. Without the flag, a
                    // sibling directly after a scalar element would be skipped.
                    bool skipRead = false;
                    while (!reader.EOF)
                    {
                        if (skipRead == false)
                        {
                            reader.Read();
                        }
                        else
                        {
                            skipRead = false;
                        }
                        // Only element nodes are acted on. Text, whitespace, comments and end tags
                        // fall through, and the loop reads on to the next node.
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                {
                                    // A self-closing <CalendarItems/> adds nothing, and tempItems
                                    // stays empty.
                                    if (reader.IsEmptyElement)
                                        continue;

                                    if (reader.IsStartElement("CalendarItems"))
                                    {
                                        // InsertCalendarItems returns with the reader on
                                        // </CalendarItems>. This loop then keeps reading until
                                        // EOF, so a second CalendarItems block in the same stream
                                        // would be merged into the same tempItems.
                                        InsertCalendarItems(reader, tempItems);
                                    }
                                }
                                break;
                        }
                    }
                }





            }
            catch (Exception e)
            {
                // Reached on any failure of the first attempt, such as malformed XML, a bool or
                // int that does not parse, or an unknown enum name. The message is logged, and
                // XmlSerializer is tried once more on dataStream.
                try
                {
                    Log("error: " + e.Message);
                    tempItems = xmlReader.Deserialize(dataStream) as CalendarItems;
                }
                catch (Exception e2)
                {
                    // If the second attempt also throws, the stream is closed, the error reason is
                    // set to Unknown and Failed is returned before the merge phase runs, so _data
                    // is not touched by this call.
                    dataStream.Close();
                    Log("as error: " + e.Message);
                    ServiceEventArgs args = new ServiceEventArgs();
                    args.errExcetion = e2;
                    args.errExcetion = new InvalidDataException();
                    args.err = SerivceErrorReason.Unknown;
                    this._eventArgs = args;
                    args.PrevState = this.State;
                    return ServiceState.Failed;
                }
            }

            try
            {
                // The merge phase begins here. _data.Items is emptied because EncodeFileBuffer
                // adds every parsed item back through _data.AddItem.
                this._data.Items.Clear();

                // ModelName is taken from the file whatever the header version is.
                this._data.ModelName = tempItems.ModelName;

                // The header of the loaded file is kept in _header.
                this._header = header;
                // Only for the current version or "Version:1.15;" are these capability and limit
                // fields copied. Other values that the walker fills, such as EventMaxCount,
                // Platform, AccountList, Name and ProfileContent, stay on tempItems and are not
                // transferred to _data.
                if (header.version == _currentDBVersion || header.version == "Version:1.15;")
                {
                    this._data.SerialNumber = tempItems.SerialNumber;
                    this._data.CodePage = tempItems.CodePage;
                    this._data.EventDiscMaxBytes = tempItems.EventDiscMaxBytes;
                    this._data.DDayDiscMaxBytes = tempItems.DDayDiscMaxBytes;
                    this._data.TodoDiscMaxBytes = tempItems.TodoDiscMaxBytes;
                    this._data.SupportDataFields = tempItems.SupportDataFields;
                    this._data.SupportTodoType = tempItems.SupportTodoType;
                    this._data.SupportDDayType = tempItems.SupportDDayType;
                    this._data.IsSupportEvent = tempItems.IsSupportEvent;
                    this._data.IsSupportTask = tempItems.IsSupportTask;
                    this._data.IsSupportDDay = tempItems.IsSupportDDay;
                    this._data.IsSupportLunar = tempItems.IsSupportLunar;
                    this._data.IsSupportExceptionRecurrence = tempItems.IsSupportExceptionRecurrence;
                    this._data.IsImageLinkSupport = tempItems.IsImageLinkSupport;
                    this._data.InternalRootPath = tempItems.InternalRootPath;
                    this._data.ExternalRootPath = tempItems.ExternalRootPath;
                    this._data.GroupItems = tempItems.GroupItems;
                    this._data.TodoGroupItems = tempItems.TodoGroupItems;
                    this._data.IsSupportMultiLocalCalendar = tempItems.IsSupportMultiLocalCalendar;
                    this._data.IsSupportTodoGroup = tempItems.IsSupportTodoGroup;
                    this._data.IsSupportSMemo2 = tempItems.IsSupportSMemo2;
                    this._data.SMemo2DefaultPath = tempItems.SMemo2DefaultPath;
                    this._data.SNoteDefaultPath = tempItems.SNoteDefaultPath;
                }
                else
                {
                    // For any other header version the copy above is skipped, so the fields it
                    // would set keep whatever values _data already held.
                    this._data.IsSuperSet = true;
                }

                // ClearFlags is called on tempItems before its items are handed over to
                // EncodeFileBuffer.
                tempItems.ClearFlags();

                // EncodeFileBuffer reads _data.InternalRootPath and _data.ExternalRootPath as they
                // stand now. For a matching version those are the raw values copied above, before
                // the slash conversion below. It also sets isExternalFile on attachments, which
                // ReplaceFullPath reads later.
                EncodeFileBuffer(tempItems);

                // IsSynced is copied for every header version.
                this._data.IsSynced = tempItems.IsSynced;
                // A null or empty root becomes string.Empty, so the Replace calls below never
                // operate on null. For example, an internal root of "/storage/emulated/0" becomes
                // "\storage\emulated\0" after the conversion.
                if (string.IsNullOrEmpty(tempItems.InternalRootPath))
                {
                    this._data.InternalRootPath = string.Empty;
                }
                else
                {
                    this._data.InternalRootPath = tempItems.InternalRootPath;
                }

                // All forward slashes are turned into backslashes, and this overrides the raw
                // value copied at the version check.
                this._data.InternalRootPath = this._data.InternalRootPath.Replace(@"/", "\\");

                if (string.IsNullOrEmpty(tempItems.ExternalRootPath))
                {
                    this._data.ExternalRootPath = string.Empty;
                }
                else
                {
                    // An external root that starts with a slash or backslash is kept as it is, and
                    // any other root is put under "/mnt/". For example, "extSdCard" becomes
                    // "/mnt/extSdCard", and the Replace below turns that into "\mnt\extSdCard".
                    // This rule applies for every header version.
                    if (tempItems.ExternalRootPath[0] == '/' || tempItems.ExternalRootPath[0] == '\\')
                    {
                        this._data.ExternalRootPath = tempItems.ExternalRootPath;
                    }
                    else
                    {
                        this._data.ExternalRootPath = "/mnt/" + tempItems.ExternalRootPath;
                    }
                }
                this._data.ExternalRootPath = this._data.ExternalRootPath.Replace(@"/", "\\");


                // These normalized roots are passed to ReplaceFullPath, which converts them back
                // to forward slashes before it uses them.
                string intRootPath = this._data.InternalRootPath;
                string extRootPath = this._data.ExternalRootPath;

                Log(string.Format("int: {0}, ext: {1}", intRootPath, extRootPath));

                // This loop runs after EncodeFileBuffer because ReplaceFullPath decides between
                // the internal and the external root from isExternalFile, which EncodeFileBuffer
                // sets. It updates the objects in tempItems, which are the same instances that
                // were passed to _data.AddItem.
                foreach (CalendarItem temp in tempItems.Items)
                {
                    if (tempItems.IsImageLinkSupport)
                    {
                        if (temp.S_Image != null && temp.S_Image.Count > 0)
                        {
                            foreach (CalendarSImageData item in temp.S_Image)
                            {
                                // The image overload of ReplaceFullPath rewrites the second
                                // ';'-separated segment of FullImagePath. A FullImagePath with no
                                // ';' throws, and the catch below turns that into Failed.
                                item.FullImagePath = ReplaceFullPath(item, intRootPath, extRootPath);
                            }
                        }
                        if (temp.S_Note != null && temp.S_Note.Count > 0)
                        {
                            foreach (CalendarSNoteData item in temp.S_Note)
                            {
                                // S_Note entries go through the note overload, which rewrites the
                                // first segment instead.
                                item.FullImagePath = ReplaceFullPath(item, intRootPath, extRootPath);
                            }
                        }
                        if (temp.S_SMemo != null && temp.S_SMemo.Count > 0)
                        {
                            // Memo entries are also CalendarSNoteData objects, so they resolve to
                            // the note overload as well.
                            foreach (CalendarSNoteData item in temp.S_SMemo)
                            {
                                item.FullImagePath = ReplaceFullPath(item, intRootPath, extRootPath);
                            }
                        }
                    }
                }


                // With the registry switch on, the merged _data is written unencrypted next to the
                // source file for inspection. The file name is built from the extension, so
                // "C:\x\cal.ssc" produces "C:\x\ssc_NO_CRYPTION.xml".
                if (CalendarRegistry.LeaveTempFile)
                {
                    using (TextWriter tw =
                        new StreamWriter(Path.GetDirectoryName(_filePath) + string.Format("\\{0}_NO_CRYPTION.xml", Path.GetExtension(_filePath).Replace(".", ""))))
                    {
                        xmlReader.Serialize(tw, this._data);
                        tw.Close();
                    }
                }
                // On success the stream is closed here, and Loaded is returned below.
                dataStream.Close();
            }
            catch (Exception e)
            {
                // Catches failures in the merge phase, such as invalid base64 in MakePhotoEncode,
                // a FullImagePath with no ';' or a failed debug dump. It closes the stream and
                // classifies the error the same way DoLoadingWork does: an IOException becomes
                // MemoryFull, and anything else raises the load flag.
                dataStream.Close();


                Log(string.Format("error: {0}, trace: {1}", e.Message, e.StackTrace));
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                if (e is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsCalendarComputerErrorLoad = true;
                }
                this._eventArgs = args;
                args.PrevState = this.State;
                return ServiceState.Failed;
            }

            // Only a merge that completes without an exception gets here.
            return ServiceState.Loaded;
        }

        /// <summary>
        /// Called with the reader on &lt;CalendarItems&gt;. It walks the children until
        /// &lt;/CalendarItems&gt; and dispatches on the element name into the given items object.
        /// Unknown element names are passed over, and parse exceptions are left for
        /// loadOriginalData to catch.
        /// </summary>
        private void InsertCalendarItems(XmlReader reader, CalendarItems items)
        {
            bool skipRead = false;

            while (!reader.EOF)
            {
                // The end check comes before any Read, so the method returns with the reader still
                // on </CalendarItems>, which is the position loadOriginalData expects.
                if (reader.Name == "CalendarItems" && reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

                // Obeys the skipRead convention: after a scalar read the reader is already on an
                // unseen node, so no Read is made.
                if (skipRead == false)
                {
                    reader.Read();
                }
                else
                {
                    skipRead = false;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            if (reader.IsEmptyElement)
                                continue;

                            // The Items section turns each CalendarItem or CalendarStoreItem child
                            // into one CalendarItem. Children with other names are ignored until
                            // </Items> is reached.
                            if (reader.IsStartElement("Items"))
                            {
                                while (reader.Read())
                                {
                                    if (reader.Name == "Items" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("CalendarItem") || reader.IsStartElement("CalendarStoreItem"))
                                                {
                                                    // FillCalendarItem handles one field per call. When
                                                    // it returns without moving the reader, for example
                                                    // on an unknown or empty element, the name stays the
                                                    // same and one Read forces progress, which keeps the
                                                    // loop from spinning. For example, after
                                                    // <Subject>a</Subject> the reader has moved on to a
                                                    // node with a new name, so no extra Read is made.
                                                    CalendarItem item = new CalendarItem();
                                                    string oldName = string.Empty;
                                                    while (!reader.EOF)
                                                    {
                                                        oldName = reader.Name;
                                                        item = FillCalendarItem(reader, item);
                                                        if ((reader.Name == "CalendarItem" || reader.Name == "CalendarStoreItem") && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        if (oldName == reader.Name)
                                                        {
                                                            reader.Read();
                                                        }
                                                    }
                                                    // The item is added once its end tag has been
                                                    // reached, or at EOF if the end tag is never found.
                                                    items.Items.Add(item);
                                                }
                                            }
                                            break;
                                    }
                                }
                                // With skipRead false, the next outer pass reads past </Items>
                                // before it dispatches again.
                                continue;
                            }
                            else if (reader.IsStartElement("CategoryItems"))
                            {
                                // The CategoryItems and AddedCategoryItems sections are read
                                // through to their end tags and dropped, so nothing from them
                                // reaches items.
                                while (reader.Read())
                                {
                                    if (reader.Name == "CategoryItems" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (reader.IsStartElement("AddedCategoryItems"))
                            {
                                while (reader.Read())
                                {
                                    if (reader.Name == "AddedCategoryItems" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (reader.IsStartElement("ModelName"))
                            {
                                // Text fields use ReadElementContentAs, which consumes the whole
                                // element. Setting skipRead makes the next pass examine the node
                                // that follows.
                                items.ModelName = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("Name"))
                            {
                                items.Name = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSynced"))
                            {
                                // bool.Parse accepts "true" or "false" in any letter case with
                                // surrounding whitespace. Any other text throws FormatException,
                                // which loadOriginalData catches and answers with its serializer
                                // fallback.
                                items.IsSynced = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("GroupItems"))
                            {
                                // The GroupItems section builds one CalendarGroupItem per
                                // CalendarGroupItem or CalendarGroupStoreItem child and appends it
                                // to items.GroupItems.
                                while (reader.Read())
                                {
                                    if (reader.Name == "GroupItems" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("CalendarGroupItem") || reader.IsStartElement("CalendarGroupStoreItem"))
                                                {
                                                    // This loop orders its steps differently from the
                                                    // Items loop: it applies the progress Read first and
                                                    // only then tests for the end tag, and it still
                                                    // relies on FillGroupItemInfo to stop on that tag.
                                                    CalendarGroupItem item = new CalendarGroupItem();
                                                    string oldName = string.Empty;
                                                    while (!reader.EOF)
                                                    {
                                                        oldName = reader.Name;
                                                        item = FillGroupItemInfo(reader, item);
                                                        if (oldName == reader.Name)
                                                        {
                                                            reader.Read();
                                                        }
                                                        if ((reader.Name == "CalendarGroupItem" || reader.Name == "CalendarGroupStoreItem") && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    items.GroupItems.Add(item);
                                                }
                                            }
                                            break;
                                    }
                                }
                                continue;
                            }
                            else if (reader.IsStartElement("TodoGroupItems"))
                            {
                                while (reader.Read())
                                {
                                    if (reader.Name == "TodoGroupItems" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (reader.IsStartElement("ProfileContent"))
                            {
                                // ProfileContent is kept as the raw text of the element.
                                items.ProfileContent = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("SupportTodoType"))
                            {
                                // Builds a new SupportTodoType from the section. The new object
                                // replaces items.SupportTodoType at the end of the section even
                                // when none of its children was recognized.
                                SupportTodoType temp = new SupportTodoType();
                                string oldName = string.Empty;
                                // The nested loops reuse the outer skipRead flag, so it is reset
                                // before this section's own loop starts.
                                skipRead = false;
                                while (!reader.EOF)
                                {
                                    // The end check comes before any Read, so the loop stops on
                                    // </SupportTodoType> no matter which branch consumed the
                                    // previous element.
                                    if (reader.Name == "SupportTodoType" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }
                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("Title"))
                                                {
                                                    // Each flag child is read as text and parsed with
                                                    // bool.Parse. skipRead then hands the following node
                                                    // to the next pass.
                                                    temp.Title = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Content"))
                                                {
                                                    temp.Content = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("StartDate"))
                                                {
                                                    temp.StartDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("EndDate"))
                                                {
                                                    temp.EndDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("StartTime"))
                                                {
                                                    temp.StartTime = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("EndTime"))
                                                {
                                                    temp.EndTime = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Priority"))
                                                {
                                                    temp.Priority = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Done"))
                                                {
                                                    temp.Done = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Recurrence"))
                                                {
                                                    temp.Recurrence = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Alarm"))
                                                {
                                                    temp.Alarm = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Category"))
                                                {
                                                    temp.Sensitivity = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("SuportLunar"))
                                                {
                                                    temp.SuportLunar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("TitleMaxBytes"))
                                                {
                                                    // These limits are read with the typed
                                                    // ReadElementContentAs, which converts the text to
                                                    // an int and throws when it is not an integer.
                                                    temp.TitleMaxBytes = (int)reader.ReadElementContentAs(typeof(int), null);
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ContentMaxBytes"))
                                                {
                                                    temp.ContentMaxBytes = (int)reader.ReadElementContentAs(typeof(int), null);
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("CategoryMaxBytes"))
                                                {
                                                    temp.CategoryMaxBytes = (int)reader.ReadElementContentAs(typeof(int), null);
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ProrityArray"))
                                                {
                                                    // The string lists share one pattern. For each
                                                    // <string>, the reader moves onto the text and adds
                                                    // its value. When the next node is not text, as with
                                                    // <string></string>, skipRead makes that node be
                                                    // examined without another Read. The end tag is
                                                    // tested both before and after the switch.
                                                    skipRead = false;
                                                    while (!reader.EOF)
                                                    {
                                                        if (skipRead == false)
                                                        {
                                                            reader.Read();
                                                        }
                                                        else
                                                        {
                                                            skipRead = false;
                                                        }

                                                        if (reader.Name == "ProrityArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        switch (reader.NodeType)
                                                        {
                                                            case XmlNodeType.Element:
                                                                {
                                                                    if (reader.IsEmptyElement)
                                                                        continue;

                                                                    if (reader.IsStartElement("string"))
                                                                    {
                                                                        reader.Read();
                                                                        if (reader.NodeType == XmlNodeType.Text)
                                                                        {
                                                                            temp.ProrityArray.Add(reader.Value);
                                                                        }
                                                                        else
                                                                        {
                                                                            skipRead = true;
                                                                            continue;
                                                                        }

                                                                    }
                                                                }
                                                                break;
                                                        }

                                                        if (reader.Name == "ProrityArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    // Resetting skipRead makes the enclosing
                                                    // SupportTodoType loop read past </ProrityArray>.
                                                    skipRead = false;
                                                }
                                                else if (reader.IsStartElement("DoneArray"))
                                                {
                                                    // DoneArray is collected into temp.DoneArray with
                                                    // the same string-list pattern.
                                                    skipRead = false;
                                                    while (!reader.EOF)
                                                    {
                                                        if (skipRead == false)
                                                        {
                                                            reader.Read();
                                                        }
                                                        else
                                                        {
                                                            skipRead = false;
                                                        }

                                                        if (reader.Name == "DoneArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        switch (reader.NodeType)
                                                        {
                                                            case XmlNodeType.Element:
                                                                {
                                                                    if (reader.IsEmptyElement)
                                                                        continue;

                                                                    if (reader.IsStartElement("string"))
                                                                    {
                                                                        reader.Read();
                                                                        if (reader.NodeType == XmlNodeType.Text)
                                                                        {
                                                                            temp.DoneArray.Add(reader.Value);
                                                                        }
                                                                        else
                                                                        {
                                                                            skipRead = true;
                                                                            continue;
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                        }
                                                        if (reader.Name == "DoneArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    skipRead = false;
                                                }
                                                else if (reader.IsStartElement("SensitivityArray"))
                                                {
                                                    // SensitivityArray is read through to its end tag,
                                                    // and its contents are dropped.
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "SensitivityArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("CategoryArray"))
                                                {
                                                    // CategoryArray is collected into temp.CategoryArray
                                                    // with the same string-list pattern.
                                                    skipRead = false;
                                                    while (!reader.EOF)
                                                    {
                                                        if (skipRead == false)
                                                        {
                                                            reader.Read();
                                                        }
                                                        else
                                                        {
                                                            skipRead = false;
                                                        }

                                                        if (reader.Name == "CategoryArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        switch (reader.NodeType)
                                                        {
                                                            case XmlNodeType.Element:
                                                                {
                                                                    if (reader.IsEmptyElement)
                                                                        continue;

                                                                    if (reader.IsStartElement("string"))
                                                                    {
                                                                        reader.Read();
                                                                        if (reader.NodeType == XmlNodeType.Text)
                                                                        {
                                                                            temp.CategoryArray.Add(reader.Value);
                                                                        }
                                                                        else
                                                                        {
                                                                            skipRead = true;
                                                                            continue;
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                        }
                                                        if (reader.Name == "CategoryArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    skipRead = false;
                                                }
                                                else if (reader.IsStartElement("ProfileAlarmSupportDate"))
                                                {
                                                    // Enum.Parse matches the member names
                                                    // case-sensitively and also accepts numeric strings.
                                                    // An unknown name throws ArgumentException, which
                                                    // loadOriginalData catches.
                                                    temp.ProfileAlarmSupportDate = (EnumProfileAlarmSupportDate)Enum.Parse(typeof(EnumProfileAlarmSupportDate), (string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ProfileAlarmTimeType"))
                                                {
                                                    temp.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), (string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("AlarmValue"))
                                                {
                                                    // AlarmValue is a single boolean flag, parsed like
                                                    // the other flag children.
                                                    temp.AlarmValue = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("AlarmTypesArray"))
                                                {
                                                    // The alarm type names are collected as strings into
                                                    // temp.AlarmTypesArray.
                                                    skipRead = false;
                                                    while (!reader.EOF)
                                                    {
                                                        if (skipRead == false)
                                                        {
                                                            reader.Read();
                                                        }
                                                        else
                                                        {
                                                            skipRead = false;
                                                        }

                                                        if (reader.Name == "AlarmTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        switch (reader.NodeType)
                                                        {
                                                            case XmlNodeType.Element:
                                                                {
                                                                    if (reader.IsEmptyElement)
                                                                        continue;

                                                                    if (reader.IsStartElement("string"))
                                                                    {
                                                                        reader.Read();
                                                                        if (reader.NodeType == XmlNodeType.Text)
                                                                        {
                                                                            temp.AlarmTypesArray.Add(reader.Value);
                                                                        }
                                                                        else
                                                                        {
                                                                            skipRead = true;
                                                                            continue;
                                                                        }

                                                                    }
                                                                }
                                                                break;
                                                        }

                                                        if (reader.Name == "AlarmTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    skipRead = false;
                                                }
                                                else if (reader.IsStartElement("AlarmInfoDatas"))
                                                {
                                                    // AlarmInfoDatas, AlarmTimeTypesAray,
                                                    // RecurrenceTypesArray and repeatInfoDictionary are
                                                    // each read through to their end tags, and none of
                                                    // their contents is kept.
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "AlarmInfoDatas" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("AlarmTimeTypesAray"))
                                                {
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "AlarmTimeTypesAray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("RecurrenceTypesArray"))
                                                {
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "RecurrenceTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("repeatInfoDictionary"))
                                                {
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "repeatInfoDictionary" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("RecurrenceIsPattern"))
                                                {
                                                    temp.RecurrenceIsPattern = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                }
                                            }
                                            break;
                                    }
                                }
                                // The section object replaces items.SupportTodoType. The continue
                                // that follows hands the end tag to the outer loop.
                                items.SupportTodoType = temp;
                                continue;
                            }
                            else if (reader.IsStartElement("SupportDDayType"))
                            {
                                // The SupportDDayType section uses the same structure as
                                // SupportTodoType with a smaller set of fields, and its result
                                // replaces items.SupportDDayType.
                                SupportDDayType temp = new SupportDDayType();
                                string oldName = string.Empty;
                                // skipRead is reset so this section's loop begins with a Read.
                                skipRead = false;
                                while (!reader.EOF)
                                {
                                    if (reader.Name == "SupportDDayType" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }

                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("BeginDate"))
                                                {
                                                    // BeginDate, EndDate, Content, Alarm and SuportLunar
                                                    // are boolean support flags, each parsed with
                                                    // bool.Parse.
                                                    temp.BeginDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("EndDate"))
                                                {
                                                    temp.EndDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Content"))
                                                {
                                                    temp.Content = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("Alarm"))
                                                {
                                                    temp.Alarm = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("SuportLunar"))
                                                {
                                                    temp.SuportLunar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ContentMaxBytes"))
                                                {
                                                    // ContentMaxBytes is the only numeric limit in this
                                                    // section.
                                                    temp.ContentMaxBytes = (int)reader.ReadElementContentAs(typeof(int), null);
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ProfileAlarmSupportDate"))
                                                {
                                                    temp.ProfileAlarmSupportDate = (EnumProfileAlarmSupportDate)Enum.Parse(typeof(EnumProfileAlarmSupportDate), (string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("ProfileAlarmTimeType"))
                                                {
                                                    temp.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), (string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("AlarmValue"))
                                                {
                                                    temp.AlarmValue = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                    skipRead = true;
                                                }
                                                else if (reader.IsStartElement("AlarmTypesArray"))
                                                {
                                                    // The alarm type names use the string-list pattern
                                                    // and are appended to temp.AlarmTypesArray.
                                                    skipRead = false;
                                                    while (!reader.EOF)
                                                    {
                                                        if (skipRead == false)
                                                        {
                                                            reader.Read();
                                                        }
                                                        else
                                                        {
                                                            skipRead = false;
                                                        }

                                                        if (reader.Name == "AlarmTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                        switch (reader.NodeType)
                                                        {
                                                            case XmlNodeType.Element:
                                                                {
                                                                    if (reader.IsEmptyElement)
                                                                        continue;

                                                                    if (reader.IsStartElement("string"))
                                                                    {
                                                                        reader.Read();
                                                                        if (reader.NodeType == XmlNodeType.Text)
                                                                        {
                                                                            temp.AlarmTypesArray.Add(reader.Value);
                                                                        }
                                                                        else
                                                                        {
                                                                            skipRead = true;
                                                                            continue;
                                                                        }

                                                                    }
                                                                }
                                                                break;
                                                        }

                                                        if (reader.Name == "AlarmTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    skipRead = false;
                                                }
                                                else if (reader.IsStartElement("AlarmInfoDatas"))
                                                {
                                                    // AlarmInfoDatas and AlarmTimeTypesAray are skipped
                                                    // and not kept for D-day support.
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "AlarmInfoDatas" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (reader.IsStartElement("AlarmTimeTypesAray"))
                                                {
                                                    while (reader.Read())
                                                    {
                                                        if (reader.Name == "AlarmTimeTypesAray" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                                // The continue hands the section's end tag to the outer loop.
                                items.SupportDDayType = temp;
                                continue;
                            }
                            else if (reader.IsStartElement("AccountList"))
                            {
                                // Each <string> in AccountList is appended to the list items
                                // already holds. The list is not replaced, so duplicate names are
                                // kept.
                                skipRead = false;
                                while (!reader.EOF)
                                {
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }

                                    if (reader.Name == "AccountList" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("string"))
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        items.AccountList.Add(reader.Value);
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                            }
                                            break;
                                    }

                                    if (reader.Name == "AccountList" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                                // Resetting skipRead makes the outer loop read past
                                // </AccountList>.
                                skipRead = false;
                            }
                            else if (reader.IsStartElement("SupportDataFields"))
                            {
                                // Each SupportDataFieldWrapper child is filled by repeated
                                // InsertSupportDataField calls and appended to
                                // items.SupportDataFields.
                                while (reader.Read())
                                {
                                    if (reader.Name == "SupportDataFields" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.IsStartElement("SupportDataFieldWrapper"))
                                                {
                                                    SupportDataFieldWrapper item = new SupportDataFieldWrapper();
                                                    string oldName = string.Empty;
                                                    while (!reader.EOF)
                                                    {
                                                        oldName = reader.Name;
                                                        // This uses the same progress guard as the Items
                                                        // loop: when the call leaves the reader on a node
                                                        // with the same name, one Read is made so the loop
                                                        // always advances.
                                                        item = InsertSupportDataField(reader, item);
                                                        if (oldName == reader.Name)
                                                        {
                                                            reader.Read();
                                                        }
                                                        if (reader.Name == "SupportDataFieldWrapper" && reader.NodeType == XmlNodeType.EndElement)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    items.SupportDataFields.Add(item);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            else if (reader.IsStartElement("CodePage"))
                            {
                                // These numeric fields are parsed with int.Parse, which allows
                                // leading and trailing whitespace. Empty or non-numeric text
                                // throws, and the whole walk falls back to XmlSerializer.
                                items.CodePage = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("EventDiscMaxBytes"))
                            {
                                items.EventDiscMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("TodoDiscMaxBytes"))
                            {
                                items.TodoDiscMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("DDayDiscMaxBytes"))
                            {
                                items.DDayDiscMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("EventTitlMaxBytes"))
                            {
                                // EventTitlMaxBytes, EventLocationMaxBytes and the max counts are
                                // stored only on tempItems. loadOriginalData does not copy them
                                // into _data.
                                items.EventTitlMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("EventLocationMaxBytes"))
                            {
                                items.EventLocationMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("EventMaxCount"))
                            {
                                items.EventMaxCount = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("TaskMaxCount"))
                            {
                                items.TaskMaxCount = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("DDayMaxCount"))
                            {
                                items.DDayMaxCount = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsEventAllMaxCount"))
                            {
                                items.IsEventAllMaxCount = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportLunar"))
                            {
                                items.IsSupportLunar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportDynamicEndDate"))
                            {
                                items.IsSupportDynamicEndDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportEvent"))
                            {
                                items.IsSupportEvent = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportTask"))
                            {
                                items.IsSupportTask = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportDDay"))
                            {
                                items.IsSupportDDay = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSuperSet"))
                            {
                                // IsSuperSet is read from the file into tempItems, but
                                // loadOriginalData sets _data.IsSuperSet on its own, based on the
                                // header version.
                                items.IsSuperSet = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportMultiLocalCalendar"))
                            {
                                items.IsSupportMultiLocalCalendar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportExceptionRecurrence"))
                            {
                                items.IsSupportExceptionRecurrence = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsImageLinkSupport"))
                            {
                                items.IsImageLinkSupport = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("Platform"))
                            {
                                // Platform is kept on tempItems only.
                                items.Platform = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("InternalRootPath"))
                            {
                                // InternalRootPath and ExternalRootPath are read raw here.
                                // loadOriginalData copies them and converts their slashes
                                // afterwards.
                                items.InternalRootPath = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("ExternalRootPath"))
                            {
                                items.ExternalRootPath = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("NotTransferItem"))
                            {
                                items.NotTransferItem = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportTodoGroup"))
                            {
                                items.IsSupportTodoGroup = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("IsSupportSMemo2"))
                            {
                                items.IsSupportSMemo2 = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                skipRead = true;
                            }
                            else if (reader.IsStartElement("SNoteDefaultPath"))
                            {
                                items.SNoteDefaultPath = (string)reader.ReadElementContentAs(typeof(string), null);
                                skipRead = true;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles one node of a SupportDataFieldWrapper per call, and the caller keeps calling
        /// until the wrapper's end tag. If the reader is not on an element, the method returns at
        /// once on &lt;/SupportDataFieldWrapper&gt; and otherwise skips ahead to the next element.
        /// Top-level names are compared after ToUpper, while the names inside SupportDataField are
        /// matched case-sensitively.
        /// </summary>
        private SupportDataFieldWrapper InsertSupportDataField(XmlReader reader, SupportDataFieldWrapper item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.Name == "SupportDataFieldWrapper" && reader.NodeType == XmlNodeType.EndElement)
                {
                    return item;
                }
                // This skip stops only at an element. Any end tag it passes, including the
                // wrapper's own, is read over.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }


            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        if (reader.IsEmptyElement)
                            break;

                        // TypeString is taken as text, and TypeValue is parsed by name into
                        // ScheduleEnumType, which throws on an unknown name.
                        if (reader.Name.ToUpper() == "TYPESTRING")
                        {
                            item.TypeString = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "TYPEVALUE")
                        {
                            item.TypeValue = (ScheduleEnumType)Enum.Parse(typeof(ScheduleEnumType), (string)reader.ReadElementContentAs(typeof(string), null));
                        }
                        else if (reader.Name.ToUpper() == "SUPPORTDATAFIELD")
                        {
                            // The SupportDataField block loops until </SupportDataField> and then
                            // reads one node past it. On the first pass oldName is empty and the
                            // reader is still on <SupportDataField>, so nothing matches. On the
                            // second pass the name is unchanged, so one Read moves the reader into
                            // the children.
                            string oldName = string.Empty;
                            while (!reader.EOF)
                            {
                                if (reader.Name == "SupportDataField" && reader.NodeType == XmlNodeType.EndElement)
                                {
                                    reader.Read();
                                    break;
                                }
                                if (oldName == reader.Name)
                                {
                                    reader.Read();
                                }
                                oldName = reader.Name;

                                // The SupportType is created on the first pass of the loop, so the
                                // field setters below always have an object to write to.
                                if (item.SupportDataField == null)
                                {
                                    item.SupportDataField = new SupportType();
                                }

                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        {
                                            if (reader.IsEmptyElement)
                                                break;

                                            if (reader.IsStartElement("Category"))
                                            {
                                                // Each flag is consumed whole by
                                                // ReadElementContentAs. The reader's name then
                                                // changes, so the guard above does not read again.
                                                item.SupportDataField.Category = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Subject"))
                                            {
                                                item.SupportDataField.Subject = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Location"))
                                            {
                                                item.SupportDataField.Location = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("StartDate"))
                                            {
                                                item.SupportDataField.StartDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("EndDate"))
                                            {
                                                item.SupportDataField.EndDate = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("StartTime"))
                                            {
                                                item.SupportDataField.StartTime = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("EndTime"))
                                            {
                                                item.SupportDataField.EndTime = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Recurrence"))
                                            {
                                                item.SupportDataField.Recurrence = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Alarm"))
                                            {
                                                item.SupportDataField.Alarm = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("AllDay"))
                                            {
                                                item.SupportDataField.AllDay = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Sensitivity"))
                                            {
                                                item.SupportDataField.Sensitivity = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Status"))
                                            {
                                                item.SupportDataField.Status = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Holiday"))
                                            {
                                                item.SupportDataField.Holiday = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Attendees"))
                                            {
                                                item.SupportDataField.Attendees = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("Priority"))
                                            {
                                                item.SupportDataField.Priority = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("SensitivityArray"))
                                            {
                                                // SensitivityArray and StatusArray are read through
                                                // to their end tags and dropped.
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "SensitivityArray" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("StatusArray"))
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "StatusArray" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("SubjectMaxBytes"))
                                            {
                                                // The byte limits and MaxCount are parsed with
                                                // int.Parse of the element text.
                                                item.SupportDataField.SubjectMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("LocationMaxBytes"))
                                            {
                                                item.SupportDataField.LocationMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("ContentMaxBytes"))
                                            {
                                                item.SupportDataField.ContentMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("AttendeesMaxBytes"))
                                            {
                                                item.SupportDataField.AttendeesMaxBytes = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("MaxCount"))
                                            {
                                                item.SupportDataField.MaxCount = int.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("ProfileAlarmSupportDate"))
                                            {
                                                // The alarm profile enums are parsed by name, as in
                                                // the to-do section.
                                                item.SupportDataField.ProfileAlarmSupportDate = (EnumProfileAlarmSupportDate)Enum.Parse(typeof(EnumProfileAlarmSupportDate), (string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("ProfileAlarmTimeType"))
                                            {
                                                item.SupportDataField.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), (string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("AlarmValue"))
                                            {
                                                item.SupportDataField.AlarmValue = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("AlarmTypesArray"))
                                            {
                                                // AlarmTypesArray is skipped at this level and not
                                                // kept.
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "AlarmTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("AlarmInfoDatas"))
                                            {
                                                // Inside AlarmInfoDatas, an <AlarmTypesArray> child
                                                // starts one AlarmInfoData. Its DisplayName,
                                                // IsBooleanType, Name, Type and Value elements are
                                                // read into it until </AlarmInfoDatas>, and then it
                                                // is appended to SupportDataField.AlarmInfoDatas.
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "AlarmInfoDatas" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                    switch (reader.NodeType)
                                                    {
                                                        case XmlNodeType.Element:
                                                            {
                                                                if (reader.IsEmptyElement)
                                                                    continue;

                                                                if (reader.IsStartElement("AlarmTypesArray"))
                                                                {
                                                                    AlarmInfoData info = new AlarmInfoData();
                                                                    oldName = string.Empty;
                                                                    reader.Read();
                                                                    while (!reader.EOF)
                                                                    {
                                                                        oldName = reader.Name;
                                                                        switch (reader.NodeType)
                                                                        {
                                                                            case XmlNodeType.Element:
                                                                                {
                                                                                    // An empty element inside the entry is stepped over
                                                                                    // with an explicit Read, so the loop still advances.
                                                                                    if (reader.IsEmptyElement)
                                                                                    {
                                                                                        reader.Read();
                                                                                        continue;
                                                                                    }

                                                                                    if (reader.IsStartElement("DisplayName"))
                                                                                    {
                                                                                        info.DisplayName = (string)reader.ReadElementContentAs(typeof(string), null);
                                                                                    }
                                                                                    else if (reader.IsStartElement("IsBooleanType"))
                                                                                    {
                                                                                        info.IsBooleanType = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                                                                    }
                                                                                    else if (reader.IsStartElement("Name"))
                                                                                    {
                                                                                        info.Name = (string)reader.ReadElementContentAs(typeof(string), null);
                                                                                    }
                                                                                    else if (reader.IsStartElement("Type"))
                                                                                    {
                                                                                        info.Type = (string)reader.ReadElementContentAs(typeof(string), null);
                                                                                    }
                                                                                    else if (reader.IsStartElement("Value"))
                                                                                    {
                                                                                        info.Value = (string)reader.ReadElementContentAs(typeof(string), null);
                                                                                    }
                                                                                }
                                                                                break;
                                                                        }
                                                                        if (reader.Name == "AlarmInfoDatas" && reader.NodeType == XmlNodeType.EndElement)
                                                                        {
                                                                            break;
                                                                        }
                                                                        // Same progress guard: a node whose name did not
                                                                        // change during the pass gets one Read.
                                                                        if (oldName == reader.Name)
                                                                        {
                                                                            reader.Read();
                                                                        }
                                                                    }
                                                                    item.SupportDataField.AlarmInfoDatas.Add(info);
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("AlarmTimeTypesAray"))
                                            {
                                                // AlarmTimeTypesAray, RecurrenceTypesArray and
                                                // repeatInfoDictionary are consumed and not stored.
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "AlarmTimeTypesAray" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("RecurrenceTypesArray"))
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "RecurrenceTypesArray" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("repeatInfoDictionary"))
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.Name == "repeatInfoDictionary" && reader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (reader.IsStartElement("RecurrenceIsPattern"))
                                            {
                                                // The remaining children are boolean feature flags,
                                                // each parsed with bool.Parse from the element text.
                                                item.SupportDataField.RecurrenceIsPattern = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportLunar"))
                                            {
                                                item.SupportDataField.IsSupportLunar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportIconType"))
                                            {
                                                // The icon and sticker support flags follow, with
                                                // one boolean for each icon kind.
                                                item.SupportDataField.IsSupportIconType = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportCalendarIcon"))
                                            {
                                                item.SupportDataField.IsSupportCalendarIcon = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportRedexclamationmark"))
                                            {
                                                item.SupportDataField.IsSupportRedexclamationmark = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportGreenexclamationmark"))
                                            {
                                                item.SupportDataField.IsSupportGreenexclamationmark = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportBlueexclamationmark"))
                                            {
                                                item.SupportDataField.IsSupportBlueexclamationmark = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportBouquet"))
                                            {
                                                item.SupportDataField.IsSupportBouquet = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportCar"))
                                            {
                                                item.SupportDataField.IsSupportCar = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportHeart"))
                                            {
                                                item.SupportDataField.IsSupportHeart = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportBeer"))
                                            {
                                                item.SupportDataField.IsSupportBeer = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportStart"))
                                            {
                                                item.SupportDataField.IsSupportStart = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportBook"))
                                            {
                                                item.SupportDataField.IsSupportBook = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportYellowflower"))
                                            {
                                                item.SupportDataField.IsSupportYellowflower = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportMilk"))
                                            {
                                                item.SupportDataField.IsSupportMilk = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportbirthdaycake"))
                                            {
                                                item.SupportDataField.IsSupportbirthdaycake = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportPresentbox"))
                                            {
                                                item.SupportDataField.IsSupportPresentbox = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportRedbouquet"))
                                            {
                                                item.SupportDataField.IsSupportRedbouquet = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportCocktail"))
                                            {
                                                item.SupportDataField.IsSupportCocktail = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportRabbit"))
                                            {
                                                item.SupportDataField.IsSupportRabbit = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportMonkey"))
                                            {
                                                item.SupportDataField.IsSupportMonkey = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportBeerbottle"))
                                            {
                                                item.SupportDataField.IsSupportBeerbottle = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                            else if (reader.IsStartElement("IsSupportJoystick"))
                                            {
                                                item.SupportDataField.IsSupportJoystick = bool.Parse((string)reader.ReadElementContentAs(typeof(string), null));
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }

            // On exit the reader rests either on the wrapper's end tag, which stops the caller, or
            // on the next element. Any other node is skipped first.
            if (reader.Name == "SupportDataFieldWrapper" && reader.NodeType == XmlNodeType.EndElement)
            {
                return item;
            }
            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Fills one field of a calendar group per call and follows the same entry and exit rules
        /// as InsertSupportDataField. The reader ends either on the group's own end tag or on the
        /// next element. Element names are compared after ToUpper, so their letter case does not
        /// matter.
        /// </summary>
        private CalendarGroupItem FillGroupItemInfo(XmlReader reader, CalendarGroupItem item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if ((reader.Name == "CalendarGroupItem" || reader.Name == "CalendarGroupStoreItem") && reader.NodeType == XmlNodeType.EndElement)
                {
                    return item;
                }
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }

            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        if (reader.IsEmptyElement)
                            break;

                        if (reader.Name.ToUpper() == "RECORDID")
                        {
                            // An empty RecordID or SUID leaves the field at its default value.
                            // Non-numeric text throws from int.Parse.
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecordID = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "SUID")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.SUID = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ACCOUNTNAME")
                        {
                            // AccountName, AccountType, Name and CalendarDisplayColor are stored
                            // as raw text.
                            item.AccountName = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ACCOUNTTYPE")
                        {
                            item.AccountType = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "NAME")
                        {
                            item.Name = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "CALENDARDISPLAYCOLOR")
                        {
                            item.CalendarDisplayColor = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                    }
                    break;
            }

            // On exit the reader rests on the group's end tag or on the next element, which is the
            // position the GroupItems loop expects.
            if ((reader.Name == "CalendarGroupItem" || reader.Name == "CalendarGroupStoreItem") && reader.NodeType == XmlNodeType.EndElement)
            {
                return item;
            }
            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Fills one field of a CalendarItem per call. Element names are compared after ToUpper, so
        /// &lt;subject&gt; and &lt;Subject&gt; both set Subject. When the call starts off an
        /// element, it skips forward to the next element or to the item's own end tag. Empty
        /// numeric and date elements leave the field at its default value.
        /// </summary>
        private CalendarItem FillCalendarItem(XmlReader reader, CalendarItem item)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if ((reader.Name == "CalendarItem" || reader.Name == "CalendarStoreItem") && reader.NodeType == XmlNodeType.EndElement)
                {
                    return item;
                }
                while (reader.Read())
                {
                    // The skip also stops on the item's end tag, so an item whose last child is
                    // followed only by whitespace ends cleanly.
                    if (((reader.Name == "CalendarItem" || reader.Name == "CalendarStoreItem") && reader.NodeType == XmlNodeType.EndElement) || reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }

            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        if (reader.IsEmptyElement)
                            break;

                        if (reader.Name.ToUpper() == "CALENDARTYPE")
                        {
                            // CalendarType is parsed by name into CalendarEnumType, and an unknown
                            // name throws ArgumentException.
                            item.CalendarType = (CalendarEnumType)Enum.Parse(typeof(CalendarEnumType), (string)reader.ReadElementContentAs(typeof(string), null));
                        }
                        else if (reader.Name.ToUpper() == "UNIQUEID")
                        {
                            // UniqueID, RecordID and SUID are parsed only when the text is
                            // non-empty.
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.UniqueID = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECORDID")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecordID = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "SUID")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.SUID = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "TYPE")
                        {
                            // Type, Subject, Detail, ListContent and Location are stored as text
                            // as they are read.
                            item.Type = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "SUBJECT")
                        {
                            item.Subject = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "DETAIL")
                        {
                            item.Detail = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "LISTCONTENT")
                        {
                            item.ListContent = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "LOCATION")
                        {
                            item.Location = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "STARTTIME")
                        {
                            // Dates are parsed with DateTime.Parse under the current culture. An
                            // ISO form such as "2013-05-01T09:00:00" parses in any culture, while
                            // culture-specific forms depend on the machine's settings.
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.StartTime = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ENDTIME")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.EndTime = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "DATE")
                        {
                            // Date and Time are kept as raw strings and are not parsed.
                            item.Date = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "TIME")
                        {
                            item.Time = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMTYPE")
                        {
                            // AlarmType stays a string, and AlarmMinutes below is parsed as an
                            // int.
                            item.AlarmType = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMMINUTES")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmMinutes = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCETYPE")
                        {
                            item.RecurrenceType = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEEVERY")
                        {
                            // The recurrence numbers are parsed only when present.
                            // RecurrenceExpireType stays text, and the expire, start and every
                            // dates use DateTime.Parse.
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceEvery = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEFLAG")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceFlag = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEEXPIRETYPE")
                        {
                            item.RecurrenceExpireType = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEEXPIREVALUE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceExpireValue = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEEXPIREDATE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceExpireDate = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCESTARTDATE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceStartDate = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "RECURRENCEEVERYDATE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.RecurrenceEveryDate = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "PRIORITY")
                        {
                            // Priority is kept as text and also mapped to PriorityType. The
                            // comparison ignores letter case: "High" becomes HIGH, "low" becomes
                            // LOW and "Normal" becomes NORMAL, while any other text, such as
                            // "urgent", becomes NONE.
                            item.Priority = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (item.Priority != null)
                            {
                                switch (item.Priority.ToUpper())
                                {
                                    case "HIGH":
                                        {
                                            item.PriorityType = PriorityEnumType.HIGH;
                                            break;
                                        }
                                    case "LOW":
                                        {
                                            item.PriorityType = PriorityEnumType.LOW;
                                            break;
                                        }
                                    case "NORMAL":
                                        {
                                            item.PriorityType = PriorityEnumType.NORMAL;
                                            break;
                                        }
                                    default:
                                        {
                                            item.PriorityType = PriorityEnumType.NONE;
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                // A null priority maps to NORMAL rather than to NONE.
                                item.PriorityType = PriorityEnumType.NORMAL;
                            }
                        }
                        else if (reader.Name.ToUpper() == "DONESTATE")
                        {
                            // DoneState stays a string.
                            item.DoneState = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ISALLDAY")
                        {
                            // IsAllDay uses bool.Parse when the text is present.
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.IsAllDay = bool.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMTARGETDATE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // The alarm target date and time are parsed only when present, and
                                // AlarmBeforeTargetValue is parsed as an int.
                                item.AlarmTargetDate = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMBEFORETARGETVALUE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmBeforeTargetValue = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMBEFORETARGETTIME")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmBeforeTargetTime = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "TOOLTIP")
                        {
                            // Tooltip, DateType, Attendees and SyncAccountName are stored as text.
                            item.Tooltip = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "DURINGTIME")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.DuringTime = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "DATETYPE")
                        {
                            item.DateType = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "LASTMODIFICATIONTIME")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.LastModificationTime = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ATTENDEES")
                        {
                            item.Attendees = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "SYNCACCOUNTNAME")
                        {
                            item.SyncAccountName = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "BASICDATE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.BasicDate = DateTime.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMALERTTYPE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                // The alert, melody and alert-type codes are stored as ints.
                                item.AlarmAlertType = int.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMMELODYTYPE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.AlarmMelodyType = int.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALERTTYPE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.AlertType = int.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "SAVEDTIME")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.SavedTime = DateTime.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISNOFITY" || reader.Name.ToUpper() == "ISNOTIFY")
                        {
                            // Both spellings of the element name map to the same IsNofity field,
                            // which is stored as an int.
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.IsNofity = int.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISCHECKED")
                        {
                            // IsChecked, IsSaved, IsUpdate and IsNewItem are parsed as booleans
                            // when present. MakeOriginalDataTempFile sets IsSaved to true before
                            // it serializes.
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.IsChecked = bool.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISSAVED")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.IsSaved = bool.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISUPDATE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.IsUpdate = bool.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISNEWITEM")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.IsNewItem = bool.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "PRIORITYTYPE")
                        {
                            // PriorityType is taken directly by enum name. Fields are applied in
                            // document order, so whichever of PRIORITY and PRIORITYTYPE comes
                            // later decides the final PriorityType.
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.PriorityType = (PriorityEnumType)Enum.Parse(typeof(PriorityEnumType), temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "UID")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            // UID is assigned even when the element is empty. EncodeFileBuffer
                            // treats a non-null UID together with an ExType other than NONE as an
                            // exception occurrence to link to its parent item.
                            item.UID = temp;
                        }
                        else if (reader.Name.ToUpper() == "EXTYPE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                // ExType is parsed into RecurrenceExcptionType, and ExDate is
                                // parsed as a date.
                                item.ExType = (RecurrenceExcptionType)Enum.Parse(typeof(RecurrenceExcptionType), temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "EXDATE")
                        {
                            String temp = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(temp))
                            {
                                item.ExDate = DateTime.Parse(temp);
                            }
                        }
                        else if (reader.Name.ToUpper() == "S_IMAGE")
                        {
                            // The S_Image section reads one CalendarSImageData per child element
                            // until </S_Image>. Each child is gathered by an inner loop that ends
                            // at </CalendarSImageData>.
                            while (reader.Read())
                            {
                                if (reader.Name.ToUpper() == "S_IMAGE" && reader.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                                // Whitespace and text nodes have an empty Name and are skipped, so
                                // the first node that is processed is the <CalendarSImageData>
                                // start tag.
                                if (string.IsNullOrEmpty(reader.Name))
                                {
                                    continue;
                                }

                                // Each entry starts out as null and is created when the first
                                // child element is met.
                                CalendarSImageData sItem = null;

                                bool skipRead = false;
                                while (!reader.EOF)
                                {
                                    if (reader.Name.ToUpper() == "CALENDARSIMAGEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }

                                    // Creating the object on the first element keeps the setters
                                    // below from running on null for an entry that has children.
                                    if (reader.NodeType == XmlNodeType.Element && sItem == null)
                                    {
                                        sItem = new CalendarSImageData();
                                    }

                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.Name.ToUpper() == "ISEXTERNALFILE")
                                                {
                                                    // The value is taken from the text node. If the
                                                    // element is empty, so the next node is the end tag,
                                                    // skipRead hands that node to the next pass and no
                                                    // value is set.
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.isExternalFile = bool.Parse(reader.Value);
                                                        // The continue leaves the reader on the text node,
                                                        // and the next pass reads on to the element's end
                                                        // tag.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "FULLIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // FullImagePath is stored as it appears in the file.
                                                        // loadOriginalData later rewrites its path segment
                                                        // with ReplaceFullPath.
                                                        sItem.FullImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                                else if (reader.Name.ToUpper() == "DEVICEIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // DeviceImagePath is the path on the device.
                                                        // EncodeFileBuffer compares it with the external
                                                        // root.
                                                        sItem.DeviceImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "LOCALIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // Only the file name of the stored local path is
                                                        // kept, and it is joined onto PimsTempFileFolder.
                                                        // For example, "D:\old\a.jpg" becomes
                                                        // PimsTempFileFolder + "\a.jpg".
                                                        string fileName = System.IO.Path.GetFileName(reader.Value);
                                                        // A stored path that ends in a separator has no file
                                                        // name, so LocalImagePath is left unset.
                                                        if (string.IsNullOrEmpty(fileName))
                                                        {
                                                            continue;
                                                        }
                                                        sItem.LocalImagePath = PimsTempFileFolder + "\\" + fileName;

                                                        // validation check
                                                        // image저장 실패시 (당연히) 파일이 없으므로
                                                        // 버그리포트 방지용 처리
                                                        // error check
                                                        if (!System.IO.File.Exists(sItem.LocalImagePath))
                                                        {
                                                            sItem.LocalImagePath = string.Empty;
                                                        }

                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "IMAGEBUFFER")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // The base64 image text is kept as a string, and
                                                        // EncodeFileBuffer decodes it into a file later.
                                                        sItem.ImageBuffer = reader.Value;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                            }
                                            break;
                                    }
                                    // The end check is repeated after the switch, so an entry
                                    // whose last child has just been consumed stops here.
                                    if (reader.Name.ToUpper() == "CALENDARSIMAGEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                                // The list is created on first use, and the finished entry is
                                // appended.
                                if (item.S_Image == null)
                                {
                                    item.S_Image = new List<CalendarSImageData>();
                                }
                                item.S_Image.Add(sItem);
                            }
                        }
                        else if (reader.Name.ToUpper() == "S_NOTE")
                        {
                            // S_Note follows the same structure as S_Image, with CalendarSNoteData
                            // entries that also carry thumbnail fields.
                            while (reader.Read())
                            {
                                if (reader.Name.ToUpper() == "S_NOTE" && reader.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                                if (string.IsNullOrEmpty(reader.Name))
                                {
                                    continue;
                                }

                                CalendarSNoteData sItem = null;

                                bool skipRead = false;
                                while (!reader.EOF)
                                {
                                    if (reader.Name.ToUpper() == "CALENDARSNOTEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }

                                    if (reader.NodeType == XmlNodeType.Element && sItem == null)
                                    {
                                        sItem = new CalendarSNoteData();
                                    }

                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.Name.ToUpper() == "ISEXTERNALFILE")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.isExternalFile = bool.Parse(reader.Value);
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "FULLIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.FullImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                                else if (reader.Name.ToUpper() == "DEVICEIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.DeviceImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "LOCALIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // The local image path is rebuilt under
                                                        // PimsTempFileFolder from its file name alone, and
                                                        // it is cleared when no such file exists.
                                                        string fileName = System.IO.Path.GetFileName(reader.Value);
                                                        if (string.IsNullOrEmpty(fileName))
                                                        {
                                                            continue;
                                                        }
                                                        sItem.LocalImagePath = PimsTempFileFolder + "\\" + fileName;

                                                        // error check
                                                        if (!System.IO.File.Exists(sItem.LocalImagePath))
                                                        {
                                                            sItem.LocalImagePath = string.Empty;
                                                        }
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "IMAGEBUFFER")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.ImageBuffer = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                                else if (reader.Name.ToUpper() == "DEVICETHUMBPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // DeviceThumbPath is the thumbnail's location on the
                                                        // device. MakeNoteEncode writes the decoded
                                                        // ThumbBuffer under this file name.
                                                        sItem.DeviceThumbPath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "LOCALTHUMBPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // The local thumbnail path is rebuilt the same way
                                                        // as the image path and cleared when the file is
                                                        // missing.
                                                        string fileName = System.IO.Path.GetFileName(reader.Value);
                                                        if (string.IsNullOrEmpty(fileName))
                                                        {
                                                            continue;
                                                        }
                                                        sItem.LocalThumbPath = PimsTempFileFolder + "\\" + fileName;

                                                        // error check
                                                        if (!System.IO.File.Exists(sItem.LocalThumbPath))
                                                        {
                                                            sItem.LocalThumbPath = string.Empty;
                                                        }

                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "THUMBBUFFER")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // The base64 thumbnail text is kept as it is read.
                                                        sItem.ThumbBuffer = reader.Value;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                            }
                                            break;
                                    }
                                    if (reader.Name.ToUpper() == "CALENDARSNOTEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                                if (item.S_Note == null)
                                {
                                    item.S_Note = new List<CalendarSNoteData>();
                                }
                                item.S_Note.Add(sItem);
                            }
                        }
                        else if (reader.Name.ToUpper() == "S_SMEMO")
                        {
                            // S_SMemo reads the same CalendarSNoteData shape as S_Note but fills
                            // item.S_SMemo.
                            while (reader.Read())
                            {
                                if (reader.Name.ToUpper() == "S_SMEMO" && reader.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                                if (string.IsNullOrEmpty(reader.Name))
                                {
                                    continue;
                                }

                                CalendarSNoteData sItem = null;

                                bool skipRead = false;
                                while (!reader.EOF)
                                {
                                    if (reader.Name.ToUpper() == "CALENDARSNOTEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (skipRead == false)
                                    {
                                        reader.Read();
                                    }
                                    else
                                    {
                                        skipRead = false;
                                    }

                                    if (reader.NodeType == XmlNodeType.Element && sItem == null)
                                    {
                                        sItem = new CalendarSNoteData();
                                    }

                                    switch (reader.NodeType)
                                    {
                                        case XmlNodeType.Element:
                                            {
                                                if (reader.IsEmptyElement)
                                                    continue;

                                                if (reader.Name.ToUpper() == "ISEXTERNALFILE")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.isExternalFile = bool.Parse(reader.Value);
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "FULLIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.FullImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                                else if (reader.Name.ToUpper() == "DEVICEIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.DeviceImagePath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "LOCALIMAGEPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        // Same rebuild as for notes: the file name goes
                                                        // under PimsTempFileFolder, and the path is emptied
                                                        // when the file does not exist.
                                                        string fileName = System.IO.Path.GetFileName(reader.Value);
                                                        if (string.IsNullOrEmpty(fileName))
                                                        {
                                                            continue;
                                                        }

                                                        sItem.LocalImagePath = PimsTempFileFolder + "\\" + fileName;

                                                        // error check
                                                        if (!System.IO.File.Exists(sItem.LocalImagePath))
                                                        {
                                                            sItem.LocalImagePath = string.Empty;
                                                        }
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "IMAGEBUFFER")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.ImageBuffer = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                                else if (reader.Name.ToUpper() == "DEVICETHUMBPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.DeviceThumbPath = reader.Value;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "LOCALTHUMBPATH")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        string fileName = System.IO.Path.GetFileName(reader.Value);
                                                        if (string.IsNullOrEmpty(fileName))
                                                        {
                                                            continue;
                                                        }
                                                        sItem.LocalThumbPath = PimsTempFileFolder + "\\" + fileName;

                                                        // error check
                                                        if (!System.IO.File.Exists(sItem.LocalThumbPath))
                                                        {
                                                            sItem.LocalThumbPath = string.Empty;
                                                        }
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }
                                                }
                                                else if (reader.Name.ToUpper() == "THUMBBUFFER")
                                                {
                                                    reader.Read();
                                                    if (reader.NodeType == XmlNodeType.Text)
                                                    {
                                                        sItem.ThumbBuffer = reader.Value;
                                                    }
                                                    else
                                                    {
                                                        skipRead = true;
                                                        continue;
                                                    }

                                                }
                                            }
                                            break;
                                    }
                                    if (reader.Name.ToUpper() == "CALENDARSNOTEDATA" && reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                }
                                if (item.S_SMemo == null)
                                {
                                    item.S_SMemo = new List<CalendarSNoteData>();
                                }
                                // Each memo entry is appended in document order.
                                item.S_SMemo.Add(sItem);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMCOUNT")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // AlarmCount is parsed only when the text is present.
                                item.AlarmCount = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMTYPE_1")
                        {
                            // The four alarm slots are stored as type strings, and their matching
                            // values are parsed as ints below.
                            item.AlarmType_1 = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMTYPE_2")
                        {
                            item.AlarmType_2 = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMTYPE_3")
                        {
                            item.AlarmType_3 = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMTYPE_4")
                        {
                            item.AlarmType_4 = (string)reader.ReadElementContentAs(typeof(string), null);
                        }
                        else if (reader.Name.ToUpper() == "ALARMVALUE_1")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmValue_1 = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMVALUE_2")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmValue_2 = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMVALUE_3")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmValue_3 = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ALARMVALUE_4")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.AlarmValue_4 = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "TITLESTICKER")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // TitleSticker and CalendarGroup are numeric codes parsed with
                                // int.Parse.
                                item.TitleSticker = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "CALENDARGROUP")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.CalendarGroup = int.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISDUMMY")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // IsDummy and IsClone are parsed as booleans when present.
                                item.IsDummy = bool.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISCLONE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.IsClone = bool.Parse(str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "CALENDARITEMVIEWTYPE")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // The view type is parsed by name into the nested enum
                                // CalendarItem.ViewType.
                                item.CalendarItemViewType = (CalendarItem.ViewType)Enum.Parse(typeof(CalendarItem.ViewType), str);
                            }
                        }
                        else if (reader.Name.ToUpper() == "ISCANNOTRESIZNING")
                        {
                            string str = (string)reader.ReadElementContentAs(typeof(string), null);
                            if (!string.IsNullOrEmpty(str))
                            {
                                // IsCannotResizning is parsed as a boolean when present.
                                item.IsCannotResizning = bool.Parse(str);
                            }
                        }
                    }
                    break;
            }

            // On exit the reader rests on the item's end tag or on the next element, and the Items
            // loop uses this to decide whether to stop.
            if ((reader.Name == "CalendarItem" || reader.Name == "CalendarStoreItem") && reader.NodeType == XmlNodeType.EndElement)
            {
                return item;
            }
            if (reader.NodeType != XmlNodeType.Element)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Moves every parsed item into _data through AddItem. Along the way it attaches exception
        /// occurrences to their parent item and, when image links are supported, writes each
        /// attachment's base64 buffer to a temp file and marks attachments that live under the
        /// external root.
        /// </summary>
        private void EncodeFileBuffer(CalendarItems items)
        {
            // The roots are read from _data, which loadOriginalData has not yet normalized when it
            // calls this method. The external root is a local copy that may be rewritten inside
            // the loop.
            string intRootPath = this._data.InternalRootPath;
            string extRootPath = this._data.ExternalRootPath;

            Log(string.Format("int: {0}, ext: {1}", intRootPath, extRootPath));

            foreach (CalendarItem temp in items.Items)
            {
                // An item with a UID and an ExType other than NONE is an exception occurrence. It
                // is appended to the ExItems list of the parent that FindParentItem returns, and
                // it is still added to _data on its own below.
                if (temp.UID != null)
                {
                    if (temp.ExType != RecurrenceExcptionType.NONE)
                    {
                        CalendarItem targetItem = items.FindParentItem(temp.UID);
                        if (targetItem != null)
                        {
                            // A parent's ExItems list is created on first use. When no parent is
                            // found, the occurrence is only added to _data.
                            if (targetItem.ExItems == null)
                            {
                                targetItem.ExItems = new List<CalendarItem>();
                            }

                            targetItem.ExItems.Add(temp);
                        }
                    }
                }
                // Attachment handling depends on the file's IsImageLinkSupport. Without it,
                // buffers stay as base64 and no temp files are written.
                if (items.IsImageLinkSupport)
                {
                    if (temp.S_Image != null && temp.S_Image.Count > 0)
                    {
                        Log("Support SImage MakePhotoEncode: " + temp.S_Image.Count.ToString());
                        CalendarSImageData item = null;
                        foreach (CalendarSImageData SItem in temp.S_Image)
                        {
                            item = SItem;
                            // MakePhotoEncode writes the image to disk and sets LocalImagePath.
                            // The external-root check that follows then marks the entry.
                            MakePhotoEncode(ref item);
                            if (!string.IsNullOrEmpty(extRootPath))
                            {
                                // Two known root spellings are rewritten into the backslash form
                                // used for matching. "sdcard/external_sd" becomes "\external_sd",
                                // and "extSdCard" becomes "\extSdCard". The local keeps the
                                // rewritten value for all later entries.
                                if (extRootPath == "sdcard/external_sd")
                                {
                                    extRootPath = "\\external_sd";
                                }
                                else if (extRootPath == "extSdCard")
                                {
                                    extRootPath = "\\" + extRootPath;
                                }

                                // When the device path contains the root, the entry is flagged
                                // external and the root is cut out. For example,
                                // "\extSdCard\DCIM\a.jpg" becomes "\DCIM\a.jpg" with
                                // isExternalFile set to true.
                                if (item.DeviceImagePath.IndexOf(extRootPath) > -1)
                                {
                                    item.isExternalFile = true;
                                    item.DeviceImagePath = item.DeviceImagePath.Replace(extRootPath, "");
                                }
                            }
                        }
                        Log("Support SImage MakePhotoEncode e");
                    }
                    if (temp.S_Note != null && temp.S_Note.Count > 0)
                    {
                        Log("Support S_Note MakeNoteEncode: " + temp.S_Note.Count.ToString());
                        CalendarSNoteData item = null;
                        foreach (CalendarSNoteData SItem in temp.S_Note)
                        {
                            item = SItem;
                            MakeNoteEncode(ref item);
                            // For notes the check depends on _data.ExternalRootPath being
                            // non-empty, and the matching still uses the possibly rewritten local.
                            if (!string.IsNullOrEmpty(this._data.ExternalRootPath))
                            {
                                if (extRootPath == "sdcard/external_sd")
                                {
                                    extRootPath = "\\external_sd";
                                }
                                else if (extRootPath == "extSdCard")
                                {
                                    extRootPath = "\\" + extRootPath;
                                }

                                if (item.DeviceImagePath.IndexOf(extRootPath) > -1)
                                {
                                    item.isExternalFile = true;
                                    item.DeviceImagePath = item.DeviceImagePath.Replace(extRootPath, "");
                                }
                            }
                        }
                        Log("Support SNote MakeNoteEncode e");
                    }
                    if (temp.S_SMemo != null && temp.S_SMemo.Count > 0)
                    {
                        Log("Support S_SMemo MakeNoteEncode: " + temp.S_SMemo.Count.ToString());
                        CalendarSNoteData item = null;
                        foreach (CalendarSNoteData SItem in temp.S_SMemo)
                        {
                            item = SItem;
                            // Memos are encoded and marked exactly like notes.
                            MakeNoteEncode(ref item);
                            if (!string.IsNullOrEmpty(this._data.ExternalRootPath))
                            {
                                if (extRootPath == "sdcard/external_sd")
                                {
                                    extRootPath = "\\external_sd";
                                }
                                else if (extRootPath == "extSdCard")
                                {
                                    extRootPath = "\\" + extRootPath;
                                }

                                if (item.DeviceImagePath.IndexOf(extRootPath) > -1)
                                {
                                    item.isExternalFile = true;
                                    item.DeviceImagePath = item.DeviceImagePath.Replace(extRootPath, "");
                                }
                            }
                        }
                        Log("Support S_SMemo MakeNoteEncode e");
                    }
                }
                // Every item is added to _data whether or not it has attachments, and whether or
                // not it was linked to a parent.
                this._data.AddItem(temp);
            }
        }

        /// <summary>
        /// Rebuilds the path segment of an image's FullImagePath from the chosen root and the
        /// device path. With the internal root "\mnt\sdcard", the device path "\DCIM\b.jpg" and the
        /// value "ID=1;PATH=/old/b.jpg", the local path is "/old/b.jpg", which does not contain
        /// "/mnt/sdcard", so the result is "ID=1;PATH=/mnt/sdcard/DCIM/b.jpg".
        /// </summary>
        private string ReplaceFullPath(CalendarSImageData sItem, string intRootPath, string extRootPath)
        {
            string fullPath = sItem.FullImagePath;
            string devicePath = sItem.DeviceImagePath.Replace("\\", "/");
            string findPath = "PATH=";
            string[] pathArray = fullPath.Split(';');
            // The second ';'-separated segment holds the path. A value with no ';' makes this
            // index throw.
            string localPath = pathArray[1];
            localPath = localPath.Replace(findPath, "");

            // isExternalFile, which EncodeFileBuffer sets, decides which root is used, and the
            // root is converted to forward slashes so that it matches the stored path.
            string targetPath = (sItem.isExternalFile ? extRootPath : intRootPath).Replace("\\", "/");
            
            // A path that already contains the target root is left unchanged, so running this
            // twice gives the same result.
            if(localPath.IndexOf(targetPath) == -1)
            {
                // Replace swaps every occurrence of the old local path within the full value, not
                // just the one in the path segment.
                fullPath = fullPath.Replace(localPath, targetPath + devicePath);
            }
            
            return fullPath;
        }

        /// <summary>
        /// The note version of the rewrite works the same way, but it reads the first segment and
        /// strips "FILEPATH=".
        /// </summary>
        private string ReplaceFullPath(CalendarSNoteData sItem, string intRootPath, string extRootPath)
        {
            string fullPath = sItem.FullImagePath;
            string devicePath = sItem.DeviceImagePath.Replace("\\", "/");
            string findPath = "FILEPATH=";
            string[] pathArray = fullPath.Split(';');
            string localPath = pathArray[0];
            localPath = localPath.Replace(findPath, "");

            string targetPath = (sItem.isExternalFile ? extRootPath : intRootPath).Replace("\\", "/");

            if (localPath.IndexOf(targetPath) == -1)
            {
                fullPath = fullPath.Replace(localPath, targetPath + devicePath);
            }

            return fullPath;
        }

        /// <summary>
        /// Checks before a save. A service that is busy gets an assertion and SaveFailReason.None.
        /// An existing path with a protected ACL gets NoPermissionFolder, and a read-only file gets
        /// Impossible. For a path that does not exist yet, the parent folder is checked and created
        /// if missing. Only then is _data replaced and the base request made.
        /// </summary>
        public override SaveFailReason RequestSaveData(Object obj)
        {
            if (this.State == ServiceState.Loading || (this.State == ServiceState.Saving))
            {
                System.Diagnostics.Trace.Assert(false, "Exceptional case");
                return SaveFailReason.None;
            }


            // directory access control부분 추가
            DirectoryInfo info = new DirectoryInfo(_filePath);
            // The check covers both an existing file and an existing directory at _filePath.
            if (Directory.Exists(_filePath) || File.Exists(_filePath))
            {
                DirectorySecurity ds = info.GetAccessControl();

                // AreAccessRulesProtected is true when the ACL does not inherit rules from its
                // parent, and that is treated as a folder without permission.
                if (ds.AreAccessRulesProtected == true)
                {
                    return SaveFailReason.NoPermissionFolder;
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(_filePath);
                    // A read-only target file is reported as Impossible, and _data is not
                    // replaced.
                    if (fileInfo.IsReadOnly)
                    {
                        return SaveFailReason.Impossible;
                    }
                }
            }
            else
            {
                FileInfo fileInfo = new FileInfo(_filePath);
                if (fileInfo.Directory.Attributes == System.IO.FileAttributes.ReadOnly)
                {
                    return SaveFailReason.Impossible;
                }

                // The parent folder is created before its ACL is read. This side effect remains
                // even when the check then refuses the save.
                info = new DirectoryInfo(fileInfo.Directory.FullName);
                if (info.Exists == false)
                {
                    info.Create();
                }
                DirectorySecurity fileDs = info.GetAccessControl();

                if (fileDs.AreAccessRulesProtected == true)
                {
                    return SaveFailReason.NoPermissionFolder;
                }
            }

            // The as-cast sets _data to null when obj is not a CalendarItems. The base request
            // then receives the original obj.
            this._data = obj as CalendarItems;
            return base.RequestSaveData(obj);
        }

        /// <summary>
        /// Reads one table from a calendar database file into _data. It returns Loaded when the
        /// handler returns a CalendarItems and Failed otherwise, and it returns Failed with
        /// _eventArgs set when an exception is thrown.
        /// </summary>
        private ServiceState LoadNPSFileThread(CalendarEnumType type)
        {
            try
            {
                CalendarDBHandler handler = new CalendarDBHandler(null, false);
                string path = this._filePath;
                handler.OpenDB(path);
                string tableName = "Calendar";
                string version = "CALENDAR_EVENT";
                // The schedule type reads table "Calendar" with version "CALENDAR_EVENT", to-do
                // reads "TASK" with "TASK", and D-day reads "Dday" with "DDAY". Any other type
                // returns Failed at once.
                if (type == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    tableName = "Calendar";
                    version = "CALENDAR_EVENT";
                }
                else if (type == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    tableName = "TASK";
                    version = "TASK";
                }
                else if (type == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    tableName = "Dday";
                    version = "DDAY";
                }
                else
                {
                    return ServiceState.Failed;
                }
                // A result that is not a CalendarItems becomes null through the as-cast, and the
                // method reports Failed once the database is closed.
                CalendarItems items = handler.ReadCalendarDataFromTable(tableName, version)
                    as CalendarItems;

                if (items != null)
                {
                    foreach (CalendarItem item in items.Items)
                    {
                        // Items are appended through AddItem to _data, which DoLoadingWork cleared
                        // before this call.
                        this._data.AddItem(item);
                    }
                }
                handler.CloseDB();
                if (items == null)
                {
                    return ServiceState.Failed;
                }
                return ServiceState.Loaded;
            }
            catch (Exception e)
            {
                // Errors are classified as in DoLoadingWork: an IOException means MemoryFull, and
                // anything else raises the load flag. Failed is returned instead of being thrown.
                ExecptionLog(e.Message, e.StackTrace);
                ServiceEventArgs args = new ServiceEventArgs();
                args.errExcetion = e;
                if (e is System.IO.IOException)
                {
                    args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저정용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsCalendarComputerErrorLoad = true;
                }
                this._eventArgs = args;
                args.PrevState = this.State;
                return ServiceState.Failed;
            }
        }

        /// <summary>
        /// Imports scheduler and D-day records from a .dif file and then fills in fixed defaults,
        /// because such files carry no device capability data.
        /// </summary>
        private void LoadDIFThread()
        {
            ImportPrePIMSData loader = new ImportPrePIMSData(this._filePath);
            List<object> items = new List<object>();

            // Both record kinds are added to one list, scheduler records first. Any object that is
            // not a CalendarItem makes the cast below throw, and DoLoadingWork catches that.
            loader.LoadPMPFile(PIMSType.PIMS_SCHEDULER, items);
            loader.LoadPMPFile(PIMSType.PIMS_DDAY, items);


            foreach (object obj in items)
            {
                this._data.Items.Add((CalendarItem)obj);
            }

            // The imported data is marked as a superset, given code page 65001 (UTF-8), and given
            // fixed byte limits of 500 for events, 64 for D-days and 500 for to-dos.
            this._data.IsSuperSet = true;
            this._data.CodePage = 65001;
            this._data.EventDiscMaxBytes = 500;
            this._data.DDayDiscMaxBytes = 64;
            this._data.TodoDiscMaxBytes = 500;
            // The data is named after the last backslash-separated segment of the file path.
            this._data.Name = GetFileNameWithExt(_filePath);
        }

        /// <summary>
        /// Worker body for a save. It waits for the reset event, writes the file if its extension
        /// is .ssc or .std, and sets State to Saved or Failed.
        /// </summary>
        protected override void DoSavingWork(object sender, DoWorkEventArgs ev)
        {
            //start file saving work

            if (this.State != ServiceState.Saving)
            {
                // When State is not already Saving, the worker waits at most ten seconds, and
                // saving goes on either way.
                this._autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            FileInfo fileInfo = new FileInfo(this._filePath);

            try
            {
                // Only .ssc and .std are written by this method. Any other extension goes straight
                // to Saved.
                if (fileInfo.Extension.ToLowerInvariant() == ".ssc" || fileInfo.Extension.ToLowerInvariant() == ".std")
                {
                    SaveSSCFileByFileStream();
                }
                State = ServiceState.Saved;
            }
            catch (Exception ex)
            {
                // Every save exception ends in Failed with the reason Unknown, and the calendar
                // save flag is raised. The args object is stored before its fields are set, so the
                // stored reference still receives them.
                ServiceEventArgs args = new ServiceEventArgs();
                args.err = SerivceErrorReason.Unknown;
                this._eventArgs = args;
                args.PrevState = this.State;
                args.errExcetion = ex;
                State = ServiceState.Failed;
                IsCalendarComputerErrorSave = true;
            }
        }

        private void SaveSSCFileByFileStream()
        {
            SaveZipAndEncryptFile("CALENDAR");
            // A failed write throws, and DoSavingWork's catch sets the calendar flag. The shared
            // writer's own flag, which no save clears, is copied here too.
            if (IsZipEncryptFileComputerErrorSave)
            {
                IsCalendarComputerErrorSave = true;
            }
        }

        /// <summary>
        /// Serializes _data to splanner_body.xml in PimsTempFileFolderCalendar and returns the
        /// FileStream still open. Before it serializes, it marks every item as saved and names the
        /// data after the file. Serialization errors raise the Unknown flag and surface as
        /// InvalidDataException.
        /// </summary>
        public override Stream MakeOriginalDataTempFile()
        {
            foreach (CalendarItem d in this._data.Items)
            {
                // IsSaved is set before serialization, so the written XML and the items held in
                // memory both show true.
                d.IsSaved = true;
            }

            this._data.Name = GetFileNameWithExt(_filePath);

            FileStream fs = null;
            XmlSerializer xmlWriter = new XmlSerializer(typeof(CalendarItems));
            // The shared temp folder is created when it is missing. Every save reuses the same
            // fixed file name in it.
            if (!Directory.Exists(PimsTempFileFolderCalendar))
            {
                Directory.CreateDirectory(PimsTempFileFolderCalendar);
            }

            string tempFilePath = PimsTempFileFolderCalendar + "\\splanner_body.xml";
            try
            {
                fs = new FileStream(tempFilePath, FileMode.Create);
                XmlWriterSettings settings = new XmlWriterSettings();
                // With CheckCharacters set to false, characters that are not valid in XML are
                // written out rather than causing an exception.
                settings.CheckCharacters = false;
                XmlWriter writer = XmlWriter.Create(fs, settings);
                xmlWriter.Serialize(writer, this._data);
            }
            catch (Exception ex)
            {
                // The original exception is only logged. Callers see InvalidDataException and the
                // Unknown flag.
                IsCalendarComputerErrorUnknown = true;
                Log(ex.ToString());
                throw new InvalidDataException();
            }

            // With the registry switch on, two unencrypted copies go next to the target file:
            // NO_CRYPTION.ssc and "<ext>_NO_CRYPTION.xml". For a name of "cal.ssc" the second is
            // "ssc_NO_CRYPTION.xml".
            if (CalendarRegistry.LeaveTempFile)
            {
                // feedV1
                using (FileStream fs1 =
                    new FileStream(Path.GetDirectoryName(_filePath) + "\\NO_CRYPTION.ssc", FileMode.Create))
                {
                    xmlWriter.Serialize(fs1, this._data);
                    fs1.Close();
                }

                // feedV2 & 테스트 코드
                using (TextWriter tw =
                    new StreamWriter(Path.GetDirectoryName(_filePath) + string.Format("\\{0}_NO_CRYPTION.xml", Path.GetExtension(_data.Name).Replace(".", ""))))
                {
                    xmlWriter.Serialize(tw, this._data);
                    tw.Close();
                }
            }

            // The stream is returned without being rewound.
            return fs;
        }

        /// <summary>
        /// Does the reverse of the load-time encoding. Image attachments get ImageBuffer back from
        /// their local file, and notes and memos get ImageBuffer and ThumbBuffer back. Any file
        /// that is missing or cannot be read yields an empty string instead of an exception.
        /// </summary>
        private void DecodeFileBuffer(ObservableCollection<CalendarItem> items)
        {
            foreach (CalendarItem temp in items)
            {
                if (temp.S_Image != null && temp.S_Image.Count > 0)
                {
                    Log("image count: " + temp.S_Image.Count);
                    foreach (CalendarSImageData sItem in temp.S_Image)
                    {
                        sItem.ImageBuffer = MakePhotoDecode(sItem);
                    }

                    Log("image decode completed");
                }

                // These locals are reused for every note, and MakeNoteDecode resets both to empty
                // at the start of each call.
                string file = string.Empty;
                string image = string.Empty;

                if (temp.S_Note != null && temp.S_Note.Count > 0)
                {
                    Log("note count: " + temp.S_Note.Count);
                    foreach (CalendarSNoteData sItem in temp.S_Note)
                    {
                        MakeNoteDecode(sItem, out file, out image);
                        sItem.ImageBuffer = file;
                        sItem.ThumbBuffer = image;
                    }

                    Log("note decode completed");
                }

                if (temp.S_SMemo != null && temp.S_SMemo.Count > 0)
                {
                    Log("memo count: " + temp.S_SMemo.Count);
                    foreach (CalendarSNoteData sItem in temp.S_SMemo)
                    {
                        MakeNoteDecode(sItem, out file, out image);
                        sItem.ImageBuffer = file;
                        sItem.ThumbBuffer = image;
                    }

                    Log("memo decode completed");
                }
            }
        }

        /// <summary>
        /// Returns the last backslash-separated segment. "C:\data\cal.ssc" gives "cal.ssc", and a
        /// trailing backslash is dropped, so "C:\data\" gives "data". Forward slashes are not
        /// split, so "a/b.ssc" is returned whole. Null or an empty name gives "".
        /// </summary>
        public string GetFileNameWithExt(string filename)
        {
            if (filename == null || filename.Equals(""))
            {
                return "";
            }

            string[] delimiter = { "\\" };
            string[] split = filename.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            string result = "";
            if (split.Length > 0)
            {
                result = split[split.Length - 1];
            }
            
            return result;
        }

        /// <summary>
        /// Writes an image's base64 buffer to a file under PimsTempFileFolder and records that path
        /// in LocalImagePath. A null item is logged and ignored.
        /// </summary>
        private void MakePhotoEncode(ref CalendarSImageData item)
        {
            Log("MakePhotoEncode s");
            if (item == null)
            {
                Log("item is null");
                return;
            }

            FileStream fs = null;

            // PimsTempFileFolder is a separate member from PimsTempFileFolderCalendar, which is
            // used for saving.
            string folder = PimsTempFileFolder;

            if (!Directory.Exists(folder))
            {
                try
                {
                    // A folder that cannot be created is only logged. The write below then fails
                    // and clears LocalImagePath.
                    Directory.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    Log("[LoadSSCFile][MakePhotoEncode]GetProfileContent / no authority about deletion folder " + ex.ToString());
                }
            }
            // Only the file name of the device path is kept. Two attachments with the same file
            // name from different device folders therefore map to the same local file.
            string path = folder + "\\" + Path.GetFileName(item.DeviceImagePath);
            // With an empty or null buffer no file is written, but LocalImagePath is still set to
            // the computed path.
            if (item.ImageBuffer != null && item.ImageBuffer.Length > 0)
            {
                // The decode runs outside the try. Invalid base64 throws FormatException up to
                // loadOriginalData, which reports Failed.
                byte[] byteBuffer = Convert.FromBase64String(item.ImageBuffer);
                try
                {
                    Log(string.Format("Try to File write {0}", path));
                    if (!Directory.Exists(Path.GetDirectoryName(path)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                    }
                    fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write);
                    fs.Write(byteBuffer, 0, byteBuffer.Length);
                }
                catch (Exception ex)
                {
                    Log("error: " + ex.ToString());
                    // A failed write clears LocalImagePath and returns early, so the final
                    // assignment is skipped.
                    item.LocalImagePath = "";
                    return;
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            item.LocalImagePath = path;
            Log("MakePhotoEncode e");
        }

        /// <summary>
        /// Reads the file at LocalImagePath and returns its bytes as base64. A missing path returns
        /// "", and a failed read raises the Unknown flag and also returns "".
        /// </summary>
        private string MakePhotoDecode(CalendarSImageData item)
        {
            Log("MakePhotoDecode s");
            if (item == null || item.LocalImagePath == null || item.LocalImagePath.Length == 0)
            {
                Log("item is null, LocalImagePath is null: " + (item != null ? item.DeviceImagePath : null));
                return "";
            }

            FileStream fs = null;
            string value = "";
            try
            {
                Log(string.Format("Try to Read File {0}", item.LocalImagePath));
                fs = File.OpenRead(item.LocalImagePath);
                // The whole file is read into one buffer sized from the stream length.
                byte[] byteBuffer = new byte[(int)fs.Length];
                fs.Read(byteBuffer, 0, (int)fs.Length);
                value = Convert.ToBase64String(byteBuffer);
            }
            catch (Exception ex)
            {
                IsCalendarComputerErrorUnknown = true;
                Log("[SaveSSCFile]Exception make photo decode " + ex.ToString());
                value = "";
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            Log("MakePhotoDecode e");
            return value;
        }

        /// <summary>
        /// Writes a note's image and thumbnail to temp files, each in its own try. A failure in one
        /// part clears only its own local path and raises the Unknown flag, and the other part is
        /// still processed.
        /// </summary>
        private void MakeNoteEncode(ref CalendarSNoteData item)
        {
            Log("MakeNoteEncode s");
            if (item != null)
            {
                try
                {
                    // ConvertBase64StringToFile throws only for invalid base64. An empty buffer or
                    // a write error still returns the target path.
                    item.LocalImagePath = ConvertBase64StringToFile(item.DeviceImagePath, item.ImageBuffer);
                }
                catch (Exception ex)
                {
                    Log("ConvertBase64StringToFile error: " + ex.Message);
                    item.LocalImagePath = string.Empty;
                    IsCalendarComputerErrorUnknown = true;
                }

                try
                {
                    item.LocalThumbPath = ConvertBase64StringToFile(item.DeviceThumbPath, item.ThumbBuffer);
                }
                catch (Exception ex)
                {
                    Log("ConvertBase64StringToFile error: " + ex.Message);
                    item.LocalThumbPath = string.Empty;
                    IsCalendarComputerErrorUnknown = true;
                }
            }
            Log("MakeNoteEncode e");
        }

        /// <summary>
        /// Decodes the buffer into a file under PimsTempFileFolder named after the device path's
        /// file name, and returns that path even when nothing was written. Write errors are logged
        /// and not rethrown.
        /// </summary>
        private string ConvertBase64StringToFile(string devicePath, string imageBuffer)
        {
            var fileName = string.Empty;
            FileStream fs = null;

            string folder = PimsTempFileFolder;

            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    Log("[LoadSSCFile]GetProfileContent / no authority about deletion folder " + ex.ToString());
                }
            }

            string path = folder + "\\" + Path.GetFileName(devicePath);

            // IsNullOrEmpty already excludes a zero length, so the second condition adds nothing
            // to the test.
            if (!string.IsNullOrEmpty(imageBuffer) && imageBuffer.Length > 0)
            {
                // Invalid base64 throws here, before the try, and MakeNoteEncode catches it.
                byte[] byteBuffer = Convert.FromBase64String(imageBuffer);
                try
                {
                    Log(string.Format("Try to File write {0}", path));
                    if (!Directory.Exists(Path.GetDirectoryName(path)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                    }
                    fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write);
                    fs.Write(byteBuffer, 0, byteBuffer.Length);
                }
                catch (Exception ex)
                {
                    Log("Error: " + ex.ToString());
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Base64-encodes a note's local image and thumbnail files into the two out values. A
        /// missing path leaves its value as "", with a log line naming the device path.
        /// </summary>
        private void MakeNoteDecode(CalendarSNoteData item, out string decodeFile, out string decodeImage)
        {
            Log("MakeNoteDecode s");
            decodeFile = string.Empty;
            decodeImage = string.Empty;
            if (item != null)
            {
                if (item.LocalImagePath != null && item.LocalImagePath.Length > 0)
                {
                    try
                    {
                        decodeFile = ConvertFileToBase64String(item.LocalImagePath);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.ToString();
                        Log("[SaveSSCFile] LocalImagePath Exception: " + error);
                        decodeFile = "";
                        IsCalendarComputerErrorUnknown = true;
                    }
                }
                else
                {
                    Log("LocalImagePath is null: " + item.DeviceImagePath);
                }

                if (item.LocalThumbPath != null && item.LocalThumbPath.Length > 0)
                {
                    try
                    {
                        decodeImage = ConvertFileToBase64String(item.LocalThumbPath);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.ToString();
                        Log("[SaveSSCFile] LocalThumbPath Exception: " + error);
                        decodeImage = "";
                        IsCalendarComputerErrorUnknown = true;
                    }
                }
                else
                {
                    Log("LocalThumbPath is null: " + item.DeviceThumbPath);
                }
            }
            Log("MakeNoteDecode e");
        }

        /// <summary>
        /// Returns the file's bytes as base64. Any open or read error is logged, raises the Unknown
        /// flag and yields "".
        /// </summary>
        private string ConvertFileToBase64String(string path)
        {
            string value = "";
            FileStream fs = null;
            try
            {
                Log(string.Format("Try to Read File {0}", path));
                fs = File.OpenRead(path);
                byte[] byteBuffer = new byte[(int)fs.Length];
                fs.Read(byteBuffer, 0, (int)fs.Length);
                value = Convert.ToBase64String(byteBuffer);
            }
            catch (Exception ex)
            {
                Log("[SaveSSCFile]Exception: " + ex.ToString());
                value = "";
                IsCalendarComputerErrorUnknown = true;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return value;
        }

        /// <summary>
        /// This overload defaults doCheckExist to true, so a missing cache file leads on to the
        /// static folder.
        /// </summary>
        public static string GetDeviceProfileFilePath(string modelName)
        {
            return GetDeviceProfileFilePath(modelName, true);
        }

        /// <summary>
        /// Finds the calendar profile XML for a model under the shared application data folder. It
        /// prefers the Cache tree and falls back to Static. An empty or null model name gives "",
        /// and null is returned when neither file exists while existence is being checked.
        /// </summary>
        public static string GetDeviceProfileFilePath(string modelName, bool doCheckExist)
        {
            if (modelName == null || modelName.Length == 0)
            {
                return "";
            }
            string tempPath;
            string result = null;
            string tempModelName = modelName;
            // The enum member's name becomes the file name, so the path ends in "\CALENDAR.xml".
            string profileCategory = Kies.Interface.Device.PROFILECATEGORY_DEVICE.CALENDAR.ToString();

            // 변환 규칙에 있는 것은 모두 변환시킬것.
            // 확실하지 않으면 변환 시키지 말것.
            // 변환 시킨 후에는 반드시 여러번 테스트할 것
            tempModelName = GetValidModelName(modelName);

            string folder;
            string cacheauthorityFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Quavilor\\DeviceProfile\\Cache\\";
            tempPath = cacheauthorityFolder;

            // The path has the form "<CommonApplicationData>\...\Cache\<model>\CALENDAR.xml", and
            // folder holds the model directory without the file name.
            tempPath += tempModelName;
            folder = tempPath;
            tempPath += "\\";
            tempPath += profileCategory;
            tempPath += ".xml";

            // When the cache file exists, or when the check is turned off, the Cache path is used,
            // unless the model's cache folder itself is missing, in which case the same path under
            // Static is returned without any check.
            if (File.Exists(tempPath) == true || !doCheckExist)
            {
                // Cache에만 있을 경우 처리
                // Cache에 Profile 폴더가 없다면 디바이스 프로파일이 어차피 없는 것임. Static에서 가져옴
                if (Directory.Exists(folder) == false)
                {
                    tempPath = tempPath.Replace("Cache\\", "Static\\");
                }
                result = tempPath;
            }
            else
            {
                // Without a cache file, the Static path is used only if that file exists.
                // Otherwise result stays null.
                tempPath = tempPath.Replace("Cache\\", "Static\\");
                if (File.Exists(tempPath) == true)
                {
                    result = tempPath;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes SIM slot suffixes and empty parentheses from the model name before it is used as
        /// a folder name. For example, "X(SIM1)" becomes "X" and "Y()" becomes "Y".
        /// </summary>
        private static string GetValidModelName(string inputPath)
        {
            string tempPath = inputPath;

            // 규칙 추가시 반드시 팀에 보고후 추가
            // 변환 규칙에 있는 것은 모두 변환시킬 것
            // 확실하지 않으면 변환 시키지 말것.
            // 변환 시킨 후에는 반드시 여러번 테스트할 것

            tempPath = tempPath.Replace("()", "");
            tempPath = tempPath.Replace("(SIM)", "");
            tempPath = tempPath.Replace("(SIM1)", "");
            tempPath = tempPath.Replace("(SIM2)", "");
            return tempPath;
        }

        public static Kies.Interface.Device.IDeviceProfile GetDeviceProfileFromFile(string filePath)
        {
            Kies.Interface.Device.IDeviceProfile profile = null;

            return profile;
        }
    }
}
