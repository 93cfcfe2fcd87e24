/*
 * Holds four on/off flags, one each for name, telephone, email and messenger; a new instance has
 * all four set to true.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
	public class SettingInfo
	{
		public bool Name
		{
			get;
			set;
		}

		public bool Tel
		{
			get;
			set;
		}

		public bool Email
		{
			get;
			set;
		}

		public bool Messenger
		{
			get;
			set;
		}

		public SettingInfo()
		{
			this.Name = true;
			this.Tel = true;
			this.Email = true;
			this.Messenger = true;
		}
	}
}
