/*
 * Asks the user to confirm deleting items and passes back the answer plus a do-not-ask-again
 * choice. DeleteFileDialogVM is bound to the DeleteFileDialog view and receives it as the
 * parameter of its Yes and No commands. Each command writes DialogResult and IsDoNotAskLater onto
 * the view and then raises its Closed event through Close. Only the Yes path stores the checkbox
 * value in the plug-in's application settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
	/// <summary>
	/// Interaction logic for DeleteItemsDialog.xaml
	/// </summary>
	public partial class DeleteFileDialog : UserControl, IPopupFrame
	{
		public event Close Closed = null;

		public void Close()
		{
			if (Closed != null) Closed();
		}

		public bool DialogResult { get; set; }
        public bool IsDoNotAskLater { get; set; }
        public event SetTitle TitleChange = null;

		public void SetTitle(string title)
		{
			if (TitleChange != null) TitleChange(title);
		}

		#region Construct
		public DeleteFileDialog()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(DeleteFileDialog_Loaded);
		}

		/// <summary>
		/// Runs after the view is in the visual tree, when keyboard focus can be given to the Yes
		/// button.
		/// </summary>
		void DeleteFileDialog_Loaded(object sender, RoutedEventArgs e)
		{
			this.ui_buttonYes.Focus();
		}


		#endregion
	}		

    public class DeleteFileDialogVM : ViewModelBase
    {
        #region YesButtonCommand
        RelayCommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards; canExecute always returns
                // true.
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(
                        param => this.YesButtonCommand_Execute(param), 
                        canexecute => { return true; }
                    );
                }
                return _YesButtonCommand;
            }
        }        

        public void YesButtonCommand_Execute(object sender)
        {
            var dialog = sender as DeleteFileDialog;

            if (dialog != null)
            {
                dialog.DialogResult = true;
                // A confirmed deletion with the box ticked updates the stored setting, while the
                // No path never changes it.
                Kies.Plugin.ContentsManagerLib.Properties.Settings.Default.DoNotAskLater = this.IsDoNotAskLater;
                dialog.IsDoNotAskLater = this.IsDoNotAskLater;
                dialog.Close();
            }

        }

        #endregion
        #region NoButtonCommand
        RelayCommand _NoButtonCommand;
        public ICommand NoButtonCommand
        {
            get
            {
                if (_NoButtonCommand == null)
                {
                    _NoButtonCommand = new RelayCommand(
                        param => this.NoButtonCommand_Execute(param),
                        canexecute => { return true; }
                    );
                }
                return _NoButtonCommand;
            }
        }

        public void NoButtonCommand_Execute(object sender)
        {
            var dialog = sender as DeleteFileDialog;

            if (dialog != null)
            {
                dialog.DialogResult = false;
                // No still reports the checkbox state to the dialog, so the caller sees it even
                // though it is not saved.
                dialog.IsDoNotAskLater = this.IsDoNotAskLater;
                dialog.Close();
            }
        }
        #endregion

        /// <summary>
        /// Message is always the fixed list-delete text; the constructor's argument goes to
        /// DeleteMessage instead.
        /// </summary>
        private string message = Locale.Resources.Res.MSG_ListDelete;
        private string checkContent = Locale.Resources.Res.MNU_CheckboxText;
        public string Message { get { return message; } }
        public string CheckContent { get { return checkContent; } }
        public string DeleteMessage { get; set; }

        public bool IsDoNotAskLater { get; set; }
        /// <summary>
        /// Never assigned here, so it keeps the default Visibility value, Visible.
        /// </summary>
        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        #region CTor
        public DeleteFileDialogVM(string deleteMsg)
        {
            this.DeleteMessage = deleteMsg;
        }    
        #endregion
    }
}
