/*
 * Exposes two WPF ICommand properties, one per interface, for Explorer viewing and properties.
 */
using System.Windows.Input;

namespace Kies.Interface.Multimedia
{
	public interface IViewInWindowsExplorer
	{
		ICommand GetViewInWindowsExplorerCommand { get; }
	}

	public interface IViewProperties
	{
		ICommand GetViewPropertiesCommand { get; }
	}
}
