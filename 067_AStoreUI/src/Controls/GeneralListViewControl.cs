/*
 * A ListView subclass with no members of its own; its constructor only calls the base constructor,
 * so it behaves as a plain ListView.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

using CalleVex.UI;

namespace AStoreUI.Controls
{
    public class GeneralListViewControl : ListView
    {
        public GeneralListViewControl()
            : base()
        {
        }
    }
}
