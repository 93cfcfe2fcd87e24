namespace Kies.Plugin.AStore.Views.Dialogs
{
	using System.Windows.Controls;

	/// <summary>
	/// EmailMessageBox.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class EmailMessageBox : UserControl
	{
		/// <summary>
		/// Layout-only notice; it has no behaviour of its own.
		/// </summary>
		public EmailMessageBox()
		{
			this.InitializeComponent();
		}
	}
}
