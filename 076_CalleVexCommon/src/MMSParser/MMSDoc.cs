/*
 * Wraps a native MMS document library in a managed object that owns one native document handle.
 * The constructor gets the handle from mms_init, and every instance method passes that handle as
 * the first argument to the matching P/Invoke entry point. Dispose frees it with mms_free and
 * resets the field, after which later calls pass IntPtr.Zero to the native code. Load, Create and
 * Save return the raw native status, while most other wrappers turn it into a Boolean where only
 * zero counts as success. MatchContentType needs no handle and only maps a file extension to a
 * content-type value.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace CalleVex.Common.MMSParser
{
    public class MMSDoc: IDisposable
    {
        [DllImport("MMSCore.dll")]
        public static extern int fnMMSCore(int a);

        /// <summary>
        /// Static and needs no document handle: it forwards the number to fnMMSCore and returns the
        /// native result unchanged.
        /// </summary>
        public static int testMul3(int number)
        {
            int result = fnMMSCore(number);
            return result;
        }

        /// <summary>
        /// Returns the native document handle that the constructor stores and every instance
        /// wrapper passes back as pMMS.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern IntPtr mms_init();

        /// <summary>
        /// Releases a handle obtained from mms_init; only Dispose calls it, and Dispose zeroes the
        /// field afterwards.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern void mms_free(IntPtr pMMS);

        /// <summary>
        /// Takes a raw pointer and byte count from the caller; the memory belongs to the caller and
        /// must stay valid for the duration of the call.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_load_buffer(IntPtr pMMS, IntPtr pBuffer, int nSize);

        [DllImport("MMSCore.dll")]
        public static extern int mms_create(IntPtr pMMS);

        [DllImport("MMSCore.dll")]
        public static extern int mms_load(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pFilePath);

        [DllImport("MMSCore.dll")]
        public static extern int mms_save(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pFilePath);

        [DllImport("MMSCore.dll")]
        public static extern int mms_close(IntPtr pMMS);

        /// <summary>
        /// The native side writes wide (UTF-16) text into the StringBuilder; the wrappers pass 2000
        /// as nLen, the same number they give as the builder's capacity, so the two sizes agree.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_getToAddress(IntPtr pMMS, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder param1, int nLen);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getCcAddress(IntPtr pMMS, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder param1, int nLen);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getBccAddress(IntPtr pMMS, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder param1, int nLen);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getSubject(IntPtr pMMS, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder param1, int nLen);

        /// <summary>
        /// The timestamp is filled in place through ref here, while the setters further down pass
        /// MmsTimestamp by value.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_getDate(IntPtr pMMS, ref MmsTimestamp time);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getFrom(IntPtr pMMS, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder param1, int nLen);

        [DllImport("MMSCore.dll")]
        public static extern int mms_addToAddress(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pAddress);

        [DllImport("MMSCore.dll")]
        public static extern int mms_addCcAddress(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pAddress);

        [DllImport("MMSCore.dll")]
        public static extern int mms_addBccAddress(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pAddress);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deleteAllAddress(IntPtr pMMS);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setSubject(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pSubject);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setDate(IntPtr pMMS, MmsTimestamp time);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setDeliveryReport(IntPtr pMMS, [MarshalAs(UnmanagedType.Bool)] Boolean bReport);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setDeliveryTime(IntPtr pMMS, MmsTimestamp time);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setExpiryTime(IntPtr pMMS, MmsTimestamp time);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setReadReport(IntPtr pMMS, [MarshalAs(UnmanagedType.Bool)] Boolean bReport);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setReportAllowed(IntPtr pMMS, [MarshalAs(UnmanagedType.Bool)] Boolean bAllowed);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setSenderVisibility(IntPtr pMMS, [MarshalAs(UnmanagedType.Bool)] Boolean senderVisibility);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setTransactionID(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pTransactionID);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setFrom(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pFrom);

        /// <summary>
        /// The count is written through the ref parameter; the int return value is a status code,
        /// not the count.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_getItemCount(IntPtr pMMS, ref int nItemCount);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getItem(IntPtr pMMS, int nIndex, ref MmsItem itemInfo);

        [DllImport("MMSCore.dll")]
        public static extern int mms_saveItemTo(IntPtr pMMS, int id, [In][MarshalAs(UnmanagedType.LPWStr)]string savePath);

        /// <summary>
        /// The managed array is passed as a pointer to its elements; buf_len is the length the
        /// caller states and is not taken from the array.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_getItemData(IntPtr pMMS, int id, [MarshalAs(UnmanagedType.LPArray)] byte[] buffer, uint buf_len);

        /// <summary>
        /// pData is an unmanaged pointer with an unsigned length, whereas mms_insertItemToPage
        /// below takes its length as a signed int.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_insertItem(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pFileName,
            IntPtr pData, uint buf_len, tagContentType eContType, int nCharset);

        [DllImport("MMSCore.dll")]
        public static extern int mms_insertFile(IntPtr pMMS, [In][MarshalAs(UnmanagedType.LPWStr)]string pFileName, [In][MarshalAs(UnmanagedType.LPWStr)]string pFilePath, tagContentType eContType, int nCharset);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deleteItem(IntPtr pMMS, int id);

        /// <summary>
        /// nPage, nStart and nEnd are forwarded as given; this layer gives them no range or order
        /// checks.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_insertItemToPage(IntPtr pMMS, int nPage, MLMSMILMT eMediaType, [In][MarshalAs(UnmanagedType.LPWStr)]string pFilename,
            IntPtr pData, int buf_len, int nStart, int nEnd, tagContentType eContType, int nCharset);

        [DllImport("MMSCore.dll")]
        public static extern int mms_insertTextToPage(IntPtr pMMS, int nPage, [In][MarshalAs(UnmanagedType.LPWStr)]string pFilename, [In][MarshalAs(UnmanagedType.LPWStr)]string pText,
            int textColor, uint textAttr, MLMSMTS textSize);

        [DllImport("MMSCore.dll")]
        public static extern int mms_insertFileToPage(IntPtr pMMS, int nPage, MLMSMILMT eMediaType, [In][MarshalAs(UnmanagedType.LPWStr)]string pucsFilepath, [In][MarshalAs(UnmanagedType.LPWStr)]string pucsFilename,
            int nDur, tagContentType eContType);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deleteItemFromPage(IntPtr pMMS, int nPage, MLMSMILMT eMediaType);

        [DllImport("MMSCore.dll")]
        public static extern int mms_insertPage(IntPtr pMMS, int nPage, int nDuration);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deletePage(IntPtr pMMS, int nPage);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setPageDuration(IntPtr pMMS, int nPage, int nDuration);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getPageDuration(IntPtr pMMS, int nPage, ref int pnDuration);

        /// <summary>
        /// The three SMIL queries fill caller-supplied structures through ref, so the caller keeps
        /// ownership of the result.
        /// </summary>
        [DllImport("MMSCore.dll")]
        public static extern int mms_getSmilInfo(IntPtr pMMS, ref SMILDoc pSmil);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getPageInfo(IntPtr pMMS, int nPage, ref SMILPage pPage);

        [DllImport("MMSCore.dll")]
        public static extern int mms_getPageContentInfo(IntPtr pMMS, int nPage, int nContent, ref SMILContent pContent);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deleteTextRegion(IntPtr pMMS);

        [DllImport("MMSCore.dll")]
        public static extern int mms_deleteImageRegion(IntPtr pMMS);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setRootRegion(IntPtr pMMS, int width, int height, int backgroundColor);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setTextRegion(IntPtr pMMS, int left, int top, int width, int height);

        [DllImport("MMSCore.dll")]
        public static extern int mms_setImageRegion(IntPtr pMMS, int left, int top, int width, int height);

        /// <summary>
        /// Native handle shared by all instance methods; IntPtr.Zero means it is not set or has
        /// already been freed.
        /// </summary>
        private IntPtr m_mmsDoc = IntPtr.Zero;
        public MMSDoc()
        {

            // The handle from mms_init is stored without checking it, so every later call uses
            // whatever value came back.
            m_mmsDoc = mms_init();
        }

        public void Dispose()
        {
            // The zero check makes a second Dispose call do nothing instead of passing an already
            // freed handle to mms_free again. The class declares no finalizer, so the native
            // document is released only when Dispose is called.
            if (m_mmsDoc != IntPtr.Zero)
            {
                mms_free(m_mmsDoc);
                // Resetting the field is what makes the guard above work on the next call.
                m_mmsDoc = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns the native status unchanged instead of a Boolean; the buffer is passed through
        /// and not copied here.
        /// </summary>
        public int LoadFromBufer(IntPtr pBuffer, int nSize)
        {
            return mms_load_buffer(m_mmsDoc, pBuffer, nSize);
        }
        /// <summary>
        /// Like Load and Save, passes back the raw int status, so callers must compare it with zero
        /// themselves.
        /// </summary>
        public int Create()
        {
            return mms_create(m_mmsDoc);
        }
        public int Load(string filePath)
        {
            return mms_load(m_mmsDoc, filePath);
        }

        public int Save(string filePath)
        {
            return mms_save(m_mmsDoc, filePath);
        }

        public string getToAddress()
        {
            // The capacity of 2000 matches the nLen passed on the next line, which caps how much
            // the native side may write.
            StringBuilder toAddress = new StringBuilder(2000);
            // The native status is ignored, so the method returns the builder's text whether or
            // not the read succeeded.
            mms_getToAddress(m_mmsDoc, toAddress, 2000);

            return toAddress.ToString();
        }

        public string getCcAddress()
        {
            StringBuilder ccAddress = new StringBuilder(2000);
            // Same pattern as getToAddress: a fixed 2000 buffer and no check of the status.
            mms_getCcAddress(m_mmsDoc, ccAddress, 2000);

            return ccAddress.ToString();
        }

        public string getBccAddress()
        {
            StringBuilder bccAddress = new StringBuilder(2000);
            // Same pattern as getToAddress: a fixed 2000 buffer and no check of the status.
            mms_getBccAddress(m_mmsDoc, bccAddress, 2000);

            return bccAddress.ToString();
        }

        public string getSubject()
        {
            StringBuilder subject = new StringBuilder(2000);
            // The subject is read through the same fixed 2000 buffer, and its status is discarded.
            mms_getSubject(m_mmsDoc, subject, 2000);

            return subject.ToString();
        }

        public string getDate()
        {
            MmsTimestamp time = new MmsTimestamp();
            // The status is ignored; if the call fails, the formatted fields are whatever the
            // newly built MmsTimestamp held.
            mms_getDate(m_mmsDoc, ref time);
            // D4 pads the year to four digits and D2 pads the others to two, so a month of 3
            // prints as "03". The literal Z is always appended, whatever the struct contains.
            string timeStr = string.Format("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}Z",
                time.year, time.month, time.day, time.hour, time.minute, time.sec);
            return timeStr;
        }

        public string getFrom()
        {
            StringBuilder from = new StringBuilder(2000);
            // The sender is read through the same fixed 2000 buffer, and its status is discarded.
            mms_getFrom(m_mmsDoc, from, 2000);

            return from.ToString();
        }

        public Boolean AddToAddress(string addr)
        {
            // true only for status 0; any nonzero code becomes false, and the specific code is
            // lost to the caller.
            return (mms_addToAddress(m_mmsDoc, addr) == 0);
        }

        public Boolean AddCcAddress(string addr)
        {
            return mms_addCcAddress(m_mmsDoc, addr) == 0;
        }

        public Boolean AddBccAddress(string addr)
        {
            return mms_addBccAddress(m_mmsDoc, addr) == 0;
        }

        public Boolean DeleteAllAddress()
        {
            // Forwards to the native call with no address argument; the Boolean again means status
            // zero.
            return mms_deleteAllAddress(m_mmsDoc) == 0;
        }

        public Boolean SetSubject(string subject)
        {
            return mms_setSubject(m_mmsDoc, subject) == 0;
        }

        public Boolean SetDate(MmsTimestamp time)
        {
            // The timestamp goes by value, so the caller's struct is not changed by the native
            // call.
            return mms_setDate(m_mmsDoc, time) == 0;
        }

        public Boolean SetDeliveryReport(Boolean bReport)
        {
            return mms_setDeliveryReport(m_mmsDoc, bReport) == 0;
        }

        public Boolean SetDeliveryTime(MmsTimestamp time)
        {
            return mms_setDeliveryTime(m_mmsDoc, time) == 0;
        }

        public Boolean SetExpiryTime(MmsTimestamp time)
        {
            return mms_setExpiryTime(m_mmsDoc, time) == 0;
        }

        public Boolean SetReadReport(Boolean bReport)
        {
            return mms_setReadReport(m_mmsDoc, bReport) == 0;
        }

        /// <summary>
        /// Shares its name with the extern declaration but takes one argument, so the call inside
        /// resolves by overload to the two-argument native function rather than to itself.
        /// </summary>
        public Boolean mms_setReportAllowed(Boolean bAllowed)
        {
            return mms_setReportAllowed(m_mmsDoc, bAllowed) == 0;
        }

        /// <summary>
        /// Same overload arrangement as mms_setReportAllowed: the single-argument managed method
        /// calls the two-argument extern.
        /// </summary>
        public Boolean mms_setSenderVisibility(Boolean senderVisibility)
        {
            return mms_setSenderVisibility(m_mmsDoc, senderVisibility) == 0;
        }

        public Boolean SetTransactionID(string transactionID)
        {
            return mms_setTransactionID(m_mmsDoc, transactionID) == 0;
        }

        public Boolean SetFrom(string from)
        {
            return mms_setFrom(m_mmsDoc, from) == 0;
        }

        public int getItemCount()
        {
            int itemCount = 0;
            // A nonzero status is mapped to a count of 0, so a failed query looks the same as a
            // document with no items.
            if (mms_getItemCount(m_mmsDoc, ref itemCount) != 0)
            {
                return 0;
            }

            return itemCount;
        }

        public MmsItem getItem(int index)
        {
            MmsItem item = new MmsItem();
            // The status is ignored; the item is returned as the native call filled it, or as
            // constructed if it wrote nothing.
            mms_getItem(m_mmsDoc, index, ref item);
            return item;
        }

        public Boolean saveItemTo(int id, string savePath)
        {
            // Spelled out with if, but the same rule as elsewhere: only status 0 gives true.
            if (mms_saveItemTo(m_mmsDoc, id, savePath) != 0)
            {
                return false;
            }

            return true;
        }

        public Boolean getItemData(int id, byte[] buffer, uint bufLen)
        {
            // bufLen is passed as given; keeping it within buffer.Length is the caller's job,
            // because nothing here compares the two.
            return (mms_getItemData(m_mmsDoc, id, buffer, bufLen) == 0);
        }

        public Boolean insertItem(string filename, IntPtr buffer, uint bufLen, tagContentType eContype, int nCharset)
        {
            // The caller keeps ownership of the memory at buffer; it only has to stay valid during
            // the call.
            if (mms_insertItem(m_mmsDoc, filename, buffer, bufLen, eContype, nCharset) != 0)
            {
                return false;
            }

            return true;
        }

        public Boolean insertFile(string filename, string filepath, tagContentType eConType, int nCharset)
        {
            // filename and filepath are forwarded as separate strings, and eConType comes from the
            // caller, for example from MatchContentType.
            return (mms_insertFile(m_mmsDoc, filename, filepath, eConType, nCharset) == 0);
        }

        public Boolean deleteItem(int id)
        {
            return (mms_deleteItem(m_mmsDoc, id) == 0);
        }

        public Boolean insertItemToPage(int nPage, MLMSMILMT eMediaType, string filename, IntPtr pData, int buflen, int nStart, int nEnd, tagContentType eContType, int nCharset)
        {
            // buflen is forwarded as a signed int, matching this extern's signature.
            return mms_insertItemToPage(m_mmsDoc, nPage, eMediaType, filename, pData, buflen, nStart, nEnd, eContType, nCharset) == 0;
        }

        public Boolean insertTextToPage(int nPage, string filename, string text, int textColor, uint textAttr, MLMSMTS textSize)
        {
            // Color, attribute bits and size are forwarded unchanged; this layer gives textAttr no
            // meaning.
            return mms_insertTextToPage(m_mmsDoc, nPage, filename, text, textColor, textAttr, textSize) == 0;
        }

        public Boolean insertFileToPage(int nPage, MLMSMILMT eMediaType, string filepath, string filename, int nDur, tagContentType eContType)
        {
            // Note the order: filepath comes before filename here, while insertFile takes filename
            // first.
            return mms_insertFileToPage(m_mmsDoc, nPage, eMediaType, filepath, filename, nDur, eContType) == 0;
        }

        public Boolean deleteItemFromPage(int nPage, MLMSMILMT eMediaType)
        {
            return mms_deleteItemFromPage(m_mmsDoc, nPage, eMediaType) == 0;
        }

        public Boolean insertPage(int nPage, int nDuration)
        {
            // nPage and nDuration are forwarded unchanged; any page-range rule comes from the
            // native side.
            return mms_insertPage(m_mmsDoc, nPage, nDuration) == 0;
        }

        public Boolean deletePage(int nPage)
        {
            return mms_deletePage(m_mmsDoc, nPage) == 0;
        }

        public Boolean setPageDuration(int nPage, int nDuration)
        {
            return mms_setPageDuration(m_mmsDoc, nPage, nDuration) == 0;
        }

        public Boolean getPageDuration(int nPage, ref int nDuration)
        {
            // nDuration is written by the native call; on a false result it holds whatever the
            // native side left in it.
            return mms_getPageDuration(m_mmsDoc, nPage, ref nDuration) == 0;
        }

        public Boolean getSmilInfo(ref SMILDoc smilDoc)
        {
            // The SMILDoc is filled in place through ref; callers should check the Boolean before
            // using its fields.
            return mms_getSmilInfo(m_mmsDoc, ref smilDoc) == 0;
        }

        public Boolean getPageInfo(int nPage, ref SMILPage page)
        {
            return (mms_getPageInfo(m_mmsDoc, nPage, ref page) == 0);
        }

        public Boolean getPageContentInfo(int nPage, int nContent, ref SMILContent content)
        {
            // A single content entry is chosen by page and by content index, both forwarded
            // without bounds checks.
            return mms_getPageContentInfo(m_mmsDoc, nPage, nContent, ref content) == 0;
        }

        public Boolean deleteTextRegion()
        {
            return mms_deleteTextRegion(m_mmsDoc) == 0;
        }

        public Boolean deleteImageRegion()
        {
            return mms_deleteImageRegion(m_mmsDoc) == 0;
        }

        public Boolean setRootRegion(int width, int height, int backgroundColor)
        {
            // Width, height and the background color are passed as plain ints, with no unit or
            // format conversion.
            return mms_setRootRegion(m_mmsDoc, width, height, backgroundColor) == 0;
        }

        public Boolean setTextRegion(int left, int top, int width, int height)
        {
            // Left, top, width and height go through in that order, the same as in setImageRegion.
            return mms_setTextRegion(m_mmsDoc, left, top, width, height) == 0;
        }

        public Boolean setImageRegion(int left, int top, int width, int height)
        {
            return mms_setImageRegion(m_mmsDoc, left, top, width, height) == 0;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and it needs the leading dot: ".jpeg" gives
        /// MLMCT_MIME_JPEG, but ".JPG" or "jpg" give MLMCT_UNKNOWN. A null argument also falls
        /// through to default.
        /// </summary>
        public tagContentType MatchContentType(string fileExtention)
        {
            switch (fileExtention)
            {
                case ".mpeg":
                    return tagContentType.MLMCT_MIME_VIDEO_MPEG;
                case ".3gpp":
                    return tagContentType.MLMCT_MIME_VIDEO_3GPP;
                case ".3gpp2":
                    return tagContentType.MLMCT_MIME_VIDEO_3GPP2;
                case ".mp4":
                    return tagContentType.MLMCT_MIME_VIDEO_MP4_ES;
                case ".smil":
                    return tagContentType.MLMCT_SMIL;
                // Both spellings map to one value; the same applies to the paired Office
                // extensions below.
                case ".jpg":
                case ".jpeg":
                    return tagContentType.MLMCT_MIME_JPEG;
                case ".gif":
                    return tagContentType.MLMCT_MIME_GIF;
                case ".wbmp":
                    return tagContentType.MLMCT_MIME_WBMP;
                case ".png":
                    return tagContentType.MLMCT_MIME_PNG;
                case ".mp3":
                    return tagContentType.MLMCT_MP3;
                case ".doc":
                case ".docx":
                    return tagContentType.MLMCT_MSWORD;
                case ".xls":
                case ".xlsx":
                    return tagContentType.MLMCT_MSEXCEL;
                case ".ppt":
                case ".pptx":
                    return tagContentType.MLMCT_MSPOWERPOINT;
                case ".pdf":
                    return tagContentType.MLMCT_PDF;
                // Only the literal ".vcard", ".vcal" and ".vnote" strings are recognized; any
                // other extension reaches default.
                case ".vcard":
                    return tagContentType.MLMCT_VCARD;
                case ".vcal":
                    return tagContentType.MLMCT_VCAL;
                case ".vnote":
                    return tagContentType.MLMCT_VNOTE;
                // Any unlisted extension, including an empty string, maps to MLMCT_UNKNOWN instead
                // of throwing.
                default:
                    return tagContentType.MLMCT_UNKNOWN;
            }
            
        }
    }
}
