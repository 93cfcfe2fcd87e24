/*
 * Hosts the phone book's tabbed workspace and manages its display settings. At construction it
 * reads the settings from an XML file under the root path, falling back to name and phone on and
 * email off when the file is missing or can't be read. The settings button opens a popup with the
 * current values and, if it returns a result, stores that result in the shared static _info and
 * writes it back to the same file.
 */
using CalleVex.Common;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Serialization;

namespace CalleVex.Widget.PhoneBook
{
    /// <summary>
    /// PhoneBookMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneBookMainWindow : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one settings object, and each new window overwrites it
        /// with what was loaded from disk.
        /// </summary>
        public static SettingInfo _info;
        /// <summary>
        /// Read at construction and rewritten whenever the settings popup returns a result.
        /// </summary>
        private readonly string _settingPath = PimsEnvironment._rootPath + "\\Phonebook\\Setting.dat";

        public PhoneBookMainWindow()
        {
            InitializeComponent();
            // Tab changes are forwarded to the shared workspace view model's handler.
            ui_tabWorkspaces.SelectionChanged += CalleVex.UI.Common.PimsWorkspaceViewModel.OnTabSelected;

            LoadSettingInfo();
        }

        ~PhoneBookMainWindow()
        {
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void LoadSettingInfo()
        {
            SettingInfo info = new SettingInfo();
            if (File.Exists(_settingPath))
            {
                FileStream fs = null;
                try
                {
                    fs = File.OpenRead(_settingPath);

                    // Reading and writing pass the same default namespace, so a file saved by the
                    // settings button loads back here.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(SettingInfo), "CalleVex.Widget.SettingInfo");
                    // A malformed file throws InvalidOperationException here; the defaults are used
                    // instead.
                    info = (SettingInfo)xmlSerializer.Deserialize(fs);
                }
                catch
                {
                    // Any failure, including one while opening the file, is treated like a missing
                    // file.
                    info = null;
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            else
            {
                info = null;
            }
            // Defaults when nothing usable was loaded.
            if (info == null)
            {
                info = new SettingInfo();
                info.Name = true;
                info.Tel = true;
                info.Email = false;
            }

            _info = info;
        }

        private void ui_btnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Fallback if no settings exist yet; unlike the load defaults, email is on here.
            if (_info == null)
            {
                _info = new SettingInfo();
                _info.Name = true;
                _info.Email = true;
                _info.Tel = true;
            }
            SettingInfo info = DuplicateStandardSettingPopup.PopupDuplicateStandardWindow(this, _info);

            if (!Directory.Exists(PhoneBookWidget._env._widgetDataPath))
            {
                Directory.CreateDirectory(PhoneBookWidget._env._widgetDataPath);
            }

            // A null result leaves _info and the file untouched; otherwise the chosen settings
            // replace _info and File.Create overwrites the file.
            if (info != null)
            {
                _info = info;
                FileStream fs = File.Create(_settingPath);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(SettingInfo), "CalleVex.Widget.SettingInfo");
                xmlSerializer.Serialize(fs, _info);
                
                fs.Close();
            }
        }

        /// <summary>
        /// Shows a PhonebookTestMode view, wrapped in a MessageBoxFrame titled "Test mode", as a
        /// sub-frame of this control.
        /// </summary>
        private void ShowSettingsPopup()
        {
            PhonebookTestMode test = new PhonebookTestMode();  //test
            MessageBoxFrame testview = new MessageBoxFrame(test, "Test mode"); //test
            WidgetEventAgent.PopupSubFrame(this, testview, true);
        }
    }
}
