namespace CalleVex.Common.Component.Login
{
    /// <summary>
    /// A sign-in check box's saved state (save ID, auto sign-in): 1 is checked.
    /// </summary>
    public enum ECheckState
    {
        No = 0,
        Yes = 1
    }
}
