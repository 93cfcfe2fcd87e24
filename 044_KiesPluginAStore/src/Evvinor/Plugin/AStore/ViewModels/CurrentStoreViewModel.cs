using Evvinor.MVVM;
using Evvinor.Plugin.AStore.Controllers;
using Evvinor.Plugin.AStore.Models;
using Evvinor.Plugin.AStore.Models.StaticModels;
using System;
using System.Windows;
using System.Windows.Input;
namespace Evvinor.Plugin.AStore.ViewModels
{
	/// <summary>
	/// Store picker pop-up: loads the continent and nation list and switches the store to the
	/// nation the user clicks.
	/// </summary>
	public class CurrentStoreViewModel : LayerPopupViewModelBase
	{
		public ContinentList continentList;
		public string currentNationGALSAREN;
		private RelayCommand currentStoreItemClickCommand;
		private int regionSelectedIndex;
		private int nationSelectedIndex;
		private int count;
		private Visibility _isLoadingControlVisibility;
		public ICommand CurrentStoreItemClickCommand
		{
			get
			{
				if (this.currentStoreItemClickCommand == null)
				{
					this.currentStoreItemClickCommand = new RelayCommand(delegate(object param)
					{
						this.CurrentStoreItemClicked(param);
					});
				}
				return this.currentStoreItemClickCommand;
			}
		}
		public ContinentList ContinentList
		{
			get
			{
				return this.continentList;
			}
			set
			{
				this.continentList = value;
				base.OnPropertyChanged("ContinentList");
			}
		}
		public string CurrentNationGALSAREN
		{
			get
			{
				return this.currentNationGALSAREN;
			}
			set
			{
				this.currentNationGALSAREN = value;
				this.SetSelectedIndex(this.currentNationGALSAREN);
				base.OnPropertyChanged("CurrentNationGALSAREN");
			}
		}
		public int RegionSelectedIndex
		{
			get
			{
				return this.regionSelectedIndex;
			}
			set
			{
				this.regionSelectedIndex = value;
				base.OnPropertyChanged("RegionSelectedIndex");
			}
		}
		/// <summary>
		/// The getter is read once per continent list, in order. It returns the stored index only
		/// on the read whose position matches RegionSelectedIndex, and -1 on all others. Example:
		/// with region 2, the reads give -1, -1, then the index. The count is never reset, so the
		/// sequence only holds for one pass.
		/// </summary>
		public int NationSelectedIndex
		{
			get
			{
				if (this.RegionSelectedIndex == this.count)
				{
					this.count++;
					return this.nationSelectedIndex;
				}
				this.count++;
				return -1;
			}
			set
			{
				this.nationSelectedIndex = value;
				base.OnPropertyChanged("NationSelectedIndex");
			}
		}
		public Visibility IsLoadingControlVisibility
		{
			get
			{
				return this._isLoadingControlVisibility;
			}
			set
			{
				this._isLoadingControlVisibility = value;
				base.OnPropertyChanged("IsLoadingControlVisibility");
			}
		}
		/// <summary>
		/// The loading indicator stays visible until OnModelLoaded handles the answer to this
		/// request.
		/// </summary>
		public CurrentStoreViewModel()
		{
			this.IsLoadingControlVisibility = Visibility.Visible;
			base.Activate();
			base.DoJob(AStoreManagerJob.LoadModel);
		}
		protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
		{
			// Only the answer to this pop-up's own nationality request is handled; other loaded
			// models are ignored.
			if (e.ServiceType == AStoreServiceRequest.footerNationality && e.RequestID == this._requestID)
			{
				if (e.Model != null && e.Model is ContinentList)
				{
					this.ContinentList = (e.Model as ContinentList);
					// Setting the GALSAREN runs SetSelectedIndex, which needs ContinentList, so this
					// must come after the list is assigned.
					this.CurrentNationGALSAREN = StaticModel.MainCurrentNation.NationID;
				}
				this.IsLoadingControlVisibility = Visibility.Collapsed;
				base.OnModelLoaded(sender, e);
			}
		}
		private void CurrentStoreItemClicked(object sender)
		{
			Nation nation = sender as Nation;
			if (nation != null)
			{
				AStoreStoreNationInfoArgs args = new AStoreStoreNationInfoArgs(nation.NationID);
				// On success the pop-up closes. Otherwise the selection is reset to the nation
				// that is still current.
				AStoreJobResultArgs aStoreJobResultArgs = base.DoJob(AStoreManagerJob.StoreChange, args);
				if (aStoreJobResultArgs.JobResult == ManagerJobResult.Success)
				{
					base.DeActivate();
					base.Close(null);
					return;
				}
				this.CurrentNationGALSAREN = StaticModel.MainCurrentNation.NationID;
			}
		}
		/// <summary>
		/// Finds the region and nation position of the given GALSAREN. Continents with null Nations are
		/// skipped and do not count as a region. If no match is found, the region index ends past
		/// the last counted continent.
		/// </summary>
		private void SetSelectedIndex(string galsaren)
		{
			this.nationSelectedIndex = 0;
			this.regionSelectedIndex = 0;
			foreach (Continent current in this.ContinentList.Continents)
			{
				if (current.Nations != null)
				{
					foreach (Nation current2 in current.Nations)
					{
						if (galsaren.Equals(current2.NationID))
						{
							return;
						}
						this.nationSelectedIndex++;
					}
					// Goes through the property, so the change is raised to the view; the nation
					// index is set on the field only.
					this.RegionSelectedIndex++;
					this.nationSelectedIndex = 0;
				}
			}
		}
	}
}
