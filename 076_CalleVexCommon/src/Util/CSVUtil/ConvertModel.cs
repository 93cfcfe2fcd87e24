/*
 * Groups the CSV header list with the rows of the mapping. The constructor only stores the
 * headers, so ConvertItems stays null until it is assigned. CSVHeader wraps one header string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Util.CSVUtil
{
    public class ConvertModel
    {
        public ObservableCollection<ConvertItem> ConvertItems { get; set; }

        public List<CSVHeader> CSVHeaders { get; set; }

        public ConvertModel(List<CSVHeader> csvHeaders)
        {
            CSVHeaders = csvHeaders;
        }
    }

    public class CSVHeader
    {
        public CSVHeader(string header)
        {
            this.Header = header;
        }

        public string Header { get; set; }
    }
}
