/*
 * Detects whether a phonebook entry was changed by comparing a before copy and an after copy field
 * by field, and returns true at the first difference it finds. Pb_PopupItem bundles one entry with
 * its group memberships and a group list, and both collections start empty. CheckVariation checks
 * the group links, then the name strings, then each multi-valued list and the remaining single
 * fields, and ends with the sync account name. It treats multi-valued lists as unordered: the
 * counts must agree, and every source entry must find an equal entry somewhere in the destination.
 * String fields go through CompareString, which returns true when the strings differ.
 */
using System;
using System.Linq;

namespace CalleVex.Common.Data
{
    public class Pb_PopupItem
    {
        public PhonebookItem pItem { get; set; }
        public GroupMatchItems matchList { get; set; }
        public PhoneBookGroupItems groupList { get; set; }

        /// <summary>
        /// Both collections start empty so callers can add to them at once; pItem stays null until
        /// it is assigned.
        /// </summary>
        public Pb_PopupItem()
        {
            matchList = new GroupMatchItems();
            groupList = new PhoneBookGroupItems();
        }

        /// <summary>
        /// Returns true when dst differs from src in any compared field, and false when they match
        /// or both are null. Checks run in a fixed order and stop at the first difference, so the
        /// order affects only cost, not the result. Every list match loops over the src entries and
        /// searches dst for each one.
        /// </summary>
        public static bool CheckVariation(PhonebookItem src, PhonebookItem dst, GroupMatchItems srcMatchList, GroupMatchItems dstMatchList)
        {
            // Two missing entries count as unchanged, and a missing src with an existing dst
            // counts as a change.
            if (src == null && dst == null)
            {
                return false;
            }
            else if (src == null && dst != null)
            {
                return true;
            }

            // matchCnt is reused by each list section below and is reset to zero before each one.
            int matchCnt = 0;
            // Group links are compared only when both lists are supplied; if either is null, the
            // whole block is skipped and groups cannot signal a change.
            if (srcMatchList != null && dstMatchList != null)
            {
                // A count mismatch alone means a change, before any ids are compared.
                if (srcMatchList.Count != dstMatchList.Count)
                {
                    return true;
                }
                // Membership is tested by GROUP_ID only, and matches are not one-to-one: src
                // groups {1,1} against dst {1,2} give matchCnt 2, which equals the count, so no
                // change is reported.
                foreach (GroupMacthItem _matchItem in srcMatchList)
                {
                    foreach (GroupMacthItem _matchItem2 in dstMatchList)
                    {
                        if (_matchItem.GROUP_ID == _matchItem2.GROUP_ID)
                        {
                            matchCnt++;
                            break;
                        }
                    }
                }
                if (matchCnt != srcMatchList.Count)
                {
                    return true;
                }
            }

            // Name parts are compared as exact strings; through CompareString, a null against an
            // empty string counts as a change.
            if (CompareString(src.TitleName, dst.TitleName))
            {
                return true;
            }

            if (CompareString(src.FirstName, dst.FirstName))
            {
                return true;
            }

            if (CompareString(src.MiddleName, dst.MiddleName))
            {
                return true;
            }

            if (CompareString(src.LastName, dst.LastName))
            {
                return true;
            }

            if (CompareString(src.SuffixName, dst.SuffixName))
            {
                return true;
            }

            if (CompareString(src.DisplayName, dst.DisplayName))
            {
                return true;
            }

            if (CompareString(src.NickName, dst.NickName))
            {
                return true;
            }

            if (CompareString(src.ReadingFirstName, dst.ReadingFirstName))
            {
                return true;
            }

            if (CompareString(src.ReadingLastName, dst.ReadingLastName))
            {
                return true;
            }

            if (CompareString(src.ReadingMiddleName, dst.ReadingMiddleName))
            {
                return true;
            }

            // The counts must agree first, so the both-positive test below amounts to a non-empty
            // test.
            if (src.GetNumCount() != dst.GetNumCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetNumCount() > 0 && dst.GetNumCount() > 0)
            {
                for (int i = 0; i < src.GetNumCount(); i++)
                {
                    for (int j = 0; j < dst.GetNumCount(); j++)
                    {
                        // A number matches only when its value, shortcut and type all agree.
                        if (src.TelNum[i].TelNum == dst.TelNum[j].TelNum
                            && src.TelNum[i].TelShortCut == dst.TelNum[j].TelShortCut
                            && src.TelNum[i].TelType == dst.TelNum[j].TelType)
                        {
                            // Custom types also need the same label. On a label mismatch, continue
                            // keeps scanning dst for another candidate instead of counting.
                            // Example: src Custom "Cabin" against dst entries Custom "Lodge" and
                            // then Custom "Cabin" with the same number matches on the second
                            // entry.
                            if (src.TelNum[i].TelType == TelNumbers.TEL_TYPE.Custom)
                            {
                                if (src.TelNum[i].TypeString == dst.TelNum[j].TypeString)
                                {
                                    matchCnt++;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                matchCnt++;
                                break;
                            }
                        }
                    }
                }
                // Each src number must have found a partner; as with groups, duplicates in src may
                // share one dst entry.
                if (matchCnt != src.GetNumCount())
                {
                    return true;
                }
            }

            // Emails follow the same scheme as phone numbers, keyed by Value and Type, with
            // TypeString also checked for NormalData.TYPE.Custom.
            if (src.GetEmailCount() != dst.GetEmailCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetEmailCount() > 0 && dst.GetEmailCount() > 0)
            {
                for (int i = 0; i < src.GetEmailCount(); i++)
                {
                    for (int j = 0; j < dst.GetEmailCount(); j++)
                    {
                        if (src.Email[i].Value == dst.Email[j].Value && src.Email[i].Type == dst.Email[j].Type)
                        {
                            if (src.Email[i].Type == NormalData.TYPE.Custom)
                            {
                                if (src.Email[i].TypeString == dst.Email[j].TypeString)
                                {
                                    matchCnt++;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                matchCnt++;
                                break;
                            }
                        }
                    }
                }
                if (matchCnt != src.GetEmailCount())
                {
                    return true;
                }
            }

            // URLs use the same unordered Value, Type and custom-label match.
            if (src.GetUrlCount() != dst.GetUrlCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetUrlCount() > 0 && dst.GetUrlCount() > 0)
            {
                for (int i = 0; i < src.GetUrlCount(); i++)
                {
                    for (int j = 0; j < dst.GetUrlCount(); j++)
                    {
                        if (src.Url[i].Value == dst.Url[j].Value && src.Url[i].Type == dst.Url[j].Type)
                        {
                            if (src.Url[i].Type == NormalData.TYPE.Custom)
                            {
                                if (src.Url[i].TypeString == dst.Url[j].TypeString)
                                {
                                    matchCnt++;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                matchCnt++;
                                break;
                            }
                        }
                    }
                }
                if (matchCnt != src.GetUrlCount())
                {
                    return true;
                }
            }

            // Messenger entries use the same unordered Value, Type and custom-label match.
            if (src.GetIMCount() != dst.GetIMCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetIMCount() > 0 && dst.GetIMCount() > 0)
            {
                for (int i = 0; i < src.GetIMCount(); i++)
                {
                    for (int j = 0; j < dst.GetIMCount(); j++)
                    {
                        if (src.Messenger[i].Value == dst.Messenger[j].Value && src.Messenger[i].Type == dst.Messenger[j].Type)
                        {
                            if (src.Messenger[i].Type == NormalData.TYPE.Custom)
                            {
                                if (src.Messenger[i].TypeString == dst.Messenger[j].TypeString)
                                {
                                    matchCnt++;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                matchCnt++;
                                break;
                            }
                        }
                    }
                }
                if (matchCnt != src.GetIMCount())
                {
                    return true;
                }
            }

            if (src.GetAddressCount() != dst.GetAddressCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetAddressCount() > 0 && dst.GetAddressCount() > 0)
            {
                for (int i = 0; i < src.GetAddressCount(); i++)
                {
                    for (int j = 0; j < dst.GetAddressCount(); j++)
                    {
                        // Address equality is left entirely to Addresses.CompareAddress; no type
                        // or label check is added here.
                        if (Addresses.CompareAddress(src.Address[i], dst.Address[j]))
                        {
                            matchCnt++;
                            break;
                        }
                    }
                }
                if (matchCnt != src.GetAddressCount())
                {
                    return true;
                }
            }

            // From here to Children, work and personal details are single strings, each compared
            // with CompareString.
            if (CompareString(src.CompanyName, dst.CompanyName))
            {
                return true;
            }

            if (CompareString(src.Department, dst.Department))
            {
                return true;
            }

            if (CompareString(src.JobTitle, dst.JobTitle))
            {
                return true;
            }

            if (CompareString(src.OfficeLocation, dst.OfficeLocation))
            {
                return true;
            }

            if (CompareString(src.AssistantName, dst.AssistantName))
            {
                return true;
            }

            if (CompareString(src.AsisstantNumber, dst.AsisstantNumber))
            {
                return true;
            }

            if (CompareString(src.Manager, dst.Manager))
            {
                return true;
            }

            // Dates are compared through ToShortDateString, so the time of day is ignored and only
            // the date as formatted by the current culture matters: 10:00 and 18:00 on the same
            // day count as unchanged.
            if (CompareString(src.Birthday.ToShortDateString(), dst.Birthday.ToShortDateString()))
            {
                return true;
            }

            // The date type is compared separately, so the same date with a different type still
            // counts as a change.
            if (src.BirthdayType != dst.BirthdayType)
            {
                return true;
            }

            if (CompareString(src.Anniversary.ToShortDateString(), dst.Anniversary.ToShortDateString()))
            {
                return true;
            }

            if (src.AnniversaryType != dst.AnniversaryType)
            {
                return true;
            }

            if (CompareString(src.BloodType, dst.BloodType))
            {
                return true;
            }

            if (CompareString(src.Hobby, dst.Hobby))
            {
                return true;
            }

            if (CompareString(src.Memo, dst.Memo))
            {
                return true;
            }

            // This field is compared with != rather than through CompareString.
            if (src.VoiceRecognition != dst.VoiceRecognition)
            {
                return true;
            }

            if (CompareString(src.ThumbNailPath, dst.ThumbNailPath))
            {
                return true;
            }

            if (CompareString(src.Photo_Type, dst.Photo_Type))
            {
                return true;
            }

            if (CompareString(src.Photo, dst.Photo))
            {
                return true;
            }

            if (CompareString(src.GovermentID, dst.GovermentID))
            {
                return true;
            }

            if (CompareString(src.CustomerID, dst.CustomerID))
            {
                return true;
            }

            if (CompareString(src.Account, dst.Account))
            {
                return true;
            }

            if (CompareString(src.Spouse, dst.Spouse))
            {
                return true;
            }

            if (CompareString(src.Children, dst.Children))
            {
                return true;
            }

            // Nicknames and memos are matched by Value alone, with no type or label involved.
            if (src.GetNickCount() != dst.GetNickCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetNickCount() > 0 && dst.GetNickCount() > 0)
            {
                for (int i = 0; i < src.GetNickCount(); i++)
                {
                    for (int j = 0; j < dst.GetNickCount(); j++)
                    {
                        if (src.NickNameList[i].Value == dst.NickNameList[j].Value)
                        {
                            matchCnt++;
                            break;
                        }
                    }
                }
                if (matchCnt != src.GetNickCount())
                {
                    return true;
                }
            }

            if (src.GetMemoCount() != dst.GetMemoCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetMemoCount() > 0 && dst.GetMemoCount() > 0)
            {
                for (int i = 0; i < src.GetMemoCount(); i++)
                {
                    for (int j = 0; j < dst.GetMemoCount(); j++)
                    {
                        if (src.MemoList[i].Value == dst.MemoList[j].Value)
                        {
                            matchCnt++;
                            break;
                        }
                    }
                }
                if (matchCnt != src.GetMemoCount())
                {
                    return true;
                }
            }

            if (src.GetCompanyCount() != dst.GetCompanyCount())
            {
                return true;
            }
            matchCnt = 0;
            if (src.GetCompanyCount() > 0 && dst.GetCompanyCount() > 0)
            {
                for (int i = 0; i < src.GetCompanyCount(); i++)
                {
                    for (int j = 0; j < dst.GetCompanyCount(); j++)
                    {
                        // Companies need CompareOrganization to succeed and an equal Type, plus an
                        // equal label for Custom, following the phone number rules.
                        if (Organization.CompareOrganization(src.CompanyList[i], dst.CompanyList[j])
                            && src.CompanyList[i].Type == dst.CompanyList[j].Type)
                        {
                            if (src.CompanyList[i].Type == NormalData.TYPE.Custom)
                            {
                                if (src.CompanyList[i].TypeString == dst.CompanyList[j].TypeString)
                                {
                                    matchCnt++;
                                    break;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                matchCnt++;
                                break;
                            }
                        }
                    }
                }
                if (matchCnt != src.GetCompanyCount())
                {
                    return true;
                }
            }

            // SyncAccountName is the last check; reaching return false means every compared field
            // and list agreed.
            if (CompareString(src.SyncAccountName, dst.SyncAccountName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the two strings differ, the inverse of an equality test. Both null
        /// gives false and exactly one null gives true; otherwise string.Equals decides, which is
        /// ordinal and case-sensitive, so "Jane" against "jane" reports a difference.
        /// </summary>
        private static bool CompareString(string srcStr, string dstStr)
        {
            if (null == srcStr)
            {
                return (null != dstStr);
            }
            else if (null == dstStr)
            {
                return true;
            }

            return !srcStr.Equals(dstStr);
        }
    }
}
