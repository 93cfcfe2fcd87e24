/*
 * Stores a serialized HeaderData record followed by arbitrary content in one file, both encrypted
 * with Rijndael under a fixed key and IV, and reads them back. SaveToFileStream serializes the
 * header to XML and cuts header and content into 256-byte plaintext blocks. It pads the last
 * header block with spaces and the last content block with zero bytes, and encrypts each block on
 * its own into 272 bytes. Initialize decrypts blocks from the start until it finds the end of the
 * header XML, then deserializes them into the _header field that the Get and SetHeaderData methods
 * expose. The LoadStream overloads skip the same header blocks and write the decrypted content,
 * minus trailing zeros of its last block, to an owned MemoryStream or a caller's FileStream.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// Plain record that XmlSerializer turns into the file header; its public properties become the
    /// XML elements that the readers scan through until the closing HeaderData tag.
    /// </summary>
    public class HeaderData
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build the object in
        /// Initialize; it leaves every property at its default.
        /// </summary>
        public HeaderData()
        {
        }

        /// <summary>
        /// Leaves superKey and guiTemplete null and zipType at ZipType.non.
        /// </summary>
        public HeaderData(string ver, string pass)
        {
            version = ver;
            password = pass;

            superKey = null;
            guiTemplete = null;
            zipType = ZipType.non;

        }

        /// <summary>
        /// zipType is still fixed to ZipType.non here; only the five-argument form sets it.
        /// </summary>
        public HeaderData(string ver, string pass, string skey, string gui)
        {
            version = ver;
            password = pass;

            superKey = skey;
            guiTemplete = gui;
            zipType = ZipType.non;
        }

        public HeaderData(string ver, string pass, string skey, string gui, ZipType ziptype)
        {
            version = ver;
            password = pass;

            superKey = skey;
            guiTemplete = gui;
            zipType = ziptype;
        }

        public string version { get; set; }

        public string password { get; set; }

        public string superKey { get; set; }

        public string guiTemplete { get; set; }

        public ZipType zipType { get; set; }
    }

    public class StreamCrypto
    {
        /// <summary>
        /// Key and IV are turned into bytes with ASCII on every call. Rijndael takes a key of 16,
        /// 24 or 32 bytes and a 16-byte IV, so a change here must keep those lengths and stay the
        /// same between writing and reading a file.
        /// </summary>
        private const string _rgbKey = "PLACEHOLDER-KEY-32-CHARACTERS-00";
        private const string _rgbIV = "PLACEHOLDER-IV16";

        private string _filePath;
        /// <summary>
        /// Owned by this object: LoadStream() replaces it and Close() releases it, so a stream
        /// returned by LoadStream() becomes unusable after either call.
        /// </summary>
        private MemoryStream _memoryStream;
        /// <summary>
        /// Starts as an empty record so the getters work before Initialize; a failed Initialize
        /// leaves the previous value in place.
        /// </summary>
        private HeaderData _header = new HeaderData();

        public StreamCrypto(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Fills _header from the file at _filePath, so it must run before GetHeaderData returns
        /// values from the file. Errors such as a missing file or bad XML are only logged.
        /// </summary>
        public void Initialize()
        {
            FileStream fs = null;

            // 272 is 256 plaintext bytes plus 16: Rijndael.Create defaults to 128-bit blocks, CBC
            // and PKCS7 padding, so a full 256-byte block gains one whole padding block when
            // encrypted.
            byte[] arrBuffer = new byte[16 + 256];
            byte[] arrPlain;

            MemoryStream msPlainStream = new MemoryStream();

            try
            {
                fs = File.OpenRead(_filePath);
                int readBytes = fs.Read(arrBuffer, 0, 16 + 256);

                // A short read means end of file and ends the loop even if no header end was seen;
                // deserialization then throws and the error is logged.
                while (readBytes == (16 + 256))
                {
                    arrPlain = Decrypt(arrBuffer, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));

                    msPlainStream.Write(arrPlain, 0, arrPlain.Length);

                    // SaveToFileStream pads the header's last block with spaces, so two spaces at
                    // the end plus the closing tag somewhere in the text so far mark the end of
                    // the header. The whole buffer is decoded again for each block.
                    if (arrPlain[255] == ' ' && arrPlain[254] == ' ' && System.Text.Encoding.UTF8.GetString(msPlainStream.ToArray()).IndexOf("</HeaderData>") != -1)
                    {
                        break;
                    }

                    readBytes = fs.Read(arrBuffer, 0, 16 + 256);
                }

                fs.Close();

                // The padding spaces stay in the stream; XML allows trailing whitespace, so the
                // deserializer accepts them. The namespace argument must match the one
                // SaveToFileStream uses.
                msPlainStream.Seek(0, SeekOrigin.Begin);
                XmlSerializer xmlHeader = new XmlSerializer(typeof(HeaderData), "CalleVex.Common.Util");
                _header = (HeaderData)xmlHeader.Deserialize(msPlainStream);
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

                if (msPlainStream != null)
                {
                    msPlainStream.Close();
                }
            }
        }

        /// <summary>
        /// Releases the stream from LoadStream(); a second call does nothing because the field is
        /// set to null.
        /// </summary>
        public void Close()
        {
            if (_memoryStream != null)
            {
                _memoryStream.Close();
                _memoryStream = null;
            }
        }

        /// <summary>
        /// Stores the reference itself, so later calls to SetHeaderData(string, string) also change
        /// the caller's object.
        /// </summary>
        public void SetHeaderData(HeaderData header)
        {
            _header = header;
        }

        /// <summary>
        /// Changes the current record in place; superKey, guiTemplete and zipType keep their
        /// values.
        /// </summary>
        public void SetHeaderData(string version, string password)
        {
            _header.version = version;
            _header.password = password;
        }

        /// <summary>
        /// Returns the stored object, not a copy.
        /// </summary>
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
        ///  Encrypts the data in the specified byte array using the  
        ///  algorithm, key, and initialization vector provided
        /// </summary>
        /// <param name="data">an array of byte to be encrypted</param>
        /// <param name="key">the key in Encoded format without anything encrypted </param>
        /// <param name="iv">the iv in Encoded format without anything encrypted </param>
        /// <returns>An array of encrypted data</returns>
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            // Each call builds a new transform, so every 256-byte block starts its CBC chain from
            // the same IV, and Decrypt can turn any single 272-byte block back into plaintext.
            using (Rijndael algorithm = Rijndael.Create())
            {
                using (ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv))
                {
                    return Crypt(data, key, iv, encryptor);
                }
            }
        }

        /// <summary>
        /// Decrypts the data in the specified byte array using the  
        /// algorithm, key, and initialization vector provided
        /// </summary>
        /// <param name="data">an array of encrypted byte to be decrypted</param>
        /// <param name="key">the key in Encoded format without anything encrypted </param>
        /// <param name="iv">the iv in Encoded format without anything encrypted </param>
        /// <returns>An array of decrypted data</returns>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Rijndael algorithm = Rijndael.Create())
            {
                using (ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv))
                {
                    return Crypt(data, key, iv, decryptor);
                }
            }
        }

        /// <summary>
        /// Disposing the CryptoStream at the end of the using block flushes the final padded block,
        /// so ToArray must come after it. key and iv are not used here because cryptor already
        /// holds them.
        /// </summary>
        private static byte[] Crypt(byte[] data, byte[] key, byte[] iv, ICryptoTransform cryptor)
        {
            MemoryStream memoryStream = new MemoryStream();

            using (Stream cryptoStream = new CryptoStream(memoryStream, cryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(data, 0, data.Length);
            }

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Overwrites _filePath with header then content. It writes the header passed in, not
        /// _header, and leaves _header unchanged. On any exception it returns false without
        /// logging, and whatever was written stays on disk.
        /// </summary>
        public bool SaveToFileStream(HeaderData header, Stream inputMemStream)
        {
            int writtenByte = 0;

            byte[] arrPlain = new byte[256];
            byte[] arrEncryted = null;

            FileStream fs = null;
            MemoryStream msPlainStream = null;

            try
            {
                fs = File.Create(_filePath);
                Log(string.Format("{0} is opened", _filePath));
                msPlainStream = new MemoryStream();

                XmlSerializer xmlHeader = new XmlSerializer(typeof(HeaderData), "CalleVex.Common.Util");
                xmlHeader.Serialize(msPlainStream, header);
                msPlainStream.Seek(0, SeekOrigin.Begin);

                // Example: 600 bytes of header XML give reads of 256, 256 and 88; the third block
                // gets 168 spaces, so the header takes 3 × 272 = 816 bytes on disk. A header whose
                // length is an exact multiple of 256 ends with a block made only of spaces.
                while (true)
                {
                    int readBytes = msPlainStream.Read(arrPlain, 0, 256);

                    writtenByte += readBytes;

                    if (readBytes < 256)
                    {
                        for (int i = readBytes; i < 256; i++)
                        {
                            // Spaces rather than zeros, so the readers' test on the last two bytes
                            // matches and the XML still parses.
                            arrPlain[i] = 0x20;
                        }

                        arrEncryted = Encrypt(arrPlain, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                        fs.Write(arrEncryted, 0, arrEncryted.Length);
                        break;
                    }

                    arrEncryted = Encrypt(arrPlain, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                    fs.Write(arrEncryted, 0, arrEncryted.Length);
                }

                msPlainStream.Close();
                // inputMemStream must be seekable; it is read from its start whatever its current
                // position.
                inputMemStream.Seek(0, SeekOrigin.Begin);

                // Example: 300 content bytes give one full block and a block of 44 bytes plus 212
                // zeros. An empty stream still writes one block of zeros, which the loaders trim
                // back to nothing.
                while (true)
                {
                    int readBytes = inputMemStream.Read(arrPlain, 0, 256);

                    writtenByte += readBytes;

                    if (readBytes < 256)
                    {
                        for (int i = readBytes; i < 256; i++)
                        {
                            arrPlain[i] = 0;
                        }

                        arrEncryted = Encrypt(arrPlain, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                        fs.Write(arrEncryted, 0, arrEncryted.Length);
                        break;
                    }

                    arrEncryted = Encrypt(arrPlain, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                    fs.Write(arrEncryted, 0, arrEncryted.Length);
                }

                fs.Flush();
                fs.Close();
                Log(string.Format("{0} is closed.", _filePath));
            }
            catch
            {
                if (msPlainStream != null)
                {
                    msPlainStream.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Decrypts the content part of the file into a fresh MemoryStream kept in _memoryStream
        /// and returns it at position 0. On error the message is logged and the stream is returned
        /// as far as it was filled, without rewinding.
        /// </summary>
        public MemoryStream LoadStream()
        {
            byte[] arrBuffer = new byte[272];
            byte[] arrPlain = null;

            if (_memoryStream != null)
            {
                _memoryStream.Close();
            }

            _memoryStream = new MemoryStream();

            FileStream fs = null;

            try
            {
                // header part잘라내기
                fs = File.OpenRead(_filePath);
                int readBytes = fs.Read(arrBuffer, 0, 272);
                string decryptString = string.Empty;

                // Skips the header blocks with the same end test as Initialize, but works on the
                // decoded text instead of the raw bytes.
                while (readBytes == 272)
                {
                    arrPlain = Decrypt(arrBuffer, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                    decryptString += System.Text.Encoding.UTF8.GetString(arrPlain);
                    if (arrPlain[255] == ' ' && arrPlain[254] == ' ' && decryptString.IndexOf("</HeaderData>") != -1)
                        break;

                    readBytes = fs.Read(arrBuffer, 0, 272);
                }

                // Each block is written once the next one is read; the last one goes without the
                // zero bytes that pad it.
                arrPlain = null;
                while (true)
                {
                    readBytes = fs.Read(arrBuffer, 0, 272);

                    // A read shorter than 272, normally 0 at end of file, ends the loop. With the
                    // 300-byte example, the held second block has 212 trailing zeros, so 44 bytes
                    // are written and the output is 300 bytes long.
                    if (readBytes != 272)
                    {
                        int nStopPos = 0;
                        if (arrPlain != null)
                        {
                            while (nStopPos < arrPlain.Length && arrPlain[arrPlain.Length - nStopPos - 1] == 0)
                            {
                                nStopPos++;
                            }

                            _memoryStream.Write(arrPlain, 0, arrPlain.Length - nStopPos);
                        }
                        break;
                    }

                    if (arrPlain != null)
                        _memoryStream.Write(arrPlain, 0, arrPlain.Length);
                    arrPlain = Decrypt(arrBuffer, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                }

                fs.Close();

                _memoryStream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                Log(e.ToString());

                if (fs != null)
                    fs.Close();
            }

            return _memoryStream;
        }

        /// <summary>
        /// Decodes the content the same way as LoadStream(), but writes to the caller's stream,
        /// which must be writable and seekable. The stream stays open and is rewound to position 0
        /// afterwards. Any exception is logged and gives false.
        /// </summary>
        public bool LoadStream(FileStream outFileStream)
        {
            byte[] arrBuffer = new byte[272];
            byte[] arrPlain = null;

            FileStream fs = null;

            try
            {
                // header part잘라내기
                fs = File.OpenRead(_filePath);
                int readBytes = fs.Read(arrBuffer, 0, 272);
                string decryptString = string.Empty;

                while (readBytes == 272)
                {
                    arrPlain = Decrypt(arrBuffer, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                    decryptString += System.Text.Encoding.UTF8.GetString(arrPlain);
                    if (arrPlain[255] == ' ' && arrPlain[254] == ' ' && decryptString.IndexOf("</HeaderData>") != -1)
                        break;

                    readBytes = fs.Read(arrBuffer, 0, 272);
                }

                // Each block is written once the next one is read; the last one goes without the
                // zero bytes that pad it.
                arrPlain = null;
                while (true)
                {
                    readBytes = fs.Read(arrBuffer, 0, 272);

                    if (readBytes != 272)
                    {
                        int nStopPos = 0;
                        if (arrPlain != null)
                        {
                            while (nStopPos < arrPlain.Length && arrPlain[arrPlain.Length - nStopPos - 1] == 0)
                            {
                                nStopPos++;
                            }

                            outFileStream.Write(arrPlain, 0, arrPlain.Length - nStopPos);
                        }
                        break;
                    }

                    if (arrPlain != null)
                        outFileStream.Write(arrPlain, 0, arrPlain.Length);
                    arrPlain = Decrypt(arrBuffer, System.Text.Encoding.ASCII.GetBytes(_rgbKey), System.Text.Encoding.ASCII.GetBytes(_rgbIV));
                }

                fs.Close();

                outFileStream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                Log(e.ToString());

                if (fs != null)
                    fs.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forwards to OBRARENLogger with 3 as the second argument; Initialize, SaveToFileStream
        /// and both LoadStream overloads report through here.
        /// </summary>
        protected void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
    }
}
