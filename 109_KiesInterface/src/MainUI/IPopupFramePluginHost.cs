using Kies.Interface.Framework;

namespace Kies.Interface.MainUI
{
    public interface IPopupFramePluginHost
    {
        IPluginHost GetPluginHost { get; }
    }
}
