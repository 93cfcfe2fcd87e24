/*
 * Holds stored SMS and MMS items with device details for one message set. The constructor creates
 * both lists, Dispose empties them, and ItemsCount includes MMS only when SupportMMSVersion is
 * "3.0".
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using System;
using System.Collections.ObjectModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	public class MessageData : IDisposable, IPimsDataModel
	{
		public ObservableCollection<SMSStoreItem> SMSList
		{
			get;
			set;
		}

		public ObservableCollection<MMSStoreItem> MMSList
		{
			get;
			set;
		}

		public string Operator
		{
			get;
			set;
		}

		public string ModelName
		{
			get;
			set;
		}

		public string PhoneNumber
		{
			get;
			set;
		}

		public string SupportMMSVersion
		{
			get;
			set;
		}

		public string TargetFilePath
		{
			get;
			set;
		}

		public int ExceptedMessageCount
		{
			get;
			set;
		}

		public int ExceptedSMSCount
		{
			get;
			set;
		}

		public int ExceptedMMSCount
		{
			get;
			set;
		}

		public MessageData()
		{
			this.Operator = string.Empty;
			this.SMSList = new ObservableCollection<SMSStoreItem>();
			this.MMSList = new ObservableCollection<MMSStoreItem>();
			this.ExceptedMessageCount = 0;
			this.ExceptedSMSCount = 0;
			this.ExceptedMMSCount = 0;
		}

		public void Dispose()
		{
			if (this.SMSList != null)
			{
				this.SMSList.Clear();
			}
			if (this.MMSList != null)
			{
				this.MMSList.Clear();
			}
		}

		/// <summary>
		/// Does nothing with either argument.
		/// </summary>
		public void SetProfileContent(IDeviceProfile deviceProfile, string path)
		{
		}

		/// <summary>
		/// E.g. 5 SMS and 3 MMS give 8 for version "3.0" and 5 for any other value, including null.
		/// </summary>
		public int ItemsCount
		{
			get
			{
				if (this.SupportMMSVersion == "3.0")
				{
					return this.SMSList.Count + this.MMSList.Count;
				}
				return this.SMSList.Count;
			}
		}
	}
}
