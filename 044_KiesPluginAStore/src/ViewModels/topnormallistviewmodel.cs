/*
 * Shows a top product list that switches between two filter statuses. The filter starts from the
 * status in the see-all request arguments. Each selector command, when it changes the filter,
 * writes the new status into the stored argument, clears the list and reloads. OnModelLoaded takes
 * only the topProductList response for the current request id into ProductList.
 */
using System.Windows;
using System.Windows.Input;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class TopNormalListViewModel : PageViewModelBase
    {
        private string _currentFilteringType = string.Empty;

        private ProductList _products = null;

        private Visibility _globalFreeNotify = Visibility.Collapsed;
		private System.Windows.Input.ICommand _topFreeSelectCommand = null;
		private System.Windows.Input.ICommand _topPaidSelectCommand = null;

		/// <summary>
		/// Passes StoreCommon.IsFreeFirst through, with no change notification of its own.
		/// </summary>
		public bool IsFreeFirst
        {
			get { return StoreCommon.IsFreeFirst; }
        }
        public System.Windows.Input.ICommand TopFreeSelectCommand
        {
			get
			{
				if (_topFreeSelectCommand == null)
				{
					_topFreeSelectCommand = new RelayCommand((param) =>
					{
						OnTopFreeSelected(param);
					});
				}

				return _topFreeSelectCommand;
			}
		}

		public System.Windows.Input.ICommand TopPaidSelectCommand
		{
			get
			{
				if (_topPaidSelectCommand == null)
				{
					_topPaidSelectCommand = new RelayCommand((param) =>
					{
						OnTopPaidSelected(param);
					});
				}

				return _topPaidSelectCommand;
			}
		}

        public ProductList ProductList
        {
            get
            {
                return _products;
            }
            set
            {
                _products = value;
                OnPropertyChanged("ProductList");
            }
        }

        public Visibility GlobalFreeNotify
        {
            get { return _globalFreeNotify; }
            set { _globalFreeNotify = value; OnPropertyChanged("GlobalFreeNotify"); }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set { _currentFilteringType = value; OnPropertyChanged("CurrentFilteringType"); }
        }
        /// <summary>
        /// The arguments are stored even when null; in that case the filter stays empty.
        /// </summary>
        public TopNormalListViewModel(AStoreSeeAllListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            if (args != null)
            {
                CurrentFilteringType = args.Status;
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.topProductList && e.RequestID == _requestID)
            {
                // A null or non-ProductList model leaves ProductList unchanged, and the base
                // handler still runs.
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList = (e.Model as ProductList);
                }

                base.OnModelLoaded(sender, e);
            }
        }


        /// <summary>
        /// It will reload all information
        /// </summary>
        public override void LoadModel()
        {
            // Clears the current list before the base load starts.
            ProductList = null;
            base.LoadModel();
        }

		/// <summary>
		/// Selecting the filter that is already in use returns at once, so no reload starts.
		/// </summary>
		private void OnTopFreeSelected(object param)
		{
			if(CurrentFilteringType == "02")
			{
				return;
			}

			CurrentFilteringType = "02";

			// Changes the stored argument in place before LoadModel runs; an argument of another
			// type keeps its old status.
			var changedCurArg = _currentArgument as AStoreSeeAllListRequestArgs;
			if (changedCurArg != null)
			{
				changedCurArg.Status = CurrentFilteringType;
			}

			ProductList = null;
			LoadModel();
		}

		/// <summary>
		/// Works the same way as the free selector, using "03" instead of "02".
		/// </summary>
		private void OnTopPaidSelected(object param)
		{
			if (CurrentFilteringType == "03")
			{
				return;
			}

			CurrentFilteringType = "03";

			var changedCurArg = _currentArgument as AStoreSeeAllListRequestArgs;
			if (changedCurArg != null)
			{
				changedCurArg.Status = CurrentFilteringType;
			}

			ProductList = null;
			LoadModel();
		}
    }
}
