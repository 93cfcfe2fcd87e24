/*
 * A Canvas subclass whose UpdateStripeSize sets the canvas's explicit Width and Height to the
 * given values.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    class StripeCanvas : Canvas
    {
        private const double STRIPEWID = 100.0;

        public StripeCanvas() :base()
        {
        }

        public void UpdateStripeSize(double wid, double height)
        {
            this.Width = wid;
            this.Height = height;
        }

        public void DrawStripes()
        {
        }
    }
}
