/*
 * Checks that the lyrics view model's edit command turns off view mode and raises PropertyChanged
 * for IsViewMode.
 */
using System.Collections.Generic;
using Xunit;

namespace Kies.Plugin.MusicManager.Tests
{
    public class LyricsViewTests
    {
        [Fact]
        public void EditTellsTheBoundViewThatTheLyricsLeaveViewMode()
        {
            LyricsViewVM vm = new LyricsViewVM(null, null, null, true);
            List<string> changed = new List<string>();
            // Records each raised property name, since the check only needs IsViewMode to be among
            // them.
            vm.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            vm.EditCommand_Execute(null);

            Assert.False(vm.IsViewMode);
            Assert.Contains("IsViewMode", changed);
        }
    }
}
