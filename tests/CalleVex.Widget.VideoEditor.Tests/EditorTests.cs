/*
 * Checks the video editor's undo stack and its settings store. StackHistory pops edits last in,
 * first out; a pop also reports the item type and the count held before it, so the first pop of
 * two reports 2. An empty stack gives null, type -1 and count 0. SettingData keeps a save only
 * when the widget's registry key already exists under the current user.
 */
using CalleVex.Widget.VideoEditor.Pannels;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.Widget.VideoEditor.Tests
{
    public class EditorTests
    {
        private const string WidgetKey = "SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget";

        [Fact]
        public void UndoHistoryPopsLastEditFirstAndReportsEmpty()
        {
            StackHistory history = new StackHistory();
            history.AddItem(0, "added clip");
            history.AddItem(3, "moved clip");

            int type = 0, count = 0;
            Assert.Equal("moved clip", history.PopItem(ref type, ref count));
            Assert.Equal(3, type);
            Assert.Equal(2, count);
            Assert.Equal("added clip", history.PopItem(ref type, ref count));
            Assert.Equal(0, type);

            Assert.Null(history.PopItem(ref type, ref count));
            Assert.Equal(-1, type);
            Assert.Equal(0, count);
        }

        [Fact]
        public void SettingsAreSavedOnlyUnderTheWidgetKeyAndReadBack()
        {
            // Deleting the key first, without throwing if it is absent, makes the first save run
            // without the key, so the read after it must give the defaults AVI and 5.
            Registry.CurrentUser.DeleteSubKeyTree(WidgetKey, false);
            SettingData saved = new SettingData();
            saved.SetData(2, 1, true, 7, 3, "WMV", 2048, 25, true, 640, 480);
            saved.SaveData();

            SettingData read = new SettingData();
            read.SetData();
            Assert.Equal("AVI", read.strOutFormat);
            Assert.Equal(5, read.lPictureDuration);

            // Creating the empty key is what lets the same save take effect; finally removes it so
            // no key is left behind.
            Registry.CurrentUser.CreateSubKey(WidgetKey).Close();
            try
            {
                saved.SaveData();
                read.SetData();
                Assert.Equal("WMV", read.strOutFormat);
                Assert.Equal(7, read.lPictureDuration);
                Assert.Equal(3, read.lTransitionDuration);
                Assert.True(read.bFlipVertical);
                Assert.Equal(640, read.nOutWidth);
                Assert.Equal(480, read.nOutHeight);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(WidgetKey, false);
            }
        }
    }
}
