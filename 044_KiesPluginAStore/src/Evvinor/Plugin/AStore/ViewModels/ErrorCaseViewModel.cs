using Evvinor.MVVM;
using Evvinor.Plugin.AStore.Controllers;
using Evvinor.Plugin.AStore.Models.CommonResource;
using System;
using System.Windows.Input;
using System.Windows.Threading;
namespace Evvinor.Plugin.AStore.ViewModels
{
	public sealed class AStoreRollbackArgs : AStoreManagedArgs
	{
		private string _message;
		private RollbackType _rollbackType;
		public string Message
		{
			get
			{
				return this._message;
			}
		}
		public RollbackType RollBackType
		{
			get
			{
				return this._rollbackType;
			}
		}
		public AStoreRollbackArgs(string message, RollbackType rollbackType)
		{
			this._message = message;
			this._rollbackType = rollbackType;
		}
	}
	/// <summary>
	/// Error pop-up: shows a message, and on confirm starts the recovery step chosen by the
	/// rollback type.
	/// </summary>
	public class ErrorCaseViewModel : ManagedViewModelBase
	{
		private RelayCommand _confirmCommand;
		private RollbackType _rollbackType;
		private DispatcherTimer _timer;
		private string _message;
		public string Message
		{
			get
			{
				return this._message;
			}
			set
			{
				this._message = value;
				base.OnPropertyChanged("Message");
			}
		}
		public ICommand ConfirmCommand
		{
			get
			{
				if (this._confirmCommand == null)
				{
					this._confirmCommand = new RelayCommand(delegate(object param)
					{
						this.OnConfirm(param);
					}, delegate(object param)
					{
						// Confirm stays disabled for the first five seconds after the pop-up is
						// created.
						return !this._timer.IsEnabled;
					});
				}
				return this._confirmCommand;
			}
		}
		public ErrorCaseViewModel(AStoreManagedArgs rollbackArgs)
		{
			AStoreRollbackArgs aStoreRollbackArgs = rollbackArgs as AStoreRollbackArgs;
			if (aStoreRollbackArgs != null)
			{
				this._message = aStoreRollbackArgs.Message;
				this._rollbackType = aStoreRollbackArgs.RollBackType;
			}
			else
			{
				// Without rollback args, a generic message is used and confirm restarts the whole
				// plugin.
				this._message = StringResource.AQuavilorApps298;
				this._rollbackType = RollbackType.PlguinInit;
			}
			this._timer = new DispatcherTimer();
			this._timer.Interval = TimeSpan.FromSeconds(5.0);
			this._timer.Tick += new EventHandler(this._timer_Tick);
			this._timer.Start();
		}
		private void _timer_Tick(object sender, EventArgs e)
		{
			this._timer.Stop();
			this._timer.Tick -= new EventHandler(this._timer_Tick);
		}
		private void OnConfirm(object param)
		{
			ManagedViewModelBase.Manager.CloseFlashFrame();
			// HomeInit and StoreInit have their own recovery steps; every other type falls through
			// to a full plugin init.
			switch (this._rollbackType)
			{
			case RollbackType.HomeInit:
				ManagedViewModelBase.Manager.NavigateHome();
				return;
			case RollbackType.StoreInit:
				ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.StoreInit, null, new AStoreStoreNationInfoArgs(ManagedViewModelBase.Manager.CurrentGALSAREN));
				return;
			}
			ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.PluginInit, null, null);
		}
	}
}
