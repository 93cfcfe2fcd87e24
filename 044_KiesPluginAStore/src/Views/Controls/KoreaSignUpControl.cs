using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The Korean sign-up form.
    /// </summary>
    public class KoreaSignUpControl : UserControl
    {
    }
}
