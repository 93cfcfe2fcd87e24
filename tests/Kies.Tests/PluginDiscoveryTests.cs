using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.MainFrame;
using Microsoft.Win32;
using Xunit;

namespace Kies.Tests
{
    /// <summary>
    /// The program's working folder (the registry's WorkingFolder) points at a folder of this
    /// test's own while a test runs.
    /// </summary>
    public class WorkingFolder : IDisposable
    {
        private readonly object _previous;
        public string Path { get; private set; }

        public WorkingFolder()
        {
            // The logger writes through kernel32, which Mono lacks: its level is FATAL for this run.
            Registry.SetValue(RegistryManager.Root, "LogLevel", (int)LOG_LEVEL.FATAL);
            OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);

            Path = Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "KiesTest" + Guid.NewGuid().ToString("N"))).FullName;
            _previous = Registry.GetValue(RegistryManager.Root, "WorkingFolder", null);
            Registry.SetValue(RegistryManager.Root, "WorkingFolder", Path + System.IO.Path.DirectorySeparatorChar);
        }

        public void Dispose()
        {
            Registry.SetValue(RegistryManager.Root, "WorkingFolder", _previous ?? string.Empty);
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    public class PluginDiscoveryTests : IDisposable
    {
        private readonly WorkingFolder _working = new WorkingFolder();

        public void Dispose()
        {
            _working.Dispose();
        }

        /// <summary>
        /// A plug-in configuration as the host reads it from its Plugins folder.
        /// </summary>
        private static KiesPluginInfo Read(string configuration)
        {
            using (TextReader reader = new StringReader(configuration))
            {
                return (KiesPluginInfo)new XmlSerializer(typeof(KiesPluginInfo)).Deserialize(reader);
            }
        }

        [Fact]
        public void PluginIsLoadedFromTheDllItsConfigurationNames()
        {
            // Plug-in types carry WPF, which Mono lacks: this configuration names a plain type of
            // this test's DLL. The host joins the DLL path to the working folder.
            char separator = Path.DirectorySeparatorChar;
            KiesPluginInfo info = Read("<KiesPluginInfo><SDKVersion>1.0</SDKVersion>"
                + "<DllName>" + separator + "Plugins" + separator + "Test" + separator + "Kies.Tests.dll</DllName>"
                + "<PluginName>Kies.Tests.WorkingFolder</PluginName><CategoryType>ContentsSharing</CategoryType></KiesPluginInfo>");

            // No DLL yet: the plug-in stays unknown, and the failure is not remembered.
            Assert.Null(info.PluginType);
            Assert.Null(info.PluginAssembly);

            string dll = _working.Path + info.DllName;
            Directory.CreateDirectory(Path.GetDirectoryName(dll));
            File.Copy(typeof(WorkingFolder).Assembly.Location, dll);

            Assert.Equal(typeof(WorkingFolder).FullName, info.PluginType.FullName);
            Assert.Equal(PluginCategoryEnum.ContentsSharing, info.CategoryType);

            // A type that the DLL doesn't hold stays unknown.
            KiesPluginInfo unknown = Read("<KiesPluginInfo><DllName>" + info.DllName + "</DllName><PluginName>Kies.Tests.NoSuchPlugin</PluginName></KiesPluginInfo>");
            Assert.Null(unknown.PluginType);
        }

        [Fact]
        public void StoreConfigurationNamesTheStoreDllWhereItsDownloadPutsIt()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            KiesPluginInfo info = Read(File.ReadAllText(Path.Combine(folder, "AStorePlugin.xml")));

            string[] path = info.DllName.Split('\\');
            Assert.Equal(new[] { "", "Plugins", UpdateTypeEnum.AStore.ToString(), "AStorePlugin.dll" }, path);
            Assert.Equal(AssemblyName.GetAssemblyName(Path.Combine(folder, path[3])).Name + ".dll", path[3]);
            Assert.Equal("Kies.Plugin.AStore.AStorePlugin", info.PluginName);
            Assert.Equal(PluginCategoryEnum.ContentsSharing, info.CategoryType);
        }

        [Fact]
        public void LanguagesInstalledUnderTheWorkingFolderAreListed()
        {
            Directory.CreateDirectory(Path.Combine(_working.Path, "Locale", "ko-KR"));
            Directory.CreateDirectory(Path.Combine(_working.Path, "Locale", "no-such-language"));

            var languages = SettingsPopupVM.GetLanguageInfo();

            Assert.Equal("en-US", languages[0].Locale);
            Assert.True(languages[0].IsInstalled);
            LanguageInfo korean = languages.Single(lang => lang.Locale == "ko-KR");
            Assert.True(korean.IsInstalled);
            Assert.Equal(Path.Combine(_working.Path, "Locale", "ko-KR"), korean.FolderPath);
            Assert.Equal(languages.Count, languages.Select(lang => lang.Locale).Distinct().Count());
            Assert.DoesNotContain(languages, lang => lang.Locale == "no-such-language");
        }
    }
}
