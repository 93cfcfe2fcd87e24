/*
 * Two flags interfaces; IShowLoadingMessage extends the loading-animation flag with message and
 * percentage flags.
 */
namespace Kies.Interface.MainUI
{
    public interface IShowLoadingAnimation
    {
        bool ShowLoadingAnimation { get; set; }
    }

    public interface IShowLoadingMessage : IShowLoadingAnimation
    {
        bool ShowMessage { get; set; }
        bool ShowProgressPercentage { get; set; }
    }
}
