/*
 * Checks, through RegistryManager alone, that each stage keeps its list of docked widget names in
 * the order they were added, refuses a second add of a name, and removes one name without touching
 * the rest or another stage. The test first empties stage 97 so entries left by an earlier run
 * cannot spoil the order check. At the end it removes what it added to both stages.
 */
using CalleVex.Common.Util;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class WidgetStageTests
    {
        // The widget dock keeps each stage's docked widgets in the registry, in dock order, once
        // each; removing one leaves the others and the other stages as they were.
        [Fact]
        public void StageKeepsItsDockedWidgetsOnceInOrder()
        {
            const int stage = 97, otherStage = 98;
            foreach (string ns in RegistryManager.GetWidgetNamespacesofStage(stage))
                RegistryManager.RemoveWidgetNamespacesofStage(stage, ns);
            // Puts a name on stage 98 beforehand, so the check at the end shows that removing a
            // name from stage 97 leaves stage 98 as it was.
            RegistryManager.AddWidgetNamespacesofStage(otherStage, "CalleVex.Widget.Calendar");

            Assert.True(RegistryManager.AddWidgetNamespacesofStage(stage, "CalleVex.Widget.PhoneBook"));
            Assert.True(RegistryManager.AddWidgetNamespacesofStage(stage, "CalleVex.Widget.Calendar"));
            // Adding a name already listed answers false and leaves the list at its two entries.
            Assert.False(RegistryManager.AddWidgetNamespacesofStage(stage, "CalleVex.Widget.PhoneBook"));
            Assert.Equal(new[] { "CalleVex.Widget.PhoneBook", "CalleVex.Widget.Calendar" }, RegistryManager.GetWidgetNamespacesofStage(stage));

            Assert.True(RegistryManager.RemoveWidgetNamespacesofStage(stage, "CalleVex.Widget.PhoneBook"));
            Assert.False(RegistryManager.IsExistWidgetNamespacesInStage(stage, "CalleVex.Widget.PhoneBook"));
            Assert.True(RegistryManager.IsExistWidgetNamespacesInStage(stage, "CalleVex.Widget.Calendar"));
            Assert.True(RegistryManager.IsExistWidgetNamespacesInStage(otherStage, "CalleVex.Widget.Calendar"));

            RegistryManager.RemoveWidgetNamespacesofStage(stage, "CalleVex.Widget.Calendar");
            RegistryManager.RemoveWidgetNamespacesofStage(otherStage, "CalleVex.Widget.Calendar");
        }
    }
}
