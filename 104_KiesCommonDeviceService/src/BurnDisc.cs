/*
 * Holds a disc's table of contents and its list of tracks. Each track is built from an audio flag,
 * a track number and a byte length, which the constructor turns into a whole-unit count.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Runtime.InteropServices.ComTypes;
using Kies.Locale.Resources;
using System.Windows.Threading;
using System.ServiceProcess;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceService
{
    public class Track
    {
        #region Property

        public bool Audio
        {
            get;
            set;
        }

        public int TrackNumber
        {
            get;
            set;
        }
        public int Size
        {
            get;
            set;
        }

        public int Length
        {
            get;
            set;
        }

        #endregion Property

        /// <summary>
        /// Length is the integer quotient of the given length by 2352, and the remainder is
        /// dropped: 4704 gives 2, and 5000 also gives 2. Size is not set here and stays 0.
        /// </summary>
        public Track(bool audio, int trackNumber, int length)
        {
            Audio = audio;
            TrackNumber = trackNumber;
            Length = length / 2352;
        }
    }

    public class DiscInfo : IDisposable
    {
        public CDToc Toc
        {
            get;
            set;
        }

        public IList<Track> Tracks
        {
            get;
            set;
        }

        public DiscInfo()
        {
            Tracks = new List<Track>();
        }

        ~DiscInfo()
        {
            Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
