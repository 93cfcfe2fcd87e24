/*
 * Switches what this user control shows between a guide grid with a text message and a
 * MusicInfoArea that the caller supplies. The guide text starts as the no-music-information
 * message and is replaced each time ShowInfoGuide runs.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using System.Drawing.Imaging;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Information area.
    /// </summary>
    public partial class InfoArea : UserControl
    {
        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        public InfoArea()
        {
            InitializeComponent();
            SetGuideMessage(Res.CTM_NoMusicInformation);
        }

        #endregion Constructors

        #region Basic Methods

        private void SetGuideMessage(string msg)
        {
            ui_tbkGuideMessage.Text = msg;
        }
        #endregion Basic Methods

        #region Public Methods

        public void ShowInfoGuide(string guideMessage)
        {
            SetGuideMessage(guideMessage);
            // Assigning Content drops whatever MusicInfoArea was shown. The guide grid stays
            // reachable through its named field, so it can be shown again later.
            Content = ui_grdInfoGuide;
        }

        public void ShowMusicInfoArea(MusicInfoArea musicInfoArea)
        {
            Content = musicInfoArea;
        }
        #endregion Public Methods
    }
}
