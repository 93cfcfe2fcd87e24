/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public partial class GridViewColumnHeaderPressed : UserControl
    {
        public GridViewColumnHeaderPressed()
        {
            InitializeComponent();
        }
    }
}
