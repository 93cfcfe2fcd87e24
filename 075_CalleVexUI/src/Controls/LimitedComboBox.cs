/*
 * An editable ComboBox that keeps typed numbers inside Minimum..Maximum and lists the whole
 * numbers of that range as items. On Loaded it finds PART_EditableTextBox, hooks its TextChanged
 * and LostFocus, and fills the items. Typed text is parsed: in-range values become Value,
 * out-of-range text is overwritten. Setting Value writes its text back into the box, which raises
 * TextChanged again. DefaultValue changes are copied into Value, and range changes clamp Value and
 * rebuild the items.
 */
namespace CalleVex.UI.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using CalleVex.UI.Common;
	using System.Collections.Generic;
	using CalleVex.Common.Util;

	public class LimitedComboBox : System.Windows.Controls.ComboBox
	{
		/// <summary>
		/// Nullable with default 0; the callback ignores null, so setting null leaves Value
		/// unchanged.
		/// </summary>
		public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(double?), typeof(LimitedComboBox), new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(defaultValueChanged)));

		private static void defaultValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
				return;
			(d as LimitedComboBox).OnDefaultValueChanged((double)e.NewValue, (double)(e.OldValue ?? (double)0));
		}

		public double? DefaultValue
		{
			get { return (double?)GetValue(DefaultValueProperty); }
			set { SetValue(DefaultValueProperty, value); }
		}


		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(LimitedComboBox), new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(valueChanged)));

		private static void valueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as LimitedComboBox).OnValueChanged((double)e.NewValue, (double)e.OldValue);
		}

		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}


		/// <summary>
		/// Maximum defaults to 10 and Minimum to 0; changing either clamps Value and rebuilds the
		/// item list.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(LimitedComboBox), new FrameworkPropertyMetadata((double)10, new PropertyChangedCallback(rangeChanged)));

		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(LimitedComboBox), new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(rangeChanged)));

		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		private static void rangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as LimitedComboBox).OnRangeChanged();
		}

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(LimitedComboBox), new FrameworkPropertyMetadata(""));

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Starts with an empty delegate so it can be raised without a null check.
		/// </summary>
		public event EventHandler LimitedComboBoxTextChanged = delegate { };

		public LimitedComboBox()
			: base()
		{
			// Hooked on Loaded because the editable text box exists only once the template is
			// applied.
			Loaded += new RoutedEventHandler(LimitedComboBox_Loaded);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
		}

		private void ui_tbxInputValue_TextChanged(object sender, TextChangedEventArgs e)
		{
			var tb = (TextBox)sender;

			if (tb.Text == string.Empty)
				return;

			try
			{
				double newVal;
				string str = "";

				// "007" becomes "7"; a lone "0" is kept. Setting tb.Text re-enters this handler
				// before this pass continues. "00" trims to "", so the parse below throws and the
				// catch restores Value's text.
				if (tb.Text.StartsWith("0") && (tb.Text.Length != 1))
				{
					str = tb.Text.TrimStart('0');
					tb.Text = str;

				}

				// Parses with the current culture; text like "abc" throws and the catch puts back
				// Value's text.
				newVal = double.Parse(tb.Text);

				// Resetting the text hands the checks to the pass it raises. Below Minimum this pass
				// stops; otherwise the checks below still use the parsed 0.
				if (newVal == 0 && tb.Text != Value.ToString())
				{
					tb.Text = Value.ToString();
					if (newVal < Minimum)
						return;
				}

				// With Minimum 0 and Maximum 10: "15" becomes "10" and Value is not set. "-3"
				// stays "-3", selected, because Maximum is above 9; with Maximum 5 it would become
				// "0". Value is left unchanged in both cases.
				if (newVal > Maximum)
				{
					forceText(tb, Maximum);
				}
				else if (newVal < Minimum)
				{
					if (Maximum > 9)
						forceText(tb, newVal);
					else
						forceText(tb, Minimum);
				}
				else
				{
					// Only in-range input reaches Value; OnValueChanged then rewrites the box with
					// the same number.
					Value = newVal;
				}

				LimitedComboBoxTextChanged(this, new EventArgs());
			}
			catch
			{
				tb.Text = Value.ToString();
			}
		}

		private void LimitedComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			this.DropDownOpened += new System.EventHandler(LimitedComboBox_DropDownOpened);

			TextBox tb = VisualTreeSearch.GetDescendantByName(this, "PART_EditableTextBox") as TextBox;
			if (tb != null)
			{
				tb.Text = Value.ToString();
				tb.TextChanged += new TextChangedEventHandler(ui_tbxInputValue_TextChanged);
				tb.LostFocus += new RoutedEventHandler(tb_LostFocus);
			}

			List<int> items = new List<int>();
			// Inclusive range with both ends truncated to int, so the defaults give 0 to 10,
			// eleven items.
			for (int i = (int)this.Minimum; i <= (int)this.Maximum; i++)
			{
				items.Add(i);
			}
			this.ItemsSource = items;
		}

		private void tb_LostFocus(object sender, RoutedEventArgs e)
		{
			var tb = sender as TextBox;
			if (tb != null)
			{
				if (tb.Text == string.Empty)
					return;

				try
				{
					double newVal = double.Parse(tb.Text);

					// On leaving the box, "0" is replaced by Value's text and anything below
					// Minimum snaps to Minimum; values above Maximum were already handled on
					// TextChanged.
					if (newVal == 0)
						tb.Text = Value.ToString();

					if (newVal < Minimum)
						forceText(tb, Minimum);
				}
				catch
				{
					tb.Text = Value.ToString();
				}
			}
		}

		private void LimitedComboBox_DropDownOpened(object sender, EventArgs e)
		{
			int typed;
			// Selects the item equal to whole-number text so the open list marks it; text like
			// "2.5" selects nothing.
			if (this.Text != string.Empty && int.TryParse(this.Text, out typed))
			{
				foreach (int item in this.ItemsSource)
				{
					if (item == typed)
					{
						this.SelectedItem = item;
						break;
					}
				}
			}
		}

		protected virtual void OnDefaultValueChanged(double gnu, double old)
		{
			Value = gnu;
		}

		protected virtual void OnRangeChanged()
		{
			// With Minimum 3 and Value 0, Value becomes 3; the text box is then refreshed to
			// match.
			if (Value <= Minimum)
				Value = Minimum;
			else if (Value >= Maximum)
				Value = Maximum;

			List<int> items = new List<int>();
			for (int i = (int)this.Minimum; i <= (int)this.Maximum; i++)
			{
				items.Add(i);
			}
			this.ItemsSource = items;

			TextBox tb = VisualTreeSearch.GetDescendantByName(this, "PART_EditableTextBox") as TextBox;
			if (tb != null)
			{
				tb.Text = Value.ToString();
			}
		}

		protected virtual void OnValueChanged(double gnu, double old)
		{
			TextBox tb = VisualTreeSearch.GetDescendantByName(this, "PART_EditableTextBox") as TextBox;
			if (tb != null)
			{
				tb.Text = gnu.ToString();
			}
		}

		/// <summary>
		/// Writes the value, selects all of it and puts the caret at the end.
		/// </summary>
		private void forceText(TextBox tb, double val)
		{
			tb.Text = val.ToString();
			tb.Select(0, tb.Text.Length);
			tb.CaretIndex = tb.Text.Length;
		}
	}
}
