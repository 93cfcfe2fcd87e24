/*
 * Builds the schedule comparison rows. Each left-side value is read from the left device profile
 * under a category name chosen by which schedule type that profile reports. The right column holds
 * fixed texts: 255 letters for title and location, unlimited for contents, and supported for the
 * others. Rows are added in display order. The all-day and repeat rows show supported on both
 * sides without consulting the profile.
 */
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost
{
	public class ScheduleSupportFieldDataItems : System.Collections.ObjectModel.ObservableCollection<SupportFieldDataItem>
	{
		public static ScheduleSupportFieldDataItems AnalyzeProfile(IDeviceProfile leftprofile, IDeviceProfile rightprofile)
		{
			ScheduleSupportFieldDataItems fulllist = new ScheduleSupportFieldDataItems();

			SupportFieldDataItem newItem;
			string infiniteStr = Res.MSG_SupportFieldInfinite;
			string letterStr = Res.MSG_SupportFieldLetters;
			string notSupportStr = Res.MSG_SupportFieldNotSupport;
			string supportStr = Res.MSG_SupportFieldSupport;

			int charSize = 1;
			// "Schedule" is the default. The checks below switch to "Appointment" only when the
			// profile lacks the schedule type but reports the appointment type; if neither is
			// reported, the default stays.
			string profileName = "Schedule";

			if (leftprofile.CheckItem((int)PROFILECATEGORY_SCHEDULE.SCHEDULE_TYPE))
				profileName = "Schedule";
			else if (leftprofile.CheckItem((int)PROFILECATEGORY_SCHEDULE.APPOINTMENT_TYPE))
				profileName = "Appointment";

			//タイトル
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Title;
			DataFieldInfo info = leftprofile.GetFieldInfo((int)schedule_kind.SUMMARY, profileName);
			if (info != null)
			{
				// A Unicode charset halves the byte limit into letters, so maxLength 100 shows as
				// 50 letters. charSize keeps this value for later rows until it is recomputed.
				charSize = Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.Charset2CodePage(info.charset) == (int)Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.CHARSET_CODEPAGE.UNICODE ? 2 : 1;
			}
			newItem.LeftSupportContent = (info == null) ? notSupportStr : string.Format(letterStr, (info.maxLength / charSize));
			newItem.RightSupportContent = string.Format(letterStr, 255);
			fulllist.Add(newItem);

			//開始時刻
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_StartTime;
			info = leftprofile.GetFieldInfo((int)schedule_kind.STARTTIME, profileName);
			// Only the presence of the field matters here; its length and charset are not read.
			newItem.LeftSupportContent = (info == null) ? notSupportStr : supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);

			//終了時刻..
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_EndTime;
			info = leftprofile.GetFieldInfo((int)schedule_kind.ENDTIME, profileName);
			newItem.LeftSupportContent = (info == null) ? notSupportStr : supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);

			//メモ
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Contents;
			info = leftprofile.GetFieldInfo((int)schedule_kind.DESCRIPTION, profileName);
			if (info != null)
			{
				// charSize is recomputed only when the description field exists. Otherwise it
				// keeps the value from the title row, or 1 if that row was missing too.
				charSize = Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.Charset2CodePage(info.charset) == (int)Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.CHARSET_CODEPAGE.UNICODE ? 2 : 1;
			}

			newItem.LeftSupportContent = (info == null) ? notSupportStr : string.Format(letterStr, (info.maxLength / charSize));
			newItem.RightSupportContent = infiniteStr;
			fulllist.Add(newItem);

			//アラーム
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Alarm;
			info = leftprofile.GetFieldInfo((int)schedule_kind.ALARM, profileName);
			newItem.LeftSupportContent = (info == null) ? notSupportStr : supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);

			//場所..
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Location;
			info = leftprofile.GetFieldInfo((int)schedule_kind.PLACE, profileName);
			// The location row does no charset check of its own and divides by whatever charSize
			// the earlier rows left. For example, a location limit of 60 shows as 30 letters when
			// the description charset was Unicode.
			newItem.LeftSupportContent = (info == null) ? notSupportStr : string.Format(letterStr, (info.maxLength / charSize));
			newItem.RightSupportContent = string.Format(letterStr, 255);
			fulllist.Add(newItem);

			//終日
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_AllDay;
			// The all-day row has no profile lookup, so it always matches on both sides.
			newItem.LeftSupportContent = supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);

			//繰り返し
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Repeat;
			newItem.LeftSupportContent = supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);
			return fulllist;
		}
	}
}
