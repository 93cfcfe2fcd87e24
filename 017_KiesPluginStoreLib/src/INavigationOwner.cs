/*
 * Lets an owner expose and replace the navigatable view model it displays.
 */
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.StoreLib
{
    public interface INavigationOwner
    {
        INavigatableVM DisplayingVM { get; set; }
    }
}
