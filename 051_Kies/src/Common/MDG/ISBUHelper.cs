/*
 * Declares an interface over a backup file: Open(filePath) returns a bool and FileFlag is
 * write-only. The other members give the model name, per-kind counts, contact, calendar, memo,
 * SMS, MMS and file lists, and a Save that returns a uint.
 */
using System.Collections.Generic;
using System.Security;

using Kies.Common;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.MDG
{
	public interface ISBUHelper
	{
		string ModelName {get; }
		string TargetFilePath { get; set; }
		uint FileFlag { set; }
		
		int	ContactCount { get; }
		int	CalendarCount { get; }
		int	MemoCount { get; }
		int	SMSCount { get; }
		int	MMSCount { get; }
		int	FileCount { get; }

		bool Open(string filePath);
		void Close();
		uint Save(string saveFile, BackupInfo backupInfo);
		
		PhoneBookData GetPhonebookData();
		CalendarItems GetCalendarItems();
		MemoItems GetMemoItems();
		List<MessageSMSInfo> GetSMS();
		List<MessageMMSInfo> GetMMS();
		List<SBUFile> GetFileList();
	}
}
