/*
 * Holds one message backup: save-data lists for SMS, MMS, folders and phonebook, a live
 * MessageList, and device details such as model, number and operator. The constructor creates
 * every list, so callers can add to them without null checks. ItemsCount uses SupportMMSVersion
 * and whether MessageList is empty to decide which lists to count. Dispose empties the save-data
 * lists but drops MessageList.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	public class EntrySaveData : IDisposable, IPimsDataModel
	{
		/// <summary>
		/// Excluded from XML serialization, as is MessageList, so only the save-data lists and the
		/// plain fields are written.
		/// </summary>
		[XmlIgnore]
		public SupportMessageFolder BoxSupport
		{
			get;
			set;
		}

		[XmlIgnore]
		public ObservableCollection<IMessageInfo> MessageList
		{
			get;
			set;
		}

		public ObservableCollection<MessageSMSInfoSaveData> SMSList
		{
			get;
			set;
		}

		public ObservableCollection<MessageMMSInfoSaveData> MMSList
		{
			get;
			set;
		}

		public ObservableCollection<MessageFolderItemSaveData> MessageFolderList
		{
			get;
			set;
		}

		public ObservableCollection<PhonebookItem> PhonebookList
		{
			get;
			set;
		}

		public string DeviceName
		{
			get;
			set;
		}

		public bool IsSupportSend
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

		public EntrySaveData()
		{
			this.IsSupportSend = false;
			this.Operator = string.Empty;
			this.SMSList = new ObservableCollection<MessageSMSInfoSaveData>();
			this.MMSList = new ObservableCollection<MessageMMSInfoSaveData>();
			this.MessageFolderList = new ObservableCollection<MessageFolderItemSaveData>();
			this.PhonebookList = new ObservableCollection<PhonebookItem>();
			this.MessageList = new ObservableCollection<IMessageInfo>();
			this.ExceptedMessageCount = 0;
			this.ExceptedSMSCount = 0;
			this.ExceptedMMSCount = 0;
		}

		/// <summary>
		/// After this, MessageList is null, so ItemsCount can be read only when SupportMMSVersion
		/// is "3.0", the one branch that does not touch MessageList.
		/// </summary>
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
			if (this.MessageFolderList != null)
			{
				this.MessageFolderList.Clear();
			}
			if (this.PhonebookList != null)
			{
				this.PhonebookList.Clear();
			}
			if (this.MessageList != null)
			{
				this.MessageList = null;
			}
		}

		/// <summary>
		/// Does nothing with either argument.
		/// </summary>
		public void SetProfileContent(IDeviceProfile deviceProfile, string path)
		{
		}

		/// <summary>
		/// Counts SMSList plus MMSList when SupportMMSVersion is "3.0" or MessageList is empty;
		/// otherwise counts MessageList. E.g. 4 SMS, 2 MMS, 10 in MessageList and version "2.0"
		/// gives 10; with MessageList empty it gives 6.
		/// </summary>
		public int ItemsCount
		{
			get
			{
				if (this.SupportMMSVersion == "3.0")
				{
					return this.SMSList.Count + this.MMSList.Count;
				}
				if (this.MessageList.Count == 0)
				{
					return this.SMSList.Count + this.MMSList.Count;
				}
				return this.MessageList.Count;
			}
		}
	}
}
