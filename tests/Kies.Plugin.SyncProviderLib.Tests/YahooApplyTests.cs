/*
 * Tests YahooProvider_Contact.ApplyChangeData_forContact without a live account. Provider creates
 * the provider uninitialized and fills only the metadata store and the last-action record by
 * reflection. Apply wraps the data in a SaveChangeContext made through its non-public constructor
 * and builds the ItemChange from the item's own id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Microsoft.Synchronization;
using Xunit;

namespace Kies.Plugin.SyncProviderLib.Tests
{
    public class YahooApplyTests
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        // The provider with no account behind it: every request to the service fails.
        private static YahooProvider_Contact Provider(params ItemMetadata[] items)
        {
            // No constructor runs, so there is no account and each request to the service fails.
            YahooProvider_Contact yahoo = (YahooProvider_Contact)FormatterServices.GetUninitializedObject(typeof(YahooProvider_Contact));
            // metadataStore is declared on GeneralProvider and lastAction on YahooProvider, so
            // each field is looked up on the type that declares it.
            typeof(GeneralProvider).GetField("metadataStore", Hidden).SetValue(yahoo, new MetadataStore { Data = new List<ItemMetadata>(items) });
            typeof(YahooProvider).GetField("lastAction", Hidden).SetValue(yahoo, new YahooProvider.LastAction());
            return yahoo;
        }

        private static void Apply(YahooProvider_Contact yahoo, SaveChangeAction action, ChangeKind kind, ItemMetadata item, object data)
        {
            // The non-public constructor's first argument is the change data, and the other two
            // are passed as null.
            SaveChangeContext context = (SaveChangeContext)Activator.CreateInstance(typeof(SaveChangeContext), Hidden, null, new object[] { data, null, null }, null);
            yahoo.ApplyChangeData_forContact(action, new ItemChange(new SyncIdFormatGroup(), null, item.ItemId, kind, null, null), item, context);
        }

        [Fact]
        public void A_contact_the_service_did_not_take_is_an_error_not_a_deletion()
        {
            ItemContactMetadata added = new ItemContactMetadata { ItemId = new SyncId(Guid.NewGuid()) };
            YahooProvider_Contact yahoo = Provider(added);

            // Assert.Throws demands exactly System.Exception; a subclass would fail the test. The
            // item must also remain live instead of being tombstoned.
            Assert.Throws<Exception>(() => Apply(yahoo, SaveChangeAction.Create, ChangeKind.Update, added, new TransferContactMechanism(new PhonebookItem { FirstName = "Ann" })));
            Assert.False(added.IsTombstone);
        }

        [Fact]
        public void A_deleted_entry_keeps_the_server_contact_that_a_live_entry_shares()
        {
            // Both entries point to the same server contact, "contact/7".
            ItemContactMetadata gone = new ItemContactMetadata { ItemId = new SyncId(Guid.NewGuid()), Suid = "contact/7", IsTombstone = true };
            ItemContactMetadata live = new ItemContactMetadata { ItemId = new SyncId(Guid.NewGuid()), Suid = "contact/7" };
            YahooProvider_Contact yahoo = Provider(gone, live);

            Apply(yahoo, SaveChangeAction.DeleteAndStoreTombstone, ChangeKind.Deleted, gone, null);
            // The server contact stays because the live entry still uses it, so nothing is counted
            // as deleted.
            Assert.Equal(0, yahoo.DeletedCount);
        }
    }
}
