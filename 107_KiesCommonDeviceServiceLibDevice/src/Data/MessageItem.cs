/*
 * Holds one editable SMS/MMS message as a list of pages, attached files and a title, and decides
 * from its content whether it must be sent as MMS. Edits flow in through the page, media and
 * attachment methods. Page property changes and collection changes feed back into CheckMMS and
 * RecalculateSize, which keep IsMMS, TextMaxLength and Size current and raise PropertyChanged for
 * bound views. LoadFromFile fills the item from an .mms file through MMSDoc, writing media to a
 * temp folder. SaveToFile writes the current state to a new .mms file in that folder and returns
 * its path.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class MessageItem : INotifyPropertyChanged
    {
        /// <summary>
        /// These limits are static, so a setter changes them for every MessageItem at once; SMS
        /// text is capped at 160 characters and MMS text at 2000.
        /// </summary>
        private static int _smsTextMaxLength    = 160;
        private static int _mmsTextMaxLength    = 2000;
        /// <summary>
        /// Compared against Size, which already includes the fixed header, so usable content is
        /// 307200 - 5120 = 302080 bytes.
        /// </summary>
        private static long _mmsMaxCapacity     = 307200; // ~300KB
        private static int _mmsMaxPage          = 10;
        private static int _mmsHeaderSize       = 0x1400; // 5120 Bytes (5 KB)
        private static int _mmsTitleMaxLength   = 40;

        public static int SMSTextMaxLength
        {
            get { return _smsTextMaxLength; }
            set { _smsTextMaxLength = value; }
        }

        public static int MMSTextMaxLength
        {
            get { return _mmsTextMaxLength; }
            set { _mmsTextMaxLength = value; }
        }

        public static long MMSMaxCapacity
        {
            get { return _mmsMaxCapacity; }
            set { _mmsMaxCapacity = value; }
        }
        public static int MMSMaxPage
        {
            get { return _mmsMaxPage; }
            set { _mmsMaxPage = value; }
        }
        public static int MMSTitleMaxLength
        {
            get { return _mmsTitleMaxLength; }
            set { _mmsTitleMaxLength = value; }
        }
        /// <summary>
        /// Read-only, unlike the other limits, because Size always adds it.
        /// </summary>
        public static int MMSHeaderSize
        {
            get { return _mmsHeaderSize; }
        }

        /// <summary>
        /// The handler list is kept out of serialization, so a serialized item carries no
        /// subscribers with it.
        /// </summary>
        [NonSerializedAttribute]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {                
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        /// <summary>
        /// Raising nothing when no one has subscribed avoids a null delegate call.
        /// </summary>
        protected void Notify(string propName)
        {
            if (null != this._propertyChanged)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Concatenated page text used by ToString; RecalculateSize resets it to empty, which marks
        /// it stale.
        /// </summary>
        private string _cachedString = String.Empty;
        
        private ObservableCollection<MessagePage> _pageList = new ObservableCollection<MessagePage>();
        private ObservableCollection<string> _attachedFileList = new ObservableCollection<string>();
        /// <summary>
        /// Collects every media and attachment path that was accepted by the insert methods.
        /// </summary>
        private ObservableCollection<string> _allMediaFileList = new ObservableCollection<string>();

        private string _title;
        private SolidColorBrush _bgColor;
        private long _size;
        private bool _isMMS;

        public ObservableCollection<MessagePage> PageList
        {
            get
            {
                return _pageList;
            }
        }

        public ObservableCollection<string> AttachedFileList
        {
            get
            {
                return _attachedFileList;
            }
        }

        public ObservableCollection<string> AllMediaFileList
        {
            get
            {
                return _allMediaFileList;
            }
        }        

        public string Title
        {
            get { return _title; }
            // Setting the title re-runs CheckMMS, since any non-empty title forces MMS.
            set 
            { 
                _title = value;
                Notify("Title");
                CheckMMS();
            }
        }

        public SolidColorBrush BGColor
        {
            get { return _bgColor; }
            // The background brush also takes part in the SMS test in CheckMMS.
            set 
            { 
                _bgColor = value;
                Notify("BGColor");
                CheckMMS();
            }
        }

        /// <summary>
        /// Adds the fixed header to the content total; e.g. pages of 1000 bytes plus a 2000-byte
        /// attachment give _size 3000 and Size 3000 + 5120 = 8120.
        /// </summary>
        public long Size
        {
            get { return _size + MessageItem.MMSHeaderSize; }
        }

        public bool IsMMS
        {
            get { return _isMMS; }
        } 
        
        /// <summary>
        /// Switches with IsMMS, so a view that binds to it gets 160 or 2000; CheckMMS raises a
        /// change for it together with IsMMS.
        /// </summary>
        public int TextMaxLength
        {
            get { return IsMMS ? MMSTextMaxLength : SMSTextMaxLength; }
        }

        /// <summary>
        /// True as soon as any page reports an image; HasSound and HasVideo scan the pages the same
        /// way.
        /// </summary>
        public bool HasImage
        {
            get
            {
                if (null != PageList)
                {
                    foreach (MessagePage p in PageList)
                    {
                        if (p.HasImage) return true;
                    }
                }

                return false;
            }
        }
        public bool HasSound
        {
            get
            {
                if (null != PageList)
                {
                    foreach (MessagePage p in PageList)
                    {
                        if (p.HasSound) return true;
                    }
                }

                return false;
            }
        }
        public bool HasVideo
        {
            get
            {
                if (null != PageList)
                {
                    foreach (MessagePage p in PageList)
                    {
                        if (p.HasVideo) return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Chooses SMS only for a single plain page and raises IsMMS and TextMaxLength only when
        /// the result actually flips.
        /// </summary>
        private void CheckMMS()
        {
            bool isMMS = true;

            // Plain means: one page, empty title, no media, no
            // bold/italic/underline/strike-through, and text within SMSTextMaxLength. The brush
            // checks use ==, which for brushes compares references, so only the shared
            // Brushes.White and Brushes.Black instances count as plain colors.
            if (PageList.Count == 1 &&
                Title == "" &&
                BGColor == Brushes.White &&
                !PageList[0].HasImage &&
                !PageList[0].HasSound &&
                !PageList[0].HasVideo &&
                !PageList[0].IsBold &&
                !PageList[0].IsItalic && 
                !PageList[0].IsUnderline &&
                !PageList[0].IsCenterline &&
                PageList[0].FontColor == Brushes.Black &&
                PageList[0].TextContent.Length <= SMSTextMaxLength)
            {
                //Normal message
                isMMS = false;
            }

            // Comparing with the stored flag keeps repeated edits from raising change events when
            // nothing switched.
            if (isMMS != _isMMS)
            {
                _isMMS = isMMS;
                Notify("IsMMS");
                Notify("TextMaxLength");
            }
        }

        /// <summary>
        /// Rebuilds the total from scratch each time instead of adjusting it. It also clears the
        /// ToString cache, so ToString rebuilds its text on the next call.
        /// </summary>
        private void RecalculateSize()
        {
            _cachedString = string.Empty;
            _size = 0;
            // Page Size
            foreach (MessagePage p in PageList)
            {
                _size += p.Size;                
            }

            // Attached File Size
            foreach (string file in AttachedFileList)
            {
                // Attachment sizes are read from disk on each recalculation, so the listed files
                // must still exist at that point.
                FileInfo fi = new FileInfo(file);
                _size += fi.Length;
            }

            // Notify
            Notify("Size");
        }

        /// <summary>
        /// Reads an .mms file into this item. Item metadata is first collected into a table by id.
        /// The SMIL page layout then consumes the items it references into pages. Whatever is left
        /// in the table becomes attachments. Any exception is logged and swallowed, leaving
        /// whatever was loaded so far in place.
        /// </summary>
        public void LoadFromFile(string filePath)
        {
            try
            {
                // An empty path, a missing file or a non-.mms extension returns without changing
                // the item; the extension test is case-sensitive, so ".MMS" is rejected.
                if (filePath == "") return;
                FileInfo fi = new FileInfo(filePath);
                if (!fi.Exists)
                {
                    OBRARENLogger.Log("MessageItem : mms file Not Exist!!!");
                    return;
                }

                if (fi.Extension != ".mms") return;

                MMSDoc mmsDoc = new MMSDoc();

                // Read ID Info
                MMSItemInfo mmsItemInfo;
                Hashtable hmIDInfo = new Hashtable();
                // Only the subject depends on a zero result from Load; the item and SMIL reading
                // below runs regardless.
                int nResult = mmsDoc.Load(filePath);

                if (nResult == 0)
                {
                    // Title
                    Title = mmsDoc.getSubject();
                }

                // Get Item Info                
                int nCount = mmsDoc.getItemCount();
                for (int index = 0; index < nCount; index++)
                {
                    MmsItem item = mmsDoc.getItem(index);                    
                    // Items with a negative id are not tracked at all.
                    if (item.id >= 0)
                    {
                        mmsItemInfo = default(MMSItemInfo);
                        mmsItemInfo.id = item.id;
                        mmsItemInfo.charset = item.charSet;
                        mmsItemInfo.type = (uint)item.eContTypeEnum;
                        // Items whose type code equals 16 are left out of the table, so they
                        // become neither page content nor attachments.
                        if (mmsItemInfo.type != 16)
                        {
                            mmsItemInfo.size = item.fileSize;
                            mmsItemInfo.fileName = item.fileName;
                            // Hashtable.Add throws on a repeated id, which ends the whole load in
                            // the outer catch.
                            hmIDInfo.Add(mmsItemInfo.id, mmsItemInfo);
                        }                        
                    }
                }

                // Read Smil
                SMILDoc smilDoc = new SMILDoc();
                // ReDirect To Temp
                String strTempDir = String.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                // The temp folder is created up front because both media extraction and attachment
                // saving write into it.
                if( !Directory.Exists(strTempDir) ) Directory.CreateDirectory( strTempDir );
                if (mmsDoc.getSmilInfo(ref smilDoc))
                {
                    // When the layout has pages, the existing pages, including the constructor's
                    // default one, are cleared first. The background is unpacked from 0x00RRGGBB,
                    // e.g. 0x00336699 gives R 0x33, G 0x66, B 0x99.
                    int nPage = smilDoc.n_pars;
                    // Clear All Page
                    if (nPage > 0) DeleteAllPage();
                    // Set BG Color
                    BGColor = new SolidColorBrush(Color.FromRgb(
                        (byte)((smilDoc.rootLayout.backgroundColor & 0x00FF0000) >> 16),
                        (byte)((smilDoc.rootLayout.backgroundColor & 0x0000FF00) >> 8),
                        (byte)(smilDoc.rootLayout.backgroundColor & 0x000000FF)));
                    // Set Page
                    for (int index = 0; index < nPage; index++)
                    {
                        // AddPage returns null once MMSMaxPage pages exist. Pages beyond that
                        // point are not loaded.
                        MessagePage page = AddPage();
                        if (null == page) break;
                        SMILPage page_info = new SMILPage();
                        if ( mmsDoc.getPageInfo(index, ref page_info) ) 
                        {      
                            for (int j = 0; j < page_info.n_objects; j++)
                            {                                
                                SMILContent content_info = new SMILContent();                                
                                if (mmsDoc.getPageContentInfo(index, j, ref content_info))
                                {
                                    // Content without an item id has no data to extract and is
                                    // skipped.
                                    if (content_info.nItemId < 0) continue;
                                    try
                                    {
                                        // Removing the entry marks the item as used by a page, so
                                        // it is not added again as an attachment; an id missing
                                        // from the table ends in the catch and that content is
                                        // skipped.
                                        mmsItemInfo = (MMSItemInfo)hmIDInfo[content_info.nItemId];
                                        hmIDInfo.Remove(content_info.nItemId);
                                    }
                                    catch (Exception) { continue; }                                    

                                    if (content_info.elementType == MLMSMILMT.MLMSMILMT_UNKONWN)
                                        continue;                                    

                                    if (content_info.elementType == MLMSMILMT.MLMSMILMT_TEXT)
                                    {
                                        // Text items are read into a buffer of the recorded size
                                        // and decoded by charset into the page text.
                                        byte[] pData  = new byte[mmsItemInfo.size];
                                        
                                        mmsDoc.getItemData(mmsItemInfo.id, pData, mmsItemInfo.size);
                                        if (mmsItemInfo.charset == 106)    // UTF8
                                        {
                                            page.TextContent = Encoding.UTF8.GetString(pData);
                                        }
                                        else if (mmsItemInfo.charset == 1012)   // UTF7
                                        {
                                            page.TextContent = Encoding.UTF7.GetString(pData);
                                        }
                                        else if (mmsItemInfo.charset == 1017)   // UTF32
                                        {
                                            page.TextContent = Encoding.UTF32.GetString(pData);
                                        }
                                        else  // ASCII
                                        {
                                            // Any other charset is decoded with the system default
                                            // code page.
                                            page.TextContent = Encoding.Default.GetString(pData);
                                        }
                                    }
                                    else
                                    {
                                        // Path separators and characters that Windows forbids in
                                        // file names are replaced by '_', e.g. "img/a:b.jpg"
                                        // becomes "img_a_b.jpg", so the name stays inside the temp
                                        // folder.
                                        String strSrc = content_info.src;
                                        strSrc = strSrc.Replace('\\', '_');
                                        strSrc = strSrc.Replace('/', '_');
                                        strSrc = strSrc.Replace(':', '_');
                                        strSrc = strSrc.Replace('?', '_');
                                        strSrc = strSrc.Replace('"', '_');
                                        strSrc = strSrc.Replace('<', '_');
                                        strSrc = strSrc.Replace('>', '_');
                                        strSrc = strSrc.Replace('|', '_');

                                        String strFilePath = String.Format("{0}\\{1}", strTempDir, strSrc);
                                        if (!Directory.Exists(strTempDir)) Directory.CreateDirectory(strTempDir);

                                        FileInfo fileInfo = new FileInfo(strFilePath);
                                        int i = 0;
                                        // Strips the extension so a counter can be placed between
                                        // name and extension.
                                        string strFileFullName = fileInfo.Name.Remove(fileInfo.Name.LastIndexOf(fileInfo.Extension), fileInfo.Extension.Length);

                                        // Finds a free name by trying "photo.jpg", then
                                        // "photo(1).jpg", "photo(2).jpg" and so on, so earlier
                                        // extracted files are not overwritten.
                                        while (File.Exists(strTempDir + "\\" + strFileFullName + (i == 0 ? "" : "(" + i + ")") + fileInfo.Extension))
                                        {
                                            if (i >= int.MaxValue)
                                                break;

                                            i++;
                                        }

                                        strFilePath = strTempDir + "\\" + strFileFullName + (i == 0 ? "" : "(" + i + ")") + fileInfo.Extension;                                      

                                        // The file must be on disk before InsertMediaFile, which
                                        // checks File.Exists and the file length.
                                        mmsDoc.saveItemTo(content_info.nItemId, strFilePath);

                                        // Only image, audio and video elements are placed on the
                                        // page; other element types are saved to disk but not
                                        // attached to anything.
                                        if (content_info.elementType == MLMSMILMT.MLMSMILMT_IMG)
                                        {
                                            InsertMediaFile(page, MediaType.Image, strFilePath);
                                        }
                                        else if (content_info.elementType == MLMSMILMT.MLMSMILMT_AUDIO)
                                        {
                                            InsertMediaFile(page, MediaType.Sound, strFilePath);
                                        }
                                        else if (content_info.elementType == MLMSMILMT.MLMSMILMT_VIDEO)
                                        {
                                            InsertMediaFile(page, MediaType.Video, strFilePath);
                                        }

                                    }
                                }                                 
                            }
                        }
                    }
                }
                // Insert Attached File
                foreach (DictionaryEntry id in hmIDInfo)
                {
                    // Remaining entries are items no page referenced; they are saved and attached
                    // under the same unique-name scheme as page media.
                    mmsItemInfo = (MMSItemInfo)id.Value;

                    //"Attach File"
                    String strFilePath = String.Format("{0}\\{1}", strTempDir, ToLocalFileName(mmsItemInfo.fileName));
                    FileInfo fileInfo = new FileInfo(strFilePath);
                    int i = 0;
                    string strFileFullName = fileInfo.Name.Remove(fileInfo.Name.LastIndexOf(fileInfo.Extension), fileInfo.Extension.Length);

                    while (File.Exists(strTempDir + "\\" + strFileFullName + (i == 0 ? "" : "(" + i + ")") + fileInfo.Extension))
                    {
                        if (i >= int.MaxValue)
                            break;

                        i++;
                    }

                    strFilePath = strTempDir + "\\" + strFileFullName + (i == 0 ? "" : "(" + i + ")") + fileInfo.Extension;
                                     

                    mmsDoc.saveItemTo(mmsItemInfo.id, strFilePath);
                    // InsertAttachedFile still applies the capacity check, so an attachment that
                    // would exceed MMSMaxCapacity is saved to disk but not listed.
                    InsertAttachedFile(strFilePath);
                }
            }
            catch (Exception e)
            {
                // Any failure during loading is only logged.
                OBRARENLogger.Log("MessageItem : Constructor Exception!!!");
                OBRARENLogger.Log(e.Message);
            }            
 
        }

        /// <summary>
        /// Applies the same character replacement as the page-media path; a null name yields an
        /// empty string.
        /// </summary>
        private static string ToLocalFileName(string name)
        {
            if (name == null) return String.Empty;
            foreach (char c in new[] { '\\', '/', ':', '?', '"', '<', '>', '|' })
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>
        /// Builds a new MMSDoc from the current state and saves it to a GUID-named .mms file in the
        /// temp folder, returning that path. Nothing here changes the item itself.
        /// </summary>
        public string SaveToFile()
        {
            // Init
            MMSDoc mmsDoc = new MMSDoc();
            mmsDoc.Create();
            // Set Title
            mmsDoc.SetSubject(Title);
            // Set To And Cc
            mmsDoc.AddToAddress("");
            mmsDoc.AddCcAddress("");
            // Set Date
            MmsTimestamp date = default(MmsTimestamp);
            // The timestamp is the local time at the moment of saving.
            System.DateTime currentDate = System.DateTime.Now;
            date.type       = MmsTimestampType.MLMTT_ABSOLUTE;
            date.year       = (uint)currentDate.Year;
            date.month      = (byte)currentDate.Month;
            date.day        = (byte)currentDate.Day;
            date.hour       = (byte)currentDate.Hour;
            date.minute     = (byte)currentDate.Minute;
            date.sec        = (byte)currentDate.Second;
            mmsDoc.SetDate(date);
            // Set Root Region
            int bg_color    = (int)BGColor.Color.R << 16;
                bg_color    += (int)BGColor.Color.G << 8;
                bg_color    += (int)BGColor.Color.B;
            mmsDoc.setRootRegion(640, 480, bg_color);

            int font_color;
            uint textInfo   = 0;
            // Page indices in the document follow PageList order, starting at 0.
            for (int pageIndex = 0; pageIndex < PageList.Count; pageIndex++)
            {
                MessagePage page    = PageList[pageIndex];
                // Text is written only for pages with non-empty text, each under a per-page name
                // such as "text0.txt".
                mmsDoc.insertPage(pageIndex, 5000);
                // Text Page
                if (page.TextContent.Length > 0)
                {
                    font_color  = (int)page.FontColor.Color.R << 16;
                    font_color  += (int)page.FontColor.Color.G << 8;
                    font_color  += (int)page.FontColor.Color.B;

                    // Style flags are combined with OR, e.g. bold plus underline sets both bits,
                    // and no style gives 0.
                    textInfo    =   (page.IsBold ? (uint)MLMTextInfo.MLMTI_BOLD : 0) | 
                                    (page.IsItalic ? (uint)MLMTextInfo.MLMTI_ITALIC : 0) |
                                    (page.IsUnderline ? (uint)MLMTextInfo.MLMTI_UNDERLINE : 0) |
                                    (page.IsCenterline ? (uint)MLMTextInfo.MLMTI_STRIKETROUGH : 0);
                    // Add Text Page
                    mmsDoc.insertTextToPage(pageIndex, String.Format("text{0}.txt", pageIndex), page.TextContent, font_color, textInfo, MLMSMTS.MLMSMTS_NONE);
                }

                // Image Page
                if (page.ImageContentPath.Length > 0)
                {
                    FileInfo imageFile  = new FileInfo(page.ImageContentPath);
                    // A zero-length image ends this page's iteration, so sound and video on the
                    // same page are not written.
                    if (imageFile.Length <= 0) continue;
                    String ext = imageFile.Extension;
                    mmsDoc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_IMG, page.ImageContentPath, String.Format("image{0}.{1}", pageIndex, ext), 5000, mmsDoc.MatchContentType(ext));
                }

                // Sound Page
                if (page.SoundContentPath.Length > 0)
                {
                    FileInfo soundFile  = new FileInfo(page.SoundContentPath);
                    // A zero-length sound file likewise ends this page's iteration before the
                    // video check.
                    if (soundFile.Length <= 0) continue;
                    String ext = soundFile.Extension;
                    mmsDoc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_AUDIO, page.SoundContentPath, String.Format("audio{0}.{1}", pageIndex, ext), 5000, mmsDoc.MatchContentType(ext) );
                }

                // Vidio Page
                if (page.VideoContentPath.Length > 0)
                {
                    FileInfo videoFile  = new FileInfo(page.VideoContentPath);
                    if (videoFile.Length > 0)
                    {
                        String ext      = videoFile.Extension;
                        mmsDoc.insertFileToPage(pageIndex, MLMSMILMT.MLMSMILMT_VIDEO, page.VideoContentPath, String.Format("video{0}.{1}", pageIndex, ext), 5000, mmsDoc.MatchContentType(ext) );
                    }
                }
            }

            // Include Attached File
            for (int index = 0; index < AttachedFileList.Count; index++)
            {
                String file = AttachedFileList[index];
                FileInfo attachedFile   = new FileInfo(file);
                if (attachedFile.Length > 0)
                {
                    String ext          = attachedFile.Extension;
                    // Zero-length attachments are left out; the rest are numbered by their
                    // position in AttachedFileList.
                    mmsDoc.insertFile(String.Format("attach{0}.{1}", index, ext), file, mmsDoc.MatchContentType(ext), 0);
                }
            }

            // Set Temp File Save Directory
            String strTempFile = String.Format("{0}\\Quavilor\\Kies\\MMSTemp\\{1}.mms", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.Guid.NewGuid());
            String strTempDir = String.Format("{0}\\Quavilor\\Kies\\MMSTemp", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (!Directory.Exists(strTempDir)) Directory.CreateDirectory(strTempDir);

            // The document is saved before Dispose; the caller owns the returned file.
            mmsDoc.Save(strTempFile);
            mmsDoc.Dispose();            
            return strTempFile;
        }
        #region Page Control

        #region Utility Method
        /// <summary>
        /// Converts a 1-based page number to its page; e.g. with 2 pages, 1 gives PageList[0] and 0
        /// or 3 gives null.
        /// </summary>
        public MessagePage pageNumberToMessagePage(int pageNumber)
        {
            if (0 < pageNumber && pageNumber <= PageList.Count)
            {
                return PageList[pageNumber-1];
            }
            return null;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Appends a page only below MMSMaxPage, returning null once the limit is reached. The
        /// page's events are hooked so style, media and size changes reach this item.
        /// </summary>
        public MessagePage AddPage()
        {
            if (PageList.Count < MMSMaxPage)
            {
                MessagePage newPage = new MessagePage();
                newPage.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                PageList.Add(newPage);
                CheckMMS();
                return newPage;
            }

            return null;
        }

        /// <summary>
        /// Inserts before the given 1-based page, e.g. with 3 pages AddPage(2) inserts at index 1.
        /// A number outside 1..Count, including Count+1, falls back to appending.
        /// </summary>
        public MessagePage AddPage(int pageNumber)
        {
            if (PageList.Count < MMSMaxPage && 1 <= pageNumber && pageNumber <= PageList.Count)
            {
                MessagePage newPage = new MessagePage();
                newPage.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                PageList.Insert(pageNumber-1, newPage);
                CheckMMS();
                return newPage;
            }

            return AddPage();
        }

        public void DeletePage(int pageNumber)
        {
            DeletePage(pageNumberToMessagePage(pageNumber));
        }

        /// <summary>
        /// Unhooks the page's handler before removal so a detached page no longer drives this item.
        /// Removal triggers RecalculateSize through the collection handler but does not re-run
        /// CheckMMS.
        /// </summary>
        public void DeletePage(MessagePage page)
        {
            if (null != page && PageList.Contains(page))
            {
                page.PropertyChanged -= OnPropertyChanged;
                PageList.Remove(page);
            }
        }

        public void DeleteAllPage()
        {

            // Walking from the end keeps the remaining indices valid while pages are removed.
            for (int i = PageList.Count - 1; i >= 0; i--)
            {
                DeletePage(PageList[i]);
            }
        }
        #endregion

        #endregion

        #region Media File Control

        #region Public Method
        public AddFileToMMSResult InsertMediaFile(int pageNember, MediaType type, string filePath)
        {
            return InsertMediaFile(pageNumberToMessagePage(pageNember), type, filePath);
        }
        /// <summary>
        /// Checks page membership, file existence and capacity in that order, returning
        /// InvalidPage, NotExist or Overflow for the first check that fails.
        /// </summary>
        public AddFileToMMSResult InsertMediaFile(MessagePage page, MediaType type, string filePath)
        {
            if (null != page && PageList.Contains(page))
            {
                if (File.Exists(filePath))
                {
                    FileInfo fi = new FileInfo(filePath);
                    long estimatedCapacity = 0;
                    // The page's current size for that media type is subtracted, so the estimate
                    // treats the new file as taking its place. E.g. Size 8120 with a 1000-byte
                    // image, replaced by a 50000-byte file, gives 57120, which is within 307200.
                    // For any other MediaType value the estimate stays 0 and always passes.
                    if (type == MediaType.Image)
                        estimatedCapacity = Size - page.ImageSize + fi.Length;
                    else if (type == MediaType.Sound)
                        estimatedCapacity = Size - page.SoundSize + fi.Length;
                    else if (type == MediaType.Video)
                        estimatedCapacity = Size - page.VideoSize + fi.Length;

                    if (estimatedCapacity <= MMSMaxCapacity)
                    {
                        // The path is recorded here before the page call, whatever that call
                        // returns. The length is passed to the page as an int.
                        AllMediaFileList.Add(filePath);
                        return page.InsertMediaFile(type, filePath, (int)fi.Length);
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
            return RemoveMediaFile(pageNumberToMessagePage(pageNumber), type);
        }

        public bool RemoveMediaFile(MessagePage page, MediaType type)
        {
            // Fails for a null page or one not in this item; otherwise the page decides.
            return (null != page && PageList.Contains(page) && page.RemoveMediaFile(type));
        }
        #endregion
        #endregion

        #region Attached File Control 

        #region Public Method
        /// <summary>
        /// Accepts the file if it exists and Size plus its length stays within MMSMaxCapacity.
        /// Adding it to AttachedFileList triggers RecalculateSize.
        /// </summary>
        public AddFileToMMSResult InsertAttachedFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    FileInfo fi = new FileInfo(filePath);
                    // E.g. Size 8120 and a 300000-byte file give 308120, which exceeds 307200 and
                    // returns Overflow.
                    if (fi.Length + Size <= MMSMaxCapacity)
                    {
                        // Add to Attached File
                        AttachedFileList.Add(filePath);
                        AllMediaFileList.Add(filePath);
                        return AddFileToMMSResult.Success;
                    }
                    else
                    {
                        return AddFileToMMSResult.Overflow;
                    }
                }
            }
            catch
            {
            }

            // Reached for a missing file and also for any exception, which the empty catch
            // swallows.
            return AddFileToMMSResult.NotExist;
        }
        
        /// <summary>
        /// Removes only from AttachedFileList; the path stays in AllMediaFileList.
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

        #region Event Handler

        /// <summary>
        /// Page properties that affect the SMS test re-run CheckMMS, and a page size change
        /// re-totals Size; other property names are ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasImage" ||
                e.PropertyName == "HasSound" ||
                e.PropertyName == "HasVideo" ||
                e.PropertyName == "IsBold" ||
                e.PropertyName == "IsItalic" ||
                e.PropertyName == "IsUnderline" || 
                e.PropertyName == "IsCenterline" ||
                e.PropertyName == "FontColor" ||
                e.PropertyName == "TextContent" )
            {
                CheckMMS();
            }

            if (e.PropertyName == "Size")
            {
                RecalculateSize();
            }
        }        

        /// <summary>
        /// Any page add, insert or remove recomputes Size.
        /// </summary>
        void OnPageListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecalculateSize();
        }

        void OnAttatchedFileListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecalculateSize();
        }
        #endregion

        /// <summary>
        /// Returns the text of all pages joined without separators, caching it until
        /// RecalculateSize clears it. An empty result counts as not cached, so it is rebuilt on
        /// every call.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_cachedString))
            {
                string output = "";
                if (PageList.Count > 0)
                {
                    foreach (MessagePage p in PageList)
                    {
                        if (p.TextContent != "")
                            output += p.TextContent;
                    }
                }
                _cachedString = output;
                return output;
            }
            else
                return _cachedString;
        }

        #region Constructor
        /// <summary>
        /// Title and BGColor are set before the handlers and the first page exist, so their
        /// CheckMMS calls see zero pages and mark the item MMS. The first AddPage then re-evaluates
        /// the item.
        /// </summary>
        public MessageItem()
        {
            Title   = "";
            BGColor = Brushes.White;
            _size   = 0;

            // Hooked before AddPage, so adding the default page already triggers a size
            // recalculation.
            PageList.CollectionChanged  += OnPageListChanged;
            AttachedFileList.CollectionChanged += OnAttatchedFileListChanged;

            AddPage();
        }
        #endregion
    }
}
