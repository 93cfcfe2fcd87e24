/*
 * Checks that BackgroundProcess finds a widget's cabinet in an update-list XML file and extracts
 * it into a widget folder. Each test instance gets its own temporary root. xUnit creates a new
 * instance per test and calls Dispose afterwards, which deletes the root with everything under it.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace CalleVex.Update.Util.Tests
{
    public class WidgetInstallTests : IDisposable
    {
        private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WidgetInstallTest" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        // The paths are joined with '\', as on Windows: under Mono this needs MONO_IOMAP=all,
        // which the test command sets.
        [Fact]
        public void WidgetIsFoundInTheUpdateListAndItsCabinetIsExtractedToTheWidgetFolder()
        {
            string list = Path.Combine(_root, "MS_Update_Main.xml");
            File.WriteAllText(list,
                "<MS_UPDATE><HEAD><MSVERSION>1.0</MSVERSION></HEAD><BODY><GROUP NAME='/Kies\\Widget'>" +
                "<ITEM NAME='CalleVex.Widget.Memo.dll.cab' REALNAME='CalleVex.Widget.Memo.dll'><PATH>Widget</PATH></ITEM>" +
                "</GROUP></BODY></MS_UPDATE>");
            var process = new BackgroundProcess();
            // The update temp folder is set before any call and lies under the root.
            process.UpdateTempFolderPath = Directory.CreateDirectory(Path.Combine(_root, "UpdateTemp")).FullName;
            string widgets = Directory.CreateDirectory(Path.Combine(_root, "Widget")).FullName;

            // The widget name matches the item whose REALNAME is that name plus .dll. The URL
            // joins the PATH element and the item NAME. A name with no item gives null rather than
            // an empty list.
            ArrayList urls = process.GetDownloadWidgetList(list, "CalleVex.Widget.Memo");
            Assert.Equal(new object[] { "/Widget/CalleVex.Widget.Memo.dll.cab" }, urls.ToArray());
            Assert.Null(process.GetDownloadWidgetList(list, "CalleVex.Widget.Diary"));

            string cab = Path.Combine(_root, "CalleVex.Widget.Memo.dll.cab");
            // The cabinet is copied from the Data folder, relative to the working directory, so
            // the source file stays untouched.
            File.Copy(Path.Combine("Data", "CalleVex.Widget.Memo.dll.cab"), cab);
            Assert.True(process.FileExtract(cab, widgets));
            // Extraction writes the packed file under its own name in the target folder.
            Assert.Equal("memo widget", File.ReadAllText(Path.Combine(widgets, "CalleVex.Widget.Memo.dll")));
        }
    }
}
