/*
 * Loads its XAML layout and holds a settable SubFrame reference; it has no other logic.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows;
    using System.Windows.Controls;


    public partial class MTPSyncConflict : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }

        public MTPSyncConflict()
        {
            this.InitializeComponent();
        }
    }
}
