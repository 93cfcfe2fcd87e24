/*
 * Assigns a fixed integer to each phone change kind, starting at zero.
 */
namespace CalleVex.Sync
{
    /// <summary>
    /// 表示从手机返回的数据是被如何修改过的
    /// </summary>
    public enum PhoneActionType
    {
        /// <summary>
        /// Zero, so an unassigned PhoneActionType defaults to None.
        /// </summary>
        None = 0,

        Insert = 1,
        Update = 2,
        Delete = 3,      
    }
}
