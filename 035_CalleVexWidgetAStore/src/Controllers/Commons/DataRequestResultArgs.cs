/*
 * Base event data for the typed request results: a request number, error text and code, Cancle,
 * and the XmlDataProvider used to fetch data.
 */
using System;
using System.Windows.Data;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class DataRequestResultArgs : EventArgs
    {
        public int RequestID { get; set; }
        public String Error { get; set; }
        public String ErrorCode { get; set; }
        public String Cancle { get; set; }

        /// <summary>
        /// Data 를 받아오기 위해서 생성된 XmlDataProvider
        /// </summary>
        public XmlDataProvider Provider { get; set;  }
    }
}
