/*
 * Shows a confirmation popup about DRM-protected files and records the answer. DRMFileDialogVM
 * gets the DRMFileDialog view itself as the Yes command's parameter, writes DialogResult and the
 * checkbox state onto it, then closes it through Close, which raises Closed for whoever opened the
 * popup. When every file is DRM-protected the checkbox is hidden and its state is not stored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
	public partial class DRMFileDialog : UserControl, IPopupFrame
	{
		public event Close Closed = null;

		/// <summary>
		/// Raises Closed only when a handler is attached; with none, calling Close has no visible
		/// effect.
		/// </summary>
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
        public DRMFileDialog()
		{
			this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(DRMFileDialog_Loaded);
		}

        /// <summary>
        /// Focus is set in Loaded rather than the constructor, since the button can only take focus
        /// once it is part of a displayed tree.
        /// </summary>
        void DRMFileDialog_Loaded(object sender, RoutedEventArgs e)
        {
            ui_buttonYes.Focus();
        }

        #endregion
    }

    public class DRMFileDialogVM : ViewModelBase
    {
        public bool IsDoNotAskLater { get; set; }
        public bool IsAllDRM { get; set; }
        public Kies.Interface.Framework.IPluginHost PluginHost { get; set; }
        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        #region CTor
        public DRMFileDialogVM(Kies.Interface.Framework.IPluginHost pluginHost,string _message,bool IsAllDRM)
        {
            this.message = _message;
            this.IsAllDRM = IsAllDRM;
            this.PluginHost = pluginHost;
            if (IsAllDRM)
            {
                this.CheckVisibility = Visibility.Collapsed;
            }
            else
            {
                this.CheckVisibility = Visibility.Visible;
            }
        }
        #endregion

        private string message;
        private string checkContent = Locale.Resources.Res.MNU_CheckboxText;
        public string Message { get { return message; } }
        public string CheckContent { get { return checkContent; } }

        #region YesButtonCommand
        RelayCommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get
            {
                // Built once on first read and then cached, so every binding gets the same
                // command; canExecute always returns true, so Yes is never disabled.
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
            // The command parameter must be the DRMFileDialog itself; any other parameter, null
            // included, makes the command do nothing, not even close.
            var dialog = sender as DRMFileDialog;

            if (dialog != null)
            {
                dialog.DialogResult = true;

                if (!IsAllDRM)
                {
                    // The checkbox choice goes into the host's shared environment setting as well
                    // as onto the dialog, so it outlives this popup.
                    this.PluginHost.EnvironVar.DoNotAskLaterDRM = this.IsDoNotAskLater;
                    dialog.IsDoNotAskLater = this.IsDoNotAskLater;
                }

                dialog.Close();
            }
        }

        #endregion
    }	
}
