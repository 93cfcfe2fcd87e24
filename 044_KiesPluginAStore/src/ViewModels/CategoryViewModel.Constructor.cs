/*
 * Builds a category view model that starts in the loading state with a new device-info request
 * argument, and holds fields for a tree view command and the current category list.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class CategoryViewModel : Kies.Plugin.AStore.Interfaces.IAStoreModelLoadable
    {
        private ICommand treeViewCommand;
        private CategoryList _currentCategoryList;

#region Properties
#endregion
        public CategoryViewModel()
        {
            _currentArgument = new AStoreDeviceInfoRequstArgs();
            this.IsLoading = true;
        }

        ~CategoryViewModel()
        {
        }
    }
}
