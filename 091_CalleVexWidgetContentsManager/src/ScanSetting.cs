/*
 * Holds the options for a media scan and for adding a new album, set and read as plain properties
 * by other code. Scan options cover which media types to scan, the minimum music size, one path
 * list per type, a cancel flag and an update state. The constructor probes for the codec once.
 * ToString turns the flags and path lists into a multi-line Korean-labelled summary.
 */
using System;
using System.Linq;
using CalleVex.Common.Data;
using System.Collections;
using CalleVex.UI.Common;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    public class ScanSetting
    {
        #region property
        //scan
        public Boolean IsScan{get; set;}
        public Boolean IsCheckedMusic { get; set; }
        public Boolean IsCheckedVideo { get; set; }
        public Boolean IsCheckedPhoto { get; set; }
        public int MusicScanMinSize { get; set; }
        public ArrayList MusicScanPaths { get; set; }  // "0"은 음악
        public ArrayList VideoScanPaths { get; set; }  // "1"은 비디오
        public ArrayList PhotoScanPaths { get; set; }  // "2"은 사진
        public ContentsManagerMainWindow MainWnd { get; set; }
        public ScanResult scanResult { get; set; }
        public Boolean IsHaveMyfreeCodec { get; set; }
        public Boolean ScanCancelRequested { get; set; }
        public ScanUpdateState UpdateStatus { get; set; }

        //newalbum
        public int AlbumID { get; set; }
        public PlayListProperty PlayList { get; set; }
        public CalleVex.Media.EMediaType AlbumEMediaType { get; set; }
        public Boolean CallAdd_X_Function { get; set; }
        #endregion property

        #region constructer
        public ScanSetting()
        {
            // Checked once at construction; the flag is not refreshed afterwards.
            this.IsHaveMyfreeCodec = MyFreeCheck.HaveMyfreeCodec();
        }
        #endregion constructer

        //현재 스캔이 적용되고 있는 음악, 비디오, 사진 스캔경로 리턴한다.
        public override string ToString()
        {
            // Each list's items are joined with ", ", so paths A and B give "A, B"; a null or
            // empty list leaves an empty string.
            string musicPath = "";
            string photoPath = "";
            string videoPath = "";
            int i;

            if (MusicScanPaths != null)
            {
                for (i = 0; i < MusicScanPaths.Count; i++)
                {
                    musicPath += MusicScanPaths[i];
                    if (i + 1 < MusicScanPaths.Count)
                    {
                        musicPath += ", ";
                    }
                }
            }

            if (PhotoScanPaths != null)
            {
                for (i = 0; i < PhotoScanPaths.Count; i++)
                {
                    photoPath += PhotoScanPaths[i];
                    if (i + 1 < PhotoScanPaths.Count)
                    {
                        photoPath += ", ";
                    }
                }
            }

            if (VideoScanPaths != null)
            {
                // The separator is added only when another item follows, so no trailing comma
                // appears.
                for (i = 0; i < VideoScanPaths.Count; i++)
                {
                    videoPath += VideoScanPaths[i];
                    if (i + 1 < VideoScanPaths.Count)
                    {
                        videoPath += ", ";
                    }
                }
            }


            // Arguments follow the format order: music flag, minimum size, music paths, then the
            // photo and video pairs; booleans print as True or False and lines end with CRLF.
            string line = string.Format("스캔정보\r\n음악 스캔여부 : {0}\r\n    - 음악 검사 파일 사이즈 : {1}\r\n    - 음악 스캔위치 : {2}\r\n사진 스캔여부 : {3}\r\n    - 사진 스캔위치 : {4}\r\n동영상 스캔여부 : {5}\r\n    - 동영상 스캔위치 : {6}"
                                        , IsCheckedMusic, MusicScanMinSize, musicPath, IsCheckedPhoto, photoPath, IsCheckedVideo, videoPath);
            return line;
        }
    }
}
