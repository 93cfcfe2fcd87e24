/*
 * Reads an unpacked phone backup folder from disk and turns its contents into counts, sizes and
 * SBU item lists. OpenFolder stores the root in static state that every other public method except
 * GetDeviceName reads, so it must be called first; until then dirInfo is null. Each query scans
 * the root's direct subfolders for one whose name matches CONTACT, CALENDAR, MEMO, PHOTO or VIDEO
 * in any letter case, and reads only that folder. Contacts are parsed by VCardUtil and calendars
 * and memos by VCalendarUtil, and SBUItemConverter converts each parsed item. Photo and video
 * queries collect files recursively through AddAllMediaFilesFolder, and nothing is cached, so
 * every call rescans the disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Util;

namespace Kies.Plugin.MDGLib
{
    /// <summary>
    /// All members are static, so one root folder is shared by every caller in the process, and
    /// opening a new folder changes what all later queries see.
    /// </summary>
    public class LGInterface
    {
        /// <summary>
        /// Root of the backup; set by OpenFolder and read by every count and list method.
        /// </summary>
        private static DirectoryInfo dirInfo;
        private static string _folderPath = "";

        /// <summary>
        /// Open Backup Folder
        /// </summary>
        /// <param name="folderPath">Folder Path</param>
        /// <returns></returns>
        public static bool OpenFolder(string folderPath)
        {
            _folderPath = folderPath;
            // The path is only wrapped here and its existence is not checked, and true is returned
            // regardless; a missing folder shows up later as Exists being false, which makes every
            // query return zero or an empty list.
            dirInfo = new DirectoryInfo(folderPath);
            return true;
        }

        /// <summary>
        /// Scans a text file line by line and returns the first line that contains MODEL in any
        /// case, with tabs and the exact-case &lt;Model&gt; and &lt;/Model&gt; tags removed; for
        /// example "\t&lt;Model&gt;ABC&lt;/Model&gt;" gives "ABC". It does not use the opened
        /// folder. An empty file gives null, and any exception is logged and gives an empty string.
        /// </summary>
        public static string GetDeviceName(string filepath)
        {
            string deviceModel = null;
            try
            {
                FileStream fs = new FileStream(filepath, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                while (!sr.EndOfStream == true)
                {
                    // NUL characters are removed before matching, so a line padded or interleaved
                    // with them can still be found by the MODEL check.
                    deviceModel = sr.ReadLine().Replace("\0", "");
                    if (deviceModel.ToUpperInvariant().Contains("MODEL"))
                    {
                        deviceModel = deviceModel.Replace(@"	", ""); // Indent
                        deviceModel = deviceModel.Replace("<Model>", "");
                        deviceModel = deviceModel.Replace("</Model>", "");
                        break;
                    }
                }
                fs.Close();
                sr.Close();
                return deviceModel;
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message + "//" + e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Getting Phonebook Count
        /// </summary>
        /// <returns></returns>
        public static uint GetPhonebookCount()
        {
            // Counts only the *.vcf files directly inside CONTACT, one per file, so several vCards
            // in one file still count as one. The result is 0 when the root is missing or has no
            // CONTACT folder.
            uint phonebookCount = 0;
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    // Names are upper-cased with the invariant culture, so Contact, contact and
                    // CONTACT all match; the break means the first matching folder wins.
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "CONTACT")
                    {
                        phonebookCount = (uint)dir.GetFiles("*.vcf", SearchOption.TopDirectoryOnly).Length;
                        break;
                    }
                }
            }
            return phonebookCount;
        }

        /// <summary>
        /// Getting Phonebooks
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUContact> GetPhonebooks()
        {
            var phonebooks = new List<CommonForMDG.SBUContact>();
            if (dirInfo.Exists == true)
            {
                string[] fileNames = null;
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "CONTACT")
                    {
                        // Every file in CONTACT is taken here, with no .vcf filter, and all of
                        // them are parsed in one Reads call.
                        fileNames = Directory.GetFiles(dir.FullName);
                        break;
                    }
                }

                if (fileNames != null && fileNames.Length > 0)
                {
                    var vcardutil = new VCardUtil();
                    var pbItems = vcardutil.Reads(fileNames);
                    // A conversion failure is printed to the console and ends the loop; contacts
                    // converted before it stay in the returned list.
                    try
                    {
                        foreach (var item in pbItems)
                        {
                            var sbuPb = new CommonForMDG.SBUContact();

                            sbuPb = CommonForMDG.SBUItemConverter.PhonebookItemToSBU(item);
                            phonebooks.Add(sbuPb);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
            return phonebooks;
        }

        /// <summary>
        /// Getting Calendar Count
        /// </summary>
        /// <returns></returns>
        public static uint GetCalendarCount()
        {
            int calendarCount = 0;
            if (dirInfo.Exists == true)
            {
                string[] fileNames = null;
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "CALENDAR")
                    {
                        // Only .vcs files at the top level of CALENDAR are used. One file can hold
                        // several entries, so GetCalendarCounts counts inside each file, and the
                        // per-file counts are summed as int and cast to uint on return.
                        fileNames = Directory.GetFiles(dir.FullName, "*.vcs", SearchOption.TopDirectoryOnly);
                        break;
                    }
                }

                if (fileNames != null)
                {
                    var vcalendarUtil = new VCalendarUtil();
                    foreach (var file in fileNames)
                    {
                        calendarCount += vcalendarUtil.GetCalendarCounts(file);
                    }
                }
            }
            return (uint)calendarCount;
        }

        /// <summary>
        /// Getting Calendars
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUCalendar> GetCalendars()
        {
            var calendars = new List<CommonForMDG.SBUCalendar>();
            if (dirInfo.Exists == true)
            {
                string[] fileNames = null;
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "CALENDAR")
                    {
                        fileNames = Directory.GetFiles(dir.FullName, "*.vcs", SearchOption.TopDirectoryOnly);
                        break;
                    }
                }

                // If no CALENDAR folder was found, fileNames is null and the loop throws; the
                // catch prints the error and an empty list is returned. A read or conversion error
                // in any file also stops the loop, keeping only the items gathered before it.
                try
                {
                    var vcalendarUtil = new VCalendarUtil();
                    foreach (var file in fileNames)
                    {
                        CalendarItems items = vcalendarUtil.ReadCalendar(file);

                        foreach (CalendarItem item in items.Items)
                        {
                            CommonForMDG.SBUCalendar sbuCalendar = CommonForMDG.SBUItemConverter.CalendarItemToSBU(item);
                            calendars.Add(sbuCalendar);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return calendars;
        }

        /// <summary>
        /// Getting Memo Count
        /// </summary>
        /// <returns></returns>
        public static uint GetMemoCount()
        {
            int memoCount = 0;
            if (dirInfo.Exists == true)
            {
                string[] fileNames = null;
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "MEMO")
                    {
                        // Memos come from .vcs files in MEMO, the same file format as calendars,
                        // but they are counted with GetMemoCounts instead.
                        fileNames = Directory.GetFiles(dir.FullName, "*.vcs", SearchOption.TopDirectoryOnly);
                        break;
                    }
                }

                if (fileNames != null)
                {
                    var vcalendarUtil = new VCalendarUtil();
                    foreach (var file in fileNames)
                    {
                        memoCount += vcalendarUtil.GetMemoCounts(file);
                    }
                }
            }
            return (uint)memoCount;
        }

        /// <summary>
        /// Getting Memos
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUMemo> GetMemos()
        {
            var calendars = new List<CommonForMDG.SBUMemo>();
            if (dirInfo.Exists == true)
            {
                string[] fileNames = null;
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "MEMO")
                    {
                        fileNames = Directory.GetFiles(dir.FullName, "*.vcs", SearchOption.TopDirectoryOnly);
                        break;
                    }
                }

                // As in GetCalendars, a missing MEMO folder or any read error is printed and ends
                // the loop, and the memos collected so far are returned.
                try
                {
                    var vcalendarUtil = new VCalendarUtil();
                    foreach (var file in fileNames)
                    {
                        MemoItems items = vcalendarUtil.ReadMemo(file);

                        foreach (MemoItem item in items.Items)
                        {
                            CommonForMDG.SBUMemo sbuMemo = CommonForMDG.SBUItemConverter.MemoItemToSBU(item);
                            calendars.Add(sbuMemo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return calendars;
        }

        /// <summary>
        /// Check Media File
        /// </summary>
        /// <returns></returns>
        public static uint CheckMediaFileInfo()
        {
            // Always returns 0, and GetBackupInfo passes this value on as its result code.
            return 0;
        }


        /// <summary>
        /// Getting Image Count
        /// </summary>
        /// <returns></returns>
        public static uint GetImageCount()
        {
            int imageCount = 0;
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "PHOTO")
                    {
                        // Counts every file under PHOTO at any depth, with no extension filter, so
                        // non-image files are included.
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        imageCount = fileInfos.Length;
                        break;
                    }
                }
            }
            return (uint)imageCount;
        }

        /// <summary>
        /// Getting Video Count
        /// </summary>
        /// <returns></returns>
        public static uint GetVideoCount()
        {
            int videoCount = 0;
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "VIDEO")
                    {
                        // Same rule as GetImageCount, applied to VIDEO: every file at any depth
                        // counts.
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        videoCount = fileInfos.Length;
                        break;
                    }
                }
            }
            return (uint)videoCount;
        }

        /// <summary>
        /// Getting Image File Size
        /// </summary>
        /// <returns></returns>
        public static uint GetImageSize()
        {
            // The sum is kept in a long, but the result is returned as a uint, so totals of 4 GiB
            // or more are capped at uint.MaxValue.
            long imageSize = 0;
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "PHOTO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        foreach (var info in fileInfos)
                        {
                            // Length is in bytes; for example, two files of 3,000,000,000 bytes
                            // sum to 6,000,000,000, which is more than 4,294,967,295.
                            imageSize += info.Length;
                        }
                        break;
                    }
                }
            }
            return imageSize > uint.MaxValue ? uint.MaxValue : (uint)imageSize;
        }

        /// <summary>
        /// Getting Video Files Size
        /// </summary>
        /// <returns></returns>
        public static uint GetVideoSize()
        {
            long videoSize = 0;
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "VIDEO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        foreach (var info in fileInfos)
                        {
                            videoSize += info.Length;
                        }
                        break;
                    }
                }
            }
            // As in GetImageSize, video totals of 4 GiB or more are capped at uint.MaxValue.
            return videoSize > uint.MaxValue ? uint.MaxValue : (uint)videoSize;
        }

        /// <summary>
        /// Getting Image Files
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUFile> GetImageFiles()
        {
            var imageFiles = new List<CommonForMDG.SBUFile>();
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "PHOTO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);

                        // m_index numbers files from 0 in the order AddAllMediaFilesFolder returns
                        // them, with subfolder files before the folder's own files.
                        int index = 0;
                        foreach (var info in fileInfos)
                        {
                            var imageFile = new CommonForMDG.SBUFile();


                            imageFile.m_index = index;
                            // Each entry describes the whole file from offset 0 with no partial
                            // info. savePath is the file's current path on disk, the original path
                            // is left empty, and storage is marked as phone.
                            imageFile.m_dataItem.bUsePartialInfo = false;
                            imageFile.m_dataItem.strFilepath = info.FullName;
                            imageFile.m_dataItem.ullPosition = 0;
                            imageFile.m_dataItem.ullSize = (ulong)info.Length;
                            imageFile.m_field.orginalPath = "";
                            imageFile.m_field.savePath = info.FullName;
                            imageFile.m_field.efileType = CommonForMDG.SBUItemConverter.GetFileType(info.FullName);
                            imageFile.m_field.eStorage = CommonForMDG.STORAGETYPE.STORAGETYPE_PHONE;
                            imageFiles.Add(imageFile);
                            index++;
                        }
                        break;
                    }
                }
            }
            return imageFiles;
        }

        /// <summary>
        /// Getting Video Files
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUFile> GetVideoFiles()
        {
            var videoFiles = new List<CommonForMDG.SBUFile>();
            if (dirInfo.Exists == true)
            {
                var dirs = dirInfo.GetDirectories();
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "VIDEO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);

                        // Same mapping as GetImageFiles, applied to VIDEO; the index starts again
                        // at 0 here.
                        int index = 0;
                        foreach (var info in fileInfos)
                        {
                            var imageFile = new CommonForMDG.SBUFile();

                            imageFile.m_index = index;
                            imageFile.m_dataItem.bUsePartialInfo = false;
                            imageFile.m_dataItem.strFilepath = info.FullName;
                            imageFile.m_dataItem.ullPosition = 0;
                            imageFile.m_dataItem.ullSize = (ulong)info.Length;
                            imageFile.m_field.orginalPath = "";
                            imageFile.m_field.savePath = info.FullName;
                            imageFile.m_field.efileType = CommonForMDG.SBUItemConverter.GetFileType(info.FullName);
                            imageFile.m_field.eStorage = CommonForMDG.STORAGETYPE.STORAGETYPE_PHONE;
                            videoFiles.Add(imageFile);
                            index++;
                        }
                        break;
                    }
                }
            }
            return videoFiles;
        }

        /// <summary>
        /// Getting MultiMedia Files
        /// </summary>
        /// <returns></returns>
        public static List<CommonForMDG.SBUFile> GetMultimediaFiles()
        {
            var multimediFiles = new List<CommonForMDG.SBUFile>();
            if (dirInfo.Exists == true)
            {
                var stringFilelists = new List<string>();
                var dirs = dirInfo.GetDirectories();
                // Unlike the single-type methods, this loop has no break. PHOTO and VIDEO files
                // are both collected in the order GetDirectories returns the folders, and any
                // further folder whose upper-cased name matches is also included.
                foreach (var dir in dirs)
                {
                    if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "PHOTO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        foreach (var info in fileInfos)
                        {
                            stringFilelists.Add(info.FullName);
                        }
                    }
                    else if (dir.Name.ToUpper(CultureInfo.InvariantCulture) == "VIDEO")
                    {
                        var fileInfos = AddAllMediaFilesFolder(dir.FullName);
                        foreach (var info in fileInfos)
                        {
                            stringFilelists.Add(info.FullName);
                        }
                    }
                }

                // Indexes run from 0 across photos and videos together; for example, 3 photos and
                // 2 videos get indexes 0 to 4.
                int index = 0;
                foreach (var item in stringFilelists)
                {
                    // A new FileInfo is built from each path, so the sizes are read from disk
                    // again at this point.
                    var fileItem = new FileInfo(item);
                    var imageFile = new CommonForMDG.SBUFile();

                    imageFile.m_index = index;
                    imageFile.m_dataItem.bUsePartialInfo = false;
                    imageFile.m_dataItem.strFilepath = fileItem.FullName;
                    imageFile.m_dataItem.ullPosition = 0;
                    imageFile.m_dataItem.ullSize = (ulong)fileItem.Length;
                    imageFile.m_field.orginalPath = "";
                    imageFile.m_field.savePath = fileItem.FullName;
                    imageFile.m_field.efileType = CommonForMDG.SBUItemConverter.GetFileType(fileItem.FullName);
                    imageFile.m_field.eStorage = CommonForMDG.STORAGETYPE.STORAGETYPE_PHONE;
                    multimediFiles.Add(imageFile);
                    index++;
                }
            }
            return multimediFiles;
        }

        /// <summary>
        /// Setting Progress
        /// </summary>
        /// <param name="importProgress"></param>
        /// <param name="exportProgress"></param>
        /// <param name="ptrUserData"></param>
        public static void SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress, IntPtr ptrUserData)
        {

        }

        /// <summary>
        /// Setting Progress
        /// </summary>
        /// <param name="importProgress"></param>
        /// <param name="exportProgress"></param>
        public static void SetProgress(CommonForMDG.PROGRESS_NOTIFY importProgress, CommonForMDG.PROGRESS_NOTIFY exportProgress)
        {

        }

        /// <summary>
        /// Lists every file under folderName recursively and depth first: each subfolder's files,
        /// in GetDirectories order, come before the folder's own files. For example, PHOTO/a.jpg
        /// and PHOTO/Sub/b.jpg give [b.jpg, a.jpg]. A missing folder, or one whose subfolders
        /// cannot be listed, gives an empty array.
        /// </summary>
        private static FileInfo[] AddAllMediaFilesFolder(string folderName)
        {
            ObservableCollection<FileInfo> mediaFiles = new ObservableCollection<FileInfo>();

            if (!Directory.Exists(folderName))
            {
                return mediaFiles.ToArray();
            }

            string[] subFileList = null;
            try
            {
                subFileList = Directory.GetDirectories(folderName);
            }
            catch (Exception)
            {
            }

            if (subFileList == null)
            {
                return mediaFiles.ToArray();
            }

            try
            {
                foreach (string subFolderName in subFileList)
                {
                    try
                    {
                        // An exception from one subfolder, such as a denied listing, drops only
                        // that subfolder's files, and the loop moves on to the next one.
                        FileInfo[] subFiles = AddAllMediaFilesFolder(subFolderName);
                        foreach (FileInfo subfile in subFiles)
                        {
                            mediaFiles.Add(subfile);
                        }
                    }
                    catch (Exception)
                    {
                        //Continue with the next subfolder
                    }
                }
            } 
            catch(Exception)
            {
            }


            DirectoryInfo dirInfo = new DirectoryInfo(folderName);
            // This GetFiles call is outside any try. A failure here reaches the caller: for a
            // nested folder that is the per-subfolder catch above, and for the top folder it is
            // the public query method.
            FileInfo[] fileInfos = dirInfo.GetFiles();
            foreach (var fileItem in fileInfos)
            {
                mediaFiles.Add(fileItem);
            }
            return mediaFiles.ToArray();
        }
    }
}
