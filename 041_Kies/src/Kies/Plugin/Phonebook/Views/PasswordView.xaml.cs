/*
 * Password view with no code-behind logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;



namespace Kies.Plugin.Phonebook.Views
{
	public partial class PasswordView : UserControl
    {
		public PasswordView()
		{
			this.InitializeComponent();			
		}
	}

}
