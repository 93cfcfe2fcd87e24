/*
 * Asks whether to assign a new location for a file path and reports yes or no back to the caller.
 * FilePathRedirection fills its message text directly in code-behind and raises Closed when it is
 * closed. FilePathRedirectionVM's Yes and No commands receive the popup as parameter, set
 * DialogResult to true or false and close it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
	/// <summary>
	/// Interaction logic for FilepathRedirectionDialog.xaml
	/// </summary>
	public partial class FilePathRedirection : UserControl, IPopupFrame
	{
		public event Close Closed = null;

		public void Close()
		{
			if (Closed != null)
				Closed();
		}

		public bool DialogResult { get; set; }
        public bool IsDoNotAskLater { get; set; }
        public event SetTitle TitleChange = null;

        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        #region Construct
        public FilePathRedirection()
		{
			this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(FilePathRedirection_Loaded);
            // Must follow InitializeComponent, which creates ui_txbMessage; the two resource texts
            // are joined with a line break.
            this.ui_txbMessage.Text = Locale.Resources.Res.MSG_Redirection + "\n" + Locale.Resources.Res.MSG_Redirection2;
		}

        /// <summary>
        /// Gives keyboard focus to the assign button after loading.
        /// </summary>
        void FilePathRedirection_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnAssign.Focus();
        }
        #endregion
	}    

    public class FilePathRedirectionVM : ViewModelBase
    {
        #region YesButtonCommand
        RelayCommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get
            {
                // Built on first access and cached; both commands are always executable.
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
            // Works with any IPopupFrame; a null parameter, or one of another type, leaves the
            // popup open.
            var dialog = sender as IPopupFrame ;

            if (dialog != null)
            {
                dialog.DialogResult = true;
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
            // Same pattern as Yes, but reports false so the caller can tell a refusal from a
            // confirmation.
            var dialog = sender as IPopupFrame;

            if (dialog != null)
            {
                dialog.DialogResult = false;                
                dialog.Close();
            }
        }
        #endregion

        #region CTor
        /// <summary>
        /// Holds no state; everything the commands need comes from their parameter.
        /// </summary>
        public FilePathRedirectionVM()
        {
        }
        #endregion
    }
}
