/*
 * Runs FileDownloaderFromServer end to end against a local HttpListener. Device builds an update
 * answer whose BINARY_URI points at the listener, Download drives one run and waits for its
 * closing report, and Prefix finds a free loopback port. One test serves a zip and follows it
 * through download, unzip and FinishDownload cleanup; the other serves a 404 and expects the run
 * to stop with DownloadError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Xunit;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader.Tests
{
    public class FileDownloaderFromServerTests
    {
        /// <summary>
        /// A device whose update answer names the binary at this machine's address.
        /// </summary>
        private static UpdateDeviceInfo Device(string binaryUri)
        {
            UpdateDeviceInfo info = new UpdateDeviceInfo();
            info.IsBinaryUpdate = true;
            info.FWInfo = new FWInformation(info);
            // The answer reports status 200 and gives the binary's address in BINARY_URI;
            // SetRecvData is called after RecvDocument is set, so it parses this text.
            info.FWInfo.RecvDocument = "<FUSMsg><FUSBody><Results><Status>200</Status></Results><Put><BINARY_URI><Data>"
                + binaryUri + "</Data></BINARY_URI></Put></FUSBody></FUSMsg>";
            info.FWInfo.SetRecvData();
            return info;
        }

        /// <summary>
        /// Serves the one request the downloader makes (404 when there is no content), then runs
        /// the download and returns what it reported until it finished or failed.
        /// </summary>
        private static List<DownInfo> Download(FileDownloaderFromServer downloader, UpdateDeviceInfo info, byte[] content, HttpListener listener)
        {
            List<DownInfo> reports = new List<DownInfo>();
            ManualResetEvent done = new ManualResetEvent(false);

            // BeginGetContext is issued once, so the listener answers a single request with either
            // the zip bytes or, when there is no content, a 404.
            listener.BeginGetContext(result =>
            {
                HttpListenerContext context = listener.EndGetContext(result);
                if (content == null)
                    context.Response.StatusCode = 404;
                else
                    context.Response.OutputStream.Write(content, 0, content.Length);
                context.Response.Close();
            }, null);

            // The callback can run on another thread, so reports is locked while adding, and
            // Finish, DownloadError or CryptoError releases the wait.
            downloader.StartDownload((report, progress, text) =>
            {
                lock (reports)
                    reports.Add(report);
                if (report == DownInfo.Finish || report == DownInfo.DownloadError || report == DownInfo.CryptoError)
                    done.Set();
            }, info);

            // If no closing report arrives within 30 seconds, the test fails here instead of
            // hanging.
            Assert.True(done.WaitOne(30000));
            return reports;
        }

        private static string Prefix()
        {
            // Port 0 lets the system choose a free port; the probe is stopped so that HttpListener
            // can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void BinaryIsDownloadedAndUnzippedForTheUpgrade()
        {
            MemoryStream zip = new MemoryStream();
            // The archive is disposed before zip.ToArray so its central directory is written, and
            // leaveOpen keeps the MemoryStream usable.
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("PDA.tar").Open()))
                writer.Write("firmware");

            string prefix = Prefix();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                UpdateDeviceInfo info = Device(prefix + "binary.zip.enc");
                FileDownloaderFromServer downloader = new FileDownloaderFromServer();

                List<DownInfo> reports = Download(downloader, info, zip.ToArray(), listener);

                Assert.Equal(DownInfo.Finish, reports[reports.Count - 1]);
                // The run reports FileStart and then DownStart first, and it reports CryptoEnd
                // somewhere before the closing Finish.
                Assert.Equal(new[] { DownInfo.FileStart, DownInfo.DownStart }, reports.GetRange(0, 2).ToArray());
                Assert.Contains(DownInfo.CryptoEnd, reports);
                // After unzipping, UpgradeFilePath is the zip folder holding PDA.tar, and the
                // downloaded zip file itself is gone.
                string folder = downloader.GetBinaryZipFolderPath();
                Assert.Equal(folder, info.UpgradeFilePath);
                Assert.Equal("firmware", File.ReadAllText(Path.Combine(folder, "PDA.tar")));
                Assert.False(File.Exists(downloader.GetBinaryZipFilePath()));

                // Finishing without keeping the binary removes what the download left.
                string binary = downloader.GetBinaryFilePath();
                Assert.True(File.Exists(binary));
                downloader.FinishDownload(true);
                Assert.False(File.Exists(binary));
                Assert.False(Directory.Exists(folder));
            }
        }

        [Fact]
        public void FailedDownloadIsReportedAndGoesNoFurther()
        {
            string prefix = Prefix();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();

                List<DownInfo> reports = Download(new FileDownloaderFromServer(), Device(prefix + "missing.zip.enc"), null, listener);

                Assert.Equal(DownInfo.DownloadError, reports[reports.Count - 1]);
                // A 404 ends the run with DownloadError, and CryptStart is never reported, so
                // decryption is not attempted.
                Assert.DoesNotContain(DownInfo.CryptStart, reports);
            }
        }
    }
}
