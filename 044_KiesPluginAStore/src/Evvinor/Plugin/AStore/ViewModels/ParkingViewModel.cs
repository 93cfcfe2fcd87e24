using Evvinor.Plugin.AStore.Controllers;
using System;
using System.Globalization;
namespace Evvinor.Plugin.AStore.ViewModels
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
	public class ParkingViewModel : ManagedViewModelBase
	{
		private string _parkingTitle;
		private string _parkingStartPeriod;
		private string _parkingEndPeriod;
		private string _parkingDescription;
		public string ParkingTitle
		{
			get
			{
				return this._parkingTitle;
			}
			set
			{
				this._parkingTitle = value;
				base.OnPropertyChanged("ParkingTitle");
			}
		}
		public string ParkingStartPeriod
		{
			get
			{
				return this._parkingStartPeriod;
			}
			set
			{
				this._parkingStartPeriod = value;
				base.OnPropertyChanged("ParkingStartPeriod");
			}
		}
		public string ParkingEndPeriod
		{
			get
			{
				return this._parkingEndPeriod;
			}
			set
			{
				this._parkingEndPeriod = value;
				base.OnPropertyChanged("ParkingEndPeriod");
			}
		}
		public string ParkingDescription
		{
			get
			{
				return this._parkingDescription;
			}
			set
			{
				this._parkingDescription = value;
				base.OnPropertyChanged("ParkingDescription");
			}
		}
		/// <summary>
		/// Any args that are not period args leave every field null.
		/// </summary>
		public ParkingViewModel(AStoreManagedArgs periodArgs)
		{
			AStorePeriodArgs aStorePeriodArgs = periodArgs as AStorePeriodArgs;
			if (aStorePeriodArgs != null)
			{
				this.InitSettingMessage(aStorePeriodArgs);
			}
		}
		private void InitSettingMessage(AStorePeriodArgs arg)
		{
			this.ParkingTitle = arg.Title;
			this.ParkingDescription = arg.Message;
			// Converts to local time, then "f" gives a full date with short time in the chosen
			// culture.
			this.ParkingStartPeriod = arg.StartTime.ToLocalTime().ToString("f", this.GetCurrentCultureInfo());
			this.ParkingEndPeriod = arg.EndTime.ToLocalTime().ToString("f", this.GetCurrentCultureInfo());
		}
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
