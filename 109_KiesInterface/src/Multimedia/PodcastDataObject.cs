/*
 * A serializable payload that records a source type, a source device index and a list of podcast
 * items, registered under the DataObjectKey string.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Util;

namespace Kies.Interface.Multimedia
{
    [Serializable]
    public class PodcastDataObject
    {
        public PodcastDataObject()
        {
            DropSource = DragFromType.PC;
            // Starts at -1 alongside DropSource PC.
            SourceDeviceIndex = -1;
        }

        public DragFromType DropSource { get; set; }
        public int SourceDeviceIndex { get; set; }

        /// <summary>
        /// A public field set at construction, so it is never null unless a caller replaces it. The
        /// item class also carries [Serializable], so the items serialize with the container.
        /// </summary>
        public List<PodcastDataObjectItem> PodcastDataObjectList = new List<PodcastDataObjectItem>();

        public static readonly string DataObjectKey = "Kies.Podcast";
    }

    [Serializable]
    public class PodcastDataObjectItem
    {
        public string ChannelTitle { get; set; }
        public string EpisodeGUID { get; set; }
        public string MediaFilePath { get; set; }
        public string ChannelImageFilePath { get; set; }
        public string MediaURLPath { get; set; }
    }
}
