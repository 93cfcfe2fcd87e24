/*
 * Edits a new category name for the CalendarEventViewModel taken from DataContext on first load.
 * It registers itself as that model's View and copies the text box into NewCategory when the
 * set-group button is clicked or OnSaveButtonClicked is called.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.Popup
{
	public partial class CategoryDialog : UserControl
	{
		CalendarEventViewModel vm;
		public CategoryDialog()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(CategoryDialog_Loaded);
		}

		~CategoryDialog()
		{
			ui_btnSetGroup.Click -= new RoutedEventHandler(ui_btnSetGroup_Click);
		}

		void CategoryDialog_Loaded(object sender, RoutedEventArgs e)
		{
			vm = this.DataContext as CalendarEventViewModel;
			vm.View = this;
			ui_txtNewCategory.Text = vm.NewCategory;
			ui_btnSetGroup.Click += new RoutedEventHandler(ui_btnSetGroup_Click);
			// Detached after its first run, so a later load does not attach the Click handler a
			// second time.
			this.Loaded -= new RoutedEventHandler(CategoryDialog_Loaded);
		}

		public void OnSaveButtonClicked()
		{
			vm.NewCategory = ui_txtNewCategory.Text;
		}

		void ui_btnSetGroup_Click(object sender, RoutedEventArgs e)
		{
			vm.NewCategory = ui_txtNewCategory.Text;
		}
	}
}
