/*
 * Lets the user pick either the whole period or an explicit start and end date, for a save or a
 * print action, and reports the choice through IsOk, IsSelectPeriod, IsCurrentPage, StartDate and
 * EndDate. The constructor stores the initial dates and chooses the label texts. The Loaded
 * handler pushes those dates into the two date pickers and checks the whole-period option, whose
 * Checked handler disables the pickers. The Yes and No buttons set the result flags and then close
 * the SubFrame found above the popup in the visual tree.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

using CalleVex.UI.Events;

namespace CalleVex.Widget
{	
	public partial class PeriodSelectPopup : UserControl
	{
		/// <summary>
		/// Holds the initial range from the constructor; it is replaced by the picker values only
		/// when Yes is pressed with the selected-period option checked.
		/// </summary>
		private DateTime _startDate;
		private DateTime _endDate;


		public bool IsOk { get; set; }
		public bool IsSelectPeriod { get; set; }
		public bool IsCurrentPage { get; set; }
		public DateTime StartDate { get { return _startDate; } }
		public DateTime EndDate { get { return _endDate; } }
		public SubFrame SubFrameInstance { get; set; }


		public PeriodSelectPopup()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(PeriodSelectPopup_Loaded);
			this.Unloaded += new RoutedEventHandler(PeriodSelectPopup_Unloaded);
		}

		public PeriodSelectPopup(DateTime startDate, DateTime endDate, string name, bool isSavePopup,  bool isDevice)
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(PeriodSelectPopup_Loaded);
			this.Unloaded += new RoutedEventHandler(PeriodSelectPopup_Unloaded);
			this._startDate = startDate;
			this._endDate = endDate;
			
			// The duplicate notice stays visible only for a save popup that is not for a device;
			// the device save case keeps the texts defined in XAML.
			if (isSavePopup)
			{
				if (!isDevice )
				{
					ui_tbkInfo.Text = string.Format(Res.SCH_DevInfo_Saving, name);
					ui_rdbAllPeriod.Content = Res.SCH_DevInfo_Saving2;
					ui_rdbSelectPeriod.Content = Res.SCH_DevInfo_Saving1;
				}
				else
				{
					this.ui_tbkDuplicate.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				ui_tbkInfo.Text = Res.SCH_Print_Select;
				ui_rdbAllPeriod.Content = Res.SCH_Print_All;
				ui_rdbSelectPeriod.Content = Res.SCH_Print_SelectedArea;
				this.ui_tbkDuplicate.Visibility = Visibility.Collapsed;
		}
	}

#region Private method

		private void ClosePeriodSelectPopup()
		{
			// The popup must sit inside a SubFrame in the visual tree, or this lookup yields null
			// and the Close call below throws.
			SubFrame subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

			this.Loaded -= new RoutedEventHandler(PeriodSelectPopup_Loaded);
			this.Unloaded -= new RoutedEventHandler(PeriodSelectPopup_Unloaded);

			subframe.Close();
		}

		void PeriodSelectPopup_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs on every load, so the whole-period option is checked again and both pickers are
			// seeded from _startDate and _endDate in year.month.day form.
			this.ui_rdbAllPeriod.IsChecked = true;
			this.ui_dpkStartDate.InitialSunnyDate = (_startDate).ToString("yyyy.MM.dd");
			this.ui_dpkEndDate.InitialSunnyDate = (_endDate).ToString("yyyy.MM.dd");
		}

		void PeriodSelectPopup_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void ui_rdbAllPeriod_Checked(object sender, RoutedEventArgs e)
		{
			this.ui_dpkStartDate.IsEnabled = false;
			this.ui_dpkEndDate.IsEnabled = false;
		}

		private void ui_rdbSelectPeriod_Checked(object sender, RoutedEventArgs e)
		{
			this.ui_dpkStartDate.IsEnabled = true;
			this.ui_dpkEndDate.IsEnabled = true;
		}

		private void ui_btnNo_Click(object sender, RoutedEventArgs e)
		{
			IsOk = false;
			ClosePeriodSelectPopup();
		}

		private void ui_btnYes_Click(object sender, RoutedEventArgs e)
		{
			IsOk = true;

			if (true == ui_rdbSelectPeriod.IsChecked)
			{
				IsSelectPeriod = true;
				DateTime startDate, endDate;

				// The picker text is parsed with the Korean culture whatever the current culture
				// is, and an unparseable value yields DateTime.MinValue.
				DateTime.TryParse(ui_dpkStartDate.SunnyDate, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out startDate);
				DateTime.TryParse(ui_dpkEndDate.SunnyDate, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out endDate);
				_startDate = startDate;
				_endDate = endDate;
				// Equal dates pass. Only a start after the end shows the message and returns
				// without closing, with IsOk already true and the parsed dates already stored.
				if (_startDate.CompareTo(_endDate) > 0)
				{
					WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Info, Res.SCH_MainWnd_EndDateError, Res.SCH_MainTitle, CalleVex.UI.Dialogs.MessageBoxOption.OK);
					return;
				}
			}
			else
			{
				IsSelectPeriod = false;
				if (true == ui_rdbAllPeriod.IsChecked)
				{
					IsCurrentPage = false;
				}
			}
			
			ClosePeriodSelectPopup();
		}

		private void ui_rdbCurrencPage_Checked(object sender, RoutedEventArgs e)
		{
			ui_dpkStartDate.IsEnabled = false;
			ui_dpkEndDate.IsEnabled = false;
		}

#endregion
    }
}
