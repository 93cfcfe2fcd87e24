namespace Kies.MainFrame
{
    /// <summary>
    /// Mode of a Bluetooth pairing that SetDisplayErrorEventArgs carries; no mode is named by the
    /// code yet.
    /// </summary>
    public enum BTPairMode
    {
    }
}
