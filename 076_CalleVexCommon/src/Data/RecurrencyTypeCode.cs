using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// The ordinals are the stored codes, so the order of members must not change.
    /// </summary>
    [Serializable]
    public enum RecurrencyTypeCode
    {
        None,        // 한번만
        Daily,       // 100일간격
        Weekly,      // 매주
        Monthly,     // 매월
        MonthlyNth,  // 매월
        Yearly,      // 매년
        yearlyNth    // 매년
    }
}
