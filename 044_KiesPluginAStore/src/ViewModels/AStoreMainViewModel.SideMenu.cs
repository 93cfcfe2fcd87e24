/*
 * Exposes the side-menu view model on the main view model; every assignment raises a change
 * notification, even for the same instance, so bound views pick up the value.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
	public partial class AStoreMainViewModel
    {
        private SideMenuViewModel _sideMenuVM;
        public SideMenuViewModel SideMenuVM
        {
            get
            {
                return _sideMenuVM;
            }
            set
            {
                _sideMenuVM = value;
                OnPropertyChanged("SideMenuVM");
            }
        }
    }
}
