/*
 * Disposable view model that navigation can show, with a name, an enum view type, once and private
 * flags, a contents type, lifecycle and refresh calls, and a line map.
 */
using Kies.Plugin.StoreLib.Models;
using System;
using System.Collections.ObjectModel;

namespace Kies.Plugin.StoreLib.Navigation
{
    public interface INavigatableVM : IDisposable
    {
        string ViewName { get; set; }
        Enum ViewType { get; set; }

        bool IsOnce { get; }
        bool IsPrivate { get; }

        string ContentsType { get; }
        void Close();
        void Pause();
        void Resume();
        void RefreshView();

        ObservableCollection<ILinemapItem> Linemap { get; set; }
    }
}
