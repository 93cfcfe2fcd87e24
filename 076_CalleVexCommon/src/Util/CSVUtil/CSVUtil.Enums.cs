using System.Windows;
using System.Windows.Forms;

namespace CalleVex.Common.Util.CSVUtil
{
    public enum CSVMode
    {
        Import,
        Export
    } ;

    public enum SourceType
    {
        Unknown,
        MS,
        NPS,
        PCLink,
        PMP,
        PMP_NoGrp,
        SPS,
        Nokia,
        LG,
        // Names that the device data service (024/107) uses.
        Google = 9,
        // Names that the phone book widget uses.
        CCSM_MODEM1 = 10,
        CCSM_MODEM2 = 11,
    } ;

    public enum DelimiterType
    {
        /// <summary>
        /// Comma is 0, so an uninitialized DelimiterType means Comma.
        /// </summary>
        Comma = 0,
        Tab = 1,
        // Names that the device data service uses.
        AUTO_DETECT = 2,
        // Names that the phone book widget uses.
        DEFAULT = AUTO_DETECT,
        DEL_COMMA = Comma
    } ;

    public enum ExportFormat
    {
        /// <summary>
        /// Numbering starts at 1, so default(ExportFormat) is 0 and matches no named member.
        /// </summary>
        CSV = 1,
        Excel = 2,
    };

    public enum ImportExportMode
    {
        CSV,
        VCARD
    };
}
