namespace Kies.UI.Controls
{
    /// <summary>
    /// Busy indicator of the plug-in views: the turning SmallLoading under the name they use.
    /// </summary>
    public class Loading : SmallLoading
    {
    }
}
