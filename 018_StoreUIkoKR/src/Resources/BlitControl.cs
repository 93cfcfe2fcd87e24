/*
 * Code-behind for a XAML user control; the constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

using System.Windows;

namespace StoreUI_ko_KR.Resources
{
    public partial class BlitControl : UserControl
    {
        #region Construtors
        public BlitControl()
        {
            InitializeComponent();
        }
        #endregion Constructors
    }
}
