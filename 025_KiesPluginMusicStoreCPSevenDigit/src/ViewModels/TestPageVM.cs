using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.MusicStore.Views;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.WebData;
using System.Windows;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.ViewModels
{
    /// <summary>
    /// View model for the test sign-in page; all navigation handling comes from
    /// MusicStoreNavigationVMBase with the given parameters.
    /// </summary>
    public class TestPageVM : MusicStoreNavigationVMBase
    {
        /// <summary>
        /// Constructor that initializes and passes the command params to the base
        /// </summary>
        /// <param name="param"></param>
        public TestPageVM(INavigationParam param)
            : base(param)
        {
        }
    }
}
