/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
namespace Kies.Plugin.Views
{
    using System.Windows.Controls;

    using Kies.Interface.Multimedia.Metadata;

    using Locale = Kies.Locale.Resources.Res;

    
	public partial class PhotoEmptyView : UserControl
	{
		public PhotoEmptyView()
		{
			this.InitializeComponent();
		}

	}    
}
