/*
 * Defines the phone book's typed values (phone numbers, generic typed strings, organizations and
 * postal addresses) and the static string-keyed tables that turn their type enums into keys and
 * back. TelNumbers and NormalData each own one static dictionary from key to pbComboItem; a static
 * constructor fills it with the default template, and InitTypeDictionary refills it when a
 * template name is given. Every lookup goes through PhonebookTypedItemHelper, which maps a key to
 * the item's integer value and maps a value back to the first key or icon that carries it.
 * GetTypeString returns these keys rather than display labels, except that a Custom type whose
 * TypeString contains '(' is returned as stored, and GetTypeByString maps that text back to
 * Custom. Organization and Addresses add fields on TypedDataBase and offer static comparisons, and
 * all four value classes clone with MemberwiseClone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

using Microsoft.Win32;
using System.Xml.Serialization;

using CalleVex.Common;
using CalleVex.Common.Resources;



namespace CalleVex.Common.Data
{
	/// <summary>
	/// 주소평문의 type, value로 이루어진 일반적인 형식
	/// </summary>
    [Serializable()]
	public class TelNumbers : ICloneable
	{
        //////////////////////////////////////////////////////////////////////////
        #region Static Data Property

        [XmlIgnore]
        private static Dictionary<string, pbComboItem> _typeDic = null;

        // TelType에 따라 텍스트를 설정하기 위한 Dictionary
        public enum TEL_TYPE
        {
            /// <summary>
            /// Implicit numbering runs from Mobile = 1 to Custom = 43, and the explicit 44 to 58
            /// continue straight after it; the last five names reuse earlier values, so UNKNOWN is
            /// 0, CUSTOM is 43, OTHER is 13, and PHONE_MOBILE and VOICE are both 1.
            /// </summary>
            None = 0, Mobile, MobilePrivate, MobileBusiness, Landline, Landline2, LandlinePrivate, LandlinePrivate2, LandlineBusiness, LandlineBusiness2, Fax, FaxPrivate, FaxBusiness, Etc, Video, VideoPrivate, VideoBusiness,
            Pager, PushToTalk, DTMF, BBS, Modem, CarPhone, ISDN, PCS, VoiceMessage, VSecretary, Callback, TTYTDD, Telex, RadioTel, InternetPhone, InternetPhonePrivate, InternetPhoneBusiness, VOIP,
            VOIPPrivate, VOIPBusiness, Company, Assistant, CompanyMain, Main, PagerBusiness, MMS, Custom,
            // Names that the device data service uses.
            HomeFax = 44,
            OfficePager = 45,
            PersonalEtc = 46,
            TEL_OTHER = 47,
            TYPEOTHER = 48,
            Work = 49,
            // Names that the sync (057) uses.
            CELLULAR_2 = 50,
            HOME_VOICE = 51,
            BIZ_FAX = 52,
            BEEPER = 53,
            TDD = 54,
            // Names that the phone book widget uses: free-text number kinds, and the others' names.
            SIP = 55,
            GOVERMENT = 56,
            POST = 57,
            CUSTOMSERVICE = 58,
            /// <summary>
            /// An alias is only another name for the same number, so dictionary lookups and stored
            /// values cannot tell VOICE from Mobile or OTHER from Etc.
            /// </summary>
            UNKNOWN = None,
            CUSTOM = Custom,
            OTHER = Etc,
            PHONE_MOBILE = Mobile,
            VOICE = Mobile
        };

        /// <summary>
/// 전화번호 타입과 문자열을 연결시켜주는 Dictionary를 초기화한다.
/// 
/// TelNumbers class는 각 전화번호(TEL) 값마다 함께 들어갈 타입을
/// 문자열로 가지고 있다.
/// 
/// TelNumbers.TEL_TYPE enum을 문자열로 바꿔줄 때 이 Dictionary를 참고하면 된다.
/// </summary>
/// <param name="templateName"></param>
        public static void InitTypeDictionary(string templateName)
        {
            // No null check is needed, because the static constructor creates the dictionary
            // before any static member runs; Clear lets a second call re-add the same keys without
            // Dictionary.Add throwing, and templateName must be non-null because it is
            // upper-cased.
            _typeDic.Clear();

            string privateName = string.Empty;
            string businessName = string.Empty;
            string otherName = string.Empty;
            string landline = string.Empty;
            string office = string.Empty;
            string landlineOther = string.Empty;
            // Touchwiz 일 때 이름는 특수하게 처리
            if (templateName.ToUpper() == "TOUCHWIZ" || templateName.ToUpper() == "TOUCHWIZ2")
            {
                // For TOUCHWIZ or TOUCHWIZ2, matched in any letter case, the three suffixes are
                // parenthesised resource strings and the three landline labels are PHB_Telephone
                // followed by a suffix.
                privateName = string.Format("({0})", Res.PHB_HOME);
                businessName = string.Format("({0})", Res.PHB_PEP_Work);
                otherName = string.Format("({0})", Res.PHB_PEP_Etc);
                
                landline = string.Format("{0}{1}", Res.PHB_Telephone, privateName);
                office = string.Format("{0}{1}", Res.PHB_Telephone, businessName);
                landlineOther = string.Format("{0}{1}", Res.PHB_Telephone, otherName);
            }
            // 나머지 Template에 대해서는 정상 처리
            else
            {
                // The static constructor takes this branch with String.Empty; otherName stays
                // empty, so labels that append it, such as Fax, Video and InternetPhone, show the
                // bare resource string.
                privateName = string.Format("({0})", Res.PHB_PEP_Private);
                businessName = string.Format("({0})", Res.PHB_BUSINESS);
                otherName = string.Format("");
                landline = string.Format("{0}", Res.PHB_HOME);
                office = string.Format("{0}", Res.PHB_PEP_Office);
                landlineOther = Res.PHB_HOME;
            }

            // Only the label depends on the template: every key and integer value is the same in
            // both branches, and labels not built from the suffix variables, such as Landline2
            // (PHB_HOME plus "(2)"), are identical across templates.
            TypeDicAddItem("Mobile", (int)TEL_TYPE.Mobile, IconType.Mobile, Res.PHB_PEP_Mobile); 
            TypeDicAddItem("Mobile.Private", (int)TEL_TYPE.MobilePrivate, IconType.Mobile, Res.PHB_PEP_Mobile + privateName);
            TypeDicAddItem("Mobile.Business", (int)TEL_TYPE.MobileBusiness, IconType.Mobile, Res.PHB_PEP_Mobile + businessName);

            TypeDicAddItem("Landline", (int)TEL_TYPE.Landline, IconType.LandLine, landlineOther);
            TypeDicAddItem("Landline2", (int)TEL_TYPE.Landline2, IconType.LandLine, Res.PHB_HOME + "(2)");
            TypeDicAddItem("Landline.Private", (int)TEL_TYPE.LandlinePrivate, IconType.LandLine, landline);
            TypeDicAddItem("Landline.Private2", (int)TEL_TYPE.LandlinePrivate2, IconType.LandLine, Res.PHB_HOME + "(" + Res.PHB_PEP_Private + ")(2)");
            TypeDicAddItem("Landline.Business", (int)TEL_TYPE.LandlineBusiness, IconType.Office, office);
            TypeDicAddItem("Landline.Business2", (int)TEL_TYPE.LandlineBusiness2, IconType.Office, Res.PHB_PEP_Office + "2");

            TypeDicAddItem("Fax", (int)TEL_TYPE.Fax, IconType.Fax, Res.PHB_PEP_Fax + otherName);
            TypeDicAddItem("Fax.Private", (int)TEL_TYPE.FaxPrivate, IconType.Fax, Res.PHB_PEP_Fax + privateName);
            TypeDicAddItem("Fax.Business", (int)TEL_TYPE.FaxBusiness, IconType.Fax, Res.PHB_PEP_Fax + businessName);

            // "ETC" here and "Etc" at the end both carry value 13; they are distinct keys under
            // the default case-sensitive comparer, so GetTelType accepts either spelling, while
            // ConvertTypeToString returns whichever one the enumeration meets first.
            TypeDicAddItem("ETC", (int)TEL_TYPE.Etc, IconType.Etc, Res.PHB_PEP_Etc);

            TypeDicAddItem("Video", (int)TEL_TYPE.Video, IconType.CamTel, Res.PHB_PEP_CamTel + otherName);
            TypeDicAddItem("Video.Private", (int)TEL_TYPE.VideoPrivate, IconType.CamTel, Res.PHB_PEP_CamTel + privateName);
            TypeDicAddItem("Video.Business", (int)TEL_TYPE.VideoBusiness, IconType.CamTel, Res.PHB_PEP_CamTel + businessName);

            TypeDicAddItem("Pager", (int)TEL_TYPE.Pager, IconType.Pager, Res.PHB_PEP_Pager);
            TypeDicAddItem("PushToTalk", (int)TEL_TYPE.PushToTalk, IconType.PushtoTalk, Res.PHB_PEP_PushToTalk);
            TypeDicAddItem("DTMF", (int)TEL_TYPE.DTMF, IconType.EtcIcon, Res.PHB_PEP_DTMF);
            TypeDicAddItem("BBS", (int)TEL_TYPE.BBS, IconType.EtcIcon, Res.PHB_PEP_BBS);
            TypeDicAddItem("Modem", (int)TEL_TYPE.Modem, IconType.EtcIcon, Res.PHB_PEP_Modem);
            TypeDicAddItem("CarPhone", (int)TEL_TYPE.CarPhone, IconType.Carphone, Res.PHB_PEP_CarPhone);
            TypeDicAddItem("ISDN", (int)TEL_TYPE.ISDN, IconType.Carphone, Res.PHB_PEP_ISDN);
            TypeDicAddItem("PCS", (int)TEL_TYPE.PCS, IconType.Carphone, Res.PHB_PEP_PCS);
            TypeDicAddItem("VoiceMessage", (int)TEL_TYPE.VoiceMessage, IconType.Carphone, Res.PHB_PEP_VoiceMessage);
            TypeDicAddItem("Company", (int)TEL_TYPE.Company, IconType.CompanyTel, Res.PHB_PEP_Office);
            TypeDicAddItem("Callback", (int)TEL_TYPE.Callback, IconType.EtcIcon, "Callback");
            TypeDicAddItem("TTY/TDD", (int)TEL_TYPE.TTYTDD, IconType.EtcIcon, "TTY/TDD");
            TypeDicAddItem("Telex", (int)TEL_TYPE.Telex, IconType.EtcIcon, "Telex");
            TypeDicAddItem("RadioTel", (int)TEL_TYPE.RadioTel, IconType.RadioTel, Res.PHB_PEP_RadioTel);

            TypeDicAddItem("InternetPhone", (int)TEL_TYPE.InternetPhone, IconType.InternetPhone, Res.PHB_PEP_InternetPhone + otherName);
            TypeDicAddItem("InternetPhone.Private", (int)TEL_TYPE.InternetPhonePrivate, IconType.InternetPhone, Res.PHB_PEP_InternetPhone + privateName);
            TypeDicAddItem("InternetPhone.Business", (int)TEL_TYPE.InternetPhoneBusiness, IconType.InternetPhone, Res.PHB_PEP_InternetPhone + businessName);

            TypeDicAddItem("VOIP", (int)TEL_TYPE.VOIP, IconType.InternetPhone, Res.PHB_PEP_InternetPhone);
            TypeDicAddItem("VOIP.Private", (int)TEL_TYPE.VOIPPrivate, IconType.InternetPhone, Res.PHB_PEP_InternetPhone + "(" + Res.PHB_PEP_Private + ")");
            TypeDicAddItem("VOIP.Business", (int)TEL_TYPE.VOIPBusiness, IconType.InternetPhone, Res.PHB_PEP_InternetPhone + "(" + Res.PHB_BUSINESS + ")");

            // Keys need not match enum names: GetTelType("Secretary") gives VSecretary (26) but
            // GetTelType("VSecretary") gives None, and TTYTDD is reached only through "TTY/TDD".
            TypeDicAddItem("Secretary", (int)TEL_TYPE.VSecretary, IconType.EtcIcon, Res.PHB_PEP_AssistantTelephone);
            TypeDicAddItem("CompanyMain", (int)TEL_TYPE.CompanyMain, IconType.CompanyTel, Res.PHB_PEP_Office);
            TypeDicAddItem("Main", (int)TEL_TYPE.Main, IconType.LandLine, Res.PHB_PEP_Office);
            TypeDicAddItem("Pager.Business", (int)TEL_TYPE.PagerBusiness, IconType.Pager, Res.PHB_PEP_Pager);
            TypeDicAddItem("MMS", (int)TEL_TYPE.MMS, IconType.EtcIcon, "MMS");
            // This table spells the key "Custom", while NormalData uses "custom";
            // GetTypeByString's prefix branch tries both spellings, so each table resolves either
            // form.
            TypeDicAddItem("Custom", (int)TEL_TYPE.Custom, IconType.Etc, Res.SCH_MainWnd_custom);
            TypeDicAddItem("Etc", (int)TEL_TYPE.Etc, IconType.Etc, Res.PHB_PEP_Etc);
            
        }

        /// <summary>
        /// The field initializer leaves _typeDic null, so the check always passes here; the
        /// dictionary is created and then filled with the default, non-TouchWiz labels.
        /// </summary>
        static TelNumbers()
        {
            if (_typeDic == null)
            {
                _typeDic = new Dictionary<string, pbComboItem>();

                // Dictionary Init
                InitTypeDictionary(string.Empty);
            }
        }

        /// <summary>
        /// 일반 타입 값이 들어가는 Dictionary
        /// Access Only (Read Only)
        /// </summary>
        public static Dictionary<string, pbComboItem> TypeDic
        {
            get
            {
                // Returns the shared instance that InitTypeDictionary clears and refills, so a
                // reference taken earlier sees the new template's entries after a refill.
                return _typeDic;
            }
        }

        /// <summary>
        /// 일반 타입 Dictionary값을 추가한다
        /// </summary>
        /// <param name="key"></param>
        /// <param name="itemValue"></param>
        /// <param name="icon"></param>
        /// <param name="itemName"></param>
        static private void TypeDicAddItem(string key, int itemValue, IconType icon, string itemName)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each key may appear
            // only once per fill.
            _typeDic.Add(key, new pbComboItem(itemName, itemValue, icon, true));
        }

        #endregion Static Data Property
        //////////////////////////////////////////////////////////////////////////
        #region Public Data

        /// <summary>
        /// 전화번호의 종류 형식
        /// </summary>
        public TEL_TYPE TelType { get; set; }

        /// <summary>
        /// 문자열화된 타입 값
        /// </summary>
        public string TypeString { get; set; }

        /// <summary>
        /// 실제 값 문자열
        /// </summary>
        public string TelNum { get; set; }
        
        /// <summary>
        /// TelShortCut (-1 일경우 단축번호 없음. 0 일경우 음성사서함, 1~9 일경우 단축번호)
        /// </summary>
        public int TelShortCut {get;set; }
        #endregion Public Data
        //////////////////////////////////////////////////////////////////////////
        #region Public Method

        public object Clone()
        {
            // Every instance member is an enum, an int or a string, so the shallow copy shares
            // nothing that can be changed in place.
            TelNumbers tnClone = (TelNumbers)this.MemberwiseClone();
            return tnClone;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public TelNumbers()
        {
            // TEL_TYPE.None has no dictionary entry, so GetTypeString on a freshly built instance
            // returns String.Empty.
            this.TelShortCut = -1;
            this.TelNum = String.Empty;
            this.TelType = TEL_TYPE.None;
        }

        /// <summary>
        /// 문자열화된 타입 값
        /// </summary>
        public string GetTypeString()
        {
            if (TelType == TEL_TYPE.Custom)
            {
                // A Custom number with no TypeString falls back to the key "Custom".
                if (null == this.TypeString)
                {
                    return ConvertTypeToString(this.TelType);
                }

                // Only text containing '(' survives: "Custom(Gym)" is returned unchanged, while
                // "Gym" falls back to "Custom" and the free text is lost.
                if (false == this.TypeString.Contains('('))
                {
                    return ConvertTypeToString(this.TelType);
                }
                else
                {
                    return this.TypeString;
                }
            }
            else
            {
                // Returns the key, not the label: LandlineBusiness gives "Landline.Business",
                // which GetTelType maps back to 8.
                return ConvertTypeToString(this.TelType);
            }
        }

        public static TEL_TYPE GetTelType(string value)
        {
            // The key match is case-sensitive: "Mobile" gives 1, while "mobile", null or "" give
            // 0, which is TEL_TYPE.None.
            return (TEL_TYPE)(PhonebookTypedItemHelper.GetTypeByString(TelNumbers.TypeDic, value));
        }

        public static String ConvertTypeToString(TEL_TYPE type)
        {

            // Returns the first key holding the value; values without an entry, such as Assistant
            // (38) or any value from 44 upward, give String.Empty.
            return (PhonebookTypedItemHelper.GetStringByType(TelNumbers.TypeDic, (int)type));

        }
        #endregion Public Method
    }

    /// <summary>
    /// For VCard2.1 HANDLE, NAME, IMPP... (type, string)
    /// </summary>
    [Serializable()]
    public abstract class TypedDataBase
    {
        /// <summary>
        /// Virtual so that Addresses can redirect Type to AddrType; because of this, the base
        /// constructor's assignment runs the override.
        /// </summary>
        public virtual NormalData.TYPE Type { get; set; }
        public String TypeString { get; set; }

        public TypedDataBase()
        {
            this.Type = NormalData.TYPE.None;
            this.TypeString = String.Empty;
        }

        /// <summary>
        /// 문자열화된 타입 값
        /// </summary>
        public string GetTypeString()
        {
            // Follows the same rule as TelNumbers.GetTypeString but with NormalData keys, so a
            // Custom type without '(' in TypeString gives "custom".
            if (this.Type == NormalData.TYPE.Custom)
            {
                if (null == this.TypeString)
                {
                    return NormalData.SetNormalType(this.Type);
                }

                if (false == this.TypeString.Contains('('))
                {
                    return NormalData.SetNormalType(this.Type);
                }
                else
                {
                    return this.TypeString;
                }
            }
            else
            {
                // Office yields "business" or "office", whichever the enumeration meets first;
                // both map back to Office (2).
                return NormalData.SetNormalType(this.Type);
            }
        }
    }
	/// <summary>
	/// For VCard2.1 HANDLE, NAME, IMPP... (type, string)
	/// </summary>
    [Serializable()]
    public class NormalData : TypedDataBase, ICloneable
    {

        /// <summary>
        /// 일반 타입 값이 들어가는 Dictionary의 key 값들은
        /// 다음과 같다.
        /// 
        /// "mobile"
        /// "business"
        /// "office"
        /// "work"
        /// "other"
        /// "home"
        /// "aim"
        /// "windowslive"
        /// "yahoo"
        /// "skype"
        /// "qq"
        /// "googletalk"
        /// "icq"
        /// "jabber"
        /// "custom"
        /// </summary>
        [XmlIgnore]
        private static Dictionary<string, pbComboItem> _typeDic = null;

        // 공용형식 TYPE에 따라 텍스트를 설정하기 위한 Dictionary
        public enum TYPE
        {
            /// <summary>
            /// Numbering runs from Private = 1 to Default = 16; OFFICE and EMAIL_OFFICE are both 2,
            /// HOME is 6 and INTERNET is 16.
            /// </summary>
            None=0, Private, Office, Other, Mobile, Custom, Home, Work,
            AIM, WindowsLive, Yahoo, Skype, QQ, GoogleTalk, ICQ, Jabber, Default,
            // Names that the phone book widget uses.
            TYPE_NULL = None, HOME = Home, OFFICE = Office, EMAIL_PERSONAL = Private, EMAIL_OFFICE = Office, INTERNET = Default
        };

        /// <summary>
        /// 실제 값 문자열
        /// </summary>
        public string Value { get; set; }


		static NormalData()
        {
            if (_typeDic == null)
            {
                _typeDic = new Dictionary<string, pbComboItem>();

                // Dictionary Init
                InitTypeDictionary(String.Empty);
            }
        }

		/// <summary>
		/// Exposes the live shared dictionary that InitTypeDictionary refills.
		/// </summary>
		public static Dictionary<string, pbComboItem> TypeDic { get { return _typeDic; } }

        public static void InitTypeDictionary(String templateName)
        {
            if (_typeDic == null)
            {
                _typeDic = new Dictionary<string, pbComboItem>();
            }
            else
            {
                _typeDic.Clear();
            }

            // These are the labels for every non-TouchWiz template, including the empty name used
            // by the static constructor; templateName must be non-null.
            String office = Res.PHB_PEP_Office;
            String other = Res.VPW_ScreenRatio_Default;
            if (templateName.ToUpper() == "TOUCHWIZ" || templateName.ToUpper() == "TOUCHWIZ2")
            {
                office = Res.PHB_PEP_Work;
                other = Res.PHB_PEP_Etc;
            }


            // Keys are lowercase here, so "Mobile" resolves to None through GetNormalType;
            // "business" and "office" both store Office (2), and only the "business" label changes
            // with the template.
            TypeDicAddItem("mobile", (int)TYPE.Mobile, IconType.Mobile, Res.PHB_PEP_Mobile);
            TypeDicAddItem("private", (int)TYPE.Private, IconType.LandLine, Res.PHB_HOME);
            TypeDicAddItem("business", (int)TYPE.Office, IconType.LandLine, office);
            TypeDicAddItem("office", (int)TYPE.Office, IconType.LandLine, Res.PHB_PEP_Office);
            TypeDicAddItem("work", (int)TYPE.Work, IconType.Etc, Res.PHB_PEP_Work);
            TypeDicAddItem("other", (int)TYPE.Other, IconType.Etc, Res.PHB_PEP_Etc);
            TypeDicAddItem("home", (int)TYPE.Home, IconType.LandLine, Res.PHB_HOME);

            TypeDicAddItem("aim", (int)TYPE.AIM, IconType.EtcIcon, "AIM");
            TypeDicAddItem("windowslive", (int)TYPE.WindowsLive, IconType.EtcIcon, "Windows Live");
            TypeDicAddItem("yahoo", (int)TYPE.Yahoo, IconType.EtcIcon, "Yahoo");
            TypeDicAddItem("skype", (int)TYPE.Skype, IconType.EtcIcon, "Skype");
            TypeDicAddItem("qq", (int)TYPE.QQ, IconType.EtcIcon, "QQ");
            TypeDicAddItem("googletalk", (int)TYPE.GoogleTalk, IconType.EtcIcon, "Google Talk");
            TypeDicAddItem("icq", (int)TYPE.ICQ, IconType.EtcIcon, "ICQ");
            TypeDicAddItem("jabber", (int)TYPE.Jabber, IconType.EtcIcon, "Jabber");

            // GetTypeByString also maps any value starting with "Custom" or "custom" to this
            // entry, so "Custom(Gym)" gives 5.
            TypeDicAddItem("custom", (int)TYPE.Custom, IconType.EtcIcon, Res.SCH_MainWnd_custom);

            // Default (16) is labelled with the template-dependent other string.
            TypeDicAddItem("default", (int)TYPE.Default, IconType.EtcIcon, other);
        }

        /// <summary>
        /// 일반 타입 Dictionary값을 추가한다
        /// </summary>
        /// <param name="key"></param>
        /// <param name="itemValue"></param>
        /// <param name="icon"></param>
        /// <param name="itemName"></param>
        static private void TypeDicAddItem(string key, int itemValue, IconType icon, string itemName)
        {
			// The shared helper also throws on a duplicate key, so every key above must be unique.
			PhonebookTypedItemHelper.TypeDicAddItem(_typeDic, key, itemValue, icon, itemName);
        }

        public NormalData()
        {
            // The base constructor has already set Type to None and TypeString to empty.
            this.Value = String.Empty;
        }

        /// <summary>
        /// MemberwiseClone keeps the runtime type, so cloning a derived instance yields that
        /// derived type and the cast still succeeds.
        /// </summary>
        public virtual object Clone()
        {
            NormalData ndClone = (NormalData)this.MemberwiseClone();
            return ndClone;
        }

        public static NormalData.TYPE GetNormalType(string value)
        {
            // Both null and empty return None without a lookup, and unknown keys also end as 0:
            // "work" gives Work (7), while "Work" gives None.
            if (!String.IsNullOrEmpty(value))
            {
                return (NormalData.TYPE)(PhonebookTypedItemHelper.GetTypeByString(NormalData.TypeDic, value));
            }
            else
            {
                return NormalData.TYPE.None;
            }
        }

        public static String SetNormalType(NormalData.TYPE type)
        {
            // Only reads the table and returns the key for the value, for example Home gives
            // "home", or String.Empty for None.
            return(PhonebookTypedItemHelper.GetStringByType(NormalData.TypeDic,(int)type));
        }


    }

    [Serializable()]
    public class Organization : TypedDataBase, ICloneable
    {        
        public String Name { get; set; }
        public String Department { get; set; }
        public String Position { get; set; }
        public Organization()
        {
            this.Name = string.Empty;
            this.Department = string.Empty;
            this.Position = string.Empty;
        }

        public object Clone()
        {
            // The copy is shallow, but every field is a string or enum, so the copy and the
            // original evolve independently.
            return this.MemberwiseClone();
        }

        public static bool CompareOrganization(Organization srcOrg, Organization dstOrg)
        {
            // Two nulls are equal, and exactly one null is unequal.
            if (srcOrg == null)
            {
                return (dstOrg == null);
            }
            if (dstOrg == null)
            {
                return false;
            }


            // Only Type and the three strings are compared, with ordinal string equality, so null
            // and "" differ and TypeString is not considered.
            if (srcOrg.Type != dstOrg.Type)
            {
                return false;
            }

            if (srcOrg.Name != dstOrg.Name)
            {
                return false;
            }


            if (srcOrg.Department != dstOrg.Department)
            {
                return false;
            }


            if (srcOrg.Position != dstOrg.Position)
            {
                return false;
            }
            return true;
        }
    }

    [Serializable()]
    public class Addresses : TypedDataBase, ICloneable
    {
        public NormalData.TYPE AddrType { get; set; }
        /// <summary>
        /// AddrType is the storage for both names, so setting either one changes the other.
        /// </summary>
        public override NormalData.TYPE Type { get { return this.AddrType; } set { this.AddrType = value; } }

        /// <summary>
        /// DOMESTIC is another name for Domestic (1).
        /// </summary>
        public enum DOMESTIC_TYPE { None = 0, Domestic, International, Other, ADDRESS,
            // Names that the phone book widget uses.
            DOMESTIC = Domestic };
        public DOMESTIC_TYPE DomesticType { get; set; }
        public String AddrCountry { get; set; }
        public String AddrRegion { get; set; }
        public String AddrLocality { get; set; }
        public String AddrStreet { get; set; }
        public String AddrExt { get; set; }
        public String AddrPobox { get; set; }
        public String AddrPostalCode { get; set; }
        // 전화번호부 버전업(1.7.9) - 구분값(동),이웃 추가 //
        public String AddrNeighbor { get; set; }

        //////////////////////////////////////////////////////////////////////////
        // Constructor

        public Addresses()
        {
            // AddrNeighbor is not assigned here, so it starts as null.
            this.AddrCountry = String.Empty;
            this.AddrExt = String.Empty;
            this.AddrLocality = String.Empty;
            this.AddrPobox = String.Empty;
            this.AddrPostalCode = String.Empty;
            this.AddrRegion = String.Empty;
            this.AddrStreet = String.Empty;
            this.AddrType = NormalData.TYPE.None;
            this.DomesticType = DOMESTIC_TYPE.None;
        }

        public override string ToString()
        {
            String retvalue;

            // Fields are joined without separators, and DomesticType prints as its enum name: with
            // DomesticType None, AddrCountry "A", AddrStreet "B" and the rest empty, the result is
            // "NoneAB".
            retvalue = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
                            this.DomesticType,
                            this.AddrCountry,
                            this.AddrRegion,
                            this.AddrLocality,
                            this.AddrStreet,
                            this.AddrExt,
                            this.AddrPobox,
                            this.AddrPostalCode
                             );

            return retvalue;
        }


        public object Clone()
        {
            // Every field is a string or enum, so the shallow copy holds no shared mutable data.
            Addresses adClone = this.MemberwiseClone() as Addresses;

            return adClone;
        }

        public static bool CompareAddress(Addresses srcAddr, Addresses dstAddr)
        {
            // Two nulls are equal, and exactly one null is unequal.
            if (srcAddr == null && dstAddr == null)
            {
                return true;
            }
            if (srcAddr == null && dstAddr != null || srcAddr != null && dstAddr == null)
            {
                return false;
            }

            // A string field counts as different only when both sides are non-null and unequal, so
            // null on either side matches anything; TypeString matters only for Custom, and
            // AddrNeighbor is not compared. For example, AddrStreet null versus "X" passes, but ""
            // versus "X" fails.
            if ((srcAddr.AddrCountry != null && dstAddr.AddrCountry != null && srcAddr.AddrCountry != dstAddr.AddrCountry) ||
               (srcAddr.AddrExt != null && dstAddr.AddrExt != null && srcAddr.AddrExt != dstAddr.AddrExt) ||
               (srcAddr.AddrLocality != null && dstAddr.AddrLocality != null && srcAddr.AddrLocality != dstAddr.AddrLocality) ||
               (srcAddr.AddrPobox != null && dstAddr.AddrPobox != null && srcAddr.AddrPobox != dstAddr.AddrPobox) ||
               (srcAddr.AddrPostalCode != null && dstAddr.AddrPostalCode != null && srcAddr.AddrPostalCode != dstAddr.AddrPostalCode) ||
               (srcAddr.AddrRegion != null && dstAddr.AddrRegion != null && srcAddr.AddrRegion != dstAddr.AddrRegion) ||
               (srcAddr.AddrStreet != null && dstAddr.AddrStreet != null && srcAddr.AddrStreet != dstAddr.AddrStreet) ||
               (srcAddr.AddrType != dstAddr.AddrType) ||
                (srcAddr.Type == NormalData.TYPE.Custom && srcAddr.TypeString != dstAddr.TypeString) ||
               (srcAddr.DomesticType != dstAddr.DomesticType))
            {
                return false;
            }

            return true;
        }

    }

    /// <summary>
    /// Holds only static lookups over a key-to-pbComboItem table, shared by TelNumbers and
    /// NormalData.
    /// </summary>
    public class PhonebookTypedItemHelper
    {
		public static void TypeDicAddItem(Dictionary<string, pbComboItem> typeDic, string key, int itemValue, IconType icon, string itemName)
		{
			// Dictionary.Add throws ArgumentException if the key already exists.
			typeDic.Add(key, new pbComboItem(itemName, itemValue, icon, true));
		}
		
		public static int GetTypeByString(Dictionary<string, pbComboItem> typeDic, string value)
		{
			if (String.IsNullOrEmpty(value))
			{
				// Returns 0, which is None in both TEL_TYPE and NormalData.TYPE.
				return 0;
			}
			else
			{
				// Any value of six or more characters that starts with "custom" or "Custom" maps
				// to the Custom entry, whatever follows. For example, "custom(Gym)" looks up the
				// key "custom", or "Custom" when the dictionary passed in has only that spelling.
				if (value.Length > 5)
				{
					// The Length > 5 check guarantees six characters, so Substring cannot throw.
					string tmp = value.Substring(0, 6);
					switch (tmp)
					{
						case "custom":
						case "Custom":
							// With the NormalData table, "Custom(Gym)" gives tmp "Custom", which
							// is absent, so the alternate "custom" is tried and returns 5; with
							// the TelNumbers table, "custom1" finds "Custom" and returns 43.
							string key = typeDic.ContainsKey(tmp) ? tmp : (tmp == "custom" ? "Custom" : "custom");
							if (typeDic.ContainsKey(key))
							{
								return typeDic[key].ItemValue;
							}
							// If neither spelling exists, control falls through to the exact-key
							// lookup below.
							break;
					}
				}

				// Exact and case-sensitive: any value not present as a key returns 0.
				if (!typeDic.ContainsKey(value))
				{
					return 0;
				}
				else
				{
					return typeDic[value].ItemValue;
				}
			}
		}
		public static string GetStringByType(Dictionary<string, pbComboItem> typeDic, int typeValue)
		{
			// A linear scan that returns the first key whose value matches; for duplicate values
			// the key depends on enumeration order.
			foreach (KeyValuePair<string, pbComboItem> pair in typeDic)
			{
				if (pair.Value.ItemValue == typeValue)
				{
					return pair.Key;
				}
			}

			// Returned for values that have no entry, such as 0 in both tables.
			return String.Empty;
		}

		public static IconType GetIconType(Dictionary<string, pbComboItem> typeDic, int typeValue)
		{
			// Keys that share a value also share the same icon in both tables (ETC and Etc,
			// business and office), so the result does not depend on scan order.
			foreach (KeyValuePair<string, pbComboItem> pair in typeDic)
			{
				if (pair.Value.ItemValue == typeValue)
				{
					return pair.Value.Icon;
				}
			}

			// Returned when no entry carries typeValue.
			return IconType.None;
		}
    }
}
