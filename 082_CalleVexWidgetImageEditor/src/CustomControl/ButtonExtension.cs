/*
 * Triggers a WPF Button's click from code through UI Automation's Invoke pattern, so its Click
 * handling runs as for a user click; a disabled button is left alone.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public static class ButtonExtension
    {
        public static void PerformClick(this Button button)
        {
            if (button.IsEnabled)
            {
                ButtonAutomationPeer peer = new ButtonAutomationPeer(button);
                IInvokeProvider invokeProv = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invokeProv.Invoke();
            }
        }
    }
}
