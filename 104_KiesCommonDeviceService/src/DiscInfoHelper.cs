/*
 * Reads a CD drive's table of contents through Win32 device calls and turns it into a list of
 * tracks with audio flags and byte sizes. It can also eject the disc. The constructor opens one
 * read handle to the drive and caches it in cdHandle, and ReadTracks, Eject and ReadTOC all work
 * through that handle. ReadTracks fills DiscInfo.Toc once, then asks ReadTrack for each track's
 * size; ReadTrack converts the TOC's minute/second/frame addresses to sector numbers and
 * multiplies by the raw audio sector size. Close or Dispose releases the handle and disposes
 * DiscInfo.
 */
#region

using System;
using System.Runtime.InteropServices;
using Kies.Interface.Util;
using Microsoft.Win32.SafeHandles;

#endregion

namespace Kies.Common.DeviceService
{
    public class DiscInfoHelper : IDisposable
    {
        #region Constants

        protected const int NSECTORS = 13; //Number of sectors which I want to read at once

        //CD roms allow the tracks to be read at different speeds. If you want to be able to read with 
        //a speed lower than 1x, increase this constant (2 for 0.5x, 4 for 0.25x, ...)
        protected const int UNDERSAMPLING = 1;

        /// <summary>
        /// 2368 equals CB_AUDIO (2352) plus CB_QSUBCHANNEL (16).
        /// </summary>
        protected const int CB_CDDASECTOR = 2368; //also defined in kernel
        protected const int CB_QSUBCHANNEL = 16;

        protected const int CB_CDROMSECTOR = 2048; // raw sector size (~without sync bytes)
        /// <summary>
        /// Bytes in one raw audio sector; ReadTrack multiplies a sector count by this to get a byte
        /// size.
        /// </summary>
        protected const int CB_AUDIO = 2352;

        #endregion

        #region Fields

        /// <summary>
        /// Device handle opened by Open; both zero and -1 (the Win32 invalid-handle value) count as
        /// "no handle" everywhere in this class.
        /// </summary>
        private IntPtr cdHandle;

        private char _drive;
        /// <summary>
        /// Set only by Open after a good handle is obtained; once true, Open returns early without
        /// creating another handle.
        /// </summary>
        private bool _isOpened;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the TOC and the track list that ReadTracks fills; Close disposes it.
        /// </summary>
        public DiscInfo DiscInfo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Opening can fail without an exception (not a CD-ROM drive, or CreateFile failed);
        /// ReadTracks and Eject try Open again before they do anything.
        /// </summary>
        public DiscInfoHelper(char drive)
        {
            _drive = drive;
            DiscInfo = new DiscInfo();
            Open(drive);
        }

        /// <summary>
        /// Finalizer path: Dispose closes the handle if one was opened.
        /// </summary>
        ~DiscInfoHelper()
        {
            Dispose();
        }

        #endregion

        #region Methods

        #region Public Methods (6) 

        /// <summary>
        /// Closes only when a handle was opened, then suppresses finalization so the GC does not
        /// run Close a second time.
        /// </summary>
        public void Dispose()
        {
            if (_isOpened)
            {
                Close();
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the number of tracks, or -1 if the drive can't be opened, the TOC can't be read,
        /// or any track size comes out as zero. A TOC already read, with tracks, is reused, so
        /// repeated calls don't query the drive again.
        /// </summary>
        public int ReadTracks()
        {
            if (Open(_drive))
            {
                if (DiscInfo.Toc == null || DiscInfo.Tracks.Count == 0)
                {
                    // read the table of content
                    DiscInfo.Toc = ReadTOC();

                    if (DiscInfo.Toc != null)
                    {
                        // compute the size of the tracks
                        for (int i = 1; i <= DiscInfo.Toc.LastTrack; i++)
                        {
                            // Zero here means ReadTrack found no usable sector range for this
                            // track.
                            var trackSize = (int) TrackSize(i);
                            // error
                            if (trackSize == 0)
                            {
                                // Tracks added before the failing one stay in DiscInfo.Tracks.
                                return -1;
                            }

                            DiscInfo.Tracks.Add(new Track(IsAudioTrack(i), i, trackSize));
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            else
            {
                return -1;
            }

            return DiscInfo.Tracks.Count;
        }

        /// <summary>
        /// Opens the drive if needed and sends the eject request; returns true only when
        /// DeviceIoControl reports success (nonzero).
        /// </summary>
        public bool Eject()
        {
            if (!_isOpened)
            {
                if (!Open(_drive))
                {
                    return false;
                }
            }

            if (cdHandle != new IntPtr(-1) && cdHandle != IntPtr.Zero)
            {
                uint bytesReturned = 0;
                return Win32Helper.DeviceIoControl(cdHandle, Win32Helper.IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0,
                                                   IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero) != 0;
            }

            return false;
        }
        #endregion Public Methods 

        #region Private Methods (2) 

        /// <summary>
        /// Accepts the drive only if Windows reports it as a CD-ROM, then opens the raw device path
        /// with read access and read sharing, e.g. drive 'E' opens \\.\E:.
        /// </summary>
        private bool Open(char drive)
        {
            if (_isOpened)
            {
                return true;
            }

            if (Win32Helper.GetDriveType(drive + ":\\") == DriveTypes.DRIVE_CDROM)
            {
                cdHandle = Win32Helper.CreateFile(@"\\.\" + drive + ':',
                                                  Win32Helper.GENERIC_READ, Win32Helper.FILE_SHARE_READ,
                                                  IntPtr.Zero, Win32Helper.OPEN_EXISTING, 0, IntPtr.Zero);

                if (cdHandle != new IntPtr(-1) && cdHandle != IntPtr.Zero)
                {
                    _isOpened = true;
                }
            }

            return _isOpened;
        }

        /// <summary>
        /// Same checks as Open, but the handle goes to the caller instead of being cached; the
        /// caller owns it and releases it with CloseHandle. Returns IntPtr.Zero on failure.
        /// </summary>
        private IntPtr OpenHandle(char drive)
        {
            if (Win32Helper.GetDriveType(drive + ":\\") == DriveTypes.DRIVE_CDROM)
            {
                IntPtr driveHandle = Win32Helper.CreateFile(@"\\.\" + drive + ':',
                                                  Win32Helper.GENERIC_READ, Win32Helper.FILE_SHARE_READ,
                                                  IntPtr.Zero, Win32Helper.OPEN_EXISTING, 0, IntPtr.Zero);

                if (driveHandle != new IntPtr(-1) && driveHandle != IntPtr.Zero)
                {
                    return driveHandle;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Ignores zero and -1, so OpenHandle's failure result can be passed in.
        /// </summary>
        private void CloseHandle(IntPtr driveHandle)
        {
            if (driveHandle != new IntPtr(-1) && driveHandle != IntPtr.Zero)
            {
                Win32Helper.CloseHandle(driveHandle);
            }
        }

        public void Close()
        {
            if (cdHandle != new IntPtr(-1) && cdHandle != IntPtr.Zero)
            {
                Win32Helper.CloseHandle(cdHandle);
            }

            // Reset to zero so the handle checks in Eject and ReadTOC treat the drive as closed.
            cdHandle = IntPtr.Zero;
            DiscInfo.Dispose();
        }

        /// <summary>
        /// Sends IOCTL_CDROM_READ_TOC with cdToc as the output buffer, sized by Marshal.SizeOf.
        /// Returns the filled TOC, or null when there is no handle or the call fails.
        /// </summary>
        private CDToc ReadTOC()
        {
            bool read = false;
            var cdToc = new CDToc();

            if (cdHandle != new IntPtr(-1) && cdHandle != IntPtr.Zero)
            {
                uint bytesReturned = 0;
                read = Win32Helper.DeviceIoControl(cdHandle,
                                                   Win32Helper.IOCTL_CDROM_READ_TOC,
                                                   IntPtr.Zero,
                                                   0,
                                                   cdToc, (uint) Marshal.SizeOf(cdToc), ref bytesReturned, IntPtr.Zero)
                       != 0;
            }
            else
            {
                read = false;
            }

            if (!read)
            {
                return null;
            }

            return cdToc;
        }

        /// <summary>
        /// Track numbers start at 1 while TrackData is zero-based, hence track - 1. Bit 0x04 of the
        /// control field marks a data track, so a cleared bit counts as audio. An out-of-range
        /// track or a missing TOC gives false.
        /// </summary>
        private bool IsAudioTrack(int track)
        {
            if (DiscInfo.Toc == null)
            {
                return false;
            }

            bool ret;
            if (track >= DiscInfo.Toc.FirstTrack && track <= DiscInfo.Toc.LastTrack)
            {
                try
                {
                    ret = (DiscInfo.Toc.TrackData[track - 1].Control & 0x04) == 0;
                    return ret;
                }
                catch (IndexOutOfRangeException)
                {
                    ret = false;
                    return ret;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls ReadTrack with no buffer and zero offsets only to get the byte size; size stays 0
        /// when ReadTrack exits early.
        /// </summary>
        private uint TrackSize(int track)
        {
            uint size = 0;

            ReadTrack(track, null, ref size, 0, 0);

            return size;
        }

        /// <summary>
        /// Computes a track's sector range, optionally narrowed by StartSecond and Seconds2Read (75
        /// sectors per second), and writes its byte size to DataSize. Example: start 0, end 13349,
        /// StartSecond 10 and Seconds2Read 5 give start 750 and end 1125, so DataSize is 375 × 2352
        /// = 882000.
        /// </summary>
        private int ReadTrack(int track, byte[] Data, ref uint DataSize, uint StartSecond, uint Seconds2Read)
        {
            if (DiscInfo.Toc == null)
            {
                return 0;
            }

            if (track >= DiscInfo.Toc.FirstTrack && track <= DiscInfo.Toc.LastTrack)
            {
                //the actual sizes:
                int start = GetStartSector(track);
                if (-1 == start)
                {
                    return 0;
                }

                int end = GetEndSector(track);
                if (-1 == end)
                {
                    return 0;
                }

                // An offset that reaches or passes the track end is undone, so the range starts at
                // the track start again.
                start += (int) StartSecond*75;
                if (start >= end)
                {
                    start -= (int) StartSecond*75;
                }

                // A length that would reach or pass the end is ignored, and the range runs to the
                // track end.
                if (Seconds2Read > 0 && (start + Seconds2Read*75) < end)
                {
                    end = start + (int) Seconds2Read*75;
                }

                DataSize = (uint) ((end - start)*CB_AUDIO);

                if (Data != null)
                {
                    if (Data.Length >= DataSize)
                    {
                        return -1; //this is not the case here
                    }

                    return 0;
                }

                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Converts the track's TOC address from minutes, seconds and frames (75 per second) to a
        /// sector number, minus 150 frames (two seconds). Example: 00:02:00 gives 0*4500 + 2*75 + 0
        /// - 150 = 0. Returns -1 for an out-of-range track or index error, and 0 if there is no
        /// TOC.
        /// </summary>
        private int GetStartSector(int track)
        {
            if (DiscInfo.Toc == null)
            {
                return 0;
            }

            if (track >= DiscInfo.Toc.FirstTrack && track <= DiscInfo.Toc.LastTrack)
            {
                TRACK_DATA data;
                try
                {
                    data = DiscInfo.Toc.TrackData[track - 1];
                }
                catch (IndexOutOfRangeException)
                {
                    KiesLogger.Log(string.Format("[Disc] IndexOutOfRangeException Kies.Common.DeviceService.DiscInfo.GetStartSector"));
                    return -1;
                }

                return data.Address1*60*75 + data.Address2*75 + data.Address3 - 150;
            }

            return -1;
        }

        /// <summary>
        /// Reads the TOC entry after this track (TrackData[track], not track - 1), which is where
        /// the next track or the lead-out starts, and subtracts 151. Example: a next entry at
        /// 03:00:00 gives 13500 - 151 = 13349, so a track starting at sector 0 is 13349 × 2352
        /// bytes.
        /// </summary>
        private int GetEndSector(int track)
        {
            if (DiscInfo.Toc == null)
            {
                return 0;
            }

            if (track >= DiscInfo.Toc.FirstTrack && track <= DiscInfo.Toc.LastTrack)
            {
                TRACK_DATA data;
                try
                {
                    data = DiscInfo.Toc.TrackData[track];
                }
                catch (IndexOutOfRangeException)
                {
                    KiesLogger.Log(string.Format("[Disc] IndexOutOfRangeException Kies.Common.DeviceService.DiscInfo.GetEndSector "));
                    return -1;
                }
                return data.Address1*60*75 + data.Address2*75 + data.Address3 - 151;
            }

            return -1;
        }
        #endregion Private Methods 

        #endregion Methods
    }
}
