/*
 * Builds the phonebook comparison table between two device profiles and reports, through a ref
 * flag, whether every row shows the same text on both sides. AnalyzeProfile stores the two
 * profiles in static fields, resets the flag to true, then calls the row helpers in display order.
 * Each helper reads those statics, fills the left and right text of one row, and clears the flag
 * when the two texts differ. The helpers take no profile parameters, so they depend on
 * AnalyzeProfile having set the statics first. A null profile on either side makes every row on
 * that side read as unlimited.
 */
using System;
using System.Globalization;

using Kies.Interface.Device;
using Kies.Locale.Resources;


namespace Kies.Plugin.DeviceHost
{
	public class SupportFieldDataItems : System.Collections.ObjectModel.ObservableCollection<SupportFieldDataItem>
	{
		/// <summary>
		/// These localized texts are read once, when the type is initialized, so later tables keep
		/// those texts even if the resource culture changes.
		/// </summary>
		private static string infiniteStr = Res.MSG_SupportFieldInfinite;
		private static string letterStr = Res.MSG_SupportFieldLetters;
		private static string notSupportStr = Res.MSG_SupportFieldNotSupport;
		private static string supportStr = Res.MSG_SupportFieldSupport;
        private static string extendfield = Res.MNU_Custom;

		/// <summary>
		/// Profiles for the current comparison, left and right. Both helpers read them, and each
		/// AnalyzeProfile call overwrites them.
		/// </summary>
		static IDeviceProfile _phoneprofile = null;
		static IDeviceProfile _targetprofile = null;

        /// <summary>
        /// Adds the image row, which only reports supported or not supported. A profile whose
        /// version value reads ANDROID in any letter case is checked for the extended photo item;
        /// any other or missing value means the plain photo item is checked.
        /// </summary>
        static void addPhotoFieldItem(SupportFieldDataItems list, ref bool isDataFieldSupported)
        {
			SupportFieldDataItem newItem = new SupportFieldDataItem();
			newItem.FieldName = Res.MNU_Image;
			
			if (_phoneprofile == null)
				newItem.LeftSupportContent = infiniteStr;
			else
			{
				// The empty default keeps ToUpper from running on null when the version field or
				// its value is missing; that case then checks the plain photo item.
				string systemOS = string.Empty;
				DataFieldInfo info = _phoneprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION);
				if( info !=null && info.value != null)
				{
					systemOS = info.value;
				}
				int itemFlag = (systemOS.ToUpper(CultureInfo.InvariantCulture).Equals("ANDROID")) ? (int)PROFILECATEGORY_PHONEBOOK.PHOTOEXT : (int)PROFILECATEGORY_PHONEBOOK.PHOTO ; 
				// Only the existence of the item is tested; its length and charset play no part in
				// this row.
				newItem.LeftSupportContent = (_phoneprofile.GetFieldInfo(itemFlag) != null) ? supportStr : notSupportStr;
			}

			if (_targetprofile == null)
				newItem.RightSupportContent = infiniteStr;
			else
			{
				string systemOS = string.Empty;
				DataFieldInfo info = _targetprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION);
				if( info !=null && info.value != null)
				{
					systemOS = info.value;
				}
				int itemFlag = (systemOS.ToUpper(CultureInfo.InvariantCulture).Equals("ANDROID")) ? (int)PROFILECATEGORY_PHONEBOOK.PHOTOEXT : (int)PROFILECATEGORY_PHONEBOOK.PHOTO ; 
				newItem.RightSupportContent = (_targetprofile.GetFieldInfo(itemFlag) != null) ? supportStr : notSupportStr;
			}

			// The flag is only ever cleared here, never set back, so one differing row makes the
			// whole result false.
			if (!newItem.LeftSupportContent.Equals(newItem.RightSupportContent))
				isDataFieldSupported = false;

			list.Add(newItem);
		}
		/// <summary>
		/// Fills one row for the given phonebook category. Each side follows the same priority: a
		/// DOMESTIC version with a birthday or anniversary row first, then the field's own info,
		/// and otherwise not supported.
		/// </summary>
		static void addFieldItem(SupportFieldDataItems list, string field, PROFILECATEGORY_PHONEBOOK type, ref bool isDataFieldSupported)
		{
			SupportFieldDataItem newItem = new SupportFieldDataItem();
			newItem.FieldName = field;

			if (_phoneprofile == null)
				newItem.LeftSupportContent = infiniteStr;
			else
			{
				DataFieldInfo info = _phoneprofile.GetFieldInfo((int)type);
                // info2 first carries the version string. In the DOMESTIC branch it is reused for
                // the second extra field kind.
                DataFieldInfo info2 = _phoneprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION);

                string mSView = "";

                if (info2 != null && info2.value != null)
                {
                    mSView = info2.value;
                }

                // The parentheses group the two type tests, so only birthday and anniversary rows
                // of a DOMESTIC profile enter here. For those rows the two fields exclude each
                // other. A non-empty second extra field kind makes anniversary supported and
                // birthday not; an empty or missing one gives the reverse.
                if (mSView.ToUpper(CultureInfo.InvariantCulture) == "DOMESTIC" && ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY) || (int)type == ((int)PROFILECATEGORY_PHONEBOOK.ANNIVERSARY)))
                {
                        info2 = _phoneprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_FIELD_KIND02);
                        if (info2 != null && info2.value != null && info2.value.Length > 0)
                        {
                            if ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY))
                                newItem.LeftSupportContent = notSupportStr;
                            else
                                newItem.LeftSupportContent = supportStr;
                        }
                        else
                        {
                            if ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY))
                                newItem.LeftSupportContent = supportStr;
                            else
                                newItem.LeftSupportContent = notSupportStr;
                        }
                }
				else if (info != null)
				{
					//グループの場合は長さの制限がないようにあつかう
					if (info.maxLength == 0 || type == PROFILECATEGORY_PHONEBOOK.GROUP)
						newItem.LeftSupportContent = supportStr;
					else if (info.maxLength == -1)
						newItem.LeftSupportContent = infiniteStr;
					else
					{
						//チャかが2バイト文字による仕様の場合は2になるように丸める
						int times = 1;
						// This is reached only when maxLength is neither 0 nor -1 and the row is
						// not the group row. A Unicode charset halves the byte limit, so maxLength
						// 40 shows as 20 letters. Integer division drops an odd byte, so 41 also
						// shows 20.
						if (Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.Charset2CodePage(info.charset) == (int)Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.CHARSET_CODEPAGE.UNICODE)
							times = 2;
						newItem.LeftSupportContent = string.Format(letterStr, (info.maxLength/times));
					}
				}
				else
					newItem.LeftSupportContent = notSupportStr;
			}

            // The right side repeats the left-side decision against the target profile, with one
            // added step for extended fields after the length check.
            if (_targetprofile == null)
                newItem.RightSupportContent = infiniteStr;
            else
            {
                DataFieldInfo info = _targetprofile.GetFieldInfo((int)type);
                DataFieldInfo info2 = _targetprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_VERSION);

                string mSView = "";

                if (info2 != null && info2.value != null)
                {
                    mSView = info2.value;
                }

                if (mSView.ToUpper(CultureInfo.InvariantCulture) == "DOMESTIC" && ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY) || (int)type == ((int)PROFILECATEGORY_PHONEBOOK.ANNIVERSARY)))
                {
                        info2 = _targetprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EXCEED_FIELD_KIND02);
                        if (info2 != null && info2.value != null && info2.value.Length > 0)
                        {
                            if ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY))
                                newItem.RightSupportContent = notSupportStr;
                            else
                                newItem.RightSupportContent = supportStr;
                        }
                        else
                        {
                            if ((int)type == ((int)PROFILECATEGORY_PHONEBOOK.BIRTHDAY))
                                newItem.RightSupportContent = supportStr;
                            else
                                newItem.RightSupportContent = notSupportStr;
                        }
                }
                else if (info != null)
                {
                    //グループの場合は長さの制限がないようにあつかう
                    if (info.maxLength == 0 || type == PROFILECATEGORY_PHONEBOOK.GROUP)
                        newItem.RightSupportContent = supportStr;
                    else if (info.maxLength == -1)
                        newItem.RightSupportContent = infiniteStr;
                    else
                    {
                        //チャかが2バイト文字による仕様の場合は2になるように丸める
                        int times = 1;
                        if (Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.Charset2CodePage(info.charset) == (int)Kies.Common.DeviceServiceLib.DeviceDataService.ImportPrePIMSData.CHARSET_CODEPAGE.UNICODE)
                            times = 2;
                        newItem.RightSupportContent = string.Format(letterStr, (info.maxLength / times));
                    }


                    // Only the right side applies this step. When the target field's value is
                    // "extend", the localized custom label is appended in parentheses to whatever
                    // text the length check chose, including supported or unlimited. A left side
                    // without the suffix then differs and clears the flag. The DOMESTIC birthday
                    // and anniversary branch never reaches this check.
                    if (info.value == "extend")
                    {
                        newItem.RightSupportContent = newItem.RightSupportContent + " ("+extendfield+")";

                    }
                }
                else
                    newItem.RightSupportContent = notSupportStr;
            }

			// The comparison uses the displayed texts, not the raw limits. A 40-byte Unicode field
			// and a 20-byte single-byte field both show 20 letters and count as matching.
			if (!newItem.LeftSupportContent.Equals(newItem.RightSupportContent))
				isDataFieldSupported = false;

		    list.Add(newItem);
		}

		public static SupportFieldDataItems AnalyzeProfile(IDeviceProfile leftprofile, IDeviceProfile rightprofile, ref bool isAllFieldSupported)
		{
			// These statics must be assigned before any helper runs, because the helpers read the
			// profiles only from here.
			_phoneprofile = leftprofile;
			_targetprofile = rightprofile;

			SupportFieldDataItems fulllist = new SupportFieldDataItems();
			// The flag is reset to true so the result reflects only this table; the helpers can
			// only clear it.
			isAllFieldSupported = true;
			addFieldItem(fulllist, Res.MNU_Title, PROFILECATEGORY_PHONEBOOK.TITLE, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_FirstName, PROFILECATEGORY_PHONEBOOK.FIRSTNAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_MiddleName, PROFILECATEGORY_PHONEBOOK.MIDDLENAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_LastName, PROFILECATEGORY_PHONEBOOK.LASTNAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_NameSuffix1, PROFILECATEGORY_PHONEBOOK.NAMESUFFIX, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_DisplayName, PROFILECATEGORY_PHONEBOOK.DISPLAYNAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_NickName, PROFILECATEGORY_PHONEBOOK.NICKNAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_ReadingName, PROFILECATEGORY_PHONEBOOK.READNAME, ref isAllFieldSupported);
			// The image row sits between reading name and contact, in display order. It uses its
			// own helper because its support depends on the platform string rather than on a
			// length.
			addPhotoFieldItem(fulllist, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_DetailPhoneName, PROFILECATEGORY_PHONEBOOK.CONTACT, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Email, PROFILECATEGORY_PHONEBOOK.EXID, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_DetailHomepageName, PROFILECATEGORY_PHONEBOOK.URL, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Messenger, PROFILECATEGORY_PHONEBOOK.INSTANTMESSENGER, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Address, PROFILECATEGORY_PHONEBOOK.ADDRESS, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Country, PROFILECATEGORY_PHONEBOOK.ADDR_COUNTRY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AddrRegion, PROFILECATEGORY_PHONEBOOK.ADDR_REGION, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AddrLocality, PROFILECATEGORY_PHONEBOOK.ADDR_LOCALITY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AddrStreet, PROFILECATEGORY_PHONEBOOK.ADDR_STREET, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_ExtendedAddress, PROFILECATEGORY_PHONEBOOK.EXTENDEDADDRESS, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AddrZip, PROFILECATEGORY_PHONEBOOK.ADDR_ZIP, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Company, PROFILECATEGORY_PHONEBOOK.OBJ_COMPANY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Department, PROFILECATEGORY_PHONEBOOK.OBJ_DEPARTMENT, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_OfficialTitle, PROFILECATEGORY_PHONEBOOK.OBJ_POSITION, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Office, PROFILECATEGORY_PHONEBOOK.OBJ_NUMBER, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AssistantName, PROFILECATEGORY_PHONEBOOK.ASSITANTNAME, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_AssistantTelephone, PROFILECATEGORY_PHONEBOOK.ASSISTANT_PHONE, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Manager, PROFILECATEGORY_PHONEBOOK.COMPANYCEO, ref isAllFieldSupported);
			// Birthday and anniversary come through the DOMESTIC branch of addFieldItem, so on
			// such a profile at most one of them shows supported.
			addFieldItem(fulllist, Res.MNU_Birthday, PROFILECATEGORY_PHONEBOOK.BIRTHDAY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Anniversary, PROFILECATEGORY_PHONEBOOK.ANNIVERSARY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_BloodType, PROFILECATEGORY_PHONEBOOK.BLOOD_GROUP, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Hobby, PROFILECATEGORY_PHONEBOOK.HOBBY, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Memo, PROFILECATEGORY_PHONEBOOK.NOTE, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_TwoPhoneMode, PROFILECATEGORY_PHONEBOOK.TWOPHONEMODE, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_VoiceRecognition, PROFILECATEGORY_PHONEBOOK.VOICERECORDING, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_GovernmentID, PROFILECATEGORY_PHONEBOOK.GOVERNMENTID, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_CustomerID, PROFILECATEGORY_PHONEBOOK.CUSTOMERID, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Account, PROFILECATEGORY_PHONEBOOK.ACCOUNT, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Spouse, PROFILECATEGORY_PHONEBOOK.SPOUSE, ref isAllFieldSupported);
			addFieldItem(fulllist, Res.MNU_Children, PROFILECATEGORY_PHONEBOOK.CHILDREN, ref isAllFieldSupported);
		    // Group is the last row. addFieldItem shows it as supported whenever the field exists,
		    // whatever its maxLength.
		    addFieldItem(fulllist, Res.MNU_Group, PROFILECATEGORY_PHONEBOOK.GROUP, ref isAllFieldSupported);

			return fulllist;
		}
	}
}
