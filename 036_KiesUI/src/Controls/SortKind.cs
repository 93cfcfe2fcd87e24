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
        MultiLevelSort,		// Multi-Level Sort
        NONE,				// sort by the name alone, as last set
        Level1,				// sort by the name alone
        Multiple,			// the name, then the base sort list
        NoColumn,			// no sortable columns: the name, then the base sort list
        UserCustomize		// the name, then the caller's base sort list
    }
}
