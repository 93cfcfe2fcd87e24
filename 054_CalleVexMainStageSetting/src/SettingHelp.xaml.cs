/*
 * Shows one row per widget of stage 0 that can be created, each with a check box for balloon help,
 * and moves those on/off choices to and from the registry through RegistryManager. The constructor
 * asks the registry for the widget namespaces, creates each widget only to read its Title, and
 * fills the observable list that the ListView is bound to. The column-header check box sets every
 * row on or off, in the data and in each row's check box. Any user edit raises IsModified, which
 * enables the Apply button of the enclosing SettingMainWindow. That window decides when
 * ReadFromRegistry and WriteToRegistry run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.UI.Common;

using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using RegMan = CalleVex.Common.Util.RegistryManager;

namespace CalleVex.MainStage.Setting
{
	/// <summary>
	/// Interaction logic for SettingHelp.xaml
	/// </summary>
	public partial class SettingHelp : Page
	{
		#region Private data

		/// <summary>
		/// SettingMainWindow reads and clears this field directly, which bypasses the IsModified
		/// setter and so leaves the Apply button as it is.
		/// </summary>
		public bool _isModified;

		/// <summary>
		/// One entry per listed widget, in registry order, so an index into this list matches the
		/// same index in ui_lsvWidgets.
		/// </summary>
		public ObservableCollection<ListWidgetData> data = new ObservableCollection<ListWidgetData>();
		private static SettingHelp _instance;

		#endregion

		#region Public properties

		/// <summary>
		/// Get/Set Modified flag
		/// </summary>

		public bool IsModified
		{
			get
			{
				return _isModified;
			}
			// Only true has a side effect: it finds the SettingMainWindow ancestor and enables
			// Apply. False never disables the button, and nothing happens when the page has no
			// such ancestor.
			set
			{
				if (value == true)
				{
					SettingMainWindow Smw = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
					if (Smw != null)
						Smw.ui_btnApply.IsEnabled = true;
				}

				_isModified = value;
			}
		}
		/// <summary>
		/// The getter creates a page on first use. Setting it to null makes the next read build a
		/// fresh page, which reads the widget list again.
		/// </summary>
		public static SettingHelp Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SettingHelp();

				return _instance;

			}
			set
			{
				_instance = value;
			}
		}

		#endregion

		#region Constructor

		public SettingHelp()
		{
			InitializeComponent();

			// The ListView gets its ItemsSource from this handler on the first Add, so with no
			// widgets to add the list stays unbound and empty.
			data.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(data_CollectionChanged);

			string[] strWidgetNameSpace = RegMan.GetWidgetNamespacesofStage(0);
			ui_lsvWidgets.Items.Clear();

			WidgetBase Obj;
			foreach( string strNameSpace in strWidgetNameSpace )
			{
				Obj = null;
				// Empty namespaces are skipped, and so are namespaces for which no widget instance
				// comes back. Every row starts unchecked until ReadFromRegistry runs.
				if( !string.IsNullOrEmpty( strNameSpace ) )
					Obj = WidgetHelper.CreateWidgetInstance( strNameSpace );

				if( Obj != null )
					data.Add( new ListWidgetData( false, Obj.Title, strNameSpace ) );
			}

			// Makes a page built directly with new the shared instance as well.
			_instance = this;
		}

		#endregion

		#region Event part

		private void data_CollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
		{
			ui_lsvWidgets.ItemsSource = data;
		}

		#endregion

		#region Public function

		/// <summary>
		/// Writes every row's flag, changed or not, keyed by its namespace.
		/// </summary>
		public void WriteToRegistry()
		{
			foreach (ListWidgetData widgetData in data)
			{
				RegMan.SetWidgetShowBalloonHelp(widgetData.WidgetNameSpace, widgetData.IsBalloonUse);
			}
		}

		/// <summary>
		/// Replaces each row's flag with the stored value. Rows are neither added nor removed.
		/// </summary>
		public void ReadFromRegistry()
		{
			foreach (ListWidgetData widgetData in data)
			{
				widgetData.IsBalloonUse = RegMan.IsWidgetShowBalloonHelp( widgetData.WidgetNameSpace );
			}
		}       

		#endregion

		#region Button Event

		private void ui_chbUseHelpCheck_Click( object sender, RoutedEventArgs e )
		{
			IsModified = true;
		}

		/// <summary>
		/// Sets every row's flag and every row check box that has a container. A row with no
		/// container found gets FindByName(null) and returns null, so only its data changes.
		/// </summary>
		private void ui_chbColumnHeader_Checked( object sender, RoutedEventArgs e )
		{
			if (sender is CheckBox)
			{
				(sender as CheckBox).IsChecked = true;
			}
			IsModified = true;

			// The bound Items count equals data.Count here, so data[i] and container i refer to
			// the same widget.
			for (int iSelectedWidget = 0; iSelectedWidget < this.ui_lsvWidgets.Items.Count; iSelectedWidget++)
			{
				data[iSelectedWidget].IsBalloonUse = true;
				FrameworkElement selectedWidget = FindByName("ui_chbUseHelpCheck", (ListViewItem)this.ui_lsvWidgets.ItemContainerGenerator.ContainerFromIndex(iSelectedWidget));
				CheckBox checkBox = selectedWidget as CheckBox;
				if (checkBox != null)
					checkBox.IsChecked = true;
			}
		}

		/// <summary>
		/// Mirror of the Checked handler: clears every row's flag and every row check box that can
		/// be found.
		/// </summary>
		private void ui_chbColumnHeader_Unchecked( object sender, RoutedEventArgs e )
		{
			if (sender is CheckBox)
			{
				(sender as CheckBox).IsChecked = false;
			}
			IsModified = true;

			for (int iSelectedWidget = 0; iSelectedWidget < this.ui_lsvWidgets.Items.Count; iSelectedWidget++)
			{
				data[iSelectedWidget].IsBalloonUse = false;
				FrameworkElement selectedWidget = FindByName("ui_chbUseHelpCheck", (ListViewItem)this.ui_lsvWidgets.ItemContainerGenerator.ContainerFromIndex(iSelectedWidget));
				CheckBox checkBox = selectedWidget as CheckBox;
				if (checkBox != null)
					checkBox.IsChecked = false;
			}
		}

		#endregion

		#region Private Function

		/// <summary>  
		/// Depth First Search Algorithm  
		/// </summary>  
		private FrameworkElement FindByName( string name, FrameworkElement root )
		{
			// Walks the visual tree with an explicit stack instead of recursion and returns the
			// first element whose Name matches, including root itself. Children that are not
			// FrameworkElements are skipped, along with everything beneath them.
			if( root == null )
				return null;

			Stack<FrameworkElement> tree = new Stack<FrameworkElement>();
			tree.Push( root );

			while( tree.Count > 0 )
			{
				FrameworkElement current = tree.Pop();
				if( current.Name == name )
				{
					return current;
				}

				int count = VisualTreeHelper.GetChildrenCount( current );
				for( int i = 0; i < count; i++ )
				{
					DependencyObject child = VisualTreeHelper.GetChild( current, i );
					if( child is FrameworkElement )
						tree.Push( (FrameworkElement)child );
				}
			}

			return null;
		}
		#endregion // Private function
	}

	#region HELP Util Class Part

	/// <summary>
	/// Widget의 ShowBalloonHelp 정보를 가지고 있는 Class
	/// </summary>

	public class ListWidgetData
	{
		#region Private Data

		/// <summary>
		/// A plain holder that raises no change event of its own. The list row view therefore
		/// reflects a changed IsBalloonUse only through the check box updates done in SettingHelp.
		/// </summary>
		private bool _isBalloonUse;
		private string _widgetName;
		private string _widgetNameSpace;

		#endregion

		#region Public Properties

		public bool IsBalloonUse
		{
			get { return _isBalloonUse; }
			set { _isBalloonUse = value; }
		}
		public string WidgetName
		{
			get { return _widgetName; }
			set { _widgetName = value; }
		}
		public string WidgetNameSpace
		{
			get { return _widgetNameSpace; }
			set { _widgetNameSpace = value; }
		}

		#endregion

		#region Constructor

		public ListWidgetData(bool bIsUse, string strName, string strNameSpace )
		{
			_isBalloonUse = bIsUse;
			_widgetName = strName;
			_widgetNameSpace = strNameSpace;
		}

		#endregion
	}

	#endregion
}
