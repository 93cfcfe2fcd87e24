/*
 * Adapts the store module to the host's plugin lifecycle. The constructor checks the region,
 * upgrades settings and registers the plugin. LoadPlugin builds one static manager and its main
 * view on first load. Later loads and incoming messages hand marketing deep-link data to that
 * manager. A marketing request waits in _marketingWebArg until the manager exists, and
 * MarketingWebProcess then routes it by the manager's store state. Close checks ask the user about
 * active downloads, and ForceDispose tears down the manager, view model, view, settings and static
 * references in that order.
 */
using System;
using System.Diagnostics;
using System.Web;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

using Kies.Locale.Resources;

using Kies.Interface;
using Kies.Interface.Framework;
using Kies.Interface.StoreService;
using Kies.UI.Dialogs;

using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore
{
    /// <summary>
    /// AStore를 Kies Plugin으로 구현할 수 있도록
    /// FunctionRanking 등의 JS 함수 호출을 Native Callback으로 구현할 수 있도록 한
    /// Plugin Interface Porting Layer
    /// </summary>
    public partial class AStorePlugin : PluginBase
    {
        /// <summary>
        /// Plugin that was current when LoadPlugin ran; UnloadPlugin clears it again.
        /// </summary>
        private IPlugin _prevPlugin = null;
        /// <summary>
        /// Static, so the manager outlives UnloadPlugin; only ForceDispose sets it back to null,
        /// and only then does the next LoadPlugin build a fresh one.
        /// </summary>
        private static AStoreManager _astoreManager = null;

        /// <summary>
        /// Pending marketing request, set by OnReceivePluginMessage or by the registry handoff and
        /// reset to null once the manager has been given it.
        /// </summary>
        private AStoreMarketingWebEventArgs _marketingWebArg = null;

        /// <summary>
        /// Only an AStoreMarketingWebEventArgs payload is handled, and only while the service is
        /// available; any other payload, or an exception, falls through to the base handler.
        /// </summary>
        public override bool OnReceivePluginMessage(object param)
        {
            if (IsServiceAvailable)
            {
                try
                {
                    AStoreMarketingWebEventArgs marketingWebArg = param as AStoreMarketingWebEventArgs;
                    if (marketingWebArg != null)
                    {
                        _marketingWebArg = marketingWebArg;

                        // AStore Plugin 으로 강제 전이
                        if (this.PluginHost.PluginTree.CurrentPlugin != this)
                        {
                            // The request stays in _marketingWebArg, which LoadPlugin reads in
                            // either of its branches when it next runs.
                            PluginHost.PluginTree.GotoPlugin(this);
                        }
                        else if (_astoreManager != null)
                        {
                            // AStore Plugin이 초기화되어 있으면 Marketing Web 처리를 진행한다.
                            MarketingWebProcess();
                        }

                        // Hack for Window Topmost
                        System.Windows.Application.Current.MainWindow.Topmost = true;
                        // Setting Topmost to true and back to false brings the main window to the
                        // front without leaving it pinned above other windows.
                        System.Windows.Application.Current.MainWindow.Topmost = false;

                        // Returning here means the base handler never sees a handled marketing
                        // message.
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStorePlugin] An exception has occurred while process OnReceivePluginMessage()!", ex);
                }
            }
            
            return base.OnReceivePluginMessage(param);
        }

        /// <summary>
        /// First load creates the manager and view, picks up a marketing request left in the
        /// registry and starts PluginInit. Later loads only rebuild a missing view and replay a
        /// pending request. base.LoadPlugin runs last in both cases.
        /// </summary>
        public override void LoadPlugin()
        {
            _prevPlugin = PluginHost.PluginTree.CurrentPlugin;

            if (_astoreManager == null)
            {
                try
                {
                    _astoreManager = new AStoreManager(PluginHost);
                    _astoreManager.ClosePlugin += _astoreManager_ClosePlugin;
                    AStoreMainView _view = new AStoreMainView();
                    _view.DataContext = _astoreManager.MainShellVM;

                    // Make MainView
                    // Note: This is can use for tray icon and Do-Job at on ready action
                    MainView = _view;

                    // A non-empty nation value marks a marketing handoff. The value is read once
                    // and all three values are blanked, so the same request is not replayed on the
                    // next load; a missing key or value leaves mkt_Nation null or empty.
                    string mkt_Nation = Registry.GetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "nation", String.Empty) as string;
                    string mkt_ID = String.Empty;

                    if (!String.IsNullOrEmpty(mkt_Nation))
                    {
                        mkt_ID = Registry.GetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "id", String.Empty) as string;
                        // Only nation and id are read here; the middle argument is the literal
                        // "2", and the stored type value is only cleared.
                        _marketingWebArg = new AStoreMarketingWebEventArgs(mkt_Nation, "2", mkt_ID);
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "nation", String.Empty);
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "id", String.Empty);
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "type", String.Empty);
                    }                    

                    // The manager gets the request before PluginInit runs. The local copy is
                    // cleared afterward, so a later load's else-branch does not process it a
                    // second time.
                    _astoreManager.MarketingWebArg = _marketingWebArg;                    
                    _astoreManager.DoManagerJob(AStoreManagerJob.PluginInit, null, new AStoreRequestArgs());
                    _marketingWebArg = null;

                    AStoreLogger.Information(string.Format("[AStorePlugin] QuavilorApps Plugin is loaded successfully! Version Name : [{0}]", PluginInfo.PluginVersion));
                }
                catch (Exception e)
                {
                    // On failure the partly built manager and view are torn down, so the next
                    // LoadPlugin starts again from the null-manager branch.
                    KiesLogger.Log(e.StackTrace + "\r\n" + e.Message);
                    ForceDispose();
                }
            }
            else
            {
                if (MainView == null)
                {
                    // Make MainView
                    // Note: This is can use for tray icon and Do-Job at on ready action
                    AStoreMainView _view = new AStoreMainView();
                    _view.DataContext = _astoreManager.MainShellVM;
                    MainView = _view;
                }

                // Note: MarketingWeb Process을 위한 MainViewModel 생성전에 Parsing된 Marketing 정보를 MarketingArg를 
                // 저장하고 있다가 MainViewModel이 생성되면 NavigateMarketingWebDetail()을 호출할 수 있도록 한다.
                if (_marketingWebArg != null)
                {
                    MarketingWebProcess();
                }
            }

            base.LoadPlugin();
        }

        /// <summary>
        /// Saves settings but keeps the static manager, so a later LoadPlugin reuses it; a failed
        /// save is only logged.
        /// </summary>
        public override void UnloadPlugin()
        {
            _prevPlugin = null;
            try
            {
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStorePlugin] An exception has occurred while save config setting!", e);
            }

            base.UnloadPlugin();
        }

        public override void Dispose()
        {
            ForceDispose();

            base.Dispose();
        }

        /// <summary>
        /// With no download items, the store is blocked and the base decides. If items exist but
        /// none is active, nothing is blocked and the base decides. For an active item the user
        /// chooses: Yes blocks the store and allows closing, No vetoes it. Exceptions are logged
        /// and the base result is returned.
        /// </summary>
        public override bool IsReadyToClose()
        {
            try
            {
                if (_astoreManager != null)
                {
                    if (DownloadManager.GetAllItemListCount(DownloadManagerType.DownloadStatus) > 0)
                    {
                        foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                        {
                            // The first active item decides the outcome; the remaining items are
                            // not checked.
                            if (AStoreUtil.IsActiveItem(item.Status))
                            {
                                //If there is downloading item then Kies should be Hold On to be closed
                                MessageBoxResult result = KiesMessageBox.Show(Models.CommonResource.StringResource.AQuavilorApps256, Models.CommonResource.StringResource.AQuavilorApps276, MessageBoxButton.YesNo, MessageBoxImage.Information);
                                if (result == MessageBoxResult.Yes)
                                {
                                    BeforeCloseAStore();

                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    else
                    {
                        BeforeCloseAStore();
                    }
                }
            }
            catch (Exception e)
            {
                if (PluginHost != null && PluginHost.KiesLogger != null)
                {
                    PluginHost.KiesLogger.Log(string.Format("[AStore.IsReadyToClose()]  {0}\n{1}", e.Message, e.StackTrace));
                }
            }

            return base.IsReadyToClose();
        }

        /// <summary>
        /// Closes any flash frame and blocks the store; does nothing when the manager was never
        /// created or is already disposed.
        /// </summary>
        private void BeforeCloseAStore()
        {
            if (_astoreManager != null)
            {
                _astoreManager.CloseFlashFrame();
                _astoreManager.BlockPlugin();
            }
        }

        /// <summary>
        /// Version data is published to PluginInfo before the base check runs. If
        /// IsExistPluginUpdate is then true, the store is blocked and the update-check flash frame
        /// is shown.
        /// </summary>
        public override void CheckPluginUpdate()
        {
            SetPluginVersion();

            base.CheckPluginUpdate();

            if (IsExistPluginUpdate)
            {
                AStoreLogger.Information(string.Format("[AStorePlugin] AStore Plugin Update is exists!! Now block all store process!"));
                if (_astoreManager != null)
                {
                    _astoreManager.BlockPlugin();
                    _astoreManager.OpenFlashFrame(FlashFrameName.CheckUpdate);
                }
            }
        }

        /// <summary>
        /// In the two listed regions the constructor stops early with IsServiceAvailable false,
        /// leaving name, icons and store registration unset. Exceptions, including a null region,
        /// are only logged, so the object still gets constructed.
        /// </summary>
        public AStorePlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            try
            {
                // Note :: Kies에서 서비스 불가 지역으로 갈 Request에 대한 처리가 불명확해 방어코드로 예외처리 해놓음
                if (pluginHost.EnvironVar.Region.Trim().ToUpperInvariant() == "US" ||
                    pluginHost.EnvironVar.Region.Trim().ToUpperInvariant() == "IR")
                {
                    this.IsServiceAvailable = false;
                    return;
                }
                
                /*
                 * Kies의 AssemblyVersion이 달라진 경우
                 * UserApplication Scope인 Settings 인스턴스가 이전 설정 파일을 참조하지 못하는 문제가 발생하므로
                 * 저장된 Kies Assembly 버전과 현재 버전이 다르면 Settings를 Upgrade()해주는 처리가 필요함
                 */
                UpgradePluginSettings();

                PluginHost = pluginHost;

                PluginName = Res.MNU_QuavilorApps;
                PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarAppStore.png";
                PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarAppStore_p.png";

                // Note :: 최초 Load 되는 경로를 Context에 Default 경로로 변경선언
                Properties.Settings.Default.DefaultAppDownloadFolder = pluginHost.EnvironVar.DefaultFolder + @"\Download\Applications";
                
                // Note :: 오른쪽 Click 메뉴는 기능은 AStore에서 불명확으로 인해 제거됨
                base.ContextMenu.Visibility = Visibility.Collapsed;
                base.PluginHost.StoreManager.RegisterStorePlugin(StoreType.AStore, (IPlugin)this);
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// The manager is disposed first, then the AStoreMainViewModel bound to MainView, then the
        /// view, the settings save and the static references. The logger is deinitialized last so
        /// every earlier step can still log. Null checks skip the manager and view steps on a
        /// repeated call.
        /// </summary>
        private void ForceDispose()
        {
            if (_astoreManager != null)
            {
                _astoreManager.Dispose();
                _astoreManager = null;
            }

            if (MainView != null)
            {
                // Only an AStoreMainViewModel data context is disposed; any other type is just
                // detached below.
                AStoreMainViewModel _astoreMainViewModel = MainView.DataContext as AStoreMainViewModel;
                if (_astoreMainViewModel != null)
                {
                    _astoreMainViewModel.Dispose();
                    _astoreMainViewModel = null;
                }

                MainView.DataContext = null;
                MainView = null;
            }
            
            try
            {
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStorePlugin] An exception has occurred while save config setting!", e);
            }

            AStoreStatic.DisposeStaticReferencesAll();

            AStoreLogger.Success("All reference is clear. A-Store Plugin is unloaded successfully!");
            AStoreLogger.DeinitializeLogger();
        }

        /// <summary>
        /// Needs a non-null manager and _marketingWebArg. The store is blocked first. In
        /// StoreInitialized, a nation that converts to a different GALSAREN triggers StoreChange,
        /// while a matching one navigates straight to the product and clears the manager's copy.
        /// PluginInitialized runs StoreInit for that nation, and any other state restarts
        /// PluginInit. Only direct navigation clears the manager's copy; the plugin's own copy is
        /// always cleared at the end.
        /// </summary>
        private void MarketingWebProcess()
        {
            _astoreManager.MarketingWebArg = _marketingWebArg;
            _astoreManager.CloseFlashFrame();
            _astoreManager.BlockPlugin();

            if (_astoreManager.CurrentStoreState == StoreState.PluginInitialized || _astoreManager.CurrentStoreState == StoreState.StoreInitialized)
            {
                if (_astoreManager.CurrentStoreState == StoreState.StoreInitialized)
                {
                    if (_astoreManager.CurrentGALSAREN != GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode))
                    {
                        _astoreManager.DoManagerJob(AStoreManagerJob.StoreChange, null,
                                            new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode)));
                    }
                    else
                    {
                        _astoreManager.NavigateMarketingWebDetail(_marketingWebArg.ProductID);
                        _astoreManager.MarketingWebArg = null;
                    }
                }
                else
                {
                    _astoreManager.DoManagerJob(AStoreManagerJob.StoreInit, null,
                                           new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode)));
                }
            }
            else
            {
                _astoreManager.DoManagerJob(AStoreManagerJob.PluginInit, null, new AStoreRequestArgs());
            }

            _marketingWebArg = null;
        }

        /// <summary>
        /// Compares the entry assembly version string with the one stored in settings. On a
        /// mismatch, Upgrade() brings values over from the previous version's settings, and the new
        /// version is recorded so the upgrade runs once per version change.
        /// </summary>
        private void UpgradePluginSettings()
        {
            Assembly _assembly = Assembly.GetEntryAssembly();
            string _currentVersion = _assembly.GetName().Version.ToString();

            if (Properties.Settings.Default.KiesAssemblyVer != _currentVersion)
            {
                AStoreLogger.Information(string.Format("[AStorePlugin] Now upgrade AStore Settings data! Previous Kies Assembly Version : {0}, Current Kies Assembly Version {1}", Properties.Settings.Default.KiesAssemblyVer, _currentVersion));
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.KiesAssemblyVer = _currentVersion;
            }
        }

        /// <summary>
        /// Versions are read and logged outside the try. A failure while logging the region or
        /// assigning PluginInfo is logged and can leave PluginInfo holding older values.
        /// </summary>
        private void SetPluginVersion()
        {
            string _version = AStoreUtil.GetCurrentPluginVersion();
            string _sdkVer = AStoreUtil.GetCurrentSdkVersion();

            AStoreLogger.Information(string.Format("[AStorePlugin] Current AStore plugin version : {0}, SDK version : {1}", _version, _sdkVer));

            try
            {
                AStoreLogger.Information(string.Format("[AStorePlugin] Current Kies Region : {0}, Language : {1}", PluginHost.EnvironVar.Region, PluginHost.EnvironVar.Locale));
                PluginInfo.PluginVersion = _version;
                PluginInfo.SDKVersion = _sdkVer;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStorePlugin Exception] An exception has occurred while set plugin version to PluginHost!", e);
            }
        }
    }
}
