// Stand-in for the AMG.Lasso album lookup (the catalogue server's client), which no registry
// serves. The server can't be had: a lookup times out, and no disc's table of contents can be
// read, as there is no CD drive here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace AMG.Lasso
{
    public class CdToc
    {
        /// <summary>
        /// Reads the table of contents of the audio CD in the drive; there is none here.
        /// </summary>
        public static CdToc Generate(string drive)
        {
            throw new IOException(string.Format("No audio CD can be read in drive {0}.", drive));
        }
    }

    public class AlbumRequest
    {
        public CdToc CdToc { get; set; }
        public CultureInfo Language { get; set; }
    }

    public class AlbumResponse
    {
        public Album Album { get; set; }
    }

    public class Engine
    {
        public string ServiceAccessKey { get; set; }
        public Uri ServerUri { get; set; }
        public int Timeout { get; set; }
        public string UserId { get; set; }
        public string DeviceId { get; set; }

        public IList<AlbumResponse> Lookup(AlbumRequest request, int maxCount)
        {
            throw new TimeoutException(string.Format("The catalogue server {0} did not answer.", ServerUri));
        }
    }
}
