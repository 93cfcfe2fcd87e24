namespace Kies.UI.Util
{
    /// <summary>
    /// Lifecycle of a restore. Success and the states after it are terminal outcomes.
    /// </summary>
    public enum RestoreState : int
    {
        None = 0,
        Ready,
        Restoring,
        Success,
        Failed,
		ItemOverFlow,
		DiscFull,
		Cancel
    }
}
