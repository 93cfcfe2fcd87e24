/*
 * Reads, writes and unpacks a tagged ".app" container: a six-byte identifier, a four-byte metadata
 * size, a run of tagged metadata records, then the payload, with a 20-byte check value placed in
 * it. ReadFromFile walks the records into the public properties and, when asked, recomputes the
 * check value over the start of the file and sets IsHacked if it differs from the stored one.
 * CreateAppFile goes the other way: it writes the current properties as records, wraps a
 * downloaded raw file with a zeroed check slot, fills that slot through GetHash and deletes the
 * raw file. ExtractOriginalFile needs the payload offset that a prior read stored in packPosition,
 * and copies the payload back out without the check bytes.
 */
using System.Text;
using System.Windows;
using System.IO;
using System.Collections;
using CalleVex.Common.Util;
using System;
using CalleVex.Common;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;


namespace CalleVex.Common.Data
{
    /// <summary>
    /// class AppFileInfo  
    /// 다운로드 받은 Application파일(.app)에 대한 정보를 가지는 클래스
    /// </summary>
    public class AppFileInfo
    {
        /// <summary>
        /// Chunk size for payload copies: 0x8000 = 32768 bytes.
        /// </summary>
        private const int DATA_READ_BLOCK = 0x8000;
        /// <summary>
        /// Number of bytes past the metadata size that are fed to GetHash, so hashing covers the
        /// header, the records and the start of the payload.
        /// </summary>
        private const int APP_DATA_RANGE_TO_HASH = 0x800;
        /// <summary>
        /// Length of the stored check value and of the placeholder written for it.
        /// </summary>
        private const int HASH_DATA_SIZE = 20;
        /// <summary>
        /// For files larger than STANDARD, the check value sits this many bytes (plus
        /// HASH_DATA_SIZE) before the end of the file rather than at the end.
        /// </summary>
        private const int HASH_POSITION_FROM_END = 0x2800;
        /// <summary>
        /// Equals the 6-byte identifier plus the 4-byte size field, so the payload offset is the
        /// metadata size plus this; twice this value is also used as the check-value length when
        /// seeking from the end.
        /// </summary>
        private const int DUMMY_SIZE = 10;
        /// <summary>
        /// Size threshold, in bytes, that picks between the two check-slot layouts in reading,
        /// creation and extraction.
        /// </summary>
        private const int STANDARD = 0x2000;
        /// <summary>
        /// Plugin instance that GetHash calls; each constructor creates one.
        /// </summary>
        AStorePluginLib.ServicePluginClass _plugin;

        /// <summary>
        /// Set only when the constructor's read finds the file, or by CreateAppFile to the new
        /// ".app" path; ExtractOriginalFile reads from it.
        /// </summary>
        public string FilePath { get; set; }              //파일위치 경로
        public string FileName { get; set; }              //파일 이름
        public long FileSize { get; set; }                //파일 크기
        /// <summary>
        /// Not read or written by this class.
        /// </summary>
        public string tempImgPath { get; set; }

        public string title { get; set; }                 //app 이름
        public string version { get; set; }               //app 버젼
        /// <summary>
        /// Stored and written as a four-byte little-endian int.
        /// </summary>
        public int LCID { get; set; }                     //default lang
        /// <summary>
        /// Stored in the file as a single byte.
        /// </summary>
        public byte ageLimit { get; set; }                //연령제한 등급
        public string sellingPrice { get; set; }          //판매가격
        public string normalPrice { get; set; }           //오리지널 가격
        public string category { get; set; }              //app 분류
        /// <summary>
        /// Stored in the file as a single byte.
        /// </summary>
        public byte rate { get; set; }                    //app 평점
        /// <summary>
        /// The four date fields are 14-character strings; CreateAppFile writes exactly 14 bytes of
        /// each, so a shorter value makes that write fail.
        /// </summary>
        public string releaseDate { get; set; }           //app 출시일
        public string orderDate { get; set; }             //app 구매일
        public string downloadDate { get; set; }          //다운로드 날짜
        public string installDate { get; set; }           //설치 날짜
        public string targetPlatform { get; set; }        //OS 시스템 정보
        public string userID { get; set; }                //user ID
        public string sellerID { get; set; }              //seller ID
        public string ShopID { get; set; }                // 구매시 전송하는 Shop ID
        public string productID { get; set; }            //product ID
        public string installURL { get; set; }            //설치 위치
        public byte installComplete { get; set; }         //설치 실행 여부
        public string installDevIMEI { get; set; }        //설치된 장치의 IMEI 정보
        /// <summary>
        /// True after a read of an "APPL12" file or after CreateAppFile has written the check
        /// value.
        /// </summary>
        public bool IsHashed { get; set; }
        /// <summary>
        /// Set only during a read with doHash when the recomputed check value differs from the
        /// stored one in any of its 20 bytes.
        /// </summary>
        public bool IsHacked { get; set; }
        /// <summary>
        /// Holds the model name strings from the MLST record; CreateAppFile iterates it as strings.
        /// </summary>
        public ArrayList supportedModels { get; set; }    //지원기종 리스트

        /// <summary>
        /// CreateAppFile uses Thumbnail.Length, so this must be set (possibly to an empty array)
        /// before creating a file.
        /// </summary>
        public byte[] Thumbnail { get; set; }             //thumbnail imaged

        /// <summary>
        /// Both are kept as text and round-tripped as UTF-8 records; nothing here parses them as
        /// numbers.
        /// </summary>
        public string RealAppSize { get; set; }           // hash추가된 app에서 원본 app 크기
        public string RealAppOffset { get; set; }         // hash추가된 app에서 원본 app offset
        public string AppID { get; set; }
        public string AppVersion { get; set; }

        /// <summary>
        /// CreateAppFile writes this value into the PACK record; reading never assigns it.
        /// </summary>
        public uint packSize { get; set; }
        /// <summary>
        /// Absolute file offset where the payload begins; set by GetMetaDataFromFile and used by
        /// ExtractOriginalFile, so it stays 0 on an instance that was never read from a file.
        /// </summary>
        private uint packPosition;

        public string reserveString1 { get; set; }
        public string reserveString2 { get; set; }
        public string reserveString3 { get; set; }


        /// <summary>
        /// 생성자. 초기화
        /// </summary>
        public AppFileInfo()
        {
            // GetHash depends on this plugin, so it is created before anything can compute a check
            // value.
            _plugin = new AStorePluginLib.ServicePluginClass();

            InitializeFields();
        }

        /// <summary>
        /// 생성자. 파일로부터 data를 읽어온다.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="doHash"></param>
        public AppFileInfo(string path, bool doHash)
        {
            _plugin = new AStorePluginLib.ServicePluginClass();

            // Defaults go in first so any record missing from the file leaves a known value
            // instead of null.
            InitializeFields();

            // 0 means an "APPL12" file, 1 a missing file, 2 or 3 a file without the "APPL12"
            // identifier.
            int result = ReadFromFile(path, doHash);
            switch (result)
            {
                case 0: // if it has meta data AND hash data
                    this.FilePath = path;
                    // An "APPL12" file still reports IsHashed even when the check failed; callers
                    // must test IsHacked separately.
                    this.IsHashed = true;
                    break;
                case 1: // if there is no app
                    // FilePath stays unset, so ExtractOriginalFile on this instance returns false.
                    this.IsHashed = false;
                    break;
                case 2: // if it has meta data, BUT, is not hashed
                case 3:
                    this.FilePath = path;
                    this.IsHashed = false;
                    break;

            }
        }

        /// <summary>
        /// 모든 Filed들을 초기화한다.
        /// </summary>
        private void InitializeFields()
        {
            title = "";
            version = "";
            LCID = 0;
            ageLimit = 0;
            sellingPrice = "";
            normalPrice = "";
            category = "";
            rate = 0;
            // Fourteen zero characters, which satisfy the fixed 14-byte date writes in
            // CreateAppFile.
            releaseDate = "00000000000000";
            orderDate = "00000000000000";
            downloadDate = "00000000000000";
            installDate = "00000000000000";
            targetPlatform = "";
            userID = "";
            sellerID = "";

            ShopID = "";
            productID = "";
            installURL = "";
            installComplete = 0;
            // Fifteen characters, the same width the old "APPL10" IMEI record uses.
            installDevIMEI = "000000000000000";

            RealAppSize = "0";
            RealAppOffset = "0";
            AppID = "xxxxxxxxxx";
            AppVersion = "1.0.0";

            supportedModels = new ArrayList();
            packSize = 0;
            reserveString1 = "";
            reserveString2 = "";
            reserveString3 = "";

            // Starts true; the constructor overwrites it from the read result.
            IsHashed = true;
            IsHacked = false;
        }

        /// <summary>
        /// app파일로부터 meta정보들을 읽는다.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="doHash"></param>
        /// <returns></returns>
        private bool GetMetaDataFromFile(string path, bool doHash)
        {
            bool hasHashData = false;
            // Stays all zero unless doHash is set on an "APPL12" file, since only then is the
            // stored value read.
            byte[] recordedHash = new byte[HASH_DATA_SIZE];

            // The stream is closed on the exception paths and after the record loop, but the reads
            // in between can throw without closing it.
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            FileSize = fs.Length;
            
            byte[] size = new byte[4];
            byte[] fileIdentifier = new byte[6];  //APPL12파일인지 검사할 때 사용, 12hash이면 APPL12, 10nohash면 APPL10

            // The first six bytes name the format; only "APPL12" carries a check value, and
            // "APPL10" changes how the IMEI record is laid out.
            fs.Read(fileIdentifier, 0, 6);
            String fileIdentifierStr = Encoding.UTF8.GetString(fileIdentifier);

            // 파일형식 체크
            if (fileIdentifierStr.Contains("APPL12"))
            {
                //do some more jobs for hashed APP(APPL12)
                hasHashData = true;
                if (doHash)
                {
                    if (fs.Length > STANDARD)
                    {
                        // Mirrors where CreateAppFile puts the check value in a large file: 20
                        // bytes before the last 0x2800 bytes.
                        fs.Seek(-HASH_POSITION_FROM_END - DUMMY_SIZE - DUMMY_SIZE, SeekOrigin.End);
                    }
                    else
                    {
                        // In a small file the check value is the last 20 bytes.
                        fs.Seek(-HASH_DATA_SIZE, SeekOrigin.End);
                    }

                    fs.Read(recordedHash, 0, recordedHash.Length);
                }
            }

            // Returns past the identifier to read the four-byte little-endian metadata size,
            // whichever branch moved the stream.
            fs.Seek(6, SeekOrigin.Begin);
            fs.Read(size, 0, 4);
            uint position = BitConverter.ToUInt32(size, 0) ;

            // The second bound makes the later Convert.ToInt32(position) + APP_DATA_RANGE_TO_HASH
            // fit in an int; for example, a size of 1000 gives a 3048-byte hash buffer.
            if (position > fs.Length || position > int.MaxValue - APP_DATA_RANGE_TO_HASH)
            {
                fs.Close();
                throw new InvalidDataException("Invalid app header size.");
            }

            // Default payload offset: 10 header bytes plus the metadata size; a PACK record
            // overrides it.
            packPosition = position + DUMMY_SIZE;

            String tag = "";
            byte[] fourBytes = new byte[4];
            byte[] metaValues;

            // Each pass reads a four-byte ASCII tag and then its body, whose layout depends on the
            // tag; most text records are a two-byte length followed by that many bytes.
            while (fs.Position < (position + DUMMY_SIZE + HASH_DATA_SIZE))
            {
                byte[] twoBytes = new byte[2];
                fs.Read(fourBytes, 0, 4);
                tag = Encoding.UTF8.GetString(fourBytes);

                switch (tag)
                {
                    case "TITL":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 titlelen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[titlelen];
                        fs.Read(metaValues, 0, titlelen);

                        // Titles, categories, IDs, platform and URL are UTF-16 (Encoding.Unicode),
                        // while version, prices, dates and the size and offset strings are UTF-8,
                        // matching what CreateAppFile writes.
                        title = Encoding.Unicode.GetString(metaValues, 0, titlelen);

                        break;
                    case "VERS":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 verslen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[verslen];
                        fs.Read(metaValues, 0, verslen);

                        version = Encoding.UTF8.GetString(metaValues, 0, verslen);

                        break;
                    case "LCID":
                        // LCID, AGEL, RATE, ICPL and the date records have no length prefix; their
                        // widths are fixed at 4, 1, 1, 1 and 14 bytes.
                        metaValues = new Byte[4];
                        fs.Read(metaValues, 0, 4);
                        LCID = BitConverter.ToInt32(metaValues, 0);
                        break;
                    case "AGEL":
                        metaValues = new Byte[1];
                        fs.Read(metaValues, 0, 1);
                        ageLimit = metaValues[0];
                        break;
                    case "SPRC":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 sprclen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[sprclen];
                        fs.Read(metaValues, 0, sprclen);

                        sellingPrice = Encoding.UTF8.GetString(metaValues, 0, sprclen);
                        break;
                    case "NPRC":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 nprclen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[nprclen];
                        fs.Read(metaValues, 0, nprclen);

                        normalPrice = Encoding.UTF8.GetString(metaValues, 0, nprclen);
                        break;
                    case "CTGR":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 ctgrlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[ctgrlen];
                        fs.Read(metaValues, 0, ctgrlen);

                        category = Encoding.Unicode.GetString(metaValues, 0, ctgrlen);
                        break;
                    case "RATE":
                        metaValues = new Byte[1];
                        fs.Read(metaValues, 0, 1);
                        rate = metaValues[0];
                        break;
                    case "RDAT":
                        metaValues = new Byte[14];
                        fs.Read(metaValues, 0, 14);

                        releaseDate = Encoding.UTF8.GetString(metaValues, 0, 14);
                        break;
                    case "ODAT":
                        metaValues = new Byte[14];
                        fs.Read(metaValues, 0, 14);

                        orderDate = Encoding.UTF8.GetString(metaValues, 0, 14);
                        break;
                    case "DDAT":
                        metaValues = new Byte[14];
                        fs.Read(metaValues, 0, 14);

                        downloadDate = Encoding.UTF8.GetString(metaValues, 0, 14);
                        break;
                    case "IDAT":
                        metaValues = new Byte[14];
                        fs.Read(metaValues, 0, 14);

                        installDate = Encoding.UTF8.GetString(metaValues, 0, 14);
                        break;
                    case "PLFM":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 plfmlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[plfmlen];
                        fs.Read(metaValues, 0, plfmlen);

                        targetPlatform = Encoding.Unicode.GetString(metaValues, 0, plfmlen);
                        break;
                    case "PDID":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 pdidlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[pdidlen];
                        fs.Read(metaValues, 0, pdidlen);

                        productID = Encoding.Unicode.GetString(metaValues, 0, pdidlen);
                        break;
                    case "USID":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 usidlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[usidlen];
                        fs.Read(metaValues, 0, usidlen);

                        userID = Encoding.Unicode.GetString(metaValues, 0, usidlen);
                        break;
                    case "SLID":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 slidlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[slidlen];
                        fs.Read(metaValues, 0, slidlen);

                        sellerID = Encoding.Unicode.GetString(metaValues, 0, slidlen);
                        break;
                    case "SPID":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 spidlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[spidlen];
                        fs.Read(metaValues, 0, spidlen);

                        ShopID = Encoding.Unicode.GetString(metaValues, 0, spidlen);
                        break;
                    case "IURL":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 iurllen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[iurllen];
                        fs.Read(metaValues, 0, iurllen);

                        installURL = Encoding.Unicode.GetString(metaValues, 0, iurllen);
                        break;
                    case "ICPL":
                        metaValues = new Byte[1];
                        fs.Read(metaValues, 0, 1);
                        installComplete = metaValues[0];
                        break;
                    case "IMEI":
                        // The older format stores a fixed 15-byte UTF-8 IMEI; any other identifier
                        // uses a length-prefixed UTF-16 value.
                        if (fileIdentifierStr.Equals("APPL10"))
                        {
                            byte[] ver10_imei = new byte[15];
                            fs.Read(ver10_imei, 0, 15);
                            installDevIMEI = Encoding.UTF8.GetString(ver10_imei, 0, 15);
                        }
                        else
                        {
                            fs.Read(twoBytes, 0, 2);
                            UInt16 imeilen = BitConverter.ToUInt16(twoBytes, 0);
                            metaValues = new Byte[imeilen];
                            fs.Read(metaValues, 0, imeilen);

                            installDevIMEI = Encoding.Unicode.GetString(metaValues, 0, imeilen);
                        }
                        break;
                    case "MLST":
                        fs.Read(twoBytes, 0, 2);
                        // The MLST length counts the bytes of all nested model records, not the
                        // number of models.
                        UInt16 mlstlen = BitConverter.ToUInt16(twoBytes, 0);
                        int tagcnt = 0;
                        byte[] modelLength = new byte[2];
                        UInt16 ModelLen; ;

                        while (tagcnt < mlstlen)
                        {
                            // Skips each nested record's four-byte tag (written as "MODL") without
                            // checking it.
                            fs.Seek(4, SeekOrigin.Current);
                            fs.Read(modelLength, 0, 2);
                            ModelLen = BitConverter.ToUInt16(modelLength, 0);
                            byte[] modelName = new Byte[ModelLen];
                            fs.Read(modelName, 0, ModelLen);

                            supportedModels.Add(Encoding.Unicode.GetString(modelName, 0, ModelLen));

                            // Each nested record takes 4 tag + 2 length + name bytes; for names
                            // "A" and "BC" in UTF-16 that is 8 + 10 = 18, which ends the loop when
                            // mlstlen is 18.
                            tagcnt += 6 + ModelLen;
                        }
                        break;
                    case "THNL":
                        byte[] thumbnailsize = new byte[4];
                        fs.Read(thumbnailsize, 0, 4);
                        UInt32 ThumbnailSize = BitConverter.ToUInt32(thumbnailsize, 0);
                        // Rejects a thumbnail size larger than the bytes left in the file before
                        // allocating the array.
                        if (ThumbnailSize > fs.Length - fs.Position)
                        {
                            fs.Close();
                            throw new InvalidDataException("Invalid thumbnail size.");
                        }
                        Thumbnail = new byte[ThumbnailSize];
                        fs.Read(Thumbnail, 0, (int)ThumbnailSize);
                        break;
                    case "RASZ":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 raszlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[raszlen];
                        fs.Read(metaValues, 0, raszlen);

                        RealAppSize = Encoding.UTF8.GetString(metaValues, 0, raszlen);
                        break;
                    case "RAOF":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 raoflen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[raoflen];
                        fs.Read(metaValues, 0, raoflen);
                        RealAppOffset = Encoding.UTF8.GetString(metaValues, 0, raoflen);
                        break;
                    case "APID":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 apidlen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[apidlen];
                        fs.Read(metaValues, 0, apidlen);
                        AppID = Encoding.Unicode.GetString(metaValues, 0, apidlen);
                        break;
                    case "APVS":
                        fs.Read(twoBytes, 0, 2);
                        UInt16 apvslen = BitConverter.ToUInt16(twoBytes, 0);
                        metaValues = new Byte[apvslen];
                        fs.Read(metaValues, 0, apvslen);
                        AppVersion = Encoding.UTF8.GetString(metaValues, 0, apvslen);
                        break;
                    case "PACK":
                        byte[] packsize = new byte[4];
                        // The four-byte size in the PACK record is read past but not used; the
                        // payload is taken to start right after it.
                        fs.Read(packsize, 0, packsize.Length);
                        packPosition = Convert.ToUInt32(fs.Position);
                        break;
                    default:
                        // An unknown tag is skipped together with one more byte, five bytes in
                        // all.
                        fs.Seek(1, SeekOrigin.Current);
                        break;

                }
            }

            fs.Close();


            if (doHash)
            {
                if (hasHashData)
                {
                    // Safe conversion because the header check above capped position below
                    // int.MaxValue - APP_DATA_RANGE_TO_HASH.
                    int packsizeForHash = Convert.ToInt32(position);

                    // Hashes the first metadata-size + 0x800 bytes from the start of the file, the
                    // same range CreateAppFile hashed when it wrote the file.
                    byte[] header = new byte[packsizeForHash + APP_DATA_RANGE_TO_HASH];
                    byte[] getHash = new byte[HASH_DATA_SIZE];

                    FileStream fs2 = new FileStream(path, FileMode.Open, FileAccess.Read);

                    fs2.Seek(0, SeekOrigin.Begin);
                    fs2.Read(header, 0, packsizeForHash + APP_DATA_RANGE_TO_HASH);

                    fs2.Close();

                    getHash = GetHash(header);
                    // A single differing byte marks the file as altered.
                    for (int i = 0; i < HASH_DATA_SIZE; i++)
                    {
                        if (recordedHash[i] != getHash[i])
                        {
                            IsHacked = true;
                            break;
                        }
                    }
                }
            }

            // Reports whether the "APPL12" identifier was found, not whether the check passed.
            return hasHashData;
        }

        /// <summary>
        /// 파일로부터 data를 읽어온다.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="doHash"></param>
        /// <returns></returns>
        public int ReadFromFile(string path, bool doHash)
        {
            if (File.Exists(path))
            {
                // The non-"APPL12" branch splits on IsHacked, which this call only sets for
                // "APPL12" files, so it reflects any earlier value on this instance.
                if (GetMetaDataFromFile(path, doHash))
                    return 0;
                else
                    if (!IsHacked)
                        return 2;
                    else
                        return 3;
            }
            else
                return 1;

        }

        /// <summary>
        /// 다운로드 받은 파일을 이용하여 App파일을 생성한다.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool CreateAppFile(string filename)
        {
            // The raw downloaded file sits in the download folder under the given name; the ".app"
            // file is created beside it.
            string rawPath = RegistryManager.GetDownloadAppFolderPath() + "\\" + filename;

            FileName = filename;
            string newAppPath =  rawPath + ".app";
            
            // 패스 길이 체크 해서 260 byte 이상이면 260 byte에 맞게 강제로 자르자.
            if (newAppPath.Length > 243)
            {
                // Keeps 243 characters and then appends ".app", giving a 247-character path.
                newAppPath = newAppPath.Substring(0, 243) + ".app";
            }

            FilePath = newAppPath;

            // FileMode.Create overwrites an existing ".app" file of the same name.
            FileStream newFile = new FileStream(newAppPath, FileMode.Create, FileAccess.Write);
            FileStream oldFile = new FileStream(rawPath, FileMode.Open, FileAccess.Read);

            // Must equal the byte count of all records written below, because it is stored as the
            // header size and used as the payload offset and hash range when reading; each
            // length-prefixed record adds 4 tag + 2 length + its encoded bytes, so a title "Hi" (4
            // UTF-16 bytes) adds 10.
            uint newPackSize = 0;

            newPackSize += (uint)(Encoding.Unicode.GetBytes(title).Length + 6);
            newPackSize += (uint)(Encoding.UTF8.GetBytes(version).Length + 6);
            newPackSize += 8;                       //LCID(4) + int(4) 
            newPackSize += 5;                       //AGEL(4) + byte(1) 
            newPackSize += (uint)(Encoding.UTF8.GetBytes(sellingPrice).Length + 6);
            // Filled in before it is counted, so the size and the NPRC record agree.
            if (String.IsNullOrEmpty(normalPrice))
                normalPrice = sellingPrice;
            newPackSize += (uint)(Encoding.UTF8.GetBytes(normalPrice).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(category).Length + 6);
            newPackSize += 5;                       //RATE(4) + byte(1) 
            newPackSize += 18;                      //RDAT(4) + string(14) 
            newPackSize += 18;                      //ODAT(4) + string(14)
            newPackSize += 18;                      //DDAT(4) + string(14)
            newPackSize += 18;                      //IDAT(4) + string(14)
            newPackSize += (uint)(Encoding.Unicode.GetBytes(targetPlatform).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(productID).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(userID).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(sellerID).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(ShopID).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(installURL).Length + 6);
            newPackSize += 5;                       //ICPL(4) + byte(1)
            newPackSize += (uint)(Encoding.Unicode.GetBytes(installDevIMEI).Length + 6);

            newPackSize += 6;                       //MLST(4) + MLSTSIZE(2)
            ushort mlstLength = 0;
            // Each model counts as a 6-byte nested header plus its UTF-16 name; the ushort total
            // wraps past 65535.
            foreach (string m in supportedModels)
            {
                mlstLength += (ushort)(Encoding.Unicode.GetBytes(m).Length + 6);
            }
            
            // Throws here if Thumbnail was never set.
            newPackSize += (uint)(Thumbnail.Length + 8);// 4 for header, 4 for length

            newPackSize += (uint)(Encoding.UTF8.GetBytes(RealAppSize).Length + 6);
            newPackSize += (uint)(Encoding.UTF8.GetBytes(RealAppOffset).Length + 6);
            newPackSize += (uint)(Encoding.Unicode.GetBytes(AppID).Length + 6);
            newPackSize += (uint)(Encoding.UTF8.GetBytes(AppVersion).Length + 6);
            newPackSize += mlstLength;

            newPackSize += 8; //4 for PACK, 4 for size

            // Always writes the "APPL12" identifier, so the result is read back as a file with a
            // check value.
            newFile.Write(Encoding.UTF8.GetBytes("APPL12"), 0, 6);
            newFile.Write(BitConverter.GetBytes(newPackSize), 0, 4);


            byte[] tempInfo = Encoding.Unicode.GetBytes(title);
            newFile.Write(Encoding.UTF8.GetBytes("TITL"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.UTF8.GetBytes(version);
            newFile.Write(Encoding.UTF8.GetBytes("VERS"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            newFile.Write(Encoding.UTF8.GetBytes("LCID"), 0, 4);
            newFile.Write(BitConverter.GetBytes(LCID), 0, 4);

            newFile.Write(Encoding.UTF8.GetBytes("AGEL"), 0, 4);
            // Only the first byte of the two-byte value goes out, which on a little-endian machine
            // is the byte value itself.
            newFile.Write(BitConverter.GetBytes((short)ageLimit), 0, 1);


            if (sellingPrice == null) { sellingPrice = ""; }
            tempInfo = Encoding.UTF8.GetBytes(sellingPrice);
            newFile.Write(Encoding.UTF8.GetBytes("SPRC"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            if (normalPrice == null) { normalPrice = ""; }
            tempInfo = Encoding.UTF8.GetBytes(normalPrice);
            newFile.Write(Encoding.UTF8.GetBytes("NPRC"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(category);
            newFile.Write(Encoding.UTF8.GetBytes("CTGR"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            newFile.Write(Encoding.UTF8.GetBytes("RATE"), 0, 4);
            newFile.Write(BitConverter.GetBytes((short)rate), 0, 1);

            newFile.Write(Encoding.UTF8.GetBytes("RDAT"), 0, 4);
            // Exactly 14 bytes per date; the reader expects that fixed width.
            newFile.Write(Encoding.UTF8.GetBytes(releaseDate), 0, 14);

            newFile.Write(Encoding.UTF8.GetBytes("ODAT"), 0, 4);
            newFile.Write(Encoding.UTF8.GetBytes(orderDate), 0, 14);

            newFile.Write(Encoding.UTF8.GetBytes("DDAT"), 0, 4);
            newFile.Write(Encoding.UTF8.GetBytes(downloadDate), 0, 14);

            newFile.Write(Encoding.UTF8.GetBytes("IDAT"), 0, 4);
            newFile.Write(Encoding.UTF8.GetBytes(installDate), 0, 14);


            tempInfo = Encoding.Unicode.GetBytes(targetPlatform);
            newFile.Write(Encoding.UTF8.GetBytes("PLFM"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(productID);
            newFile.Write(Encoding.UTF8.GetBytes("PDID"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(userID);
            newFile.Write(Encoding.UTF8.GetBytes("USID"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(sellerID);
            newFile.Write(Encoding.UTF8.GetBytes("SLID"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(ShopID);
            newFile.Write(Encoding.UTF8.GetBytes("SPID"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(installURL);
            newFile.Write(Encoding.UTF8.GetBytes("IURL"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = new Byte[1];
            tempInfo[0] = installComplete;
            newFile.Write(Encoding.UTF8.GetBytes("ICPL"), 0, 4);
            newFile.Write(tempInfo, 0, 1);

            tempInfo = Encoding.Unicode.GetBytes(installDevIMEI);
            newFile.Write(Encoding.UTF8.GetBytes("IMEI"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            newFile.Write(Encoding.UTF8.GetBytes("MLST"), 0, 4);            
            // The section length written here is the summed record bytes computed earlier, which
            // the reader uses to stop its MLST loop.
            newFile.Write(BitConverter.GetBytes(mlstLength), 0, 2);
            
            foreach(string m in supportedModels)
            {
                tempInfo = Encoding.Unicode.GetBytes(m);
                newFile.Write(Encoding.UTF8.GetBytes("MODL"), 0, 4);
                newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
                newFile.Write(tempInfo, 0, tempInfo.Length);        
            }
            newFile.Write(Encoding.UTF8.GetBytes("THNL"), 0, 4);
            newFile.Write(BitConverter.GetBytes((UInt32)Thumbnail.Length), 0, 4);
            newFile.Write(Thumbnail, 0, Thumbnail.Length);

            tempInfo = Encoding.UTF8.GetBytes(RealAppSize);
            newFile.Write(Encoding.UTF8.GetBytes("RASZ"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.UTF8.GetBytes(RealAppOffset);
            newFile.Write(Encoding.UTF8.GetBytes("RAOF"), 0, 4);
                      
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.Unicode.GetBytes(AppID);
            newFile.Write(Encoding.UTF8.GetBytes("APID"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            tempInfo = Encoding.UTF8.GetBytes(AppVersion);
            newFile.Write(Encoding.UTF8.GetBytes("APVS"), 0, 4);
            newFile.Write(BitConverter.GetBytes((ushort)tempInfo.Length), 0, 2);
            newFile.Write(tempInfo, 0, tempInfo.Length);

            newFile.Write(Encoding.UTF8.GetBytes("PACK"), 0, 4);
            // Writes the packSize property, which reading never sets; the reader skips these four
            // bytes and starts the payload right after them.
            newFile.Write(BitConverter.GetBytes(packSize), 0, 4);

            byte[] bytesBuff = new byte[DATA_READ_BLOCK];
            byte[] oneByteBuff = new byte[1];

            int readLength = 0;

            // Large files get the 20-byte placeholder inserted 0x2800 bytes before the end of the
            // payload; small files get it appended.
            if (oldFile.Length > STANDARD)
            {
                // Copies whole blocks while a full block still fits before the insert point; for a
                // 65536-byte payload the first 32768-byte block ends past 22528, so the loop stops
                // there.
                while (oldFile.Position < oldFile.Length - HASH_POSITION_FROM_END - DATA_READ_BLOCK)
                {
                    readLength = oldFile.Read(bytesBuff, 0, DATA_READ_BLOCK);
                    newFile.Write(bytesBuff, 0, readLength);
                }
                // Finishes up to the exact insert point one byte at a time, in the example from
                // 32768 to 55296.
                while (oldFile.Position < (oldFile.Length - HASH_POSITION_FROM_END))
                {
                    readLength = oldFile.Read(oneByteBuff, 0, 1);
                    newFile.Write(oneByteBuff, 0, readLength);
                }
                // Zero bytes reserve the slot that is overwritten with the check value below.
                newFile.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);

                // Copies the remaining 0x2800 bytes after the slot.
                while (oldFile.Position < oldFile.Length)
                {
                    readLength = oldFile.Read(bytesBuff, 0, DATA_READ_BLOCK);
                    newFile.Write(bytesBuff, 0, readLength);
                }
            }
            else
            {
                while (oldFile.Position < oldFile.Length)
                {
                    readLength = oldFile.Read(bytesBuff, 0, DATA_READ_BLOCK);
                    newFile.Write(bytesBuff, 0, readLength);
                }
                // Small payloads end with the 20-byte placeholder.
                newFile.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);
            }

            oldFile.Close();
            newFile.Close();

            // The hash range must be computed after the file is closed and reopened so it covers
            // the bytes actually on disk.
            int packsizeForHash2 = Convert.ToInt32(newPackSize);

            byte[] header2 = new byte[packsizeForHash2 + APP_DATA_RANGE_TO_HASH];
            byte[] getHash2 = new byte[HASH_DATA_SIZE];

            FileStream fs2 = new FileStream(newAppPath, FileMode.Open, FileAccess.ReadWrite);

            fs2.Seek(0, SeekOrigin.Begin);
            fs2.Read(header2, 0, packsizeForHash2 + APP_DATA_RANGE_TO_HASH);

            getHash2 = GetHash(header2);

            if (fs2.Length > STANDARD)
            {
                // Lands on the placeholder: 0x2800 + 20 bytes before the end, the same offset the
                // reader seeks to.
                fs2.Seek(-HASH_POSITION_FROM_END - DUMMY_SIZE - DUMMY_SIZE, SeekOrigin.End);
            }
            else
            {
                // Small files get the check value appended after the placeholder, so they end in
                // 20 zero bytes and then the check value; the reader takes the last 20 bytes.
                fs2.Seek(0, SeekOrigin.End);
            }

            fs2.Write(getHash2, 0, getHash2.Length);
            fs2.Close();

            IsHashed = true;

            // The raw download is removed only after the ".app" file is complete; an exception
            // earlier leaves both files.
            File.Delete(rawPath);

            return true;

        }

        /// <summary>
        /// Counts rows in the app table whose Title, cut at the first '(', equals the given title
        /// cut the same way; a title with no '(' compares whole.
        /// </summary>
        private int CountSameProduct(string title, string userID)
        {
            int same = 0;
            char[] delimiter = new char[] {'('};

            string tprefix = title.Split(delimiter)[0];

            DataTable appTable = DBManager.Instance.GetTable(DBManager._tableEnum.TableApp);
            foreach (DataRow appRow in appTable.Rows)
            {
                if (appRow["Title"].ToString().Split(delimiter)[0] == tprefix)
                    same += 1;
            }

            return same;
        }

        /// <summary>
        /// Needs FilePath and packPosition from a prior read of this file; returns false only when
        /// FilePath does not exist.
        /// </summary>
        public bool ExtractOriginalFile(string targetPath)
        {
            if (!File.Exists(FilePath))
            {
                return false;
            }

            FileStream oldFile = new FileStream(FilePath, FileMode.Open, FileAccess.Read);

            bool busy = true;
            int chance = 0;

            FileStream newFile = null;
            // Retries opening the target up to 100 times, 300 ms apart, which waits about 30
            // seconds in all for a file held by another process.
            while (busy && chance++ < 100)
            {
                try
                {
                    newFile = new FileStream(targetPath, FileMode.Create, FileAccess.Write);
                    busy = false;
                }
                catch
                {
                    busy = true;
                    Thread.Sleep(300);
                }
            }

            // Starts at the payload, skipping the 6-byte identifier, the 4-byte size and all
            // metadata records.
            oldFile.Seek(packPosition, SeekOrigin.Begin);

            byte[] bytesBuff = new byte[DATA_READ_BLOCK];
            byte[] oneByteBuff = new byte[1];
            int readLength = 0;
            if (oldFile.Length > STANDARD)
            {
                // Copies blocks and then single bytes up to the check value, which sits 0x2800 +
                // 20 bytes before the end.
                while (oldFile.Position < oldFile.Length - HASH_POSITION_FROM_END - HASH_DATA_SIZE - DATA_READ_BLOCK)
                {
                    readLength = oldFile.Read(bytesBuff, 0, DATA_READ_BLOCK);
                    newFile.Write(bytesBuff, 0, readLength);
                }
                while (oldFile.Position < (oldFile.Length - HASH_POSITION_FROM_END - HASH_DATA_SIZE))
                {
                    readLength = oldFile.Read(oneByteBuff, 0, 1);
                    newFile.Write(oneByteBuff, 0, readLength);
                }
                // Reads past the 20 check-value bytes without writing them.
                oldFile.Read(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);

                while (oldFile.Position < oldFile.Length)
                {
                    readLength = oldFile.Read(bytesBuff, 0, DATA_READ_BLOCK);
                    newFile.Write(bytesBuff, 0, readLength);
                }
            }
            else
            {
                // A small file ends with the 20-byte placeholder and the 20-byte check value, so
                // the copy stops 40 bytes before the end.
                while (oldFile.Position < oldFile.Length - HASH_DATA_SIZE - HASH_DATA_SIZE)
                {
                    // Math.Min shortens the last read so it stops exactly at that limit.
                    readLength = oldFile.Read(bytesBuff, 0, (int)Math.Min(DATA_READ_BLOCK, oldFile.Length - HASH_DATA_SIZE - HASH_DATA_SIZE - oldFile.Position));
                    newFile.Write(bytesBuff, 0, readLength);
                }
            }

            oldFile.Close();
            newFile.Close();
            return true;
        }

        /// <summary>
        /// Passes a buffer built from the given bytes to the plugin's GetDiskSpace and returns the
        /// 20 bytes it writes into hdd_buffer; the same input must give the same output for a
        /// file's check to pass on read.
        /// </summary>
        public byte[] GetHash(byte[] header)
        {
            byte[] hdd_buffer = new byte[HASH_DATA_SIZE];
            byte[] hdd_serial = Encoding.ASCII.GetBytes(HardDriveInfo.GetHDDSerialNo());
            // The buffer is the header length plus the byte length of the drive serial string
            // returned by HardDriveInfo.GetHDDSerialNo.
            byte[] header_copy = new byte[header.Length + hdd_serial.Length];

            byte[] twenNines = new byte[] {
                            9, 9, 9, 9, 9,
                            9, 9, 9, 9, 9,
                            9, 9, 9, 9, 9,
                            9, 9, 9, 9, 9 };

            byte[] zeroHash = new byte[HASH_DATA_SIZE];
            int tryCount = 0;

            header_copy.CopyTo(header_copy, 0);
            // The header goes in after a prefix as long as the serial's bytes.
            header.CopyTo(header_copy, hdd_serial.Length);

            IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(header_copy, 0);
            IntPtr pHash = Marshal.UnsafeAddrOfPinnedArrayElement(hdd_buffer, 0);

            // Calls again while the output matches either of the two fixed patterns above, making
            // six calls at most: tryCount reaches 5 on the fifth repeat and the sixth result is
            // returned whatever it is.
            while (true)
            {
                // The plugin receives raw addresses and lengths of the two arrays and writes its
                // result into hdd_buffer.
                _plugin.GetDiskSpace(pData.ToInt64(), header_copy.Length, pHash.ToInt64(), hdd_buffer.Length);

                if (hdd_buffer.SequenceEqual(twenNines) || hdd_buffer.SequenceEqual(zeroHash))
                {
                    if (tryCount == 5)
                    {
                        break;
                    }

                    tryCount++;
                }
                else
                {
                    break;
                }
            }
           
            return hdd_buffer;
        }
    }
}
