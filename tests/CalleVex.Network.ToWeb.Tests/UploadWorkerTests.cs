/*
 * Checks that the Kaixin connector reports a file deleted after queuing as a failed Upload result
 * instead of throwing. Its private authenticated flag is set by reflection, and results are
 * collected from its Result event into a blocking collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using CalleVex.Network.ToWeb;
using Xunit;

namespace CalleVex.Network.ToWeb.Tests
{
    public class UploadWorkerTests
    {
        [Fact]
        public void KaixinUpload_OfAFileGoneBeforeItsTurn_IsReportedAsAFailedUpload()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var fileObj = new ToWebFileObj(file);
            // ToWebFileObj is built while the file exists, then the file is removed, so the path
            // is stale when Upload reaches it.
            File.Delete(file);

            Type type = typeof(ToWebFileObj).Assembly.GetType("CalleVex.Network.ToWeb.ApiKaixin");
            object api = Activator.CreateInstance(type);
            // Marks the instance authenticated without any login exchange.
            type.GetField("_isAuthenticated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(api, true);
            var results = new BlockingCollection<ToWebResultEventArgs>();
            type.GetEvent("Result").AddEventHandler(api, new ToWebResultDelegate((sender, e) => results.Add(e)));

            type.GetMethod("Upload").Invoke(api, new object[] { new ObservableCollection<ToWebFileObj> { fileObj } });

            ToWebResultEventArgs result;
            // The result event may be raised from another thread; TryTake blocks up to 10 seconds
            // for it.
            Assert.True(results.TryTake(out result, 10000));
            Assert.Equal(ToWebAction.Upload, result.Action);
            Assert.False(result.IsSucess);
            Assert.Equal(file, result.uploadingFile);
        }
    }
}
