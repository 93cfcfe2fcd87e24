/*
 * Walks a folder history of the device browser by reflection: the instance is created with a
 * non-public constructor allowed, and its methods and property are called by name. The visits A,
 * B, C, D and E show going back, going forward, forward entries being dropped, and visits made
 * while frozen being ignored.
 */
using System;
using Xunit;

namespace CalleVex.MainStage.DeviceBrowser.Tests
{
    public class FolderHistoryTests
    {
        // The browser's back and forward buttons walk the visited folders; a visit after going
        // back drops the forward entries, and visits while frozen are not recorded.
        [Fact]
        public void BackAndForwardWalkTheVisitedFolders()
        {
            Type type = Type.GetType("CalleVex.MainStage.DeviceBrowser.FolderHistory, CalleVex.MainStage.DeviceBrowser", true);
            object history = Activator.CreateInstance(type, true);
            Func<string, object[], object> call = (name, args) => type.GetMethod(name).Invoke(history, args);

            call("AddHistory", new object[] { "A" });
            call("AddHistory", new object[] { "B" });
            call("AddHistory", new object[] { "C" });
            Assert.Equal("B", call("Backward", null));
            Assert.Equal("A", call("Backward", null));
            // Going back past the first folder gives an empty string, not null.
            Assert.Equal("", call("Backward", null));
            Assert.Equal("B", call("Forward", null));

            // Visiting D from B drops C, so the history is A, B, D, and going forward gives an
            // empty string.
            call("AddHistory", new object[] { "D" });
            Assert.Equal("", call("Forward", null));
            Assert.False((bool)type.GetProperty("IsForwardPossible").GetValue(history));

            call("Freezing", new object[] { true });
            // E is visited while frozen and is not recorded, so going back from D reaches B and
            // going forward returns to D.
            call("AddHistory", new object[] { "E" });
            call("Freezing", new object[] { false });
            Assert.Equal("B", call("Backward", null));
            Assert.Equal("D", call("Forward", null));
        }
    }
}
