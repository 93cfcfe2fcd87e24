/*
 * Subclasses GridView without adding members; its constructor just calls GridView's constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.UI.Util;

namespace Kies.UI.Controls
{
    public class TreeGridView : GridView
    {
        public TreeGridView()
            : base()
        {    

        }
    }

}
