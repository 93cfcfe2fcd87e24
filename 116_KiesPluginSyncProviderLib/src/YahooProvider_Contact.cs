/*
 * Synchronizes phonebook contacts and groups between the sync framework's metadata store and the
 * Yahoo social contacts web service, converting PhonebookItem and PhoneBookGroupItem objects to
 * and from the service's XML. FindLocalChanges reads the service's sync view from the stored
 * revision and records inserts, updates and deletions as metadata. ApplyChangeData_* routes
 * incoming changes to the Insert, Modify and Delete helpers. Those helpers build request bodies
 * with kiesContact2target or kiesGroup2target, which leave their output in _xmlActionBody, and
 * send them through CommonAction. CommonAction writes the new URI, time, operation and revision
 * into lastAction, which callers read right after each write.
 */
using Google.GData.Contacts;
using Google.GData.Extensions;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Organization = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Organization;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Locale.Resources;
using Kies.Plugin.SyncProviderLib.Yahoo.Xml;
using Microsoft.Synchronization;
using CalleVex.Sync;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace Kies.Plugin.SyncProviderLib
{
	/// <summary>
	/// Inherits yahooHttp, lastAction, metadataStore, the Added/Updated/Deleted counters and the
	/// prepareGet, preparePut and preparePost helpers from YahooProvider; this class adds the
	/// contact and group conversions and the request flows built on them.
	/// </summary>
	public class YahooProvider_Contact : YahooProvider
	{
		
		/// <summary>
		/// Selects the contactsync protocol. When true, contact inserts go through InsertContact2
		/// and CommonAction, and every fields element carries an add op. When false, InsertContact
		/// posts a bare contact document. The field is private, starts as true and is not
		/// reassigned anywhere in the class.
		/// </summary>
		private bool usingSync = true;

		/// <summary>
		/// Request body produced by kiesContact2target or kiesGroup2target. The insert and modify
		/// helpers read it immediately after calling them, so it only holds meaningful data until
		/// the next conversion runs.
		/// </summary>
		private string _xmlActionBody = string.Empty;
        /// <summary>
        /// Server groups keyed by their URI attribute. Each entry keeps the name the group had when
        /// it was cached (OriginalName), so FindGroupItemByName still matches after
        /// kiesGroup2target has renamed the group. The dictionary stays null until MakeGroupList or
        /// FindLocalChange_forGroup creates it.
        /// </summary>
        private Dictionary<string, PhoneBookGroupItem_Custom> _groupList = null;
        /// <summary>
        /// Contacts keyed by URI. MakePhonbookList and MakeChangedList fill it, and
        /// FindPhonbookItem reads it.
        /// </summary>
        private Dictionary<string, PhonebookItem> _phonbookList = null;

        protected int groupTotal = default(int);
		protected int phonebookTotal = default(int);

		/// <summary>
		/// Phonebook profile built in the constructor. targetContact2kies uses it to adapt
		/// converted contacts through ConvertValidTargetItem, and GetKeyName passes it to
		/// SyncHelper.MakeMataDataName.
		/// </summary>
		private PhonebookProfile _pbProfile = default(PhonebookProfile);
		/// <summary>
		/// Set by kiesContact2target and ConvertNameKiesToYahoo when a name, nickname, phone, link
		/// or email has been written. If it is still false at the end, a placeholder nickname is
		/// added so no contact is sent without an identifying field.
		/// </summary>
		private bool _bcanAdd = default(bool);

		/// <summary>
		/// Signature shared by the two scan strategies that FindLocalChanges chooses between.
		/// </summary>
		private delegate void findLocalChange(int seq);

		/// <summary>
		/// Limits applied while building requests. MaxFieldPerContact is enforced through
		/// IsFullFields and MaxGroupsPerContact in kiesContact2target. The two 4095-byte UTF-8
		/// limits apply in CheckTextValueLength and CheckXmlValueLength.
		/// </summary>
		public class Validity
		{
			public static readonly int MaxContact = 5000;
			public static readonly int MaxGroup = 1000;

			public static readonly int MaxFieldPerContact = 48;
			public static readonly int MaxGroupsPerContact = 32;

			public static readonly int MaxTextValue = 4095;
			public static readonly int MaxXmlValue = 4095;
		}

        /// <summary>
        /// URL templates. {0} is the user GUID from Consumer.AuthInfo, and {1} is either a contact
        /// id (CONTACT) or a URL-encoded group name (CATEGORY, taken from lastAction.GroupName in
        /// SetLastInfo). Stored contact URIs have the CONTACT shape, which is why GetIDFromSuid can
        /// take the id from after the last slash.
        /// </summary>
        public class Link
		{
        	public static readonly string CATEGORIES = "https://social.yahooapis.com/v1/user/{0}/categories";
            public static readonly string CONTACTS = "https://social.yahooapis.com/v1/user/{0}/contacts";
            public static readonly string CATEGORY = "https://social.yahooapis.com/v1/user/{0}/category/{1}";
            public static readonly string CONTACT = "https://social.yahooapis.com/v1/user/{0}/contact/{1}";
		}

		/// <summary>
		/// CONTACT_SYNC wraps one or more contactsync operations: {0} receives
		/// lastAction.RevisionNumber and {1} the contacts or categories elements. HEADER_CONTACTS
		/// is the empty root that kiesContact2target fills when usingSync is false.
		/// </summary>
		public class XmlMarkup
		{
			public static readonly string HEADER_CONTACTS = "<contact></contact>";
			public static readonly string HEADER_CATEGORIES = "<categories></categories>";
			public static readonly string CONTACT_SYNC = "<?xml version=\"1.0\"?><contactsync xmlns=\"http://contactsync.example/\" rev=\"{0}\">{1}</contactsync>";
		}

		/// <summary>
		/// Element names and field type strings of the service's XML. kiesContact2target uses the
		/// same constants to write and ParsingData uses them to read, so changing a value affects
		/// both directions. USERDEF is matched by index: a custom entry written with title
		/// USERDEF[i] is read back through the same index, so reordering the array breaks round
		/// trips.
		/// </summary>
		public class Fields
		{
			public static readonly string CONTACT = "contact";
			public static readonly string CONTACTS = "contacts";

			// General
			public static readonly string GUID = "guid";

			// Contact's fields - http://developer.yahoo.com/ysg_social/fields.html
			public static readonly string NICKNAME = "nickname";
			public static readonly string EMAIL = "email";
			public static readonly string YAHOOID = "yahooid";
			public static readonly string OTHERID = "otherid";
			public static readonly string PHONE = "phone";
			public static readonly string JOBTITLE = "jobTitle";
			public static readonly string COMPANY = "company";
			public static readonly string NOTES = "notes";
			public static readonly string LINK = "link";
			public static readonly string CUSTOM = "custom";

			/// <summary>
			/// Type of a fields entry whose value holds the Names child elements below, not plain
			/// text.
			/// </summary>
			public static readonly string NAME = "name"; // xml element name
			public class Names // in name
			{
				public static readonly string GIVEN = "givenName";
				public static readonly string MIDDLE = "middleName";
				public static readonly string FAMILY = "familyName";
				public static readonly string PREFIX = "prefix";
				public static readonly string SUFFIX = "suffix";
				public static readonly string GIVENSOUND = "givenNameSound";
				public static readonly string FAMILYSOUND = "familyNameSound";
			}

			/// <summary>
			/// Type of a fields entry whose value holds the Addresses child elements below.
			/// </summary>
			public static readonly string ADDRESS = "address"; // xml element name
			public class Addresses // in address
			{
				public static readonly string STREET = "street";
				public static readonly string CITY = "city";
				public static readonly string STATE = "stateOrProvince";
				public static readonly string POSTALCODE = "postalCode";
				public static readonly string COUNTRY = "country";
				public static readonly string COUNTRYCODE = "countryCode";
			}

			public static readonly string BIRTHDAY = "birthday"; // xml element name
			public static readonly string ANNIVERSARY = "anniversary"; // xml element name
			/// <summary>
			/// Child element names inside a birthday or anniversary value. Both IsValidDateForYahoo
			/// and ConvertDateYahooToKies accept only years 1902 to 2037.
			/// </summary>
			public class yahooDate
			{
				public static readonly string DAY = "day";
				public static readonly string MONTH = "month";
				public static readonly string YEAR = "year";
			}

			// Users-defined fields
			public static readonly string[] USERDEF = new string[] {
				"ReadingFirstName", "ReadingLastName", "ReadingMiddleName", "FilterName", "GovermentID",
				"Account", "AsisstantNumber", "BloodType", "Spouse", "Children", "Manager", "AssistantName",
				"CustomerID", "Hobby", "MiddleName"
			};

			// Category's fields
			public static readonly string CATEGORY = "category";
			public static readonly string CATEGORIES = "categories";
		}

		/// <summary>
		/// Builds the phonebook profile for a single-SIM device without an SDN list, taking device
		/// info from the connection's parent when a connection is given. Group support starts
		/// switched off, so the group branches in scans and conversions are skipped unless
		/// SupportGroup is turned on later.
		/// </summary>
		public YahooProvider_Contact(SYNC_DATASTORE datastore, Guid replicaId,
			string folderPath, string knowledgeFilePath,
			string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
			: base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
		{
			Kies.Interface.Device.IDeviceInfo devInfo = (connection != null ? connection.Parent : null);
			_pbProfile = new PhonebookProfile(_deviceProfile, null,
				SIMType.SINGLESIM_NO_SDNLIST, _deviceProfileForDevice, devInfo, null);
			this.SupportGroup = false;
		}
		/// <summary>
		/// Saves metadata only when the sync was not cancelled, so a cancelled run leaves the
		/// stored state as it was before. The store is then closed and both caches are dropped.
		/// </summary>
		public override void Dispose()
		{
			if (metadataStore != null)
			{
				if (!this.IsSyncCancel)
				{
					metadataStore.Save();
				}
				metadataStore.CloseStore();
				metadataStore = null;
			}

            if (this._groupList != null)
            {
                this._groupList.Clear();
                this._groupList = null;
            }

            if (this._phonbookList != null)
            {
                this._phonbookList.Clear();
                this._phonbookList = null;
            }
		}

		/// <summary>
		/// Fetches the current server copy of the contact at item.Suid through FindContact, which
		/// makes a network GET. The copy is wrapped with the metadata's name, phone, email and
		/// messenger keys for transfer. Returns null for a non-contact item or when the fetch
		/// returns nothing.
		/// </summary>
		public override object LoadChangeData_forContact(ItemMetadata item)
		{
			this.SetLastProcessMethodInfo("Begin : LoadChangeData_forContact");
			if (item == null)
				return null;

			if (!(item is ItemContactMetadata))
				return null;

			ItemContactMetadata metaData = item as ItemContactMetadata;
			PhonebookItem contact = this.FindContact(item.Suid);
			if (contact == null)
				return null;

			TransferContactMechanism container = new TransferContactMechanism(contact, 
				metaData.Uri, metaData.MobileNumberUri, metaData.EmailAddressUri, metaData.MessengerAddressUri);
			container.OldContact = contact;
			this.SetLastProcessMethodInfo("End : LoadChangeData_forContact");
			return container;
		}

		/// <summary>
		/// Builds group transfer data from the cached _groupList, not from the server, so it
		/// returns null until the cache is filled. As a side effect it stores the group as the
		/// item's old data and its name as the metadata Uri, then saves the item, so later
		/// name-based duplicate checks can find it.
		/// </summary>
		public override object LoadChangeData_forGroup(ItemMetadata item)
		{
			this.SetLastProcessMethodInfo("Begin : LoadChangeData_forGroup");
			if (item == null)
				return null;

			if (!(item is ItemGroupMetadata))
				return null;

			ItemGroupMetadata metaData = item as ItemGroupMetadata;
			PhoneBookGroupItem group = this.FindGroup(item.Suid);
			if (group == null)
				return null;

			TransferGroupMechanism container = new TransferGroupMechanism(group, group.GroupName);
			metaData.ItemOldData = group;
			metaData.Uri = group.GroupName;
			this.metadataStore.SetItemInfo(item);
            container.OldItemData = group;
			this.SetLastProcessMethodInfo("End : LoadChangeData_forGroup");
			return container;
		}

		/// <summary>
		/// Writes one incoming contact change to the server. A manual merge applies the new item's
		/// differences onto the server copy and modifies it. A create or update inserts when no
		/// server contact exists at item.Suid and modifies otherwise. A tombstone deletes unless
		/// another live metadata item shares the Suid. After a write, item.Suid and
		/// LastWriteTimeUtc take the values CommonAction left in lastAction. Failures throw so the
		/// change is reported as an error.
		/// </summary>
		public override void ApplyChangeData_forContact(SaveChangeAction saveAction, ItemChange change,
			ItemMetadata item, SaveChangeContext saveChangeContext)
		{
			this.SetLastProcessMethodInfo("Begin : ApplyChangeData_forContact");
			if (item == null)
				return;

			if (!(item is ItemContactMetadata))
				return;

			TransferContactMechanism container
				= saveChangeContext.ChangeData as TransferContactMechanism;

			// Marks the metadata as mapped to a server item before any branch runs.
			item.MappedItem = true;
			if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)   // manual-merge
			{
				PhonebookItem OldPhonebook = this.FindContact(item.Suid);
				PhonebookItem NewPhonebook = container.Contact;
				Dictionary<String, string> differences = null;
				if (container != null)
				{
					// Works out which fields of the incoming item must be copied onto the server
					// copy. GetPhonebookItemFromDiffDic then applies them to OldPhonebook in
					// place.
					differences = PhonebookSyncHelper.GetMergeItemSource2Target(
						PhonebookSyncHelper.GetDataDictionary(NewPhonebook),
						PhonebookSyncHelper.GetDataDictionary(OldPhonebook));
				}
				if (OldPhonebook != null && differences != null)
				{
					SyncHelper.GetPhonebookItemFromDiffDic(differences, OldPhonebook);
					// ModifyContact sends the merged copy. When it succeeds it also fills
					// lastAction, which the next lines read.
					PhonebookItem newItem = this.ModifyContact(item.Suid, OldPhonebook);

					if (newItem == null)
						throw new Exception("Res.SYN_ERR_CannotUse");
					item.LastWriteTimeUtc = this.lastAction.Modified;
					item.Suid = this.lastAction.Uri;
					(item as ItemContactMetadata).ItemOldData = newItem;
					// The merge path is counted as an addition, not as an update.
					this.AddedCount += 1;
					this.SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
					return;
				}
			}
			else if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) 
				||
				(change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
			{
				DebugLog("Applying changes..");
				// A tombstone revived by a Create with an Update change is treated as a live item
				// from here on.
				item.IsTombstone = false;
				PhonebookItem newData = container.Contact;

				// Looks the contact up on the server by its stored URI. Null means it does not
				// exist there or could not be fetched, and in both cases the change becomes an
				// insert.
				PhonebookItem originData = this.FindContact(item.Suid);

				
				if (originData == null)
				{
					originData = this.InsertContact(newData);
					if (originData != null)
					{
						// lastAction.Operate comes from the op element of the server's result
						// entry. A reported 'merge' is counted as an update instead of an
						// addition.
						if (this.lastAction.Operate == "add")
							this.AddedCount += 1;
						else if (this.lastAction.Operate == "merge")
							this.UpdatedCount += 1;
					}
				}
				else
				{
					originData = this.ModifyContact(item.Suid, newData);
					this.UpdatedCount += 1;

					// for candidates
					List<ItemMetadata> candiums = null;
					// After a modify, the server URI in lastAction.Uri can differ from the old
					// Suid. Every other contact metadata entry that pointed at the old Suid is
					// collected and repointed to the new URI, so those entries keep tracking the
					// same server contact.
					foreach (ItemMetadata itemSame in this.metadataStore)
					{
						if (itemSame is ItemContactMetadata)
						{
							if (itemSame.Suid == item.Suid && itemSame.ItemId != item.ItemId && !item.IsTombstone)
							{
								if (candiums == null)
									candiums = new List<ItemMetadata>();
								candiums.Add(itemSame);
							}
						}
					}
					if (candiums != null && candiums.Count > 0)
					{
						foreach (ItemContactMetadata orgCandi in candiums)
						{
							orgCandi.Suid = this.lastAction.Uri;
						}
					}
				}

				// If the insert or modify failed, the change is reported as an error.
				if (originData == null)
				{
					this.SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
					throw new Exception("Res.SYN_ERR_CannotUse");
				}

				// The insert or modify call above filled lastAction, so the metadata now takes the
				// server's modification time and URI.
				item.LastWriteTimeUtc = this.lastAction.Modified;
				item.Suid = this.lastAction.Uri;
				(item as ItemContactMetadata).ItemOldData = originData;
				this.DebugLog("END");
			}
			else if (item.IsTombstone)
			{
				// Several metadata entries can map to one server contact, as in the repointing
				// above. The server copy is removed only when no other live entry still references
				// the same Suid.
				bool bRealDelete = true;
				foreach (ItemMetadata itemSame in this.metadataStore)
				{
					if (itemSame is ItemContactMetadata)
					{
						if (itemSame.Suid == item.Suid && itemSame.ItemId != item.ItemId && !itemSame.IsTombstone)
						{
							bRealDelete = false;
							break;
						}
					}
				}
				if (bRealDelete)
				{
					// DeleteContact also returns true when the contact is already gone from the
					// server.
					if (!this.DeleteContact(item.Suid))
					{
						this.SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
						throw new Exception("Res.SYN_ERR_CannotUse");
					}

					this.DeletedCount += 1;
				}
			}
			this.DebugLog("Leave ApplyChangeData Function...");
			this.SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
		}

		/// <summary>
		/// Group counterpart of ApplyChangeData_forContact. A manual merge leaves the group as it
		/// is, creates and updates insert or modify through the server and _groupList, and
		/// tombstones delete. Afterwards the metadata Uri is set to the group name actually stored,
		/// which can differ from the incoming name after kiesGroup2target renamed it.
		/// </summary>
		public override void ApplyChangeData_forGroup(SaveChangeAction saveAction, ItemChange change,
			ItemMetadata item, SaveChangeContext saveChangeContext)
		{
			this.SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");
			if (item == null)
				return;

			if (!(item is ItemGroupMetadata))
				return;

			TransferGroupMechanism container
				= saveChangeContext.ChangeData as TransferGroupMechanism;

			item.MappedItem = true;
			if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)   // manual-merge
			{
				this.SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
				return;
			}

			if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) ||
				(change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
			{
				this.DebugLog("Applying changes..");
				item.IsTombstone = false;
                PhoneBookGroupItem newData = container.ItemData as PhoneBookGroupItem;

				PhoneBookGroupItem oldData = this.FindGroup(item.Suid);
                if (oldData == null)
				{
					oldData = this.InsertGroup(newData);
					if (oldData != null)
					{
						this.AddedCount += 1;
					}
				}
				else
				{
					// Copies the server record id into the incoming group so the update request
					// names the existing server category.
					newData.RecordID = oldData.RecordID;
                    oldData = this.ModifyGroup(item.Suid, newData);
					this.UpdatedCount += 1;
				}
				if (oldData == null)
				{
					this.SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
					throw new Exception("Res.SYN_ERR_CannotUse");
				}

				item.LastWriteTimeUtc = this.lastAction.Modified;
				item.Suid = this.lastAction.Uri;
				(item as ItemGroupMetadata).Uri = oldData.GroupName;
				(item as ItemGroupMetadata).ItemOldData = oldData;
				this.DebugLog("END");
			}
			else if (item.IsTombstone)
			{
				if (!this.DeleteGroup(item.Suid))
				{
					this.SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
					throw new Exception("Res.SYN_ERR_CannotUse");
				}
				this.DeletedCount += 1;
			}
			this.SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
		}

		/// <summary>
		/// First-sync duplicate matching for contacts. An item already in the metadata store is not
		/// treated as a duplicate. Otherwise the store is searched by name, phone, email and
		/// messenger keys. On a hit, the source metadata takes over the duplicate's Suid, time and
		/// hash and replaces it in the store. The result tells the framework whether the two copies
		/// are identical, mergeable, conflicting or have nothing to merge.
		/// </summary>
		public override FirstSyncDuplicateState CheckDuplicate_forContact(ref ItemMetadata item, object sourceItem,
			out object targetItem)
		{
			this.SetLastProcessMethodInfo("Begin : CheckDuplicate_forContact");
			ItemContactMetadata sourceMetaItem = item as ItemContactMetadata;
			PhonebookItem rawSourceItem = sourceItem as PhonebookItem;

			targetItem = null;
			// Items already recorded were matched before and are not checked again.
			if (this.metadataStore.Has(sourceMetaItem.ItemId))
			{
				return FirstSyncDuplicateState.NoDuplicate;
			}

			ItemMetadata duplicateItem;
			if (this.metadataStore.TryGetDuplicateItem(sourceMetaItem.Uri, sourceMetaItem.MobileNumberUri,
				sourceMetaItem.EmailAddressUri, sourceMetaItem.MessengerAddressUri,
				out duplicateItem, _pbSettingInfo))
			{
				if (duplicateItem == null)
					return FirstSyncDuplicateState.NoDuplicate;

				PhonebookItem newContact = this.FindContact(item.Suid);
				if (newContact != null)
				{
					(duplicateItem as ItemContactMetadata).ItemOldData = newContact;
				}

				Dictionary<String, string> dataDic = null;
				if (rawSourceItem != null && (duplicateItem as ItemContactMetadata).ItemOldData != null)
				{
					dataDic = PhonebookSyncHelper.GetDataDiff(
						PhonebookSyncHelper.GetDataDictionary((duplicateItem as ItemContactMetadata).ItemOldData),
						PhonebookSyncHelper.GetDataDictionary(rawSourceItem));
				}

				// sourceMetaItem is the same object as item, so from here item.Suid holds the
				// matched server URI, and the later FindContact call fetches the server copy.
				sourceMetaItem.Suid = duplicateItem.Suid;
				sourceMetaItem.LastWriteTimeUtc = duplicateItem.LastWriteTimeUtc;
				sourceMetaItem.Hash = duplicateItem.Hash;
				sourceMetaItem.MappedItem = true;
				sourceMetaItem.ItemOldData = (duplicateItem as ItemContactMetadata).ItemOldData;
				metadataStore.ChangeItemInfo(duplicateItem, sourceMetaItem);
				this.AddedCount += 1;
				this.DebugLog(string.Format("Merged {0} {1} {2} {3}",
					sourceMetaItem.ItemId.ToString(), sourceMetaItem.Suid, sourceMetaItem.ChangeVersion.ToString(), sourceMetaItem.Uri));

				// An empty difference dictionary means every compared field is equal. A null
				// dictionary, which occurs when either side had no data, falls through to the
				// merge analysis.
				if (dataDic != null && dataDic.Count == 0)
				{
					return FirstSyncDuplicateState.TotallySame;
				}

				PhonebookItem targetContact = this.FindContact(item.Suid);
				if (targetContact == null)
					return FirstSyncDuplicateState.NoDuplicate;

				// The server copy is handed back through targetItem so the framework can compare
				// or merge it with the source.
				targetItem = targetContact;
				// Contact-ManualMerge
				Dictionary<String, string> mergeItemDic = null;
				mergeItemDic = PhonebookSyncHelper.GetMergeItemSource2Target(
					PhonebookSyncHelper.GetDataDictionary(rawSourceItem),
					PhonebookSyncHelper.GetDataDictionary(targetContact));

				if (mergeItemDic == null)
					return FirstSyncDuplicateState.SameButConflict;
				else if (mergeItemDic.Count > 0)
					return FirstSyncDuplicateState.SameCanMerge;
				else
					return FirstSyncDuplicateState.NoItemMerge;
			}
			this.SetLastProcessMethodInfo("Begin : CheckDuplicate_forContact");
			return FirstSyncDuplicateState.NoDuplicate;
		}

		/// <summary>
		/// Groups are matched only by name, which is held in the metadata Uri; an empty name never
		/// matches. A match is always reported as TotallySame and counted as an addition.
		/// </summary>
		public override FirstSyncDuplicateState CheckDuplicate_forGroup(ref ItemMetadata item, object sourceItem,
			out object targetItem)
		{
			this.SetLastProcessMethodInfo("Begin : CheckDuplicate_forGroup");
			ItemGroupMetadata sourceMetaItem = item as ItemGroupMetadata;

			targetItem = null;
			if (this.metadataStore.Has(sourceMetaItem.ItemId))
			{
				return FirstSyncDuplicateState.NoDuplicate;
			}
			ItemMetadata duplicateItem;
			if (sourceMetaItem.Uri.Length > 0 && this.metadataStore.TryGetDuplicateItem(sourceMetaItem.Uri, out duplicateItem))
			{
				if (duplicateItem == null)
					return FirstSyncDuplicateState.NoDuplicate;

				PhoneBookGroupItem newGroup = this.FindGroup(duplicateItem.Suid);
				if (newGroup != null)
				{
					(duplicateItem as ItemGroupMetadata).ItemOldData = newGroup;
				}
				sourceMetaItem.Suid = duplicateItem.Suid;
				sourceMetaItem.LastWriteTimeUtc = duplicateItem.LastWriteTimeUtc;
				sourceMetaItem.Hash = duplicateItem.Hash;
				sourceMetaItem.MappedItem = true;
				sourceMetaItem.ItemOldData = (duplicateItem as ItemGroupMetadata).ItemOldData;
				metadataStore.ChangeItemInfo(duplicateItem, sourceMetaItem);
				this.AddedCount += 1;
				this.DebugLog(string.Format("Merged {0} {1} {2} {3}",
					sourceMetaItem.ItemId.ToString(), sourceMetaItem.Suid, sourceMetaItem.ChangeVersion.ToString(), sourceMetaItem.Uri));
				return FirstSyncDuplicateState.TotallySame;
			}
			this.SetLastProcessMethodInfo("End : CheckDuplicate_forGroup");
			return FirstSyncDuplicateState.NoDuplicate;
		}

		/// <summary>
		/// Entry point for change enumeration. iSequence 1 runs the normal scan and any other value
		/// runs the manual-merge pass. Without a login it throws the localized retry message.
		/// </summary>
		protected override void FindLocalChanges(int iSequence)
		{
			this.SetLastProcessMethodInfo("Begin : FindLocalChanges");
			if (!IsLogin)
			{
				throw new Exception(Res.MSG_WebSyncLoginConnectFailRetry);
			}

			findLocalChange findFunc = null;
			if (iSequence == 1)
			{
				// A missing or zero revision, or a last sync date still at its default (year 1),
				// forces revision "0". This makes FindLocalChange_forContact walk the full contact
				// list instead of a delta.
				if (string.IsNullOrEmpty(lastAction.RevisionNumber) || Convert.ToInt32(lastAction.RevisionNumber) == 0 
					|| this._lastSyncedDate.Year == 1)
				{
					lastAction.RevisionNumber = "0";
				}
				findFunc = new findLocalChange(FindLocalChange_forContact);
			}
			else //merge
			{
				findFunc = new findLocalChange(FindLocalChangesManualMerge);
			}
			findFunc.Invoke(iSequence);
			this.SetLastProcessMethodInfo("End : FindLocalChanges");
		}

        /// <summary>
        /// Requests the contacts sync view since lastAction.RevisionNumber and turns it into
        /// metadata changes. With revision 0 the response lists every contact: unknown URIs are
        /// inserted with their name, phone, email and messenger keys, known ones are updated, and
        /// the collected URIs are passed to setDeleteMeta. With a revision above 0, only the add,
        /// update and remove entries are applied. The response's yahoo:rev then becomes the
        /// revision for the next request and for later writes.
        /// </summary>
        public override void FindLocalChange_forContact(int iSequence)
        {
            this.SetLastProcessMethodInfo("Begin : FindLocalChange_forContact");
            this.DebugLog("<===========start phonebook list. (FindLocalChangesNormal)");

            checkAuthExpired();

            int totalNumber = 0;
            int currentNumber = 0;
            try
            {
                // View and rev are added as query parameters before the authorization header is
                // computed, because the header is derived from the final URI.
                string getUriValue = string.Format(Link.CONTACTS, Consumer.AuthInfo.UserGuid);

                // revision number
                Hashtable yh = new Hashtable();
                yh.Add("view", "sync");
                yh.Add("rev", this.lastAction.RevisionNumber);
                yahooHttp.GetUriWithDefaultParams(getUriValue, ref getUriValue, ref yh);
                yahooHttp.setAuthorization_header = getAuthorizationHeader("GET", getUriValue);

                HttpWebResponse objResponse = yahooHttp.GetRequest(getUriValue);
                XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);

                YahooXml xmldoc = new YahooXml(xmlResponse);
                if (xmldoc == null)
                {
                    throw new Exception("error");
                }
                if (!xmldoc.IsRootName("contactsync"))
                {
                    throw new Exception("error");
                }

                // Progress totals are counted only for a full listing. In delta mode totalNumber
                // stays 0 unless groups are counted, which leads to the zero-total progress event
                // at the end.
                if (System.Convert.ToInt32(this.lastAction.RevisionNumber) == 0)
                {
                    XmlNodeList tmpNodes = xmldoc.GetSelectNodes("/contactsync/contacts");
                    if (tmpNodes != null && tmpNodes.Count > 0)
                    {
                        totalNumber += tmpNodes.Count;
                    }
                }

                // Groups come from the same response and are processed before contacts. They share
                // currentNumber, so progress runs continuously across both lists.
                if (this.SupportGroup)
                {
                    XmlNodeList tmpNodes = xmldoc.GetSelectNodes("/contactsync/categories");
                    if (tmpNodes != null && tmpNodes.Count > 0)
                    {
                        totalNumber += tmpNodes.Count;
                    }
                    FindLocalChange_forGroup(iSequence, totalNumber, ref currentNumber, xmldoc);
                }

                XmlNodeList nodes = null;
                if (System.Convert.ToInt32(this.lastAction.RevisionNumber) == 0)
                {
                    List<string> ids = null;
                    nodes = xmldoc.GetSelectNodes("/contactsync/contacts");
                    if (nodes != null && nodes.Count > 0)
                    {
                        DebugLog(string.Format("get contacts.result={0}", nodes.Count));

                        // Existing contact metadata keyed by URI, used to decide between an insert
                        // and an update.
                        Dictionary<string, object> metaList = getHashTable(SYNC_TABLES.PHONEBOOK);	// contact hash list
                        if (ids == null)
                        {
                            ids = new List<string>();
                        }
                        foreach (XmlNode addNod in nodes)
                        {
                            if (this.IsSyncCancel)
                            {
                                break;
                            }

                            string tmpArrrUri = xmldoc.GetAttributeValue(addNod, ATTR_URI);
                            ids.Add(tmpArrrUri);
                            string tmpUpdateT = xmldoc.GetAttributeValue(addNod, ATTR_UPDATED);

                            // DateTime.Parse throws on a missing or malformed updated attribute,
                            // which ends the scan through the catch below.
                            DateTime dtUpdateT = DateTime.Parse(tmpUpdateT);
                            if (!metaList.ContainsKey(tmpArrrUri))
                            {
                                setInsertMeta(tmpArrrUri, GetKeyName(addNod), GetKeyPhoneNumber(addNod), GetKeyEmailAddress(addNod)
                                    , GetKeyMessengerAddress(addNod), dtUpdateT);
                            }
                            else
                            {
                                setUpdateMeta(SYNC_TABLES.PHONEBOOK, tmpArrrUri, dtUpdateT, false);
                            }
                            currentNumber++;
                            callProgressEvent(currentNumber, totalNumber, iSequence);
                        }
                    }

                    // Receives every URI seen in this full listing.
                    setDeleteMeta(SYNC_TABLES.PHONEBOOK, ids);
                }
                else
                {
                    // Delta mode selects contacts entries by the value of their op child.
                    nodes = xmldoc.GetSelectNodes("contacts[op='add']");
                    if (nodes != null && nodes.Count > 0)
                    {
                        DebugLog(string.Format("get add contacts.ChildNodes={0}", nodes.Count));
                        foreach (XmlNode addNode in nodes)
                        {
                            string tmpArrrUri = xmldoc.GetAttributeValue(addNode, ATTR_URI);
                            string tmpUpdateT = xmldoc.GetAttributeValue(addNode, ATTR_UPDATED);
                            DateTime dtUpdateT = DateTime.Parse(tmpUpdateT);
                            setInsertMeta(tmpArrrUri, GetKeyName(addNode), GetKeyPhoneNumber(addNode), GetKeyEmailAddress(addNode),
                                GetKeyMessengerAddress(addNode), dtUpdateT);
                        }
                    }
                    nodes = xmldoc.GetSelectNodes("contacts[op='update']");
                    if (nodes != null && nodes.Count > 0)
                    {
                        DebugLog(string.Format("get update contacts.ChildNodes={0}", nodes.Count));
                        foreach (XmlNode upNode in nodes)
                        {
                            string tmpArrrUri = xmldoc.GetAttributeValue(upNode, ATTR_URI);
                            string tmpUpdateT = xmldoc.GetAttributeValue(upNode, ATTR_UPDATED);
                            DateTime dtUpdateT = DateTime.Parse(tmpUpdateT);
                            setUpdateMeta(SYNC_TABLES.PHONEBOOK, tmpArrrUri, dtUpdateT, false);
                        }
                    }
                    nodes = xmldoc.GetSelectNodes("contacts[op='remove']");
                    if (nodes != null && nodes.Count > 0)
                    {
                        DebugLog(string.Format("get remove contacts.ChildNodes={0}", nodes.Count));
                        foreach (XmlNode rNode in nodes)
                        {
                            // A removed entry carries only its id as its last child, so the URI is
                            // rebuilt from Link.CONTACT to match the stored Suid.
                            string rId = rNode.LastChild.InnerText;
                            string tmpArrrUri = string.Format(Link.CONTACT, Consumer.AuthInfo.UserGuid, rId);
                            setDeleteMeta(SYNC_TABLES.PHONEBOOK, tmpArrrUri);
                        }
                    }
                }
                // Stored in both modes, so the next sync and the CONTACT_SYNC bodies of later
                // writes start from this revision.
                this.lastAction.RevisionNumber = xmldoc.GetAttributeValue("yahoo:rev");
                DebugLog(string.Format("lastAction.RevisionNumber='{0}'", lastAction.RevisionNumber));
            }
            catch (Exception e)
            {
                DebugLog(e.ToString());
                // The checks run in this order because '502' also contains '50'. A 502 is classed
                // as a network error. Other text containing '50' or '202', or the server's
                // internal-error message, is classed as a server error. Everything else is classed
                // as other. The exception is then rethrown with its full text.
                if (e.ToString().Contains("502"))
                {
                    this.ErrorReason = Error_Reason.NETWORKERROR;
                }
                else if (e.ToString().Contains("50") || e.ToString().Contains("202") || e.ToString().Contains("Server internal error"))
                {
                    this.ErrorReason = Error_Reason.SERVERERROR;
                }
                else
                {
                    this.ErrorReason = Error_Reason.OTHERERROR;
                }
                throw new Exception(e.ToString());
            }
              
            DebugLog("<===========end phonebook list.");
            // When nothing was counted, a progress event with zero totals is raised, using 10 plus
            // the sequence number as its stage.
            if (totalNumber == 0)
            {
                callProgressEvent(0, 0, 10 + iSequence);
            }
            this.SetLastProcessMethodInfo("End : FindLocalChange_forContact");
        }

		/// <summary>
		/// Rebuilds _groupList from the categories in the sync response passed as obj, a YahooXml.
		/// New group URIs are inserted into metadata, and known ones are updated only when the
		/// stored name (the metadata Uri) differs from the current name. Group metadata is read
		/// from and written to the WORK_CALENDER table. Any failure is logged and rethrown as the
		/// login retry message.
		/// </summary>
		public override void FindLocalChange_forGroup(int iSequence, int iTotal, ref int iCurrent, object obj)
		{
			this.SetLastProcessMethodInfo("Begin : FindLocalChange_forContact");
			YahooXml doc = obj as YahooXml;

			List<string> ids = null;
			this.DebugLog("<===========start group list. (FindLocalChangesNormal_Group)");

			try
			{
				if (this._groupList == null)
				{
					this._groupList = new Dictionary<string, PhoneBookGroupItem_Custom>();
				}
				else
				{
					this._groupList.Clear();
				}

				XmlNodeList list = doc.GetSelectNodes("/contactsync/categories");
				if (list != null && list.Count > 0)
				{
					DebugLog(string.Format("get categories.result={0}", list.Count));
					Dictionary<string, object> metaList = this.getHashTable(SYNC_TABLES.WORK_CALENDER);	// group hash list
					if (ids == null)
					{
						ids = new List<string>();
					}
					foreach (XmlNode node in list)
					{
						if (this.IsSyncCancel)
						{
							break;
						}
						// Must run before the name lookup below, which reads the entry this call
						// adds to _groupList.
						this.XmlToGroupItem(doc, node);

						string tmpArrrUri = doc.GetAttributeValue(node, ATTR_URI);
						ids.Add(tmpArrrUri);
						string tmpGroupName = this._groupList[tmpArrrUri].GroupItem.GroupName;
						string tmpUpdated = doc.GetAttributeValue(node, ATTR_UPDATED);

						DateTime dtUpdated = DateTime.Parse(tmpUpdated);
						if (!metaList.ContainsKey(tmpArrrUri))
						{
							this.setInsertMeta_Group(tmpArrrUri, tmpGroupName, dtUpdated);
						}
						else if ((metaList[tmpArrrUri] as ItemGroupMetadata).Uri != tmpGroupName)
						{
							this.setUpdateMeta(SYNC_TABLES.WORK_CALENDER, tmpArrrUri, dtUpdated, true);
						}
						iCurrent++;
						this.callProgressEvent(iCurrent, iTotal, iSequence);
					}
				}
			}
			catch (Exception e)
			{
				DebugLog(e.ToString());
				throw new Exception(Res.MSG_WebSyncLoginConnectFailRetry);
			}

			// Runs after the loop even when no categories were returned; ids is still null in that
			// case.
			this.setDeleteMeta(SYNC_TABLES.WORK_CALENDER, ids);
			
			this.DebugLog("<===========end group list.");
			this.SetLastProcessMethodInfo("End : FindLocalChange_forContact");
		}


		/// <summary>
		/// Second pass after a first sync with manual merge. For each Suid collected in
		/// lstFirstCustomSyncSuid, the metadata version is reset to (0, current tick count) and its
		/// time is copied from the server contact, so the framework sees those items as changed.
		/// The list is then emptied, so the pass acts once per collection.
		/// </summary>
		private void FindLocalChangesManualMerge(int iSequence)
		{
			this.SetLastProcessMethodInfo("Begin : FindLocalChangesManualMerge");
			ulong tc = _tickCount;
			bool bFindOne = false;
			ItemMetadata ori = null;
			foreach (string strSuid in this.lstFirstCustomSyncSuid)
			{
				bFindOne = this.metadataStore.TryGetItem(strSuid, out ori);
				if (bFindOne)
				{
					PhonebookItem origin = this.FindContact(strSuid);
					if (origin != null)
					{
						ori.ChangeVersion = new SyncVersion(0, tc);
						ori.LastWriteTimeUtc = origin.LastModificationTime;
						this.metadataStore.SetItemInfo(ori);
					}
				}
			}
			this.lstFirstCustomSyncSuid.Clear();
			this.SetLastProcessMethodInfo("End : FindLocalChangesManualMerge");
		}

		/// <summary>
		/// Prepares the category body for InsertGroup. It removes the characters
		/// GetValideCategoryName rejects, shortens and de-duplicates the name with
		/// GetValidGroupName, writes the result back into kiesItem.GroupName, and stores a category
		/// element in _xmlActionBody. obj2 is not read. Example: 'My Friends (old)' becomes
		/// 'MyFriendsold'.
		/// </summary>
		public override bool kiesGroup2target(object obj1, object obj2)
		{
			PhoneBookGroupItem kiesItem = obj1 as PhoneBookGroupItem;
			if (kiesItem == null)
			{
				return false;
			}

			DebugLog(string.Format("kiesGroup2target item.GroupName='{0}'", CheckNullString(kiesItem.GroupName)));

			// valid check
			string tmpGroup = this.GetValideCategoryName(kiesItem.GroupName);
			kiesItem.GroupName = tmpGroup = GetValidGroupName(tmpGroup, kiesItem.RecordID);

			// ReplaceXmlSymbol escapes & and the listed punctuation. < and > need no escaping here
			// because GetValideCategoryName has already removed them.
			_xmlActionBody = string.Format("<category><name>{0}</name></category>",
				ReplaceXmlSymbol(tmpGroup));
			return true;
		}

		/// <summary>
		/// Builds the fields request for one contact. When usingSync is true, obj2 must be an XML
		/// string such as a contacts element holding op add and a refid, and the fields are
		/// appended to its root. The result goes to _xmlActionBody. Data is appended in a fixed
		/// order until IsFullFields reports 48 fields, so the data written last, custom entries
		/// first of all, is dropped first. Returns false only for a non-PhonebookItem or a document
		/// without a root.
		/// </summary>
		public override bool kiesContact2target(object obj1, object obj2)
		{
			PhonebookItem kiesItem = obj1 as PhonebookItem;
			string strData = obj2 as string;
			if (kiesItem == null)
			{
				return false;
			}
			DebugLog(string.Format("kiesContact2target item.FirstName='{0}', item.LastName='{1}'",
				CheckNullString(kiesItem.FirstName), CheckNullString(kiesItem.LastName)));

			XmlDocument retXmlDoc = new XmlDocument();
			if (this.usingSync)
			{
				// LoadXml throws on malformed input, and the exception reaches the caller's try
				// block.
				retXmlDoc.LoadXml(strData);
			}
			else
			{
				retXmlDoc.LoadXml(XmlMarkup.HEADER_CONTACTS);
			}

			if (retXmlDoc == null)
				return false;
			XmlElement rootElement = retXmlDoc.DocumentElement;
			if (rootElement == null)
				return false;

			// Reset for each contact. Any name, nickname, phone, link or email written below sets
			// it again.
			_bcanAdd = false;
			// group
			if (this.SupportGroup && kiesItem.Groups != null && kiesItem.Groups.Count > 0)
			{
				int iCount = 0;
				XmlNodeList tmpNodeList = rootElement.GetElementsByTagName(Fields.CATEGORIES);
				string tmpdata = string.Format("SupportGroup : '{0} {1}' - grouplist : ",
					CheckNullString(kiesItem.FirstName), CheckNullString(kiesItem.LastName));
				foreach (PhoneBookGroupItem tmpGroup in kiesItem.Groups)
				{
					// Stops adding once more than MaxGroupsPerContact groups have been linked.
					// Groups that FindGroupItemByName cannot find by their name are neither linked
					// nor counted.
					if (iCount > Validity.MaxGroupsPerContact)
					{
						break;
					}
					XmlElement tmpNodeElm = this.MakeElement(ref retXmlDoc, ref rootElement, Fields.CATEGORIES);
					if (tmpNodeElm == null)
					{
						break;
					}
					PhoneBookGroupItem groupItem = this.FindGroupItemByName(tmpGroup.GroupName);
					if (groupItem != null)
					{
						// Each link is a categories element holding op addTo and the group's
						// server record id.
						this.MakeElement(ref retXmlDoc, ref tmpNodeElm, "op", "addTo");
						this.MakeElement(ref retXmlDoc, ref tmpNodeElm, "id", groupItem.RecordID.ToString());
						iCount++;
						tmpdata += "'" + groupItem.GroupName + "', ";
					}
				}
				DebugLog(tmpdata);
			}

			//name
			this.ConvertNameKiesToYahoo(kiesItem, ref retXmlDoc);

			// NickName
			if (!string.IsNullOrEmpty(kiesItem.NickName))
			{
				this.DefaultElement(ref retXmlDoc, Fields.NICKNAME, kiesItem.NickName);
				_bcanAdd = true;
			}

			// Phone
			foreach(TelNumbers telNum in kiesItem.TelNum)
			{
				// Each list loop stops at the first entry with an empty value, so later entries in
				// that list are not sent.
				if (string.IsNullOrEmpty(telNum.Value)) break;
				this.DefaultElement(ref retXmlDoc, Fields.PHONE, telNum.Value, 
					this.ConvertTelTypeKiesToYahoo(telNum.Type));
				_bcanAdd = true;
			}

			// Link
			foreach (NormalData url in kiesItem.Url)
			{
				if (string.IsNullOrEmpty(url.Value)) break;
				// Every link is sent with the flag PERSONAL. ParsingData reads links back as
				// ADDR_HOME whatever the flag.
				this.DefaultElement(ref retXmlDoc, Fields.LINK, url.Value, "PERSONAL");
				_bcanAdd = true;
			}

			// Address
			foreach (Addresses address in kiesItem.Address)
			{
				// An address with all seven parts empty ends the loop. Street, PO box and
				// extension are joined with single spaces into one street element: 'Main St', ''
				// and 'Apt 2' give 'Main St  Apt 2'. On the way back the whole string goes into
				// AddrStreet.
				if (string.IsNullOrEmpty(address.AddrCountry) && string.IsNullOrEmpty(address.AddrRegion) &&
					string.IsNullOrEmpty(address.AddrLocality) && string.IsNullOrEmpty(address.AddrStreet) &&
					string.IsNullOrEmpty(address.AddrExt) && string.IsNullOrEmpty(address.AddrPobox) &&
					string.IsNullOrEmpty(address.AddrPostalCode)) break;
				XmlElement addrElm = this.DefaultElement(ref retXmlDoc, Fields.ADDRESS, null,
					this.ConvertAddressTypeKiesToYahoo(address.Type));
				// Null means the 48-field limit was reached, so no further address fits.
				if (addrElm == null)
					break;
				this.MakeElement(ref retXmlDoc, ref addrElm, Fields.Addresses.COUNTRY, address.AddrCountry);
				this.MakeElement(ref retXmlDoc, ref addrElm, Fields.Addresses.STATE, address.AddrRegion);
				this.MakeElement(ref retXmlDoc, ref addrElm, Fields.Addresses.CITY, address.AddrLocality);
				this.MakeElement(ref retXmlDoc, ref addrElm, Fields.Addresses.STREET, 
					address.AddrStreet + " " + address.AddrPobox + " " + address.AddrExt);
				this.MakeElement(ref retXmlDoc, ref addrElm, Fields.Addresses.POSTALCODE, address.AddrPostalCode);
			}

			// Messenger
			foreach (NormalData messenger in kiesItem.Messenger)
			{
				if (string.IsNullOrEmpty(messenger.Value)) break;
				// Yahoo-phone IDs use the yahooid type. Custom types written as 'Custom(NAME)' are
				// sent as otherid only for the seven names listed, so 'Custom(AOL)' gets the flag
				// 'AOL'. Other types go through ConvertMessengerTypeKiesToYahoo, where '0' means
				// no flag exists and the entry is skipped. ParsingData turns otherid flags that
				// map to TEXT_LINE, such as AOL, back into custom(AOL).
				if (messenger.Type == CommonTypeElement.TYPE.YAHOOPHONE)
				{
					DefaultElement(ref retXmlDoc, Fields.YAHOOID, messenger.Value);
				}
				else if (messenger.Type == CommonTypeElement.TYPE.TEXT_HOMEPAGE)
				{
					// The wrapper 'Custom(' or 'custom(' and the closing parenthesis are removed,
					// leaving the bare name; a name containing '#' is not sent.
					var Type = new StringBuilder(messenger.TypeString).
                        Replace("Custom(", null).Replace("custom(", null).Replace(")", null).ToString();
                    if (!Type.Contains("#") && (Type.Equals("AOL") || Type.Equals("IRC") || Type.Equals("ICQ") ||
						Type.Equals("QQ") || Type.Equals("SKYPE") || Type.Equals("ALIWANGWANG") || Type.Equals("YJP")))
						DefaultElement(ref retXmlDoc, Fields.OTHERID, messenger.Value, Type);
				}
				else
				{
					string tmpMessengerType = this.ConvertMessengerTypeKiesToYahoo(messenger.Type);
					if (tmpMessengerType != "0")
						DefaultElement(ref retXmlDoc, Fields.OTHERID, messenger.Value, tmpMessengerType);
				}
			}

			// Birthday and Anniversary
			if (!string.IsNullOrEmpty(kiesItem.Birthday.ToString()) && this.IsValidDateForYahoo(kiesItem.Birthday))
			{
				XmlElement bdayElm = this.DefaultElement(ref retXmlDoc, Fields.BIRTHDAY, null);
				if (bdayElm != null)
				{
					this.MakeElement(ref retXmlDoc, ref bdayElm, Fields.yahooDate.DAY, kiesItem.Birthday.Day.ToString());
					this.MakeElement(ref retXmlDoc, ref bdayElm, Fields.yahooDate.MONTH, kiesItem.Birthday.Month.ToString());
					this.MakeElement(ref retXmlDoc, ref bdayElm, Fields.yahooDate.YEAR, kiesItem.Birthday.Year.ToString());
				}
			}
			if (!string.IsNullOrEmpty(kiesItem.Anniversary.ToString()) && this.IsValidDateForYahoo(kiesItem.Anniversary))
			{
				XmlElement annivElm = this.DefaultElement(ref retXmlDoc, Fields.ANNIVERSARY, null);
				if (annivElm != null)
				{
					this.MakeElement(ref retXmlDoc, ref annivElm, Fields.yahooDate.DAY, kiesItem.Anniversary.Day.ToString());
					this.MakeElement(ref retXmlDoc, ref annivElm, Fields.yahooDate.MONTH, kiesItem.Anniversary.Month.ToString());
					this.MakeElement(ref retXmlDoc, ref annivElm, Fields.yahooDate.YEAR, kiesItem.Anniversary.Year.ToString());
				}
			}

			// Only the first organization is used: its name, or its department when the name is
			// empty.
			foreach (Organization tmpCompany in kiesItem.CompanyList)
			{
				if (string.IsNullOrEmpty(tmpCompany.Name) && string.IsNullOrEmpty(tmpCompany.Department)) break;
				this.DefaultElement(ref retXmlDoc, Fields.COMPANY,
					(string.IsNullOrEmpty(tmpCompany.Name))
					? tmpCompany.Department : tmpCompany.Name);
				break;
			}

			if (!string.IsNullOrEmpty(kiesItem.JobTitle))
			{
				this.DefaultElement(ref retXmlDoc, Fields.JOBTITLE, kiesItem.JobTitle);
			}

			foreach (NormalData email in kiesItem.Email)
			{
				if (string.IsNullOrEmpty(email.Value)) break;
				if (email.Value.IndexOf("@") != -1)
                {
                    if (email.Value == this.GetValideEmailName(email.Value))
                    {
                        this.DefaultElement(ref retXmlDoc, Fields.EMAIL, email.Value);
                        _bcanAdd = true;
                    }
                }
            }

			// Only the first memo is sent, as notes.
			foreach (NormalData memo in kiesItem.MemoList)
			{
				if (string.IsNullOrEmpty(memo.Value)) break;
				this.DefaultElement(ref retXmlDoc, Fields.NOTES, memo.Value);
				break;
			}

			// userdef fields
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.ReadingFirstName, Fields.USERDEF[0]);
			// Each non-empty extra field becomes a custom entry titled with its USERDEF name, and
			// ParsingData reads these entries back by the same index.
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.ReadingLastName, Fields.USERDEF[1]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.ReadingMiddleName, Fields.USERDEF[2]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.FilterName, Fields.USERDEF[3]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.GovermentID, Fields.USERDEF[4]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.Account, Fields.USERDEF[5]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.AsisstantNumber, Fields.USERDEF[6]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.BloodType, Fields.USERDEF[7]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.Spouse, Fields.USERDEF[8]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.Children, Fields.USERDEF[9]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.Manager, Fields.USERDEF[10]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.AssistantName, Fields.USERDEF[11]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.CustomerID, Fields.USERDEF[12]);
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.Hobby, Fields.USERDEF[13]);
			// ParsingData has no branch for USERDEF[14], so on the way back MiddleName comes only
			// from the name element.
			this.DefaultElementCustom(ref retXmlDoc, Fields.CUSTOM, kiesItem.MiddleName, Fields.USERDEF[14]);

			// Makes sure the request carries at least one identifying field.
			if (!_bcanAdd)
			{
				DefaultElement(ref retXmlDoc, Fields.NICKNAME, "No name");
			}
			// strData is a by-value parameter, so only _xmlActionBody carries the result back to
			// callers.
			_xmlActionBody = strData = retXmlDoc.InnerXml.ToString();
			return true;
		}

		/// <summary>
		/// Cuts a name to 15 characters and makes it unique among cached groups by replacing its
		/// tail with _1, _2 and so on, rescanning from the start after each change. Entries with
		/// the same positive RecordID are the group itself and do not clash. Example:
		/// 'FamilyFriendsGroup' becomes 'FamilyFriendsGr'; if another group already uses that name,
		/// two characters are dropped and '_1' is added, giving 'FamilyFriends_1'. Without a cache
		/// the name is returned unchanged.
		/// </summary>
		private string GetValidGroupName(string groupName, int recordID)
		{
			if (this._groupList == null)
			{
				return groupName;
			}
			string validGroupName = groupName;

			if (validGroupName.Length > 15)
			{
				validGroupName = validGroupName.Substring(0, 15);
			}
			if (groupName != validGroupName)
			{
				DebugLog(string.Format("convertValideGroup - too long group name. " +
					"so changed group name '{0}' to '{1}'.",
					groupName, validGroupName));
				groupName = validGroupName;
			}

			bool bCheckRepeat = true;
			int repeatIndex = 1;
			while (bCheckRepeat)
			{
				bool bFindSame = false;
				foreach (KeyValuePair<string, PhoneBookGroupItem_Custom> groupCustom in this._groupList)
				{
					if (groupCustom.Value.GroupItem.RecordID <= 0 ||
						recordID != groupCustom.Value.GroupItem.RecordID)
					{
						if (groupCustom.Value.GroupItem.GroupName == validGroupName)
						{
							validGroupName = validGroupName.Substring(0,
								validGroupName.Length - (repeatIndex >= 10 ? 3 : 2));
							validGroupName += string.Format("_{0}", repeatIndex++);
							bFindSame = true;
							break;
						}
					}
				}
				if (!bFindSame)
				{
					bCheckRepeat = false;
				}
			}

			if (groupName != validGroupName)
			{
				DebugLog(string.Format("convertValideGroup - have same group name. " +
					"so changed group name '{0}' to '{1}'.",
					groupName, validGroupName));
			}
			return validGroupName;
		}
		/// <summary>
		/// Removes the characters the category name may not contain, including slashes, spaces,
		/// quotes, brackets, &lt; and &gt;. A null or empty name becomes an empty string, and any
		/// change is logged.
		/// </summary>
		private string GetValideCategoryName(string original)
		{
			if (string.IsNullOrEmpty(original))
				return string.Empty;

			string targetName = original;
			targetName = targetName.Replace("/", "");
			targetName = targetName.Replace("@", "");
			targetName = targetName.Replace(":", "");
			targetName = targetName.Replace(";", "");
			targetName = targetName.Replace("{", "");
			targetName = targetName.Replace("}", "");
			targetName = targetName.Replace("(", "");
			targetName = targetName.Replace(")", "");
			targetName = targetName.Replace("<", "");
			targetName = targetName.Replace(">", "");
			targetName = targetName.Replace(" ", "");
			targetName = targetName.Replace(",", "");
			targetName = targetName.Replace("'", "");
			targetName = targetName.Replace("\"", "");

			if (original != targetName)
			{
				this.DebugLog(string.Format("getValideCategoryName original.GroupName='{0}' => convert to '{1}'",
					original, targetName));
			}
			return targetName;
		}

		/// <summary>
		/// Removes the characters the email check rejects. kiesContact2target compares the result
		/// with the original and skips any address that changed.
		/// </summary>
		private string GetValideEmailName(string original)
		{
			if (string.IsNullOrEmpty(original))
				return string.Empty;

			string targetName = original;
			targetName = targetName.Replace("!", "");
			targetName = targetName.Replace("#", "");
			targetName = targetName.Replace("$", "");
			targetName = targetName.Replace("%", "");
			targetName = targetName.Replace("^", "");
			targetName = targetName.Replace("&", "");
			targetName = targetName.Replace("(", "");
			targetName = targetName.Replace(")", "");
			targetName = targetName.Replace("<", "");
			targetName = targetName.Replace(">", "");
			targetName = targetName.Replace(",", "");
			targetName = targetName.Replace("*", "");
			targetName = targetName.Replace("|", "");
			targetName = targetName.Replace("~", "");
			targetName = targetName.Replace("+", "");
			targetName = targetName.Replace("=", "");

			if (original != targetName)
			{
				this.DebugLog(string.Format("getValideEmailName original.EmailName='{0}' => convert to '{1}'",
					original, targetName));
			}
			return targetName;
		}

		/// <summary>
		/// Maps phone subtypes onto the service's flags. Several types share one flag, so CELL_GM
		/// goes out as MOBILE and comes back as CELL. Unlisted types are sent as EXTERNAL.
		/// </summary>
		private string ConvertTelTypeKiesToYahoo(TelNumbers.TEL_TYPE type)
		{
			switch (type)
			{
				case TelNumbers.TEL_TYPE.CELL:
				case TelNumbers.TEL_TYPE.CELL_GM:
				case TelNumbers.TEL_TYPE.MMS:
					return "MOBILE";

				case TelNumbers.TEL_TYPE.HOME_VOICE:
				case TelNumbers.TEL_TYPE.HOME_MSG:
				case TelNumbers.TEL_TYPE.HOME_VIDEO:
				case TelNumbers.TEL_TYPE.HOME_CALL:
					return "HOME";

				case TelNumbers.TEL_TYPE.OFFICE_VOICE:
				case TelNumbers.TEL_TYPE.OFFICE_MSG:
				case TelNumbers.TEL_TYPE.OFFICE_VIDEO:
					return "WORK";

				case TelNumbers.TEL_TYPE.PAGER:
				case TelNumbers.TEL_TYPE.PAGER_GM:
					return "PAGER";

				case TelNumbers.TEL_TYPE.HOME_FAX:
				case TelNumbers.TEL_TYPE.OFFICE_FAX:
				case TelNumbers.TEL_TYPE.FAX:
					return "FAX";
				default:
					return "EXTERNAL";
			}
		}
        /// <summary>
        /// Home types map to HOME; every other type, including unlisted ones, maps to WORK.
        /// </summary>
        private string ConvertAddressTypeKiesToYahoo(CommonTypeElement.TYPE type)
        {
            switch (type)
            {
                case CommonTypeElement.TYPE.ADDR_HOME:
                case CommonTypeElement.TYPE.HOME:
                    return "HOME";

                case CommonTypeElement.TYPE.ADDR_WORK:
                case CommonTypeElement.TYPE.OFFICE:
                    return "WORK";

                default:
                    return "WORK";
            }
        }
		/// <summary>
		/// Returns '0' for types the service has no flag for, and kiesContact2target skips those
		/// entries.
		/// </summary>
		private string ConvertMessengerTypeKiesToYahoo(CommonTypeElement.TYPE type)
		{
			switch (type)
			{
				case CommonTypeElement.TYPE.TEXT_MSN:
					return "MSN";
				case CommonTypeElement.TYPE.GOOGLE:
					return "GOOGLE";
				case CommonTypeElement.TYPE.ICQ:
					return "ICQ";
				case CommonTypeElement.TYPE.JABBER:
					return "JABBER";
				case CommonTypeElement.TYPE.QQ:
					return "QQ";
				case CommonTypeElement.TYPE.SKYPE:
					return "SKYPE";
				case CommonTypeElement.TYPE.YAHOOPHONE:
					return "YAHOOPHONE";
				default:
					return "0";
			}
		}

		/// <summary>
		/// Writes a name entry only when at least one of the five name parts is set. Empty or null
		/// parts still get their child elements, and both sound elements are always written empty.
		/// </summary>
		private void ConvertNameKiesToYahoo(PhonebookItem item, ref XmlDocument xmldoc)
		{
			if (!string.IsNullOrEmpty(item.FirstName) || !string.IsNullOrEmpty(item.MiddleName) ||
				!string.IsNullOrEmpty(item.LastName) || !string.IsNullOrEmpty(item.TitleName) ||
				!string.IsNullOrEmpty(item.SuffixName))
			{
				XmlElement retElm = this.DefaultElement(ref xmldoc, Fields.NAME, null);
				if (retElm == null)
					return;
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.GIVEN, item.FirstName);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.MIDDLE, item.MiddleName);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.FAMILY, item.LastName);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.PREFIX, item.TitleName);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.SUFFIX, item.SuffixName);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.GIVENSOUND, string.Empty);
				this.MakeElement(ref xmldoc, ref retElm, Fields.Names.FAMILYSOUND, string.Empty);
				_bcanAdd = true;
			}
		}

		/// <summary>
		/// Accepts only years 1902 to 2037, since the day and month checks always hold for a
		/// DateTime. ConvertDateYahooToKies applies the same range on the way back.
		/// </summary>
		private bool IsValidDateForYahoo(DateTime dt)
		{
			if (1 <= dt.Day && dt.Day <= 31 && 1 <= dt.Month && dt.Month <= 12 &&
				1902 <= dt.Year && dt.Year <= 2037)
				return true;
			return false;
		}

		/// <summary>
		/// Appends an empty element without any size check.
		/// </summary>
		private XmlElement MakeElement(ref XmlDocument xmldoc, ref XmlElement xmlParent, string elementName)
		{
			XmlElement xmlElm = xmldoc.CreateElement(elementName);
			xmlParent.AppendChild(xmlElm);
			return xmlElm;
		}
		/// <summary>
		/// Returns the text unchanged when its UTF-8 encoding is at most 4095 bytes; otherwise only
		/// the first 4095 bytes are decoded. Null or empty input gives an empty string.
		/// </summary>
		private string CheckTextValueLength(string textvalue)
		{
			if (string.IsNullOrEmpty(textvalue))
				return string.Empty;

			// check and conversion (length is bigger than 4095(4KB) byte)
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] encVal = encoding.GetBytes(textvalue);
			if (encVal != null && encVal.Length > Validity.MaxTextValue)
			{
				string tmpVal = encoding.GetString(encVal, 0, Validity.MaxTextValue);
				return tmpVal;
			}
			return textvalue;
		}
		/// <summary>
		/// Appends addele to originalele only if their combined inner XML stays below 4095 UTF-8
		/// bytes, and reports whether it fit. Two empty elements always fit.
		/// </summary>
		private bool CheckXmlValueLength(XmlElement originalele, XmlElement addele)
		{
			string strOriginalData = originalele.InnerXml.ToString();
			string strAddData = addele.InnerXml.ToString();
			if (string.IsNullOrEmpty(strOriginalData) &&
				string.IsNullOrEmpty(strAddData))
				return true;
			// check and conversion (length is bigger than 4095(4KB) byte)
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] encVal = encoding.GetBytes(strOriginalData + strAddData);
			if (encVal != null && encVal.Length >= Validity.MaxXmlValue)
			{
				return false;
			}
			originalele.AppendChild(addele);
			return true;
		}


		/// <summary>
		/// Creates an element with text and appends it. The protocol elements op, id, type and
		/// flags keep their value as given; other text is cut to 4095 UTF-8 bytes, and postal codes
		/// to 90 characters. Children of a value element also pass through CheckXmlValueLength, and
		/// when their combined size is too large the element is dropped and null is returned. A
		/// null value gives an empty element.
		/// </summary>
		private XmlElement MakeElement(ref XmlDocument xmldoc, ref XmlElement xmlParent, string elementName, string elementValue)
		{
			XmlElement xmlElm = xmldoc.CreateElement(elementName);
			if (elementValue != null)
			{
				if (elementName != "op" && elementName != "id" && elementName != "type" && elementName != "flags")
				{
					xmlElm.InnerText = this.CheckTextValueLength(elementValue);
					if (elementName == Fields.Addresses.POSTALCODE && xmlElm.InnerText.Length > 90)
						xmlElm.InnerText = xmlElm.InnerText.Substring(0, 90);
				}
				else
				{
					xmlElm.InnerText = elementValue;
				}
			}
			if (xmlParent.Name == "value")
			{
				if (!this.CheckXmlValueLength(xmlParent, xmlElm))
				{
					string tmpElmData = elementValue;
					if (string.IsNullOrEmpty(tmpElmData))
						return null;
					// Only the log text is shortened: a value over 50 characters is cut to 47
					// characters plus '...'.
					if (tmpElmData.Length > 50)
						tmpElmData = tmpElmData.Substring(0, 47) + "...";
					this.DebugLog(string.Format("makeElement elementName='{0}', length={1}, " +
						"elementValue='{2}' except this data. because of too large for each contact.",
						elementName, elementValue.Length, tmpElmData));
					return null;
				}
			}
			xmlParent.AppendChild(xmlElm);
			return xmlElm;
		}
		/// <summary>
		/// Counts fields elements anywhere under the root. At MaxFieldPerContact (48) the contact
		/// counts as full.
		/// </summary>
		private bool IsFullFields(XmlDocument xmldoc)
		{
			XmlElement rootElement = xmldoc.DocumentElement;
			XmlNodeList fieldsList = rootElement.GetElementsByTagName("fields");
			if (fieldsList.Count >= Validity.MaxFieldPerContact)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Appends a fields element to the root holding an op add (when usingSync is set), a type
		/// and a value, and returns the value element. Callers add child elements to it for
		/// compound values such as name, address or dates. Returns null once the contact has 48
		/// fields, and every caller treats that as the field being skipped.
		/// </summary>
		private XmlElement DefaultElement(ref XmlDocument xmldoc, string typeData, string valueData)
		{
			if (IsFullFields(xmldoc))
				return null;

			XmlElement rootElement = xmldoc.DocumentElement;
			XmlElement tmpFieldsElement = this.MakeElement(ref xmldoc, ref rootElement, "fields");

			//add
			if (this.usingSync)
			{
				this.MakeElement(ref xmldoc, ref tmpFieldsElement, "op", "add");
			}
			this.MakeElement(ref xmldoc, ref tmpFieldsElement, "type", typeData);
			XmlElement valueElement = this.MakeElement(ref xmldoc, ref tmpFieldsElement, "value", valueData);
			return valueElement;
		}
		/// <summary>
		/// Same as the three-argument overload, with a flags element added after the value for the
		/// subtype: phone kind, link kind, address kind or messenger service.
		/// </summary>
		private XmlElement DefaultElement(ref XmlDocument xmldoc, string typeData, string valueData, string flagsData)
		{
			if (IsFullFields(xmldoc))
				return null;

			XmlElement rootElement = xmldoc.DocumentElement;
			XmlElement tmpFieldsElement = this.MakeElement(ref xmldoc, ref rootElement, "fields");

			//add
			if (this.usingSync)
			{
				this.MakeElement(ref xmldoc, ref tmpFieldsElement, "op", "add");
			}
			this.MakeElement(ref xmldoc, ref tmpFieldsElement, "type", typeData);
			XmlElement valueElement = this.MakeElement(ref xmldoc, ref tmpFieldsElement, "value", valueData);
			this.MakeElement(ref xmldoc, ref tmpFieldsElement, "flags", flagsData);
			return valueElement;
		}
		/// <summary>
		/// Custom entry, skipped when the value is empty or the contact is full. The title element
		/// carries the USERDEF name, which targetContact2kies reads back into ParsingData's flags
		/// parameter.
		/// </summary>
		private XmlElement DefaultElementCustom(ref XmlDocument xmldoc, string typeData, string valueData, string titleData)
		{
			if (string.IsNullOrEmpty(valueData))
				return null;

			if (IsFullFields(xmldoc))
				return null;

			XmlElement rootElement = xmldoc.DocumentElement;
			XmlElement tmpFieldsElement = this.MakeElement(ref xmldoc, ref rootElement, "fields");

			//add
			if (this.usingSync)
			{
				this.MakeElement(ref xmldoc, ref tmpFieldsElement, "op", "add");
			}
			this.MakeElement(ref xmldoc, ref tmpFieldsElement, "type", typeData);
			XmlElement valueElement = this.MakeElement(ref xmldoc, ref tmpFieldsElement, "value", valueData);
			this.MakeElement(ref xmldoc, ref tmpFieldsElement, "title", titleData);
			return valueElement;
		}

		/// <summary>
		/// Appends to xmldata a remove op for each existing field id of the server contact, so
		/// ModifyContact's update replaces all fields with the ones kiesContact2target adds. When
		/// the contact has a yahooid field, only the other fields are listed and the method returns
		/// before the group step. Otherwise, when groups are supported, each server category the
		/// item no longer lists gets a removeFrom op. Errors are logged.
		/// </summary>
		private bool RemoveAllFields(YahooXml xmldoc, PhonebookItem item, ref string xmldata)
		{
			string strLabel = "<fields><op>remove</op><id>{0}</id></fields>";
			try
			{
				// A yahooid field is kept through an update; only fields of other types are
				// removed.
				if (xmldoc.OuterXml.IndexOf("<type>yahooid</type>") >= 0)
				{
					// get all phonenumbers
					XmlNodeList nodeList = xmldoc.GetSelectNodes("fields[type!='yahooid']");
					if (nodeList != null && nodeList.Count == 0)
						return true;

					foreach (XmlNode fieldNode in nodeList)
					{
						string strID = "";
						foreach (XmlNode dataNode in fieldNode)
						{
							if (dataNode.Name == "id")
							{
								strID = dataNode.InnerText;
								break;
							}
						}
						if (!string.IsNullOrEmpty(strID))
						{
							xmldata += string.Format(strLabel, strID);
						}
					}
					return true;
				}
				else
				{
					XmlNodeList nodeList = xmldoc.GetSelectNodes("/contact/fields/id");
					if (nodeList != null && nodeList.Count > 0)
					{
						foreach (XmlNode dataNode in nodeList)
						{
							xmldata += string.Format(strLabel, dataNode.InnerText);
						}
					}
				}

				if (SupportGroup)
				{
					XmlNodeList groupNodeList = xmldoc.GetSelectNodes("/contact/categories");
					if (groupNodeList != null && groupNodeList.Count > 0)
					{
						foreach (XmlNode dataNode in groupNodeList)
						{
							string strID = "";
							string strName = "";
							foreach (XmlNode dataNode2 in dataNode.ChildNodes)
							{
								if (dataNode2.Name == "id")
								{
									strID = dataNode2.InnerText;
								}
								else if (dataNode2.Name == "name")
								{
									strName = dataNode2.InnerText;
								}
							}

							// A category is removed from the contact only when its id is not among
							// the item's group RecordIDs.
							if (!string.IsNullOrEmpty(strID) && !string.IsNullOrEmpty(strName))
							{
								bool bHasID = false;
								if (item != null && item.Groups != null)
								{
									foreach (PhoneBookGroupItem groupItem in item.Groups)
									{
										if (groupItem.RecordID.ToString() == strID)
										{
											bHasID = true;
											break;
										}
									}
								}
								if (!bHasID)
								{
									string strLabel4 = "<categories><op>removeFrom</op><id>{0}</id></categories>";
									xmldata += string.Format(strLabel4, strID);
								}
							}
						}

					}
				}
				return true;
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			return true;
		}

		// group
		public override PhoneBookGroupItem targetGroup2kies(object obj)
		{
			// Converts a category or categories node into a group. The id becomes RecordID, and
			// Convert.ToInt32 throws for a non-numeric id. The name, with its entities undone by
			// CheckXmlSymbol, becomes both GroupName and DisplayGroupName. Nodes with other names
			// give null.
			XmlNode xmlInputData = obj as XmlNode;
			if (xmlInputData == null)
				return null;

			if (xmlInputData.Name != Fields.CATEGORY && xmlInputData.Name != Fields.CATEGORIES)
				return null;

			PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
			foreach (XmlNode dataNode in xmlInputData.ChildNodes)
			{
				switch (dataNode.Name)
				{
					case "id":
						groupItem.RecordID = Convert.ToInt32(dataNode.InnerText);
						break;
					case "name":
						groupItem.GroupName = groupItem.DisplayGroupName = CheckXmlSymbol(dataNode.InnerText);
						break;
				}
			}

			return groupItem;
		}

		/// <summary>
		/// Converts a contact or contacts node into a PhonebookItem. The id becomes RecordID, and
		/// each fields child is reduced to type, value and flags (or title) and dispatched to
		/// ParsingData. Categories link cached groups when groups are supported. The first other
		/// child triggers reading the node's updated attribute into LastModificationTime. The item
		/// is then passed through the RemoveExcess* calls and, when a profile exists,
		/// ConvertValidTargetItem. Errors are logged and rethrown.
		/// </summary>
		public override PhonebookItem targetContact2kies(object obj)
		{
			XmlNode xmlInputData = obj as XmlNode;
			PhonebookItem item = new PhonebookItem();
			try
			{
				if (xmlInputData == null)
					return null;

				if (xmlInputData.Name != Fields.CONTACT && xmlInputData.Name != Fields.CONTACTS)
					return null;

				DebugLog(string.Format("targetContact2kies item.Name='{0}'", GetKeyName(xmlInputData)));

				string tmpUpdated = null;
				foreach (XmlNode dataNode in xmlInputData.ChildNodes)
				{
					if (dataNode.Name == "id")
					{
						item.RecordID = Convert.ToInt32(dataNode.InnerText);
					}
					else if (dataNode.Name == "fields")
					{
						string tmpType = "";
						string tmpValue = "";
						string tmpFlags = "";
						foreach (XmlNode subNode in dataNode.ChildNodes)
						{
							if (subNode.Name == "id" || subNode.Name == "editedBy")
							{
								continue;
							}
							else if (subNode.Name == "type")
							{
								tmpType = subNode.InnerText;
							}
							else if (subNode.Name == "value")
							{
								// A value with several child nodes is a compound value (name,
								// address or date) and is kept as value-element markup for
								// MakeXmlElement; a single text child is taken as plain text.
								if (subNode.ChildNodes.Count > 1)
								{										   
									tmpValue = "<value>" + subNode.InnerXml.ToString() + "</value>";	// for complex-data
								}
								else
								{
									tmpValue = subNode.InnerText; //raw-data for notes...
								}
							}
							else if (subNode.Name == "flags" || subNode.Name == "title")
							{
								tmpFlags = subNode.InnerText;
							}
						}
						// Undoes the entity escapes. ParsingData re-escapes compound values before
						// parsing them: '<street>A &amp; B</street>' becomes '<street>A &
						// B</street>' here and '<street>A &amp; B</street>' again there.
						tmpValue = CheckXmlSymbol(tmpValue);
						tmpFlags = CheckXmlSymbol(tmpFlags);
						this.ParsingData(item, tmpType, tmpValue, tmpFlags);
					}
					else if (dataNode.Name == Fields.CATEGORIES && this.SupportGroup)
					{
						// The group key is the categories element's URI attribute with
						// 'contact/{RecordID}/' removed. RecordID is only set at this point if the
						// id element came before the categories element.
						string tmpGroupID = dataNode.Attributes[ATTR_URI].Value;
						tmpGroupID = tmpGroupID.Replace(string.Format("contact/{0}/", item.RecordID), "");
						string data = string.Format("SupportGroup : '{0}' - grouplist : ", GetKeyName(xmlInputData));
						foreach (XmlNode subNode in dataNode.ChildNodes)
						{
							if (subNode.Name == "name")
							{
								if (item.Groups == null)
								{
									item.Groups = new List<PhoneBookGroupItem>();
								}
								PhoneBookGroupItem groupItem = this.FindGroupItem(tmpGroupID);
								if (groupItem != null)
								{
									item.Groups.Add(groupItem);
									data += "'" + groupItem.GroupName + "', ";
								}
							}
						}
						DebugLog(data);
					}
					else if (string.IsNullOrEmpty(tmpUpdated))
					{
						// Read only once, on the first child that is not id or fields and is not a
						// categories element being handled. It throws if the attribute is absent
						// or is not a date.
						tmpUpdated = xmlInputData.Attributes[ATTR_UPDATED].Value;
						DateTime dtUpdated = DateTime.Parse(tmpUpdated);
						item.LastModificationTime = dtUpdated;
					}
				}
				item.RemoveExcessTelNumbers();
				item.RemoveExcessUrls();
				item.RemoveExcessAddresses();
				item.RemoveExcessMessengers();
				item.RemoveExcessCompanies();
				item.RemoveExcessEmails();

				if (this._pbProfile != null)
				{
					item = this._pbProfile.ConvertValidTargetItem(item);
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
				throw e;
			}
			return item;
		}

		/// <summary>
		/// Inverse of ConvertTelTypeKiesToYahoo for the six flags that method produces; unknown or
		/// empty flags give OTHER.
		/// </summary>
		protected TelNumbers.TEL_TYPE ConvertTelTypeYahooToKies(string type)
		{
			if (type == "MOBILE")
			{
				return TelNumbers.TEL_TYPE.CELL;
			}
			if (type == "HOME")
			{
				return TelNumbers.TEL_TYPE.HOME_VOICE;
			}
			if (type == "WORK")
			{
				return TelNumbers.TEL_TYPE.OFFICE_VOICE;
			}
			if (type == "PAGER")
			{
				return TelNumbers.TEL_TYPE.PAGER;
			}
			if (type == "FAX")
			{
				return TelNumbers.TEL_TYPE.FAX;
			}
			if (type == "EXTERNAL")
			{
				return TelNumbers.TEL_TYPE.OTHER;
			}
			return TelNumbers.TEL_TYPE.OTHER;
		}
		/// <summary>
		/// Maps otherid flags to messenger types. Services without their own type, and some
		/// unrelated flags, map to TEXT_LINE. ParsingData turns TEXT_LINE into a custom(FLAG) type
		/// so the flag text survives; for example 'IRC' becomes custom(IRC).
		/// </summary>
		protected CommonTypeElement.TYPE ConvertMessengerTypeYahooToKies(string type)
		{
			if (type == "MSN")
			{
				return CommonTypeElement.TYPE.TEXT_MSN;
			}
			if (type == "AOL")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "GOOGLE")
			{
				return CommonTypeElement.TYPE.GOOGLE;
			}
			if (type == "ICQ")
			{
				return CommonTypeElement.TYPE.ICQ;
			}
			if (type == "IRC")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "QQ")
			{
				return CommonTypeElement.TYPE.QQ;
			}
			if (type == "SKYPE")
			{
				return CommonTypeElement.TYPE.SKYPE;
			}
			if (type == "ALIWANGWANG")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "JABBER")
			{
				return CommonTypeElement.TYPE.JABBER;
			}
			if (type == "LCS")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "IBM")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "BLOG")
			{
				return CommonTypeElement.TYPE.ADDR_HOME;
			}
			if (type == "DOTMAC")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "EXTERNAL")
			{
				return CommonTypeElement.TYPE.ADDR_WORK;
			}
			if (type == "FAX")
			{
				return CommonTypeElement.TYPE.ADDR_WORK;
			}
			if (type == "MOBILE")
			{
				return CommonTypeElement.TYPE.CELL;
			}
			if (type == "PAGER")
			{
				return CommonTypeElement.TYPE.ADDR_HOME;
			}
			if (type == "PERSONAL")
			{
				return CommonTypeElement.TYPE.ADDR_HOME;
			}
			if (type == "PHOTO")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			if (type == "WORK")
			{
				return CommonTypeElement.TYPE.OFFICE;
			}
			if (type == "YAHOOPHONE")
			{
				return CommonTypeElement.TYPE.YAHOOPHONE;
			}
			if (type == "Y360")
			{
				return CommonTypeElement.TYPE.TEXT_LINE;
			}
			return CommonTypeElement.TYPE.TEXT_LINE;
		}
		/// <summary>
		/// Only HOME and WORK are recognized; anything else gives TEXT_LINE.
		/// </summary>
		protected CommonTypeElement.TYPE ConvertAddressTypeYahooToKies(string type)
        {
            if (type == "HOME")
            {
                return CommonTypeElement.TYPE.ADDR_HOME;
            }
            if (type == "WORK")
            {
                return CommonTypeElement.TYPE.ADDR_WORK;
            }

            return CommonTypeElement.TYPE.TEXT_LINE;
        }
		/// <summary>
		/// Reads the day, month and year children. Returns the sentinel 1900-01-01 when any part is
		/// missing or the year falls outside 1902 to 2037, and ParsingData ignores that sentinel.
		/// Example: day 5, month 7 and year 1985 give 1985-07-05, while year 1850 gives the
		/// sentinel. Non-numeric text makes Convert.ToInt32 throw.
		/// </summary>
		protected DateTime ConvertDateYahooToKies(XmlNodeList nods)
		{
			DateTime retDt = new DateTime(1900, 1, 1);
			int day = 0;
			int month = 0;
			int year = 0;
			foreach (XmlNode subNode in nods)
			{
				string tmpValue = CheckXmlSymbol(subNode.InnerText);
				if (subNode.Name == Fields.yahooDate.DAY)
				{
					day = Convert.ToInt32(tmpValue);
				}
				else if (subNode.Name == Fields.yahooDate.MONTH)
				{
					month = Convert.ToInt32(tmpValue);
				}
				else if (subNode.Name == Fields.yahooDate.YEAR)
				{
					year = Convert.ToInt32(tmpValue);
				}
			}
			if (1 <= day && day <= 31 && 1 <= month && month <= 12 &&
				1902 <= year && year <= 2037)
				retDt = new DateTime(year, month, day);
			return retDt;

		}
		/// <summary>
		/// Copies the five name parts. Empty children and the sound fields are ignored, so a
		/// missing part leaves the item's existing value in place.
		/// </summary>
		protected void ConvertNameYahooToKies(XmlNodeList nods, PhonebookItem item)
		{
			foreach (XmlNode subNode in nods)
			{		 
				string tmpValue = CheckXmlSymbol(subNode.InnerText);
				if (string.IsNullOrEmpty(tmpValue))
					continue;
				if (subNode.Name == Fields.Names.GIVEN)
				{
					item.FirstName = tmpValue;
				}
				else if (subNode.Name == Fields.Names.MIDDLE)
				{
					item.MiddleName = tmpValue;
				}
				else if (subNode.Name == Fields.Names.FAMILY)
				{
					item.LastName = tmpValue;
				}
				else if (subNode.Name == Fields.Names.PREFIX)
				{
					item.TitleName = tmpValue;
				}
				else if (subNode.Name == Fields.Names.SUFFIX)
				{
					item.SuffixName = tmpValue;
				}
			}
		}
		/// <summary>
		/// Fills address from the value's children and always adds it to item, even when every part
		/// is empty; countryCode is not read.
		/// </summary>
		protected void ConvertAddressYahooToKies(XmlNodeList nods, PhonebookItem item, Addresses address)
		{
			foreach (XmlNode subNode in nods)
			{
				string tmpValue = CheckXmlSymbol(subNode.InnerText);
				if (subNode.Name == Fields.Addresses.COUNTRY)
				{
					address.AddrCountry = tmpValue;
				}
				else if (subNode.Name == Fields.Addresses.STATE)
				{
					address.AddrRegion = tmpValue;
				}
				else if (subNode.Name == Fields.Addresses.CITY)
				{
					address.AddrLocality = tmpValue;
				}
				else if (subNode.Name == Fields.Addresses.STREET)
				{
					address.AddrStreet = tmpValue;
				}
				else if (subNode.Name == Fields.Addresses.POSTALCODE)
				{
					address.AddrPostalCode = tmpValue;
				}
			}
			item.Address.Add(address);

		}
		/// <summary>
		/// Builds the name key for metadata duplicate matching. It uses the given and family names
		/// of the first name field, combined by SyncHelper.MakeMataDataName; failing that, the
		/// first non-empty nickname; failing that, an empty string. The node is parsed into its own
		/// YahooXml so the relative XPath starts at the contact.
		/// </summary>
		private string GetKeyName(XmlNode node)
		{
			if (node == null)
			{
				return string.Empty;
			}
			YahooXml tmpXx = new YahooXml(node.OuterXml);
			if (tmpXx == null)
			{
				return string.Empty;
			}

			// first.
			XmlNode tmpNode = tmpXx.GetSelectSingleNode(
				string.Format("fields[type='{0}']", Fields.NAME));
			if (tmpNode != null && tmpNode.Name == "fields")
			{
				string tmpLastName = "";
				string tmpFirstName = "";
				foreach (XmlNode tmpNode2 in tmpNode)
				{
					if (tmpNode2.Name == "value")
					{
						foreach (XmlNode dataNode in tmpNode2.ChildNodes)
						{
							string tmpValue = CheckXmlSymbol(dataNode.InnerText);
							if (dataNode.Name == Fields.Names.GIVEN)
							{
								tmpFirstName = tmpValue;
							}
							else if (dataNode.Name == Fields.Names.FAMILY)
							{
								tmpLastName = tmpValue;
							}
						}
						break;
					}
					if (!string.IsNullOrEmpty(tmpFirstName)) break;
				}
				string tmpName = SyncHelper.MakeMataDataName(tmpLastName, tmpFirstName, _pbProfile);
				if (tmpName.Length > 0)
					return tmpName;
			}

			// nickname.
			tmpNode = tmpXx.GetSelectSingleNode(
				string.Format("fields[type='{0}']", Fields.NICKNAME));
			if (tmpNode != null && tmpNode.Name == "fields")
			{
				foreach (XmlNode tmpNode2 in tmpNode)
				{
					if (tmpNode2.Name == "value")
					{
						string strData = tmpNode2.InnerText;
						if (strData.Length <= 0)
						{
							break;
						}
						return CheckXmlSymbol(strData);
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the first non-empty phone value as raw inner text, without CheckXmlSymbol, or an
		/// empty string.
		/// </summary>
		private string GetKeyPhoneNumber(XmlNode node)
		{
			if (node == null)
			{
				return string.Empty;
			}
			YahooXml tmpXx = new YahooXml(node.OuterXml);
			if (tmpXx == null)
			{
				return string.Empty;
			}

			XmlNodeList tmpNodeList = tmpXx.GetSelectNodes(
				string.Format("fields[type='{0}']", Fields.PHONE));
			if (tmpNodeList == null)
			{
				return string.Empty;
			}
			foreach (XmlNode tmpNode in tmpNodeList)
			{
				if (tmpNode.Name != "fields")
				{
					continue;
				}
				foreach (XmlNode tmpNode2 in tmpNode)
				{
					if (tmpNode2.Name != "value")
					{
						continue;
					}
					string strData = tmpNode2.InnerText;
					if (!string.IsNullOrEmpty(strData))
					{
						return strData;
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the first non-empty email value with its entities undone, or an empty string.
		/// </summary>
		private string GetKeyEmailAddress(XmlNode node)
		{
			if (node == null)
			{
				return string.Empty;
			}
			YahooXml tmpXx = new YahooXml(node.OuterXml);
			if (tmpXx == null)
			{
				return string.Empty;
			}

			XmlNodeList tmpNodeList = tmpXx.GetSelectNodes(
				string.Format("fields[type='{0}']", Fields.EMAIL));
			if (tmpNodeList == null)
			{
				return string.Empty;
			}
			foreach (XmlNode tmpNode in tmpNodeList)
			{
				if (tmpNode.Name != "fields")
				{
					continue;
				}
				foreach (XmlNode tmpNode2 in tmpNode)
				{
					if (tmpNode2.Name != "value")
					{
						continue;
					}
					string strData = tmpNode2.InnerText;
					if (!string.IsNullOrEmpty(strData))
					{
						return CheckXmlSymbol(strData);
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the first non-empty yahooid value with its entities undone, or an empty string.
		/// </summary>
		private string GetKeyMessengerAddress(XmlNode node)
		{
			if (node == null)
			{
				return string.Empty;
			}
			YahooXml tmpXx = new YahooXml(node.OuterXml);
			XmlNodeList tmpNodeList = null;
			if (tmpXx == null)
			{
				return string.Empty;
			}

			if (!string.IsNullOrEmpty(Fields.YAHOOID))
			{
				tmpNodeList = tmpXx.GetSelectNodes(
					string.Format("fields[type='{0}']", Fields.YAHOOID));
			}
			else
			{
				tmpNodeList = tmpXx.GetSelectNodes(
					string.Format("fields[type='{0}']", Fields.OTHERID));
			}

			if (tmpNodeList == null)
			{
				return string.Empty;
			}
			foreach (XmlNode tmpNode in tmpNodeList)
			{
				if (tmpNode.Name != "fields")
				{
					continue;
				}
				foreach (XmlNode tmpNode2 in tmpNode)
				{
					if (tmpNode2.Name != "value")
					{
						continue;
					}
					string strData = tmpNode2.InnerText;
					if (!string.IsNullOrEmpty(strData))
					{
						return CheckXmlSymbol(strData);
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Turns null into an empty string for log messages.
		/// </summary>
		protected string CheckNullString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "";
			}
			return value;
		}
		/// <summary>
		/// Turns the listed character references back into characters, handling &amp;amp; first. It
		/// is the inverse of ReplaceXmlSymbol, apart from &amp;lt; and &amp;gt;, which only this
		/// method handles. Any change is logged.
		/// </summary>
		protected string CheckXmlSymbol(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "";
			}
			string originalData = value;
			value = value.Replace("&amp;", "&");
			value = value.Replace("&lt;", "<");
			value = value.Replace("&gt;", ">");
			value = value.Replace("&#39;", "'");
			value = value.Replace("&#91;", "[");
			value = value.Replace("&#92;", "\\");
			value = value.Replace("&#93;", "]");
			value = value.Replace("&#94;", "^");
			value = value.Replace("&#95;", "_");
			value = value.Replace("&#123;", "{");
			value = value.Replace("&#124;", "|");
			value = value.Replace("&#125;", "}");
			value = value.Replace("&#126;", "~");

			if (originalData != value)
			{
				DebugLog(string.Format("checkXmlSymbol original-'{0}' -> '{1}'",
					originalData, value));
			}
			return value;
		}
		/// <summary>
		/// Escapes &amp; first so the references added afterwards are not escaped a second time,
		/// then replaces ' [ \ ] ^ _ { | } ~ with numeric references. &lt; and &gt; are left alone,
		/// so markup passed in stays markup. Example: 'a_b&amp;c' becomes 'a&amp;#95;b&amp;amp;c'.
		/// </summary>
		protected string ReplaceXmlSymbol(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			value = value.Replace("&", "&amp;");
			value = value.Replace("'", "&#39;");
			value = value.Replace("[", "&#91;");
			value = value.Replace("\\", "&#92;");
			value = value.Replace("]", "&#93;");
			value = value.Replace("^", "&#94;");
			value = value.Replace("_", "&#95;");
			value = value.Replace("{", "&#123;");
			value = value.Replace("|", "&#124;");
			value = value.Replace("}", "&#125;");
			value = value.Replace("~", "&#126;");
			return value;
		}

		/// <summary>
		/// Removes dashes and spaces, so '010-1234 5678' becomes '01012345678'.
		/// </summary>
		protected string NomalizeTelephoneNumber(string sTelNumber)
		{
			string strRet = string.Empty;
			strRet = sTelNumber.Replace("-", "");
			strRet = strRet.Replace(" ", "");
			return strRet;
		}

		/// <summary>
		/// Parses a markup string and returns its root only when that root is a value element;
		/// empty input or any other root gives null. With XmlResolver set to null, no external
		/// resources are resolved during parsing. Parse errors are logged and rethrown.
		/// </summary>
		private XmlElement MakeXmlElement(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			try
			{
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.LoadXml(value);
				XmlElement rootElement = xmldoc.DocumentElement;
				if (rootElement.Name == "value")
				{
					return rootElement;
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
				throw e;
			}
			return null;
		}
		/// <summary>
		/// Stores one parsed fields entry in item according to its type, compared
		/// case-insensitively; entries with an empty type or value are ignored. Caps stop the lists
		/// at 14 phones and 10 links, addresses, messengers and emails. Only the first birthday and
		/// anniversary are kept, because later ones return once the year is no longer 1. Custom
		/// entries are routed by their title against USERDEF. Errors are logged and rethrown.
		/// </summary>
		protected void ParsingData(PhonebookItem item, string key, string value, string flags)
		{
			try
			{
				if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
				{
					return;
				}

				if (string.Compare(key, Fields.NAME, true) == 0)
				{
					// Compound values arrive with their entities undone by targetContact2kies and
					// are re-escaped here so they parse.
					XmlElement retXmlElm = this.MakeXmlElement(this.ReplaceXmlSymbol(value));
					if (retXmlElm == null)
						return;
					this.ConvertNameYahooToKies(retXmlElm.ChildNodes, item);
				}
				else if (string.Compare(key, Fields.NICKNAME, true) == 0)
				{
					item.NickName = value;
				}
				else if (string.Compare(key, Fields.PHONE, true) == 0)
				{
					if (item.TelNum.Count == 14)
						return;
					TelNumbers telNum = new TelNumbers();
					telNum.Type = this.ConvertTelTypeYahooToKies(flags);
					telNum.Value = value;
					item.TelNum.Add(telNum);
				}
				else if (string.Compare(key, Fields.LINK, true) == 0)
				{
					if (item.Url.Count == 10)
						return;
					NormalData url = new NormalData();
					url.Type = CommonTypeElement.TYPE.ADDR_HOME;
					url.Value = value;
					item.Url.Add(url);
				}
				else if (string.Compare(key, Fields.ADDRESS, true) == 0)
				{
					if (item.Address.Count == 10)
						return;
					Addresses address = new Addresses();
					address.Type = this.ConvertAddressTypeYahooToKies(flags);
					address.DomesticType = Addresses.DOMESTIC_TYPE.POSTAL;
					XmlElement retXmlElm = this.MakeXmlElement(this.ReplaceXmlSymbol(value));
					if (retXmlElm == null)
						return;
					this.ConvertAddressYahooToKies(retXmlElm.ChildNodes, item, address);
				}
				else if (string.Compare(key, Fields.YAHOOID, true) == 0 || string.Compare(key, Fields.OTHERID, true) == 0)
				{
					if (item.Messenger.Count == 10)
						return;
					NormalData messenger = new NormalData();
					if (string.Compare(key, Fields.YAHOOID, true) == 0)
					{
						messenger.Type = CommonTypeElement.TYPE.YAHOOPHONE;
					}
					else
					{
						messenger.Type = this.ConvertMessengerTypeYahooToKies(flags);
					}
					// A type without its own messenger kind keeps the service flag as a custom
					// type string: flags 'IRC' gives TypeString 'custom(IRC)', which
					// kiesContact2target strips back to 'IRC'.
					if (messenger.Type == CommonTypeElement.TYPE.TEXT_LINE)
					{
						messenger.Type = CommonTypeElement.TYPE.TEXT_HOMEPAGE;
						messenger.TypeString = string.Format("custom({0})", flags);
					}
					messenger.Value = value;
					this.DebugLog(string.Format("ConvertMessengerTypeYahooToKies - key:{0},flags:{1}", key, flags.ToString()));
					this.DebugLog(string.Format("ConvertMessengerTypeYahooToKies - Type:{0},TypeString:{1},value:{2}",
						messenger.Type, messenger.TypeString, messenger.Value));
					item.Messenger.Add(messenger);
				}
				else if (string.Compare(key, Fields.BIRTHDAY, true) == 0 || string.Compare(key, Fields.ANNIVERSARY, true) == 0)
				{
					if (string.Compare(key, Fields.BIRTHDAY, true) == 0)
					{
						// Year 1 is DateTime's default, so a birthday already set by an earlier
						// entry is kept.
						if (item.Birthday.Year != 1)
							return;
					}
					if (string.Compare(key, Fields.ANNIVERSARY, true) == 0)
					{
						if (item.Anniversary.Year != 1)
							return;
					}
					// convert timedata
					XmlElement tmpXmlDoc = this.MakeXmlElement(this.ReplaceXmlSymbol(value));
					if (tmpXmlDoc == null)
						return;
					DateTime retDt = this.ConvertDateYahooToKies(tmpXmlDoc.ChildNodes);

					// 1900 is the sentinel ConvertDateYahooToKies returns for an unusable date.
					if (retDt.Year != 1900)
					{
						if (string.Compare(key, Fields.BIRTHDAY, true) == 0)
						{
							item.Birthday = retDt;
							item.BirthdayType = 0;
						}
						else if (string.Compare(key, Fields.ANNIVERSARY, true) == 0)
						{
							item.Anniversary = retDt;
							item.AnniversaryType = 0;
						}
					}
				}
				else if (string.Compare(key, Fields.COMPANY, true) == 0)
				{
					item.CompanyName = value;
				}
				else if (string.Compare(key, Fields.JOBTITLE, true) == 0)
				{
					item.JobTitle = value;
				}
				else if (string.Compare(key, Fields.EMAIL, true) == 0)
				{
					if (item.Email.Count == 10)
						return;
					NormalData email = new NormalData();
					email.Type = CommonTypeElement.TYPE.ADDR_HOME;	// its type is fixed....
					email.Value = value;
					item.Email.Add(email);
				}
				else if (string.Compare(key, Fields.NOTES, true) == 0)
				{
					NormalData notes = new NormalData();
					notes.Type = CommonTypeElement.TYPE.ADDR_HOME; // its type is fixed....
					notes.Value = value;
					item.MemoList.Add(notes);
				}
				else if (string.Compare(key, Fields.CUSTOM, true) == 0)
				{
					if (string.Compare(flags, Fields.USERDEF[0], true) == 0)
					{
						item.ReadingFirstName = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[1], true) == 0)
					{
						item.ReadingLastName = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[2], true) == 0)
					{
						item.ReadingMiddleName = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[3], true) == 0)
					{
						item.FilterName = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[4], true) == 0)
					{
						item.GovermentID = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[5], true) == 0)
					{
						item.Account = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[6], true) == 0)
					{
						item.AsisstantNumber = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[7], true) == 0)
					{
						item.BloodType = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[8], true) == 0)
					{
						item.Spouse = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[9], true) == 0)
					{
						item.Children = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[10], true) == 0)
					{
						item.Manager = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[11], true) == 0)
					{
						item.AssistantName = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[12], true) == 0)
					{
						item.CustomerID = value;
					}
					else if (string.Compare(flags, Fields.USERDEF[13], true) == 0)
					{
						item.Hobby = value;
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
				throw e;
			}
		}


		/// <summary>
		/// Looks a group up in _groupList by URI; an empty URI gives null without touching the
		/// cache.
		/// </summary>
		protected PhoneBookGroupItem FindGroup(string uri)
		{
			if (string.IsNullOrEmpty(uri))
			{
				return null;
			}
			return this.FindGroupItem(uri);
		}

		/// <summary>
		/// Fetches the server contact at uri and converts it, rewriting 'http:' to 'https:' to
		/// match the service endpoints. A failure, a non-contact response or a missing contact all
		/// give null, which callers read as the contact not being on the server.
		/// </summary>
		protected PhonebookItem FindContact(string uri)
		{
			if (string.IsNullOrEmpty(uri))
			{
				return null;
			}
			try
			{
				if (uri.Contains("http:"))
                    uri = uri.Replace("http:", "https:");

                YahooXml xmlDoc = FindContactXml(uri);
				if (xmlDoc != null && xmlDoc.IsRootName(Fields.CONTACT))
				{
					string tmpArrrUri = xmlDoc.GetAttributeValue(ATTR_URI);

					PhonebookItem item = this.targetContact2kies(xmlDoc.RootElement);
					return item;
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			return null;
		}
		/// <summary>
		/// GETs uri through prepareGet and returns the parsed response wrapper. Network or parse
		/// errors are logged and give null.
		/// </summary>
		protected YahooXml FindContactXml(string uri)
		{
			if (string.IsNullOrEmpty(uri))
			{
				return null;
			}
			try
			{

				string url = prepareGet(uri);
				System.Net.HttpWebResponse objResponse = yahooHttp.GetRequest(url);
				XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);
				YahooXml xmlDoc = new YahooXml(xmlResponse);
				if (xmlDoc != null)
				{
					return xmlDoc;
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			return null;
		}

		/// <summary>
		/// Dictionary lookup in _groupList by URI. Returns null when the cache does not exist or
		/// has no entry. A null key makes TryGetValue throw, which is logged and also gives null.
		/// </summary>
		protected PhoneBookGroupItem FindGroupItem(string uri)
		{
			try
			{
				if (this._groupList == null)
				{
					return null;
				}
                PhoneBookGroupItem_Custom tmpGroupItem = null;
                if (this._groupList.TryGetValue(uri, out tmpGroupItem))
				{
					return tmpGroupItem.GroupItem;
				}
			}
			catch (Exception ex)
			{
				DebugLog(ex.ToString());
			}
			return null;
		}
		/// <summary>
		/// Finds a cached group by the name it had when cached (OriginalName), so a group renamed
		/// by kiesGroup2target is still found by its earlier name. An entry with neither
		/// OriginalName nor GroupItem ends the search with null.
		/// </summary>
		public PhoneBookGroupItem FindGroupItemByName(string groupName)
		{
			if (this._groupList == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(groupName))
			{
				return null;
			}
			foreach (KeyValuePair<string, PhoneBookGroupItem_Custom> groupItem in this._groupList)
			{
				// originalname process!!!
				if (groupItem.Value.OriginalName != null)
				{
					if (groupItem.Value.OriginalName == groupName)
					{
						return groupItem.Value.GroupItem;
					}
				}
				else if (groupItem.Value.GroupItem == null)
				{
					return null;
				}
				else if (groupItem.Value.OriginalName == groupName)
				{
					return groupItem.Value.GroupItem;
				}
			}
			return null;
		}
		/// <summary>
		/// Dictionary lookup in _phonbookList by URI, with the same null handling as FindGroupItem.
		/// </summary>
		protected PhonebookItem FindPhonbookItem(string uri)
		{
			try
			{
				if (this._phonbookList == null)
				{
					return null;
				}
				PhonebookItem tmpGroupItem = null;
                if (this._phonbookList.TryGetValue(uri, out tmpGroupItem))
				{
					return tmpGroupItem;
				}
			}
			catch (Exception ex)
			{
				DebugLog(ex.ToString());
			}
			return null;
		}

		/// <summary>
		/// Loads server data into the caches. With a stored revision above 0 only the changed
		/// contacts are loaded, through MakeChangedList; otherwise the full group and contact lists
		/// are loaded. Does nothing without an auth token, and logs errors instead of throwing
		/// them.
		/// </summary>
		public override void loadContacts()
		{
			try
			{
				if (AuthToken.Length == 0)
				{
					DebugLog("not login..please login first.");
					return;
				}

				this.DebugLog("<===========start group and phonebook list.");

                checkAuthExpired();

				if (System.Convert.ToInt32(this.lastAction.RevisionNumber) > 0)
				{
					this.MakeChangedList();
				}
				else
				{
					this.MakeGroupList();
					this.MakePhonbookList();
				}
				DebugLog("<===========end group and phonebook list.");
			}
			catch (Exception e)
			{
				DebugLog(e.ToString());
			}
		}

		/// <summary>
		/// Recreates _groupList from the full category list, with XmlToGroupItem adding each entry.
		/// A response whose root is not categories leaves the cache empty.
		/// </summary>
		protected void MakeGroupList()
		{
			if (this._groupList == null)
			{
				this._groupList = new Dictionary<string, PhoneBookGroupItem_Custom>();
			}
			else
			{
				this._groupList.Clear();
			}

			string tmpGetURL = prepareGet(Link.CATEGORIES);
			System.Net.HttpWebResponse objResponse = yahooHttp.GetRequest(tmpGetURL);
			XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);
			YahooXml xmlDoc = new YahooXml(xmlResponse);
			if (xmlDoc != null && xmlDoc.IsRootName(Fields.CATEGORIES))
			{
				DebugLog(string.Format("get CATEGORIES.getRootChilds.Count={0}", xmlDoc.RootChilds.Count));
				foreach (XmlNode groupNode in xmlDoc.RootChilds)
				{
					XmlToGroupItem(xmlDoc, groupNode);
				}
			}
			else
			{
				DebugLog("get makeGroupList error!!!!");
			}
		}

		/// <summary>
		/// Converts one category node and caches it under its URI attribute, with its current name
		/// as OriginalName; _groupList must already exist. For a duplicate URI, the first entry is
		/// kept and the ArgumentException is logged.
		/// </summary>
		protected void XmlToGroupItem(YahooXml doc, XmlNode node)
		{
			String arrrUri = doc.GetAttributeValue(node, ATTR_URI);
			DebugLog(string.Format("[sync] - xmlToGroupItem[arrrUri:{0}]", arrrUri));
			PhoneBookGroupItem_Custom tmpGroupInfo = new PhoneBookGroupItem_Custom();
			tmpGroupInfo.GroupItem = this.targetGroup2kies(node);
			tmpGroupInfo.OriginalName = tmpGroupInfo.GroupItem.GroupName;
			try
			{
				this._groupList.Add(arrrUri, tmpGroupInfo);
			}
			catch (ArgumentException e)
			{
				DebugLog(string.Format("Error[arrrUri:{0}]\r\n{1}", arrrUri, e.ToString()));
			}
		}

		/// <summary>
		/// Recreates _phonbookList from the full contact list. A response whose root is not
		/// contacts leaves it empty.
		/// </summary>
		protected void MakePhonbookList()
		{
			if (this._phonbookList == null)
			{
				this._phonbookList = new Dictionary<string, PhonebookItem>();
			}
			else
			{
				this._phonbookList.Clear();
			}

			string tmpGetURL = prepareGet(Link.CONTACTS);
			System.Net.HttpWebResponse objResponse = yahooHttp.GetRequest(tmpGetURL);
			XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);
			YahooXml xmlDoc = new YahooXml(xmlResponse);
			if (xmlDoc != null && xmlDoc.IsRootName(Fields.CONTACTS))
			{
				DebugLog(string.Format("get CONTACTS.ChildNodes={0}", xmlDoc.RootChilds.Count));
				foreach (XmlNode node in xmlDoc.RootChilds)
				{
					XmlToPhonebookItem(xmlDoc, node);
				}
			}
			else
			{
				DebugLog("get makePhonbookList error!!!!");
			}
		}

		/// <summary>
		/// Converts one contact node and caches it by URI. Nodes that do not convert are skipped,
		/// and a URI that is already cached makes Dictionary.Add throw to the caller.
		/// </summary>
		protected void XmlToPhonebookItem(YahooXml doc, XmlNode node)
		{
			String arrrUri = doc.GetAttributeValue(node, ATTR_URI);
			PhonebookItem tmpItem = this.targetContact2kies(node);
			if (tmpItem == null) return;
			this._phonbookList.Add(arrrUri, tmpItem);
			DebugLog(string.Format("get PhonebookItem.RecordID={0}, name='{1}', yahoo:uri={2}",
				tmpItem.RecordID, (tmpItem.LastName + tmpItem.FirstName), arrrUri));
		}
		/// <summary>
		/// Requests the sync view since the stored revision and, when the view lists full contacts
		/// entries, replaces _phonbookList with them. _phonbookList must already exist, because
		/// Clear is called on it.
		/// </summary>
		protected void MakeChangedList()
		{
			string findUri = string.Format(Link.CONTACTS, Consumer.AuthInfo.UserGuid);

			Hashtable yh = new Hashtable();
			yh.Add("view", "sync");
			yh.Add("rev", this.lastAction.RevisionNumber);
			yahooHttp.GetUriWithDefaultParams(findUri, ref findUri, ref yh);
			yahooHttp.setAuthorization_header = getAuthorizationHeader("GET", findUri);

			HttpWebResponse objResponse = yahooHttp.GetRequest(findUri);
			XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);

			YahooXml xmlDoc = new YahooXml(xmlResponse);
			if (xmlDoc != null && xmlDoc.IsRootName("contactsync"))
			{
				XmlNodeList tmpNodeList = xmlDoc.GetSelectNodes("/contactsync/categories");
				if (tmpNodeList != null)
				{
					int i = tmpNodeList.Count;
				}
				tmpNodeList = xmlDoc.GetSelectNodes("/contactsync/contacts");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					_phonbookList.Clear();
					foreach (XmlNode node in tmpNodeList)
					{
						XmlToPhonebookItem(xmlDoc, node);
					}
				}
				tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='add']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					foreach (XmlNode addNode in tmpNodeList)
					{
						string arrrAddUri = xmlDoc.GetAttributeValue(addNode, ATTR_URI);
						string created = xmlDoc.GetAttributeValue(addNode, ATTR_CREATED);
						string updated = xmlDoc.GetAttributeValue(addNode, ATTR_UPDATED);
					}
				}
				tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='update']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					foreach (XmlNode upNode in tmpNodeList)
					{
						string arrrAddUri = xmlDoc.GetAttributeValue(upNode, ATTR_URI);
						string created = xmlDoc.GetAttributeValue(upNode, ATTR_CREATED);
						string updated = xmlDoc.GetAttributeValue(upNode, ATTR_UPDATED);
					}
				}
				tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='remove']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					foreach (XmlNode rNode in tmpNodeList)
					{
						string rId = rNode.LastChild.InnerText;
						string rArrr = string.Format(Link.CONTACT, Consumer.AuthInfo.UserGuid, rId);
					}
				}
			}
			else
			{
				DebugLog("get makeChangedList error!!!!");
			}
		}

		/// <summary>
		/// Sends a contactsync body with PUT to the contacts endpoint and checks the result entry
		/// selected by findXpath. A syncresult response updates lastAction.RevisionNumber even when
		/// the entry is missing or failed. 'success' and 'Label does not exist' both count as done;
		/// then yahoo:lmt and the entry's id and op fill lastAction through SetLastInfo. 'User data
		/// available shortly' resends the same body, and a server internal error response sets
		/// SERVERERROR. Returns true only on success.
		/// </summary>
		private bool CommonAction(string xmldata, string findXpath)
		{
			string tmpPostURL = string.Empty;

			try
			{
				this.DebugLog("[RequestXml]:" + xmldata );
				tmpPostURL = preparePut(Link.CONTACTS);
				HttpWebResponse tmpResponse = yahooHttp.GetPut(tmpPostURL, xmldata);
				XmlDocument xmlResponse = yahooHttp.GetResponseToXML(tmpResponse);
				YahooXml xmlDoc = new YahooXml(xmlResponse);

				if (xmlDoc != null)
				{
					this.DebugLog("[ResponseXml]:" + xmlDoc.OuterXml);
				}

				if (xmlDoc != null && xmlDoc.IsRootName("syncresult"))
				{
					lastAction.RevisionNumber = xmlDoc.GetAttributeValue("yahoo:rev");

					XmlNode resultNode = xmlDoc.GetSelectSingleNode(findXpath);
					if (resultNode == null)
					{
						return false;
					}
					string responseValue = string.Empty;
					foreach (System.Xml.XmlNode xmlN in resultNode.ChildNodes)
					{
						if (xmlN.Name.Equals("response"))
							responseValue = xmlN.InnerText;
						if (xmlN.Name.Equals("error") && xmlN.InnerText != "0")
						{
							this.DebugLog("[erroerValue] : " + xmlN.InnerText);
						}
						if (xmlN.Name.Equals("op"))
						{
							this.DebugLog("op : " + xmlN.InnerText);
						}
					}
					this.DebugLog(string.Format("commonAction - responseValue : '{0}'", responseValue));
					bool bValid = false;
					if (string.Compare(responseValue, "success", true) == 0)
					{
						bValid = true;
					}
					if (string.Compare(responseValue, "Label does not exist", true) == 0) // its mean trash-delete.
					{
						bValid = true;
					}
                    if (string.Compare(responseValue, "User data available shortly", true) == 0)
                    {
                        return CommonAction(xmldata, findXpath);
                    }
                    else if (string.Compare(responseValue, "Server internal error", true) == 0)
                    {
                        ErrorReason = Error_Reason.SERVERERROR;
                        return false;
                    }

					if (bValid)
					{
						string tmpLmt = xmlDoc.GetAttributeValue("yahoo:lmt");

						// yahoo:lmt is the response's modification time. A missing or malformed
						// value throws, and the catch below classifies the error.
						DateTime dtUpdated = DateTime.Parse(tmpLmt);
						SetLastInfo(resultNode, dtUpdated);
						return true;
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
				// Token and server errors are detected from the text of the exception message.
				// After refreshToken succeeds, and after an internal server error, the same body
				// is sent again.
				if (e.Message.IndexOf("token_expired") != -1 || e.Message.IndexOf("Unauthorized") != -1)
				{
					if (refreshToken())
					{
						return CommonAction(xmldata, findXpath);
					}
				}
				else if (e.Message.IndexOf("Internal Server Error") != -1)
				{
					return CommonAction(xmldata, findXpath);
				}
                else if (e.ToString().Contains("502"))
                {
                    // Same ordering as in FindLocalChange_forContact: '502' is tested before the
                    // broader '50' match.
                    this.ErrorReason = Error_Reason.NETWORKERROR;
                }
                else if (e.ToString().Contains("50") || e.ToString().Contains("202") || e.ToString().Contains("Server internal error"))
                {
                    this.ErrorReason = Error_Reason.SERVERERROR;
                }
                else
                {
                    this.ErrorReason = Error_Reason.OTHERERROR;
                }
			}
			return false;
		}

		/// <summary>
		/// Takes the URI and updated time from the root attributes of a created item, as returned
		/// by the POST paths in InsertGroup and InsertContact. A missing attribute throws.
		/// </summary>
		private void SetLastInfo(XmlAttributeCollection attrs)
		{
			if (attrs == null)
			{
				return;
			}
			string strArrrUri = attrs[ATTR_URI].Value;
			string strUpdated = attrs[ATTR_UPDATED].Value;
			lastAction.Uri = strArrrUri;
			DateTime tmpDt = DateTime.Parse(strUpdated);
			lastAction.Modified = tmpDt;
		}

		/// <summary>
		/// Takes id and op from the result entry, stopping once both are found, and sets
		/// lastAction's Operate, Uri and Modified. For a contacts entry the URI is built from the
		/// id with Link.CONTACT. For a categories entry it is built from the URL-encoded name left
		/// in lastAction.GroupName, which is then cleared. Without an id, lastAction is left
		/// unchanged; a categories entry with no pending name sets an empty Uri.
		/// </summary>
		private void SetLastInfo(XmlNode node, DateTime dtUpdated)
		{
			if (node == null)
			{
				return;
			}
			Int32 idx = 0;
			string strid = "";
			string struri = "";
			string strOperate = "";
			foreach (XmlNode node2 in node.ChildNodes)
			{
				if (node2.Name == "id")
				{
					strid = node2.InnerText;
					idx++;
				}
				else if (node2.Name == "op")
				{
					strOperate = node2.InnerText;
					idx++;
				}
				if (idx == 2) break;
			}
			if (string.IsNullOrEmpty(strid))
			{
				return;
			}

			lastAction.Operate = strOperate;

			if (node.Name == Fields.CONTACTS)
			{
				struri = string.Format(Link.CONTACT, Consumer.AuthInfo.UserGuid, strid);
			}
			else if (node.Name == Fields.CATEGORIES && !string.IsNullOrEmpty(lastAction.GroupName))
			{
				struri = string.Format(Link.CATEGORY, Consumer.AuthInfo.UserGuid, lastAction.GroupName);
				lastAction.GroupName = null;
			}
			lastAction.Uri = struri;
			lastAction.Modified = dtUpdated;
		}

		/// <summary>
		/// Renames a server category with an update op that carries the old id and the new name.
		/// kiesGroup2target first validates the name and writes it back into item. On success the
		/// cache entry moves from suid to lastAction.Uri and keeps the name from before validation
		/// as OriginalName. Returns the same item, or null on any failure.
		/// </summary>
		private PhoneBookGroupItem ModifyGroup(string suid, PhoneBookGroupItem item)
		{
			if (item == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(suid))
			{
				return null;
			}
			try
			{
				this.DebugLog(string.Format("modify group.Name='{0}' start.", item.GroupName));

				string originalName = item.GroupName;
				string strData = "";
				if (kiesGroup2target(item, strData))
				{
					string categoryXml =
						string.Format("<categories><op>update</op><old><id>{0}</id></old><new><name>{1}</name></new></categories>",
						item.RecordID, ReplaceXmlSymbol(item.GroupName));
					strData = string.Format(XmlMarkup.CONTACT_SYNC, this.lastAction.RevisionNumber, categoryXml);

					// Must be set before CommonAction, because SetLastInfo reads it to build the
					// category URI and then clears it.
					this.lastAction.GroupName = HttpUtility.UrlEncode(item.GroupName);
					string findXpath = string.Format("results/categories[id={0}]", item.RecordID);

					if (this.CommonAction(strData, findXpath))
					{
						PhoneBookGroupItem itemRe = item;

						PhoneBookGroupItem_Custom tmpCustom = new PhoneBookGroupItem_Custom();
						tmpCustom.GroupItem = itemRe;
						tmpCustom.OriginalName = originalName;
						// The entry is re-keyed because the renamed category's URI, built from the
						// new encoded name, differs from the old suid.
						this._groupList.Remove(suid);
						this._groupList[this.lastAction.Uri] = tmpCustom;
						this.DebugLog(string.Format("modify group.Name='{0}' succeed.", item.GroupName));
						return itemRe;
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("modify group.Name='{0}' failed.", item.GroupName));
			return null;
		}
		/// <summary>
		/// Creates a category with a direct POST of _xmlActionBody and reads the created category
		/// from the response. lastAction is set from the response attributes, and the group is
		/// cached under that URI with the pre-validation name as OriginalName. Returns the group as
		/// the server reports it, or null.
		/// </summary>
		private PhoneBookGroupItem InsertGroup(PhoneBookGroupItem item)
		{
			if (item == null)
			{
				return null;
			}
			try
			{
				this.DebugLog(string.Format("insert group.Name='{0}' start.", item.GroupName));
				PhoneBookGroupItem_Custom tmpCustom = new PhoneBookGroupItem_Custom();
				tmpCustom.OriginalName = item.GroupName;
				string strData = "";
				if (kiesGroup2target(item, strData))
				{
					// update url info for redirect-response
					this.lastAction.GroupName = HttpUtility.UrlEncode(item.GroupName);

					strData = _xmlActionBody;
                    string postURL = preparePost(Link.CATEGORIES);
					System.Net.HttpWebResponse objResponse = yahooHttp.GetPost(postURL, strData);
					XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);
					YahooXml xmlDoc = new YahooXml(xmlResponse);

					if (xmlDoc != null && xmlDoc.IsRootName(Fields.CATEGORY))
					{
						SetLastInfo(xmlDoc.RootElement.Attributes);
						PhoneBookGroupItem itemRe = this.targetGroup2kies(xmlDoc.RootElement);
						tmpCustom.GroupItem = itemRe;
						this._groupList.Add(lastAction.Uri, tmpCustom);
						this.DebugLog(string.Format("insert group.Name='{0}' succeed. yahoo:uri={1}", itemRe.GroupName, this.lastAction.Uri));
						return itemRe;
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("insert group.Name='{0}' failed.", item.GroupName));
			return null;
		}


		/// <summary>
		/// Removes a server category by its record id. A suid that is not in a loaded _groupList
		/// counts as already deleted and is only dropped from the cache.
		/// </summary>
		private bool DeleteGroup(string suid)
		{
			if (string.IsNullOrEmpty(suid))
			{
				return false;
			}
			try
			{
				this.DebugLog(string.Format("delete group='{0}' start.", suid));
				PhoneBookGroupItem groupItem = this.FindGroup(suid);
				if (groupItem != null)
				{
					string categoryXml =
						string.Format("<categories><op>remove</op><id>{0}</id></categories>",
						groupItem.RecordID);
					string strData = string.Format(XmlMarkup.CONTACT_SYNC, this.lastAction.RevisionNumber, categoryXml);
					string findXpath = string.Format("results/categories[id={0}]", groupItem.RecordID);

					if (this.CommonAction(strData, findXpath))
					{
						this._groupList.Remove(suid);
						this.DebugLog(string.Format("delete group='{0}' succeed.", suid));
						return true;
					}
				}
				else
				{
					this._groupList.Remove(suid);
					this.DebugLog(string.Format("delete group='{0}' succeed. - already deleted item in yahoo site.", suid));
					return true;
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("delete group='{0}' failed.", suid));
			return false;
		}

		/// <summary>
		/// Returns the text after the last '/', so '…/contact/42' gives '42'; a value without '/'
		/// is returned whole.
		/// </summary>
		private string GetIDFromSuid(string suid)
		{
			string tmpID = suid;
			int nn = suid.LastIndexOf('/');
			if (nn >= 0)
			{
				tmpID = suid.Substring(nn + 1, suid.Length - (nn+1));
			}
			return tmpID;
		}
		/// <summary>
		/// Updates a server contact by replacing all its fields in one request. The current copy is
		/// fetched, RemoveAllFields lists remove ops for its field ids, and kiesContact2target
		/// appends add ops for every field of item into an update element carrying the contact id.
		/// The body is wrapped in CONTACT_SYNC with the current revision and sent through
		/// CommonAction. On success it returns item itself, not a re-read copy; otherwise null.
		/// </summary>
		private PhonebookItem ModifyContact(string suid, PhonebookItem item)
		{
			if (item == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(suid))
			{
				return null;
			}
			string strNameInfo = item.LastName + item.FirstName;
			try
			{
				this.DebugLog(string.Format("update contact='{0}' start.", strNameInfo));

				string getUrl = suid;
                if (getUrl.Contains("http:"))
                    getUrl = suid.Replace("http:", "https:");
                
				YahooXml xmlDoc = FindContactXml(getUrl);

				if (xmlDoc != null && xmlDoc.IsRootName(Fields.CONTACT))
				{
					string deleteXml = "";
					if (this.RemoveAllFields(xmlDoc, item, ref deleteXml))
					{
						string tmpID = GetIDFromSuid(getUrl);
						string strData = string.Format("<contacts><op>update</op><id>{0}</id>{1}</contacts>", tmpID, deleteXml);
						// The remove ops sit first inside the update element, and
						// kiesContact2target appends the add ops after them in the same element.
						if (this.kiesContact2target(item, strData))
						{
							strData = this._xmlActionBody;

							strData = string.Format(XmlMarkup.CONTACT_SYNC, this.lastAction.RevisionNumber, strData);
							string findXpath = string.Format("results/contacts[id='{0}']", tmpID);

							if (CommonAction(strData, findXpath))
							{
								PhonebookItem itemRe = item;
								this.DebugLog(string.Format("update contact='{0}' succeed. yahoo:uri={1}",
									strNameInfo, this.lastAction.Uri));
								return itemRe;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("update contact='{0}' failed.", strNameInfo));
			return null;
		}
		/// <summary>
		/// With usingSync set, the insert goes through InsertContact2. The other path POSTs the
		/// bare contact document, reads the created contact back and confirms it with CheckAddItem.
		/// </summary>
		private PhonebookItem InsertContact(PhonebookItem item)
		{
			if (usingSync)
			{
				return this.InsertContact2(item);
			}
			if (item == null)
			{
				return null;
			}
			string strNameInfo = item.LastName + item.FirstName;
			try
			{
				this.DebugLog(string.Format("insert contact='{0}' start.", strNameInfo));
				string strData = "";
				if (kiesContact2target(item, strData))
				{
					strData = _xmlActionBody;
					string postURL = preparePost(Link.CONTACTS);
					System.Net.HttpWebResponse objResponse = yahooHttp.GetPost(postURL, strData);
					XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);
					YahooXml xmlDoc = new YahooXml(xmlResponse);

					if (xmlDoc != null && xmlDoc.IsRootName(Fields.CONTACT))
					{
						SetLastInfo(xmlDoc.RootElement.Attributes);
						PhonebookItem retItem = this.targetContact2kies(xmlDoc.RootElement);
						if (retItem != null && CheckAddItem())
						{
							this.DebugLog(string.Format("insert contact='{0}' succeed. yahoo:uri={1}",
								strNameInfo, this.lastAction.Uri));
							return retItem;
						}
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("insert contact='{0}' failed.", strNameInfo));
			return null;
		}

		/// <summary>
		/// Fetches the sync view since the current revision. If the first add entry, or failing
		/// that the first update entry, has lastAction.Uri, the revision advances to the
		/// response's. Returns true whenever the response is a contactsync document, matched or
		/// not, and false otherwise.
		/// </summary>
		private bool CheckAddItem()
		{
			string findUri = string.Format(Link.CONTACTS, Consumer.AuthInfo.UserGuid);

			Hashtable yh = new Hashtable();
			yh.Add("view", "sync");
			yh.Add("rev", this.lastAction.RevisionNumber);
			yahooHttp.GetUriWithDefaultParams(findUri, ref findUri, ref yh);
			yahooHttp.setAuthorization_header = getAuthorizationHeader("GET", findUri);

			HttpWebResponse objResponse = yahooHttp.GetRequest(findUri);
			XmlDocument xmlResponse = yahooHttp.GetResponseToXML(objResponse);

			YahooXml xmlDoc = new YahooXml(xmlResponse);
			if (xmlDoc != null && xmlDoc.IsRootName("contactsync"))
			{
				XmlNodeList tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='add']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					foreach (XmlNode addNode in tmpNodeList)
					{
						string arrrAddUri = xmlDoc.GetAttributeValue(addNode, ATTR_URI);
						if (this.lastAction.Uri != arrrAddUri)
						{
							break;
						}
						this.lastAction.RevisionNumber = xmlDoc.GetAttributeValue("yahoo:rev");
						return true;
					}
				}
				tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='update']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					foreach (XmlNode upNode in tmpNodeList)
					{
						string updatedArrrUrl = xmlDoc.GetAttributeValue(upNode, ATTR_URI);
						if (this.lastAction.Uri != updatedArrrUrl)
						{
							break;
						}
						this.lastAction.RevisionNumber = xmlDoc.GetAttributeValue("yahoo:rev");
						return true;
					}
				}
				tmpNodeList = xmlDoc.GetSelectNodes("contacts[op='remove']");
				if (tmpNodeList != null && tmpNodeList.Count > 0)
				{
					this.DebugLog(string.Format("checkAddItem - there is something to delete. count='{0}'", tmpNodeList.Count));
				}
				return true;
			}
			else
			{
				DebugLog("get checkAddItem error!!!!");
			}
			return false;
		}

		/// <summary>
		/// Inserts through the contactsync protocol. A fresh GUID is sent as refid and used in
		/// findXpath to pick this contact's entry out of the result. On success lastAction holds
		/// the new URI and the op the server reported; ApplyChangeData_forContact counts 'merge' as
		/// an update instead of an addition.
		/// </summary>
		private PhonebookItem InsertContact2(PhonebookItem item)
		{
			if (item == null)
			{
				return null;
			}
			string strNameInfo = item.LastName + item.FirstName;
			try
			{
				this.DebugLog(string.Format("insert contact='{0}' start.", strNameInfo));
				Guid tmpG = Guid.NewGuid();
				string strData = string.Format("<contacts><op>add</op><refid>{0}</refid></contacts>", tmpG.ToString());
				if (kiesContact2target(item, strData))
				{
					strData = _xmlActionBody;
					string tmpXML = string.Format(XmlMarkup.CONTACT_SYNC, this.lastAction.RevisionNumber, strData);
					string findXpath = string.Format("results/contacts[refid='{0}']", tmpG.ToString());
					if (CommonAction(tmpXML, findXpath))
					{
						PhonebookItem itemRe = item;
						this.DebugLog(string.Format("insert contact='{0}' succeed. yahoo:uri={1}{2}", strNameInfo, this.lastAction.Uri,
							(lastAction.Operate == "merge" ? " <==MERGE" : "")));
						return itemRe;
					}
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("insert contact='{0}' failed.", strNameInfo));
			return null;
		}

		/// <summary>
		/// Removes a server contact using the id at the end of its URI. A contact that FindContact
		/// cannot return, including when the fetch fails, is treated as already deleted and
		/// reported as a success.
		/// </summary>
		private bool DeleteContact(string suid)
		{
			if (string.IsNullOrEmpty(suid))
			{
				return false;
			}
			string strbackup = suid;
			try
			{
				this.DebugLog(string.Format("delete contact='{0}' start.", strbackup));

				PhonebookItem todel = this.FindContact(suid);
				if (todel == null)
				{
					this.DebugLog(string.Format("delete contact='{0}' succeed. - " +
						"already deleted item in yahoo site.", strbackup));
					return true;
				}

				string tmpID = GetIDFromSuid(suid);
				string tmpXML = string.Format("<contacts><op>remove</op><id>{0}</id></contacts>", tmpID);
				string strData = string.Format(XmlMarkup.CONTACT_SYNC, this.lastAction.RevisionNumber, tmpXML);
				string findXpath = string.Format("results/contacts[id={0}]", tmpID);

				if (this.CommonAction(strData, findXpath))
				{
					this.DebugLog(string.Format("delete contact='{0}' succeed.", strbackup));
					return true;
				}
			}
			catch (Exception e)
			{
				this.DebugLog(e.ToString());
			}
			this.DebugLog(string.Format("delete contact='{0}' failed.", strbackup));
			return false;
		}

	}
}
