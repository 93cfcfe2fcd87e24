namespace Kies.Interface.MainUI
{
    public interface IPopupFrameCount
    {
        int GetPopupFrameCount { get; }
    }
}
