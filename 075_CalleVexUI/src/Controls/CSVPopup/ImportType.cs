namespace CalleVex.UI.Controls.CSVPopup
{
    /// <summary>
    /// Unlike ExportType, None is 0 here; SPB is 1 and VCARD 2, not 3 and 2.
    /// </summary>
    public enum ImportType { None, SPB, VCARD, Others,
        // Names that the phone book widget uses.
        CSVHuawei }
}
