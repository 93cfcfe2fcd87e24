/*
 * Holds one selectable category entry (a checked flag, a SUID number and a display name) and
 * converts between ScheduleEnumType values and their Res display texts. GetCategoryString maps a
 * type to its text through a switch. GetCategoryIndex goes the other way by searching the given
 * text for each Res name in a fixed order. The two static methods share no state and read the Res
 * properties afresh on every call. For a type that has a case in the switch, passing its text to
 * GetCategoryIndex gives back the same type only when no name tested earlier also appears in that
 * text.
 */
using System;
using System.Xml.Serialization;

using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// The attribute lets runtime serialization write and read the instance; its only state is the
    /// backing fields of the three auto-properties.
    /// </summary>
    [Serializable]
    public class CategoryItem
    {
        /// <summary>
        /// The three properties are plain auto-properties with no checks, so Name may be null and
        /// SUID may be any int, including negative values.
        /// </summary>
        public bool IsChecked { get; set; }
        public int SUID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Leaves IsChecked false, SUID 0 and Name null, and gives object initializers and
        /// serializers that need a public parameterless constructor a way to create instances.
        /// </summary>
        public CategoryItem()
        {

        }

        /// <summary>
        /// Stores the arguments as given, with no validation or trimming of name.
        /// </summary>
        public CategoryItem(bool isChecked, int suid, string name)
        {
            this.IsChecked = isChecked;
            this.SUID = suid;
            this.Name = name;
        }

        /// <summary>
        /// Returns the Res text for a type. SCHTYPE_NOCATEGORY, or any integer cast to
        /// ScheduleEnumType that matches no case, gets string.Empty. GetCategoryIndex maps an empty
        /// string to SCHTYPE_APPOINTMENT, not back to the original type.
        /// </summary>
        public static string GetCategoryString(ScheduleEnumType type)
        {
            // The empty default is what a type without a case returns, because the switch has no
            // default branch.
            string sCategory = string.Empty;
            switch (type)
            {
                case ScheduleEnumType.SCHTYPE_SCHEDULE:
                    sCategory = Res.SCH_MainWnd_CalTye_Scheduler;
                    break;
                case ScheduleEnumType.SCHTYPE_ANNIVERSARY:
                    sCategory = Res.SCH_MainWnd_CalTye_Anniversary;
                    break;
                case ScheduleEnumType.SCHTYPE_MISCELLANEOUS:
                    sCategory = Res.SCH_MainWnd_CalTye_Other;
                    break;
                case ScheduleEnumType.SCHTYPE_HOLIDAY:
                    sCategory = Res.SCH_MainWnd_CalTye_Holiday;
                    break;
                case ScheduleEnumType.SCHTYPE_APPOINTMENT:
                    sCategory = Res.SCH_MainWnd_CalTye_Appointment;
                    break;
                case ScheduleEnumType.SCHTYPE_BUSINESS:
                    sCategory = Res.SCH_MainWnd_CalTye_Work;
                    break;
                case ScheduleEnumType.SCHTYPE_BUSINESSTRIP:
                    sCategory = Res.SCH_MainWnd_CalTye_TraverlForWork;
                    break;
                case ScheduleEnumType.SCHTYPE_BIRTHDAY:
                    sCategory = Res.SCH_MainWnd_CalTye_Birthday;
                    break;
                case ScheduleEnumType.SCHTYPE_CRAMMER:
                    sCategory = Res.SCH_MainWnd_CalTye_Arcademy;
                    break;
                case ScheduleEnumType.SCHTYPE_CIRCLE:
                    sCategory = Res.SCH_MainWnd_CalTye_Circle;
                    break;
                case ScheduleEnumType.SCHTYPE_CLUB:
                    sCategory = Res.SCH_MainWnd_CalTye_BigFamily;
                    break;
                case ScheduleEnumType.SCHTYPE_DRIVE:
                    sCategory = Res.SCH_MainWnd_CalTye_Driver;
                    break;
                case ScheduleEnumType.SCHTYPE_DINNER:
                    sCategory = Res.SCH_MainWnd_CalTye_Dinner;
                    break;
                case ScheduleEnumType.SCHTYPE_EDUCATION:
                    sCategory = Res.SCH_MainWnd_CalTye_School;
                    break;
                case ScheduleEnumType.SCHTYPE_EXAMINATION:
                    sCategory = Res.SCH_MainWnd_CalTye_Test;
                    break;
                case ScheduleEnumType.SCHTYPE_FEST:
                    sCategory = Res.SCH_MainWnd_CalTye_Mess;
                    break;
                case ScheduleEnumType.SCHTYPE_FAMBLE:
                    sCategory = Res.SCH_MainWnd_CalTye_Bet;
                    break;
                case ScheduleEnumType.SCHTYPE_HOBBY:
                    sCategory = Res.SCH_MainWnd_CalTye_Hobby;
                    break;
                case ScheduleEnumType.SCHTYPE_HAIRSALON:
                    sCategory = Res.SCH_MainWnd_CalTye_HairBeautyShop;
                    break;
                case ScheduleEnumType.SCHTYPE_IMPORTANT:
                    sCategory = Res.SCH_MainWnd_CalTye_Important;
                    break;
                case ScheduleEnumType.SCHTYPE_KARAOKE:
                    sCategory = Res.SCH_MainWnd_CalTye_Song;
                    break;
                case ScheduleEnumType.SCHTYPE_MEETING:
                    sCategory = Res.SCH_MainWnd_CalTye_Metting;
                    break;
                case ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE:
                    sCategory = Res.SCH_MainWnd_CalTye_Individual;
                    break;
                case ScheduleEnumType.SCHTYPE_PRIVATE:
                    sCategory = Res.SCH_MainWnd_CalTye_Private;
                    break;
                // SCHTYPE_SIDEJOB uses the property named SCH_MainWnd_CalTye_. In GetCategoryIndex
                // that name is tested last rather than at this position.
                case ScheduleEnumType.SCHTYPE_SIDEJOB:
                    sCategory = Res.SCH_MainWnd_CalTye_;
                    break;
                case ScheduleEnumType.SCHTYPE_SPORTS:
                    sCategory = Res.SCH_MainWnd_CalTye_Sports;
                    break;
                case ScheduleEnumType.SCHTYPE_SHOPPING:
                    sCategory = Res.SCH_MainWnd_CalTye_Shopping;
                    break;
                case ScheduleEnumType.SCHTYPE_SICKDAY:
                    sCategory = Res.SCH_MainWnd_CalTye_Hospital;
                    break;
                case ScheduleEnumType.SCHTYPE_TRAVEL:
                    sCategory = Res.SCH_MainWnd_CalTye_Travel;
                    break;
                // TRAINING and VIEWING map to the numbered properties SCH_MainWnd_CalTye_1 and
                // SCH_MainWnd_CalTye_2. GetCategoryIndex uses the same pairing, so the two
                // mappings must be changed together.
                case ScheduleEnumType.SCHTYPE_TRAINING:
                    sCategory = Res.SCH_MainWnd_CalTye_1;
                    break;
                case ScheduleEnumType.SCHTYPE_VIEWING:
                    sCategory = Res.SCH_MainWnd_CalTye_2;
                    break;
                case ScheduleEnumType.SCHTYPE_WEDDING:
                    sCategory = Res.SCH_MainWnd_CalTye_Wedding;
                    break;
                case ScheduleEnumType.SCHTYPE_EVENT:
                    sCategory = Res.SCH_MainWnd_CalTye_Event;
                    break;
                case ScheduleEnumType.SCHTYPE_SPECIALOCCASION:
                    sCategory = Res.SCH_MainWnd_CalTye_Special;
                    break;
            }

            return sCategory;
        }

        /// <summary>
        /// Matches by substring, not by equality, so a text with extra words around a category name
        /// still resolves. Both sides are folded with ToUpper, which uses the current culture, so
        /// the same text may compare differently under another culture.
        /// </summary>
        public static ScheduleEnumType GetCategoryIndex(string sCategory)
        {
            // A null or empty text becomes SCHTYPE_APPOINTMENT, while a non-empty text that
            // matches nothing becomes SCHTYPE_NOCATEGORY. Callers therefore cannot tell a missing
            // category from a real Appointment one after conversion.
            if (string.IsNullOrEmpty(sCategory))
            {
                return ScheduleEnumType.SCHTYPE_APPOINTMENT;
            }
            // The input is uppercased once here, but each Res name is uppercased again in every
            // test it reaches. A text that matches nothing pays for all the tests.
            string cate = sCategory.ToUpper();
            // The chain works as a priority list: the first name found anywhere in the text wins.
            // For example, a text containing both the Anniversary name and the Holiday name
            // returns SCHTYPE_ANNIVERSARY, because that test comes first. Reordering these
            // branches changes results for such texts.
            if (cate.Contains(Res.SCH_MainWnd_CalTye_Scheduler.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_SCHEDULE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Anniversary.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_ANNIVERSARY;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Other.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_MISCELLANEOUS;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Holiday.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_HOLIDAY;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Appointment.ToUpper()))
            {
                // An explicit Appointment match returns the same value as the null-or-empty guard
                // above.
                return ScheduleEnumType.SCHTYPE_APPOINTMENT;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Work.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_BUSINESS;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_TraverlForWork.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_BUSINESSTRIP;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Birthday.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_BIRTHDAY;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Arcademy.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_CRAMMER;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Circle.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_CIRCLE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_BigFamily.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_CLUB;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Driver.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_DRIVE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Dinner.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_DINNER;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_School.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_EDUCATION;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Test.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_EXAMINATION;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Mess.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_FEST;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Bet.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_FAMBLE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Hobby.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_HOBBY;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_HairBeautyShop.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_HAIRSALON;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Important.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_IMPORTANT;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Song.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_KARAOKE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Metting.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_MEETING;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Individual.ToUpper()))
            {
                // Individual is tested before Private, so a text containing both names resolves to
                // SCHTYPE_PERSONALSCHEDULE.
                return ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Private.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_PRIVATE;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Sports.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_SPORTS;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Shopping.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_SHOPPING;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Hospital.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_SICKDAY;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Travel.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_TRAVEL;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_1.ToUpper()))
            {
                // The numbered names are tested after every named category except Wedding, Event,
                // Special and the side-job name. A text that contains one of the numbered names
                // alongside an earlier-tested name resolves to the earlier type.
                return ScheduleEnumType.SCHTYPE_TRAINING;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_2.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_VIEWING;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Wedding.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_WEDDING;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Event.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_EVENT;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_Special.ToUpper()))
            {
                // SCHTYPE_SPECIALOCCASION is the last named category tested before the side-job
                // name, so any other category name found in the same text takes precedence over
                // it.
                return ScheduleEnumType.SCHTYPE_SPECIALOCCASION;
            }
            else if (cate.Contains(Res.SCH_MainWnd_CalTye_.ToUpper()))
            {
                return ScheduleEnumType.SCHTYPE_SIDEJOB;
            }

            // Reached for any non-empty text containing none of the names tested above.
            // SCHTYPE_SIDEJOB is tested last, so its name cannot hide a name tested after it.
            return ScheduleEnumType.SCHTYPE_NOCATEGORY;
        }
    }

}
