using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Kies.Plugin.AStore.Views.Controls
{
	public class DetailTabEventView : UserControl, IComponentConnector
	{
		internal Grid ui_grdLimitedItem;

		internal Image image_bg;

		internal Grid ui_grdBundleItem;

		internal ListBox ui_lstBundleItems;

		private bool _contentLoaded;

		public DetailTabEventView()
		{
			InitializeComponent();
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/AStorePlugin;component/views/controls/detailtabeventview.xaml", System.UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				ui_grdLimitedItem = (Grid)target;
				break;
			case 2:
				image_bg = (Image)target;
				break;
			case 3:
				ui_grdBundleItem = (Grid)target;
				break;
			case 4:
				ui_lstBundleItems = (ListBox)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
