/*
 * Holds the main store page's child view models (cover flow, banner, new and featured product
 * lists) and a command that opens a full list. ViewModelInit creates only the children that are
 * still null, passing this view model and, except for the cover flow, the current request
 * argument. The banner is not created there. SeeAllClickCommand is built lazily once a manager
 * exists and can run only while the store state is StoreInitialized.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Properties;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public partial class StoreMainViewModel
	{
		private RelayCommand _seeAllClickCommand;

		private CoverFlowViewModel _coverFlowVM;

		private MainViewBannerViewModel _bannerVM;

		private MainViewNewProductListViewModel _newProductVM;

		private MainViewFeaturedProductListViewModel _hotProductVM;

		/// <summary>
		/// Each child setter stores the value and then raises a change notification with the
		/// property's name, so bindings pick up a replaced child. The string must match the
		/// property name.
		/// </summary>
		public CoverFlowViewModel CoverFlowVM
		{
			get
			{
				return _coverFlowVM;
			}
			set
			{
				_coverFlowVM = value;
				OnPropertyChanged("CoverFlowVM");
			}
		}

		public MainViewBannerViewModel BannerVM
		{
			get
			{
				return _bannerVM;
			}
			set
			{
				_bannerVM = value;
				OnPropertyChanged("BannerVM");
			}
		}

		public MainViewNewProductListViewModel NewProductVM
		{
			get
			{
				return _newProductVM;
			}
			set
			{
				_newProductVM = value;
				OnPropertyChanged("NewProductVM");
			}
		}

		public MainViewFeaturedProductListViewModel HotProductVM
		{
			get
			{
				return _hotProductVM;
			}
			set
			{
				_hotProductVM = value;
				OnPropertyChanged("HotProductVM");
			}
		}

		public ICommand SeeAllClickCommand
		{
			get
			{
				// Returns the cached command if one exists. While no manager is set it returns
				// null without caching, so a later read can still build the command. The
				// can-execute check reads the manager's state on every query.
				return _seeAllClickCommand ?? ((ManagedViewModelBase.Manager != null) ? (_seeAllClickCommand = new RelayCommand((object param) => OnSeeAllClick(param), (object param) => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized)) : null);
			}
		}

		~StoreMainViewModel()
		{
		}

		private void ViewModelInit()
		{
			if (CoverFlowVM == null)
			{
				// The cover flow builds its own request instead of using _currentArgument, with
				// its count taken from the MainTopListCount setting.
				AStoreCategoryProductListRequestArgs categoryProductRequest = new AStoreCategoryProductListRequestArgs(string.Empty, string.Empty, Settings.Default.MainTopListCount, "1", "03", string.Empty);
				CoverFlowVM = new CoverFlowViewModel(this, categoryProductRequest);
			}
			if (NewProductVM == null)
			{
				NewProductVM = new MainViewNewProductListViewModel(this, _currentArgument);
			}
			if (HotProductVM == null)
			{
				HotProductVM = new MainViewFeaturedProductListViewModel(this, _currentArgument);
			}
			if (FooterVM == null)
			{
				FooterVM = new FooterViewModel(this, _currentArgument);
			}
		}

		private void OnSeeAllClick(object sender)
		{
			// The parameter is cast directly, so a non-string parameter throws. Any name other
			// than New or Hot does nothing.
			string listName = (string)sender;
			if (listName == "New")
			{
				// When IsGlobalFree is false, only the list name is sent. Otherwise the request
				// also carries SeeAllListCount and fixed codes.
				if (!StoreCommon.IsGlobalFree)
				{
					ManagedViewModelBase.Manager.Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(listName));
				}
				else
				{
					ManagedViewModelBase.Manager.Navigate(PageName.MainNewProductSeeAll, new AStoreSeeAllListRequestArgs(listName, Settings.Default.SeeAllListCount, "1", "02", "06"));
				}
			}
			else if (listName == "Hot")
			{
				// Same choice as the New branch, but it targets the hot-product page.
				if (!StoreCommon.IsGlobalFree)
				{
					ManagedViewModelBase.Manager.Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(listName));
				}
				else
				{
					ManagedViewModelBase.Manager.Navigate(PageName.MainHotProductSeeAll, new AStoreSeeAllListRequestArgs(listName, Settings.Default.SeeAllListCount, "1", "02", "06"));
				}
			}
		}
	}
}
