/*
 * Builds a navigatable view model from a navigation parameter.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public interface INavigationProvider
    {
        INavigatableVM CreateVM(INavigationParam dataRequestParam);
    }
}
