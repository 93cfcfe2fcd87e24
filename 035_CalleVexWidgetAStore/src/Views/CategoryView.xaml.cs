using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views
{
	/// <summary>
    /// CategoryView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class CategoryView : UserControl
	{
        #region Constructor
        public CategoryView()
		{
			// The view is defined only by its XAML, which holds the category tree.
			this.InitializeComponent();
		}
        #endregion
    }
}
