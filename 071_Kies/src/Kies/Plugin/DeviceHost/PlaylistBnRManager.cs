/*
 * Keeps an in-memory map from playlist name to a duplicate-free, ordered list of file paths, and
 * round-trips it through an XML backup file. Paths arrive in three ways: directly, from device
 * PUOIDs translated through a lookup dictionary, or from loading a backup. Loading merges into
 * whatever is already held rather than replacing it. Two public flags report whether a load found
 * any path and whether any new path was added since construction. SetPUOIDDic must run before
 * AddPlayListItemFromPUOID, because until then the lookup is empty and every PUOID is ignored.
 */
using System.Collections.Generic;
using System.Xml;

using System.Linq;
using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// 플레이리스트 백업/복원을 관리하는 객체.
    /// </summary>
    public class PlaylistBnRManager
    {
        private const string NODE_PLAYLIST = "PlayList";
        private const string NODE_ITEM = "Item";
        private const string NODE_NAME = "Name";
        private const string NODE_CHILDREN = "Children";
        private const string NODE_PATH = "Path";

        public bool IsValidLoaded { get; set; }
        public bool IsItemAdded { get; set; }

        /// <summary>
        /// Playlist name to file paths. Keys are unique, and each list holds a path at most once.
        /// </summary>
        private Dictionary<string, List<string>> ItemList = new Dictionary<string, List<string>>();
        /// <summary>
        /// PUOID to local file path, used only by AddPlayListItemFromPUOID.
        /// </summary>
        private Dictionary<string, string> PUOIDDic = new Dictionary<string, string>();

        /// <summary>
        /// Playlist관리 객체
        /// </summary>
        public PlaylistBnRManager()
        {
            IsValidLoaded = false;
            IsItemAdded = false;
        }

        /// <summary>
        /// 현보 인벤토리 목록에 있는 PUOID와 파일 Path등록.
        /// </summary>
        public void SetPUOIDDic(Dictionary<string, string> puoids)
        {
            // Stores the caller's dictionary itself, so later changes the caller makes to it
            // affect lookups here.
            PUOIDDic = puoids;
        }
        public void AddPlayList(string playlistName)
        {
            if (!ItemList.ContainsKey(playlistName))
            {
                ItemList.Add(playlistName, new List<string>());
            }
        }
        /// <summary>
        /// Creates the playlist on first use. Adding the same path twice to one playlist is a
        /// no-op. The same path may still appear in different playlists.
        /// </summary>
        public void AddPlayListItem(string playlistName, string filePath)
        {
            List<string> items = null;
            if (ItemList.ContainsKey(playlistName))
            {
                items = ItemList[playlistName];
            }
            else
            {
                items = new List<string>();
                ItemList.Add(playlistName, items);
            }

            if (items != null)
            {
                if (!items.Contains(filePath))
                {
                    items.Add(filePath);
                    // Set only when a path is actually new. It is never reset here, and ClearItems
                    // leaves it unchanged.
                    IsItemAdded = true;
                }
            }
        }

        /// <summary>
        /// 단말에서 받은 PUOID를 이용해서 플레이리스트 파일 등록.
        /// </summary>
        public void AddPlayListItemFromPUOID(string playlistName, string puoid)
        {
            // A PUOID missing from the lookup is dropped silently, so no playlist entry is created
            // for it.
            if (PUOIDDic.ContainsKey(puoid))
            {
                AddPlayListItem(playlistName, PUOIDDic[puoid]);
            }
        }
        public void GetPlayListName(ref List<string> plyaLists)
        {
            // ToList returns a new list, so changing it does not affect the stored playlists.
            plyaLists = ItemList.Keys.ToList();
        }
        public void GetPlayListItem(string playlistName, ref List<string> playListItems)
        {
            if (ItemList.ContainsKey(playlistName))
            {
                // Hands out the stored list itself, so the caller's edits change this manager's
                // state. For an unknown name, the ref argument is left as it was.
                playListItems = ItemList[playlistName];
            }
        }
        public void ClearItems()
        {
            // Only the playlists are cleared. The flags and the PUOID lookup keep their values.
            ItemList.Clear();
        }

        public void LoadBackupData(string xmlFilePath)
        {
            try
            {
                if (System.IO.File.Exists(xmlFilePath))
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(xmlFilePath);
                    // Matches Item elements at any depth, not only direct children of PlayList.
                    XmlNodeList nlItem = xmlDoc.GetElementsByTagName(NODE_ITEM);
                    for(int i=0; i<nlItem.Count; i++)
                    {
                        XmlElement eleItem = nlItem[i] as XmlElement;
                        string plName = eleItem.GetAttribute(NODE_NAME);
                        if (!string.IsNullOrEmpty(plName))
                        {
                            AddPlayList(plName);
                            XmlNodeList nlPath = eleItem.GetElementsByTagName(NODE_PATH);
                            for(int j=0; j<nlPath.Count; j++)
                            {
                                XmlElement elePath = nlPath[j] as XmlElement;
                                AddPlayListItem(plName, elePath.InnerText);
                                // Set only once a Path element is found, so a file with playlists
                                // but no paths does not change the flag.
                                IsValidLoaded = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Playlists added before the failure stay in memory even though the flag reports
                // the load as invalid.
                OBRARENLogger.OutputDebugString(ex.Message);
                IsValidLoaded = false;
            }
        }
        public void SaveBackupData(string xmlFilePath)
        {
            try
            {
                // Writes PlayList > Item (Name attribute) > Children > Path elements, which is the
                // shape LoadBackupData reads back.
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(xmlFilePath);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(NODE_PLAYLIST);
                foreach (string items in ItemList.Keys)
                {
                    xmlWriter.WriteStartElement(NODE_ITEM);
                    xmlWriter.WriteAttributeString(NODE_NAME, items);
                    xmlWriter.WriteStartElement(NODE_CHILDREN);
                    List<string> filePathList = ItemList[items];
                    foreach (string filePath in filePathList)
                    {
                        xmlWriter.WriteElementString(NODE_PATH, filePath);
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();
            }
            catch (System.Exception ex)
            {
                // A failed save is only logged, and callers are not told.
                OBRARENLogger.OutputDebugString(ex.Message);
            }
        }
    }
}
