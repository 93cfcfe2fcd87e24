using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// CoolZoneTabView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class CoolZoneTabView : UserControl
	{
		/// <summary>
		/// Has no code-behind logic; the view is defined entirely by its XAML.
		/// </summary>
		public CoolZoneTabView()
		{
			this.InitializeComponent();
		}
	}
}
