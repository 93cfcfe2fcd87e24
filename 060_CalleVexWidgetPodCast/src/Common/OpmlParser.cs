using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Text;

using System.Collections.Generic;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// OpmlParser class
    /// Parser for importing and exporting a Subscription Collection.
    /// 
    /// Supported OPML format: an 'opml' root node with a 'body' node whose
    /// 'outline' nodes carry the 'xmlUrl' or 'url', 'title' or 'text' and
    /// 'htmlUrl' attributes; nested 'outline' nodes are read as well.
    /// </summary>

   public class OpmlParser
    {
        static string opmlRootNodeName = "opml";
        static string opmlBodyNodeName = "body";
        static string opmlChannelNodeName = "outline";

        /// <summary>
        /// Write all data to a OPML file, including all channels and groups.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="libraryAreaList">The library area list.</param>
        /// <returns><c>true</c> if success; otherwise, <c>false</c>.</returns>
        public static bool WriteOpmlFileFromLibraryAreaList(string filePath, IList<LibraryAreaItem> libraryAreaList)
        {

            try
            {
                XmlDocument doc = new XmlDocument();

                // Create 'opml' root node
                XmlElement rootNode = doc.CreateElement(opmlRootNodeName);

                // Create 'head' node
                XmlElement headNode = doc.CreateElement("head");

                XmlElement headChildNode = doc.CreateElement("title");
                // The head title holds the target file path.
                headChildNode.InnerText = filePath;
                headNode.AppendChild(headChildNode);

                headChildNode = doc.CreateElement("ownerName");
                headChildNode.InnerText = "Kies";
                headNode.AppendChild(headChildNode);

                headChildNode = doc.CreateElement("dateCreated");
                // Each export stamps the current UTC time, both here and on every group node.
                headChildNode.InnerText = PodCastUtil.GMTStringFromGMTDateTime(DateTime.UtcNow);
                headNode.AppendChild(headChildNode);

                // Add 'head' node to root node
                rootNode.AppendChild(headNode);

                // Create 'body' node
                XmlElement bodyNode = doc.CreateElement(opmlBodyNodeName);

                // Add channles and groups
                foreach (LibraryAreaItem item in libraryAreaList)
                {
                    // If the item is group.
                    if (item is PodCastGroupInfo)
                    {
                        // Groups become outline nodes that carry only a name, with their channels
                        // nested inside them. Reading the file back flattens this, because a group
                        // node has no url attribute.
                        PodCastGroupInfo groupNode = (PodCastGroupInfo)item;

                        XmlElement channelNode = doc.CreateElement(opmlChannelNodeName);
                        channelNode.SetAttribute("text", groupNode.Name);
                        channelNode.SetAttribute("created", PodCastUtil.GMTStringFromGMTDateTime(DateTime.UtcNow));

                        foreach (PodCastChannelInfo channelInfo in groupNode.ChildChannelList)
                        {
                            channelNode.AppendChild(CreateOpmlNodeFromChannelInfo(doc, channelInfo));
                        }
                        
                        // Append channelNode to bodyNode
                        bodyNode.AppendChild(channelNode);
                    }
                    // If the item is all channel.
                    else if (item is PodCastChannelInfo)
                    {
                        PodCastChannelInfo channelNode = (PodCastChannelInfo)item;
                        bodyNode.AppendChild(CreateOpmlNodeFromChannelInfo(doc, channelNode));
                    }
                }

                // Add 'body' node to root node
                rootNode.AppendChild(bodyNode);

                // Write to Doc
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-16", null));
                doc.AppendChild(rootNode);
                // Save writes UTF-16, as the declaration states. Any failure, such as a bad path
                // or a null title, makes the method return false with the exception discarded.
                doc.Save(filePath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

       /// <summary>
       /// Create a opml node from  PodCastChannelInfo class.
       /// The node is an 'outline' element with the 'text', 'created', 'type' and 'url' attributes.
       /// </summary>
       /// <param name="doc">The document.</param>
       /// <param name="channelInfo">The channel info.</param>
       /// <returns>XmlNode.</returns>
        private static XmlNode CreateOpmlNodeFromChannelInfo(XmlDocument doc, PodCastChannelInfo channelInfo)
        {
            XmlElement channelNode = doc.CreateElement(opmlChannelNodeName);

            // Create a opml node
            channelNode.SetAttribute("text", channelInfo.Title);
            // LastBuildDate is written as a GMT string; the reader never reads this attribute
            // back.
            channelNode.SetAttribute("created", PodCastUtil.GMTStringFromGMTDateTime(channelInfo.LastBuildDate));
            channelNode.SetAttribute("type", "rss");
            // The export writes "url" and not "xmlUrl". The reader accepts both, so its own files
            // round-trip.
            channelNode.SetAttribute("url", channelInfo.ChannelURL);

            return channelNode;
        }

       /// <summary>
       /// Gets the channel collection from opml node.
       /// </summary>
       /// <param name="opmlNode">The opml node.</param>
       /// <returns>IList&lt;PodCastChannelInfo&gt;.</returns>
        private static IList<PodCastChannelInfo> GetChannelCollectionFromOpmlNode(XmlNode opmlNode)
        {
            List<PodCastChannelInfo> channelCollection = new List<PodCastChannelInfo>();

            // Only nodes with a feed address become channels, and a node with both attributes
            // still gives a single channel.
            if (opmlNode.Attributes["xmlUrl"] != null || opmlNode.Attributes["url"]!=null )
            {
                PodCastChannelInfo channel = new PodCastChannelInfo();
                if (opmlNode.Attributes["xmlUrl"] != null)
                {
                    channel.ChannelURL = opmlNode.Attributes["xmlUrl"].Value;
                }
                // When both attributes exist, "url" is read after "xmlUrl" and wins. Likewise
                // "text" wins over "title".
                if (opmlNode.Attributes["url"] != null)
                {
                    channel.ChannelURL = opmlNode.Attributes["url"].Value;
                }
                if (opmlNode.Attributes["title"] != null)
                {
                    channel.Title = opmlNode.Attributes["title"].Value;
                }
                if (opmlNode.Attributes["text"] != null)
                {
                    channel.Title = opmlNode.Attributes["text"].Value;
                }
            
                if (opmlNode.Attributes["htmlUrl"] != null)
                {
                    channel.Link = opmlNode.Attributes["htmlUrl"].Value;
                }
                channelCollection.Add(channel);
            }
           
            // Nested outline nodes are walked recursively, so all channels inside groups come back
            // as one flat list with no group information.
            foreach (XmlNode childNode in opmlNode.ChildNodes)
            {
                if (childNode.Name == opmlChannelNodeName)
                {
                    channelCollection.AddRange(GetChannelCollectionFromOpmlNode(childNode));
                }
            }

            return channelCollection;
        }

        /// <summary>
        /// Gets Channel collection from a opml file by URL.
        /// </summary>
        /// <param name="opmlUrl">Opml File URL</param>
        /// <returns>What descibe in method name.</returns>
      public static IList<PodCastChannelInfo> GetChannelCollectionFromUrl(string opmlUrl)
        {
            StreamReader reader;
            Stream requestStream = null;

            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(opmlUrl);
                // The 10 second limit covers the connection and each read, not the whole download.
                req.Timeout = 10 * 1000;
                req.Method = "GET";

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();

                requestStream = res.GetResponseStream();
                requestStream.ReadTimeout = 10 * 1000;

                // The body is decoded as UTF-8, whatever charset the server or the XML declaration
                // gives.
                reader = new StreamReader(requestStream, Encoding.UTF8);

                string opmlText = reader.ReadToEnd();

                XmlDocument fullXmlDoc = new XmlDocument();
                // Turning off the resolver stops external DTDs and entities from being fetched
                // while the XML is parsed.
                fullXmlDoc.XmlResolver = null;
                // An empty response leaves the document empty and yields an empty list rather than
                // null.
                if (opmlText.Length > 0)
                {
                    fullXmlDoc.LoadXml(opmlText);
                }
                return GetChannelCollectionFromOpmlXML(fullXmlDoc);
            }
            catch (Exception)
            {
                // Null means failure: a network, HTTP or parse error. An empty list means the file
                // parsed but held no channels.
                return null;
            }
        }

       /// <summary>
       /// Gets Channel collection from a opml file.
       /// </summary>
       /// <param name="filePath">Opml File Path.</param>
       /// <returns>What descibe in method name.</returns>
        public static IList<PodCastChannelInfo> GetChannelCollectionFromFile(string filePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filePath);
                return GetChannelCollectionFromOpmlXML(doc);
            }
            catch (Exception)
            {
                return null;
            }
        }

       /// <summary>
       /// Gets the channel collection from opml XML.
       /// </summary>
       /// <param name="opmlDoc">The opml document.</param>
       /// <returns>What descibe in method name.</returns>
        private static IList<PodCastChannelInfo> GetChannelCollectionFromOpmlXML(XmlDocument opmlDoc)
        {
            List<PodCastChannelInfo> channelCollection = new List<PodCastChannelInfo>();

            // if it is not valid opml, will catch all exceptions
            try
            {
                #region Find Opml Root Node

                XmlNode opmlRootNode = null;
                // The opml element is looked up by exact name with case counting, and the first
                // match wins. A document without it returns an empty list rather than null.
                for (int i = 0; i < opmlDoc.ChildNodes.Count; i++)
                {
                    if (opmlDoc.ChildNodes[i].Name == opmlRootNodeName)
                    {
                        opmlRootNode = opmlDoc.ChildNodes[i];
                        break;
                    }
                }

                if (opmlRootNode != null)
                {
                    #endregion

                    #region Find Body Node

                    XmlNode bodyRootNode = null;
                    for (int i = 0; i < opmlRootNode.ChildNodes.Count; i++)
                    {
                        if (opmlRootNode.ChildNodes[i].Name == opmlBodyNodeName)
                        {
                            bodyRootNode = opmlRootNode.ChildNodes[i];
                            break;
                        }
                    }

                    #endregion

                    #region Get All Channel Info From Node

                    if (bodyRootNode != null)
                    {
                        foreach (XmlNode childNode in bodyRootNode.ChildNodes)
                        {
                            if (childNode.Name == opmlChannelNodeName)
                            {
                                // Only outline nodes directly under body start the recursion; any
                                // other elements there are ignored.
                                channelCollection.AddRange(GetChannelCollectionFromOpmlNode(childNode));
                            }
                        }
                    }

                    #endregion

                }
            }
            catch (Exception)
            {
                return null;
            }

            return channelCollection;
        }
    }
}
