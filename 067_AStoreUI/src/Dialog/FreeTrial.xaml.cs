/*
 * A free-trial dialog that finds its hosting sub-frame when loaded and closes it when the
 * continue-shopping handler runs. That handler relies on Loaded having run first, because subframe
 * is null until then.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;

namespace AStoreUI.Dialog
{
    public partial class FreeTrial : UserControl
    {
        SubFrame subframe;

        public FreeTrial()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(FreeTrial_Loaded);
        }

        void FreeTrial_Loaded(object sender, RoutedEventArgs e)
        {
            subframe = FrameManager.FindSubFrame(this);
        }

        private void ContinueShopping_Click(object sender, RoutedEventArgs e)
        {
            subframe.Close();
        }
    }
}
