/*
 * Checks how PhonebookNameHelper.SeperateNames splits a Korean contact name into first and last
 * name. Each test calls the splitter on sample strings and then asserts both out values with
 * Predicates.Ensure, so the expected pairs act as the specification. A name is split only when a
 * leading surname is recognised and the input passes the other checks. Otherwise the whole input
 * is expected back as the first name, with an empty last name.
 */
using System;
using Kies.Interface;
using Kies.Common.DeviceServiceLib;

namespace DeviceHost.Pims.Test
{
    /// <summary>
    /// Every test method takes an unused object parameter, returns bool and is marked with the
    /// TestMethod attribute.
    /// </summary>
    public class TAutoNameSeperator : PimsTestBase
    {
        // Name Auto Separate
        [TestMethod(Description = "test for WhiteDictionary")]
        public bool CheckLengthTest(Object param)
        {
            string firstname, lastname;
            firstname = String.Empty;
            lastname = String.Empty;


            // A single syllable is not split: with nothing after the surname, the whole input
            // stays in firstname.
            PhonebookNameHelper.SeperateNames("김", out firstname, out lastname);
            // The lambda ignores its argument x and reads the captured firstname and lastname
            // locals.
            Predicates.Ensure(this, x => firstname == "김" && lastname == String.Empty);

            // Five syllables that start with a common surname are still kept whole, so input
            // length limits splitting.
            PhonebookNameHelper.SeperateNames("김해부동산", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "김해부동산" && lastname == String.Empty);

            return true;
        }

        [TestMethod(Description = "test for WhiteDictionary")]
        public bool CheckSpecialCharTest(Object param)
        {
            string firstname, lastname;
            firstname = String.Empty;
            lastname = String.Empty;

            // A digit or symbol at the end of the name, or around it, is expected to block
            // splitting and return the input unchanged.
            PhonebookNameHelper.SeperateNames("김정민1", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "김정민1" && lastname == "");

            PhonebookNameHelper.SeperateNames("독고준!", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "독고준!" && lastname == "");

            PhonebookNameHelper.SeperateNames("@이명박@", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "@이명박@" && lastname == "");

            return true;
        }

        [TestMethod(Description = "test for WhiteDictionary")]
        public bool CheckWhiteDictionaryTest(Object param)
        {
            string firstname, lastname;
            firstname = String.Empty;
            lastname = String.Empty;

            // A recognised leading surname goes to lastname and the rest to firstname, so "김민"
            // gives lastname "김" and firstname "민".
            PhonebookNameHelper.SeperateNames("김민", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "민" && lastname == "김");

            PhonebookNameHelper.SeperateNames("홍길동", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "길동" && lastname == "홍");

            // A two-syllable surname is matched as a unit, so four syllables split into two plus
            // two.
            PhonebookNameHelper.SeperateNames("독고영재", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "영재" && lastname == "독고");

            // Repeats the single-syllable case to confirm that a surname alone stays whole.
            PhonebookNameHelper.SeperateNames("김", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "김" && lastname == String.Empty);

            return true;
        }

        [TestMethod(Description = "test for BlackDictionary")]
        public bool CheckBlackDictionaryTest(Object param)
        {
            string firstname, lastname;
            firstname = String.Empty;
            lastname = String.Empty;

            // Each input here begins with a syllable that can be a surname but names a relative,
            // nickname, household or business. Each is expected whole in firstname with an empty
            // lastname.
            PhonebookNameHelper.SeperateNames("고모", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "고모" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("조카", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "조카" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("이쁜이", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "이쁜이" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("안성댁", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "안성댁" && lastname == String.Empty);

            // This input has a common surname followed by two syllables, like "홍길동" above, yet it
            // is expected unsplit.
            PhonebookNameHelper.SeperateNames("김서방", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "김서방" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("김가네", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "김가네" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("차병원", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "차병원" && lastname == String.Empty);

            PhonebookNameHelper.SeperateNames("피자헛", out firstname, out lastname);
            Predicates.Ensure(this, x => firstname == "피자헛" && lastname == String.Empty);

            return true;
        }
    }
}
