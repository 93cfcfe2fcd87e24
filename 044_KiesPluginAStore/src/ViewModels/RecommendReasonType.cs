namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// The recommendation reason kept for a product opened from a recommended list, until its
    /// detail page shows it once.
    /// </summary>
    internal static class RecommendReasonType
    {
        public static string ProductId = string.Empty;

        public static string RecommendType = string.Empty;
    }
}
