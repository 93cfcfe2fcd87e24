using System;
using System.Collections.ObjectModel;
using Kies.MVVM;
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.ViewModels
{
    /// <summary>
    /// A music store page: its title and view type come from the navigation parameter.
    /// </summary>
    public class MusicStoreNavigationVMBase : ViewModelBase, INavigatableVM
    {
        public MusicStoreNavigationVMBase(INavigationParam param)
        {
            NavigationParam = param;
            // With a null param, ViewName and ViewType stay null and NavigationParam holds null.
            if (param != null)
            {
                ViewName = param.Title;
                ViewType = param.StoreViewType;
            }
            // Linemap starts empty rather than null, but its public setter can still replace it.
            Linemap = new ObservableCollection<ILinemapItem>();
        }

        public INavigationParam NavigationParam { get; private set; }

        public string ViewName { get; set; }
        public Enum ViewType { get; set; }

        /// <summary>
        /// IsOnce and IsPrivate stay false unless a subclass sets them.
        /// </summary>
        public bool IsOnce { get; protected set; }
        public bool IsPrivate { get; protected set; }

        public string ContentsType
        {
            get { return "Music"; }
        }

        public ObservableCollection<ILinemapItem> Linemap { get; set; }

        /// <summary>
        /// Close, Pause, Resume and RefreshView do nothing here; subclasses override only the ones
        /// they need.
        /// </summary>
        public virtual void Close()
        {
        }

        public virtual void Pause()
        {
        }

        public virtual void Resume()
        {
        }

        public virtual void RefreshView()
        {
        }
    }
}
