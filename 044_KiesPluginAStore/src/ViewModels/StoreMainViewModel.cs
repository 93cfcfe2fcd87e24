/*
 * Hosts the store main page. It creates a footer view model and a dynamic main child view model
 * once, and forwards load, activate and deactivate calls to the dynamic one before the base
 * handling. If the manager already holds a cached email and password and the store state is not
 * StoreInitialized, the first LoadModel call is skipped and later calls load normally. Disposal
 * disposes both children and clears their properties.
 */
#region

using Kies.Plugin.AStore.Controllers;

#endregion

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    ///     StoreMainViewModel
    /// </summary>
    public partial class StoreMainViewModel : PageRegionViewModelBase
    {
        #region Member Variable

        private bool _isAutoLoginChecked = false;

        private FooterViewModel _footerVM;
        private DynamicMainViewModel _dynamicMainVM;
        #endregion
        #region Observable Properties

        public FooterViewModel FooterVM
        {
            get { return _footerVM; }
            set
            {
                _footerVM = value;
                OnPropertyChanged("FooterVM");
            }
        }

        public DynamicMainViewModel DynamicMainVM
        {
            get { return _dynamicMainVM; }
            set
            {
                _dynamicMainVM = value;
                OnPropertyChanged("DynamicMainVM");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageTitle"></param>
        public StoreMainViewModel(AStoreManagedArgs args, string pageTitle)
            : base(pageTitle)
        {
            // Stored before InitViewModels so that both child view models receive it.
            _currentArgument = args;

            // Check - login process has been already finished.
            if (!string.IsNullOrEmpty(Manager.CachedUserEmail) && !string.IsNullOrEmpty(Manager.CachedUserPassword) && Manager.CurrentStoreState != StoreState.StoreInitialized)
            {
                // Makes the next LoadModel call return without loading anything.
                _isAutoLoginChecked = true;
            }

            InitViewModels();
        }

        #endregion

        #region Private Method

        /// <summary>
        ///     Init login/viewmodels.
        /// </summary>
        private void InitViewModels()
        {
            if (FooterVM == null)
            {
                // Each child is created only when its property is still null, so repeated calls
                // keep the existing instances.
                FooterVM = new FooterViewModel(this, _currentArgument);
            }
            if (DynamicMainVM == null)
            {
                DynamicMainVM = new DynamicMainViewModel(this,_currentArgument);
            }
        }
        #endregion

        #region Override Method

        public override void LoadModel()
        {
            // The flag is consumed on first use, so only one LoadModel call is skipped; that call
            // does not reach base.LoadModel either.
            if (_isAutoLoginChecked)
            {
                _isAutoLoginChecked = false;
                return;
            }

            if (DynamicMainVM != null)
            {
                DynamicMainVM.LoadModel();
            }

            base.LoadModel();
        }

        public override void Activate()
        {
            if (DynamicMainVM != null)
            {
                DynamicMainVM.Activate();
            }
            base.Activate();
        }

        public override void DeActivate()
        {
            if (DynamicMainVM != null)
            {
                DynamicMainVM.DeActivate();
            }
            base.DeActivate();
        }

        protected override void OnDispose()
        {
            // Dispose sub radion view models.
            if (FooterVM != null)
            {
                // Setting the properties to null raises change notification through their setters.
                FooterVM.Dispose();
                FooterVM = null;
            }
            if (DynamicMainVM != null)
            {
                DynamicMainVM.Dispose();
                DynamicMainVM = null;
            }            
        }
        #endregion
    }
}
