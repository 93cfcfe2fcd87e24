/*
 * Abstract base for popup view models. It holds a three-state PopupResult that starts as null and
 * raises change notification on assignment, plus an empty virtual ClosePopup for subclasses to
 * override.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using System;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 팝업 표시용 ViewModel BaseClass
    /// </summary>
    public abstract partial class PopupViewModelBase : ManagedViewModelBase
    {
        #region Properties

        private Nullable<Boolean> _popupResult = null;

        /// <summary>
        /// Popup Result
        /// </summary>
        public virtual Nullable<Boolean> PopupResult
        {
            get
            {
                return this._popupResult;
            }
            set
            {
                // Notification fires on every assignment, even when the value is unchanged.
                this._popupResult = value;
                OnPropertyChanged("PopupResult");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 팝업을 닫습니다.
        /// </summary>
        protected virtual void ClosePopup()
        {
        }

        #endregion
    }
}
