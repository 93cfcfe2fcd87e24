using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    /*
        Popup 성격의 Page ( AStorePopupRegionPanel 에 의해 Show/Hide 됨 )
     */
    public abstract class PopupViewModelBase : ManagedViewModelBase
    {
        #region # Constructors #

        protected PopupViewModelBase()
        {
        }

        #endregion # Constructors #

        #region # Virtual Property and Functions #

        /// <summary>
        /// Null means the popup has not been answered yet; true and false are the two outcomes.
        /// </summary>
        private bool? _popupResult = null;
        public virtual bool? PopupResult
        {
            get
            {
                return _popupResult;
            }
            set
            {
                this._popupResult = value;
                OnPropertyChanged("PopupResult");
            }
        }
        /// <summary>
        /// Does nothing by default; derived popups override it to close.
        /// </summary>
        protected virtual void ClosePopup()
        {
        }

        #endregion # Virtual Properties and Functions #
    }
}
