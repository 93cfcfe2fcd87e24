/*
 * Backs a cover-flow view of top products with a popup that shows the current product between its
 * neighbours. OnModelLoaded takes the free and paid lists from a matching top-product result and
 * shows whichever one Display selects; changing Display swaps CoverFlowItems and closes the popup.
 * Clicking an item stores its index and the last index, then fills PreviewDetailItem, DetailItem
 * and NextviewDetailItem, wrapping at both ends. The previous and next commands step that index
 * and refill the three. LoadModel resets the index and lists before the base class fetches again.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class CoverFlowViewModel : PageItemViewModelBase
    {
        #region Fields
        /// <summary>
        /// List currently bound to the cover flow; it points at either topFreeItems or
        /// topPaidItems.
        /// </summary>
        ProductList coverFlowItems = new ProductList();

        CoverflowDisplayType displayType = CoverflowDisplayType.TopFree;

        /// <summary>
        /// Initial value for SelectedIndex, meaning no selection.
        /// </summary>
        int selectedIndex = -1;
        bool isEnabled = true;

        Product detailItem;

        Product previewDetailItem;

        Product nextviewDetailItem;

        ProductList topFreeItems;
        ProductList topPaidItems;   // Top Paid
        Visibility popupVisibility = Visibility.Collapsed;

        RelayCommand moveDetailInfoCommand;
        RelayCommand previewClickCommand;
        RelayCommand nextClickCommand;
        RelayCommand coverFlowItemClickCommand;
        RelayCommand closeClickCommand;
        #endregion

        /// <summary>
        /// Index of the product shown in the popup; -1 means none has been picked, and Initilize
        /// restores that value.
        /// </summary>
        int coverFlowItemCount = -1;
        public int CoverFlowItemCount
        {
            get { return coverFlowItemCount; }
            set
            {
                coverFlowItemCount = value;
                OnPropertyChanged("CoverFlowItemCount");
            }
        }

        /// <summary>
        /// Last valid index of CoverFlowItems, that is count minus one, for example 4 for five
        /// products; it is only set when an item is clicked, so next and previous rely on a click
        /// happening first.
        /// </summary>
        int coverFlowItemTotalCount=0;
        public int CoverFlowItemTotalCount
        {
            get { return coverFlowItemTotalCount; }
            set
            {
                coverFlowItemTotalCount = value;
                OnPropertyChanged("CoverFlowItemTotalCount");
            }
        }

        public Visibility PopupVisibility
        {
            get { return popupVisibility; }
            set
            {
                popupVisibility = value;
                OnPropertyChanged("PopupVisibility");
            }
        }

        /// <summary>
        /// Popup visibility as a flag; OnCloseClicked clears it and an item click sets it.
        /// </summary>
        bool isPopupVisibility;
        public bool IsPopupVisibility
        {
            get { return isPopupVisibility; }
            set
            {
                isPopupVisibility = value;
                OnPropertyChanged("IsPopupVisibility");
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        ObservableCollection<Product> detailItems;

        /// <summary>
        /// Created lazily on first read without a change notification; the setter raises none
        /// either.
        /// </summary>
        public ObservableCollection<Product> DetailItems
        {
            get
            {
                if (detailItems == null)
                {
                    return detailItems = new ObservableCollection<Product>();
                }
                return detailItems;

            }
            set
            {
                detailItems = value;
            }
        }

        ObservableCollection<Product> popupDetailItems;

        /// <summary>
        /// Created lazily on first read; only an explicit assignment raises PropertyChanged.
        /// </summary>
        public ObservableCollection<Product> PopupDetailItems
        {
            get
            {
                if (popupDetailItems == null)
                {
                    return popupDetailItems = new ObservableCollection<Product>();
                }
                return popupDetailItems;

            }
            set
            {
                popupDetailItems = value;
                OnPropertyChanged("PopupDetailItems");
            }
        }

        public Product DetailItem
        {
            get { return detailItem; }
            set
            {
                detailItem = value;
                OnPropertyChanged("DetailItem");
            }
        }

        public Product PreviewDetailItem
        {
            get { return previewDetailItem; }
            set
            {
                previewDetailItem = value;
                OnPropertyChanged("PreviewDetailItem");
            }
        }
        public Product NextviewDetailItem
        {
            get { return nextviewDetailItem; }
            set
            {
                nextviewDetailItem = value;
                OnPropertyChanged("NextviewDetailItem");
            }
        }

        public ProductList CoverFlowItems
        {
            get { return coverFlowItems; }
            set
            {
                coverFlowItems = value;
                OnPropertyChanged("CoverFlowItems");
            }
        }

        /// <summary>
        /// Returns a new empty list if none has loaded; that list is kept in the field until
        /// OnModelLoaded or LoadModel replaces it.
        /// </summary>
        public ProductList TopFreeItems
        {
            get
            {
                if (topFreeItems == null)
                {
                    topFreeItems = new ProductList();
                }
                return topFreeItems;
            }
        }

        public ProductList TopPaidItems
        {
            get
            {
                if (topPaidItems == null)
                {
                    topPaidItems = new ProductList();
                }
                return topPaidItems;
            }
        }

        public bool IsTopFree
        {
            get
            {
                return this.Display == CoverflowDisplayType.TopFree;
            }
            set
            {
                // Assigning false keeps the current Display, and the setter then returns early, so
                // clearing one radio button never switches modes by itself.
                this.Display = value ? CoverflowDisplayType.TopFree : Display;
            }
        }

        public bool IsTopPaid
        {
            get
            {
                return this.Display == CoverflowDisplayType.TopPaid;
            }
            set
            {
                this.Display = value ? CoverflowDisplayType.TopPaid : Display;
            }
        }

        /// <summary>
        /// A repeated value returns before any side effect. OnRadioButtonChecked runs before
        /// displayType changes, swapping CoverFlowItems and closing the popup; then IsTopFree,
        /// IsTopPaid and Display are raised together.
        /// </summary>
        public CoverflowDisplayType Display
        {
            get { return displayType; }
            set
            {
                if (displayType == value)
                {
                    return;
                }

                switch (value)
                {
                    case CoverflowDisplayType.TopFree:
                        {
                            OnRadioButtonChecked("Free");
                        }
                        break;
                    case CoverflowDisplayType.TopPaid:
                        {
                            OnRadioButtonChecked("Paid");
                        }
                        break;
                    // Values other than TopFree and TopPaid update displayType without touching
                    // CoverFlowItems.
                    default:
                        break;
                }

                displayType = value;

                OnPropertyChanged("IsTopFree");
                OnPropertyChanged("IsTopPaid");
                OnPropertyChanged("Display");
            }
        }


        #region Command

        public ICommand MoveDetailInfoCommand
        {
            get
            {
                if (moveDetailInfoCommand == null)
                {
                    // Created on first read and reused, so the bound view always gets the same
                    // command instance.
                    moveDetailInfoCommand = new RelayCommand(param =>
                    {
                        this.GoToDetailView(param);
                    });
                }
                return moveDetailInfoCommand;
            }
        }

        public ICommand PreviewClickCommand
        {
            get
            {
                if (previewClickCommand == null)
                {
                    previewClickCommand = new RelayCommand(param =>
                    {
                        this.OnPreviewClicked(param);
                    });
                }
                return previewClickCommand;
            }
        }

        public ICommand CloseClickCommand
        {
            get
            {
                if (closeClickCommand == null)
                {
                    closeClickCommand = new RelayCommand(param =>
                    {
                        this.OnCloseClicked();
                    });
                }
                return closeClickCommand;
            }
        }

        public ICommand NextClickCommand
        {
            get
            {
                if (nextClickCommand == null)
                {
                    nextClickCommand = new RelayCommand(param =>
                    {
                        this.OnNextClicked(param);
                    });
                }
                return nextClickCommand;
            }
        }

        public ICommand CoverFlowItemClickCommand
        {
            get
            {
                if (coverFlowItemClickCommand == null)
                {
                    coverFlowItemClickCommand = new RelayCommand(param =>
                    {
                        this.OnCoverFlowItemClicked(param);
                    });
                }
                return coverFlowItemClickCommand;
            }
        }
        #endregion

        #region Constructor & Destructor
        public CoverFlowViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            _currentArgument = args;
        }

        ~CoverFlowViewModel()
        {

        }

        #endregion

        #region override

        /// <summary>
        /// Ignores results with another request ID, another service type or arguments that are not
        /// TopModelLoadedEventArgs; only a matching result reaches the base handler.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if ((e.RequestID == _requestID)
                && e.ServiceType == AStoreServiceRequest.mainTopProduct
                && e is TopModelLoadedEventArgs)
            {
                TopModelLoadedEventArgs tm = e as TopModelLoadedEventArgs;
                // The free list comes from Model and the paid list from PaidModel; a model of
                // another type leaves the field null.
                this.topFreeItems = tm.Model as ProductList;
                this.topPaidItems = tm.PaidModel as ProductList;
                // The current Display decides which loaded list is shown at once.
                if (IsTopFree)
                {
                    this.CoverFlowItems = this.topFreeItems;
                }
                else
                {
                    this.CoverFlowItems = this.topPaidItems;
                }
                base.OnModelLoaded(sender, e);
            }
        }

        #endregion

        #region Events Or Private Functions

        /// <summary>
        /// Any value other than "Free" selects the paid list; the popup is closed afterward because
        /// its items may belong to the list just replaced.
        /// </summary>
        void OnRadioButtonChecked(object o)
        {
            if (o.ToString() == "Free")
            {
                this.CoverFlowItems = this.topFreeItems;
            }
            else
            {
                this.CoverFlowItems = this.topPaidItems;
            }
            this.OnCloseClicked();
        }

        /// <summary>
        /// A null parameter does nothing. Otherwise the popup closes and the product's ID, name and
        /// category are passed to the direct product detail page.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            if (param != null)
            {
                this.OnCloseClicked();
                Product selectedProduct = (Product)param;
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(selectedProduct.ProductID, selectedProduct.ProductName,selectedProduct.CategoryID, selectedProduct.CategoryName);
                this.Navigate(PageName.DirectProductDetail, args);
            }
        }

        /// <summary>
        /// Moves one position forward. From the last index it wraps to 0; otherwise it walks the
        /// list to index CoverFlowItemCount + 1. With five products (last index 4): from 2 the
        /// index becomes 3 and the popup shows 2, 3, 4; from 4 it becomes 0 and shows 4, 0, 1.
        /// </summary>
        void OnNextClicked(object param)
        {
            int i = 0;

            if (CoverFlowItemCount == CoverFlowItemTotalCount)
            {
                CoverFlowItemCount = 0;
            }
            else
            {
                // If CoverFlowItemCount + 1 is past the end, no index matches and the count stays
                // unchanged.
                foreach (var item in CoverFlowItems.Products)
                {
                    if (CoverFlowItemCount + 1 == i)
                    {
                        CoverFlowItemCount = i;
                        break;
                    }
                    i++;
                }
            }

            // Second pass assigns the three popup slots by position. At index 0 the previous slot
            // takes the last item, at the last index the next slot takes item 0, and elsewhere the
            // neighbours are index - 1 and index + 1.
            i = 0;
            foreach (var item in CoverFlowItems.Products)
            {
                if (CoverFlowItemCount == 0)
                {
                    if (i == CoverFlowItemTotalCount)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == CoverFlowItemCount + 1)
                    {
                        NextviewDetailItem = item;
                    }
                }
                else if (CoverFlowItemCount == CoverFlowItemTotalCount)
                {
                    if (i == CoverFlowItemCount - 1)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == 0)
                    {
                        NextviewDetailItem = item;
                    }
                }
                else
                {
                    if (i == CoverFlowItemCount - 1)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == CoverFlowItemCount + 1)
                    {
                        NextviewDetailItem = item;
                    }
                }
                i++;
            }
        }
        /// <summary>
        /// Moves one position back, wrapping from 0 to the last index. With five products, from 0
        /// the index becomes 4 and the popup shows 3, 4, 0; from 3 it becomes 2 and shows 1, 2, 3.
        /// </summary>
        void OnPreviewClicked(object param)
        {
            int i = 0;

            if (CoverFlowItemCount == 0)
            {
                CoverFlowItemCount = CoverFlowItemTotalCount;
            }
            else
            {
                // The loop has no break; after the match sets the count to i, later indices no
                // longer equal count - 1, so the value stays put.
                foreach (var item in CoverFlowItems.Products)
                {
                    if (CoverFlowItemCount - 1 == i)
                    {
                        CoverFlowItemCount = i;
                    }
                    i++;
                }
            }

            i = 0;
            // Same slot assignment as in OnNextClicked, with the last-index case tested first.
            foreach (var item in CoverFlowItems.Products)
            {
                if (CoverFlowItemCount == CoverFlowItemTotalCount)
                {
                    if (i == CoverFlowItemCount - 1)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == 0)
                    {
                        NextviewDetailItem = item;
                    }
                }
                else if (CoverFlowItemCount == 0)
                {
                    if (i == CoverFlowItemTotalCount)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == CoverFlowItemCount + 1)
                    {
                        NextviewDetailItem = item;
                    }
                }
                else
                {
                    if (i == CoverFlowItemCount - 1)
                    {
                        PreviewDetailItem = item;
                    }
                    else if (i == CoverFlowItemCount)
                    {
                        DetailItem = item;
                    }
                    else if (i == CoverFlowItemCount + 1)
                    {
                        NextviewDetailItem = item;
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Non-Product parameters are ignored. Otherwise the clicked product becomes current, its
        /// index and the list's last index are recorded, the three slots are filled, and the popup
        /// opens.
        /// </summary>
        void OnCoverFlowItemClicked(object param)
        {
            Product selectedCoverFlowItem = param as Product;
            if (selectedCoverFlowItem != null)
            {
                int i = 0;
                DetailItem = selectedCoverFlowItem;
                // Matches by ProductID without breaking; if several products share an ID, the last
                // one's index is kept.
                foreach (var item in CoverFlowItems.Products)
                {
                    if (item.ProductID == DetailItem.ProductID)
                    {
                        CoverFlowItemCount = i;
                    }
                    i++;
                }
                // The loop leaves i equal to the product count, so this stores the last index;
                // five products give 4.
                CoverFlowItemTotalCount = i - 1;
                i = 0;
                // Clicking index 0 of five gives previous 4, current 0, next 1; clicking index 4
                // gives previous 3, current 4, next 0.
                foreach (var item in CoverFlowItems.Products)
                {
                    if (CoverFlowItemCount == CoverFlowItemTotalCount)
                    {
                        if (i == CoverFlowItemCount - 1)
                        {
                            PreviewDetailItem = item;
                        }
                        else if (i == CoverFlowItemCount)
                        {
                            DetailItem = item;
                        }
                        else if (i == 0)
                        {
                            NextviewDetailItem = item;
                        }
                    }
                    else if (CoverFlowItemCount == 0)
                    {
                        if (i == CoverFlowItemTotalCount)
                        {
                            PreviewDetailItem = item;
                        }
                        else if (i == CoverFlowItemCount)
                        {
                            DetailItem = item;
                        }
                        else if (i == CoverFlowItemCount + 1)
                        {
                            NextviewDetailItem = item;
                        }
                    }
                    else
                    {
                        if (i == CoverFlowItemCount - 1)
                        {
                            PreviewDetailItem = item;
                        }
                        else if (i == CoverFlowItemCount)
                        {
                            DetailItem = item;
                        }
                        else if (i == CoverFlowItemCount + 1)
                        {
                            NextviewDetailItem = item;
                        }
                    }
                    i++;
                }
                // The cover flow stays disabled while the popup shows and is re-enabled when it
                // closes.
                IsEnabled = false;
                IsPopupVisibility = true;
            }
        }

        /// <summary>
        /// Hides the popup and re-enables the cover flow; display changes, detail navigation and
        /// LoadModel all call this.
        /// </summary>
        void OnCloseClicked()
        {
            IsPopupVisibility = false;
            IsEnabled = true;
        }

        void Initilize()
        {
            this.IsEnabled = true;
            this.CoverFlowItemCount = -1;
        }
        #endregion
        /// <summary>
        /// Closes the popup and resets the index to -1, then drops both lists and CoverFlowItems so
        /// stale products are not shown while the base class reloads.
        /// </summary>
        public override void LoadModel()
        {
            this.OnCloseClicked();
            Initilize();
            this.topFreeItems = null;
            this.topPaidItems = null;
            this.CoverFlowItems = null;
            base.LoadModel();
        }
    }
}
