using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Models.StaticModels;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Store country picker. It downloads the continent and nation list and starts store init for
    /// the nation the user picks.
    /// </summary>
    public class InitCurrentStoreViewModel : ManagedViewModelBase
    {
        #region Field
        ICommand currentStoreItemClickCommand;
        public ContinentList continentList;
        int regionSelectedIndex;
        int nationSelectedIndex;
        public string currentNationGALSAREN;
        int count = 0;

        Visibility _isLoadingControlVisibility;
        #endregion

        #region Property

        public ICommand CurrentStoreItemClickCommand
        {
            get
            {
                return currentStoreItemClickCommand ?? (currentStoreItemClickCommand = new RelayCommand((param) =>
                {
                    CurrentStoreItemClicked(param);
                })
                );
            }
        }

        public ContinentList ContinentList
        {
            get
            {
                return continentList;
            }
            set
            {
                continentList = value;
                OnPropertyChanged("ContinentList");
            }
        }
        public string CurrentNationGALSAREN
        {
            get
            {
                return currentNationGALSAREN;
            }
            // The setter recomputes both selected indexes, so ContinentList with non-null
            // Continents must already be set. The value must not be null when any nation exists.
            set
            {
                currentNationGALSAREN = value;
                SetSelectedIndex(currentNationGALSAREN);
                OnPropertyChanged("CurrentNationGALSAREN");
            }
        }
        public int RegionSelectedIndex
        {
            get
            {
                return regionSelectedIndex;
            }
            set
            {
                regionSelectedIndex = value;
                OnPropertyChanged("RegionSelectedIndex");
            }
        }
        /// <summary>
        /// Each read increments count. The stored index is returned only on the read whose position
        /// equals RegionSelectedIndex, and every other read gets -1. With RegionSelectedIndex 2,
        /// reads give -1, -1, the index, then -1 after that.
        /// </summary>
        public int NationSelectedIndex
        {
            get
            {
                if (RegionSelectedIndex == count)
                {
                    count++;
                    return nationSelectedIndex;
                }
                else
                {
                    count++;
                    return -1;
                }
            }
            set
            {
                nationSelectedIndex = value;
                OnPropertyChanged("NationSelectedIndex");
            }
        }

        public Visibility IsLoadingControlVisibility
        {
            get
            {
                return _isLoadingControlVisibility;
            }
            set
            {
                _isLoadingControlVisibility = value;
                OnPropertyChanged("IsLoadingControlVisibility");
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The download starts at once, and the loading indicator stays visible until OnModelLoad
        /// runs.
        /// </summary>
        public InitCurrentStoreViewModel()
        {
            IsLoadingControlVisibility = Visibility.Visible;
            Manager.WebDataEngine.Request("http://uk-ms.appstore.example/common/footerNationality.as", OnModelLoad, string.Empty);
        }
        #endregion

        #region Method
        void OnModelLoad(int requestID, XDocument xDoc)
        {
            // Only "0" counts as success. Any other code opens the error frame with a StoreInit
            // rollback. The indicator is hidden in both cases.
            var resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
            if (resultCode == "0")
            {
                var continentList = new ContinentList();
                continentList.Continents = ParsingContinents(xDoc.Root.Element("continentList"));
                ContinentList = continentList;
            }
            else
            {
                Manager.OpenFlashFrame(FlashFrameName.ErrorCase,
                    new AStoreRollbackArgs(StringResource.AQuavilorApps298, RollbackType.StoreInit));
            }
            IsLoadingControlVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when there is no continentInfo. Otherwise it
        /// returns a lazy query, so every enumeration re-reads the XML and builds new Continent
        /// objects.
        /// </summary>
        IEnumerable<Continent> ParsingContinents(XElement xEl)
        {
            if (xEl.Descendants("continentInfo").Count() == 0)
            {
                return null;
            }

            var continents = xEl.Descendants("continentInfo")
                .Select(item => new Continent
                {
                    ContinentName = AStoreUtil.GetElementValue(item, "continentName"),
                    Nations = ParsingNation(item.Element("nationalList"))
                });
            return continents;
        }

        IEnumerable<Nation> ParsingNation(XElement xEl)
        {
            // Same rule as for continents: null when there is no nationalInfo, otherwise a lazy
            // query.
            if (xEl.Descendants("nationalInfo").Count() == 0)
            {
                return null;
            }

            var nations = xEl.Descendants("nationalInfo")
                .Select(item => new Nation
                {
                    NationID = AStoreUtil.GetElementValue(item, "nationalId"),
                    NationName = AStoreUtil.GetElementValue(item, "nationalName"),
                    NationUrl = AStoreUtil.GetElementValue(item, "nationalUri")
                }
                );

            return nations;
        }
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.footerNationality && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ContinentList)
                {
                    // ContinentList must be assigned before CurrentNationGALSAREN, because that setter
                    // walks it.
                    ContinentList = e.Model as ContinentList;
                    CurrentNationGALSAREN = StaticModel.MainCurrentNation.NationID;
                }
                IsLoadingControlVisibility = Visibility.Collapsed;
                base.OnModelLoaded(sender, e);
            }
        }
        
        private void CurrentStoreItemClicked(object sender)
        {
            var nation = sender as Nation;
            // Anything that is not a Nation is ignored. The flash frame closes before the
            // StoreInit job starts, and this view model disposes itself afterwards.
            if (nation != null)
            {
                Manager.CloseFlashFrame();
                DoJob(AStoreManagerJob.StoreInit, new AStoreStoreNationInfoArgs(nation.NationID));
                this.Dispose();
            }
        }
        /// <summary>
        /// Counts nations within each continent until the id matches. A match at the third nation
        /// of the second continent gives region 1, nation 2. Continents with null Nations do not
        /// advance the region index. The region index changes through its property and raises
        /// notifications, while the nation index is written to the field only.
        /// </summary>
        private void SetSelectedIndex(string galsaren)
        {
            nationSelectedIndex = 0;
            regionSelectedIndex = 0;
            foreach (var ct in ContinentList.Continents)
            {
                if (ct.Nations != null)
                {
                    foreach (var nt in ct.Nations)
                    {
                        if (galsaren.Equals(nt.NationID)) return;
                        nationSelectedIndex++;
                    }
                    RegionSelectedIndex++;
                    nationSelectedIndex = 0;
                }
            }
        }
        #endregion
    }
}
