/*
 * Defines the typed fields of a phonebook contact (phone numbers, typed text values,
 * organizations, event days and postal addresses) and the string-keyed tables that translate
 * between their type enums, storage keys and localized labels. Each element carries a Type plus a
 * free-text TypeString. GetTypeString returns TypeString for a custom label and otherwise looks
 * the key up in a static table. TelNumbers owns its own pair of tables, while CommonTypeElement
 * and its subclasses share TypeDic and GeneralTypeDic. A static constructor fills every table with
 * the default template, and InitTypeDictionary rebuilds them for another template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// One phone number of a contact. Value holds the number text, Type its kind, TypeString an
    /// optional custom label and TelShortCut a shortcut slot, which stays INVALID_SHORTCUT_VALUE
    /// until set. Unlike the CommonTypeElement family, it keeps its own static tables: _typeDic
    /// maps a key such as "Mobile.Private" to a display item, and _reversetypeDic maps the enum
    /// value back to that key.
    /// </summary>
    [Serializable]
    public class TelNumbers : IHasType<TelNumbers.TEL_TYPE>, IPhonoebookElement, ICloneable
    {
        /// <summary>
        /// The first block, None through Custom, takes implicit values 0 to 43 in declaration
        /// order. Inserting or reordering a member there shifts every later member and every alias
        /// bound to it. The later names are aliases: most equal one of those members, so several
        /// names compare equal (MOBILE, TEL_CELL and TYPE_MOBILE are all 1), and a few take
        /// explicit numbers of their own. Because values repeat, a value does not say which alias
        /// was used; GetTypeKeyString returns the table key instead.
        /// </summary>
        public enum TEL_TYPE
        {
            None = 0,
            Mobile,
            MobilePrivate,
            MobileBusiness,
            Landline,
            Landline2,
            LandlinePrivate,
            LandlinePrivate2,
            LandlineBusiness,
            LandlineBusiness2,
            Fax,
            FaxPrivate,
            FaxBusiness,
            Etc,
            Video,
            VideoPrivate,
            VideoBusiness,
            Pager,
            PushToTalk,
            DTMF,
            BBS,
            Modem,
            CarPhone,
            ISDN,
            PCS,
            VoiceMessage,
            VSecretary,
            Callback,
            TTYTDD,
            Telex,
            Radio,
            InternetPhone,
            InternetPhonePrivate,
            InternetPhoneBusiness,
            VOIP,
            VOIPPrivate,
            VOIPBusiness,
            Company,
            Assistant,
            CompanyMain,
            Main,
            PagerBusiness,
            MMS,
            /// <summary>
            /// Custom is 43, the last implicit value. UIFN_TYPE = 44 further down is the next
            /// number, not an alias of any member in this block.
            /// </summary>
            Custom,
            // Names that the device data service (024/107) uses.
            UNKNOWN = None,
            // Names that the backup-file converters (051) and the BlackBerry backup reader use.
            NONE = None, TELTYPE_UNDEF = None,
            MOBILE = Mobile, TEL_MOBILE = Mobile, TELTYPE_CELL = Mobile,
            TELTYPE_HOMEMOBILE = MobilePrivate, TEL_COMPANY_MOBILE = MobileBusiness, TELTYPE_WORKMOBILE = MobileBusiness,
            TEL_OTHERS = Landline, TELTYPE_PREF = Landline, TELTYPE_OPREF = Landline2,
            HOME = LandlinePrivate, TEL_HOME = LandlinePrivate, TELTYPE_HOME = LandlinePrivate,
            HOME_2 = LandlinePrivate2, TELTYPE_OHOME = LandlinePrivate2,
            WORK = LandlineBusiness, TEL_COMPANY = LandlineBusiness, TELTYPE_WORK = LandlineBusiness,
            WORK_2 = LandlineBusiness2, TELTYPE_OWORK = LandlineBusiness2,
            TEL_OTHERS_FAX = Fax, TELTYPE_FAX = Fax,
            HOME_FAX = FaxPrivate, TEL_HOME_FAX = FaxPrivate, TELTYPE_HOMEFAX = FaxPrivate,
            WORK_FAX = FaxBusiness, TEL_COMPANY_FAX = FaxBusiness, TELTYPE_WORKFAX = FaxBusiness,
            OTHER = Etc, TEL_ETC = Etc, TELTYPE_OTHER = Etc,
            TEL_VIDEO = Video, TELTYPE_VIDEO = Video, TEL_HOME_VIDEO = VideoPrivate, TELTYPE_HOMEVIDEO = VideoPrivate,
            TEL_COMAPNY_VIDEO = VideoBusiness, TELTYPE_WORKVIDEO = VideoBusiness,
            PAGER = Pager, TEL_PAGER = Pager, TELTYPE_PAGER = Pager,
            TEL_PUSHTOTALK = PushToTalk, TELTYPE_PUSHTOTALK = PushToTalk,
            TEL_DTMF = DTMF, TELTYPE_DTMF = DTMF, TEL_BBS = BBS, TELTYPE_BBS = BBS, TEL_MODEM = Modem, TELTYPE_MODEM = Modem,
            TEL_OTHERS_CAR = CarPhone, TELTYPE_CAR = CarPhone,
            TEL_VOICE_MESSAGE = VoiceMessage, TELTYPE_MSG = VoiceMessage,
            TEL_RADIO = Radio, TELTYPE_RADIO = Radio,
            TEL_OTHERS_BBS = InternetPhone, TELTYPE_INTERNET = InternetPhone,
            TEL_HOME_BBS = InternetPhonePrivate, TELTYPE_HOMEINTERNET = InternetPhonePrivate,
            TEL_COMPANY_BBS = InternetPhoneBusiness, TELTYPE_WORKINTERNET = InternetPhoneBusiness,
            TEL_SIP = VOIP, TELTYPE_SIP = VOIP,
            TEL_ASSISTANT = Assistant, TELTYPE_ASSISTANT = Assistant,
            TEL_OTHERS_MAIN = CompanyMain, TELTYPE_MAIN = CompanyMain,
            TEL_CUSTOM = Custom, TELTYPE_CUSTOM = Custom,
            // Names that the sync providers (116) use.
            TEL_UNKNOWN = 99,
            TEL_SIM = 98,
            CELL = Mobile,
            TEL_CELL = Mobile,
            MOBILE_EX = 100,
            USER_TEL_CELL = 106,
            HOME_MOBILE = MobilePrivate,
            WORK_MOBILE = MobileBusiness,
            TEL_WORK = LandlineBusiness,
            TEL_VOICE = Landline,
            FIXED_NUM = Landline,
            HOME_EX = 101,
            USER_TEL_HOME = 107,
            HOME2 = LandlinePrivate2,
            TEL_HOME2 = LandlinePrivate2,
            TEL_HOME3 = 104,
            /// <summary>
            /// TEL_OFFICE maps to Company (37), not to LandlineBusiness (8) like TEL_WORK and
            /// TEL_BUSINESS, so the two compare unequal.
            /// </summary>
            TEL_OFFICE = Company,
            TEL_BUSINESS = LandlineBusiness,
            USER_TEL_WORK = 108,
            TEL_OFFICE2 = 105,
            TEL_BUSINESS2 = LandlineBusiness2,
            WORK2 = LandlineBusiness2,
            TEL_WORK2 = LandlineBusiness2,
            /// <summary>
            /// Look-alike names differ here: TEL_FAX_WORK is Fax (10), while TEL_WORK_FAX and
            /// TEL_FAX_OFFICE are FaxBusiness (12).
            /// </summary>
            TEL_FAX_WORK = Fax,
            OTHER_FAX = Fax,
            TEL_OTHER_FAX = Fax,
            TFTFAX = TTYTDD,
            TEL_FAX_HOME = FaxPrivate,
            TEL_FAX_OFFICE = FaxBusiness,
            TEL_WORK_FAX = FaxBusiness,
            BUSINESS_FAX = FaxBusiness,
            WORK_FAX_EX = Fax,
            TEL_OTHER = Etc,
            VIDEO = Video,
            PAGER_EX = 102,
            TEL_PAGE = PagerBusiness,
            CAR = CarPhone,
            CAR_TEL = CarPhone,
            TEL_CAR = CarPhone,
            TEL_ISDN = ISDN,
            TEL_MSG = VoiceMessage,
            USER_TEL_MSG = 109,
            CALLBACK = Callback,
            TEL_TTYTDD = TTYTDD,
            TTYTTD = TTYTDD,
            TTYTDD_MOTO = TTYTDD,
            TEL_TEXTPHONE = TTYTDD,
            TELEX = Telex,
            TEL_TELEX = Telex,
            TEL_TELEXT = Telex,
            RADIO = Radio,
            TEL_IPMOBILE = InternetPhone,
            COMP_MAIN = CompanyMain,
            TEL_COMPANY_MAIN = CompanyMain,
            WORK_COMPANYMAIN = CompanyMain,
            PRIMARY = Main,
            TEL_PRIMARY = Main,
            /// <summary>
            /// TEL_PREF is Main (40), while TELTYPE_PREF in the block above is Landline (4).
            /// </summary>
            TEL_PREF = Main,
            TEL_MMS = MMS,
            CUSTOM = Custom,
            // Names that the Google contacts provider (116) uses.
            TYPE_ASSISTANT = Assistant,
            TYPE_CALLBACK = Callback,
            TYPE_CAR = CarPhone,
            TYPE_COMPANY_MAIN = CompanyMain,
            TYPE_FAX = Fax,
            TYPE_HOME = LandlinePrivate,
            TYPE_MAIN = Main,
            TYPE_OTHER = Etc,
            TYPE_HOME_FAX = FaxPrivate,
            TYPE_ISDN = ISDN,
            TYPE_MMS = MMS,
            TYPE_MOBILE = Mobile,
            TYPE_HOME_MOBILE = MobilePrivate,
            TYPE_PAGER = Pager,
            TYPE_RADIO = Radio,
            TYPE_TELEX = Telex,
            TYPE_TTY_TDD = TTYTDD,
            TYPE_VIOCE_IP = VOIP,
            TYPE_WORK = LandlineBusiness,
            TYPE_WORK_FAX = FaxBusiness,
            TYPE_WORK_MOBILE = MobileBusiness,
            TYPE_WORK_PAGER = PagerBusiness,
            TYPE_CUSTOM = Custom,
            /// <summary>
            /// TYPE_OTHER_custom (110) is a separate value, not TYPE_CUSTOM (43), and has no table
            /// entry.
            /// </summary>
            TYPE_OTHER_custom = 110,
            TYPE_SATELLITE = 111,
            TYPE_WORK_AUTO = 112,
            // Names that the Yahoo contacts provider (116) uses.
            HOME_VOICE = LandlinePrivate,
            OFFICE_VOICE = LandlineBusiness,
            HOME_VIDEO = VideoPrivate,
            OFFICE_VIDEO = VideoBusiness,
            OFFICE_FAX = FaxBusiness,
            FAX = Fax,
            CELL_GM = 113,
            HOME_MSG = 114,
            HOME_CALL = 115,
            OFFICE_MSG = 116,
            PAGER_GM = 117,
            // Names that the phone book plug-in (041) uses.
            CUSTOM_CALL_TYPE = Custom,
            IPCALL_TYPE = InternetPhone,
            SIPVOIP_TYPE = VOIP,
            ISDN_TYPE = ISDN,
            /// <summary>
            /// 44 is one past Custom, so UIFN_TYPE is a value of its own, not an alias.
            /// </summary>
            UIFN_TYPE = 44,
            // Names that the device host (071) uses.
            PPE_TEL_TYPE_MRS = PAGER_GM + 1,
            PPE_TEL_TYPE_FNS = PPE_TEL_TYPE_MRS + 1,
            PPE_TEL_TYPE_RED = PPE_TEL_TYPE_FNS + 1,
            PPE_TEL_TYPE_PICKED = PPE_TEL_TYPE_RED + 1,
            PPE_TEL_TYPE_ATS = PPE_TEL_TYPE_PICKED + 1,
            PPE_TEL_TYPE_PAGER_NUMBER = PPE_TEL_TYPE_ATS + 1,
            PPE_TEL_TYPE_MOBILE = Mobile,
            PPE_TEL_TYPE_MMS = MMS,
            PPE_TEL_TYPE_HOME = LandlinePrivate,
            PPE_TEL_TYPE_PCS = PCS,
            PPE_TEL_TYPE_HOME2 = LandlinePrivate2,
            PPE_TEL_TYPE_COMPANY = LandlineBusiness,
            PPE_TEL_TYPE_COMPANY2 = LandlineBusiness2,
            PPE_TEL_TYPE_FAX = Fax,
            PPE_TEL_TYPE_COMPANY_FAX = FaxBusiness,
            PPE_TEL_TYPE_CAR = CarPhone,
            PPE_TEL_TYPE_ISDN = ISDN,
            PPE_TEL_TYPE_RADIO = Radio,
            PPE_TEL_TYPE_OTHER = Etc,
            PPE_TEL_TYPE_PAGE = Pager,
            PPE_TEL_TYPE_COMPANY_MAIN = CompanyMain,
            PPE_TEL_TYPE_CALLBACK = Callback,
            /// <summary>
            /// Equals TEL_SIM, that is 98, which has no entry in the type tables.
            /// </summary>
            PPE_TEL_TYPE_SIM = TEL_SIM,
            PPE_TEL_TYPE_ASSISTANT = Assistant,
            LANDLINE = Landline,
            LANDLINE_FAX = Fax,
            PTT = PushToTalk,
            VIDEO_CALL = Video,
            VIDEO_CALL_PRIVATE = VideoPrivate,
            TEL_TYPE_MOBILE = Mobile,
            TEL_TYPE_PHONE_BUSINESS = LandlineBusiness,
            TEL_TYPE_PHONE_PRIVATE = LandlinePrivate
        }
        /// <summary>
        /// Sentinel that Initialize writes into TelShortCut to mean that no shortcut is assigned.
        /// </summary>
        public const int INVALID_SHORTCUT_VALUE = -1;

        #region TelNum Dictionary
        /// <summary>
        /// Maps a table key such as "Fax.Private" to a combo item holding the display label, the
        /// enum value as an int and a TypeCategory. TypeDicAddItem fills it together with
        /// _reversetypeDic, so both hold the same entries.
        /// </summary>
        [XmlIgnore]
        private static Dictionary<string, pbComboItem> _typeDic;
        /// <summary>
        /// Maps each registered enum value back to its key. Values with no entry, such as Assistant
        /// or the explicitly numbered aliases, are absent.
        /// </summary>
        private static Dictionary<TEL_TYPE, string> _reversetypeDic;
        #endregion

        /// <summary>
        /// Serialized under the element name TelType rather than Type.
        /// </summary>
        [XmlElement("TelType")]
        public TEL_TYPE Type { get; set; }

        [XmlElement("TelNum")]
        public string Value { get; set; }

        public int TelShortCut { get; set; }

        /// <summary>
        /// GetTypeString returns this label instead of the table key only when Type is Custom and
        /// the text contains "(", e.g. "Custom(Gym)".
        /// </summary>
        public string TypeString { get; set; }

        /// <summary>
        /// Shallow copy through MemberwiseClone. Every field is a string, int or enum, so the copy
        /// shares only string instances, and those cannot be changed in place.
        /// </summary>
        public object Clone()
        {
            TelNumbers _telnumber = (TelNumbers)this.MemberwiseClone();

            return _telnumber;
        }

        /// <summary>
        /// Starts every number in the blank state that Initialize sets, so Value is not null right
        /// after construction.
        /// </summary>
        public TelNumbers()
        {
            Initialize();
        }

        /// <summary>
        /// Resets to the blank state: empty number and label, type None, shortcut -1. Callers can
        /// also use it to blank an existing instance.
        /// </summary>
        public void Initialize()
        {
            TelShortCut = INVALID_SHORTCUT_VALUE;
            Value = string.Empty;
            Type = TEL_TYPE.None;
            TypeString = string.Empty;
        }
        #region InitTypeDictionary
        /// <summary>
        /// Rebuilds both tables for a UI template: clears them, gets the template-dependent
        /// suffixes from CustomizeString, then registers every key with its display label. The
        /// static constructor runs it with an empty template; calling it again with "TouchWiz",
        /// "Android" or "WM" in any case relabels the entries. Each key and each enum value must
        /// appear once, because Dictionary.Add throws on a repeat in either table.
        /// </summary>
        public static void InitTypeDictionary(string templateName)
        {
            // No null check is needed. The static constructor allocates both tables before its own
            // call, and C# runs that constructor before any outside call to this method.
            _typeDic.Clear();
            _reversetypeDic.Clear();
            string PRIVATE = string.Empty;
            string WORK = string.Empty;
            string OTHERS = string.Empty;
            string OFFICE = string.Empty;
            string HOME = string.Empty;
            string LANDLINE = string.Empty;
            // Arguments bind by position, and CustomizeString lists its parameters in a different
            // order. These locals therefore receive: PRIVATE its HOME, WORK its WORK, OTHERS its
            // OTHERS, OFFICE its PRIVATE, HOME its OFFICE and LANDLINE its LANDLINE. With the
            // default template, PRIVATE becomes "(" + MNU_Private + ")" and OTHERS stays empty;
            // with TouchWiz they become "(" + MNU_Home + ")" and "(" + MNU_Etc + ")".
            CustomizeString(templateName, ref PRIVATE, ref WORK, ref OTHERS, ref OFFICE, ref HOME, ref LANDLINE);

			#region Default Setting

			// Each call pairs a key with an enum value, an icon category and the label shown to
			// the user. Labels are built by concatenation: "Mobile.Private" shows MNU_Mobile1
			// followed by PRIVATE, and "Fax" shows MNU_Fax followed by OTHERS, which adds nothing
			// in the default template.
			TypeDicAddItem("None", (int)TEL_TYPE.None, TypeCategory.None, "NONE");
            TypeDicAddItem("Landline.Private",        (int)TEL_TYPE.LandlinePrivate,       TypeCategory.Home | TypeCategory.Telephone, Res.MNU_Home);
            TypeDicAddItem("Landline.Business",       (int)TEL_TYPE.LandlineBusiness,      TypeCategory.Work | TypeCategory.Telephone, Res.MNU_Work);
            // Landline uses LANDLINE: MNU_Home in the default template, and MNU_Telephone plus "("
            // + MNU_Etc + ")" for TouchWiz, Android and WM.
            TypeDicAddItem("Landline",                (int)TEL_TYPE.Landline,              TypeCategory.Home | TypeCategory.Telephone, LANDLINE);
            TypeDicAddItem("Mobile",                  (int)TEL_TYPE.Mobile,                TypeCategory.Mobile | TypeCategory.Home, Res.MNU_Mobile1);
            TypeDicAddItem("Mobile.Private",          (int)TEL_TYPE.MobilePrivate,         TypeCategory.Mobile | TypeCategory.Home, Res.MNU_Mobile1 + PRIVATE);
            TypeDicAddItem("Mobile.Business",         (int)TEL_TYPE.MobileBusiness,        TypeCategory.Mobile | TypeCategory.Work, Res.MNU_Mobile1 + WORK);
            TypeDicAddItem("Landline2",               (int)TEL_TYPE.Landline2,             TypeCategory.Home | TypeCategory.Telephone, Res.MNU_Home + "(2)");
            TypeDicAddItem("Landline.Private2",       (int)TEL_TYPE.LandlinePrivate2,      TypeCategory.Home | TypeCategory.Telephone, Res.MNU_Home + "2");
            TypeDicAddItem("Landline.Business2",      (int)TEL_TYPE.LandlineBusiness2,     TypeCategory.Work | TypeCategory.Telephone, Res.MNU_Office + "2");
            TypeDicAddItem("Fax",                     (int)TEL_TYPE.Fax,                   TypeCategory.Fax, Res.MNU_Fax + OTHERS);
            TypeDicAddItem("Fax.Private",             (int)TEL_TYPE.FaxPrivate,            TypeCategory.Fax, Res.MNU_HomeFax);
            TypeDicAddItem("Fax.Business",            (int)TEL_TYPE.FaxBusiness,           TypeCategory.Fax, Res.MNU_WorkFax);
            TypeDicAddItem("Etc",                     (int)TEL_TYPE.Etc,                   TypeCategory.Other, Res.MNU_Etc);
            TypeDicAddItem("Video.Private",           (int)TEL_TYPE.VideoPrivate,          TypeCategory.Home | TypeCategory.Video, Res.MNU_CamTel + PRIVATE);
            TypeDicAddItem("Video.Business",          (int)TEL_TYPE.VideoBusiness,         TypeCategory.Work | TypeCategory.Video, Res.MNU_CamTel + WORK);
            TypeDicAddItem("Video",                   (int)TEL_TYPE.Video,                 TypeCategory.Home | TypeCategory.Video, Res.MNU_CamTel + OTHERS);
            TypeDicAddItem("Pager",                   (int)TEL_TYPE.Pager,                 TypeCategory.Other, Res.MNU_Pager);
            TypeDicAddItem("PushToTalk",              (int)TEL_TYPE.PushToTalk,            TypeCategory.Other, Res.MNU_PushToTalk);
            TypeDicAddItem("DTMF",                    (int)TEL_TYPE.DTMF,                  TypeCategory.Other, Res.MNU_DTMF);
            TypeDicAddItem("BBS",                     (int)TEL_TYPE.BBS,                   TypeCategory.Other, Res.MNU_BBS);
            TypeDicAddItem("Modem",                   (int)TEL_TYPE.Modem,                 TypeCategory.Other, Res.MNU_Modem);
            TypeDicAddItem("CarPhone",                (int)TEL_TYPE.CarPhone,              TypeCategory.Other, Res.MNU_CarPhone);
            TypeDicAddItem("ISDN",                    (int)TEL_TYPE.ISDN,                  TypeCategory.Other, Res.MNU_ISDN);
            TypeDicAddItem("PCS",                     (int)TEL_TYPE.PCS,                   TypeCategory.Other, Res.MNU_PCS);
            TypeDicAddItem("VoiceMessage",            (int)TEL_TYPE.VoiceMessage,          TypeCategory.Other, Res.MNU_VoiceMesssage);
            // Company and CompanyMain both show MNU_Office but keep distinct keys and values, so a
            // list shows the same text twice.
            TypeDicAddItem("Company",                 (int)TEL_TYPE.Company,               TypeCategory.Work, Res.MNU_Office);
            TypeDicAddItem("Callback",                (int)TEL_TYPE.Callback,              TypeCategory.Other, Res.MNU_Callback);
            TypeDicAddItem("TTY/TDD",                 (int)TEL_TYPE.TTYTDD,                TypeCategory.Other, "TTY/TDD");
            TypeDicAddItem("Telex",                   (int)TEL_TYPE.Telex,                 TypeCategory.Other, "Telex");
            TypeDicAddItem("Radio",                   (int)TEL_TYPE.Radio,                 TypeCategory.Other, Res.MNU_RadioTel);
            TypeDicAddItem("InternetPhone",           (int)TEL_TYPE.InternetPhone,         TypeCategory.InternetPhone, Res.MNU_InternetCall);
            TypeDicAddItem("InternetPhone.Private",   (int)TEL_TYPE.InternetPhonePrivate,  TypeCategory.InternetPhone, Res.MNU_InternetPhone + PRIVATE);
            TypeDicAddItem("InternetPhone.Business",  (int)TEL_TYPE.InternetPhoneBusiness, TypeCategory.InternetPhone, Res.MNU_InternetPhone + WORK);
            TypeDicAddItem("VOIP",                    (int)TEL_TYPE.VOIP,                  TypeCategory.InternetPhone, Res.MNU_InternetPhone);
            TypeDicAddItem("VOIP.Private",            (int)TEL_TYPE.VOIPPrivate,           TypeCategory.InternetPhone, Res.MNU_InternetPhone + "(" + Res.MNU_Private + ")");
            TypeDicAddItem("VOIP.Business",           (int)TEL_TYPE.VOIPBusiness,          TypeCategory.InternetPhone, Res.MNU_InternetPhone + "(" + Res.MNU_Business + ")");
            // VSecretary is registered under the key "Secretary". No entry registers Assistant
            // (38), so GetTypeKeyString gives null and GetTypeCategory gives TypeCategory.None for
            // it.
            TypeDicAddItem("Secretary",               (int)TEL_TYPE.VSecretary,            TypeCategory.Other, Res.MNU_AssistantTelephone);
            TypeDicAddItem("CompanyMain",             (int)TEL_TYPE.CompanyMain,           TypeCategory.Work, Res.MNU_Office);
            TypeDicAddItem("Main",                    (int)TEL_TYPE.Main,                  TypeCategory.Other, Res.MNU_MainTelNum);
            TypeDicAddItem("Pager.Business",          (int)TEL_TYPE.PagerBusiness,         TypeCategory.Other, Res.MNU_Pager);
            TypeDicAddItem("MMS",                     (int)TEL_TYPE.MMS,                   TypeCategory.Other, "MMS");
            // The key is "Custom" with a capital C. GetTypeByString maps both "Custom(...)" and
            // "custom(...)" to this entry through its prefix rule.
            TypeDicAddItem("Custom",                  (int)TEL_TYPE.Custom,                TypeCategory.Other, Res.MNU_Custom);
			#endregion
		}
		#endregion

		/// <summary>
		/// Produces the six label fragments for a template. TouchWiz, Android and WM, matched
		/// case-insensitively through the invariant upper-case form, get parenthesized Home, Work
		/// and Etc suffixes plus Telephone-prefixed forms. Any other name, empty included, gets
		/// parenthesized Private and Business suffixes and an empty OTHERS. A null templateName
		/// throws NullReferenceException at ToUpper.
		/// </summary>
		private static void CustomizeString(string templateName, ref string HOME, ref string WORK, ref string OTHERS, ref string PRIVATE, ref string OFFICE, ref string LANDLINE)
		{
			if (templateName.ToUpper(CultureInfo.InvariantCulture) == "TOUCHWIZ" || templateName.ToUpper(CultureInfo.InvariantCulture) == "ANDROID" || templateName.ToUpper(CultureInfo.InvariantCulture) == "WM")
			{
				HOME = string.Format("({0})", Res.MNU_Home);
				WORK = string.Format("({0})", Res.MNU_Work);
				OTHERS = string.Format("({0})", Res.MNU_Etc);
				// PRIVATE, OFFICE and LANDLINE reuse the HOME, WORK and OTHERS values assigned
				// just above, so this order of assignments matters.
				PRIVATE = string.Format("{0}{1}", Res.MNU_Telephone, HOME);
				OFFICE = string.Format("{0}{1}", Res.MNU_Telephone, WORK);
				LANDLINE = string.Format("{0}{1}", Res.MNU_Telephone, OTHERS);
			}
			else
			{
				HOME = string.Format("({0})", Res.MNU_Private);/* Home */
				WORK = string.Format("({0})", Res.MNU_Business);/* Work */
				OTHERS = string.Empty;
				PRIVATE = Res.MNU_Home;/* Private */
				OFFICE = Res.MNU_Office;/* Office */
				LANDLINE = Res.MNU_Home;/* Landline */
			}
		}

		#region Separator

		/// <summary>
		/// Runs once, before the first use of TelNumbers. It allocates both tables and fills them
		/// with the default template, so lookups work without an explicit InitTypeDictionary call.
		/// </summary>
		static TelNumbers()
        {
            if (_typeDic == null)
            {
                _typeDic = new Dictionary<string, pbComboItem>();
                _reversetypeDic = new Dictionary<TEL_TYPE, string>();
                InitTypeDictionary(string.Empty);

            }
        }

		#region protected Properties

		/// <summary>
		/// Returns the live table, not a copy. Changes made through it are seen by every TelNumbers
		/// lookup and are discarded by the next InitTypeDictionary.
		/// </summary>
		internal static Dictionary<string, pbComboItem> TypeDic
        {
            get
            {
                return _typeDic;
            }
        }

        internal static Dictionary<TEL_TYPE, string> ReverseTypeDic
        {
			get
			{
				return _reversetypeDic;
			}
		}
		#endregion

		#region private member function

		/// <summary>
		/// Adds to both tables in one step so they stay paired, building the combo item with
		/// itemName as its label. A repeated key throws from the first Add before the second runs.
		/// A repeated value throws from the second Add, leaving the key already in _typeDic.
		/// </summary>
		private static void TypeDicAddItem(string key, int itemValue, TypeCategory icon, string itemName)
        {
            _typeDic.Add(key, new pbComboItem(itemName, itemValue, icon, true));
            _reversetypeDic.Add((TEL_TYPE)itemValue, key);

        }
		#endregion
		#endregion

		#region static function

		/// <summary>
		/// Returns the custom label for a Custom number whose TypeString contains "(", and
		/// otherwise the table key for Type. For example, Mobile gives "Mobile", and Custom
		/// labelled "Gym" (no parenthesis) gives "Custom". This is the same rule as
		/// PhonebookTypeHelper.IsCustomType, written out here because that helper takes a
		/// CommonTypeElement.
		/// </summary>
		public string GetTypeString()
        {
            if (Type == TEL_TYPE.Custom && TypeString != null && TypeString.Contains("("))
                return TypeString;

            return GetTypeKeyString(Type);
        }

        /// <summary>
        /// Scans the key table for an item whose value equals Type. Returns that item's icon
        /// category, or TypeCategory.None when Type has no entry, e.g. TEL_SIM (98).
        /// </summary>
        public TypeCategory GetTypeCategory()
        {
            return TypeDic.GetCategory((int)Type);
        }


        /// <summary>
        /// Key-to-enum lookup through the shared extension: an exact, case-sensitive match on keys
        /// such as "Fax.Business", plus the prefix rule that turns "Custom..." or "custom..." into
        /// Custom. Null, empty and unknown keys give 0, which is TEL_TYPE.None even though the
        /// extension returns it as CommonTypeElement.TYPE.None.
        /// </summary>
        internal static TEL_TYPE GetTypeByString(string value)
        {
            return (TEL_TYPE)(TypeDic.GetTypeByString(value));
        }
       
        /// <summary>
        /// Reverse lookup through _reversetypeDic. TryGetValue overwrites key with null when the
        /// value is missing, so unregistered values such as Assistant or TEL_UNKNOWN return null,
        /// not the empty string. The CommonTypeElement lookup returns an empty string in that case
        /// instead.
        /// </summary>
        public static string GetTypeKeyString(TEL_TYPE type)
        {
            string key = "";
			_reversetypeDic.TryGetValue(type, out key);

			return key;
            
        }
       
        #endregion

        #region override
        /// <summary>
        /// The number text, so a TelNumbers shown in a list or concatenated into a string appears
        /// as its number.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
        #endregion

        #region public member property
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Value);
            }
        }

        /// <summary>
        /// Also treats a number made only of spaces as empty, so "   " gives true. Only the space
        /// character is removed, so a tab still counts as content. IsEmpty is tested first, so
        /// Replace never runs on a null Value.
        /// </summary>
        public bool IsEmptyTelNum
        {
            get
            {
                return IsEmpty || Value.Replace(" ", "").Length == 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base for phonebook fields whose kind is a CommonTypeElement.TYPE: typed text values,
    /// organizations, event days and addresses. It owns two static tables shared by every subclass:
    /// TypeDic with all keys, and GeneralTypeDic, a smaller set of location-style keys that
    /// NormalData consults first. Subclasses supply IsEmpty and may override Initialize, which the
    /// constructor calls.
    /// </summary>
    [Serializable]
    public abstract class CommonTypeElement :IHasType<CommonTypeElement.TYPE>, IPhonoebookElement
    {
        /// <summary>
        /// Values are explicit, 0 to 39, so member order does not matter, but some look-alike
        /// aliases resolve differently. HOME is Home (6) while ADDR_HOME and URL_HOME are Private
        /// (1). WORK is Work (7) while ADDR_WORK and BUSINESS are Office (2). OFFICE near the end
        /// is Work (7), not Office.
        /// </summary>
        public enum TYPE
        {
            None = 0,
            Private = 1,
            Office = 2,
            Other = 3,
            Mobile = 4,
            Custom = 5,
            Home = 6,
            Work = 7,
            AIM = 8,
            WindowsLive = 9, 
            Yahoo = 10,
            Skype = 11, 
            QQ = 12,
            GoogleTalk = 13,
            ICQ = 14,
            Jabber = 15,
            Default = 16,
            SPOUSE = 17,
            CHILD = 18,
            MOTHER = 19,
            FATHER = 20,
            PARENT = 21,
            BROTHER = 22,
            SISTER = 23,
            FRIEND = 24,
            MANAGER = 25,
            ASSISTANT = 26,
            PARTNER = 27,
            DOMESTICPARTNER = 28,
            REFERDBY = 29,
            RELATIVE = 30,
            // Names that the device data service (024/107) uses.
            Unknown = None,
            OTHER = Other,
            /// <summary>
            /// OTHER_FAX (31) is a new value with no table entry, so GetTypeKeyString returns ""
            /// for it.
            /// </summary>
            OTHER_FAX = 31,
            // Names that the backup-file converters (051) and the BlackBerry backup reader use.
            NONE_TYPE = None, EMAIL_UNDEF = None, URL_UNDEF = None, RELATION_UNDEF = None, IM_UNDEF = None, ADDR_UNDEF = None,
            HOME = Home, HOME_TYPE = Home, EMAIL_INTERNET = Home, HOME_PAGE = Home, ADDR_HOME = Private,
            WORK = Work, WORK_TYPE = Work, EMAIL_OINTERNET = Work, BUSINESS_PAGE = Work, ADDR_WORK = Office,
            OTHERS_TYPE = Other, EMAIL_PREF = Other, DEF_PAGE = Other, ADDR_PREF = Other,
            CUSTOM = Custom, EMAIL_CUSTOM = Custom, ADDR_CUSTOM = Custom,
            /// <summary>
            /// UNDEF and OK are Default (16), not None, unlike EMAIL_UNDEF, ADDR_UNDEF and the
            /// other *_UNDEF names on the line above.
            /// </summary>
            UNDEF = Default, OK = Default,
            AIM_TYPE = AIM, MSN = WindowsLive, MSN_TYPE = WindowsLive, YAHOO = Yahoo, YAHOO_TYPE = Yahoo,
            SKYPE = Skype, SKYPE_TYPE = Skype, QQ_TYPE = QQ, GTALK = GoogleTalk, ICQ_TYPE = ICQ, JABBER = Jabber, JABBER_TYPE = Jabber,
            MOTHER_TYPE = MOTHER, RELATION_MOTHER = MOTHER, FATHER_TYPE = FATHER, RELATION_FATHER = FATHER,
            PARENT_TYPE = PARENT, RELATION_PARENT = PARENT, BROTHER_TYPE = BROTHER, RELATION_BROTHER = BROTHER,
            SISTER_TYPE = SISTER, RELATION_SISTER = SISTER, CHILD_TYPE = CHILD, RELATION_CHILD = CHILD,
            FRIEND_TYPE = FRIEND, RELATION_FRIEND = FRIEND, SPOUSE_TYPE = SPOUSE, RELATION_SPOUSE = SPOUSE,
            PARTNER_TYPE = PARTNER, RELATION_PARTNER = PARTNER, ASSIST_TYPE = ASSISTANT, RELATION_ASSISTANT = ASSISTANT,
            MANAGER_TYPE = MANAGER, RELATION_MANAGER = MANAGER,
            // Names that the sync providers (116) use.
            TYPE_HOME = Home,
            EMAIL_HOME = Home,
            URL_HOME = Private,
            HOMEPAGE_HOME = Home,
            ADDRESS_HOME = Home,
            TYPE_WORK = Work,
            URL_WORK = Office,
            HOMEPAGE_WORK = Work,
            ADDRESS_WORK = Work,
            BUSINESS = Office,
            ADDRESS_OFFICE = Office,
            TYPE_OTHER = Other,
            ADDRESS_OTHER = Other,
            IM_OTHER = Other,
            TYPE_CUSTOM = Custom,
            IM_CUSTOM = Custom,
            IM_AIM = AIM,
            IM_MSN = WindowsLive,
            IM_YAHOO = Yahoo,
            IM_SKYPE = Skype,
            IM_QQ = QQ,
            IM_GTALK = GoogleTalk,
            IM_JABBER = Jabber,
            REFERREDBY = REFERDBY,
            RELATION_REFFERED = REFERDBY,
            IM_ICHAT = 32,
            SNS = 33,
            // Names that the Google contacts provider (116) uses.
            TYPE_NONE = None,
            TYPE_CALLBACK = 34,
            TYPE_RADIO = 35,
            TYPE_BLOG = 36,
            TYPE_PROFILE = 37,
            TYPE_TALK = GoogleTalk,
            TYPE_AIM = AIM,
            TYPE_YAHOO = Yahoo,
            TYPE_SKYPE = Skype,
            TYPE_QQ = QQ,
            TYPE_MSN = WindowsLive,
            TYPE_ICQ = ICQ,
            TYPE_JABBER = Jabber,
            TYPE_SPOUSE = SPOUSE,
            TYPE_CHILDREN = CHILD,
            TYPE_MOTHER = MOTHER,
            TYPE_FATHER = FATHER,
            TYPE_PARENT = PARENT,
            TYPE_BROTHER = BROTHER,
            TYPE_SISTER = SISTER,
            TYPE_FRIEND = FRIEND,
            TYPE_MANAGER = MANAGER,
            TYPE_ASSISTANT = ASSISTANT,
            TYPE_PARTNER = PARTNER,
            TYPE_DOMESTIC_PARTNER = DOMESTICPARTNER,
            TYPE_REFFERED_BY = REFERDBY,
            TYPE_RELATIVE = RELATIVE,
            // Names that the Yahoo contacts provider (116) uses.
            TEXT_LINE = Other,
            TEXT_MSN = WindowsLive,
            GOOGLE = GoogleTalk,
            CELL = Mobile,
            OFFICE = Work,
            YAHOOPHONE = 38,
            TEXT_HOMEPAGE = 39
        };

        /// <summary>
        /// Fills both tables with the default template before the first use of CommonTypeElement,
        /// which includes constructing any subclass instance.
        /// </summary>
        static CommonTypeElement()
        {
            InitTypeDictionary(string.Empty);
        }

        #region Property
        [XmlIgnore]
        private static Dictionary<string, pbComboItem> _GeneralTypeDic;
        /// <summary>
        /// Location-style keys only, rebuilt together with TypeDic. It has no "None" entry, so
        /// NormalData falls back to TypeDic for None and for messenger and relation types.
        /// </summary>
        public static Dictionary<string, pbComboItem> GeneralTypeDic
        {
            get { return CommonTypeElement._GeneralTypeDic; }
        }

        #endregion
        #region Dictionary
        #region initialize dictionary
        [XmlIgnore]
        private static Dictionary<string, pbComboItem> _typeDic;
        /// <summary>
        /// Returns the live table, not a copy. InitTypeDictionary clears and refills this same
        /// instance once it exists.
        /// </summary>
        public static Dictionary<string, pbComboItem> TypeDic
        {
            get { return _typeDic; }
        }
        /// <summary>
        /// Creates or clears both tables, then refills them for the template. Unlike the TelNumbers
        /// version, it checks for null itself, because the static constructor calls it directly
        /// with nothing allocated yet. Both tables use Dictionary.Add underneath, so a repeated key
        /// throws.
        /// </summary>
        public static void InitTypeDictionary(string templateName)
        {
            if (_typeDic == null)
                _typeDic = new Dictionary<string, pbComboItem>();
            else
                _typeDic.Clear();

            if (_GeneralTypeDic == null)
                _GeneralTypeDic = new Dictionary<string, pbComboItem>();
            else
                _GeneralTypeDic.Clear();

            string WORK;
            string DEFAULT;
            string PRIVATE;
            // CustomizeString fills WORK, DEFAULT and PRIVATE, and AddingTypesToGeneralTypeDic
            // takes WORK, PRIVATE and DEFAULT. The names line up, so each label reaches the
            // matching parameter.
            CustomizeString(templateName, out WORK, out DEFAULT, out PRIVATE);
            AddingTypesToGeneralTypeDic(WORK, PRIVATE, DEFAULT);

             AddingTypesToTypeDic(WORK, DEFAULT);
        }

        /// <summary>
        /// "business" and "office" both map to Office (2), so a value-to-key lookup for Office
        /// returns whichever of the two the enumeration meets first. "private" uses the template's
        /// PRIVATE label, which differs from TypeDic's fixed MNU_Home only for Android under a
        /// Korean resource culture.
        /// </summary>
        private static void AddingTypesToGeneralTypeDic(string WORK, string PRIVATE, string DEFAULT)
        {
            GeneralTypeDicAddItem("mobile", (int)TYPE.Mobile, TypeCategory.Mobile, Res.MNU_Mobile1);
            GeneralTypeDicAddItem("private", (int)TYPE.Private, TypeCategory.Home, PRIVATE );
			GeneralTypeDicAddItem("business", (int)TYPE.Office, TypeCategory.Home, WORK);
			GeneralTypeDicAddItem("office", (int)TYPE.Office, TypeCategory.Home, Res.MNU_Office);
            GeneralTypeDicAddItem("work", (int)TYPE.Work, TypeCategory.Other, Res.MNU_Work);
            GeneralTypeDicAddItem("other", (int)TYPE.Other, TypeCategory.Other, Res.MNU_Etc);
			GeneralTypeDicAddItem("home", (int)TYPE.Home, TypeCategory.Home, Res.MNU_Home);
			GeneralTypeDicAddItem("custom", (int)TYPE.Custom, TypeCategory.Other, Res.MNU_Custom);
          
            GeneralTypeDicAddItem("default", (int)TYPE.Default, TypeCategory.Other, DEFAULT);
        }

        /// <summary>
        /// Holds the location keys plus None, the messenger services and the X- relation keys. Here
        /// "private" always shows MNU_Home. Keys are case-sensitive, so GetTypeByString matches
        /// "X-SPOUSE" only in that exact spelling.
        /// </summary>
        private static void AddingTypesToTypeDic(string WORK, string DEFAULT)
        {
            TypeDicAddItem("None", (int)TYPE.None, TypeCategory.None, "NONE");
            TypeDicAddItem("mobile", (int)TYPE.Mobile, TypeCategory.Mobile, Res.MNU_Mobile1);
            TypeDicAddItem("private", (int)TYPE.Private, TypeCategory.Home, Res.MNU_Home);
            TypeDicAddItem("business", (int)TYPE.Office, TypeCategory.Home, WORK);
            TypeDicAddItem("office", (int)TYPE.Office, TypeCategory.Home, Res.MNU_Office );
            TypeDicAddItem("work", (int)TYPE.Work, TypeCategory.Other, Res.MNU_Work);
            TypeDicAddItem("other", (int)TYPE.Other, TypeCategory.Other, Res.MNU_Etc);
			TypeDicAddItem("home", (int)TYPE.Home, TypeCategory.Home, Res.MNU_Home);
			TypeDicAddItem("aim", (int)TYPE.AIM, TypeCategory.Other, "AIM");
            TypeDicAddItem("windowslive", (int)TYPE.WindowsLive, TypeCategory.Other, "Windows Live");
            TypeDicAddItem("yahoo", (int)TYPE.Yahoo, TypeCategory.Other, "Yahoo");
            TypeDicAddItem("skype", (int)TYPE.Skype, TypeCategory.Other, "Skype");
            TypeDicAddItem("qq", (int)TYPE.QQ, TypeCategory.Other, "QQ");
            TypeDicAddItem("googletalk", (int)TYPE.GoogleTalk, TypeCategory.Other, Res.MNU_Hangouts);
            TypeDicAddItem("icq", (int)TYPE.ICQ, TypeCategory.Other, "ICQ");
            TypeDicAddItem("jabber", (int)TYPE.Jabber, TypeCategory.Other, "Jabber");
			TypeDicAddItem("custom", (int)TYPE.Custom, TypeCategory.Other, Res.MNU_Custom);
         
            TypeDicAddItem("default", (int)TYPE.Default, TypeCategory.Other, DEFAULT);
            TypeDicAddItem("X-SPOUSE", (int)TYPE.SPOUSE, TypeCategory.Other, Res.MNU_Spouse);
            TypeDicAddItem("X-CHILD", (int)TYPE.CHILD, TypeCategory.Other, Res.MNU_Child);
            TypeDicAddItem("X-MOTHER", (int)TYPE.MOTHER, TypeCategory.Other, Res.MNU_Mother);
            TypeDicAddItem("X-FATHER", (int)TYPE.FATHER, TypeCategory.Other, Res.MNU_Father);
            TypeDicAddItem("X-PARENT", (int)TYPE.PARENT, TypeCategory.Other, Res.MNU_Parent);
            TypeDicAddItem("X-BROTHER", (int)TYPE.BROTHER, TypeCategory.Other, Res.MNU_Brother);
            TypeDicAddItem("X-SISTER", (int)TYPE.SISTER, TypeCategory.Other, Res.MNU_Sister);
            TypeDicAddItem("X-FRIEND", (int)TYPE.FRIEND, TypeCategory.Other, Res.MNU_Friend);
            TypeDicAddItem("X-MANAGER", (int)TYPE.MANAGER, TypeCategory.Other, Res.MNU_Manager);
            TypeDicAddItem("X-ASSISTANT", (int)TYPE.ASSISTANT, TypeCategory.Other, Res.MNU_Assistant);
            TypeDicAddItem("X-PARTNER", (int)TYPE.PARTNER, TypeCategory.Other, Res.MNU_Partner);
            TypeDicAddItem("X-DOMESTICPARTNER", (int)TYPE.DOMESTICPARTNER, TypeCategory.Other, Res.MNU_DomesticPartner);
            TypeDicAddItem("X-REFERDBY", (int)TYPE.REFERDBY, TypeCategory.Other, Res.MNU_ReferedBy);
            TypeDicAddItem("X-RELATIVE", (int)TYPE.RELATIVE, TypeCategory.Other, Res.MNU_Relative);

        }
        /// <summary>
        /// Chooses three labels by template. PRIVATE starts as MNU_Home and becomes MNU_Private
        /// only for Android when the resource culture's English name is "Korean (Korea)"; the
        /// culture is read only when the template is Android. TouchWiz and Android then get
        /// MNU_Work and MNU_Etc. Every other name, empty included, gets MNU_Office and MNU_Defalut
        /// and resets PRIVATE to MNU_Home. The switch assigns WORK and DEFAULT on every path, as
        /// out parameters require.
        /// </summary>
        private static void CustomizeString(string templateName, out string WORK, out string DEFAULT, out string PRIVATE)
        {
            PRIVATE = Res.MNU_Home;

			if (templateName.ToUpper(CultureInfo.InvariantCulture) == "ANDROID" && Res.Culture.EnglishName == "Korean (Korea)")
			{
				PRIVATE = Res.MNU_Private;
			}

            switch (templateName.ToUpper(CultureInfo.InvariantCulture))
            {
                case "TOUCHWIZ":
                case "ANDROID":
                    WORK = Res.MNU_Work;
                    DEFAULT = Res.MNU_Etc;
                    break;
                default:
                    WORK = Res.MNU_Office;
                    DEFAULT = Res.MNU_Defalut;
                    PRIVATE = Res.MNU_Home;
					break;
            }
        }
        #endregion
        #endregion

        #region Apis
        /// <summary>
        /// The four-argument call resolves to TypeDictionaryExtension.Add, since Dictionary.Add
        /// takes only two. That extension wraps the label, value and icon in a combo item.
        /// </summary>
        private static void TypeDicAddItem(string key, int itemValue, TypeCategory icon, string itemName)
        {
            _typeDic.Add(key, itemValue, icon, itemName);
        }
        private static void GeneralTypeDicAddItem(string key, int itemValue, TypeCategory icon, string itemName)
        {

            _GeneralTypeDic.Add(key, itemValue, icon, itemName);
        }
        #endregion
        #region Apis - not dependent on specific TYPE

        /// <summary>
        /// Returns the custom label when IsCustomType holds, and otherwise the key from the virtual
        /// GetTypeKeyString, so NormalData gets GeneralTypeDic keys first. For example, Home gives
        /// "home"; Custom with TypeString "Custom(Gym)" gives "Custom(Gym)"; Custom with "Gym"
        /// gives "custom".
        /// </summary>
        public string GetTypeString()
        {
            if (IsCustomType)
                return TypeString;
            else
                return GetTypeKeyString(Type);
        }

        /// <summary>
        /// Null or empty gives None before any lookup; otherwise TypeDic decides. "work" gives Work
        /// (7). "Work" gives None, because keys are case-sensitive and it is shorter than the
        /// six-character prefix test. "custom(Gym)" gives Custom (5).
        /// </summary>
        internal static TYPE GetTypeByString(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return (TYPE)(TypeDic.GetTypeByString(value));
            }
            return CommonTypeElement.TYPE.None;
        }

        /// <summary>
        /// Returns the first key in TypeDic whose value matches, or "" when none does. Virtual so
        /// that NormalData can try GeneralTypeDic first.
        /// </summary>
        public virtual string GetTypeKeyString(TYPE type)
        {
            return TypeDic.GetKeyString((int)type);
        }
        #endregion

        #region Property

        public virtual TYPE Type
        {
            get;
            set;
        }

        public string TypeString { get; set; }

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Custom only when Type is Custom and TypeString contains "("; see PhonebookTypeHelper.
        /// </summary>
        public bool IsCustomType
        {
            get { return PhonebookTypeHelper.IsCustomType(this); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Calls the virtual Initialize. C# dispatches to a subclass override before that
        /// subclass's constructor body runs, so an override such as Addresses.Initialize runs at
        /// this point on an object whose own constructor has not yet run.
        /// </summary>
        public CommonTypeElement()
        {
            Initialize();
        }
        #endregion

        #region Interface function
        public virtual void Initialize()
        {
            Type = TYPE.None;
            TypeString = string.Empty;
        }
        #endregion 
    }
    #region Helper
    /// <summary>
    /// An element counts as custom only when Type is Custom and TypeString contains "(".
    /// "custom(Gym)" qualifies; "Gym" and null do not. TypeString is checked for null before
    /// Contains, so a null label yields false rather than throwing.
    /// </summary>
    internal class PhonebookTypeHelper
    {
        public static bool IsCustomType( CommonTypeElement data)
        {
            return data.Type == CommonTypeElement.TYPE.Custom && data.TypeString != null && data.TypeString.Contains("(");
        }
    }
    #endregion
    /// <summary>
    /// A typed string: Value holds the text, and the inherited Type and TypeString hold its kind.
    /// Key lookups prefer the general table.
    /// </summary>
    [Serializable]
    public class NormalData : CommonTypeElement, ICloneable
    {
        #region Apis
        public string Value { get; set; }
        #endregion 

        #region Property
        public override bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Value);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor has already run CommonTypeElement.Initialize. This call runs
        /// NormalData's own Initialize so that Value is set as well.
        /// </summary>
        public NormalData()
        {
            Initialize();
        }
        #endregion

        #region Interface function

        /// <summary>
        /// Declared virtual rather than override, so it hides the base Initialize instead of
        /// replacing it. The base constructor, and any call through a CommonTypeElement reference,
        /// reach the base version, which leaves Value untouched.
        /// </summary>
        public virtual void Initialize()
        {
            Type = TYPE.None;
            TypeString = string.Empty;
            Value = string.Empty;
        }

		/// <summary>
		/// Shallow copy through MemberwiseClone; the copy shares the same string instances.
		/// </summary>
		public virtual object Clone()
		{
			NormalData _normal = (NormalData)this.MemberwiseClone();
			return _normal;
		}
        #endregion

        #region Override
        public override string ToString()
        {
            return Value;
        }

        #endregion

        /// <summary>
        /// Tries GeneralTypeDic first and falls back to TypeDic only on an empty result. Office
        /// gives "business" or "office" from the general table, AIM gives "aim" from TypeDic, and
        /// None gives "None" from TypeDic, since the general table has no None entry.
        /// </summary>
        public override string GetTypeKeyString(TYPE type)
        {
            string str = CommonTypeElement.GeneralTypeDic.GetKeyString((int)type);
            if (String.IsNullOrEmpty(str))
                str = base.GetTypeKeyString(type);
            return str;
        }
    }

   [Serializable]
    public class Organization : CommonTypeElement, ICloneable
    {
        /// <summary>
        /// Sets the three strings to empty after the base constructor has reset Type and
        /// TypeString. Organization does not override Initialize, so a later Initialize call resets
        /// only the type fields.
        /// </summary>
        public Organization()
        {
            Name = String.Empty;
            Department = String.Empty;
            Position = String.Empty;
        }

        #region Apis
        public string Name { get; set; }

        public string Department { get; set; }

        public string Position { get; set; }

        /// <summary>
        /// Shallow copy through MemberwiseClone; Name, Department and Position share their string
        /// instances with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Null-aware equality: two nulls are equal, and one null is not. Otherwise Type and the
        /// three strings must match through string ==, which is ordinal and case-sensitive and
        /// treats null as equal only to null. TypeString is not compared, so two Custom
        /// organizations with different labels count as equal.
        /// </summary>
        public static bool CompareOrganization(Organization srcOrg, Organization dstOrg)
        {
            if (srcOrg == null)
            {
                return dstOrg == null;
            }

            if (dstOrg == null)
            {
                return false;
            }

            return (srcOrg.Type == dstOrg.Type
                && srcOrg.Name == dstOrg.Name
                && srcOrg.Department == dstOrg.Department
                && srcOrg.Position == dstOrg.Position);
        }


        #endregion
        #region Property
        /// <summary>
        /// Looks only at the three strings; an organization with a Type but no text counts as
        /// empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return String.IsNullOrEmpty(Name) && String.IsNullOrEmpty(Department) && String.IsNullOrEmpty(Position);
            }
        }
        #endregion
    }
    /// <summary>
    /// A dated entry of a contact. Date uses DateTime.MinValue as its unset marker. DateTimeString
    /// and DateType are separate values that nothing here keeps in step with Date.
    /// </summary>
    [Serializable]
    public class EventDay : CommonTypeElement, ICloneable
    {
        #region Apis
        public string DateTimeString { get; set; }
        public System.DateTime Date
        {
            get { return this._date; }
            set { this._date = value; }
        }

        public int DateType { get; set; }

        #endregion


        #region member variable
        private DateTime _date;
        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor has already reset Type and TypeString; this sets the unset date
        /// marker and DateType 0.
        /// </summary>
        public EventDay()
        {
            Date = DateTime.MinValue;
            DateType = 0;
        }
        #endregion

        #region Interface
        /// <summary>
        /// Shallow copy; DateTime is a value type, so the copy holds its own Date.
        /// </summary>
        public object Clone()
        {
            return (EventDay)this.MemberwiseClone();
        }
        #endregion

        #region Property
        /// <summary>
        /// Empty while Date is still DateTime.MinValue, the constructor's value. Type, DateType and
        /// DateTimeString are not considered.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return Date.ToString().Length <= 0 || Date == DateTime.MinValue;
            }
        }
        #endregion

        /// <summary>
        /// Returns null for any date in year 1, which covers DateTime.MinValue, so callers must
        /// accept a null result. Other dates use DateTime's default formatting for the current
        /// culture.
        /// </summary>
        public override string ToString()
        {

            if (Date.Year == 1)
            {
                return null;
            }
            else
            {
                return Date.ToString();
            }


        }
    }

    /// <summary>
    /// A postal address split into parts. The inherited Type gives its kind (home, work, custom,
    /// ...) and DomesticType says whether it is domestic or international.
    /// </summary>
    [Serializable]
    public class Addresses : CommonTypeElement, ICloneable
    {
        /// <summary>
        /// Values 0 to 3 in declaration order; every later name is an alias of one of them.
        /// </summary>
        public enum DOMESTIC_TYPE
        {
            None = 0,
            Domestic,
            International,
            Other,
            // Names that the backup-file converters (051) use.
            UNDEF = None, DOMEST_UNDEF = None,
            DOMESTIC = Domestic, DOMEST_DOMESTIC = Domestic,
            INTERNATIONAL = International, DOMEST_INTERNATIONAL = International,
            OTHER = Other, DOMEST_OTHER = Other,
            // Names that the sync providers (116) use.
            DOMESTIC_DOMESTIC = Domestic,
            // Names that the Yahoo contacts provider (116) uses.
            POSTAL = Domestic
        }

        #region Apis
        /// <summary>
        /// Reads and writes the inherited Type directly, so both names always show the same value.
        /// </summary>
        [Obsolete("Please use 'Type' instead of this. this is only for lower compatibility!")]
        [Browsable(false)]
        public CommonTypeElement.TYPE AddrType
        {
            get
            {
                return Type;
            }
            set
            {
                this.Type = value;
            }
        }

        public DOMESTIC_TYPE DomesticType { get; set; }

        public string AddrCountry { get; set; }

        public string AddrRegion { get; set; }

        public string AddrLocality { get; set; }

        public string AddrStreet { get; set; }

        public string AddrExt { get; set; }

        public string AddrPobox { get; set; }
        
        public string AddrPostalCode { get; set; }

        /// <summary>
        /// Has its own storage and is not linked to AddrExt. Initialize, CompareAddress and IsEmpty
        /// do not use it.
        /// </summary>
        [Obsolete("Please use 'AddrExt' instead of this. this is only for lower compatibility!")]
        public string AddrNeighbor { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize runs twice: once from the base constructor through virtual dispatch, and
        /// again here. Both runs leave the same blank state.
        /// </summary>
        public Addresses()
        {
            Initialize();
        }
        #endregion

        #region Interface function
        /// <summary>
        /// Calls the base version to reset Type and TypeString, then blanks every address part and
        /// sets DomesticType to None.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            AddrCountry = string.Empty;
            AddrExt = string.Empty;
            AddrLocality = string.Empty;
            AddrPobox = string.Empty;
            AddrPostalCode = string.Empty;
            AddrRegion = string.Empty;
            AddrStreet = string.Empty;
            Type = CommonTypeElement.TYPE.None;
            DomesticType = DOMESTIC_TYPE.None;
        }
        #endregion

        #region Override
        /// <summary>
        /// The text comes from PhonebookItemHelper.ComposeFullAddressFromAddress.
        /// </summary>
        public override string ToString()
        {
            return PhonebookItemHelper.ComposeFullAddressFromAddress(this);
        }

		/// <summary>
		/// Shallow copy through MemberwiseClone; the address strings are shared with the original.
		/// </summary>
		public object Clone()
        {
            Addresses _Addresses = this.MemberwiseClone() as Addresses;
            return _Addresses;
		}

        /// <summary>
        /// Loose on address parts but strict on kinds. A part counts as different only when both
        /// sides are non-null and unequal, so null acts as a wildcard: AddrPobox null against "12"
        /// still matches, while "" against "12" does not. Type must match, TypeString must also
        /// match when Type is Custom, and DomesticType must match.
        /// </summary>
        public static bool CompareAddress(Addresses srcAddr, Addresses dstAddr)
        {
            if (srcAddr == null)
            {
                return dstAddr == null;
            }

            if (dstAddr == null)
            {
                return false;
            }

            if (srcAddr.AddrCountry != null && dstAddr.AddrCountry != null
                && srcAddr.AddrCountry != dstAddr.AddrCountry)
            {
                return false;
            }


            if (srcAddr.AddrExt != null && dstAddr.AddrExt != null
                && srcAddr.AddrExt != dstAddr.AddrExt)
            {
                return false;
            }

            if (srcAddr.AddrLocality != null && dstAddr.AddrLocality != null
                && srcAddr.AddrLocality != dstAddr.AddrLocality)
            {
                return false;
            }

            if (srcAddr.AddrPobox != null && dstAddr.AddrPobox != null
                && srcAddr.AddrPobox != dstAddr.AddrPobox)
            {
                return false;
            }

            if (srcAddr.AddrPostalCode != null && dstAddr.AddrPostalCode != null
                && srcAddr.AddrPostalCode != dstAddr.AddrPostalCode)
            {
                return false;
            }

            if (srcAddr.AddrRegion != null && dstAddr.AddrRegion != null
                && srcAddr.AddrRegion != dstAddr.AddrRegion)
            {
                return false;
            }

            if (srcAddr.AddrStreet != null && dstAddr.AddrStreet != null
                && srcAddr.AddrStreet != dstAddr.AddrStreet)
            {
                return false;
            }

            if (srcAddr.Type != dstAddr.Type)
            {
                return false;
            }
            // Type is already known to be equal here, so testing srcAddr.Type alone is enough. The
            // labels are compared with ==, where null equals only null.
            if (srcAddr.Type == TYPE.Custom && srcAddr.TypeString != dstAddr.TypeString)
            {
                return false;
            }

            if (srcAddr.DomesticType != dstAddr.DomesticType)
            {
                return false;
            }

            return true;
        }

        #endregion
        #region Property
        /// <summary>
        /// Empty when all seven address parts are null or empty. Type, DomesticType and
        /// AddrNeighbor are ignored.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(AddrCountry)
                    && string.IsNullOrEmpty(AddrExt)
                    && string.IsNullOrEmpty(AddrLocality)
                    && string.IsNullOrEmpty(AddrPobox)
                    && string.IsNullOrEmpty(AddrPostalCode)
                    && string.IsNullOrEmpty(AddrRegion)
                    && string.IsNullOrEmpty(AddrStreet);
            }
        }
        #endregion
    }

    #region Dictionary class


    /// <summary>
    /// Lookups shared by TelNumbers and CommonTypeElement over string-keyed combo-item tables. Key
    /// to value is a hash lookup; value to key and value to category are linear scans that return
    /// the first match in enumeration order.
    /// </summary>
    public static class TypeDictionaryExtension
    {
        /// <summary>
        /// Wraps label, value and icon in a combo item; Dictionary.Add throws if the key is already
        /// present.
        /// </summary>
        internal static void Add(this Dictionary<string, pbComboItem> typeDic, string key, int itemValue, TypeCategory icon, string itemName)
        {
            typeDic.Add(key, new pbComboItem(itemName, itemValue, icon, true));
        }
        /// <summary>
        /// Works in ints so that both enums can use it, and its miss result 0 is None in each.
        /// Values shorter than six characters skip the prefix test and go straight to the exact
        /// lookup.
        /// </summary>
        internal static int GetTypeByString(this Dictionary<string, pbComboItem> typeDic, string value)
        {
            if (string.IsNullOrEmpty(value))
                return (int)CommonTypeElement.TYPE.None;
            else if (value.Length >= 6)
            {
                string subValue = value.Substring(0, 6);
                switch (subValue)
                {
                    // Any value of six or more characters that starts with "custom" or "Custom"
                    // maps to Custom, so "custom(Gym)" yields the Custom value. Whichever of the
                    // two keys the dictionary holds is used. The TelNumbers table registers only
                    // "Custom", not "custom".
                    case "custom":
                    case "Custom":
                        // The lowercase key is tried first, so in a table holding both spellings,
                        // "custom" wins.
                        if (typeDic.ContainsKey("custom")) return typeDic["custom"].ItemValue;
                        if (typeDic.ContainsKey("Custom")) return typeDic["Custom"].ItemValue;
                        // If neither spelling is registered, control continues to the exact lookup
                        // below.
                        break;
                }
            }

            // Exact, case-sensitive key match; a miss returns 0.
            return typeDic.ContainsKey(value) ? typeDic[value].ItemValue : (int)CommonTypeElement.TYPE.None;
        }
        /// <summary>
        /// Returns the first key whose item value matches in enumeration order. When several keys
        /// share a value, as "business" and "office" do, either may come back. Returns "" when no
        /// key matches.
        /// </summary>
        internal static string GetKeyString(this Dictionary<string, pbComboItem> typeDic, int typeValue)
        {
            foreach (KeyValuePair<string, pbComboItem> value in typeDic)
            {
                if (value.Value.ItemValue == typeValue)
                    return value.Key;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same scan as GetKeyString, but returns the item's icon category, or TypeCategory.None
        /// when no item has the value.
        /// </summary>
        internal static TypeCategory GetCategory(this Dictionary<string, pbComboItem> typeDic, int typeValue)
        {
            foreach (KeyValuePair<string, pbComboItem> value in typeDic)
            {
                if (value.Value.ItemValue == typeValue)
                    return value.Value.Icon;
            }
            return TypeCategory.None;
        }
       
    }
    #endregion

}
