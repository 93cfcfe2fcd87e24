namespace Kies.Interface.Device
{
    /// <summary>
    /// Values are explicit numbers, so keep them as they are when adding members.
    /// </summary>
    public enum VolumeInfo
    {
        System = 0,
        Internal = 1,
        External = 2,
        WM_Drive = 3,
        OSP = 4,
        Hidden = 5,
        Bada = 6,
        Java = 7,
        Widget = 8,
    }
}
