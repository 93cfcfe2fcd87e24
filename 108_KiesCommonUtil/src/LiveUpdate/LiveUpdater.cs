using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using Kies.Interface.Framework;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    /// <summary>
    /// The host's live update client. It reads the update information (LiveUpdateInfo) that the
    /// update server keeps for the plug-in host, for each plug-in and for the silent update,
    /// compares it with the installed versions and hands a newer build to the updater program
    /// (Kies.Updater.exe in the working folder) with the arguments that program reads.
    /// </summary>
    public class LiveUpdater : ILiveUpdater
    {
        public const string UpdaterFileName = "Kies.Updater.exe";
        public const string PluginHostInfoFileName = "PluginHost.xml";
        public const string SilentUpdateInfoFileName = "SilentUpdate.xml";

        private IPluginHost _pluginHost;

        public LiveUpdater(IPluginHost pluginHost, bool isKiesFullMode)
        {
            _pluginHost = pluginHost;
            IsKiesFullMode = isKiesFullMode;
        }

        public bool IsKiesFullMode { get; private set; }

        /// <summary>
        /// The information at url, or null when the server can't be reached or the file is not
        /// update information.
        /// </summary>
        public static LiveUpdateInfo GetServerLiveUpdateInfo(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers.Add("user-agent", "QUAVILOR_KIES");
                    using (StringReader reader = new StringReader(wc.DownloadString(url)))
                    {
                        return new XmlSerializer(typeof(LiveUpdateInfo)).Deserialize(reader) as LiveUpdateInfo;
                    }
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log("LiveUpdater : " + url + " : " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// True when serverVersion is above localVersion (numerically where both are versions).
        /// </summary>
        public static bool IsNewerVersion(string serverVersion, string localVersion)
        {
            if (string.IsNullOrEmpty(serverVersion))
                return false;
            if (string.IsNullOrEmpty(localVersion))
                return true;
            Version server, local;
            if (Version.TryParse(serverVersion, out server) && Version.TryParse(localVersion, out local))
                return server > local;
            return string.CompareOrdinal(serverVersion, localVersion) > 0;
        }

        private string ServerFileURL(string fileName)
        {
            string serverURL = _pluginHost.EnvironVar.ServerURL;
            if (string.IsNullOrEmpty(serverURL))
                return null;
            return serverURL.TrimEnd('/') + "/" + fileName;
        }

        public LiveUpdateInfo GetServerLiveUpdateInfo_PluginHost()
        {
            return GetServerLiveUpdateInfo(ServerFileURL(PluginHostInfoFileName));
        }

        private bool StartUpdater(string arguments)
        {
            try
            {
                Process.Start(Path.Combine(RegistryManager.WorkingFolder, UpdaterFileName), arguments);
                return true;
            }
            catch (Exception e)
            {
                KiesLogger.Log("LiveUpdater : " + e.Message);
                return false;
            }
        }

        private static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        public void StartLiveUpdateService_PluginHost(ManualResetEvent pluginHostLiveUpdateServiceFinishEvent)
        {
            StartLiveUpdateService_PluginHost(pluginHostLiveUpdateServiceFinishEvent, null);
        }

        /// <summary>
        /// Checks the host, then lets FusAgentUpdateFunc check the firmware agent, and sets the
        /// finish event in every case, so that plug-in updates waiting on it go on.
        /// </summary>
        public void StartLiveUpdateService_PluginHost(ManualResetEvent pluginHostLiveUpdateServiceFinishEvent, FUSAgentUpdateCheck FusAgentUpdateFunc)
        {
            try
            {
                StartLiveUpdateService_CheckNewPluginHost();
                if (FusAgentUpdateFunc != null)
                    FusAgentUpdateFunc();
            }
            finally
            {
                if (pluginHostLiveUpdateServiceFinishEvent != null)
                    pluginHostLiveUpdateServiceFinishEvent.Set();
            }
        }

        /// <summary>
        /// A newer host whose SDK the server names goes to the updater in its host mode (-PU).
        /// </summary>
        public void StartLiveUpdateService_CheckNewPluginHost()
        {
            IEnvironVar environVar = _pluginHost.EnvironVar;
            LiveUpdateInfo info = GetServerLiveUpdateInfo_PluginHost();
            if (info == null || !IsNewerVersion(info.Version, environVar.LocalVer))
                return;
            StartUpdater(string.Join(" ", Quote(environVar.InstallPath), "-PU", Quote(info.UpdateDesc), Quote(info.UpdateURL),
                Quote(info.SDKVersion), Quote(environVar.LocalVer), Quote(environVar.ServerURL)));
        }

        /// <summary>
        /// True when the plug-in's server information (at its ServerURL) names a newer version
        /// whose SDK this host has; the download address and description are then kept on the
        /// plug-in information.
        /// </summary>
        public bool CheckNewPluginVersion(IPluginInfo pluginInfo)
        {
            if (pluginInfo == null)
                return false;
            LiveUpdateInfo info = GetServerLiveUpdateInfo(pluginInfo.ServerURL);
            if (info == null || !IsNewerVersion(info.Version, pluginInfo.PluginVersion))
                return false;
            if (string.IsNullOrEmpty(info.SDKVersion) || info.SDKVersion.CompareTo(_pluginHost.EnvironVar.SDKVersion) > 0)
                return false;
            pluginInfo.UpdateFullURL = info.UpdateURL;
            pluginInfo.UpdateDesc = info.UpdateDesc;
            return true;
        }

        /// <summary>
        /// Hands a newer plug-in to the updater in its plug-in mode (file name, installed file,
        /// download address, local version, server); true when there was one to update.
        /// </summary>
        public bool StartLiveUpdateService_Plugin(IPluginInfo pluginInfo)
        {
            if (!CheckNewPluginVersion(pluginInfo))
                return false;
            string dllName = pluginInfo.DllName.TrimStart('\\');
            return StartUpdater(string.Join(" ", Quote(Path.GetFileName(dllName)), Quote(RegistryManager.WorkingFolder + dllName),
                Quote(pluginInfo.UpdateFullURL), Quote(pluginInfo.PluginVersion), Quote(_pluginHost.EnvironVar.ServerURL)));
        }

        public bool CheckSilentUpdate()
        {
            LiveUpdateInfo info = GetServerLiveUpdateInfo(ServerFileURL(SilentUpdateInfoFileName));
            return info != null && IsNewerVersion(info.Version, _pluginHost.EnvironVar.LocalVer);
        }

        /// <summary>
        /// False when the server can't be reached; a newer silent update goes to the updater (-SU).
        /// </summary>
        public bool StartLiveUpdateService_SilentUpdate()
        {
            LiveUpdateInfo info = GetServerLiveUpdateInfo(ServerFileURL(SilentUpdateInfoFileName));
            if (info == null)
                return false;
            if (IsNewerVersion(info.Version, _pluginHost.EnvironVar.LocalVer))
                StartUpdater(string.Join(" ", "-SU", Quote(info.UpdateURL), Quote(_pluginHost.EnvironVar.ServerURL), Quote(info.Version)));
            return true;
        }
    }
}
