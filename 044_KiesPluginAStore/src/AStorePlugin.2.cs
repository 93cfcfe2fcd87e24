using Kies.Interface.Framework;
using Kies.Interface.StoreService;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore
{
    /// <summary>
    /// AStorePlugin 클래스.
    ///
    /// Kies에서 A-Store 킷을 표시하는 Plugin Context를 실행/종료하는 동작을 구현한다.
    /// </summary>
    public class AStorePlugin : PluginBase
    {
        #region Private Member Variables
        /// <summary>
        /// _prevPlugin holds the plugin that was current when this one loaded, so the ClosePlugin
        /// handler can return to it; UnloadPlugin clears it.
        /// </summary>
        private IPlugin _prevPlugin;
        /// <summary>
        /// The manager is static, so it outlives any single AStorePlugin instance. Every instance
        /// sees the same manager, and ForceDispose on any of them resets it to null for all.
        /// </summary>
        private static AStoreManager _astoreManager;
        /// <summary>
        /// _marketingWebArg holds a pending product-page request until the manager can act on it.
        /// It is set to null again once that request has been handed over.
        /// </summary>
        private AStoreMarketingWebEventArgs _marketingWebArg;
        #endregion

        #region Constructors
        /// <summary>
        /// AStorePlugin 클래스 생성자.
        /// </summary>
        /// <param name="pluginHost">
        /// IPluginHost 인터페이스 인스턴스.
        /// </param>
        public AStorePlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            // Every failure in setup is only logged, so the plugin is still constructed even when
            // it was not registered with the store manager.
            try
            {
                base.PluginHost = pluginHost;
                base.PluginName = "Quavilor Apps";
                base.PluginTreeIconPath = "pack://application:,,,/AStorePlugin;component/Images/sidebar_app_icon.png";

                // The download folder is recomputed on every construction from the host's default
                // folder. For example, a DefaultFolder of C:\Kies gives
                // C:\Kies\Download\Applications.
                Plugin.AStore.Properties.Settings.Default.DefaultAppDownloadFolder = pluginHost.EnvironVar.DefaultFolder + @"\Download\Applications";

                // disable Context Menu
                ContextMenu.Visibility = Visibility.Collapsed;

                // Registration comes last, so the plugin is registered only when the name, icon,
                // folder and context-menu steps have all succeeded.
                base.PluginHost.StoreManager.RegisterStorePlugin(StoreType.Apps, this);
            }
            catch (Exception ex)
            {
                base.KiesLogger.Log(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        #endregion

        #region Public Override Methods
        /// <summary>
        /// Plugin 메시지를 수신한다.
        /// </summary>
        /// <param name="param">
        /// Plugin에서 수신한 메시지.
        /// </param>
        /// <returns>
        /// 메시지 수신의 성공/실패 여부.
        /// </returns>
        public override bool OnReceivePluginMessage(object param)
        {
            // When the service is unavailable, or param is not a marketing-link request, the
            // message goes to the base handler.
            if (base.IsServiceAvailable)
            {
                try
                {
                    AStoreMarketingWebEventArgs astoreArg = param as AStoreMarketingWebEventArgs;
                    if (astoreArg != null)
                    {
                        _marketingWebArg = astoreArg;
                        // If another plugin is showing, switching to this one runs LoadPlugin,
                        // which consumes the stored _marketingWebArg. Only when this plugin is
                        // already current and its manager exists is the request processed here.
                        if (base.PluginHost.PluginTree.CurrentPlugin != this)
                        {
                            base.PluginHost.PluginTree.GotoPlugin(this);
                        }
                        else if (_astoreManager != null)
                        {
                            MarketingWebProcess();
                        }
                        // Setting Topmost to true and then straight back to false brings the main
                        // window to the front without leaving it pinned above other windows.
                        Application.Current.MainWindow.Topmost = true;
                        Application.Current.MainWindow.Topmost = false;
                        // Returning true tells the host that the message was handled. A marketing
                        // request received while this plugin is current but has no manager stays
                        // stored until the next LoadPlugin.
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
        /// Plugin을 로딩한다.
        /// </summary>
        public override void LoadPlugin()
        {
            // 이전 플러그인의 인스턴스를 계속 저장하고 있는다.
            _prevPlugin = base.PluginHost.PluginTree.CurrentPlugin;

            // The manager, the view and the first-run initialization are built only once per
            // process. Later loads reuse the static manager and only rebuild the view if it is
            // missing.
            if (_astoreManager == null)
            {
                try
                {
                    _astoreManager = new AStoreManager(base.PluginHost);
                    _astoreManager.ClosePlugin += new EventHandler<EventArgs>(_astoreManager_ClosePlugin);
                    AStoreMainView astoreMainView = new AStoreMainView();
                    astoreMainView.DataContext = _astoreManager.MainShellVM;
                    base.MainView = astoreMainView;

                    // A product request left in the registry (nation and id) takes precedence over
                    // any pending message argument. The three values are cleared right after they
                    // are read, so the request is served only once.
                    object targetNation = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "nation", string.Empty) as string;
                    string targetId = string.Empty;
                    // An empty or missing nation means there is no registry request. In that case
                    // any pending _marketingWebArg is passed to the manager unchanged.
                    if (!string.IsNullOrEmpty((string)targetNation))
                    {
                        targetId = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "id", string.Empty) as string;
                        _marketingWebArg = new AStoreMarketingWebEventArgs((string)targetNation, "2", targetId);
                        Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "nation", string.Empty);
                        Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "id", string.Empty);
                        Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\JavaSoft\\Prefs\\appket\\ms", "type", string.Empty);
                    }
                    // MarketingWebArg is assigned before PluginInit runs, so the initialization
                    // can see the pending request.
                    _astoreManager.MarketingWebArg = _marketingWebArg;

                    _astoreManager.DoManagerJob(AStoreManagerJob.PluginInit, null, new AStoreRequestArgs());
                    // _marketingWebArg is cleared only when initialization succeeds. On failure
                    // the catch block calls ForceDispose, which tears down the static manager, and
                    // the request stays stored.
                    _marketingWebArg = null;
                }
                catch (Exception ex)
                {
                    base.KiesLogger.Log(ex.StackTrace + "\r\n" + ex.Message);
                    ForceDispose();
                }
            }
            else
            {
                // MainView can be null here if another instance ran ForceDispose while the static
                // manager was recreated, so the view is rebuilt and bound to the existing
                // MainShellVM.
                if (base.MainView == null)
                {
                    AStoreMainView mainView = new AStoreMainView();
                    mainView.DataContext = _astoreManager.MainShellVM;
                    base.MainView = mainView;
                }

                if (_marketingWebArg != null)
                {
                    MarketingWebProcess();
                }
            }

            // base.LoadPlugin runs after the view has been set, including on the failure path
            // where ForceDispose has cleared MainView.
            base.LoadPlugin();
        }

        /// <summary>
        /// Plugin을 언로딩한다.
        /// </summary>
        public override void UnloadPlugin()
        {
           _prevPlugin = null;
           base.UnloadPlugin();
        }

        /// <summary>
        /// 플러그인과 연관된 리소스를 해제한다.
        /// </summary>
        public override void Dispose()
        {
            // ForceDispose runs before base.Dispose, so the manager and view model are released
            // while the base state is still intact.
            ForceDispose();
            base.Dispose();
        }

        /// <summary>
        /// 닫기 버튼을 누를 때 취할 동작을 정의한다.
        ///
        /// Override하여 구현된 함수는
        /// 반드시 base 멤버의 같은 이름의 함수를 호출해야 한다.
        /// </summary>
        /// <returns>
        /// 창을 닫는 것이 허용되는지 아닌지 여부.
        /// </returns>
        public override bool IsReadyToClose()
        {
            try
            {
                // Only downloads with an active status trigger the prompt. Finished or idle items
                // let the base decide. The first active item found decides the answer: Yes allows
                // the close and No blocks it.
                if (_astoreManager != null && DownloadManager.GetAllItemListCount(DownloadManagerType.DownloadStatus) > 0)
                {
                    foreach (var downItem in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                    {
                        if (AStoreUtil.IsActiveItem(downItem.Status))
                        {
                            MessageBoxResult result = MessageBoxResult.None;
                            result = KiesMessageBox.Show(CommonResource.StringResource.AQuavilorApps256, CommonResource.StringResource.AQuavilorApps276, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                            if (result == MessageBoxResult.Yes)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the close is not blocked. It falls through to
                // base.IsReadyToClose.
                if (PluginHost != null && PluginHost.KiesLogger != null)
                {
                    PluginHost.KiesLogger.Log(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                }
            }

            return base.IsReadyToClose();
        }

        #endregion

        #region Private Member Methods
        /// <summary>
        /// _astoreManager의 ClosePlugin Event Handler.
        /// </summary>
        /// <param name="sender">
        /// 이벤트 송신자.
        /// </param>
        /// <param name="e">
        /// 이벤트.
        /// </param>
        void _astoreManager_ClosePlugin(object sender, EventArgs e)
        {
            // If _prevPlugin is null, for example after UnloadPlugin, GotoPlugin receives null.
            base.PluginHost.PluginTree.GotoPlugin(_prevPlugin);
        }

        /// <summary>
        /// 현재 Class에서 보유하고 있는 자원을 강제 해제한다.
        /// </summary>
        private void ForceDispose()
        {
            if (_astoreManager != null)
            {
                // The handler is detached before Dispose so the manager cannot call back into this
                // instance while it is being torn down.
                _astoreManager.ClosePlugin -= _astoreManager_ClosePlugin;
                _astoreManager.Dispose();
                _astoreManager = null;
            }
            if (MainView != null)
            {
                var viewModel = MainView.DataContext as AStoreMainViewModel;
                if (viewModel != null)
                {
                    viewModel.Dispose();
                    viewModel = null;
                }
                MainView.DataContext = null;
                MainView = null;
            }
            // Settings are saved even when no manager existed, so the download folder set in the
            // constructor is persisted. A save failure is only logged.
            try
            {
                Plugin.AStore.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStorePlugin] An exception has occurred while save config setting!", ex);
            }

            // The logger is shut down last, after the messages it must still record.
            AStoreStatic.DisposeStaticReferencesAll();
            AStoreLogger.Success("All reference is clear. A-Store Plugin is unloaded successfully!");
            AStoreLogger.DeinitializeLogger();
        }

        #region Marketingweb
        /// <summary>
        /// Open dialogs and popups are closed before the product page is opened. Each DoManagerJob
        /// call below passes the nation code converted to an GALSAREN.
        /// </summary>
        private void MarketingWebProcess()
        {
            _astoreManager.MarketingWebArg = _marketingWebArg;
            _astoreManager.CloseFlashFrame();
            _astoreManager.CloseLayerPopup(LayerPopupType.Normal);
            _astoreManager.CloseLayerPopup(LayerPopupType.Top);
            if (_astoreManager.CurrentStoreState == StoreState.PluginInitialized)
            {
                if (_astoreManager.CurrentStoreState == StoreState.StoreInitialized)
                {
                    if (_astoreManager.CurrentGALSAREN != GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode))
                    {
                        _astoreManager.DoManagerJob(AStoreManagerJob.StoreChange, null, new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode)));
                    }
                    else
                    {
                        _astoreManager.NavigateMarketingWebDetail(_marketingWebArg.ProductID);
                    }
                }
                else
                {
                    _astoreManager.DoManagerJob(AStoreManagerJob.StoreInit, null, new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode)));
                }
                if (_astoreManager.CurrentGALSAREN != GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode))
                {
                    _astoreManager.DoManagerJob(AStoreManagerJob.StoreChange, null, new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(_marketingWebArg.NationCode)));
                }
                else
                {
                    _astoreManager.NavigateMarketingWebDetail(_marketingWebArg.ProductID);
                }
            }
            else
            {
                _astoreManager.DoManagerJob(AStoreManagerJob.PluginInit, null, new AStoreRequestArgs());
            }
            _marketingWebArg = null;
        }
        #endregion

        #endregion
    }
}
