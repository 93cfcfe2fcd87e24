namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Device is 0, so the default target is Device rather than PC.
    /// </summary>
    public enum SavingTargetType { Device, PC, ToDevice, ToComputer, Pc = PC, DEVICE = Device,
        // Names that the phone book widget uses.
        SelectedItems = ToComputer + 1 }
}
