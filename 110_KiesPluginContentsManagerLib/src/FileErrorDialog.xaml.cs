/*
 * Shows an error popup for a failed file read or write. FileErrorDialogVM builds the message text
 * once from the access type. Its Yes command takes the popup itself as parameter, marks it
 * confirmed and closes it, and FileErrorDialog then raises Closed for the code that opened it.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.UI.Dialogs;
using Kies.MVVM;
using K = Kies.Interface.Util;
namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// Interaction logic for FileErrorDialog.xaml
    /// </summary>
    public partial class FileErrorDialog : UserControl, IPopupFrame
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
        public FileErrorDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(FileErrorDialog_Loaded);
        }

        /// <summary>
        /// Gives keyboard focus to the confirm button once the view is loaded.
        /// </summary>
        void FileErrorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }

        #endregion
    }    

    public class FileErrorDialogVM : ViewModelBase
    {
        #region CTor
        public FileErrorDialogVM(K.eFileAccess accessType)
        {
            StringBuilder sb = new StringBuilder();
            // Read picks the open-error text and Write the write-error text; any other value
            // leaves the builder empty, so Message stays an empty string. AppendLine adds a
            // trailing line break after the chosen text.
            switch (accessType)
            {
                case K.eFileAccess.Read:
                    sb.AppendLine(Locale.Resources.Res.MSG_FileOpenError);
                    break;
                case K.eFileAccess.Write:
                    sb.AppendLine(Locale.Resources.Res.MSG_FileWriteError);
                    break;
            }            
            this.Message = sb.ToString();
        }
        #endregion

        private string _Message = string.Empty;
        public string Message
        {
            get { return this._Message; }
            set
            {
                // Notifies bindings only on a real change; for example, assigning an empty string
                // while _Message is still empty raises no PropertyChanged.
                if (!this._Message.Equals(value))
                {
                    this._Message = value;
                    this.OnPropertyChanged("Message");
                }
            }
        }

        #region YesButtonCommand
        RelayCommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get
            {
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
            // Casts to the IPopupFrame interface, so any popup frame passed as parameter can be
            // confirmed and closed; a parameter of any other type is ignored.
            var dialog = sender as IPopupFrame ;

            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }

        }

        #endregion
    }
}
