// Stand-in for CaptionLibrary of the VideoPlayerMediaKit assembly (the DirectShow players'
// caption reader that no registry serves). It reads the SAMI (.smi) or SubRip (.srt) file
// beside the video, keeps its own clock while playing, and posts WM_GRAPHNOTIFY to the window
// whenever the caption changes; HandleSMIFile then gives the text. Positions are in 100 ns units.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers
{
    public class CaptionLibrary
    {
        private const int WM_GRAPHNOTIFY = 0x8001;

        private readonly IntPtr _windowPtr;
        private readonly object _lock = new object();
        private List<KeyValuePair<long, string>> _captions = new List<KeyValuePair<long, string>>();
        private readonly Stopwatch _clock = new Stopwatch();
        private long _basePosition;
        private int _shownIndex = -1;
        private Timer _timer;

        public CaptionLibrary(string videoFileName, IntPtr windowPtr)
        {
            _windowPtr = windowPtr;
            if (string.IsNullOrEmpty(videoFileName))
                return;
            foreach (string ext in new string[] { ".smi", ".srt" })
            {
                string path = Path.ChangeExtension(videoFileName, ext);
                if (File.Exists(path))
                {
                    SetSubtitleFile(path);
                    break;
                }
            }
        }

        public bool IsSubtitleFile()
        {
            lock (_lock)
                return _captions.Count > 0;
        }

        /// <summary>
        /// Reads the captions of the file, by its extension: .srt as SubRip, anything else as SAMI.
        /// </summary>
        public void SetSubtitleFile(string path)
        {
            string text = File.ReadAllText(path, Encoding.Default);
            List<KeyValuePair<long, string>> captions =
                string.Equals(Path.GetExtension(path), ".srt", StringComparison.OrdinalIgnoreCase)
                ? ParseSrt(text) : ParseSmi(text);
            lock (_lock)
            {
                _captions = captions;
                _shownIndex = -1;
            }
        }

        public void SetPosition(long position)
        {
            lock (_lock)
            {
                _basePosition = position;
                if (_clock.IsRunning)
                    _clock.Restart();
                else
                    _clock.Reset();
            }
            Notify();
        }

        public void CaptionPlay()
        {
            lock (_lock)
            {
                _clock.Start();
                if (_timer == null)
                    _timer = new Timer(delegate { Notify(); }, null, 0, 100);
            }
        }

        public void CaptionPause()
        {
            lock (_lock)
            {
                _basePosition = CurrentPosition;
                _clock.Reset();
            }
        }

        public void CaptionStop()
        {
            CaptionPause();
            SetPosition(0);
        }

        public void CaptionClose()
        {
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                _clock.Reset();
                _captions = new List<KeyValuePair<long, string>>();
            }
        }

        /// <summary>
        /// The caption text at the current position; lParam is not needed for it.
        /// </summary>
        public string HandleSMIFile(IntPtr lParam)
        {
            lock (_lock)
            {
                int index = IndexAt(CurrentPosition);
                return index < 0 ? string.Empty : _captions[index].Value;
            }
        }

        private long CurrentPosition
        {
            get { return _basePosition + _clock.Elapsed.Ticks; }
        }

        private int IndexAt(long position)
        {
            int found = -1;
            for (int i = 0; i < _captions.Count && _captions[i].Key <= position; i++)
                found = i;
            return found;
        }

        private void Notify()
        {
            int index;
            lock (_lock)
            {
                index = IndexAt(CurrentPosition);
                if (index == _shownIndex)
                    return;
                _shownIndex = index;
            }
            if (_windowPtr == IntPtr.Zero)
                return;
            try
            {
                PostMessage(_windowPtr, WM_GRAPHNOTIFY, IntPtr.Zero, new IntPtr(index));
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private static string CleanText(string markup)
        {
            string text = Regex.Replace(markup, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = WebUtility.HtmlDecode(text).Replace("\r", string.Empty);
            string[] lines = text.Split('\n');
            List<string> kept = new List<string>();
            foreach (string line in lines)
            {
                string trimmed = line.Trim();
                if (trimmed.Length > 0)
                    kept.Add(trimmed);
            }
            return string.Join("\n", kept.ToArray());
        }

        /// <summary>
        /// SAMI: each &lt;SYNC Start=ms&gt; starts a caption that lasts until the next one; an
        /// empty one (&amp;nbsp;) clears the text.
        /// </summary>
        private static List<KeyValuePair<long, string>> ParseSmi(string text)
        {
            List<KeyValuePair<long, string>> captions = new List<KeyValuePair<long, string>>();
            MatchCollection syncs = Regex.Matches(text, @"<sync[^>]*start\s*=\s*[""']?(\d+)[^>]*>", RegexOptions.IgnoreCase);
            for (int i = 0; i < syncs.Count; i++)
            {
                int start = syncs[i].Index + syncs[i].Length;
                int end = i + 1 < syncs.Count ? syncs[i + 1].Index : text.Length;
                string body = text.Substring(start, end - start);
                int close = body.IndexOf("</body", StringComparison.OrdinalIgnoreCase);
                if (close >= 0)
                    body = body.Substring(0, close);
                long ms = long.Parse(syncs[i].Groups[1].Value, CultureInfo.InvariantCulture);
                captions.Add(new KeyValuePair<long, string>(ms * TimeSpan.TicksPerMillisecond, CleanText(body)));
            }
            return captions;
        }

        /// <summary>
        /// SubRip: blocks of a number, "hh:mm:ss,mmm --> hh:mm:ss,mmm" and text lines; the text is
        /// cleared at each end time.
        /// </summary>
        private static List<KeyValuePair<long, string>> ParseSrt(string text)
        {
            List<KeyValuePair<long, string>> captions = new List<KeyValuePair<long, string>>();
            string[] blocks = Regex.Split(text.Replace("\r", string.Empty).Trim(), @"\n\s*\n");
            foreach (string block in blocks)
            {
                Match m = Regex.Match(block, @"(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)[^\n]*\n?([\s\S]*)");
                if (!m.Success)
                    continue;
                captions.Add(new KeyValuePair<long, string>(SrtTime(m, 1), CleanText(m.Groups[9].Value)));
                captions.Add(new KeyValuePair<long, string>(SrtTime(m, 5), string.Empty));
            }
            // Where one caption starts as the last ends, the start wins over the clearing.
            captions.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : (a.Value.Length == 0 ? -1 : (b.Value.Length == 0 ? 1 : 0)));
            return captions;
        }

        private static long SrtTime(Match m, int group)
        {
            long ms = ((long.Parse(m.Groups[group].Value) * 60 + long.Parse(m.Groups[group + 1].Value)) * 60
                + long.Parse(m.Groups[group + 2].Value)) * 1000 + long.Parse(m.Groups[group + 3].Value);
            return ms * TimeSpan.TicksPerMillisecond;
        }
    }
}
