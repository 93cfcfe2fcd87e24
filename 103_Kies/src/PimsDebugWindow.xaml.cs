/*
 * Debug window for PIMS output, plus a switch read from the registry that tells callers whether to
 * show it.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Common.Util;

namespace Kies
{
    /// <summary>
    /// PimsDebugWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PimsDebugWindow : Window
    {
        public PimsDebugWindow()
        {
            InitializeComponent();
        }

        public static bool IsDebugViewEnabled
        {
            get
            {
                // Read from the registry on every access, so toggling the value takes effect
                // without a restart.
                string value = RegistryManager.GetValue("\\Debug", "PimsDebugView", "false");
                // Ordinal, case-sensitive match, so "True" or "1" count as disabled; only the
                // exact text "true" enables the view.
                return value == "true";
            }
        }

    }
}
