/*
 * Base view model for closable workspaces: reading CloseCommand creates it once, and executing it
 * raises RequestClose with this view model as sender.
 */
using System;
using System.Windows.Input;
using CalleVex.UI.Common;

namespace CalleVex.Widget
{
	public abstract class WorkspaceViewModel : ViewModelBase
	{
		#region Constructor

		protected WorkspaceViewModel()
		{
		}

        #endregion

        #region Commands

        public ICommand CloseCommand
		{
			get
			{
				if (_closeCommand == null)
				{
					_closeCommand = new RelayCommand(
						param => this.OnRequestClose());
				}

				return _closeCommand;
			}
		}

		public event EventHandler RequestClose;

		#endregion

		#region Private Metods.

		private void OnRequestClose()
		{
			// Reading the event into a local keeps the null check and the call on the same
			// delegate.
			EventHandler handler = this.RequestClose;
			if (handler != null)
				handler(this, EventArgs.Empty);

		}
		#endregion

		#region Field

		RelayCommand _closeCommand;

		#endregion
	}
}
