/*
 * A dialog asks for a playlist name, either for a new playlist or to rename an existing one. The
 * constructor flag picks the mode, which then sets the title and the label text. On confirm, the
 * typed text is copied into PlayListName and checked for a blank name and, through the optional
 * CheckWhetherSameNameExist callback, for a duplicate. The outcome is stored in DlgResult before
 * the hosting SubFrame is closed. DlgResult stays None until confirm or cancel runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// New play list dialog.
    /// </summary>
    public partial class NewPlayListDlg : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to the untitled resource string, and keeps that value until confirm copies in
        /// the text box contents.
        /// </summary>
        public static readonly DependencyProperty PlayListNameProperty =
            DependencyProperty.Register("PlayListName", typeof(string), typeof(NewPlayListDlg),
                                        new PropertyMetadata(Res.CMN_Untitled));

        #endregion Dependency Properties

        #region Properties

        /// <summary>
        /// Gets or sets play list name.
        /// </summary>
        public string PlayListName
        {
            get { return (string)GetValue(PlayListNameProperty); }
            set { SetValue(PlayListNameProperty, value); }
        }

        /// <summary>
        /// Gets dialog title according to caller widget view.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                // _isNew is set only by the constructor, so the title never changes for the life
                // of the dialog.
                if (_isNew)
                {
                    return Res.CTM_NewPlayList;
                }
                else
                {
                    return Res.CTM_ModifyPlayListName;
                }
            }
        }

        /// <summary>
        /// Gets dialog result.
        /// </summary>
        public MessageBoxResult DlgResult { get; private set; }

        /// <summary>
        /// Optional duplicate-name test. When it is null, IsNameValid skips the same-name check
        /// entirely.
        /// </summary>
        public HasSameNameFunc CheckWhetherSameNameExist { get; set; }

        /// <summary>
        /// Read only in rename mode. If the trimmed text equals it, confirm closes without
        /// validating, so " Rock " against "Rock" counts as unchanged.
        /// </summary>
        public string ProposedDefaultName { get; set; }

        #endregion Properties

        #region Fields

        private bool _isNew = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        public NewPlayListDlg(bool isNew)
        {
            _isNew = isNew;
            InitializeComponent();
            InitControls();
            DlgResult = MessageBoxResult.None;
        }

        #endregion Constructors

        #region Methods

        private void InitControls()
        {
            // do nothing now.
        }

        private void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            // Stores the untrimmed text, so leading and trailing spaces stay in PlayListName and
            // are passed to the duplicate callback. Only the blank test trims.
            if (ui_tbxPlayListName.Text != PlayListName)
            {
                SetValue(PlayListNameProperty, ui_tbxPlayListName.Text.ToString());
            }

            if (_isNew)
            {
                if (!IsNameValid())
                    return;
            }
            else
            {
                // Only a changed name is validated in rename mode. An unchanged one falls through
                // to the Cancel branch.
                if (ProposedDefaultName != ui_tbxPlayListName.Text.Trim())
                {
                    if (!IsNameValid())
                    {
                        return;
                    }
                }
                else
                {
                    // An unchanged name is reported as Cancel rather than OK, so the caller sees
                    // no rename.
                    DlgResult = MessageBoxResult.Cancel;
                    Close();
                    return;
                }
            }

            DlgResult = MessageBoxResult.OK;
            Close();
        }

        /// <summary>
        /// The blank check runs first, so a whitespace-only name shows the title-required warning
        /// and never reaches the duplicate callback. Each failure shows a warning and puts focus
        /// back on the text box.
        /// </summary>
        private bool IsNameValid()
        {
            if (PlayListName.Trim() == string.Empty)
            {
                WidgetEventAgent.MessageBoxPopup(
                    this,
                    TypedMessagePanel.MessageType.Warning,
                    Res.CMN_TitleRequired,
                    Res.CMN_Warning);

                FocusManager.SetFocusedElement(this, ui_tbxPlayListName);

                return false;
            }

            // The "== true" compares the callback's result. A missing callback counts as no
            // duplicate.
            if (CheckWhetherSameNameExist != null && CheckWhetherSameNameExist(PlayListName) == true)
            {
                string msg = string.Format(Res.CMN_SameAlbumNameExists, Res.CMN_Playlist);
                WidgetEventAgent.MessageBoxPopup(
                    this,
                    TypedMessagePanel.MessageType.Warning,
                    msg,
                    Res.CMN_Warning);
                // Selecting the existing text lets the user overwrite the duplicate name in one
                // keystroke.
                ui_tbxPlayListName.SelectAll();
                FocusManager.SetFocusedElement(this, ui_tbxPlayListName);

                return false;
            }

            return true;
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.Cancel;
            Close();
        }

        private void Close()
        {
            // Closes through the SubFrame held in MainSubFrameProperty. When none is set, nothing
            // closes, but DlgResult has already been assigned by the caller.
            SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }

        private void thisUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Label text follows the same mode flag as DialogTitle.
            if (_isNew)
            {
                ui_tbkPlayListNameLabel.Text = Res.CTM_NewPlayListName;
            }
            else
            {
                ui_tbkPlayListNameLabel.Text = Res.CMN_Name;
            }
            // 文本全选，并获得焦点
            ui_tbxPlayListName.SelectAll();
            ui_tbxPlayListName.Focus();
        }
        #endregion Methods
    }
}
