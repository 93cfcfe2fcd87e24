/*
 * Enumerations for list control setting, display size and sort modes; each starts at zero with its
 * first member as default.
 */
namespace Kies.Plugin.AStore.Views.Controls {
    public enum SettingMode {
        Normal,
        PerchaseHistory,
        UseCategory,
        MyDownload,
        SearchResult
    }

    public enum DisplayMode {
        Small,
        Normal,
        Big,
    }

    public enum SortMode {
        Best,
        Top10,
        Free
    }
}
