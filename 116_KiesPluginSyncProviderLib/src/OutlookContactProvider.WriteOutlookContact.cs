/*
 * Copies one device phonebook record onto an Outlook ContactItem and saves it, returning false
 * only when saving fails. Group names become Outlook categories, and company fields are written
 * only when IsPhoneBookFieldSupport reports the matching device field. Each phone number goes to
 * its own Outlook slot or, when that slot is taken, to a spare-number list that is later spread
 * over whatever slots are still null. Addresses work the same way with three address blocks. The
 * contact is saved once, then its full name and email display names may be set and it is saved
 * again.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;
using MAPI = Microsoft.Office.Interop.Outlook;
using DBItem = Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem;
using TelNumber = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;


namespace Kies.Plugin.SyncProviderLib
{
	public partial class OutlookContactProvider : OutlookProvider
	{
		/**
		 * 연락처 아이템을 Outlook Contact 형태로 갱신
		 */
		private bool modifyContactItem(Microsoft.Office.Interop.Outlook.ContactItem contact, DBItem item)
		{
			// The matching "End" marker at the bottom is recorded only when saving succeeds,
			// because the failure path returns first.
			SetLastProcessMethodInfo("Begin : modifyContactItem");
			// Categories are cleared only when groups are supported and the list is non-null, so
			// an empty group list leaves the contact with no categories. Names are joined with
			// ";", and any ";" or "," inside a name becomes a space, e.g. groups "Family" and
			// "A;B" give "Family;A B".
			if (SupportGroup && item.Groups != null)
			{
				contact.Categories = string.Empty;
				if (item.Groups.Count > 0)
				{
					// Used only in the debug output below.
					string owner = string.Format("SupportGroup : '{0} {1}' - grouplist : ", SyncHelper.CheckNullString(item.FirstName), SyncHelper.CheckNullString(item.LastName));
					string labels = string.Empty;
					foreach (var group in item.Groups)
					{
						if (!string.IsNullOrEmpty(labels))
							labels += ";";

						if(group != null && !string.IsNullOrEmpty(group.GroupName))
							labels += new System.Text.RegularExpressions.Regex("[;,]").Replace(@group.GroupName, " ");
					}

					if (!string.IsNullOrEmpty(labels))
					{
						contact.Categories = labels;
					}


					DebugPrint(string.Format("Setting Category : Name:{0}, Category:{1}", owner, labels), SYNC_TYPE.Outlook_Contact);
				}
			}

			int i;
			contact.FirstName = item.FirstName;
			contact.LastName = item.LastName;

			contact.MiddleName = item.MiddleName;
			contact.Suffix = item.SuffixName;
			contact.Title = item.TitleName;
			contact.NickName = item.NickName;
			contact.YomiFirstName = item.ReadingFirstName;
			contact.YomiLastName = item.ReadingLastName;
			// JobTitle may be overwritten below by the first company's Position or by
			// item.JobTitle again, depending on which device fields are supported.
			contact.JobTitle = item.JobTitle;

			// The first company entry wins when present; otherwise the flat
			// Department/CompanyName/JobTitle fields are used. The two branches gate job title on
			// different device fields (COMPANY_POSITION versus JOB_TITLE).
			if (item.CompanyList.Count > 0 && item.CompanyList[0] != null)
			{
				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_COMPANY_DEPARTMENT.ToString()))
					contact.Department = item.CompanyList[0].Department;

				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_COMPANY.ToString()))
					contact.CompanyName = item.CompanyList[0].Name;

				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_COMPANY_POSITION.ToString()))
					contact.JobTitle = item.CompanyList[0].Position;

			}
			else
			{
				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_COMPANY_DEPARTMENT.ToString()))
					contact.Department = item.Department;

				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_COMPANY.ToString()))
					contact.CompanyName = item.CompanyName;

				if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_JOB_TITLE.ToString()))
					contact.JobTitle = item.JobTitle;
			}

			ResetOutlookTelephoneNumber(contact);

			// One counter per Outlook slot, starting at -1 for "slot unused" and reaching 0 after
			// the first write. Phone numbers use indices 0–16; the same array is reset later for
			// addresses.
			int[] numberIndex = new int[20];
			Collection<string> tempNum = new Collection<string>();
			for (i = 0; i < numberIndex.Length; i++)
				numberIndex[i] = -1;

			DebugPrint("GetNumCount", SYNC_TYPE.Outlook_Contact);

			// Remove shortcut
			int j = 1;
			// Drops every existing "shortcut/" user property so that only the shortcuts rebuilt
			// from this item remain. UserProperties is 1-based, and after a Delete the next
			// property moves into index j, so j is not advanced. Example: [a, shortcut/x, b]: a
			// moves j to 2, shortcut/x is deleted, b is now at 2, j becomes 3 > 2 and the loop
			// ends.
			if( contact.UserProperties.Count > 0 )
			{
				while (true)
				{
					try
					{
						if (contact.UserProperties[j].Name.Contains("shortcut/"))
						{
							contact.UserProperties[j].Delete();
							// Don't increase j by one for contact.UserProperties may be replaced
						} else
						{
							// Go to next item
							j++;
						}
					}
					catch
					{
						// A property that throws is skipped by moving past it. The loop then ends
						// through the count check after the catch.
						j++;
					}
					if( contact.UserProperties.Count == 0 || j > contact.UserProperties.Count )
						break;
				}
			}
		
			string num;
			string name;
			string telniducustom;
			foreach (TelNumber telNumber in item.TelNum)
			{
				num = SyncHelper.AddHypenNumber(telNumber.Value);		
                // This label is used only in the shortcut property name: work mobiles are labeled
                // TEL_CELL and home mobiles TEL_HOME, matching the slots they share below.
                switch (telNumber.Type)
                {
                    case TelNumber.TEL_TYPE.WORK_MOBILE:
                        name = TelNumber.TEL_TYPE.TEL_CELL.ToString();
                        break;
                    case TelNumber.TEL_TYPE.HOME_MOBILE:
                        name = TelNumber.TEL_TYPE.TEL_HOME.ToString();
                        break;
                    default:
                        name = telNumber.Type.ToString();
                        break;
                }

				//shortcut field make
				if (telNumber.TelShortCut != -1)
				{
                    // The key is "shortcut/", the type label, "/" and the digits of the number,
                    // cut to 30 characters. For TEL_CELL and "010-1234-5678" that is 29 characters
                    // and fits. For TEL_COMPANY_MAIN the prefix is already 26 characters, so only
                    // the first 4 digits remain.
                    telniducustom = "shortcut/" + name + "/" + Regex.Replace(num.ToString(), @"\D", "");
					if (telniducustom.Length > 30)
						telniducustom = telniducustom.Substring(0, 30);
					// Created as a text property that is not added to the folder fields, then
					// looked up by name to store the shortcut value.
					contact.UserProperties.Add(telniducustom, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, false, "telshortcut");
					contact.UserProperties.Find(telniducustom, true).Value = telNumber.TelShortCut;
				}
				// The first number of each type fills its own Outlook slot; later ones go to
				// tempNum for the spare-slot pass. Cell and work mobile share counter 0, and home
				// and home mobile share counter 1.
				switch (telNumber.Type)
				{
					case TelNumber.TEL_TYPE.TEL_CELL:
					case TelNumber.TEL_TYPE.WORK_MOBILE:
						if (numberIndex[0] == -1)
						{
							contact.MobileTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
                        numberIndex[0] += 1;
						break;
					case TelNumber.TEL_TYPE.TEL_HOME:
					case TelNumber.TEL_TYPE.HOME_MOBILE:
						// A second home number takes Home2 and marks counter 2. Example: three
						// home numbers go to Home, Home2, then tempNum, and a later TEL_HOME2 also
						// goes to tempNum.
						if (numberIndex[1] == -1)
						{
							contact.HomeTelephoneNumber = num;
						}
						else if (numberIndex[2] == -1)
						{
							contact.Home2TelephoneNumber = num;
							numberIndex[2] += 1;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[1] += 1;
						break;
					case TelNumber.TEL_TYPE.TEL_HOME2:
						if (numberIndex[2] == -1)
						{
							contact.Home2TelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[2] += 1;
						break;
					// Work numbers advance their counters only when they take a slot. A second
					// work number claims Business2, so a later TEL_WORK2 finds counter 4 set and
					// overflows.
					case TelNumber.TEL_TYPE.TEL_WORK:
						if (numberIndex[3] == -1)
						{
							contact.BusinessTelephoneNumber = num;
							numberIndex[3]++;
						}
						else if (numberIndex[4] == -1)
						{
							contact.Business2TelephoneNumber = num;
							numberIndex[4] += 1;
						}
						else
						{
							tempNum.Add(num);
						}
						break;
					case TelNumber.TEL_TYPE.TEL_WORK2:
						if (numberIndex[4] == -1)
						{
							contact.Business2TelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[4] += 1;
						break;
					case TelNumber.TEL_TYPE.TEL_WORK_FAX:
						if (numberIndex[5] == -1)
						{
							// A failed business fax write is logged and that number is dropped,
							// not moved to tempNum.
							try
							{
								contact.BusinessFaxNumber = num;
							}
							catch (System.Exception e)
							{
								DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
							}
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[5]++;
						break;
					case TelNumber.TEL_TYPE.TEL_HOME_FAX:
						if (numberIndex[6] == -1)
						{
							contact.HomeFaxNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[6]++;
						break;
					case TelNumber.TEL_TYPE.TEL_OTHER_FAX:
						if (numberIndex[7] == -1)
						{
							contact.OtherFaxNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[7]++;
						break;
					case TelNumber.TEL_TYPE.TEL_CAR:
						if (numberIndex[8] == -1)
						{
							contact.CarTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[8]++;
						break;
					case TelNumber.TEL_TYPE.TEL_ISDN:
						if (numberIndex[9] == -1)
						{
							contact.ISDNNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[9]++;
						break;
					case TelNumber.TEL_TYPE.TEL_RADIO:
						if (numberIndex[10] == -1)
						{
							contact.RadioTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[10]++;
						break;
					case TelNumber.TEL_TYPE.TEL_MSG:
					case TelNumber.TEL_TYPE.USER_TEL_MSG:
						if (numberIndex[11] == -1)
						{
							contact.PagerNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[11]++;
						break;
					case TelNumber.TEL_TYPE.TEL_VOICE:
						if (numberIndex[12] == -1)
						{
							contact.CallbackTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[12]++;
						break;
					case TelNumber.TEL_TYPE.TEL_TELEX:
						if (numberIndex[13] == -1)
						{
							contact.TelexNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[13]++;
						break;
                    case TelNumber.TEL_TYPE.TEL_TTYTDD:
						if (numberIndex[14] == -1)
						{
							contact.TTYTDDTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[14]++;
						break;
					case TelNumber.TEL_TYPE.TEL_COMPANY_MAIN:
						if (numberIndex[15] == -1)
						{
							contact.CompanyMainTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[15]++;
						break;
					case TelNumber.TEL_TYPE.TEL_UNKNOWN:
						if (numberIndex[16] == -1)
						{
							contact.OtherTelephoneNumber = num;
						}
						else
						{
							tempNum.Add(num);
						}
						numberIndex[16]++;
						break;
					// These types never take a fixed slot. They are passed through the profile's
					// Outlook validation, and an empty result drops the number.
					case TelNumber.TEL_TYPE.USER_TEL_CELL:
					case TelNumber.TEL_TYPE.USER_TEL_HOME:
					case TelNumber.TEL_TYPE.USER_TEL_WORK:
						string tempString;
						tempString = _pbProfile.ValidateTelNumberCharForOutlook(num, "");
						if (!string.IsNullOrEmpty(tempString))
						{
							tempNum.Add(tempString);
						}
						break;
					// Any type not listed above goes straight to the spare-number list.
					default:
						// Add custom telephone number at here
						tempNum.Add(num);
						break;
				}
			}

			DebugPrint("TempPhoneNumberCollection", SYNC_TYPE.Outlook_Contact);
			// Add temporal telephone number at here
			foreach (string str in tempNum)
			{
				if (contact.OtherTelephoneNumber == null)
				{
					contact.OtherTelephoneNumber = str;
				}
				else if (contact.CompanyMainTelephoneNumber == null)
				{
					contact.CompanyMainTelephoneNumber = str;
				}
				else if (contact.TTYTDDTelephoneNumber == null)
				{
					contact.TTYTDDTelephoneNumber = str;
				}
				else if (contact.TelexNumber == null)
				{
					contact.TelexNumber = str;
				}
				else if (contact.CallbackTelephoneNumber == null)
				{
					contact.CallbackTelephoneNumber = str;
				}
				else if (contact.PagerNumber == null)
				{
					contact.PagerNumber = str;
				}
				else if (contact.RadioTelephoneNumber == null)
				{
					contact.RadioTelephoneNumber = str;
				}
				else if (contact.ISDNNumber == null)
				{
					contact.ISDNNumber = str;
				}
				else if (contact.CarTelephoneNumber == null)
				{
					contact.CarTelephoneNumber = str;
				}
				else if (contact.OtherFaxNumber == null)
				{
					contact.OtherFaxNumber = str;
				}
				else if (contact.HomeFaxNumber == null)
				{
					contact.HomeFaxNumber = str;
				}
				else if (contact.BusinessFaxNumber == null)
				{
					// As in the main pass, a failure here is logged and that number is not stored.
					try
					{
						contact.BusinessFaxNumber = str;
					}
					catch (System.Exception e)
					{
						DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
					}
				}
				else if ( contact.Business2TelephoneNumber == null)
				{
					contact.Business2TelephoneNumber = str;
				}
				else if ( contact.BusinessTelephoneNumber == null)
				{
					contact.BusinessTelephoneNumber = str;
				}
				else if ( contact.Home2TelephoneNumber == null)
				{
					contact.Home2TelephoneNumber = str;
				}
				else if ( contact.HomeTelephoneNumber == null)
				{
					contact.HomeTelephoneNumber = str;
				}
				else if ( contact.MobileTelephoneNumber == null)
				{
					contact.MobileTelephoneNumber = str;
				}
			}
			tempNum.Clear();


			DebugPrint("Home Page", SYNC_TYPE.Outlook_Contact);

			ResetOutlookHomePage(contact);

			// Empty values are skipped. All four homepage/URL types are handled the same way: the
			// first goes to BusinessHomePage, the second to PersonalHomePage, and further ones are
			// ignored.
			foreach (NormalData dt in item.Url)
			{
				if (string.IsNullOrEmpty(dt.Value))
					continue;

				switch (((CommonTypeElement)(dt)).Type)
				{
					case NormalData.TYPE.HOMEPAGE_WORK:
						if (contact.BusinessHomePage == null)
							contact.BusinessHomePage = dt.Value;
						else if (contact.PersonalHomePage == null)
							contact.PersonalHomePage = dt.Value;

						break;
					case NormalData.TYPE.HOMEPAGE_HOME:
					case NormalData.TYPE.URL_WORK:
					case NormalData.TYPE.URL_HOME:
						if (contact.BusinessHomePage == null)
							contact.BusinessHomePage = dt.Value;
						else if (contact.PersonalHomePage == null)
							contact.PersonalHomePage = dt.Value;

						break;
					default:
						break;
				}

			}

			// Only the first messenger entry is kept; with none, the IM address is set to an empty
			// string.
			if (item.Messenger.Count > 0)
				contact.IMAddress = item.Messenger[0].Value;
			else
				contact.IMAddress = "";

			// May be replaced by a RELATION_MANAGER entry in the relation loop below.
			contact.ManagerName = item.Manager;

			ResetOutlookEmail(contact);
			if (item.Email.Count > 0)
			{
				if (item.Email[0].Value.Length > 0)
				{
					contact.Email1Address = item.Email[0].Value;
					contact.Email1AddressType = "SMTP";
				}
				if (item.Email.Count > 1)
				{
					if (item.Email[1].Value.Length > 0)
					{
						contact.Email2Address = item.Email[1].Value;
						contact.Email2AddressType = "SMTP";
					}
					if (item.Email.Count > 2)
					{
						if (item.Email[2].Value.Length > 0)
						{
							contact.Email3Address = item.Email[2].Value;
							contact.Email3AddressType = "SMTP";
						}
					}
				}
			}

			// Subject is first name, a space, then last name; the full name written after saving
			// uses the reverse order.
			contact.Subject = item.FirstName + " " + item.LastName;
			contact.GovernmentIDNumber = item.GovermentID;
			contact.CustomerID = item.CustomerID;
			contact.OfficeLocation = item.OfficeLocation;
			contact.Hobby = item.Hobby;
			contact.Spouse = item.Spouse;
			contact.Children = item.Children;
			if (IsPhoneBookFieldSupport(Kies.Interface.Device.PROFILECATEGORY_PHONEBOOK.DEVICE_DATA_PB_FIELD_ACCOUNT.ToString()))
				contact.Account = item.Account;
			contact.AssistantName = item.AssistantName;
			contact.AssistantTelephoneNumber = item.AsisstantNumber;
			contact.Body = item.Memo;

			// Runs after the flat Manager/Spouse/Children/AssistantName assignments above, so
			// relation entries override them, and the last entry of a type wins. Brother and
			// sister have no Outlook field and are ignored.
			foreach (NormalData dt in item.RelationList)
			{
				switch (((CommonTypeElement)(dt)).Type)
				{
					case NormalData.TYPE.RELATION_MANAGER:  // Manager
						contact.ManagerName = dt.Value;
						break;
					case NormalData.TYPE.RELATION_SPOUSE:  // Couple
						contact.Spouse = dt.Value;
						break;
					case NormalData.TYPE.RELATION_CHILD:  // My Child
						contact.Children = dt.Value;
						break;
					case NormalData.TYPE.RELATION_REFFERED:  // Reffered
						contact.ReferredBy = dt.Value;
						break;
					case NormalData.TYPE.RELATION_ASSISTANT:  // Assistant
						contact.AssistantName = dt.Value;
						break;
					case NormalData.TYPE.RELATION_BROTHER: // Brother
					case NormalData.TYPE.RELATION_SISTER:  // Sister
						break;
					default:
						break;
				}
			}


			// Profile Photo
			DebugPrint("Photo_Image", SYNC_TYPE.Outlook_Contact);


			// Photo sync is gated on the SupportLastModificationTime flag. Any non-"IMAGE_PHOTO"
			// type removes the picture, and failures are only logged.
			if (SupportLastModificationTime)
			{
				try
				{
					if (item.Photo_Type == "IMAGE_PHOTO")
					{
						contact.AddPicture(item.ThumbNailPath);
					}
					else
					{
						contact.RemovePicture();
					}
				}
				catch (System.Exception e)
				{
					DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
				}
			}

			// Anniversary date
			if(item.Anniversary == DateTime.MinValue)
				contact.Anniversary = new DateTime(4501, 1, 1);
			else
				contact.Anniversary = item.Anniversary;

			// Birth day
			if (item.Birthday == DateTime.MinValue)
				contact.Birthday = new DateTime(4501, 1, 1);
			else
				contact.Birthday = item.Birthday;


			ResetOutlookAddress(contact);

			// Counters are reset for addresses: 0 is work, 1 is home, and 2 is other, which takes
			// every remaining address type. The first of each type fills its block, using AddrExt
			// as the street when the street is empty, and later ones are cloned into templist.
			Collection<Addresses> templist = new Collection<Addresses>();
			for (i = 0; i < numberIndex.Length; i++)
				numberIndex[i] = -1;

			foreach (Addresses address in item.Address)
			{

				switch (((CommonTypeElement)(address)).Type)
				{
					case NormalData.TYPE.ADDRESS_WORK:
						if (numberIndex[0] == -1)
						{
							contact.BusinessAddressStreet = address.AddrStreet;
							contact.BusinessAddressState = address.AddrRegion;
							contact.BusinessAddressCountry = address.AddrCountry;
							contact.BusinessAddressPostalCode = address.AddrPostalCode;
							contact.BusinessAddressPostOfficeBox = address.AddrPobox;
							contact.BusinessAddressCity = address.AddrLocality;
							if (string.IsNullOrEmpty(contact.BusinessAddressStreet))
							{
								contact.BusinessAddressStreet = address.AddrExt;
							}
						}
						else
						{
							templist.Add((Addresses)address.Clone());
						}
						numberIndex[0]++;
						break;
					case NormalData.TYPE.ADDRESS_HOME: // HOME
						if (numberIndex[1] == -1)
						{
							contact.HomeAddressStreet = address.AddrStreet;
							contact.HomeAddressState = address.AddrRegion;
							contact.HomeAddressCountry = address.AddrCountry;
							contact.HomeAddressPostalCode = address.AddrPostalCode;
							contact.HomeAddressPostOfficeBox = address.AddrPobox;
							contact.HomeAddressCity = address.AddrLocality;
							if (string.IsNullOrEmpty(contact.HomeAddressStreet))
							{
								contact.HomeAddressStreet = address.AddrExt;
							}
						}
						else
						{
							templist.Add((Addresses)address.Clone());
						}
						numberIndex[1]++;
						break;
					default: // OTHER
						if (numberIndex[2] == -1)
						{
							contact.OtherAddressStreet = address.AddrStreet;
							contact.OtherAddressState = address.AddrRegion;
							contact.OtherAddressCountry = address.AddrCountry;
							contact.OtherAddressPostalCode = address.AddrPostalCode;
							contact.OtherAddressPostOfficeBox = address.AddrPobox;
							contact.OtherAddressCity = address.AddrLocality;
							if (string.IsNullOrEmpty(contact.OtherAddressStreet))
							{
								contact.OtherAddressStreet = address.AddrExt;
							}
						}
						else
						{
							templist.Add((Addresses)address.Clone());
						}
						numberIndex[2]++;
						break;
				}

			}

			// Spare addresses go into the first block whose counter is still -1. The counters are
			// not updated here, so while that block stays unused each spare address overwrites it
			// and the last one remains. The AddrExt street fallback is not applied in this pass.
			for (i = 0; i < templist.Count; i++)
			{
				if (numberIndex[0] == -1)
				{
					contact.BusinessAddressStreet = templist[i].AddrStreet;
					contact.BusinessAddressState = templist[i].AddrRegion;
					contact.BusinessAddressCountry = templist[i].AddrCountry;
					contact.BusinessAddressPostalCode = templist[i].AddrPostalCode;
					contact.BusinessAddressPostOfficeBox = templist[i].AddrPobox;
					contact.BusinessAddressCity = templist[i].AddrLocality;
					continue;
				}
				else if (numberIndex[1] == -1)
				{
					contact.HomeAddressStreet = templist[i].AddrStreet;
					contact.HomeAddressState = templist[i].AddrRegion;
					contact.HomeAddressCountry = templist[i].AddrCountry;
					contact.HomeAddressPostalCode = templist[i].AddrPostalCode;
					contact.HomeAddressPostOfficeBox = templist[i].AddrPobox;
					contact.HomeAddressCity = templist[i].AddrLocality;
					continue;
				}
				else if (numberIndex[2] == -1)
				{
					contact.OtherAddressStreet = templist[i].AddrStreet;
					contact.OtherAddressState = templist[i].AddrRegion;
					contact.OtherAddressCountry = templist[i].AddrCountry;
					contact.OtherAddressPostalCode = templist[i].AddrPostalCode;
					contact.OtherAddressPostOfficeBox = templist[i].AddrPobox;
					contact.OtherAddressCity = templist[i].AddrLocality;
					continue;
				}
			}

			templist.Clear();
			DebugPrint("Saving...", SYNC_TYPE.Outlook_Contact);

			// The contact is saved first. The second block runs when the first name is null or
			// empty, or when GetHangulCategory returns true for it.
			try
			{
				contact.Save();

				bool isHangul = false;
				if ((item.FirstName != null) && (item.FirstName.Length > 0))
				{
					isHangul = !SyncHelper.GetHangulCategory(item.FirstName);
				}

				if (isHangul == false)
				{
					// Assigning FullName can make Outlook re-split the name into parts, so the
					// device's first and last names are written back when they differ.
					contact.FullName = item.LastName + " " + item.FirstName;
					if ((contact.FirstName != item.FirstName) || (contact.LastName != item.LastName))
					{
						contact.FirstName = item.FirstName;
						contact.LastName = item.LastName;
					}
					if (item.Email.Count > 0)
					{
						if (item.Email[0].Value.Length > 0)
						{
							contact.Email1DisplayName = item.LastName + item.FirstName + " (" + item.Email[0].Value + ")";
						}
						if (item.Email.Count > 1)
						{
							if (item.Email[1].Value.Length > 0)
							{
								contact.Email2DisplayName = item.LastName + item.FirstName + " (" + item.Email[1].Value + ")";
							}
							if (item.Email.Count > 2)
							{
								if (item.Email[2].Value.Length > 0)
								{
									contact.Email3DisplayName = item.LastName + item.FirstName + " (" + item.Email[2].Value + ")";
								}
							}
						}
					}
					// A second save is needed to store the full name and display names set after
					// the first save.
					contact.Save();
				}
			}
			catch (System.Exception e)
			{
				DebugPrint(e.Message, SYNC_TYPE.Outlook_Contact);
				return false;
			}

			SetLastProcessMethodInfo("End: modifyContactItem");

			return true;
		}
	}
}
