/*
 * Reads and writes a container file made of three parts: a 10-byte header ("APPL", a two-digit
 * format version and a 4-byte record-area size), a run of records each marked by a four-character
 * tag, and then the packaged app bytes with a 20-byte hash spliced in. CreateAppFile builds a
 * container from a downloaded source file. It encrypts eight string fields, writes a zero
 * placeholder in the payload, then overwrites it with GetHash of the file's first dataSize + 2048
 * bytes. GetMetaDataFromFile parses the records back into the properties, compares the stored hash
 * with a recomputed one and decrypts the same eight fields for version 14 and later.
 * ExtractOriginalFile depends on packPosition, which only parsing sets. It copies the payload out
 * while skipping the hash.
 */
using System;
using System.Collections;
using System.IO;
using System.Management;
using System.Text;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models {
    public class AStoreAppFileInfo : AStoreModelBase {
        /// <summary>
        /// Chunk size, 32768 bytes, for the bulk payload copies in CreateAppFile and
        /// ExtractOriginalFile.
        /// </summary>
        private const int DATA_READ_BLOCK = 32768;
        /// <summary>
        /// The hash input is the file's first dataSize + 2048 bytes: the 10-byte header, every
        /// record and the first 2038 payload bytes.
        /// </summary>
        private const int APP_DATA_RANGE_TO_HASH = 2048;
        /// <summary>
        /// Length of the stored hash, of the placeholder and of the buffer GetHash returns.
        /// </summary>
        private const int HASH_DATA_SIZE = 20;
        /// <summary>
        /// For a large payload, the hash is placed 10240 bytes before the end of the source data,
        /// so it ends up at container length - 10240 - 20.
        /// </summary>
        private const int HASH_POSITION_FROM_END = 0x2800;
        private const int DUMMY_SIZE = 10;
        /// <summary>
        /// Payload size (8192) above which the hash is spliced inside the payload rather than
        /// appended at its end.
        /// </summary>
        private const int STANDARD = 0x2000;

        /// <summary>
        /// Two-digit version taken from header bytes 4–5 on read. It defaults to 14, the version
        /// CreateAppFile always writes.
        /// </summary>
        private int localDataVer;
        /// <summary>
        /// Offset where the payload starts (header + records). Only GetMetaDataFromFile assigns it,
        /// and ExtractOriginalFile seeks here.
        /// </summary>
        private uint packPosition;

        public string FilePath { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string title { get; set; }
        public string version { get; set; }
        public int LCID { get; set; }
        public byte ageLimit { get; set; }
        public string sellingPrice { get; set; }
        public string normalPrice { get; set; }
        public string category { get; set; }
        public byte rate { get; set; }
        public string releaseDate { get; set; }
        public string orderDate { get; set; }
        public string downloadDate { get; set; }
        public string installDate { get; set; }
        public string targetPlatform { get; set; }
        public string EMailID { get; set; }
        public string sellerID { get; set; }
        public string ShopID { get; set; }
        /// <summary>
        /// CreateAppFile iterates this list as strings, so it must hold only strings. The reader
        /// appends to it, so parsing into a reused instance would add to earlier entries.
        /// </summary>
        public ArrayList supportedModels { get; set; }
        /// <summary>
        /// InitializeFields does not set this, yet CreateAppFile reads Thumbnail.Length, so it must
        /// be assigned before writing.
        /// </summary>
        public byte[] Thumbnail { get; set; }
        public string RealAppSize { get; set; }
        public string RealAppOffset { get; set; }
        public string AppID { get; set; }
        public string AppVersion { get; set; }
        public string productID { get; set; }
        public string installURL { get; set; }
        public byte installComplete { get; set; }
        public string installDevIMEI { get; set; }
        /// <summary>
        /// True after a successful parse of a version 12+ file or after CreateAppFile. A missing or
        /// unreadable file clears it.
        /// </summary>
        public bool IsHashed { get; set; }
        /// <summary>
        /// Set only when a recomputed hash differs from the stored one. The parse still returns
        /// true in that case.
        /// </summary>
        public bool IsHacked { get; set; }
        /// <summary>
        /// Written as the 4-byte value of the PACK record. The reader skips those bytes without
        /// storing them back here.
        /// </summary>
        public uint packSize { get; set; }
        public string reserveString1 { get; set; }
        public string reserveString2 { get; set; }
        public string reserveString3 { get; set; }
        public int LocalDataVer {
            get {
                return localDataVer;
            }
        }

        public string PlatformVer { get; set; }

        /// <summary>
        /// Gives defaults only. No file is read, so packPosition stays 0 and LocalDataVer stays 14.
        /// </summary>
        public AStoreAppFileInfo() {
            this.InitializeFields();
        }

        /// <summary>
        /// Parses the file at path and maps the ReadFromFile code to FilePath/IsHashed. doHash
        /// controls whether the stored hash is checked.
        /// </summary>
        public AStoreAppFileInfo(string path, bool doHash) {
            this.InitializeFields();

            int result = this.ReadFromFile(path, doHash);
            switch (result) {
                case 0:
                    FilePath = path;
                    IsHashed = true;
                    break;
                // File missing: FilePath stays unset, so a later ExtractOriginalFile returns false
                // at its existence check.
                case 1:
                    IsHashed = false;
                    break;
                // The file exists but the parse returned false (old version, bad header or I/O
                // failure). The path is kept, but the file is marked as not hashed.
                case 2:
                case 3:
                    FilePath = path;
                    IsHashed = false;
                    break;
            }
        }

        /// <summary>
        /// Defaults chosen so CreateAppFile can write without extra checks. Strings are non-null
        /// because Encoding.GetBytes throws on null. Dates are 14 digits because exactly 14 bytes
        /// of each are written.
        /// </summary>
        private void InitializeFields() {
            title = "";
            version = "";
            LCID = 0;
            ageLimit = 0;
            sellingPrice = "";
            normalPrice = "";
            category = "";
            rate = 0;
            releaseDate = "00000000000000";
            orderDate = "00000000000000";
            downloadDate = "00000000000000";
            installDate = "00000000000000";
            targetPlatform = "";
            EMailID = "";
            sellerID = "";
            ShopID = "";
            productID = "";
            installURL = "";
            installComplete = 0;
            installDevIMEI = "000000000000000";
            RealAppSize = "0";
            RealAppOffset = "0";
            AppID = "xxxxxxxxxx";
            AppVersion = "1.0.0";
            // Matches the "APPL14" header CreateAppFile writes, so a freshly built object counts
            // as the current format.
            localDataVer = 14;

            PlatformVer = "0.0";

            supportedModels = new ArrayList();

            packSize = 0;
            reserveString1 = "";
            reserveString2 = "";
            reserveString3 = "";

            // Starts true. The path constructor lowers it when the read fails.
            IsHashed = true;
            IsHacked = false;
        }

        /// <summary>
        /// Parses header and records into the properties, optionally verifying the hash, then
        /// decrypts the protected fields. It returns false for an open failure, an oversized header
        /// or thumbnail, or a version below 12. A hash mismatch is reported only through IsHacked.
        /// </summary>
        private bool GetMetaDataFromFile(string path, bool doHash) {
            bool returnValue = false;
            // Stays all zero when the hash is not read (version below 12 or doHash false). The
            // comparison further down runs only when it was read.
            byte[] hashdata = new byte[HASH_DATA_SIZE]; ;

            FileStream fileStream = null;

            // An open failure is logged and returns false before anything is assigned, so FileSize
            // and packPosition keep their previous values.
            try {
                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while read app file from local data! File path : {0}", path), ex);
                return false;
            }

            FileSize = fileStream.Length;

            byte[] tbuffer = new byte[4];
            byte[] ptbuffer = new byte[6];

            // The first six bytes are "APPL" plus two version digits. For "APPL14", Substring(4,
            // 2) gives "14" and localDataVer becomes 14. Non-digit characters make Convert.ToInt32
            // throw, and nothing here catches it.
            fileStream.Read(ptbuffer, 0, 6);
            string tStr = Encoding.UTF8.GetString(ptbuffer);

            localDataVer = Convert.ToInt32(tStr.Substring(4, 2));

            // The size covers only the records, not this 10-byte header, so the records span
            // offsets 10 to dataSize + 10.
            fileStream.Read(tbuffer, 0, 4); // TOP_DATA_SIZE
            uint dataSize = BitConverter.ToUInt32(tbuffer, 0);

            // A size larger than the whole file cannot be valid. Rejecting it also keeps the later
            // dataSize + 2048 hash buffer bounded by the file length.
            if (dataSize > fileStream.Length) {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Header size exceeds file length! File path : {0}", path), null);
                fileStream.Close();
                return false;
            }

            // Only version 12 and later carry a hash. returnValue turning true here is what marks
            // the file as a readable hashed format.
            if (this.localDataVer >= 12) {
                returnValue = true;
                if (doHash) {
                    // The payload length minus the hash decides placement, mirroring the writer's
                    // source-length test. Example: a 100000-byte source puts the hash at Length -
                    // 10260. A 9000-byte source gives an offset before the payload, so Math.Max
                    // clamps it to dataSize + 10, where the writer also placed it.
                    if (fileStream.Length - dataSize - 10 - HASH_DATA_SIZE > STANDARD) {
                        fileStream.Seek(Math.Max(dataSize + 10, fileStream.Length - HASH_POSITION_FROM_END - HASH_DATA_SIZE), SeekOrigin.Begin);
                    }
                    else {
                        // For a payload of 8192 bytes or less, the writer appended the hash after
                        // the data, so it is the last 20 bytes.
                        fileStream.Seek(0 - HASH_DATA_SIZE, SeekOrigin.End);
                    }
                    fileStream.Read(hashdata, 0, hashdata.Length); // HASH
                }
            }

            // Rewinds to the first record because reading the hash moved the stream.
            fileStream.Seek(10, SeekOrigin.Begin);

            // Default payload start in case no PACK record is found. The PACK case sets the same
            // value from the stream position.
            packPosition = dataSize + 10;

            byte[] ttt = new byte[4];
            string tttt;


            // Records end at dataSize + 10. The loop runs up to 20 bytes further, and any 4-byte
            // groups read there that match no tag fall to the default case.
            while (fileStream.Position < (dataSize + 10 + 20)) {
                byte[] buffer = new byte[2];
                // A short read means the file ended mid-tag, so parsing stops with whatever fields
                // were filled.
                if (fileStream.Read(ttt, 0, 4) < 4) {
                    break;
                }
                tttt = Encoding.UTF8.GetString(ttt);
                // Layouts mirror CreateAppFile: most strings are a 2-byte byte count followed by
                // that many bytes, either UTF-16 (Encoding.Unicode) or UTF-8 per field. Fixed
                // fields use 1, 4 or 14 raw bytes. Order does not matter because each tag is
                // dispatched on its own.
                switch (tttt) {
                    // The 2-byte count is in bytes, not characters: a 5-character title in UTF-16
                    // has count 10.
                    case "TITL":
                        fileStream.Read(buffer, 0, 2);
                        int shortSize = BitConverter.ToUInt16(buffer, 0);
                        byte[] ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        title = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "VERS":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        version = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    // No length prefix: four raw bytes in BitConverter order.
                    case "LCID":
                        ttle = new byte[4];
                        fileStream.Read(ttle, 0, 4);
                        LCID = BitConverter.ToInt32(ttle, 0);
                        break;
                    case "AGEL":
                        ttle = new byte[1];
                        fileStream.Read(ttle, 0, 1);
                        ageLimit = ttle[0];
                        break;
                    case "SPRC":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        sellingPrice = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    case "NPRC":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        normalPrice = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    case "CTGR":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        category = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "RATE":
                        ttle = new byte[1];
                        fileStream.Read(ttle, 0, 1);
                        rate = ttle[0];
                        break;
                    // The four date records are fixed 14-byte UTF-8 strings with no length prefix.
                    case "RDAT":
                        ttle = new byte[14];
                        fileStream.Read(ttle, 0, 14);
                        releaseDate = Encoding.UTF8.GetString(ttle, 0, 14);
                        break;
                    case "ODAT":
                        ttle = new byte[14];
                        fileStream.Read(ttle, 0, 14);
                        orderDate = Encoding.UTF8.GetString(ttle, 0, 14);
                        break;
                    case "DDAT":
                        ttle = new byte[14];
                        fileStream.Read(ttle, 0, 14);
                        downloadDate = Encoding.UTF8.GetString(ttle, 0, 14);
                        break;
                    case "IDAT":
                        ttle = new byte[14];
                        fileStream.Read(ttle, 0, 14);
                        installDate = Encoding.UTF8.GetString(ttle, 0, 14);
                        break;
                    case "PLFM":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        targetPlatform = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "PDID":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        productID = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "USID":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        EMailID = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "SLID":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        sellerID = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "SPID":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        ShopID = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "IURL":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        installURL = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "ICPL":
                        ttle = new byte[1];
                        fileStream.Read(ttle, 0, 1);
                        installComplete = ttle[0];
                        break;
                    // Version 10 stored a fixed 15-byte UTF-8 value. Every other version uses a
                    // length-prefixed UTF-16 string, which for 14+ is encrypted text decrypted
                    // below.
                    case "IMEI":
                        if (localDataVer == 10) {
                            ttle = new byte[15];
                            fileStream.Read(ttle, 0, 15);
                            installDevIMEI = Encoding.UTF8.GetString(ttle, 0, 15);
                        }
                        else {
                            fileStream.Read(buffer, 0, 2);
                            shortSize = BitConverter.ToUInt16(buffer, 0);
                            ttle = new byte[shortSize];
                            fileStream.Read(ttle, 0, shortSize);
                            installDevIMEI = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        }
                        break;
                    // The 2-byte total is the byte size of all model entries, each a 4-byte tag,
                    // 2-byte length and UTF-16 text. Example: models "A1" and "B22" give entries
                    // of 6+4 and 6+6 bytes, total 22. loopCount goes 10 then 22 and stops.
                    case "MLST":
                        fileStream.Read(buffer, 0, 2);
                        int totalSize = BitConverter.ToUInt16(buffer, 0);
                        int loopCount = 0;

                        byte[] ssize = new byte[2];
                        UInt16 escSize = 0;

                        while (loopCount < totalSize) {
                            // Skips the per-model MODL tag without checking it.
                            fileStream.Seek(4, SeekOrigin.Current);
                            fileStream.Read(ssize, 0, 2);
                            escSize = BitConverter.ToUInt16(ssize, 0);

                            byte[] mmodel = new byte[escSize];
                            fileStream.Read(mmodel, 0, escSize);
                            supportedModels.Add(Encoding.Unicode.GetString(mmodel, 0, escSize));
                            loopCount += 6 + escSize;
                        }
                        break;
                    // A 4-byte length, checked against the bytes left before allocating, so a
                    // corrupt length cannot allocate beyond the file size.
                    case "THNL":
                        byte[] ffile = new byte[4];
                        fileStream.Read(ffile, 0, 4);
                        uint fileLength = BitConverter.ToUInt32(ffile, 0);

                        if (fileLength > fileStream.Length - fileStream.Position) {
                            AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Thumbnail size exceeds file length! File path : {0}", path), null);
                            fileStream.Close();
                            return false;
                        }

                        Thumbnail = new byte[fileLength];
                        fileStream.Read(Thumbnail, 0, (int)fileLength);
                        break;
                    case "RASZ":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        RealAppSize = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    case "RAOF":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        RealAppOffset = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    case "APID":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        AppID = Encoding.Unicode.GetString(ttle, 0, shortSize);
                        break;
                    case "APVS":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        AppVersion = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    case "PFVS":
                        fileStream.Read(buffer, 0, 2);
                        shortSize = BitConverter.ToUInt16(buffer, 0);
                        ttle = new byte[shortSize];
                        fileStream.Read(ttle, 0, shortSize);
                        PlatformVer = Encoding.UTF8.GetString(ttle, 0, shortSize);
                        break;
                    // The 4-byte packSize value is consumed but not stored. The position right
                    // after it is the payload start, the same dataSize + 10 the writer produces.
                    case "PACK":
                        byte[] packsize = new byte[4];
                        fileStream.Read(packsize, 0, packsize.Length);
                        packPosition = Convert.ToUInt32(fileStream.Position);
                        break;
                    // An unrecognised tag advances five bytes in total: its four tag bytes plus
                    // one.
                    default:
                        fileStream.Seek(1, SeekOrigin.Current);
                        break;
                }
            }
            fileStream.Close();

            // Recomputes the hash over the same range the writer hashed and compares it with the
            // 20 bytes read earlier.
            if (doHash) {
                if (returnValue) {
                    Int32 dataUInt32 = Convert.ToInt32(dataSize);
                    // Buffer of dataSize + 2048 bytes. If the file is shorter, Read fills fewer
                    // bytes and the rest stay zero.
                    byte[] dataBytes = new byte[dataUInt32 + APP_DATA_RANGE_TO_HASH];

                    byte[] hashbuffer = new byte[HASH_DATA_SIZE];

                    FileStream fileStreamToHash = null;
                    try {
                        fileStreamToHash = new FileStream(path, FileMode.Open, FileAccess.Read);
                    }
                    catch (Exception ex) {
                        AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", path), ex);
                        return false;
                    }

                    fileStreamToHash.Seek(0, SeekOrigin.Begin);
                    fileStreamToHash.Read(dataBytes, 0, dataUInt32 + APP_DATA_RANGE_TO_HASH);

                    fileStreamToHash.Close();
                    hashbuffer = GetHash(dataBytes);

                    // The first differing byte sets IsHacked and stops the scan. The method's
                    // return value is left as it was.
                    for (int ii = 0; ii < HASH_DATA_SIZE; ii++) {
                        if (hashdata[ii] != hashbuffer[ii]) {
                            IsHacked = true;
                            break;
                        }
                    }
                }
            }

            // Versions 14 and later store these eight fields through AStoreCryptoUtil.Encrypt, so
            // they are reversed here after parsing. All other strings were stored as they are.
            if (LocalDataVer > 13) // AES Encrypt
            {
                ShopID = AStoreCryptoUtil.Decrypt(ShopID);
                version = AStoreCryptoUtil.Decrypt(version);
                AppVersion = AStoreCryptoUtil.Decrypt(AppVersion);
                AppID = AStoreCryptoUtil.Decrypt(AppID);
                productID = AStoreCryptoUtil.Decrypt(productID);
                installDevIMEI = AStoreCryptoUtil.Decrypt(installDevIMEI);
                EMailID = AStoreCryptoUtil.Decrypt(EMailID);
                PlatformVer = AStoreCryptoUtil.Decrypt(PlatformVer);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns 0 on a successful parse, 1 when the file does not exist, and 2 or 3 when parsing
        /// failed, with 3 chosen when IsHacked is set.
        /// </summary>
        public int ReadFromFile(string path, bool doHash) {
            if (File.Exists(path)) {
                if (GetMetaDataFromFile(path, doHash))
                    return 0;
                else {
                    if (!IsHacked)
                        return 2;
                    else
                        return 3;
                }
            }
            else
                return 1;
        }

        /// <summary>
        /// Builds a version-14 container from the downloaded file, writing records from the current
        /// properties and splicing a hash into the payload. On success it sets FilePath and
        /// IsHashed and removes the source. Any open failure returns false and leaves the source
        /// file in place.
        /// </summary>
        public bool CreateAppFile(string filename) {
            // The source is looked up in the configured download folder by the given name.
            string sourceFilePath = Properties.Settings.Default.DefaultAppDownloadFolder + "\\" + filename;

            // Built from the plain downloadDate and productID, before encryption, e.g.
            // "00000000000000" + "P1" gives "00000000000000P1".
            FileName = downloadDate + productID;

            // The encrypted copies feed both the size sum and the writes, so dataSize matches what
            // lands on disk. The properties themselves keep their plain values.
            string AES_ShopID = AStoreCryptoUtil.Encrypt(ShopID);
            string AES_version = AStoreCryptoUtil.Encrypt(version);
            string AES_AppVersion = AStoreCryptoUtil.Encrypt(AppVersion);
            string AES_AppID = AStoreCryptoUtil.Encrypt(AppID);
            string AES_productID = AStoreCryptoUtil.Encrypt(productID);
            string AES_installDevIMEI = AStoreCryptoUtil.Encrypt(installDevIMEI);
            string AES_EMailID = AStoreCryptoUtil.Encrypt(EMailID);
            string AES_PlatformVer = AStoreCryptoUtil.Encrypt(PlatformVer);

            // Example: a 300-character path keeps its first 243 characters and gets ".app" again,
            // 247 characters in total.
            string destinationFilePath = Properties.Settings.Default.DefaultAppDownloadFolder + "\\" + FileName + ".app";
            if (destinationFilePath.Length > 243)
                destinationFilePath = destinationFilePath.Substring(0, 243) + ".app";

            FilePath = destinationFilePath;

            FileStream appfileStream = null;
            FileStream deltaFileStream = null;

            try {
                // FileMode.Create truncates any existing container with the same name.
                appfileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write);
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", destinationFilePath), ex);
                return false;
            }
            try {
                deltaFileStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", sourceFilePath), ex);
                if (appfileStream != null) {
                    appfileStream.Close();
                }
                return false;
            }

            // dataSize must equal the exact byte count of the records written below. The reader
            // derives the payload start (dataSize + 10) and the hash range (dataSize + 2048) from
            // it, so any new record needs a matching term here. A length-prefixed record costs 4
            // tag + 2 length + n bytes.
            uint dataSize = 0;
            dataSize += (uint)(Encoding.Unicode.GetBytes(title).Length + 6);
            dataSize += (uint)(Encoding.UTF8.GetBytes(AES_version).Length + 6);
            // LCID record 4 + 4 bytes, then AGEL record 4 + 1 bytes.
            dataSize += 0x8 + 5;
            dataSize += (uint)(Encoding.UTF8.GetBytes(sellingPrice).Length + 6);
            // Fallback applied before sizing, so the NPRC size term and the written bytes use the
            // same value.
            if (string.IsNullOrEmpty(normalPrice)) {
                normalPrice = sellingPrice;
            }
            dataSize += (uint)(Encoding.UTF8.GetBytes(normalPrice).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(category).Length + 6);
            // RATE record: 4-byte tag plus one byte.
            dataSize += 5;
            dataSize += 18;             // releaseDate
            dataSize += 18;             // orderDate
            dataSize += 18;             // downloadDate
            dataSize += 18;             // installDate
            dataSize += (uint)(Encoding.Unicode.GetBytes(targetPlatform).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(AES_productID).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(AES_EMailID).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(sellerID).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(AES_ShopID).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(installURL).Length + 6);
            // ICPL record: 4-byte tag plus one byte.
            dataSize += 5;
            dataSize += (uint)(Encoding.Unicode.GetBytes(AES_installDevIMEI).Length + 6);

            // MLST tag and its 2-byte total. The model entries are added below via ssize.
            dataSize += 6;
            ushort ssize = 0;

            // ssize is also written as the MLST total. Example: "A1" and "B22" give (4+6) + (6+6)
            // = 22.
            foreach (string tmodel in supportedModels) {
                ssize += (ushort)(Encoding.Unicode.GetBytes(tmodel).Length + 6);
            }

            // THNL record: tag, 4-byte length and the thumbnail bytes.
            dataSize += (uint)(Thumbnail.Length + 8);
            dataSize += (uint)(Encoding.UTF8.GetBytes(RealAppSize).Length + 6);
            dataSize += (uint)(Encoding.UTF8.GetBytes(RealAppOffset).Length + 6);
            dataSize += (uint)(Encoding.Unicode.GetBytes(AES_AppID).Length + 6);
            dataSize += (uint)(Encoding.UTF8.GetBytes(AES_AppVersion).Length + 6);
            dataSize += (uint)(Encoding.UTF8.GetBytes(AES_PlatformVer).Length + 6);
            dataSize += ssize;
            dataSize += 8;              // PACK

            // "APPL" + "14" is six ASCII bytes, the header whose last two digits the reader parses
            // as the version.
            appfileStream.Write(Encoding.UTF8.GetBytes("APPL" + 14.ToString()), 0, 6);
            // Record-area size in BitConverter order, read back as TOP_DATA_SIZE.
            appfileStream.Write(BitConverter.GetBytes(dataSize), 0, 4);

            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(title);
                appfileStream.Write(Encoding.UTF8.GetBytes("TITL"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }

            {
                byte[] serchBlock = Encoding.UTF8.GetBytes(AES_version);
                appfileStream.Write(Encoding.UTF8.GetBytes("VERS"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }

            appfileStream.Write(Encoding.UTF8.GetBytes("LCID"), 0, 4);
            appfileStream.Write(BitConverter.GetBytes(LCID), 0, 4);
            appfileStream.Write(Encoding.UTF8.GetBytes("AGEL"), 0, 4);
            // Only the first byte of the two-byte short is written. On a little-endian machine
            // that is the value itself, matching the reader's single-byte AGEL.
            appfileStream.Write(BitConverter.GetBytes((short)ageLimit), 0, 1);

            {
                if (sellingPrice == null) sellingPrice = "";
                byte[] serchBlock = Encoding.UTF8.GetBytes(sellingPrice);
                appfileStream.Write(Encoding.UTF8.GetBytes("SPRC"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                if (normalPrice == null) normalPrice = "";
                byte[] serchBlock = Encoding.UTF8.GetBytes(normalPrice);
                appfileStream.Write(Encoding.UTF8.GetBytes("NPRC"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(category);
                appfileStream.Write(Encoding.UTF8.GetBytes("CTGR"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }

            appfileStream.Write(Encoding.UTF8.GetBytes("RATE"), 0, 4);
            // Same one-byte write as AGEL, for the rating.
            appfileStream.Write(BitConverter.GetBytes((short)rate), 0, 1);
            appfileStream.Write(Encoding.UTF8.GetBytes("RDAT"), 0, 4);
            // Exactly 14 bytes are written, so each date string must encode to at least 14 UTF-8
            // bytes or Write throws. Any extra characters are dropped.
            appfileStream.Write(Encoding.UTF8.GetBytes(releaseDate), 0, 14);
            appfileStream.Write(Encoding.UTF8.GetBytes("ODAT"), 0, 4);
            appfileStream.Write(Encoding.UTF8.GetBytes(orderDate), 0, 14);
            appfileStream.Write(Encoding.UTF8.GetBytes("DDAT"), 0, 4);
            appfileStream.Write(Encoding.UTF8.GetBytes(downloadDate), 0, 14);
            appfileStream.Write(Encoding.UTF8.GetBytes("IDAT"), 0, 4);
            appfileStream.Write(Encoding.UTF8.GetBytes(installDate), 0, 14);

            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(targetPlatform);
                appfileStream.Write(Encoding.UTF8.GetBytes("PLFM"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(AES_productID);
                appfileStream.Write(Encoding.UTF8.GetBytes("PDID"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(AES_EMailID);
                appfileStream.Write(Encoding.UTF8.GetBytes("USID"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(sellerID);
                appfileStream.Write(Encoding.UTF8.GetBytes("SLID"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(AES_ShopID);
                appfileStream.Write(Encoding.UTF8.GetBytes("SPID"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(installURL);
                appfileStream.Write(Encoding.UTF8.GetBytes("IURL"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                // ICPL stores the raw byte value with no length prefix.
                byte[] serchBlock = new byte[1];
                serchBlock[0] = installComplete;
                appfileStream.Write(Encoding.UTF8.GetBytes("ICPL"), 0, 4);
                appfileStream.Write(serchBlock, 0, 1);
            }

            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(AES_installDevIMEI);
                appfileStream.Write(Encoding.UTF8.GetBytes("IMEI"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }

            // The total written here is the ssize computed during sizing, which must equal the
            // bytes the loop below writes.
            appfileStream.Write(Encoding.UTF8.GetBytes("MLST"), 0, 4);
            appfileStream.Write(BitConverter.GetBytes(ssize), 0, 2);

            foreach (string tmodel in supportedModels) {
                byte[] serchBlock = Encoding.Unicode.GetBytes(tmodel);
                appfileStream.Write(Encoding.UTF8.GetBytes("MODL"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            appfileStream.Write(Encoding.UTF8.GetBytes("THNL"), 0, 4);
            appfileStream.Write(BitConverter.GetBytes((uint)Thumbnail.Length), 0, 4);
            appfileStream.Write(Thumbnail, 0, Thumbnail.Length);

            {
                byte[] serchBlock = Encoding.UTF8.GetBytes(RealAppSize);
                appfileStream.Write(Encoding.UTF8.GetBytes("RASZ"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.UTF8.GetBytes(RealAppOffset);
                appfileStream.Write(Encoding.UTF8.GetBytes("RAOF"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.Unicode.GetBytes(AES_AppID);
                appfileStream.Write(Encoding.UTF8.GetBytes("APID"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.UTF8.GetBytes(AES_AppVersion);
                appfileStream.Write(Encoding.UTF8.GetBytes("APVS"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }
            {
                byte[] serchBlock = Encoding.UTF8.GetBytes(AES_PlatformVer);
                appfileStream.Write(Encoding.UTF8.GetBytes("PFVS"), 0, 4);
                appfileStream.Write(BitConverter.GetBytes((ushort)serchBlock.Length), 0, 2);
                appfileStream.Write(serchBlock, 0, serchBlock.Length);
            }

            appfileStream.Write(Encoding.UTF8.GetBytes("PACK"), 0, 4);
            // packSize goes into the record as it is. The reader skips it and uses only the
            // position after it.
            appfileStream.Write(BitConverter.GetBytes(packSize), 0, 4);

            byte[] ttt = new byte[DATA_READ_BLOCK];
            byte[] tbbb = new byte[1];

            int itemp = 0;
            long hashPosition = 0;

            // For a source over 8192 bytes, everything except its last 10240 bytes is copied, then
            // the placeholder, then that tail. Example: a 100000-byte source copies 65536 bytes in
            // blocks, 24224 single bytes up to 89760, then 20 zero bytes, then 10240 bytes.
            if (deltaFileStream.Length > STANDARD) {
                // The block loop stops once fewer than 32768 + 10240 bytes remain, so no block
                // read can cross the splice point.
                while (deltaFileStream.Position < (deltaFileStream.Length - (DATA_READ_BLOCK + HASH_POSITION_FROM_END))) {
                    itemp = deltaFileStream.Read(ttt, 0, DATA_READ_BLOCK);
                    appfileStream.Write(ttt, 0, itemp);
                }
                // Single-byte copies close the gap exactly up to source length - 10240.
                while (deltaFileStream.Position < (deltaFileStream.Length - HASH_POSITION_FROM_END)) {
                    itemp = deltaFileStream.Read(tbbb, 0, 1);
                    appfileStream.Write(tbbb, 0, itemp);
                }

                // Remembered so the hash can be written back over the placeholder after the file
                // is complete.
                hashPosition = appfileStream.Position;
                appfileStream.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);

                while (deltaFileStream.Position < deltaFileStream.Length) {
                    itemp = deltaFileStream.Read(ttt, 0, DATA_READ_BLOCK);
                    appfileStream.Write(ttt, 0, itemp);
                }
            }
            else {
                // A small source is copied whole and the placeholder is appended, which is where
                // the reader looks for the last 20 bytes.
                while (deltaFileStream.Position < deltaFileStream.Length) {
                    itemp = deltaFileStream.Read(ttt, 0, DATA_READ_BLOCK);
                    appfileStream.Write(ttt, 0, itemp);
                }

                hashPosition = appfileStream.Position;
                appfileStream.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);
            }

            deltaFileStream.Close();
            appfileStream.Close();

            // Hashes the finished file's first dataSize + 2048 bytes, read back from disk. Any
            // placeholder inside that range is still zero at this point.
            Int32 dataUInt32 = Convert.ToInt32(dataSize);
            byte[] dataBytes = new byte[dataUInt32 + APP_DATA_RANGE_TO_HASH];
            
            byte[] hashbuffer = new byte[HASH_DATA_SIZE];

            FileStream fileStreamToHash = null;
            try {
                // Opened for reading and writing so the same handle can overwrite the placeholder.
                fileStreamToHash = new FileStream(destinationFilePath, FileMode.Open, FileAccess.ReadWrite);
            }
            catch (Exception ex) {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", destinationFilePath), ex);
                return false;
            }

            fileStreamToHash.Seek(0, SeekOrigin.Begin);
            fileStreamToHash.Read(dataBytes, 0, dataUInt32 + APP_DATA_RANGE_TO_HASH);

            hashbuffer = GetHash(dataBytes);

            // Length - dataSize equals source length + 30. In the else case hashPosition already
            // equals Length - 20, so both branches reach the placeholder.
            if (fileStreamToHash.Length - dataUInt32 > STANDARD) {
                fileStreamToHash.Seek(hashPosition, SeekOrigin.Begin);
            }
            else {
                fileStreamToHash.Seek(0 - HASH_DATA_SIZE, SeekOrigin.End);
            }
            fileStreamToHash.Write(hashbuffer, 0, hashbuffer.Length);
            fileStreamToHash.Close();

            // Reached only after every write succeeded, so the source is handed to
            // AStoreLocalDataEngineUtil.DeleteFile only for a completed container.
            IsHashed = true;
            AStoreLocalDataEngineUtil.DeleteFile(sourceFilePath);
            return true;
        }

        /// <summary>
        /// Copies the payload of FilePath to targetPath, leaving out the 20 hash bytes. It must
        /// follow a parse (ReadFromFile or the path constructor), because packPosition is set only
        /// there and is 0 otherwise.
        /// </summary>
        public bool ExtractOriginalFile(string targetPath) {
            if (!File.Exists(FilePath)) {
                return false;
            }

            bool repeat = true;
            int repeatCount = 0;
            FileStream appfileStream = null;
            FileStream deltaFileStream = null;

            try {
                deltaFileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);

                // Up to 100 attempts 300 ms apart (about 30 seconds) to create the target. If all
                // fail, appfileStream stays null, the first Write throws, and the catch returns
                // false.
                while (repeat && repeatCount++ < 100) {
                    try {
                        appfileStream = new FileStream(targetPath, FileMode.Create, FileAccess.Write);
                        repeat = false;
                    }
                    catch {
                        repeat = true;
                        System.Threading.Thread.Sleep(300);
                    }
                }

                deltaFileStream.Seek((long)packPosition, SeekOrigin.Begin);

                byte[] ttt = new byte[DATA_READ_BLOCK];
                byte[] tbbb = new byte[1];

                int itemp = 0;

                // Same split as the writer: the payload without its hash is compared with 8192 to
                // locate the hash.
                if (deltaFileStream.Length - (long)packPosition - HASH_DATA_SIZE > STANDARD) {
                    // Block copy while more than 32768 + 10240 + 20 bytes remain, so no block read
                    // crosses the hash.
                    while (deltaFileStream.Position < (deltaFileStream.Length - (DATA_READ_BLOCK + HASH_POSITION_FROM_END + HASH_DATA_SIZE))) {
                        itemp = deltaFileStream.Read(ttt, 0, DATA_READ_BLOCK);
                        appfileStream.Write(ttt, 0, itemp);
                    }
                    // Single bytes up to exactly Length - 10240 - 20, where the hash starts. When
                    // the hash sits at the payload start, neither loop runs.
                    while (deltaFileStream.Position < (deltaFileStream.Length - HASH_POSITION_FROM_END - HASH_DATA_SIZE)) {
                        itemp = deltaFileStream.Read(tbbb, 0, 1);
                        appfileStream.Write(tbbb, 0, itemp);
                    }

                    // Reads the 20 hash bytes and discards them, so they are not written to the
                    // output.
                    deltaFileStream.Read(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);

                    while (deltaFileStream.Position < deltaFileStream.Length) {
                        itemp = deltaFileStream.Read(ttt, 0, DATA_READ_BLOCK);
                        appfileStream.Write(ttt, 0, itemp);
                    }
                }
                else {
                    // Small payload: the hash is the last 20 bytes, and Math.Min shortens the
                    // final read so it stops right before them.
                    while (deltaFileStream.Position < (deltaFileStream.Length - HASH_DATA_SIZE)) {
                        itemp = deltaFileStream.Read(ttt, 0, (int)Math.Min((long)DATA_READ_BLOCK, deltaFileStream.Length - HASH_DATA_SIZE - deltaFileStream.Position));
                        appfileStream.Write(ttt, 0, itemp);
                    }
                }

                deltaFileStream.Close();
                appfileStream.Close();

                return true;

            }
            catch (Exception ex) {
                // Both streams are closed on any failure. The target file may be left partly
                // written.
                AStoreLogger.Error("[AStoreAppFileInfo] An exception has occurred while process ExtractOriginalFile()!", ex);
                if (deltaFileStream != null) {
                    deltaFileStream.Close();
                }
                if (appfileStream != null) {
                    appfileStream.Close();
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the SerialNumber of the first Win32_PhysicalMedia object from WMI. It returns an
        /// empty string when there is none or when anything throws, including a null SerialNumber.
        /// </summary>
        private string GetUniqueNo() {
            try {
                ManagementObjectSearcher Search = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                if (Search == null) {
                    return string.Empty;
                }
                foreach (ManagementObject searchObject in Search.Get()) {
                    return searchObject["SerialNumber"].ToString();
                }
                return string.Empty;
            }
            catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills a 20-byte result from the input bytes through AStoreCryptoUtil.GetDiskSpace,
        /// retrying when the result looks degenerate. Both CreateAppFile and GetMetaDataFromFile
        /// call it, and the two sides only agree if it returns the same bytes for the same input.
        /// </summary>
        public byte[] GetHash(byte[] header) {
            byte[] _hash = null;
            byte[] _uniqueNo = Encoding.ASCII.GetBytes(GetUniqueNo());

            // The buffer is sized for the serial-number bytes followed by the header.
            byte[] sourceBytes = new byte[header.Length + _uniqueNo.Length];

            sourceBytes.CopyTo(sourceBytes, 0);
            // The header is placed right after the space reserved for the serial number.
            header.CopyTo(sourceBytes, _uniqueNo.Length);

            try {
                var loopcount = 0;
                while (true) {

                    _hash = new byte[HASH_DATA_SIZE];
                    // Both arrays are pinned so their addresses stay fixed while they are passed
                    // as raw pointers.
                    System.Runtime.InteropServices.GCHandle srcHandle = System.Runtime.InteropServices.GCHandle.Alloc(sourceBytes, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.Runtime.InteropServices.GCHandle destHandle = System.Runtime.InteropServices.GCHandle.Alloc(_hash, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.IntPtr ptrSrc = srcHandle.AddrOfPinnedObject();
                    System.IntPtr ptrDest = destHandle.AddrOfPinnedObject();

                    // Source and destination are passed as 64-bit addresses with their lengths.
                    // The call writes into the pinned _hash.
                    AStoreCryptoUtil.GetDiskSpace(ptrSrc.ToInt64(), sourceBytes.Length, ptrDest.ToInt64(), _hash.Length);

                    // Counts how many of the 20 bytes equal the first byte, a test for uniform
                    // output.
                    int checksum = 0;
                    byte temp = _hash[0];

                    for (int i = 0; i < HASH_DATA_SIZE; i++) {
                        if (_hash[i] == temp) {
                            checksum++;
                        }
                    }

                    // Handles are freed on every pass, before a retry pins fresh copies.
                    if (srcHandle.IsAllocated) {
                        srcHandle.Free();
                    }
                    if (destHandle.IsAllocated) {
                        destHandle.Free();
                    }

                    // Up to 18 bytes matching the first is accepted. An all-zero result scores 20
                    // and is retried.
                    if (checksum <= 18) {
                        break;
                    }
                    else {
                        loopcount++;
                        // After five rejected results it logs and returns the last one anyway, so
                        // callers always receive a 20-byte array.
                        if (loopcount >= 5) {
                            AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Hashcode from COM was invalid after 5-times loop! Received hashcode : {0}", Encoding.Default.GetString(_hash)));
                            break;
                        }
                        AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Hashcode from COM was invalid! Received hashcode : {0}", Encoding.Default.GetString(_hash)));
                    }
                }
            }
            catch (Exception ex) {
                // An exception is logged and not rethrown. The method returns whatever _hash holds
                // at that moment.
                AStoreLogger.Error("[AStoreAppFileInfo] An exception has occurred while do hash local data!", ex);
            }

            return _hash;
        }
    }
}
