/*
 * Automation peer for a TabControl that reports "TabControlEx" as its UI Automation class name, so
 * automation clients can identify the control by that name.
 */
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Custom TabControlEx automation peer (For UQA)
    /// </summary>
    public class CustomTabControlAutomationPeer : FrameworkElementAutomationPeer
    {
        public CustomTabControlAutomationPeer(TabControl owner)
            : base(owner) 
        { 
        }
     
        protected override string GetClassNameCore()
        {
            return "TabControlEx";
        }
    }
}
