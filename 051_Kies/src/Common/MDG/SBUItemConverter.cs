/*
 * Converts device records between the SBU structures (SBUContact, SBUContGroup, SBUCalendar,
 * SBUMemo, SBUSMS, SBUMMS) and the item classes on the other side (PhonebookItem,
 * PhoneBookGroupItem, CalendarItem, MemoItem, MessageSMSInfo, MessageMMSInfo), in both directions.
 * Every member is static and the class holds no fields, so there is no shared state and calls can
 * come in any order. The small enum and string mappers near the top come in one-way-and-back
 * pairs. The record converters further down call those mappers field by field, along with
 * SBUToDateTime and KiesDateTimeToString, which read and write the compact yyyyMMddTHHmmss text.
 * Recurrence is the one place where several values are packed together: SBUToRRule and KiesToRRule
 * move between a two-slot Recurrence and a tuple of type, interval, bit flag and expiry. Many
 * mappings are not one-to-one, so unknown or merged values fall back to fixed defaults and may not
 * survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Web;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.MDG;
using TEL_TYPE = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE;
using COMMON_TYPE = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE;
using DOMESTIC_TYPE = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses.DOMESTIC_TYPE;
using FolderType = CalleVex.Common.Data.FolderType;
using AttributeType = CalleVex.Common.Data.AttributeType;
using SMSType = CalleVex.Common.Data.SMSType;
using ScheduleEnumType = CalleVex.Common.Data.ScheduleEnumType;
using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using SMSMode = CalleVex.Common.Data.SMSMode;
using MMSMessageClass = CalleVex.Common.Data.MMSMessageClass;
using DRMType = CalleVex.Common.Data.DRMType;
using MMSPriority = CalleVex.Common.Data.MMSPriority;

namespace Kies.Common.MDG
{
    /// <summary>
    /// Has no fields or instance members. Every method works only on its arguments and on the
    /// objects it creates, so any number of callers can use it at the same time without
    /// coordination.
    /// </summary>
    public class SBUItemConverter
    {
        #region NOTE_SBU_기본타입 

        // 전화번호 타입
        public static TEL_TYPE SBUToTelType(CONTACTITEM_TELTYPE eType)
        {
            // Any device value that no branch below matches leaves the result at NONE.
            // PhonebookItemToSBU stops reading a phone list at the first NONE entry, so a number
            // that got NONE here is not written back, and neither is any number after it.
            TEL_TYPE type = TEL_TYPE.NONE;
            if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESS)
            {
                type = TEL_TYPE.TEL_COMPANY;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSFAX)
            {
                type = TEL_TYPE.TEL_COMPANY_FAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSINTERNET)
            {
                type = TEL_TYPE.TEL_COMPANY_BBS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE)
            {
                type = TEL_TYPE.TEL_COMPANY_MOBILE;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSVIDEO)
            {
                type = TEL_TYPE.TEL_COMAPNY_VIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_CARPHONE)
            {
                type = TEL_TYPE.TEL_OTHERS_CAR;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_COMPANY)
            {
                type = TEL_TYPE.TEL_OTHERS_MAIN;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULT)
            {
                // TELTYPE_DEFAULT becomes TEL_OTHERS. KiesToTelType sends TEL_OTHERS back as
                // TELTYPE_DEFAULT.
                type = TEL_TYPE.TEL_OTHERS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULTFAX)
            {
                type = TEL_TYPE.TEL_OTHERS_FAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULTMOBILE)
            {
                type = TEL_TYPE.TEL_MOBILE;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOME)
            {
                type = TEL_TYPE.TEL_HOME;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX)
            {
                type = TEL_TYPE.TEL_HOME_FAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEINTERNET)
            {
                type = TEL_TYPE.TEL_HOME_BBS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEMOBILE)
            {
                type = TEL_TYPE.TEL_HOME_FAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEVIDEO)
            {
                type = TEL_TYPE.TEL_HOME_VIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_INTERNET)
            {
                type = TEL_TYPE.TEL_OTHERS_BBS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_PAGER)
            {
                type = TEL_TYPE.TEL_PAGER;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_PUSHTOTALK)
            {
                type = TEL_TYPE.TEL_PUSHTOTALK;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_RADIO)
            {
                type = TEL_TYPE.TEL_RADIO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_SIP)
            {
                type = TEL_TYPE.TEL_SIP;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_VIDEO)
            {
                type = TEL_TYPE.TEL_VIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_ASSISTANT)
            {
                type = TEL_TYPE.TEL_ASSISTANT;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BBS)
            {
                type = TEL_TYPE.TEL_BBS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DTMF)
            {
                type = TEL_TYPE.TEL_DTMF;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_VOICEMESSAGE)
            {
                type = TEL_TYPE.TEL_VOICE_MESSAGE;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_ETC)
            {
                type = TEL_TYPE.TEL_ETC;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_MODEM)
            {
                type = TEL_TYPE.TEL_MODEM;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_CUSTOM)
            {
                type = TEL_TYPE.TEL_CUSTOM;
            }

            return type;
        }

        public static CONTACTITEM_TELTYPE KiesToTelType(TEL_TYPE eType)
        {
            // TELTYPE_DEFAULT is both the fallback and the target of TEL_OTHERS. NONE, and any
            // value without a branch, therefore comes out the same as an explicit TEL_OTHERS on
            // the device side.
            CONTACTITEM_TELTYPE type = CONTACTITEM_TELTYPE.TELTYPE_DEFAULT;
            if (eType == TEL_TYPE.TEL_COMPANY)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BUSINESS;
            }
            else if (eType == TEL_TYPE.TEL_COMPANY_FAX)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSFAX;
            }
            else if (eType == TEL_TYPE.TEL_COMPANY_BBS)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSINTERNET;
            }
            else if (eType == TEL_TYPE.TEL_COMPANY_MOBILE)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE;
            }
            else if (eType == TEL_TYPE.TEL_COMAPNY_VIDEO)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSVIDEO;
            }
            else if (eType == TEL_TYPE.TEL_OTHERS_CAR)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_CARPHONE;
            }
            else if (eType == TEL_TYPE.TEL_OTHERS_MAIN)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_COMPANY;
            }
            else if (eType == TEL_TYPE.TEL_OTHERS)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_DEFAULT;
            }
            else if (eType == TEL_TYPE.TEL_OTHERS_FAX)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_DEFAULTFAX;
            }
            else if (eType == TEL_TYPE.TEL_MOBILE)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_DEFAULTMOBILE;
            }
            else if (eType == TEL_TYPE.TEL_HOME)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_HOME;
            }
            else if (eType == TEL_TYPE.TEL_HOME_FAX)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX;
            }
            else if (eType == TEL_TYPE.TEL_HOME_BBS)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_HOMEINTERNET;
            }
            else if (eType == TEL_TYPE.TEL_HOME_FAX)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_HOMEMOBILE;
            }
            else if (eType == TEL_TYPE.TEL_HOME_VIDEO)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_HOMEVIDEO;
            }
            else if (eType == TEL_TYPE.TEL_OTHERS_BBS)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_INTERNET;
            }
            else if (eType == TEL_TYPE.TEL_PAGER)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_PAGER;
            }
            else if (eType == TEL_TYPE.TEL_PUSHTOTALK)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_PUSHTOTALK;
            }
            else if (eType == TEL_TYPE.TEL_RADIO)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_RADIO;
            }
            else if (eType == TEL_TYPE.TEL_SIP)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_SIP;
            }
            else if (eType == TEL_TYPE.TEL_VIDEO)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_VIDEO;
            }
            else if (eType == TEL_TYPE.TEL_ASSISTANT)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_ASSISTANT;
            }
            else if (eType == TEL_TYPE.TEL_BBS)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_BBS;
            }
            else if (eType == TEL_TYPE.TEL_DTMF)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_DTMF;
            }
            else if (eType == TEL_TYPE.TEL_VOICE_MESSAGE)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_VOICEMESSAGE;
            }
            else if (eType == TEL_TYPE.TEL_ETC)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_ETC;
            }
            else if (eType == TEL_TYPE.TEL_MODEM)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_MODEM;
            }
            else if (eType == TEL_TYPE.TEL_CUSTOM)
            {
                type = CONTACTITEM_TELTYPE.TELTYPE_CUSTOM;
            }

            return type;
        }

        // ShortCut
        public static int SBUToShortCut(List<ShortCut> shortCutList, string telNum)
        {
            // -1 means "no shortcut". It is returned for a null or empty number and also when no
            // entry matches.
            int shortCut = -1;

            if (telNum == null || telNum.Length == 0)
            {
                return shortCut;
            }

            // Linear scan using exact, case-sensitive string equality. The first matching entry
            // wins when a number appears twice. shortCutList must not be null.
            for (int i = 0; i < shortCutList.Count; i++)
            {
                if (shortCutList[i].strTelNum.Equals(telNum))
                {
                    shortCut = shortCutList[i].shortCut;
                    break;
                }
            }

            return shortCut;
        }

        // ShortCut
        public static void KiesToShortCut(ref List<ShortCut> shortCutList, string telNum, int shortCut)
        {
            // Values of zero or below are ignored. As a result, the -1 that SBUToShortCut returns
            // for "no shortcut" is never stored as an entry.
            if (telNum == null || telNum.Length == 0 || shortCut <= 0)
            {
                return;
            }

            // ShortCut is filled field by field without new, which C# only allows for a struct.
            // The list therefore receives its own copy of this local.
            ShortCut data;
            data.shortCut = shortCut;
            data.strTelNum = telNum;
            // Appends without looking for an entry with the same number. Repeated calls with one
            // number create duplicates, and SBUToShortCut then reads the first of them.
            shortCutList.Add(data);
        }

        // Email 타입
        public static COMMON_TYPE SBUToEMailType(CONTACTITEM_EMAILTYPE eType)
        {
            // Unlisted device email kinds give NONE_TYPE. PhonebookItemToSBU stops copying the
            // email list at the first entry of that type.
            COMMON_TYPE type = COMMON_TYPE.NONE_TYPE;
            if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME)
            {
                type = COMMON_TYPE.HOME_TYPE;
            }
            else if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE)
            {
                type = COMMON_TYPE.WORK_TYPE;
            }
            else if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT)
            {
                type = COMMON_TYPE.OTHERS_TYPE;
            }
       
            return type;
        }

        public static CONTACTITEM_EMAILTYPE KiesToEMailType(COMMON_TYPE eType)
        {
            // NONE_TYPE and every other unlisted common type fall back to EMAILTYPE_DEFAULT.
            // EMAILTYPE_DEFAULT goes to OTHERS_TYPE and back to EMAILTYPE_DEFAULT unchanged.
            CONTACTITEM_EMAILTYPE type = CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT;
            if (eType == COMMON_TYPE.HOME_TYPE)
            {
                type = CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME;
            }
            else if (eType == COMMON_TYPE.WORK_TYPE)
            {
                type = CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE;
            }
            else if (eType == COMMON_TYPE.OTHERS_TYPE)
            {
                type = CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT;
            }

            return type;
        }

        // Url 타입
        public static COMMON_TYPE SBUToURLType(CONTACTITEM_URLTYPE eType)
        {
            // Same shape as the email mapper: unlisted URL kinds give NONE_TYPE, and that ends the
            // URL list when PhonebookItemToSBU writes it back.
            COMMON_TYPE type = COMMON_TYPE.NONE_TYPE;
            if (eType == CONTACTITEM_URLTYPE.URLTYPE_HOME)
            {
                type = COMMON_TYPE.HOME_TYPE;
            }
            else if (eType == CONTACTITEM_URLTYPE.URLTYPE_BUSINESS)
            {
                type = COMMON_TYPE.WORK_TYPE;
            }
            else if (eType == CONTACTITEM_URLTYPE.URLTYPE_DEFAULT)
            {
                type = COMMON_TYPE.OTHERS_TYPE;
            }
            return type;
        }

        public static CONTACTITEM_URLTYPE KiesToURLType(COMMON_TYPE eType)
        {
            // Everything other than HOME_TYPE and WORK_TYPE, including NONE_TYPE, becomes
            // URLTYPE_DEFAULT.
            CONTACTITEM_URLTYPE type = CONTACTITEM_URLTYPE.URLTYPE_DEFAULT;
            if (eType == COMMON_TYPE.HOME_TYPE)
            {
                type = CONTACTITEM_URLTYPE.URLTYPE_HOME;
            }
            else if (eType == COMMON_TYPE.WORK_TYPE)
            {
                type = CONTACTITEM_URLTYPE.URLTYPE_BUSINESS;
            }
            else if (eType == COMMON_TYPE.OTHERS_TYPE)
            {
                type = CONTACTITEM_URLTYPE.URLTYPE_DEFAULT;
            }

            return type;
        }

        // Relation 타입
        public static COMMON_TYPE SBUToRelationType(CONTACTITEM_RELATIONTYPE eType)
        {
            // Unlisted relation kinds, RELATIONTYPE_UNDEF among them, give NONE_TYPE. This method
            // never returns COMMON_TYPE.UNDEF, even though KiesToRelationType has a case for it.
            COMMON_TYPE type = COMMON_TYPE.NONE_TYPE;
            switch (eType)
            {
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER:
                    type = COMMON_TYPE.MOTHER_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FATHER:
                    type = COMMON_TYPE.FATHER_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARENT:
                    type = COMMON_TYPE.PARENT_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_BROTHER:
                    type = COMMON_TYPE.BROTHER_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SISTER:
                    type = COMMON_TYPE.SISTER_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_CHILD:
                    type = COMMON_TYPE.CHILD_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FRIEND:
                    type = COMMON_TYPE.FRIEND_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SPOUSE:
                    type = COMMON_TYPE.SPOUSE_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARTNER:
                    type = COMMON_TYPE.PARTNER_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_ASSISTANT:
                    type = COMMON_TYPE.ASSIST_TYPE;
                    break;

                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MANAGER:
                    type = COMMON_TYPE.MANAGER_TYPE;
                    break;

                default:
                    break;
            }
            return type;
        }
        public static CONTACTITEM_RELATIONTYPE KiesToRelationType(COMMON_TYPE eType)
        {
            // UNDEF and every common type without a case give RELATIONTYPE_UNDEF. The explicit
            // UNDEF case repeats this default.
            CONTACTITEM_RELATIONTYPE type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_UNDEF;

            switch (eType)
            {
                case COMMON_TYPE.MOTHER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER;
                    break;

                case COMMON_TYPE.FATHER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FATHER;
                    break;

                case COMMON_TYPE.PARENT_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARENT;
                    break;

                case COMMON_TYPE.BROTHER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_BROTHER;
                    break;

                case COMMON_TYPE.SISTER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SISTER;
                    break;

                case COMMON_TYPE.CHILD_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_CHILD;
                    break;

                case COMMON_TYPE.FRIEND_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FRIEND;
                    break;

                case COMMON_TYPE.SPOUSE_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SPOUSE;
                    break;

                case COMMON_TYPE.PARTNER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARTNER;
                    break;

                case COMMON_TYPE.ASSIST_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_ASSISTANT;
                    break;

                case COMMON_TYPE.MANAGER_TYPE:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MANAGER;
                    break;

                case COMMON_TYPE.UNDEF:
                    type = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_UNDEF;
                    break;

                default:
                    break;
            }

            return type;
        }

        // Im 타입
        public static COMMON_TYPE SBUToIMType(CONTACTITEM_IMTYPE eType)
        {
            // Two device kinds collapse into one here: IMTYPE_WINLIVE and IMTYPE_MSN both give
            // MSN_TYPE. IMTYPE_DEFAULT maps to UNDEF rather than NONE_TYPE, so default entries are
            // not cut off by the NONE_TYPE check in PhonebookItemToSBU.
            COMMON_TYPE type = COMMON_TYPE.NONE_TYPE;
            switch (eType)
            {
                case CONTACTITEM_IMTYPE.IMTYPE_AIM:
                    type = COMMON_TYPE.AIM_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_WINLIVE:
                    type = COMMON_TYPE.MSN_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_YAHOO:
                    type = COMMON_TYPE.YAHOO_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_SKYPE:
                    type = COMMON_TYPE.SKYPE_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_QQ:
                    type = COMMON_TYPE.QQ_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_ICQ:
                    type = COMMON_TYPE.ICQ_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_JABBER:
                    type = COMMON_TYPE.JABBER_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_MSN:
                    type = COMMON_TYPE.MSN_TYPE;
                    break;

                case CONTACTITEM_IMTYPE.IMTYPE_DEFAULT:
                    type = COMMON_TYPE.UNDEF;
                    break;
                default:
                    break;
            }
            return type;
        }
        public static CONTACTITEM_IMTYPE KiesToImType(COMMON_TYPE eType)
        {
            // MSN_TYPE goes back as IMTYPE_WINLIVE, so an entry first read as IMTYPE_MSN returns
            // to the device as IMTYPE_WINLIVE. NONE_TYPE and unlisted types give IMTYPE_DEFAULT.
            CONTACTITEM_IMTYPE type = CONTACTITEM_IMTYPE.IMTYPE_DEFAULT;

            switch (eType)
            {
                case COMMON_TYPE.AIM_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_AIM;
                    break;

                case COMMON_TYPE.MSN_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_WINLIVE;
                    break;

                case COMMON_TYPE.YAHOO_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_YAHOO;
                    break;

                case COMMON_TYPE.SKYPE_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_SKYPE;
                    break;

                case COMMON_TYPE.QQ_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_QQ;
                    break;

                case COMMON_TYPE.ICQ_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_ICQ;
                    break;

                case COMMON_TYPE.JABBER_TYPE:
                    type = CONTACTITEM_IMTYPE.IMTYPE_JABBER;
                    break;

                case COMMON_TYPE.UNDEF:
                    type = CONTACTITEM_IMTYPE.IMTYPE_DEFAULT;
                    break;

                default:
                    break;
            }
            return type;
        }

        // Addr 타입
        public static COMMON_TYPE SBUToAddrType(CONTACTITEM_ADDRTYPE eType)
        {
            // Unlike the email and URL mappers, the fallback here is OTHERS_TYPE, not NONE_TYPE.
            // Every address read from the device therefore keeps a type that PhonebookItemToSBU
            // accepts when writing back.
            COMMON_TYPE type = COMMON_TYPE.OTHERS_TYPE;
            if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME)
            {
                type = COMMON_TYPE.HOME_TYPE;
            }
            else if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS)
            {
                type = COMMON_TYPE.WORK_TYPE;
            }
            else if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT)
            {
                type = COMMON_TYPE.OTHERS_TYPE;
            }

            return type;
        }

        public static CONTACTITEM_ADDRTYPE KiesToAddrType(COMMON_TYPE eType)
        {
            // Everything except HOME_TYPE and WORK_TYPE, including NONE_TYPE, becomes
            // ADDRTYPE_DEFAULT.
            CONTACTITEM_ADDRTYPE type = CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT;
            if (eType == COMMON_TYPE.HOME_TYPE)
            {
                type = CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME;
            }
            else if (eType == COMMON_TYPE.WORK_TYPE)
            {
                type = CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS;
            }
            else if (eType == COMMON_TYPE.OTHERS_TYPE)
            {
                type = CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT;
            }
            return type;
        }

        // Domestic 타입
        public static DOMESTIC_TYPE SBUToDomesticType(string domestic)
        {
            DOMESTIC_TYPE type = DOMESTIC_TYPE.UNDEF;
            // Upper-casing with the invariant culture makes the match case-insensitive, so
            // "domestic" and "Domestic" both give DOMESTIC. domestic must not be null. Any other
            // text, including an empty string, gives UNDEF.
            String strTmp = domestic.ToUpper(CultureInfo.InvariantCulture);
            if (strTmp.Equals("DOMESTIC") == true)
            {
                type = DOMESTIC_TYPE.DOMESTIC;
            }
            else if (strTmp.Equals("INTERNATIONAL") == true)
            {
                type = DOMESTIC_TYPE.INTERNATIONAL;
            }
            else if (strTmp.Equals("OTHER") == true)
            {
                type = DOMESTIC_TYPE.OTHER;
            }
            return type;
        }

        public static string KiesToDomesticType(DOMESTIC_TYPE domestic)
        {
            // UNDEF yields an empty string, which SBUToDomesticType reads back as UNDEF. All four
            // values therefore survive a round trip.
            String strType = "";
            if (domestic == DOMESTIC_TYPE.DOMESTIC)
            {
                strType = "DOMESTIC";
            }
            else if (domestic == DOMESTIC_TYPE.INTERNATIONAL)
            {
                strType = "INTERNATIONAL";
            }
            else if (domestic == DOMESTIC_TYPE.OTHER)
            {
                strType = "OTHER";
            }
            return strType;
        }

        // yyyyMMddTHHmmssZ
        public static DateTime SBUToDateTime(string strDay)
        {
            // Strings shorter than the eight-character date part are not parsed and give the
            // current local time. strDay must not be null, because this check runs before the try
            // block.
            if (strDay.Length < 8)
            { 
                return DateTime.Now;
            }

            int year = 0;
            int mon  = 0;
            int day  = 0;
            int hour = 0;
            int min  = 0;
            int sec  = 0;
            try
            {
                // Reads fixed positions: characters 0 to 3 are the year, 4 and 5 the month, 6 and
                // 7 the day. The time stays at midnight unless the string is longer than 14
                // characters.
                year = int.Parse(strDay.Substring(0, 4));
                mon = int.Parse(strDay.Substring(4, 2));
                day = int.Parse(strDay.Substring(6, 2));

                // The time is read only from strings of 15 or more characters, at positions 9-10,
                // 11-12 and 13-14; position 8 is skipped. A 15-character result of
                // KiesDateTimeToString keeps its time, while a string of 9 to 14 characters keeps
                // only the date.
                if (strDay.Length > 14)
                {
                    hour = int.Parse(strDay.Substring(9, 2));
                    min = int.Parse(strDay.Substring(11, 2));
                    sec = int.Parse(strDay.Substring(13, 2));
                }

                // The parse can fail in two ways: non-digit text makes int.Parse throw, and
                // out-of-range parts such as month 13 make the DateTime constructor throw. Both
                // exceptions are caught and the current time is returned, so a caller cannot tell
                // a bad string from "now".
                return new DateTime(year, mon, day, hour, min, sec, DateTimeKind.Local);
            }
            catch (Exception)
            {
            }
            return DateTime.Now;
        }

        public static String KiesDateTimeToString(DateTime dtDay)
        {
            String strDay;

            // Builds the 15-character form yyyyMMddTHHmmss with zero padding and no trailing zone
            // letter; for example, 9:05:07 gives the time part "T090507". The DateTime's Kind is
            // ignored, and SBUToDateTime reads this text back as a local time.
            strDay = dtDay.Year.ToString().PadLeft(4, '0');
            strDay = strDay + dtDay.Month.ToString().PadLeft(2, '0');
            strDay = strDay + dtDay.Day.ToString().PadLeft(2, '0');
            strDay = strDay + "T";
            strDay = strDay + dtDay.Hour.ToString().PadLeft(2, '0');
            strDay = strDay + dtDay.Minute.ToString().PadLeft(2, '0');
            strDay = strDay + dtDay.Second.ToString().PadLeft(2, '0');

            return strDay;
        }

        // ScheduleEnumType
        public static ScheduleEnumType SBUToScheduleEnumType(string categories)
        {
            // A missing category counts as APPOINTMENT. An uncategorised calendar entry therefore
            // still gets a type other than NONE, and SBUToCalendarItem sets item.Type for it.
            if (string.IsNullOrEmpty(categories))
            {
                return ScheduleEnumType.APPOINTMENT;
            }

            // Upper-casing with the invariant culture makes the match case-insensitive. Text that
            // matches none of the names below falls through to NONE.
            String strTmp = categories.ToUpper(CultureInfo.InvariantCulture);
            if (strTmp.Equals("SCHEDULE") == true)
            {
                return ScheduleEnumType.SCHEDULE;
            }
            else if (strTmp.Equals("ANNIVERSARY") == true)
            {
                return ScheduleEnumType.ANNIVERSARY;
            }
            else if (strTmp.Equals("MISCELLANEOUS") == true)
            {
                return ScheduleEnumType.MISCELLANEOUS;
            }
            else if (strTmp.Equals("HOLIDAY") == true)
            {
                return ScheduleEnumType.HOLIDAY;
            }
            else if (strTmp.Equals("APPOINTMENT") == true)
            {
                return ScheduleEnumType.APPOINTMENT;
            }
            else if (strTmp.Equals("BUSINESS") == true)
            {
                return ScheduleEnumType.BUSINESS;
            }
            else if (strTmp.Equals("BUSINESSTRIP") == true)
            {
                return ScheduleEnumType.BUSINESSTRIP;
            }
            else if (strTmp.Equals("BIRTHDAY") == true)
            {
                return ScheduleEnumType.BIRTHDAY;
            }
            else if (strTmp.Equals("CRAMMER") == true)
            {
                return ScheduleEnumType.CRAMMER;
            }
            else if (strTmp.Equals("CIRCLE") == true)
            {
                return ScheduleEnumType.CIRCLE;
            }
            else if (strTmp.Equals("CLUB") == true)
            {
                return ScheduleEnumType.CLUB;
            }
            else if (strTmp.Equals("DRIVE") == true)
            {
                return ScheduleEnumType.DRIVE;
            }
            else if (strTmp.Equals("DINNER") == true)
            {
                return ScheduleEnumType.DINNER;
            }
            else if (strTmp.Equals("EDUCATION") == true)
            {
                return ScheduleEnumType.EDUCATION;
            }
            else if (strTmp.Equals("EXAMINATION") == true)
            {
                return ScheduleEnumType.EXAMINATION;
            }
            else if (strTmp.Equals("FEST") == true)
            {
                return ScheduleEnumType.FEST;
            }
            else if (strTmp.Equals("FAMBLE") == true)
            {
                return ScheduleEnumType.FAMBLE;
            }
            else if (strTmp.Equals("HOBBY") == true)
            {
                return ScheduleEnumType.HOBBY;
            }
            else if (strTmp.Equals("HAIRSALON") == true)
            {
                return ScheduleEnumType.HAIRSALON;
            }
            else if (strTmp.Equals("IMPORTANT") == true)
            {
                return ScheduleEnumType.IMPORTANT;
            }
            else if (strTmp.Equals("KARAOKE") == true)
            {
                return ScheduleEnumType.KARAOKE;
            }
            else if (strTmp.Equals("MEETING") == true)
            {
                return ScheduleEnumType.MEETING;
            }
            else if (strTmp.Equals("PERSONALSCHEDULE") == true)
            {
                return ScheduleEnumType.PERSONALSCHEDULE;
            }
            else if (strTmp.Equals("PRIVATE") == true)
            {
                return ScheduleEnumType.PRIVATE;
            }
            else if (strTmp.Equals("SIDEJOB") == true)
            {
                return ScheduleEnumType.SIDEJOB;
            }
            else if (strTmp.Equals("SPORTS") == true)
            {
                return ScheduleEnumType.SPORTS;
            }
            else if (strTmp.Equals("SHOPPING") == true)
            {
                return ScheduleEnumType.SHOPPING;
            }
            else if (strTmp.Equals("SICKDAY") == true)
            {
                return ScheduleEnumType.SICKDAY;
            }
            else if (strTmp.Equals("TRAVEL") == true)
            {
                return ScheduleEnumType.TRAVEL;
            }
            else if (strTmp.Equals("TRAINING") == true)
            {
                return ScheduleEnumType.TRAINING;
            }
            else if (strTmp.Equals("VIEWING") == true)
            {
                return ScheduleEnumType.VIEWING;
            }
            else if (strTmp.Equals("WEDDING") == true)
            {
                return ScheduleEnumType.WEDDING;
            }
            else if (strTmp.Equals("EVENT") == true)
            {
                return ScheduleEnumType.EVENT;
            }
            else if (strTmp.Equals("SPECIALOCCASION") == true)
            {
                return ScheduleEnumType.SPECIALOCCASION;
            }
            else
            {
                // NONE tells SBUToCalendarItem to leave item.Type unset.
                return ScheduleEnumType.NONE;
            }
        }

        public static String KiesScheduleEnumTypeToString(ScheduleEnumType categories)
        {
            // NONE writes "APPOINTMENT", which matches the empty-category default in
            // SBUToScheduleEnumType.
            if (categories == ScheduleEnumType.NONE)
            {
                return "APPOINTMENT";
            }
            else if (categories == ScheduleEnumType.SCHEDULE)
            {
                return "SCHEDULE";
            }
            else if (categories == ScheduleEnumType.ANNIVERSARY)
            {
                return "ANNIVERSARY";
            }
            else if (categories == ScheduleEnumType.MISCELLANEOUS)
            {
                return "MISCELLANEOUS";
            }
            else if (categories == ScheduleEnumType.HOLIDAY)
            {
                return "HOLIDAY";
            }
            else if (categories == ScheduleEnumType.APPOINTMENT)
            {
                return "APPOINTMENT";
            }
            else if (categories == ScheduleEnumType.BUSINESS)
            {
                return "BUSINESS";
            }
            else if (categories == ScheduleEnumType.BUSINESSTRIP)
            {
                return "BUSINESSTRIP";
            }
            else if (categories == ScheduleEnumType.BIRTHDAY)
            {
                return "BIRTHDAY";
            }
            else if (categories == ScheduleEnumType.CRAMMER)
            {
                return "CRAMMER";
            }
            else if (categories == ScheduleEnumType.CIRCLE)
            {
                return "CIRCLE";
            }
            else if (categories == ScheduleEnumType.CLUB)
            {
                return "CLUB";
            }
            else if (categories == ScheduleEnumType.DRIVE)
            {
                return "DRIVE";
            }
            else if (categories == ScheduleEnumType.DINNER)
            {
                return "DINNER";
            }
            else if (categories == ScheduleEnumType.EDUCATION)
            {
                return "EDUCATION";
            }
            else if (categories == ScheduleEnumType.EXAMINATION)
            {
                return "EXAMINATION";
            }
            else if (categories == ScheduleEnumType.FEST)
            {
                return "FEST";
            }
            else if (categories == ScheduleEnumType.FAMBLE)
            {
                return "FAMBLE";
            }
            else if (categories == ScheduleEnumType.HOBBY)
            {
                return "HOBBY";
            }
            else if (categories == ScheduleEnumType.HAIRSALON)
            {
                return "HAIRSALON";
            }
            else if (categories == ScheduleEnumType.IMPORTANT)
            {
                return "IMPORTANT";
            }
            else if (categories == ScheduleEnumType.KARAOKE)
            {
                return "KARAOKE";
            }
            else if (categories == ScheduleEnumType.MEETING)
            {
                return "MEETING";
            }
            else if (categories == ScheduleEnumType.PERSONALSCHEDULE)
            {
                return "PERSONALSCHEDULE";
            }
            else if (categories == ScheduleEnumType.PRIVATE)
            {
                return "PRIVATE";
            }
            else if (categories == ScheduleEnumType.SIDEJOB)
            {
                return "SIDEJOB";
            }
            else if (categories == ScheduleEnumType.SPORTS)
            {
                return "SPORTS";
            }
            else if (categories == ScheduleEnumType.SHOPPING)
            {
                return "SHOPPING";
            }
            else if (categories == ScheduleEnumType.SICKDAY)
            {
                return "SICKDAY";
            }
            else if (categories == ScheduleEnumType.TRAVEL)
            {
                return "TRAVEL";
            }
            else if (categories == ScheduleEnumType.TRAINING)
            {
                return "TRAINING";
            }
            else if (categories == ScheduleEnumType.VIEWING)
            {
                return "VIEWING";
            }
            else if (categories == ScheduleEnumType.WEDDING)
            {
                return "WEDDING";
            }
            else if (categories == ScheduleEnumType.EVENT)
            {
                return "EVENT";
            }
            else if (categories == ScheduleEnumType.SPECIALOCCASION)
            {
                return "SPECIALOCCASION";
            }
            else
            {
                // An enum value without a branch writes "SCHEDULE", which reads back as
                // ScheduleEnumType.SCHEDULE and not as the original value.
                return "SCHEDULE";
            }
        }

        // AlarmType
        public static string SBUToAlarmType(CALENDARITEM_ALARMTYPE eType)
        {
            // ALARMTYPE_NONE and any value without a branch give an empty string.
            // SBUToCalendarItem only calls this method when the alarm type is not NONE.
            String strType = "";
            if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_MINUTE)
            {
                strType = "Minute";
            }
            else if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_HOUR)
            {
                strType = "Hour";
            }
            else if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_DAY)
            {
                strType = "Day";
            }
            else if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_WEEK)
            {
                strType = "Week";
            }
            else if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_TARGET)
            {
                strType = "Target";
            }
            else if (eType == CALENDARITEM_ALARMTYPE.ALARMTYPE_BEFORETARGET)
            {
                strType = "BeforeTarget";
            }
            return strType;
        }

        public static CALENDARITEM_ALARMTYPE KiesToAlarmType(string strType)
        {
            // Exact, case-sensitive match on the strings SBUToAlarmType writes, so "minute" gives
            // ALARMTYPE_NONE. strType must not be null.
            CALENDARITEM_ALARMTYPE alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE;
            if (strType.Equals("Minute"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_MINUTE;
            }
            else if (strType.Equals("Hour"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_HOUR;
            }
            else if (strType.Equals("Day"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_DAY;
            }
            else if (strType.Equals("Week"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_WEEK;
            }
            else if (strType.Equals("Target"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_TARGET;
            }
            else if (strType.Equals("BeforeTarget"))
            {
                alarmtype = CALENDARITEM_ALARMTYPE.ALARMTYPE_BEFORETARGET;
            }
            return alarmtype;
        }

        // RRuleType
        public static string SBUToRRuleType(CALENDARITEM_RECUR_TYPE eType)
        {
            String strType = "";
            // RECUR_NONE and RECUR_YEARLY_EXT produce an empty string. Every other kind is written
            // as its numeric enum value in decimal.
            if (eType == CALENDARITEM_RECUR_TYPE.RECUR_NONE || eType == CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_EXT)
            {
                return strType;
            }

            strType = ((int)eType).ToString();
            return strType;
        }
        public static CALENDARITEM_RECUR_TYPE KiesToRRuleType(string strType)
        {
            // Null or empty text means no recurrence.
            if (strType == null || strType.Length <= 0)
            {
                return CALENDARITEM_RECUR_TYPE.RECUR_NONE;
            }

            // Any integer is cast to the enum without a range check. Non-numeric text makes
            // int.Parse throw.
            return (CALENDARITEM_RECUR_TYPE)int.Parse(strType);
        }

        // PriorityType
        public static string SBUToPriorityType(CALENDARITEM_PRIORITY eType)
        {
            // Priorities without a branch give an empty string, which KiesToPriorityType turns
            // into PRIORITY_MID.
            String strType = "";
            if (eType == CALENDARITEM_PRIORITY.PRIORITY_HIGH)
            {
                strType = "High";
            }
            else if (eType == CALENDARITEM_PRIORITY.PRIORITY_MID)
            {
                strType = "Normal";
            }
            else if (eType == CALENDARITEM_PRIORITY.PRIORITY_LOW)
            {
                strType = "Low";
            }
            return strType;
        }
        public static CALENDARITEM_PRIORITY KiesToPriorityType(string strType)
        {
            // Null, empty and unrecognised text all give PRIORITY_MID, the same value "Normal"
            // maps to. Matching is case-sensitive.
            if (strType == null || strType.Length <= 0)
            {
                return CALENDARITEM_PRIORITY.PRIORITY_MID;
            }

            if (strType.Equals("High"))
            {
                return CALENDARITEM_PRIORITY.PRIORITY_HIGH;
            }
            else if (strType.Equals("Normal"))
            {
                return CALENDARITEM_PRIORITY.PRIORITY_MID;
            }
            else if (strType.Equals("Low"))
            {
                return CALENDARITEM_PRIORITY.PRIORITY_LOW;
            }
            else
            {
                return CALENDARITEM_PRIORITY.PRIORITY_MID;
            }
        }

        // Recur 타입 관련 처리
        public static void SBUToRRule(ref SBUCalendar cal, ref string type, ref int every, ref int flag, ref string expireType, ref int expireValue, ref DateTime expireDate, ref DateTime startDate)
        {
            // Recurrence keeps two slots in parallel arrays: eType, interval, duration,
            // theDayOfWeeks and value. RECUR_NONE in slot 1 means a single rule held in slot 0.
            // RECUR_MONTHLY_BYPOS in slot 1 means the combined form that KiesToRRule builds for
            // type 6. Any other slot-1 value leaves every ref output except startDate as the
            // caller passed it.
            Recurrence recur = cal.m_recurrence;

            // Five single-bit values, one for each position 1 to 5 stored in recur.value. They sit
            // above the seven bits 1 to 64 used by theDayOfWeeks, so both parts fit in one flag.
            // KiesToRRule uses the same table to unpack them.
            int[] days = { 128, 256, 512, 1024, 2048 };

            if ((int)recur.eType[1] == (int)CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                // A single-slot rule whose numeric type is 6 is reported as type 5. KiesToRRule
                // reserves type 6 for the two-slot form.
                type = SBUToRRuleType(recur.eType[0]);
                if (type.Equals("6") == true)
                {
                    type = "5";
                }

                // every takes slot 0's interval unchanged.
                every = recur.interval[0];
                expireValue = recur.duration[0];
                // A duration of 0 gives expire type "2". A positive duration gives "1", with the
                // count carried in expireValue. A negative duration leaves expireType as the
                // caller passed it, which is an empty string when called from SBUToCalendarItem.
                if (expireValue == 0)
                {
                    expireType = "2";
                }
                else if (expireValue > 0)
                {
                    expireType = "1";
                }

                // flag 값이 1이면 일반 데미만 반복이다.
                if (recur.eType[0] == CALENDARITEM_RECUR_TYPE.RECUR_DAILY && (int)recur.interval[0] == 1)
                {
                    flag = 1;
                }
                else
                {
                    // Any other rule passes slot 0's day bits through unchanged.
                    flag = recur.theDayOfWeeks[0];
                }

                // Adds the position bit only when flag is already non-zero and value is between 1
                // and 5. Example: theDayOfWeeks[0] = 2 and value[0] = 3 give flag 2 | days[2] =
                // 514. A value of 0, or of 6 and above, adds nothing, and a zero flag stays zero
                // even when a position is stored.
                if (flag > 0 && recur.value[0]-1 >= 0 && recur.value[0]-1 < 5)
                {
                    flag |= days[recur.value[0]-1];
                }

                // An until date overrides the count: expireType becomes "0" even if a duration was
                // also stored, and expireDate receives the parsed date.
                if (recur.strfirstUntileDate.Length > 0)
                {
                    expireDate = SBUToDateTime(recur.strfirstUntileDate);
                    expireType = "0";
                }
            }
            else if ((int)recur.eType[1] == (int)CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS)
            {
                // The combined form is reported with the numeric type of RECUR_YEARLY_BYMONTH and
                // an interval of 1. The intervals stored in the slots are not read on this path.
                type = SBUToRRuleType(CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH);
                every = 1;
                // The count still comes from slot 0, where KiesToRRule stores it. The day bits,
                // the position and the until date come from slot 1.
                expireValue = recur.duration[0];
                if (expireValue == 0)
                {
                    expireType = "2";
                }
                else if (expireValue > 0)
                {
                    expireType = "1";
                }

                flag = recur.theDayOfWeeks[1];

                // Same position packing as the single-slot case, but read from slot 1.
                if (flag > 0 && recur.value[1]-1 >= 0 && recur.value[1]-1 < 5)
                {
                    flag |= days[recur.value[1]-1];
                }

                // When KiesToRRule writes an until date, it also sets both durations to -1. In
                // that case the duration checks above set nothing, and this step alone sets
                // expireType to "0".
                if (recur.strSecondUntileDate.Length > 0)
                {
                    expireDate = SBUToDateTime(recur.strSecondUntileDate);
                    expireType = "0";
                }
            }

            // Runs for every recurrence shape. An empty start string leaves startDate at the
            // caller's value.
            if (cal.m_field.startDT.Length > 0)
            {
                startDate = SBUToDateTime(cal.m_field.startDT);
            }
        }

        public static void KiesToRRule(ref SBUCalendar cal, string type, int ruleEvery, int ruleFlag, string expireType, int ruleExpireValue, DateTime ruleExpireDate, DateTime startDate)
        {
            // Inverse of SBUToRRule. Types 1 to 5 fill slot 0 only, type 6 fills both slots, and
            // any other type leaves the recurrence untouched.
            Recurrence recur = cal.m_recurrence;

            int[] days = { 128, 256, 512, 1024, 2048 };

            // Seven single-bit values, 1 to 64, for the part of the flag stored in theDayOfWeeks.
            // days holds the five position bits above them.
            int[] days2 = { 1, 2, 4, 8, 16, 32, 64 };

            // type and expireType must both be integer strings, because int.Parse throws on empty
            // or non-numeric text. This applies even to rules that never expire.
            int nType = int.Parse(type);
            int nExpireType = int.Parse(expireType);
            if (nType >= 1 && nType <= 5)
            {
                recur.eType[0] = (CALENDARITEM_RECUR_TYPE)nType;
                recur.interval[0] = ruleEvery;

                // Expire type 1 stores the count and type 2 stores 0. Type 0 is handled further
                // down by writing an until date. Any other expire type leaves duration untouched.
                if (nExpireType == 1)
                {
                    recur.duration[0] = ruleExpireValue;
                }
                else if (nExpireType == 2)
                {
                    recur.duration[0] = 0;
                }

                // For type 1 the seven low bits are not copied. For other types, each low bit set
                // in ruleFlag is ORed into whatever theDayOfWeeks[0] already holds, so bits are
                // added but never cleared.
                if (nType != 1)
                {
                    for (int i = 0; i < 7; ++i)
                    {
                        if ((ruleFlag & days2[i]) > 0)
                        {
                            recur.theDayOfWeeks[0] |= days2[i];
                        }
                    }
                }

                // Only the lowest set position bit is kept. For example, ruleFlag 514 (2 | 512)
                // finds 512 at index 2 and sets value[0] to 3. If ruleFlag has none of these bits,
                // value[0] keeps its earlier value.
                for (int i = 0; i < 5; ++i)
                {
                    if ((ruleFlag & days[i]) > 0)
                    {
                        recur.value[0] = i + 1;
                        break;
                    }
                }

                // The until date is written as 15-character text, which SBUToRRule later reads
                // back through SBUToDateTime.
                if (nExpireType == 0)
                {
                    recur.strfirstUntileDate = KiesDateTimeToString(ruleExpireDate);
                }
            }
            else if (nType == 6)
            {
                // Type 6 becomes a two-slot rule: slot 0 is RECUR_YEARLY_BYMONTH and slot 1 is
                // RECUR_MONTHLY_BYPOS, both with interval 1. ruleEvery is not used on this path.
                recur.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH;
                recur.eType[1] = CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS;

                recur.interval[0] = 1;
                recur.interval[1] = 1;

                if (nExpireType == 1)
                {
                    recur.duration[0] = ruleExpireValue;
                }
                else if (nExpireType == 2)
                {
                    recur.duration[0] = 0;
                }

                // Slot 1 always gets a duration of 1, unless the until-date step at the end resets
                // both durations.
                recur.duration[1] = 1;

                // Unlike the path for types 1 to 5, the day bits and the position go into slot 1,
                // which is where SBUToRRule reads them for the combined form.
                for (int i = 0; i < 7; ++i)
                {
                    if ((ruleFlag & days2[i]) > 0)
                    {
                        recur.theDayOfWeeks[1] |= days2[i];
                    }
                }

                for (int i = 0; i < 5; ++i)
                {
                    if ((ruleFlag & days[i]) > 0)
                    {
                        recur.value[1] = i + 1;
                        break;
                    }
                }

                // Slot 0's value holds the month number, 1 to 12, taken from startDate.
                recur.value[0] = startDate.Month;

                // With an until date, both durations become -1. SBUToRRule's count checks then
                // skip them, and only the until date sets the expire type.
                if (nExpireType == 0)
                {
                    recur.strSecondUntileDate = KiesDateTimeToString(ruleExpireDate);
                    recur.duration[0] = -1;
                    recur.duration[1] = -1;
                }
            }
        }
        // StatusType
        public static string SBUToStatusType(CALENDARITEM_STATUS eStatus)
        {
            // Statuses without a case give an empty string, which KiesToStatusType maps to
            // STATUS_NEEDS_ACTIONS.
            String strType = "";
            switch (eStatus)
            {
                case CALENDARITEM_STATUS.STATUS_BUSY:
                    strType = "Busy";
                    break;
                case CALENDARITEM_STATUS.STATUS_OUTOFOFFICE:
                    strType = "OutofOffice";
                    break;
                case CALENDARITEM_STATUS.STATUS_TENTATIVE:
                    strType = "Tentative";
                    break;
                case CALENDARITEM_STATUS.STATUS_FREE:
                    strType = "Free";
                    break;
                // The two to-do states are written as "Undone" and "Done", not by their enum
                // names. KiesToStatusType expects exactly these words.
                case CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS:
                    strType = "Undone";
                    break;
                case CALENDARITEM_STATUS.STATUS_COMPLETED:
                    strType = "Done";
                    break;
                case CALENDARITEM_STATUS.STATUS_ACCEPTED:
                    strType = "Accepted";
                    break;
                case CALENDARITEM_STATUS.STATUS_SENT:
                    strType = "Sent";
                    break;
                case CALENDARITEM_STATUS.STATUS_CONFIRMED:
                    strType = "Confirmed";
                    break;
                case CALENDARITEM_STATUS.STATUS_DECLINED:
                    strType = "Declined";
                    break;
                case CALENDARITEM_STATUS.STATUS_DELEGATED:
                    strType = "Delegated";
                    break;

                default:
                    strType = "";
                    break;
            }
            return strType;
        }

        public static CALENDARITEM_STATUS KiesToStatusType(string strStatus)
        {
            // Null, empty and unrecognised text default to STATUS_NEEDS_ACTIONS, the same value as
            // "Undone". Matching is case-sensitive, so "busy" also falls to the default.
            if (strStatus == null || strStatus.Length <= 0)
            {
                return CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS;
            }

            if (strStatus.Equals("Busy"))
            {
                return CALENDARITEM_STATUS.STATUS_BUSY;
            }
            else if (strStatus.Equals("OutofOffice"))
            {
                return CALENDARITEM_STATUS.STATUS_OUTOFOFFICE;
            }
            else if (strStatus.Equals("Tentative"))
            {
                return CALENDARITEM_STATUS.STATUS_TENTATIVE;
            }
            else if (strStatus.Equals("Free"))
            {
                return CALENDARITEM_STATUS.STATUS_FREE;
            }
            else if (strStatus.Equals("Undone"))
            {
                return CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS;
            }
            else if (strStatus.Equals("Done"))
            {
                return CALENDARITEM_STATUS.STATUS_COMPLETED;
            }
            else if (strStatus.Equals("Accepted"))
            {
                return CALENDARITEM_STATUS.STATUS_ACCEPTED;
            }
            else if (strStatus.Equals("Sent"))
            {
                return CALENDARITEM_STATUS.STATUS_SENT;
            }
            else if (strStatus.Equals("Confirmed"))
            {
                return CALENDARITEM_STATUS.STATUS_CONFIRMED;
            }
            else if (strStatus.Equals("Declined"))
            {
                return CALENDARITEM_STATUS.STATUS_DECLINED;
            }
            else if (strStatus.Equals("Delegated"))
            {
                return CALENDARITEM_STATUS.STATUS_DELEGATED;
            }
            else
            {
                return CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS;
            }
        }

        // MESSAGEBOX Type
        public static FolderType SBUToFolderType(MESSAGEBOX_TYPE eType)
        {
            // Boxes without a branch, MSGBOX_DRAFT among them, give FolderType.DRAFT.
            // MGSBOX_MYFOLDER and MSGBOX_INBOX both give INBOX_INTERNAL, and KiesToFolderType
            // sends INBOX_INTERNAL back as MSGBOX_INBOX.
            FolderType type = FolderType.DRAFT;
            if (eType == MESSAGEBOX_TYPE.MGSBOX_MYFOLDER)
            {
                type = FolderType.INBOX_INTERNAL;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_INBOX)
            {
                type = FolderType.INBOX_INTERNAL;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_OUTBOX)
            {
                type = FolderType.OUTBOX;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_SENT)
            {
                type = FolderType.SENT;
            }
            return type;
        }

        public static MESSAGEBOX_TYPE KiesToFolderType(FolderType eType)
        {
            // Everything except INBOX_INTERNAL, OUTBOX and SENT maps to MSGBOX_DRAFT.
            MESSAGEBOX_TYPE type = MESSAGEBOX_TYPE.MSGBOX_DRAFT;
            if (eType == FolderType.INBOX_INTERNAL)
            {
                type = MESSAGEBOX_TYPE.MSGBOX_INBOX;
            }
            else if (eType == FolderType.OUTBOX)
            {
                type = MESSAGEBOX_TYPE.MSGBOX_OUTBOX;
            }
            else if (eType == FolderType.SENT)
            {
                type = MESSAGEBOX_TYPE.MSGBOX_SENT;
            }
            return type;
        }

        // ATTRIBUTE Type
        public static AttributeType SBUToAttributeType(string strType)
        {
            // Upper-casing with the invariant culture makes the match case-insensitive. strType
            // must not be null. Both "READ_ONLY" and "READ_ONRY" give READ_ONLY, and unknown text
            // gives NORMAL.
            String str = strType.ToUpper(CultureInfo.InvariantCulture);
            AttributeType attr = AttributeType.NORMAL;

            if (str.Equals("NORMAL") == true)
            {
                attr = AttributeType.NORMAL;
            }
            else if (str.Equals("READ_ONLY") == true || str.Equals("READ_ONRY") == true)
            {
                attr = AttributeType.READ_ONLY;
            }
            else if (str.Equals("DISABLE_DEL") == true)
            {
                attr = AttributeType.DISABLE_DEL;
            }
            else if (str.Equals("HIDDEN") == true)
            {
                attr = AttributeType.HIDDEN;
            }
            else if (str.Equals("LOCK") == true)
            {
                attr = AttributeType.LOCK;
            }
            return attr;
        }

        public static String KiesToAttributeType(AttributeType eType)
        {
            // Writes only the "READ_ONLY" spelling back. NORMAL and any value without a branch
            // give "NORMAL".
            String strType = "NORMAL";
            if (eType == AttributeType.READ_ONLY)
            {
                strType = "READ_ONLY";
            }
            else if (eType == AttributeType.DISABLE_DEL)
            {
                strType = "DISABLE_DEL";
            }
            else if (eType == AttributeType.HIDDEN)
            {
                strType = "HIDDEN";
            }
            else if (eType == AttributeType.LOCK)
            {
                strType = "LOCK";
            }
            return strType;
        }

        // SMS Type
        public static SMSType SBUToSMSType(MESSAGE_TYPE eType)
        {
            // Plain SMS is the fallback for every message type except the three listed.
            // KiesToSMSType mirrors this with MSGITEM_SMS.
            SMSType type = SMSType.SMS;
            if (eType == MESSAGE_TYPE.MSGITEM_DELIVERYREPORT)
            {
                type = SMSType.DELIVERYREPORT;
            }
            else if (eType == MESSAGE_TYPE.MSGITEM_SOS)
            {
                type = SMSType.SOS;
            }
            else if (eType == MESSAGE_TYPE.MSGITEM_EMS)
            {
                type = SMSType.EMS;
            }
            return type;
        }

        public static MESSAGE_TYPE KiesToSMSType(SMSType eType)
        {
            MESSAGE_TYPE type = MESSAGE_TYPE.MSGITEM_SMS;
            if (eType == SMSType.DELIVERYREPORT)
            {
                type = MESSAGE_TYPE.MSGITEM_DELIVERYREPORT;
            }
            else if (eType == SMSType.SOS)
            {
                type = MESSAGE_TYPE.MSGITEM_SOS;
            }
            else if (eType == SMSType.EMS)
            {
                type = MESSAGE_TYPE.MSGITEM_EMS;
            }
            return type;
        }

        // File Type
        public static FILETYPE GetFileType(string strPath)
        {
            FILETYPE eType = FILETYPE.FILETYPE_UNK;

            // The path is upper-cased once, so every extension test below is case-insensitive.
            // strPath must not be null, because this line runs before the try.
            string strName = strPath.ToUpper(CultureInfo.InvariantCulture);
            string ext = null;
            try
            {
                // Path.GetExtension returns the extension with its leading dot, or an empty string
                // when there is none. If it throws on the path text, the result is FILETYPE_UNK.
                ext = Path.GetExtension(strName);
            }
            catch (Exception)
            {
                return eType;
            }

            // Each test uses Contains on the dotted extension, in a fixed order, and the first hit
            // wins. For example, "photo.jpg" gives ".JPG" and FILETYPE_JPG. ".TIFF" matches "TIF",
            // and ".MIDI" matches "MID", before their second alternatives are reached.
            if (ext.Contains("JPG") == true)
            {
                eType = FILETYPE.FILETYPE_JPG;
            }
            else if (ext.Contains("JPEG") == true)
            {
                eType = FILETYPE.FILETYPE_JPEG;
            }
            else if (ext.Contains("GIF") == true)
            {
                eType = FILETYPE.FILETYPE_GIF;
            }
            else if (ext.Contains("BMP") == true)
            {
                eType = FILETYPE.FILETYPE_BMP;
            }
            else if (ext.Contains("WBMP") == true)
            {
                eType = FILETYPE.FILETYPE_WBMP;
            }
            else if (ext.Contains("PNG") == true)
            {
                eType = FILETYPE.FILETYPE_PNG;
            }
            else if (ext.Contains("TIF") == true || ext.Contains("TIFF") == true)
            {
                eType = FILETYPE.FILETYPE_TIF;
            }

            // Music
            else if (ext.Contains("MP3") == true)
            {
                eType = FILETYPE.FILETYPE_MP3;
            }
            else if (ext.Contains("AAC") == true)
            {
                eType = FILETYPE.FILETYPE_AAC;
            }
            else if (ext.Contains("AMR") == true)
            {
                eType = FILETYPE.FILETYPE_AMR;
            }
            else if (ext.Contains("M4A") == true)
            {
                eType = FILETYPE.FILETYPE_M4A;
            }
            else if (ext.Contains("WAV") == true)
            {
                eType = FILETYPE.FILETYPE_WAV;
            }
            else if (ext.Contains("WMA") == true)
            {
                eType = FILETYPE.FILETYPE_WMA;
            }
            else if (ext.Contains("OGG") == true)
            {
                eType = FILETYPE.FILETYPE_OGG;
            }
            else if (ext.Contains("MID") == true || ext.Contains("MIDI") == true)
            {
                eType = FILETYPE.FILETYPE_MID;
            }
            else if (ext.Contains("QCP") == true)
            {
                eType = FILETYPE.FILETYPE_QCP;
            }
            else if (ext.Contains("MMF") == true)
            {
                eType = FILETYPE.FILETYPE_MMF;
            }
            else if (ext.Contains("MA2") == true)
            {
                eType = FILETYPE.FILETYPE_MA2;
            }
            else if (ext.Contains("MA3") == true)
            {
                eType = FILETYPE.FILETYPE_MA3;
            }
            else if (ext.Contains("MA4") == true)
            {
                eType = FILETYPE.FILETYPE_MA4;
            }
            else if (ext.Contains("MA5") == true)
            {
                eType = FILETYPE.FILETYPE_MA5;
            }
            else if (ext.Contains("MA7") == true)
            {
                eType = FILETYPE.FILETYPE_MA7;
            }
            else if (ext.Contains("IMY") == true)
            {
                eType = FILETYPE.FILETYPE_IMY;
            }
            else if (ext.Contains("3GA") == true)
            {
                eType = FILETYPE.FILETYPE_3GA;
            }
            else if (ext.Contains("K3G") == true)
            {
                eType = FILETYPE.FILETYPE_K3G;
            }
            else if (ext.Contains("3GP") == true)
            {
                eType = FILETYPE.FILETYPE_3GP;
            }

            // Video
            else if (ext.Contains("MP4") == true)
            {
                eType = FILETYPE.FILETYPE_MP4;
            }
            else if (ext.Contains("M4V") == true)
            {
                eType = FILETYPE.FILETYPE_M4V;
            }
            else if (ext.Contains("AVI") == true)
            {
                eType = FILETYPE.FILETYPE_AVI;
            }
            else if (ext.Contains("MPG") == true || ext.Contains("MPEG") == true)
            {
                eType = FILETYPE.FILETYPE_MPG;
            }
            else if (ext.Contains("DIVX") == true)
            {
                eType = FILETYPE.FILETYPE_DIVX;
            }
            else if (ext.Contains("ASF") == true)
            {
                eType = FILETYPE.FILETYPE_ASF;
            }
            else if (ext.Contains("WMV") == true)
            {
                eType = FILETYPE.FILETYPE_WMV;
            }
            else if (ext.Contains("MOV") == true)
            {
                eType = FILETYPE.FILETYPE_MOV;
            }

            // Flash
            else if (ext.Contains("PIC") == true)
            {
                eType = FILETYPE.FILETYPE_PIC;
            }
            else if (ext.Contains("SWF") == true)
            {
                eType = FILETYPE.FILETYPE_SWF;
            }

            // GMT : Grand Media Type
            else if (strName.Contains("BOOKMARK") == true)
            {
                // These two tests look at the whole upper-cased path, not the extension. A file
                // that matched no media extension above still gets one of these types when its
                // path contains "BOOKMARK" or "CONFIGURATION".
                eType = FILETYPE.FILETYPE_BOOKMARK;
            }
            else if (strName.Contains("CONFIGURATION") == true)
            {
                eType = FILETYPE.FILETYPE_CONFIGURATION;
            }

            // Bookmark
            else if (ext.Contains("BK") == true)
            {
                if (strPath.ToUpper(CultureInfo.InvariantCulture).Contains("BOOKMARK") == true)
                {
                    eType = FILETYPE.FILETYPE_BOOKMARK;
                }
                else if (strPath.ToUpper(CultureInfo.InvariantCulture).Contains("CONFIGURATION") == true)
                {
                    eType = FILETYPE.FILETYPE_CONFIGURATION;
                }
            }
            else if (ext.Contains("PLA") == true)
            {
                // Any extension containing "PLA" is treated as a music play list.
                eType = FILETYPE.FILETYPE_MUSICPLAYLIST;
            }
            else if (ext.Contains("FLAC") == true)
            {
                eType = FILETYPE.FILETYPE_FLAC;
            }

            // FILETYPE_UNK remains when the extension is empty or unmatched and the path names
            // neither a bookmark nor a configuration.
            return eType;
        }

        public static MEDIATYPE GetMediaType(FILETYPE enType)
        {
            // Groups file types into media kinds by plain equality. 3GA counts as sound while 3GP
            // and K3G count as video; PIC is an image while SWF is video.
            MEDIATYPE eMediaType = MEDIATYPE.MEDIATYPE_UNK;

            // image type
            if (enType == FILETYPE.FILETYPE_JPG ||
                enType == FILETYPE.FILETYPE_GIF ||
                enType == FILETYPE.FILETYPE_BMP ||
                enType == FILETYPE.FILETYPE_WBMP ||
                enType == FILETYPE.FILETYPE_PNG ||
                enType == FILETYPE.FILETYPE_TIF ||
                enType == FILETYPE.FILETYPE_PIC ||
                enType == FILETYPE.FILETYPE_JPEG )
            {
                eMediaType = MEDIATYPE.MEDIATYPE_IMAGE;
            }

            // Sound type
            else if (enType == FILETYPE.FILETYPE_MP3 ||
                enType == FILETYPE.FILETYPE_AAC ||
                enType == FILETYPE.FILETYPE_AMR ||
                enType == FILETYPE.FILETYPE_M4A ||
                enType == FILETYPE.FILETYPE_WAV ||
                enType == FILETYPE.FILETYPE_WMA ||
                enType == FILETYPE.FILETYPE_OGG ||
                enType == FILETYPE.FILETYPE_MID ||
                enType == FILETYPE.FILETYPE_QCP ||
                enType == FILETYPE.FILETYPE_MMF ||
                enType == FILETYPE.FILETYPE_MA2 ||
                enType == FILETYPE.FILETYPE_MA3 ||
                enType == FILETYPE.FILETYPE_MA4 ||
                enType == FILETYPE.FILETYPE_MA5 ||
                enType == FILETYPE.FILETYPE_MA7 ||
                enType == FILETYPE.FILETYPE_IMY ||
                enType == FILETYPE.FILETYPE_3GA ||	// audio만 in MP4 container(3GP)
                enType == FILETYPE.FILETYPE_FLAC)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_SOUND;
            }

            // Video type
            else if (enType == FILETYPE.FILETYPE_MP4 ||
                enType == FILETYPE.FILETYPE_M4V ||
                enType == FILETYPE.FILETYPE_AVI ||
                enType == FILETYPE.FILETYPE_MPG ||
                enType == FILETYPE.FILETYPE_K3G ||
                enType == FILETYPE.FILETYPE_DIVX ||
                enType == FILETYPE.FILETYPE_ASF ||
                enType == FILETYPE.FILETYPE_WMV ||
                enType == FILETYPE.FILETYPE_3GP ||
                enType == FILETYPE.FILETYPE_MOV ||
                enType == FILETYPE.FILETYPE_SWF)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_VIDEO;
            }

            // Application
            else if (enType == FILETYPE.FILETYPE_APPLICATION)
            {
                // GetFileType in this class never returns FILETYPE_APPLICATION, DRM, NAVIGATION,
                // JAVA or WIDGET. These branches serve file types obtained by other means.
                eMediaType = MEDIATYPE.MEDIATYPE_APPLICATION;
            }

            // DRM
            else if (enType == FILETYPE.FILETYPE_DRM)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_DRM;
            }

            // Music PlayList (ex M3u formats)
            else if (enType == FILETYPE.FILETYPE_MUSICPLAYLIST)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_MUSICPLAYLIST;
            }
            // Grand Media Types specific to PC and phone
            else if (enType == FILETYPE.FILETYPE_BOOKMARK)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_BOOKMARK;
            }
            else if (enType == FILETYPE.FILETYPE_CONFIGURATION)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_CONFIG;
            }
            else if (enType == FILETYPE.FILETYPE_NAVIGATION)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_NAVIGATION;
            }
            else if (enType == FILETYPE.FILETYPE_JAVA)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_JAVA;
            }
            else if (enType == FILETYPE.FILETYPE_WIDGET)
            {
                eMediaType = MEDIATYPE.MEDIATYPE_WIDGET;
            }
            else
            {
                // FILETYPE_UNK and any file type without a branch give MEDIATYPE_UNK. This else
                // repeats the initial value.
                eMediaType = MEDIATYPE.MEDIATYPE_UNK;
            }

            return eMediaType;
        }

        #endregion

        #region NOTE_SBU_Phonebook

        public static PhonebookItem SBUToPhonebookItem(SBUContact contact)
        {
            // Names are copied straight across. Each typed list is then converted entry by entry
            // through the mappers above, and dates, flags and the photo are translated at the end.
            PhonebookItem item = new PhonebookItem();

            item.RecordID = contact.m_index;
            item.TitleName = contact.m_field.prefix;
            item.FirstName = contact.m_field.givenName;
            item.MiddleName = contact.m_field.additional;
            item.LastName = contact.m_field.familyName;
            item.SuffixName = contact.m_field.suffix;
            item.DisplayName = contact.m_field.fmtName;
            item.NickName = contact.m_field.nickName;
            item.ReadingFirstName = contact.m_field.xReadingFirstName;
            item.ReadingLastName = contact.m_field.xReadingLastName;

            TelNumbers telNumber;
            // Each phone number gets its type from SBUToTelType and its speed-dial slot from the
            // contact's shortcut list, or -1 when it has none.
            foreach (Telephone element in contact.m_telephoneList)
            {
                telNumber = new TelNumbers();
                telNumber.Value = element.number;
                telNumber.Type = SBUToTelType(element.eType);
                // A custom label is appended in parentheses to the type's key string: with custom
                // "Gym", the result is that key string followed by "(Gym)". Without a label,
                // TypeString keeps the value TelNumbers gives it.
                if (string.IsNullOrEmpty(element.custom) == false)
                {
                    telNumber.TypeString = string.Format("{0}({1})", TelNumbers.GetTypeKeyString(telNumber.Type), element.custom);
                }
                telNumber.TelShortCut = SBUToShortCut(contact.m_shortCutList, element.number);
                item.TelNum.Add(telNumber);
            }
            item.RemoveExcessTelNumbers();

            NormalData data;
            foreach (Email element in contact.m_emailList)
            {
                data = new NormalData();
                // The type is written through the CommonTypeElement view, the same view
                // PhonebookItemToSBU reads it through.
                data.Value = element.addr;
                ((CommonTypeElement)data).Type = SBUToEMailType(element.eType);
                item.Email.Add(data);
            }
            item.RemoveExcessEmails();

            foreach (Url element in contact.m_urlList)
            {
                data = new NormalData();
                data.Value = element.addr;
                ((CommonTypeElement)data).Type = SBUToURLType(element.eType);
                item.Url.Add(data);
            }
            item.RemoveExcessUrls();

            // IM entries read as IMTYPE_DEFAULT get UNDEF here, so they pass the NONE_TYPE check
            // on the way back.
            foreach (Im element in contact.m_imList)
            {
                data = new NormalData();
                ((CommonTypeElement)data).Type = SBUToIMType(element.eType);
                data.Value = element.addr;
                item.Messenger.Add(data);
            }
            item.RemoveExcessMessengers();

            Addresses address;
            foreach (Address element in contact.m_addressList)
            {
                address = new Addresses();
                ((CommonTypeElement)address).Type = SBUToAddrType(element.eType);
                // xDomestic must not be null, because SBUToDomesticType upper-cases it.
                address.DomesticType = SBUToDomesticType(element.xDomestic);
                address.AddrCountry = element.country;
                address.AddrExt = element.extended;
                address.AddrLocality = element.locality;
                address.AddrPobox = element.postOffice;
                address.AddrPostalCode = element.postalCode;
                address.AddrRegion = element.region;
                address.AddrStreet = element.street;

                item.Address.Add(address);
            }
            item.RemoveExcessAddresses();

            // Relations with a device type that has no mapping get NONE_TYPE. That entry ends the
            // relation list in PhonebookItemToSBU.
            foreach (Relation element in contact.m_RelationList)
            {
                data = new NormalData();
                ((CommonTypeElement)data).Type = SBUToRelationType(element.eType);
                data.Value = element.relname;
                item.RelationList.Add(data);
            }
            item.RemoveExcessRelations();

            item.CompanyName = contact.m_org.name;
            item.Department = contact.m_org.unit;
            item.OfficeLocation = contact.m_org.pos;
            item.JobTitle = contact.m_field.title;
            item.AssistantName = contact.m_field.assistantName;
            item.AsisstantNumber = contact.m_field.assistantTel;
            item.Manager = contact.m_field.xManager;

            // The birthday is filled only when the device gives it a date type. The type is kept
            // as its integer value, and the date goes through SBUToDateTime, which returns the
            // current time for a short or bad string.
            if (contact.m_birthday.eDateType != CONTACTITEM_DATETYPE.DATETYP_UNDEF)
            {
                item.BirthdayType = (int)contact.m_birthday.eDateType;
                item.Birthday = SBUToDateTime(contact.m_birthday.strDay);
            }

            // Only the first anniversary is carried over; later entries in the list are not read.
            if (contact.m_anniversaryList.Count > 0)
            {
                item.AnniversaryType = (int)contact.m_anniversaryList[0].eDateType;
                item.Anniversary = SBUToDateTime(contact.m_anniversaryList[0].strDay);
            }

            item.BloodType = contact.m_field.xBlood;
            item.Hobby = contact.m_field.xHobby;
            item.Memo = contact.m_field.note;
            // Any non-zero value counts as enabled. PhonebookItemToSBU writes back 1 or 0.
            item.VoiceRecognition = (contact.m_field.xSpeechRecognition == 0) ? false : true;
            item.TwophoneMode = contact.m_field.xMode;

            // The specific picture format is not kept: every photo type other than UNDEF and ICON
            // becomes "IMAGE_PHOTO". PhonebookItemToSBU derives the format again from
            // ThumbNailPath.
            switch (contact.m_photo.eType)
            {
                case CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF:
                    item.Photo_Type = "NONE";
                    break;

                case CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON:
                    item.Photo_Type = "IMAGE_ICON";
                    // The icon index is stored as decimal text, which PhonebookItemToSBU parses
                    // back with int.Parse.
                    item.Photo = contact.m_field.iconIndex.ToString();
                    break;

                default:
                    item.Photo_Type = "IMAGE_PHOTO";
                    if (contact.m_photo.data != null)
                    {
                        // The bytes are stored as Base64 text. A null data array leaves
                        // PhotoDecode unset even though Photo_Type says "IMAGE_PHOTO".
                        item.PhotoDecode = Convert.ToBase64String(contact.m_photo.data);
                    }
                    break;
            }

            item.GovermentID = contact.m_field.xGovID;
            item.CustomerID = contact.m_field.xCustomerID;
            item.Account = contact.m_field.xAccount;
            item.Spouse = contact.m_field.spouse;
            item.Children = contact.m_field.children;

            return item;
        }

        public static SBUContact PhonebookItemToSBU(PhonebookItem item)
        {
            // Each list loop below uses break, not continue, when it meets an entry whose type is
            // NONE or NONE_TYPE. That entry and every entry after it in the same list are not
            // copied.
            SBUContact contact = new SBUContact();
            contact.m_index = item.RecordID;
            contact.m_field.prefix = item.TitleName;
            contact.m_field.givenName = item.FirstName;
            contact.m_field.additional = item.MiddleName;
            contact.m_field.familyName = item.LastName;
            contact.m_field.suffix = item.SuffixName;
            contact.m_field.fmtName = item.DisplayName;
            contact.m_field.nickName = item.NickName;
            contact.m_field.xReadingFirstName = item.ReadingFirstName;
            contact.m_field.xReadingLastName = item.ReadingLastName;

            Telephone telephone;
            foreach (TelNumbers element in item.TelNum)
            {
                if (element.Type == TelNumbers.TEL_TYPE.NONE)
                {
                    break;
                }
                telephone = new Telephone();
                telephone.Init();
                telephone.number = element.Value;
                telephone.eType = KiesToTelType(element.Type);
                // Only a positive TelShortCut adds a shortcut entry, so the -1 from
                // SBUToPhonebookItem adds nothing.
                KiesToShortCut(ref contact.m_shortCutList, element.Value, element.TelShortCut);
                contact.m_telephoneList.Add(telephone);
            }

            Email email;
            foreach (NormalData element in item.Email)
            {
                if (((CommonTypeElement)element).Type == COMMON_TYPE.NONE_TYPE)
                {
                    break;
                }
                email = new Email();
                email.Init();
                email.addr = element.Value;
                email.eType = KiesToEMailType(((CommonTypeElement)element).Type);
                contact.m_emailList.Add(email);
            }

            Url url;
            foreach (NormalData element in item.Url)
            {
                if (((CommonTypeElement)element).Type == COMMON_TYPE.NONE_TYPE)
                {
                    break;
                }
                url = new Url();
                url.Init();
                url.addr = element.Value;
                url.eType = KiesToURLType(((CommonTypeElement)element).Type);
                contact.m_urlList.Add(url);
            }

            Relation relation;
            foreach (NormalData element in item.RelationList)
            {
                if (((CommonTypeElement)element).Type == COMMON_TYPE.NONE_TYPE)
                {
                    break;
                }
                relation = new Relation();
                relation.Init();
                relation.eType = KiesToRelationType(((CommonTypeElement)element).Type);
                relation.relname = element.Value;
                contact.m_RelationList.Add(relation);
            }

            Im im;
            foreach (NormalData element in item.Messenger)
            {
                if (((CommonTypeElement)element).Type == COMMON_TYPE.NONE_TYPE)
                {
                    break;
                }
                im = new Im();
                im.Init();
                im.eType = KiesToImType(((CommonTypeElement)element).Type);
                im.addr = element.Value;
                contact.m_imList.Add(im);
            }

            Address address;
            foreach (Addresses element in item.Address)
            {
                if (((CommonTypeElement)element).Type == COMMON_TYPE.NONE_TYPE)
                {
                    break;
                }
                address = new Address();
                address.Init();
                address.eType = KiesToAddrType(((CommonTypeElement)element).Type);
                // A DomesticType of UNDEF is written as an empty string.
                address.xDomestic = KiesToDomesticType(element.DomesticType);
                address.country = element.AddrCountry;
                address.extended = element.AddrExt;
                address.locality = element.AddrLocality;
                address.postOffice = element.AddrPobox;
                address.postalCode = element.AddrPostalCode;
                address.region = element.AddrRegion;
                address.street = element.AddrStreet;
                contact.m_addressList.Add(address);
            }

            contact.m_org.name = item.CompanyName;
            contact.m_org.unit = item.Department;
            contact.m_org.pos = item.OfficeLocation;
            contact.m_field.title = item.JobTitle;
            contact.m_field.assistantName = item.AssistantName;
            contact.m_field.assistantTel = item.AsisstantNumber;
            contact.m_field.xManager = item.Manager;

            // Only date types 0 and 1 are written; any other number skips the birthday.
            // SBUToPhonebookItem does not set BirthdayType when the device date type is
            // DATETYP_UNDEF.
            if (item.BirthdayType == 0 || item.BirthdayType == 1)
            {
                contact.m_birthday.eDateType = (CONTACTITEM_DATETYPE)item.BirthdayType;
                contact.m_birthday.strDay = KiesDateTimeToString(item.Birthday);
            }

            // Follows the same 0-or-1 rule. At most this one anniversary is added to
            // m_anniversaryList.
            if (item.AnniversaryType == 0 || item.AnniversaryType == 1)
            {
                Anniversary content = new Anniversary();
                content.Init();
                content.eDateType = (CONTACTITEM_DATETYPE)item.AnniversaryType;
                content.strDay = KiesDateTimeToString(item.Anniversary);
                contact.m_anniversaryList.Add(content);
            }

            contact.m_field.xBlood = item.BloodType;
            contact.m_field.xHobby = item.Hobby;
            contact.m_field.note = item.Memo;
            contact.m_field.xSpeechRecognition = item.VoiceRecognition ? 1 : 0;
            contact.m_field.xMode = item.TwophoneMode;

            // Photo_Type uses the same three strings SBUToPhonebookItem writes. For an icon,
            // item.Photo must hold an integer, or int.Parse throws.
            if (item.Photo_Type == "IMAGE_ICON")
            {
                contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON;
                contact.m_field.iconIndex = int.Parse(item.Photo);
            }
            else if (item.Photo_Type == "IMAGE_PHOTO")
            {
                // The device photo format is chosen from the thumbnail path's extension. Types
                // without a case, including FILETYPE_UNK, become PHOTOTYPE_ETC.
                switch (GetFileType(item.ThumbNailPath))
                {
                    case FILETYPE.FILETYPE_GIF:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_GIF;
                        break;

                    case FILETYPE.FILETYPE_JPG:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_JPEG;
                        break;

                    case FILETYPE.FILETYPE_TIF:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_TIFF;
                        break;

                    case FILETYPE.FILETYPE_BMP:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_BMP;
                        break;

                    case FILETYPE.FILETYPE_PNG:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_PNG;
                        break;

                    default:
                        contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ETC;
                        break;
                }

                // PhotoDecode must be valid, non-null Base64 text, or Convert.FromBase64String
                // throws.
                contact.m_photo.data = Convert.FromBase64String(item.PhotoDecode);
            }
            else
            {
                // Any other Photo_Type, including "NONE", clears the photo type.
                contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }

            contact.m_field.xGovID = item.GovermentID;
            contact.m_field.xCustomerID = item.CustomerID;
            contact.m_field.xAccount = item.Account;
            contact.m_field.spouse = item.Spouse;
            contact.m_field.children = item.Children;
            return contact;
        }

        public static void SBUToPhonebookGroupItem(SBUContGroup group, ref PhoneBookGroupItem item, ref GroupMatchItems match)
        {
            // Fills the caller's item and appends one match entry per contact index to the
            // caller's match collection; nothing is returned.
            item.RecordID = group.m_index;
            item.GroupName = group.m_field.name;
            item.DisplayGroupName = group.m_field.name;
            item.TwoPhoneMode = group.m_field.mode;

            // With no photo, PhotoType and Photo keep whatever the caller's item held. A non-icon
            // photo sets only "IMAGE_PHOTO", with no image data.
            if (group.m_photo.eType != CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF)
            {
                if (group.m_photo.eType == CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON)
                {
                    item.PhotoType = "IMAGE_ICON";
                    item.Photo = group.m_field.iconIndex.ToString();
                }
                else
                {
                    item.PhotoType = "IMAGE_PHOTO";
                }
            }

            // Reads GroupName, which was just set from the device name, so that name must not be
            // null. A name equal to "default" in any letter case sets Attribute to the upper-cased
            // "DEFAULT"; other names leave Attribute unchanged.
            String strName = item.GroupName.ToUpper(CultureInfo.InvariantCulture);
            if (strName.Equals("DEFAULT"))
            {
                item.Attribute = strName;
            }

            // Each match entry's RecordID is its 1-based position within this group. If a caller
            // reuses one match list for several groups, the RecordIDs repeat across groups.
            for (int i = 0; i < group.m_contactIndexesList.Count; ++i)
            {
                GroupMacthItem data = new GroupMacthItem();
                data.RecordID = i + 1;
                data.PB_ID = group.m_contactIndexesList[i];
                data.GROUP_ID = group.m_index;
                match.Add(data);
            }
        }

        public static SBUContGroup PhonebookGroupItemToSBU(PhoneBookGroupItem item, GroupMatchItems match)
        {
            SBUContGroup group = new SBUContGroup();
            group.m_index = item.RecordID;
            group.m_field.name = item.GroupName;
            group.m_field.mode = item.TwoPhoneMode;

            // Only an icon keeps a photo type, and item.Photo must then hold an integer.
            if (item.PhotoType == "IMAGE_ICON")
            {
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON;
                group.m_field.iconIndex = int.Parse(item.Photo);
            }
            else if (item.PhotoType == "IMAGE_PHOTO")
            {
                // 그룹은 이미지 정보가 없다.
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }
            else
            {
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }

            for (int i = 0; i < group.m_contactIndexesList.Count; ++i)
            {
                GroupMacthItem data = new GroupMacthItem();
                data.RecordID = i + 1;
                data.PB_ID = group.m_contactIndexesList[i];
                data.GROUP_ID = group.m_index;
                match.Add(data);
            }

            // Every match entry's PB_ID is added as a member index regardless of its GROUP_ID, so
            // the caller must pass only this group's entries.
            for (int i = 0; i < match.Count; ++i)
            {
                group.m_contactIndexesList.Add(match[i].PB_ID);
            }
            return group;
        }
        #endregion

        #region NOTE_SBU_Calendar

        public static CalendarItem SBUToCalendarItem(SBUCalendar cal)
        {
            CalendarItem item = new CalendarItem();
            item.RecordID = cal.m_index;

            if (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_NONE
                || cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_EVENT
                || cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_MEMO
                || cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_ANNIVERSARY )
            {
                item.CalendarType = CalendarEnumType.SCHEDULE;
            }
            else if (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_TODO)
            {
                item.CalendarType = CalendarEnumType.TODO;
            }

            // item.Type holds the schedule category as the decimal number of its enum value. A
            // NONE result (unrecognised category text) leaves item.Type unset. An empty category
            // gives APPOINTMENT and is written.
            int nType = (int)SBUToScheduleEnumType(cal.m_field.categories);
            if ((ScheduleEnumType)nType != ScheduleEnumType.NONE)
            {
                item.Type = nType.ToString();
            }

            item.Subject = cal.m_field.summary;
            item.Detail = cal.m_field.description;
            item.Location = cal.m_field.location;

            // Empty date strings leave StartTime and EndTime unset, instead of becoming the
            // current time that SBUToDateTime would return.
            if (cal.m_field.startDT.Length > 0)
            {
                item.StartTime = SBUToDateTime(cal.m_field.startDT);
            }
            if (cal.m_field.endDT.Length > 0)
            {
                item.EndTime = SBUToDateTime(cal.m_field.endDT);
            }

            // Alarm fields are copied only for a real alarm type. The two target dates are parsed
            // only when their strings are not empty.
            if (cal.m_alarm.Xtype != CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE)
            {
                item.AlarmType = SBUToAlarmType(cal.m_alarm.Xtype);
                item.AlarmMinutes = cal.m_alarm.Xvalue;
                item.AlarmBeforeTargetValue = cal.m_alarm.Xbeforetargetvalue;

                if (cal.m_alarm.runtime.Length > 0)
                {
                    item.AlarmTargetDate = SBUToDateTime(cal.m_alarm.runtime);
                }

                if (cal.m_alarm.Xbeforetargettime.Length > 0)
                {
                    item.AlarmBeforeTargetTime = SBUToDateTime(cal.m_alarm.Xbeforetargettime);
                }
            }

            // Recurrence is converted only when slot 0 holds a rule. The locals start empty or
            // zero, and SBUToRRule overwrites only what its chosen branch sets, so any part it
            // skips reaches the item with these starting values.
            if (cal.m_recurrence.eType[0] != CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                String recurType = "";
                String expireType = "";
                int nEvery = 0;
                int nExpireValue = 0;
                int nflag = 0;
                DateTime expireDate = new DateTime();
                DateTime startDate = new DateTime();
                SBUToRRule(ref cal, ref recurType, ref nEvery, ref nflag, ref expireType, ref nExpireValue, ref expireDate, ref startDate);

                item.RecurrenceType = recurType;
                item.RecurrenceEvery = nEvery;
                item.RecurrenceFlag = nflag;
                item.RecurrenceExpireType = expireType;
                item.RecurrenceExpireValue = nExpireValue;
                item.RecurrenceExpireDate = expireDate;
                item.RecurrenceStartDate = startDate;

                // A rule of type "5" also copies the start date into RecurrenceEveryDate. A
                // single-slot type 6, which SBUToRRule reports as "5", gets the same treatment.
                if (item.RecurrenceType.Equals("5"))
                {
                    item.RecurrenceEveryDate = startDate;
                }
            }

            item.Priority = SBUToPriorityType(cal.m_field.ePriority);
            item.IsAllDay = cal.m_field.bIsAllDay;
            item.IsHoliday = cal.m_field.xIsHoliday;
            item.Sensitivity = cal.m_field.xSensitivity;
            item.Status = SBUToStatusType(cal.m_field.eStatus);
            item.DateType = cal.m_field.xDateType;
            item.CategoryNames = cal.m_field.xCategory;
            item.IconType = cal.m_field.xIconType;

            return item;
        }

        public static SBUCalendar SBUToCalendarItem(CalendarItem item)
        {
            // This overload goes the other way, building a device record from a CalendarItem.
            SBUCalendar cal = new SBUCalendar();
            cal.m_index = item.RecordID;

            if (item.CalendarType == CalendarEnumType.TODO)
            {
                cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_TODO;
            }
            else
            {
                cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_SCHEDULE;
            }

            // item.Type must be non-null and, when not empty, an integer string: the decimal enum
            // value written by SBUToCalendarItem. Otherwise int.Parse throws.
            if (item.Type.Length > 0)
            {
                ScheduleEnumType nType = (ScheduleEnumType)int.Parse(item.Type);
                if (nType != ScheduleEnumType.NONE)
                {
                    cal.m_field.categories = KiesScheduleEnumTypeToString(nType);
                    if (cal.m_field.categories == "EVENT")
                    {
                        cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_EVENT;
                    }
                }
            }
            cal.m_field.summary = item.Subject;
            cal.m_field.description = item.Detail;
            cal.m_field.location = item.Location;

            // Start and end are always written, even for an item that never had them set. In that
            // case they carry whatever DateTime value the item holds.
            cal.m_field.startDT = KiesDateTimeToString(item.StartTime);
            cal.m_field.endDT = KiesDateTimeToString(item.EndTime);

            // Alarm values are copied only when the text names a known alarm type. Otherwise Xtype
            // stays ALARMTYPE_NONE.
            if (item.AlarmType.Length > 0)
            {
                cal.m_alarm.Xtype = KiesToAlarmType(item.AlarmType);
                if (cal.m_alarm.Xtype != CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE)
                {
                    cal.m_alarm.Xvalue = item.AlarmMinutes;
                    cal.m_alarm.Xbeforetargetvalue = item.AlarmBeforeTargetValue;
                    cal.m_alarm.runtime = KiesDateTimeToString(item.AlarmTargetDate);
                    cal.m_alarm.Xbeforetargettime = KiesDateTimeToString(item.AlarmBeforeTargetTime);
                }
            }

            // RecurrenceType must hold an integer string, because int.Parse throws on empty text.
            // Zero or a negative number means no recurrence and leaves cal.m_recurrence untouched.
            if (int.Parse(item.RecurrenceType) > 0)
            {
                KiesToRRule(ref cal, item.RecurrenceType, item.RecurrenceEvery, item.RecurrenceFlag
                    , item.RecurrenceExpireType, item.RecurrenceExpireValue
                    , item.RecurrenceExpireDate, item.RecurrenceStartDate);
            }

            // An empty or unknown priority falls back to PRIORITY_MID, and an empty or unknown
            // status to STATUS_NEEDS_ACTIONS.
            cal.m_field.ePriority = KiesToPriorityType(item.Priority);
            cal.m_field.bIsAllDay = item.IsAllDay;
            cal.m_field.xIsHoliday = item.IsHoliday;
            cal.m_field.xSensitivity = item.Sensitivity;
            cal.m_field.eStatus = KiesToStatusType(item.Status);
            cal.m_field.xDateType = item.DateType;
            cal.m_field.xCategory = item.CategoryNames;
            cal.m_field.xIconType = item.IconType;
            return cal;
        }

        #endregion

        #region NOTE_SBU_Memo

        public static MemoItem SBUToMemoItem(SBUMemo memo)
        {
            MemoItem item = new MemoItem();
            item.RecordID = memo.m_index;
            // The device timestamp is parsed and then stored as text with DateTime.ToString, which
            // follows the current culture. MemoItemToSBU parses it back with DateTime.TryParse
            // under that same culture.
            DateTime createDate = SBUToDateTime(memo.m_field.createDT);
            item.CreateDate = createDate.ToString();
            item.Content = memo.m_field.content;

            // attribute must not be null. Only "LOCK", in any letter case, marks the memo as
            // locked; everything else counts as unlocked.
            String strTmp = memo.m_field.attribute.ToUpper(CultureInfo.InvariantCulture);
            if (strTmp.Equals("LOCK") == true)
            {
                item.IsLock = true;
            }
            else
            {
                item.IsLock = false;
            }

            return item;
        }

        public static SBUMemo MemoItemToSBU(MemoItem item)
        {
            SBUMemo memo = new SBUMemo();
            memo.m_index = item.RecordID;
            DateTime createDate = new DateTime();
            // If CreateDate does not parse, TryParse leaves createDate at DateTime.MinValue, and
            // the memo is written as "00010101T000000".
            DateTime.TryParse(item.CreateDate, out createDate);
            memo.m_field.createDT = KiesDateTimeToString(createDate);
            memo.m_field.content = item.Content;

            // Lock state maps to only two attributes. Any other device attribute, read as IsLock
            // false, comes back as "NORMAL".
            if (item.IsLock)
            {
                memo.m_field.attribute = "LOCK";
            }
            else
            {
                memo.m_field.attribute = "NORMAL";
            }
            return memo;
        }

        #endregion

        #region NOTE_SBU_SMS

        public static MessageSMSInfo SBUToSMSItem(SBUSMS sms)
        {
            // Fills a save-data object and wraps it in a MessageSMSInfo. SMSItemToSBU reads it
            // back through GetSaveData.
            MessageSMSInfoSaveData data = new MessageSMSInfoSaveData();
            data.ID = sms.m_index;
            data.Type = SBUToSMSType(sms.m_field.eType);
            // mode must not be null. "HOME" gives 0 and "BUSINESS" gives SMSMode.BUSINESS, both
            // case-insensitive. Any other mode leaves data.Mode at the value
            // MessageSMSInfoSaveData starts with.
            String strType = sms.m_field.mode.ToUpper(CultureInfo.InvariantCulture);
            if (strType.Equals("HOME") == true)
            {
                data.Mode = 0;
            }
            else if (strType.Equals("BUSINESS"))
            {
                data.Mode = SMSMode.BUSINESS;
            }

            data.Folder = SBUToFolderType(sms.m_field.eBoxType);
            data.Attribute = SBUToAttributeType(sms.m_field.attribute);
            // MyFolder is always -1 for records read from the device.
            data.MyFolder = -1;
            data.CreateDate = SBUToDateTime(sms.m_field.createdDT);

            // Receivers are appended in list order. If several persons are marked as sender, the
            // last one wins. Other person kinds are ignored.
            for (int i = 0; i < sms.m_personList.Count; ++i)
            {
                if (sms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_SENDER)
                {
                    data.Sender = sms.m_personList[i].telnumber;
                }
                else if (sms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_RECEIVERS)
                {
                    data.Receivers.Add(sms.m_personList[i].telnumber);
                }
            }

            // content must not be null. The text becomes UTF-8 bytes and then Base64; for example,
            // "Hi" gives bytes 0x48 0x69 and the text "SGk=". An empty body leaves EncodedContent
            // unset.
            if (sms.m_field.content.Length > 0)
            {
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] body = encoding.GetBytes(sms.m_field.content);
                data.EncodedContent = Convert.ToBase64String(body);
            }

            MessageSMSInfo item = new MessageSMSInfo(data);
            return item;
        }

        public static SBUSMS SMSItemToSBU(MessageSMSInfo item)
        {
            SBUSMS sms = new SBUSMS();
            MessageSMSInfoSaveData data = item.GetSaveData();

            sms.m_index = data.ID;
            sms.m_field.eType = KiesToSMSType(data.Type);
            // Mode 0 maps to "HOME" and BUSINESS to "BUSINESS". Any other mode leaves the device
            // mode at the value SBUSMS starts with.
            if (data.Mode == 0)
            {
                sms.m_field.mode = "HOME";
            }
            else if (data.Mode == SMSMode.BUSINESS)
            {
                sms.m_field.mode = "BUSINESS";
            }

            sms.m_field.eBoxType = KiesToFolderType(data.Folder);
            sms.m_field.attribute = KiesToAttributeType(data.Attribute);
            sms.m_field.createdDT = KiesDateTimeToString(data.CreateDate);

            // Receivers are added before the sender, so the device person list ends with the
            // sender. Empty numbers are skipped. The Receivers entries and Sender must not be
            // null.
            for (int i = 0; i < data.Receivers.Count; ++i)
            {
                if (data.Receivers[i].Length > 0)
                {
                    PERSON contact = new PERSON();
                    contact.Init();
                    contact.telnumber = data.Receivers[i];
                    contact.ePersonType = MESSAGE_PERSON.MESSAGE_RECEIVERS;
                    sms.m_personList.Add(contact);
                }
            }

            if (data.Sender.Length > 0)
            {
                PERSON contact = new PERSON();
                contact.Init();
                contact.telnumber = data.Sender;
                contact.ePersonType = MESSAGE_PERSON.MESSAGE_SENDER;
                sms.m_personList.Add(contact);
            }

            // Reverses the UTF-8 and Base64 steps. EncodedContent must be valid Base64, or
            // FromBase64String throws.
            if (data.EncodedContent.Length > 0)
            {
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] body = Convert.FromBase64String(data.EncodedContent);
                sms.m_field.content = encoding.GetString(body);
            }

            return sms;
        }

        #endregion

        #region NOTE_SBU_MMS

        public static MessageMMSInfo SBUToMMSItem(SBUMMS mms)
        {
            MessageMMSInfoSaveData data = new MessageMMSInfoSaveData();
            data.ID = mms.m_index;
            // Unlike the SMS path, any mode other than HOME or BUSINESS is set to 0 explicitly, so
            // the MMS save data always gets a mode from this method.
            String strType = mms.m_field.mode.ToUpper(CultureInfo.InvariantCulture);
            if (strType.Equals("HOME") == true)
            {
                data.Mode = 0;
            }
            else if (strType.Equals("BUSINESS"))
            {
                data.Mode = SMSMode.BUSINESS;
            }
            else
            {
                data.Mode = 0;
            }

            data.Folder = SBUToFolderType(mms.m_field.eBoxType);
            data.Attribute = SBUToAttributeType(mms.m_field.attribute);
            data.MyFolder = -1;
            data.CreateDate = SBUToDateTime(mms.m_field.createdDT);
            // TimeStamp copies the device date field as is, while CreateDate is parsed from
            // createdDT.
            data.TimeStamp = mms.m_field.date;

            // Each person goes to the sender, receiver, CC or BCC list according to its type,
            // keeping list order. With several senders, the last one wins.
            for (int i = 0; i < mms.m_personList.Count; ++i)
            {
                if (mms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_SENDER)
                {
                    data.Sender = mms.m_personList[i].telnumber;
                }
                else if (mms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_RECEIVERS)
                {
                    data.Receivers.Add(mms.m_personList[i].telnumber);
                }
                else if (mms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_CC)
                {
                    data.CC.Add(mms.m_personList[i].telnumber);
                }
                else if (mms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_BCC)
                {
                    data.BCC.Add(mms.m_personList[i].telnumber);
                }
            }

            data.MessageID = mms.m_field.messageID;
            data.Transaction_ID = mms.m_field.transactionID;
            data.Subject = mms.m_field.subject;
            data.TotalSize = mms.m_field.totalSize;
            data.BodySize = mms.m_field.bodySize;

            // Only exactly 1 is kept as 1; any other device value, such as 2 or -1, becomes 0. The
            // same rule applies to the read-report, delivery-report, completed and visibility
            // flags below.
            if (mms.m_field.readStatus == 1)
            {
                data.ReadStatus = 1;
            }
            else
            {
                data.ReadStatus = 0;
            }

            if (mms.m_field.readReport == 1)
            {
                data.ReadReport = 1;
            }
            else
            {
                data.ReadReport = 0;
            }

            if (mms.m_field.deliveryReport == 1)
            {
                data.DeliveryReport = 1;
            }
            else
            {
                data.DeliveryReport = 0;
            }

            // MESSAGE_UNDEFINE becomes MMS_MESSAGE_CLASS_PERSONAL. Other classes are cast by
            // numeric value, so the two enums must keep matching numbers. MMSItemToSBU casts back
            // without undoing this fallback.
            if (mms.m_field.eClass != MESSAGE_CLASS.MESSAGE_UNDEFINE)
            {
                data.MessageClass = (MMSMessageClass)mms.m_field.eClass;
            }
            else
            {
                data.MessageClass = MMSMessageClass.MMS_MESSAGE_CLASS_PERSONAL;
            }

            if (mms.m_field.completed == 1)
            {
                data.Completed = 1;
            }
            else
            {
                data.Completed = 0;
            }

            // Priority here, and DRM below, are cast by numeric value without a mapping table.
            data.Priority = (MMSPriority)mms.m_field.ePriority;

            if (mms.m_field.visibility == 1)
            {
                data.Visibility = 1;
            }
            else
            {
                data.Visibility = 0;
            }

            data.DRM = (DRMType)mms.m_field.DRM;

            // A body size of zero or less marks the message as a notification only.
            if (data.BodySize > 0)
            {
                data.MsgFlagNoti = false;
            }
            else
            {
                data.MsgFlagNoti = true;
            }

            // This check is case-sensitive, unlike the SMS path, which upper-cases the attribute
            // first; "lock" does not set the lock flag. attribute must not be null.
            if (mms.m_field.attribute.Equals("LOCK"))
            {
                data.MsgFlagLock = true;
            }
            else
            {
                data.MsgFlagLock = false;
            }

            if (mms.m_field.templateMSGlock == 1)
            {
                data.MsgFlagTemplateMSGLock = true;
            }
            else
            {
                data.MsgFlagTemplateMSGLock = false;
            }

            // The whole byPDUData array is encoded whenever ulPDUSize is positive. The size value
            // itself is not used to trim the array.
            if (mms.m_field.ulPDUSize > 0)
            {
                data.EncodedContent = Convert.ToBase64String(mms.m_field.byPDUData);
            }

            MessageMMSInfo item = new MessageMMSInfo(data);

            return item;
        }

        public static SBUMMS MMSItemToSBU(MessageMMSInfo item)
        {
            SBUMMS mms = new SBUMMS();
            MessageMMSInfoSaveData data = item.GetSaveData();

            mms.m_index = data.ID;

            // Mode 0 means HOME and BUSINESS means BUSINESS. Other modes leave the device mode at
            // the value SBUMMS starts with.
            if (data.Mode == 0)
            {
                mms.m_field.mode = "HOME";
            }
            else if (data.Mode == SMSMode.BUSINESS)
            {
                mms.m_field.mode = "BUSINESS";
            }

            mms.m_field.eBoxType = KiesToFolderType(data.Folder);
            // A later step replaces this attribute with "LOCK" or "NORMAL" from MsgFlagLock, so
            // only the lock flag decides the final value.
            mms.m_field.attribute = KiesToAttributeType(data.Attribute);
            mms.m_field.createdDT = KiesDateTimeToString(data.CreateDate);
            mms.m_field.date = data.TimeStamp;

            // Persons are added in the order BCC, CC, receivers, then sender. Empty numbers are
            // skipped, and no entry may be null.
            for (int i = 0; i < data.BCC.Count; ++i)
            {
                if (data.BCC[i].Length > 0)
                {
                    PERSON contact = new PERSON();
                    contact.Init();
                    contact.telnumber = data.BCC[i];
                    contact.ePersonType = MESSAGE_PERSON.MESSAGE_BCC;
                    mms.m_personList.Add(contact);
                }
            }

            for (int i = 0; i < data.CC.Count; ++i)
            {
                if (data.CC[i].Length > 0)
                {
                    PERSON contact = new PERSON();
                    contact.Init();
                    contact.telnumber = data.CC[i];
                    contact.ePersonType = MESSAGE_PERSON.MESSAGE_CC;
                    mms.m_personList.Add(contact);
                }
            }

            for (int i = 0; i < data.Receivers.Count; ++i)
            {
                if (data.Receivers[i].Length > 0)
                {
                    PERSON contact = new PERSON();
                    contact.Init();
                    contact.telnumber = data.Receivers[i];
                    contact.ePersonType = MESSAGE_PERSON.MESSAGE_RECEIVERS;
                    mms.m_personList.Add(contact);
                }
            }

            if (data.Sender.Length > 0)
            {
                PERSON contact = new PERSON();
                contact.Init();
                contact.telnumber = data.Sender;
                contact.ePersonType = MESSAGE_PERSON.MESSAGE_SENDER;
                mms.m_personList.Add(contact);
            }

            mms.m_field.messageID = data.MessageID;
            mms.m_field.transactionID = data.Transaction_ID;
            mms.m_field.subject = data.Subject;
            mms.m_field.totalSize = data.TotalSize;
            mms.m_field.bodySize = data.BodySize;

            if (data.ReadStatus == 1)
            {
                mms.m_field.readStatus = 1;
            }
            else
            {
                mms.m_field.readStatus = 0;
            }

            if (data.ReadReport == 1)
            {
                mms.m_field.readReport = 1;
            }
            else
            {
                mms.m_field.readReport = 0;
            }

            if (data.DeliveryReport == 1)
            {
                mms.m_field.deliveryReport = 1;
            }
            else
            {
                mms.m_field.deliveryReport = 0;
            }

            // Cast back by numeric value. A class that SBUToMMSItem turned from MESSAGE_UNDEFINE
            // into personal stays personal.
            mms.m_field.eClass = (MESSAGE_CLASS)data.MessageClass;

            if (data.Completed == 1)
            {
                mms.m_field.completed = 1;
            }
            else
            {
                mms.m_field.completed = 0;
            }

            mms.m_field.ePriority = (MESSAGE_PRIORITY)data.Priority;

            if (data.Visibility == 1)
            {
                mms.m_field.visibility = 1;
            }
            else
            {
                mms.m_field.visibility = 0;
            }

            mms.m_field.DRM = (MESSAGE_DRM)data.DRM;

            // Overwrites the attribute that was set from data.Attribute above.
            if (data.MsgFlagLock == true)
            {
                mms.m_field.attribute = "LOCK";
            }
            else
            {
                mms.m_field.attribute = "NORMAL";
            }

            if (data.MsgFlagTemplateMSGLock == true)
            {
                mms.m_field.templateMSGlock = 1;
            }
            else
            {
                mms.m_field.templateMSGlock = 0;
            }

            // The PDU size is taken from TotalSize, not from the number of decoded bytes, so the
            // two values must agree. EncodedContent must be valid Base64.
            if (data.EncodedContent.Length > 0)
            {
                mms.m_field.byPDUData = Convert.FromBase64String(data.EncodedContent);
                mms.m_field.ulPDUSize = (uint)data.TotalSize;
            }

            return mms;
        }
        #endregion
    }	// end of class
}	// end of namespace
