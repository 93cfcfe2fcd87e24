/*
 * A ComboBox subclass fills its item list from the Data choice when its template is applied:
 * descending years, month names, card months and years, days, or a fixed list of six three-digit
 * strings. It then keeps the string Value and SelectedItem in step in both directions. Setting
 * Value selects the matching item through a property-changed callback. A selection handler,
 * attached only between Loaded and Unloaded, copies the selection back into Value, and for
 * National and Card data it reads child nodes of a selected XmlElement instead. Under the ru-ru
 * language code the year and day placeholder texts are swapped for localized ones, and a small
 * UserControl loads its XAML markup once on construction.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views.Controls
{
	// ========== MultiComboBox.cs ==========
	public class MultiComboBox : ComboBox
	{
		/// <summary>
		/// Every change to Value runs ValuePropertyChanged, which turns the text into a selection;
		/// a null new value leaves the selection untouched.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(MultiComboBox), new PropertyMetadata(null, ValuePropertyChanged));

		public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(MultiComboBoxChoiceData), typeof(MultiComboBox), new PropertyMetadata(MultiComboBoxChoiceData.None));

		/// <summary>
		/// The default is the current year, taken once when this static field is initialized, not
		/// each time a control is created.
		/// </summary>
		public static readonly DependencyProperty StartYearProperty = DependencyProperty.Register("StartYear", typeof(int), typeof(MultiComboBox), new PropertyMetadata(DateTime.Now.Year));

		public static readonly DependencyProperty EndYearProperty = DependencyProperty.Register("EndYear", typeof(int), typeof(MultiComboBox), new PropertyMetadata(1900));

		/// <summary>
		/// SelectPgUrl, SelectTermsUrl and NationalID are filled only by the selection handler for
		/// National data, from child nodes of the selected element.
		/// </summary>
		public static readonly DependencyProperty SelectPgUrlProperty = DependencyProperty.Register("SelectPgUrl", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty SelectTermsUrlProperty = DependencyProperty.Register("SelectTermsUrl", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty NationalIDProperty = DependencyProperty.Register("NationalID", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));

		static MultiComboBox()
		{
			// Points the default style lookup at this type, so a style keyed by MultiComboBox
			// applies instead of the plain ComboBox style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiComboBox), new FrameworkPropertyMetadata(typeof(MultiComboBox)));
		}

		public string Value
		{
			get
			{
				return (string)GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		public MultiComboBoxChoiceData Data
		{
			get
			{
				return (MultiComboBoxChoiceData)GetValue(DataProperty);
			}
			set
			{
				SetValue(DataProperty, value);
			}
		}

		public int StartYear
		{
			get
			{
				return (int)GetValue(StartYearProperty);
			}
			set
			{
				SetValue(StartYearProperty, value);
			}
		}

		public int EndYear
		{
			get
			{
				return (int)GetValue(EndYearProperty);
			}
			set
			{
				SetValue(EndYearProperty, value);
			}
		}

		public string SelectPgUrl
		{
			get
			{
				return (string)GetValue(SelectPgUrlProperty);
			}
			set
			{
				SetValue(SelectPgUrlProperty, value);
			}
		}

		public string NationalID
		{
			get
			{
				return (string)GetValue(NationalIDProperty);
			}
			set
			{
				SetValue(NationalIDProperty, value);
			}
		}

		public string SelectTermsUrl
		{
			get
			{
				return (string)GetValue(SelectTermsUrlProperty);
			}
			set
			{
				SetValue(SelectTermsUrlProperty, value);
			}
		}

		/// <summary>
		/// Month names for SetDataOfMonth come from this culture's format, built once per instance
		/// with user overrides turned off by the false argument.
		/// </summary>
		private DateTimeFormatInfo curFormat = new CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false).DateTimeFormat;

		/// <summary>
		/// Items are filled before the default check, so SetDefaultData runs only when nothing is
		/// selected yet; SetDataOfYearOfCard, for instance, selects its own first item and skips
		/// the defaults.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			SetChooseData();
			if (SelectedItem == null)
			{
				SetDefaultData();
			}
		}

		public void SetChooseData()
		{
			switch (Data)
			{
			case MultiComboBoxChoiceData.Year:
				SetDataOfYear();
				break;
			case MultiComboBoxChoiceData.Month:
				SetDataOfMonth();
				break;
			case MultiComboBoxChoiceData.MonthOfCard:
				SetCardDataOfMonth();
				break;
			case MultiComboBoxChoiceData.Day:
				SetDataOfDay();
				break;
			case MultiComboBoxChoiceData.YearOfCard:
				SetDataOfYearOfCard();
				break;
			case MultiComboBoxChoiceData.Phone:
				SetDataOfPhone();
				break;
			}
		}

		/// <summary>
		/// Year, Month and Day get placeholder text through Value, which ValuePropertyChanged turns
		/// into a selection; MonthOfCard selects its first item, and every other kind is left
		/// unchanged.
		/// </summary>
		public void SetDefaultData()
		{
			switch (Data)
			{
			case MultiComboBoxChoiceData.Year:
				if (AStoreStatic.AStoreManagerRef.GetKiesLanguageCode.Equals("ru-ru"))
				{
					Value = "ГГГГ";
				}
				else
				{
					Value = "YYYY";
				}
				break;
			case MultiComboBoxChoiceData.Month:
				Value = "MM";
				break;
			case MultiComboBoxChoiceData.Day:
				if (AStoreStatic.AStoreManagerRef.GetKiesLanguageCode.Equals("ru-ru"))
				{
					Value = "ДД";
				}
				else
				{
					Value = "DD";
				}
				break;
			case MultiComboBoxChoiceData.MonthOfCard:
				SelectedIndex = 0;
				break;
			case MultiComboBoxChoiceData.Phone:
				Value = "선택";
				break;
			}
		}

		public MultiComboBox()
		{
			// Each instance loads the theme dictionary from the plugin assembly into its own
			// Resources before any template is applied.
			Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStorePlugin;component/Themes/AStoreMultiComboBox.xaml", UriKind.Relative));
			Loaded += MultiComboBox_Loaded;
		}

		private static void ValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null || e.OldValue == e.NewValue)
			{
				return;
			}
			MultiComboBox multiComboBox = sender as MultiComboBox;
			if (multiComboBox != null)
			{
				// Setting Value here runs this handler again, which selects the localized text; the
				// outer call then stops. "MM" maps to itself, so no second change is raised for it.
				if (AStoreStatic.AStoreManagerRef.GetKiesLanguageCode.Equals("ru-ru"))
				{
					switch (e.NewValue.ToString().Trim())
					{
					case "DD":
						multiComboBox.Value = "ДД";
						return;
					case "MM":
						multiComboBox.Value = "MM";
						break;
					case "YYYY":
						multiComboBox.Value = "ГГГГ";
						return;
					}
				}
				// Strings are trimmed before selection, so padded text such as " 05 " looks for
				// the item "05"; other value types use their ToString text.
				if (e.NewValue is string)
				{
					multiComboBox.SelectedItem = (e.NewValue as string).Trim();
				}
				else
				{
					multiComboBox.SelectedItem = e.NewValue.ToString();
				}
			}
		}

		private void MultiComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			MultiComboBox multiComboBox = sender as MultiComboBox;
			// What is copied depends on Data. National copies four optional child nodes, using an
			// empty string for any absent node; Card copies cardType; every other kind copies a
			// string selection.
			if (Data == MultiComboBoxChoiceData.National)
			{
				if (multiComboBox != null)
				{
					XmlElement xmlElement = multiComboBox.SelectedItem as XmlElement;
					if (xmlElement != null)
					{
						Value = ((xmlElement.SelectSingleNode("nationalName") == null) ? string.Empty : xmlElement.SelectSingleNode("nationalName").InnerText);
						SelectPgUrl = ((xmlElement.SelectSingleNode("pgUrl") == null) ? string.Empty : xmlElement.SelectSingleNode("pgUrl").InnerText);
						NationalID = ((xmlElement.SelectSingleNode("nationalID") == null) ? string.Empty : xmlElement.SelectSingleNode("nationalID").InnerText);
						SelectTermsUrl = ((xmlElement.SelectSingleNode("terms") == null) ? string.Empty : xmlElement.SelectSingleNode("terms").InnerText);
					}
				}
			}
			else if (Data == MultiComboBoxChoiceData.Card)
			{
				if (multiComboBox != null)
				{
					XmlElement cardElement = multiComboBox.SelectedItem as XmlElement;
					if (cardElement != null)
					{
						Value = cardElement.SelectSingleNode("cardType").InnerText;
					}
				}
			}
			else if (multiComboBox != null)
			{
				// Selections that are not strings, such as null after the selection is cleared,
				// are ignored, so Value keeps its last text.
				string selectedText = multiComboBox.SelectedItem as string;
				if (selectedText != null)
				{
					Value = selectedText;
				}
			}
		}

		private void MultiComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			// Selection is wired only while loaded, so a plain-string selection made before Loaded,
			// such as SelectedIndex = 0 during template application, is copied into Value here.
			SelectionChanged += MultiComboBox_SelectionChanged;
			Unloaded += MultiComboBox_Unloaded;
			string selectedText = SelectedItem as string;
			if (selectedText != null)
			{
				Value = selectedText;
			}
		}

		private void MultiComboBox_Unloaded(object sender, RoutedEventArgs e)
		{
			// Both handlers are removed so that a later Loaded attaches them once again instead of
			// stacking duplicate subscriptions.
			Unloaded -= MultiComboBox_Unloaded;
			SelectionChanged -= MultiComboBox_SelectionChanged;
		}

		/// <summary>
		/// Builds the list newest first, holding StartYear − EndYear + 1 items, and none when
		/// StartYear is below EndYear.
		/// </summary>
		private void SetDataOfYear()
		{
			int year = StartYear;
			while (year >= EndYear)
			{
				ItemCollection items = Items;
				// The postfix decrement passes the current year to Add and then steps down, so
				// EndYear itself is the last item added.
				int addedYear = year--;
				items.Add(addedYear.ToString());
			}
		}

		private void SetDataOfYearOfCard()
		{
			// Card years run from the current year through twenty years ahead inclusive, which
			// gives 21 items; the first is then selected.
			int year = DateTime.Now.Year;
			int lastYear = DateTime.Now.Year + 20;
			while (year <= lastYear)
			{
				ItemCollection items = Items;
				int addedYear = year++;
				items.Add(addedYear.ToString());
			}
			SelectedIndex = 0;
		}

		private void SetDataOfMonth()
		{
			int index = 0;
			// AbbreviatedMonthNames has 13 entries, and the thirteenth is empty for twelve-month
			// calendars, so the index guard stops after twelve. Names that parse as numbers are
			// zero-padded, e.g. "3" becomes "03"; word abbreviations are added as they are.
			foreach (string monthName in curFormat.AbbreviatedMonthNames)
			{
				int month = 0;
				if (index > 11)
				{
					break;
				}
				if (int.TryParse(monthName, out month))
				{
					if (month < 10)
					{
						Items.Add(month.ToString("00"));
					}
					else
					{
						Items.Add(month.ToString());
					}
				}
				else
				{
					Items.Add(monthName);
				}
				index++;
			}
		}

		private void SetCardDataOfMonth()
		{
			// Always twelve items, "01" through "12", independent of culture.
			int month = 1;
			while (month <= 12)
			{
				if (month < 10)
				{
					Items.Add("0" + month.ToString());
				}
				else
				{
					Items.Add(month.ToString());
				}
				month++;
			}
		}

		private void SetDataOfDay()
		{
			// Always 31 items, "01" through "31", whatever the month.
			for (int i = 1; i <= 31; i++)
			{
				if (i < 10)
				{
					Items.Add("0" + i.ToString());
				}
				else
				{
					Items.Add(i.ToString());
				}
			}
		}

		private void SetDefaultDataOfYear()
		{
			// The current year matches an item only if it lies inside the range built by
			// SetDataOfYear or SetDataOfYearOfCard.
			SelectedItem = DateTime.Now.Year.ToString();
		}

		private void SetDefaultDataOfMonth()
		{
			// Zero-pads to match the two-digit items, e.g. month 3 becomes "03".
			if (DateTime.Now.Month < 10)
			{
				SelectedItem = "0" + DateTime.Now.Month;
			}
			else
			{
				SelectedItem = DateTime.Now.Month.ToString();
			}
		}

		private void SetDefaultDataOfDay()
		{
			// Zero-pads the day the same way, e.g. day 7 becomes "07", to match SetDataOfDay's
			// items.
			if (DateTime.Now.Day < 10)
			{
				SelectedItem = "0" + DateTime.Now.Day;
			}
			else
			{
				SelectedItem = DateTime.Now.Day.ToString();
			}
		}

		private void SetDataOfPhone()
		{
			Items.Add("010");
			Items.Add("011");
			Items.Add("016");
			Items.Add("017");
			Items.Add("018");
			Items.Add("019");
		}
	}
}

namespace Kies.Plugin.AStore.Views.Controls.Etc
{
	// ========== MyPageMenuControl.xaml.cs ==========
	public class MyPageMenuControl : UserControl, IComponentConnector
	{
		/// <summary>
		/// Set once the XAML has loaded, so a repeated InitializeComponent call does nothing.
		/// </summary>
		private bool _contentLoaded;

		public MyPageMenuControl()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/AStorePlugin;component/views/controls/etc/mypagemenucontrol.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		/// <summary>
		/// Connect only marks the content as loaded; no named elements or event handlers are wired
		/// to fields here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
