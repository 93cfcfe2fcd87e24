/*
 * Pairs parsed CSV rows, one string array per row, with the list of CSVUtil mapping entries that
 * go with them.
 */
using System.Collections.Generic;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class CSVPasringData
    {
        
        public List<string[]> CSVItemList { get; set; }

        public List<CalleVex.Common.Util.CSVUtil.MappingInfo> MappingData { get; set; }


        /// <summary>
        /// Stores both lists as given, without copying them or checking for null.
        /// </summary>
        public CSVPasringData(List<string[]> itemList, List<CalleVex.Common.Util.CSVUtil.MappingInfo> mappingList)
        {
            CSVItemList = itemList;
            MappingData = mappingList;
        }
    }

    

}
