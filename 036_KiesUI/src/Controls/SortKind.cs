using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.UI.Util;
using System.Xml.XPath;
using System.Windows.Threading;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Whether sorting applies to the whole list or to one level at a time.
    /// </summary>
    public enum SortKind	// Sort Kind 선택
    {
        AllSort,			// 전체 Sort
        MultiLevelSort		// Multi-Level Sort
    }
}
