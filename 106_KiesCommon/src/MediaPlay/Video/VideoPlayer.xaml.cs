/*
 * Hosts video playback as a popup control. The constructor keeps the file path it is given and
 * hooks the Loaded event. The popup-frame members let a host close the control or change its title
 * through the Closed and TitleChange events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Common.Util;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Kies.Locale.Resources;
using System.Windows.Interop;
using System.Runtime.CompilerServices;

namespace Kies.Common.MediaPlay.Video
{
    #region COMMON PART

    public partial class VideoPlayer : UserControl, IPopupFrame
    {
        private string _videoFilePath;

        #region IPopupFrame をサポートする

        public event Close Closed;

        /// <summary>
        /// Raises Closed only when a host has subscribed; otherwise nothing happens.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        /// <summary>
        /// Passes the title to the TitleChange subscribers; without any subscribers the call does
        /// nothing.
        /// </summary>
        public void SetTitle(String title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
        #endregion

        public VideoPlayer(String filePath) 
        {
            InitializeComponent();

            this._videoFilePath = filePath;
            Loaded += new RoutedEventHandler(VideoPlayer_Loaded);
        }

        private void VideoPlayer_Loaded(object sender, RoutedEventArgs e)
        {
              
        }

        private void MetMediaOpened_Event(object sender, EventArgs e)
        {
        }

        private void MetMediaEnded_Event(object sender, EventArgs e)
        {
        }

        private void MetMediaFailed_Event(object sender, EventArgs e)
        {

        }

        private void MetMediaLicenseFailed_Event(object sender, EventArgs e)
        {

        }
    }

    #endregion
}
