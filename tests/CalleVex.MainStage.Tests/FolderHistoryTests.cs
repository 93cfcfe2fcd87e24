using System;
using System.Reflection;
using Xunit;

namespace CalleVex.MainStage.Tests
{
    // My Computer's back and forward buttons (092) walk the folders that the tree selected
    // through its FolderHistory; a new folder after going back drops the later ones, and the
    // folders that Back/Forward themselves select are not recorded while the history is frozen.
    public class FolderHistoryTests
    {
        private readonly object _history;

        public FolderHistoryTests()
        {
            Type type = Assembly.Load("CalleVex.MainStage").GetType("CalleVex.MainStage.DiskBrowser.FolderHistory", true);
            _history = Activator.CreateInstance(type, true);
        }

        private object Call(string name, params object[] args)
        {
            return _history.GetType().GetMethod(name).Invoke(_history, args);
        }

        private bool Get(string name)
        {
            return (bool)_history.GetType().GetProperty(name).GetValue(_history, null);
        }

        [Fact]
        public void BackAndForwardWalkTheSelectedFoldersAndANewFolderDropsTheLaterOnes()
        {
            Assert.False(Get("IsBackwardPossible"));
            Call("AddHistory", @"C:\a");
            Call("AddHistory", @"C:\b");
            Call("AddHistory", @"C:\c");

            Call("Freezing", true);
            Assert.Equal(@"C:\b", Call("Backward"));
            Call("AddHistory", @"C:\b");
            Call("Freezing", false);
            Assert.Equal(@"C:\a", Call("Backward"));
            Assert.Null(Call("Backward"));
            Assert.True(Get("IsForwardPossible"));

            Call("AddHistory", @"C:\d");
            Assert.False(Get("IsForwardPossible"));
            Assert.Null(Call("Forward"));
            Assert.Equal(@"C:\a", Call("Backward"));
            Assert.Equal(@"C:\d", Call("Forward"));
        }
    }
}
