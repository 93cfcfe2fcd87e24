/*
 * Runs the General settings page. It fills a language list and a region list, shows a set of
 * option check boxes, and holds two folder paths. Any user change sets IsModified, which enables
 * the Apply button of the enclosing SettingMainWindow. ReadFromRegistry loads the controls from
 * RegistryManager and WriteToRegistry saves them back. Language and region are not written right
 * away: the choice is kept in static fields and written to the registry when the main window
 * closes, and ReadFromRegistry prefers those pending values. The path text boxes take a snapshot
 * of their text on GotFocus, check it on LostFocus, and put the snapshot back if the check fails.
 */
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// Interaction logic for SettingGeneral.xaml
    /// </summary>
    public partial class SettingGeneral : Page
    {
        #region [Properties]
        /// <summary>
        /// Backing field for IsModified. Writing it directly skips the Apply-button update that the
        /// property setter does.
        /// </summary>
        public bool _isModified = false;
        /// <summary>
        /// The setter enables Apply only when set to true. Setting it to false changes the flag but
        /// leaves the button as it is. If the page is not yet inside a SettingMainWindow, the
        /// lookup returns null and only the flag changes.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    // The `as` cast gives null for any ancestor that is not a SettingMainWindow,
                    // so the null check below covers both "not found" and "wrong type".
                    SettingMainWindow _SetWind = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (null != _SetWind)
                    {
                        _SetWind.ui_btnApply.IsEnabled = true;
                    }
                }
                _isModified = value;
            }
        }

        /// <summary>
        /// Language code from the latest WriteToRegistry in this session, not yet written to the
        /// registry. It is static, so it outlives page instances. Empty means nothing is pending,
        /// and ReadFromRegistry then falls back to RegistryManager.LanguageCulture.
        /// </summary>
        private static string s_tempLanguageCulture = "";

        /// <summary>
        /// Region applied in this session but not yet written to the registry.
        /// </summary>
        private static string s_tempRegion = "";

        #endregion // Properties

        /// <summary>
        /// Shared page. It is created lazily by the Instance getter and replaced by every
        /// constructor call through `_instance = this`, so the most recently built page wins.
        /// </summary>
        private static SettingGeneral _instance = null;

        /// <summary>
        /// The getter builds a page on first use, and the setter lets callers swap it out.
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
        /// Revert targets for the path check in ui_tbxPath_LostFocus. They start with the registry
        /// values when the page is built, and ui_tbxPath_GotFocus overwrites them with the text box
        /// contents each time a box gains focus.
        /// </summary>
        private string strTempDownPath = RegistryManager.GetDownloadFolderPath();
        /// <summary>
        /// Same role as strTempDownPath, but for the monitoring path box.
        /// </summary>
        private string strTempMonPath = RegistryManager.GetMonitoringFolderPath();

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingGeneral()
        {
            InitializeComponent();

            // Res.Culture is switched to each language before its label is read, so every entry
            // shows its name in that language. For example, the ko-KR entry is read while
            // Res.Culture is ko-KR. Res.Culture is global, so the code after the list must set it
            // back to the configured language, or every later resource lookup would use the last
            // culture set here.
            Res.Culture = new CultureInfo("ko-KR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Korean, "ko-KR"));

            Res.Culture = new CultureInfo("en-US");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_USEnglish, "en-US"));

            Res.Culture = new CultureInfo("en-GB");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_UKEnglish, "en-GB"));

            Res.Culture = new CultureInfo("zh-CN");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_ChineseSimple, "zh-CN"));

            Res.Culture = new CultureInfo("zh-TW");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_ChineseTraditional, "zh-TW"));

            Res.Culture = new CultureInfo("nl-NL");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Dutch, "nl-NL"));

            Res.Culture = new CultureInfo("fr-FR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_French, "fr-FR"));

            Res.Culture = new CultureInfo("it-IT");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Italian, "it-IT"));


            Res.Culture = new CultureInfo("pt-BR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_PortuBrasil, "pt-BR"));

            Res.Culture = new CultureInfo("pt-PT");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Portu, "pt-PT"));

            Res.Culture = new CultureInfo("ru-RU");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Russian, "ru-RU"));

            Res.Culture = new CultureInfo("tr-TR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Turkish, "tr-TR"));

            Res.Culture = new CultureInfo("uk-UA");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Ukranian, "uk-UA"));

            Res.Culture = new CultureInfo("es-ES");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Spanish, "es-ES"));

            Res.Culture = new CultureInfo("th-TH");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Thai, "th-TH"));

            Res.Culture = new CultureInfo("de-DE");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_German, "de-DE"));

            Res.Culture = new CultureInfo("ar-AE");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Arabic, "ar-AE"));

            Res.Culture = new CultureInfo("bg-BG");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Bulgarian, "bg-BG"));

            Res.Culture = new CultureInfo("zh-HK");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Cantonese, "zh-HK"));

            Res.Culture = new CultureInfo("cs-CZ");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Czech, "cs-CZ"));

            Res.Culture = new CultureInfo("da-DK");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Danish, "da-DK"));

            Res.Culture = new CultureInfo("el-GR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Greek, "el-GR"));

            Res.Culture = new CultureInfo("fi-FI");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Finnish, "fi-FI"));

            Res.Culture = new CultureInfo("fr-CA");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Canadian, "fr-CA"));

            Res.Culture = new CultureInfo("he-IL");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_HebrewIsrael, "he-IL"));

            Res.Culture = new CultureInfo("hi-IN");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Hindi, "hi-IN"));

            Res.Culture = new CultureInfo("hr-HR");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Croatian, "hr-HR"));

            Res.Culture = new CultureInfo("hu-HU");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Hungarian, "hu-HU"));

            Res.Culture = new CultureInfo("id-ID");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Indonesian, "id-ID"));

            Res.Culture = new CultureInfo("ja-JP");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Japanese, "ja-JP"));

            Res.Culture = new CultureInfo("nb-NO");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_NorwegianBok, "nb-NO"));

            Res.Culture = new CultureInfo("pl-PL");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Polish, "pl-PL"));

            Res.Culture = new CultureInfo("ro-RO");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Romanian, "ro-RO"));

            Res.Culture = new CultureInfo("sk-SK");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Slovak, "sk-SK"));

            Res.Culture = new CultureInfo("sv-SE");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Swedish, "sv-SE"));

            Res.Culture = new CultureInfo("vi-VN");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Vietamese, "vi-VN"));

            Res.Culture = new CultureInfo("es-MX");
            // This entry joins two resource strings, the Spanish name and the Latin America region
            // text, both read under es-MX. The label therefore differs from the es-ES entry even
            // though both start with the same language name.
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Spanish + " - " + Res.SET_GENERAL_Region_LatinAmerica, "es-MX"));

            Res.Culture = new CultureInfo("ms-MY");
            ui_cbbLanguage.Items.Add(new LanguageData(Res.SET_GENERAL_Language_Malay, "ms-MY"));


            // Restore the resource culture to the configured language.
            // Do not delete this code. 
            Res.Culture = new CultureInfo(RegistryManager.LanguageCulture);

            // Gives a default selection until ReadFromRegistry picks the stored language. The
            // index refers to the item order in effect at the time it is set.
            ui_cbbLanguage.SelectedIndex = 0;

            // 정렬 대상
            ui_cbbLanguage.Items.SortDescriptions.Clear();

            // Sorts by the LanguageText property, which is looked up by its name string. Renaming
            // that property would stop the sort without a compile error. Because the labels are in
            // their own languages and scripts, the order follows string comparison of those native
            // names.
            SortDescription sort_desc = new SortDescription("LanguageText", ListSortDirection.Ascending);

            // Once this sort is in place, `SelectedIndex = 0` in ResetUI selects the first item in
            // sorted order, not the first one added.
            ui_cbbLanguage.Items.SortDescriptions.Add(sort_desc);

            // Refresh applies the new sort to the items already added.
            ui_cbbLanguage.Items.Refresh();

            // ComboBox-Country
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_LY, "LY"));
            // Region labels are read after Res.Culture has been restored, so they appear in the
            // current interface language. Unlike the language list, this list is not sorted and
            // keeps the order in which items are added. The codes are stored exactly as given and
            // matched exactly in ReadFromRegistry.
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_AR, "AR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_AB, "AB"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_AU, "AU"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_BE, "BE"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_BR, "BR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_BG, "BG"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CA, "CA"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CL, "CL"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CN, "CN"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_HK, "HK"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CO, "CO"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CR, "CR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_HR, "HR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_CS, "CS"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_DK, "DK"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_DO, "DO"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_EC, "EC"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_SV, "SV"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_FI, "FI"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_FR, "FR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_DE, "DE"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_GR, "GR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_GTQ, "GTQ"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_HN, "HN"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_HU, "HU"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_IN, "IN"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_ID, "ID"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_IL, "IL"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_IT, "IT"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_JM, "JM"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_JP, "JP"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_KR, "KR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_MY, "MY"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_MX, "MX"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_AN, "AN"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_NZ, "NZ"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_NI, "NI"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_NO, "NO"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PA, "PA"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PY, "PY"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PEN, "PEN"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PH, "PH"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PL, "PL"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_PT, "PT"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_USD, "USD"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_RO, "RO"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_RU, "RU"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_SG, "SG"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_SK, "SK"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_ES, "ES"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_SE, "SE"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_TW, "TW"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_THB, "THB"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_TH, "TH"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_TR, "TR"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_UA, "UA"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_UYU, "UYU"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_GB, "GB"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_US, "US"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_VE, "VE"));
            ui_cbbCountry.Items.Add(new RegionData(Res.SET_GENERAL_Region_VN, "VN"));
            // Default region until ReadFromRegistry finds the stored or pending one.
            ui_cbbCountry.SelectedIndex = 0;


            // The handlers are attached before the default texts below are assigned. Those
            // assignments therefore raise TextChanged and set IsModified to true during
            // construction. The page is not hosted yet at that point, so only the flag changes.
            this.ui_tbxDownloadPath.TextChanged += new TextChangedEventHandler(ui_tbxDownloadPath_TextChanged);
            this.ui_tbxMonitoringPath.TextChanged += new TextChangedEventHandler(ui_tbxMonitoringPath_TextChanged);

            this.ui_btnDownloadPath.Click += new RoutedEventHandler(ui_btnDownloadPath_Click);
            // Each browse button opens a folder picker for its own text box.
            this.ui_btnMonitoringPath.Click += new RoutedEventHandler(ui_btnMonitoringPath_Click);

            // Both paths get the same default folder under the user's Personal (Documents) folder.
            // The registry values replace them later through ReadFromRegistry.
            this.ui_tbxDownloadPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                + "\\Quavilor\\Kies\\Download";
            this.ui_tbxMonitoringPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                + "\\Quavilor\\Kies\\Download";
            // Registers this page as the shared Instance, replacing any earlier one.
            _instance = this;
        }

        /// <summary>
        /// Changes the text only when the dialog returns true; cancelling leaves the path as it
        /// was. The new text raises TextChanged, which marks the page modified. The focus-loss
        /// check in ui_tbxPath_LostFocus is not called from here.
        /// </summary>
        private void ui_btnMonitoringPath_Click(object sender, RoutedEventArgs e)
        {
            ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();

            bool result = dialog.ShowDialog();

            if (result == true)
            {
                this.ui_tbxMonitoringPath.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Same flow as the monitoring browse button, applied to the download path box.
        /// </summary>
        private void ui_btnDownloadPath_Click(object sender, RoutedEventArgs e)
        {
            ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();

            bool result = dialog.ShowDialog();

            if (result == true)
            {
                this.ui_tbxDownloadPath.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Any text change, whether typed or set in code, marks the page modified. The tooltip
        /// mirrors the full path so a long path can be read when the box is too narrow.
        /// </summary>
        private void ui_tbxMonitoringPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModified = true;
            this.ui_tbxMonitoringPath.ToolTip = this.ui_tbxMonitoringPath.Text;
        }

        /// <summary>
        /// Same as the monitoring handler, for the download path box.
        /// </summary>
        private void ui_tbxDownloadPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModified = true;
            this.ui_tbxDownloadPath.ToolTip = this.ui_tbxDownloadPath.Text;
        }

        /// <summary>
        /// Restores defaults in the controls only; nothing reaches the registry until
        /// WriteToRegistry runs. Only these controls change: the region list and the other option
        /// check boxes keep their current values. IsModified is set first so Apply becomes
        /// available.
        /// </summary>
        public void ResetUI()
        {
            IsModified = true;
            ui_cbbLanguage.SelectedIndex = 0;
            ui_chbOpen.IsChecked = true;
            ui_chbAutomatic.IsChecked = true;
            Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            ui_tbxDownloadPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                + "\\Quavilor\\Kies\\Download";
            ui_tbxMonitoringPath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                + "\\Quavilor\\Kies\\Download";
        }

        private void ui_chbOpen_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbAutomatic_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// SelectionChanged also fires for selections made in code: the constructor,
        /// ReadFromRegistry, ResetUI and the sort. The change counts as the user's only while the
        /// drop-down is open. A user change also shows the restart notice, because the new language
        /// is written to the registry only when the main window closes.
        /// </summary>
        private void ui_cbbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The drop-down open/closed handlers below keep this flag current.
            if (bIsDDOpened)
            {
                IsModified = true;
                ui_tbRestart.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each check box click marks the page modified without looking at the new checked state.
        /// Clicking twice still leaves IsModified set.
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

        private void ui_chbImageOptimizationTransfer_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Opening the drop-down arms the check in ui_cbbLanguage_SelectionChanged.
        /// </summary>
        private void ui_cbbLanguage_DropDownOpened(object sender, EventArgs e)
        {
            bIsDDOpened = true;
        }

        /// <summary>
        /// Closing the drop-down disarms that check again, so later selections made in code are not
        /// treated as user changes.
        /// </summary>
        private void ui_cbbLanguage_DropDownClosed(object sender, EventArgs e)
        {
            bIsDDOpened = false;
        }

        /// <summary>
        /// True only between DropDownOpened and DropDownClosed of the language list.
        /// </summary>
        bool bIsDDOpened = false;

        /// <summary>
        /// Pending session values win over the registry, because language and region are written
        /// only when the main window closes. For example, if the stored language is en-US and the
        /// user applied fr-FR earlier in this session, s_tempLanguageCulture is "fr-FR", so French
        /// is selected again when the page is reloaded. If no item matches, the current selection
        /// is left as it is.
        /// </summary>
        public void ReadFromRegistry()
        {
            this.ui_chbOpen.IsChecked = RegistryManager.IsAutoStartWhenDeviceConnect();
            this.ui_chbAutomatic.IsChecked = RegistryManager.IsAutoStartDaemonWhenWindowStart();

            // Select ComboBox item
            string languageCulture = "";
            if (s_tempLanguageCulture.Length > 0)
            {
                languageCulture = s_tempLanguageCulture;
            }
            else
            {
                languageCulture = RegistryManager.LanguageCulture;
            }

            foreach (object item in ui_cbbLanguage.Items)
            {
                var languageItem = item as LanguageData;
                // Codes are compared with ordinal string equality, so "ko-KR" does not match
                // "ko-kr".
                if ((null != languageItem) && (languageItem.LanguageCode == languageCulture))
                {
                    ui_cbbLanguage.SelectedItem = item;
                    break;
                }
            }

            // Select ComboBox item
            string strRegion = (s_tempRegion.Length > 0) ? s_tempRegion : RegistryManager.Region;

            foreach (object item in ui_cbbCountry.Items)
            {
                var regionItem = item as RegionData;
                if ((null != regionItem) && (regionItem.RegionCode == strRegion))
                {
                    ui_cbbCountry.SelectedItem = item;
                    break;
                }
            }

            // Setting these texts raises TextChanged, so IsModified becomes true again after
            // loading.
            this.ui_tbxDownloadPath.Text = RegistryManager.GetDownloadFolderPath();
            this.ui_tbxMonitoringPath.Text = RegistryManager.GetMonitoringFolderPath();

            this.ui_chbFoldershortCutDel.IsChecked = RegistryManager.IsFolderShortCutDel();
            this.ui_chbOpenFolderAfterTrans.IsChecked = RegistryManager.IsOpenFolderAfterTrans();
            this.ui_chbNotShowAlert.IsChecked = RegistryManager.IsNotShowAlertWhenSmall();
            this.ui_chbDisplayHideFile.IsChecked = RegistryManager.IsDisplayHideFile();
            this.ui_chbImageOptimizationTransfer.IsChecked = RegistryManager.IsImageOptimizationTransfer();
        }

        /// <summary>
        /// Language Data
        /// </summary>
        internal class LanguageData
        {
            #region Properties
            /// <summary>
            /// LanguageData pairs a display label with a culture code. Both are set once in the
            /// constructor and are read-only afterwards.
            /// </summary>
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
            #endregion // Properties

            public LanguageData(string languageText, string languageCode)
            {
                this._languageText = languageText;
                this._languageCode = languageCode;
            }

            /// <summary>
            /// The combo box shows items through ToString, so the visible text is the label and
            /// never the code.
            /// </summary>
            public override string ToString()
            {
                return this._languageText;
            }
        }


        /// <summary>
        /// Country Data
        /// </summary>
        internal class RegionData
        {
            #region Properties
            /// <summary>
            /// RegionData pairs a display label with the region code that is compared against
            /// RegistryManager.Region.
            /// </summary>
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
            #endregion // Properties

            public RegionData(string regionText, string regionCode)
            {
                this._regionText = regionText;
                this._regionCode = regionCode;
            }

            /// <summary>
            /// The label, not the code, is what the region combo box shows.
            /// </summary>
            public override string ToString()
            {
                return this._regionText;
            }
        }

        /// <summary>
        /// 변경된 사항 저장
        /// </summary>
        public void WriteToRegistry()
        {
            // The bool casts below require each check box to hold true or false. A null
            // (indeterminate) IsChecked would make the cast throw.
            RegistryManager.SetAutoStartWhenDeviceConnect((bool)this.ui_chbOpen.IsChecked);

            // When auto-start is on, the agent program in WorkingFolder is started right away. If
            // Process.Start throws, the setting is turned off again in both the registry and the
            // check box, so what is saved matches what could actually be launched.
            if (this.ui_chbOpen.IsChecked == true)
            {
                try
                {
                    Process.Start(RegistryManager.WorkingFolder
                        + "KiesTrayAgent.exe");

                }
                catch
                {
                    RegistryManager.SetAutoStartWhenDeviceConnect(false);
                    this.ui_chbOpen.IsChecked = false;
                }
            }

            RegistryManager.SetAutoStartDaemonWhenWindowStart((bool)this.ui_chbAutomatic.IsChecked);

            object lanItem = ui_cbbLanguage.SelectedItem;

            var cultureItem = lanItem as LanguageData;

            // A language that differs from the stored one is only kept as pending, and a Closed
            // handler on the main window writes it at exit. Each such apply adds another handler,
            // and every handler reads the static field when the window closes, so the last choice
            // wins. For example, applying de-DE and then ja-JP adds two handlers: the first writes
            // ja-JP, and the second sees it is already equal and writes nothing.
            if ((null != cultureItem) && (RegistryManager.LanguageCulture != cultureItem.LanguageCode))
            {
                s_tempLanguageCulture = cultureItem.LanguageCode;

                Application.Current.MainWindow.Closed += (object sender, EventArgs e) =>
                {
                    if (RegistryManager.LanguageCulture != s_tempLanguageCulture)
                        RegistryManager.LanguageCulture = s_tempLanguageCulture;
                };
            }
            else if (null != cultureItem)
            {
                s_tempLanguageCulture = cultureItem.LanguageCode;
            }

            string strRegion = string.Empty;
            object countryItem = ui_cbbCountry.SelectedItem;
            var regionItem = countryItem as RegionData;

            if (null != regionItem)
            {
                strRegion = regionItem.RegionCode;
            }

            // The region handler captures the local strRegion, so each handler holds its own
            // value. A handler is added on every apply, even when the region is unchanged.
            // Handlers run in the order they were added, so after applying KR and then JP, closing
            // the window writes KR and then JP, and JP is what remains.
            if (!string.IsNullOrEmpty(strRegion))
            {
                s_tempRegion = strRegion;
                Application.Current.MainWindow.Closed += (object sender, EventArgs e) =>
                {
                    if (RegistryManager.Region != strRegion)
                        RegistryManager.Region = strRegion;
                };
            }

            // The paths are saved exactly as shown in the boxes. Their only check happens in
            // ui_tbxPath_LostFocus.
            RegistryManager.SetDownloadFolderPath(this.ui_tbxDownloadPath.Text);
            RegistryManager.SetMonitoringFolderPath(this.ui_tbxMonitoringPath.Text);

            RegistryManager.SetFolderShortCutDel((bool)this.ui_chbFoldershortCutDel.IsChecked);
            RegistryManager.SetOpenFolderAfterTrans((bool)this.ui_chbOpenFolderAfterTrans.IsChecked);
            RegistryManager.SetNotShowAlertWhenSmall((bool)this.ui_chbNotShowAlert.IsChecked);
            RegistryManager.SetDisplayHideFile((bool)this.ui_chbDisplayHideFile.IsChecked);
            RegistryManager.SetImageOptimizationTransfer((bool)this.ui_chbImageOptimizationTransfer.IsChecked);
        }

        /// <summary>
        /// Checks a path after editing and reverts it to the focus-time snapshot when the check
        /// fails. The steps are: parse it as an absolute URI, which rejects relative text such as
        /// "data\x"; check that the folder exists; require a fixed drive; then list subfolders to
        /// test read access. DriveInfo rejects UNC paths such as "\\server\share", so those land in
        /// the outer catch with the wrong-path message.
        /// </summary>
        private void ui_tbxPath_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;
            //폴더 사용 권한 체크
            if (sender == ui_tbxMonitoringPath)
            {
                try
                {
                    //URL인지 체크
                    new Uri(ui_tbxMonitoringPath.Text, UriKind.Absolute);

                    //폴더가 있는지 체크
                    if (!Directory.Exists(ui_tbxMonitoringPath.Text))
                    {
                        //폴더가 없을 경우 에러 표출
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.CMN_WrongPath, Res.CMN_Error, MessageBoxOption.OK);
                        // After this revert there is no return, so the checks below run against
                        // the restored text.
                        ui_tbxMonitoringPath.Text = strTempMonPath;
                    }

                    var driveInfo = new DriveInfo(ui_tbxMonitoringPath.Text);
                    var directoryInfo = new DirectoryInfo(ui_tbxMonitoringPath.Text);

                    // Network, removable and optical drives fail here and show the
                    // not-a-local-folder message.
                    if (driveInfo != null && driveInfo.DriveType != DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                                     Res.SET_NotLocalFolder, Res.CMN_Error, MessageBoxOption.OK);
                        ui_tbxMonitoringPath.Text = strTempMonPath;
                        return;
                    }

                    //폴더 권한이 있는지 체크
                    try
                    {
                        // The subfolder list is not used; the call only tests whether the folder
                        // can be read. Any exception counts as missing permission.
                        directoryInfo.GetDirectories();
                    }
                    catch
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.CMN_MSG_UnauthFolder, Res.CMN_Error, MessageBoxOption.OK);
                        ui_tbxMonitoringPath.Text = strTempMonPath;
                        // Returning here keeps the outer catch from showing a second wrong-path
                        // message.
                        return;
                    }
                }
                catch
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                        Res.CMN_WrongPath, Res.CMN_Error, MessageBoxOption.OK);
                    // Catches URI parsing, DriveInfo and DirectoryInfo failures, and any other
                    // exception not handled by the inner block.
                    ui_tbxMonitoringPath.Text = strTempMonPath;
                }
            }

            // Same checks and reverts as the monitoring path, using strTempDownPath as the
            // fallback.
            if (sender == ui_tbxDownloadPath)
            {
                try
                {
                    //URL인지 체크
                    new Uri(ui_tbxDownloadPath.Text, UriKind.Absolute);

                    //폴더가 있는지 체크
                    if (!Directory.Exists(ui_tbxDownloadPath.Text))
                    {
                        //폴더가 없을 경우 에러 표출
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.CMN_WrongPath, Res.CMN_Error, MessageBoxOption.OK);
                        ui_tbxDownloadPath.Text = strTempDownPath;
                    }

                    var driveInfo = new DriveInfo(ui_tbxDownloadPath.Text);
                    var directoryInfo = new DirectoryInfo(ui_tbxDownloadPath.Text);

                    if (driveInfo != null && driveInfo.DriveType != DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.SET_NotLocalFolder, Res.CMN_Error, MessageBoxOption.OK);
                        ui_tbxDownloadPath.Text = strTempDownPath;
                        return;
                    }

                    //폴더 권한이 있는지 체크
                    try
                    {
                        directoryInfo.GetDirectories();
                    }
                    catch
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                            Res.CMN_MSG_UnauthFolder, Res.CMN_Error, MessageBoxOption.OK);
                        ui_tbxDownloadPath.Text = strTempDownPath;
                        return;
                    }
                }
                catch
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR,
                        Res.CMN_WrongPath, Res.CMN_Error, MessageBoxOption.OK);
                    ui_tbxDownloadPath.Text = strTempDownPath;
                }
            }
        }

        /// <summary>
        /// Just focusing a path box marks the page modified, even if the text never changes. The
        /// text at focus time becomes the value that ui_tbxPath_LostFocus restores when the check
        /// fails.
        /// </summary>
        private void ui_tbxPath_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox)) return;
            
            IsModified = true;

            if (sender == ui_tbxMonitoringPath)
            {
                strTempMonPath = this.ui_tbxMonitoringPath.Text;
            }

            if (sender == ui_tbxDownloadPath)
            {
                strTempDownPath = this.ui_tbxDownloadPath.Text;
            }
        }

    }
}
