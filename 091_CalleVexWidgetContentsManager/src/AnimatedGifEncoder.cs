using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Writes an animated GIF of the photo slide: each frame is encoded as a GIF by System.Drawing
    /// and joined to the others with its own colour table, the delay between frames and the
    /// number of repeats (0 repeats for ever).
    /// </summary>
    public class AnimatedGifEncoder
    {
        private MemoryStream _output;
        private int _delay;
        private int _repeat = -1;
        private bool _firstFrame;

        /// <summary>
        /// Starts a new image in memory.
        /// </summary>
        public void Start()
        {
            _output = new MemoryStream();
            _firstFrame = true;
        }

        /// <summary>
        /// The time each following frame is shown, in milliseconds.
        /// </summary>
        public void SetDelay(int milliseconds)
        {
            _delay = milliseconds / 10;
        }

        /// <summary>
        /// How many times the frames are played again; 0 plays them for ever, -1 once.
        /// </summary>
        public void SetRepeat(int repeat)
        {
            _repeat = repeat;
        }

        public void AddFrame(Image frame)
        {
            byte[] gif;
            using (MemoryStream single = new MemoryStream())
            {
                frame.Save(single, ImageFormat.Gif);
                gif = single.ToArray();
            }

            int packed = gif[10];
            int tableLength = (packed & 0x80) != 0 ? 3 << ((packed & 7) + 1) : 0;
            if (_firstFrame)
            {
                // GIF89a (for the extensions) with the first frame's screen size, without a
                // global colour table.
                _output.Write(System.Text.Encoding.ASCII.GetBytes("GIF89a"), 0, 6);
                _output.Write(gif, 6, 4);
                _output.WriteByte(0);
                _output.Write(gif, 11, 2);
                if (_repeat >= 0)
                {
                    _output.Write(new byte[] { 0x21, 0xFF, 11 }, 0, 3);
                    byte[] app = System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0");
                    _output.Write(app, 0, app.Length);
                    _output.Write(new byte[] { 3, 1, (byte)(_repeat & 0xFF), (byte)(_repeat >> 8), 0 }, 0, 5);
                }
                _firstFrame = false;
            }

            // Graphic control extension: the delay before the next frame.
            _output.Write(new byte[] { 0x21, 0xF9, 4, 0, (byte)(_delay & 0xFF), (byte)(_delay >> 8), 0, 0 }, 0, 8);

            int pos = 13 + tableLength;
            while (gif[pos] == 0x21)
            {
                pos += 2;
                while (gif[pos] != 0) pos += gif[pos] + 1;
                pos++;
            }

            // Image descriptor, with the frame's global table moved in as its local table.
            _output.Write(gif, pos, 9);
            int localPacked = gif[pos + 9];
            int localLength = (localPacked & 0x80) != 0 ? 3 << ((localPacked & 7) + 1) : 0;
            if (localLength == 0 && tableLength > 0)
            {
                _output.WriteByte((byte)(0x80 | (packed & 7)));
                _output.Write(gif, 13, tableLength);
            }
            else
            {
                _output.WriteByte((byte)localPacked);
                _output.Write(gif, pos + 10, localLength);
            }
            pos += 10 + localLength;

            // LZW code size and the data blocks up to their terminator.
            int start = pos++;
            while (gif[pos] != 0) pos += gif[pos] + 1;
            pos++;
            _output.Write(gif, start, pos - start);
        }

        public void Finish()
        {
            _output.WriteByte(0x3B);
        }

        public MemoryStream Output()
        {
            return _output;
        }
    }
}
