/*
 * Code-behind for a WPF popup whose state lives in an MDGConversionPopupVM read from DataContext.
 * Closing and title changes reach the host through the Closed and TitleChange events, which are
 * raised only when something has subscribed. Handlers wired in the constructor and on Loaded are
 * detached on Unloaded. Once the host's loading animation finishes, the view model is initialized
 * unless it is already processing.
 */
using System;
using System.Windows.Controls; // UserControl
using System.Windows.Data;
using System.Drawing;
using Kies.UI.Dialogs;
using System.Windows;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;

namespace Kies.Plugin.DeviceHost.Popup
{
	public partial class MDGConversionPopup : UserControl, IPopupFrame, IPopupFrameAnimation
	{
		public event Close Closed;
		public void Close()
		{
			if (Closed != null)
				Closed();
		}
		public bool DialogResult { get; set; }
		public bool IsStart { get; set; }
		public event SetTitle TitleChange;

		public MDGConversionPopup()
		{
			InitializeComponent();
			// On screens taller than 600 the popup height is set to 605; otherwise it keeps the
			// height from its markup.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height > 600)
			{
				this.Height = 605;
			}

			this.Loaded += new RoutedEventHandler(MDGConversionPopup_Loaded);
			this.Unloaded += new RoutedEventHandler(MDGConversionPopup_Unloaded);

			ui_tbkbackupFolderPath.TextChanged += new TextChangedEventHandler(ui_tbkbackupFolderPath_TextChanged);
		}

		private void MDGConversionPopup_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= new RoutedEventHandler(MDGConversionPopup_Loaded);
			this.Unloaded -= new RoutedEventHandler(MDGConversionPopup_Unloaded);

			ui_tbkbackupFolderPath.TextChanged -= new TextChangedEventHandler(ui_tbkbackupFolderPath_TextChanged);

			ui_tbkSelectedDataSize.TargetUpdated -= new EventHandler<DataTransferEventArgs>(ui_tbkSelectedDataSize_TargetUpdated);
		}

		private void MDGConversionPopup_Loaded(object sender, RoutedEventArgs e)
		{
			ui_tbkSelectedDataSize.TargetUpdated += new EventHandler<DataTransferEventArgs>(ui_tbkSelectedDataSize_TargetUpdated);
		}

		private void ui_tbkbackupFolderPath_TextChanged(Object sender, TextChangedEventArgs e)
		{
			// An empty path shows the cover element over the box, and any text hides it.
			if ((sender as TextBox).Text.Length == 0)
			{
				ui_tbkbackupFolderPathCover.Visibility = Visibility.Visible;
			}
			else
			{
				ui_tbkbackupFolderPathCover.Visibility = Visibility.Collapsed;
			}
		}

		private void ui_tbkSelectedDataSize_TargetUpdated(Object sender, DataTransferEventArgs e)
		{
			if (this.ViewModel != null)
			{
				// The size text turns red when the view model flags the size as unavailable and
				// black otherwise; with no view model the color stays as it is.
				if (this.ViewModel.isFileSizeNotAvailable)
				{
					ui_tbkSelectedDataSize.Foreground = System.Windows.Media.Brushes.Red;
				}
				else
				{
					ui_tbkSelectedDataSize.Foreground = System.Windows.Media.Brushes.Black;
				}
			}
		}

		public MDGConversionPopupVM ViewModel
		{
			get
			{
				// A DataContext of another type makes this cast throw, while a null DataContext
				// yields null, which the callers here check.
				return (MDGConversionPopupVM)this.DataContext;
			}
		}
		public void SetTitle(string title)
		{
			if (TitleChange != null)
				TitleChange(title);
		}

		public void LoadingAnimationCompeleted()
		{
			if (this.ViewModel != null && this.ViewModel.IsProcessing == false)
			{
				this.ViewModel.Iinitalize();
			}
		}
	}
}
