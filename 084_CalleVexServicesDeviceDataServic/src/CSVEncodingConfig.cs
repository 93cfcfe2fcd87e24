/*
 * Holds the CSV delimiter type and text encoding to apply to CSV data, both settable after
 * construction.
 */
using System.Text;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class CSVEncodingConfig
    {
        public CalleVex.Common.Util.CSVUtil.DelimiterType DelimiterType { get; set; }

        public System.Text.Encoding Encoding { get; set; }
    }
}
