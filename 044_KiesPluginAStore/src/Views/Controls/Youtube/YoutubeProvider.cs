/*
 * Turns a feed-style XML response into YouTube video records. It first reads the namespace
 * declarations on the root element, then walks every entry element, copying the title,
 * description, last thumbnail URL and duration seconds into a YoutubeInfo. The namespaces are kept
 * in static fields, so each call overwrites them, and a document that omits a declaration reuses
 * the value from an earlier call. An entry that fails to parse is logged and dropped without
 * stopping the rest.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Controls.Youtube;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Controls.Youtube
{
    public class YoutubeProvider
    {
        #region Fields
        /// <summary>
        /// Static and shared by all calls. It starts as the empty namespace, so until a document
        /// declares one, names are looked up without a namespace.
        /// </summary>
        private static XNamespace _atomNameSpace = string.Empty;
        private static XNamespace _mediaNameSpace = string.Empty;
        private static XNamespace _gdNameSpace = string.Empty;
        private static XNamespace _ytNameSpace = string.Empty;
        #endregion

        #region Methods
        /// <summary>
        /// Load youtube xml document
        /// </summary>
        /// <param name="xDoc">xml document</param>
        /// <param name="videoKey">video key</param>
        /// <returns>youtube information</returns>
        public static List<IEnumerable> LoadVideoData(XDocument xDoc, string videoKey)
        {
            var result = new List<IEnumerable>();

            if (xDoc != null)
            {
                // Matches on local name only: the default declaration xmlns="..." has local name
                // xmlns, while xmlns:media, xmlns:gd and xmlns:yt report their prefix as the local
                // name.
                foreach (XAttribute element in xDoc.Root.Attributes())
                {
                    if (element.Name.LocalName.Equals("xmlns"))
                    {
                        _atomNameSpace = element.Value;
                    }
                    if (element.Name.LocalName.Equals("media"))
                    {
                        _mediaNameSpace = element.Value;
                    }
                    if (element.Name.LocalName.Equals("gd"))
                    {
                        _gdNameSpace = element.Value;
                    }
                    if (element.Name.LocalName.Equals("yt"))
                    {
                        _ytNameSpace = element.Value;
                    }
                }

                var rr = new List<YoutubeInfo>();
                foreach (var entryElement in xDoc.Descendants(_atomNameSpace + "entry"))
                {
                    var tParent = new YoutubeInfo();

                    string tValue = string.Empty;
                    try
                    {
                        // Every entry gets the same caller-supplied key; a null key throws here
                        // and, through the catch, drops each entry.
                        tParent.Key = videoKey.Trim();

                        tValue = (string)entryElement.Element(_atomNameSpace + "title") ?? string.Empty;
                        tParent.Title = tValue.Trim();

                        var groupElement = entryElement.Element(_mediaNameSpace + "group");
                        if (groupElement != null)
                        {
                            tValue = (string)groupElement.Element(_mediaNameSpace + "description") ?? string.Empty;
                            tParent.Description = tValue.Trim();

                            // Last() throws when the group has no thumbnail, which skips the
                            // entry; with several thumbnails, the final one in document order
                            // wins.
                            tValue = (string)groupElement.Elements(_mediaNameSpace + "thumbnail").Last().Attribute("url") ?? string.Empty;
                            tParent.Thumnail = tValue.Trim();

                            // A missing duration element or seconds attribute throws, so such an
                            // entry is skipped as well.
                            tValue = (string)groupElement.Element(_ytNameSpace + "duration").Attribute("seconds").Value ?? string.Empty;
                            tParent.Duration = tValue.Trim();
                        }
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error("[YoutubeProvider] An exception has occurred while parse Youtube meta data!", ex);
                        continue;
                    }

                    rr.Add(tParent);
                }

                // The result holds one inner list of all parsed entries, possibly empty; a null
                // document yields an empty outer list.
                result.Add(rr);
            }

            return result;
        }
        #endregion
    }
}
