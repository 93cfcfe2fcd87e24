/*
 * Provides a popup for editing a custom type name, with OK and Cancel setting DialogResult and
 * then calling Close, which raises Closed when there is a subscriber. The one-argument constructor
 * stores the name and hooks Loaded to focus the text box and select its text. The parameterless
 * constructor hooks nothing, so in that case no focus or selection happens on load.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.UI.Dialogs;

namespace Phonebook.Popup
{
    public partial class CustomTypeEditPopUp : UserControl, IPopupFrame
    {
        #region Event
        public event Close Closed;
        public event SetTitle TitleChange;
        #endregion Event

        #region Method
        public System.Windows.Window Owner
        {
            get;
            set;
        }

        public void Close()
        {
            if (null != Closed)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
                TitleChange(title);
        }
        #endregion Method

        private bool _dialogResult;
        public bool DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
            }
        }
        /// <summary>
        /// Backed by _customTypeName, which starts as an empty string unless the one-argument
        /// constructor supplied a value. Nothing in this class copies the text box contents into
        /// it.
        /// </summary>
        public string CustomTypeName
        {
            get
            {
                return this._customTypeName;
            }
            set
            {
                this._customTypeName = value;
            }
        }
        private string _customTypeName = "";

        public CustomTypeEditPopUp()
        {
            InitializeComponent();
        }

        public CustomTypeEditPopUp(string customTypeName)
        {
            this._customTypeName = customTypeName;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CustomTypeEditPopup_Loaded);
        }

        private void CustomTypeEditPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at ContextIdle so that focus and select-all run after the dispatcher has
            // finished higher-priority work such as layout, instead of running inside Loaded
            // itself.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
            {
                this.ui_tbxCustomTypeName.Focus();
                this.ui_tbxCustomTypeName.Select(0, this.ui_tbxCustomTypeName.Text.Length);

            }));
        }
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
