using System.Collections.Generic;

namespace SyncProvider
{
    /// <summary>
    /// These static fields start null and are shared process-wide; they must be assigned before any
    /// lookup.
    /// </summary>
    internal class Global
    {
        /// <summary>
        /// [Key：字段名 Value：市别]
        /// </summary>
        internal static Dictionary<string, int> DIC_PAY;
        /// <summary>
        /// [Key：付款方式 Value：市别]
        /// </summary>
        internal static Dictionary<string, int> DIC_MENU_NAME;
    }
}
