// Stand-in for the MediaInfo library's .NET wrapper (MediaInfoLib), which no registry serves.
// Written from its callers in Kies.Common.Multimedia: it opens a file and answers the audio
// stream's ID, Duration (ms), BitRate (bits per sample), Channel(s) and SamplingRate. This
// replacement reads them from a RIFF WAVE header; other files do not open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MediaInfoLib
{
    public enum StreamKind
    {
        General,
        Video,
        Audio,
        Text,
        Other,
        Image,
        Menu,
    }

    public class MediaInfodll
    {
        private readonly Dictionary<string, string> _audio = new Dictionary<string, string>();

        /// <summary>
        /// "Info_Version" answers the library's version; other options answer an empty string.
        /// </summary>
        public string Option(string option, string value)
        {
            return option == "Info_Version" ? "MediaInfoLib - v0.7.13" : string.Empty;
        }

        /// <summary>
        /// 1 when the file is a WAVE file whose format chunk was read, else 0.
        /// </summary>
        public int Open(string fileName)
        {
            _audio.Clear();
            try
            {
                using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
                {
                    if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF")
                        return 0;
                    r.ReadInt32();
                    if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE")
                        return 0;

                    int formatTag = 0, channels = 0, sampleRate = 0, byteRate = 0, bits = 0;
                    while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                    {
                        string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                        int size = r.ReadInt32();
                        long next = r.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ")
                        {
                            formatTag = r.ReadInt16();
                            channels = r.ReadInt16();
                            sampleRate = r.ReadInt32();
                            byteRate = r.ReadInt32();
                            r.ReadInt16();
                            bits = r.ReadInt16();
                        }
                        else if (id == "data" && byteRate > 0)
                        {
                            _audio["ID"] = formatTag.ToString();
                            _audio["Duration"] = ((long)size * 1000 / byteRate).ToString();
                            _audio["BitRate"] = bits.ToString();
                            _audio["Channel(s)"] = channels.ToString();
                            _audio["SamplingRate"] = sampleRate.ToString();
                            return 1;
                        }
                        r.BaseStream.Position = next;
                    }
                }
            }
            catch (IOException)
            {
            }
            return 0;
        }

        public string Get(StreamKind streamKind, int streamNumber, string parameter)
        {
            string value;
            if (streamKind == StreamKind.Audio && streamNumber == 0 && _audio.TryGetValue(parameter, out value))
                return value;
            return string.Empty;
        }
    }
}
