/*
 * Main calendar view that sends tab selection changes to a static handler. Each of its three click
 * handlers wraps a new popup in a titled MessageBoxFrame and shows it through
 * WidgetEventAgent.PopupSubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.Calendar.Popup;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Calendar.View
{
	public partial class MainView : UserControl
	{
		#region Constructor

		public MainView()
		{
			InitializeComponent();
			// Tab selection changes go to a static handler on PimsWorkspaceViewModel rather than
			// to a method of this view.
			ui_tabWorkspaces.SelectionChanged += CalleVex.UI.Common.PimsWorkspaceViewModel.OnTabSelected;
		}

		#endregion


		#region Methods

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
		}
		private void UPDATE_Click(object sender, RoutedEventArgs e)
		{
			// A fresh popup is created on every click, so no popup state carries over between
			// openings.
			ItemUpdatePopup Popup = new ItemUpdatePopup();
			SubFrame ContentFrame = new MessageBoxFrame(Popup, "일정추가");
			WidgetEventAgent.PopupSubFrame(this, ContentFrame, true);
		}

		private void EditPattern_Click(object sender, RoutedEventArgs e)
		{
			EditPatternPopup Popup = new EditPatternPopup();
			SubFrame ContentFrame = new MessageBoxFrame(Popup, "패턴편집");
			WidgetEventAgent.PopupSubFrame(this, ContentFrame, true);
		}

		private void EditCategory_Click(object sender, RoutedEventArgs e)
		{
			EditCategoryPopup Popup = new EditCategoryPopup();
			SubFrame ContentFrame = new MessageBoxFrame(Popup, "카테고리편집");
			WidgetEventAgent.PopupSubFrame(this, ContentFrame, true);
		}

		#endregion
	}
}
