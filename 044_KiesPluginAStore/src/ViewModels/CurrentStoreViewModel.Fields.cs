/*
 * Holds state fields for the partial CurrentStoreViewModel, including two selection indices and a
 * count; this part declares no logic of its own.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using System;
using System.Windows;
using System.Windows.Input;
namespace Kies.Plugin.AStore.ViewModels
{
	public partial class CurrentStoreViewModel
	{
		public ContinentList continentList;
		public string currentNationGALSAREN;
		private RelayCommand currentStoreItemClickCommand;
		private int regionSelectedIndex;
		private int nationSelectedIndex;
		private int count;
	}
}
