using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Kies.Plugin.AStore.Views.Controls
{
	public class DetailTabScreenShotView : UserControl, IComponentConnector
	{
		internal Grid ui_grdScreenShotRoot;

		internal TextBlock ui_tbkScreenShotTitle;

		internal ListScreenShot ui_ctlListScreenShot;

		private bool _contentLoaded;

		public DetailTabScreenShotView()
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
				System.Uri resourceLocator = new System.Uri("/AStorePlugin;component/views/controls/detailtabscreenshotview.xaml", System.UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				ui_grdScreenShotRoot = (Grid)target;
				break;
			case 2:
				ui_tbkScreenShotTitle = (TextBlock)target;
				break;
			case 3:
				ui_ctlListScreenShot = (ListScreenShot)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
