/*
 * Runs the popup where the user picks a display language, then records the choice in the registry
 * and asks for a restart. The constructor loads the language list and checks the network, and that
 * check also picks the first selection. It also hooks up the download events. StartProcessCommand
 * either writes the locale at once or first downloads the language's resources, in which case
 * webDownload_Finished writes the registry and closes. Result tells the host whether to restart or
 * shut down. CancelCommand sets Shutdown before cancelling, so a later Finished callback does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Input;
using Microsoft.Win32;
using Kies.Common.Util;
using Kies.MVVM;

namespace Kies.MainFrame
{
    /// <summary>
    /// 언어 선택 팝업 뷰모델
    /// </summary>
    internal class LanguageSelectionPopupVM : ViewModelBase
    {
        /// <summary>
        /// Fallback locale, written when offline, when the download fails or cannot start, and when
        /// the user picks it.
        /// </summary>
        private const string DefaultLocale = "en-US";

        private LanguageInfo _SelectedLanguageInfo;
        /// <summary>
        /// Created once in the constructor and shared by the start and cancel commands, so cancel
        /// can stop a download that start began.
        /// </summary>
        private WebDownloader webDownload;
        private int _ProgressPercentage;
        private bool _IsProcessStarted;
        private bool _IsInternetConnected;

        /// <summary>
        /// Restart is set only by SetLanguageRegistryAndClose and Shutdown only by CancelCommand.
        /// Because Restart is 0, an unset Result also reads as Restart.
        /// </summary>
        public enum LangSelectionResult
        {
            Restart = 0,
            Shutdown = 1,
        }

        /// <summary>
        /// Raised by ClosePopup with null event args; the view subscribes to it to close itself.
        /// </summary>
        public event EventHandler Close;

        public IEnumerable<LanguageInfo> LanguageInfos
        {
            get;
            set;
        }

        public LanguageInfo SelectedLanguageInfo
        {
            get
            {
                return _SelectedLanguageInfo;
            }
            set
            {
                _SelectedLanguageInfo = value;
                OnPropertyChanged("SelectedLanguageInfo");
            }
        }

        public LangSelectionResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// LanguageInfos must be filled before IsInternetConnected is assigned, because that setter
        /// searches LanguageInfos to pick the initial selection.
        /// </summary>
        public LanguageSelectionPopupVM()
        {
            LanguageInfos = SettingsPopupVM.GetLanguageInfo();
            IsInternetConnected = NetworkInterface.GetIsNetworkAvailable();

            webDownload = new WebDownloader(new EnvironVar());
            webDownload.Finished += new DownloadFileCompletedHandler(webDownload_Finished);
            webDownload.DownloadProgressChanged += new DownloadFileProgressChangedHandler(webDownload_DownloadProgressChanged);
        }

        /// <summary>
        /// Runs when the asynchronous download ends. After a cancel, Result is already Shutdown, so
        /// nothing is written. Otherwise a successful download writes the selected locale and a
        /// failed one writes en-US.
        /// </summary>
        private void webDownload_Finished(object sender, bool isSuccess)
        {
            if (Result == LangSelectionResult.Shutdown)
            {
                return;
            }
            SetLanguageRegistryAndClose(isSuccess ? SelectedLanguageInfo.Locale : DefaultLocale);
        }

        /// <summary>
        /// Writes the locale as the string value "Language" under an empty subkey name, marks
        /// Result as Restart, then raises Close. Every successful path ends here.
        /// </summary>
        private void SetLanguageRegistryAndClose(string locale)
        {
            RegistryManager.SetValue<string>("", "Language", locale, RegistryValueKind.String);
            Result = LangSelectionResult.Restart;
            ClosePopup();
        }

        public int ProgressPercentage
        {
            get
            {
                return _ProgressPercentage;
            }
            set
            {
                _ProgressPercentage = value;
                OnPropertyChanged("ProgressPercentage");
            }
        }

        private void webDownload_DownloadProgressChanged(object sender, long bytesReceived, long totalBytesToReceive)
        {
            // Converts to double before dividing so the fraction is not truncated to zero; for
            // example 512 of 2048 bytes gives 0.25 * 100 = 25.
            ProgressPercentage = (int)((double)bytesReceived / (double)totalBytesToReceive * 100d);
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand around the same logic.
        /// </summary>
        public ICommand StartProcessCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // Offline, or with en-US chosen, no resources are fetched; the default is
                    // written straight away.
                    if (!IsInternetConnected || SelectedLanguageInfo.Locale == DefaultLocale)
                    {
                        SetLanguageRegistryAndClose(DefaultLocale);
                        return;
                    }

                    // Set only on the paths that go on to install or apply a non-default language.
                    IsProcessStarted = true;

                    // A language not yet installed is downloaded first, and the registry is
                    // written later in webDownload_Finished. If StartDownloadFiles returns false,
                    // the code falls back to en-US at once.
                    if (!SelectedLanguageInfo.IsInstalled)
                    {
                        webDownload.SetDownloadResType(SelectedLanguageInfo.Locale);
                        if (!webDownload.StartDownloadFiles(UpdateTypeEnum.Res))
                        {
                            SetLanguageRegistryAndClose(DefaultLocale);
                        }
                    }
                    else
                    {
                        // An installed language needs no download, so progress jumps to full
                        // before the locale is written.
                        ProgressPercentage = 100;
                        SetLanguageRegistryAndClose(SelectedLanguageInfo.Locale);
                    }
                });
            }
        }

        public bool IsProcessStarted
        {
            get
            {
                return _IsProcessStarted;
            }
            set
            {
                _IsProcessStarted = value;
                OnPropertyChanged("IsProcessStarted");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // Set before cancelling so the Finished callback that the cancel may trigger
                    // returns early and does not overwrite the registry.
                    Result = LangSelectionResult.Shutdown;
                    if (webDownload != null && webDownload.IsBusy)
                    {
                        webDownload.Cancel();
                    }
                    ClosePopup();
                });
            }
        }

        public bool IsInternetConnected
        {
            get
            {
                return _IsInternetConnected;
            }
            set
            {
                _IsInternetConnected = value;
                // Online, this first looks for the language whose locale equals the current
                // culture name (for example "ko-KR"), then falls back to en-US. Offline it always
                // selects en-US.
                if (_IsInternetConnected)
                {
                    SelectedLanguageInfo = LanguageInfos.FirstOrDefault(lang => lang.Locale == CultureInfo.CurrentCulture.ToString());
                    if (SelectedLanguageInfo == null)
                    {
                        SelectedLanguageInfo = LanguageInfos.FirstOrDefault(lang => lang.Locale == DefaultLocale);
                    }
                }
                else
                {
                    SelectedLanguageInfo = LanguageInfos.FirstOrDefault(lang => lang.Locale == DefaultLocale);
                }
                OnPropertyChanged("IsInternetConnected");
            }
        }

        public ICommand RefreshInternetConnectionStateCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // Re-running the check also re-runs the selection in the setter, which
                    // replaces whatever the user had chosen.
                    IsInternetConnected = NetworkInterface.GetIsNetworkAvailable();
                });
            }
        }

        private void ClosePopup()
        {
            if (Close != null)
            {
                Close(this, null);
            }
        }
    }
}
