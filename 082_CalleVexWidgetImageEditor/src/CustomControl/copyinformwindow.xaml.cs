/*
 * Confirmation content hosted in a sub-frame. OK records Yes and Cancel records No on the hosting
 * message box frame, if there is one, and then closes the frame. Enter pressed anywhere in the
 * control triggers OK, and the Unloaded handler detaches the event hookups.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

using CalleVex.Common;
using System.Xml.Schema;
namespace CalleVex.Widget.ImageEditor.CustomControl
{
	/// <summary>
	/// Interaction logic for CopyInformWindow.xaml
	/// </summary>

	public partial class CopyInformWindow : UserControl
	{
		public CopyInformWindow()
		{
			InitializeComponent();
			
			this.Loaded += new RoutedEventHandler(CopyInformWindow_Loaded);
			
			this.PreviewKeyDown += new KeyEventHandler(CopyInformWindow_PreviewKeyDown);
			
			this.Unloaded += new RoutedEventHandler(CopyInformWindow_Unloaded);
		}

		void CopyInformWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -=new RoutedEventHandler(CopyInformWindow_Loaded);
			
			this.Unloaded -=new RoutedEventHandler(CopyInformWindow_Unloaded);
			
			this.okBtn.Click -= new RoutedEventHandler(okBtn_Click);
			
			this.cancelBtn.Click -=new RoutedEventHandler(cancelBtn_Click);
		}

		/// <summary>
		/// Making OK the default button and focusing it lets Enter confirm as soon as the control
		/// appears.
		/// </summary>
		void CopyInformWindow_Loaded(object sender, RoutedEventArgs e)
		{
			okBtn.IsDefault = true;
			okBtn.Focus();
		}

		void CopyInformWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Raising Click directly runs okBtn_Click through routing, and marking the key
				// handled stops it from reaching other elements.
				okBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this.okBtn));
				e.Handled = true;
			}
		}
		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			// The hosting frame is read from an attached property. If none is set, no result is
			// recorded and nothing is closed.
			SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
			if (subFrame != null)
			{
				MessageBoxFrame msgf = subFrame as MessageBoxFrame;
				if (msgf != null)
				{
					msgf.ReturnMessageBoxResult = MessageBoxResult.Yes;
				}
				subFrame.Close();
			}


		}

		private void cancelBtn_Click(object sender, RoutedEventArgs e)
		{
			SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
			if (subFrame != null)
			{
				MessageBoxFrame msgf = subFrame as MessageBoxFrame;
				if (msgf != null)
				{
					msgf.ReturnMessageBoxResult = MessageBoxResult.No;
				}
				subFrame.Close();
			}


		}
	}
}
