/*
 * Holds an editable message made of pages plus attached files and decides from its content whether
 * it is a plain SMS or an MMS. The constructor wires collection and page events so that any page
 * add or remove, attachment change or page property change re-runs RecalculateSize and, for
 * formatting and media changes, CheckMMS, keeping Size, IsMMS and TextMaxLength current for data
 * binding. Insert methods check the projected total against the shared static MMSMaxCapacity
 * before accepting a file. LoadFromFile fills the item from an .mms file through MMSDoc, unpacking
 * media into a temp folder under the roaming application data folder. SaveToFile writes the
 * current content to a new .mms file in that same folder and returns its path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Media;
using CalleVex.Common.MMSParser;
using System.IO;
using CalleVex.Common.Util;
using System.Collections;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Page media, formatting, title and background together decide IsMMS; Size is the summed page
    /// and attachment bytes plus a fixed header allowance.
    /// </summary>
    [Serializable]
    public class MessageItem : INotifyPropertyChanged
    {
        #region various variables about mms
        /// <summary>
        /// These limits are static, so setting one changes it for every MessageItem in the process;
        /// existing items are not re-checked until their own content changes.
        /// </summary>
        public static int SMSTextMaxLength { get { return MessageItem._smsTextMaxLength; } set { MessageItem._smsTextMaxLength = value; } }
        public static int MMSTextMaxLength { get { return MessageItem._mmsTextMaxLength; } set { MessageItem._mmsTextMaxLength = value; } }
        public static long MMSMaxCapacity { get { return MessageItem._mmsMaxCapacity; } set { MessageItem._mmsMaxCapacity = value; } }
        public static int MMSMaxPage { get { return MessageItem._mmsMaxPage; } set { MessageItem._mmsMaxPage = value; } }
        public static int MMSTitleMaxLength { get { return MessageItem._mmsTitleMaxLength; } set { MessageItem._mmsTitleMaxLength = value; } }
        /// <summary>
        /// Read-only: the header allowance can be changed only here in code.
        /// </summary>
        public static int MMSHeaderSize { get { return MessageItem._mmsHeaderSize; } }
        #endregion

        #region private variables
        private static int _smsTextMaxLength = 160;
        private static int _mmsTextMaxLength = 2000;
        /// <summary>
        /// 300 KB, i.e. 307200 bytes, compared against Size, which already includes the header
        /// allowance.
        /// </summary>
        private static long _mmsMaxCapacity = 300 * 1024;
        private static int _mmsMaxPage = 10;
        /// <summary>
        /// 5120 bytes added to every Size, so an item with no content reports Size 5120.
        /// </summary>
        private static int _mmsHeaderSize = 5 * 1024;
        private static int _mmsTitleMaxLength = 40;
        #endregion

        #region variables
        private ObservableCollection<MessagePage> _pageList = new ObservableCollection<MessagePage>();
        private ObservableCollection<string> _attachedFileList = new ObservableCollection<string>();
        private string _title;
        private SolidColorBrush _bgColor;

        /// <summary>
        /// Sum of page sizes and attached file lengths only; the Size property adds the header
        /// allowance on top.
        /// </summary>
        private long _size;
        /// <summary>
        /// Cached result of CheckMMS; it changes only there, which is the only place IsMMS and
        /// TextMaxLength notifications are raised.
        /// </summary>
        private bool _isMMS;
        #endregion

        #region Contructor

        /// <summary>
        /// Title is set while PageList is still empty, so that first CheckMMS sees zero pages and
        /// marks the item MMS; the final AddPage re-evaluates with one page in place.
        /// </summary>
        public MessageItem()
        {
            Title = "";
            BGColor = Brushes.White;
            _size = 0;

            // Handlers are attached before the first AddPage so that adding the initial page
            // already triggers RecalculateSize.
            PageList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnPageListChanged);
            AttachedFileList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnAttatchedFileListChanged);

            AddPage();
        }
        #endregion

        /// <summary>
        /// Joins the text of every page with non-empty text, each followed by a newline; pages with
        /// texts "Hi", "" and "Yo" give "Hi\nYo\n", and no text at all gives "".
        /// </summary>
        public override string ToString()
        {
            string pageString = "";
            if (PageList.Count > 0)
            {
                foreach (MessagePage page in PageList)
                {
                    if (page.TextContent != "")
                        pageString += page.TextContent + "\n";
                }
            }
            return pageString;
        }

        #region PropertyChanged event reaction

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property when anyone is subscribed; the names used
        /// must match the property names for bindings to update.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region Properties
        public ObservableCollection<MessagePage> PageList
        {
            get
            {
                return this._pageList;
            }
        }

        public ObservableCollection<string> AttachedFileList
        {
            get
            {
                return this._attachedFileList;
            }
        }

        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;
                Notify("Title");
                // A non-empty title alone is enough to make the item an MMS.
                this.CheckMMS();
            }
        }

        public SolidColorBrush BGColor
        {
            get
            {
                return this._bgColor;
            }

            set
            {
                this._bgColor = value;
                Notify("BGColor");
                // Background must stay the exact Brushes.White instance for the item to remain
                // SMS, since CheckMMS compares brushes by reference.
                this.CheckMMS();
            }
        }

        public long Size
        {
            get
            {
                // Example: one page of 1000 bytes and one 2000-byte attachment give _size 3000 and
                // Size 8120.
                return this._size + MessageItem.MMSHeaderSize;
            }
        }

        public bool IsMMS
        {
            get
            {
                return this._isMMS;
            }
        }

        public int TextMaxLength
        {
            get
            {
                // 2000 characters for MMS, 160 for SMS by default; bindings learn of a switch
                // through the TextMaxLength notification raised in CheckMMS.
                if (this.IsMMS)
                    return MessageItem.MMSTextMaxLength;
                return SMSTextMaxLength;
            }
        }
        /* Note! : true if this Message includes some Image content file. */
        public bool HasImage
        {
            get
            {
                // Stops at the first page that reports an image; with no pages the result is
                // false.
                if (this.PageList != null)
                {
                    foreach (MessagePage page in this.PageList)
                    {
                        if (page.HasImage)
                            return true;
                    }
                }
                return false;
            }
        }
        /* Note! : true if this Message includes some Audio content file. */
        public bool HasSound
        {
            get
            {
                // Same first-match scan as HasImage, but over each page's HasSound.
                if (this.PageList != null)
                {
                    foreach (MessagePage page in this.PageList)
                    {
                        if (page.HasSound)
                            return true;
                    }
                }
                return false;
            }
        }
        /* Note! : true if this Message includes some Video content file. */
        public bool HasVideo
        {
            get
            {
                // Same first-match scan as HasImage, but over each page's HasVideo.
                if (this.PageList != null)
                {
                    foreach (MessagePage page in this.PageList)
                    {
                        if (page.HasVideo)
                            return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The item counts as SMS only when every listed condition holds; any page count other than
        /// one, any title, any media, any formatting, a non-default colour or text longer than
        /// SMSTextMaxLength makes it MMS.
        /// </summary>
        private void CheckMMS()
        {
            bool isMMS = true;
            // The == checks on brushes are reference comparisons, so a new SolidColorBrush of the
            // same colour as Brushes.White or Brushes.Black still counts as different and makes
            // the item MMS.
            if (this.PageList.Count == 1 &&
                this.Title == "" &&
                this.BGColor == Brushes.White &&
                this.PageList[0].HasImage == false &&
                this.PageList[0].HasSound == false &&
                this.PageList[0].HasVideo == false &&
                this.PageList[0].IsBold == false &&
                this.PageList[0].IsItalic == false &&
                this.PageList[0].IsUnderline == false &&
                this.PageList[0].IsCenterline == false &&
                this.PageList[0].FontColor == Brushes.Black &&
                this.PageList[0].TextContent.Length <= SMSTextMaxLength)
                isMMS = false;

            // Notifications fire only on an actual change, so repeated checks with the same
            // outcome stay silent.
            if (isMMS != this._isMMS)
            {
                this._isMMS = isMMS;
                Notify("IsMMS");
                Notify("TextMaxLength");
            }
        }

        /// <summary>
        /// Rebuilt from scratch on every call rather than adjusted incrementally, so it always
        /// matches the current pages and the attachment lengths on disk at that moment.
        /// </summary>
        private void RecalculateSize()
        {
            this._size = 0;
            foreach (MessagePage page in this.PageList)
            {
                this._size += page.Size;
            }
            foreach (string fileName in this.AttachedFileList)
            {
                // FileInfo.Length throws if the attached file has been deleted or moved since it
                // was added.
                FileInfo file = new FileInfo(fileName);
                this._size += file.Length;
            }
            Notify("Size");
        }

        /// <summary>
        /// Returns without changes for an empty path, a missing file (logged) or an extension other
        /// than exactly ".mms"; the extension check is case-sensitive, so ".MMS" is rejected.
        /// </summary>
        public void LoadFromFile(string filePath)
        {
            // Any exception below is logged and swallowed, leaving the item with whatever pages,
            // title and attachments had been applied up to that point.
            try
            { 
            if (filePath == "") return;
            FileInfo file = new FileInfo (filePath);
            if(file.Exists == false) {
            	CalleVex.Common.Util.OBRARENLogger.Log("MessageItem : mms file Not Exist!!!");
            	return;
            }
            if (file.Extension != ".mms") return;

            MMSDoc doc = new MMSDoc();
            MMSItemInfo item;
            Hashtable remainList = new Hashtable();
            // The subject is used only when Load returns 0; item and SMIL reading continue
            // regardless of this result.
            int retValue = doc.Load(filePath);
            if (retValue == 0)
            {
                Title = doc.getSubject();
            }
            // First pass: every non-SMIL part with a non-negative id is recorded by id in
            // remainList, so that page content can be matched to it and anything left unmatched
            // becomes an attachment.
            int itmeCount = doc.getItemCount();
            for (int itmeIndex = 0; itmeIndex < itmeCount; itmeIndex++)
            {
                MmsItem itemInfo = doc.getItem(itmeIndex);
                if (itemInfo.id >= 0)
                {
                    item = new MMSItemInfo();
                    item.id = itemInfo.id;
                    item.charset = itemInfo.charSet;
                    item.type = (uint)itemInfo.eContTypeEnum;
                    if (item.type != (uint)tagContentType.MLMCT_SMIL)
                    {
                        item.size = itemInfo.fileSize;
                        item.fileName = itemInfo.fileName;
                        remainList.Add(item.id, item);
                    }
                }
            }

            SMILDoc smlDoc = default(SMILDoc);
            SMILPage smlPage;
            SMILContent smlContent; 
            // Extracted media and leftover parts are written to this folder; the same folder
            // receives files from SaveToFile.
            string tempDirPath = string.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (!Directory.Exists(tempDirPath))
                Directory.CreateDirectory(tempDirPath);
            if (doc.getSmilInfo(ref smlDoc))
            {
                int pageCount = smlDoc.n_pars;
                // Existing pages are cleared only when the file defines pages; otherwise the
                // current pages are kept.
                if (pageCount > 0)
                {
                    DeleteAllPage();
                }
                // Splits the 24-bit 0xRRGGBB value into channels, e.g. 0x336699 gives R 0x33, G
                // 0x66, B 0x99; the new brush is never reference-equal to Brushes.White, so
                // CheckMMS treats the item as MMS.
                this.BGColor = new SolidColorBrush(Color.FromRgb((byte)((smlDoc.rootLayout.backgroundColor & 0x00FF0000) >> 16),
                                                                 (byte)((smlDoc.rootLayout.backgroundColor & 0x0000FF00) >> 8),
                                                                 (byte)((smlDoc.rootLayout.backgroundColor & 0x000000FF))));
                // AddPage returns null once MMSMaxPage pages exist. Later pages are not loaded.
                for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                {
                    MessagePage newPage = this.AddPage();
                    if (newPage == null)
                    {
                        break;
                    }
                    smlPage = default(SMILPage);
                    if (doc.getPageInfo(pageIndex, ref smlPage))
                    {
                        for (int smMedIndex = 0; smMedIndex < smlPage.n_objects; smMedIndex++)
                        {
                            smlContent = default(SMILContent);
                            if (doc.getPageContentInfo(pageIndex, smMedIndex, ref smlContent))
                            {
                                if (smlContent.nItemId >= 0)
                                {
                                    try
                                    {
                                        // Removing the part here means that after all pages are
                                        // processed remainList holds only parts no page refers to.
                                        item = (MMSItemInfo)remainList[smlContent.nItemId];
                                        remainList.Remove(smlContent.nItemId);
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    if (smlContent.elementType != MLMSMILMT.MLMSMILMT_NONE)
                                    {
                                        if (smlContent.elementType == MLMSMILMT.MLMSMILMT_TEXT)
                                        {
                                            // Reads item.size bytes of raw text, which are then
                                            // decoded according to the part's declared charset.
                                            Byte[] charboxData = new Byte[item.size];
                                            doc.getItemData(item.id, charboxData, item.size);
                                            if (item.charset == (uint)MlmmsCharset.MLMMS_CHARSET_UTF8)
                                            {
                                                newPage.TextContent = System.Text.Encoding.UTF8.GetString(charboxData);
                                            }
                                            else if (item.charset == (uint)MlmmsCharset.MLMMS_CHARSET_UTF7)
                                            {
                                                newPage.TextContent = System.Text.Encoding.UTF7.GetString(charboxData);
                                            }
                                            else if (item.charset == (uint)MlmmsCharset.MLMMS_CHARSET_UTF32)
                                            {
                                                newPage.TextContent = System.Text.Encoding.UTF32.GetString(charboxData);
                                            }
                                            else
                                            {
                                                // Any charset other than UTF-8, UTF-7 or UTF-32 is
                                                // decoded with the system default code page.
                                                newPage.TextContent = System.Text.Encoding.Default.GetString(charboxData);
                                            }
                                        }
                                        else
                                        {
                                            // The SMIL src name becomes a local file name by
                                            // replacing path separators and characters not allowed
                                            // in Windows file names with underscores, e.g.
                                            // "img/a:b.jpg" becomes "img_a_b.jpg".
                                            string fileName = smlContent.src;
                                            fileName = fileName.Replace('\\', '_');
                                            fileName = fileName.Replace('/', '_');
                                            fileName = fileName.Replace(':', '_');
                                            fileName = fileName.Replace('?', '_');
                                            fileName = fileName.Replace('"', '_');
                                            fileName = fileName.Replace('<', '_');
                                            fileName = fileName.Replace('>', '_');
                                            fileName = fileName.Replace('|', '_');
                                            string filePathName = string.Format("{0}\\Quavilor\\Kies\\MMSTemp\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), fileName);
                                            if (!Directory.Exists( string.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))))
                                			    Directory.CreateDirectory(string.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
                                            // Parts whose names sanitise to the same string
                                            // overwrite each other's temp file here.
                                            doc.saveItemTo(smlContent.nItemId, filePathName);
                                            if (smlContent.elementType == MLMSMILMT.MLMSMILMT_IMG)
                                            {
                                                // InsertMediaFile applies the normal capacity check,
                                                // and its result is not checked here, so a part that
                                                // would exceed MMSMaxCapacity is extracted to disk
                                                // but not attached to the page.
                                                this.InsertMediaFile(newPage, MediaType.Image, filePathName);
                                            }
                                            else if (smlContent.elementType == MLMSMILMT.MLMSMILMT_AUDIO)
                                            {
                                                this.InsertMediaFile(newPage, MediaType.Sound, filePathName);
                                            }
                                            else if (smlContent.elementType == MLMSMILMT.MLMSMILMT_VIDEO)
                                            {
                                                this.InsertMediaFile(newPage, MediaType.Video, filePathName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Parts referenced by no page are saved under sanitised names and added as
            // attachments, each subject to the capacity check in InsertAttachedFile.
            foreach (DictionaryEntry miss in remainList)
            {
                item = (MMSItemInfo)miss.Value;
            	string filePathName = string.Format("{0}\\Quavilor\\Kies\\MMSTemp\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ToTempFileName(item.fileName));
                doc.saveItemTo(item.id, filePathName);
                this.InsertAttachedFile(filePathName);
            }
            }
            catch
            {
            	CalleVex.Common.Util.OBRARENLogger.Log("MessageItem : Constructor Exception!!!");
            }
        }

        /// <summary>
        /// Replaces each of the eight characters \ / : ? " &lt; &gt; | with an underscore; null is
        /// returned unchanged.
        /// </summary>
        private static string ToTempFileName(string name)
        {
            if (name == null) return name;
            foreach (char c in new char[] { '\\', '/', ':', '?', '"', '<', '>', '|' })
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /* Note! : make mms file */
        public string SaveToFile()
        {
            MMSDoc doc = new MMSDoc();
            doc.Create();
            doc.SetSubject(this.Title);
            // To and Cc are set to empty strings; no recipients are taken from this item.
            doc.AddToAddress("");
            doc.AddCcAddress("");

            MmsTimestamp monvertiTimestamp = new MmsTimestamp();
            // Local time is written field by field as an absolute timestamp.
            DateTime now = DateTime.Now;
            monvertiTimestamp.type = MmsTimestampType.MLMTT_ABSOLUTE;
            monvertiTimestamp.year = (uint)now.Year;
            monvertiTimestamp.month = (byte)now.Month;
            monvertiTimestamp.day = (byte)now.Day;
            monvertiTimestamp.hour = (byte)now.Hour;
            monvertiTimestamp.minute = (byte)now.Minute;
            monvertiTimestamp.sec = (byte)now.Second;
            doc.SetDate(monvertiTimestamp);

            // Packs the background as 0xRRGGBB, e.g. R 0x12, G 0x34, B 0x56 give 0x123456, the
            // same layout LoadFromFile unpacks.
            int coloeInt = BGColor.Color.R << 16;
            coloeInt += (BGColor.Color.G << 8);
            coloeInt += (BGColor.Color.B);
            doc.setRootRegion(640, 480, coloeInt);

            for (int pageIndex = 0; pageIndex < PageList.Count; pageIndex++)
            {
                MessagePage page = PageList[pageIndex];

                // Pages are inserted with the same index they have in PageList, so page order is
                // preserved.
                doc.insertPage(pageIndex, 5000);

                // Pages with empty text get no text part, only their media.
                if (page.TextContent.Length > 0)
                {
                    coloeInt = page.FontColor.Color.R << 16;
                    coloeInt += (page.FontColor.Color.G << 8);
                    coloeInt += (page.FontColor.Color.B);
                    uint foramt = 0;
                    // Each enabled style adds its own attribute value, so the combined flags are
                    // the sum of the selected attributes.
                    foramt = (uint)(page.IsBold ? MLMMS_TEXT_MEDIA_TATTR.MLMMS_TMTATR_BOLD : 0)
                        + (uint)(page.IsItalic ? MLMMS_TEXT_MEDIA_TATTR.MLMMS_TMTATR_ITALIC : 0)
                        + (uint)(page.IsUnderline ? MLMMS_TEXT_MEDIA_TATTR.MLMMS_TMTATR_UNDERLINE : 0)
                        + (uint)(page.IsCenterline ? MLMMS_TEXT_MEDIA_TATTR.MLMMS_TMTATR_SLASHTHROUGH : 0);
                    doc.insertTextToPage(pageIndex, string.Format("text{0}.txt", pageIndex), page.TextContent, coloeInt, foramt, MLMSMTS.MLMSMTS_NONE);
                }
                // A media file of zero length is not written; the zero-length checks use continue
                // for image and sound, which moves straight on to the next page.
                if (page.ImageContentPath.Length > 0)
                {
                    FileInfo image = new FileInfo(page.ImageContentPath);
                    if (image.Length <= 0) continue;
                    string imageType = image.Extension;
                    doc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_IMG, page.ImageContentPath, string.Format("image{0}.{1}", pageIndex, imageType),
                                         5000, doc.MatchContentType(imageType));
                }
                if (page.SoundContentPath.Length > 0)
                {
                    FileInfo sound = new FileInfo(page.SoundContentPath);
                    if (sound.Length <= 0) continue;
                    string soundType = sound.Extension;
                    doc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_AUDIO, page.SoundContentPath, string.Format("audio{0}.{1}", pageIndex, soundType),
                                         5000, doc.MatchContentType(soundType));
                }
                if (page.VideoContentPath.Length > 0)
                {
                    FileInfo video = new FileInfo(page.VideoContentPath);
                    if (video.Length > 0)
                    {
                        string videoType = video.Extension;
                        doc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_VIDEO, page.VideoContentPath, string.Format("video{0}.{1}", pageIndex, videoType),
                                             5000, doc.MatchContentType(videoType));
                    }
                }
            }
            // Attachments are named by their position in AttachedFileList and zero-length files
            // are skipped; FileInfo.Length throws if a listed file no longer exists.
            for (int fileIndex = 0; fileIndex < AttachedFileList.Count; fileIndex++)
            {
                string fileName = AttachedFileList[fileIndex];
                FileInfo file = new FileInfo(fileName);
                if (file.Length > 0)
                {
                    string fileExtension = file.Extension;
                    doc.insertFile(string.Format("attach{0}.{1}", fileIndex, fileExtension), fileName, doc.MatchContentType(fileExtension), 0);
                }
            }
           

            string filePath = string.Format("{0}\\Quavilor\\Kies\\MMSTemp\\{1}.mms", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
            // The folder is created if absent before Save, since LoadFromFile may never have run.
            if (!Directory.Exists( string.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))))
            	Directory.CreateDirectory(string.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
            doc.Save(filePath);
            doc.Dispose();

            return filePath;
        }

        #region Page control method

        /// <summary>
        /// Page numbers are 1-based: with three pages, 3 gives PageList[2], while 0 or 4 give null.
        /// </summary>
        public MessagePage pageNumberToMessagePage(int pageNumber)
        {
            if (1 <= pageNumber && pageNumber <= this.PageList.Count)
                return this.PageList[pageNumber - 1];
            return null;
        }

        /// <summary>
        /// Returns null once the list holds MMSMaxPage pages (10 by default), so callers must check
        /// for null.
        /// </summary>
        public MessagePage AddPage()
        {
            if (this.PageList.Count < MMSMaxPage)
            {
                MessagePage newPage = new MessagePage();
                // The subscription lets page formatting, content and size changes flow back into
                // CheckMMS and RecalculateSize through OnPropertyChanged.
                newPage.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                PageList.Add(newPage);
                this.CheckMMS();
                return newPage;
            }
            return null;
        }

        /// <summary>
        /// Inserts before the existing page with this number: with three pages, AddPage(2) puts the
        /// new page at index 1 and the old page 2 becomes page 3.
        /// </summary>
        public MessagePage AddPage(int pageNumber)
        {
            if (this.PageList.Count < MMSMaxPage &&
                1 <= pageNumber && pageNumber <= PageList.Count)
            {
                MessagePage newPage = new MessagePage();
                newPage.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                PageList.Insert(pageNumber - 1, newPage);
                this.CheckMMS();
                return newPage;
            }
            // Any number outside 1..Count, including Count+1, falls back to appending, which
            // returns null when the list is full.
            return this.AddPage();
        }
        public void DeletePage(int pageNumber)
        {
            DeletePage(this.pageNumberToMessagePage(pageNumber));
        }

        /// <summary>
        /// The handler is detached before removal so a removed page no longer affects this item;
        /// removal fires CollectionChanged, which recomputes Size.
        /// </summary>
        public void DeletePage(MessagePage page)
        {
            if (page != null && PageList.Contains(page))
            {
                page.PropertyChanged -= OnPropertyChanged;
                PageList.Remove(page);
            }
        }

        /// <summary>
        /// Walks from the last index down so removals do not shift the indices still to be visited;
        /// the item is left with zero pages.
        /// </summary>
        public void DeleteAllPage()
        {
            for (int count = PageList.Count - 1; count >= 0; count--)
            {
                this.DeletePage(PageList[count]);
            }
        }
        #endregion

        #region media file handling
        /* Note! : 
            *  Add file to MMS.
            */
        public AddFileToMMSResult InsertMediaFile(int pageNember, MediaType type, string filePath)
        {
            return this.InsertMediaFile(pageNumberToMessagePage(pageNember), type, filePath);
        }

        /// <summary>
        /// The projected size replaces any existing media of the same type on the page rather than
        /// adding to it. Example: Size 200000, current page image 50000, new image 100000 gives
        /// 250000, which fits within 307200 and is accepted.
        /// </summary>
        public AddFileToMMSResult InsertMediaFile(MessagePage page, MediaType type, string filePath)
        {
            // Checks run in order page, file existence, capacity, so the result is InvalidPage,
            // NotExist or Overflow respectively before the page's own insert result.
            if (page != null && this.PageList.Contains(page))
            {
                if (System.IO.File.Exists(filePath))
                {
                    FileInfo info = new FileInfo(filePath);
                    long size = 0;
                    if (type == MediaType.Image)
                        size = this.Size - page.ImageSize + info.Length;
                    else if (type == MediaType.Sound)
                        size = this.Size - page.SoundSize + info.Length;
                    else if (type == MediaType.Video)
                        size = this.Size - page.VideoSize + info.Length;

                    if (size <= MMSMaxCapacity)
                    {
                        // The length is narrowed to int for the page; the capacity check above
                        // keeps accepted files far below int range.
                        return page.InsertMediaFile(type, filePath, (int)info.Length);
                    }
                    else
                    {
                        return AddFileToMMSResult.Overflow;
                    }
                }
                else
                {
                    return AddFileToMMSResult.NotExist;
                }
            }
            return AddFileToMMSResult.InvalidPage;
        }

        public bool RemoveMediaFile(int pageNumber, MediaType type)
        {
            return RemoveMediaFile(this.pageNumberToMessagePage(pageNumber), type);
        }

        /// <summary>
        /// A null page or one not in this item gives false without calling the page.
        /// </summary>
        public bool RemoveMediaFile(MessagePage page, MediaType type)
        {
            if (this.PageList.Contains(page) && page != null)
                return page.RemoveMediaFile(type);
            return false;
        }

        #endregion

        #region Attached file control methods

        /// <summary>
        /// The new file's length plus the current Size, header included, must not exceed
        /// MMSMaxCapacity. The same path can be added more than once.
        /// </summary>
        public AddFileToMMSResult InsertAttachedFile(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                FileInfo info = new FileInfo(filePath);
                if (info.Length + this.Size <= MMSMaxCapacity)
                {
                    AttachedFileList.Add(filePath);
                    return AddFileToMMSResult.Success;
                }
                else
                    return AddFileToMMSResult.Overflow;
            }
            else
                return AddFileToMMSResult.NotExist;
        }

        /// <summary>
        /// Removes one occurrence of the path per call; the CollectionChanged handler then
        /// recomputes Size.
        /// </summary>
        public bool RemoveAttachedFile(string filePath)
        {
            if (AttachedFileList.Contains(filePath))
            {
                AttachedFileList.Remove(filePath);
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region method to post event on some various event reasons.
        /// <summary>
        /// Reacts to changes raised by pages; the property names must match those MessagePage
        /// raises, or the item will miss the change.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasImage" || e.PropertyName == "HasSound" || e.PropertyName == "HasVideo" ||
                e.PropertyName == "IsBold" || e.PropertyName == "IsItalic" || e.PropertyName == "IsUnderline" || e.PropertyName == "IsCenterline" ||
                e.PropertyName == "FontColor" ||
                e.PropertyName == "TextContent")
            {
                this.CheckMMS();
            }

            if (e.PropertyName == "Size")
            {
                this.RecalculateSize();
            }
        }

        /// <summary>
        /// Any add, remove or insert of a page recomputes the total size.
        /// </summary>
        private void OnPageListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.RecalculateSize();

        }

        /// <summary>
        /// Same size recomputation as for pages, triggered by any change to the attachment list.
        /// </summary>
        private void OnAttatchedFileListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.RecalculateSize();
        }
        #endregion
    }
}
