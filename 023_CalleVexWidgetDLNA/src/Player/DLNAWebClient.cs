/*
 * A WebClient whose HTTP requests each get a ten-second timeout, a byte-range header starting at
 * Range, a fixed User-Agent and no keep-alive.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace CalleVex.Widget.DLNA.Player
{
    class DLNAWebClient : WebClient
    {
        public int TimeOut { get; private set; }
        public int Range { get; private set; }

        public DLNAWebClient()
        {
            // HttpWebRequest.Timeout is in milliseconds, so this gives 10000.
            this.TimeOut = 1000 * 10;
        }

        public DLNAWebClient(int range)
        {
            this.Range = range;
            this.TimeOut = 1000 * 10;
        }

        protected override WebRequest GetWebRequest(System.Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // This is an exact type match, so any other request type is returned unchanged. With
            // Range 0 from the default constructor, the header asks for the whole file from byte
            // 0.
            if (request.GetType() == typeof(HttpWebRequest))
            {
                (request as HttpWebRequest).Timeout = TimeOut;
                (request as HttpWebRequest).AddRange(Range);
                (request as HttpWebRequest).UserAgent = "Kies AllShare";
                (request as HttpWebRequest).KeepAlive = false;
                
            }
            return request;
        }
    }
}
