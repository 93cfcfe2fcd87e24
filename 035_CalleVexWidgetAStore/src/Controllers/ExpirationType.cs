/*
 * Five time units from Year to Sec; Year is 0 and the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum ExpirationType
    {
        Year,
        Month,
        Day,
        Min,
        Sec
    }
}
