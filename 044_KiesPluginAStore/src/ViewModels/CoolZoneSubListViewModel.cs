/*
 * Shows one tab's products as a small list and fetches their cover images in the background. A
 * matching main-product-list reply fills ListItems and ProductItems. Once the dispatcher is idle,
 * it starts a background thread that downloads each missing cover image in turn under the _sync
 * lock. Each result, or null after a failure, goes into the product's CoverImage and is announced
 * through UpdatedItem on the UI thread. The see-all command opens the full page for the tab in
 * CurrentTabSeq.
 */
using System;
using System.Collections.Generic;
using Kies.MVVM;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Net;
using System.IO;
using System.Threading;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class CoolZoneSubListViewModel : PageItemViewModelBase
    {
        #region Fields
        /// <summary>
        /// Last product whose cover download finished; it is set through the dispatcher so bindings
        /// on it update on the UI thread.
        /// </summary>
        private object _updatedItem;
        private string _tabTitle;

        private ProductList _listItems;
        private ObservableCollection<Product> _productItems;
        private ICommand _itemClickCommand;
        private RelayCommand _seeAllClickCommand;

        /// <summary>
        /// Serializes download threads, so a second reply's batch waits until the first batch has
        /// finished.
        /// </summary>
        private object _sync = new object();
        private string _currentTabSeq = string.Empty;
        #endregion

        #region Properties
        public string CurrentTabSeq
        {
            get { return _currentTabSeq; }
            set { _currentTabSeq = value;
            OnPropertyChanged("CurrentTabSeq");
            }
        }

        public ICommand ItemClickCommand
        {
            get
            {
                if (_itemClickCommand == null)                
                    _itemClickCommand = new RelayCommand(param => this.OnItemClick(param));

                return _itemClickCommand;
            }
        }

        public ICommand SeeAllClickCommand
        {
            get
            {
                // Created only once a Manager exists, so the getter returns null before that. The
                // can-execute test enables see-all only while the store is initialized.
                if (_seeAllClickCommand == null && ManagedViewModelBase.Manager != null)
                    _seeAllClickCommand = new RelayCommand(param => this.OnSeeAllClick(param),
                        param => ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized);

                return _seeAllClickCommand;
            }
        }

        public ProductList ListItems
        {
            get { return _listItems; }
            set { _listItems = value;
            OnPropertyChanged("ListItems");
            }
        }

        public ObservableCollection<Product> ProductItems
        {
            get { return _productItems; }
            set { _productItems = value;
            OnPropertyChanged("ProductItems");
            }
        }

        public object UpdatedItem
        {
            get { return _updatedItem; }
            set { _updatedItem = value;
            OnPropertyChanged("UpdatedItem");
            }
        }

        public string TabTitle
        {
            get { return _tabTitle; }
            set { _tabTitle = value;
            OnPropertyChanged("TabTitle");
            }
        }
        #endregion

        #region Overriden members
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.mainProductList &&
                e.RequestID == _requestID)
            {
                if (e.Model != null &&
                    e.Model is ProductList)
                {
                    ListItems = e.Model as ProductList;

                    // Products must be non-null both for the observable collection and for the
                    // image downloads, which receive ListItems.Products.
                    if (ListItems != null && ListItems.Products != null)
                    {
                        ProductItems = Controllers.Utils.AStoreCollectionUtil.ToObservableCollection<Product>(ListItems.Products);
                        LoadBitmapInfoItems(ListItems.Products);
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        protected override void OnDispose()
        {
            ListItems = null;
        }

        public override void LoadModel()
        {
            // Clears the old list and raises IsLoading before the base load.
            ListItems = null;
            IsLoading = true;
            base.LoadModel();
        }
        #endregion

        #region Constructor
        public CoolZoneSubListViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // Arguments of another type leave TabTitle, CurrentTabSeq and _currentArgument unset.
            AStoreMainProductListRequestArgs currentArgs = args as AStoreMainProductListRequestArgs;

            if (currentArgs != null)
            {
                this.TabTitle = currentArgs.TabTitle;
                CurrentTabSeq = currentArgs.TabSeq;
                _currentArgument = currentArgs;
            }
        }
        #endregion

        #region Event handlers
        private void OnSeeAllClick(object param)
        {
			// Both branches pass CurrentTabSeq so the full page opens on this tab.
			// StoreCommon.IsGlobalFree selects the longer constructor with
			// Settings.Default.SeeAllListCount.
			if (!StoreCommon.IsGlobalFree)
            Navigate(PageName.MainCoolZoneSeeAll, new AStoreMainProductListRequestArgs("Cool", this.CurrentTabSeq));
			else
				Navigate(PageName.MainCoolZoneSeeAll,
					new AStoreMainProductListRequestArgs("Cool", Settings.Default.SeeAllListCount, "1", "02", "06", this.CurrentTabSeq));
        }

        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }
        #endregion

        #region Private members
        private void LoadBitmapInfoItems(IEnumerable<Product> productList)
        {
            // The thread is started from an ApplicationIdle dispatcher callback, so downloads
            // begin only after pending UI work, and this method returns at once.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (System.Action)(() =>
            {
                 Thread requestThread = new Thread(RequestItemsInfoThread);
                 // A background thread does not keep the process alive at exit.
                 requestThread.IsBackground = true;
                 requestThread.Start(productList);
            }));
        }

        private void RequestItemsInfoThread(object request)
        {
            lock (this._sync)
            {
                // Anything other than a product sequence ends the thread without doing any work.
                IEnumerable<Product> updateItems = request as IEnumerable<Product>;

                if (updateItems == null)
                    return;

                try
                {
                    foreach (Product contentItem in updateItems)
                    {
                        // Products that already have a cover image are skipped, so a repeated
                        // batch does not download them again.
                        if (contentItem.CoverImage != null)
                            continue;

                        // read first serves as the chunk size of 1024 bytes, then holds the byte
                        // count of each Read; a count of zero ends the copy.
                        int read = 1024;
                        byte[] buffer = null;

                        try
                        {
                            // ContentImgBig must be an absolute URI; a relative or malformed value
                            // throws and is handled like a failed download.
                            WebRequest imgRequest = WebRequest.Create(new Uri(contentItem.ContentImgBig, UriKind.Absolute));
                           

                            // CacheIfAvailable lets the request be answered from the local cache
                            // when a cached copy exists.
                            imgRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);

                            using (WebResponse imgResponse = imgRequest.GetResponse())
                            using (Stream imgStream = imgResponse.GetResponseStream())

                            if (imgStream.CanRead == true)
                            {
                                using (MemoryStream imgData = new MemoryStream())
                                {
                                    byte[] chunk = new byte[read];

                                    // Copies the stream chunk by chunk until Read returns 0. For
                                    // example, a 2500-byte image might arrive as 1024, 1024 and
                                    // 452 bytes.
                                    while ((read = imgStream.Read(chunk, 0, chunk.Length)) > 0)
                                    {
                                        imgData.Write(chunk, 0, read);
                                    }

                                    buffer = imgData.ToArray();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error("[AStorePlugin] An exception has occurred while RequestItemsInfoThread for!", ex);
                            // A failed item gets a null cover, and the loop moves on to the next
                            // product.
                            buffer = null;
                        }

                        // Stored even when null, so a failed product keeps no cover and is tried
                        // again by a later batch.
                        contentItem.CoverImage = buffer;
                        OnItemBitmapLoadedCompleted(contentItem);
                    }
                }
                catch (Exception ex)
                {
                    // Any error outside a single download is logged and ends the batch, so the
                    // thread does not end with an unhandled exception.
                    AStoreLogger.Error("[AStorePlugin] An exception has occurred while RequestItemsInfoThread!", ex);
                }
            }
        }

        private void OnItemBitmapLoadedCompleted(Product obj)
        {
            // Skipped when there is no current application, so late downloads do not post to a
            // missing dispatcher.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (System.Action)(() =>
                {
                    // Background priority queues the notification behind more urgent UI work.
                    UpdatedItem = obj;
                }));
            }
        }
        #endregion
    }
}
