/*
 * Packs a downloaded application file into a tagged container and reads such containers back.
 * CreateAppFile writes a 10-byte prefix ("APPL" plus a two-digit format number and a 32-bit
 * metadata length), then a run of tag/length/value entries with some fields encrypted, then the
 * original bytes with a reserved 20-byte zeroed slot. It then hashes the first part of the file
 * through GetHash and writes the result into that slot. The path constructor runs ReadFromFile,
 * which parses the entries back into the properties, recomputes and compares the hash, and
 * decrypts the encrypted fields for format 14. ExtractOriginalFile uses the payload offset found
 * by that read to copy the original bytes back out, skipping the slot.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;


namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// Container layout: bytes 0–5 hold the format tag, bytes 6–9 the metadata byte count M (which
    /// excludes these 10 bytes), the entries follow, and the payload starts at M + 10. A variable
    /// entry is a 4-byte ASCII tag, a 16-bit length from BitConverter, and the data. Fixed entries
    /// (LCID, AGEL, RATE, the four dates, ICPL) have no length field, and THNL uses a 32-bit
    /// length.
    /// </summary>
    public class AStoreAppFileInfo : AStoreModelBase
    {
        /// <summary>
        /// Chunk size for payload copies. The bulk loops stop while at least one full chunk of room
        /// remains before the hash slot, so no single chunk read crosses it.
        /// </summary>
        private const int DATA_READ_BLOCK = 32768; //32 << 10
        private const int APP_DATA_RANGE_TO_HASH = 2048;
        /// <summary>
        /// Length of the reserved slot and of the value GetHash returns.
        /// </summary>
        private const int HASH_DATA_SIZE = 20;

        /// <summary>
        /// For payloads over STANDARD bytes, the hash slot sits this many bytes before the end of
        /// the original data, so the last 10240 original bytes follow it.
        /// </summary>
        private const int HASH_POSITION_FROM_END = 10240; //10 << 10
        private const int DUMMY_SIZE = 10;
        /// <summary>
        /// Threshold on the original payload length. Above it the slot goes near the end; at or
        /// below it the slot is appended after the whole payload.
        /// </summary>
        private const int STANDARD = 8192; // 8 << 10
        
        /// <summary>
        /// Absolute offset where the original payload begins, equal to M + 10. Only
        /// GetMetaDataFromFile sets it, and ExtractOriginalFile seeks here, so on an instance that
        /// never read a file it stays 0.
        /// </summary>
        private uint packPosition;        
        /// <summary>
        /// Format number parsed from the two digits after "APPL". It selects the IMEI layout,
        /// whether a hash is expected (12 and up) and whether fields are decrypted (above 13).
        /// </summary>
        private int localDataVer;

        #region properties
        public string title { get; set; }

        public string version { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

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
        /// Holds strings. Each one becomes a MODL entry inside the MLST entry, and reading appends
        /// to this list rather than replacing it.
        /// </summary>
        public ArrayList supportedModels { get; set; }

        /// <summary>
        /// Must be non-null before CreateAppFile, which takes its length. It is stored with a
        /// 32-bit length, unlike the 16-bit lengths of the other entries.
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

        public bool IsHashed { get; set; }

        /// <summary>
        /// Set to true by GetMetaDataFromFile when the stored hash differs from the recomputed one.
        /// Only InitializeFields sets it back to false.
        /// </summary>
        public bool IsHacked { get; set; }

        /// <summary>
        /// Written as the PACK value. Reading skips the stored value, so this property is not
        /// restored from a file.
        /// </summary>
        public uint packSize { get; set; }

        public string reserveString1 { get; set; }

        public string reserveString2 { get; set; }

        public string reserveString3 { get; set; }

        public int LocalDataVer
        {
            get
            {
                return localDataVer;
            }
        }

        public string PlatformVer  { get; set; }

        #endregion

        /// <summary>
        /// Returns 0 when GetMetaDataFromFile returns true, 1 when the path does not exist, and
        /// otherwise 2 or 3 depending on IsHacked. GetMetaDataFromFile returns true for any format
        /// of 12 or above once the file opens, so a hash mismatch appears in IsHacked while the
        /// result can still be 0. Formats below 12 give 2.
        /// </summary>
        public int ReadFromFile(string path, bool doHash)
        {
            if (File.Exists(path))
            {
                if (GetMetaDataFromFile(path, doHash) == true)
                {
                    return 0;
                }
                else
                {
                    if (this.IsHacked == false)
                    {
                        return 2; //data file error
                    }
                    else
                    {
                        return 3; //signature fail
                    }
                }
            }
            else
            {
                return 1; //file not exist
            }
        }

        /// <summary>
        /// Reads filename from the configured download folder and writes the container to the same
        /// folder as downloadDate + productID + ".app". It then stamps the hash and deletes the
        /// source. Returns false on any open or write failure. Title, category, targetPlatform,
        /// sellerID, installURL, RealAppSize, RealAppOffset, Thumbnail and the dates must be
        /// non-null, and each date needs at least 14 UTF-8 bytes because exactly 14 are written.
        /// </summary>
        public bool CreateAppFile(string filename)
        {
            // Becomes the metadata byte count stored at bytes 6–9 and, later, the length of the
            // hashed header. It counts every entry after the 10-byte prefix.
            uint writingPosition = 0;
            // File offset of the zeroed 20-byte slot, recorded while copying so the hash can be
            // written back there.
            long hashPosition = 0;
            // Sum over models of text bytes + 6 (tag and length), stored as the MLST length. Being
            // 16-bit, it wraps if the model entries exceed 65535 bytes.
            ushort mlstLen = 0;
            byte[] buffer;

            string encShopID;
            string encVersion;
            string encAppVersion;
            string encAppID;
            string encProductID;
            string encInstallDevIMEI;
            string encEMailID;
            string encPlatformVer;


            //원본 defaultDownloadPath에서 읽기
            string sourceFileName = filename;

            // The separator is a hard-coded backslash appended to the configured folder.
            string defaultDownloadPath = Kies.Plugin.AStore.Properties.Settings.Default.DefaultAppDownloadFolder + "\\" + sourceFileName;

            //생성될 App File을 DefaultPath에 저장
            FileName = downloadDate + productID;
   
            // These eight values are written encrypted, and GetMetaDataFromFile decrypts the same
            // eight for formats above 13. Adding a field to one list means adding it to the other.
            encShopID = AStoreCryptoUtil.Encrypt(this.ShopID);
            encVersion = AStoreCryptoUtil.Encrypt(this.version);
            encAppVersion = AStoreCryptoUtil.Encrypt(this.AppVersion);
            encAppID = AStoreCryptoUtil.Encrypt(this.AppID);
            encProductID = AStoreCryptoUtil.Encrypt(this.productID);
            encInstallDevIMEI = AStoreCryptoUtil.Encrypt(installDevIMEI);
            encEMailID = AStoreCryptoUtil.Encrypt(this.EMailID);
            encPlatformVer = AStoreCryptoUtil.Encrypt(this.PlatformVer);

            // The file name uses downloadDate and productID in plain form, even though productID
            // is stored encrypted in the body.
            string generatedAppFilePath = Kies.Plugin.AStore.Properties.Settings.Default.DefaultAppDownloadFolder + "\\" + FileName + ".app";

            //260 길이 제한수정
            if (generatedAppFilePath.Length > 243)//.app가 포함되면
            {
                // Example: a 250-character path keeps its first 243 characters and gets ".app",
                // giving 247.
                generatedAppFilePath = generatedAppFilePath.Substring(0,243) + ".app";
            }            
            // FilePath is set before any I/O, so it names the intended file even when creation
            // later fails.
            FilePath = generatedAppFilePath;

            FileStream newAppFileStream = null;
            FileStream originalFileStream = null;

            try
            {
                // FileMode.Create truncates an existing file of the same name.
                newAppFileStream = new FileStream(generatedAppFilePath, FileMode.Create, FileAccess.Write);
            }
            catch (System.Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", generatedAppFilePath), e);
                return false;
            }

            try
            {
                originalFileStream = new FileStream(defaultDownloadPath, FileMode.Open, FileAccess.Read);
            }
            catch (System.Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", defaultDownloadPath), e);

                // Closes the already-created output so its handle is released. The empty file
                // stays on disk.
                if (newAppFileStream != null)
                {
                    newAppFileStream.Close();
                }

                return false;
            }

            try
            {
                //MetaData Header
                writingPosition += (uint)(Encoding.Unicode.GetBytes(this.title).Length + 6);
                // Each variable entry costs its encoded byte count plus 6 (a 4-byte tag and a
                // 2-byte length). The encoding counted here must match the one used when that
                // entry is written. For example, a 5-character UTF-16 title adds 10 + 6 = 16.
                writingPosition += (uint)(Encoding.UTF8.GetBytes(encVersion).Length  + 6);
                // LCID is a tag plus 4 data bytes. The next line is AGEL: a tag plus 1 data byte.
                writingPosition += 4 + 4;
                writingPosition += 1 + 4;
                writingPosition += (uint)(Encoding.UTF8.GetBytes(this.sellingPrice).Length + 6);
                // normalPrice falls back to sellingPrice here, before its size is counted, so the
                // counted size and the NPRC entry written later agree.
                if (string.IsNullOrEmpty(this.normalPrice) == true)
                {
                    normalPrice = sellingPrice;
                }
                writingPosition += (uint)(Encoding.UTF8.GetBytes(this.normalPrice).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(this.category).Length + 6);
                writingPosition += 1 + 4;
                // Each date entry is exactly 14 data bytes plus the tag, with no length field.
                writingPosition += 14 + 4;
                writingPosition += 14 + 4;
                writingPosition += 14 + 4;
                writingPosition += 14 + 4;
                writingPosition += (uint)(Encoding.Unicode.GetBytes(this.targetPlatform).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(encProductID).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(encEMailID ).Length+ 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(this.sellerID).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(encShopID).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(this.installURL).Length + 6);
                writingPosition += 1 + 4;
                writingPosition += (uint)(Encoding.Unicode.GetBytes(encInstallDevIMEI).Length + 6);
                // Counts only the MLST entry's own tag and length. Its contents are added through
                // mlstLen below.
                writingPosition += 2 + 4;

                mlstLen = 0;
                foreach (string model in this.supportedModels)
                {
                    mlstLen += (ushort)(Encoding.Unicode.GetBytes(model).Length + 6);
                }


                // Thumbnail costs its length plus 8: the tag and a 32-bit length.
                writingPosition += (uint)(this.Thumbnail.Length + 8);
                writingPosition += (uint)(Encoding.UTF8.GetBytes(this.RealAppSize).Length + 6);
                writingPosition += (uint)(Encoding.UTF8.GetBytes(this.RealAppOffset).Length + 6);
                writingPosition += (uint)(Encoding.Unicode.GetBytes(encAppID).Length + 6);
                writingPosition += (uint)(Encoding.UTF8.GetBytes(encAppVersion).Length + 6);
                writingPosition += (uint)(Encoding.UTF8.GetBytes(encPlatformVer).Length + 6);
                writingPosition += mlstLen;
                // The PACK entry is a tag plus a 32-bit packSize. It ends the metadata, so the
                // payload starts right after it.
                writingPosition += 4 + 4;

                // Writes "APPL14", whose digits GetMetaDataFromFile parses from positions 4–5. The
                // count of 6 assumes the text is exactly 6 bytes.
                newAppFileStream.Write(Encoding.UTF8.GetBytes("APPL" + 14.ToString()), 0, 6);
                // This count excludes the 10-byte prefix, which is why readers add 10 to it to
                // find the payload.
                newAppFileStream.Write(BitConverter.GetBytes(writingPosition), 0, 4); //metadata offset                
                
                buffer = Encoding.Unicode.GetBytes(title);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("TITL"), 0, 4);
                // Lengths are stored in 16 bits, so each field must stay under 65536 bytes.
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.UTF8.GetBytes(encVersion);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("VERS"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("LCID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes(this.LCID), 0, 4);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("AGEL"), 0, 4);
                // Only the first byte of the two-byte value is written. On a little-endian machine
                // that byte is the age itself.
                newAppFileStream.Write(BitConverter.GetBytes((short)this.ageLimit), 0, 1);

                if (this.sellingPrice == null)
                {
                    this.sellingPrice = "";
                }
                buffer = Encoding.UTF8.GetBytes(this.sellingPrice);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("SPRC"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                if (this.normalPrice == null)
                {
                    this.normalPrice = "";
                }
                buffer = Encoding.UTF8.GetBytes(this.normalPrice);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("NPRC"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(this.category);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("CTGR"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("RATE"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((short)this.rate), 0, 1);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("RDAT"), 0, 4);
                // Exactly 14 bytes are written. A shorter date string makes Write throw, and the
                // catch below turns that into a false result.
                newAppFileStream.Write(Encoding.UTF8.GetBytes(this.releaseDate), 0, 14);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("ODAT"), 0, 4);
                newAppFileStream.Write(Encoding.UTF8.GetBytes(this.orderDate), 0, 14);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("DDAT"), 0, 4);
                newAppFileStream.Write(Encoding.UTF8.GetBytes(this.downloadDate), 0, 14);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("IDAT"), 0, 4);
                newAppFileStream.Write(Encoding.UTF8.GetBytes(this.installDate), 0, 14);

                buffer = Encoding.Unicode.GetBytes(this.targetPlatform);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("PLFM"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(encProductID);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("PDID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(encEMailID);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("USID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(this.sellerID);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("SLID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(encShopID);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("SPID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                buffer = Encoding.Unicode.GetBytes(this.installURL);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("IURL"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                // ICPL is a single raw byte with no length field.
                buffer = new byte[1];
                buffer[0] = this.installComplete;
                newAppFileStream.Write(Encoding.UTF8.GetBytes("ICPL"), 0, 4);
                newAppFileStream.Write(buffer, 0, 1);

                buffer = Encoding.Unicode.GetBytes(encInstallDevIMEI);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("IMEI"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);                               

                newAppFileStream.Write(Encoding.UTF8.GetBytes("MLST"), 0, 4);
                // The MLST length is the total size of its MODL entries. GetMetaDataFromFile loops
                // until it has consumed that many bytes.
                newAppFileStream.Write(BitConverter.GetBytes((ushort)mlstLen), 0, 2);
                foreach (string model in this.supportedModels)
                {
                    buffer = Encoding.Unicode.GetBytes(model);
                    newAppFileStream.Write(Encoding.UTF8.GetBytes("MODL"), 0, 4);
                    newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                    newAppFileStream.Write(buffer, 0, buffer.Length);
                }

                newAppFileStream.Write(Encoding.UTF8.GetBytes("THNL"), 0, 4);
                // The 32-bit length matches the 8-byte cost counted for THNL above.
                newAppFileStream.Write(BitConverter.GetBytes((uint)(this.Thumbnail.Length)), 0, 4);
                newAppFileStream.Write(this.Thumbnail, 0, this.Thumbnail.Length);

                //RealAppSize
                buffer = Encoding.UTF8.GetBytes(this.RealAppSize);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("RASZ"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                //RealAppOffset
                buffer = Encoding.UTF8.GetBytes(this.RealAppOffset);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("RAOF"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                //appid
                buffer = Encoding.Unicode.GetBytes(encAppID);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("APID"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                //appversion
                buffer = Encoding.UTF8.GetBytes(encAppVersion);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("APVS"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                //platformversion
                buffer = Encoding.UTF8.GetBytes(encPlatformVer);
                newAppFileStream.Write(Encoding.UTF8.GetBytes("PFVS"), 0, 4);
                newAppFileStream.Write(BitConverter.GetBytes((ushort)buffer.Length), 0, 2);
                newAppFileStream.Write(buffer, 0, buffer.Length);

                newAppFileStream.Write(Encoding.UTF8.GetBytes("PACK"), 0, 4);
                // After this write, the output position equals writingPosition + 10, the offset
                // the reader stores as packPosition.
                newAppFileStream.Write(BitConverter.GetBytes(this.packSize), 0, 4);

                buffer = new byte[DATA_READ_BLOCK];
                // Single-byte buffer for the loop that stops exactly at the slot offset.
                byte[] buffer1 = new byte[1];
                int NumReadBytes = 0;

                // Originals over 8192 bytes get the hash slot 10240 bytes before their end.
                // Smaller ones get it after their last byte.
                if (originalFileStream.Length > 8 << 10)
                {
                    // The bulk copy stops while at least 32768 + 10240 bytes remain, so a full
                    // chunk never crosses the slot. Example: a 50000-byte original gives a bound
                    // of 6992, so one read reaches 32768 and the loop ends.
                    while (originalFileStream.Position < originalFileStream.Length - (DATA_READ_BLOCK + HASH_POSITION_FROM_END))
                    {
                        NumReadBytes = originalFileStream.Read(buffer, 0, DATA_READ_BLOCK);
                        newAppFileStream.Write(buffer, 0, NumReadBytes);
                    }

                    // Finishes byte by byte up to exactly 10240 bytes before the end. In the
                    // 50000-byte example that is 6992 single-byte copies ending at 39760. For
                    // originals of 8193–10240 bytes the bound is not positive, so nothing is
                    // copied and the slot lands at the payload start.
                    while (originalFileStream.Position < originalFileStream.Length - HASH_POSITION_FROM_END)
                    {
                        NumReadBytes = originalFileStream.Read(buffer1, 0, 1);
                        newAppFileStream.Write(buffer1, 0, NumReadBytes);
                    }

                    hashPosition = newAppFileStream.Position;
                    // Reserves 20 zero bytes. When the slot falls inside the hashed range, these
                    // zeros are part of the hash input, and the reader zeroes the same bytes
                    // before rehashing.
                    newAppFileStream.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);
                    while (originalFileStream.Position < originalFileStream.Length)
                    {
                        // Copies the remaining 10240 original bytes after the slot.
                        NumReadBytes = originalFileStream.Read(buffer, 0, DATA_READ_BLOCK);
                        newAppFileStream.Write(buffer, 0, NumReadBytes);
                    }
                }
                else
                {
                    // Small originals are copied whole, and then the slot is appended.
                    while (originalFileStream.Position < originalFileStream.Length)
                    {
                        NumReadBytes = originalFileStream.Read(buffer, 0, DATA_READ_BLOCK);
                        newAppFileStream.Write(buffer, 0, NumReadBytes);
                    }

                    hashPosition = newAppFileStream.Position;
                    newAppFileStream.Write(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE);
                }                                                
            }
            catch (System.Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while create file path below : {0}", defaultDownloadPath), e);

                // Any failure while sizing or copying closes both streams and returns false,
                // leaving the partly written .app file in place.
                if (newAppFileStream != null)
                {
                    newAppFileStream.Close();
                }

                if (originalFileStream != null)
                {
                    originalFileStream.Close();
                }

                return false;
            }

            // Both streams are closed before hashing so the reopened stream sees every written
            // byte.
            originalFileStream.Close();
            newAppFileStream.Close();

            //***************************************************
            // write hash code
            //***************************************************
            int dyn_header_size = System.Convert.ToInt32(writingPosition);

            // The hashed range is the first M + 2048 bytes from offset 0: the prefix, all entries
            // and the first 2038 payload bytes. For a short file the read fills less of the buffer
            // and the rest stays zero, matching what GetMetaDataFromFile hashes.
            byte[] dyn_header = new byte[dyn_header_size + 2048]; //plus 2k

            byte[] hashdata = new byte[HASH_DATA_SIZE];

            FileStream stream_hash = null;
            try
            {
                stream_hash = new FileStream(generatedAppFilePath, FileMode.Open, FileAccess.ReadWrite);				
			}
			catch(System.Exception e)
			{
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", generatedAppFilePath), e);
                return false;
			}

            stream_hash.Seek(0, SeekOrigin.Begin);
            // Bytes past the end of the file are not read and stay zero in the buffer.
            stream_hash.Read(dyn_header, 0, dyn_header_size + 2048);

            hashdata = GetHash(dyn_header);

            // Both branches land on the reserved slot. For a large original, hashPosition is the
            // slot 10240 bytes before the end; otherwise the slot is the last 20 bytes, which is
            // also where hashPosition points. Example: M = 600 and a 9000-byte original give a
            // length of 9630; 9030 > 8192, so the code seeks to hashPosition.
            if (stream_hash.Length - dyn_header_size > STANDARD)
            {
                stream_hash.Seek(hashPosition, SeekOrigin.Begin);
            }
            else
            {
                stream_hash.Seek(-HASH_DATA_SIZE, SeekOrigin.End);
            }
            stream_hash.Write(hashdata, 0, hashdata.Length);

            stream_hash.Close();
            // The slot now holds the computed value. Only after this is the source file in the
            // download folder deleted.
            this.IsHashed = true;

            //remove original file            
            AStoreLocalDataEngineUtil.DeleteFile(defaultDownloadPath);
            
            return true;
        }

        /// <summary>
        /// Copies the payload of FilePath to targetPath without the 20-byte slot, reversing
        /// CreateAppFile's placement. It relies on packPosition from an earlier GetMetaDataFromFile
        /// on this file. Returns false if FilePath does not exist or any step throws.
        /// </summary>
        public bool ExtractOriginalFile(string targetPath)
        {
            if (File.Exists(this.FilePath) == false)
            {
                return false;
            }

            bool bRetry = true;
            int nRetryCount = 0;

            FileStream origFileStream = null;
            FileStream appFileStream = null;

            try
            {
                appFileStream = new FileStream(this.FilePath, FileMode.Open, FileAccess.Read);
                // Opening the target is tried up to 100 times with 300 ms pauses (about 30 s). If
                // every try fails, origFileStream stays null, the first Write throws, and the
                // catch returns false.
                while (bRetry == true && nRetryCount++ < 100)
                {
                    try
                    {
                        origFileStream = new FileStream(targetPath, FileMode.Create, FileAccess.Write);
                        bRetry = false;
                    }
                    catch (Exception)
                    {
                        bRetry = true;
                        System.Threading.Thread.Sleep(300);
                    }
                }

                byte[] buffer = new byte[4];
                // Reads the metadata length M from bytes 6–9. It is used only in the size test
                // below; copying starts at packPosition.
                appFileStream.Seek(6, SeekOrigin.Begin);
                appFileStream.Read(buffer, 0, 4);
                UInt32 metadataSize = BitConverter.ToUInt32(buffer, 0);
                appFileStream.Seek(0, SeekOrigin.Begin);

                appFileStream.Seek(System.Convert.ToInt32(this.packPosition), SeekOrigin.Begin);
                buffer = new byte[32768];
                byte[] buffer1 = new byte[1];
                int NumReadBytes = 0;

                // Subtracting M, the 10-byte prefix and the slot leaves the original length, so
                // this is the same over-8192 split CreateAppFile used. Example: M = 600 and a
                // 9630-byte file give 9000 > 8192.
                if (appFileStream.Length - metadataSize - 10 - HASH_DATA_SIZE > STANDARD)
                {
                    // Mirrors the writer's bulk loop with the bound shifted by the slot size, so
                    // chunks stop before the slot.
                    while (appFileStream.Position < appFileStream.Length - (DATA_READ_BLOCK + HASH_POSITION_FROM_END + HASH_DATA_SIZE))
                    {
                        NumReadBytes = appFileStream.Read(buffer, 0, DATA_READ_BLOCK);
                        origFileStream.Write(buffer, 0, NumReadBytes);
                    }

                    // Stops exactly at the slot, which sits 10240 + 20 bytes before the end.
                    while (appFileStream.Position < appFileStream.Length - (HASH_POSITION_FROM_END + HASH_DATA_SIZE))
                    {
                        NumReadBytes = appFileStream.Read(buffer1, 0, 1);
                        origFileStream.Write(buffer1, 0, NumReadBytes);
                    }

                    appFileStream.Read(new byte[HASH_DATA_SIZE], 0, HASH_DATA_SIZE); //Hash 데이터는 넘어간다.
                    while (appFileStream.Position < appFileStream.Length)
                    {
                        NumReadBytes = appFileStream.Read(buffer, 0, DATA_READ_BLOCK);
                        origFileStream.Write(buffer, 0, NumReadBytes);
                    }
                }
                else
                {
                    // Small case: copies up to the trailing slot, clamping each read so it never
                    // includes slot bytes.
                    while (appFileStream.Position < appFileStream.Length - HASH_DATA_SIZE)
                    {
                        // Example: with 1020 bytes left before the end, the read size is
                        // min(32768, 1000) = 1000, and the loop then ends at the slot.
                        int bytesToRead = (int)Math.Min(DATA_READ_BLOCK, appFileStream.Length - HASH_DATA_SIZE - appFileStream.Position);
                        NumReadBytes = appFileStream.Read(buffer, 0, bytesToRead);
                        origFileStream.Write(buffer, 0, NumReadBytes);
                    }
                }

                appFileStream.Close();
                origFileStream.Close();

                return true;
            }
            catch (System.Exception e)
            {
                AStoreLogger.Error("[AStoreAppFileInfo] An exception has occurred while process ExtractOriginalFile()!", e);

                if (appFileStream != null)
                {
                    appFileStream.Close();
                }

                if (origFileStream != null)
                {
                    origFileStream.Close();
                }

                return false;
            }            
        }

        /// <summary>
        /// Builds an input buffer from the header and the byte length of GetUniqueNo's ASCII value,
        /// and passes pinned addresses of it and a 20-byte output to AStoreCryptoUtil.GetDiskSpace.
        /// It retries up to five times when the output looks degenerate and returns the last value
        /// either way. Creation and verification both call this on identically built headers, which
        /// is what lets their results be compared.
        /// </summary>
        public byte[] GetHash(byte[] header)
        {
            byte[] hashcode = null;
            byte[] uniqueNoArray = System.Text.Encoding.ASCII.GetBytes(GetUniqueNo());
            // The input length is the header length plus the unique number's byte count, so it
            // varies with GetUniqueNo's result on the running machine.
            byte[] hashvalue = new byte[header.Length + uniqueNoArray.Length];

            hashvalue.CopyTo(hashvalue, 0);
            // The header is placed after the first uniqueNoArray.Length bytes.
            header.CopyTo(hashvalue, uniqueNoArray.Length);

            try
            {
                int retryCount = 0;
                do
                {
                    hashcode = new byte[HASH_DATA_SIZE];

                    // Both arrays are pinned so their addresses stay fixed while they are passed
                    // as 64-bit integers. The handles are freed right after the check below.
                    GCHandle pinned = GCHandle.Alloc(hashvalue, GCHandleType.Pinned);
                    GCHandle pinned2 = GCHandle.Alloc(hashcode, GCHandleType.Pinned);

                    IntPtr ptr = pinned.AddrOfPinnedObject();
                    IntPtr ptr2 = pinned2.AddrOfPinnedObject();

                    AStoreCryptoUtil.GetDiskSpace(ptr.ToInt64(), hashvalue.Length, ptr2.ToInt64(), hashcode.Length);                    

                    //Hashcode의 Validation을 체크한다.
                    int cnt = 0;
                    // Counts how many of the 20 bytes equal the first byte, including the first
                    // byte itself.
                    byte byteValue = hashcode[0];
                    for (int i = 0; i < HASH_DATA_SIZE; i++)
                    {
                        if (hashcode[i] == byteValue)
                        {
                            cnt++;
                        }
                    }

                    if (pinned.IsAllocated)
                    {
                        pinned.Free();
                    }

                    if (pinned2.IsAllocated)
                    {
                        pinned2.Free();
                    }

                    // A value is accepted when at most 18 bytes match the first. Nineteen or
                    // twenty identical bytes, such as the all-zero buffer left untouched, cause a
                    // retry.
                    if (cnt <= 18) //Float Array로 따지면 90% 이상
                    {
                        break;
                    }

                    retryCount++;
                    // After the fifth rejected attempt the loop logs and stops, still returning
                    // that last value.
                    if (retryCount >= 5)
                    {
                        AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Hashcode from COM was invalid after 5-times loop! Received hashcode : {0}", System.Text.Encoding.Default.GetString(hashcode)));
                        break;
                    }
                    AStoreLogger.Error(string.Format("[AStoreAppFileInfo] Hashcode from COM was invalid! Received hashcode : {0}", System.Text.Encoding.Default.GetString(hashcode)));

                } while (true);
            }
            catch (System.Exception e)
            {
                // Exceptions are only logged, and the caller receives whatever hashcode holds at
                // that moment.
                AStoreLogger.Error("[AStoreAppFileInfo] An exception has occurred while do hash local data!", e);
            }

            return hashcode;
        }

        #region constuctor
        /// <summary>
        /// Leaves every field at the InitializeFields defaults, for building a new container with
        /// CreateAppFile.
        /// </summary>
        public AStoreAppFileInfo()
        {
            InitializeFields();
        }

        /// <summary>
        /// Parses the file at path. FilePath is kept for every outcome except a missing file, and
        /// IsHashed ends true only for result 0.
        /// </summary>
        public AStoreAppFileInfo(string path, bool doHash)
        {
            InitializeFields();           

            int nResult = ReadFromFile(path, doHash);
            switch (nResult)
            {
                case 0:
                    FilePath = path;
                    IsHashed = true;
                    break;

                case 1:
                    // FilePath is not assigned here, so it stays null after InitializeFields.
                    IsHashed = false;                    
                    break;
                case 2:
                case 3:
                    FilePath = path;
                    IsHashed = false;
                    break;

                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Defaults fit the fixed widths: each date is 14 characters for the 14-byte date entries,
        /// and IMEI is 15 characters like format 10's fixed IMEI field. localDataVer 14 matches the
        /// "APPL14" the writer emits. FilePath, FileName, Thumbnail and packPosition are not set
        /// here.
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
            localDataVer = 14;
            PlatformVer = "0.0";

            supportedModels = new ArrayList ();

            packSize = 0;
            reserveString1 = "";
            reserveString2 = "";
            reserveString3 = "";
            IsHashed = true;
            IsHacked = false;
        }

        /// <summary>
        /// Reads the prefix, optionally locates and reads the stored hash, parses the entries into
        /// properties, optionally recomputes and compares the hash, and then decrypts. Returns true
        /// when the format is 12 or above and the file opened, and false when either open fails. A
        /// hash mismatch is reported through IsHacked, not the return value.
        /// </summary>
        private bool GetMetaDataFromFile(string path, bool doHash)
        {
            bool bIsHashed = false;
            byte[] orgHashValue = new byte[HASH_DATA_SIZE];
            FileStream stream = null;
            long inputPos = 0;

            try
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            }
            catch(System.Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while read app file from local data! File path : {0}", path), e);
                return false;
            }

            // FileSize is the whole container length, not the original's.
            FileSize = stream.Length;

            byte[] tempBuffer2 = new byte[4];            
            byte[] tempBuffer = new byte[6];
            stream.Read(tempBuffer, 0, 6);
            String extName = System.Text.Encoding.UTF8.GetString(tempBuffer);
            // Example: "APPL14" gives 14. Non-digit characters make Convert.ToInt32 throw outside
            // any try, so the exception reaches the caller.
            localDataVer = Convert.ToInt32(extName.Substring(4, 2));

            stream.Read(tempBuffer2, 0, 4);
            UInt32 dyn_header_size = BitConverter.ToUInt32(tempBuffer2, 0);
                        
            if (localDataVer >= 12  )
            {
                bIsHashed = true;
                if (doHash == true)
                {                    
                    // Uses the same size split as the writer: an original over 8192 bytes means
                    // the slot is 10240 + 20 bytes from the end. Math.Max clamps to the payload
                    // start for originals of 8193–10240 bytes, where the writer put the slot
                    // first. Example: M = 600 and a 9000-byte original give a position of max(610,
                    // -630) = 610.
                    if (stream.Length - dyn_header_size - 10 - HASH_DATA_SIZE > 8 << 10)
                    {
                        stream.Seek(Math.Max(dyn_header_size + 10, stream.Length - (HASH_POSITION_FROM_END + HASH_DATA_SIZE)), SeekOrigin.Begin);                        
                    }
                    else
                    {
                        // Otherwise the slot is the last 20 bytes.
                        stream.Seek(-20, SeekOrigin.End);
                    }

                    // inputPos records the slot offset so the same bytes can be zeroed in the copy
                    // that is rehashed.
                    inputPos = stream.Position;
                    stream.Read(orgHashValue, 0, orgHashValue.Length);
                }                
            }

            // Returns to the first entry after the 10-byte prefix. packPosition defaults to the
            // payload start in case no PACK entry is found.
            stream.Seek(10, SeekOrigin.Begin);
            packPosition = dyn_header_size + 10;


            byte[] tagValue = new byte[4];
            // The bound runs 20 bytes past the metadata end, so after PACK a few payload bytes may
            // still be examined as tags. Those that match no tag go to the default case.
            while (stream.Position < dyn_header_size + 10 + 20)
            {
                byte[] readBytes = new byte[2];
                stream.Read(tagValue, 0, 4);
                string strTagValue = System.Text.Encoding.UTF8.GetString(tagValue);

                // Each case must consume exactly the bytes the writer produced for that tag; any
                // difference misaligns every later tag.
                switch (strTagValue)
                {
                    case "TITL":
                        stream.Read(readBytes, 0, 2);
                        UInt16 titleSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pTitle = new byte[titleSize];
                        stream.Read(pTitle, 0, titleSize);

                        // Title text is UTF-16 here, as in the writer. Each tag's encoding must
                        // stay identical on both sides.
                        this.title = System.Text.Encoding.Unicode.GetString(pTitle, 0, titleSize);
                        break;

                    case "VERS":
                        stream.Read(readBytes, 0, 2);
                        UInt16 versSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pVers = new byte[versSize];
                        stream.Read(pVers, 0, versSize);

                        // Still encrypted at this point for format 14. Decryption happens after
                        // all entries are parsed.
                        this.version = System.Text.Encoding.UTF8.GetString(pVers, 0, versSize);
                        break;

                    case "LCID": //Full Match
                        byte[] psLDID = new byte[4];                      
                        stream.Read(psLDID, 0, 4);                      
                        this.LCID = BitConverter.ToInt32(psLDID, 0);
                        break;

                    case "AGEL": //Full Match
                        byte[] pAgeLimit = new byte[1];                      
                        stream.Read(pAgeLimit, 0, 1);

                        this.ageLimit = pAgeLimit[0];
                        break;
                 
                    case "SPRC":     
                        stream.Read(readBytes, 0, 2);
                        UInt16 sPriceSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pSPrice = new byte[sPriceSize];
                        stream.Read(pSPrice, 0, sPriceSize);

                        this.sellingPrice = System.Text.Encoding.UTF8.GetString(pSPrice, 0, sPriceSize);
                        break;

                    case "NPRC":
                        stream.Read(readBytes, 0, 2);
                        UInt16 nPriceSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pNPrice = new byte[nPriceSize];
                        stream.Read(pNPrice, 0, nPriceSize);

                        this.normalPrice = System.Text.Encoding.UTF8.GetString(pNPrice, 0, nPriceSize);                        
                        break;

                    case "CTGR":
                        stream.Read(readBytes, 0, 2);
                        UInt16 catSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pCategory = new byte[catSize];
                        stream.Read(pCategory, 0, catSize);

                        this.category = System.Text.Encoding.Unicode.GetString(pCategory, 0, catSize);
                        break;

                    case "RATE":
                        byte[] pRate = new byte[1];                        
                        stream.Read(pRate, 0, 1);
                        this.rate = pRate[0];
                        break;

                    case "RDAT":
                        byte[] rDate1 = new byte[14];

                        stream.Read(rDate1, 0, 14);

                        this.releaseDate = System.Text.Encoding.UTF8.GetString(rDate1, 0, 14);
                        break;

                    case "ODAT":
                        byte[] rDate2 = new byte[14];

                        stream.Read(rDate2, 0, 14);

                        this.orderDate = System.Text.Encoding.UTF8.GetString(rDate2, 0, 14);
                        break;

                    case "DDAT":
                        byte[] rDate3 = new byte[14];

                        stream.Read(rDate3, 0, 14);
                        this.downloadDate = System.Text.Encoding.UTF8.GetString(rDate3, 0, 14);
                        break;

                    case "IDAT":
                        byte[] rDate4 = new byte[14];

                        stream.Read(rDate4, 0, 14);
                        this.installDate = System.Text.Encoding.UTF8.GetString(rDate4, 0, 14);
                        break;

                    case "PLFM":
                        stream.Read(readBytes, 0, 2);
                        UInt16 mTypeSize = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pMType = new byte[mTypeSize];
                        stream.Read(pMType, 0, mTypeSize);

                        this.targetPlatform = System.Text.Encoding.Unicode.GetString(pMType, 0, mTypeSize);
                        break;

                    case "PDID":  
                        stream.Read(readBytes, 0, 2);                        
                        UInt16 pIDSize = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pProductID = new byte[pIDSize];
                        stream.Read(pProductID, 0, pIDSize);

                        this.productID = System.Text.Encoding.Unicode.GetString(pProductID, 0, pIDSize);
                        break;

                    case "USID":
                        stream.Read(readBytes, 0, 2);
                        UInt16 uIDSize = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pEMailID = new byte[uIDSize];                      
                        stream.Read(pEMailID, 0, uIDSize);

                        this.EMailID = System.Text.Encoding.Unicode.GetString(pEMailID, 0, uIDSize);
                        break;

                    case "SLID":                      
                        stream.Read(readBytes, 0, 2);
                        UInt16 selidSize = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pSellerID = new byte[selidSize];
                       
                        stream.Read(pSellerID, 0, selidSize);

                        this.sellerID = System.Text.Encoding.Unicode.GetString(pSellerID, 0, selidSize);
                        break;

                    case "SPID":
                        stream.Read(readBytes, 0, 2);
                        UInt16 spIDsize = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pShopID = new byte[spIDsize];
                        stream.Read(pShopID, 0, spIDsize);

                        this.ShopID = System.Text.Encoding.Unicode.GetString(pShopID, 0, spIDsize);
                        break;

                    case "IURL":
                        stream.Read(readBytes, 0, 2);
                        UInt16 urlSize = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pUrl = new byte[urlSize];
                      
                        stream.Read(pUrl, 0, urlSize);

                        this.installURL = System.Text.Encoding.Unicode.GetString(pUrl, 0, urlSize);
                        break;

                    case "ICPL":                        
                        byte[] pComp = new byte[1];                        

                        stream.Read(pComp, 0, 1);
                        this.installComplete = pComp[0];
                        break;

                    case "IMEI":  
                        // Format 10 stored the IMEI as 15 fixed UTF-8 bytes with no length. Later
                        // formats use the usual length-prefixed UTF-16 entry.
                        if (localDataVer == 10)
                        {
                            byte[] piIMEI = new byte[15];                            
                            stream.Read(piIMEI, 0, 15);

                            this.installDevIMEI = System.Text.Encoding.UTF8.GetString(piIMEI, 0, 15);
                        }
                        else
                        {
                            stream.Read(readBytes, 0, 2);
                            UInt16 privSize = BitConverter.ToUInt16(readBytes, 0);
                            byte[] pPrives = new byte[privSize];                            
                           
                            stream.Read(pPrives, 0, privSize);

                            this.installDevIMEI = System.Text.Encoding.Unicode.GetString(pPrives, 0, privSize);
                        }
                        break;

                    case "MLST":
                        stream.Read(readBytes, 0, 2);
                        UInt16 modelListSize = BitConverter.ToUInt16(readBytes, 0);

                        int readBytesTotal = 0;
                        byte[] aModelSize = new byte[2];
                        UInt16 modelSize = 0;
                        // Each model entry skips its 4-byte MODL tag, then reads a length and the
                        // text. readBytesTotal grows by 6 + length until it reaches the MLST
                        // length. Example: models of 10 and 8 UTF-16 bytes give an MLST length of
                        // 30 and two passes (16, then 30).
                        while (readBytesTotal < modelListSize)
                        {
                            stream.Seek(4, SeekOrigin.Current);

                            stream.Read(aModelSize, 0, 2);
                            modelSize = BitConverter.ToUInt16(aModelSize, 0);
                            byte[] pModel = new byte[modelSize];                           
                           
                            stream.Read(pModel, 0, modelSize);
                            this.supportedModels.Add(Encoding.Unicode.GetString(pModel, 0, modelSize));
                            readBytesTotal += 6 + modelSize;
                        }
                        break;

                    case "THNL":
                        byte[] tLen = new byte[4];

                        stream.Read(tLen, 0, 4);
                        UInt32 thLength = BitConverter.ToUInt32(tLen, 0);
                        this.Thumbnail = new byte[thLength];
                       
                        // The 32-bit length is cast to int for Read.
                        stream.Read(Thumbnail, 0, (int)thLength);
                        break;

                    case "RASZ":
                        stream.Read(readBytes, 0, 2);
                        UInt16 valueSize1 = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pSize = new byte[valueSize1];                       
                        stream.Read(pSize, 0, valueSize1);

                        this.RealAppSize = System.Text.Encoding.UTF8.GetString(pSize, 0, valueSize1);
                        break;

                    case "RAOF":
                        stream.Read(readBytes, 0, 2);
                        UInt16 valueSize2 = BitConverter.ToUInt16(readBytes, 0);

                        byte[] pOffset = new byte[valueSize2];                       
                        stream.Read(pOffset, 0, valueSize2);

                        this.RealAppOffset = System.Text.Encoding.UTF8.GetString(pOffset, 0, valueSize2);
                        break;

                    case "APID":
                        stream.Read(readBytes, 0, 2);
                        UInt16 valueSize3 = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pAppID = new byte[valueSize3];                        

                        stream.Read(pAppID, 0, valueSize3);

                        this.AppID = System.Text.Encoding.Unicode.GetString(pAppID, 0, valueSize3);
                        break;

                    case "APVS":
                        stream.Read(readBytes, 0, 2);
                        UInt16 valueSize4 = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pAppVer = new byte[valueSize4];                        

                        stream.Read(pAppVer, 0, valueSize4);

                        this.AppVersion = System.Text.Encoding.UTF8.GetString(pAppVer, 0, valueSize4);
                        break;

                    case "PFVS":
                        stream.Read(readBytes, 0, 2);
                        UInt16 valueSize5 = BitConverter.ToUInt16(readBytes, 0);
                        byte[] pPlatformVer = new byte[valueSize5];

                        stream.Read(pPlatformVer, 0, valueSize5);
                        this.PlatformVer = System.Text.Encoding.UTF8.GetString(pPlatformVer, 0, valueSize5);
                        break;

                    case "PACK":
                        byte[] psPackSize = new byte[4];                      
                        stream.Read(psPackSize, 0, psPackSize.Length);
                        // packPosition becomes the offset just after this entry, which is the
                        // payload start. The stored packSize is read and discarded.
                        this.packPosition = System.Convert.ToUInt32(stream.Position);
                        break;

                    default:
                        // An unknown tag advances the stream by one byte, so parsing slides one
                        // byte at a time until a known tag lines up.
                        stream.Seek(1, SeekOrigin.Current);
                        break;
                }
            }

            // Closed before the second open used for hashing.
            stream.Close(); //file 이제 다 읽음

            if (doHash == true)
            {
                if (bIsHashed)
                {
                    int nHeaderSize = System.Convert.ToInt32(dyn_header_size);
                    // Uses the same range as CreateAppFile: the first M + 2048 bytes, with any
                    // unread tail left zero.
                    byte[] dyn_header = new byte[nHeaderSize + 2048]; //plus 2k
                    byte[] hashdata = new byte[HASH_DATA_SIZE];
                    FileStream stream_hash = null;

                    try
                    {
                        stream_hash = new FileStream(path, FileMode.Open, FileAccess.Read);
                    }
                    catch (System.Exception e)
                    {
                        AStoreLogger.Error(string.Format("[AStoreAppFileInfo] An exception has occurred while open file path below : {0}", path), e);
                        return false;
                    }

                    int nReadDataWestAsHash = nHeaderSize + 2048;

                    stream_hash.Seek(0, SeekOrigin.Begin);
                    stream_hash.Read(dyn_header, 0, nReadDataWestAsHash);

                    // If the slot lies inside the hashed range, its bytes are zeroed to reproduce
                    // the all-zero slot present when CreateAppFile hashed. Example: M = 600 and a
                    // 1000-byte original put the slot at 1610 within a 2648-byte range, so bytes
                    // 1610–1629 are cleared.
                    if (inputPos < nReadDataWestAsHash)
                    {
                        for (int i = 0; i < 20; i++)
                        {
                            int pos = (int)inputPos + i;

                            // Stops at the buffer end when the slot straddles the range boundary.
                            if (pos >= dyn_header.Length)
                            {
                                break;
                            }
                            dyn_header[(int)(inputPos + i)] = 0;
                        }
                    }

                    stream_hash.Close();

                    hashdata = GetHash(dyn_header);

                    // Any differing byte marks the file as altered, and IsHacked is not set back
                    // to false here.
                    for (int i = 0; i < 20; i++)
                    {
                        if (orgHashValue[i] != hashdata[i])
                        {
                            this.IsHacked = true;
                            break;
                        }
                    }
                }
            }

            // Formats above 13 hold these eight fields encrypted, while older formats keep the
            // values as read.
            if (LocalDataVer > 13)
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
            
            // Returns true for hashed formats even when IsHacked was just set.
            return bIsHashed;
        }

        
        /// <summary>
        /// Queries WMI Win32_PhysicalMedia and returns the SerialNumber of the first object
        /// returned. No objects, or any exception (including a null SerialNumber), yields an empty
        /// string.
        /// </summary>
        private string GetUniqueNo()
        {
            try
            {
                ManagementObjectSearcher ObjectSearch = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");

                if (ObjectSearch == null)
                {
                    return string.Empty;
                }

                foreach (ManagementObject WmiObject in ObjectSearch.Get())
                {
                    // Only the first enumerated object is used, so enumeration order decides whose
                    // serial is taken.
                    return WmiObject["SerialNumber"].ToString();
                }

                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
