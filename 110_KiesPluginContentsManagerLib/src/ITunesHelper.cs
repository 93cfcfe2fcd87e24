/*
 * Reads a media player's XML library to list its user playlists and its tracks as local file
 * paths. Each use of _xmlUri finds the library location anew by decoding an entry in the player's
 * preferences file. Parse loads the library, caches every track in trackItems and builds one
 * PlayList per eligible playlist, resolving each entry's track ID against that cache. Navigation
 * relies on the property-list layout, where each key element is followed by its value element.
 * Most failures are logged and turned into empty or null results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.Web;
using Kies.Interface.Util;

namespace Kies.Plugin.ContentsManagerLib
{
    public class ITunesHelper : IPlayListHelper
    {
        #region Member Variable
        private const string name = "iTunes";
        /// <summary>
        /// Filled only by Parse, and it must be filled before playlist entries are resolved,
        /// because FindTrack searches it.
        /// </summary>
        private List<Track> trackItems = new List<Track>();
        #endregion

        #region Track Class
        public class Track
        {
            #region Member
            public int TrackID { get; set; }
            public string Location { get; set; }
            public string Genre { get; set; }
            public bool IsPodcast;
            #endregion
            #region Constructor
            public Track()
            {
                // Starts empty rather than null, so the Genre comparison in GetPlayList works for
                // tracks that have no Genre key.
                this.Genre = string.Empty;
            }
            #endregion            
        }
       #endregion

        #region Property
        public string Name { get { return name; } }
        /// <summary>
        /// Every read re-reads and decodes the preferences file; it returns an empty string when
        /// that fails.
        /// </summary>
        private string _xmlUri { get { return this.GetLibraryXMLPath(); } }
        #endregion

        #region Private Method
        public string GetLibraryXMLPath()
        {
            string filePath = Environment.ExpandEnvironmentVariables("%appdata%");
            filePath += @"\Apple Computer\iTunes\iTunesPrefs.xml";

            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(filePath);
                
                
                // Steps past the two nodes before the root element, then into the root's first
                // child and on to its first key. A different layout throws here, and the catch
                // returns an empty string.
                XmlNode node = document.FirstChild.NextSibling.NextSibling.FirstChild.FirstChild;
                
                // If no User Preferences key exists, node becomes null, and the resulting
                // exception also ends in the catch.
                while (node.InnerText != "User Preferences")
                {
                    node = node.NextSibling;
                }

                if (node.InnerText == "User Preferences")
                {
                    //User Preferences <- 찾음
                    node = node.NextSibling.FirstChild;  //<dict>
                    
                    // Keys and values alternate inside the preferences dict, so stepping two
                    // siblings at a time visits only keys.
                    while (!node.InnerText.Contains("iTunes Library XML Location"))
                    {
                        //<key>iTunes Library XML Location</key</br>
                        node = node.NextSibling.NextSibling; //<data>
                    }

                    string tempPath = node.NextSibling.InnerText.ToString();
                    System.Text.UnicodeEncoding e = new System.Text.UnicodeEncoding();
                    // The value is Base64 text whose bytes are UTF-16 little-endian characters;
                    // any NUL characters left after decoding are removed to get a usable path.
                    string path = e.GetString(Convert.FromBase64String(tempPath));
                    path = path.Replace("\0", "");
                    return path;
                }

                return string.Empty;
            }
            catch(Exception e)
            {
                KiesLogger.Log(String.Format("ITunesHelper.Parse() - {0}",e.ToString()));
                return string.Empty;
            }          
        
        }

        public string ParseMusicFolder()
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(_xmlUri);

            XmlNode node = document.FirstChild.NextSibling.NextSibling.FirstChild.FirstChild;

            // Steps through the root dict's children up to the first dict child, the tracks table,
            // and returns early if a Music Folder key is met. Loading exceptions are not caught
            // here and reach the caller.
            while (node.Name != "dict")
            {
                node = node.NextSibling;
                if (node.InnerText == "Music Folder")
                {
                    return Path.GetFullPath(HttpUtility.UrlDecode(node.NextSibling.InnerText.Replace("file://localhost/", "")));
                }
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + @"\iTunes\iTunes Media";
            
        }

        /// <summary>
        /// The filePath argument is not used; the library path is looked up again through _xmlUri.
        /// trackItems is cleared and refilled from the library on every call.
        /// </summary>
        private List<PlayList> Parse(String filePath)        
        {
            List<PlayList> retList = new List<PlayList>();
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(_xmlUri);

                XmlNode node = document.FirstChild.NextSibling.NextSibling.FirstChild.FirstChild;

                // The first dict child of the root is the tracks table, whose child dicts each
                // describe one track.
                while (node.Name != "dict")
                {
                    node = node.NextSibling;
                }

                this.trackItems.Clear();
                foreach (XmlNode childNode in node.ChildNodes)  // trackItems
                {
                    if (childNode.Name == "dict")
                    {
                        this.trackItems.Add(this.GetTrack(childNode.ChildNodes));
                    }
                }

                // Two siblings on from the tracks dict is taken to be the playlists array, which
                // skips the key between them.
                XmlNode listNode = node.NextSibling.NextSibling;
                XmlNodeList listNodes = listNode.ChildNodes; //childNode

                //listNodes[0] 는 주석 공백 이라서 1부터 시작
                for (int i = 1; i < listNodes.Count; i++)
                {
                    PlayList temp = this.GetPlayList(listNodes[i]);
                    if (temp != null)
                    {
                        retList.Add(temp);
                    }
                }
            } 
            catch(Exception e)
            {
                KiesLogger.Log(String.Format("ITunesHelper.Parse() - {0}", e.ToString()));
                // Any failure, such as an unparsable track ID, discards all playlists found so far
                // and yields null.
                return null;
            }
            
            return retList;
        }

         private PlayList GetPlayList(XmlNode node)
        {
            PlayList retList = null;
            string name = "";
            bool bNotAdd = false;
            XmlNode playListItems = null;

            XmlNodeList keys = node.ChildNodes;
            foreach (XmlNode childNode in keys)
            {
                if (childNode.Name == "key")
                {
                    switch (childNode.InnerText)
                    {
                        case "Name":
                            name = childNode.NextSibling.InnerText;
                            break;
                        // Meeting any of these keys excludes the playlist; the scan stops at once
                        // and null is returned.
                        case "Distinguished Kind":
                        case "Audiobooks":
                        case "Music":
                        case "Movies":
                        case "Party Shuffle":
                        case "Podcasts":
                        case "Purchased Music":
                        case "TV Shows":
                        case "Genius Track ID":
                            bNotAdd = true;
                            break;                        
                         
                    }
                    if (bNotAdd)
                    {
                        break;
                    }
                }
                else if (childNode.Name.Equals("string"))
                {
                    // Any string value equal to Genius also excludes the playlist, including a
                    // Name value of exactly that text.
                    if(childNode.InnerText.Equals("Genius"))
                    {
                        bNotAdd = true;
                        break;
                    }
                }
                else if (childNode.Name == "array")
                {
                    playListItems = childNode;
                }

            }

            if (bNotAdd)
            {
                return retList;
            }
            
            retList = new PlayList(name);

            if (playListItems != null)
            {
                XmlNodeList songs = playListItems.ChildNodes;
                foreach(XmlNode song in songs)
                {
                    // Each entry is a dict whose children are a key and its integer value, so
                    // index 1 holds the track ID; for example, <key>Track
                    // ID</key><integer>42</integer> gives 42.
                    int id = int.Parse(song.ChildNodes[1].InnerText); //song = Track ID
                    Track track = this.FindTrack(id);

                    if(!track.Genre.Equals("Podcast"))
                        retList.Add(track.Location);
                }
            }

            return retList;
        }

        /// <summary>
        /// Reads one track dict by checking each key element and taking its value from the
        /// following sibling; keys not listed are ignored.
        /// </summary>
        private Track GetTrack(XmlNodeList keys)
        {
            Track track = new Track();
            foreach (XmlNode pair in keys)
            {
                if (pair.Name == "key")
                {
                    switch(pair.InnerText)
                    {
                        case "Track ID":
                            track.TrackID = int.Parse(pair.NextSibling.InnerText);
                            break;
                        case "Location":
                            if (!pair.NextSibling.InnerText.Contains("file://localhost/"))
                            {
                                break;
                            }
                            string url = pair.NextSibling.InnerText;
                            url = url.Replace("file://localhost/",""); //Uri Path to Local Path
                            url = Path.GetFullPath(HttpUtility.UrlDecode(url));
                            track.Location = url;
                            break;
                        case "Genre":
                            track.Genre = pair.NextSibling.InnerText;
                            break;
                        case "Podcast":
                            // Property-list booleans are empty true or false elements, so the
                            // element name carries the value.
                            track.IsPodcast = pair.NextSibling.Name == "true" ? true : false;
                            break;
                    }
                }
            }
            return track;
        }

        /// <summary>
        /// A linear scan returns the first track with that ID, or null when none matches.
        /// </summary>
        private Track FindTrack(int trackID)
        {
            foreach (Track track in this.trackItems)
            {
                if (track.TrackID.Equals(trackID))
                {
                    return track;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same navigation to the tracks table as Parse, but returns a fresh list and
        /// leaves trackItems untouched; any failure gives null.
        /// </summary>
        private List<Track> ParseFile(String filePath)          
        {
            List<Track> retList = new List<Track>();
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(_xmlUri);

                XmlNode node = document.FirstChild.NextSibling.NextSibling.FirstChild.FirstChild;

                while (node.Name != "dict")
                {
                    node = node.NextSibling;
                }
                Track currentTrack = new Track();
                foreach (XmlNode childNode in node.ChildNodes)  // trackItems
                {
                    if (childNode.Name == "dict")
                    {
                        {
                            currentTrack = GetTrack(childNode.ChildNodes);
                            retList.Add(currentTrack);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                KiesLogger.Log(String.Format("ITunesHelper.Parse() - {0}", e.ToString()));
                return null;
            }

            return retList;
        }
        #endregion
        #region Public Method
        public bool IsAvailable()
        {
            // File.Exists is false for an empty path, so a failed preferences lookup counts as
            // unavailable.
            return File.Exists(_xmlUri);
        }

        public List<PlayList> GetPlayList()
        {
            List<PlayList> playlist = new List<PlayList>();
            try
            {
                // Null means the library file was not found, and Parse also returns null on
                // failure; an exception reaching this catch returns the empty list.
                if (!this.IsAvailable()) return null;
                playlist = this.Parse(_xmlUri);
            }
            catch (System.Exception e)
            {
                KiesLogger.Log(e.ToString());
            }

            return playlist;
        }

        public List<Track> GetFile()
        {
            List<Track> playlist = new List<Track>();
            try
            {
                // Same contract as GetPlayList, returning tracks instead of playlists.
                if (!this.IsAvailable()) return null;
                playlist = this.ParseFile(_xmlUri);
            }
            catch (System.Exception e)
            {
                KiesLogger.Log(e.ToString());
            }

            return playlist;
        }
        #endregion
    }
}
