/*
 * Builds per-channel podcast XML files that describe channels and their posts for a connected
 * device. The constructor snapshots channels and their downloaded posts from the plugin host's
 * podcast database into ChannelDataList. The database-driven writers later search that list by
 * sanitized title and PostGuid. GetPodcastXmlFileList takes flagged PostItemInfo lists keyed by
 * channel, and GetPodcastXmlFileListFromService takes one PodcastChannel with a set of source
 * media paths. Both ask the device helper whether a channel XML already exists and whether it
 * loads; if so they merge into it, overwriting matching channel fields and removing, updating or
 * appending Post elements, otherwise they build a new document under the default podcast folder.
 * Each call returns the path of the file it saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Data;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Interface.Sync;
using Kies.Interface.Multimedia.Podcast;
using Kies.Common.Util;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Holds a snapshot of the podcast database taken once in the constructor; later database
    /// changes are only seen if ChannelDataList is reassigned through its public setter. All XML
    /// elements are built in throwaway XmlDocument instances and imported into the target document
    /// before they are appended.
    /// </summary>
    public class PodcastManagement
        : IPodcastSync
    {
        /// <summary>
        /// Used only when a merged file is saved under a volume subfolder: the channel title is cut
        /// to its first 50 characters before it is sanitized. For example, a 70-character title
        /// keeps characters 0 to 49 and drops the other 20.
        /// </summary>
        public const int MaxPathNameLength = 50;

        /// <summary>
        /// Used only to ask whether a channel's XML file already exists for a connection.
        /// </summary>
        private IDeviceHelper m_DeviceHelper;
        /// <summary>
        /// Supplies the PodcastDB tables that fill ChannelDataList and
        /// EnvironVar.DefaultPodcastFolder, the root under which new or relocated XML files are
        /// written.
        /// </summary>
        private IPluginHost m_PluginHost;

        #region IPodcastSync Members
        /// <summary>
        /// Channel snapshot read by WriteChannelXML, WritePostXML, MediaPathToChannelNID and
        /// ChannelNIDToTitle. Title lookups compare ConvertAvailableFileName(Title) with an already
        /// sanitized title, so both sides must go through the same conversion to match.
        /// </summary>
        public List<ChannelObject> ChannelDataList
        {
            get;
            set;
        }

        /// <summary>
        /// Loads the snapshot immediately, so the plugin host's PodcastDB must be populated before
        /// construction. Loading runs one posts query per channel and one media query per post.
        /// </summary>
        public PodcastManagement(IDeviceHelper device, IPluginHost pluginhost)
        {
            m_DeviceHelper = device;
            m_PluginHost = pluginhost;
            ChannelDataList = GetPodcastChannelData();
        }

        /// <summary>
        /// Each dictionary key is a channel title and each value lists the posts to add or remove
        /// for that channel. The key, once sanitized, drives the ChannelDataList lookups. The
        /// device file name comes from the first item's PodcastTitle instead, so every list must
        /// have at least one item. An empty list throws inside the try, and the catch returns only
        /// the paths gathered for earlier channels.
        /// </summary>
        public List<string> GetPodcastXmlFileList(IDeviceConnectionInfo con, Dictionary<string, List<PostItemInfo>> list, bool fromMDG)
        {
            List<string> pathlist = new List<string>();
            try
            {
                foreach (KeyValuePair<string, List<PostItemInfo>> pair in list)
                {
                    string channelTitle = ConvertAvailableFileName(pair.Key);
                    // folderPath stays empty unless the connection reports the Internal or
                    // External volume; in those cases the enum name becomes a subfolder in the
                    // saved path and selects the overloads that take a folder.
                    string folderPath = string.Empty;
                    if (con.VolumeInfo == VolumeInfo.Internal || con.VolumeInfo == VolumeInfo.External)
                        folderPath = con.VolumeInfo.ToString();
                    string path = string.Empty;
                    // The existence check uses the sanitized, trimmed PodcastTitle of the first
                    // item, not the dictionary key.
                    string xmlPath = IsExistFileInDevice(con, ConvertAvailableFileName(pair.Value[0].PodcastTitle).Trim());
                    // A file that exists but cannot be loaded as XML is not merged. It falls to
                    // the create branch, which writes a fresh document under the default podcast
                    // folder.
                    if (!string.IsNullOrEmpty(xmlPath) && ChannelXmlValidCheck(xmlPath))
                    {
                        if (!string.IsNullOrEmpty(folderPath))
                            path = GetPodcastXmlMergeFile(xmlPath, channelTitle, pair.Value, folderPath, fromMDG);
                        else
                            path = GetPodcastXmlMergeFile(xmlPath, channelTitle, pair.Value, fromMDG);
                        // The merge path is kept unless it is null, while the create path is also
                        // dropped when it is empty. Either way, only paths that were actually
                        // produced reach the result.
                        if (path != null)
                            pathlist.Add(path);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(folderPath))
                            path = GetPodcastXmlCreateFile(channelTitle, pair.Value, folderPath, fromMDG);
                        else
                            path = GetPodcastXmlCreateFile(channelTitle, pair.Value, fromMDG);
                        if(!string.IsNullOrEmpty(path))
                            pathlist.Add(path);
                    }
                }
                return pathlist;
            }
            catch (Exception e)
            {
                // Any exception stops the loop, so channels after the failing one get no file; the
                // paths already collected are still returned.
                KiesLogger.Log("exception error: " + e.Message);
                return pathlist;
            }
        }

        /// <summary>
        /// Turns every row of ChannelsTable into a ChannelObject. Each column is copied as text,
        /// and the channel's posts are loaded by its ChannelURL. NID falls back to "-1" and the
        /// other fields to an empty string when the indexer yields null.
        /// </summary>
        public List<ChannelObject> GetPodcastChannelData()
        {
            List<ChannelObject> channelDataList = new List<ChannelObject>();
            ChannelObject channel;
            foreach (DataRow dr in m_PluginHost.PodcastDB.ChannelsTable.Select())
            {
                channel = new ChannelObject();
                channel.NID = dr["NID"] == null ? "-1" : dr["NID"].ToString();
                channel.ChannelURL = dr["ChannelURL"] == null ? "" : dr["ChannelURL"].ToString();
                channel.Title = dr["Title"] == null ? "" : dr["Title"].ToString();
                channel.ImageURL = dr["ImageURL"] == null ? "" : dr["ImageURL"].ToString();
                channel.Author = dr["Author"] == null ? "" : dr["Author"].ToString();
                channel.Category = dr["Category"] == null ? "" : dr["Category"].ToString();
                channel.Description = dr["Description"] == null ? "" : dr["Description"].ToString();
                channel.Guid = dr["Guid"] == null ? "" : dr["Guid"].ToString();
                channel.LastBuildDate = dr["LastBuildDate"] == null ? "" : dr["LastBuildDate"].ToString();
                channel.LastUpdateDate = dr["LastUpdateDate"] == null ? "" : dr["LastUpdateDate"].ToString();
                channel.Link = dr["Link"] == null ? "" : dr["Link"].ToString();
                channel.SubTitle = dr["SubTitle"] == null ? "" : dr["SubTitle"].ToString();
                channel.Summary = dr["Summary"] == null ? "" : dr["Summary"].ToString();
                channel.WebMaster = dr["WebMaster"] == null ? "" : dr["WebMaster"].ToString();
                channel.LocalImagePath = dr["LocalImagePath"] == null ? "" : dr["LocalImagePath"].ToString();
                // GetPostData receives the URL copied just above, so a channel whose URL text is
                // empty only matches posts whose ChannelURL is also empty.
                channel.Post=GetPostData(channel.ChannelURL);
                channelDataList.Add(channel);
            }
            return channelDataList;
        }
        #endregion

        #region function
        /// <summary>
        /// Appends ".xml" to the already sanitized title and asks the device helper for a file of
        /// the Podcast content type. Callers treat a null or empty result as "not present" and
        /// otherwise pass the returned path straight to XmlDocument.Load.
        /// </summary>
        private string IsExistFileInDevice(IDeviceConnectionInfo info, string title)
        {
            string xmlFileName = title + ".xml";
            return m_DeviceHelper.IsExistFileInDevice(info, EContentsType.Podcast, xmlFileName, true, true);
        }

        /// <summary>
        /// Collects a channel's posts whose Status is anything other than NotDownloaded, newest
        /// PublishDate first. Each post carries the media fields of its first media row that has a
        /// FilePath. Rows that share a PostGuid collapse into one PostObject.
        /// </summary>
        private List<PostObject> GetPostData(string channelURL)
        {
            List<PostObject> postList = new List<PostObject>();
            // Single quotes are doubled for the DataTable filter syntax. For example, a channel
            // URL of a'b becomes 'a''b' inside the expression, so the quote cannot end the literal
            // early.
            string where = "ChannelURL = '" + channelURL.Replace("'", "''") + "' and Status <> 'NotDownloaded'";
            DataRow[] postdr = m_PluginHost.PodcastDB.PostsTable.Select(where);
            // Starts with the unsorted rows so that, if the sort below throws, the loop still runs
            // over them in table order.
            DataRow[] dr = postdr;
            try
            {
                // Parses every PublishDate with Convert.ToDateTime. A single value that cannot be
                // parsed, or a column that is not string-typed for Field<string>, throws and
                // leaves the whole list unsorted.
                dr = postdr.OrderByDescending(p => Convert.ToDateTime(p.Field<string>("PublishDate"))).ToArray();
            }
            catch (Exception E)
            {
                OBRARENLogger.OutputDebugString("[PodcastManagement] Convert.ToDateTime at GetPostData error : " + E.Message);
            }

            foreach (DataRow temp in dr)
            {
                PostObject post = new PostObject();

                post.NID = temp["NID"].ToString();
                post.ChannelURL = temp["ChannelURL"].ToString();
                post.Title = temp["Title"].ToString();
                post.SubTitle = temp["SubTitle"].ToString();
                post.Description = temp["Description"].ToString();
                post.Author = temp["Author"].ToString();
                post.Summary = temp["Summary"].ToString();
                post.Link = temp["Link"].ToString();
                post.Guid = temp["Guid"].ToString();
                post.PublishDate = temp["PublishDate"].ToString();
                post.Rating = temp["Rating"].ToString();
                post.PostGuid = temp["PostGuid"].ToString();
                    // The PostGuid is escaped the same way as the channel URL. Only rows with a
                    // non-null FilePath count, and the first of them supplies all media fields.
                    DataRow[] mediadata = m_PluginHost.PodcastDB.MediasTable.Select("PostGuid = '" + post.PostGuid.Replace("'", "''") + "' AND FilePath is not null");
                    if (mediadata.Length > 0)
                    {
                        post.FilePath = mediadata[0]["FilePath"].ToString();
                        post.DownloadDate = mediadata[0]["DownloadDate"].ToString();
                        post.Duration = mediadata[0]["Duration"].ToString();
                        post.Url = mediadata[0]["Url"].ToString();
                        post.Length = mediadata[0]["Length"].ToString();
                        post.Type = mediadata[0]["Type"].ToString();
                        post.DetailMediaTypeString = mediadata[0]["DetailMediaTypeString"].ToString();
                        post.DRMProperty = mediadata[0]["DRMProperty"].ToString();
                        post.BitRate = mediadata[0]["BitRate"].ToString();
                        post.SamplingRate = mediadata[0]["SamplingRate"].ToString();
                        post.AudioCodec = mediadata[0]["AudioCodec"].ToString();
                        post.VideoCodec = mediadata[0]["VideoCodec"].ToString();
                    }

                // Enumerable.Contains with this comparer matches on PostGuid. The first row seen
                // for a GUID is kept as the entry, which is the newest one when the sort
                // succeeded.
                if (!postList.Contains(post, new PostdataComparer()))
                    postList.Add(post);
                else
                {
                    // A later row with the same PostGuid changes the kept entry only if it has
                    // media. It then overwrites NID and every media field, while the kept entry's
                    // titles, texts and dates stay as they were.
                    if (mediadata.Length > 0)
                    {
                        // Finds the kept entry by PostGuid; the null check below guards the case
                        // where no entry is found.
                        PostObject tem = postList.Find(p => p.PostGuid == post.PostGuid);
                        {
                            if (tem != null)
                            {
                                tem.NID = post.NID;
                                tem.FilePath = post.FilePath;
                                tem.DownloadDate = post.DownloadDate;
                                tem.Duration = post.Duration;
                                tem.Url = post.Url;
                                tem.Length = post.Length;
                                tem.Type = post.Type;
                                tem.DetailMediaTypeString = post.DetailMediaTypeString;
                                tem.DRMProperty = post.DRMProperty;
                                tem.BitRate = post.BitRate;
                                tem.SamplingRate = post.SamplingRate;
                                tem.AudioCodec = post.AudioCodec;
                                tem.VideoCodec = post.VideoCodec;
                            }
                        }
                    }
                }
            }
            return postList;
        }

        /// <summary>
        /// Equality rule used for de-duplicating posts in GetPostData.
        /// </summary>
        private class PostdataComparer : IEqualityComparer<PostObject>
        {
            #region IEqualityComparer<PostObject> Members

            /// <summary>
            /// Returns false when either side is null, so even two null references are not treated
            /// as equal. Otherwise compares the PostGuid strings ordinally.
            /// </summary>
            public bool Equals(PostObject x, PostObject y)
            {
                if (((object)x == null) || ((object)y == null))
                    return false;

                return x.PostGuid.ToString() == y.PostGuid.ToString();
            }

            public int GetHashCode(PostObject obj)
            {
                return obj.Guid.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Loads the whole file to decide between merging and recreating. Any exception, whether a
        /// missing file, an I/O failure or malformed XML, yields false. The null resolver stops the
        /// load from fetching external DTDs or entities.
        /// </summary>
        private bool ChannelXmlValidCheck(string xmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Merges into the existing file at xmlPath and saves it back to the same path. Channel
        /// field values come from the database snapshot, or from the first PostItemInfo when
        /// fromMDG is set. Existing Post elements are indexed by the text of their Url child. Items
        /// flagged Delete are then removed, and items flagged Create are either updated in place or
        /// appended.
        /// </summary>
        private string GetPodcastXmlMergeFile(string xmlPath, string channelTitle, List<PostItemInfo> postInfo, bool fromMDG)
        {
            //load file in device
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            // Expects the document's root element to be named channel; if it is not, the indexer
            // yields null and the loop below throws, which the caller catches.
            XmlElement orgChannelElement = doc["channel"];

            //Create xml element
            XmlElement channel;
            // Only the channel field values differ between the two sources; in this overload the
            // Post content always comes from WritePostXML and the database snapshot.
            if (fromMDG == false)
                channel = WriteChannelXML(channelTitle);
            else
                channel = WriteChannelXML_MDG(postInfo);

            Dictionary<string, XmlNode> orgPostElement = new Dictionary<string, XmlNode>();
            //write channel element;
            foreach (System.Xml.XmlNode node in orgChannelElement.ChildNodes)
            {
                // A Post without a Url child is skipped entirely. The first Post seen for each Url
                // text is indexed and skipped, so later Delete and Create items can address it by
                // MediaURL.
                if (node.Name == "Post")
                {
                    XmlNode tempNode = node["Url"];
                    if (tempNode == null)
                        continue;
                    //write post element if it is not exisit in dictionary
                    if (!((Dictionary<string, XmlNode>)orgPostElement).Keys.Contains(node["Url"].InnerText))
                    {
                        orgPostElement.Add(node["Url"].InnerText, node);
                        continue;
                    }
                }

                // The indexer returns the first child with that name, and setting InnerText
                // replaces the node's whole content. Only nodes already in the file are refreshed.
                // For example, a file with Title and Author gets both overwritten, while a
                // Category the file lacks is not added.
                if (channel[node.Name] != null)
                    node.InnerText = channel[node.Name].InnerText;
            }

            //deleted file exist in dictionary
            foreach (PostItemInfo info in postInfo.FindAll(p => p.Flag == MergeFlag.Delete))
            {
                // Deletion matches MediaURL against the indexed Url text exactly. The entry is
                // also removed from the index so a Create item with the same URL later appends a
                // new Post instead of editing a detached node.
                if (orgPostElement.ContainsKey(info.MediaURL))
                {
                    orgChannelElement.RemoveChild(orgPostElement[info.MediaURL]);
                    orgPostElement.Remove(info.MediaURL);
                }
            }

            //add and update file
            foreach (PostItemInfo info in postInfo.FindAll(p => p.Flag == MergeFlag.Create))
            {
                // Looks the post up by PostGuid in the channel that matches channelTitle in the
                // snapshot.
                XmlElement post = WritePostXML(channelTitle, info.PostGuid);
                //update
                if (orgPostElement.Count > 0 && orgPostElement.ContainsKey(info.MediaURL))
                {
                    foreach (System.Xml.XmlNode node in orgPostElement[info.MediaURL].ChildNodes)
                    {
                        XmlNode tempNode = post[node.Name];
                        if (tempNode != null)
                            node.InnerText = tempNode.InnerText;
                    }
                }
                //insert
                else
                {
                    // ImportNode is required because the fresh Post belongs to another
                    // XmlDocument, and appending a foreign node throws. LastChild is the
                    // document's last top-level node, which is the channel root for a file whose
                    // content ends with that element.
                    doc.LastChild.AppendChild(doc.ImportNode(post, true));
                }
            }
            // Overwrites the loaded file in place; nothing is written if any earlier step threw.
            doc.Save(xmlPath);

            return xmlPath;
        }

        /// <summary>
        /// Performs the same merge as the overload without a folder, with two differences. When
        /// fromMDG is set, Post content comes straight from each item's postObject. The result is
        /// saved to a local path under DefaultPodcastFolder that includes the volume subfolder, and
        /// the loaded file at xmlPath is left unchanged.
        /// </summary>
        private string GetPodcastXmlMergeFile(string xmlPath, string channelTitle, List<PostItemInfo> postInfo, string folderPath, bool fromMDG)
        {
            //load file in device
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            // As in the other overload, the root must be an element named channel for the loop
            // below to run.
            XmlElement orgChannelElement = doc["channel"];

            //Create xml element
            XmlElement channel;
            if (fromMDG == false)
                channel = WriteChannelXML(channelTitle);
            else
                channel = WriteChannelXML_MDG(postInfo);
            Dictionary<string, XmlNode> orgPostElement = new Dictionary<string, XmlNode>();
            //write channel element;
            foreach (XmlNode node in orgChannelElement.ChildNodes)
            {
                // Posts are indexed by Url text exactly as in the overload without a folder, so
                // Delete and Create items match on MediaURL.
                if (node.Name == "Post")
                {
                    XmlNode tempNode = node["Url"];
                    if (tempNode == null)
                        continue;
                    //write post element if it is not exisit in dictionary
                    if (!((Dictionary<string, XmlNode>)orgPostElement).Keys.Contains(node["Url"].InnerText))
                    {
                        orgPostElement.Add(node["Url"].InnerText, node);
                        continue;
                    }
                }

                // When fromMDG is set, the source element is named ChannelTitle instead of Title,
                // so the file's Title node keeps its text. Its LastBuildDate, WebMaster, ImageURL,
                // imgPath and Category nodes are set to empty.
                if (channel[node.Name] != null)
                    node.InnerText = channel[node.Name].InnerText;
            }

            //deleted file exist in dictionary
            foreach (PostItemInfo info in postInfo.FindAll(p => p.Flag == MergeFlag.Delete))
            {
                if (orgPostElement.ContainsKey(info.MediaURL))
                {
                    orgChannelElement.RemoveChild(orgPostElement[info.MediaURL]);
                    orgPostElement.Remove(info.MediaURL);
                }
            }

            //add and update file
            foreach (PostItemInfo info in postInfo.FindAll(p => p.Flag == MergeFlag.Create))
            {
                XmlElement post;
                // With fromMDG the Post is built from the PostObject carried by the item itself,
                // so no snapshot lookup by PostGuid happens.
                if (!fromMDG)
                    post = WritePostXML(channelTitle, info.PostGuid);
                else
                    post = WritePostXML_MDG(channelTitle, info.postObject);

                //update
                if (orgPostElement.Count > 0 && orgPostElement.ContainsKey(info.MediaURL))
                {

                    foreach (System.Xml.XmlNode node in orgPostElement[info.MediaURL].ChildNodes)
                    {
                        XmlNode tempNode = post[node.Name];
                        if (tempNode != null)
                            node.InnerText = tempNode.InnerText;
                    }
                }
                //insert
                else
                {
                    // The fresh Post is imported first because it was created in another
                    // XmlDocument.
                    doc.LastChild.AppendChild(doc.ImportNode(post, true));
                }
            }
            //save file  
            {
                // Truncation happens before sanitizing and trimming, so a replaced character or
                // trailing dot beyond position 50 has no effect. For example, a title whose 50th
                // character is '.' loses that dot.
                string tem = channelTitle.Length > MaxPathNameLength ? channelTitle.Substring(0, MaxPathNameLength): channelTitle;
                string channelTitle1 = ConvertAvailableFileName(tem).Trim();

                // TrimEnd avoids a doubled separator when the configured folder ends in a
                // backslash. For example, D:\Pod\ with title Show and folder Internal gives
                // D:\Pod\Show\Internal\Show.xml.
                string afterSavePath = m_PluginHost.EnvironVar.DefaultPodcastFolder.TrimEnd('\\') + "\\" + channelTitle1 + "\\" + folderPath + "\\" + channelTitle1 + ".xml";
                // Directory.CreateDirectory creates every missing level, so the channel folder and
                // its volume subfolder are made in one call.
                if (!Directory.Exists(Path.GetDirectoryName(afterSavePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(afterSavePath));
                doc.Save(afterSavePath);
                return afterSavePath;
            }
        }



        /// <summary>
        /// Writes a new document whose root is the channel element together with every non-Delete
        /// post. The file goes to DefaultPodcastFolder\name\name.xml, where name is the first
        /// item's sanitized, trimmed PodcastTitle, and postNID must not be empty.
        /// </summary>
        private string GetPodcastXmlCreateFile(string channelTitle, List<PostItemInfo> postNID, bool fromMDG)
        {
            XmlDocument doc = new XmlDocument();
            // The declaration is appended before the root, because XmlDocument only accepts an XML
            // declaration as the first node.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlElement channel;
            if (fromMDG == false)
                channel = WriteChannelXML(channelTitle, postNID);
            else
                channel = WriteChannelXML_MDG(postNID);

            // Imported because WriteChannelXML builds its element in its own XmlDocument.
            doc.AppendChild(doc.ImportNode(channel, true));

            // The folder and file are named from the first item's PodcastTitle, not from the
            // channelTitle argument. Unlike the merge overload with a folder, the name is not cut
            // to MaxPathNameLength.
            string channelName = ConvertAvailableFileName(postNID[0].PodcastTitle).Trim();
            string afterSavePath = m_PluginHost.EnvironVar.DefaultPodcastFolder.TrimEnd('\\') + "\\" + channelName + "\\" + channelName + ".xml";
            if (!Directory.Exists(Path.GetDirectoryName(afterSavePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(afterSavePath));
            doc.Save(afterSavePath);
            return afterSavePath;
        }

        /// <summary>
        /// Same as the overload without a folder, but the file is placed in a volume subfolder:
        /// DefaultPodcastFolder\name\folderPath\name.xml.
        /// </summary>
        private string GetPodcastXmlCreateFile(string channelTitle, List<PostItemInfo> postNID, string folderPath, bool fromMDG)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlElement channel;
            if (fromMDG == false)
                channel = WriteChannelXML(channelTitle, postNID);
            else
                channel = WriteChannelXML_MDG(postNID);

                
            doc.AppendChild(doc.ImportNode(channel, true));

            string channelName = ConvertAvailableFileName(postNID[0].PodcastTitle).Trim();
            // For example, a default folder of D:\Pod and a first-item title of Show with folder
            // External give D:\Pod\Show\External\Show.xml.
            string afterSavePath = m_PluginHost.EnvironVar.DefaultPodcastFolder.TrimEnd('\\') + "\\" + channelName + "\\" + folderPath + "\\" + channelName + ".xml";
            if (!Directory.Exists(Path.GetDirectoryName(afterSavePath)))
                Directory.CreateDirectory(Path.GetDirectoryName(afterSavePath));
            doc.Save(afterSavePath);
            return afterSavePath;
        }

        /// <summary>
        /// Builds only the channel fields with no Post children; the merge methods use this form so
        /// channel values can be copied by element name.
        /// </summary>
        private XmlElement WriteChannelXML(string channelTitle)
        {
            return WriteChannelXML(channelTitle, null);
        }

        /// <summary>
        /// Finds the first snapshot channel whose sanitized Title equals channelTitle and writes
        /// its fields as child elements in a fixed order. If no channel matches, an empty channel
        /// element is returned, so a merge changes nothing and a create writes an empty channel.
        /// </summary>
        private XmlElement WriteChannelXML(string channelTitle, List<PostItemInfo> postNID)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement channelElement = doc.CreateElement("channel");
            var channel = ChannelDataList.Find(p => ConvertAvailableFileName(p.Title) == channelTitle);

            if (channel == null)
                return channelElement;

            XmlElement tempElement = doc.CreateElement("ChannelURL");
            tempElement.InnerText = channel.ChannelURL;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Title");
            tempElement.InnerText = channel.Title;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = channel.SubTitle;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = channel.Description;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = channel.Author;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = channel.Summary;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = channel.Link;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = channel.Guid;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("LastBuildDate");
            tempElement.InnerText = channel.LastBuildDate;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("LastUpdateDate");
            tempElement.InnerText = channel.LastUpdateDate;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("WebMaster");
            tempElement.InnerText = channel.WebMaster;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("ImageURL");
            tempElement.InnerText = channel.ImageURL;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("imgPath");
            // Stores only the file name of the local channel image, and only when that file exists
            // on this machine; otherwise the element is empty.
            tempElement.InnerText = File.Exists(channel.LocalImagePath) ? Path.GetFileName(channel.LocalImagePath) : string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Category");
            tempElement.InnerText = channel.Category;
            channelElement.AppendChild(tempElement);

            // Null comes from the one-argument overload; a list comes from the create methods.
            if (postNID != null)
            {
                XmlElement tempPostElement = null;
                foreach (PostItemInfo info in postNID)
                {
                    // Each item not flagged Delete is looked up by its PostGuid within the same
                    // channel title and added as a Post child.
                    if (info.Flag != MergeFlag.Delete)
                    {
                        tempPostElement = WritePostXML(channelTitle, info.PostGuid);
                        if (tempPostElement != null)
                        {
                            // Imported so the Post element, built in another document, belongs to
                            // this channel's document.
                            channelElement.AppendChild(doc.ImportNode(tempPostElement, true));
                        }
                    }
                }
            }

            return channelElement;
        }

        /// <summary>
        /// Builds the channel element from the first item's postObject, so the list must be
        /// non-empty and that object must be set. The channel title is written as ChannelTitle, and
        /// fields with no source in a PostObject are written as empty elements. Each item not
        /// flagged Delete adds a Post built from its own postObject.
        /// </summary>
        private XmlElement WriteChannelXML_MDG(List<PostItemInfo> postItem)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement channelElement = doc.CreateElement("channel");

            XmlElement tempElement = doc.CreateElement("ChannelURL");
            tempElement.InnerText = postItem[0].postObject.ChannelURL;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("ChannelTitle");
            tempElement.InnerText = postItem[0].postObject.Title;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = postItem[0].postObject.SubTitle;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = postItem[0].postObject.Description;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = postItem[0].postObject.Author;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = postItem[0].postObject.Summary;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = postItem[0].postObject.Link;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = postItem[0].postObject.Guid;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("LastBuildDate");
            // Because these elements exist but hold no text, a merge with fromMDG overwrites the
            // file's matching channel nodes with empty values instead of leaving them alone.
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("LastUpdateDate");
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("WebMaster");
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("ImageURL");
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("imgPath");
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Category");
            tempElement.InnerText = string.Empty;
            channelElement.AppendChild(tempElement);

            XmlElement tempPostElement = null;

            foreach (PostItemInfo info in postItem)
            {
                if (info.Flag != MergeFlag.Delete)
                {
                    // Each post's content comes directly from the item's postObject, with no
                    // snapshot lookup.
                    tempPostElement = WritePostXML_MDG(info.PodcastTitle, info.postObject);
                    if (tempPostElement != null)
                    {
                        channelElement.AppendChild(doc.ImportNode(tempPostElement, true));
                    }
                }
            }

            return channelElement;
        }


        /// <summary>
        /// Finds the channel by sanitized title and then the post by PostGuid. If the post is
        /// missing, an empty Post element is returned. If the channel is missing, the chained Find
        /// throws NullReferenceException, which is logged. The method then continues with the blank
        /// PostObject created first, so the element holds whatever default values that object has.
        /// </summary>
        private XmlElement WritePostXML(string channelTitle, string postGuid)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement postElement = doc.CreateElement("Post");
            PostObject post = new PostObject();
            try
            {
                // The first Find yields null when no channel matches, and reading Post from it
                // throws into the catch below.
                post = ChannelDataList.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).Post.Find(p => p.PostGuid == postGuid);
                if (post == null)
                    return postElement;
            }
            catch (Exception ex)
            {
                KiesLogger.Log("post = ChannelDataList.Find exception error: " + ex.Message);
            }
            XmlElement tempElement;

            tempElement = doc.CreateElement("Title");
            tempElement.InnerText = post.Title;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = post.SubTitle;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = post.Description;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = post.Author;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = post.Summary;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = post.Link;
            postElement.AppendChild(tempElement);


            // This writer emits PostGuid, which WritePostXML_MDG does not. A merge therefore
            // refreshes a file's PostGuid node only on the database path.
            tempElement = doc.CreateElement("PostGuid");
            tempElement.InnerText = post.PostGuid;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = post.Guid;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("PublishDate");
            tempElement.InnerText = post.PublishDate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Rating");
            tempElement.InnerText = post.Rating;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Duration");
            tempElement.InnerText = post.Duration;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Url");
            tempElement.InnerText = post.Url;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Length");
            tempElement.InnerText = post.Length;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Type");
            tempElement.InnerText = post.Type;
            postElement.AppendChild(tempElement);


            tempElement = doc.CreateElement("FilePath");
            // Only the file name is stored, with the directories stripped. For example,
            // C:\pod\ep1.mp3 becomes ep1.mp3.
            tempElement.InnerText = Path.GetFileName(post.FilePath);
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DetailMediaTypeString");
            tempElement.InnerText = post.DetailMediaTypeString;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DRMProperty");
            tempElement.InnerText = post.DRMProperty;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("BitRate");
            tempElement.InnerText = post.BitRate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SamplingRate");
            tempElement.InnerText = post.SamplingRate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("AudioCodec");
            tempElement.InnerText = post.AudioCodec;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("VideoCodec");
            tempElement.InnerText = post.VideoCodec;
            postElement.AppendChild(tempElement);

            return postElement;
        }

        /// <summary>
        /// Writes the PostObject's own fields in the same order as WritePostXML, except that no
        /// PostGuid element is written. No lookup happens, so the caller must supply a non-null
        /// post.
        /// </summary>
        private XmlElement WritePostXML_MDG(string channelTitle, PostObject post)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement postElement = doc.CreateElement("Post");

            XmlElement tempElement;

            tempElement = doc.CreateElement("Title");
            tempElement.InnerText = post.Title;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = post.SubTitle;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = post.Description;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = post.Author;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = post.Summary;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = post.Link;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = post.Guid;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("PublishDate");
            tempElement.InnerText = post.PublishDate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Rating");
            tempElement.InnerText = post.Rating;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Duration");
            tempElement.InnerText = post.Duration;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Url");
            tempElement.InnerText = post.Url;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Length");
            tempElement.InnerText = post.Length;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Type");
            tempElement.InnerText = post.Type;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("FilePath");
            // Keeps only the file name of the media path, matching the database writer.
            tempElement.InnerText = Path.GetFileName(post.FilePath);
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DetailMediaTypeString");
            tempElement.InnerText = post.DetailMediaTypeString;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DRMProperty");
            tempElement.InnerText = post.DRMProperty;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("BitRate");
            tempElement.InnerText = post.BitRate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SamplingRate");
            tempElement.InnerText = post.SamplingRate;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("AudioCodec");
            tempElement.InnerText = post.AudioCodec;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("VideoCodec");
            tempElement.InnerText = post.VideoCodec;
            postElement.AppendChild(tempElement);

            return postElement;
        }

        private string ConvertAvailableFileName(string orgFileName)
        {
            string newFileName = orgFileName;

            newFileName = newFileName.Replace("http://", "");
            newFileName = newFileName.Replace('/', '_');
            newFileName = newFileName.Replace(':', '_');
            newFileName = newFileName.Replace('*', '_');
            newFileName = newFileName.Replace('?', '_');
            newFileName = newFileName.Replace('\"', '_');
            newFileName = newFileName.Replace('\\', '_');
            newFileName = newFileName.Replace('<', '_');
            newFileName = newFileName.Replace('>', '_');
            newFileName = newFileName.Replace('|', '_');
            newFileName = newFileName.Replace('\r', '_');
            newFileName = newFileName.Replace('\n', '_');
            // The emptiness guard prevents an index of -1. Only one dot is removed, so Show..
            // becomes Show. and the result can still end in a dot.
            if (!string.IsNullOrEmpty(newFileName))
                if (newFileName[newFileName.Length - 1] == '.')//to remove the '.' at the end of  file name
                    newFileName = newFileName.Remove(newFileName.Length - 1);
            return newFileName;
        }
        #endregion

        #region private function
        /// <summary>
        /// Returns the NID of the first snapshot channel that has a post whose FilePath equals the
        /// given path exactly, case included. Returns an empty string when no channel has such a
        /// post.
        /// </summary>
        private string MediaPathToChannelNID(string path)
        {
            foreach (ChannelObject channel in ChannelDataList)
            {
                var post = channel.Post.Find(p => p.FilePath == path);
                if (post != null)
                {
                    return channel.NID;
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Matches by comparing each NID string with the integer's decimal text. For example, 7
        /// matches "7" but not "007". Returns an empty string when no channel matches.
        /// </summary>
        private string ChannelNIDToTitle(int channelID)
        {
            ChannelObject channel = ChannelDataList.Find(p => p.NID == channelID.ToString());
            if (channel != null)
                return channel.Title;
            else
                return string.Empty;
        }
        #endregion

        /// <summary>
        /// Handles a single channel for a set of source media paths. The sanitized title is not
        /// trimmed here before the existence check, unlike in GetPodcastXmlFileList. A merge saves
        /// back to the found file, and a create saves under the default podcast folder.
        /// </summary>
        public string GetPodcastXmlFileListFromService(IDeviceConnectionInfo con, string[] sourcePath, PodcastChannel channelInfo)
        {
            string retPath = string.Empty;
            try
            {
                string channelTitle = ConvertAvailableFileName(channelInfo.Title);
                // The sanitized channel title becomes the XML file name that the device helper
                // looks for.
                string xmlPath = IsExistFileInDevice(con, channelTitle);

                if (!string.IsNullOrEmpty(xmlPath) && ChannelXmlValidCheck(xmlPath))
                    retPath = GetPodcastXmlMergeFileFromService(xmlPath, sourcePath, channelInfo);
                else
                    retPath = GetPodcastXmlCreateFileFromService(sourcePath, channelInfo);

                return retPath;
            }
            catch (Exception e)
            {
                // On any exception the method returns retPath, which is still empty because
                // assignment only happens after a merge or create completes.
                OBRARENLogger.OutputDebugString("[PodcastManagement] - GetPodcastXmlFileListFromService : " + e.Message);
                return retPath;
            }
        }

        /// <summary>
        /// Merges a PodcastChannel and the episodes found for sourcePath into the existing file and
        /// saves it in place. Unlike the PostItemInfo merges, Post elements are keyed by their Guid
        /// text, and no Post is ever removed.
        /// </summary>
        private string GetPodcastXmlMergeFileFromService(string xmlPath, string[] sourcePath, PodcastChannel channelInfo)
        {
            //load file in device
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            XmlElement orgChannelElement = doc["channel"];

            //Create xml element
            XmlElement channel;
            // This channel element has no LastUpdateDate child, so a LastUpdateDate node already
            // in the file keeps its text.
            channel = WriteChannelXML(channelInfo);

            Dictionary<string, XmlNode> orgPostElement = new Dictionary<string, XmlNode>();
            //write channel element;
            foreach (System.Xml.XmlNode node in orgChannelElement.ChildNodes)
            {
                if (node.Name == "Post")
                {
                    // Posts lacking a Guid child are neither indexed nor updated; the first Post
                    // for each Guid text is the one later updated.
                    XmlNode tempNode = node["Guid"];
                    if (tempNode == null)
                        continue;
                    //write post element if it is not exisit in dictionary
                    if (!((Dictionary<string, XmlNode>)orgPostElement).Keys.Contains(node["Guid"].InnerText))
                    {
                        orgPostElement.Add(node["Guid"].InnerText, node);
                        continue;
                    }
                }

                if (channel[node.Name] != null)
                    node.InnerText = channel[node.Name].InnerText;
            }

            //add and update file
            {
                // Holds one entry per source path, in sourcePath order; a path with no matching
                // episode gives a null entry.
                List<PodcastEpisode> TransEpisodeInfo = GetTransferEpisodeInfo(sourcePath, channelInfo);
                foreach (PodcastEpisode info in TransEpisodeInfo)
                {
                    {
                        XmlElement post;
                        // A null entry makes WritePostXML throw on its first field. That aborts
                        // the merge before the save, and the caller returns an empty path.
                        post = WritePostXML(info);

                        //update
                        if (orgPostElement.Count > 0 && orgPostElement.ContainsKey(info.Guid))
                        {

                            foreach (System.Xml.XmlNode node in orgPostElement[info.Guid].ChildNodes)
                            {
                                XmlNode tempNode = post[node.Name];
                                if (tempNode != null)
                                    node.InnerText = tempNode.InnerText;
                            }
                        }
                        //insert
                        else
                        {
                            doc.LastChild.AppendChild(doc.ImportNode(post, true));
                        }
                    }
                }
                // Overwrites the file at the path the device helper returned.
                doc.Save(xmlPath);

                return xmlPath;
            }
        }

        /// <summary>
        /// Builds a new document holding the channel fields followed by one Post per transferred
        /// episode. It is saved to DefaultPodcastFolder\name\name.xml with no volume subfolder and
        /// no title truncation.
        /// </summary>
        private string GetPodcastXmlCreateFileFromService(string[] sourcePath, PodcastChannel channelInfo)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlElement channel;
            channel = WriteChannelXML(channelInfo);

            // The channel element is imported first so that LastChild, used below, is that root
            // element and each Post is appended inside it.
            doc.AppendChild(doc.ImportNode(channel, true));
            List<PodcastEpisode> TransEpisodeInfo = GetTransferEpisodeInfo(sourcePath, channelInfo);

            foreach (PodcastEpisode info in TransEpisodeInfo)
            {
                {
                    XmlElement post = WritePostXML(info);
                    {
                        doc.LastChild.AppendChild(doc.ImportNode(post, true));
                    }
                }
            }
            {
                // The name comes from the sanitized, trimmed channel title. For example, "My Show
                // " becomes "My Show", giving a folder and file named My Show.
                string channelName = ConvertAvailableFileName(channelInfo.Title).Trim();
                string afterSavePath = m_PluginHost.EnvironVar.DefaultPodcastFolder.TrimEnd('\\') + "\\" + channelName + "\\" + channelName + ".xml";
                if (!Directory.Exists(Path.GetDirectoryName(afterSavePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(afterSavePath));
                doc.Save(afterSavePath);
                return afterSavePath;
            }

        }

        /// <summary>
        /// For each source path, takes the first episode whose Media.FilePath equals it exactly,
        /// case included. The result keeps sourcePath order and length: a repeated path adds the
        /// same episode again, and an unmatched path adds null. An episode with a null Media throws
        /// during the search.
        /// </summary>
        private List<PodcastEpisode> GetTransferEpisodeInfo(string[] sourcePath, PodcastChannel channelInfo)
        {
            List<PodcastEpisode> path = new List<PodcastEpisode>();
            List<PodcastEpisode> temp = channelInfo.ChannelItemCollection.ToList();

            for (int i=0;i<sourcePath.Length;i++)
            {
                PodcastEpisode tempClass;
                tempClass = temp.Find(p => p.Media.FilePath == sourcePath[i]);
                path.Add(tempClass);
            }
            return path;
        }

        /// <summary>
        /// Writes the PodcastChannel's fields in the same order as the snapshot writer but without
        /// LastUpdateDate. LastBuildDate is written through its type's ToString, so the text
        /// follows that default formatting.
        /// </summary>
        private XmlElement WriteChannelXML(PodcastChannel channelInfo)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement channelElement = doc.CreateElement("channel");

            XmlElement tempElement = doc.CreateElement("ChannelURL");
            tempElement.InnerText = channelInfo.ChannelURL;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Title");
            tempElement.InnerText = channelInfo.Title;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = channelInfo.SubTitle;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = channelInfo.Description;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = channelInfo.Author;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = channelInfo.Summary;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = channelInfo.Link;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = channelInfo.Guid;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("LastBuildDate");
            tempElement.InnerText = channelInfo.LastBuildDate.ToString();
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("WebMaster");
            tempElement.InnerText = channelInfo.WebMaster;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("ImageURL");
            tempElement.InnerText = channelInfo.ImageUrl;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("imgPath");
            // As with the snapshot writer, only the image file name is stored, and only when the
            // local file exists.
            tempElement.InnerText = File.Exists(channelInfo.LocalImagePath) ? Path.GetFileName(channelInfo.LocalImagePath) : string.Empty;
            channelElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Category");
            tempElement.InnerText = channelInfo.Category;
            channelElement.AppendChild(tempElement);

            return channelElement;
        }

        /// <summary>
        /// Writes an episode and its Media as a Post element, turning non-string values into text.
        /// Media must not be null, because several fields read from it.
        /// </summary>
        private XmlElement WritePostXML(PodcastEpisode postInfo)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement postElement = doc.CreateElement("Post");
            XmlElement tempElement;

            tempElement = doc.CreateElement("Title");
            tempElement.InnerText = postInfo.Title;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SubTitle");
            tempElement.InnerText = postInfo.SubTitle;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Description");
            tempElement.InnerText = postInfo.Description;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Author");
            tempElement.InnerText = postInfo.Author;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Summary");
            tempElement.InnerText = postInfo.Summary;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Link");
            tempElement.InnerText = postInfo.Link;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Guid");
            tempElement.InnerText = postInfo.Guid;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("PublishDate");
            tempElement.InnerText = postInfo.PublishDate.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Rating");
            tempElement.InnerText = postInfo.Rating.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Duration");
            // Stores the duration as total seconds, including any fraction. For example, 1 minute
            // 30 seconds gives 90, and 1.5 seconds gives 1.5.
            tempElement.InnerText = postInfo.Media.Duration.TotalSeconds.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Url");
            // The Url element carries the episode's ChannelURL. This path keys merges by Guid, so
            // Url is not used for matching here.
            tempElement.InnerText = postInfo.ChannelURL;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Length");
            tempElement.InnerText = postInfo.Media.Length.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("Type");
            tempElement.InnerText = postInfo.Media.Type;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("FilePath");
            // Only the file name of the episode's media path is written. For example,
            // C:\pod\ep1.mp3 becomes ep1.mp3.
            tempElement.InnerText = Path.GetFileName(postInfo.Media.FilePath);
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DetailMediaTypeString");
            tempElement.InnerText = postInfo.Media.DetailMediaTypeString;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("DRMProperty");
            tempElement.InnerText = postInfo.Media.DrmProperty.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("BitRate");
            tempElement.InnerText = postInfo.Media.BitRate.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("SamplingRate");
            tempElement.InnerText = postInfo.Media.SamplingRate.ToString();
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("AudioCodec");
            tempElement.InnerText = postInfo.Media.AudioCodec;
            postElement.AppendChild(tempElement);

            tempElement = doc.CreateElement("VideoCodec");
            tempElement.InnerText = postInfo.Media.VideoCodec;
            postElement.AppendChild(tempElement);

            return postElement;
        }
    }
}
