namespace Evvinor.Plugin.Views
{
    using System.Windows.Controls;

    using Evvinor.Interface.Multimedia.Metadata;

    using Locale = Evvinor.Locale.Resources.Res;

    
	public partial class PhotoEmptyView : UserControl
	{
		/// <summary>
		/// Contains only its generated layout; there is no code-behind logic.
		/// </summary>
		public PhotoEmptyView()
		{
			this.InitializeComponent();
		}

	}    
}
