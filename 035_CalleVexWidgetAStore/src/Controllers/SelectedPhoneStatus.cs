namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// How the current phone was chosen; NoneOrAll covers no phone picked.
    /// </summary>
    public enum SelectedPhoneStatus
    {
        NoneOrAll,
        UserSelected,
        DeviceConnected,
        // Names that the store core uses: no status yet, and the selected phone gone.
        NA = NoneOrAll,
        Disconnected = DeviceConnected + 1
    }
}
