/*
 * Contributes a single private product-list field to the partial
 * ProductListViewProductListViewModel class and nothing else.
 */
using System;
using System.ComponentModel;          // INotifyPropertyChanged
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using System.Windows.Resources;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ProductListViewProductListViewModel
    {

        private ProductList productListItems;

    }
}
