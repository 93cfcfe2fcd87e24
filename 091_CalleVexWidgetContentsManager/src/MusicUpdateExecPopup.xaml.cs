/*
 * Shows a confirm/cancel popup with a checkbox for also writing music updates into the files. The
 * constructor loads the checkbox from a registry setting. Confirm stores the checkbox back and
 * sets PopupResult to OK. Both buttons close the hosting SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicUpdateExecPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicUpdateExecPopup : UserControl
    {
        #region Propertyies
        public System.Windows.MessageBoxResult PopupResult { get; set; }
        public bool IsFileUpdate
        {
            get
            {
                return ui_cbxFileUpdate.IsChecked.Value;
            }
            set
            {
                ui_cbxFileUpdate.IsChecked = value;
            }
        }
        #endregion Propertyies

        #region Ctors
        public MusicUpdateExecPopup()
        {
            InitializeComponent();

            // Stays Cancel unless confirm is pressed, so closing the frame any other way reads as
            // Cancel.
            this.PopupResult = MessageBoxResult.Cancel;

            this.IsFileUpdate = CalleVex.Common.Util.RegistryManager.IsMusicUpdateFileSave();
        }
        #endregion Ctors

        #region Private Methods

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.PopupResult = MessageBoxResult.OK;

            // The checkbox state reaches the registry only on confirm; cancel discards any change
            // made to it.
            RegistryManager.SetMusicUpdateFileSave(this.IsFileUpdate);

            this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.PopupResult = MessageBoxResult.Cancel;
            this.Close();
        }
        #endregion Private Methods

        #region public Methods
        public void Close()
        {
            // Finds the hosting SubFrame through the MainSubFrame dependency property; when none
            // is set, Close does nothing.
            SubFrame subFrame = (SubFrame)GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
                subFrame.Close();
        }
        #endregion public Methods
    }
}
