/*
 * Lets the user pick the nation of the current store from a continent list fetched at
 * construction. The constructor starts the footerNationality request and shows a loading state.
 * The callback fills ContinentList on result code "0", opens an error frame that rolls back to
 * store init otherwise, and hides the loading state in each case. Choosing a nation closes the
 * frame, runs the StoreInit job with that nation's id and disposes the view model. Setting
 * CurrentNationGALSAREN recomputes the region and nation indices from ContinentList, so it can
 * find a match only after the list has arrived.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class InitCurrentStoreViewModel : ManagedViewModelBase
    {
        private string _currentNationGALSAREN = string.Empty;
        private int _regionSelectedIndex = 0;
        private int _nationSelectedIndex = 0;
        /// <summary>
        /// Counts reads of NationSelectedIndex; each read increments it.
        /// </summary>
        private int _count = 0;


        private ContinentList _continentList = null;
        
        private RelayCommand _currentStoreItemClickCommand = null;

        private Visibility _isLoadingControlVisibility = Visibility.Visible;

        public ICommand CurrentStoreItemClickCommand
        {
            get
            {
                if (_currentStoreItemClickCommand == null)
                {
                    _currentStoreItemClickCommand = new RelayCommand((param) =>
                    {
                        CurrentStoreItemClicked(param);
                    });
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

        /// <summary>
        /// The setter stores the id first, then recomputes the indices, then raises its own change
        /// notification.
        /// </summary>
        public string CurrentNationGALSAREN
        {
            get { return _currentNationGALSAREN; }
            set { _currentNationGALSAREN = value; SetSelectedIndex(_currentNationGALSAREN); OnPropertyChanged("CurrentNationGALSAREN"); }
        }

        public int RegionSelectedIndex
        {
            get { return _regionSelectedIndex; }
            set { _regionSelectedIndex = value; OnPropertyChanged("RegionSelectedIndex"); }
        }

        /// <summary>
        /// The getter returns the stored index only on the read whose position in the read sequence
        /// equals RegionSelectedIndex, and -1 on every other read. With RegionSelectedIndex 1 and a
        /// stored index of 2, reads number 0, 1 and 2 return -1, 2 and -1.
        /// </summary>
        public int NationSelectedIndex
        {
            get
            {
                if (RegionSelectedIndex == _count)
                {
                    _count++;
                    return _nationSelectedIndex;
                }
                else
                {
                    _count++;
                    return -1;
                }
            }
            set { _nationSelectedIndex = value; OnPropertyChanged("NationSelectedIndex"); }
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

        public InitCurrentStoreViewModel()
        {
            // The loading control stays visible until CallbackFooterNationality runs.
            this.IsLoadingControlVisibility = Visibility.Visible;
			Manager.WebDataEngine.Request("http://uk-ms.storehost.example/common/footerNationality.as", this.CallbackFooterNationality, string.Empty);
        }

        private void CallbackFooterNationality(int requestID, XDocument xDoc, object obj)
        {
            try
            {
                // Any exception while reading or parsing the response opens the same error frame
                // as a non-zero code.
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":                    
                        ContinentList contList = new ContinentList();
                        contList.Continents = AStoreModelParsingUtil.ParsingContinents(xDoc.Root.Element("continentList"));
                        this.ContinentList = contList;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[InitCurrentStoreViewModel] An unhandled resultCode for footerNationality.as - resultCode : {0}", resultCode));
						if (Manager != null)
						{
							Manager.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps642, AStoreRollbackType.StoreInit));
						}
                        break;
                }                
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[InitCurrentStoreViewModel] An exception has occurred while process OnModelLoad()!", e);
				if (Manager != null)
					{
					Manager.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps642, AStoreRollbackType.StoreInit));
				}
            }

            // Reached after success, an error code or an exception alike, so the loading control
            // is hidden in each of these outcomes.
            this.IsLoadingControlVisibility = Visibility.Collapsed;
        }

        private void CurrentStoreItemClicked(object sender)
        {
            Nation selectedNation = sender as Nation;
            // A click with no Manager, or with a parameter that is not a Nation, does nothing.
            if (Manager != null && selectedNation != null)
            {
                Manager.CloseFlashFrame();
                DoJob(AStoreManagerJob.StoreInit, new AStoreStoreNationInfoArgs(selectedNation.NationID));
                // Disposal comes last, after the frame is closed and the job has been started with
                // the nation id.
                Dispose();
            }
        }

        /// <summary>
        /// Finds the continent and position of the nation whose NationID equals galsaren. Continents
        /// with null Nations do not count toward the region index. With no list, both indices stay
        /// 0. With no match, the region index ends at the number of counted continents and the
        /// nation index at 0.
        /// </summary>
        private void SetSelectedIndex(string galsaren)
        {
            // Both indices are reset first, so each search starts from continent 0, nation 0.
            NationSelectedIndex = 0;
            RegionSelectedIndex = 0;

            if (ContinentList != null)
            {
                foreach (Continent continent in ContinentList.Continents)
                {
                    if(continent.Nations != null)
                    {
                        foreach (Nation nation in continent.Nations)
                        {
                            if (galsaren == nation.NationID)
                                return;

                            // Reads the field, not the property, because the property getter
                            // advances _count and may return -1.
                            NationSelectedIndex = _nationSelectedIndex + 1;
                        }

                        // Runs only after a whole continent has been scanned without a match. For
                        // continents [A: x, y] and [B: z], searching for z sets the region index
                        // to 1 after A, and z then matches at nation 0.
                        RegionSelectedIndex += 1;
                        NationSelectedIndex = 0;
                    }
                }
            }
        }
    }
}
