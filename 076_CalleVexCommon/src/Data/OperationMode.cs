namespace CalleVex.Common.Data
{
    /// <summary>
    /// None, the default, means no operation has run yet.
    /// </summary>
    public enum OperationMode
    {
        None,   // 하나도 실행되지 않았을 때
        Insert,
        Delete,
        Update,
        // Names that the device data service uses.
        Preserve,
        // Names that the device data service (024/107) uses.
        NonChange = 5,
        // Names that the widgets use.
        NORMAL,
        INSERT = Insert,
        UPDATE = Update,
        DELETE = Delete,
        // Names that the device host (071) uses.
        ADD = Insert,
        MODIFIED = Update,
        NOCHANGE = NonChange
    }
}
