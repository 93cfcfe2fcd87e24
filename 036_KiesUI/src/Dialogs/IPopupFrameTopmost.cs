namespace Kies.UI.Dialogs
{
    /// <summary>
    /// A popup that asks its frame to stay above other windows.
    /// </summary>
    public interface IPopupFrameTopmost
    {
        bool Topmost { get; }
    }
}
