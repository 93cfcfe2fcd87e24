namespace Kies.MainFrame
{
    /// <summary>
    /// Kind of a process that the frame finds needless (NeedlessProcessInfo); no kind is named by
    /// the code yet.
    /// </summary>
    public enum NeedlessProcessEnum
    {
    }
}
