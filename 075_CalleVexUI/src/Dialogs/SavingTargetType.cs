namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Device is 0, so the default target is Device rather than PC.
    /// </summary>
    public enum SavingTargetType { Device, PC, ToDevice, ToComputer, Pc = PC, DEVICE = Device }
}
