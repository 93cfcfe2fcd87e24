namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// How the current phone was chosen; NoneOrAll covers no phone picked.
    /// </summary>
    public enum SelectedPhoneStatus
    {
        NoneOrAll,
        UserSelected,
        DeviceConnected
    }
}
