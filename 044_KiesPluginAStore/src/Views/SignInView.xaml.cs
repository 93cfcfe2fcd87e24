using System.Windows;
using System.Windows.Controls;
using Kies.Locale;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// SignInView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SignInView : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Has no behaviour beyond loading its empty XAML layout.
		/// </summary>
		public SignInView()
		{
			this.InitializeComponent();
		}
	}
}
