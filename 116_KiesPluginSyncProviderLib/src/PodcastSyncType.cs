namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Direction of a podcast sync. The device host picks it by the setting's index (0, 1, 2) under
    /// the names Sync, Download and Upload; PodcastProvider tests the same values under the names of
    /// the side that is written: the device (download to it) or the PC (upload from it).
    /// </summary>
    public enum PodcastSyncType
    {
        TwoWaySync = 0,
        OneWaySync_Device = 1,
        OneWaySync_PC = 2,
        Sync = TwoWaySync,
        Download = OneWaySync_Device,
        Upload = OneWaySync_PC
    }

    /// <summary>Which value of a channel's post FindChannelObjectType returns.</summary>
    public enum ChannelObjectFindType
    {
        PostGuid,
        Url,
        Duration
    }
}
