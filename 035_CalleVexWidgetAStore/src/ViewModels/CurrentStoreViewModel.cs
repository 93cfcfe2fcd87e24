/*
 * Backs the store-country popup. Construction shows the loading indicator, subscribes to manager
 * replies and requests the nation list. The nationality reply stores the list, selects the active
 * nation and hides the indicator. A clicked nation becomes a store-change job: NoChange
 * deactivates and closes the frame, and any other result reselects the active nation. Selection
 * indexes come from walking the list for a nation ID, and the nation index is handed out through a
 * read counter.
 */
using System;
using System.Windows.Input;
using System.Windows;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.StaticModels;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class CurrentStoreViewModel : PopupViewModelBase
    {
        #region Properties
        /// <summary>
        /// Frame closed when a click yields NoChange; it must be assigned before a nation is
        /// clicked, since that branch calls Close on it without a null check.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        /// <summary>
        /// Built on first read and reused afterwards; unlike the base commands it is given no
        /// CanInteraction predicate.
        /// </summary>
        public ICommand CurrentStoreItemClickCommand
        {
            get
            {
                if (currentStoreItemClickCommand == null)
                {
                    currentStoreItemClickCommand =
                        new RelayCommand(param => CurrentStoreItemClicked(param));
                }
                return currentStoreItemClickCommand;
            }
        }

        public ContinentList ContinentList
            {
                get { return continentList; }
                set
                {
                    continentList = value;
                    OnPropertyChanged("ContinentList");
                }
            }

        /// <summary>
        /// Setting it recomputes the region and nation indexes before notifying, so ContinentList
        /// must already hold a list and the value must be non-null.
        /// </summary>
        public string CurrentNationGALSAREN
            {
                get { return currentNationGALSAREN; }
                set
                {
                    currentNationGALSAREN = value;
                    SetSelectedIndex(currentNationGALSAREN);
                    OnPropertyChanged("CurrentNationGALSAREN");
                }
            }

        public int RegionSelectedIndex
        {
            get { return regionSelectedIndex; }
            set
            {
                regionSelectedIndex = value;
                OnPropertyChanged("RegionSelectedIndex");
            }
        }

        /// <summary>
        /// Each read increments count. It returns the stored index only on the read whose number,
        /// counted from zero since the last SetSelectedIndex, equals RegionSelectedIndex; other
        /// reads return -1. For example, with RegionSelectedIndex 1, successive reads return -1,
        /// then the index, then -1 again.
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
        #endregion Properties

        #region Constructors and Destructors
        /// <summary>
        /// Activate runs before DoJob so the subscription to manager replies exists when the load
        /// reply arrives; a LoadModel job also sets IsLoading.
        /// </summary>
        public CurrentStoreViewModel()   
        {
            this.IsLoadingControlVisibility = Visibility.Visible;
            this.Activate();
            this.DoJob(AStoreManagerJob.LoadModel);
        }
        #endregion Constructors and Destructors

        #region Methods

        #endregion Methods

        #region events
        /// <summary>
        /// Only the nationality list reply is handled. Other replies leave the loading state
        /// untouched. ContinentList must be set before CurrentNationGALSAREN, because the setter walks
        /// it.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.footerNationality && e.Model is ContinentList)
            {
                this.ContinentList = e.Model as ContinentList;
                this.CurrentNationGALSAREN = StaticModels.StaticModel.MainCurrentNation.NationID;
                // The base call clears IsLoading and the stored request ID.
                base.OnModelLoaded(sender, e);
                this.IsLoadingControlVisibility = Visibility.Collapsed;
            }
        }

        private void CurrentStoreItemClicked(object sender)
        {
            var selectedNation = sender as Nation;
            if (selectedNation != null)
            {
                var args = new AStoreStoreNationInfoArgs(selectedNation.NationID);
                var result = this.DoJob(AStoreManagerJob.StoreInit, args);
                // No Changen => Keep previous result and close popup
                if (result.JobResult == AStoreJobResult.NoChange)
                {
                    this.DeActivate();
                    this.KiesSubFrame.Close();
                }
                else // Other case(network/other error) => Keep previous result and modify combobox value
                {
                    // Reassigning re-runs SetSelectedIndex against the nation ID held in
                    // StaticModel, so the indexes are recomputed from it.
                    this.CurrentNationGALSAREN = StaticModels.StaticModel.MainCurrentNation.NationID;
                }
            }
        }
        #endregion events

        #region data
        /// <summary>
        /// Public fields behind ContinentList and CurrentNationGALSAREN; writing them directly
        /// skips change notification and index recomputation.
        /// </summary>
        public ContinentList continentList;
        public string currentNationGALSAREN;

        private int regionSelectedIndex;
        private int nationSelectedIndex;
        /// <summary>
        /// Number of NationSelectedIndex reads since SetSelectedIndex last reset it to zero.
        /// </summary>
        private int count;
        private Visibility _isLoadingControlVisibility;

        private RelayCommand currentStoreItemClickCommand;
        #endregion data

        /// <summary>
        /// Finds the region and the position inside that region of the nation whose id equals galsaren.
        /// For example, if region 0 has 3 nations and the match is the second one in region 1, the
        /// result is region 1 and nation 1. Regions with null Nations are skipped without counting.
        /// If nothing matches, the region index ends at the number of non-null regions. galsaren must
        /// not be null.
        /// </summary>
        private void SetSelectedIndex(string galsaren)
        {
            // Resetting count restarts the read sequence that NationSelectedIndex compares against
            // the region index.
            this.nationSelectedIndex = 0;
            this.regionSelectedIndex = 0;
            this.count = 0;

            foreach (var region in this.ContinentList.Continents)
            {
                if (region.Nations != null)
                {
                    foreach (var nation in region.Nations)
                    {
                        if (galsaren.Equals(nation.NationID))
                        {
                            return;
                        }
                        this.nationSelectedIndex++;
                    }

                    // The region index advances through the property, raising a change for each
                    // region passed; the reset of the field above raises none.
                    this.RegionSelectedIndex++;
                    this.nationSelectedIndex = 0;
                }
            }
        }
    }
}
