/*
 * Finds Windows Media Player playlist files (.wpl) under the user's My Music folder and reads them
 * into PlayList objects. The constructor resolves the music folder. IsAvailable scans that
 * folder's immediate subfolders and stores the first one holding a .wpl file in playListPath.
 * GetPlayList calls IsAvailable first and then reads from playListPath. Parse reads each file's
 * XML, taking the title as the playlist name and each media src as a full path. Errors are logged
 * instead of thrown.
 */
#region " Import "

using System;
using System.Collections.Generic;
using System.IO;
using Kies.Interface.Util;
using System.Xml;

#endregion

#region " Namespace "

namespace Kies.Plugin.ContentsManagerLib
{
    public class WMPHelper : IPlayListHelper
    {
        private const string name = "Windows Media Player";
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// Set once in the constructor. It stays empty if the folder lookup throws, which makes
        /// IsAvailable return false.
        /// </summary>
        private string LIBRARY_ROOT_PATH = string.Empty;
        /// <summary>
        /// Folder chosen by the latest successful IsAvailable call; empty until then.
        /// </summary>
        private string playListPath = string.Empty;

        /// <summary>
        /// WMP Helper Default Contructions ////
        /// </summary>
        public WMPHelper()
        {
            try
            {
                // windows playlist's file
                LIBRARY_ROOT_PATH = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.ToString());
            }
        }

        public void DebugPrint(string msg)
        {
            KiesLogger.Log(msg);
        }

        /// <summary>
        /// The playlist starts out named after the file. A title element renames it, and it holds
        /// the absolute path of every src attribute. On any error it keeps whatever was collected,
        /// so the caller always gets a non-null list.
        /// </summary>
        private PlayList Parse(string filePath)
        {
            // The working directory is saved and restored in finally because Path.GetFullPath
            // resolves relative src values against it.
            string currentDir = Directory.GetCurrentDirectory();
            FileInfo fi = new FileInfo(filePath);

            PlayList pl = new PlayList(fi.Name);
            try
            {
                // Relative src paths now resolve against the playlist's own folder. For example,
                // src "..\Songs\a.mp3" in D:\Lists\p.wpl becomes D:\Songs\a.mp3.
                Directory.SetCurrentDirectory(fi.Directory.FullName);

                XmlDocument xd = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                xd.XmlResolver = null;
                xd.Load(fi.FullName);
                // Nodes are reached by fixed position: the second top-level node is taken as the
                // root and its first child as the head. A file laid out differently throws here,
                // and the exception is caught and logged below.
                XmlNode media = xd.FirstChild.NextSibling.FirstChild;

                foreach (XmlNode xn in media.ChildNodes)
                {
                    // The match ignores case. If there are several title elements, the last one
                    // wins.
                    if (xn.Name.ToLowerInvariant().Equals("title"))
                    {
                        pl.Name = xn.InnerText;
                    }
                }

                // The body is the head's next sibling, and its first child holds the media
                // entries.
                XmlNode body = xd.FirstChild.NextSibling.FirstChild.NextSibling.FirstChild;
                foreach (XmlNode xn in body.ChildNodes)
                {
                    Console.WriteLine(xn.Value);
                    XmlAttributeCollection attributes = xn.Attributes;
                    foreach (XmlAttribute attribute in attributes)
                    {
                        // Only the exact lowercase name src matches, unlike the title check above.
                        if (attribute.Name.Equals("src"))
                        {
                            pl.Add(Path.GetFullPath(attribute.Value));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                KiesLogger.Log(string.Format("[WMPHelper] - {0}", ex.ToString()));
            }
            finally
            {
                // Restored even after a failure, because the current directory is shared by the
                // whole process.
                Directory.SetCurrentDirectory(currentDir);
            }

            return pl;
        }

        /// <summary>
        /// True when the directory directly contains at least one file matching the pattern;
        /// subfolders are not searched.
        /// </summary>
        private bool IsExist(DirectoryInfo di, string extention)
        {
            FileInfo[] files = di.GetFiles(extention);
            if (files != null && files.Length > 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Only the first level of subfolders is scanned, not the music folder itself. The first
        /// match in GetDirectories order wins, and any later folders with playlists are ignored.
        /// </summary>
        public bool IsAvailable()
        {
            bool isAvailable = false;
            try
            {
                if (String.IsNullOrEmpty(LIBRARY_ROOT_PATH))
                {
                    return false;
                }

                if (!Directory.Exists(LIBRARY_ROOT_PATH))
                {
                    return false;
                }

                DirectoryInfo[] dir_array = (new DirectoryInfo(LIBRARY_ROOT_PATH)).GetDirectories();
                foreach (DirectoryInfo di in dir_array)
                {
                    if (IsExist(di, "*.wpl"))
                    {
                        isAvailable = true;
                        // Saved for GetPlayList, so each call can change which folder is read.
                        playListPath = di.FullName;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure during the scan, such as an unreadable subfolder, is logged and the
                // result is false.
                KiesLogger.Log(string.Format("[WMPHelper] - {0}", ex.ToString()));
            }

            return isAvailable;
        }

        /// <summary>
        /// Returns null when no playlist folder is found, but an empty or partial list when reading
        /// fails after that point.
        /// </summary>
        public List<PlayList> GetPlayList()
        {
            List<PlayList> playLists = new List<PlayList>();

            try
            {
                if (!IsAvailable())
                {
                    return null;
                }

                FileInfo[] wpl_files = new DirectoryInfo(playListPath).GetFiles("*.wpl");

                foreach (FileInfo file in wpl_files)
                {
                    PlayList pl = Parse(file.FullName);

                    // Empty playlists are skipped, including files that failed before any entry
                    // was read.
                    if (pl != null && pl.Count > 0)
                    {
                        playLists.Add(pl);
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log(string.Format("[WMPHelper] - {0}", ex.ToString()));
            }

            return playLists;
        }
    }
}

#endregion
