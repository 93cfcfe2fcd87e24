/*
 * Describes one media file fetched from a URL to a local path. It holds the file's lowercase
 * extension and the metadata offset and parser type derived from it, plus progress values that
 * other code fills in. Photos skip the extension checks and get offset 0 and UNKNOWN.
 * ReceivedPercent reads back progress as a fraction: it uses a stored percentage when one was set,
 * and otherwise divides received bytes by the original size.
 */
using System;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// 파일 다운로드시에 사용
    /// URL, 파일경로, 확장자, Offset 크기, 파일 서버에 수신된 데이터 크기 확인
    /// </summary>
    public class DownloadElement
    {
        #region Variable

        /// <summary>
        /// Stores whatever is written through the ReceivedPercent setter, on a 0 to 100 scale; 0
        /// means no percentage was set, so the getter falls back to byte counts.
        /// </summary>
        private double _receivedPrecent = 0;
        public enum EncodeType
        {
            MPEG = 0,
            ASF,
            UNKNOWN
        };

        public string URL { get; private set; }
        public string FilePath { get; private set; }
        public string Extention { get; private set; }
        public int OffSet { get; private set; }
        public EncodeType Type { get; private set; }

        public int MetaDataSize { get; set; }
        public int Bitrate { get; set; }        
        public bool AllDownloaded { get; set; }
        public bool NeverSeeked { get; set; }

        public Int64 OriginFileSize { get; set; }
        public Int64 ReceivedDataSize { get; set; }
        //2014.09.04 DMS 서버마다 서버에서 수신된 데이터 크기가 특정 규칙이 없음
        public double ReceivedPercent
        {
            // Without a stored percentage this returns ReceivedDataSize / OriginFileSize, e.g.
            // 2,500,000 of 10,000,000 bytes gives 0.25; if either size is 0, it returns 0 and no
            // division happens.
            get
            { 
                //proxy 서버 이용시 수신된 퍼센트 정보 이용
                if (_receivedPrecent > 0)
                {
                    // Writes and reads use different scales: a value written as 50 is read back as
                    // 0.5.
                    return _receivedPrecent / 100;
                }
                //non-proxy 서버 이용시 수신된 데이터 크기 정보 이용

                return (OriginFileSize > 0 && ReceivedDataSize > 0) ? (double)ReceivedDataSize / OriginFileSize : 0;
            }
            set
            {
                _receivedPrecent = value;
            }
        }

        #endregion

        #region Constructor

        public DownloadElement(string url, string filePath, Global._enumMediaType mediaType)
        {
            this.AllDownloaded = false;
            this.NeverSeeked = true;
            this.URL = url;
            this.FilePath = filePath;
            // The extension is lowercased, so ".MP3" and ".mp3" are treated alike here and in both
            // helpers below.
            this.Extention = System.IO.Path.GetExtension(filePath).ToLower();
            if (mediaType == Global._enumMediaType.MediaPhoto)
            {
                this.OffSet = 0;
                this.Type = EncodeType.UNKNOWN;
            }
            else
            {
                this.OffSet = GetOffsetCount(filePath);
                this.Type = GetFileType(filePath);
            }

            OriginFileSize = 0;
            ReceivedDataSize = 0;
        }

        #endregion

        /// <summary>
        /// MetaData집합 크기 결정
        /// WPS 에서 사용되는 MetaData 크기
        /// ASF file 124Kb 150Kb MP3 file 50Kb 80Kb
        /// </summary>
        private int GetOffsetCount(string filePath)
        {
            // Any extension that is not listed keeps the default of 80, the same as the MPEG
            // group; only .wma and .asf get 150.
            int Offset = 80;
            string strExtension = System.IO.Path.GetExtension(filePath).ToLower();
            if (strExtension.Equals(".mp3") || strExtension.Equals(".mpeg") || strExtension.Equals(".aac"))
            {
                Offset = 80;
            }
            else if (strExtension.Equals(".wma") || strExtension.Equals(".asf"))
            {
                Offset = 150;
            }
            return Offset;
        }

        /// <summary>
        /// clParseMp3, clParseWma 파일 파서 종류 확인을 위한 파일 형식 결정
        /// </summary>
        private EncodeType GetFileType(string strPath)
        {
            // An empty path, or an extension outside both groups, stays UNKNOWN.
            EncodeType streamType = EncodeType.UNKNOWN;
            if (strPath.Length > 0)
            {
                if (System.IO.Path.GetExtension(strPath).ToLower().Equals(".mp3") ||
                    System.IO.Path.GetExtension(strPath).ToLower().Equals(".mpeg") ||
                    System.IO.Path.GetExtension(strPath).ToLower().Equals(".aac"))
                {
                    streamType = EncodeType.MPEG;
                }
                else if (System.IO.Path.GetExtension(strPath).ToLower().Equals(".wma") ||
                    System.IO.Path.GetExtension(strPath).ToLower().Equals(".asf"))
                {
                    streamType = EncodeType.ASF;
                }
            }
            return streamType;
        }
    }
}
