/*
 * Converts one contact, read through a RedemptionParsing wrapper, into a PhonebookItem for the
 * device phonebook model. GetPhonebookItemUsingRC takes a record id from the shared counter
 * pb_recordid and fills the item in a fixed order: groups from categories, picture, names, phone
 * numbers, web pages, addresses, IM, dates, people fields, emails, organization, memo and last
 * modification time. Every phone number is first stripped to its digits and looked up in a
 * shortcut dictionary built from item.ShortCutList. The finished item passes through
 * _pbProfile.ConvertValidTargetItem. Any exception is logged and turns the result into null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using Kies.Locale.Resources;
using Kies.Common.Util;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using CommonTel = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers;
using Redemption;

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        #region Create Phonebook Item
        /// <summary>
        /// Returns the converted item, or null when any step inside the outer try throws. Source
        /// fields that are null are skipped, so the matching PhonebookItem members keep whatever
        /// defaults PhonebookItem gives them.
        /// </summary>
        protected PhonebookItem GetPhonebookItemUsingRC(RedemptionParsing item)
        {
            // The matching "End" marker is set only on the success path, so when the method
            // throws, this "Begin" call is the last one it makes.
            SetLastProcessMethodInfo("Begin : GetPhonebookItem_RC");

			try
			{
				CommonTel tel;
				Addresses address;
				NormalData normal;

				PhonebookItem phonebook_item = new PhonebookItem();

				// Post-increment: the item gets the current counter value and the counter moves
				// on. The id is used up even if a later step throws and null is returned.
				phonebook_item.RecordID = pb_recordid++;

				// Set Groups
				if (SupportGroup && item.Categories != null && item.Categories.Count > 0)
				{
					List<string> irrecognizedGroups = item.Categories;
					if (irrecognizedGroups != null && irrecognizedGroups.Count > 0)
					{
						string categoryElements = string.Format("SupportGroup : '{0}' - grouplist : ", phonebook_item.FirstName + phonebook_item.LastName);
						foreach (string categoryString in irrecognizedGroups)
						{
							// Only leading spaces are trimmed. For example, " Friends" becomes
							// "Friends", while "Friends " keeps its trailing space for the lookup
							// below.
							string trimCategoryString = categoryString.TrimStart(' ');
							// When the version string is exactly "11", a category is used only if
							// IsCategoriesForString accepts it, and it is converted by its raw
							// name. For any other value the name is first resolved through
							// GetCetegoryByName. Either way, a null conversion result adds no
							// group.
							if (_sOutlookVersion.Equals("11"))
							{
								if (IsCategoriesForString(trimCategoryString) == true)
								{
									PhoneBookGroupItem item_group = ConvertTargetGroup2Kies(trimCategoryString);
									if (item_group != null)
									{
										phonebook_item.Groups.Add(item_group);
										categoryElements += "'" + item_group.GroupName + "', ";
									}
								}
							}
							else
							{
								PhoneBookGroupItem item_group = ConvertTargetGroup2Kies(GetCetegoryByName(trimCategoryString));
								if (item_group != null)
								{
									phonebook_item.Groups.Add(item_group);
									categoryElements += "'" + item_group.GroupName + "', ";
								}
							}
						}

						// One log line per contact, listing every group that was added.
						DebugPrint(categoryElements, SYNC_TYPE.Outlook_Contact);
					}
				}

				// Set Picture
				if (item.HasPicture && SupportLastModificationTime)
				{
					// A picture is saved only when the contact has one and
					// SupportLastModificationTime is set. A null path leaves Photo_Type and
					// ThumbNailPath untouched.
					string thumbNailPath = SaveContactPicture_RC(item);
					if (thumbNailPath != null)
					{
						phonebook_item.Photo_Type = "IMAGE_PHOTO";
						phonebook_item.ThumbNailPath = thumbNailPath;
					}
				}

				// Set First Name
				if (item.FirstName != null)
				{
					phonebook_item.FirstName = item.FirstName;
				}

				// Set Last Name
				if (item.LastName != null)
				{
					phonebook_item.LastName = item.LastName;
				}

				// Set Middle Name
				if (item.MiddleName != null)
				{
					phonebook_item.MiddleName = item.MiddleName;
				}

				// Set Suffix
				if (item.Suffix != null)
				{
					phonebook_item.SuffixName = item.Suffix;
				}

				// Set Title
				if (item.Title != null)
				{
					phonebook_item.TitleName = item.Title;
				}
				
				// Set Nick Name
				if (item.NickName != null)
				{
					phonebook_item.NickName = item.NickName;
				}

				// Set Yomi First Name
				if (item.YomiFirstName != null)
				{
					phonebook_item.ReadingFirstName = item.YomiFirstName;
				}

				// Set Yomi Last Name
                if (item.YomiLastName != null)
				{
					phonebook_item.ReadingLastName = item.YomiLastName;
				}
				
				// Parsing shortcuts
				Dictionary<string, List<string>> shortCutDic = new Dictionary<string, List<string>>();

				// Builds a key-to-values map from the shortcut text before any phone number is
				// read, because every phone block below consults it.
				if (!String.IsNullOrEmpty(item.ShortCutList))
				{
					// Entries are tab-separated and empty entries are dropped, so consecutive tabs
					// do no harm.
					string[] sclist = item.ShortCutList.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);

					foreach (string sItem in sclist)
					{
						// Each entry is split on "\r" and on the literal "shortcut/", with empty
						// pieces dropped. For example, "A\rshortcut/B" yields ["A", "B"], giving
						// key "A" and value "B". An entry that yields any other piece count is
						// ignored.
						string[] scitem = sItem.Split(new string[] { "\r", "shortcut/" }, StringSplitOptions.RemoveEmptyEntries);

						if (scitem.Length == 2)
						{
							string key = scitem[0];
							string value = scitem[1];
							// A repeated key appends its value to the list already stored, so one
							// key can collect several values.
							if (shortCutDic.ContainsKey(key) == true)
							{
								List<string> scList;
								if (shortCutDic.TryGetValue(key, out scList))
								{
									if (scList == null) scList = new List<string>();

									scList.Add(value);
								}
							}
							else
							{
								List<string> scList = new List<string>();
								scList.Add(value);
								shortCutDic.Add(key, scList);
							}
						}
					}
				}

				// Set Mobile Tel Num
				if (item.MobileTelephoneNumber != null)
				{
					// Phone numbers are appended to TelNum in the order of these blocks, from
					// mobile down to TTY/TDD, and each present field adds exactly one entry.
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.CELL;
					tel.Value = item.MobileTelephoneNumber;
					// Value keeps the number as stored, but the shortcut lookup uses digits only:
					// \D removes every non-digit, so "+1 (555) 010-2000" is looked up as
					// "15550102000". The dictionary is passed by ref, so whatever
					// GetShortCutNumber leaves in it is what the later phone blocks see.
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.MobileTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Home Tel Num
				if (item.HomeTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.HOME;
					tel.Value = item.HomeTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.HomeTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Home Tel 2 Num
				if (item.Home2TelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.HOME2;
					tel.Value = item.Home2TelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.Home2TelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}
				
				// Set Business Tel Num
				if (item.BusinessTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.WORK;
					tel.Value = item.BusinessTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.BusinessTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Business 2 Tel Num
				if (item.Business2TelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.WORK2;
					tel.Value = item.Business2TelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.Business2TelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Other Number
				if (item.OtherTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.OTHER;
					tel.Value = item.OtherTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.OtherTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Home Fax Number
				if (item.HomeFaxNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.HOME_FAX;
					tel.Value = item.HomeFaxNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.HomeFaxNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Business Fax Number
				if (item.BusinessFaxNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.BUSINESS_FAX;
					tel.Value = item.BusinessFaxNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.BusinessFaxNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Other Fax Number
				if (item.OtherFaxNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.OTHER_FAX;
					tel.Value = item.OtherFaxNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.OtherFaxNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Car Tel Num
				if (item.CarTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.CAR_TEL;
					tel.Value = item.CarTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.CarTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set ISDN Num
				if (item.ISDNNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.ISDN;
					tel.Value = item.ISDNNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.ISDNNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Company Main Tel Num
				if (item.CompanyMainTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.COMP_MAIN;
					tel.Value = item.CompanyMainTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.CompanyMainTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Radio Tel Num
				if (item.RadioTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.RADIO;
					tel.Value = item.RadioTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.RadioTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Pager Number
				if (item.PagerNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.PAGER;
					tel.Value = item.PagerNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.PagerNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
                }
				
				// Set Callback Tel Num
				if (item.CallbackTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.CALLBACK;
					tel.Value = item.CallbackTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.CallbackTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Telex Num
				if (item.TelexNumber != null)
				{
					tel = new CommonTel();
					// The telex number is stored under TTYTDD_MOTO, which is a different type from
					// the TTYTTD used for the TTY/TDD number below.
					tel.Type = CommonTel.TEL_TYPE.TTYTDD_MOTO;
					tel.Value = item.TelexNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.TelexNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set TTY/TDD Tel Num
				if (item.TTYTDDTelephoneNumber != null)
				{
					tel = new CommonTel();
					tel.Type = CommonTel.TEL_TYPE.TTYTTD;
					tel.Value = item.TTYTDDTelephoneNumber;
					tel.TelShortCut = GetShortCutNumber(ref shortCutDic, Regex.Replace(item.TTYTDDTelephoneNumber, @"\D", ""));
					phonebook_item.TelNum.Add(tel);
				}

				// Set Personal HomePage
				if (item.PersonalHomePage != null)
				{
					// Personal and business home pages go into Url as HOME and BUSINESS entries.
					normal = new NormalData();
					normal.Type = CommonTypeElement.TYPE.HOME;
					normal.Value = item.PersonalHomePage;
					phonebook_item.Url.Add(normal);
				}

				// Set Business HomePage
				if (item.BusinessHomePage != null)
				{
					normal = new NormalData();
					normal.Type = CommonTypeElement.TYPE.BUSINESS;
					normal.Value = item.BusinessHomePage;
					phonebook_item.Url.Add(normal);
				}

				// Set BusinessAddress
				if (item.BusinessAddress != null)
				{
					// An address entry is created only when the combined address text is non-null.
					// Its parts are copied one by one, a null part stays unset, and every entry is
					// marked DOMESTIC.
					address = new Addresses();
					address.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
					address.Type = CommonTypeElement.TYPE.BUSINESS;
					if (item.BusinessAddressCity != null) address.AddrLocality = item.BusinessAddressCity;
					if (item.BusinessAddressCountry != null) address.AddrCountry = item.BusinessAddressCountry;
					if (item.BusinessAddressPostOfficeBox != null) address.AddrPobox = item.BusinessAddressPostOfficeBox;
					if (item.BusinessAddressPostalCode != null) address.AddrPostalCode = item.BusinessAddressPostalCode;
					if (item.BusinessAddressState != null) address.AddrRegion = item.BusinessAddressState;
					if (item.BusinessAddressStreet != null) address.AddrStreet = item.BusinessAddressStreet;
					phonebook_item.Address.Add(address);
				}

				// Set HomeAddress
				if (item.HomeAddress != null)
				{
					address = new Addresses();
					address.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
					address.Type = CommonTypeElement.TYPE.HOME;
					if (item.HomeAddressCity != null) address.AddrLocality = item.HomeAddressCity;
					if (item.HomeAddressCountry != null) address.AddrCountry = item.HomeAddressCountry;
					if (item.HomeAddressPostOfficeBox != null) address.AddrPobox = item.HomeAddressPostOfficeBox;
					if (item.HomeAddressPostalCode != null) address.AddrPostalCode = item.HomeAddressPostalCode;
					if (item.HomeAddressState != null) address.AddrRegion = item.HomeAddressState;
					if (item.HomeAddressStreet != null) address.AddrStreet = item.HomeAddressStreet;
					phonebook_item.Address.Add(address);
				}

				// Set OtherAddress
				if (item.OtherAddress != null)
				{
					address = new Addresses();
					address.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
					address.Type = CommonTypeElement.TYPE.OTHER;
					if (item.OtherAddressCity != null) address.AddrLocality = item.OtherAddressCity;
					if (item.OtherAddressCountry != null) address.AddrCountry = item.OtherAddressCountry;
					if (item.OtherAddressPostOfficeBox != null) address.AddrPobox = item.OtherAddressPostOfficeBox;
					if (item.OtherAddressPostalCode != null) address.AddrPostalCode = item.OtherAddressPostalCode;
					if (item.OtherAddressState != null) address.AddrRegion = item.OtherAddressState;
					if (item.OtherAddressStreet != null) address.AddrStreet = item.OtherAddressStreet;
					phonebook_item.Address.Add(address);
				}

				// Set IM Address
				if (item.IMAddress != null)
				{
					normal = new NormalData();
					// The IM address is stored as a CUSTOM messenger entry whose label wraps the
					// localized Res.MNU_Etc text in "custom(...)".
					normal.Type = CommonTypeElement.TYPE.CUSTOM;

					normal.TypeString = "custom(" + Res.MNU_Etc + ")";
					normal.Value = item.IMAddress;
					phonebook_item.Messenger.Add(normal);
				}

				// Set Anniversary
				if (item.Anniversary.Year < 4501)
				{
					// A date whose year is 4501 or later is not copied. For example, 1990-05-10 is
					// copied with type 0, while 4501-01-01 leaves Anniversary unset.
					phonebook_item.Anniversary = item.Anniversary;
					phonebook_item.AnniversaryType = 0;
				}

				// Set Birthday
				if (item.Birthday.Year < 4501)
				{
					// Uses the same year cutoff as Anniversary: a Birthday with a year below 4501
					// is copied and BirthdayType is set to 0.
					phonebook_item.Birthday = item.Birthday;
					phonebook_item.BirthdayType = 0;
				}

				// Set Manager
				if (item.ManagerName != null)
				{
					phonebook_item.Manager = item.ManagerName;
				}

				// Set Spouse
				if (item.Spouse != null)
				{
					phonebook_item.Spouse = item.Spouse;
				}

				// Set Assistant Name
				if (item.AssistantName != null)
				{
					phonebook_item.AssistantName = item.AssistantName;
				}

				// Set Assistant Tel Num
				if (item.AssistantTelephoneNumber != null)
				{
					// A single assistant number is copied as a plain string into AsisstantNumber
					// rather than added to TelNum, so it gets no shortcut lookup.
					phonebook_item.AsisstantNumber = item.AssistantTelephoneNumber;
				}

				// Set Children
				if (item.Children != null)
				{
					phonebook_item.Children = item.Children;
                }

				// Set Office Location
				if (item.OfficeLocation != null)
				{
					phonebook_item.OfficeLocation = item.OfficeLocation;
				}

				// Set Customer ID
				if (item.CustomerID != null)
				{
					phonebook_item.CustomerID = item.CustomerID;
				}
				
				// Set Email1
				if (item.Email1Address != null)
				{
					// All three email slots are typed HOME, so the device side cannot tell them
					// apart by type, only by their order in Email.
					normal = new NormalData();
					normal.Value = item.Email1Address;
					normal.Type = CommonTypeElement.TYPE.HOME;
					phonebook_item.Email.Add(normal);
				}

				// Set Email2
				if (item.Email2Address != null)
				{
					normal = new NormalData();
					normal.Value = item.Email2Address;
					normal.Type = CommonTypeElement.TYPE.HOME;
					phonebook_item.Email.Add(normal);
				}

				// Set Email3
				if (item.Email3Address != null)
				{
					normal = new NormalData();
					normal.Value = item.Email3Address;
					normal.Type = CommonTypeElement.TYPE.HOME;
					phonebook_item.Email.Add(normal);
				}

				// Set Goverment ID
				if (item.GovernmentIDNumber != null)
				{
					phonebook_item.GovermentID = item.GovernmentIDNumber;
				}

				// Set Hobby
				if (item.Hobby != null)
				{
					phonebook_item.Hobby = item.Hobby;
				}

				// Set Title
				if (item.Title != null)
				{
					phonebook_item.TitleName = item.Title;
				}

				// Set Suffix
				if (item.Suffix != null)
				{
					phonebook_item.SuffixName = item.Suffix;
				}

				if (item.CompanyName != null || item.JobTitle != null || item.Department != null)
				{
					// One organization is added when at least one of company, job title or
					// department is present. The other two are copied even if null, so
					// Organization can hold null members.
					Organization organization = new Organization();
					organization.Name = item.CompanyName;
					organization.Type = CommonTypeElement.TYPE.BUSINESS;
					organization.Position = item.JobTitle;
					organization.Department = item.Department;
					phonebook_item.CompanyList.Add(organization);
				}

				// Set Memo
				string memo = null;
				// If reading Body throws, memo stays null and the conversion carries on without a
				// memo instead of failing the whole contact.
				try
				{
					memo = item.Body;
				}
				catch
				{
				}
				if (memo != null)
				{
					phonebook_item.Memo = memo;
				}

				// Set Last Modification Time - from origin pim.
				phonebook_item.LastModificationTime = item.LastModificationTime;
				
				// The returned value replaces phonebook_item, so the caller gets whatever the
				// profile's conversion produces, not necessarily the same object.
				phonebook_item = _pbProfile.ConvertValidTargetItem(phonebook_item);

				SetLastProcessMethodInfo("End : GetPhonebookItem_RC");

				return phonebook_item;
			}
			catch (System.Exception e)
			{
				// Logs the full exception text under the Outlook contact sync type. Returning null
				// means callers must be ready for a missing item.
				DebugPrint(String.Format("Exception in GetPhonebookItem_RC : {0}", e.ToString()), SYNC_TYPE.Outlook_Contact);
				return null;
			}
        }
        #endregion

    }
}
