/*
 * Backs a WPF settings page for general options. The constructor fills the language and region
 * combo boxes and sets default paths. ReadFromRegistry copies stored values into the controls,
 * user edits set IsModified, and WriteToRegistry saves the controls back through RegistryManager.
 * Language and region are not written at once: they are held in static fields and written by
 * handlers that run when the application's main window closes, and ReadFromRegistry prefers those
 * held values meanwhile. Each path text box saves its text when it gains focus and restores that
 * text when the check on losing focus fails.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using System.Windows.Media.Effects;
using CalleVex.UI.Common;
using CalleVex.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;


namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// SettingGeneral.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingGeneral : Page
    {
        /// <summary>
        /// Public backing field for IsModified. Assigning it directly skips the step in the setter
        /// that enables the Apply button.
        /// </summary>
        public bool _isModified = false;

        /// <summary>
        /// Holds the most recently constructed page, because the constructor overwrites it.
        /// Instance then returns that page even if it was created by XAML rather than by the
        /// getter.
        /// </summary>
        private static SettingGeneral _instance;

        /// <summary>
        /// Language code chosen by the last WriteToRegistry call in this process, or empty if there
        /// was none. It is static so it outlives the page. ReadFromRegistry reads it before the
        /// registry because the registry write waits until the main window closes.
        /// </summary>
        private static string s_tempLanguageCulture = "";
        /// <summary>
        /// Region code held the same way as s_tempLanguageCulture, with empty meaning nothing is
        /// pending.
        /// </summary>
        private static string s_tempRegion = "";

        /// <summary>
        /// Setting true searches up the visual tree for a SettingMainWindow and enables its
        /// ui_btnApply. Setting false only clears the flag and never disables the button. If the
        /// page has no such ancestor yet, the lookup gives null and only the flag changes.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value)
                {
                    SettingMainWindow _settingMainWindow = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (_settingMainWindow != null)
                        _settingMainWindow.ui_btnApply.IsEnabled = true;
                }

                _isModified = value;
            }
        }
               
        /// <summary>
        /// Lazily creates a page on first read if none exists. The setter lets callers replace or
        /// clear the shared instance.
        /// </summary>
        public static SettingGeneral Instance
        {            
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingGeneral();

                }
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// True only between DropDownOpened and DropDownClosed on the language combo box. A
        /// selection change counts as a user edit only while this is set, so selections made in
        /// code (constructor, ResetUI, ReadFromRegistry) neither mark the page modified nor show
        /// the restart notice.
        /// </summary>
        private bool bIsDDOpened = false;
        /// <summary>
        /// Restore point for the download path box. It starts from the registry value at
        /// construction and is refreshed on each GotFocus; LostFocus puts it back when the typed
        /// path fails a check.
        /// </summary>
        private string strTempDownPath = RegistryManager.GetDownloadFolderPath();
        private string strTempMonPath = RegistryManager.GetMonitoringFolderPath();

        /// <summary>
        /// Builds both lists, hooks the path controls and sets default paths. The instance field is
        /// assigned last, after the controls are ready.
        /// </summary>
        public SettingGeneral()
        {
            InitializeComponent();

            #region Language Part

            //! Languages
            
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Korean, "ko-KR"));            
            // Each entry pairs a localized display name from the resources with a culture code.
            // ReadFromRegistry matches these codes with ==, which is ordinal and case-sensitive,
            // so a code here must equal the stored culture string character for character to be
            // selected.
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_USEnglish, "en-US"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_UKEnglish, "en-GB"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_ChineseSimple, "zh-CN"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_ChineseTraditional, "zh-TW"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Dutch, "nl-NL"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_French, "fr-FR"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Italian, "it-IT"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_PortuBrasil, "pt-BR"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Portu, "pt-PT"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Russian, "ru-RU"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Turkish, "tr-TR"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Ukranian, "uk-UA"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Spanish, "es-ES"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Thai, "th-TH"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_German, "de-De"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Arabic, "ar-AE"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Bulgarian, "bg-BG"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Cantonese, "zh-HK"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Czech, "cs-CZ"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Danish, "da-DK"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Greek, "el-GR"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Finnish, "fi-FI"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Canadian, "fr-CA"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_HebrewIsrael, "he-IL"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Hindi, "hi-IN"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Croatian, "hr-HR"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Hungarian, "hu-HU"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Indonesian, "id-ID"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Japanese, "ja-JP"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_NorwegianBok, "nb-NO"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Polish, "pl-PL"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Romanian, "ro-RO"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Slovak, "sk-SK"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Swedish, "sv-SE"));
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Vietamese, "vi-VN"));
            // This entry's display text joins two resource strings, giving a label in the form
            // "Spanish - Latin America" in the current UI language, with code es-MX.
            ui_cbbLanguage.Items.Add(new LanguageData(Common.Resources.Res.SET_GENERAL_Language_Spanish + " - " + Common.Resources.Res.SET_GENERAL_Region_LatinAmerica, "es-MX"));
                    
            // Index 0 is set here, before the sort description is added below.
            ui_cbbLanguage.SelectedIndex = 0;

            // The sort refers to the LanguageData property LanguageText by name, so the drop-down
            // lists languages alphabetically by localized name rather than in the order added.
            // Renaming that property would break the sort without a compile error.
            ui_cbbLanguage.Items.SortDescriptions.Clear();
            SortDescription _sd = new SortDescription("LanguageText", ListSortDirection.Ascending);
            ui_cbbLanguage.Items.SortDescriptions.Add(_sd);
            ui_cbbLanguage.Items.Refresh();

            //! Region
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_LY, "LY"));
            // Unlike the language list, no sort is applied here, so regions appear in the order
            // added. Most codes have two letters and a few have three. ReadFromRegistry and
            // WriteToRegistry use these strings exactly as written.
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_AR, "AR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_AB, "AB"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_AU, "AU"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_BE, "BE"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_BR, "BR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_BG, "BG"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CA, "CA"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CL, "CL"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CN, "CN"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_HK, "HK"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CO, "CO"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CR, "CR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_HR, "HR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_CS, "CS"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_DK, "DK"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_DO, "DO"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_EC, "EC"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_SV, "SV"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_FI, "FI"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_FR, "FR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_DE, "DE"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_GR, "GR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_GTQ, "GTQ"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_HN, "HN"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_HU, "HU"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_IN, "IN"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_ID, "ID"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_IL, "IL"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_IT, "IT"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_JM, "JM"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_JP, "JP"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_KR, "KR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_MY, "MY"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_MX, "MX"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_AN, "AN"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_NZ, "NZ"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_NI, "NI"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_NO, "NO"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PA, "PA"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PY, "PY"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PEN, "PEN"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PH, "PH"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PL, "PL"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_PT, "PT"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_USD, "USD"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_RO, "RO"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_RU, "RU"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_SG, "SG"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_SK, "SK"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_ES, "ES"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_SE, "SE"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_TW, "TW"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_THB, "THB"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_TH, "TH"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_TR, "TR"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_UA, "UA"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_UYU, "UYU"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_GB, "GB"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_US, "US"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_VE, "VE"));
            ui_cbbCountry.Items.Add(new RegionData(Common.Resources.Res.SET_GENERAL_Region_VN, "VN"));
            
            // The first region added is the default until ReadFromRegistry finds a match.
            ui_cbbCountry.SelectedIndex = 0;

            #endregion

            // The TextChanged handlers are attached before the default paths are assigned below.
            // Those assignments therefore already run the handlers, which set IsModified and copy
            // the text into the tooltips.
            ui_tbxDownloadPath.TextChanged += new TextChangedEventHandler(ui_tbxDownloadPath_TextChanged);
            ui_tbxMonitoringPath.TextChanged += new TextChangedEventHandler(ui_tbxMonitoringPath_TextChanged);
            ui_btnDownloadPath.Click += new RoutedEventHandler(ui_btnDownloadPath_Click);
            ui_btnMonitoringPath.Click += new RoutedEventHandler(ui_btnMonitoringPath_Click);

            // Both boxes get the same default folder under the user's Personal (Documents) folder.
            // ResetUI repeats this value and must be kept in step with it.
            ui_tbxDownloadPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Download";
            ui_tbxMonitoringPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Download";

            // Makes Instance return this page even when XAML created it rather than the Instance
            // getter.
            _instance = this;
        }

        /// <summary>
        /// Opens a folder browser in a popup sub frame, starting at the current monitoring path
        /// when that folder exists. _browser.Result is read as soon as PopupSubFrame returns, so a
        /// choice is picked up only if that call returns after the browser closes. A chosen folder
        /// replaces the text, which sets IsModified through TextChanged.
        /// </summary>
        void ui_btnMonitoringPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserWindow _browser = new FolderBrowserWindow("MYCOM", Common.Resources.Res.CMN_My_Computer);
            // A path that does not exist is not passed on, so the browser keeps its own starting
            // folder.
            if (System.IO.Directory.Exists(ui_tbxMonitoringPath.Text))
                _browser.InitFolder = ui_tbxMonitoringPath.Text;
            
            SubFrame _messageBoxSubFrame = new MessageBoxFrame(_browser, Common.Resources.Res.SET_GENERAL_MonFolder);
            _browser.SubFrameInstance = _messageBoxSubFrame;
            WidgetEventAgent.PopupSubFrame(this, _messageBoxSubFrame, true);

            // Result is compared with true, so any other value, such as a cancelled browser,
            // leaves the text unchanged.
            if (_browser.Result == true)
                ui_tbxMonitoringPath.Text = _browser.SelectItem;
        }

        /// <summary>
        /// Same flow as the monitoring button, but for the download path and with the
        /// download-folder title.
        /// </summary>
        void ui_btnDownloadPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserWindow _browser = new FolderBrowserWindow("MYCOM", Common.Resources.Res.CMN_My_Computer);
            if (System.IO.Directory.Exists(ui_tbxDownloadPath.Text))
                _browser.InitFolder = ui_tbxDownloadPath.Text;
            
            SubFrame _messageBoxSubFrame = new MessageBoxFrame(_browser, Common.Resources.Res.SET_GENERAL_DownFolder);
            _browser.SubFrameInstance = _messageBoxSubFrame;
            // Only the download browser sets this option; the monitoring browser leaves it at its
            // default.
            _browser.IsMakeContentFolderWarn = true;
            WidgetEventAgent.PopupSubFrame(this, _messageBoxSubFrame, true);

            if (_browser.Result == true)
                ui_tbxDownloadPath.Text = _browser.SelectItem;
        }

        /// <summary>
        /// Every text change, whether typed, picked in the browser or assigned in code, marks the
        /// page modified and copies the full path into the tooltip.
        /// </summary>
        void ui_tbxMonitoringPath_TextChanged(object sender, TextChangedEventArgs e)
        {           
            IsModified = true;
            ui_tbxMonitoringPath.ToolTip = ui_tbxMonitoringPath.Text;
        }

        /// <summary>
        /// Download counterpart of the monitoring handler: it marks the page modified and mirrors
        /// the text into the tooltip.
        /// </summary>
        void ui_tbxDownloadPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModified = true;
            ui_tbxDownloadPath.ToolTip = ui_tbxDownloadPath.Text;
        }

        /// <summary>
        /// Restores defaults for the language, the two start-up check boxes and both paths only.
        /// Region and the other check boxes keep their values. Nothing is saved until
        /// WriteToRegistry runs. The drop-down is closed here, so the language change shows no
        /// restart notice.
        /// </summary>
        public void ResetUI()
        {
            IsModified = true;
            ui_cbbLanguage.SelectedIndex = 0;
            ui_chbOpen.IsChecked = true;
            ui_chbAutomatic.IsChecked = true;
            ui_tbxDownloadPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Download";
            ui_tbxMonitoringPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\Download";
        }

        /// <summary>
        /// Check-box handlers use Click, which fires only on user interaction. Assigning IsChecked
        /// in ReadFromRegistry or ResetUI therefore does not mark the page modified through these
        /// handlers.
        /// </summary>
        private void ui_chbOpen_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbAutomatic_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Reacts only while the drop-down is open, so only a user's choice marks the page modified
        /// and reveals ui_tbRestart. A selection set in code leaves both untouched.
        /// </summary>
        private void ui_cbbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bIsDDOpened == true)
            {
                IsModified = true;
                ui_tbRestart.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same rule as the other check boxes: a user click only marks the page modified.
        /// </summary>
        private void ui_chbOptimize_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbWidgetDockHide_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbFoldershortCutDel_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbOpenFolderAfterTrans_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbNotShowAlert_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbDisplayHideFile_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Opens the window in which language selection changes count as user edits.
        /// </summary>
        private void ui_cbbLanguage_DropDownOpened(object sender, EventArgs e)
        {
            bIsDDOpened = true;
        }

        /// <summary>
        /// Closes that window again, so later selection changes made in code are ignored by the
        /// change handler.
        /// </summary>
        private void ui_cbbLanguage_DropDownClosed(object sender, EventArgs e)
        {
            bIsDDOpened = false;
        }

        /// <summary>
        /// Copies stored settings into the controls. When no combo item has a matching code, the
        /// current selection stays as it was. Assigning the two path texts runs their TextChanged
        /// handlers, so the page ends up marked modified after loading.
        /// </summary>
        public void ReadFromRegistry()
        {
            ui_chbOpen.IsChecked = RegistryManager.IsAutoStartWhenDeviceConnect();

            ui_chbAutomatic.IsChecked = RegistryManager.IsAutoStartDaemonWhenWindowStart();

            // For example, after WriteToRegistry has held "fr-FR" while the registry still holds
            // the previous culture, this selects the French entry. The registry value is used only
            // when nothing is pending.
            string _strCulture = (s_tempLanguageCulture.Length > 0) ? s_tempLanguageCulture : RegistryManager.LanguageCulture;

            // Linear scan of the combo items; the first entry whose code matches is selected and
            // the loop stops. Entries that are not LanguageData are skipped.
            object _obj = null;
            foreach (object item in ui_cbbLanguage.Items)
            {
                _obj = item;
                LanguageData _comboBoxItemData = _obj as LanguageData;

                if (_comboBoxItemData != null)
                {
                    if (_comboBoxItemData.LanguageCode == _strCulture)
                    {
                        ui_cbbLanguage.SelectedItem = _obj;
                        break;
                    }
                }
            }

             // Same choice for region: a pending value from s_tempRegion wins over the stored one.
             string _strRegion = (s_tempRegion.Length > 0) ? s_tempRegion : RegistryManager.Region;

            foreach (object item in ui_cbbCountry.Items)
            {
                _obj = item;
                RegionData _regionCode = _obj as RegionData;

                if (_regionCode != null)
                {
                    if (_regionCode.RegionCode == _strRegion)
                    {
                        ui_cbbCountry.SelectedItem = _obj;
                        break;
                    }
                }
            }

            // These assignments also reset the tooltips and the IsModified flag through the
            // TextChanged handlers.
            ui_tbxDownloadPath.Text = RegistryManager.GetDownloadFolderPath();
            ui_tbxMonitoringPath.Text = RegistryManager.GetMonitoringFolderPath();

            ui_chbWidgetDockHide.IsChecked = RegistryManager.IsWidgetDockAutoHide();

            ui_chbFoldershortCutDel.IsChecked  = RegistryManager.IsFolderShortCutDel();

            ui_chbOpenFolderAfterTrans.IsChecked = RegistryManager.IsOpenFolderAfterTrans();

            ui_chbNotShowAlert.IsChecked = RegistryManager.IsNotShowAlertWhenSmall();

            ui_chbDisplayHideFile.IsChecked = RegistryManager.IsDisplayHideFile();           

        }

        /// <summary>
        /// Saves every control through RegistryManager. Language and region are held in the static
        /// fields and written only when the main window closes. The path texts are saved as they
        /// are, because this method does not check them.
        /// </summary>
        public void WriteToRegistry()
        {
            RegistryManager.SetAutoStartWhenDeviceConnect(ui_chbOpen.IsChecked.Value);            
            // When auto-start on device connect is on, the tray agent is launched now. If starting
            // it throws, the flag is written back as false and the box is unchecked, so the stored
            // value and the UI both show off.
            if (ui_chbOpen.IsChecked.Value)
            {
                try
                {
                    // The executable path is joined by plain concatenation, so WorkingFolder must
                    // already end with a path separator.
                    System.Diagnostics.Process.Start(RegistryManager.WorkingFolder + "KiesTrayAgent.exe");
                }
                catch (Exception)
                {
                    RegistryManager.SetAutoStartWhenDeviceConnect(false);
                    ui_chbOpen.IsChecked = false;
                }                
            }

            RegistryManager.SetAutoStartDaemonWhenWindowStart(ui_chbAutomatic.IsChecked.Value);

            object _obj = ui_cbbLanguage.SelectedItem;
            LanguageData selectedLanguageData = _obj as LanguageData;
            if (selectedLanguageData != null)
            {
                // Held here so that ReadFromRegistry shows this choice before the registry holds
                // it.
                s_tempLanguageCulture = selectedLanguageData.LanguageCode;
                // Adds a handler to MainWindow.Closed that writes the culture only if it differs.
                // Every call adds another handler. They run in the order they were added, so the
                // choice from the last call is the value left in the registry.
                Application.Current.MainWindow.Closed += delegate(object o, EventArgs e) { if (CalleVex.Common.Util.RegistryManager.LanguageCulture != selectedLanguageData.LanguageCode) CalleVex.Common.Util.RegistryManager.LanguageCulture = selectedLanguageData.LanguageCode; };
            }

            // Stays empty if no RegionData is selected, and then neither the pending field nor a
            // close handler is set.
            string strRegion = string.Empty;
            _obj = ui_cbbCountry.SelectedItem;
            RegionData _regionCode = _obj as RegionData;
            if (_regionCode != null)
            {
                strRegion = _regionCode.RegionCode;
            }

            if (!string.IsNullOrEmpty(strRegion))
            {
                s_tempRegion = strRegion;
                // Same deferred write as for language, including one new Closed handler per call.
                Application.Current.MainWindow.Closed += delegate(object s, EventArgs e) { if (CalleVex.Common.Util.RegistryManager.Region != strRegion) CalleVex.Common.Util.RegistryManager.Region = strRegion; };
            }

            // The texts are saved as they stand. The only checks on them run in
            // ui_tbxPath_LostFocus.
            CalleVex.Common.Util.RegistryManager.SetDownloadFolderPath(ui_tbxDownloadPath.Text);
            CalleVex.Common.Util.RegistryManager.SetMonitoringFolderPath(ui_tbxMonitoringPath.Text);
            
            // The (bool) casts, like .Value above, need the check boxes to hold true or false
            // rather than null.
            CalleVex.Common.Util.RegistryManager.SetWidgetDockAutoHide((bool)ui_chbWidgetDockHide.IsChecked);

            CalleVex.Common.Util.RegistryManager.SetFolderShortCutDel((bool)ui_chbFoldershortCutDel.IsChecked);

            CalleVex.Common.Util.RegistryManager.SetOpenFolderAfterTrans((bool)ui_chbOpenFolderAfterTrans.IsChecked);

            CalleVex.Common.Util.RegistryManager.SetNotShowAlertWhenSmall((bool)ui_chbNotShowAlert.IsChecked);

            CalleVex.Common.Util.RegistryManager.SetDisplayHideFile((bool)ui_chbDisplayHideFile.IsChecked);
        }
        /// <summary>
        /// Checks a path box when it loses focus and puts back the text saved on GotFocus when a
        /// check fails. In order: the text must parse as an absolute Uri, the folder must exist,
        /// its drive must be of type Fixed, and listing its subfolders must succeed. For example, a
        /// relative text such as "Downloads" makes the Uri constructor throw and shows the
        /// wrong-path message. A folder on a removable drive shows the not-local message.
        /// </summary>
        private void ui_tbxPath_LostFocus(object sender, RoutedEventArgs e)
        {
            // The casts below are not needed; this only keeps non-TextBox senders out.
            if (!(sender is TextBox)) return;         

            if (sender == ui_tbxMonitoringPath)
            {
                try
                {
                    Uri validfullpath = new Uri(ui_tbxMonitoringPath.Text, UriKind.Absolute);

                    // A missing folder shows the wrong-path message and restores the saved text.
                    // There is no return here, so the drive and access checks then run on the
                    // restored text.
                    if (!System.IO.Directory.Exists(ui_tbxMonitoringPath.Text))
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_WrongPath, Common.Resources.Res.CMN_Error);
                        ui_tbxMonitoringPath.Text = strTempMonPath;
                    }

                    // Any exception from building DriveInfo or DirectoryInfo on this text is
                    // caught by the outer catch and reported as a wrong path.
                    System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(ui_tbxMonitoringPath.Text);
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(ui_tbxMonitoringPath.Text);

                    if (null != driveInfo && driveInfo.DriveType != System.IO.DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.SET_NotLocalFolder, Common.Resources.Res.CMN_Error);
                        ui_tbxMonitoringPath.Text = strTempMonPath;
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The result is not used. The call only tests whether the folder's
                            // contents can be listed, and a failure is reported as an unauthorized
                            // folder.
                            System.IO.DirectoryInfo[] dirs = dir.GetDirectories();
                        }
                        catch
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_MSG_UnauthFolder, Common.Resources.Res.CMN_Error);

                            // Restoring the text runs TextChanged, so a failed check still leaves
                            // the page marked modified.
                            ui_tbxMonitoringPath.Text = strTempMonPath;

                            return;
                        }
                    }
                }        
                catch
                {
                    // Catches the Uri parse failure and any other error not handled above, and
                    // restores the saved text.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_WrongPath, Common.Resources.Res.CMN_Error);
                    ui_tbxMonitoringPath.Text = strTempMonPath;
                }
            }

            //! 다운로드 폴더 경로 예외처리
            if (sender == ui_tbxDownloadPath)
            {
                try
                {
                    Uri validfullpath = new Uri(ui_tbxDownloadPath.Text, UriKind.Absolute);

                    if (!System.IO.Directory.Exists(ui_tbxDownloadPath.Text))
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_WrongPath, Common.Resources.Res.CMN_Error);
                        ui_tbxDownloadPath.Text = strTempDownPath;
                    }

                    System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(ui_tbxDownloadPath.Text);
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(ui_tbxDownloadPath.Text);

                    if (null != driveInfo && driveInfo.DriveType != System.IO.DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.SET_NotLocalFolder, Common.Resources.Res.CMN_Error);
                        ui_tbxDownloadPath.Text = strTempDownPath;
                        return;
                    }
                    else
                    {
                        try
                        {
                            System.IO.DirectoryInfo[] dirs = dir.GetDirectories();
                        }
                        catch
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_MSG_UnauthFolder, Common.Resources.Res.CMN_Error);
                            ui_tbxDownloadPath.Text = strTempDownPath;
                            return;
                        }
                    }
                }
                catch
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.CMN_WrongPath, Common.Resources.Res.CMN_Error);
                    ui_tbxDownloadPath.Text = strTempDownPath;
                }
            }
        }

        /// <summary>
        /// Saves the box's text as the restore point for the LostFocus check. Just focusing a path
        /// box marks the page modified, even if nothing is typed.
        /// </summary>
        private void ui_tbxPath_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;

            IsModified = true;

            if (sender == ui_tbxMonitoringPath) strTempMonPath = ui_tbxMonitoringPath.Text;
            if (sender == ui_tbxDownloadPath) strTempDownPath = ui_tbxDownloadPath.Text;            
        }

        /// <summary>
        /// A display name and region code that cannot change after construction. ToString returns
        /// the name, which a ComboBox uses for display when no template or display path is set.
        /// </summary>
        internal class RegionData
        {
            private string _regionCode;
            private string _regionText;

            public string RegionText
            {
                get { return _regionText; }
            }

            public string RegionCode
            {
                get { return _regionCode; }
            }

            public RegionData(string regionText, string regionCode)
            {
                _regionText = regionText;
                _regionCode = regionCode;
            }

            public override string ToString()
            {
                return _regionText;
            }
        }

        /// <summary>
        /// Same shape as RegionData. LanguageText must stay a public property, because the
        /// constructor's sort description refers to it by name.
        /// </summary>
        internal class LanguageData
        {
            private string _languageCode;
            private string _languageText;

            public string LanguageText
            {
                get { return _languageText; }
            }

            public string LanguageCode
            {
                get { return _languageCode; }
            }

            public LanguageData(string languageText, string languageCode)
            {
                _languageText = languageText;
                _languageCode = languageCode;
            }

            public override string ToString()
            {
                return _languageText;
            }
        }
    }
}
