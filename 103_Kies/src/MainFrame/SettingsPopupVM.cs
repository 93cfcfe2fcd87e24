using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Kies.Common.Util;

namespace Kies.MainFrame
{
    /// <summary>
    /// The settings' language list, which the language selection popup shows: English, which the
    /// program carries, each language installed under the working folder's Locale folder (where
    /// the language download puts it), and this PC's own language, which can be downloaded.
    /// </summary>
    public class SettingsPopupVM
    {
        private const string DefaultLocale = "en-US";

        public static List<LanguageInfo> GetLanguageInfo()
        {
            List<LanguageInfo> languages = new List<LanguageInfo>();
            AddLanguage(languages, DefaultLocale, null);

            string localeFolder = Path.Combine(RegistryManager.WorkingFolder, "Locale");
            if (Directory.Exists(localeFolder))
            {
                foreach (string folder in Directory.GetDirectories(localeFolder))
                {
                    AddLanguage(languages, Path.GetFileName(folder), folder);
                }
            }

            AddLanguage(languages, CultureInfo.CurrentUICulture.Name, null);
            return languages;
        }

        private static void AddLanguage(List<LanguageInfo> languages, string locale, string folderPath)
        {
            if (string.IsNullOrEmpty(locale))
                return;

            CultureInfo culture;
            try
            {
                culture = CultureInfo.GetCultureInfo(locale);
            }
            catch (CultureNotFoundException)
            {
                return;
            }

            if (languages.Exists(lang => lang.Locale == culture.Name))
                return;

            LanguageInfo language = new LanguageInfo(culture.NativeName, culture.Name);
            language.FolderPath = folderPath;
            language.IsInstalled = folderPath != null || culture.Name == DefaultLocale;
            languages.Add(language);
        }
    }
}
