/*
 * Tests the phonebook detail view model. Each test parses an inline device-profile XML, builds a
 * populated view model through CreateTestItem and checks the contact item exposed as vm.Item.
 * CreateTestItem gives the tel, messenger, email and address lists three entries each, with a
 * blank or default middle entry, and also adds organizations, an office location and a manager.
 * Test_Add_WM and Test_Add call ApplyChanged and expect blank entries to be dropped, so the
 * remaining values close up to indices 0 and 1. Test_RemoveElement first deletes leading entries
 * through the view model's delete handlers, then checks indices before and after ApplyChanged.
 * Every assertion addresses entries by index, so all tests depend on the order in which
 * CreateTestItem inserts them.
 */
using System;
using System.Collections.Generic;
using DeviceHost.Pims.Test;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// Test fixture run through the PimsTestBase harness. Each method marked with TestMethod
    /// ignores its param argument, makes its checks through Predicates.Ensure and returns true.
    /// </summary>
    public class PhonebookDetailVMTest : PimsTestBase
    {
        /// <summary>
        /// Uses a WM-template profile, which numbers its TEL_TYPE elements and declares three email
        /// slots and a three-slot address block. It checks vm.Item only after ApplyChanged.
        /// </summary>
        [TestMethod(Description = "Test_Add_WM")]
        public bool Test_Add_WM(object param)
        {
            // In a verbatim string C# reads each doubled quote as one quote, so the XML passed to
            // CreateDeviceProfileFromString has normal attribute quoting. This profile has a
            // Company block instead of Organizations and declares only the TEL_TYPE and
            // ADDRESS_TYPE enums.
            Kies.Interface.Device.IDeviceProfile device_profile = Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PimsProfile.CreateDeviceProfileFromString(
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""0.9"">
  <Phonebook>

    <MaxItemCount value=""-1"" />
    <GUITemplate value=""WM"" />
    <DialChar value=""+*#W-""/>
    <PhotoSize>
      <Width value=""""/>
      <Height value=""""/>
    </PhotoSize>
    <Enums>
      <Enum value=""TEL_TYPE"" >
        <Element name=""Mobile"" value=""1"" />
        <Element name=""Landline.Business"" value=""2"" />
        <Element name=""Landline.Private"" value=""3"" />        
        <Element name=""Fax.Business"" value=""4"" />
        <Element name=""Company"" value=""5"" />       
        <Element name=""Landline.Business2"" value=""6"" />
        <Element name=""Pager"" value=""7"" />
        <Element name=""CarPhone"" value=""8"" />
        <Element name=""Fax.Private"" value=""9"" />
        <Element name=""Landline.Private2"" value=""10""/>
        <Element name=""RadioTel"" value=""11"" />         
      </Enum>

      <Enum name=""ADDRESS_TYPE"">
        <Element name=""Private"" /> 
        <Element name=""Business"" /> 
        <Element name=""Other"" /> 
      </Enum>

    </Enums>

    <DataField>

      <Names>
          <FirstName 		Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
		      <LastName     Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
          <TitleName 		Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
          <NickName 		Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
          <SuffixName		Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
      </Names>

      <Photo>
        <PhotoType Type =""Image""/>
      </Photo>

      <Company>
        <Name Type=""String"" Charset=""utf-8"" MaxLength=""255""/>
        <Department Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
        <Position Type=""string"" Charset=""utf-8"" MaxLength=""255""></Position>
	      <Address Type=""string"" Charset=""utf-8"" MaxLength=""255""></Address>
      </Company>

      <TelNumbers>

        <!-- Mobile -->
        <TelNumber Count=""11"">
          <TelType 	Type=""TEL_TYPE"" />
          <TelNum 	Type=""String"" Charset=""utf-8""	MaxLength=""255"" />
        </TelNumber>

      </TelNumbers>

      <Emails>
        <Email Count=""3"">
          <EmailAddr Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
        </Email>
      </Emails>

      <Urls>
      	<Url Count=""1"">
        	<UrlAddr Type=""string"" Charset=""utf-8"" MaxLength=""255""></UrlAddr>
        </Url> 
      </Urls>

      <Assistant>
	<Name Type=""String"" Charset=""utf-8"" maxLength=""255""/>
	<TelNumber Type=""String"" Charset=""utf-8"" maxLength=""255""/>
      </Assistant>

      <Manager Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
      <GovtID Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
      <Account Type=""String""	Charset=""utf-8""	MaxLength=""255""/>
      <CustomerID Type=""String""	Charset=""utf-8""	MaxLength=""255""/>

      <RingTone>
        <Index	Type=""Number""/>
        <Path	Type=""String""	Charset=""utf-8""	MaxLength=""255""/>
      </RingTone>


      <Address count=""3"">
            <AddrType 			type=""ADDRESS_TYPE"" 	value=""1""/>            
            <AddrCountry 		type=""String"" Charset=""utf-8"" maxLength=""20"" />
            <AddrRegion 		type=""String"" Charset=""utf-8"" maxLength=""50"" />
            <AddrLocality 		type=""String"" Charset=""utf-8"" maxLength=""50"" />
            <AddrStreet 		type=""String"" Charset=""utf-8"" maxLength=""50"" />
            <AddrPostalCode 	type=""String"" Charset=""utf-8"" maxLength=""20"" />
      </Address>
      <MessengerID count=""3"">	
           <MessengerAddr type=""String"" charset=""utf-8"" MaxLength=""255"" /> 
      </MessengerID>      
	
      <Family>
        <Spouse Type=""String"" Charset=""utf-8"" MaxLength=""255""/>
        <Children Type=""String"" Charset=""utf-8"" MaxLength=""255""/>
      </Family>

      <Birthday Type=""DateTime"" />
      <Anniversary Type=""DateTime"" />
	
      <Memo Type=""String"" Charset=""utf-8"" MaxLength=""10000""/>
    </DataField>

  </Phonebook>

  
  <PhonebookGroup>

    <MaxItemCount value=""-1"" />
    <MultiGroup value=""true"">
        <MaxCount value = ""-1"" />
    </MultiGroup>

    <DataField>

      <Name Type=""String"" Charset=""utf-8"" MaxLength=""255""/>

      <Photo>
        <Index Type=""Number""/>
        <Path Type=""String"" Charset=""utf-8"" MaxLength=""255"" />
      </Photo>

      <RingTone>
        <Index	Type=""Number""/>
        <Path	Type=""String""	Charset=""utf-8""	MaxLength=""255""/>
      </RingTone>

    </DataField>

  </PhonebookGroup>
  
</SDP>");

            // Builds the view model with three tel, messenger, email and address entries, the
            // second of each blank or default, and does not apply them yet.
            var vm = CreateTestItem(device_profile);

            // Every check below reads vm.Item after this call and expects the blank second entry
            // of each list to be gone, so the entry added third is read at index 1.
            vm.ApplyChanged();

            // Phone Number List (empty telnum item는 데이터에 추가되지 않는다)
            Predicates.Ensure(this, x => vm.Item.TelNum[0].Value == "1111");
            // Index 1 holds 3333, the number entered third, because the empty number between them
            // is expected to be absent.
            Predicates.Ensure(this, x => vm.Item.TelNum[1].Value == "3333");

            // Email List
            Predicates.Ensure(this, x => vm.Item.Email[0].Value == "1111@email.com");
            Predicates.Ensure(this, x => vm.Item.Email[1].Value == "3333@email.com");

            // Messenger List
            Predicates.Ensure(this, x => vm.Item.Messenger[0].Value == "1111@message.com");
            // Messenger entries are expected to collapse the same way, even though this profile
            // declares no messenger type enum. The type value set on them is not checked.
            Predicates.Ensure(this, x => vm.Item.Messenger[1].Value == "3333@message.com");

            // Address List
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrCountry == "AddrCountry");
            // Only country, street and region are set on the addresses, so only those three fields
            // are compared.
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrStreet == "AddrStreet");
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrRegion == "AddrRegion");
            // The second address was built with no initializer at all; the test expects it to be
            // dropped, leaving the third address at index 1.
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrCountry == "AddrCountry3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrStreet == "AddrStreet3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrRegion == "AddrRegion3");

            // Organization List
            Predicates.Ensure(this, x => vm.Item.OfficeLocation == "OfficeLocation");
            // The three organization entries are not asserted here. Only the two single-valued
            // fields set at the end of CreateTestItem are read back.
            Predicates.Ensure(this, x => vm.Item.Manager == "Manager");

            // The checks are made by the Ensure calls above, not by this return value.
            return true;
        }

        /// <summary>
        /// Builds a PhonebookDetailViewModel for the given profile and fills its edit lists in a
        /// fixed order that the index-based assertions in every test depend on. Each list receives
        /// a filled entry, a blank entry and a second filled entry whose values end in 3, so a test
        /// can see whether blanks are kept or removed at a given index. It does not call
        /// ApplyChanged; each test decides when that happens.
        /// </summary>
        static Kies.Plugin.Phonebook.PhonebookDetailViewModel CreateTestItem(Kies.Interface.Device.IDeviceProfile deviceProfile)
        {
            // The PhonebookProfile wraps the parsed device profile and is the first constructor
            // argument, so the profile chosen by each test reaches the view model here.
            var data = new Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile(deviceProfile);

            // Passed by ref to the constructor, so the constructor may replace this instance; the
            // variable is not read again afterwards.
            var SIMCurrentData = new Kies.Plugin.Phonebook.SIMCurrentDataCountCheck();
            // New undo manager, shortcut set and item on every call, so no state carries over from
            // one test to the next.
            var undoManager = new Kies.MVVM.UndoManager<object>();
            var shortcutItems = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.ShortcutItems();
            // Starts from an empty PhonebookItem, so the values the tests later see through
            // vm.Item are expected to come only from the entries added below.
            var items = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem();
            // The group list view model is a new empty instance, and the final constructor
            // argument is null.
            var vm = new Kies.Plugin.Phonebook.PhonebookDetailViewModel(data, items, new Kies.Plugin.Phonebook.PhonebookGroupListViewModel(), shortcutItems, undoManager, ref SIMCurrentData, null);

            // The first name is set but no test reads it back.
            vm.FirstName = "gil dong";

            // 전화번호 집어넣기
            vm.TelItemList.Add(new Kies.Plugin.Phonebook.TelItemVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers(), null, 10, null, false) { TelContent = "1111", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 1 } });
            // Second number with empty TelContent. Test_Add expects it in vm.Item.TelNum[1] as an
            // empty string before ApplyChanged, and every test expects it removed afterwards.
            vm.TelItemList.Add(new Kies.Plugin.Phonebook.TelItemVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers(), null, 10, null, false) { TelContent = "", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 1 } });
            // 3333 is the number every test expects to survive, at index 2, 1 or 0, depending on
            // what still precedes it.
            vm.TelItemList.Add(new Kies.Plugin.Phonebook.TelItemVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers(), null, 10, null, false) { TelContent = "3333", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 1 } });

            // 메신저 집어넣기
            vm.MessengerItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "1111@message.com", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            // Blank messenger entry, expected to be dropped once ApplyChanged runs.
            vm.MessengerItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            // Only Text is compared by the tests; the Type value on messenger entries is not
            // checked.
            vm.MessengerItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "3333@message.com", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });

            // 이메일 집어넣기
            vm.EmailItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "1111@email.com", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            vm.EmailItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            vm.EmailItemList.Add(new Kies.Plugin.Phonebook.NormalEntryVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData(), null, null) { Text = "3333@email.com", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });

            // Only country, street and region are filled; the other address fields keep whatever
            // the AddressVM constructor gives them.
            vm.AddressItemList.Add(new Kies.Plugin.Phonebook.AddressVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses(), null, null) { AddrCountry = "AddrCountry", AddrStreet = "AddrStreet", AddrRegion = "AddrRegion", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            // Address with no initializer, not even a Type; it is the blank entry of the address
            // list.
            vm.AddressItemList.Add(new Kies.Plugin.Phonebook.AddressVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses(), null, null));
            // Third address, with values suffixed 3, expected at index 1 after the blank one is
            // dropped.
            vm.AddressItemList.Add(new Kies.Plugin.Phonebook.AddressVM(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses(), null, null) { AddrCountry = "AddrCountry3", AddrStreet = "AddrStreet3", AddrRegion = "AddrRegion3", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            
            // The Android profiles in this class declare an Organization count of 1; no test
            // checks how these three entries end up in the item.
            vm.OrganizationItemList.Add(new Kies.Plugin.Phonebook.OrganizationVM(null, new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Organization(), null, null) { Department = "Department", Position = "Position", Name = "Name", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            vm.OrganizationItemList.Add(new Kies.Plugin.Phonebook.OrganizationVM(null, new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Organization(), null, null) { Department = "Department2", Position = "Position2", Name = "Name2", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            vm.OrganizationItemList.Add(new Kies.Plugin.Phonebook.OrganizationVM(null, new Kies.Common.DeviceServiceLib.DeviceDataService.Data.Organization(), null, null) { Department = "Department3", Position = "Position3", Name = "Name3", Type = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.pbComboItem() { ItemValue = 6 } });
            // OfficeLocation and Manager are set directly on the view model; Test_Add_WM expects
            // both in vm.Item after ApplyChanged.
            vm.OfficeLocation = "OfficeLocation";
            vm.Manager = "Manager";

            // Returned with all edits pending, so each caller chooses whether to inspect the item
            // before ApplyChanged, after it, or both.
            return vm;
        }

        /// <summary>
        /// Uses an Android-template profile. Unlike Test_Add_WM it checks vm.Item both before and
        /// after ApplyChanged, expecting blanks to be present until that call.
        /// </summary>
        [TestMethod(Description = "Test_Add")]
        public bool Test_Add(object param)
        {
            // This profile allows 10 default-type numbers plus 1 internet number, 10 emails, 10
            // messenger IDs and 5 addresses, so three entries per list stay within every declared
            // count.
            Kies.Interface.Device.IDeviceProfile device_profile = Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PimsProfile.CreateDeviceProfileFromString(
            @"<?xml version=""1.0"" encoding=""utf-8""?>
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

            // No ApplyChanged yet. The entries added in CreateTestItem are expected to be visible
            // in vm.Item already, blank ones included, in insertion order.
            var vm = CreateTestItem(device_profile);

            // Phone Number List
            Predicates.Ensure(this, x => vm.Item.TelNum[0].Value == "1111");
            // At this stage the blank second number is expected as an empty string rather than
            // being skipped.
            Predicates.Ensure(this, x => vm.Item.TelNum[1].Value == "");
            // With the blank still present, 3333 sits at index 2, one place later than after
            // ApplyChanged.
            Predicates.Ensure(this, x => vm.Item.TelNum[2].Value == "3333");

            // Email List
            Predicates.Ensure(this, x => vm.Item.Email[0].Value == "1111@email.com");
            // The blank email likewise is expected to be held as an empty string until
            // ApplyChanged.
            Predicates.Ensure(this, x => vm.Item.Email[1].Value == "");
            Predicates.Ensure(this, x => vm.Item.Email[2].Value == "3333@email.com");

            // After this call the blank entries are expected to be gone, so each list's third
            // entry moves from index 2 to index 1.
            vm.ApplyChanged();

            // Phone Number List (empty telnum item는 데이터에 추가되지 않는다)
            Predicates.Ensure(this, x => vm.Item.TelNum[0].Value == "1111");
            // Same value that was at TelNum[2] before ApplyChanged, now one place earlier.
            Predicates.Ensure(this, x => vm.Item.TelNum[1].Value == "3333");

            // Email List
            Predicates.Ensure(this, x => vm.Item.Email[0].Value == "1111@email.com");
            Predicates.Ensure(this, x => vm.Item.Email[1].Value == "3333@email.com");

            // Messenger List
            Predicates.Ensure(this, x => vm.Item.Messenger[0].Value == "1111@message.com");
            // Messenger entries were not checked before ApplyChanged; afterwards they follow the
            // same closed-up layout.
            Predicates.Ensure(this, x => vm.Item.Messenger[1].Value == "3333@message.com");

            // Address List
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrCountry == "AddrCountry");
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrStreet == "AddrStreet");
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrRegion == "AddrRegion");
            // The blank second address is expected to be gone, so the AddrCountry3 address is now
            // at index 1.
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrCountry == "AddrCountry3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrStreet == "AddrStreet3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrRegion == "AddrRegion3");
            // Organizations, office location and manager are not checked in this test.
            return true;
        }

        /// <summary>
        /// Deletes leading entries through the view model, checks the item before ApplyChanged,
        /// then checks which single index is left afterwards.
        /// </summary>
        [TestMethod(Description = "Test_RemoveElement")]
        public bool Test_RemoveElement(object param)
        {
            // Same Android profile as Test_Add, so the per-list counts allow all three entries
            // from CreateTestItem.
            Kies.Interface.Device.IDeviceProfile device_profile = Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PimsProfile.CreateDeviceProfileFromString(
            @"<?xml version=""1.0"" encoding=""utf-8""?>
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

            var vm = CreateTestItem(device_profile);

            // 일대일로 지우기
            vm.OnDelTelNum(vm.TelItemList[0]);
            // The first call removed 1111, so index 0 now holds the blank number. Deleting index 0
            // again leaves only 3333, which is why the check below reads TelNum[0].
            vm.OnDelTelNum(vm.TelItemList[0]);
            vm.OnVMCollectionItemDeleted(vm.EmailItemList, vm.EmailItemList[0], "IsEnableEmailAddition");
            // Removes the first, filled address, leaving the blank address and the one suffixed 3
            // in the view model's list.
            vm.OnVMCollectionItemDeleted(vm.AddressItemList, vm.AddressItemList[0], "IsEnableEmailAddition");
            // Both deleted numbers are expected to be gone from the item already, before
            // ApplyChanged.
            Predicates.Ensure(this, x => vm.Item.TelNum[0].Value == "3333");
            Predicates.Ensure(this, x => vm.Item.Email[1].Value == "3333@email.com");
            // Likewise the blank address is expected to remain ahead of the AddrCountry3 address
            // until ApplyChanged.
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrCountry == "AddrCountry3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrStreet == "AddrStreet3");
            Predicates.Ensure(this, x => vm.Item.Address[1].AddrRegion == "AddrRegion3");

            // ApplyChanged is expected to drop the remaining blank email and address, so each
            // surviving value moves to index 0.
            vm.ApplyChanged();

            // 데이터에서 모두 항목지워져 한개의 인덱스만 남아있음.
            Predicates.Ensure(this, x => vm.Item.TelNum[0].Value == "3333");
            Predicates.Ensure(this, x => vm.Item.Email[0].Value == "3333@email.com");
            // Index 0 now, one place earlier than the check before ApplyChanged, because the blank
            // address no longer precedes it.
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrCountry == "AddrCountry3");
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrStreet == "AddrStreet3");
            Predicates.Ensure(this, x => vm.Item.Address[0].AddrRegion == "AddrRegion3");
            return true;
        }
    }
}
