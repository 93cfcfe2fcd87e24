/*
 * Shared setup for the add-in tests. It makes sure an X display exists, deletes the three change
 * logs and starts one add-in on an Outlook Application supplied through a service container. Its
 * helpers create saved contacts, pick a contact's lines out of a log and wait on the add-in's
 * private deferred-action queues. Parallel runs are off because every test shares this add-in, its
 * logs and its registry key.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using OutlookAddInNet4;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookAddInNet4.Tests
{
    /// <summary>The add-in as Outlook runs it: started once (its Globals allow one per AppDomain) on an Outlook stand-in.</summary>
    public class AddInFixture : IDisposable
    {
        public const string Root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\OutlookAddIn";
        static readonly string LogRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Quavilor", "Kies");
        public static readonly string CreateLog = Path.Combine(LogRoot, "KiesOLCreateList.txt");
        public static readonly string UpdateLog = Path.Combine(LogRoot, "KiesOLUpdateList.txt");
        public static readonly string DeleteLog = Path.Combine(LogRoot, "KiesOLDeleteList.txt");

        public readonly Application Outlook = new Application();
        public readonly ThisAddIn AddIn;

        public AddInFixture()
        {
            EnsureDisplay();
            // Lines left by an earlier run would break the line counts the tests assert, so the
            // logs are deleted before the add-in can write to them.
            foreach (string log in new[] { CreateLog, UpdateLog, DeleteLog })
                if (File.Exists(log))
                    File.Delete(log);
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Application), Outlook);
            AddIn = new ThisAddIn(new Factory(), services);
            AddIn.Start();
        }

        public void Dispose()
        {
            AddIn.Stop();
        }

        public ContactItem NewContact(string first, string last)
        {
            ContactItem c = (ContactItem)Outlook.CreateItem(OlItemType.olContactItem);
            c.FirstName = first;
            c.LastName = last;
            c.Save();
            return c;
        }

        public static string[] Lines(string log, string entryId)
        {
            if (!File.Exists(log))
                return new string[0];
            // Lines are split on CRLF, and the entry ID is matched together with the %SYNBRK% that
            // follows it, so an ID never matches a longer ID that starts with it.
            return File.ReadAllText(log).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(l => l.StartsWith(entryId + "%SYNBRK%")).ToArray();
        }

        /// <summary>Waits until the add-in's deferred update and delete actions have run (their key buffers
        /// are cleared once the handler returns).</summary>
        public void Settle()
        {
            // The queues are private fields read by reflection; if either field is renamed,
            // GetField returns null and GetValue throws.
            DifferdActionManager[] actions = new[] { "_updateAction", "_deleteAction" }
                .Select(f => (DifferdActionManager)typeof(ThisAddIn).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AddIn)).ToArray();
            // Polls at most 100 times every 50 ms, about five seconds, so a queue that never
            // drains fails the assertion below instead of hanging.
            for (int i = 0; i < 100 && actions.Any(a => a.GetActions().Count > 0); i++)
                Thread.Sleep(50);
            Assert.All(actions, a => Assert.Empty(a.GetActions()));
        }

        [DllImport("libX11")]
        static extern IntPtr XOpenDisplay(string name);

        /// <summary>Windows Forms under Mono needs an X server: start one where none is set. The open
        /// connection keeps it up until the process ends (-terminate then ends it).</summary>
        public static void EnsureDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            // -displayfd 1 makes Xvfb choose a free display number and write it to standard
            // output, and that number is read as the DISPLAY value.
            Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -terminate -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            XOpenDisplay(null);
        }
    }
}
