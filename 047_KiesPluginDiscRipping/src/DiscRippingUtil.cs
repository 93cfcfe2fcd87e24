/*
 * Provides stateless helpers for the ripping feature: formatting durations and file sizes,
 * checking the current Windows user's write rights from file system ACLs, checking free disk
 * space, decoding image bytes, and creating output folders. It also maps setting strings to
 * MusicType and MusicQuality and maps those to file extensions and bitrates. The only shared value
 * is the OneHour constant used by GetPlayLength.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// Disc 변환에 필요한 유틸함수 모음
    /// </summary>
    class DiscRippingUtil
    {
        private const int OneHour = 3600; //1시간
        /// <summary>
        /// 노래 재생시간을 특정 형식(XX:XX:XX)으로 변환한다. 1시간이 넘을 경우에는 시 분 초 형식으로 아닐경우 분:초 으로 만든다.
        /// </summary>
        /// <param name="pSeconds">변환하고자하는 시간 (초)</param>
        /// <returns>형식(XX:XX:XX)으로 변환한 문자열</returns>
        public static string FormatDurationTime(long pSeconds) //-시간 변경 컨버팅
        {
            // Zero or negative input gives " 00:00 "; every result is padded with one space on
            // each side.
            if (pSeconds <= 0)
            {
                return " 00:00 ";
            }
            else if (pSeconds < 60)
            {
                return string.Format(" 00:{0:00} ", pSeconds);
            }
            else if (pSeconds < 60 * 60)
            {
                var minute = pSeconds / 60;
                var seconds = pSeconds - (minute * 60);

                return string.Format(" {0:00}:{1:00} ", minute, seconds);
            }
            else
            {
                long hour = 0;
                long total = 0;

                // Example: 3725 gives hour 1, total 3600, minute (3725 − 3600) / 60 = 2, total
                // 3720, seconds 5, so the result is " 01:02:05 ".
                hour = pSeconds / 60 / 60;
                total = total + (hour * 60 * 60);
                var minute = (pSeconds - total) / 60;
                total = total + (minute * 60);
                var seconds = pSeconds - total;

                return string.Format(" {0:00}:{1:00}:{2:00} ", hour, minute, seconds);
            }
        }

        /// <summary>
        /// 폴더 쓰기 / 수정 권한 체크
        /// </summary>
        /// <param name="path">폴더 경로</param>
        /// <returns>true - 폴더 권한이 있음 / false - 폴더 권한이 없음</returns>
        public static bool IsCreateDirectory(string path)
        {
            // Rules are read with explicit and inherited entries and SIDs as identities, so they
            // can be compared with the current token's group SIDs and user SID.
            var acl = System.IO.File.GetAccessControl(path).GetAccessRules(true, true, typeof(SecurityIdentifier));
            var groups = WindowsIdentity.GetCurrent().Groups;
            string sidCurrentUser = WindowsIdentity.GetCurrent().User.Value;

            // A deny rule that matches the user or one of its groups and covers AppendData, which
            // has the same flag value as CreateDirectories, returns false before any allow rule is
            // checked.
            if (acl.OfType<FileSystemAccessRule>().Any(r =>
            {
                if (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser)
                {
                    if (r.AccessControlType == AccessControlType.Deny)
                    {
                        return (r.FileSystemRights & FileSystemRights.AppendData) == FileSystemRights.AppendData;
                    }
                }
                return false;
            }))
            {
                return false;
            }
            else
            {
                // Without such a deny rule, the result is true only if some matching allow rule
                // grants AppendData; a folder with no matching rules gives false.
                return acl.OfType<FileSystemAccessRule>().Any(r =>
                {
                    if (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser)
                    {
                        if (r.AccessControlType == AccessControlType.Allow)
                        {
                            return (r.FileSystemRights & FileSystemRights.AppendData) == FileSystemRights.AppendData;
                        }
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// 파일 생성 / 수정 권한 체크
        /// </summary>
        /// <param name="path">파일 경로</param>
        /// <returns>true - 파일 수정 권한이 있음 / false - 파일 수정 권한이 없음</returns>
        public static bool IsCreateFile(string path)
        {
            // Read-only 일 경우 false return
            if ((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0)
            {
                // A read-only attribute returns false before the ACL is read.
                return false;
            }

            var acl = System.IO.File.GetAccessControl(path).GetAccessRules(true, true, typeof(SecurityIdentifier));
            var groups = WindowsIdentity.GetCurrent().Groups;
            string sidCurrentUser = WindowsIdentity.GetCurrent().User.Value;

            // 권한 체크
            if (acl.OfType<FileSystemAccessRule>().Any(r =>
            {
                if (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser)
                {
                    // WriteData 권한이 제한된 경우 false return
                    if (r.AccessControlType == AccessControlType.Deny)
                    {
                        // WriteData shares its flag value with CreateFiles, so this deny rule
                        // blocks both writing and creating files for the user.
                        return (r.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData;
                    }
                }
                return false;
            }))
            {
                return false;
            }
            else
            {
                // As in IsCreateDirectory, deny rules win, and only a matching allow rule with
                // WriteData gives true.
                return acl.OfType<FileSystemAccessRule>().Any(r =>
                {
                    if (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser)
                    {
                        if (r.AccessControlType == AccessControlType.Allow)
                        {
                            return (r.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData;
                        }
                    }
                    return false;
                });
            }
        }

        public static bool IsAvailableRipping(string targetPath)
        {
            // Only the root of the target path matters, so any path on the same drive gives the
            // same answer.
            var dir = new DirectoryInfo(targetPath);
            var drive = new DriveInfo(dir.Root.FullName);

            // 잔여 용량이 10MB 이하 일경우
            if ((drive.AvailableFreeSpace / 1024) < 10000)
            {
                return false;
            }

            return true;
        }

        public static BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage image = null;

            try
            {
                // An empty array gives null rather than an image.
                if (bytes.Length > 0)
                {
                    image = new BitmapImage();
                    MemoryStream sourceStream = new MemoryStream(bytes);

                    // The stream already holds the bytes, so this write overwrites them with the
                    // same data; the position is reset so decoding starts at the first byte.
                    sourceStream.Write(bytes, 0, bytes.Length);
                    sourceStream.Position = 0;

                    image.BeginInit();
                    // IgnoreColorProfile decodes the pixels without applying an embedded color
                    // profile.
                    image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    image.StreamSource = sourceStream;
                    image.EndInit();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return image;
        }

        public static bool CheckDirectory(string path)
        {
            bool isRes = false;

            // An existing folder returns true without a create call; a failed create is traced and
            // returns false.
            if (Directory.Exists(path))
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            return isRes;
        }

        public static string GetAudioFormat(MusicType type)
        {
            string format = string.Empty;

            switch (type)
            {
                case MusicType.MP3:
                    format = ".mp3";
                    break;
                case MusicType.AAC:
                    format = ".aac";
                    break;
                case MusicType.OGG:
                    format = ".ogg";
                    break;
                case MusicType.WAV:
                    format = ".wav";
                    break;
                case MusicType.WMA:
                    format = ".wma";
                    break;
                // MP3HD uses the same ".mp3" extension as MP3; a value not listed returns an empty
                // string.
                case MusicType.MP3HD:
                    format = ".mp3";
                    break;
            }

            return format;
        }

        public static MusicType GetMusicType(string val)
        {
            // Matching is case-sensitive, so "mp3", null or an unknown name all fall back to MP3.
            switch (val)
            {
                case ("MP3"):
                    return MusicType.MP3;
                case ("OGG"):
                    return MusicType.OGG;
                case ("WAV"):
                    return MusicType.WAV;
                case ("WMA"):
                    return MusicType.WMA;
                case ("AAC"):
                    return MusicType.AAC;
                case ("MP3HD"):
                    return MusicType.MP3HD;
                default:
                    return MusicType.MP3;
            }
        }

        public static MusicQuality GetMusicQuality(string val)
        {
            // Matching is case-sensitive, and unknown or null names fall back to LOW.
            switch (val)
            {
                case ("LOW"):
                    return MusicQuality.LOW;
                case ("NORMAL"):
                    return MusicQuality.NORMAL;
                case ("HIGH1"):
                    return MusicQuality.HIGH1;
                case ("HIGH2"):
                    return MusicQuality.HIGH2;
                default:
                    return MusicQuality.LOW;
            }
        }

        public static string GetBitrateText(MusicQuality quality, MusicType type)
        {
            string bitrate = string.Empty;

            // WAV returns a fixed rate whatever the quality.
            if (type == MusicType.WAV)
            {
                return "1411.2K";
            }

            switch (quality)
            {
                case MusicQuality.LOW:
                    bitrate = "128K";
                    break;
                case MusicQuality.NORMAL:
                    bitrate = "192K";
                    break;
                case MusicQuality.HIGH1:
                    bitrate = "256K";
                    break;
                case MusicQuality.HIGH2:
                    bitrate = "320K";
                    break;
            }

            return bitrate;
        }

        public static int GetBitrate(MusicQuality quality)
        {
            // Unlike GetBitrateText, this ignores the format, and an unlisted quality keeps the
            // default of 128.
            int bitrate = 128;

            switch (quality)
            {
                case MusicQuality.LOW:
                    bitrate = 128;
                    break;
                case MusicQuality.NORMAL:
                    bitrate = 192;
                    break;
                case MusicQuality.HIGH1:
                    bitrate = 256;
                    break;
                case MusicQuality.HIGH2:
                    bitrate = 320;
                    break;
            }

            return bitrate;
        }

        public static string GetPlayLength(int playLength)
        {
            // Zero gives an empty string rather than "00:00".
            if (playLength == 0)
            {
                return string.Empty;
            }

            // The test is strictly greater, so exactly 3600 seconds gives "60:00"; 3725 gives
            // "01:02:05".
            if (playLength > OneHour)
            {
                var playLengthH = playLength / OneHour;
                var playLengthM = (playLength % OneHour) / 60;
                var playLengthS = (playLength % OneHour) % 60;
                return string.Format("{0:d2}:{1:d2}:{2:d2}", playLengthH, playLengthM, playLengthS);
            }
            else
            {
                return string.Format("{0:d2}:{1:d2}", playLength / 60, playLength % 60);
            }
        }

        public static string GetFileSize(int fileSize)
        {
            // The value goes through float so the divisions keep fractions: 1,572,864 / 1,048,576
            // gives "1.5 MB".
            float temp = float.Parse(fileSize.ToString());

            // The tests are strict: exactly 1,048,576 gives "1024 KB", and exactly 1024 gives
            // "1024 B".
            if (temp / 1048576 > 1)
            {
                return string.Format("{0:0.##} MB", temp / 1048576);
            }
            else if (temp / 1024 > 1)
            {
                return string.Format("{0:0.##} KB", temp / 1024);
            }
            else
            {
                return string.Format("{0:0.##} B", temp);
            }
        }
    }
}
