/*
 * Parses an MP4 file loaded whole into memory. Walk steps through its boxes and descends into
 * containers. It carries the current track's handler type down so that the sample description is
 * read as video or audio. It takes the movie length from mvhd and hands the ilst box to ReadTags.
 * Text and Number then look up the collected tag payloads by four-character name. Any exception
 * while reading or parsing makes Read return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// The parts of an MP4 (ISO base media) file that the M4A and video readers take: the movie
    /// length, each track's handler, size and sample description, and the iTunes-style tags
    /// (moov/udta/meta/ilst) by their four-letter names.
    /// </summary>
    internal class Mp4File
    {
        public long Duration;          // seconds
        /// <summary>
        /// These are set from sample descriptions; when there are several tracks of one kind, the
        /// last one read wins.
        /// </summary>
        public bool HasVideo, HasAudio;
        public int Width, Height, SampleRate, Channels;
        public string VideoCodec = string.Empty, AudioCodec = string.Empty;
        public readonly Dictionary<string, byte[]> Tags = new Dictionary<string, byte[]>();

        private static readonly HashSet<string> Containers = new HashSet<string> { "moov", "trak", "mdia", "minf", "stbl", "udta", "ilst" };

        /// <summary>
        /// Null when the file has no movie box.
        /// </summary>
        public static Mp4File Read(string path)
        {
            try
            {
                byte[] data = File.ReadAllBytes(path);
                Mp4File mp4 = new Mp4File();
                bool movie = false;
                // Walk sets the movie flag when it meets a moov box; a file without one is not
                // treated as MP4.
                mp4.Walk(data, 0, data.Length, null, ref movie);
                return movie ? mp4 : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string Text(string name)
        {
            byte[] v;
            return Tags.TryGetValue(name, out v) ? Encoding.UTF8.GetString(v) : string.Empty;
        }

        /// <summary>
        /// The first number of a trkn/disk pair.
        /// </summary>
        public int Number(string name)
        {
            byte[] v;
            // trkn data starts with two reserved bytes, so the bytes 00 00 00 05 00 0C give track
            // 5.
            return Tags.TryGetValue(name, out v) && v.Length >= 4 ? Big16(v, 2) : 0;
        }

        private void Walk(byte[] d, int start, int end, string handler, ref bool movie)
        {
            int pos = start;
            while (pos + 8 <= end)
            {
                long size = Big32(d, pos);
                string type = Encoding.ASCII.GetString(d, pos + 4, 4);
                int header = 8;
                if (size == 1)
                {
                    // A size of 1 means a 64-bit size follows the type; the low half is cast to
                    // uint so that its top bit does not sign-extend. A size of 0 runs to the end
                    // of the enclosing range.
                    size = ((long)Big32(d, pos + 8) << 32) | (uint)Big32(d, pos + 12);
                    header = 16;
                }
                else if (size == 0)
                {
                    size = end - pos;
                }
                // A box that is too small, or that runs past its parent, stops the walk of this
                // range; this includes a size that Big32 reads as negative.
                if (size < header || pos + size > end)
                    return;
                int body = pos + header, stop = (int)(pos + size);

                if (type == "moov")
                    movie = true;
                if (Containers.Contains(type))
                {
                    // A trak box resets the handler, so one track's type does not carry into the
                    // next.
                    if (type == "ilst")
                        ReadTags(d, body, stop);
                    else
                        Walk(d, body, stop, type == "trak" ? null : handler, ref movie);
                }
                else if (type == "meta")
                {
                    // meta is a full box, so its four version and flag bytes come before its
                    // children.
                    Walk(d, body + 4, stop, handler, ref movie);
                }
                else if (type == "mvhd")
                {
                    // Version 1 uses 64-bit times: the timescale is at byte 20 and the duration at
                    // 24, against 12 and 16 in version 0. A timescale of 1000 and a duration of
                    // 245500 give 245 seconds after integer division.
                    bool v1 = d[body] == 1;
                    long scale = (uint)Big32(d, body + (v1 ? 20 : 12));
                    long length = v1 ? ((long)Big32(d, body + 24) << 32) | (uint)Big32(d, body + 28) : (uint)Big32(d, body + 16);
                    Duration = scale > 0 ? length / scale : 0;
                }
                else if (type == "hdlr")
                {
                    // The handler type sits after four version/flag bytes and four predefined
                    // bytes.
                    handler = Encoding.ASCII.GetString(d, body + 8, 4);
                    // the handler applies to the rest of this media box
                    Walk(d, stop, end, handler, ref movie);
                    return;
                }
                else if (type == "stsd" && handler != null)
                {
                    // After version/flags and the entry count come the first entry's size and
                    // format. entry points just past the format, so for video the width is 24
                    // bytes in. For audio the channel count is at 16 and the integer part of the
                    // sample rate is at 24.
                    string format = Encoding.ASCII.GetString(d, body + 12, 4);
                    int entry = body + 16;
                    if (handler == "vide")
                    {
                        HasVideo = true;
                        VideoCodec = format;
                        Width = Big16(d, entry + 24);
                        Height = Big16(d, entry + 26);
                    }
                    else if (handler == "soun")
                    {
                        HasAudio = true;
                        AudioCodec = format;
                        Channels = Big16(d, entry + 16);
                        SampleRate = Big16(d, entry + 24);
                    }
                }
                pos = stop;
            }
        }

        private void ReadTags(byte[] d, int start, int end)
        {
            int pos = start;
            while (pos + 8 <= end)
            {
                int size = Big32(d, pos);
                if (size < 8 || pos + size > end)
                    return;
                string name = Encoding.GetEncoding(28591).GetString(d, pos + 4, 4);
                int inner = pos + 8;
                if (inner + 16 <= pos + size && Encoding.ASCII.GetString(d, inner + 4, 4) == "data")
                {
                    // Only the first data box is read: its value follows 16 bytes of size, type,
                    // type indicator and locale. A later item with the same name replaces the
                    // earlier one.
                    int length = Big32(d, inner) - 16;
                    byte[] value = new byte[Math.Max(0, length)];
                    Array.Copy(d, inner + 16, value, 0, value.Length);
                    Tags[name] = value;
                }
                pos += size;
            }
        }

        private static int Big32(byte[] d, int i)
        {
            return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
        }

        private static int Big16(byte[] d, int i)
        {
            return (d[i] << 8) | d[i + 1];
        }
    }
}
