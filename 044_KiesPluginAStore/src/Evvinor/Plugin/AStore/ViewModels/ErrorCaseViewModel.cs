using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using System;
using System.Windows.Input;
using System.Windows.Threading;
namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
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
	public partial class ErrorCaseViewModel
	{
	}
}
