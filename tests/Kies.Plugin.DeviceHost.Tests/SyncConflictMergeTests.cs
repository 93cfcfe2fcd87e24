/*
 * Checks that the private canMerge test of the schedule and contact sync view models refuses a
 * conflict whose second side carries no item. Each view model is created by
 * GetUninitializedObject, which runs no constructor and leaves every field at its default, so
 * canMerge is judged on its two arguments alone.
 */
using System.Reflection;
using System.Runtime.Serialization;
using DeviceHost.Pims;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Plugin.SyncProviderLib;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    public class SyncConflictMergeTests
    {
        private static bool CanMerge(object sync, object src, object tgt)
        {
            // Finds the non-public instance method "canMerge" by name and invokes it with the
            // source and target sides. If the name changes, GetMethod returns null and the call
            // throws NullReferenceException rather than failing the assertion.
            return (bool)sync.GetType().GetMethod("canMerge", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, new[] { src, tgt });
        }

        // A conflict whose other side holds no item (deleted there) is not merged; the sync goes
        // on to the conflict rules.
        [Fact]
        public void ScheduleConflictWithOneSideEmptyIsNotMerged()
        {
            object sync = FormatterServices.GetUninitializedObject(typeof(SyncVM_Schedule));

            Assert.False(CanMerge(sync, new TransferScheduleMechanism(new CalendarItem()), new TransferScheduleMechanism(null)));
        }

        [Fact]
        public void ContactConflictWithOneSideEmptyIsNotMerged()
        {
            object sync = FormatterServices.GetUninitializedObject(typeof(SyncVM_Phonebook));

            Assert.False(CanMerge(sync, new TransferContactMechanism(new PhonebookItem()), new TransferContactMechanism(null)));
        }
    }
}
