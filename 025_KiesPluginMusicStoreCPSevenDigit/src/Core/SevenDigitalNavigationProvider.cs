/*
 * Supplies the 7Digital navigation provider, inheriting all its behaviour from
 * MusicStoreNavigationBase unchanged.
 */
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Popup;
using System.Windows.Controls;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.Core
{
    public class SevenDigitalNavigationProvider : MusicStoreNavigationBase
    {
    }
}
