/*
 * Exercises phonebook helpers from the device data service: finding the local account in a
 * SyncAccountInfos list, clearing telephone shortcut numbers that clash with other contacts
 * through PhonebookItem.WeedOutShortcutData, and copying a TelNumbers list with CloneList. Each
 * test builds its fixtures inline, reports every expectation through a predicate passed to Ensure
 * from PimsTestBase, and returns true. The two WeedOutShortcutData tests first load the same
 * device profile from XML through PimsProfile.CreateDeviceProfileFromString. They then build three
 * contacts with the same name and numbers that differ only in their shortcut values. A last method
 * escapes regex metacharacters in a sample string.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

using Kies.Common.MainUI;
using DeviceHost;

using SysDebug = System.Diagnostics.Debug;

namespace DeviceHost.Pims.Test
{
    /// <summary>
    /// Test methods are marked with TestMethod and a Description; each takes an object parameter
    /// that its body never reads and returns bool.
    /// </summary>
    public class PhonebookItemTest : PimsTestBase
    {
        /// <summary>
        /// Checks that GetLocalAccount picks out the account created with
        /// SyncAccountInfo.PHONE_CONTACT_STRING from a list that also holds three named accounts.
        /// </summary>
        [TestMethod(Description = "SyncAccountInfos.GetLocalAccount")]
        public bool Test_SyncAccountInfos_GetLocalAccount(object param)
        {
            // Kept in a variable so the lookup result can be compared against this exact instance.
            // It is added last, with id 3, so returning the first entry of the list would not
            // satisfy the check.
            SyncAccountInfo localAcccount = new SyncAccountInfo(3, SyncAccountInfo.PHONE_CONTACT_STRING);
            SyncAccountInfos accounts = new SyncAccountInfos()
            {
                new SyncAccountInfo(0, "testaccount1"),
                new SyncAccountInfo(1, "testaccount2"),
                new SyncAccountInfo(2, "testaccount3"),
                localAcccount
            };

            // The check uses ==, so it passes when the returned account equals the instance added
            // above under SyncAccountInfo's equality.
            this.Ensure((x) => accounts.GetLocalAccount() == localAcccount);

            // Always true; the outcome of the check is recorded through Ensure, not through the
            // return value.
            return true;
        }

        /// <summary>
        /// Checks that WeedOutShortcutData clears each shortcut of dst that another item in the
        /// collection already uses, and keeps the shortcuts that no other item holds.
        /// </summary>
        [TestMethod(Description = "PhonebookItem.WeedOutShortcutData")]
        public bool Test_WeedOutShortcutData_basic(object param)
        {

            // The profile is loaded before the items are built and weeded. It describes an
            // Android-style phonebook whose telephone fields allow ten default-type numbers and
            // one internet-type number, with limits for names, e-mails, messenger IDs, addresses
            // and other fields, plus a phonebook group section.
            PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""1.1"">
  <Phonebook>
    <SyncHistory value = ""TRUE"" />
    <LastModifiedTime value=""TRUE"" />
    <MaxItemCount value=""65535"" />
    <GUITemplate value=""ANDROID""/>
    <PhotoSize accessibility=""all"" value=""138*138""/>
    <DialChar value=""*#,+,;()/N- .""/>
    <Enums>
      <Enum name=""TEL_TYPE"" >
        <Element type=""Default"" name=""Mobile"" />
        <Element type=""Default"" name=""Landline.Private"" />
        <Element type=""Default"" name=""Landline.Business"" />
        <Element type=""Default"" name=""Fax.Business"" />
        <Element type=""Default"" name=""Fax.Private"" />
        <Element type=""Default"" name=""Pager"" />
        <Element type=""Default"" name=""Etc"" />
        <Element type=""Default"" name=""Custom"" />
        <Element type=""Default"" name=""Callback"" />
        <Element type=""Internet"" name=""InternetPhone"" />
      </Enum>

      <Enum name=""GENERAL_TYPE"">
        <Element name=""Private"" />
        <Element name=""Business"" />
        <Element name=""Mobile"" />
        <Element name=""Other"" />
        <Element name=""Custom"" />
      </Enum>

      <Enum name=""ADDRESS_TYPE"" DataLength=""1"">
        <Element name=""Private"" value=""1"" />
        <Element name=""Business"" value=""2"" />
        <Element name=""Other"" value=""3"" />
        <Element name=""Custom"" value=""3"" />
      </Enum>

      <Enum name=""MESSENGER_TYPE"" >
        <Element name=""GoogleTalk"" />
        <Element name=""AIM"" />
        <Element name=""WindowsLive"" />
        <Element name=""Yahoo"" />
        <Element name=""Skype"" />
        <Element name=""QQ"" />
        <Element name=""ICQ"" />
        <Element name=""Jabber"" />
        <Element name=""Custom"" />
      </Enum>
    </Enums>

    <DataField>
      <Names>
        <FirstName 	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        <MiddleName 	type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <LastName 	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        <TitleName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <SuffixName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingFirstName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingMiddleName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingLastName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
      </Names>

      <TelNumbers>
        <TelNumber Count=""10"">
          <TelType 	Type=""TEL_TYPE"" value=""Default""/>
          <TelNum 	Type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </TelNumber>
        <TelNumber Count=""1"">
          <TelType  Type=""TEL_TYPE"" value=""Internet""/>
          <TelNum  Type=""String"" CharSet=""utf-16"" MaxLength=""2000"" />
        </TelNumber>    
      </TelNumbers>

      <Emails>
        <Email Count=""10"">
          <EmailType Type=""GENERAL_TYPE"" value=""1""/>
          <EmailAddr type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Email>
      </Emails>

      <MessengerIDs>
        <MessengerID count =""10"">
          <MessengerType Type =""MESSENGER_TYPE"" value=""1""/>
          <MessengerAddr type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </MessengerID>
      </MessengerIDs>

      <Addresses>
        <address count=""5"">
          <AddrType 	type=""ADDRESS_TYPE"" 	value=""3""/>
          <Street		type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <City		type=""String"" charset=""utf-16"" MaxLength=""2000""/>
          <state		type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <PostalCode	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <PObox	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <country	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <Neighborhood type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </address>
      </Addresses>

      <Organizations>
        <Organization count=""1"">
          <Company type=""String"" charset=""utf-16"" MaxLength=""2000""/>
          <Position type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Organization>
      </Organizations>

      <Notes>
        <Note count=""1"">
          <Content  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Note>
      </Notes>
      <Nicknames>
        <Nickname count=""1"">
          <Name  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Nickname>
      </Nicknames>
      <Urls>
        <Url count=""10"">
          <UrlAddr  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Url>
      </Urls>
      <Birthday>
        <Birthday count=""1"">
          <BirthdayDate type=""Date"" />
        </Birthday>
      </Birthday>
      <Anniversary>
        <Anniversary count=""1"">
          <AnniversaryDate type=""Date"" />
        </Anniversary>
      </Anniversary>
    </DataField>
	<MultipleAccount value=""TRUE""/>    
  </Phonebook>
  <PhonebookGroup>
	<MaxItemCount value=""65535"" />
	 <MultipleAccount value=""TRUE""/>
	<MultiGroup value=""true"">
		<MaxCount value=""65535"" />
	</MultiGroup>
	<DataField>
		<Name type=""String"" charset=""utf-16"" MaxLength=""2000"" />
	</DataField>
  </PhonebookGroup>
</SDP>");

            // dst holds shortcuts -1, 1, 2, 3 and 4 on its five numbers; -1 marks a number without
            // a shortcut, and it is also the value the checks below expect after clearing.
            PhonebookItem dst = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                   new TelNumbers{
                        // Index 0 starts without a shortcut in all three items, so it can never
                        // clash.
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = 2,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 3,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 4,
                    }
                }
            };

            // src uses shortcuts 1 and 2, at indexes 1 and 2; its last two numbers have none.
            PhonebookItem src = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                       new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = 2,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    }
                }
            };

            // other uses shortcuts 2 and 3, at indexes 2 and 3, so shortcut 2 is held by both src
            // and other.
            PhonebookItem other = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                    new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = 2,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 3,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    }
                }
            };
            // Only src and other go into the collection; dst is weeded against them and is not a
            // member of it.
            PhonebookItems items = new PhonebookItems();
            items.Add(src);
            items.Add(other);

            // Testcase #1
            // Shortcut data of "dst" used by other items will cleared.
            dst.WeedOutShortcutData(items);

            // Index 0 was -1 before the call and must stay -1.
            this.Ensure((x) => dst.TelNum[0].TelShortCut == -1);
            // Shortcut 1 is also held by src, so it is cleared.
            this.Ensure((x) => dst.TelNum[1].TelShortCut == -1);
            // Shortcut 2 is held by both src and other; a single clash would already be enough to
            // clear it.
            this.Ensure((x) => dst.TelNum[2].TelShortCut == -1);
            // Shortcut 3 is held only by other, and that is still enough to clear it.
            this.Ensure((x) => dst.TelNum[3].TelShortCut == -1);
            // No other item uses 4, so it survives. In every cleared case the clashing shortcut
            // sits at the same index in the other item, so this test does not tell matching by
            // shortcut number apart from matching by position.
            this.Ensure((x) => dst.TelNum[4].TelShortCut == 4);

            return true;
        }

        /// <summary>
        /// Checks the opposite case: when every number in the other items has shortcut -1, none of
        /// dst's shortcuts 1 to 5 are touched.
        /// </summary>
        [TestMethod(Description = "PhonebookItem.WeedOutShortcutData negative test")]
        public bool Test_WeedOutShortcutData_more(object param)
        {
            // Loads the same profile text as the basic test before the items are built.
            PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""1.1"">
  <Phonebook>
    <SyncHistory value = ""TRUE"" />
    <LastModifiedTime value=""TRUE"" />
    <MaxItemCount value=""65535"" />
    <GUITemplate value=""ANDROID""/>
    <PhotoSize accessibility=""all"" value=""138*138""/>
    <DialChar value=""*#,+,;()/N- .""/>
    <Enums>
      <Enum name=""TEL_TYPE"" >
        <Element type=""Default"" name=""Mobile"" />
        <Element type=""Default"" name=""Landline.Private"" />
        <Element type=""Default"" name=""Landline.Business"" />
        <Element type=""Default"" name=""Fax.Business"" />
        <Element type=""Default"" name=""Fax.Private"" />
        <Element type=""Default"" name=""Pager"" />
        <Element type=""Default"" name=""Etc"" />
        <Element type=""Default"" name=""Custom"" />
        <Element type=""Default"" name=""Callback"" />
        <Element type=""Internet"" name=""InternetPhone"" />
      </Enum>

      <Enum name=""GENERAL_TYPE"">
        <Element name=""Private"" />
        <Element name=""Business"" />
        <Element name=""Mobile"" />
        <Element name=""Other"" />
        <Element name=""Custom"" />
      </Enum>

      <Enum name=""ADDRESS_TYPE"" DataLength=""1"">
        <Element name=""Private"" value=""1"" />
        <Element name=""Business"" value=""2"" />
        <Element name=""Other"" value=""3"" />
        <Element name=""Custom"" value=""3"" />
      </Enum>

      <Enum name=""MESSENGER_TYPE"" >
        <Element name=""GoogleTalk"" />
        <Element name=""AIM"" />
        <Element name=""WindowsLive"" />
        <Element name=""Yahoo"" />
        <Element name=""Skype"" />
        <Element name=""QQ"" />
        <Element name=""ICQ"" />
        <Element name=""Jabber"" />
        <Element name=""Custom"" />
      </Enum>
    </Enums>

    <DataField>
      <Names>
        <FirstName 	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        <MiddleName 	type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <LastName 	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        <TitleName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <SuffixName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingFirstName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingMiddleName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
        <ReadingLastName type=""String"" charset=""utf-16"" MaxLength=""2000""  />
      </Names>

      <TelNumbers>
        <TelNumber Count=""10"">
          <TelType 	Type=""TEL_TYPE"" value=""Default""/>
          <TelNum 	Type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </TelNumber>
        <TelNumber Count=""1"">
          <TelType  Type=""TEL_TYPE"" value=""Internet""/>
          <TelNum  Type=""String"" CharSet=""utf-16"" MaxLength=""2000"" />
        </TelNumber>    
      </TelNumbers>

      <Emails>
        <Email Count=""10"">
          <EmailType Type=""GENERAL_TYPE"" value=""1""/>
          <EmailAddr type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Email>
      </Emails>

      <MessengerIDs>
        <MessengerID count =""10"">
          <MessengerType Type =""MESSENGER_TYPE"" value=""1""/>
          <MessengerAddr type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </MessengerID>
      </MessengerIDs>

      <Addresses>
        <address count=""5"">
          <AddrType 	type=""ADDRESS_TYPE"" 	value=""3""/>
          <Street		type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <City		type=""String"" charset=""utf-16"" MaxLength=""2000""/>
          <state		type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <PostalCode	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <PObox	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <country	type=""String"" charset=""utf-16"" MaxLength=""2000"" />
          <Neighborhood type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </address>
      </Addresses>

      <Organizations>
        <Organization count=""1"">
          <Company type=""String"" charset=""utf-16"" MaxLength=""2000""/>
          <Position type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Organization>
      </Organizations>

      <Notes>
        <Note count=""1"">
          <Content  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Note>
      </Notes>
      <Nicknames>
        <Nickname count=""1"">
          <Name  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Nickname>
      </Nicknames>
      <Urls>
        <Url count=""10"">
          <UrlAddr  type=""String"" charset=""utf-16"" MaxLength=""2000"" />
        </Url>
      </Urls>
      <Birthday>
        <Birthday count=""1"">
          <BirthdayDate type=""Date"" />
        </Birthday>
      </Birthday>
      <Anniversary>
        <Anniversary count=""1"">
          <AnniversaryDate type=""Date"" />
        </Anniversary>
      </Anniversary>
    </DataField>
	<MultipleAccount value=""TRUE""/>    
  </Phonebook>
  <PhonebookGroup>
	<MaxItemCount value=""65535"" />
	 <MultipleAccount value=""TRUE""/>
	<MultiGroup value=""true"">
		<MaxCount value=""65535"" />
	</MultiGroup>
	<DataField>
		<Name type=""String"" charset=""utf-16"" MaxLength=""2000"" />
	</DataField>
  </PhonebookGroup>
</SDP>");

            // dst gives every number a distinct shortcut, 1 through 5.
            PhonebookItem dst = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                   new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = 1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 2,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = 3,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 4,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = 5,
                    }
                }
            };

            // src and other carry the same values and types as dst but no shortcuts, so the
            // expected outcome also shows that equal phone numbers alone do not cause a shortcut
            // to be cleared.
            PhonebookItem src = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                   new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    }
                }
            };

            PhonebookItem other = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                   new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    }
                }
            };

            PhonebookItems items = new PhonebookItems();
            items.Add(src);
            items.Add(other);

            // Test Case #2
            // If no other item has shortcut data,
            //     the shortcut data of "dst" will be kept.
            dst.WeedOutShortcutData(items);

            // All five shortcuts are expected unchanged, since -1 in the other items never matches
            // any value from 1 to 5.
            this.Ensure((x) => dst.TelNum[0].TelShortCut == 1);
            this.Ensure((x) => dst.TelNum[1].TelShortCut == 2);
            this.Ensure((x) => dst.TelNum[2].TelShortCut == 3);
            this.Ensure((x) => dst.TelNum[3].TelShortCut == 4);
            this.Ensure((x) => dst.TelNum[4].TelShortCut == 5);

            return true;
        }

        /// <summary>
        /// Checks that CloneList copies the entries of a TelNumbers list into a given target list,
        /// in order, by comparing Value at each index.
        /// </summary>
        [TestMethod(Description = "PhonebookItem.CloneList negative test")]
        public bool Test_CloneList(object param)
        {
            // All shortcuts are -1; only Value is compared later, so the types and shortcuts here
            // do not affect the result.
            PhonebookItem dst = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
                TelNum =
                {
                    new TelNumbers{
                        Value = "000",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_MOBILE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "111",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "222",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_PRIVATE,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "333",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    },
                    new TelNumbers{
                        Value = "444",
                        Type = TelNumbers.TEL_TYPE.TEL_TYPE_PHONE_BUSINESS,
                        TelShortCut = -1,
                    }
                }
            };

            // dst.TelNum is the source and the empty list is the target.
            List<TelNumbers> dstTels = new List<TelNumbers>();
            // Called on dst, but source and target are passed explicitly; the target starts empty,
            // so afterwards its entries are expected to line up index for index with dst.TelNum.
            dst.CloneList(dst.TelNum, dstTels);

            // Shared counter captured by the lambdas below; it advances only when Ensure runs a
            // predicate, so the index pairing assumes each predicate is run exactly once and in
            // order.
            int i = 0;
            dst.TelNum.ForEach((item) =>
                {
                    // Entry i of the source is compared with entry i of the copy, for example
                    // "222" at index 2 with dstTels[2]. If the copy held fewer entries, dstTels[i]
                    // would throw ArgumentOutOfRangeException instead of failing the check.
                    this.Ensure((x) => item.Value == dstTels[i++].Value);
                });

            // Always true; the per-entry comparisons are reported through Ensure.
            return true;
        }

        /// <summary>
        /// Unlike the methods above, this one carries no TestMethod attribute. It escapes regex
        /// metacharacters in a sample file name by plain string replacement and builds a
        /// character-class pattern from the result.
        /// </summary>
        public bool Test_RegEx(object param)
        {
            // Traced through the replacements below, this input becomes ~!@#\$%\^&\*\(\)_ : only
            // $, ^, *, ( and ) are escaped, while ~, !, @, #, %, & and _ pass through unchanged.
            string file_name = @"~!@#$%^&*()_";

            // Backslashes must be doubled first; if this step ran later, it would also double the
            // backslashes the other replacements insert, turning \^ into \\^.
            file_name = file_name.Replace(@"\", @"\\");
            file_name = file_name.Replace(@"^", @"\^");
            // Brackets matter here because the pattern built below places the escaped text inside
            // a character class, where an unescaped ] would close it early.
            file_name = file_name.Replace(@"[", @"\[");
            file_name = file_name.Replace(@"]", @"\]");
            file_name = file_name.Replace(@"$", @"\$");
            file_name = file_name.Replace(@"(", @"\(");
            file_name = file_name.Replace(@")", @"\)");
            file_name = file_name.Replace(@"|", @"\|");
            file_name = file_name.Replace(@"*", @"\*");
            file_name = file_name.Replace(@"+", @"\+");
            file_name = file_name.Replace(@"?", @"\?");
            file_name = file_name.Replace(@"{", @"\{");
            file_name = file_name.Replace(@"}", @"\}");
            // Inside brackets an unescaped - between two characters forms a range; the sample
            // input has no hyphen, so this step changes nothing for it.
            file_name = file_name.Replace(@"-", @"\-");


            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"[\^[]$()|*+?{}-]");
            rx.Replace(file_name, @"\{}");

            // Puts a 0-9 range and the escaped text into one bracketed class, so the pattern
            // matches a single character that is either a digit or one of the characters of the
            // name.
            string test = "[0-9" + file_name + "]";


            // Always true; nothing in this method is reported through Ensure.
            return true;
        }
    }
}
