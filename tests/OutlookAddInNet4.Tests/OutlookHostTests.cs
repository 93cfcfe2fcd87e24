/*
 * Loads the add-in as a host would. Inside a new AppDomain, a MarshalByRefObject finds the one
 * type marked as the startup object, creates it with a factory and services, starts it, saves a
 * contact and stops it. It returns AddInStarted after start, the number of create-log lines for
 * the contact, and AddInStarted after stop.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Win32;
using Xunit;

namespace OutlookAddInNet4.Tests
{
    /// <summary>The host's part, as Outlook does it: in an AppDomain of its own it loads the add-in's startup
    /// class, starts it, lets a contact be saved and stops it.</summary>
    public class OutlookHost : MarshalByRefObject
    {
        public object[] Run()
        {
            Application outlook = new Application();
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(Application), outlook);
            // Single throws when zero or several types carry StartupObjectAttribute, so the
            // assembly must mark exactly one.
            Type startup = Assembly.Load("OutlookAddInNet4").GetTypes().Single(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            OutlookAddInBase addIn = (OutlookAddInBase)Activator.CreateInstance(startup, new Factory(), services);

            addIn.Start();
            object started = Registry.GetValue(AddInFixture.Root, "AddInStarted", null);
            ContactItem c = (ContactItem)outlook.CreateItem(OlItemType.olContactItem);
            c.FirstName = "Host";
            c.Save();
            int logged = AddInFixture.Lines(AddInFixture.CreateLog, c.EntryID).Length;
            addIn.Stop();
            return new object[] { started, logged, Registry.GetValue(AddInFixture.Root, "AddInStarted", null) };
        }
    }

    public class OutlookHostTests
    {
        [Fact]
        public void OutlookStartsAndStopsTheAddIn()
        {
            AddInFixture.EnsureDisplay();
            // A new domain keeps this add-in apart from the one the fixture starts, since its
            // Globals allow one add-in per AppDomain.
            AppDomain domain = AppDomain.CreateDomain("Outlook", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                OutlookHost host = (OutlookHost)domain.CreateInstanceAndUnwrap(typeof(OutlookHost).Assembly.FullName, typeof(OutlookHost).FullName);
                // Expected: AddInStarted is 1 while the add-in runs, one create line is written,
                // and AddInStarted is 0 after Stop.
                Assert.Equal(new object[] { 1, 1, 0 }, host.Run());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
