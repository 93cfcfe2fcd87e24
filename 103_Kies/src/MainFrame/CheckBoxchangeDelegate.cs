namespace Kies.UI.UserContorlBar
{
    /// <summary>
    /// Raised when a check box value changes (SyncInfo.CheckChanged).
    /// </summary>
    public delegate void CheckBoxchangeDelegate();
}
