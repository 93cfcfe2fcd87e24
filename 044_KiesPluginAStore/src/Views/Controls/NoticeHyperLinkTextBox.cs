using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Shows a notice or terms text (terms and conditions, privacy policy, account terms).
    /// </summary>
    public class NoticeHyperLinkTextBox : TextBox
    {
    }
}
