/*
 * Exposes the search box's text-changed command, which can execute only while the manager's store
 * state is StoreInitialized; its handler does nothing. The command is created only once Manager is
 * non-null, so an earlier read returns null and the next read tries again.
 */
using System.Collections.Generic;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Search box control: opens a product detail from a suggestion, or search results for typed
    /// text, for the selected device.
    /// </summary>
    public partial class SearchBoxControlViewModel
    {
        private RelayCommand searchBoxTextChangedCommand;
        private RelayCommand searchBoxCommand;
        private string currentDeviceId;

        public System.Windows.Input.ICommand SearchBoxTextChangedCommand
        {
            get
            {
                if (this.searchBoxTextChangedCommand == null && Manager != null)
                {
                    this.searchBoxTextChangedCommand = new RelayCommand((param) => OnSearchBoxTextChanged(param), (param) => Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return this.searchBoxTextChangedCommand;
            }
        }

        /// <summary>
        /// Adds nothing to the base disposal, so the cached command is not cleared here.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        private void OnSearchBoxTextChanged(object param)
        {
        }
    }
}
