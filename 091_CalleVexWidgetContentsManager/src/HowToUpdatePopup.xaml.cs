/*
 * Popup that asks whether an update should run album-based or track-based. The user's pick is
 * stored in Type when Confirm or Cancel is clicked, and the hosting SubFrame is then closed, so a
 * caller reads Type after the popup goes away. Clicking a text label selects its radio button, and
 * each radio's Checked handler clears the other one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// HowToUpdatePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class HowToUpdatePopup : UserControl
    {
        #region property
        public UpdateType Type { get; set; }
        #endregion property

        #region Method
        public HowToUpdatePopup()
        {
            this.InitializeComponent();

            // Track-based is preselected when the popup opens.
            this.ui_rdbTrackBase.IsChecked = true;
        }

        private void ui_tbkAlbumBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Both radios are set explicitly so the label click behaves like clicking the radio
            // itself.
            this.ui_rdbTrackBase.IsChecked = false;
            this.ui_rdbAlbumBase.IsChecked = true;
        }

        private void ui_tbkTrackBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ui_rdbTrackBase.IsChecked = true;
            this.ui_rdbAlbumBase.IsChecked = false;
        }

        private void ui_rdbAlbumBase_Checked(object sender, RoutedEventArgs e)
        {
            // Clears the other option so at most one stays checked.
            this.ui_rdbTrackBase.IsChecked = false;
        }

        private void ui_rdbTrackBase_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_rdbAlbumBase.IsChecked = false;
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Anything but album-based, including neither radio checked, counts as track-based.
            if(this.ui_rdbAlbumBase.IsChecked.Value)
            {
                Type = UpdateType.AlbumBase;
            }
            else
            {
                Type = UpdateType.TrackBase;
            }

            this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Type = UpdateType.Cancel;
            this.Close();
        }

        public void Close()
        {
            // The host frame comes from a dependency property; if none is set, nothing closes.
            SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);

            if (subFrame != null)
            {
                subFrame.Close();
            }
        }
        #endregion Method
    }
}
