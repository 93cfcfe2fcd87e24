using Kies.Plugin.AStore.Controllers;
using System;
using System.Globalization;
namespace Kies.Plugin.AStore.ViewModels
{
	public sealed class AStorePeriodArgs : AStoreManagedArgs
	{
		public string Title
		{
			get;
			set;
		}
		public string Message
		{
			get;
			set;
		}
		public DateTime StartTime
		{
			get;
			set;
		}
		public DateTime EndTime
		{
			get;
			set;
		}
		public AStorePeriodArgs(string title, string message, DateTime startTime, DateTime endTime)
		{
			this.Title = title;
			this.Message = message;
			this.StartTime = startTime;
			this.EndTime = endTime;
		}
	}
	/// <summary>
	/// Maintenance pop-up: shows the title, text and period, with times formatted for the user's
	/// language.
	/// </summary>
	public partial class ParkingViewModel
	{
		/// <summary>
		/// Uses the app language code when a Manager exists, and "en-gb" otherwise.
		/// </summary>
		private CultureInfo GetCurrentCultureInfo()
		{
			CultureInfo cultureInfo;
			string name = "en-gb";
			if (ManagedViewModelBase.Manager != null)
			{
				cultureInfo = new CultureInfo(ManagedViewModelBase.Manager.GetEvvinorLanguageCode);
			}
			else
			{
				cultureInfo = new CultureInfo(name);
			}
			return cultureInfo;
		}
	}
}
