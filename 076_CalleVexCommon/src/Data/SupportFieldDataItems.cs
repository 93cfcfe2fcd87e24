/*
 * Builds a two-column table that states, for each of a fixed set of contact fields, what two
 * device profiles allow: a letter limit, plain support, no support, or the resource string used
 * when a profile is absent. AnalyzeProfile walks the fields in a hard-coded order, asks each
 * profile for the field's DataFieldInfo by numeric id, fills one SupportFieldDataItem per field
 * and appends it to a new collection that it returns. Left-side limits pass through
 * CharsetDivisor, which halves maxLength when the field's charset maps to code page 1200;
 * right-side limits are shown as stored. Across rows the method shares only the reused fieldinfo
 * local and four resource strings it reads once at the start.
 */
using System.Windows;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;
using CalleVex.Common.Resources;


namespace CalleVex.Common.Data
{
    /// <summary>
    /// Rows are added only inside AnalyzeProfile, to an instance that stays local until it is
    /// returned. No handler can be subscribed during the 39 Add calls, so the change notifications
    /// raised while the table is built reach no one.
    /// </summary>
    public class SupportFieldDataItems : System.Collections.ObjectModel.ObservableCollection<SupportFieldDataItem>
    {
        /// <summary>
        /// Code page 1200 is UTF-16 little-endian, which uses two bytes for each character in the
        /// Basic Multilingual Plane. A match on this value is what halves maxLength, so changing
        /// the constant changes every left-side letter count.
        /// </summary>
        private const int UnicodeCodePage = 1200;

        /// <summary>
        /// Divisor that turns a field's maxLength into a letter count: 2 when its charset maps to
        /// code page 1200, otherwise 1.
        /// </summary>
        internal static int CharsetDivisor(DataFieldInfo fieldinfo)
        {
            // Reads fieldinfo.charset directly, so a null argument throws NullReferenceException;
            // every call in AnalyzeProfile sits inside a fieldinfo != null branch. Whatever code
            // page Charset2CodePage returns other than 1200 gives 1, and the stored length passes
            // through unchanged.
            return ImportPrePIMSData.Charset2CodePage(fieldinfo.charset) == UnicodeCodePage ? 2 : 1;
        }

        /// <summary>
        /// These are the ids passed to IDeviceProfile.GetFieldInfo, and each one keys exactly one
        /// row of the result. The values are not contiguous, and row order does not follow numeric
        /// order: the photo id is the lowest, yet its row is 34th of 39. Adding a field means
        /// adding a constant here and a region in AnalyzeProfile at the position where the row
        /// should appear.
        /// </summary>
        private const int PhotoFieldId = 327690;
        private const int TitleFieldId = 327695;
        private const int FirstNameFieldId = 327696;
        private const int MiddleNameFieldId = 327697;
        private const int LastNameFieldId = 327698;
        private const int SuffixFieldId = 327699;
        private const int DisplayNameFieldId = 327700;
        private const int NickNameFieldId = 327701;
        private const int ReadingNameFieldId = 327702;
        private const int PhoneFieldId = 327707;
        private const int EmailFieldId = 327715;
        private const int HomepageFieldId = 327717;
        private const int ImFieldId = 327719;
        /// <summary>
        /// The Address row built with this id only reports whether the field is present. Its own
        /// parts (post code, region, locality, street, extended address) each get their own id and
        /// a letter count.
        /// </summary>
        private const int AddressFieldId = 327721;
        private const int PostCodeFieldId = 327723;
        private const int RegionFieldId = 327724;
        private const int LocalityFieldId = 327725;
        private const int StreetFieldId = 327726;
        private const int ExtendedAddressFieldId = 327727;
        /// <summary>
        /// This id feeds a counted row that is separate from the presence-only Address row, even
        /// though both rows use the same label resource.
        /// </summary>
        private const int SecondAddressFieldId = 327728;
        private const int OrganizationFieldId = 327730;
        private const int DepartmentFieldId = 327731;
        private const int JobTitleFieldId = 327732;
        private const int OfficeLocationFieldId = 327733;
        private const int AssistantNameFieldId = 327734;
        private const int AssistantTelephoneFieldId = 327735;
        private const int ManagerFieldId = 327736;
        private const int BirthdayFieldId = 327737;
        private const int AnniversaryFieldId = 327738;
        private const int BloodTypeFieldId = 327740;
        private const int HobbyFieldId = 327741;
        private const int NotesFieldId = 327742;
        private const int SecondPhoneFieldId = 327743;
        private const int VoiceRecognitionFieldId = 327744;
        private const int GovernmentIdFieldId = 327745;
        private const int CustomerIdFieldId = 327746;
        private const int AccountFieldId = 327747;
        private const int SpouseFieldId = 327748;
        private const int ChildrenFieldId = 327749;

        /// <summary>
        /// Returns a new collection of exactly 39 rows, one per id constant, in a fixed order and
        /// at full length whatever the profiles contain. On each side, a null profile gives the
        /// infinite string, a null GetFieldInfo result gives the not-supported string, and
        /// otherwise the side shows a letter count or the support string, depending on the row. Two
        /// rows ignore the right profile: the display name row is fixed at not supported and the
        /// notes row is fixed at infinite. Null is accepted for either profile or both; with both
        /// null, no GetFieldInfo call is made.
        /// </summary>
        public static SupportFieldDataItems AnalyzeProfile(IDeviceProfile leftprofile, IDeviceProfile rightprofile)
        {
            // With two non-null profiles this makes 76 GetFieldInfo calls: 39 on the left, one per
            // row, and 37 on the right, because the display name and notes rows never query
            // rightprofile.
            SupportFieldDataItems list = new SupportFieldDataItems();
            SupportFieldDataItem item;
            // Every row reuses this local. It is always assigned from GetFieldInfo before it is
            // tested, and rows with a fixed right cell never read it, so a value left over from an
            // earlier row is never used.
            DataFieldInfo fieldinfo = null;
            // The four display strings are read from Res once and reused for every row, so the
            // same state shows the same text everywhere. A letter count is built by int + string
            // concatenation, for example 15 + lettersstring, with no separator added by this code.
            string infinitestring = Res.PHB_SupportField_Infinite;
            string lettersstring = Res.PHB_SupportField_Letters;
            string notsupportstring = Res.PHB_SupportField_NotSupport;
            string supportstring = Res.PHB_SupportField_Support;
#region Tile field
            // Title is row 0. The label is set first, then the left cell, then the right cell, and
            // the item is added only after both cells are filled, so the collection never holds a
            // half-filled row.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Name_Tile;
            // A null left profile gives the infinite string rather than not supported. Not
            // supported is reserved for a profile that exists but returns null for this id.
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(TitleFieldId);
                if (fieldinfo != null)
                {
                    // For a field stored as UTF-16, maxLength 30 shows as 15 letters. Integer
                    // division rounds down, so 31 also shows as 15. Any other charset shows the
                    // stored number unchanged.
                    // Only the left side is divided. The right side below shows maxLength as it
                    // is, so the same stored number can read differently on the two sides.
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                }
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            // The right side is tested independently of the left, so a row can show a count on one
            // side and infinite or not supported on the other.
            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(TitleFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            // Add appends at the end, so each row's position in the result matches the order of
            // the regions in this method.
            list.Add(item);
#endregion

#region First field
            // Row 1. For a left field with maxLength 20 whose charset maps to 1200, the cell reads
            // 10 followed by the letters string; with any other charset it reads 20.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_FirstName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(FirstNameFieldId);
                if (fieldinfo != null)
                {
                    // With the divisor of 2, a maxLength of 1 becomes 0 letters, because 1 / 2
                    // truncates to 0.
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                }
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(FirstNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Middle field
            // Row 2. The left and right lookups may return DataFieldInfo objects with different
            // charsets, but only the left one's charset affects the text.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_MiddleName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(MiddleNameFieldId);
                if (fieldinfo != null)
                {
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                }
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(MiddleNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Last field
            // Row 3. A maxLength of 0 is not treated specially and shows as 0 followed by the
            // letters string, which differs from the not-supported text that a null lookup
            // produces.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_LastName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(LastNameFieldId);
                if (fieldinfo != null)
                {
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                }
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(LastNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Suffix field
            // Row 4, the last of the name parts. The note below covers only a missing field; a
            // null left profile still shows the infinite string.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Name_Suffix;
            if (leftprofile != null)
            {
                // When the left profile is missing this field, the row shows "not supported".
                fieldinfo = leftprofile.GetFieldInfo(SuffixFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            // Same three-way choice as the right cells above: infinite for a null profile, not
            // supported for a null lookup, otherwise the raw maxLength.
            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(SuffixFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion


#region Display name field
            // Row 5. Only the left side consults a profile. There is no right-side lookup, so the
            // right cell reads not supported even when rightprofile is null, whereas a null
            // profile gives infinite in every two-sided row.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DISPLAY_NAME;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(DisplayNameFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            // Assigned unconditionally. fieldinfo is not refreshed for the right side here, and
            // the next row sets it again before reading it.
            item.RightSupportContent = notsupportstring;
            list.Add(item);
#endregion
            
#region Nickname field
            // Row 6 returns to the full two-sided pattern. A right profile whose nickname field
            // has maxLength 40 shows 40 followed by the letters string, whatever that field's
            // charset is.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_NickName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(NickNameFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            // rightprofile is tested here for the first time since row 4, because the display name
            // row skips it.
            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(NickNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Phonetic name field
            // Row 7. The lookup uses ReadingNameFieldId, and the label comes from
            // Res.PHB_READING_NAME.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_READING_NAME;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(ReadingNameFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(ReadingNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Phone field
            // Row 8. The phone limit is computed like any text field: a maxLength of 24 with a
            // charset mapping to 1200 shows as 12 letters on the left and as 24 on the right.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DetailPhoneName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(PhoneFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;
            

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(PhoneFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Email field
            // Row 9, the first of three consecutive counted rows (email, homepage, IM). None of
            // them reports only presence.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DetailEmailName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(EmailFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(EmailFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Homepage field
            // Row 10. The left count is divided only when this field's own charset maps to 1200,
            // so homepage and email can show different scaling on the same profile.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DetailHomepageName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(HomepageFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(HomepageFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region IM field
            // Row 11, the last counted row before the address block.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_IM;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(ImFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(ImFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Address field
            // Row 12, the first presence-only row. maxLength and charset are not read, and any
            // non-null DataFieldInfo shows the support string on either side. CharsetDivisor is
            // not called for this id.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DetailAddressName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(AddressFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                // Any non-null result counts as support here, whatever its maxLength, including 0.
                fieldinfo = rightprofile.GetFieldInfo(AddressFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region PostCode field
            // Row 13, the first address part. Each part is counted even though the Address row
            // above reports only presence.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Addr_Zip;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(PostCodeFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(PostCodeFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Region field
            // Row 14. Each address part is looked up by its own id, so a profile may return the
            // region field while returning null for the Address id; this row then shows a count
            // next to not supported in row 12.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Addr_Region;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(RegionFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(RegionFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Locality field
            // Row 15. The left result is maxLength / CharsetDivisor(fieldinfo); for example, 50
            // with a charset mapping to 1200 gives 25.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Addr_Locality;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(LocalityFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(LocalityFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Street field
            // Row 16. Left and right lookups run independently with the same StreetFieldId.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Addr_Street;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(StreetFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(StreetFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Extended Address field
            // Row 17, the last of the address parts.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Addr_ExtendedAddress;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(ExtendedAddressFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(ExtendedAddressFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Second Address field
            // Row 18. Its label uses the same resource as row 12, Res.PHB_DetailAddressName, so
            // both rows show the same name. They differ in id and in cell text: a letter count
            // here, the support string there.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_DetailAddressName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(SecondAddressFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(SecondAddressFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Organize field
            // Row 19. The lookup uses OrganizationFieldId, and the label comes from
            // Res.PHB_COMPANY.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_COMPANY;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(OrganizationFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(OrganizationFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Department field
            // Row 20. A right-side maxLength of 64 shows as 64 letters whatever the charset,
            // because the right cell never divides.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Department;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(DepartmentFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(DepartmentFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Job field
            // Row 21. The label comes from Res.PHB_OFFICIAL_TITLE and the id is JobTitleFieldId,
            // which is separate from the title id used by row 0.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_OFFICIAL_TITLE;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(JobTitleFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(JobTitleFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Office Location field
            // Row 22. Same counted pattern; a null left profile leaves the left cell at the
            // infinite string without any lookup.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_OffiecLocation;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(OfficeLocationFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(OfficeLocationFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region AssistantName field
            // Row 23, the first of three counted rows (assistant name, assistant telephone,
            // manager).
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_AssistantName;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(AssistantNameFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(AssistantNameFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region AssistantTelephone field
            // Row 24. Like the phone row, this field is counted in letters through CharsetDivisor
            // on the left.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_AssistantTelephone;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(AssistantTelephoneFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(AssistantTelephoneFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Manager field
            // Row 25, the last counted row before the presence-only date rows.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Manager;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(ManagerFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(ManagerFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Birthday field
            // Row 26, the first of three consecutive presence-only rows (birthday, anniversary,
            // blood type). Any non-null DataFieldInfo shows the support string, and maxLength is
            // ignored.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_BIRTHDAY;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(BirthdayFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(BirthdayFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Anniversary field
            // Row 27. Presence-only, like row 26, so CharsetDivisor is not reached.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_ANNIVERSARY;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(AnniversaryFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(AnniversaryFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Blood type
            // Row 28. Presence-only; a null lookup on either side gives not supported.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_BLOOD_TYPE;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(BloodTypeFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(BloodTypeFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Hobby field
            // Row 29 returns to the letter-count form after the three presence-only rows.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_HOBBY;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(HobbyFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(HobbyFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Notes field
            // Row 30. The left side follows the counted pattern; the right cell is fixed below.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_MEMO;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(NotesFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            // Set without checking rightprofile, so the right cell reads infinite whether or not a
            // right profile was passed, and no right lookup for NotesFieldId takes place. Row 5
            // also fixes its right cell, but to not supported.
            item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Second phone number field
            // Row 31, the first of three consecutive presence-only rows (second phone, voice
            // recognition, photo).
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_TWO_PHONE_MODE;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(SecondPhoneFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(SecondPhoneFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Records pronunciation field
            // Row 32. Presence-only; both sides are looked up with VoiceRecognitionFieldId.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_VOICE_RECOGNITION;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(VoiceRecognitionFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(VoiceRecognitionFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Photo field
            // Row 33, the last presence-only row. PhotoFieldId is the lowest id, yet its row is
            // placed here.
            item = new SupportFieldDataItem();
            item.FieldName = Res.CTM_Photo_Image;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(PhotoFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = supportstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(PhotoFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = supportstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Social Security Number field
            // Row 34, the first of five trailing counted rows that run to the end of the table.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_GovernmentID;
            if (leftprofile != null)
            {
                // Uses the divisor for this field's own charset.
                fieldinfo = leftprofile.GetFieldInfo(GovernmentIdFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(GovernmentIdFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region CustomerID field
            // Row 35. For example, a left maxLength of 17 with a charset mapping to 1200 shows as
            // 8 letters after integer division.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_CustomerID;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(CustomerIdFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;


            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(CustomerIdFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Account field
            // Row 36. Same three-way choice on each side as the rows above.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Account;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(AccountFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(AccountFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Spouse field
            // Row 37. Counted on both sides; only the left side is divided.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Spouse;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(SpouseFieldId);
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(SpouseFieldId);
                if (fieldinfo != null)
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
#endregion

#region Children field
            // Row 38, the last row. Braces on the right branch below change nothing: the logic
            // matches the other counted rows.
            item = new SupportFieldDataItem();
            item.FieldName = Res.PHB_PEP_Children;
            if (leftprofile != null)
            {
                fieldinfo = leftprofile.GetFieldInfo(ChildrenFieldId);
                // Uses the divisor for this field's own charset.
                if (fieldinfo != null)
                    item.LeftSupportContent = fieldinfo.maxLength / CharsetDivisor(fieldinfo) + lettersstring;
                else
                    item.LeftSupportContent = notsupportstring;
            }
            else
                item.LeftSupportContent = infinitestring;

            // As in every two-sided row, the right cell prints maxLength without CharsetDivisor.
            if (rightprofile != null)
            {
                fieldinfo = rightprofile.GetFieldInfo(ChildrenFieldId);
                if (fieldinfo != null)
                {
                    item.RightSupportContent = fieldinfo.maxLength + lettersstring;
                }
                else
                    item.RightSupportContent = notsupportstring;
            }
            else
                item.RightSupportContent = infinitestring;
            list.Add(item);
            #endregion
            // The result holds 39 items in the order above. Nothing here catches exceptions, so an
            // exception from GetFieldInfo or Charset2CodePage ends the method before any list is
            // returned.
            return list;
        }
    }
}
