/*
 * View model behind the update alert, with two always-enabled commands that close the alert:
 * update records DialogResult true, and cancel records false. Each command is created on first get
 * and then reused. The command parameter must be the UpdateAlert itself; any other parameter,
 * including null, makes the command do nothing.
 */
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
	public class UpdateAlertVM : ViewModelBase
	{
		
		private RelayCommand _UpdateCommand;

		private RelayCommand _CancelCommand;

		public ICommand UpdateCommand
		{
			get
			{
				if (this._UpdateCommand == null)
				{
					this._UpdateCommand = new RelayCommand(new System.Action<object>(this.UpdateCommand_execute), (object canexecute) => true);
				}
				return this._UpdateCommand;
			}
		}

		public void UpdateCommand_execute(object sender)
		{
			UpdateAlert updateAlert = sender as UpdateAlert;
			if (updateAlert != null)
			{
				updateAlert.DialogResult = true;
				updateAlert.Close();
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				if (this._CancelCommand == null)
				{
					this._CancelCommand = new RelayCommand(new System.Action<object>(this.CancelCommand_execute), (object canexecute) => true);
				}
				return this._CancelCommand;
			}
		}

		public void CancelCommand_execute(object sender)
		{
			UpdateAlert updateAlert = sender as UpdateAlert;
			if (updateAlert != null)
			{
				updateAlert.DialogResult = false;
				updateAlert.Close();
			}
		}
	}
}
