/*
 * Stores and reads a file made of 272-byte ciphertext chunks. Each chunk is the Rijndael
 * encryption of one 256-byte plaintext block under the fixed key and IV, with a serialized
 * HeaderData XML first and a body stream after it. SaveToFileStream writes the header chunks,
 * filling the last one with spaces, then the body chunks, filling the last one with zeros.
 * Initialize decrypts only the header chunks and deserializes them into _header, which the
 * SetHeaderData and GetHeaderData overloads then read or replace. The LoadStream overloads skip
 * the header chunks again, decrypt the body and trim the last chunk's fill; when padded decryption
 * throws a CryptographicException, Initialize and LoadStream(FileStream) retry with padding turned
 * off.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class StreamCrypto
    {
        /// <summary>
        /// The ASCII bytes of these two constants become _key and _iv in the constructor, and every
        /// Encrypt and Decrypt call in this class uses that same pair.
        /// </summary>
        private const string _rgbKey = "KEY_PLACEHOLDER_0123456789ABCDEF";
        private const string _rgbIV = "IV_PLACEHOLDER__";

        private string _filePath = null;
        /// <summary>
        /// Holds the body stream built by LoadStream(). This object keeps it until Close or the
        /// next LoadStream() call closes it, so a caller must finish with the returned stream
        /// before either.
        /// </summary>
        private MemoryStream _memoryStream;
        private byte[] _key;
        private byte[] _iv;
        /// <summary>
        /// One 272-byte read buffer shared by Initialize, GetXMLWithNoPadding,
        /// LoadStream(FileStream) and LoadStreamWithNoPadding. 272 is the ciphertext size of one
        /// 256-byte block after the cipher adds a full 16-byte padding block.
        /// </summary>
        private byte[] _byteArray;

        /// <summary>
        /// Starts as an empty HeaderData, so GetHeaderData returns that until Initialize succeeds
        /// or a SetHeaderData overload replaces it.
        /// </summary>
        private HeaderData _header = new HeaderData();


        public StreamCrypto(string filePath)
        {
            _filePath = filePath;

            _key = Encoding.ASCII.GetBytes(_rgbKey);
            _iv = Encoding.ASCII.GetBytes(_rgbIV);

            _byteArray = new byte[272];
        }

        /// <summary>
        /// Decrypts chunks only until one ends in two spaces and the text so far contains the
        /// closing HeaderData tag, which is the form SaveToFileStream gives its last header chunk.
        /// </summary>
        public void Initialize()
        {
            FileStream fs = null;
            byte[] byteArray;
            MemoryStream mstream = new MemoryStream();

            try
            {
                fs = File.OpenRead(_filePath);

                UTF8Encoding enc = new UTF8Encoding();
                string decryptString = string.Empty;
                // A short read ends the loop, so a file shorter than 272 bytes, or one whose
                // marker is never found, deserializes whatever full chunks were collected.
                while (fs.Read(_byteArray, 0, 272) == 272)
                {
                    byteArray = Decrypt(
                       _byteArray,
                       _key, _iv);

                    // The whole 256-byte plaintext goes into mstream, trailing spaces included;
                    // the XML reader takes them as whitespace after the root element.
                    mstream.Write(byteArray, 0, byteArray.Length);

                    // decryptString grows across chunks, so the closing tag is still found when it
                    // straddles two chunks.
                    decryptString += enc.GetString(byteArray);
                    if ((byteArray[255] == 0x20 && byteArray[254] == 0x20) && decryptString.IndexOf("</HeaderData>") != -1)
                    {
                        break;
                    }
                }

                try
                {
                    mstream.Seek(0, SeekOrigin.Begin);
                    // The second XmlSerializer argument is the default XML namespace. A root
                    // element in another namespace throws InvalidOperationException and falls
                    // through to the retry below.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(HeaderData), "Kies.Common.Data");
                    XmlReader reader = XmlReader.Create(mstream);
                    _header = (HeaderData)xmlSerializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                    // Common.Util.HeaderData 도 시도해보자
                    mstream.Seek(0, SeekOrigin.Begin);

                    // The same bytes are read again from the start under the other namespace; if
                    // this also fails, the outer catch logs it and _header keeps its previous
                    // value.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(HeaderData), "CalleVex.Common.Util");
                    XmlReader reader = XmlReader.Create(mstream);

                    _header = (HeaderData)xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());

                // Only a cryptographic failure, such as padding that does not check out during
                // decryption, leads to the no-padding retry; other errors are only logged.
                if (e is System.Security.Cryptography.CryptographicException)
                {
                    // CryptographicException 0x10 padding일 수 있다.
                    this.GetXMLWithNoPadding(_filePath);
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }

                if (mstream != null)
                {
                    mstream.Close();
                }
            }
        }

        /// <summary>
        /// Rereads the header with padding turned off, so each 272-byte chunk decrypts to 272 bytes
        /// and its last 16 bytes are the padding left in place.
        /// </summary>
        private void GetXMLWithNoPadding(string filePath)
        {
            FileStream fs = null;
            byte[] byteArray;
            MemoryStream mstream = new MemoryStream();

            try
            {
                fs = File.OpenRead(_filePath);

                UTF8Encoding enc = new UTF8Encoding();
                string decryptString = string.Empty;
                FileInfo info = new FileInfo(_filePath);
                long originBufferSize = 0;
                long readedBufferSize = 0;

                if (info.Length % 16 > 0)
                {
                    originBufferSize = ((info.Length / 16) + 1) * 16;
                }
                else
                {
                    originBufferSize = info.Length;
                }

                while (fs.Read(_byteArray, 0, 272) == 272)
                {
                    int outRead = 0;
                    long nextCryptBufferSize = (originBufferSize - readedBufferSize) > 272L ? 272L : originBufferSize - readedBufferSize;
                    byteArray = DecryptWithNoPadding(_byteArray, _key, _iv);
                    readedBufferSize += nextCryptBufferSize;

                    // Indices 254 and 255 are the last two plaintext bytes of the chunk; besides
                    // the space fill, a pair of 0x10 bytes there is also taken as a possible end
                    // of the header.
                    if ((byteArray[255] == 0x20 && byteArray[254] == 0x20) ||
                        (byteArray[255] == 0x10 && byteArray[254] == 0x10))
                    {
                        int idx = enc.GetString(byteArray).IndexOf("</HeaderData>");

                        // A marker chunk without the closing tag writes nothing, and reading goes
                        // on with the next chunk.
                        if (idx >= 0)
                        {
                            // Only the bytes up to the end of the closing tag are kept. For
                            // example, a tag found at index 100 gives outRead 113, which drops the
                            // fill and the 16 padding bytes after it.
                            outRead = idx + "</HeaderData>".Length;
                            decryptString += enc.GetString(byteArray, 0, outRead);
                            mstream.Write(byteArray, 0, outRead);
                            break;
                        }
                    }
                    else
                    {
                        // Any other chunk keeps its first 256 bytes and drops the 16 trailing
                        // padding bytes.
                        outRead = byteArray.Length - 16;
                        decryptString += enc.GetString(byteArray, 0, outRead);
                        mstream.Write(byteArray, 0, outRead);
                    }
                }

                try
                {
                    mstream.Seek(0, SeekOrigin.Begin);
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(HeaderData), "Kies.Common.Data");
                    XmlReader reader = XmlReader.Create(mstream);
                    _header = (HeaderData)xmlSerializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                    // Common.Util.HeaderData 도 시도해보자
                    mstream.Seek(0, SeekOrigin.Begin);

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(HeaderData), "CalleVex.Common.Util");
                    XmlReader reader = XmlReader.Create(mstream);

                    _header = (HeaderData)xmlSerializer.Deserialize(reader);
                }


            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }

                if (mstream != null)
                {
                    mstream.Close();
                }
            }
        }

        /// <summary>
        /// Only the stream created by the parameterless LoadStream is closed here; streams passed
        /// to the other methods are left to their callers.
        /// </summary>
        public void Close()
        {
            if (_memoryStream != null)
            {
                _memoryStream.Close();
                _memoryStream = null;
            }
        }

        public void SetHeaderData(HeaderData header)
        {
            _header = header;
        }

        /// <summary>
        /// Changes the fields of the current _header in place, so it works on whatever header
        /// Initialize loaded or SetHeaderData(HeaderData) stored.
        /// </summary>
        public void SetHeaderData(string version, string password)
        {
            _header.version = version;
            _header.password = password;
        }

        public HeaderData GetHeaderData()
        {
            return _header;
        }

        public void GetHeaderData(ref string version, ref string password)
        {
            version = _header.version;
            password = _header.password;
        }

        /// <summary>
        /// Encrypt and Decrypt each use a fresh Rijndael instance with its default mode and
        /// padding. With that padding, a 256-byte input, which is a whole number of blocks, gains
        /// one extra 16-byte block, giving the 272-byte chunks the file uses.
        /// </summary>
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            //Rijndael Implements the Rijndael symmetric encryption algorithm
            using (Rijndael alg = Rijndael.Create())
            {
                using (ICryptoTransform transform = alg.CreateEncryptor(key, iv))
                {
                    return Crypt(data, key, iv, transform);
                }
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Rijndael alg = Rijndael.Create())
            {
                using (ICryptoTransform transform = alg.CreateDecryptor(key, iv))
                {
                    return Crypt(data, key, iv, transform);
                }
            }
        }

        /// <summary>
        /// Writes data through a CryptoStream into a memory buffer. Disposing the CryptoStream at
        /// the end of the using block flushes the final block before ToArray reads the result: on
        /// encryption this adds the padding, and on decryption it checks the padding. Bad padding
        /// on decryption throws CryptographicException here, which Initialize and
        /// LoadStream(FileStream) catch.
        /// </summary>
        private static byte[] Crypt(byte[] data, byte[] key, byte[] iv, ICryptoTransform cryptor)
        {
            MemoryStream mStrm = new MemoryStream();

            using (Stream cStrm = new CryptoStream(mStrm, cryptor, CryptoStreamMode.Write))
            {
                cStrm.Write(data, 0, data.Length);
            }
            return mStrm.ToArray();
        }

        /// <summary>
        /// With PaddingMode.None nothing is checked or removed, so a 272-byte chunk comes back as
        /// 272 bytes and the caller decides which trailing bytes to drop.
        /// </summary>
        public static byte[] DecryptWithNoPadding(byte[] data, byte[] key, byte[] iv)
        {
            using (Rijndael alg = Rijndael.Create())
            {
                alg.Padding = PaddingMode.None;
                using (ICryptoTransform transform = alg.CreateDecryptor(key, iv))
                {
                    return Crypt(data, key, iv, transform);
                }
            }
        }

        /// <summary>
        /// Writes the header and then the body to _filePath as encrypted 256-byte blocks, replacing
        /// any existing file. Any exception returns false and can leave a partly written file; true
        /// is returned only after the final flush.
        /// </summary>
        public bool SaveToFileStream(HeaderData header, Stream inputMemStream)
        {
            int ret = 0;
            byte[] readBuf = new byte[256];
            byte[] encryptBuf = null;

            FileStream fs = null;
            MemoryStream mstream = null;

            try
            {
                fs = File.Create(_filePath);
                Log(string.Format("{0} is opened", _filePath));
                mstream = new MemoryStream();

                // The header is written under the "Kies.Common.Data" namespace, the one Initialize
                // tries first.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(HeaderData), "Kies.Common.Data");
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = false;
                XmlWriter writer = XmlWriter.Create(mstream, settings);
                xmlSerializer.Serialize(writer, header);

                mstream.Seek(0, SeekOrigin.Begin);

                while (true)
                {
                    int Recv = mstream.Read(readBuf, 0, 256);
                    ret += Recv;

                    // A read shorter than 256 bytes marks the last header block, and the rest of
                    // that block is filled with spaces. For example, 600 bytes of XML give blocks
                    // of 256, 256, and 88 bytes plus 168 spaces; if the XML is an exact multiple
                    // of 256, the last read returns 0 and a block of 256 spaces is written.
                    if (Recv != 256)
                    {
                        for (int i = Recv; i < 256; i++)
                        {
                            readBuf[i] = 0x20;
                        }

                        encryptBuf = Encrypt(
                                    readBuf,
                                    _key, _iv);

                        fs.Write(encryptBuf, 0, encryptBuf.Length);
                        break;
                    }

                    encryptBuf = Encrypt(
                                readBuf,
                                _key, _iv);

                    fs.Write(encryptBuf, 0, encryptBuf.Length);
                }

                mstream.Close();

                // The body is read from the start of inputMemStream whatever its current position;
                // the caller keeps ownership, and this method does not close it.
                inputMemStream.Seek(0, SeekOrigin.Begin);

                while (true)
                {
                    int Recv = inputMemStream.Read(readBuf, 0, 256);
                    ret += Recv;

                    if (Recv != 256)
                    {
                        // The body's last block is filled with zeros instead of spaces, and this
                        // is the fill the LoadStream overloads trim. An empty body still produces
                        // one all-zero block.
                        System.Array.Clear(readBuf, Recv, readBuf.Length - Recv);

                        encryptBuf = Encrypt(
                                    readBuf,
                                    _key, _iv);

                        fs.Write(encryptBuf, 0, encryptBuf.Length);

                        break;
                    }

                    encryptBuf = Encrypt(
                                readBuf,
                                _key, _iv);

                    fs.Write(encryptBuf, 0, encryptBuf.Length);

                }

                fs.Flush();
                Log(string.Format("{0} is closed.", _filePath));
            }
            catch
            {
                return false;
            }
            finally
            {
                if (mstream != null)
                {
                    mstream.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the decrypted body without the header, in a stream this object keeps in
        /// _memoryStream. The first loop only skips header chunks, using the same end-of-header
        /// test as Initialize.
        /// </summary>
        public MemoryStream LoadStream()
        {
           
            byte[] byteArray = new byte[272];
            byte[] temp = null;
            if (_memoryStream != null)
            {
                _memoryStream.Close();
            }

            _memoryStream = new MemoryStream();

            FileStream fs = null;
            try
            {
                fs = File.OpenRead(_filePath);

                int iTemp = fs.Read(byteArray, 0, 272);

                UTF8Encoding enc = new UTF8Encoding();
                string decryptString = string.Empty;
                while (iTemp == 272)
                {
                    temp = Decrypt(byteArray, _key, _iv);

                    decryptString += enc.GetString(temp);

                    if ((temp[255] == 0x20 && temp[254] == 0x20) && decryptString.IndexOf("</HeaderData>") != -1)
                    {
                        break;
                    }
                    iTemp = fs.Read(byteArray, 0, 272);
                }

                while (true)
                {
                    iTemp = fs.Read(byteArray, 0, 272);

                    if (iTemp == 0)
                    {
                        break;
                    }

                    // A full chunk counts as the last one when it ends at the end of the file;
                    // every earlier chunk is written whole, 256 bytes each.
                    if (iTemp == 272 && fs.Position < fs.Length)
                    {
                        temp = Decrypt(byteArray, _key, _iv);
                        _memoryStream.Write(temp, 0, temp.Length);
                        continue;
                    }

                    // The last chunk loses its trailing zero bytes. For example, a 300-byte body
                    // is stored as 256 bytes plus 44 bytes and 212 zeros, and comes back as 300
                    // bytes; zero bytes that end the real body are dropped along with the fill.
                    int padcount = 0;
                    temp = Decrypt(byteArray, _key, _iv);

                    for (int i = 0; i < temp.Length && temp[temp.Length - i - 1] == 0; i++)
                    {
                        padcount++;
                    }

                    _memoryStream.Write(temp, 0, (temp.Length - padcount));
                    break;
                }

                fs.Close();
                _memoryStream.Seek(0, SeekOrigin.Begin);
            
            }
            catch (System.Exception e)
            {
                // On any exception the error is logged and the stream is returned as filled so
                // far, without the seek back to its start.
                Log(e.ToString());
                if (fs != null)
                {
                    fs.Close();
                }
            }

          
            return _memoryStream;
        }

        /// <summary>
        /// Writes the decrypted body into outFileStream and leaves that stream at its start. It
        /// returns false on errors other than CryptographicException; that exception hands over to
        /// LoadStreamWithNoPadding and returns its result.
        /// </summary>
        public bool LoadStream(FileStream outFileStream)
        {
            byte[] byteArray = null;

            FileStream fs = null;
            try
            {
                fs = File.OpenRead(_filePath);
                UTF8Encoding enc = new UTF8Encoding();
                string decryptString = string.Empty;

                while (fs.Read(_byteArray, 0, 272) == 272)
                {
                    byteArray = Decrypt(
                         _byteArray,
                         _key, _iv);

                    decryptString += enc.GetString(byteArray);

                    if ((byteArray[255] == 0x20 &&
                        byteArray[254] == 0x20) && 
                        decryptString.IndexOf("</HeaderData>") != -1)
                    {
                        break;
                    }
                }

                int iTemp = 0;

                // The read comes before the position check, so when the chunk just read ends the
                // file, the loop exits with iTemp still 272 and that chunk is handled as the last
                // buffer below.
                while ((iTemp = fs.Read(_byteArray, 0, 272)) == 272 && fs.Position < fs.Length)
                {
                    byteArray = Decrypt(
                                _byteArray,
                                _key, _iv);

                    outFileStream.Write(byteArray, 0, byteArray.Length);
                }
                //Last buffer
                if (iTemp > 0)
                {
                    byteArray = Decrypt(_byteArray, _key, _iv);

                    // Scans back from the end for the first non-zero byte and writes up to it; a
                    // chunk that is all zeros, as with an empty body, writes nothing.
                    for (int i = byteArray.Length - 1; i >= 0; i--)
                    {
                        if (byteArray[i] != 0)
                        {
                            outFileStream.Write(byteArray, 0, i + 1);
                            break;
                        }
                    }
                }

                outFileStream.Flush();
                outFileStream.Seek(0, SeekOrigin.Begin);
            }
            catch (System.Exception e)
            {
                Log(e.ToString());

                if (e is System.Security.Cryptography.CryptographicException)
                {
                    // CryptographicException 0x10 padding일 수 있다.
                    return this.LoadStreamWithNoPadding(outFileStream);
                }

                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the body for files whose chunks fail padded decryption: every chunk is decrypted
        /// with padding off, and only its first 256 bytes are used, since the last 16 are the
        /// padding block.
        /// </summary>
        private bool LoadStreamWithNoPadding(FileStream outFileStream)
        {
            byte[] byteArray = null;

            FileStream fs = null;
            try
            {
                fs = File.OpenRead(_filePath);

                long length = fs.Length;
                long bufferSize = 0;
                // bufferSize is the file length rounded up to a multiple of 16; for example, 1000
                // becomes 1008 and 816 stays 816.
                if (length % 16 > 0)
                {
                    bufferSize = ((length / 16) + 1) * 16;
                }
                else
                {
                    bufferSize = length;
                }

                long readedBufferSize = 0;
                UTF8Encoding enc = new UTF8Encoding();
                string decryptString = string.Empty;

                while (fs.Read(_byteArray, 0, 272) == 272)
                {
                    readedBufferSize += 272;

                    byteArray = DecryptWithNoPadding(
                        _byteArray,
                        _key, _iv);

                    decryptString += enc.GetString(byteArray);

                    if (((byteArray[255] == 0x20 &&
                        byteArray[254] == 0x20) ||
                        (byteArray[255] == 0x10 &&
                        byteArray[254] == 0x10)) && 
                        decryptString.IndexOf("</HeaderData>") != -1)
                    {
                        break;
                    }
                }

                int iTemp = 0;

                // readedBufferSize counts bytes consumed, and the loop breaks before writing once
                // no more than 256 bytes remain past it, leaving that chunk in _byteArray for the
                // last-buffer step. For example, with an 816-byte file and one header chunk, the
                // header leaves the count at 272, the first body chunk brings it to 544 and is
                // written since 816 > 800, and the second brings it to 816 and breaks because 816
                // <= 1072.
                while ((iTemp = fs.Read(_byteArray, 0, 272)) == 272)
                {
                    long nextCryptBufferSize = (bufferSize - readedBufferSize) > 272L ? 272L : bufferSize - readedBufferSize;
                    readedBufferSize += nextCryptBufferSize;
                    iTemp = 256;

                    if (bufferSize <= (readedBufferSize + 256))
                    {
                        break;
                    }

                    byteArray = DecryptWithNoPadding(
                        _byteArray,
                        _key, _iv);

                    outFileStream.Write(byteArray, 0, iTemp);
                }
                //Last buffer
                if (iTemp > 0)
                {
                    byteArray = DecryptWithNoPadding(_byteArray, _key, _iv);

                    // After the break iTemp is 256, so only the plaintext part is scanned.
                    // Trailing 0x10 and 0x20 bytes are dropped and the write stops at the first
                    // other byte, so a zero fill is kept; if all scanned bytes are 0x10 or 0x20,
                    // nothing is written.
                    for (int i = iTemp - 1; i >= 0; i--)
                    {
                        if (byteArray[i] != 0x10 &&
                            byteArray[i] != 0x20)
                        {
                            outFileStream.Write(byteArray, 0, i + 1);
                            break;
                        }
                    }
                }

                outFileStream.Seek(0, SeekOrigin.Begin);
            }
            catch (System.Exception e)
            {
                Log(e.ToString());
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Every message from this class goes to OBRARENLogger at INFO level.
        /// </summary>
        protected void Log(string msg)
        {
            OBRARENLogger.Log(string.Format(msg), Kies.Interface.Util.LOG_LEVEL.INFO);
        }
    }
}
