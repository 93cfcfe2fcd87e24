/*
 * Carries a parameter and a handler name on a routed event; IsVailidatedCommand compares that name
 * case-insensitively and needs CommandHandlerName non-null.
 */
using System;
using System.Windows;

namespace AStoreUI.Commands
{
	public class AStoreRoutedEventArgs : RoutedEventArgs
	{
		public object Parameter { get; set; }

		public string CommandHandlerName { get; set; }

		public bool IsVailidatedCommand(string commandHandlerName)
		{
			return this.CommandHandlerName.Equals(commandHandlerName, StringComparison.OrdinalIgnoreCase);
		}
	}

}
