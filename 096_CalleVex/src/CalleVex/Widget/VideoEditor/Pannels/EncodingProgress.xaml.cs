/*
 * Drives the panel shown while encoding runs. It forwards its cancel button to the host's
 * StartCancelEncoding and mirrors the shutdown checkbox into the host's m_bShutDown flag. The host
 * MovieBase must be assigned through MainWindow before the control loads, because both Loaded and
 * the checkbox handler write straight to it.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget;
using CalleVex;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Interaction logic for EncodingProgress.xaml
    /// </summary>
    public partial class EncodingProgress : UserControl
    {
        private MovieBase m_Main;
        private PlayerControl m_Player;
        public string strDestPath;
        public string strPRJPath;

        public EncodingProgress()
        {
            InitializeComponent();
        }
        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        public bool bForceClose = true;

        public MovieBase MainWindow
        {
            get
            {
                return m_Main;
            }
            set
            {
                m_Main = value;
            }
        }

        public PlayerControl PlayerWnd
        {
            get
            {
                return m_Player;
            }
            set
            {
                m_Player = value;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each load resets the flag to false, so a shutdown choice made during an earlier
            // encoding run does not carry over to this one.
            m_Main.m_bShutDown = false;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            // Cancelling is left entirely to the host; this control keeps no encoding state of its
            // own.
            MainWindow.StartCancelEncoding();
        }

        private void ShutDownCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox shutDownCheckBox = sender as CheckBox;
            // IsChecked is a nullable bool, so an indeterminate (null) checkbox counts as
            // unchecked and clears the flag.
            if (shutDownCheckBox.IsChecked == true && shutDownCheckBox.IsChecked.HasValue)
            {
                m_Main.m_bShutDown = true;
            }
            else
            {
                m_Main.m_bShutDown = false;
            }
        }

    }
}
