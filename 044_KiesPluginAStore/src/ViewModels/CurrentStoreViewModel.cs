using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Country picker popup. Clicking a nation asks the manager to switch stores.
    /// </summary>
    public partial class CurrentStoreViewModel : LayerPopupViewModelBase
    {
        private int _count;
        private Int32 _regionSelectedIndex;
        private Int32 _nationSelectedIndex;
        
        public ContinentList _continentList;

        private RelayCommand _currentStoreItemClickCommand;
        private Visibility _isLoadingControlVisibility;

        private string _currentNationGALSAREN = string.Empty;

        public CurrentStoreViewModel()
        {
            IsLoadingControlVisibility = Visibility.Visible;
            // Activates and requests the nation list as soon as it is created. The loading
            // indicator stays visible until OnModelLoaded.
            Activate();
            DoJob(AStoreManagerJob.LoadModel);
        }

        public ICommand CurrentStoreItemClickCommand
        {
            get
            {
                if (_currentStoreItemClickCommand == null)
                {
                    _currentStoreItemClickCommand = new RelayCommand(param => CurrentStoreItemClicked(param));
                }
                return _currentStoreItemClickCommand;
            }
        }

        public ContinentList ContinentList
        {
            get
            {
                return _continentList;
            }
            set
            {
                _continentList = value;
                OnPropertyChanged("ContinentList");
            }
        }
        
        public string CurrentNationGALSAREN
        {
            get
            {
                return _currentNationGALSAREN;
            }
            set
            {
                _currentNationGALSAREN = value;
                // Indices are recalculated before the change is raised, so bindings read the new
                // positions.
                SetSelectedIndex(_currentNationGALSAREN);
                OnPropertyChanged("CurrentNationGALSAREN");
            }
        }

        public Int32 RegionSelectedIndex
        {
            get { return _regionSelectedIndex; }
            set
            {
                _regionSelectedIndex = value;
                OnPropertyChanged("RegionSelectedIndex");
            }
        }

        public Int32 NationSelectedIndex
        {
            get
            {
                // _count counts reads since the index was last set. Only the read whose number equals
                // RegionSelectedIndex gets the stored index. Every other read gets -1. With region
                // 2, reads 0 and 1 return -1, read 2 returns the index and later reads return -1.
                if (this.RegionSelectedIndex == _count)
                {
                    _count += 1;
                    return _nationSelectedIndex;
                }
                _count += 1;
                return -1;
            }
            set
            {
                _nationSelectedIndex = value;
                _count = 0;
                OnPropertyChanged("NationSelectedIndex");
            }
        }

        public Visibility IsLoadingControlVisibility
        {
            get { return _isLoadingControlVisibility; }
            set
            {
                _isLoadingControlVisibility = value;
                OnPropertyChanged("IsLoadingControlVisibility");
            }
        }

        private void CurrentStoreItemClicked(object sender)
        {
            Nation curNationInfo = sender as Nation;

            if (curNationInfo != null)
            {
                AStoreStoreNationInfoArgs arg = new AStoreStoreNationInfoArgs(curNationInfo.NationID);

                AStoreJobResultArgs result = DoJob(AStoreManagerJob.StoreChange, arg);

                // 스토어 변경.
                if (AStoreJobResult.RequestOK == result.JobResult)
                {
                    // On success the popup detaches and closes. On failure the selection is set
                    // back to the current store's GALSAREN.
                    this.DeActivate();
                    Close(null);
                }
                else if (null != Manager)
                {
                    // 현재 국가의 GALSAREN 를 세팅해준다.
                    this.CurrentNationGALSAREN = Manager.CurrentGALSAREN;
                }
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Answers for other services, or for a request other than this popup's own, are
            // ignored.
            if (e.ServiceType == AStoreServiceRequest.footerNationality && e.RequestID == _requestID)
            {
                if (e.Model != null)
                {
                    if (e.Model is ContinentList)
                    {
                        this.ContinentList = e.Model as ContinentList;

                        // 현재 국가의 GALSAREN 를 세팅해준다.
                        if (null != Manager)
                        {
                            this.CurrentNationGALSAREN = Manager.CurrentGALSAREN;
                        }
                    }
                }

                // Hidden even when the model is null or not a ContinentList.
                this.IsLoadingControlVisibility = Visibility.Collapsed;

                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Finds the continent and nation position of the GALSAREN. If it is the third nation of the
        /// second continent, Region is 1 and Nation is 2. Continents with null Nations are not
        /// counted. If nothing matches, Region ends at the number of counted continents and Nation
        /// at 0.
        /// </summary>
        private void SetSelectedIndex(string galsaren)
        {
            RegionSelectedIndex = 0;
            NationSelectedIndex = 0;

            if (ContinentList != null)
            {
                foreach (Continent cont in ContinentList.Continents)
                {
                    if (cont.Nations != null)
                    {
                        foreach (Nation nat in cont.Nations)
                        {
                            if (galsaren == nat.NationID)
                            {
                                return;
                            }
                            NationSelectedIndex = _nationSelectedIndex + 1;
                        }
                        RegionSelectedIndex += 1;
                        NationSelectedIndex = 0;
                    }
                }
            }
        }
    }
}
