/*
 * Shows one product sub-list per store tab and switches the visible sub-list when the user picks a
 * tab. The tab list is filtered from the shared store tab resource by the selected device group. A
 * sub-list view model is built for each kept tab and stored in both a list and a dictionary keyed
 * by tab sequence. LoadModel rebuilds tabs and sub-lists only when the selected device group
 * differs from the one they were built for; otherwise it just reloads every sub-list. Activate,
 * DeActivate and Dispose pass through to all sub-lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class CoolZoneTabViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Sequence of the selected tab; the see-all navigation passes it on and it stays empty
        /// until a tab is picked.
        /// </summary>
        private string _currentTabSeq = string.Empty;
        /// <summary>
        /// Device group the current tabs were built for; LoadModel compares it with the manager's
        /// group to decide whether to rebuild.
        /// </summary>
        private string _currentDeviceGroupID = string.Empty;
        private ObservableCollection<CoolZoneSubListViewModel> _coolZoneListVMs = new ObservableCollection<CoolZoneSubListViewModel>();
        /// <summary>
        /// Maps TabSeq to its sub-list; Dictionary.Add throws if two kept tabs share a TabSeq.
        /// </summary>
        private Dictionary<string, CoolZoneSubListViewModel> _coolZoneVmDic = new Dictionary<string, CoolZoneSubListViewModel>();
        private IEnumerable<StoreTab> _storeTabListItems = null;
        /// <summary>
        /// The sub-list shown for the selected tab, taken from the dictionary, so it is the same
        /// object as one entry of the list.
        /// </summary>
        private CoolZoneSubListViewModel _coolZoneSubVM = null;
        private RelayCommand _seeAllClickCommand = null;
        private RelayCommand _selectStoreTabCommand = null;

        public System.Windows.Input.ICommand SeeAllClickCommand
        {
            get
            {
                // The command is created only once Manager exists; until then the getter returns
                // null. It can run only while the store state is StoreInitialized.
                if (_seeAllClickCommand == null && Manager != null)
                {
                    _seeAllClickCommand = new RelayCommand((param) =>
                    {
                        OnSeeAllClick(param);
                    },
                    (param) =>
                    {
                        return Manager.CurrentStoreState == StoreState.StoreInitialized;
                    });
                }
                return this._seeAllClickCommand;
            }
        }

        public System.Windows.Input.ICommand SelectStoreTabCommand
        {
            get
            {
                if (_selectStoreTabCommand == null)
                {
                    _selectStoreTabCommand = new RelayCommand((param) =>
                    {
                        OnSelectStoreTab(param);
                    });
                }
                return _selectStoreTabCommand;
            }
        }

        public IEnumerable<StoreTab> StoreTabListItems
        {
            get { return _storeTabListItems; }
            set
            {
                _storeTabListItems = value;
                OnPropertyChanged("StoreTabListItems");
            }
        }

        public string CurrentTabSeq
        {
            get { return _currentTabSeq; }
            set
            {
                _currentTabSeq = value;
                OnPropertyChanged("CurrentTabSeq");
            }
        }

        public CoolZoneSubListViewModel CoolZoneSubVM
        {
            get { return _coolZoneSubVM; }
            set
            {
                _coolZoneSubVM = value;
                OnPropertyChanged("CoolZoneSubVM");
            }
        }

        public ObservableCollection<CoolZoneSubListViewModel> CoolZoneListVMs
        {
            get { return _coolZoneListVMs; }
            set
            {
                _coolZoneListVMs = value;
                OnPropertyChanged("CoolZoneListVMs");
            }
        }

        public override void Activate()
        {
            // A load still marked as in progress is restarted when the page is shown again; the
            // very first activation skips this step.
            if (_isActivatedOnce == true && IsLoading == true)
            {
                LoadModel();
            }

            ActivateAllSubViewModels();
            base.Activate();
        }

        public override void DeActivate()
        {
            DeactivateAllSubViewModels();
            base.DeActivate();
        }

        protected override void OnDispose()
        {
            DisposeAllSubViewModels();
        }

        public override void LoadModel()
        {
            IsLoading = true;
            // Example: the group changes from A to B, so the old sub-lists are deactivated, tabs
            // are filtered again for B, new sub-lists are built, and each one is loaded.
            if (Manager != null && _currentDeviceGroupID != Manager.CurrentSelectedDeviceGrpID)
            {
                _currentDeviceGroupID = Manager.CurrentSelectedDeviceGrpID;

                // Runs before CoolZoneSubVM is cleared and the list is replaced, because
                // afterwards the old sub-lists can no longer be reached to deactivate them.
                DeactivateAllSubViewModels();

                StoreTabListItems = null;
                // Cleared before InitCoolZonSubVM adds the same TabSeq keys again, which would
                // otherwise throw.
                this._coolZoneVmDic.Clear();
                CoolZoneSubVM = null;

                InitStoreTabList();
                InitCoolZonSubVM();

                LoadCoolZoneSubVM();
            }
            else
            {
                LoadCoolZoneSubVM();
            }
        }

        public CoolZoneTabViewModel()
        {
            // With no Manager the group stays empty, so the first LoadModel that sees a Manager
            // takes the rebuild path.
            if (Manager != null)
            {
                _currentDeviceGroupID = Manager.CurrentSelectedDeviceGrpID;
            }
            InitStoreTabList();
            InitCoolZonSubVM();
        }

        private void InitStoreTabList()
        {
            StoreTabListItems = null;

            ObservableCollection<StoreTab> storeTabList = AStoreCollectionUtil.ToObservableCollection<StoreTab>(CommonResource.StoreCommon.StoreTabList);
            ObservableCollection<StoreTab> NewStoreTabList = new ObservableCollection<StoreTab>();

            int storeTabCount = 0;

            foreach (StoreTab storeTab in storeTabList)
            {
                // Tabs with sequence "0" through "4" are never kept, whatever their device group.
                if (storeTab.TabSeq != "0" && storeTab.TabSeq != "1" && storeTab.TabSeq != "2" && storeTab.TabSeq != "3" && storeTab.TabSeq != "4")
                {
                    StoreTab newStoreTab = null;
                    // With no phone selected, a tab is kept only if its AvailableDeviceGroup
                    // contains "All". Otherwise it must contain the selected group id, and the
                    // test is a substring match.
                    if (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoSelectedPhone)
                    {
                        if (!string.IsNullOrEmpty(storeTab.AvailableDeviceGroup) && storeTab.AvailableDeviceGroup.Contains("All"))
                        {
                            newStoreTab = storeTab;
                        }
                    }
                    else
                    {
                        string selectedDeviceGroupID = Manager.CurrentSelectedDeviceGrpID;

                        if (!string.IsNullOrEmpty(storeTab.AvailableDeviceGroup) && storeTab.AvailableDeviceGroup.Contains(selectedDeviceGroupID))
                        {
                            newStoreTab = storeTab;
                        }
                    }

                    if (newStoreTab != null)
                    {
                        NewStoreTabList.Add(newStoreTab);
                        storeTabCount++;
                    }

                    // When a theme type is set and is not "3", the loop stops after the third kept
                    // tab. Example: five matching tabs with theme "2" gives the first three; an
                    // empty theme or "3" keeps all five.
                    if (!string.IsNullOrEmpty(CommonResource.StoreCommon.StoreThemeType) &&
                        CommonResource.StoreCommon.StoreThemeType != "3")
                    {
                        if (storeTabCount >= 3)
                        {
                            break;
                        }
                    }
                }
            }

            // The finished list is assigned once, so listeners get a single change notification.
            StoreTabListItems = NewStoreTabList;

        }

        private void InitCoolZonSubVM()
        {
            ObservableCollection<CoolZoneSubListViewModel> coolZoneListVMs = new ObservableCollection<CoolZoneSubListViewModel>();
            // Needs StoreTabListItems to be filled first, because a null list makes this foreach
            // throw. That is why InitStoreTabList always runs before this method.
            foreach (StoreTab item in StoreTabListItems)
            {
                // Each sub-list requests products for its own tab with the configured featured
                // count; the other request arguments are fixed.
                CoolZoneSubListViewModel coolZoneItemSubVM = new CoolZoneSubListViewModel(this,
                    new AStoreMainProductListRequestArgs("Cool",
                    Settings.Default.MainFeaturedListCount,
                    "1",
                    "01",
                    "06",
                    item.TabSeq, item.TabTitle));

                this._coolZoneVmDic.Add(item.TabSeq, coolZoneItemSubVM);
                // Each sub-list is activated as soon as it is built, before the new collection is
                // published.
                coolZoneItemSubVM.Activate();
                coolZoneListVMs.Add(coolZoneItemSubVM);
            }

            CoolZoneListVMs = coolZoneListVMs;
        }

        private void OnSeeAllClick(Object param)
        {
            // Without IsGlobalFree, only the category and tab are passed. Otherwise the full
            // request is passed with SeeAllListCount. Both use CurrentTabSeq, which is empty or
            // null if no tab was picked.
            if(!CommonResource.StoreCommon.IsGlobalFree)
            {
                Navigate(PageName.MainCoolZoneSeeAll,
                new AStoreMainProductListRequestArgs("Cool", CurrentTabSeq)
                );
            }
            else
            {
                Navigate(PageName.MainCoolZoneSeeAll,
                new AStoreMainProductListRequestArgs("Cool", Settings.Default.SeeAllListCount,
                    "1",
                    "02",
                    "06",
                    CurrentTabSeq)
                );
            }
        }

        private void OnSelectStoreTab(Object param)
        {
            // Selection arrives in two shapes: the changed-items arguments of a selector, or a
            // control whose Content is the tab.
            if(param is SelectionChangedEventArgs)
            {
                SelectionChangedEventArgs eventArgs = param as SelectionChangedEventArgs;

                StoreTab newSelectedTab = null;
                StoreTab oldSelectedTab = null;

                if (eventArgs != null && eventArgs.AddedItems.Count > 0)
                {
                    newSelectedTab = eventArgs.AddedItems[0] as StoreTab;
                    // The first selection has no removed item, so an empty placeholder tab lets
                    // the inequality check pass and the first tab is shown.
                    if (eventArgs.RemovedItems.Count == 0)
                    {
                        oldSelectedTab = new StoreTab();
                    }
                    else
                    {
                        oldSelectedTab = eventArgs.RemovedItems[0] as StoreTab;
                    }

                    if (newSelectedTab != null && oldSelectedTab != null && newSelectedTab != oldSelectedTab)
                    {
                        // The setter always raises a notification, so listeners see the value pass
                        // through null before the new sequence, even when the sequence is
                        // unchanged.
                        CurrentTabSeq = null;
                        CurrentTabSeq = newSelectedTab.TabSeq;

                        // A tab with no sub-list in the dictionary leaves the previously shown
                        // sub-list in place.
                        if (this._coolZoneVmDic != null && this._coolZoneVmDic.ContainsKey(newSelectedTab.TabSeq))
                        {
                            CoolZoneSubVM = this._coolZoneVmDic[newSelectedTab.TabSeq];
                        }
                    }
                }
            }
            else if(param is ContentControl)
            {
                ContentControl contentControl = param as ContentControl;

                if(contentControl != null)
                {
                    StoreTab storeTab = contentControl.Content as StoreTab;

                    if(storeTab != null)
                    {
                        CurrentTabSeq = null;
                        CurrentTabSeq = storeTab.TabSeq;

                        if (this._coolZoneVmDic != null && this._coolZoneVmDic.ContainsKey(storeTab.TabSeq))
                        {
                            CoolZoneSubVM = this._coolZoneVmDic[storeTab.TabSeq];
                        }
                    }
                }
            }
        }

        private void LoadCoolZoneSubVM()
        {
            // Reloads whatever sub-lists are current; after a rebuild these are the newly created
            // ones.
            foreach (CoolZoneSubListViewModel item in CoolZoneListVMs)
            {
                item.LoadModel();
            }
        }

        private void ActivateAllSubViewModels()
        {
            if (CoolZoneListVMs != null)
            {
                foreach (CoolZoneSubListViewModel item in CoolZoneListVMs)
                {
                    item.Activate();
                }
            }

            if (CoolZoneSubVM != null)
            {
                CoolZoneSubVM.Activate();
            }
        }

        private void DeactivateAllSubViewModels()
        {
            if (CoolZoneListVMs != null)
            {
                foreach (CoolZoneSubListViewModel item in CoolZoneListVMs)
                {
                    item.DeActivate();
                }
            }

            if (CoolZoneSubVM != null)
            {
                CoolZoneSubVM.DeActivate();
            }
        }

        private void DisposeAllSubViewModels()
        {
            // Teardown clears the lookup first, disposes and removes every listed sub-list, and
            // disposes the shown one. It then leaves an empty tab list rather than null.
            if (this._coolZoneVmDic != null)
            {
                this._coolZoneVmDic.Clear();
            }

            if (CoolZoneListVMs != null)
            {
                foreach (CoolZoneSubListViewModel item in CoolZoneListVMs)
                {
                    item.Dispose();
                }
                CoolZoneListVMs.Clear();
            }

            if (CoolZoneSubVM != null)
            {
                CoolZoneSubVM.Dispose();
            }
            StoreTabListItems = new ObservableCollection<StoreTab>();
        }
    }
}
