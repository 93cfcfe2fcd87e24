/*
 * Holds one phonebook snapshot and converts, clones and merges it. The snapshot has contacts,
 * groups, contact-to-group match entries, sync accounts and speed-dial shortcuts, plus a device
 * profile XML stored as a Base64 string. The profile XML is read from a file, its dynamically
 * marked attributes are filled from an IDeviceProfile, and it can later be written back out to a
 * temporary file. Cloning can filter by two-phone mode and rebuilds the links between accounts,
 * groups and items in a fixed order. Merge resolves duplicates through a conflict callback, maps
 * account names, attaches groups, allocates record IDs and rebuilds the match list, which
 * UpdateMatchList and BuildGroupListOfAllItemsFromMatchList keep in step with the item/group
 * references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Marked serializable; Profile is excluded from XML serialization by XmlIgnore, while the
    /// public read/write list properties and ProfileContent take part. The read-only ItemsCount and
    /// IsEmpty do not.
    /// </summary>
    [Serializable]
    public class PhoneBookData : ICloneable, IPimsDataModel
    {
        /// <summary>
        /// Base64 text of the profile XML after dynamic values have been substituted. Empty means
        /// no profile; SetProfileContent resets it to empty when loading fails.
        /// </summary>
        private string _profileContent = string.Empty;
        public string ProfileContent
        {
            get { return _profileContent; }
            set { _profileContent = value; }
        }

        /// <summary>
        /// Two-phone mode of this snapshot. MergeItems stamps it onto every merged item, and
        /// GetFilteredClone either copies it or replaces it with the filter value.
        /// </summary>
        private string _curretTwophoneMode = string.Empty;
        PhonebookItems _phonebookItems;
        PhoneBookGroupItems _phoneBookGroupItems;
        GroupMatchItems _groupMatchItems;
        /// <summary>
        /// Only copied by GetFilteredClone; nothing else in this class reads it.
        /// </summary>
        bool _SaveFromPCToDevice = false;
        SyncAccountInfos _syncAccountInfos;
        ShortcutItems _shortcutItems;

        /// <summary>
        /// Contact list. The constructor creates it, and ItemsCount and IsEmpty read it without a
        /// null check, so assigning null here breaks them.
        /// </summary>
        public PhonebookItems dataList
        {
            set { _phonebookItems = value; } get { return _phonebookItems; }
        }
        public PhoneBookGroupItems groupList
        {
            set { _phoneBookGroupItems = value; } get { return _phoneBookGroupItems; }
        }
        public GroupMatchItems matchList
        {
            set { _groupMatchItems = value; } get { return _groupMatchItems; }
        }
        public bool SaveFromPcToDevice
        {
            set { _SaveFromPCToDevice = value; } get { return _SaveFromPCToDevice; }
        }
        public SyncAccountInfos syncAccountList
        {
            set { _syncAccountInfos = value; } get { return _syncAccountInfos; }
        }
        public ShortcutItems ShortcutList
        {
            set { _shortcutItems = value; } get { return _shortcutItems; }
        }

        /// <summary>
        /// Supplies TargetMarket to Merge and GuiTemplate when this object is a merge source.
        /// GetFilteredClone does not copy it, so every clone starts with Profile null.
        /// </summary>
        [XmlIgnore]
        public PhonebookProfile Profile
        {
            get;
            set;      
        }

        public string CurrentTwophoneMode 
        {
            set
            {
                _curretTwophoneMode = value;
            }
            get
            {
                return _curretTwophoneMode;
            }
        }

        /// <summary>
        /// Reads the whole file, substitutes dynamic values through ConvertMemStreamToBase64String
        /// and stores the Base64 result. A null path or missing file leaves the current content
        /// unchanged, while any exception during reading or parsing clears it.
        /// </summary>
        public void SetProfileContent(IDeviceProfile deviceProfile, string path)
        {
            FileStream file = null;
            if (path == null || File.Exists(path) == false)
            {
                return;
            }
            try
            {
                file = File.OpenRead(path);
                byte[] bufferArray = new byte[file.Length];
                file.Read(bufferArray, 0, (int)file.Length);
                MemoryStream memoryStream = new System.IO.MemoryStream(bufferArray);
                // Writes the backing field directly; the catch path below goes through the
                // property instead, with the same effect.
                this._profileContent = ConvertMemStreamToBase64String(memoryStream, deviceProfile);
                return;
            }
            catch (Exception e)
            {
                e.ToString();
                this.ProfileContent = string.Empty; return;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
        }

        /// <summary>
        /// Parses the XML with XmlResolver set to null, so external DTDs and entities are not
        /// fetched. Dynamic values are replaced only when a Links element exists anywhere in the
        /// document. The result is then saved back and Base64-encoded. Exceptions are not caught
        /// here; they reach SetProfileContent, which handles them.
        /// </summary>
        private static string ConvertMemStreamToBase64String(MemoryStream memoryStream, IDeviceProfile deviceProfile)
        {
            XmlTextReader nameTable = new XmlTextReader(memoryStream);
            nameTable.XmlResolver = null;
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.Load(nameTable);

            // The presence of Links is the only trigger. A document without it is re-saved and
            // encoded unchanged.
            XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("Links");
            if (xNodeList.Count > 0)
            {
                XmlNodeList xmllist = xmlDoc.GetElementsByTagName("Phonebook");
                // The prefix makes lookup paths such as "Phonebook/Name". Only the first Phonebook
                // element and the first PhonebookGroup element are processed.
                ReplaceAllDynamicRequestWithStaticValue(xmllist[0], deviceProfile, "Phonebook/");
                xmllist = xmlDoc.GetElementsByTagName("PhonebookGroup");
                if (xmllist != null && xmllist.Count > 0)
                {
                    ReplaceAllDynamicRequestWithStaticValue(xmllist[0], deviceProfile, "PhonebookGroup/");
                }
            }

            string bufferString = null;
            using (MemoryStream tempMemoryStream = new MemoryStream())
            {
                // The document is re-serialized rather than returning the input bytes, so
                // substituted values and removed Links nodes are part of the encoded text.
                xmlDoc.Save(tempMemoryStream);
                bufferString = System.Convert.ToBase64String(tempMemoryStream.ToArray());
                tempMemoryStream.Close();
            }

            return bufferString;
        }

        /// <summary>
        /// Counts contacts only; groups, matches and shortcuts are not included.
        /// </summary>
        public int ItemsCount
        {
            get { return dataList.Count; }
        }

        /// <summary>
        /// Performs the same read, substitute and encode steps as SetProfileContent plus
        /// ConvertMemStreamToBase64String, but touches no instance. It returns empty for a null
        /// path, a missing file or any logged exception.
        /// </summary>
        public static string GetProfileContentString(IDeviceProfile deviceProfile, string path)
        {
            string returnValue;
            FileStream file = null;
            if (path == null || File.Exists(path) == false)
            {
                return string.Empty;
            }
            try
            {
                file = File.OpenRead(path);
                byte[] bufferArray = new byte[file.Length];
                file.Read(bufferArray, 0, (int)file.Length);
                MemoryStream memoryStream = new System.IO.MemoryStream(bufferArray);

                XmlTextReader nameTable = new XmlTextReader(memoryStream);
                nameTable.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.Load(nameTable);

                XmlNodeList xNodeList = xmlDoc.GetElementsByTagName("Links");
                if (xNodeList.Count > 0)
                {
                    XmlNodeList xmllist = xmlDoc.GetElementsByTagName("Phonebook");
                    ReplaceAllDynamicRequestWithStaticValue(xmllist[0], deviceProfile, "Phonebook/");
                    xmllist = xmlDoc.GetElementsByTagName("PhonebookGroup");
                    if (xmllist != null && xmllist.Count > 0)
                    {
                        ReplaceAllDynamicRequestWithStaticValue(xmllist[0], deviceProfile, "PhonebookGroup/");
                    }
                }

                MemoryStream tempMemoryStream = new MemoryStream();
                xmlDoc.Save(tempMemoryStream);
                returnValue = System.Convert.ToBase64String(tempMemoryStream.ToArray());
                tempMemoryStream.Close();
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                returnValue = string.Empty;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 만일 이 폴더가 실제 필요할 시 이 function을 사용하여, Profile을 일시 적으로 Folder 류의 파일로 저장하여, Logic에서 사용할 수 있도록 한다.
        /// </summary>
        /// <returns></returns>
        public string SaveTempProfileFile()
        {
            // Does nothing and returns empty when no profile content is held.
            if (_profileContent != null && _profileContent.Length > 0)
            {
                // Working folder under the user's Templates special folder, extended by
                // PimsEnvironment._addedPath and a TempProfiles subfolder.
                string keyword = Environment.GetFolderPath(System.Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + "\\TempProfiles";

                if (Directory.Exists(keyword))
                {
                    try
                    {
                        // Deletes the whole folder on every call, so files from earlier calls
                        // disappear. If deletion fails, the error is logged and the old folder and
                        // its files remain.
                        Directory.Delete(keyword, true);
                    }
                    catch (Exception e)
                    {
                        Log("GetProfileContent / no authority about deletion folder " + e.ToString());


                    }
                }

                if (!Directory.Exists(keyword))
                {
                    Directory.CreateDirectory(keyword);
                }

                string str = keyword + "\\tempProfile";
                string tempProfileFile = string.Empty;


                int currentNumber = 0;
                // Picks the first free name among tempProfile0, tempProfile1 and so on. After a
                // successful delete this is always tempProfile0; if the delete failed and
                // tempProfile0 and tempProfile1 survived, tempProfile2 is used.
                while (true)
                {
                    tempProfileFile = str + currentNumber;

                    if (File.Exists(tempProfileFile))
                    {
                        currentNumber += 1;

                    }
                    else
                    {
                        break;
                    }
                }

                FileStream file = null;
                try
                {
                    byte[] byteBufferArray = System.Convert.FromBase64String(_profileContent);
                    // The chosen name did not exist a moment earlier, so OpenOrCreate creates a
                    // new file and the decoded bytes fill it from the start.
                    file = File.Open(tempProfileFile, FileMode.OpenOrCreate, FileAccess.Write);
                    file.Write(byteBufferArray, 0, byteBufferArray.Length);
                    // The finally block still closes the stream after this return.
                    return tempProfileFile;
                }


                catch (Exception e) { e.ToString(); keyword = string.Empty;}
                finally 
                {
                    if (file != null)
                    {
                        file.Close();
                    }
                }


                // Reached only after a caught decode or write exception; the chosen path is
                // returned regardless.
                return tempProfileFile;
            }


            return string.Empty;

        }

        /// <summary>
        /// Recursively walks the children of root, building slash-separated lookup paths. Enums
        /// children are skipped, and a Links child is remembered and removed only after the loop,
        /// because removing it inside the foreach would alter the live ChildNodes list. Children
        /// are processed depth-first before their own attributes. Attributes marked
        /// "DynamicRequest" or containing '@' get their count, value or maxlength replaced from
        /// deviceProfile.GetFieldInfo for that path.
        /// </summary>
        private static void ReplaceAllDynamicRequestWithStaticValue(XmlNode root, IDeviceProfile deviceProfile, string profilePath)
        {
            // A null device profile leaves the whole subtree untouched, including its Links node.
            if (null == deviceProfile) return;
            
            string selectedPath = string.Empty;
            XmlNodeList childNodeList = root.ChildNodes;
            XmlNode linksNode = null;

            foreach (XmlNode subNode in childNodeList)
            {                
                // Lower-casing with the invariant culture makes the match case-insensitive, so
                // Links, LINKS and links are all treated the same.
                switch (subNode.Name.ToLower(CultureInfo.InvariantCulture))
                {
                    case "enums":                    
                        continue;

                    case "links":
                        linksNode = subNode;
                        continue;
                }

                // Text and comment children also get a path, such as "Phonebook/#text", but they
                // have no attributes and no children, so nothing happens for them.
                selectedPath = profilePath + subNode.Name;

                if (subNode.HasChildNodes)
                {
                    // Recursion extends the path. For example, <First> inside <Name> inside
                    // Phonebook is looked up as "Phonebook/Name/First".
                    ReplaceAllDynamicRequestWithStaticValue(subNode, deviceProfile, selectedPath + "/");
                }

                if (subNode.Attributes != null && subNode.Attributes.Count > 0)
                {
                    for (int i = 0; i < subNode.Attributes.Count; i++)
                    {
                        XmlAttribute eachAttribute = subNode.Attributes[i];

                        if (null == eachAttribute) continue;

                        // A marked attribute with a name other than count, value or maxlength
                        // keeps its marker text.
                        if (eachAttribute.Value == "DynamicRequest" || eachAttribute.Value.Contains("@"))
                        {
                            DataFieldInfo subNodeInfo = deviceProfile.GetFieldInfo(selectedPath);

                            switch (eachAttribute.Name.ToLower(CultureInfo.InvariantCulture))
                            {
                                case "count":
                                    eachAttribute.Value = subNodeInfo.count.ToString();
                                    break;
                                // After the value is set, every attribute outside the kept set is
                                // removed from the node. Removing one shifts later attributes
                                // left, so j is stepped back to recheck the same index. When the
                                // removed attribute lay before i, i is also stepped back so the
                                // outer loop does not skip one. For example, with attributes [min,
                                // value, count] and i=1, removing min makes i 0, and the outer
                                // loop's i++ then reaches count at index 1.
                                case "value":                                    
                                    eachAttribute.Value = subNodeInfo.value;                                    

                                    //DynamicGet으로 인해 다른 attribute 값이 정해진 범위를 벗어나는 경우가 발생할 수 있기 때문에
                                    // Value와 연관된 Attribute 외에는 값을 정리해준다.
                                    for (int j = 0; j < subNode.Attributes.Count; j++)
                                    {
                                        eachAttribute = subNode.Attributes[j];

                                        switch (eachAttribute.Name.ToLower(CultureInfo.InvariantCulture))
                                        {
                                            case "count":
                                            case "value":
                                            case "maxlength":
                                            case "type":
                                            case "name":
                                            case "datalength":
                                            case "charset":
                                                continue;
                                        }

                                        subNode.Attributes.Remove(eachAttribute);
                                        if (j < i) i--;
                                        j--;
                                    }
                                    break;
                                case "maxlength":
                                    eachAttribute.Value = subNodeInfo.maxLength.ToString();                                    
                                    break;
                            }
                        }
                    }
                }
            }

            // Links is dropped only from nodes that were actually walked; the document-level check
            // relies on it having existed at the start.
            if (null != linksNode)
            {
                root.RemoveChild(linksNode);
            }
        }

		/// <summary>
		/// All five lists are created here. Clone, merge and the count properties rely on them
		/// being non-null.
		/// </summary>
		public PhoneBookData()
		{
			dataList = new PhonebookItems();
			groupList = new PhoneBookGroupItems();
			matchList = new GroupMatchItems();
            syncAccountList = new SyncAccountInfos();
            ShortcutList = new ShortcutItems();
		}

        /// <summary>
        /// An unfiltered copy that keeps the current two-phone mode.
        /// </summary>
        public Object Clone()
        {
            return GetFilteredClone(null);
        }


        /// <summary>
        /// A null or empty mode disables filtering. The steps run in a required order: accounts
        /// first, because group linking needs them; groups next; missing not-assigned groups after
        /// the groups, so only absent ones are created; then items, which need the local account;
        /// and match entries last, because they resolve group and item IDs inside the clone.
        /// </summary>
        public Object GetFilteredClone(string twoPhoneMode)
        {
            PhoneBookData clonedData = new PhoneBookData();
            bool doFilter = !String.IsNullOrEmpty(twoPhoneMode);

            this.syncAccountList.ForEach(delegate(SyncAccountInfo account)
            {
                clonedData.syncAccountList.Add(account.Clone() as SyncAccountInfo);
            });

            // Adds a placeholder account with id -1 when there is none, so the syncAccountList[0]
            // fallbacks in CloneGroups and CloneItems always have an element.
            if (clonedData.syncAccountList.Count == 0)
            {
                clonedData.syncAccountList.Add(new SyncAccountInfo(-1, String.Empty, String.Empty));
            }

            // Filtering uses the group's TwoPhoneMode with exact string comparison, so "business"
            // and "Business" are different modes.
            CloneGroups(clonedData, doFilter, twoPhoneMode);

            //groups 와 items의 consistency를 검사하지 않고 clone하기 때문에(The profile 에 상관없이)
            //모든 account별로 "not-assigned" group 존재를 보장하지 않음. 이 경우 현재의 profile로는 존재할 수 없는 item이
            //"not-assigned" group과 연관될 수 있음. 방지하기 위해 강제적으로 "not-assigned" group 만들어 줌.
            //protocol 체크 안하고 무조건 만들어 주도록 바꿈.
            CheckAndCreateNotAssignedGroup(clonedData);

            // Items are filtered by their own TwophoneMode, independently of whether their groups
            // survived the filter.
            CloneItems(clonedData, doFilter, twoPhoneMode);

            // Groups must already be in the clone here, because CloneMatchItems filters on their
            // presence.
            CloneMatchItems(clonedData, doFilter);

            if (this.ShortcutList != null)
            {
                CloneShortcuts(twoPhoneMode, clonedData, doFilter);
            }
            
            
            // ProfileContent and SaveFromPcToDevice are copied unchanged, even when filtering.
            clonedData.ProfileContent = this.ProfileContent;
            clonedData.SaveFromPcToDevice = this.SaveFromPcToDevice;
            // Only null keeps the source mode. An empty string disables filtering but still sets
            // the clone's mode to empty.
            if (twoPhoneMode == null)
            {
                clonedData.CurrentTwophoneMode = this.CurrentTwophoneMode;
            }
            else
            {
                clonedData.CurrentTwophoneMode = twoPhoneMode;
            }


            return clonedData;
        }

        /// <summary>
        /// A shortcut is kept when there is no filtering, when its slot has no item, or when its
        /// item's mode equals the filter mode; all others are dropped.
        /// </summary>
        private void CloneShortcuts(string twoPhoneMode, PhoneBookData clonedData, bool doFilter)
        {
            foreach (var shortcutItem in ShortcutList)
            {
                if ((doFilter == false) || (shortcutItem.Item == null) || (shortcutItem.Item.TwophoneMode == twoPhoneMode))
                {
                    clonedData.ShortcutList.Add(shortcutItem.Clone() as ShortcutItem);
                }
            }
        }

        /// <summary>
        /// When filtering, an entry is copied only if its GROUP_ID exists in the clone. A missing
        /// item is not checked here; it makes UpdateReferencesBetweenGroupsAndItems return without
        /// linking, but the entry itself is still copied.
        /// </summary>
        private void CloneMatchItems(PhoneBookData clonedData, bool doFilter)
        {
            foreach (GroupMacthItem matchItem in matchList)
            {
                if ((doFilter == false) || (clonedData.groupList.GetItem(matchItem.GROUP_ID) != null))
                {
                    clonedData.matchList.Add(matchItem.Clone() as GroupMacthItem);
                    UpdateReferencesBetweenGroupsAndItems(clonedData, matchItem);
                }
            }
        }

		/// <summary>
		/// Items with no account name are given the clone's local account, or its first account
		/// when there is no local one. Other items keep their names as they are.
		/// </summary>
		private void CloneItems(PhoneBookData clonedData, bool doFilter, string twoPhoneMode)
		{
            SyncAccountInfo localAccount = clonedData.syncAccountList.GetLocalAccount();
            // The first element is guaranteed by the placeholder added in GetFilteredClone.
            if (localAccount == null) localAccount = clonedData.syncAccountList[0];

            foreach (PhonebookItem item in this.dataList)
            {
                if ((doFilter == true) && (item.TwophoneMode != twoPhoneMode))
                {
                    continue;
                }
                PhonebookItem clonedItem = item.Clone(false) as PhonebookItem;
                //Profile ID via MTP 계약 변경으로, PC단에서 빈값을 넣어주도록 변경.
                if (string.IsNullOrEmpty(clonedItem.SyncAccountName) && localAccount != null)
                    clonedItem.SyncAccountName = localAccount.Name;
                clonedData.dataList.Add(clonedItem);
			}
		}

        /// <summary>
        /// 프로필에 맞추어 그룹을 각 공간에 적용될 수 있도록 Clone 작업을 발생시키는 Class
        /// 
        /// doFilter : 서로 프로필이 다를 시에 그 Profile에서 그룹을 추출해서 가져와야할 경우 발동하는 flag
        /// twoPhoneMode : doFilter 가 true 일 경우 People Hub를 detect하여, Group을 뽑아오기 위한 parameter (ex : bussiness 일 경우)
        /// 
        /// category가 없는 그룹들이 생길 수 있으므로(특히 pc 상에서 directly 구성한 profile의 경우)
        /// category 상관없이 이름으로 account 매칭해주는 구문 추가
        /// </summary>
        /// <param name="clonedData"></param>
        /// <param name="doFilter"></param>
        /// <param name="twoPhoneMode"></param>
        private void CloneGroups(PhoneBookData clonedData, bool doFilter, string twoPhoneMode)
        {
            // Each group is cloned into the target and registered on the account it names, falling
            // back to the first account when that name is not found. It is recorded as the
            // account's starred, not-assigned or default group where it qualifies, and added to
            // the account's own group list only when the account's profile keeps groups separated
            // by account.
            foreach (PhoneBookGroupItem item in this.groupList)
            {
                if ((doFilter == true) && (item.TwoPhoneMode != twoPhoneMode))
                {
                    continue;
                }
                PhoneBookGroupItem clonedItem = item.Clone(false) as PhoneBookGroupItem;

                clonedData.groupList.Add(clonedItem);

                // The first account is used when no account has this name.
                SyncAccountInfo account = clonedData.syncAccountList.Find(clonedItem.SyncAccountName);
                if (account == null)
                {

                    account = clonedData.syncAccountList[0];
                }
                // In a filtered business-mode clone, every group met before the account's
                // not-assigned group gets the business attributes, so the order of groupList
                // decides which groups are affected.
                if (doFilter && (twoPhoneMode == "business") && (account.NotAssignedGroup == null))
                {
                    clonedItem.SetBizGroupAttribute();
                }
                // These assignments overwrite earlier ones, so when several groups of one account
                // qualify, the last one in list order wins.
                if (account.IsGoogleAccount && clonedItem.IsStarredInAndroid)
                {
                    account.StarredInAndroid = clonedItem;
                }
                if (clonedItem.IsNotAssigned)
                {
                    account.NotAssignedGroup = clonedItem;
                }
                if (clonedItem.IsDefault)
                {
                    account.DefaultGroup = clonedItem;
                }
                if (account.Profile != null && account.Profile.IsAccountGroupSeperated == true)
                {
                    account.Groups.Add(clonedItem);
                }
            }
        }

        /// <summary>
        /// For each account without a not-assigned group, creates one and inserts it at index 0 of
        /// both the clone's group list and the account's group list. The account is not checked for
        /// group separation here, unlike in CloneGroups. The argument passed is true when the
        /// account has no default group. Afterwards, an account that still has no default group
        /// uses its not-assigned group as the default.
        /// </summary>
        private static void CheckAndCreateNotAssignedGroup(PhoneBookData clonedData)
        {
            foreach (SyncAccountInfo account in clonedData.syncAccountList)
            {
                if (account.NotAssignedGroup == null)
                {
                    PhoneBookGroupItem notAssignedGroup = PhoneBookGroupItem.CreateNotAssignedGroup(account.DefaultGroup == null);
                    notAssignedGroup.SyncAccountName = account.Name;
                    clonedData.groupList.Insert(0, notAssignedGroup);
                    account.Groups.Insert(0, notAssignedGroup);
                    account.NotAssignedGroup = notAssignedGroup;
                }
                if (account.DefaultGroup == null)
                {
                    account.DefaultGroup = account.NotAssignedGroup;
                }
            }
        }

        /// <summary>
        /// Rebuilds item/group references from matchList. When needInitializing is true, both sides
        /// are cleared first so only the match entries remain; when it is false, links are added on
        /// top of the existing ones. It always returns true.
        /// </summary>
        public bool BuildGroupListOfAllItemsFromMatchList(bool needInitializing)
        {
            if (needInitializing == true)
            {
                this.dataList.ForEach(delegate(PhonebookItem item)
                {
                    item.Groups.Clear();
                });
                this.groupList.ForEach(delegate(PhoneBookGroupItem group)
                {
                    group.Items.Clear();
                });
            }
            this.matchList.ForEach(delegate(GroupMacthItem item)
            {
                UpdateReferencesBetweenGroupsAndItems(this, item);
            });
            return true;
        }

        // 07.12.09 [Added] update the reference between 'item' and 'group'.
        private static void UpdateReferencesBetweenGroupsAndItems(PhoneBookData data, GroupMacthItem matchItem)
        {
            // No list of ungrouped items is tracked on this path.
            UpdateReferencesBetweenGroupsAndItems(data, matchItem, null);
        }

        /// <summary>
        /// Looks up the item by PB_ID and the group by GROUP_ID in data and skips silently if
        /// either is missing. It renames a group called "Co-workers" to "Coworkers" in place before
        /// linking through the group's AddItem. When a list of ungrouped items is supplied, the
        /// linked item is removed from it.
        /// </summary>
        private static void UpdateReferencesBetweenGroupsAndItems(PhoneBookData data, GroupMacthItem matchItem,
            List<PhonebookItem> nonGroupedItems)
        {          
            PhonebookItem eachItem = data.dataList.GetItem(matchItem.PB_ID);
            PhoneBookGroupItem defaultGroup = data.groupList.GetItem(matchItem.GROUP_ID);
            
            if (eachItem == null || defaultGroup == null)
                return;

            if (defaultGroup.GroupName == "Co-workers")
                defaultGroup.GroupName = "Coworkers";

            defaultGroup.AddItem(eachItem);

            if (nonGroupedItems != null)
            {
                nonGroupedItems.Remove(eachItem);
            }
        }
        
        /// <summary>
        /// Replaces matchList with a new object built from every item's Groups, one entry per group
        /// reference, holding the item and group record IDs. A not-assigned group is recorded only
        /// when its TwoPhoneMode is non-empty and equals TwoPhoneMode_Business; any other group is
        /// always recorded. Code holding the old list object does not see the new one. It always
        /// returns true.
        /// </summary>
        public bool UpdateMatchList()
        {
            // initialize matchinfo of db(data) 
            matchList = new GroupMatchItems();
          

            foreach (PhonebookItem item in this.dataList)
            {
                foreach (PhoneBookGroupItem group in item.Groups)
                {
                    if ((!group.IsNotAssigned) ||
                        ((!String.IsNullOrEmpty(group.TwoPhoneMode)) &&
                         (String.IsNullOrEmpty(group.TwoPhoneMode) ||
                          group.TwoPhoneMode == PhoneBookGroupItem.TwoPhoneMode_Business)))

                    {
                        GroupMacthItem matchEntry = new GroupMacthItem();
                        matchEntry.PB_ID = item.RecordID;
                        matchEntry.GROUP_ID = group.RecordID;
                        // update matchinfo of db
                        this.matchList.Add(matchEntry);
                    }
                }
            }
            return true;
        }

		/// <summary>
		/// Merge with another data.
		/// </summary>
		/// <param name="src">Source data to merge retrived from device or pc. The type is exactly same to "TBackupItem" type</param>
		/// <param name="phonebookProfile">device profile information</param>
		/// <param name="processType">Process type</param>
		/// <param name="conflictHandler">call back method for handling conflict</param>
        /// <param name="areThereDatasToMerge">Return value. Are there any data to merge.</param>
		/// <returns>the data what we merged</returns>
		public U Merge<U>(U src, PhonebookProfile phonebookProfile, ProcessType processType, bool mergeAllGroup, bool useClone, OnConflictWorked conflictHandler, Dictionary<String, SyncAccountInfo> syncInfoMatchList, ref bool areThereDatasToMerge, ref int importingItemCount) where U : PhoneBookData
		{
			// Null src, profile, callback or account dictionary is logged and returns null. Null
			// is also returned when the user cancels a conflict or nothing qualifies for merging.
			if (src == null)
			{
				Log("src is null");
				return null;
			}

			if (phonebookProfile == null)
			{
				Log("profile is null");
				return null;
			}

			if (conflictHandler == null)
			{
				Log("delegate handler is null");
				return null;
			}

			if (syncInfoMatchList == null)
			{
				Log("syncinfo Dic is null");
				return null;
			}

			PhoneBookData dst = null;
			// The match list is synchronized from the current references first, so the clone's
			// CloneMatchItems rebuilds today's links. After that, this object stays untouched and
			// only the clone changes. Without cloning, this object is modified in place.
			if (useClone == true)
			{
				this.UpdateMatchList();              
				dst = this.Clone() as PhoneBookData;
			}
			else
			{
				dst = this;
			}

            List<PhonebookItem> updateItems = null;

            // 1. update 'data' (db) with 'src' (from synchronized device or saved file)
			updateItems = MergeItems(src, phonebookProfile, ref processType, conflictHandler, syncInfoMatchList, ref areThereDatasToMerge, ref importingItemCount, dst);
			// MergeItems returns null both on cancel and when no item qualifies; only the latter
			// also sets areThereDatasToMerge to false.
			if (updateItems == null || updateItems.Count == 0)
			{
				return null;
			}

            String strTargetMarket = String.Empty;
            // The target market comes from this object's Profile, not dst's, because a clone has
            // no Profile.
            if(Profile != null)
            {
                strTargetMarket = Profile.TargetMarket;
            }

            foreach (PhonebookItem eachItem in updateItems)
            {
                // Speed-dial slots are claimed before the item is added. Slots that are out of
                // range or already taken clear the number's shortcut to -1.
                if (phonebookProfile.IsSpeedDialSupport)
                    UpdateShortcutList(phonebookProfile, dst, eachItem);

                eachItem.BirthdayString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(eachItem.Birthday, eachItem.BirthdayType, strTargetMarket);

                foreach (EventDay eachAniverseries in eachItem.Anniversarys)
                    eachAniverseries.DateTimeString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(eachAniverseries.Date, eachAniverseries.DateType, strTargetMarket);

                foreach (EventDay eachEventday in eachItem.EventList)
                    eachEventday.DateTimeString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(eachEventday.Date, eachEventday.DateType, strTargetMarket);

                // The counter is prepared by FindHighestRecordID at the start of MergeItems,
                // before any allocation here, so merged items get IDs above the existing ones.
                eachItem.RecordID = dst.dataList.AllocateNewRecordID();

                dst.dataList.Add(eachItem);
            }

            // Rebuilt after the new items are added, so the group references set by
            // UpdateGroupInfo become match entries as well.
            dst.UpdateMatchList();

			// 2. update matchinfo, (empty) groupinfo and syncAccountinfo of 'date' (db) with 'src' (exported file)
			// 그룹 정보를 읽어야 함.
			if (mergeAllGroup == true && phonebookProfile.IsGroupSupported)
			{
				// Copies source groups that have no matching target group, including groups with
				// no items. It runs only when mergeAllGroup is set and the profile supports
				// groups.
				MergeEmptyGroups(src, dst, phonebookProfile, syncInfoMatchList);                
			}

			return dst as U;
		}

		/// <summary>
		/// Update the data with given 'src'.
		/// </summary>
		/// <param name="src">Source data will be used to update tartget data</param>
		/// <param name="dst">Target data will be updated with source data</param>
		/// <param name="phoneBookProfile">device profile information</param>
		private void MergeEmptyGroups(PhoneBookData src, PhoneBookData dst, PhonebookProfile phoneBookProfile, Dictionary<string, SyncAccountInfo> syncInfoMatchList)
		{

            // hashKey is the device account name mapped from the source group's account name, or
            // empty when the name is not in the dictionary.
            bool mobileSyncInfoExist = syncInfoMatchList != null ? true : false;
			string hashKey = string.Empty;

            foreach (PhoneBookGroupItem group in src.groupList)
            {
                // Not-assigned groups are never copied; each target account keeps its own.
                if (group.IsNotAssigned)
                    continue;

                if (mobileSyncInfoExist == true)
                    hashKey = syncInfoMatchList.ContainsKey(group.SyncAccountName) == true ? syncInfoMatchList[group.SyncAccountName].Name : string.Empty;
                
                // Groups of accounts that SyncAccountInfo marks as skipped are left out entirely.
                if (SyncAccountInfo.IsMergeSkipSyncAccountInfo(hashKey))
                    continue;

                // For a multi-account profile that does not keep groups per account, groups are
                // matched by name alone; otherwise they are matched by name within the mapped
                // account.
                bool doAccountAttatch = phoneBookProfile.IsMultipleAccountSupport && phoneBookProfile.IsAccountGroupSeperated == false;

                PhoneBookGroupItem dsDestGroup = null;
                if (doAccountAttatch)
                    dsDestGroup = dst.groupList.GetItemByName(group.ValidName, true);
                else
                    dsDestGroup = dst.groupList.GetItemByName(group.ValidName, hashKey);

                //기기의 SyncAccount가 매칭이 안되는 경우 기본값으로 그룹 생성
                if (dsDestGroup == null)
                {
                    if (mobileSyncInfoExist == false)
                    {
                        AddClonedGroupToTargetData(dst, group, dst.syncAccountList.GetLocalAccountName(), true);
                    }
                    else
                    {

                        
                        string mappedPhonebookKey;
                        if (syncInfoMatchList.ContainsKey(group.SyncAccountName))
                        {
                            mappedPhonebookKey = syncInfoMatchList[group.SyncAccountName].Name;
                        }
                        else
                        {
                            // syncinfo에는 없는경우 디폴트값으로 재할당해줌
                            Log(String.Format("SyncAccountList에 없는 계정정보가 포함됨 -> 그룹이름 : {0}, 계정이름  {1}", group.ValidName, group.SyncAccountName));
                            // Falls back to the source's first account name, not the target's.
                            mappedPhonebookKey = src.syncAccountList[0].Name;
                        }
                        bool doCopy = false;
                        // A copy is allowed when the profile supports multiple accounts with
                        // editable groups, or when the mapped account is local.
                        doCopy = (phoneBookProfile.IsMultipleAccountSupport && phoneBookProfile.IsGroupEditable) || SyncAccountInfo.IsLocalName(mappedPhonebookKey);

                        if (doCopy || doAccountAttatch)
                        {
                            // In the attach case, AddClonedGroupToTargetData takes the account
                            // name from the target's first account instead of mappedPhonebookKey.
                            AddClonedGroupToTargetData(dst, group, mappedPhonebookKey, (doAccountAttatch == false));
                        }
                    }
                }
            }



		}

        /// <summary>
        /// Clones the group, turns it into a normal group, gives it a fresh record ID from dst and
        /// either sets the supplied account name or uses dst's first account name (empty if dst has
        /// no accounts). It then appends the group to dst's group list and returns it, so callers
        /// can link items to it.
        /// </summary>
        private static PhoneBookGroupItem AddClonedGroupToTargetData(PhoneBookData dst, PhoneBookGroupItem group, string syncAccountName, bool updateAccountName)
        {
            PhoneBookGroupItem clonedGroup = group.Clone(false) as PhoneBookGroupItem;
            clonedGroup.SetBeNormalGroup();
            clonedGroup.RecordID = dst.groupList.AllocateNewRecordID();

            if (updateAccountName)
            {
                clonedGroup.SyncAccountName = syncAccountName;
            }
            else
            {
                //Profile이 Multiple Account 및 Keep Groups with Account 이며, Group editable = false 인 경우로, dst에 account가 하나도 없으면
                //즉, dest에 sync account가 없으면 src 그룹정보에서 account 이름 받아옴. sync account가 있으면 하나를 random하게 뽑아서 매칭해줌
                //SceneInfo 참고
                if (dst.syncAccountList.Count > 0)
                {
                    clonedGroup.SyncAccountName = dst.syncAccountList[0].Name;
                }
                else
                {
                    clonedGroup.SyncAccountName = "";
                }
            }
            
            dst.groupList.Add(clonedGroup);

            return clonedGroup;

        }

         /// <summary>
         /// 프로필의  speedDial max까지의 바탕으로 ShortCutList를 갱신하도록 정의된 Function (DevicePC 단의 Data가 MergeUpdate시 최신화 되어야 하므로 이 Function이 쓰였다.)
         /// </summary>
         /// <param name="phonebookProfile"></param>
         /// <param name="dst"></param>
         /// <param name="item"></param>
        private static void UpdateShortcutList(PhonebookProfile phonebookProfile, PhoneBookData dst, PhonebookItem item)
        {
            // Position of the number within TelNum, counted over all numbers including those
            // without a shortcut; it is stored with the shortcut slot.
            int telPositivePos = 0;
            foreach (TelNumbers telNumber in item.TelNum)
            {
                if (telNumber.TelShortCut != -1)
                {
                    // Slot index is the shortcut number minus the profile's minimum. For example,
                    // with a minimum of 2, shortcut 5 maps to slot 3, which is used only if it is
                    // below ShortcutList.Count and still has no item.
                    int subIndex = telNumber.TelShortCut - phonebookProfile.SpeedDialMinCnt;

                    if ((subIndex >= 0) && (subIndex < dst.ShortcutList.Count) && (dst.ShortcutList[subIndex].Item == null))
                    {
                        // For the "WM" GUI template, a shortcut equal to the profile's
                        // SpeedDialInvalidValue is cleared instead of assigned, even when its slot
                        // is free.
                        if (phonebookProfile.GuiTemplate == "WM" &&
                            telNumber.TelShortCut.ToString() == phonebookProfile.SpeedDialInvalidValue)
                        {
                            telNumber.TelShortCut = -1;
                        }
                        else
                        {
                            dst.ShortcutList[subIndex].Initialize(item, telPositivePos);
                        }                        
                    }
                    else
                    {
                        // invalid speed dialing info
                        telNumber.TelShortCut = -1;
                    }
                }

                telPositivePos++;
            }
        }

        /// <summary>
        /// 무비판 주요 그룹 merge 로직 코드를 정리한 간소화한 function
        /// 주요 그룹 remerge 로직 코드를 정리한 간소화한 function
        /// </summary>
        /// <param name="src"></param>
        /// <param name="phonebookProfile"></param>
        /// <param name="processType"></param>
        /// <param name="conflictHandler"></param>
        /// <param name="syncInfoMatchList"></param>
        /// <param name="areThereDatasToMerge"></param>
        /// <param name="itemCount"></param>
        /// <param name="dst"></param>
        /// <returns></returns>
        private List<PhonebookItem> MergeItems(PhoneBookData src, PhonebookProfile phonebookProfile,
           ref ProcessType processType, OnConflictWorked conflictHandler,
            Dictionary<string, SyncAccountInfo> syncInfoMatchList, ref bool areThereDatasToMerge,  ref int itemCount,
            PhoneBookData dst)
        {
            // Prepares dst.dataList so that Merge's later AllocateNewRecordID calls start above
            // the current highest ID.
            dst.dataList.FindHighestRecordID();
            // Shared across all source items. Once the callback sets it, later conflicts reuse the
            // chosen processType without asking again.
            bool appliedAllWorked = false;
            // Clears cached valid telephone types on the shared profile object before conversion
            // starts.
            phonebookProfile._validTelTypes = null;

            List<PhonebookItem> updateItems = new List<PhonebookItem>();

            foreach (PhonebookItem srcItem in src.dataList)
            {
                // 기기에 중복된 데이타가 있는지 검사
                List<PhonebookItem> duplicatedItems = GetDuplicatedItems(syncInfoMatchList, dst, srcItem);

                // 이미 존재하는 데이터이면 사용자로부터 action을 받아서 기기에 저장된 데이타를 덮어쓸 수 있도록 함
                if (duplicatedItems.Count > 0)
                {
                    // A false result means the user cancelled, and the whole merge stops with null
                    // before itemCount or areThereDatasToMerge are set.
                    if (HandleConflict(duplicatedItems, srcItem, ref processType, conflictHandler, syncInfoMatchList, dst, phonebookProfile.IsSpeedDialSupport, phonebookProfile.SpeedDialMinCnt, ref appliedAllWorked) == false)
                    {

                        return null;
                    }
                    // Any other choice, including OverWrite after the duplicates were removed,
                    // falls through and adds the source item as new.
                    if (processType == ProcessType.DoNothing)
                    {
                        continue;
                    }
                }

                // The source item is cloned, so the source snapshot is never modified; the clone
                // is flagged as changed.
                PhonebookItem newItem = (PhonebookItem)srcItem.Clone(false);
                newItem.bItemChanged = true;

                //계정 매칭 시 중요!!
                //mobile에서 받아온 데이터의 sync 계정이름을 sync_info 에 저장된 계정이름으로 변경해준다.
                //이 이유는 PC에서 merge시 sync_info의 계정과 그룹의 계정이 동일한지 체크하기 때문에 발생

                SyncAccountInfo account = UpdateSyncAccountName(newItem, syncInfoMatchList);

                // Items whose resolved account SyncAccountInfo marks as skipped are not merged.
                if (SyncAccountInfo.IsMergeSkipSyncAccountInfo(account))//local account
                    continue;

                //account 기반 프로필이 다른 경우에도 따라갑니다. (SceneInfo 참고)
                PhonebookProfile accountProfile = (account != null && account.Profile != null) ? account.Profile : phonebookProfile;

                // 그룹이 있으면 그룹 정보 갱신
                if (accountProfile.IsGroupSupported)
                {
                    // Group links are rebuilt against dst's group objects, and missing groups may
                    // be created in dst.
                    UpdateGroupInfo(newItem, dst, srcItem, account, accountProfile);
                }

                //PC 프로파일 타입의 필드가 일부 유실된 경우, 기기의 타임으로 변환시켜주는 작업
                accountProfile.ConvertValidTargetItem(newItem, src.Profile != null ? src.Profile.GuiTemplate : string.Empty, true);

                // New items take the target's two-phone mode, not the source's.
                newItem.TwophoneMode = dst.CurrentTwophoneMode;
                updateItems.Add(newItem);
            }

            // updateItems는 새로운 데이터 중 target에 적합한 데이터만 남기고 잘라낸 데이터.
            itemCount = updateItems.Count;
            if (itemCount == 0)
            {
                areThereDatasToMerge = false;
                return null;
            }

            return updateItems;
        }



        /// <summary>
        /// 기기의 PhoneBookData에서 PHoneBookItem의 동일 key값이 일치하는 데이터를 복수 선정하여 리턴할 수 있도록 만든 Function (내부 Data Optimization)
        /// 
        /// FindDuplicatedItems 함수에서 이름별로 찾아오고, account별로 duplicated요소 filtering 함
        /// </summary>
        /// <param name="syncInfoMatchList"></param>
        /// <param name="dst"></param>
        /// <param name="srcItem"></param>
        private static List<PhonebookItem> GetDuplicatedItems(Dictionary<string, SyncAccountInfo> syncInfoMatchList, PhoneBookData dst, PhonebookItem srcItem)
        {
            // When the source account is in the dictionary, duplicates are searched under the
            // mapped device account name; otherwise the search ignores accounts.
            List<PhonebookItem> dublicatedItems = null;

            if (syncInfoMatchList != null && syncInfoMatchList.ContainsKey(srcItem.SyncAccountName))
            {
                dublicatedItems = dst.dataList.FindDuplicatedItems(srcItem, syncInfoMatchList[srcItem.SyncAccountName].Name);
            }
            else
            {

                dublicatedItems = dst.dataList.FindDuplicatedItems(srcItem);
            }
            return dublicatedItems;
        }


        /// <summary>
        /// Asks the callback only while appliedAllWorked is false. The callback sees the source
        /// item and the first duplicate, with a title from the mapped account's ToString or empty,
        /// and may change processType and appliedAllWorked by reference. Cancel returns false.
        /// OverWrite frees every duplicate's speed-dial slots, using the same index formula as
        /// UpdateShortcutList, and removes the duplicates from dst.
        /// </summary>
        private static bool HandleConflict(List<PhonebookItem> duplicatedItems, PhonebookItem srcItem, ref ProcessType processType, OnConflictWorked conflictHandler,
                                Dictionary<string, SyncAccountInfo> syncInfoMatchList, PhoneBookData dst, bool supportSppedDial, int shortcutMinValue, ref bool appliedAllWorked)
        {
            if (appliedAllWorked == false)
            {

                    if (syncInfoMatchList != null && syncInfoMatchList.ContainsKey(srcItem.SyncAccountName))
                    {
                        conflictHandler(srcItem, duplicatedItems[0], syncInfoMatchList[srcItem.SyncAccountName].ToString(), ref processType, ref appliedAllWorked);
                    }
                    else
                    {
                        conflictHandler(srcItem, duplicatedItems[0], "", ref processType, ref appliedAllWorked);
                    }
                    if (processType == ProcessType.Cancel)
                    {
                        return false;
                    }
                
            }

            // Under an applied-to-all decision this uses the remembered processType; Cancel never
            // persists, because it ends the merge at once.
            if (processType == ProcessType.OverWrite)
            {
                foreach (PhonebookItem dupItem in duplicatedItems)
                {
                    if (supportSppedDial == true)
                    {
                        foreach (TelNumbers telNumber in dupItem.TelNum)
                        {
                            int shortcutListIndex = telNumber.TelShortCut - shortcutMinValue;
                            if (shortcutListIndex >= 0 && telNumber.TelShortCut != -1 && shortcutListIndex < dst.ShortcutList.Count && dst.ShortcutList[shortcutListIndex].Item != null)
                            {
                                dst.ShortcutList[shortcutListIndex].Initialize(null, -1);
                            }
                        }
                    }
                    dst.dataList.Remove(dupItem);
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the cloned item's group list with dst's own group objects. A non-local account
        /// whose profile requires a default group first gets that account's default group. Then
        /// each non-not-assigned source group is matched by name and linked without duplicates, or
        /// cloned into dst when copying or attaching is allowed.
        /// </summary>
        private static void UpdateGroupInfo(PhonebookItem newItem, PhoneBookData dst, PhonebookItem srcItem, SyncAccountInfo account, PhonebookProfile profile)
        {
            // update groups of 'item'
            newItem.Groups.Clear();

            if (profile.MustHaveDefaultGroup && !SyncAccountInfo.IsLocalName(newItem.SyncAccountName))
            {
                //기기에서 default 그룹은 merge below를 설정하지 않아도 전송하고, PC 에서는 이를 무조건 저장해야 한다. (로컬은 default 그룹의 대체제는 notassigned이며 이는 merge below가 NG)
                PhoneBookGroupItem defaultGroup = dst.groupList.Find(group => group.SyncAccountName == newItem.SyncAccountName && !group.IsNotAssigned && group.IsDefault);
                if (defaultGroup != null)
                    newItem.Groups.Add(defaultGroup);
            }

            // Same attach rule as in MergeEmptyGroups: a multi-account profile that does not keep
            // groups per account matches groups by name across all accounts.
            bool doAccountAttatch = profile.IsMultipleAccountSupport && profile.IsAccountGroupSeperated == false;

            // group정보를 target data(dst)에 update.
            foreach (PhoneBookGroupItem group in srcItem.Groups)
            {
                if (group.IsNotAssigned)
                    continue;

                PhoneBookGroupItem dsDestGroup = null;

                //MultipleAccount & KeepGroupWithAccount인 경우 account별 group 구조를 유지하지 않기 때문에,
                //account와 상관 없이 groupName만으로 매칭해준다(SceneInfo 참고)
                if (doAccountAttatch)
                    dsDestGroup = dst.groupList.GetItemByName(group.ValidName, false);
                else
                    dsDestGroup = dst.groupList.GetItemByName(group.ValidName, newItem.SyncAccountName, false);

                if (dsDestGroup != null)
                {
                    if (newItem.Groups.Contains(dsDestGroup) == false)
                        newItem.Groups.Add(dsDestGroup);

                    continue;
                }
                
                //제조사 프로필과 MDM 프로필 and dst에 없는 group -> 새롭게 생성해주어야 함
                bool doCopy = false;

                // Local items, meaning a local account, or no account with a local name, always
                // get missing groups created. Other items get them only when the profile supports
                // multiple accounts and editable groups.
                if (false == (account != null && account.IsLocal || (account == null && SyncAccountInfo.IsLocalName(newItem.SyncAccountName))))
                    doCopy = (profile.IsMultipleAccountSupport && profile.IsGroupEditable);
                else
                    doCopy = true;
               
                if (doCopy || doAccountAttatch)
                {
                    PhoneBookGroupItem newGroup = AddClonedGroupToTargetData(dst, group, newItem.SyncAccountName, (doAccountAttatch == false));

                    newItem.Groups.Add(newGroup);

                    // Keeps the account's own group list in step when its profile keeps groups
                    // separated by account.
                    if (profile.IsAccountGroupSeperated)
                        account.Groups.Add(newGroup);
                    
                }
            }
        }


        /// <summary>
        /// Rewrites the item's account name to the target's naming and returns the matching
        /// account. With no dictionary, it uses the local account. With a known name, it uses the
        /// mapped device account. With an empty name, it uses the phone-contact entry if present,
        /// and otherwise returns null with the name left empty. With an unknown name, it logs and
        /// falls back to local. A null result makes MergeItems use the merge profile.
        /// </summary>
        private SyncAccountInfo UpdateSyncAccountName(PhonebookItem newItem, Dictionary<string, SyncAccountInfo> syncInfoMatchList)
        {
            SyncAccountInfo result = null;

            if (syncInfoMatchList == null)
            {
                //PC에서 업데이트 할 경우는 read excel로부터 바로 data를 가져오므로 첫번째 계정정보만 있다.
                result = this.syncAccountList.GetLocalAccount();
                newItem.SyncAccountName = this.syncAccountList.GetLocalAccountName();
            }
            else if (syncInfoMatchList.ContainsKey(newItem.SyncAccountName))
            {
                //동일한 계정이라도 기기 명칭이 다를 수 있기 때문에 기기명칭을 기준으로 계정을 가져옴
                result = syncInfoMatchList[newItem.SyncAccountName];
                //item의 계정이름도 기기 명칭으로 다시 변경해 줌
                newItem.SyncAccountName = result.Name;
            }
            else if (String.IsNullOrEmpty(newItem.SyncAccountName))
            {
                //json format 1.3부터 위치정보 없는 경우 single account 대응(SceneInfo참고)
                if (syncInfoMatchList.ContainsKey(SyncAccountInfo.PHONE_CONTACT_STRING))
                {
                    newItem.SyncAccountName = syncInfoMatchList[SyncAccountInfo.PHONE_CONTACT_STRING].Name;
                    result = syncInfoMatchList[SyncAccountInfo.PHONE_CONTACT_STRING];
                }
            }
            else
            {
                //개발자 인지를 위해, sync key가 매칭 테이블에 없는 경우, account key 값을 default(local)로 변경함
                Log("SyncAccountList에 포함되지 않았던 SyncAccountName을 가지는 PhonebookItem인 경우 발생");
                newItem.SyncAccountName = this.syncAccountList.GetLocalAccountName();
                result = this.syncAccountList.GetLocalAccount();
            }
            return result;
        }


        /// <summary>
        /// Check if this phonebook data is empty.
        /// </summary>
        public bool IsEmpty
        {
            // Counts as empty when there are no items and every group is a not-assigned group, so
            // a snapshot holding only automatically created groups is empty.
            get
            {
                if (dataList.Count > 0)
                    return false;

                foreach (PhoneBookGroupItem group in groupList)
                {
                    if (group.IsNotAssigned == false)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Every message from this class is logged at ERROR level, including ordinary informational
        /// ones.
        /// </summary>
        private static void Log(string msg)
        {
            OBRARENLogger.Log(msg, Kies.Interface.Util.LOG_LEVEL.ERROR);
        }

        /// <summary>
        /// 컨텍스트에 맞는 올바른 UI를 Main에서 받아오기위한 Delegate
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        /// <param name="popUpTitle"></param>
        /// <param name="processType"></param>
        /// <param name="appliedAllWorked"></param>
        public delegate void OnConflictWorked(PhonebookItem src, PhonebookItem dst, string popUpTitle, ref ProcessType processType, ref bool appliedAllWorked);
    }
}
