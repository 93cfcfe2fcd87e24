using System.Runtime.InteropServices;
using RocketDivision.StarBurnX;

namespace Kies.Plugin.DiscRipping
{
    public partial class StarburnRipper
    {
        /// <summary>
        /// Creates the track grabber; SetEncoding gives it its drive.
        /// </summary>
        private void InitializeGrabber()
        {
            if (_currentEncoder == null)
                _currentEncoder = new GrabberClass();
        }

        /// <summary>
        /// Ends the run after the track being grabbed, cancels the grab and stops a BASS
        /// fallback that is running.
        /// </summary>
        private void StopEncoding()
        {
            _isCanceled = true;
            if (_currentEncoder != null)
                _currentEncoder.Cancel();
            if (RippingCancelEvent != null)
                RippingCancelEvent();
        }
    }

    /// <summary>
    /// The MP3HD encoder's native library: encodes the WAV file at sourcePath to MP3HD at
    /// destinationPath (both UTF-16 paths) at bitrate bits a second; below 0 on failure.
    /// </summary>
    internal static class MP3HDEncoderWrapper
    {
        [DllImport("MP3HDEncoder.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int encode_mp3HD(byte[] sourcePath, byte[] destinationPath, int bitrate);
    }
}
