/*
 * Builds the culture for the parking view from the manager's Kies language code, falling back to
 * British English when no manager exists.
 */
using Kies.Plugin.AStore.Controllers;
using System;
using System.Globalization;
namespace Kies.Plugin.AStore.ViewModels
{
	public partial class ParkingViewModel
	{
		private CultureInfo GetCurrentCultureInfo()
		{
			CultureInfo cultureInfo;
			string name = "en-gb";
			if (ManagedViewModelBase.Manager != null)
			{
				cultureInfo = new CultureInfo(ManagedViewModelBase.Manager.GetKiesLanguageCode);
			}
			else
			{
				cultureInfo = new CultureInfo(name);
			}
			return cultureInfo;
		}
	}
}
