/*
 * Tracks which optical drives hold a mounted CD and tells subscribers about insertions and
 * removals, with a flag saying whether the disc has audio tracks. A background scan waits two
 * seconds, collects ready CD-ROM drives that have a CDFS file system and a volume label into
 * _connectedDriveList, and on completion raises OnDiscInsertedEvent for each one. Handlers named
 * for the burning wrapper's events add drives to the same list or remove them. They then raise
 * OnDiscInsertedEvent or OnDiscEjectedEvent with a drive letter such as "E". The audio flag comes
 * from DiscInfoHelper reading the disc's table of contents.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.Util;
using CDBurnCOMLib;

#endregion

namespace Kies.Common.DeviceService
{
    public partial class DiscManagement : IDisposable
    {

        /// <summary>
        /// Snapshot of all drives; GetDriveInfo and GetEjectedDriveInfo replace it each time they
        /// run, and the background scan walks it.
        /// </summary>
        private List<DriveInfo> _driveList;
        /// <summary>
        /// Drives currently counted as holding a disc, filled by the scan and by AddDriveInfo.
        /// </summary>
        private List<DriveInfo> _connectedDriveList;

        public delegate void CDEventhandler(string driveLetter, bool isAudioCD);

        public event CDEventhandler OnDiscInsertedEvent;
        public event CDEventhandler OnDiscEjectedEvent;
        private BurningWraper _burningWrapper;

        #region Public Methods
        public DiscManagement()
        {
            Initialize();
        }

        #endregion

        #region EventHandler
        /// <summary>
        /// Runs on a BackgroundWorker thread. IsReady, DriveFormat and VolumeLabel can throw for a
        /// drive that disappears or has no media, so each drive is tried separately and a failure
        /// is only logged.
        /// </summary>
        private void searchDriveWroker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(2000);

            foreach(DriveInfo curDriveInfo in _driveList)
            {
                try
                {
                    if (curDriveInfo.IsReady && curDriveInfo.DriveType == DriveType.CDRom && curDriveInfo.DriveFormat.Equals("CDFS") && string.IsNullOrEmpty(curDriveInfo.VolumeLabel) == false)
                    {
                        _connectedDriveList.Add(curDriveInfo);
                        OBRARENLogger.Log(string.Format("[DiscManager]-Drive:{0},Volume:{1}", curDriveInfo.Name, curDriveInfo.VolumeLabel));
                    }
                }
                catch(Exception ex)
                {
                    OBRARENLogger.Log(string.Format("[DiscManager] - ErrorCode : {0}",ex.ToString()));
                    OBRARENLogger.Log(string.Format("[DiscManager] - InnserException : {0}",ex.InnerException));
                    OBRARENLogger.Log(string.Format("[DiscManager] - Message : {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// OnDiscInsertedEvent must have a subscriber by now, because Invoke on a null event
        /// throws. A Name of "E:\" is reported as "E".
        /// </summary>
        private void searchDriveWroker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(_connectedDriveList.Count > 0)
            {
                foreach(DriveInfo curDriveInfo in _connectedDriveList)
                {
                    OnDiscInsertedEvent.Invoke(curDriveInfo.Name.Replace(":\\",""), IsAudioCD(curDriveInfo));
                }
            }
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Refreshes the drive list and returns the ready CDFS CD-ROM drive whose letter matches,
        /// or null. Both "E" and "E:" match a Name of "E:\", but the comparison is case-sensitive,
        /// so "e" does not match.
        /// </summary>
        private DriveInfo GetDriveInfo(string driveLetter)
        {
            _driveList = DriveInfo.GetDrives().ToList();

            foreach (DriveInfo curDriveInfo in _driveList)
            {
                if (curDriveInfo.IsReady && curDriveInfo.DriveType == DriveType.CDRom && curDriveInfo.DriveFormat.Equals("CDFS") && curDriveInfo.Name.Replace(":\\","").Equals(driveLetter.Replace(":",""))) 
                {
                    return curDriveInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetDriveInfo, it skips the readiness and format checks, because a drive whose
        /// disc was just removed is no longer ready.
        /// </summary>
        private DriveInfo GetEjectedDriveInfo(string driveLetter)
        {
            _driveList = DriveInfo.GetDrives().ToList();

            foreach (DriveInfo curDriveInfo in _driveList)
            {
                if (curDriveInfo.DriveType == DriveType.CDRom && curDriveInfo.Name.Replace(":\\","").Equals(driveLetter.Replace(":","")))
                {
                    return curDriveInfo;
                }
            }

            return null;
        }
        private bool AddDriveInfo(string driveLetter)
        {
            DriveInfo searchedDriveInfo = GetDriveInfo(driveLetter);

            if (searchedDriveInfo == null)
            {
                return false;
            }

            _connectedDriveList.Add(searchedDriveInfo);
            OBRARENLogger.Log(String.Format("[DiscManager]-(Add)-Drive:{0}", driveLetter));

            return true;
        }

        /// <summary>
        /// Always returns true, so the eject handlers raise their event even when no matching drive
        /// is found.
        /// </summary>
        private bool RemoveDriveInfo(string driveLetter)
        {
            DriveInfo searchedDriveInfo = GetEjectedDriveInfo(driveLetter);

            if (searchedDriveInfo != null)
            {
                _connectedDriveList.Remove(searchedDriveInfo);
            }
            OBRARENLogger.Log(String.Format("[DiscManager]-(Remove)-Drive:{0}", driveLetter));

            return true;
        }

        /// <summary>
        /// Opens the drive with DiscInfoHelper, reads its tracks and returns true as soon as one
        /// track is audio; the using block also disposes the helper on that early return. Only
        /// DriveNotFoundException is caught. A null drive, or no audio track, gives false.
        /// </summary>
        private bool IsAudioCD(DriveInfo di)
        {
            if(di == null)
            {
                return false;
            }

            string drive;
            try
            {
                drive = di.Name.Replace(":\\", "");
                using (DiscInfoHelper aDisc = new DiscInfoHelper(drive[0]))
                {
                    aDisc.ReadTracks();

                    foreach (var track in aDisc.DiscInfo.Tracks)
                    {
                        if (track.Audio)
                        {
                            return true;
                        }
                    }

                    aDisc.Close();
                }
            }
            catch (DriveNotFoundException driveNotFoundException)
            {
                OBRARENLogger.Log(string.Format("[DiscManager]-(IsAudioCD) :{0}",driveNotFoundException.ToString()));
            }
            return false;
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Passes the drive string on unchanged, while RemoveDriveInfo strips any colon for
        /// matching.
        /// </summary>
        void _burningWrapper_CDRemovedEvent(string drive)
        {
            if(RemoveDriveInfo(drive))
            {
                OnDiscEjectedEvent.Invoke(drive, false);
                OBRARENLogger.Log(String.Format("[DiscManager]-(CDRemovedEvent)-Drive:{0}", drive));
            }
        }

        /// <summary>
        /// Strips the colon so subscribers get a bare letter, as the insert events do.
        /// </summary>
        void _burningWrapper_CDDeviceDisconnected(string drive)
        {
            string driveLetter = drive.Replace(":","");
            if(RemoveDriveInfo(driveLetter))
            {
                OnDiscEjectedEvent.Invoke(driveLetter,false);
                OBRARENLogger.Log(String.Format("[DiscManager]-(CDDisconnectedEvent)-Drive:{0}", driveLetter));
            }
        }

        /// <summary>
        /// Adds the drive, then queries the drive list again to compute the audio flag.
        /// </summary>
        void _burningWrapper_CDDeviceConnected(string drive)
        {
            string driveLetter = drive.Replace(":", "");
            if (AddDriveInfo(driveLetter))
            {
                OnDiscInsertedEvent.Invoke(driveLetter, this.IsAudioCD(GetDriveInfo(driveLetter)));
                OBRARENLogger.Log(String.Format("[DiscManager]-(CDConnectedEvent)-Drive:{0}", driveLetter));
            }
        }


        /// <summary>
        /// Unlike the connected handler, this one passes the drive string on as received.
        /// </summary>
        void _burningWrapper_CDDetectedEvent(string drive)
        {
            if (AddDriveInfo(drive))
            {
                OnDiscInsertedEvent.Invoke(drive, this.IsAudioCD(GetDriveInfo(drive)));
                OBRARENLogger.Log(String.Format("[DiscManager]-(CDDetectedEvent)-Drive:{0}", drive));
            }
        }

        #endregion
    }
}
