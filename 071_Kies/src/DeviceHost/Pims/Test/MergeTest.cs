/*
 * Tests how a phonebook item is converted to fit a device profile. Each profile test builds an
 * IDeviceProfile from an inline SDP XML string, wraps it in a PhonebookProfile, fills a
 * PhonebookItem, runs ConvertValidTargetItem on it and then checks that same item's fields with
 * Predicate.Ensure. The two phone-number tests first call the static InitTypeDictionary methods
 * with the profile's GUI template, so that setup has to run before conversion. One test calls
 * PhonebookItemHelper.ComposeDisplayNameFromName directly, with no profile. Every test method
 * returns true once its checks have run.
 */
using System;
using Predicate = DeviceHost.Pims.Test.Predicates;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Drawing;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using System.Resources;
using Kies.Locale;
using System.Windows;
using System.Windows.Controls;
using Kies.UI;
using System.Windows.Threading;
using System.IO;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Microsoft.Win32;

namespace DeviceHost.Pims.Test
{
    /// <summary>
    /// Each test method is marked with TestMethod and takes an object param, which none of them
    /// reads.
    /// </summary>
    public class MergeTest : PimsTestBase
    {
        /// <summary>
        /// Checks which phone-number types the converter keeps or replaces for a TOUCHWIZ-template
        /// profile. The assertions look up entries by index, so they rely on conversion keeping the
        /// count and order of TelNum.
        /// </summary>
        [TestMethod(Description = "test for type merge to bada20.")]
        public bool Test_ValidatelTelNumbers_bada20(object param)
        {
            // The TEL_TYPE elements that take effect are Mobile, Landline.Private,
            // Landline.Business, Fax.Private, Fax.Business, CarPhone and Etc. The Video, DTMF,
            // Pager, Internet and PushToTalk elements sit inside an XML comment, so a parser skips
            // them. The TelNumber groups for Internet and PTT are still declared.
            IDeviceProfile profile = PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""1.1"">

  <Phonebook>

    <LastModifiedTime value=""TRUE"" />
    <MaxItemCount value=""65535"" />
    <GUITemplate value=""TOUCHWIZ""/>
    <DialChar value=""+Pp*#""/>
    
    <PhotoSize>
      <Width value=""100""/>
      <Height value=""100""/>
    </PhotoSize>
    
    <Enums>
      <Enum name=""TEL_TYPE"">
        <Element type=""Default"" name=""Mobile""/>

<!--
        <Element type=""Default"" name=""Mobile.Private""/>
        <Element type=""Default"" name=""Mobile.Business""/>
        <Element type=""Default"" name=""Landline"" hidden=""true""/>
		<Element type=""Default"" name=""Video""/>       
		<Element type=""Default"" name=""Video.Private""/>
        <Element type=""Default"" name=""Video.Business""/>
		<Element type=""Default"" name=""Fax""/>
		<Element type=""Default"" name=""Pager""/>
        <Element type=""Default"" name=""DTMF""/>
        <Element type=""Internet"" name=""InternetPhone""/>
        <Element type=""Internet"" name=""InternetPhone.Private""/>
        <Element type=""Internet"" name=""InternetPhone.Business""/>
        <Element type=""PTT"" name=""PushToTalk""/>
-->
        
        <Element type=""Default"" name=""Landline.Private""/>
        <Element type=""Default"" name=""Landline.Business""/>
        <Element type=""Default"" name=""Fax.Private""/>
        <Element type=""Default"" name=""Fax.Business""/>
        <Element type=""Default"" name=""CarPhone""/>
        <Element type=""Default"" name=""Etc""/>
      </Enum>

      <Enum name=""MESSENGER_TYPE"" >
        <Element name=""WindowsLive""/>
        <Element name=""Yahoo""/>
        <Element name=""GoogleTalk""/>
        <Element name=""Skype"" />        
        <Element name=""Jabber""/>
        <Element name=""QQ""/>
      </Enum>

      <Enum name=""GENERAL_TYPE"">
        <Element name=""default""/>
        <Element name=""private""/>
        <Element name=""business""/>
      </Enum>
      
      <Enum name=""ADDRESS_TYPE"">
        <Element name=""default""/>
        <Element name=""private""/>
        <Element name=""business""/>
      </Enum>
      
    </Enums>

    <DataField>
      <Photo>
        <PhotoType Type =""Image""/>
      </Photo>

      <Names>
        <FirstName 	  type=""String"" CharSet=""utf-8"" MaxLength=""50"" />
        <LastName 	  type=""String"" CharSet=""utf-8"" MaxLength=""50"" />        
        <MiddleName 	type=""String"" CharSet=""utf-8"" MaxLength=""50"" />        
        <TitleName 	  type=""String"" CharSet=""utf-8"" MaxLength=""10"" />
        <SuffixName 	type=""String"" CharSet=""utf-8"" MaxLength=""10"" />
      </Names>

      <TelNumbers>        
        <TelNumber Count=""5"">
          <TelType 	Type=""TEL_TYPE"" value=""Default""/>
          <TelNum 	Type=""String"" CharSet=""utf-8""	MaxLength=""50"" />
        </TelNumber>
        <TelNumber Count=""2"">
          <TelType 	Type=""TEL_TYPE"" value=""Internet""/>
          <TelNum 	Type=""String"" CharSet=""utf-8""	MaxLength=""50"" />
        </TelNumber>
        <TelNumber Count=""1"">
          <TelType 	Type=""TEL_TYPE"" value=""PTT""/>
          <TelNum 	Type=""String"" CharSet=""utf-8""	MaxLength=""50"" />
        </TelNumber>
      </TelNumbers>

      <Emails>
        <Email Count=""4"">
          <EmailType Type=""GENERAL_TYPE""/>
          <EmailAddr Type=""String"" CharSet=""utf-8"" MaxLength=""100"" />
        </Email>
      </Emails>

      <MessengerIDs>
        <MessengerID count =""3"">
          <MessengerType Type =""MESSENGER_TYPE""/>
          <MessengerAddr Type =""String"" CharSet=""utf-8"" MaxLength=""50"" />
        </MessengerID>
      </MessengerIDs>

      <Urls>
        <Url count=""2"">
          <UrlType Type =""GENERAL_TYPE""/>
          <UrlAddr type=""String"" charset=""utf-8"" maxLength=""50"" />
        </Url>
      </Urls>

      <Notes>
        <Note count=""1"">
          <Content type=""String"" charset=""utf-8"" maxLength=""100"" />
        </Note>
      </Notes>
      
      <Birthday	Type=""DateTime"" />
      <Anniversary	Type=""DateTime"" />

      <Organizations>
        <Organization count=""1"">
          <Department	type=""String"" charset=""utf-8"" maxLength=""50"" />
          <Position   type=""String"" charset=""utf-8"" maxLength=""50"" />
          <Company    type=""String"" charset=""utf-8"" maxLength=""50"" />
        </Organization>
      </Organizations>

      <Addresses>
        <Address count=""2"">
          <AddrType 				type=""ADDRESS_TYPE""/>
          <Neighborhood 		type=""String"" charset=""utf-8"" maxLength=""50"" />
          <PObox		        type=""String"" charset=""utf-8"" maxLength=""20"" />
          <Street		        type=""String"" charset=""utf-8"" maxLength=""50"" />
          <PostalCode	      type=""String"" charset=""utf-8"" maxLength=""20"" />
          <City		          type=""String"" charset=""utf-8"" maxLength=""50"" />
          <state		        type=""String"" charset=""utf-8"" maxLength=""50"" />
          <country	        type=""String"" charset=""utf-8"" maxLength=""20"" />
        </Address>
      </Addresses>
<!--
      <Assistant>
        <Name 		  type=""String"" charset=""utf-8"" maxLength=""50"" />
        <TelNumber  type=""String"" charset=""utf-8"" maxLength=""50"" />
      </Assistant>

      <Family>
        <Spouse   type=""String"" charset=""utf-8"" maxLength=""50"" />
        <Children type=""String"" charset=""utf-8"" maxLength=""50"" />
      </Family>
-->
      <Nicknames>
        <Nickname count=""1"">
          <Name type=""String"" charset=""utf-8"" maxLength=""50"" />
        </Nickname>
      </Nicknames>
    </DataField>
  </Phonebook>

  <PhonebookGroup>
    <MaxItemCount value=""31"" />
    <DataField>
      <Name Type=""String"" Charset=""utf-8"" MaxLength=""20""/>
      <RingTone>
        <Index	Type=""Number""/>
        <Path	Type=""String""	Charset=""utf-8""	MaxLength=""255""/>
      </RingTone>
    </DataField>
  </PhonebookGroup>
</SDP>");
            // Conversion runs through this wrapper rather than the raw IDeviceProfile, and its
            // GuiTemplate feeds the dictionary setup below.
            PhonebookProfile pbProfile = new PhonebookProfile(profile);
            PhonebookItem item = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
            };
            // Both calls are static and take the template from this profile, so they set state
            // that every later conversion shares. The Android test calls them again with its own
            // template before it converts anything.
            TelNumbers.InitTypeDictionary(pbProfile.GuiTemplate);
            CommonTypeElement.InitTypeDictionary(pbProfile.GuiTemplate);
            // Each value repeats a single digit, so an entry that ends up in the wrong slot is
            // easy to spot. Every one of the five types starts out different from the type its
            // check below expects.
            TelNumbers t0 = new TelNumbers() { Value = "11111111111", Type = TelNumbers.TEL_TYPE.CUSTOM };
            TelNumbers t1 = new TelNumbers() { Value = "22222222222", Type = TelNumbers.TEL_TYPE.DTMF };
            TelNumbers t2 = new TelNumbers() { Value = "33333333333", Type = TelNumbers.TEL_TYPE.PTT };
            TelNumbers t3 = new TelNumbers() { Value = "44444444444", Type = TelNumbers.TEL_TYPE.VIDEO_CALL };
            TelNumbers t4 = new TelNumbers() { Value = "55555555555", Type = TelNumbers.TEL_TYPE.VIDEO_CALL_PRIVATE };
            // The order of these Add calls fixes indices 0 to 4, which the checks below read.
            item.TelNum.Add(t0);
            item.TelNum.Add(t1);
            item.TelNum.Add(t2);
            item.TelNum.Add(t3);
            item.TelNum.Add(t4);

            // No new item is returned or captured, so the checks read the same item and expect the
            // conversion to have changed it in place.
            pbProfile.ConvertValidTargetItem(item);

            // Expected result: CUSTOM becomes MOBILE, DTMF becomes LANDLINE_FAX, PTT becomes
            // MOBILE, VIDEO_CALL becomes LANDLINE_FAX and VIDEO_CALL_PRIVATE becomes MOBILE.
            Predicate.Ensure(this, x => item.TelNum[0].Type == TelNumbers.TEL_TYPE.MOBILE);
            Predicate.Ensure(this, x => item.TelNum[1].Type == TelNumbers.TEL_TYPE.LANDLINE_FAX);
            Predicate.Ensure(this, x => item.TelNum[2].Type == TelNumbers.TEL_TYPE.MOBILE);
            Predicate.Ensure(this, x => item.TelNum[3].Type == TelNumbers.TEL_TYPE.LANDLINE_FAX);
            Predicate.Ensure(this, x => item.TelNum[4].Type == TelNumbers.TEL_TYPE.MOBILE);
            return true;
        }

        /// <summary>
        /// Same check as the bada20 test, but for an ANDROID-template profile whose TEL_TYPE list
        /// is longer. It mixes types that the checks expect to keep with types they expect to be
        /// replaced.
        /// </summary>
        [TestMethod(Description = "test for type merge to adnroid(i9100)")]
        public bool Test_ValidatelTelNumbers_android_i9100(object param)
        {
            // Here TEL_TYPE lists Mobile, Landline.Private, Landline.Business, Fax.Business,
            // Fax.Private, Pager, Etc, Custom, Callback and InternetPhone. It allows up to ten
            // Default numbers and one Internet number, so all nine test entries fit under the
            // count.
            IDeviceProfile profile = PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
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
            // The item carries only names and phone numbers, so the checks cover phone-number
            // types alone.
            PhonebookProfile pbProfile = new PhonebookProfile(profile);
            PhonebookItem item = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
            };
            // This resets the shared static dictionaries to the ANDROID template. Without it, the
            // TOUCHWIZ setup from the other test could still be in effect, depending on run order.
            TelNumbers.InitTypeDictionary(pbProfile.GuiTemplate);
            CommonTypeElement.InitTypeDictionary(pbProfile.GuiTemplate);
            // The nine values are the slot index times 111, so "000" is slot 0 and "888" is slot
            // 8. That makes it easy to match a value to the check that reads it.
            item.TelNum.Add(new TelNumbers() { Value = "000", Type = TelNumbers.TEL_TYPE.CUSTOM });
            item.TelNum.Add(new TelNumbers() { Value = "111", Type = TelNumbers.TEL_TYPE.DTMF });
            item.TelNum.Add(new TelNumbers() { Value = "222", Type = TelNumbers.TEL_TYPE.PAGER });
            item.TelNum.Add(new TelNumbers() { Value = "333", Type = TelNumbers.TEL_TYPE.MOBILE });
            item.TelNum.Add(new TelNumbers() { Value = "444", Type = TelNumbers.TEL_TYPE.LANDLINE_FAX });
            item.TelNum.Add(new TelNumbers() { Value = "555", Type = TelNumbers.TEL_TYPE.LANDLINE });
            item.TelNum.Add(new TelNumbers() { Value = "666", Type = TelNumbers.TEL_TYPE.PTT });
            item.TelNum.Add(new TelNumbers() { Value = "777", Type = TelNumbers.TEL_TYPE.VIDEO_CALL });
            item.TelNum.Add(new TelNumbers() { Value = "888", Type = TelNumbers.TEL_TYPE.VIDEO_CALL_PRIVATE });
            // As in the bada20 test, the type dictionaries were initialised above from this
            // profile's GUI template, so the mapping for ANDROID is in effect.
            pbProfile.ConvertValidTargetItem(item);
            {
                // Each lambda captures the same variable i and increments it on every evaluation.
                // The checks line up with slots 0 to 8 only if Ensure runs each predicate exactly
                // once, in call order. For example, the third check reads TelNum[2], the PAGER
                // entry "222".
                int i = 0;
                // CUSTOM is expected to become MOBILE even though this profile's enum lists a
                // Custom element.
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.MOBILE);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.LANDLINE_FAX);
                // PAGER, MOBILE and LANDLINE_FAX are expected to stay as they are. LANDLINE, in
                // slot 5, is expected to become MOBILE.
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.PAGER);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.MOBILE);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.LANDLINE_FAX);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.MOBILE);
                // PTT and VIDEO_CALL_PRIVATE are expected to become MOBILE, and VIDEO_CALL to
                // become LANDLINE_FAX, the same as under the TOUCHWIZ profile.
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.MOBILE);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.LANDLINE_FAX);
                Predicate.Ensure(this, x => item.TelNum[i++].Type == TelNumbers.TEL_TYPE.MOBILE);
            }
            return true;
        }

        /// <summary>
        /// No profile or dictionary setup is involved. The three items differ only in script, so
        /// the checks show how name order and spacing depend on the characters used.
        /// </summary>
        [TestMethod(Description = "test ValidateNameFields for SIM(korean name)")]
        public bool Test_ComposeDisplayNameFromName(object param)
        {
            PhonebookItem item = new PhonebookItem()
            {
                FirstName = "James",
                LastName = "Bond",
            };

            PhonebookItem item_kr = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
            };

            PhonebookItem item_ch = new PhonebookItem()
            {
                FirstName = "吉東",
                LastName = "洪",
            };

            // Latin names are expected with the first name before the last, joined by one space:
            // "James" + " " + "Bond".
            Predicate.Ensure(this, x => PhonebookItemHelper.ComposeDisplayNameFromName(item) == "James Bond");
            // Korean names are expected with the last name first and no space: "홍" + "길동" gives
            // "홍길동".
            Predicate.Ensure(this, x => PhonebookItemHelper.ComposeDisplayNameFromName(item_kr) == "홍길동");
            // Han-character names are expected to follow the Korean pattern, last name first with
            // no separator: "洪" + "吉東".
            Predicate.Ensure(this, x => PhonebookItemHelper.ComposeDisplayNameFromName(item_ch) == "洪吉東");

            return true;
        }


        /// <summary>
        /// Checks that converting for a SIM-template profile fills DisplayName from the item's
        /// first and last names when they are Korean.
        /// </summary>
        [TestMethod(Description = "test ValidateNameFields for SIM(korean name)")]
        public bool Test_ValidateNameFields_SIM_kr(object param)
        {
            // The Names section declares only ReadingFirstName and DisplayName, with DisplayName
            // capped at MaxLength 14. There is no FirstName or LastName field, yet the check still
            // expects a display name built from those two values.
            IDeviceProfile profile = PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""0.9"">
  <Phonebook>
    <GUITemplate value=""SIM""/>
    <DialChar value=""pPwW+*#""/>
    <MaxItemCount value=""100"" />
    <FDN value=""@FDN"" />
   <Enums>
          <Enum value=""TEL_TYPE"" >
                <Element name=""Mobile.Private""/>
            </Enum>
    </Enums>
    <DataField>
      <Names>
        <ReadingFirstName Type=""String"" CharSet=""gsm7"" MaxLength=""40"" />
        <DisplayName Type=""String"" CharSet=""gsm7"" MaxLength=""14"" />
      </Names>
      <TelNumbers>
        <TelNumber Count=""3"">
          <TelType Type=""TEL_TYPE"" Value=""1""/>
          <TelNum Type=""String"" CharSet=""gsm7"" MaxLength=""40"" />
        </TelNumber>
      </TelNumbers>
        <TelNumber2 Count=""40""/>
        <TelNumber3 Count=""0""/>
      <Emails>
        <Email Count=""40""><EmailType Type=""GENERAL_TYPE"" Value=""1""/><EmailAddr Type=""String"" CharSet=""gsm7"" MaxLength=""40"" /></Email>
      </Emails>
    </DataField>
  </Phonebook>
</SDP>");
            // This test does not call InitTypeDictionary. The item has no phone numbers, so only
            // name handling affects the result.
            PhonebookProfile pbProfile = new PhonebookProfile(profile);
            PhonebookItem item = new PhonebookItem()
            {
                FirstName = "길동",
                LastName = "홍",
            };

            // The item starts with no DisplayName. The check expects conversion to set one on the
            // same item.
            pbProfile.ConvertValidTargetItem(item);
            // Expected: the same last-then-first order as ComposeDisplayNameFromName gives. "홍길동"
            // is 3 characters, well under the MaxLength of 14.
            Predicate.Ensure(this, x => item.DisplayName == "홍길동");

            return true;
        }

        /// <summary>
        /// Same SIM conversion as the Korean test, but with Latin names, to check the spaced
        /// first-then-last order.
        /// </summary>
        [TestMethod(Description = "test ValidateNameFields for SIM")]
        public bool Test_ValidateNameFields_SIM(object param)
        {
            // The profile string is the same as in the Korean SIM test, so any difference in
            // outcome comes only from the item's names.
            IDeviceProfile profile = PimsProfile.CreateDeviceProfileFromString(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""0.9"">
  <Phonebook>
    <GUITemplate value=""SIM""/>
    <DialChar value=""pPwW+*#""/>
    <MaxItemCount value=""100"" />
    <FDN value=""@FDN"" />
   <Enums>
          <Enum value=""TEL_TYPE"" >
                <Element name=""Mobile.Private""/>
            </Enum>
    </Enums>
    <DataField>
      <Names>
        <ReadingFirstName Type=""String"" CharSet=""gsm7"" MaxLength=""40"" />
        <DisplayName Type=""String"" CharSet=""gsm7"" MaxLength=""14"" />
      </Names>
      <TelNumbers>
        <TelNumber Count=""3"">
          <TelType Type=""TEL_TYPE"" Value=""1""/>
          <TelNum Type=""String"" CharSet=""gsm7"" MaxLength=""40"" />
        </TelNumber>
      </TelNumbers>
        <TelNumber2 Count=""40""/>
        <TelNumber3 Count=""0""/>
      <Emails>
        <Email Count=""40""><EmailType Type=""GENERAL_TYPE"" Value=""1""/><EmailAddr Type=""String"" CharSet=""gsm7"" MaxLength=""40"" /></Email>
      </Emails>
    </DataField>
  </Phonebook>
</SDP>");
            PhonebookProfile pbProfile = new PhonebookProfile(profile);
            PhonebookItem item = new PhonebookItem()
            {
                FirstName = "James",
                LastName = "Bond",
            };
            // As in the Korean case, conversion works on the item in place and nothing is
            // returned.
            pbProfile.ConvertValidTargetItem(item);

            // "James Bond" is 10 characters, under the DisplayName MaxLength of 14. It matches
            // what ComposeDisplayNameFromName is expected to give for the same names.
            Predicate.Ensure(this, x => item.DisplayName == "James Bond");

            return true;
        }
    }
}
