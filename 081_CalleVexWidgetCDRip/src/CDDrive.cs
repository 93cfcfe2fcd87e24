// Stand-in for the CD-ROM drive reader (raw TOC and sector access through the Windows device
// driver), which is a device and can't be had here: no drive opens, so no track is listed.
using System;

namespace CalleVex.Widget.CDRip
{
    public class CDDrive
    {
        private char driveLetter = '\0';
        private int numTracks;

        /// <summary>
        /// Opens the drive with this letter; without a CD-ROM device it fails.
        /// </summary>
        public bool Open(char drive)
        {
            Close();
            return false;
        }

        public bool IsCDReady()
        {
            return driveLetter != '\0';
        }

        public bool Refresh()
        {
            numTracks = 0;
            return IsCDReady();
        }

        public int GetNumTracks()
        {
            return numTracks;
        }

        public bool IsAudioTrack(int track)
        {
            return track >= 1 && track <= numTracks;
        }

        public uint TrackSize(int track)
        {
            return 0;
        }

        public void Close()
        {
            driveLetter = '\0';
            numTracks = 0;
        }
    }
}
