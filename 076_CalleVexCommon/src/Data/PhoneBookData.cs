/*
 * Holds one phonebook data set: records, groups, record-to-group links and sync accounts, plus
 * profile XML kept as a Base64 string. The constructor creates all four collections empty, which
 * IsEmpty and Clone rely on. BuildGroupListOfAllItemsFromMatchList must run after dataList,
 * groupList and matchList are filled, because it rebuilds each record's Groups from the links.
 * SetProfileContent and GetProfileContentString read a profile XML file, replace dynamic-request
 * attributes with values from an IDeviceProfile, drop Links children and encode the result.
 * SaveTempProfileFile writes the stored content back out to a temporary file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Xml;

using System.IO;
using System.Windows;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;




namespace CalleVex.Common.Data
{
    [Serializable()]
    public class PhoneBookData : ICloneable, CalleVex.Common.Interfaces.DeviceDataService.IPimsDataModel
    {
        /// <summary>
        /// Base64 text of the processed profile XML. When it is empty, SaveTempProfileFile writes
        /// no file and returns an empty path.
        /// </summary>
        private string _profileContent = string.Empty;

        /// <summary>
        /// Starting with empty, non-null collections lets IsEmpty read Count at once on a new
        /// instance.
        /// </summary>
        public PhoneBookData()
        {
            dataList = new PhonebookItems();
            groupList = new PhoneBookGroupItems();
            matchList = new GroupMatchItems();
            syncAccountList = new SyncAccountInfos();
        }

        #region Public parameters

        /// <summary>
        /// Gets and sets the PhoneBook items.
        /// </summary>
        public PhonebookItems dataList { get; set; }

        /// <summary>
        /// Gets and sets whether the group supported or not.
        /// </summary>
        public bool SupportGroup { get; set; }

        /// <summary>
        /// Gets and sets group items.
        /// </summary>
        public PhoneBookGroupItems groupList { get; set; }

        /// <summary>
        /// Gets and sets group match items.
        /// </summary>
        public GroupMatchItems matchList { get; set; }

        /// <summary>
        /// Gets and sets if data will save to Device.
        /// </summary>
        public bool SaveFromPcToDevice { get; set; }

        /// <summary>
        /// Get and sets account infomation.
        /// </summary>
        public SyncAccountInfos syncAccountList { get; set; }

        /// <summary>
        /// Gets whether there is no phonebook item and no group except the default group.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Example: no records and a single group whose Attribute contains "DEFAULT" gives
                // true. No records but one ordinary group gives false.
                return dataList.Count == 0 &&
                       (groupList.Count == 0 || (groupList.Count == 1 && groupList[0].IsDefault));
            }
        }

        #endregion // public Parameters

        #region interface ICloneable

        /// <summary>
        /// Builds a deep copy in which each record, group, link and account is copied through its
        /// own Clone, so the copy's lists can be edited independently. The new collections start
        /// with LastAllocatedID at 0, because only the items are copied.
        /// </summary>
        public object Clone()
        {
            PhoneBookData phbData = new PhoneBookData();

            // Phonebook list
            PhonebookItems phbList = new PhonebookItems();
            if (this.dataList != null && this.dataList.Count > 0)
            {
                foreach (PhonebookItem pItem in this.dataList)
                {
                    phbList.Add(pItem.Clone() as PhonebookItem);
                }
            }
            phbData.dataList = phbList;

            //Group List
            PhoneBookGroupItems grpList = new PhoneBookGroupItems();
            if (this.groupList != null && this.groupList.Count > 0)
            {
                foreach (PhoneBookGroupItem gItem in this.groupList)
                {
                    grpList.Add(gItem.Clone() as PhoneBookGroupItem);
                }
            }
            phbData.groupList = grpList;

            //Matched List
            GroupMatchItems matchList = new GroupMatchItems();
            if (this.matchList != null && this.matchList.Count > 0)
            {
                foreach (GroupMacthItem gItem in this.matchList)
                {
                    matchList.Add(gItem.Clone() as GroupMacthItem);
                }
            }

            if (this.syncAccountList != null && this.syncAccountList.Count > 0)
            {
                foreach (SyncAccountInfo accItem in this.syncAccountList)
                {
                    // Accounts go into the list that the constructor created on phbData, whereas
                    // the other three lists are replaced as whole collections.
                    phbData.syncAccountList.Add(accItem.Clone() as SyncAccountInfo);
                }
            }

            phbData.matchList = matchList;

            // Other properties
            phbData.ProfileContent = this.ProfileContent;
            phbData.SupportGroup = this.SupportGroup;
            phbData.SaveFromPcToDevice = this.SaveFromPcToDevice;

            return phbData;
        }
        #endregion // interface ICloneable


        #region public method

        /// <summary>
        /// Rebuilds the group list of every phonebook item from the match list.
        /// </summary>
        /// <returns>False if there is no phonebook list, otherwise true.</returns>
        public bool BuildGroupListOfAllItemsFromMatchList()
        {
            // A null dataList returns false and changes nothing. matchList and groupList are read
            // without checks.
            if (dataList == null)
                return false;

            GroupMatchItems matchedItems = null;
            int lockedGroupCount;
            foreach (PhonebookItem pbItem in dataList)
            {
                // Clearing first means that links removed since the last call no longer show up as
                // groups.
                if (pbItem.Groups != null)
                    pbItem.Groups.Clear();

                // The locked counter starts again for each record. Example: two links to two
                // locked groups give 2 of 2 and set IsLockGroupMember. One locked and one unlocked
                // group give 1 of 2 and leave the flag as it was, because this method only ever
                // sets it to true.
                lockedGroupCount = 0;
                // Links are matched by comparing the record's RecordID with each link's PB_ID.
                matchedItems = matchList.GetItemsByPhonebookItem(pbItem.RecordID);
                if (matchedItems.Count > 0)
                {
                    foreach (GroupMacthItem matchItem in matchedItems)
                    {
                        // The first group whose RecordID equals the link's GROUP_ID is used. A
                        // link to a group ID that is not in groupList adds nothing and is not
                        // counted as locked.
                        foreach (PhoneBookGroupItem grpItem in groupList)
                        {
                            if (matchItem.GROUP_ID == grpItem.RecordID)
                            {
                                if (grpItem.IsLock)
                                    lockedGroupCount++;

                                if (pbItem.Groups == null)
                                    pbItem.Groups = new PhoneBookGroupItems();

                                // Each record gets its own copy of the group, so editing
                                // pbItem.Groups does not change groupList.
                                pbItem.Groups.Add(grpItem.Clone() as PhoneBookGroupItem);
                                break;
                            }
                        }
                    }

                    //Every group of this item is locked
                    if (lockedGroupCount == matchedItems.Count)
                        pbItem.IsLockGroupMember = true;
                }
            }

            return true;
        }

        #endregion // public method


        #region IPimsDataModel Members

        public string ProfileContent
        {
            get
            {
                return this._profileContent;
            }
            set
            {
                this._profileContent = value;
            }
        }

        /// <summary>
        /// Reads the profile XML at path, resolves its dynamic values against deviceProfile, and
        /// stores the result Base64-encoded in _profileContent. A null or missing path returns
        /// without touching the current content. Any failure while reading, parsing or rewriting
        /// leaves ProfileContent empty.
        /// </summary>
        public void SetProfileContent(IDeviceProfile deviceProfile, string path)
        {
            FileStream fileStream = null;

            if (path == null || (!File.Exists(path)))
                return;

            try
            {
                //------------------------------------------------
                //Read the content of profile
                fileStream = File.OpenRead(path);
                // The whole file is read into memory and parsed from a MemoryStream, so the file
                // handle is needed only until the finally block closes it.
                byte[] buf = new byte[fileStream.Length];
                fileStream.Read(buf, 0, Convert.ToInt32((fileStream.Length)));
                MemoryStream fireOutStream = new MemoryStream(buf);
                XmlTextReader xmlReader = new XmlTextReader(fireOutStream);
                // Both resolvers are null, so the parser does not fetch external DTDs or entities
                // that the profile refers to.
                xmlReader.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlReader);

                //------------------------------------------------
                //Remove all dynamic request
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Links");
                // Values are rewritten only when the document has at least one Links element
                // anywhere. Otherwise the XML is saved again with no changes.
                if (xmlNodeList.Count > 0)
                {
                    xmlReader = null;
                    xmlNodeList = xmlDoc.GetElementsByTagName("Phonebook");
                    // Only the first Phonebook element is walked, and field paths inside it start
                    // with "Phonebook/", for example "Phonebook/Name".
                    ReplaceAllDynamicRequestWithStaticValue(xmlNodeList[0], deviceProfile, "Phonebook/");
                    xmlNodeList = xmlDoc.GetElementsByTagName("PhonebookGroup");
                    // The PhonebookGroup section is optional and is processed only when it is
                    // present.
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        ReplaceAllDynamicRequestWithStaticValue(xmlNodeList[0], deviceProfile, "PhonebookGroup/");
                    }
                }
                // save to memory stream
                MemoryStream newStream = new MemoryStream();
                xmlDoc.Save(newStream);
                // The saved bytes are encoded as Base64. SaveTempProfileFile decodes them back
                // into a file.
                _profileContent = Convert.ToBase64String(newStream.ToArray());
                newStream.Close();
                //---------------------------------------
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Goes through the property, which sets the same field that the success path
                // writes.
                ProfileContent = string.Empty;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        

        }

        /// <summary>
        /// Runs the same read, rewrite and encode steps as SetProfileContent, but returns the
        /// Base64 text instead of storing it. A null or missing path, or any failure, returns an
        /// empty string.
        /// </summary>
        public static string GetProfileContentString(IDeviceProfile deviceProfile, string path)
        {
            string profileContentStr;
            FileStream fileStream = null;

            if (path == null || (!File.Exists(path)))
                return string.Empty;

            try
            {
                //------------------------------------------------
                //Read the content of profile
                fileStream = File.OpenRead(path);
                byte[] buf = new byte[fileStream.Length];
                fileStream.Read(buf, 0, Convert.ToInt32((fileStream.Length)));
                MemoryStream fireOutStream = new MemoryStream(buf);
                XmlTextReader xmlReader = new XmlTextReader(fireOutStream);
                xmlReader.XmlResolver = null;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlReader);

                //------------------------------------------------
                //Remove all dynamic request
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Links");
                if (xmlNodeList.Count > 0)
                {
                    xmlReader = null;
                    xmlNodeList = xmlDoc.GetElementsByTagName("Phonebook");
                    ReplaceAllDynamicRequestWithStaticValue(xmlNodeList[0], deviceProfile, "Phonebook/");
                    xmlNodeList = xmlDoc.GetElementsByTagName("PhonebookGroup");
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        ReplaceAllDynamicRequestWithStaticValue(xmlNodeList[0], deviceProfile, "PhonebookGroup/");
                    }
                }

                MemoryStream newStream = new MemoryStream();
                xmlDoc.Save(newStream);
                profileContentStr = Convert.ToBase64String(newStream.ToArray());
                newStream.Close();
                //---------------------------------------
            }
            catch (Exception ex)
            {
                ex.ToString();
                return string.Empty;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return profileContentStr;
        }

        /// <summary>
        /// Create temporary profile file for restore operation. (Restore does not require the profile actually, but a profile object is required by APIs)
        /// </summary>
        /// <returns>Pc path of the temporary profile.</returns>
        public string SaveTempProfileFile()
        {
            // Null or empty content returns an empty string and creates no file.
            if (this._profileContent != null && this._profileContent.Length > 0)
            {
                // SyncAccountInfo.DeviceProfile also deletes and refills this folder, so a file
                // written here can be removed by a later read of that property.
                string deviceProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + @"\TempProfiles";
                if (Directory.Exists(deviceProfilePath))
                {
                    try
                    {
                        // Deleting first clears files left by earlier calls. If the delete fails,
                        // the failure is logged and the old files stay, and the numbering loop
                        // below then picks a name that is not taken.
                        Directory.Delete(deviceProfilePath, true);
                    }
                    catch (Exception exBack)
                    {
                        this.Log("GetProfileContent / no authority about deletion folder " + exBack.ToString());
                    }
                }

                if (!Directory.Exists(deviceProfilePath))
                    Directory.CreateDirectory(deviceProfilePath);

                string pcFilename = deviceProfilePath + @"\tempProfile";
                string pcPath = string.Empty;
                int tempFile = 0;
                // Picks the first unused name among tempProfile0, tempProfile1 and so on. For
                // example, if tempProfile0 and tempProfile1 remain after a failed delete, the new
                // file becomes tempProfile2.
                while (true)
                {
                    pcPath = pcFilename + tempFile;
                    if (File.Exists(pcPath))
                        ++tempFile;
                    else
                        break;
                }

                FileStream fileStream = null;
                try
                {
                    // Content that is not valid Base64 throws here, and no file is written.
                    byte[] contentBytes = Convert.FromBase64String(_profileContent);
                    fileStream = System.IO.File.Open(pcPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    fileStream.Write(contentBytes, 0, contentBytes.Length);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    deviceProfilePath = string.Empty;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }

                // The chosen path is returned even when decoding or writing failed, so the file
                // may not exist.
                return pcPath;
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion // IPimsDataModel Members
        /// <summary>
        /// Walks the children of root depth-first, building slash-separated field paths such as
        /// "Phonebook/Name/". It replaces each attribute value that is "DynamicRequest" or contains
        /// "@" with the value deviceProfile reports for that path. Enums children are skipped
        /// entirely, and the Links child is removed after the walk.
        /// </summary>
        private static void ReplaceAllDynamicRequestWithStaticValue(XmlNode root,
                                                             IDeviceProfile deviceProfile,
                                                             string profilePath)
        {
            string fieldPath = string.Empty;
            XmlNodeList rootChildList = root.ChildNodes;
            XmlNode linksNode = null;
            foreach (XmlNode child in rootChildList)
            {
                // Names are lowered before matching, so "Enums" and "LINKS" are handled the same
                // way.
                switch (child.Name.ToLower())
                {
                    case "enums":
                        continue;
                    case "links":
                        // The node is removed only after the loop, so the live ChildNodes list is
                        // not changed while foreach walks it.
                        linksNode = child;
                        continue;
                }

                fieldPath = profilePath + child.Name;
                // Children are rewritten before this node's own attributes, with the path extended
                // by the node's name and a slash.
                if (child.HasChildNodes)
                {
                    //-----------------------------------------------
                    //Recursive
                    ReplaceAllDynamicRequestWithStaticValue(child,
                                                            deviceProfile,
                                                            fieldPath + "/");
                    //-----------------------------------------------
                }

                //-----------------------------------------------
                // Get information from profile for current node
                if (child.Attributes != null && child.Attributes.Count > 0)
                {
                    // Once a value attribute has been replaced, this stays true for the rest of
                    // this node's attributes, so the pruning below runs again on each later pass.
                    bool shouldReservedAttr = false;
                    for (int attriCnt = 0; attriCnt < child.Attributes.Count; attriCnt++)
                    {
                        XmlAttribute attach = child.Attributes[attriCnt];
                        if (attach.Value == "DynamicRequest" ||
                            attach.Value.Contains("@"))//such as "count" = "@x" but not "count" = "0"
                        {
                            // Try to get the current node info from profile - to replace DynamicRequest field
                            DataFieldInfo tmpDataFieldInfo = deviceProfile.GetFieldInfo(fieldPath);
                            // Field info is fetched once for each matching attribute. Count and
                            // maxLength are written as decimal text, and value is copied as given.
                            // Matching attributes with other names keep their dynamic marker.
                            switch (attach.Name.ToLower())
                            {
                                case "count":
                                    attach.Value = tmpDataFieldInfo.count.ToString();
                                    break;
                                case "value":
                                    attach.Value = tmpDataFieldInfo.value;
                                    shouldReservedAttr = true;//value is valid only if exist in "count" == 1
                                    break;
                                case "maxlength":
                                    attach.Value = tmpDataFieldInfo.maxLength.ToString();
                                    break;
                            }
                        }
                        
                        // Removes every attribute outside the kept set (count, value, maxlength,
                        // type, name, datalength and charset), comparing names case-insensitively.
                        // Example: a node with value="DynamicRequest" and format="x" ends up with
                        // only value, which now holds the profile's value.
                        if (shouldReservedAttr == true)//unnecessary attribute
                        {
                            for (int i = 0; i < child.Attributes.Count; i++)
                            {
                                XmlAttribute attach_sub = child.Attributes[i];
                                switch (attach_sub.Name.ToLower())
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
                                child.Attributes.Remove(attach_sub);
                                // Stepping i back re-reads the slot into which the removal shifted
                                // the next attribute.
                                --i;
                            }
                        }
                    }
                }
                //-----------------------------------------------
            }

            //Remove all the "Links" child
            if (linksNode != null)
                root.RemoveChild(linksNode);
        }

        /// <summary>
        /// Forwards the message to OBRARENLogger with a fixed level argument.
        /// </summary>
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
    }
}
