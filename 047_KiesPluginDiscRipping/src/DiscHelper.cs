using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Kies.Interface.Framework;
using Kies.Locale.Resources;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// The CD drive: reads the tracks of the audio CD from the track files that the system shows
    /// in the drive's root (Track01.cda, ...), and ejects the disc.
    /// </summary>
    public class DiscHelper
    {
        /// <summary>
        /// CD audio: 75 frames a second, 2352 bytes a frame.
        /// </summary>
        private const int FramesPerSecond = 75;
        private const int BytesPerFrame = 2352;

        public event Action<ObservableCollection<RippingItem>> RequestDiscInfoCompleted;
        public event Action<Exception> RequestDiscInfoFailed;
        public event Action RequestCanceled;

        private IPlugin _plugin;
        private string _driveLetter;
        private volatile bool _isCanceled;

        public DiscHelper(IPlugin plugin, string driveLetter)
        {
            _plugin = plugin;
            _driveLetter = driveLetter;
        }

        /// <summary>
        /// The root folder of a drive letter such as "D" or "D:".
        /// </summary>
        public static string GetDriveRoot(string driveLetter)
        {
            if (string.IsNullOrEmpty(driveLetter))
                return string.Empty;
            if (driveLetter.Length == 1)
                return driveLetter + ":" + Path.DirectorySeparatorChar;
            if (driveLetter.EndsWith(":"))
                return driveLetter + Path.DirectorySeparatorChar;
            return driveLetter;
        }

        public bool IsAudioCD(string driveLetter)
        {
            string root = GetDriveRoot(driveLetter);
            return Directory.Exists(root) && Directory.GetFiles(root, "*.cda").Length > 0;
        }

        /// <summary>
        /// Reads the tracks on a worker thread; the list (sorted by track number) or the error
        /// comes back through RequestDiscInfoCompleted or RequestDiscInfoFailed.
        /// </summary>
        public void RequestTracks(string driveLetter)
        {
            _isCanceled = false;
            _driveLetter = driveLetter;
            Thread thread = new Thread(() =>
            {
                try
                {
                    ObservableCollection<RippingItem> tracks = ReadTracks(driveLetter);
                    if (_isCanceled)
                    {
                        if (RequestCanceled != null)
                            RequestCanceled();
                    }
                    else if (RequestDiscInfoCompleted != null)
                        RequestDiscInfoCompleted(tracks);
                }
                catch (Exception ex)
                {
                    if (RequestDiscInfoFailed != null)
                        RequestDiscInfoFailed(ex);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void RequestCancel()
        {
            _isCanceled = true;
        }

        /// <summary>
        /// One item a track file, checked, titled as the list shows an unknown track until the
        /// album lookup names it.
        /// </summary>
        public ObservableCollection<RippingItem> ReadTracks(string driveLetter)
        {
            string root = GetDriveRoot(driveLetter);
            string[] files = Directory.GetFiles(root, "*.cda");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);

            var tracks = new ObservableCollection<RippingItem>();
            foreach (string file in files)
            {
                int trackNumber;
                long frames;
                ReadTrackFile(file, out trackNumber, out frames);

                tracks.Add(new RippingItem
                {
                    TrackNumber = trackNumber,
                    PathOnCDTrack = file,
                    PlayLength = frames / FramesPerSecond,
                    Size = frames * BytesPerFrame,
                    Title = string.Format("{0} {1:d2}", Res.MNU_TrackNo, trackNumber),
                    IsChecked = true,
                    CDNumber = 1,
                });
            }
            return tracks;
        }

        /// <summary>
        /// A track file is a 44-byte RIFF "CDDA" file; its format chunk holds the track number
        /// and the track's length in frames.
        /// </summary>
        public static void ReadTrackFile(string path, out int trackNumber, out long frames)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                byte[] header = reader.ReadBytes(20);
                if (header.Length < 20 || Encoding.ASCII.GetString(header, 0, 4) != "RIFF" || Encoding.ASCII.GetString(header, 8, 4) != "CDDA")
                    throw new InvalidDataException(string.Format("{0} is no CD track file.", path));

                reader.ReadUInt16();                // format version
                trackNumber = reader.ReadUInt16();
                reader.ReadUInt32();                // disc serial number
                reader.ReadUInt32();                // first frame
                frames = reader.ReadUInt32();
            }
        }

        [DllImport("winmm.dll", EntryPoint = "mciSendStringA", CharSet = CharSet.Ansi)]
        private static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr callback);

        /// <summary>
        /// Opens the drive's tray.
        /// </summary>
        public void Eject()
        {
            try
            {
                string alias = "cd" + _driveLetter.TrimEnd(':');
                mciSendString(string.Format("open {0}: type cdaudio alias {1}", _driveLetter.TrimEnd(':'), alias), null, 0, IntPtr.Zero);
                mciSendString(string.Format("set {0} door open", alias), null, 0, IntPtr.Zero);
                mciSendString(string.Format("close {0}", alias), null, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                _plugin.PluginHost.KiesLogger.Log("[DiscRipping] " + ex.ToString());
            }
        }
    }
}
