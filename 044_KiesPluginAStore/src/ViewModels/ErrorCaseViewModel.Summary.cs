using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using System;
using System.Windows.Input;
using System.Windows.Threading;
namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	/// <summary>
	/// Error pop-up: shows a message, and on confirm starts the recovery step chosen by the
	/// rollback type.
	/// </summary>
	public partial class ErrorCaseViewModel
	{
	}
}
