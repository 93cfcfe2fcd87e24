/*
 * Connects a sync provider to the Outlook object model. Construction creates a helper, records the
 * Outlook version string and looks up the deleted-items folder, and later calls branch on that
 * version string. Item identifiers are packed into, and parsed from, one SUID string that holds an
 * entry id and a store id. When the version is "11", categories live as a semicolon list in a
 * registry value cached in CategoriesOutlook2003; otherwise they are read and changed through the
 * namespace's Categories collection, with sleep-and-retry loops. Lookups return object, either a
 * name string or an interop Category, and ModifyCategoryInfo dispatches on which one comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Synchronization;
using CalleVex.Sync;
using System.Linq;
using System.Text;
using Kies.Common.Util;
using RegistryManager = Kies.Common.Util.RegistryManager;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.SyncProviderLib
{
	/// <summary>
	/// Subclasses may override prepareProvider and Dispose; both are empty here.
	/// </summary>
	public abstract class OutlookProvider : GeneralProvider , IDisposable
	{
		/// <summary>
		/// Set in CreateProvider and used by every version, namespace and category call below, so
		/// those calls assume construction succeeded.
		/// </summary>
		protected OutlookProvider_Helper _helper = null;
		protected bool _bAllFolders = false;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder _oDefaultFolder = null;
		protected bool _bSelectedFolder = false;
		protected string _selectedFullFolderPath = null;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder _oSelectedFolder = null;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder _oDeletedFolder = null;
		protected System.Collections.ArrayList _folderList = null;
        protected Dictionary<string, Microsoft.Office.Interop.Outlook.MAPIFolder> _listAllFolders = new Dictionary<string, Microsoft.Office.Interop.Outlook.MAPIFolder>();
		/// <summary>
		/// Holds the helper's version text verbatim: the category methods compare it with "11" as a
		/// string, while isUseRedemption parses it as an integer.
		/// </summary>
		protected string _sOutlookVersion = string.Empty;
        /// <summary>
        /// Null until first needed, then filled once from the registry; later edits change this
        /// cached list, and SetRegstryForCategory writes the whole list back.
        /// </summary>
        protected List<string> CategoriesOutlook2003 = null;
        protected string Outlook2003_Category_RegPath = @"HKEY_CURRENT_USER\Software\Microsoft\Office\11.0\Outlook\Categories";

        /// <summary>
        /// Both constructors run the base setup first and then CreateProvider, so a failure to
        /// reach Outlook aborts construction with CustomOutlookException.
        /// </summary>
        public OutlookProvider(SYNC_DATASTORE datastore, Guid replicaId, String folderPath, String knowledgeFilePath, String metadataFilePath, String tickCountFilePath, IDeviceConnection connection, int SyncDirection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, SyncDirection)
        {
            CreateProvider();
        }

		public OutlookProvider(SYNC_DATASTORE datastore, Guid replicaId, String folderPath, String knowledgeFilePath, String metadataFilePath, String tickCountFilePath, IDeviceConnection connection)
			: base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
		{
            CreateProvider();
		}

		private void CreateProvider()
		{
			DebugPrint("OutlookProvider constructor 1", SYNC_TYPE.common);

			// The helper must exist before the version and folder lookups, which both go through
			// it. Any failure is logged in full and rethrown as CustomOutlookException carrying
			// only the message, so the original stack trace survives only in the log.
			try
			{
                _helper = new OutlookProvider_Helper();
                _sOutlookVersion = _helper.getVersion();

                _oDeletedFolder = _helper.GetNS().GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDeletedItems);
			}
			catch (Exception e)
			{
				DebugPrint(e.ToString(), SYNC_TYPE.common);
				throw new CustomOutlookException(e.Message);
			}
			DebugPrint("OutlookProvider _secManager.ConnectTo", SYNC_TYPE.common);
		}

        protected virtual void prepareProvider()
        {

        }

        private readonly string _suidEntryID = "ENTRYID:";
        private readonly string _suidSep = "||";
        private readonly string _suidStoreID = "STOREID:";
        /// <summary>
        /// Example: entry id "AB12" with store id "CD" becomes "ENTRYID:AB12||STOREID:CD";
        /// getSUID2OL relies on these exact markers.
        /// </summary>
        private readonly string _suidFormat = "ENTRYID:{0}||STOREID:{1}";

        // 1. Use for Outlook SUID
        protected string makeOL2SUID(string entryid, string storeid)
        {
            string suid = string.Format(_suidFormat, entryid, storeid);
            return suid;
        }

        // 1. Use for Outlook SUID, of an item of the default store
        protected string makeOL2SUID(string entryid)
        {
            // An empty store id yields "ENTRYID:AB12||STOREID:", which getSUID2OL parses back to
            // an empty storeid.
            return makeOL2SUID(entryid, string.Empty);
        }

        // 2. Use for Outlook SUID
        protected bool getSUID2OL(string suid, out string entryid, out string storeid)
        {
            // Both outputs start empty so they are defined whenever parsing fails and false is
            // returned.
            entryid = storeid = "";
            int nIndex = suid.IndexOf(_suidEntryID);
            if (nIndex == -1)
                return false;

            int nSepIndex = suid.IndexOf(_suidSep);
            if (nSepIndex == -1)
                return false;

            // The entry id is the text between the end of the ENTRYID: marker and the first
            // separator. For "ENTRYID:AB12||STOREID:CD" the marker is at 0 and the separator at
            // 12, so Substring(8, 4) gives "AB12".
            entryid = suid.Substring(nIndex + _suidEntryID.Length, nSepIndex - (nIndex + _suidEntryID.Length));

            nIndex = suid.IndexOf(_suidStoreID);
            if (nIndex == -1)
                return false;
            // The store id runs from the end of the STOREID: marker to the end of the string. In
            // the same example the marker is at 14 and the length is 24, so Substring(22, 2) gives
            // "CD".
            storeid = suid.Substring(nIndex + _suidStoreID.Length, suid.Length - (nIndex + _suidStoreID.Length));
            return true;
        }

        protected string GetAddInRegistryRoot()
        {
            return RegistryManager.Root + @"\OutlookAddIn";
        }

        /// <summary>
        /// Only contact items contribute. A Categories value such as "Family, Work" splits on
        /// commas into "Family" and " Work", and the leading space is trimmed. Names are not
        /// deduplicated, so a category used by three contacts appears three times.
        /// </summary>
        protected IList GetAllCategoriesName(Microsoft.Office.Interop.Outlook.MAPIFolder folder)
        {
            List<string> categories = new List<string>();
            foreach (object objItem in folder.Items)
            {
                Microsoft.Office.Interop.Outlook.ContactItem contactItem = objItem as Microsoft.Office.Interop.Outlook.ContactItem;
                if (contactItem != null)
                {
                    string hasCategories = contactItem.Categories;
                    if (!string.IsNullOrEmpty(hasCategories))
                    {
                        string[] splitCategories = hasCategories.Split(',');
                        for (int i = 0; i < splitCategories.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(splitCategories[i]))
                                categories.Add(splitCategories[i].TrimStart(' '));
                        }
                    }
                }
            }
            return categories;
        }

		public bool isUseRedemption()
		{         			
			string RedemptionVersion = Kies.Common.DeviceServiceLib.DeviceDataService.RegistryManager.Root;
			string OSVersion = _helper.getOSVersion();
			string Outlook2010Bitness = _helper.getOutlook2010Bitness();
			int outlookVer = 0;
			// A version string that fails to parse leaves outlookVer at 0, which takes the
			// below-14 branch and returns true.
			int.TryParse(_sOutlookVersion, out outlookVer);
			if(outlookVer == 12)
			{
				DebugPrint ("[REDEMPTION] IsRedemption " + false.ToString() + " OS Version : " + OSVersion + " Outlook2010Bitness : " +  Outlook2010Bitness, SYNC_TYPE.common);
				return false;   
			}
			// Outcomes: version 12 gives false; 11 gives true; 14 or later gives true only when
			// the helper reports "x86" bitness, and false otherwise.
			if (outlookVer < 14 || Outlook2010Bitness == "x86")
			{
				DebugPrint ("[REDEMPTION] IsRedemption " + true.ToString()  + " OS Version : " + OSVersion + " Outlook2010Bitness : " +  Outlook2010Bitness, SYNC_TYPE.common);
				return true;
			}			
			DebugPrint ("[REDEMPTION] IsRedemption " + false.ToString()  + " OS Version : " + OSVersion + " Outlook2010Bitness : " +  Outlook2010Bitness, SYNC_TYPE.common);
			return false;
		}

		/// <summary>
		/// Builds a SUID-keyed map of live entries from metadataStore. A contact or schedule
		/// request keeps only its own metadata type, a category request keeps any of the three
		/// group metadata types, and any other table value applies no type filter. Tombstones and
		/// empty SUIDs are skipped, and on a duplicate SUID the first entry seen is kept.
		/// </summary>
		public Dictionary<string, Object> MakeTargetMetadataHash(Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_TABLES type)
		{
            Dictionary<string, Object> ht = new Dictionary<string, Object>();
			foreach (ItemMetadata metadata in metadataStore)
			{
				if (!metadata.IsTombstone)
				{
					if (type == Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_TABLES.eSYNCTABLE_PIM_CONTACT)
					{
						if ((metadata is ItemContactMetadata) == false)
							continue;
					}
					else if (type == Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_TABLES.eSYNCTABLE_PIM_SCHEDULE)
					{
						if ((metadata is ItemScheduleMetadata) == false)
							continue;
					}
					else if (type == Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_TABLES.eSYNCTABLE_PIM_CATEGORY)
					{
						if (((metadata is ItemGroupMetadata) == false) 
							&& ((metadata is ItemScheduleGroupMetadata) == false)
							&& ((metadata is ItemTaskGroupMetadata) == false))
							continue;
					}

					if (!string.IsNullOrEmpty(metadata.Suid))
					{
						if (!ht.ContainsKey(metadata.Suid))
						{
							ht.Add(metadata.Suid, metadata);
						
						}
					}
				}
			}
			return ht;
		}

        protected bool IsCategoriesForString(string GroupName)
        {
            // The registry list is read on first use only. Changes made to the registry value
            // elsewhere are not seen while this cached list exists.
            if (CategoriesOutlook2003 == null)
            {
                CategoriesOutlook2003 = new List<string>();
                GetOutlook2003Categories(ref CategoriesOutlook2003);
            }
            return CategoriesOutlook2003.Contains(GroupName);
        }

        protected void GetOutlook2003Categories(ref List<string> Categories)
        {
            byte[] masterList = null;
            try
            {
                // Reads MasterList as raw bytes. A read error is logged and leaves masterList
                // null, and so does a value that is not binary; either way no names are added.
                masterList = Microsoft.Win32.Registry.GetValue(Outlook2003_Category_RegPath, "MasterList", string.Empty) as byte[];
            }
            catch (Exception e)
            {
                DebugPrint("[ Outlook2003_Category] " + e.ToString(), SYNC_TYPE.Outlook_Contact);
            }
            if (masterList != null)
            {
                try
                {
                    UnicodeEncoding uni = new UnicodeEncoding();
                    // The bytes are decoded as UTF-16, the same encoding SetRegstryForCategory
                    // writes. Example: "A;B;\0" splits into "A", "B" and "\0", and the terminator
                    // token is skipped, leaving A and B.
                    string utf8String = uni.GetString(masterList);
                    string[] groupTokens;
                    string[] seperator = new string[] { ";" };
                    groupTokens = utf8String.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str in groupTokens)
                    {
                        if (!string.IsNullOrEmpty(str) && !str.Equals("\0"))
                            Categories.Add(str);
                    }
                }
                catch (Exception e)
                {
                    DebugPrint("[ Outlook2003_Category] " + e.ToString(), SYNC_TYPE.Outlook_Contact);
                }
            }
        }

        public object FindCategoryInfo(string suid)
        {
            if (suid == null)
                return null;

            // For version "11" the SUID is the category name itself, so a hit returns the same
            // string. Other versions return the interop Category, or null when the indexer throws.
            if (_sOutlookVersion.Equals("11"))
            {
                if (IsCategoriesForString(suid))
                    return suid;
                else
                    return null;
            }
            else
            {
                Microsoft.Office.Interop.Outlook.Category catInfo = null;
                try
                {
                    catInfo = _helper.GetNS().Categories[suid];
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString(), SYNC_TYPE.common);
                }
                return catInfo;
            }
        }

        public object GetCetegoryByName(string sName)
        {
            if (_sOutlookVersion.Equals("11"))
            {
                if (IsCategoriesForString(sName))
                    return sName;
            }
            else
            {
                // Unlike FindCategoryInfo, which uses the Categories indexer, this scans the whole
                // collection and matches Name with ordinal, case-sensitive equality.
                foreach (Microsoft.Office.Interop.Outlook.Category objCat in _helper.GetNS().Categories)
                {
                    if ((objCat != null) && (objCat.Name == sName))
                        return objCat;
                }
            }
            return null;
        }

        public void removeCategoryOutlook(Microsoft.Office.Interop.Outlook.NameSpace testNS, string Suid, int waitSecForEditGroup)
        {
            // The category is fetched before removal so its Name can still be logged if the
            // retries give up.
            Microsoft.Office.Interop.Outlook.Category catInfo = testNS.Categories[Suid];
            testNS.Categories.Remove(Suid);
            // After each removal the call sleeps for waitSecForEditGroup milliseconds, then checks
            // whether the entry is still present and retries with the wait raised by 1000.
            // Starting at 0, the attempts sleep 0, 1000, ... 9000; a failure after 9000 raises the
            // wait to 10000, which ends the recursion.
            System.Threading.Thread.Sleep(waitSecForEditGroup);
            if ((testNS.Categories.Count > 0)
                && testNS.Categories[Suid] != null)
            {
                this.DebugPrint("Remove " + Suid + " Fail!", SYNC_TYPE.Outlook_Contact);
                waitSecForEditGroup = waitSecForEditGroup + 1000;
                this.DebugPrint("waitSecForEditGroup = " + waitSecForEditGroup.ToString(), SYNC_TYPE.Outlook_Contact);
                if (waitSecForEditGroup < 10000)
                {
                    removeCategoryOutlook(testNS, Suid, waitSecForEditGroup);
                    return;
                }
                else
                {
                    this.DebugPrint("Remove " + catInfo.Name + " Stop!", SYNC_TYPE.Outlook_Contact);
                }
            }
        }

        public object InsertCategoryInfo(string sCatName)
        {
            if (_sOutlookVersion.Equals("11"))
            {
                // If the list was never loaded, it is read from the registry first, and the write
                // below stores the names held in it. Names are
                // appended even when they are already present.
                if (CategoriesOutlook2003 == null)
                {
                    CategoriesOutlook2003 = new List <string>();
                    GetOutlook2003Categories(ref CategoriesOutlook2003);
                }
                CategoriesOutlook2003.Add(sCatName);
                // If the registry write fails, null is returned, but the name stays in the cached
                // list.
                if (SetRegstryForCategory(CategoriesOutlook2003))
                    return sCatName;
            }
            else
            {
                Microsoft.Office.Interop.Outlook.NameSpace outlookNS = _helper.GetNS();
                Microsoft.Office.Interop.Outlook.Category catInfo = null;
                try
                {
                    // The starting wait is 0, so the first attempt does not sleep. If the name
                    // already exists, the ArgumentException branch leaves catInfo null and this
                    // method returns null.
                    addCategoryOutlook(outlookNS, sCatName, ref catInfo, 0);
                    if (catInfo != null)
                    {
                        DebugPrint("Add " + sCatName + "Group is Success -> SUID = " + catInfo.CategoryID, SYNC_TYPE.Outlook_Contact);
                    }
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                }
                return catInfo;
            }
            return null;
        }

        protected bool SetRegstryForCategory(List<string> Categories)
        {
            byte[] masterList = null;
            try
            {
                string allCategories = string.Empty;
                foreach (string cat in Categories)
                {
                    // Every name gets a trailing semicolon and the whole string ends with a NUL,
                    // so ["A","B"] becomes "A;B;\0" and an empty list writes just "\0".
                    allCategories += cat;
                    allCategories += ";";
                }
                allCategories += "\0";
                UnicodeEncoding uni = new UnicodeEncoding();
                masterList = uni.GetBytes(allCategories);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                return false;
            }
            try
            {
                if (masterList != null)
                {
                    // Registry.SetValue stores a byte array as a binary value, the kind
                    // GetOutlook2003Categories reads back with its byte[] cast.
                    Microsoft.Win32.Registry.SetValue(Outlook2003_Category_RegPath, "MasterList", masterList);
                }
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                return false;
            }
            return true;
        }

        private void addCategoryOutlook(Microsoft.Office.Interop.Outlook.NameSpace testNS, string sCatName, ref Microsoft.Office.Interop.Outlook.Category catInfo, int waitSecForEditGroup)
        {
            try
            {
                catInfo = testNS.Categories.Add(sCatName,
                    Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkBlue,
                    Microsoft.Office.Interop.Outlook.OlCategoryShortcutKey.olCategoryShortcutKeyNone);
                // The sleep and the CategoryID read both follow the Add. A COMException from any
                // of the three goes to the retry branch, which adds 1000 ms per attempt and stops
                // once the wait reaches 10000.
                System.Threading.Thread.Sleep(waitSecForEditGroup);
                string catID = catInfo.CategoryID;

            }
            catch (System.Runtime.InteropServices.COMException)
            {
                this.DebugPrint("Add " + sCatName + " Fail!", SYNC_TYPE.Outlook_Contact);
                waitSecForEditGroup = waitSecForEditGroup + 1000;
                this.DebugPrint("waitSecForEditGroup = " + waitSecForEditGroup.ToString(), SYNC_TYPE.Outlook_Contact);
                if (waitSecForEditGroup < 10000)
                {
                    addCategoryOutlook(testNS, sCatName, ref catInfo, waitSecForEditGroup);
                }
                else
                {
                    this.DebugPrint("Add " + sCatName + " Stop!", SYNC_TYPE.Outlook_Contact);
                }
            }
            catch (System.ArgumentException)
            {
                // Treated as the name already existing, with no retry; catInfo keeps the value it
                // held on entry.
                this.DebugPrint(sCatName + "Group is already exist.", SYNC_TYPE.Outlook_Contact);
            }
            catch (Exception e)
            {
                this.DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
            }
        }

        public object ModifyCategoryInfo(string sSuid, string sGroupName)
        {
            // Dispatches on what FindCategoryInfo returns. An interop Category is renamed in
            // place. A string means the registry list: the first entry equal to sSuid is replaced
            // and the whole list is rewritten, even when no entry matched.
            object Info = FindCategoryInfo(sSuid);
            if (Info == null)
                return null;
            if (Info is Microsoft.Office.Interop.Outlook.Category)
            {
                ((Info as Microsoft.Office.Interop.Outlook.Category)).Name = sGroupName;
                return Info;
            }
            else if (Info is string)
            {
                int index = CategoriesOutlook2003.FindIndex((temp) => { return temp.Equals(sSuid); });
                if(index != -1)
                    CategoriesOutlook2003[index] = sGroupName;
                if (SetRegstryForCategory(CategoriesOutlook2003))
                    return sGroupName;
            }

            return null;
        }

		/// <summary>
		/// Virtual so subclasses can add cleanup; nothing is released here.
		/// </summary>
		public virtual void Dispose()
		{
		}
	}
}
