/*
 * Runs the stb_loading storyboard only while this control is visible: the constructor hooks
 * IsVisibleChanged, and the handler begins the storyboard on becoming visible and stops it on
 * being hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Kies.Popup.Bluetooth
{
    /// <summary>
    /// Interaction logic for BluetoothLoading.xaml
    /// </summary>
    public partial class BluetoothLoading
    {
        public BluetoothLoading()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Storyboard s = this.Resources["stb_loading"] as Storyboard;

            // If the resource is missing or is not a Storyboard, the as-cast yields null and
            // visibility changes have no effect.
            if (s != null)
            {
                // NewValue holds the boxed new IsVisible value.
                if ((bool)e.NewValue)
                {
                    s.Begin();
                }
                else
                {
                    s.Stop();
                }
            }
        }
    }
}
