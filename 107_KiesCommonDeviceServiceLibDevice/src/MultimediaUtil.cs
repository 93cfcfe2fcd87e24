/*
 * Two plain holders: one pairs parsed CSV rows, each a string array, with their column mapping
 * list, and one pairs a delimiter choice with a text encoding.
 */
using System.Collections.Generic;
using System.Text;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class CSVPasringData
    {
        public List<string[]> CSVItemList { get; set; }
        public List<MappingInfo> MappingData { get; set; }

        public CSVPasringData(List<string[]> itemList, List<MappingInfo> mappingList)
        {
            this.CSVItemList = itemList;
            this.MappingData = mappingList;
        }
    }

    public class CSVEncodingConfig
    {
        public Kies.Common.DeviceServiceLib.DeviceDataService.DelimiterType DelimiterType { get; set; }

        public Encoding Encoding { get; set; }

        /// <summary>
        /// The parameterless form leaves Encoding null until a caller sets it.
        /// </summary>
        public CSVEncodingConfig()
        {
        }

        public CSVEncodingConfig(DelimiterType delimiterType, Encoding encoding)
        {
            this.DelimiterType = delimiterType;
            this.Encoding = encoding;
        }
    }
}
