/*
 * A popup slider that sets a volume level and reports it to the owning PanStoryboard, targeting
 * the music track when m_bMusic is true. SetVolumeTrack must run first to choose the track and the
 * starting level. Finishing a drag sends the rounded value and hides the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// VolumeTrack.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VolumeTrack : UserControl
    {
        private PanStoryboard m_Parent;
        public bool m_bMusic;

        public PanStoryboard ParentWindow
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }
        public VolumeTrack()
        {
            InitializeComponent();

            VolumeSlider.Minimum = -4;
            VolumeSlider.Maximum = 4;
        }
        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void VolumeSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Convert.ToInt32 rounds halves to even within the -4 to 4 range, so 2.5 becomes 2 and
            // 3.5 becomes 4.
            ParentWindow.SetVolume(m_bMusic, System.Convert.ToInt32(VolumeSlider.Value));
            Visibility = Visibility.Hidden;
        }

        public void SetVolumeTrack(bool bMusic, int nValue)
        {
            m_bMusic = bMusic;
            VolumeSlider.Value = nValue;
        }

        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            // This lets the parent know the pointer is over the popup. ParentWindow must be set
            // before any of these handlers run.
            ParentWindow.m_bInVolumeTrack = true;
        }

        private void Popup_MouseLeave(object sender, MouseEventArgs e)
        {
            ParentWindow.m_bInVolumeTrack = false;
        }
    }
}
