/*
 * Converts records between the device-side SBU types (contacts, contact groups, calendar entries,
 * memos, SMS and MMS) and the Kies-side item classes, in both directions. Small static mappers
 * translate single enum values, type words, date strings and file extensions, and the larger
 * record converters call them field by field. Methods named SBUTo... read device-side values, and
 * those named KiesTo... or ending in ToSBU build them. Dates travel as 15-character
 * yyyyMMddThhmmss strings written by KiesDateTimeToString and read back by SBUToDateTime. There is
 * no shared state, so calls can come in any order, except that the MMS path must call InitMMSData
 * before filling a record and FillMMSAttchData after its attachment fields are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using System.Drawing.Imaging;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using FolderType = CalleVex.Common.Data.FolderType;
using AttributeType = CalleVex.Common.Data.AttributeType;
using SMSType = CalleVex.Common.Data.SMSType;
using MMSMessageClass = CalleVex.Common.Data.MMSMessageClass;
using ScheduleEnumType = CalleVex.Common.Data.ScheduleEnumType;
using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using SMSMode = CalleVex.Common.Data.SMSMode;
using DRMType = CalleVex.Common.Data.DRMType;
using System.Web;

namespace Kies.Plugin.MDGLib.CommonForMDG
{
    /// <summary>
    /// Stateless set of static converters: nothing is kept between calls, so a result depends only
    /// on the arguments and, for the date helpers, on the current clock when the input cannot be
    /// parsed.
    /// </summary>
    public class SBUItemConverter
    {
        /// <summary>
        /// Maps a device phone type to the Kies phone type one value at a time. Any value without a
        /// branch, including values added to CONTACTITEM_TELTYPE later, falls through to
        /// TELTYPE_UNDEF, which PhonebookItemToSBU treats as the end of the number list.
        /// </summary>
        static public TelNumbers.TEL_TYPE SBUToTelType(CONTACTITEM_TELTYPE eType)
        {
            TelNumbers.TEL_TYPE retType = TelNumbers.TEL_TYPE.TELTYPE_UNDEF;

            if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESS)
            {
                // Device BUSINESS variants all map onto the Kies WORK family, e.g. BUSINESSFAX to
                // WORKFAX, and KiesToTelType reverses each of them.
                retType = TelNumbers.TEL_TYPE.TELTYPE_WORK;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSFAX)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_WORKFAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSINTERNET)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_WORKINTERNET;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_WORKMOBILE;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BUSINESSVIDEO)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_WORKVIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_CARPHONE)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_CAR;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_COMPANY)
            {
                // COMPANY maps to MAIN, DEFAULT to PREF, DEFAULTFAX to FAX and DEFAULTMOBILE to
                // CELL; the names differ, but KiesToTelType reverses each pair exactly.
                retType = TelNumbers.TEL_TYPE.TELTYPE_MAIN;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULT)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_PREF;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULTFAX)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_FAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DEFAULTMOBILE)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_CELL;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOME)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_HOME;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_HOMEFAX;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEINTERNET)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_HOMEINTERNET;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEMOBILE)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_HOMEMOBILE;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_HOMEVIDEO)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_HOMEVIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_INTERNET)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_INTERNET;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_PAGER)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_PAGER;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_PUSHTOTALK)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_PUSHTOTALK;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_RADIO)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_RADIO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_SIP)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_SIP;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_VIDEO)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_VIDEO;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_ASSISTANT)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_ASSISTANT;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_BBS)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_BBS;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_DTMF)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_DTMF;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_VOICEMESSAGE)
            {
                // VOICEMESSAGE and ETC use differently named Kies values (MSG and OTHER);
                // KiesToTelType maps them back the same way.
                retType = TelNumbers.TEL_TYPE.TELTYPE_MSG;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_ETC)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_OTHER;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_MODEM)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_MODEM;
            }
            else if (eType == CONTACTITEM_TELTYPE.TELTYPE_CUSTOM)
            {
                retType = TelNumbers.TEL_TYPE.TELTYPE_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Reverse of SBUToTelType. Three Kies types have a second 'O' variant (OWORK, OPREF,
        /// OHOME) that collapses onto the same device type, so after a round trip an OWORK number
        /// comes back as WORK. Any unmatched value, TELTYPE_UNDEF included, yields TELTYPE_DEFAULT.
        /// </summary>
        static public CONTACTITEM_TELTYPE KiesToTelType(TelNumbers.TEL_TYPE eType)
        {
            CONTACTITEM_TELTYPE retType = CONTACTITEM_TELTYPE.TELTYPE_DEFAULT;

            if ((eType == TelNumbers.TEL_TYPE.TELTYPE_WORK) || (eType == TelNumbers.TEL_TYPE.TELTYPE_OWORK))
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESS;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_WORKFAX)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSFAX;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_WORKINTERNET)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSINTERNET;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_WORKMOBILE)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSMOBILE;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_WORKVIDEO)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BUSINESSVIDEO;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_CAR)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_CARPHONE;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_MAIN)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_COMPANY;
            }
            else if ((eType == TelNumbers.TEL_TYPE.TELTYPE_PREF) || (eType == TelNumbers.TEL_TYPE.TELTYPE_OPREF))
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_DEFAULT;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_FAX)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_DEFAULTFAX;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_CELL)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_DEFAULTMOBILE;
            }
            else if ((eType == TelNumbers.TEL_TYPE.TELTYPE_HOME) || (eType == TelNumbers.TEL_TYPE.TELTYPE_OHOME))
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_HOME;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_HOMEFAX)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_HOMEFAX;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_HOMEINTERNET)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_HOMEINTERNET;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_HOMEMOBILE)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_HOMEMOBILE;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_HOMEVIDEO)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_HOMEVIDEO;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_INTERNET)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_INTERNET;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_PAGER)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_PAGER;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_PUSHTOTALK)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_PUSHTOTALK;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_RADIO)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_RADIO;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_SIP)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_SIP;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_VIDEO)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_VIDEO;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_ASSISTANT)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_ASSISTANT;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_BBS)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_BBS;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_DTMF)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_DTMF;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_MSG)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_VOICEMESSAGE;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_OTHER)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_ETC;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_MODEM)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_MODEM;
            }
            else if (eType == TelNumbers.TEL_TYPE.TELTYPE_CUSTOM)
            {
                retType = CONTACTITEM_TELTYPE.TELTYPE_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Looks up the speed-dial number stored for telNum. It scans shortCutList from the front
        /// and takes the first exact match. Returns -1 when telNum is null or empty or when nothing
        /// matches. shortCutList must be non-null whenever telNum is non-empty, because its Count
        /// is read then.
        /// </summary>
        static public int SBUToShortCut(List<ShortCut> shortCutList, String telNum)
        {
            int retValue = (-1);

            if ((telNum != null) && (telNum.Length > 0))
            {
                for (int i = 0; i < shortCutList.Count; i++)
                {
                    // String.Equals is ordinal and case-sensitive, so '+123' and '123' are
                    // different keys; a number must be spelled exactly as it was stored by
                    // KiesToShortCut.
                    if (shortCutList[i].strTelNum.Equals(telNum))
                    {
                        retValue = shortCutList[i].shortCut;
                        break;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Records a speed-dial entry for telNum and creates the list through the ref parameter
        /// when it is null. Nothing is added for an empty number or for a shortcut of zero or less.
        /// There is no duplicate check, so two calls with the same number add two entries, and
        /// SBUToShortCut then returns the first.
        /// </summary>
        static public void KiesToShortCut(ref List<ShortCut> shortCutList, String telNum, int shortCut)
        {
            if ((telNum != null) && (telNum.Length > 0) && (shortCut > 0))
            {
                ShortCut cutValue = new ShortCut();

                cutValue.shortCut = shortCut;
                cutValue.strTelNum = telNum;

                if (shortCutList == null)
                {
                    shortCutList = new List<ShortCut>();
                }
                shortCutList.Add(cutValue);
            }
        }

        /// <summary>
        /// Maps the device e-mail category to a Kies type: HOME becomes EMAIL_INTERNET and
        /// BUSINESSE becomes EMAIL_OINTERNET. Any other value returns EMAIL_UNDEF, which
        /// PhonebookItemToSBU treats as the end of the e-mail list.
        /// </summary>
        static public CommonTypeElement.TYPE SBUToEMailType(CONTACTITEM_EMAILTYPE eType)
        {
            CommonTypeElement.TYPE retType = CommonTypeElement.TYPE.EMAIL_UNDEF;

            if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME)
            {
                retType = CommonTypeElement.TYPE.EMAIL_INTERNET;
            }
            else if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE)
            {
                retType = CommonTypeElement.TYPE.EMAIL_OINTERNET;
            }
            else if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT)
            {
                retType = CommonTypeElement.TYPE.EMAIL_PREF;
            }
            else if (eType == CONTACTITEM_EMAILTYPE.EMAILTYPE_CUSTOM)
            {
                retType = CommonTypeElement.TYPE.EMAIL_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToEMailType; every Kies type it does not recognise, EMAIL_UNDEF included,
        /// becomes EMAILTYPE_DEFAULT.
        /// </summary>
        static public CONTACTITEM_EMAILTYPE KiesToEMailType(CommonTypeElement.TYPE eType)
        {
            CONTACTITEM_EMAILTYPE retType = CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT;

            if (eType == CommonTypeElement.TYPE.EMAIL_INTERNET)
            {
                retType = CONTACTITEM_EMAILTYPE.EMAILTYPE_HOME;
            }
            else if (eType == CommonTypeElement.TYPE.EMAIL_OINTERNET)
            {
                retType = CONTACTITEM_EMAILTYPE.EMAILTYPE_BUSINESSE;
            }
            else if (eType == CommonTypeElement.TYPE.EMAIL_PREF)
            {
                retType = CONTACTITEM_EMAILTYPE.EMAILTYPE_DEFAULT;
            }
            else if (eType == CommonTypeElement.TYPE.EMAIL_CUSTOM)
            {
                retType = CONTACTITEM_EMAILTYPE.EMAILTYPE_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Only the HOME, BUSINESS and DEFAULT URL types are known; any other device value returns
        /// URL_UNDEF, which ends the URL loop in PhonebookItemToSBU.
        /// </summary>
        static public CommonTypeElement.TYPE SBUToURLType(CONTACTITEM_URLTYPE eType)
        {
            CommonTypeElement.TYPE retType = CommonTypeElement.TYPE.URL_UNDEF;

            if (eType == CONTACTITEM_URLTYPE.URLTYPE_HOME)
            {
                retType = CommonTypeElement.TYPE.HOME_PAGE;
            }
            else if (eType == CONTACTITEM_URLTYPE.URLTYPE_BUSINESS)
            {
                retType = CommonTypeElement.TYPE.BUSINESS_PAGE;
            }
            else if (eType == CONTACTITEM_URLTYPE.URLTYPE_DEFAULT)
            {
                retType = CommonTypeElement.TYPE.DEF_PAGE;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToURLType, falling back to URLTYPE_DEFAULT for unrecognised input.
        /// </summary>
        static public CONTACTITEM_URLTYPE KiesToURLType(CommonTypeElement.TYPE eType)
        {
            CONTACTITEM_URLTYPE retType = CONTACTITEM_URLTYPE.URLTYPE_DEFAULT;

            if (eType == CommonTypeElement.TYPE.HOME_PAGE)
            {
                retType = CONTACTITEM_URLTYPE.URLTYPE_HOME;
            }
            else if (eType == CommonTypeElement.TYPE.BUSINESS_PAGE)
            {
                retType = CONTACTITEM_URLTYPE.URLTYPE_BUSINESS;
            }
            else if (eType == CommonTypeElement.TYPE.DEF_PAGE)
            {
                retType = CONTACTITEM_URLTYPE.URLTYPE_DEFAULT;
            }

            return retType;
        }

        /// <summary>
        /// One-to-one switch between the device and Kies relation enums. Unlisted values keep
        /// RELATION_UNDEF, which stops the relation loop in PhonebookItemToSBU on the way back.
        /// </summary>
        static public CommonTypeElement.TYPE SBUToRelationType(CONTACTITEM_RELATIONTYPE eType)
        {
            CommonTypeElement.TYPE retType = CommonTypeElement.TYPE.RELATION_UNDEF;

            switch (eType)
            {
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER:
                    retType = CommonTypeElement.TYPE.RELATION_MOTHER;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FATHER:
                    retType = CommonTypeElement.TYPE.RELATION_FATHER;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARENT:
                    retType = CommonTypeElement.TYPE.RELATION_PARENT;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_BROTHER:
                    retType = CommonTypeElement.TYPE.RELATION_BROTHER;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SISTER:
                    retType = CommonTypeElement.TYPE.RELATION_SISTER;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_CHILD:
                    retType = CommonTypeElement.TYPE.RELATION_CHILD;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FRIEND:
                    retType = CommonTypeElement.TYPE.RELATION_FRIEND;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SPOUSE:
                    retType = CommonTypeElement.TYPE.RELATION_SPOUSE;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARTNER:
                    retType = CommonTypeElement.TYPE.RELATION_PARTNER;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_ASSISTANT:
                    retType = CommonTypeElement.TYPE.RELATION_ASSISTANT;
                    break;
                case CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MANAGER:
                    retType = CommonTypeElement.TYPE.RELATION_MANAGER;
                    break;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToRelationType. The explicit OK case gives the same result as the
        /// fallback, RELATIONTYPE_UNDEF.
        /// </summary>
        static public CONTACTITEM_RELATIONTYPE KiesToRelationType(CommonTypeElement.TYPE eType)
        {
            CONTACTITEM_RELATIONTYPE retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_UNDEF;

            switch (eType)
            {
                case CommonTypeElement.TYPE.RELATION_MOTHER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MOTHER;
                    break;
                case CommonTypeElement.TYPE.RELATION_FATHER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FATHER;
                    break;
                case CommonTypeElement.TYPE.RELATION_PARENT:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARENT;
                    break;
                case CommonTypeElement.TYPE.RELATION_BROTHER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_BROTHER;
                    break;
                case CommonTypeElement.TYPE.RELATION_SISTER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SISTER;
                    break;
                case CommonTypeElement.TYPE.RELATION_CHILD:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_CHILD;
                    break;
                case CommonTypeElement.TYPE.RELATION_FRIEND:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_FRIEND;
                    break;
                case CommonTypeElement.TYPE.RELATION_SPOUSE:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_SPOUSE;
                    break;
                case CommonTypeElement.TYPE.RELATION_PARTNER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_PARTNER;
                    break;
                case CommonTypeElement.TYPE.RELATION_ASSISTANT:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_ASSISTANT;
                    break;
                case CommonTypeElement.TYPE.RELATION_MANAGER:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_MANAGER;
                    break;
                case CommonTypeElement.TYPE.OK:
                    retType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_UNDEF;
                    break;
            }

            return retType;
        }

        /// <summary>
        /// Maps device IM services to Kies types. AIM goes to the WORK member, and KiesToImType
        /// maps WORK back to AIM, so that pair round-trips. GADU, FACEBOOK and DEFAULT all map to
        /// OK, which KiesToImType turns into IMTYPE_DEFAULT, so GADU and FACEBOOK entries come back
        /// as DEFAULT.
        /// </summary>
        static public CommonTypeElement.TYPE SBUToIMType(CONTACTITEM_IMTYPE eType)
        {
            CommonTypeElement.TYPE retType = CommonTypeElement.TYPE.IM_UNDEF;

            switch (eType)
            {
                case CONTACTITEM_IMTYPE.IMTYPE_AIM:
                    retType = CommonTypeElement.TYPE.WORK;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_YAHOO:
                    retType = CommonTypeElement.TYPE.YAHOO;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_SKYPE:
                    retType = CommonTypeElement.TYPE.SKYPE;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_QQ:
                    retType = CommonTypeElement.TYPE.QQ;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_GTalk:
                    retType = CommonTypeElement.TYPE.GTALK;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_ICQ:
                    retType = CommonTypeElement.TYPE.ICQ;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_JABBER:
                    retType = CommonTypeElement.TYPE.JABBER;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_MSN:
                    retType = CommonTypeElement.TYPE.MSN;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_GADU:
                    retType = CommonTypeElement.TYPE.OK;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_FACEBOOK:
                    retType = CommonTypeElement.TYPE.OK;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_CUSTOM:
                    retType = CommonTypeElement.TYPE.CUSTOM;
                    break;
                case CONTACTITEM_IMTYPE.IMTYPE_DEFAULT:
                    retType = CommonTypeElement.TYPE.OK;
                    break;
                default:
                    retType = CommonTypeElement.TYPE.IM_UNDEF;
                    break;
            }

            return retType;
        }

        /// <summary>
        /// Reverse of SBUToIMType. Unrecognised Kies types, IM_UNDEF included, leave
        /// IMTYPE_DEFAULT.
        /// </summary>
        static public CONTACTITEM_IMTYPE KiesToImType(CommonTypeElement.TYPE eType)
        {
            CONTACTITEM_IMTYPE retType = CONTACTITEM_IMTYPE.IMTYPE_DEFAULT;

            switch (eType)
            {
                case CommonTypeElement.TYPE.WORK:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_AIM;
                    break;
                case CommonTypeElement.TYPE.YAHOO:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_YAHOO;
                    break;
                case CommonTypeElement.TYPE.SKYPE:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_SKYPE;
                    break;
                case CommonTypeElement.TYPE.QQ:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_QQ;
                    break;
                case CommonTypeElement.TYPE.GTALK:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_GTalk;
                    break;
                case CommonTypeElement.TYPE.ICQ:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_ICQ;
                    break;
                case CommonTypeElement.TYPE.JABBER:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_JABBER;
                    break;
                case CommonTypeElement.TYPE.MSN:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_MSN;
                    break;
                case CommonTypeElement.TYPE.CUSTOM:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_CUSTOM;
                    break;
                case CommonTypeElement.TYPE.OK:
                    retType = CONTACTITEM_IMTYPE.IMTYPE_DEFAULT;
                    break;
            }

            return retType;
        }

        /// <summary>
        /// Unlike most contact mappers here, unmatched device address types fall back to ADDR_PREF
        /// rather than an UNDEF value. As a result, an address read from the device never carries
        /// ADDR_UNDEF and never stops the address loop in PhonebookItemToSBU.
        /// </summary>
        static public CommonTypeElement.TYPE SBUToAddrType(CONTACTITEM_ADDRTYPE eType)
        {
            CommonTypeElement.TYPE retType = CommonTypeElement.TYPE.ADDR_PREF;

            if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME)
            {
                retType = CommonTypeElement.TYPE.ADDR_HOME;
            }
            else if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS)
            {
                retType = CommonTypeElement.TYPE.ADDR_WORK;
            }
            else if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT)
            {
                retType = CommonTypeElement.TYPE.ADDR_PREF;
            }
            else if (eType == CONTACTITEM_ADDRTYPE.ADDRTYPE_CUSTOM)
            {
                retType = CommonTypeElement.TYPE.ADDR_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToAddrType, falling back to ADDRTYPE_DEFAULT.
        /// </summary>
        static public CONTACTITEM_ADDRTYPE KiesToAddrType(CommonTypeElement.TYPE eType)
        {
            CONTACTITEM_ADDRTYPE retType = CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT;

            if (eType == CommonTypeElement.TYPE.ADDR_HOME)
            {
                retType = CONTACTITEM_ADDRTYPE.ADDRTYPE_HOME;
            }
            else if (eType == CommonTypeElement.TYPE.ADDR_WORK)
            {
                retType = CONTACTITEM_ADDRTYPE.ADDRTYPE_BUSINESS;
            }
            else if (eType == CommonTypeElement.TYPE.ADDR_PREF)
            {
                retType = CONTACTITEM_ADDRTYPE.ADDRTYPE_DEFAULT;
            }
            else if (eType == CommonTypeElement.TYPE.ADDR_CUSTOM)
            {
                retType = CONTACTITEM_ADDRTYPE.ADDRTYPE_CUSTOM;
            }

            return retType;
        }

        /// <summary>
        /// Parses the device's domestic flag without regard to case, because the text is
        /// upper-cased with the invariant culture before comparing. Any other text, including an
        /// empty string, gives DOMEST_UNDEF. A null argument throws at ToUpper before any
        /// comparison.
        /// </summary>
        static public Addresses.DOMESTIC_TYPE SBUToDomesticType(String domestic)
        {
            Addresses.DOMESTIC_TYPE retType = Addresses.DOMESTIC_TYPE.DOMEST_UNDEF;

            String strText = domestic.ToUpper(CultureInfo.InvariantCulture);
            if (strText.Equals("DOMESTIC"))
            {
                retType = Addresses.DOMESTIC_TYPE.DOMEST_DOMESTIC;
            }
            else if (strText.Equals("INTERNATIONAL"))
            {
                retType = Addresses.DOMESTIC_TYPE.DOMEST_INTERNATIONAL;
            }
            else if (strText.Equals("OTHER"))
            {
                retType = Addresses.DOMESTIC_TYPE.DOMEST_OTHER;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToDomesticType, writing upper-case words. DOMEST_UNDEF and any other value
        /// produce an empty string, which SBUToDomesticType maps back to DOMEST_UNDEF.
        /// </summary>
        static public String KiesToDomesticType(Addresses.DOMESTIC_TYPE domestic)
        {
            String retType = "";

            if (domestic == Addresses.DOMESTIC_TYPE.DOMEST_DOMESTIC)
            {
                retType = "DOMESTIC";
            }
            else if (domestic == Addresses.DOMESTIC_TYPE.DOMEST_INTERNATIONAL)
            {
                retType = "INTERNATIONAL";
            }
            else if (domestic == Addresses.DOMESTIC_TYPE.DOMEST_OTHER)
            {
                retType = "OTHER";
            }

            return retType;
        }

        /// <summary>
        /// Parses a device date string of the form yyyyMMdd or yyyyMMddThhmmss into a local
        /// DateTime. The date comes from characters 0-7. The time is read only when the string is
        /// longer than 14 characters, so the separator at index 8 is skipped without being checked.
        /// Non-numeric fields and out-of-range values return DateTime.Now instead of throwing.
        /// </summary>
        static public System.DateTime SBUToDateTime(String strDay)
        {
            // Strings under 8 characters cannot hold a full date and fall back to the current
            // time. A null string throws here, before the try block.
            if (strDay.Length < 8)
            {
                return System.DateTime.Now;
            }

            int year = 0;
            int month = 0;
            int day = 0;
            int hour = 0;
            int minute = 0;
            int second = 0;

            try
            {
                year = Int32.Parse(strDay.Substring(0, 4));
                month = Int32.Parse(strDay.Substring(4, 2));
                day = Int32.Parse(strDay.Substring(6, 2));

                // Example: a 15-character yyyyMMddThhmmss string passes this test, and hour,
                // minute and second come from indices 9-10, 11-12 and 13-14. A 14-character string
                // without the separator fails it, so its time part is ignored and the result is
                // midnight.
                if (strDay.Length > 14)
                {
                    hour = Int32.Parse(strDay.Substring(9, 2));
                    minute = Int32.Parse(strDay.Substring(11, 2));
                    second = Int32.Parse(strDay.Substring(13, 2));
                }

                // The DateTime constructor throws for impossible values such as month 13 or day 31
                // in a 30-day month, and the catch below turns that into DateTime.Now.
                return new System.DateTime(year, month, day, hour, minute, second, System.DateTimeKind.Local);
            }
            catch (Exception)
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Parses the date like SBUToDateTime, but all-day entries get a fixed clock part: a start
        /// becomes 00:00:00 and an end becomes 23:59:00. The fixed time is applied only to strings
        /// longer than 14 characters, so a bare yyyyMMdd string gives midnight for both start and
        /// end.
        /// </summary>
        static public System.DateTime SBUToDateTimeAllday(String strDay, Boolean isStartTime)
        {
            if (strDay.Length < 8)
            {
                return System.DateTime.Now;
            }

            int year = 0;
            int month = 0;
            int day = 0;
            int hour = 0;
            int minute = 0;
            int second = 0;

            try
            {
                year = Int32.Parse(strDay.Substring(0, 4));
                month = Int32.Parse(strDay.Substring(4, 2));
                day = Int32.Parse(strDay.Substring(6, 2));

                if (strDay.Length > 14)
                {
                    // The stored hh, mm and ss digits are never read in this method; only
                    // isStartTime decides the time.
                    if (isStartTime == true)
                    {
                        hour = 0;
                        minute = 0;
                        second = 0;

                    }
                    else
                    {
                        hour = 23;
                        minute = 59;
                        second = 0;
                    }
                }

                return new System.DateTime(year, month, day, hour, minute, second, System.DateTimeKind.Local);
            }
            catch (Exception)
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Formats a DateTime as the 15-character yyyyMMddThhmmss text that SBUToDateTime parses
        /// back, using 24-hour fields. The DateTime's Kind is ignored and milliseconds are dropped,
        /// so a round trip returns the same wall-clock second, marked Local.
        /// </summary>
        static public String KiesDateTimeToString(System.DateTime dtDay)
        {
            String strTime = "";

            int nyear = dtDay.Year;
            // PadLeft keeps every field at a fixed width, so year 987 becomes '0987' and month 3
            // becomes '03'. This keeps each field at the positions SBUToDateTime reads.
            strTime = nyear.ToString().PadLeft(4, '0');
            strTime += dtDay.Month.ToString().PadLeft(2, '0');
            strTime += dtDay.Day.ToString().PadLeft(2, '0');
            strTime += "T";
            strTime += dtDay.Hour.ToString().PadLeft(2, '0');
            strTime += dtDay.Minute.ToString().PadLeft(2, '0');
            strTime += dtDay.Second.ToString().PadLeft(2, '0');

            return strTime;
        }

        /// <summary>
        /// Turns the device's category text into a schedule type, comparing after invariant
        /// upper-casing so letter case does not matter. A null or empty category counts as
        /// APPOINTMENT, while text that matches no branch becomes OTHER.
        /// </summary>
        public static ScheduleEnumType SBUToScheduleEnumType(String categories)
        {
            if (String.IsNullOrEmpty(categories))
            {
                return ScheduleEnumType.APPOINTMENT;
            }

            ScheduleEnumType retType = ScheduleEnumType.OTHER;

            String strCategory = categories.ToUpper(CultureInfo.InvariantCulture);
            if (strCategory.Equals("SCHEDULE") || strCategory.Equals("TODO") || strCategory.Equals("CALL") || strCategory.Equals("REMINDER"))
            {
                retType = ScheduleEnumType.OTHER;
            }
            else if (strCategory.Equals("ANNIVERSARY"))
            {
                retType = ScheduleEnumType.ANNIVERSARY;
            }
            else if (strCategory.Equals("MISCELLANEOUS"))
            {
                retType = ScheduleEnumType.MISCELLANEOUS;
            }
            else if (strCategory.Equals("HOLIDAY"))
            {
                retType = ScheduleEnumType.HOLIDAY;
            }
            else if (strCategory.Equals("APPOINTMENT"))
            {
                retType = ScheduleEnumType.APPOINTMENT;
            }
            else if (strCategory.Equals("BUSINESS"))
            {
                retType = ScheduleEnumType.BUSINESS;
            }
            else if (strCategory.Equals("BUSINESSTRIP"))
            {
                retType = ScheduleEnumType.BUSINESSTRIP;
            }
            else if (strCategory.Equals("BIRTHDAY"))
            {
                retType = ScheduleEnumType.BIRTHDAY;
            }
            else if (strCategory.Equals("CRAMMER"))
            {
                retType = ScheduleEnumType.CRAMMER;
            }
            else if (strCategory.Equals("CIRCLE"))
            {
                retType = ScheduleEnumType.CIRCLE;
            }

            else if (strCategory.Equals("CLUB"))
            {
                retType = ScheduleEnumType.CLUB;
            }
            else if (strCategory.Equals("DRIVE"))
            {
                retType = ScheduleEnumType.DRIVE;
            }
            else if (strCategory.Equals("DINNER"))
            {
                retType = ScheduleEnumType.DINNER;
            }
            else if (strCategory.Equals("EDUCATION"))
            {
                retType = ScheduleEnumType.EDUCATION;
            }
            else if (strCategory.Equals("EXAMINATION"))
            {
                retType = ScheduleEnumType.EXAMINATION;
            }

            else if (strCategory.Equals("FEST"))
            {
                retType = ScheduleEnumType.FEST;
            }
            else if (strCategory.Equals("FAMBLE"))
            {
                retType = ScheduleEnumType.FAMBLE;
            }
            else if (strCategory.Equals("HOBBY"))
            {
                retType = ScheduleEnumType.HOBBY;
            }
            else if (strCategory.Equals("HAIRSALON"))
            {
                retType = ScheduleEnumType.HAIRSALON;
            }
            else if (strCategory.Equals("IMPORTANT"))
            {
                retType = ScheduleEnumType.IMPORTANT;
            }

            else if (strCategory.Equals("KARAOKE"))
            {
                retType = ScheduleEnumType.KARAOKE;
            }
            else if (strCategory.Equals("MEETING"))
            {
                retType = ScheduleEnumType.MEETING;
            }
            else if (strCategory.Equals("PERSONALSCHEDULE"))
            {
                retType = ScheduleEnumType.PERSONALSCHEDULE;
            }
            else if (strCategory.Equals("PRIVATE"))
            {
                retType = ScheduleEnumType.PRIVATE;
            }
            else if (strCategory.Equals("SIDEJOB"))
            {
                retType = ScheduleEnumType.SIDEJOB;
            }

            else if (strCategory.Equals("SPORTS"))
            {
                retType = ScheduleEnumType.SPORTS;
            }
            else if (strCategory.Equals("SHOPPING"))
            {
                retType = ScheduleEnumType.SHOPPING;
            }
            else if (strCategory.Equals("SICKDAY"))
            {
                retType = ScheduleEnumType.SICKDAY;
            }
            else if (strCategory.Equals("TRAVEL"))
            {
                retType = ScheduleEnumType.TRAVEL;
            }
            else if (strCategory.Equals("TRAINING"))
            {
                retType = ScheduleEnumType.TRAINING;
            }

            else if (strCategory.Equals("VIEWING"))
            {
                retType = ScheduleEnumType.VIEWING;
            }
            else if (strCategory.Equals("WEDDING"))
            {
                retType = ScheduleEnumType.WEDDING;
            }
            else if (strCategory.Equals("EVENT"))
            {
                retType = ScheduleEnumType.EVENT;
            }
            else if (strCategory.Equals("SPECIALOCCASION"))
            {
                retType = ScheduleEnumType.SPECIALOCCASION;
            }

            return retType;
        }

        /// <summary>
        /// Inverse of SBUToScheduleEnumType, producing the upper-case category word. NONE is
        /// written as 'APPOINTMENT'. OTHER, and any value without a branch, is written as
        /// 'SCHEDULE'.
        /// </summary>
        public static String KiesScheduleEnumTypeToString(ScheduleEnumType categories)
        {
            if (categories == ScheduleEnumType.NONE)
            {
                return "APPOINTMENT";
            }
            else if (categories == ScheduleEnumType.OTHER)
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

            return "SCHEDULE";
        }

        /// <summary>
        /// Converts the alarm unit enum to its Kies text; ALARMTYPE_NONE and any unlisted value
        /// give an empty string.
        /// </summary>
        static public String SBUToAlarmType(CALENDARITEM_ALARMTYPE eType)
        {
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

        /// <summary>
        /// Inverse of SBUToAlarmType. Comparison is exact and case-sensitive, so 'minute' yields
        /// ALARMTYPE_NONE. A null string throws, and CalendarItemToSBU catches that around its
        /// alarm block.
        /// </summary>
        static public CALENDARITEM_ALARMTYPE KiesToAlarmType(String strType)
        {
            CALENDARITEM_ALARMTYPE alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE;

            if (strType.Equals("Minute"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_MINUTE;
            }
            else if (strType.Equals("Hour"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_HOUR;
            }
            else if (strType.Equals("Day"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_DAY;
            }
            else if (strType.Equals("Week"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_WEEK;
            }
            else if (strType.Equals("Target"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_TARGET;
            }
            else if (strType.Equals("BeforeTarget"))
            {
                alarmType = CALENDARITEM_ALARMTYPE.ALARMTYPE_BEFORETARGET;
            }

            return alarmType;
        }

        /// <summary>
        /// Writes a recurrence type as the decimal text of its enum value, e.g. a member with value
        /// 3 becomes '3'. RECUR_NONE and RECUR_YEARLY_EXT produce an empty string.
        /// </summary>
        static public String SBUToRRuleType(CALENDARITEM_RECUR_TYPE eType)
        {
            String strType = "";

            if ((eType == CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_EXT) || (eType == CALENDARITEM_RECUR_TYPE.RECUR_NONE))
            {
                return strType;
            }

            strType = ((Int32)eType).ToString();

            return strType;
        }

        /// <summary>
        /// Parses the decimal text written by SBUToRRuleType. Null or empty text gives RECUR_NONE.
        /// Non-numeric text throws FormatException. Any number is cast without a range check, since
        /// enum casts accept values that have no named member.
        /// </summary>
        static public CALENDARITEM_RECUR_TYPE KiesToRRuleType(String strType)
        {
            if ((strType == null) || (strType.Length <= 0))
            {
                return CALENDARITEM_RECUR_TYPE.RECUR_NONE;
            }

            return ((CALENDARITEM_RECUR_TYPE)Int32.Parse(strType));
        }

        /// <summary>
        /// Maps device priority to 'High', 'Normal' or 'Low'. Other values give an empty string,
        /// which KiesToPriorityType reads back as PRIORITY_MID.
        /// </summary>
        static public String SBUToPriorityType(CALENDARITEM_PRIORITY eType)
        {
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

        /// <summary>
        /// Exact, case-sensitive match on the priority text; null, empty or unknown text all yield
        /// PRIORITY_MID.
        /// </summary>
        static public CALENDARITEM_PRIORITY KiesToPriorityType(String strType)
        {
            if ((strType == null) || (strType.Length <= 0))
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

            return CALENDARITEM_PRIORITY.PRIORITY_MID;
        }

        /// <summary>
        /// Flattens the device's two-level recurrence (index 0 and index 1 of each Recurrence
        /// array) into Kies rule fields passed by ref: rule type text, interval, a weekday and
        /// position bit flag, expiry kind and count, expiry date and start date. A single rule is
        /// handled when eType[1] is RECUR_NONE, and a monthly-by-position rule when index 1 holds
        /// one. Outputs that the chosen branch leaves alone keep the caller's values, which is why
        /// SBUToCalendarItem seeds them first.
        /// </summary>
        static public void SBUToRRule(ref SBUCalendar cal, ref String type, ref int every, ref int flag,
                                               ref String expireType, ref int expireValue, ref System.DateTime expireDate, ref System.DateTime startDate)
        {
            Recurrence recurrence = cal.m_recurrence;

            // Bit values for week-of-month positions 1 to 5. They sit above the seven weekday bits
            // 1..64 that KiesToRRule uses, so both kinds of bit can share one int flag.
            int[] DAYOFWEEK = { 128, 256, 512, 1024, 2048 };

            if (recurrence.eType[1] == CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                // The rule type is the enum's decimal text from SBUToRRuleType, and the text '6'
                // is reported as '5'.
                type = SBUToRRuleType(recurrence.eType[0]);
                if (type.Equals("6"))
                {
                    type = "5";
                }

                every = (Int32)recurrence.interval[0];
                expireValue = (Int32)recurrence.duration[0];

                // Expiry codes shared with KiesToRRule: '0' means an until-date, '1' means a
                // repeat count held in expireValue, and '2' means no end. A zero duration means
                // there is no count. A negative duration leaves expireType as the caller passed it
                // until the until-date check below.
                if (expireValue == 0)
                {
                    expireType = "2";
                }
                else if (expireValue > 0)
                {
                    expireType = "1";
                }

                // A daily rule that repeats every single day carries no weekday bits, so flag is
                // forced to 0 instead of copying theDayOfWeeks[0].
                if ((recurrence.eType[0] == CALENDARITEM_RECUR_TYPE.RECUR_DAILY) && (recurrence.interval[0] == 1))
                {
                    flag = 0;
                }
                else
                {
                    flag = (Int32)recurrence.theDayOfWeeks[0];
                }

                // The position bit is added only when weekday bits exist and value is 1 to 5.
                // Example: theDayOfWeeks[0] = 4 and value[0] = 2 give flag = 4 | DAYOFWEEK[1] = 4
                // | 256 = 260. KiesToRRule splits 260 back into weekday bit 4 and position 2.
                if ((flag > 0) && (((Int32)recurrence.value[0] - 1) >= 0) && (((Int32)recurrence.value[0] - 1) < 5))
                {
                    flag |= DAYOFWEEK[(Int32)recurrence.value[0] - 1];
                }

                // An explicit until-date takes precedence over the count logic above and forces
                // expireType "0". With no until-date, expireDate becomes DateTime.MaxValue and
                // the rule is open-ended unless a count was set above.
                if (recurrence.strfirstUntileDate.Length > 0)
                {
                    expireDate = SBUToDateTime(recurrence.strfirstUntileDate);
                    expireType = "0";
                }
                else
                {
                    expireDate = System.DateTime.MaxValue;
                    if (expireValue <= 0)
                    {
                        expireType = "2";
                    }
                }
            }
            else if (recurrence.eType[1] == CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS)
            {
                // The second-level monthly-by-position rule is reported as a yearly-by-month rule,
                // using the decimal text of that enum member.
                type = SBUToRRuleType(CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH);
                every = 1;	//MTP server is able to parse yearly repeat only
                expireValue = (Int32)recurrence.duration[0];

                if (expireValue == 0)
                {
                    expireType = "2";
                }
                else if (expireValue > 0)
                {
                    expireType = "1";
                }

                // Weekday bits and position come from index 1, the monthly part, not from index 0.
                flag = (Int32)recurrence.theDayOfWeeks[1];

                if ((flag > 0) && (((Int32)recurrence.value[1] - 1) >= 0) && (((Int32)recurrence.value[1] - 1) < 5))
                {
                    flag |= DAYOFWEEK[(Int32)recurrence.value[1] - 1];
                }

                // Unlike the single-rule branch, a missing until-date here leaves expireDate
                // untouched. For a negative duration it also leaves expireType as the caller
                // passed it.
                if (recurrence.strSecondUntileDate.Length > 0)
                {
                    expireDate = SBUToDateTime(recurrence.strSecondUntileDate);
                    expireType = "0";
                }
            }

            // startDate is filled whenever the entry has a start string, whichever branch ran,
            // even when neither branch matched.
            if (cal.m_field.startDT.Length > 0)
            {
                startDate = SBUToDateTime(cal.m_field.startDT);
            }
        }

        /// <summary>
        /// Inverse of SBUToRRule: writes the Kies rule fields into cal.m_recurrence. Rule types 1
        /// to 5 become a single rule at index 0. Type 6 becomes the two-level pair, yearly-by-month
        /// plus monthly-by-position, with the month taken from startDate. Any other type number
        /// leaves the recurrence as it was.
        /// </summary>
        static public void KiesToRRule(ref SBUCalendar cal, String type, int ruleEvery, int ruleFlag,
                                               String expireType, int ruleExpireValue, System.DateTime ruleExpireDate, System.DateTime startDate)
        {
            Recurrence recurrence = cal.m_recurrence;

            int[] DAYOFWEEK = { 128, 256, 512, 1024, 2048 };

            // Weekday bits 1..64, one per day of the week, tested against ruleFlag below.
            int[] oneByANumber = new int[7] { 1, 2, 4, 8, 16, 32, 64 };

            // Both parses throw FormatException on empty or non-numeric text. CalendarItemToSBU
            // catches that, and the recurrence stays unset.
            int ruleType = Int32.Parse(type);

            int ruleExpireType = Int32.Parse(expireType);

            if ((ruleType >= 1) && (ruleType <= 5))
            {
                recurrence.eType[0] = (CALENDARITEM_RECUR_TYPE)ruleType;
                recurrence.interval[0] = ruleEvery;

                // Expiry code 1 stores the count, and code 2 stores 0 for no end. Code 0 is
                // handled after the weekday loops by writing an until-date string instead.
                if (ruleExpireType == 1)
                {
                    recurrence.duration[0] = ruleExpireValue;
                }
                else if (ruleExpireType == 2)
                {
                    recurrence.duration[0] = 0;
                }

                // Rule type 1 takes no weekday bits. For every other type, each set bit among the
                // low seven is ORed into theDayOfWeeks[0], adding to whatever bits it already
                // held.
                if (ruleType != 1)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if ((ruleFlag & oneByANumber[i]) > 0)
                        {
                            recurrence.theDayOfWeeks[0] |= oneByANumber[i];
                        }
                    }
                }

                // Only the lowest position bit counts: a flag with both 256 and 512 set gives
                // value 2, because the loop stops at the first match.
                for (int i = 0; i < 5; i++)
                {
                    if ((ruleFlag & DAYOFWEEK[i]) > 0)
                    {
                        recurrence.value[0] = i + 1;
                        break;
                    }
                }

                if (ruleExpireType == 0)
                {
                    recurrence.strfirstUntileDate = KiesDateTimeToString(ruleExpireDate);
                }
            }
            else if (ruleType == 6)
            {
                // Type 6 always uses interval 1 on both levels and duration 1 at index 1, whatever
                // ruleEvery says.
                recurrence.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_YEARLY_BYMONTH;
                recurrence.eType[1] = CALENDARITEM_RECUR_TYPE.RECUR_MONTHLY_BYPOS;
                recurrence.interval[0] = 1;
                recurrence.interval[1] = 1;

                if (ruleExpireType == 1)
                {
                    recurrence.duration[0] = ruleExpireValue;
                }
                else if (ruleExpireType == 2)
                {
                    recurrence.duration[0] = 0;
                }

                recurrence.duration[1] = 1;

                // For type 6 the weekday bits and position go to index 1, the monthly part, and
                // are not filtered by rule type.
                for (int i = 0; i < 7; i++)
                {
                    if ((ruleFlag & oneByANumber[i]) > 0)
                    {
                        recurrence.theDayOfWeeks[1] |= oneByANumber[i];
                    }
                }

                for (int i = 0; i < 5; i++)
                {
                    if ((ruleFlag & DAYOFWEEK[i]) > 0)
                    {
                        recurrence.value[1] = i + 1;
                        break;
                    }
                }

                // The month of the yearly rule comes from the start date, e.g. a start in March
                // stores 3 in value[0].
                recurrence.value[0] = startDate.Month;

                // An until-date overrides the count. After the string is stored, both durations
                // are set to -1, so on the way back SBUToRRule ends up on its until-date path.
                if (ruleExpireType == 0)
                {
                    recurrence.strSecondUntileDate = KiesDateTimeToString(ruleExpireDate);
                    recurrence.duration[0] = -1;
                    recurrence.duration[1] = -1;
                }
            }

            // Storing the local back keeps cal.m_recurrence in step with every change made through
            // it above.
            cal.m_recurrence = recurrence;
        }

        /// <summary>
        /// Maps the device status to the Kies status word. NEEDS_ACTIONS is written as 'Undone' and
        /// COMPLETED as 'Done'; unlisted values give an empty string.
        /// </summary>
        static public String SBUToStatusType(CALENDARITEM_STATUS eStatus)
        {
            String strStatus = "";
            switch (eStatus)
            {
                case CALENDARITEM_STATUS.STATUS_BUSY:
                    strStatus = "Busy";
                    break;
                case CALENDARITEM_STATUS.STATUS_OUTOFOFFICE:
                    strStatus = "OutofOffice";
                    break;
                case CALENDARITEM_STATUS.STATUS_TENTATIVE:
                    strStatus = "Tentative";
                    break;
                case CALENDARITEM_STATUS.STATUS_FREE:
                    strStatus = "Free";
                    break;
                case CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS:
                    strStatus = "Undone";
                    break;
                case CALENDARITEM_STATUS.STATUS_COMPLETED:
                    strStatus = "Done";
                    break;
                case CALENDARITEM_STATUS.STATUS_ACCEPTED:
                    strStatus = "Accepted";
                    break;
                case CALENDARITEM_STATUS.STATUS_SENT:
                    strStatus = "Sent";
                    break;
                case CALENDARITEM_STATUS.STATUS_CONFIRMED:
                    strStatus = "Confirmed";
                    break;
                case CALENDARITEM_STATUS.STATUS_DECLINED:
                    strStatus = "Declined";
                    break;
                case CALENDARITEM_STATUS.STATUS_DELEGATED:
                    strStatus = "Delegated";
                    break;
                default:
                    strStatus = "";
                    break;
            }
            return strStatus;
        }

        /// <summary>
        /// Exact, case-sensitive reverse of SBUToStatusType. Null, empty and unknown text all fall
        /// back to STATUS_NEEDS_ACTIONS, the same value that 'Undone' produces.
        /// </summary>
        static public CALENDARITEM_STATUS KiesToStatusType(String strStatus)
        {
            if ((strStatus == null) || (strStatus.Length <= 0))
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

            return CALENDARITEM_STATUS.STATUS_NEEDS_ACTIONS;
        }

        /// <summary>
        /// Maps the device message box to a Kies folder. The user folder becomes USER, and drafts
        /// and any other box become OTHER.
        /// </summary>
        static public FolderType SBUToFolderType(MESSAGEBOX_TYPE eType)
        {

            FolderType folder = FolderType.OTHER;

            if (eType == MESSAGEBOX_TYPE.MGSBOX_MYFOLDER)
            {
                folder = FolderType.USER;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_INBOX)
            {
                folder = FolderType.INBOX;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_OUTBOX)
            {
                folder = FolderType.OUTBOX;
            }
            else if (eType == MESSAGEBOX_TYPE.MSGBOX_SENT)
            {
                folder = FolderType.SENTBOX;
            }

            return folder;
        }

        /// <summary>
        /// Reverse folder mapping with DRAFT as the fallback, so both USER and OTHER become
        /// MSGBOX_DRAFT.
        /// </summary>
        static public MESSAGEBOX_TYPE KiesToFolderType(FolderType eType)
        {
            MESSAGEBOX_TYPE MsgType = MESSAGEBOX_TYPE.MSGBOX_DRAFT;

            if (eType == FolderType.INBOX)
            {
                MsgType = MESSAGEBOX_TYPE.MSGBOX_INBOX;
            }
            else if (eType == FolderType.OUTBOX)
            {
                MsgType = MESSAGEBOX_TYPE.MSGBOX_OUTBOX;
            }
            else if (eType == FolderType.SENTBOX)
            {
                MsgType = MESSAGEBOX_TYPE.MSGBOX_SENT;
            }

            return MsgType;
        }

        /// <summary>
        /// Parses the device attribute text without regard to case. Both the READ_ONLY and
        /// READ_ONRY spellings give READONLY, and unknown text gives NORMAL. A null argument throws
        /// at ToUpper.
        /// </summary>
        static public AttributeType SBUToAttributeType(String strType)
        {
            String strText = strType.ToUpper(CultureInfo.InvariantCulture);

            AttributeType retType = AttributeType.NORMAL;

            if (strText.Equals("NORMAL"))
            {
                retType = AttributeType.NORMAL;
            }
            else if (strText.Equals("READ_ONLY") || strText.Equals("READ_ONRY"))
            {
                retType = AttributeType.READONLY;
            }
            else if (strText.Equals("DISABLE_DEL"))
            {
                retType = AttributeType.DISABLE_DEL;
            }
            else if (strText.Equals("HIDDEN"))
            {
                retType = AttributeType.HIDDEN;
            }
            else if (strText.Equals("LOCK"))
            {
                retType = AttributeType.LOCK;
            }

            return retType;
        }

        /// <summary>
        /// Writes the attribute back in upper case. READONLY always uses the READ_ONLY spelling, so
        /// the READ_ONRY spelling does not survive a round trip.
        /// </summary>
        static public String KiesToAttributeType(AttributeType eType)
        {

            String strType = "NORMAL";

            if (eType == AttributeType.READONLY)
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

        /// <summary>
        /// Only delivery reports, SOS and EMS messages get a specific type; plain SMS and anything
        /// else become SMSType.Unknown.
        /// </summary>
        static public SMSType SBUToSMSType(MESSAGE_TYPE eType)
        {
            SMSType smsType = SMSType.Unknown;

            if (eType == MESSAGE_TYPE.MSGITEM_DELIVERYREPORT)
            {
                smsType = SMSType.DELIVERY;
            }
            else if (eType == MESSAGE_TYPE.MSGITEM_SOS)
            {
                smsType = SMSType.SOS;
            }
            else if (eType == MESSAGE_TYPE.MSGITEM_EMS)
            {
                smsType = SMSType.EMS;
            }

            return smsType;
        }

        /// <summary>
        /// Reverse of SBUToSMSType. Unknown and any other value become MSGITEM_SMS, which is how a
        /// plain device SMS comes back.
        /// </summary>
        static public MESSAGE_TYPE KiesToSMSType(SMSType eType)
        {
            MESSAGE_TYPE smsType = MESSAGE_TYPE.MSGITEM_SMS;

            if (eType == SMSType.DELIVERY)
            {
                smsType = MESSAGE_TYPE.MSGITEM_DELIVERYREPORT;
            }
            else if (eType == SMSType.SOS)
            {
                smsType = MESSAGE_TYPE.MSGITEM_SOS;
            }
            else if (eType == SMSType.EMS)
            {
                smsType = MESSAGE_TYPE.MSGITEM_EMS;
            }

            return smsType;
        }

        /// <summary>
        /// Guesses the file type from the path's extension after invariant upper-casing. The checks
        /// run top to bottom with Contains, so the first listed token found anywhere in the
        /// extension wins; e.g. '.tiff' contains 'TIF' and '.midi' contains 'MID'. If no extension
        /// matches, tests on the whole path follow, and the fallback is FILETYPE_UNK. A null path
        /// throws at ToUpper, outside the try block.
        /// </summary>
        static public FILETYPE GetFileType(String strPath)
        {
            FILETYPE nReturn = FILETYPE.FILETYPE_UNK;

            String strText = strPath.ToUpper(CultureInfo.InvariantCulture);
            String ext;
            try
            {
                // Path.GetExtension returns the extension including its dot, e.g. '.JPG', or an
                // empty string when there is none. If it throws for an unusable path, the method
                // returns FILETYPE_UNK.
                ext = Path.GetExtension(strText);
            }
            catch (Exception)
            {
                return FILETYPE.FILETYPE_UNK;
            }

            if (ext.Contains("JPG"))
            {
                nReturn = FILETYPE.FILETYPE_JPG;
            }
            else if (ext.Contains("JPEG"))
            {
                nReturn = FILETYPE.FILETYPE_JPEG;
            }
            else if (ext.Contains("GIF"))
            {
                nReturn = FILETYPE.FILETYPE_GIF;
            }
            else if (ext.Contains("BMP"))
            {
                nReturn = FILETYPE.FILETYPE_BMP;
            }
            else if (ext.Contains("WBMP"))
            {
                nReturn = FILETYPE.FILETYPE_WBMP;
            }
            else if (ext.Contains("PNG"))
            {
                nReturn = FILETYPE.FILETYPE_PNG;
            }
            else if (ext.Contains("TIF") || ext.Contains("TIFF"))
            {
                nReturn = FILETYPE.FILETYPE_TIF;
            }
            else if (ext.Contains("MP3"))
            {
                nReturn = FILETYPE.FILETYPE_MP3;
            }
            else if (ext.Contains("AAC"))
            {
                nReturn = FILETYPE.FILETYPE_AAC;
            }
            else if (ext.Contains("AMR"))
            {
                nReturn = FILETYPE.FILETYPE_AMR;
            }
            else if (ext.Contains("M4A"))
            {
                nReturn = FILETYPE.FILETYPE_M4A;
            }
            else if (ext.Contains("WAV"))
            {
                nReturn = FILETYPE.FILETYPE_WAV;
            }
            else if (ext.Contains("WMA"))
            {
                nReturn = FILETYPE.FILETYPE_WMA;
            }
            else if (ext.Contains("OGG"))
            {
                nReturn = FILETYPE.FILETYPE_OGG;
            }
            else if (ext.Contains("MID") || ext.Contains("MIDI"))
            {
                nReturn = FILETYPE.FILETYPE_MID;
            }
            else if (ext.Contains("QCP"))
            {
                nReturn = FILETYPE.FILETYPE_QCP;
            }
            else if (ext.Contains("MMF"))
            {
                nReturn = FILETYPE.FILETYPE_MMF;
            }
            else if (ext.Contains("MA2"))
            {
                nReturn = FILETYPE.FILETYPE_MA2;
            }
            else if (ext.Contains("MA3"))
            {
                nReturn = FILETYPE.FILETYPE_MA3;
            }
            else if (ext.Contains("MA4"))
            {
                nReturn = FILETYPE.FILETYPE_MA4;
            }
            else if (ext.Contains("MA5"))
            {
                nReturn = FILETYPE.FILETYPE_MA5;
            }
            else if (ext.Contains("MA7"))
            {
                nReturn = FILETYPE.FILETYPE_MA7;
            }
            else if (ext.Contains("IMY"))
            {
                nReturn = FILETYPE.FILETYPE_IMY;
            }
            else if (ext.Contains("3GA"))
            {
                nReturn = FILETYPE.FILETYPE_3GA;
            }
            else if (ext.Contains("K3G"))
            {
                nReturn = FILETYPE.FILETYPE_K3G;
            }
            else if (ext.Contains("3GP"))
            {
                nReturn = FILETYPE.FILETYPE_3GP;
            }
            else if (ext.Contains("MP4"))
            {
                nReturn = FILETYPE.FILETYPE_MP4;
            }
            else if (ext.Contains("M4V"))
            {
                nReturn = FILETYPE.FILETYPE_M4V;
            }
            else if (ext.Contains("AVI"))
            {
                nReturn = FILETYPE.FILETYPE_AVI;
            }
            else if (ext.Contains("MPG") || ext.Contains("MPEG"))
            {
                nReturn = FILETYPE.FILETYPE_MPG;
            }
            else if (ext.Contains("DIVX"))
            {
                nReturn = FILETYPE.FILETYPE_DIVX;
            }
            else if (ext.Contains("ASF"))
            {
                nReturn = FILETYPE.FILETYPE_ASF;
            }
            else if (ext.Contains("WMV"))
            {
                nReturn = FILETYPE.FILETYPE_WMV;
            }
            else if (ext.Contains("MOV"))
            {
                nReturn = FILETYPE.FILETYPE_MOV;
            }
            else if (ext.Contains("PIC"))
            {
                nReturn = FILETYPE.FILETYPE_PIC;
            }
            else if (ext.Contains("SWF"))
            {
                nReturn = FILETYPE.FILETYPE_SWF;
            }
            else if (strText.Contains("BOOKMARK"))
            {
                // This test and the next look at the whole upper-cased path, not only the
                // extension. They are reached only after every media extension test fails, so a
                // file named 'bookmark.jpg' is still reported as JPG.
                nReturn = FILETYPE.FILETYPE_BOOKMARK;
            }
            else if (strText.Contains("CONFIGURATION"))
            {
                nReturn = FILETYPE.FILETYPE_CONFIGURATION;
            }
            else if (ext.Contains("BK"))
            {
                if (strPath.ToUpper(CultureInfo.InvariantCulture).Contains("BOOKMARK"))
                {
                    nReturn = FILETYPE.FILETYPE_BOOKMARK;
                }
                else if (strPath.ToUpper(CultureInfo.InvariantCulture).Contains("CONFIGURATION"))
                {
                    nReturn = FILETYPE.FILETYPE_CONFIGURATION;
                }
            }
            else if (ext.Contains("PLA"))
            {
                nReturn = FILETYPE.FILETYPE_MUSICPLAYLIST;
            }
            else if (ext.Contains("FLAC"))
            {
                nReturn = FILETYPE.FILETYPE_FLAC;
            }

            return nReturn;
        }

        /// <summary>
        /// Groups file types into broad media classes. Image, sound and video classes each cover a
        /// list of extension types. Application, DRM, playlist, bookmark, configuration,
        /// navigation, Java and widget types map one to one. Anything else, FILETYPE_UNK included,
        /// gives MEDIATYPE_UNK.
        /// </summary>
        static public MEDIATYPE GetMediaType(FILETYPE enType)
        {
            MEDIATYPE nReturn = MEDIATYPE.MEDIATYPE_UNK;

            if ((FILETYPE.FILETYPE_JPG == enType) || (FILETYPE.FILETYPE_GIF == enType) || (FILETYPE.FILETYPE_BMP == enType) ||
                (FILETYPE.FILETYPE_WBMP == enType) || (FILETYPE.FILETYPE_PNG == enType) || (FILETYPE.FILETYPE_TIF == enType) ||
                (FILETYPE.FILETYPE_PIC == enType) || (FILETYPE.FILETYPE_JPEG == enType))
            {
                nReturn = MEDIATYPE.MEDIATYPE_IMAGE;
            }
            else if ((FILETYPE.FILETYPE_MP3 == enType) || (FILETYPE.FILETYPE_AAC == enType) || (FILETYPE.FILETYPE_AMR == enType) ||
                     (FILETYPE.FILETYPE_M4A == enType) || (FILETYPE.FILETYPE_WAV == enType) || (FILETYPE.FILETYPE_WMA == enType) ||
                     (FILETYPE.FILETYPE_OGG == enType) || (FILETYPE.FILETYPE_MID == enType) || (FILETYPE.FILETYPE_QCP == enType) ||
                     (FILETYPE.FILETYPE_MMF == enType) || (FILETYPE.FILETYPE_MA2 == enType) || (FILETYPE.FILETYPE_MA3 == enType) ||
                     (FILETYPE.FILETYPE_MA4 == enType) || (FILETYPE.FILETYPE_MA5 == enType) || (FILETYPE.FILETYPE_MA7 == enType) ||
                     (FILETYPE.FILETYPE_IMY == enType) || (FILETYPE.FILETYPE_3GA == enType) || (FILETYPE.FILETYPE_FLAC == enType))
            {
                nReturn = MEDIATYPE.MEDIATYPE_SOUND;
            }
            else if ((FILETYPE.FILETYPE_MP4 == enType) || (FILETYPE.FILETYPE_M4V == enType) || (FILETYPE.FILETYPE_AVI == enType) ||
                (FILETYPE.FILETYPE_MPG == enType) || (FILETYPE.FILETYPE_K3G == enType) || (FILETYPE.FILETYPE_DIVX == enType) ||
                (FILETYPE.FILETYPE_ASF == enType) || (FILETYPE.FILETYPE_WMV == enType) || (FILETYPE.FILETYPE_3GP == enType) ||
                (FILETYPE.FILETYPE_MOV == enType) || (FILETYPE.FILETYPE_SWF == enType))
            {
                nReturn = MEDIATYPE.MEDIATYPE_VIDEO;
            }
            else if (FILETYPE.FILETYPE_APPLICATION == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_APPLICATION;
            }
            else if (FILETYPE.FILETYPE_DRM == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_DRM;
            }
            else if (FILETYPE.FILETYPE_MUSICPLAYLIST == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_MUSICPLAYLIST;
            }
            else if (FILETYPE.FILETYPE_BOOKMARK == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_BOOKMARK;
            }
            else if (FILETYPE.FILETYPE_CONFIGURATION == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_CONFIG;
            }
            else if (FILETYPE.FILETYPE_NAVIGATION == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_NAVIGATION;
            }
            else if (FILETYPE.FILETYPE_JAVA == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_JAVA;
            }
            else if (FILETYPE.FILETYPE_WIDGET == enType)
            {
                nReturn = MEDIATYPE.MEDIATYPE_WIDGET;
            }

            return nReturn;
        }

        /// <summary>
        /// Builds a Kies phonebook entry from a device contact. Each device list (numbers, e-mails,
        /// URLs, messengers, addresses, relations) is converted entry by entry with the enum
        /// mappers. The matching RemoveExcess call runs only after that list is complete. Custom
        /// labels are kept in TypeString, and dates go through SBUToDateTime.
        /// </summary>
        static public PhonebookItem SBUToPhonebookItem(SBUContact contact)
        {
            TelNumbers telNum;
            NormalData tmpNormal;
            Addresses tmpAddress;

            PhonebookItem PBitem = new PhonebookItem();

            PBitem.RecordID = contact.m_index;
            PBitem.TitleName = contact.m_field.prefix;

            PBitem.FirstName = contact.m_field.givenName;
            PBitem.MiddleName = contact.m_field.additional;
            PBitem.LastName = contact.m_field.familyName;
            PBitem.SuffixName = contact.m_field.suffix;
            PBitem.DisplayName = contact.m_field.fmtName;
            PBitem.NickName = contact.m_field.nickName;

            PBitem.ReadingFirstName = contact.m_field.xReadingFirstName;
            PBitem.ReadingLastName = contact.m_field.xReadingLastName;

            foreach (Telephone tel in contact.m_telephoneList)
            {
                telNum = new TelNumbers();
                telNum.Value = tel.number;
                telNum.Type = SBUToTelType(tel.eType);
                if (!String.IsNullOrEmpty(tel.custom))
                {
                    // A custom label is appended to the type's key text in brackets: with
                    // tel.custom set to 'Cottage', TypeString becomes the key for telNum.Type
                    // followed by '(Cottage)'.
                    telNum.TypeString = String.Format("{0}({1})", TelNumbers.GetTypeKeyString(telNum.Type), tel.custom);
                }
                // The speed-dial number is looked up by the exact number text in the contact's
                // shortcut list, giving -1 when none is stored.
                telNum.TelShortCut = SBUToShortCut(contact.m_shortCutList, tel.number);

                PBitem.TelNum.Add(telNum);
            }
            PBitem.RemoveExcessTelNumbers();

            foreach (Email tel in contact.m_emailList)
            {
                tmpNormal = new NormalData();
                tmpNormal.Value = tel.addr;
                tmpNormal.Type = SBUToEMailType(tel.eType);

                if (!String.IsNullOrEmpty(tel.custom))
                {
                    tmpNormal.TypeString = String.Format("{0}({1})", tmpNormal.GetTypeKeyString(tmpNormal.Type), tel.custom);
                }

                PBitem.Email.Add(tmpNormal);
            }
            PBitem.RemoveExcessEmails();

            // URLs carry no custom label; only the value and the mapped type are copied.
            foreach (Url url in contact.m_urlList)
            {
                tmpNormal = new NormalData();
                tmpNormal.Value = url.addr;
                tmpNormal.Type = SBUToURLType(url.eType);

                PBitem.Url.Add(tmpNormal);
            }
            PBitem.RemoveExcessUrls();

            foreach (Im im in contact.m_imList)
            {
                tmpNormal = new NormalData();
                tmpNormal.Type = SBUToIMType(im.eType);
                tmpNormal.Value = im.addr;
                if (!String.IsNullOrEmpty(im.custom))
                {
                    tmpNormal.TypeString = String.Format("{0}({1})", tmpNormal.GetTypeKeyString(tmpNormal.Type), im.custom);
                }

                PBitem.Messenger.Add(tmpNormal);
            }
            PBitem.RemoveExcessMessengers();

            // Address type, domestic flag and the seven address parts are copied one to one.
            // xDomestic must not be null, because SBUToDomesticType upper-cases it.
            foreach (Address address in contact.m_addressList)
            {
                tmpAddress = new Addresses();
                tmpAddress.Type = SBUToAddrType(address.eType);
                tmpAddress.DomesticType = SBUToDomesticType(address.xDomestic);
                tmpAddress.AddrCountry = address.country;
                tmpAddress.AddrExt = address.extended;
                tmpAddress.AddrLocality = address.locality;
                tmpAddress.AddrPobox = address.postOffice;
                tmpAddress.AddrPostalCode = address.postalCode;
                tmpAddress.AddrRegion = address.region;
                tmpAddress.AddrStreet = address.street;
                if (!String.IsNullOrEmpty(address.custom))
                {
                    tmpAddress.TypeString = String.Format("{0}({1})", tmpAddress.GetTypeKeyString(tmpAddress.Type), address.custom);
                }

                PBitem.Address.Add(tmpAddress);
            }
            PBitem.RemoveExcessAddresses();

            // Relations carry no custom label; only the mapped type and the name are copied.
            foreach (Relation relate in contact.m_RelationList)
            {
                tmpNormal = new NormalData();
                tmpNormal.Type = SBUToRelationType(relate.eType);
                tmpNormal.Value = relate.relname;

                PBitem.RelationList.Add(tmpNormal);
            }
            PBitem.RemoveExcessRelations();

            {
                // Exactly one organization is added, even when the device contact has no
                // organization data. PhonebookItemToSBU reads back only the first entry.
                Organization pbOrg = new Organization();
                pbOrg.Name = contact.m_org.name;
                pbOrg.Department = contact.m_org.unit;
                pbOrg.Position = contact.m_org.pos;
                PBitem.CompanyList.Add(pbOrg);
            }

            PBitem.AssistantName = contact.m_field.assistantName;
            PBitem.AsisstantNumber = contact.m_field.assistantTel;
            PBitem.Manager = contact.m_field.xManager;


            // The birthday is converted only when a date type is set. The date type is stored as
            // its integer, and PhonebookItemToSBU accepts it back only when it is 0 or 1.
            if (contact.m_birthday.eDateType != CONTACTITEM_DATETYPE.DATETYP_UNDEF)
            {
                PBitem.BirthdayType = (Int32)contact.m_birthday.eDateType;
                PBitem.Birthday = SBUItemConverter.SBUToDateTime(contact.m_birthday.strDay);
                DateTime day = PBitem.Birthday;

                // A parsed year of 1604 clears BirthdayYear, while the Birthday value keeps that
                // year.
                if (day.Year == 1604)
                {
                    PBitem.BirthdayYear = false;
                }
            }


            // Every device anniversary becomes an EventDay. PhonebookItemToSBU writes back a
            // single anniversary taken from item.Anniversary.
            if (contact.m_anniversaryList.Count > 0)
            {
                EventDay eDay;
                DateTime anniday;

                for (int i = 0; i < contact.m_anniversaryList.Count; i++)
                {
                    eDay = new EventDay();

                    eDay.DateType = (Int32)contact.m_anniversaryList[i].eDateType;
                    anniday = SBUItemConverter.SBUToDateTime(contact.m_anniversaryList[i].strDay);
                    // A year of 1604 is replaced by the current year, keeping month, day and time;
                    // any other anniversary keeps its full date.
                    if (anniday.Year == 1604)
                    {
                        // A stored 29 February becomes 28 February when the current year is not a
                        // leap year.
                        eDay.Date = new DateTime(System.DateTime.Now.Year
                            , anniday.Month, Math.Min(anniday.Day, DateTime.DaysInMonth(System.DateTime.Now.Year, anniday.Month)), anniday.Hour, anniday.Minute, anniday.Second, DateTimeKind.Local); //Every Year.
                    }
                    else
                    {
                        eDay.Date = anniday; //Y/M/D/Time.
                    }

                    PBitem.Anniversarys.Add(eDay);
                }
            }

            PBitem.BloodType = contact.m_field.xBlood;
            PBitem.Hobby = contact.m_field.xHobby;
            PBitem.Memo = contact.m_field.note;
            // Any non-zero device value counts as enabled; the reverse conversion writes exactly 1
            // or 0.
            PBitem.VoiceRecognition = (contact.m_field.xSpeechRecognition == 0) ? false : true;
            PBitem.TwophoneMode = contact.m_field.xMode;
            // Photo handling depends on the device photo type. UNDEF gives 'NONE'. ICON stores the
            // icon index as text in Photo. Every other type is treated as a picture: its bytes are
            // Base64-encoded into PhotoDecode, or, when there are no bytes, its thumbnail path is
            // kept.
            switch (contact.m_photo.eType)
            {
                case CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF:
                    PBitem.Photo_Type = "NONE";
                    break;
                case CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON:
                    PBitem.Photo_Type = "IMAGE_ICON";
                    PBitem.Photo = contact.m_field.iconIndex.ToString();
                    break;
                default:
                    PBitem.Photo_Type = "IMAGE_PHOTO";
                    if (contact.m_photo.data != null)
                    {
                        PBitem.PhotoDecode = Convert.ToBase64String(contact.m_photo.data);
                    }
                    else if (contact.m_photo.thumbnailPath != null)
                    {
                        PBitem.ThumbNailPath = contact.m_photo.thumbnailPath;
                    }
                    break;
            }

            PBitem.GovermentID = contact.m_field.xGovID;
            PBitem.CustomerID = contact.m_field.xCustomerID;
            PBitem.Account = contact.m_field.xAccount;
            PBitem.Spouse = contact.m_field.spouse;
            PBitem.Children = contact.m_field.children;

            return PBitem;
        }

        /// <summary>
        /// Inverse of SBUToPhonebookItem, building a device contact from a Kies entry. Each list
        /// loop stops at the first entry whose type is the matching UNDEF value, so entries after
        /// it are not copied. Only the first company, one birthday and one anniversary are carried
        /// over.
        /// </summary>
        static public SBUContact PhonebookItemToSBU(PhonebookItem item)
        {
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

            Telephone tel;

            foreach (TelNumbers t in item.TelNum)
            {
                // This is break, not continue: a TELTYPE_UNDEF number ends the copy of the whole
                // number list.
                if (t.Type == TelNumbers.TEL_TYPE.TELTYPE_UNDEF)
                {
                    break;
                }
                tel = new Telephone();
                tel.Init();
                tel.number = t.Value;
                tel.eType = SBUItemConverter.KiesToTelType(t.Type);

                // Shortcut entries are collected alongside the numbers. KiesToShortCut skips
                // numbers without a positive shortcut and creates m_shortCutList if it is null.
                SBUItemConverter.KiesToShortCut(ref contact.m_shortCutList, t.Value, t.TelShortCut);

                contact.m_telephoneList.Add(tel);
            }

            Email email;
            foreach (NormalData temp in item.Email)
            {
                if (temp.Type == CommonTypeElement.TYPE.EMAIL_UNDEF)
                {
                    break;
                }
                email = new Email();
                email.Init();
                email.addr = temp.Value;
                email.eType = SBUItemConverter.KiesToEMailType(temp.Type);
                contact.m_emailList.Add(email);
            }

            Url url;
            foreach (NormalData temp in item.Url)
            {
                if (temp.Type == CommonTypeElement.TYPE.URL_UNDEF)
                {
                    break;
                }
                url = new Url();
                url.Init();
                url.addr = temp.Value;
                url.eType = SBUItemConverter.KiesToURLType(temp.Type);
                contact.m_urlList.Add(url);
            }

            Relation Relation;
            foreach (NormalData temp in item.RelationList)
            {
                if (temp.Type == CommonTypeElement.TYPE.RELATION_UNDEF)
                {
                    break;
                }
                Relation = new Relation();
                Relation.Init();
                Relation.eType = SBUItemConverter.KiesToRelationType(temp.Type);
                Relation.relname = temp.Value;
                contact.m_RelationList.Add(Relation);
            }

            Im im;
            foreach (NormalData temp in item.Messenger)
            {
                if (temp.Type == CommonTypeElement.TYPE.IM_UNDEF)
                {
                    break;
                }
                im = new Im();
                im.Init();
                im.eType = SBUItemConverter.KiesToImType(temp.Type);
                im.addr = temp.Value;
                contact.m_imList.Add(im);
            }

            Address address;
            foreach (Addresses temp in item.Address)
            {
                if (temp.Type == CommonTypeElement.TYPE.ADDR_UNDEF)
                {
                    break;
                }
                address = new Address();
                address.Init();
                address.eType = SBUItemConverter.KiesToAddrType(temp.Type);
                address.xDomestic = SBUItemConverter.KiesToDomesticType(temp.DomesticType);
                address.country = temp.AddrCountry;
                address.extended = temp.AddrExt;
                address.locality = temp.AddrLocality;
                address.postOffice = temp.AddrPobox;
                address.postalCode = temp.AddrPostalCode;
                address.region = temp.AddrRegion;
                address.street = temp.AddrStreet;
                contact.m_addressList.Add(address);
            }

            if (item.CompanyList.Count > 0)
            {
                contact.m_org.name = item.CompanyList[0].Name;
                contact.m_org.unit = item.CompanyList[0].Department;
                contact.m_org.pos = item.CompanyList[0].Position;
            }

            contact.m_field.title = item.JobTitle;
            contact.m_field.assistantName = item.AssistantName;
            contact.m_field.assistantTel = item.AsisstantNumber;
            contact.m_field.xManager = item.Manager;

            // Birthday and anniversary are written only for date types 0 and 1, as 15-character
            // yyyyMMddThhmmss strings.
            if ((item.BirthdayType == 0) || (item.BirthdayType == 1))
            {
                contact.m_birthday.eDateType = (CONTACTITEM_DATETYPE)item.BirthdayType;
                contact.m_birthday.strDay = SBUItemConverter.KiesDateTimeToString(item.Birthday);
            }

            Anniversary tmpAnni;
            if ((item.AnniversaryType == 0) || (item.AnniversaryType == 1))
            {
                tmpAnni = new Anniversary();
                tmpAnni.Init();
                tmpAnni.eDateType = (CONTACTITEM_DATETYPE)item.AnniversaryType;
                tmpAnni.strDay = SBUItemConverter.KiesDateTimeToString(item.Anniversary);
                contact.m_anniversaryList.Add(tmpAnni);
            }

            contact.m_field.xBlood = item.BloodType;
            contact.m_field.xHobby = item.Hobby;
            contact.m_field.note = item.Memo;
            contact.m_field.xSpeechRecognition = (item.VoiceRecognition == true) ? 1 : 0;
            contact.m_field.xMode = item.TwophoneMode;

            ImageFormat picfmt = ImageFormat.Jpeg;
            // Uses string equality on the photo type. 'IMAGE_ICON' requires Photo to hold a
            // decimal icon index, since Int32.Parse throws otherwise. Any value other than the two
            // known ones is treated as no photo.
            if (item.Photo_Type == "IMAGE_ICON")
            {
                contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON;

                contact.m_field.iconIndex = Int32.Parse(item.Photo);
            }
            else if (item.Photo_Type == "IMAGE_PHOTO")
            {
                // The picture type is derived from the thumbnail path's extension via GetFileType;
                // e.g. a '.png' path gives PHOTOTYPE_PNG. File types without a case here become
                // PHOTOTYPE_ETC.
                FILETYPE extend = SBUItemConverter.GetFileType(item.ThumbNailPath);
                switch (extend)
                {
                    case FILETYPE.FILETYPE_GIF: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_GIF; picfmt = ImageFormat.Gif; break;
                    case FILETYPE.FILETYPE_JPG: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_JPEG; picfmt = ImageFormat.Jpeg; break;
                    case FILETYPE.FILETYPE_TIF: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_TIFF; picfmt = ImageFormat.Tiff; break;
                    case FILETYPE.FILETYPE_BMP: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_BMP; picfmt = ImageFormat.Bmp; break;
                    case FILETYPE.FILETYPE_PNG: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_PNG; picfmt = ImageFormat.Png; break;
                    default: contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ETC; break;
                }

                // Embedded Base64 data takes precedence over the thumbnail path, mirroring
                // SBUToPhonebookItem. FromBase64String throws on malformed text.
                if (!String.IsNullOrEmpty(item.PhotoDecode))
                {
                    contact.m_photo.data = Convert.FromBase64String(item.PhotoDecode);
                }
                else if (!String.IsNullOrEmpty(item.ThumbNailPath))
                {
                    contact.m_photo.thumbnailPath = item.ThumbNailPath;
                }
            }
            else // NONE.
            {
                contact.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }

            contact.m_field.xGovID = item.GovermentID;
            contact.m_field.xCustomerID = item.CustomerID;
            contact.m_field.xAccount = item.Account;
            contact.m_field.spouse = item.Spouse;
            contact.m_field.children = item.Children;

            return contact;
        }

        /// <summary>
        /// Fills a Kies group item and appends one match row per contact index in the device group.
        /// Match RecordIDs are numbered from 1 in each call, PB_ID holds the contact index and
        /// GROUP_ID the group's own index. A group with three members therefore adds rows 1 to 3 to
        /// match.
        /// </summary>
        static public void SBUToPhonebookGroupItem(SBUContGroup group, ref PhoneBookGroupItem item, ref GroupMatchItems match)
        {
            item.RecordID = group.m_index;
            item.GroupName = group.m_field.name;
            item.DisplayGroupName = group.m_field.name;
            item.TwoPhoneMode = group.m_field.mode;

            // Only the icon case copies data. For a picture, the type is marked 'IMAGE_PHOTO' but
            // no image is transferred. An UNDEF photo leaves PhotoType unset.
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

            // A group named 'default' in any letter case gets the attribute 'DEFAULT'; GroupName
            // must not be null here.
            String tempStr = item.GroupName.ToUpper(CultureInfo.InvariantCulture);
            if (tempStr.Equals("DEFAULT"))
            {
                item.Attribute = tempStr;
            }

            for (int i = 0; i < group.m_contactIndexesList.Count; i++)
            {
                GroupMacthItem GMatch = new GroupMacthItem();

                GMatch.RecordID = i + 1;
                GMatch.PB_ID = group.m_contactIndexesList[i];
                GMatch.GROUP_ID = group.m_index;

                match.Add(GMatch);
            }
        }

        /// <summary>
        /// Builds a device group from a Kies group and its match rows. Only an icon is carried
        /// across, and an icon requires Photo to be decimal text for Int32.Parse. A photo type ends
        /// up as PHOTOTYPE_UNDEF, just like no photo.
        /// </summary>
        static public SBUContGroup PhonebookGroupItemToSBU(PhoneBookGroupItem item, GroupMatchItems match)
        {
            SBUContGroup group = new SBUContGroup();

            // Only index, name and mode come from the item; DisplayGroupName and Attribute are not
            // read.
            group.m_index = item.RecordID;
            group.m_field.name = item.GroupName;
            group.m_field.mode = item.TwoPhoneMode;

            if (item.PhotoType == "IMAGE_ICON")
            {
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_ICON;
                group.m_field.iconIndex = Int32.Parse(item.Photo);
            }
            else if (item.PhotoType == "IMAGE_PHOTO")
            {
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }
            else
            {
                group.m_photo.eType = CONTACTITEM_PHOTOTYPE.PHOTOTYPE_UNDEF;
            }

            for (int i = 0; i < group.m_contactIndexesList.Count; i++)
            {
                GroupMacthItem GMatch = new GroupMacthItem();

                GMatch.RecordID = i + 1;
                GMatch.PB_ID = group.m_contactIndexesList[i];
                GMatch.GROUP_ID = group.m_index;

                match.Add(GMatch);
            }
            // Every entry of match is appended to m_contactIndexesList in order.
            for (int i = 0; i < match.Count; i++)
            {
                group.m_contactIndexesList.Add(match[i].PB_ID);
            }

            return group;
        }

        /// <summary>
        /// Converts a device calendar entry to a Kies item. Category text becomes a numeric Type,
        /// and dates go through the all-day or the normal parser. Up to five alarm values are
        /// copied. A recurrence is flattened through SBUToRRule only when eType[0] is not
        /// RECUR_NONE.
        /// </summary>
        static public CalendarItem SBUToCalendarItem(SBUCalendar cal)
        {
            CalendarItem item = new CalendarItem();

            item.RecordID = cal.m_index;

            // Only these device types set CalendarType to SCHEDULE; any other type leaves the
            // CalendarItem default in place.
            if ((cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_UNDEF) ||
                (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_EVENT) ||
                (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_MEMO) ||
                (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_ANNIVERSARY) ||
                (cal.m_field.eType == CALENDARITEM_TYPE.CALTYPE_TODO))
            {
                item.CalendarType = CalendarEnumType.SCHEDULE;
            }
            // Type holds the schedule enum's integer as decimal text, which CalendarItemToSBU
            // parses back. The value 39 is left out, and Type keeps its default.
            int type = (int)SBUToScheduleEnumType(cal.m_field.categories);
            if (type != 39)
            {
                item.Type = type.ToString();
            }

            item.Subject = cal.m_field.summary;
            // Carriage returns are stripped, so CRLF line breaks become LF. The description must
            // not be null.
            item.Detail = cal.m_field.description.Replace("\r", "");
            item.Location = cal.m_field.location;

            // All-day entries are read with fixed times, 00:00:00 for the start and 23:59:00 for
            // the end, instead of the stored clock part.
            if (cal.m_field.bIsAllDay == true)
            {
                if (cal.m_field.startDT.Length > 0)
                {
                    item.StartTime = SBUItemConverter.SBUToDateTimeAllday(cal.m_field.startDT, true);
                }

                if (cal.m_field.endDT.Length > 0)
                {
                    item.EndTime = SBUItemConverter.SBUToDateTimeAllday(cal.m_field.endDT, false);
                }
            }
            else
            {
                if (cal.m_field.startDT.Length > 0)
                {
                    item.StartTime = SBUItemConverter.SBUToDateTime(cal.m_field.startDT);
                }

                if (cal.m_field.endDT.Length > 0)
                {
                    item.EndTime = SBUItemConverter.SBUToDateTime(cal.m_field.endDT);
                }
            }

            // Alarms are copied only when a type is set and a value array exists. At most five
            // values are used (cases 0 to 4), all sharing the first alarm's unit text. alarmCount
            // must not exceed the length of Xvalue, because Xvalue[i] is read for every i below
            // it.
            if ((cal.m_alarm.Xtype != CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE) && (cal.m_alarm.Xvalue != null))
            {
                for (int i = 0; i < cal.m_alarm.alarmCount; i++)
                {
                    switch (i)
                    {
                        case 0:
                            item.AlarmMinutes = cal.m_alarm.Xvalue[i];
                            item.AlarmType = SBUItemConverter.SBUToAlarmType(cal.m_alarm.Xtype);
                            break;
                        case 1:
                            item.AlarmValue_1 = cal.m_alarm.Xvalue[i];
                            // AlarmType was set in case 0 on an earlier pass, so every later alarm
                            // copies the same unit.
                            item.AlarmType_1 = item.AlarmType;
                            break;
                        case 2:
                            item.AlarmValue_2 = cal.m_alarm.Xvalue[i];
                            item.AlarmType_2 = item.AlarmType;
                            break;
                        case 3:
                            item.AlarmValue_3 = cal.m_alarm.Xvalue[i];
                            item.AlarmType_3 = item.AlarmType;
                            break;
                        case 4:
                            item.AlarmValue_4 = cal.m_alarm.Xvalue[i];
                            item.AlarmType_4 = item.AlarmType;
                            break;
                        default:
                            break;
                    }
                }

                // The raw count is copied even when it exceeds five, though only five values were
                // stored above.
                item.AlarmCount = cal.m_alarm.alarmCount;
                item.AlarmBeforeTargetValue = cal.m_alarm.Xbeforetargetvalue;

                // The target and before-target times are parsed only when their strings are
                // present; otherwise the item keeps its defaults.
                if (cal.m_alarm.runtime.Length > 0)
                {
                    item.AlarmTargetDate = SBUItemConverter.SBUToDateTime(cal.m_alarm.runtime);
                }
                if (cal.m_alarm.Xbeforetargettime.Length > 0)
                {
                    item.AlarmBeforeTargetTime = SBUItemConverter.SBUToDateTime(cal.m_alarm.Xbeforetargettime);
                }
            }

            if (cal.m_recurrence.eType[0] != CALENDARITEM_RECUR_TYPE.RECUR_NONE)
            {
                String type1 = "";
                String expireType = "";
                int every = 0;
                int flag = 0;
                int expireValue = 0;
                // Seeds for the ref outputs. If SBUToRRule takes a branch that leaves one of them
                // alone, the seed is what reaches the item; e.g. expireDate stays
                // DateTime.MaxValue for a monthly-by-position rule without an until-date.
                System.DateTime expireDate = System.DateTime.MaxValue;
                System.DateTime startDate = new System.DateTime();

                SBUItemConverter.SBUToRRule(ref cal, ref type1, ref every, ref flag, ref expireType, ref expireValue, ref expireDate, ref startDate);

                item.RecurrenceType = type1;
                item.RecurrenceEvery = every;
                item.RecurrenceFlag = flag;
                item.RecurrenceExpireType = expireType;
                item.RecurrenceExpireValue = expireValue;
                item.RecurrenceExpireDate = expireDate;
                item.RecurrenceStartDate = startDate;

                // For rule type '5', which SBUToRRule also uses for the text '6', the start date
                // doubles as the repeat date.
                if (item.RecurrenceType.Equals("5"))
                {
                    item.RecurrenceEveryDate = startDate;
                }
            }

            item.Priority = SBUItemConverter.SBUToPriorityType(cal.m_field.ePriority);
            item.IsAllDay = cal.m_field.bIsAllDay;
            item.IsHoliday = cal.m_field.xIsHoliday;
            item.Sensitivity = cal.m_field.xSensitivity;
            item.Status = SBUItemConverter.SBUToStatusType(cal.m_field.eStatus);
            item.DateType = cal.m_field.xDateType;
            item.CategoryNames = cal.m_field.xCategory;
            item.IconType = cal.m_field.xIconType;

            return item;
        }

        /// <summary>
        /// Builds a device calendar entry from a Kies item. The work is split into independent try
        /// blocks that print any exception and carry on. A failure in one part, such as a
        /// non-numeric Type or a null AlarmType, leaves only that part at its SBUCalendar default,
        /// and the rest is still converted.
        /// </summary>
        static public SBUCalendar CalendarItemToSBU(CalendarItem item)
        {
            SBUCalendar cal = new SBUCalendar();

            try
            {
                cal.m_index = item.RecordID;
                if (item.CalendarType == CalendarEnumType.TODO)
                {
                    cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_TODO;
                }
                else
                {
                    cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_SCHEDULE;
                }
                // A null Type throws here, and the catch keeps the m_index and eType already set
                // above.
                if (item.Type.Length > 0)
                {
                    ScheduleEnumType Type = (ScheduleEnumType)Int32.Parse(item.Type);
                    if (Type != ScheduleEnumType.NONE)
                    {
                        cal.m_field.categories = SBUItemConverter.KiesScheduleEnumTypeToString(Type);
                        if (cal.m_field.categories == "EVENT")
                        {
                            cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_EVENT;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            cal.m_field.summary = item.Subject;
            cal.m_field.description = item.Detail;
            cal.m_field.location = item.Location;
            try
            {
                // Start and end are always written as 15-character strings with the item's own
                // clock part, even for all-day items.
                cal.m_field.startDT = SBUItemConverter.KiesDateTimeToString(item.StartTime);
                cal.m_field.endDT = SBUItemConverter.KiesDateTimeToString(item.EndTime);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            try
            {
                // The alarm block runs only when AlarmType is non-empty. Xvalue is sized by
                // AlarmCount, and slots past index 4 stay 0 because only five source fields exist.
                // The runtime and before-target strings are written even when the type maps to
                // ALARMTYPE_NONE.
                if (item.AlarmType.Length > 0)
                {
                    cal.m_alarm.Xtype = SBUItemConverter.KiesToAlarmType(item.AlarmType);
                    if ((cal.m_alarm.Xtype != CALENDARITEM_ALARMTYPE.ALARMTYPE_NONE) && (item.AlarmCount > 0))
                    {
                        cal.m_alarm.Xvalue = new Int32[item.AlarmCount];
                        for (int i = 0; i < item.AlarmCount; i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    cal.m_alarm.Xvalue[i] = item.AlarmMinutes;
                                    break;
                                case 1:
                                    cal.m_alarm.Xvalue[i] = item.AlarmValue_1;
                                    break;
                                case 2:
                                    cal.m_alarm.Xvalue[i] = item.AlarmValue_2;
                                    break;
                                case 3:
                                    cal.m_alarm.Xvalue[i] = item.AlarmValue_3;
                                    break;
                                case 4:
                                    cal.m_alarm.Xvalue[i] = item.AlarmValue_4;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // These assignments sit inside the AlarmType check, so an item without an
                    // alarm type leaves every alarm field at its default.
                    cal.m_alarm.alarmCount = item.AlarmCount;
                    cal.m_alarm.Xbeforetargetvalue = item.AlarmBeforeTargetValue;
                    cal.m_alarm.runtime = SBUItemConverter.KiesDateTimeToString(item.AlarmTargetDate);
                    cal.m_alarm.Xbeforetargettime = SBUItemConverter.KiesDateTimeToString(item.AlarmBeforeTargetTime);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            try
            {
                // Recurrence is converted only with a non-empty expiry code and a rule type above
                // zero. If the expiry code is present but RecurrenceType is empty, Int32.Parse
                // throws; the catch absorbs it and no recurrence is written.
                if (!String.IsNullOrEmpty(item.RecurrenceExpireType) && (Int32.Parse(item.RecurrenceType) > 0))
                {
                    SBUItemConverter.KiesToRRule(ref cal, item.RecurrenceType, item.RecurrenceEvery,
                                                                    item.RecurrenceFlag, item.RecurrenceExpireType, item.RecurrenceExpireValue,
                                                                    item.RecurrenceExpireDate, item.RecurrenceStartDate);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            try
            {
                // Priority and status fall back to PRIORITY_MID and STATUS_NEEDS_ACTIONS for null,
                // empty or unknown text.
                cal.m_field.ePriority = SBUItemConverter.KiesToPriorityType(item.Priority);
                cal.m_field.bIsAllDay = item.IsAllDay;
                cal.m_field.xIsHoliday = item.IsHoliday;
                cal.m_field.xSensitivity = item.Sensitivity;
                cal.m_field.eStatus = SBUItemConverter.KiesToStatusType(item.Status);
                cal.m_field.xDateType = item.DateType;
                cal.m_field.xCategory = item.CategoryNames;
                cal.m_field.xIconType = item.IconType;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return cal;
        }

        /// <summary>
        /// Converts a device memo. The create date goes through SBUToDateTime, so a missing or
        /// unreadable date becomes the current time. It is stored as DateTime.ToString text in the
        /// current culture, which MemoItemToSBU parses back with DateTime.TryParse.
        /// </summary>
        static public MemoItem SBUToMemoItem(SBUMemo memo)
        {
            MemoItem item = new MemoItem();

            item.RecordID = memo.m_index;

            DateTime createDT = SBUItemConverter.SBUToDateTime(memo.m_field.createDT);
            if (createDT.ToString().Length > 0)
            {
                item.SupportCreateDate = true;
                item.CreateDate = createDT.ToString();
            }


            item.Content = memo.m_field.content;

            // Only the attribute text 'LOCK', in any letter case, marks the memo locked. The
            // attribute must not be null.
            String strAtt = memo.m_field.attribute.ToUpper(CultureInfo.InvariantCulture);
            if (strAtt.Equals("LOCK"))
            {
                item.IsLock = true;
            }
            else
            {
                item.IsLock = false;
            }

            return item;
        }

        static public SBUMemo MemoItemToSBU(MemoItem item)
        {
            SBUMemo memo = new SBUMemo();

            memo.m_index = item.RecordID;
            try
            {
                DateTime createDT;
                // If TryParse fails, createDT is DateTime.MinValue and the stored string becomes
                // '00010101T000000'.
                DateTime.TryParse(item.CreateDate, out createDT);
                memo.m_field.createDT = SBUItemConverter.KiesDateTimeToString(createDT);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            memo.m_field.content = item.Content;

            // Locked memos are written as 'LOCK' and all others as 'NORMAL', so any other device
            // attribute is not preserved.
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

        /// <summary>
        /// Keeps only digits and '+' characters, in their original order; e.g. '+12-34 56' becomes
        /// '+123456'. An empty or all-symbol input gives an empty string.
        /// </summary>
        static private String MakeValidNum(String num)
        {
            String validNum = String.Empty;

            for (int i = 0; i < num.Length; i++)
            {
                if (((num[i] >= '0') && (num[i] <= '9')) || (num[i] == '+'))
                {
                    validNum += num[i];
                }
            }

            return validNum;
        }

        /// <summary>
        /// Converts a device SMS to the Kies wrapper by way of a MessageSMSInfoSaveData record.
        /// Phone numbers are cleaned with MakeValidNum, the body is stored as Base64 of its UTF-8
        /// bytes, and MyFolder is set to -1.
        /// </summary>
        static public MessageSMSInfo SBUToSMSItem(SBUSMS sms)
        {
            MessageSMSInfoSaveData saveData = new MessageSMSInfoSaveData();

            saveData.ID = sms.m_index;
            saveData.Type = SBUItemConverter.SBUToSMSType(sms.m_field.eType);

            // Only HOME and BUSINESS modes are recognised, in any letter case; other text leaves
            // Mode at its default. mode must not be null.
            String strMode = sms.m_field.mode.ToUpper(CultureInfo.InvariantCulture);
            if (strMode.Equals("HOME"))
            {
                saveData.Mode = SMSMode.SmsHome;
            }
            else if (strMode.Equals("BUSINESS"))
            {
                saveData.Mode = SMSMode.SmsBusiness;
            }

            saveData.Folder = SBUItemConverter.SBUToFolderType(sms.m_field.eBoxType);
            // Folder, attribute and date go through the shared mappers; a short or unreadable
            // createdDT becomes the current time.
            saveData.Attribute = SBUItemConverter.SBUToAttributeType(sms.m_field.attribute);
            saveData.MyFolder = -1;
            saveData.CreateDate = SBUItemConverter.SBUToDateTime(sms.m_field.createdDT);

            if (sms.m_personList.Count > 0)
            {
                for (int i = 0; i < sms.m_personList.Count; i++)
                {
                    // When there are several sender entries, the last one wins; every receiver is
                    // appended in order.
                    if (sms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_SENDER)
                    {
                        saveData.Sender = MakeValidNum(sms.m_personList[i].telnumber);
                    }
                    else if (sms.m_personList[i].ePersonType == MESSAGE_PERSON.MESSAGE_RECEIVERS)
                    {
                        if (saveData.Receivers == null)
                        {
                            saveData.Receivers = new List<String>();
                        }
                        saveData.Receivers.Add(MakeValidNum(sms.m_personList[i].telnumber));
                    }
                }
            }
            else
            {
                // Without any person entries a placeholder is stored: an empty sender for inbox
                // messages, and one empty receiver otherwise. SMSItemToSBU skips empty numbers, so
                // the placeholder is dropped on the way back.
                if (sms.m_field.eBoxType == MESSAGEBOX_TYPE.MSGBOX_INBOX)
                {
                    saveData.Sender = String.Empty;
                }
                else
                {
                    if (saveData.Receivers == null)
                    {
                        saveData.Receivers = new List<String>();
                    }
                    saveData.Receivers.Add(String.Empty);
                }
            }
            if (sms.m_field.content.Length > 0)
            {
                // Example: content 'Hi' becomes the UTF-8 bytes 0x48 0x69 and the Base64 text
                // 'SGk='.
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] bytes = encoding.GetBytes(sms.m_field.content);
                saveData.EncodedContent = Convert.ToBase64String(bytes);
            }

            // READ maps to MsgRead and FLAGGED to MsgUnread; any other flag leaves MsgState at its
            // default.
            if (sms.m_field.eFlags == MESSAGE_FLAGS.MESSAGE_READ)
            {
                saveData.MsgState = MessageState.MsgRead;
            }
            else if (sms.m_field.eFlags == MESSAGE_FLAGS.MESSAGE_FLAGGED)
            {
                saveData.MsgState = MessageState.MsgUnread;
            }

            MessageSMSInfo smsInfo = new MessageSMSInfo(saveData);
            return smsInfo;
        }

        /// <summary>
        /// Inverse of SBUToSMSItem. Receivers are added before the sender, and empty numbers are
        /// skipped. Only MsgRead sets a flag, so an unread state leaves eFlags at its SBUSMS
        /// default.
        /// </summary>
        static public SBUSMS SMSItemToSBU(MessageSMSInfo item)
        {
            SBUSMS sms = new SBUSMS();

            MessageSMSInfoSaveData saveData = item.GetSaveData();

            sms.m_index = saveData.ID;
            sms.m_field.eType = SBUItemConverter.KiesToSMSType(saveData.Type);

            if (saveData.Mode == SMSMode.SmsHome)
            {
                sms.m_field.mode = "HOME";
            }
            else if (saveData.Mode == SMSMode.SmsBusiness)
            {
                sms.m_field.mode = "BUSINESS";
            }

            // A USER or OTHER folder comes back as MSGBOX_DRAFT through KiesToFolderType.
            sms.m_field.eBoxType = SBUItemConverter.KiesToFolderType(saveData.Folder);
            sms.m_field.attribute = SBUItemConverter.KiesToAttributeType(saveData.Attribute);
            // createdDT is written as a 15-character yyyyMMddThhmmss string that SBUToDateTime
            // reads back.
            sms.m_field.createdDT = SBUItemConverter.KiesDateTimeToString(saveData.CreateDate);

            if (saveData.Receivers != null)
            {
                for (int i = 0; i < saveData.Receivers.Count; i++)
                {
                    if (saveData.Receivers[i].Length > 0)
                    {
                        PERSON person = new PERSON();
                        person.Init();
                        person.telnumber = saveData.Receivers[i];
                        person.ePersonType = MESSAGE_PERSON.MESSAGE_RECEIVERS;
                        sms.m_personList.Add(person);
                    }
                }
            }

            // The sender is added after all receivers, and only when its number is non-empty.
            if ((saveData.Sender != null) && (saveData.Sender.Length > 0))
            {
                PERSON person = new PERSON();
                person.Init();
                person.telnumber = saveData.Sender;
                person.ePersonType = MESSAGE_PERSON.MESSAGE_SENDER;
                sms.m_personList.Add(person);
            }

            if (saveData.MsgState == MessageState.MsgRead)
            {
                sms.m_field.eFlags = MESSAGE_FLAGS.MESSAGE_READ;
            }

            // Decodes the Base64 UTF-8 body written by SBUToSMSItem; malformed Base64 throws
            // FormatException.
            if ((!String.IsNullOrEmpty(saveData.EncodedContent)) && (saveData.EncodedContent.Length > 0))
            {
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] bytes = Convert.FromBase64String(saveData.EncodedContent);
                sms.m_field.content = encoding.GetString(bytes);
            }

            return sms;
        }

        /// <summary>
        /// Converts a device MMS. InitMMSData runs first, so every field not copied below keeps its
        /// preset value. The attachment fields must be filled before FillMMSAttchData, which splits
        /// them into per-attachment records.
        /// </summary>
        static public MessageMMSInfo SBUToMMSItem(SBUMMS mms)
        {
            MessageMMSInfoSaveData saveData = new MessageMMSInfoSaveData();
            InitMMSData(saveData);

            saveData.ID = mms.m_index;

            saveData.Folder = SBUItemConverter.SBUToFolderType(mms.m_field.eBoxType);
            saveData.MyFolder = -1;

            saveData.MMSMessageType = mms.m_field.messageType;
            saveData.CreateDate = SBUItemConverter.SBUToDateTime(mms.m_field.createdDT);
            // TimeStamp is the number of seconds from this origin to CreateDate. DateTime
            // subtraction ignores Kind, so the local wall-clock time is counted as if it were in
            // the origin's zone. Fractional seconds are kept, because TotalSeconds is a double.
            System.DateTime origin = new System.DateTime(1970, 1, 1);
            System.TimeSpan tp = saveData.CreateDate.Subtract(origin);
            saveData.TimeStamp = tp.TotalSeconds;
            saveData.Subject = mms.m_field.subject;

            // Numbers are copied as stored, without MakeValidNum. The last sender wins, and
            // receivers are appended in order.
            foreach (PERSON per in mms.m_personList)
            {
                if (per.ePersonType == MESSAGE_PERSON.MESSAGE_SENDER)
                {
                    saveData.Sender = per.telnumber;
                }
                else if (per.ePersonType == MESSAGE_PERSON.MESSAGE_RECEIVERS)
                {
                    if (saveData.Receivers == null)
                    {
                        saveData.Receivers = new List<String>();
                    }
                    saveData.Receivers.Add(per.telnumber);
                }
            }

            // Only a read status of exactly 1 counts as read; any other value is stored as 0.
            if (mms.m_field.readStatus == 1)
            {
                saveData.ReadStatus = 1;
            }
            else
            {
                saveData.ReadStatus = 0;
            }

            // These raw Attach fields may hold several ';'-separated values, one per attachment,
            // which FillMMSAttchData splits later.
            saveData.AttachFileCount = mms.m_field.attach_fileCount;
            saveData.AttachFileType = mms.m_field.attach_fileType;
            saveData.AttachFileContentId = mms.m_field.attach_fileContentID;
            saveData.AttachFileContentLocation = mms.m_field.attach_fileContentLocation;
            saveData.AttachFilePathPhone = mms.m_field.attach_filePath;
            // The attachment name is taken from the content location, and the local path from the
            // original file name field.
            saveData.AttachFileName = mms.m_field.attach_fileContentLocation;
            saveData.AttachFileLocalPath = mms.m_field.attach_oriFileName;

            // Called after every Attach field is set. It appends to saveData.AttachData in place,
            // so its return value is not needed.
            FillMMSAttchData(saveData);

            saveData.MMSBody = mms.m_field.MMSBody;
            // The SMIL bytes are decoded as UTF-8; a null array makes GetString throw
            // ArgumentNullException.
            saveData.AttachFileSmil = System.Text.Encoding.UTF8.GetString(mms.m_field.attach_fileSMIL);
            saveData.ThreadId = mms.m_field.threadID;

            // An undefined class falls back to personal, the same fallback GetMessageClass uses
            // for unlisted values.
            if (mms.m_field.messageClass != MESSAGE_CLASS.MESSAGE_UNDEFINE)
            {
                saveData.MessageClass = GetMessageClass(mms.m_field.messageClass);
            }
            else
            {
                saveData.MessageClass = MMSMessageClass.PersonalMessageClass;
            }

            // Priority is cast by numeric value, so both enums must keep matching numbers.
            saveData.Priority = (CalleVex.Common.Data.MMSPriority)mms.m_field.messagePriority;

            // Only a lock value of exactly 1 sets MsgFlagLock.
            if (mms.m_field.messageLocked == 1)
            {
                saveData.MsgFlagLock = true;
            }
            else
            {
                saveData.MsgFlagLock = false;
            }

            MessageMMSInfo mmsInfo = new MessageMMSInfo(saveData);
            return mmsInfo;
        }

        /// <summary>
        /// Maps the four known device message classes one to one; any other value, MESSAGE_UNDEFINE
        /// included, gives PersonalMessageClass.
        /// </summary>
        static public MMSMessageClass GetMessageClass(MESSAGE_CLASS MessageClass)
        {
            MMSMessageClass msgClass = MMSMessageClass.PersonalMessageClass;
            switch (MessageClass)
            {
                case MESSAGE_CLASS.MESSAGE_PERSONAL:
                    msgClass = MMSMessageClass.PersonalMessageClass;
                    break;
                case MESSAGE_CLASS.MESSAGE_ADVERTISEMENT:
                    msgClass = MMSMessageClass.AdvertisementMessageClass;
                    break;
                case MESSAGE_CLASS.MESSAGE_INFORMATIONAL:
                    msgClass = MMSMessageClass.InformationalMessageClass;
                    break;
                case MESSAGE_CLASS.MESSAGE_AUTO:
                    msgClass = MMSMessageClass.AutoMessageClass;
                    break;
            }

            return msgClass;
        }

        /// <summary>
        /// Expands the flat attachment fields of saveData into MMSAttachData records appended to
        /// saveData.AttachData, creating the list when it is null. Nothing is cleared first, so a
        /// second call on the same record appends the attachments again.
        /// </summary>
        static public List<MMSAttachData> FillMMSAttchData(MessageMMSInfoSaveData saveData)
        {
            if (saveData.AttachData == null)
            {
                saveData.AttachData = new List<MMSAttachData>();
            }

            // A count of 0 returns the list before any other field is read, so those fields may be
            // null in that case.
            if (saveData.AttachFileCount == 0)
            {
                return saveData.AttachData;
            }

            // A ';' in the content location selects the multi-attachment format. Each field is
            // split on ';', and the i-th piece of each goes to attachment i. Every split array
            // must have at least AttachFileCount pieces, or indexing throws
            // IndexOutOfRangeException.
            if (saveData.AttachFileContentLocation.Contains(";")) //for multi-data
            {
                String[] strAttachConID = saveData.AttachFileContentId.Split(';');
                String[] strAttachLoc = saveData.AttachFileContentLocation.Split(';');
                String[] strAttachPath = saveData.AttachFilePathPhone.Split(';');
                String[] strAttachType = saveData.AttachFileType.Split(';');
                String[] strAttachLocalPath = saveData.AttachFileLocalPath.Split(';');

                // The loop runs AttachFileCount times, not over the split length, so extra pieces
                // are ignored.
                for (int i = 0; i < saveData.AttachFileCount; i++)
                {
                    MMSAttachData data = new MMSAttachData();
                    data.AttachFileContentId = strAttachConID[i];
                    data.AttachFileContentLocation = strAttachLoc[i];
                    data.AttachFileType = strAttachType[i];

                    // Text parts, SMIL parts and parts with no type get empty phone and local
                    // paths. Example: types 'text/plain;image/jpeg' with phone paths 'p0;p1' give
                    // an empty path for the first part and 'p1' for the second.
                    if (String.IsNullOrEmpty(data.AttachFileType) || data.AttachFileType.Contains("text/plain")
                        || data.AttachFileType.Contains("smil"))
                    {
                        data.AttachFilePath = String.Empty;
                        data.LocalFilePath = String.Empty;
                    }
                    else
                    {
                        data.AttachFilePath = strAttachPath[i];
                        data.LocalFilePath = strAttachLocalPath[i];
                    }

                    saveData.AttachData.Add(data);
                }
            }
            else //for old single data version
            {
                // Without a ';', the fields are copied unsplit into a single record, whatever
                // AttachFileCount says.
                MMSAttachData orgData = new MMSAttachData();
                orgData.AttachFileContentId = saveData.AttachFileContentId;
                orgData.AttachFileContentLocation = saveData.AttachFileContentLocation;
                orgData.AttachFilePath = saveData.AttachFilePathPhone;
                orgData.AttachFileType = saveData.AttachFileType;
                orgData.LocalFilePath = saveData.AttachFileLocalPath;
                saveData.AttachData.Add(orgData);
            }

            return saveData.AttachData;
        }

        /// <summary>
        /// Presets the MMS record fields that SBUToMMSItem does not copy from the device: six
        /// status fields to -1, Storage to 1 and DRM to NotDRM. It overwrites those fields
        /// unconditionally, so it must run before any of them is set.
        /// </summary>
        static public void InitMMSData(MessageMMSInfoSaveData saveData)
        {
            saveData.MM_status = -1;
            saveData.PhoneType = -1;
            saveData.Storage = 1;
            saveData.ReadReport = -1;
            saveData.DeliveryReport = -1;
            saveData.Completed = -1;
            saveData.Visibility = -1;
            saveData.DRM = DRMType.NotDRM;
            saveData.MmFlag = -1;
        }
    }
}
