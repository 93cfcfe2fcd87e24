namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>Indexes into PIMSDBHandler's list of table names.</summary>
    public enum TableName
    {
        GroupMembers = 4,
        pbGroup = 13,
    }
}
