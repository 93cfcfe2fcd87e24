/*
 * Dialog content for an integer time value. Only the initialValue constructor links SettingValue
 * to the spinner. Confirm or cancel sets ConfirmStatus to 1 or 0 and closes SubFrameInstance,
 * which must be set before either button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{
	using CalleVex.UI;

	public partial class TimeSetting : System.Windows.Controls.UserControl
	{		
		public SubFrame SubFrameInstance { get; set; }

		public int SettingValue = 0;
		public int ConfirmStatus = 0;

		public TimeSetting()
		{
			this.InitializeComponent();
		}
		public TimeSetting(int initialValue)
		{
			this.InitializeComponent();
			this.Loaded += TimeSetting_Loaded;
			SettingValue = initialValue;
		}

		/// <summary>
		/// Unhooked at once so a later Loaded doesn't reset the spinner, and ValueChanged is
		/// attached only after the spinner is seeded.
		/// </summary>
		private void TimeSetting_Loaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= this.TimeSetting_Loaded;
			ui_sbtTimeDelay.Value = SettingValue;
			ui_sbtTimeDelay.ValueChanged += SbtTimeDelay_ValueChanged;	
		}
		
		void SbtTimeDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
		{
			SettingValue = (int)ui_sbtTimeDelay.Value;
		}

		private void Btn_Confirm(object sender, RoutedEventArgs e)
		{
			ConfirmStatus = 1;
			SubFrameInstance.Close();
		}
		private void Btn_Cancel(object sender, RoutedEventArgs e)
		{
			ConfirmStatus = 0;
			SubFrameInstance.Close();
		}
	}
}
