/*
 * Holds tabular CSV-style data as one list of header strings plus a list of rows, each row a
 * string array.
 */
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class CSVItem
    {

        public List<string> Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public List<string[]> Item
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Both backing fields start as empty lists, so the properties return non-null lists unless
        /// null is assigned.
        /// </summary>
        public List<string> _header = new List<string>();
        public List<string[]> _item = new List<string[]>();
    }
}
