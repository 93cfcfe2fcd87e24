/*
 * Builds a two-row table of memo fields: a contents row and a time row. The left column is read
 * from the left device profile, and the right column holds fixed texts.
 */
using Kies.Interface.Device;
using Kies.Locale.Resources;


namespace Kies.Plugin.DeviceHost
{
	public class MemoSupportFieldDataItems : System.Collections.ObjectModel.ObservableCollection<SupportFieldDataItem>
	{
		public static MemoSupportFieldDataItems AnalyzeProfile(IDeviceProfile leftprofile, IDeviceProfile rightprofile)
		{
			MemoSupportFieldDataItems fulllist = new MemoSupportFieldDataItems();

			SupportFieldDataItem newItem;
			string infiniteStr = Res.MSG_SupportFieldInfinite;
			string letterStr = Res.MSG_SupportFieldLetters;
			string notSupportStr = Res.MSG_SupportFieldNotSupport;
			string supportStr = Res.MSG_SupportFieldSupport;

			int charSize = 1;
			string profileName = "Memo";

			//メモ
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Contents;
			DataFieldInfo info = leftprofile.GetFieldInfo((int)memo_kind.DESCRIPTION, profileName);
			if (info != null)
			{
				// A Unicode charset counts two bytes per letter, so a maxLength of 200 shows as
				// 100 letters. Any other charset keeps the divisor at 1.
				charSize = Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.Charset2CodePage(info.charset) == (int)Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.CHARSET_CODEPAGE.UNICODE ? 2 : 1;
			}
			// With no field info the device lacks the field, so the row shows not supported
			// instead of a letter count.
			newItem.LeftSupportContent = (info == null) ? notSupportStr : string.Format(letterStr, (info.maxLength / charSize));
			newItem.RightSupportContent = infiniteStr;
			fulllist.Add(newItem);

			//時間
			newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Time;
			info = leftprofile.GetFieldInfo((int)memo_kind.DATE, profileName);
			newItem.LeftSupportContent = (info == null) ? notSupportStr : supportStr;
			newItem.RightSupportContent = supportStr;
			fulllist.Add(newItem);

			return fulllist;
		}
	}
}
