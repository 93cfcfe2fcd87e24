/*
 * Picks a culture name such as "en-US" for the store from a numeric code kept in the registry.
 * GetCultureCode reads the cached code first. Only when that code is missing or empty does it
 * derive one from the "Region" value through GetGALSARENCode and write it back. It then maps the
 * code to a culture name, returning "" for any code it does not know.
 */
using System;
using CalleVex.Common.Util;

namespace AStoreUI.Common
{
    public static class GalsarenCultureManager
    {
        private const string WidgetRegistryPath = "\\Widgets\\CalleVex.Widget.AStore.AStoreWidget";
        private const string StoreGalsarenValueName = "CurrentStoreGALSAREN";

        /// <summary>
        /// Shared across callers: every GetCultureCode call overwrites it with the code it read or
        /// derived.
        /// </summary>
        public static string _galsaren = string.Empty;

        public static string GetCultureCode()
        {
            _galsaren = RegistryManager.GetData(WidgetRegistryPath, StoreGalsarenValueName);
            if (string.IsNullOrEmpty(_galsaren))
            {
                // Example: a Region of "GB" is lowered to "gb" and becomes "234", which the switch
                // below turns into "en-GB".
                _galsaren = GetGALSARENCode(RegistryManager.GetData("", "Region"));
                // An unknown region yields "", and that empty value is what gets stored, so the
                // next call derives the code again.
                RegistryManager.SetValue(WidgetRegistryPath, StoreGalsarenValueName, _galsaren);
            }

            // Codes 311 to 316, 441 and 235 are never produced by GetGALSARENCode, so they are
            // reached only through a value already stored under the registry key.
            switch (_galsaren)
            {
                case "310":
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316":
                    return "en-US";
                case "530":
                    return "en-NZ";
                case "450":
                    return "ko-KR";
                case "440":
                case "441":
                    return "ja-JP";
                case "234":
                case "235":
                    return "en-GB";
                case "222":
                    return "it-IT";
                case "208":
                    return "fr-FR";
                case "262":
                    return "de-DE";
                // Code 525 is the one GetGALSARENCode returns for "sg", and it maps to en-GB.
                case "525":
                    return "en-GB";
                case "250":
                    return "ru-RU";
                case "286":
                    return "tr-TR";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Case does not matter because of ToLower, and several spellings share a code: "uk", "gb"
        /// and "gbr" all give "234".
        /// </summary>
        private static string GetGALSARENCode(string countryCode)
        {
            countryCode = countryCode.ToLower();
            switch (countryCode)
            {
                case "us":
                    return "310";
                case "nz":
                    return "530";
                case "kr":
                    return "450";
                case "jp":
                    return "440";
                case "uk":
                case "gb":
                case "gbr":
                    return "234";
                case "it":
                case "ita":
                    return "222";
                case "fr":
                case "fra":
                    return "208";
                case "de":
                    return "262";
                case "sg":
                    return "525";
                case "ru":
                    return "250";
                case "tr":
                    return "286";
                default:
                    return "";
            }
        }
    }
}
