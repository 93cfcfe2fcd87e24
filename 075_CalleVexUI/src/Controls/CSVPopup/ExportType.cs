/*
 * Export formats are numbered from 1, so the default value 0 names no member.
 */
namespace CalleVex.UI.Controls.CSVPopup
{
    public enum ExportType { CSV = 1, VCARD = 2, SPB = 3, None = 4 }
}
