/*
 * Drives the downloader through its path for a firmware file that is already on disk. Zip builds a
 * throwaway zip, and Prepare hands it to a downloader chosen by platform, then waits for its
 * reports. The tests check the unpacked files, the failure on an entry that points outside the
 * target folder, and the recovery list kept in the registry. The recovery test also runs a
 * FusServer, whose reply supplies the newer version that the listed entry carries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.FirmwareUpdate.Tests;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;
using DownInfo = CalleVex.FirmwareUpdate.Downloader.FileDownloaderFromServer.DownInfo;

namespace CalleVex.FirmwareUpdate.Downloader.Tests
{
    public class FirmwareFileTests
    {
        /// <summary>
        /// Each entry holds the ASCII text "image " plus its own name, so every unpacked file can
        /// be recognised by its content; the GUID keeps repeated runs from sharing a file.
        /// </summary>
        private static string Zip(params string[] names)
        {
            string path = Path.Combine(Path.GetTempPath(), "fw" + Guid.NewGuid().ToString("N") + ".bin");
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                foreach (string name in names)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    byte[] data = System.Text.Encoding.ASCII.GetBytes("image " + name);
                    zip.Write(data, 0, data.Length);
                }
            }
            return path;
        }

        // Hands a kept firmware file (as an emergency recovery has it) to the downloader and
        // waits for its last report: Finish, or the unpacking's error.
        private static List<DownInfo> Prepare(string firmwareFile, out UpdateDeviceInfo info, out FileDownloaderFromServer downloader)
        {
            var reports = new List<DownInfo>();
            var finished = new ManualResetEvent(false);
            info = new UpdateDeviceInfo { DevicePlatform = "ADGSM", ModelName = "GT-I9000", EmergencyFilePath = firmwareFile };
            downloader = FileDownloaderFromServer.GetFileDownloaderFromServer(info.DevicePlatform);
            // The lock on reports lets the callback add to the list while the test reads it. The
            // event frees the waiting test on Finish or CryptoError; any other report leaves it
            // waiting, and the test fails after 20 seconds.
            downloader.StartDownload((report, progress, text) =>
            {
                lock (reports)
                    reports.Add(report);
                if (report == DownInfo.Finish || report == DownInfo.CryptoError)
                    finished.Set();
            }, info);
            Assert.True(finished.WaitOne(20000));
            return reports;
        }

        [Fact]
        public void KeptFirmwareIsUnpackedForTheDeviceAndRemovedAfterTheUpdate()
        {
            UpdateDeviceInfo info;
            FileDownloaderFromServer downloader;
            string firmware = Zip("PDA.tar", "modem/PHONE.bin");
            List<DownInfo> reports = Prepare(firmware, out info, out downloader);

            // Progress reports are left out of the comparison; the remaining reports must match
            // this order exactly.
            Assert.Equal(new[] { DownInfo.DownStart, DownInfo.CryptStart, DownInfo.CryptoEnd, DownInfo.UnzipStart, DownInfo.Finish },
                reports.Where(r => r != DownInfo.Progress).ToArray());
            Assert.Equal("image PDA.tar", File.ReadAllText(Path.Combine(info.UpgradeFilePath, "PDA.tar")));
            // The modem/ folder part of the entry name is recreated under UpgradeFilePath, the
            // folder that the unpacking sets.
            Assert.Equal("image modem/PHONE.bin", File.ReadAllText(Path.Combine(info.UpgradeFilePath, "modem", "PHONE.bin")));

            // After a successful update, both the unpack folder and the kept firmware file are
            // deleted.
            downloader.DeleteFileForSuccess();
            Assert.False(Directory.Exists(info.UpgradeFilePath));
            Assert.False(File.Exists(firmware));
        }

        [Fact]
        public void AnEntryLeadingOutOfTheFolderFailsTheUnpacking()
        {
            UpdateDeviceInfo info;
            FileDownloaderFromServer downloader;
            // An entry named ../escaped.bin would land beside the unpack folder; the unpacking
            // must refuse it and report CryptoError instead of writing it.
            string firmware = Zip("../escaped.bin");
            List<DownInfo> reports = Prepare(firmware, out info, out downloader);

            Assert.Contains(DownInfo.CryptoError, reports);
            // The pause gives a Finish sent after the error time to be recorded, so its absence
            // means something.
            Thread.Sleep(500);
            Assert.DoesNotContain(DownInfo.Finish, reports);
            Assert.Null(info.UpgradeFilePath);
            // The escaping entry would have reached one level above BinaryZipFolderPath, which is
            // the folder that GetDirectoryName gives.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(downloader.BinaryZipFolderPath), "escaped.bin")));
            downloader.DeleteFileForEmergency(true);
            Assert.False(File.Exists(firmware));
        }

        [Fact]
        public void AFailedUpdateIsListedForRecoveryUntilItIsCleared()
        {
            const string deviceDB = @"Software\Quavilor\Kies\DeviceDB";
            // Registry.SetValue takes a full key name, so the HKEY_CURRENT_USER name goes in
            // front. Device entry 4711 under DeviceDB supplies the model, the platform and the
            // current version.
            string device = Registry.CurrentUser.Name + "\\" + deviceDB + "\\4711";
            Registry.SetValue(device, "Model Name", "GT-I9000");
            Registry.SetValue(device, "DevicePlatform", "BROADCOM3G");
            Registry.SetValue(device, "HIDSWVER", "I9000XXJP1/I9000OXAJP1/I9000XXJP1");
            string kept = Zip("PDA.tar");
            try
            {
                // Whatever the request, the server answers status 200 with a version above the
                // device's, and the listing copies it into NewVersion.
                using (var server = new FusServer(body => FusServer.Reply("200", "GSM_SUPPORT_HIDDEN", "0", "LATEST_FW_VERSION", "I9000XXJP5/I9000OXAJP5/I9000XXJP5")))
                {
                    // The list starts empty, so the Single below proves that one write makes
                    // exactly one entry.
                    Assert.Empty(DownloaderUtil.GetRecoveryRegList());

                    DownloaderUtil.WriteRecoveryRegInfo("BROADCOM3G", "4711", kept, true);
                    UpdateDeviceInfo listed = DownloaderUtil.GetRecoveryRegList().Single();
                    Assert.Equal("4711", listed.DeviceID);
                    Assert.Equal(kept, listed.EmergencyFilePath);
                    Assert.Equal("I9000XXJP5/I9000OXAJP5/I9000XXJP5", listed.NewVersion);
                    // The display name matches the Model Name written to the device entry.
                    Assert.Equal("GT-I9000", listed.DisplayModelName);

                    // Clearing the entry also deletes the kept firmware file.
                    DownloaderUtil.DeleteRecoveryRegInfo("4711");
                    Assert.Empty(DownloaderUtil.GetRecoveryRegList());
                    Assert.False(File.Exists(kept));
                }
            }
            finally
            {
                // Runs even when an assertion fails; with false, nothing is thrown if the key is
                // already gone.
                Registry.CurrentUser.DeleteSubKeyTree(deviceDB + "\\4711", false);
            }
        }
    }
}
