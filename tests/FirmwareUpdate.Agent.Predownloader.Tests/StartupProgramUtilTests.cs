/*
 * Registers a startup program under a fresh key, checks it is found only for the same path, then
 * unregisters it. It calls the predownloader's StartupProgramUtil by reflection.
 */
using System;
using System.Reflection;
using Xunit;

namespace FirmwareUpdate.Agent.Predownloader.Tests
{
    public class StartupProgramUtilTests
    {
        // StartupProgramUtil is internal to the predownloader, so it is reached by name.
        private static readonly Type Util = Assembly.Load("FirmwareUpdate.Agent.Predownloader")
            .GetType("FirmwareUpdate.Agent.Predownloader.StartupProgramUtil");

        /// <summary>
        /// Calls a public static method by name and rethrows the exception it raised, so that
        /// Assert.Throws sees ArgumentException rather than TargetInvocationException.
        /// </summary>
        private static object Call(string name, params object[] args)
        {
            try
            {
                return Util.GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void RegisterThenUnregisterStartupProgram()
        {
            // A new GUID in the name keeps repeated runs from finding each other's entries.
            string key = "PredownloaderTest" + Guid.NewGuid().ToString("N");
            string path = @"C:\Agent\Predownloader.exe";

            Assert.False((bool)Call("IsRegisteredStartupProgram", key, path));
            Call("RegisterStartupProgram", key, path);
            Assert.True((bool)Call("IsRegisteredStartupProgram", key, path));
            // The same key with another path is not counted as registered, so the check compares
            // the path too.
            Assert.False((bool)Call("IsRegisteredStartupProgram", key, @"C:\Other\Predownloader.exe"));

            Call("UnRegisterStartupProgram", key);
            Assert.False((bool)Call("IsRegisteredStartupProgram", key, path));
            // Unregistering a key that is already gone throws ArgumentException.
            Assert.Throws<ArgumentException>(() => Call("UnRegisterStartupProgram", key));
        }
    }
}
