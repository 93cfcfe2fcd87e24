using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.PodCast.Common;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows.Threading;

namespace CalleVex.Widget.PodCast.View.Popup
{
    /// <summary>
    /// GroupNameDlg dialog
    /// </summary>
    public partial class GroupNameDlg : UserControl
    {
        private delegate void SetFocusInput();

        private PodCastGroupInfo _groupInfo;
        private string _newGroupName = "";
        /// <summary>
        /// Gets the group info.
        /// </summary>
        /// <value>The group info.</value>
        private PodCastGroupInfo GroupInfo
        {
            get
            {

                if (_groupInfo == null)
                {
                    _groupInfo = new PodCastGroupInfo();
                }
                return _groupInfo;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupNameDlg"/> class.
        /// </summary>
        public GroupNameDlg(string newGroupName)
        {
            InitializeComponent();
            // The data context is a group info object made on first use, so bindings have a target
            // even though no group is passed in.
            this.DataContext = this.GroupInfo;
            _newGroupName = newGroupName;

            ui_btnConrifm.Click += ui_btnConrifm_Click;
            ui_btnCancel.Click += ui_btnCancel_Click;

            this.Loaded += new RoutedEventHandler(GroupNameDlg_Loaded);
        }

        private void GroupNameDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // The text is filled on Loaded, not in the constructor, so that focus and select-all
            // act on the final value.
            ui_txbGroup.Text = _newGroupName;

            SetFocusInput deletgate = new SetFocusInput(SetFocusGroupInput);
            // ContextIdle defers the focus call until layout and rendering are done. A control
            // that is not yet shown would not take keyboard focus.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, deletgate);
        }

        private void SetFocusGroupInput()
        {
            ui_txbGroup.Focus();
            ui_txbGroup.SelectAll();
        }

        /// <summary>
        /// Handles the Click event of the ui_btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The result is recorded only when the dialog is hosted in a MessageBoxFrame, but the
            // popup is closed either way.
            MessageBoxFrame parent = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            if (parent != null)
            {
                parent.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            }
            PopupHelper.Close(this);
        }

        /// <summary>
        /// Handles the Click event of the ui_btnConrifm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            // Without a MessageBoxFrame parent, OK does nothing and the dialog stays open.
            MessageBoxFrame parent = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            if (parent != null)
            {
                // A blank or whitespace-only name is refused: the default name is put back and
                // selected, and the dialog stays open.
                if (string.IsNullOrEmpty(ui_txbGroup.Text) || string.IsNullOrEmpty(ui_txbGroup.Text.Trim()))
                {
                    ui_txbGroup.Text = _newGroupName;
                    ui_txbGroup.SelectAll();
                    ui_txbGroup.Focus();
                    return;
                }
                parent.ReturnMessageBoxResult = MessageBoxResult.OK;
                PopupHelper.Close(this);
            }
        }

        /// <summary>
        /// Gets or sets a bool value of whether the 'OK' button was clicked.
        /// </summary>  
        public bool IsOK
        {
            // Nothing in this class ever sets IsOK; the outcome is reported through
            // ReturnMessageBoxResult.
            get;
            set;
        }
    }
}
