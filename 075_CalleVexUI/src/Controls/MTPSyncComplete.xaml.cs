/*
 * Loads its XAML-defined content and exposes a settable SubFrame reference for code outside this
 * class.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public partial class MTPSyncComplete : UserControl
    {
        #region -  properties  -

        public SubFrame SubFrameInstance { get; set; }

        #endregion -  properties  -

        #region -  constructor  -

        public MTPSyncComplete()
        {
            InitializeComponent();
        }

        #endregion -  constructor  -
    }
}
