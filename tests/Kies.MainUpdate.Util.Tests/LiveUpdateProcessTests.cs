using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Kies.MainUpdate.Util.Tests
{
    public class LiveUpdateProcessTests : IDisposable
    {
        private const string RegRoot = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "LiveUpdateTest" + Guid.NewGuid().ToString("N"));
        private readonly string _install;
        private readonly string _temp;
        private readonly string _silent;

        public LiveUpdateProcessTests()
        {
            _install = Directory.CreateDirectory(Path.Combine(_root, "Kies")).FullName;
            _temp = Directory.CreateDirectory(Path.Combine(_root, "UpdateTemp")).FullName;
            _silent = Directory.CreateDirectory(Path.Combine(_root, "Silent")).FullName;
            Directory.CreateDirectory(Path.Combine(_install, "Plugin"));
            File.WriteAllText(Path.Combine(_install, "A.dll"), "same A content");
            File.WriteAllText(Path.Combine(_install, "Plugin", "B.dll"), "old B content");

            // A is installed as listed, B differs, C is missing.
            string list =
                "<MS_UPDATE><HEAD><MSVERSION>2.5.0.1</MSVERSION></HEAD><BODY><GROUP NAME='Main'>" +
                "<ITEM NAME='A.dll.cab' REALNAME='A.dll'><PATH>/</PATH><CABSIZE>10</CABSIZE><CRC>1FC5220B</CRC></ITEM>" +
                "<ITEM NAME='B.dll.cab' REALNAME='B.dll'><PATH>Plugin</PATH><CABSIZE>20</CABSIZE><CRC>B96F69D4</CRC></ITEM>" +
                "<ITEM NAME='C.dll.cab' REALNAME='C.dll'><PATH>Sub</PATH><CABSIZE>40</CABSIZE><CRC>6A85F836</CRC></ITEM>" +
                "</GROUP></BODY></MS_UPDATE>";
            File.WriteAllText(Path.Combine(_temp, "MS_Update_Main.xml"), list);
            File.WriteAllText(Path.Combine(_silent, "MS_Update_Main.xml"), list);
            Directory.CreateDirectory(Path.Combine(_silent, "Plugin"));
            File.Copy(Path.Combine("Data", "B.dll.cab"), Path.Combine(_silent, "Plugin", "B.dll.cab"));
            Directory.CreateDirectory(Path.Combine(_silent, "Sub"));
            File.Copy(Path.Combine("Data", "C.dll.cab"), Path.Combine(_silent, "Sub", "C.dll.cab"));

            Registry.SetValue(RegRoot, "InstallPath", _install);
            // no update server answers here
            Registry.SetValue(RegRoot, "UpdateURL", "http://127.0.0.1:1");
            LiveUpdateProcess.SetList(new List<FileInfo_S>(), false);
            LiveUpdateProcess.SetPluginArgument("", "", "", "", "", false);
            LiveUpdateProcess.SetSilentUpdateData(false, "", "");
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private LiveUpdateProcess NewProcess(List<string> events)
        {
            var process = new LiveUpdateProcess();
            process.UpdateTempFolderPath = _temp;
            process.fileCheckEvent += (name, count, total) => events.Add("check " + name + " " + count + "/" + total);
            process.downloadStartEvent += (size, version) => events.Add("download " + size + " " + version);
            process.completeEvent += (result, version, description) => events.Add("complete " + result + " " + version);
            process.fileRollBackCompleteEvent += () => events.Add("rolled back");
            return process;
        }

        [Fact]
        public void OnlyFilesThatDifferFromTheListAreDownloaded()
        {
            var events = new List<string>();
            LiveUpdateProcess process = NewProcess(events);
            process.internetCheckPopup += () => { events.Add("no connection"); process.IsThreadStop = true; };

            process.KiesUpdateProcess();

            Assert.Equal(new[] { "check A.dll 1/3", "check B.dll 2/3", "check C.dll 3/3", "download 60 2.5.0.1", "no connection" }, events);
            Assert.Equal("2.5.0.1", Registry.GetValue(RegRoot, "UpdateVersion", ""));
        }

        [Fact]
        public void SilentUpdateInstallsTheChangedFilesFromTheirCabinets()
        {
            LiveUpdateProcess.SetSilentUpdateData(true, _silent, "2.5.0.1");
            var events = new List<string>();

            NewProcess(events).CheckHotFix();

            Assert.Equal("complete 1 2.5.0.1", events[events.Count - 1]);
            Assert.Equal("same A content", File.ReadAllText(Path.Combine(_install, "A.dll")));
            Assert.Equal("new B content", File.ReadAllText(Path.Combine(_install, "Plugin", "B.dll")));
            Assert.Equal("new C content, a little longer", File.ReadAllText(Path.Combine(_install, "Sub", "C.dll")));
        }

        [Fact]
        public void AFileThatCannotBeInstalledPutsBackTheFilesInstalledBeforeIt()
        {
            LiveUpdateProcess.SetSilentUpdateData(true, _silent, "2.5.0.1");
            // a file stands where C's folder is to be made
            File.WriteAllText(Path.Combine(_install, "Sub"), "");
            var events = new List<string>();

            NewProcess(events).CheckHotFix();

            Assert.Equal(new[] { "rolled back", "complete 7 2.5.0.1" }, events.GetRange(events.Count - 2, 2));
            Assert.Equal("old B content", File.ReadAllText(Path.Combine(_install, "Plugin", "B.dll")));
        }
    }
}
