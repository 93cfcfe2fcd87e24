/*
 * Reads, extracts, appends and strips audio kept at the tail of a JPEG file. A trailing block
 * records where the audio bytes sit: the QDIO marker, four version bytes, a count, the audio start
 * and end offsets, a size, then the QDIOBS marker. QdioSet locates and parses such a block from
 * the file end, and its ToBytes builds one for appending. Extraction copies the audio range into a
 * temp .wav named from the image path, and SaveAudioJPEGImage appends that same temp file, so both
 * must get the same path string. RemoveAudioData truncates the file at the audio start, dropping
 * the audio and the block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Kies.Common.Util
{
    public static class SoundAndShotImageHelper
    {
        #region Public Methods

        /// <summary>
        /// Def Audio 파일인지 파악해서 true/false 
        /// </summary>
        /// <param name="audioJpegPath">Audio Jpeg Path</param>
        /// <returns>has Audio Info</returns>
        public static bool HasAudio(string audioJpegPath)
        {
            // CreateFromFile returns null when no valid block is found, so a missing block and a
            // zero-length audio range both count as no audio.
            var qdioSet = QdioSet.CreateFromFile(audioJpegPath);

            if (qdioSet != null && qdioSet.AudioSize != 0)
                return true;

            return false;
        }


        /// <summary>
        /// Audio Jpeg 파일의 오디오 부분만 추출한다.
        /// </summary>
        /// <param name="audioJpegPath">Audio Jpeg Path</param>
        /// <returns>Extracted Audio Temp File Path</returns>
        public static string ExtractionAudioData(string audioJpegPath)
        {
            // Unlike HasAudio, a missing block throws here, but a zero-size range still produces
            // an empty temp file.
            var qdioSet = QdioSet.CreateFromFile(audioJpegPath);
            if (qdioSet == null)
                throw new Exception("Not Audio JPEG file.");

            string extractAudioFilePath = GetExtractAudioFilePath(audioJpegPath);
            if (!string.IsNullOrEmpty(extractAudioFilePath))
            {
                // FileMode.Create overwrites any earlier extraction made for the same image path.
                using (FileStream audioJpegStream = File.OpenRead(audioJpegPath))
                using (FileStream audioFileStream = new FileStream(extractAudioFilePath, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[4 * 1024];
                    int length = qdioSet.AudioSize;
                    audioJpegStream.Seek(qdioSet.AudioStart, SeekOrigin.Begin);
                    do
                    {
                        // Copies in chunks of at most 4096 bytes and never past the audio range;
                        // e.g. 10000 bytes of audio are read as 4096, 4096 and 1808. A zero read
                        // from a short file ends the loop early.
                        int readSize = buffer.Length > length ? length : buffer.Length;
                        int readedSize = audioJpegStream.Read(buffer, 0, readSize);
                        if (readedSize <= 0)
                            break;
                        audioFileStream.Write(buffer, 0, readedSize);
                        length -= readedSize;
                    }
                    while (length > 0);
                }

                if (File.Exists(extractAudioFilePath))
                    return extractAudioFilePath;
            }

            // Reached when no temp file exists after the copy.
            return null;
        }

        /// <summary>
        /// audio jpeg 이미지 파일에 오디오를 저장한다.
        /// </summary>
        /// <param name="audioJpegPath">image file path</param>
        public static void SaveAudioJPEGImage(string audioJpegPath)
        {
            // Nothing happens unless a temp file for this exact path string exists, such as one
            // written by ExtractionAudioData.
            string extractAudioFilePath = GetExtractAudioFilePath(audioJpegPath);
            if (File.Exists(extractAudioFilePath))
            {
                using (FileStream audioJpegStream = File.OpenWrite(audioJpegPath))
                using (FileStream extractFileAudioStream = File.OpenRead(extractAudioFilePath))
                {
                    // Writing starts at the current end, so the new audio begins at the old file
                    // length; any bytes already in the file, including an earlier block, stay
                    // ahead of it.
                    audioJpegStream.Seek(0, SeekOrigin.End);
                    QdioSet newQdio = new QdioSet();
                    newQdio.Ver = "0.0.0.2";
                    newQdio.Count = 1;
                    // Offsets are kept as 32-bit ints; e.g. a 500000-byte image with 20000 bytes
                    // of audio gives AudioStart 500000 and AudioEnd 520000.
                    newQdio.AudioStart = (int)audioJpegStream.Position;
                    newQdio.AudioEnd = newQdio.AudioStart + (int)extractFileAudioStream.Length;

                    //write audio
                    byte[] buffer = new byte[4 * 1024];
                    int nReadedSize = 0;
                    while ((nReadedSize = extractFileAudioStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        audioJpegStream.Write(buffer, 0, nReadedSize);
                    }

                    //write qdio set
                    byte[] qdioBuffer = newQdio.ToBytes();
                    // The block goes last, so CreateFromFile can find it by reading backward from
                    // the end.
                    audioJpegStream.Write(qdioBuffer, 0, qdioBuffer.Length);
                }
            }
        }

        /// <summary>
        /// audio shot 이미지의 오디오란을 제거
        /// </summary>
        /// <param name="audioJpegPath">이미지 파일 경로</param>
        public static void RemoveAudioData(string audioJpegPath)
        {
            QdioSet currentQdio = QdioSet.CreateFromFile(audioJpegPath);
            if (currentQdio != null)
            {
                using (FileStream audioJpegFileStream = File.OpenWrite(audioJpegPath))
                {
                    // Cutting the length to AudioStart removes the audio and everything after it,
                    // including the trailing block.
                    audioJpegFileStream.SetLength(currentQdio.AudioStart);
                }
                //reload stream
                using (FileStream audioJpegFileStream = File.OpenRead(audioJpegPath)) { }
            }
        }

        #endregion

        #region Util Methods

        /// <summary>
        ///  추출해낼 오디오 파일명을 리턴, 폴더 생성을 포함한다.
        /// </summary>
        /// <param name="audioJpegPath">이미지 파일명</param>
        /// <returns>추출해낼 오디오 파일명</returns>
        private static string GetExtractAudioFilePath(string audioJpegPath)
        {
            // Temp files go in a fixed folder under the user's roaming application data, which is
            // created on first use.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies";
            string tempFolderPath = Path.Combine(folderPath, "TempAudioJPEG");
            if (!Directory.Exists(tempFolderPath))
                Directory.CreateDirectory(tempFolderPath);

            // The name is the path string's hash code, so the same string maps to the same .wav
            // within a process. Different paths whose hashes collide share one file.
            return Path.Combine(tempFolderPath, audioJpegPath.GetHashCode().ToString() + ".wav");
        }

        #endregion


        /// <summary>
        /// In-memory form of the trailing block; AudioStart and AudioEnd are absolute byte offsets
        /// into the image file.
        /// </summary>
        private class QdioSet
        {
            #region Enum / Constant


            public const string QDIO = "QDIO";
            public const string QDIOBS = "QDIOBS";
            #endregion

            #region Properties

            public string Ver { get; set; }
            public int AudioStart { get; set; }
            public int AudioEnd { get; set; }
            public int Count { get; set; }

            // 오디오가 없으면 값이 0이어야한다.
            public int AudioSize
            {
                get
                {
                    return AudioEnd - AudioStart;
                }
            }

            #endregion

            #region Methods


            /// <summary>
            /// bytes 배열에서 QdioSet을 생성한다.
            /// </summary>
            /// <param name="qdioBytes">bytes</param>
            /// <returns>QdioSet</returns>
            public static QdioSet CraeteFromBytes(byte[] qdioBytes)
            {

                // A buffer that still begins with the QDIO marker has it dropped, so the fields
                // below are read from offset 0 either way.
                string qdioHeaderString = System.Text.Encoding.ASCII.GetString(qdioBytes, 0, 4);
                if (qdioHeaderString == QDIO)
                    qdioBytes = qdioBytes.Skip(4).ToArray();

                var qdioSet = new QdioSet();



                qdioSet.Ver = string.Format("{0}.{1}.{2}.{3}",
                            ((char)qdioBytes[3]).ToString(),
                            ((char)qdioBytes[2]).ToString(),
                            ((char)qdioBytes[1]).ToString(),
                            ((char)qdioBytes[0]).ToString());

                qdioSet.Ver = qdioSet.Ver.Replace("\0", "0"); //value "\0" to 0 


                // Count, AudioStart and AudioEnd follow the four version bytes as 32-bit integers
                // at offsets 4, 8 and 12.
                qdioSet.Count = BitConverter.ToInt32(qdioBytes, 4);
                qdioSet.AudioStart = BitConverter.ToInt32(qdioBytes, 8);
                qdioSet.AudioEnd = BitConverter.ToInt32(qdioBytes, 12);

                return qdioSet;
            }

            /// <summary>
            /// 파일 경로로 부터 QdioSet을 생성한다. 가져다 사용할때 항상 Null Check필!
            /// Audio가 없을 경우 Audio Q-Dio Set 에서 Null Return. 
            /// </summary>
            /// <param name="audioJpegPath">audio jpeg path</param>
            /// <returns>QdioSet</returns>
            public static QdioSet CreateFromFile(string audioJpegPath)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(audioJpegPath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] buffer = new byte[QDIOBS.Length];
                        // A file shorter than six bytes makes Seek throw, and the empty catch
                        // turns that into null, as it does for any other failure here.
                        fileStream.Seek(-buffer.Length, SeekOrigin.End);
                        if (fileStream.Read(buffer, 0, buffer.Length) == buffer.Length &&
                            Encoding.ASCII.GetString(buffer) == QDIOBS)
                        {
                            //read qdio set
                            fileStream.Seek(-10, SeekOrigin.End);
                            // The four bytes just before the six-byte QDIOBS marker, ten bytes
                            // from the end, are read as the block size.
                            buffer = new byte[4]; //qdio set size is 4 biyte
                            if (fileStream.Read(buffer, 0, buffer.Length) == buffer.Length)
                            {
                                int qdioSetSize = BitConverter.ToInt32(buffer, 0);

                                // The stream now sits six bytes before the end, and stepping back
                                // size + 4 from there is where the QDIO marker is expected; e.g. a
                                // size of 16 puts it 26 bytes from the end.
                                fileStream.Seek(-(qdioSetSize + 4), SeekOrigin.Current);
                                if (fileStream.Read(buffer, 0, buffer.Length) == buffer.Length &&
                                    Encoding.ASCII.GetString(buffer) == QDIO)
                                {
                                    buffer = new byte[qdioSetSize];
                                    fileStream.Read(buffer, 0, buffer.Length);
                                    var qdioSet = CraeteFromBytes(buffer);
                                    // A block whose range starts below zero, runs backward or ends
                                    // past the file length is treated as absent.
                                    if (qdioSet.AudioStart < 0 ||
                                        qdioSet.AudioEnd < qdioSet.AudioStart ||
                                        qdioSet.AudioEnd > fileStream.Length)
                                        return null;
                                    return qdioSet;
                                }
                            }
                        }
                    }
                }
                catch { }

                return null;
            }

            /// <summary>
            /// byte 배열로 변환한다.
            /// </summary>
            /// <returns>bytes</returns>
            public byte[] ToBytes()
            {
                List<byte> bytes = new List<byte>();
                bytes.AddRange(Encoding.ASCII.GetBytes(QDIO));
                var verParts = Ver.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                var chars = verParts.Select(s => s[0]);
                foreach (var c in chars.Reverse())
                {
                    if (c == '0')
                        bytes.Add(0);
                    else
                        bytes.Add(Convert.ToByte(c));
                }

                bytes.AddRange(BitConverter.GetBytes(Count));
                bytes.AddRange(BitConverter.GetBytes(AudioStart));
                bytes.AddRange(BitConverter.GetBytes(AudioEnd));
                // The size is taken before the end marker is added, so it counts the QDIO marker,
                // the four version bytes and three integers: 20 bytes.
                bytes.AddRange(BitConverter.GetBytes(bytes.Count));
                
                bytes.AddRange(Encoding.ASCII.GetBytes(QDIOBS));

                return bytes.ToArray();
            }

            #endregion
        }





    }
}
