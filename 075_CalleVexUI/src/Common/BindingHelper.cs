/*
 * Binds WPF controls to a command-like object in the data context by path. Each helper first binds
 * IsEnabled through BindingFrammeworkElement, then binds control-specific properties to
 * sub-properties of the same path, such as Command, Text, ItemsSource or SelectedItem. The source
 * object must expose properties with exactly those names. A missing name only produces a WPF
 * binding error at run time, not an exception.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using CalleVex.UI.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.UI.Common
{
	/// <summary>
	/// Helper class to create sample bindings for bindable commands.
	/// </summary>
	public class BindingHelper
	{
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are removed at compile time
		/// in builds that do not define DEBUG.
		/// </summary>
		[Conditional("DEBUG"), DebuggerStepThrough]
		public static void VerifyPropertyName(string propertyName)
		{
		}

		#region BindingFrammeworkElement
		/// <summary>
		/// Appends ".IsEnabled" to the given path, relative to the element's DataContext. For
		/// example, "SaveCmd" becomes "SaveCmd.IsEnabled". Every other helper in this class calls
		/// this method first.
		/// </summary>
		public static void BindingFrammeworkElement(FrameworkElement element, string bindingPath)
		{
			element.SetBinding(FrameworkElement.IsEnabledProperty, bindingPath + ".IsEnabled");
		}
		#endregion

		#region BindingButton
		public static void BindingButton(FrameworkElement button, string bindingPath)
		{
			BindingHelper.BindingFrammeworkElement(button, bindingPath);
			// Binds the Command dependency property of ButtonBase to the Command sub-property of
			// the same source path.
			button.SetBinding(ButtonBase.CommandProperty, bindingPath + ".Command");
		}
		#endregion

		#region BindingTextBox
		//name 이 ID 와 겹쳐서 textbox 로 만듬
		public static void BindingTextBox(TextBox textBox, string bindingPath)
		{
			BindingHelper.BindingFrammeworkElement(textBox, bindingPath);
			textBox.SetBinding(TextBox.TextProperty, bindingPath + ".Text");
		}
		#endregion

		#region BindingCustomProgressBar
		public static void BindingCustomProgressBar(CustomProgressBar progressBar, string bindingPath)
		{
			BindingHelper.BindingFrammeworkElement(progressBar, bindingPath);
			// The target property is IsInDeterminateProperty, while the source sub-property is
			// spelled "IsIndeterminate".
			progressBar.SetBinding(CustomProgressBar.IsInDeterminateProperty, bindingPath + ".IsIndeterminate");
		}
		#endregion
		
		#region BindingMenuItem
		public static void BindingMenuItem(MenuItem menuItem, string bindingPath)
		{
			BindingHelper.BindingFrammeworkElement(menuItem, bindingPath);
			menuItem.SetBinding(MenuItem.CommandProperty, bindingPath + ".Command");
			// Binding ItemsSource lets the source supply child menu items in addition to the
			// command.
			menuItem.SetBinding(ItemsControl.ItemsSourceProperty, bindingPath + ".ItemsSource");
		}
		#endregion
		
		#region BindingComboBox
		public static void BindingComboBox(ComboBox combo, string bindingPath)
		{
			BindingHelper.BindingFrammeworkElement(combo, bindingPath);
			// SelectedItem is bound before ItemsSource, and both come from the same source object.
			combo.SetBinding(Selector.SelectedItemProperty, bindingPath + ".SelectedItem");
			combo.SetBinding(ItemsControl.ItemsSourceProperty, bindingPath + ".ItemsSource");
		}
		#endregion
	}
}
