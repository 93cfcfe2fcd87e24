using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MainFrame.Popup;
using Kies.MVVM;
using Kies.Popup;
using Kies.Properties;
using Kies.UI.Dialogs;

namespace Kies.MainFrame
{
    public delegate void FinishDownloadTutorial();

    /// <summary>
    /// The main window's model: the plug-in tree and the view of the plug-in shown, the tool
    /// menu's firmware recovery commands, the tutorial download and the closing of the frame.
    /// </summary>
    public class MainWindowVM : ViewModelBase
    {
        public const string TutorialFileName = "KiesTutorial.exe";
        public const string LicenseFileName = "License.html";

        private RelayCommand _startRestoreMenuItemClickCommand;
        private bool _closed;

        public event FinishDownloadTutorial finishDownloadTutorialEvent;

        public MainWindowVM(KiesPluginHost pluginHost)
        {
            PluginHost = pluginHost;
            PluginTree = (PluginTree)pluginHost.PluginTree;
            PluginTree.PropertyChanged += PluginTree_PropertyChanged;

            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_KiesInfo, new RelayCommand(param => ShowProgramInfo(), param => true));
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Help, Res.MNU_Update, new RelayCommand(param => UpdateConfirmCommand_Execute(), param => true));
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_Language, new RelayCommand(param => ShowLanguageSelect(), param => true));
        }

        /// <summary>
        /// Help > program information: the installed version and the licence file beside the
        /// program.
        /// </summary>
        private void ShowProgramInfo()
        {
            ProgramInfo view = new ProgramInfo();
            view.DataContext = new ProgramInfoVM(PluginHost.EnvironVar.LocalVer, Path.Combine(PluginHost.EnvironVar.InstallPath, LicenseFileName));
            KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_KiesInfo);
        }

        /// <summary>
        /// Tool > language: the language of the program's texts. The popup closes when its model
        /// does; a language saved (Restart) takes effect in a new start of the program, which
        /// follows at once.
        /// </summary>
        private void ShowLanguageSelect()
        {
            LanguageSelectPopup view = new LanguageSelectPopup();
            LanguageSelectionPopupVM vm = new LanguageSelectionPopupVM();
            bool restart = false;
            vm.Close += (sender, e) =>
            {
                restart = vm.Result == LanguageSelectionPopupVM.LangSelectionResult.Restart;
                view.Close();
            };
            view.DataContext = vm;
            KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_Language);
            if (restart)
            {
                PluginHost.NormalTerminate();
                Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            }
        }

        public KiesPluginHost PluginHost { get; private set; }
        public PluginTree PluginTree { get; private set; }

        public object CurrentView
        {
            get { return PluginTree.CurrentPlugin != null ? PluginTree.CurrentPlugin.MainView : null; }
        }

        private void PluginTree_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPlugin")
                OnPropertyChanged("CurrentView");
        }

        public ICommand StartRestoreMenuItemClickCommand
        {
            get
            {
                return _startRestoreMenuItemClickCommand ?? (_startRestoreMenuItemClickCommand = new RelayCommand(param => PluginHost.CreateRestoreView(), param => true));
            }
        }

        public void SetRestoreMenu()
        {
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_EmergencyRecoveryFirmWare, StartRestoreMenuItemClickCommand);
        }

        public void SetFirmwareInitMenu()
        {
            PluginHost.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_FirmwareUpdateInitialization, StartRestoreMenuItemClickCommand);
        }

        /// <summary>
        /// Asks the update server for a newer plug-in host at once.
        /// </summary>
        public void UpdateConfirmCommand_Execute()
        {
            PluginHost.LiveUpdater.StartLiveUpdateService_CheckNewPluginHost();
        }

        /// <summary>
        /// Fetches the tutorial from the update server into the default folder, reporting each
        /// chunk and the whole size, and runs it once it is there.
        /// </summary>
        public void ExecuteDownloadTutorial(Action<double, double> downloadProgress)
        {
            string target = Path.Combine(PluginHost.EnvironVar.DefaultFolder, TutorialFileName);
            WebClient client = new WebClient();
            long received = 0;
            client.Headers.Add("user-agent", "QUAVILOR_KIES");
            client.DownloadProgressChanged += (sender, e) =>
            {
                downloadProgress(e.BytesReceived - received, e.TotalBytesToReceive);
                received = e.BytesReceived;
            };
            client.DownloadFileCompleted += (sender, e) =>
            {
                client.Dispose();
                if (finishDownloadTutorialEvent != null)
                    finishDownloadTutorialEvent();
                if (e.Error == null && !e.Cancelled)
                    Process.Start(target);
            };
            client.DownloadFileAsync(new Uri(PluginHost.EnvironVar.ServerURL.TrimEnd('/') + "/" + TutorialFileName), target);
        }

        public void CloseMenuCommand_Execute()
        {
            Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// The main window has closed (or the host ends the program): the plug-ins and host
        /// services end, once, and the settings are kept.
        /// </summary>
        public void ClosedCommand_Execute()
        {
            if (_closed)
                return;
            _closed = true;
            PluginHost.CloseHostService();
            Settings.Default.Save();
        }
    }
}
