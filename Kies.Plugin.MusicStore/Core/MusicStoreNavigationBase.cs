using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// Navigation provider of the music store: a content provider derives from it and overrides
    /// CreateVM for its own pages.
    /// </summary>
    public class MusicStoreNavigationBase : INavigationProvider
    {
        public virtual INavigatableVM CreateVM(INavigationParam dataRequestParam)
        {
            return new MusicStoreNavigationVMBase(dataRequestParam);
        }
    }
}
