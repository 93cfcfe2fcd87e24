/*
 * Builds the body of a message box in code: a centred, wrapped, white message docked at the top
 * and a row of buttons docked at the bottom, chosen by the option. The text is measured with no
 * size limit, its width is clamped to between 200 and 400, and it is measured again so its wrapped
 * height is known. The panel's own size is then worked out from that measurement plus the button
 * area. Each button click stores its result in the hosting frame and closes it, but only if
 * MainSubFrame has been set to a MessageBoxFrame before the click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Dialogs
{
    public class MessageBoxPanel : DockPanel
    {
		public Controls.SubFrame MainSubFrame { get; set; }
		int _dialogButtonWidth = 50;
		int _dialogButtonHeight = 22;
		int _dialogButtonHorizentalMargin = 1;
		int _dialogButtonVerticalMargin = 5;

        public MessageBoxPanel(string message, MessageBoxOption option)
        {
			var stackPanel = new WrapPanel();

			TextBlock txtMessage = new TextBlock();
			txtMessage.TextAlignment = TextAlignment.Center;
			txtMessage.TextWrapping = TextWrapping.Wrap;
			txtMessage.Text = message;
			// With unlimited space the text breaks only at explicit line breaks, so
			// DesiredSize.Width is its natural single-line width.
			txtMessage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			//If the length is too small, set the Width of the text
			if (txtMessage.DesiredSize.Width < 200)
			{
				// Short text is widened to 200 and measured again so that DesiredSize matches the
				// fixed width. For example, a natural width of 120 becomes 200, and the panel
				// becomes 240 wide.
				txtMessage.Width = 200;
				txtMessage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}
			else if (txtMessage.DesiredSize.Width > 400)
			{
				// Long text is capped at 400 and wraps. Measuring again makes DesiredSize.Height
				// the wrapped height, which the panel height depends on.
				txtMessage.Width = 400;
				txtMessage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}
			txtMessage.Foreground = Brushes.White;

			this.Children.Add(txtMessage);
			DockPanel.SetDock(txtMessage, Dock.Top);

			if (option == MessageBoxOption.OK)
			{
				//OK button
				Button btnOK = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Ok);
				stackPanel.Children.Add(btnOK); 
				btnOK.Click += (a, b) => OnDialogButton(MessageBoxResult.OK);
				btnOK.IsDefault = true;
				// One button plus its margins gives 50 + 1*2 = 52 wide and 22 + 5*2 = 32 tall.
				stackPanel.Width = _dialogButtonWidth + _dialogButtonHorizentalMargin * 2;
				stackPanel.Height = _dialogButtonHeight + _dialogButtonVerticalMargin * 2;
			}
			else if (option == MessageBoxOption.OKCANCEL)
			{
				//OK button
				Button btnOK = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Ok);
				stackPanel.Children.Add(btnOK);
				btnOK.Click += (a, b) => OnDialogButton(MessageBoxResult.OK);
				btnOK.IsDefault = true;

				//Cancel button
				Button btnCancel = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Cancel);
				stackPanel.Children.Add(btnCancel);
				btnCancel.Click += (a, b) => OnDialogButton(MessageBoxResult.Cancel);
				btnCancel.IsCancel = true;

				// Two buttons give (52) * 2 = 104 wide, and the height is also doubled to 64,
				// twice the height of one button row.
				stackPanel.Width = (_dialogButtonWidth + _dialogButtonHorizentalMargin * 2) * 2;
				stackPanel.Height = (_dialogButtonHeight + _dialogButtonVerticalMargin * 2) * 2;
			}
			else if (option == MessageBoxOption.YESNO)
			{
				//Yes button
				Button btnYes = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Yes);
				stackPanel.Children.Add(btnYes);
				btnYes.Click += (a, b) => OnDialogButton(MessageBoxResult.Yes);

				//No button
				Button btnNo = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_No);
				stackPanel.Children.Add(btnNo);
				btnNo.Click += (a, b) => OnDialogButton(MessageBoxResult.No);

				// Two buttons side by side give 104 wide and one row of 32 tall.
				stackPanel.Width = (_dialogButtonWidth + _dialogButtonHorizentalMargin * 2) * 2;
				stackPanel.Height = _dialogButtonHeight + _dialogButtonVerticalMargin * 2;
			}
			else if (option == MessageBoxOption.YESNOCANCEL)
			{
				//Yes button
				Button btnYes = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Yes);
				stackPanel.Children.Add(btnYes);
				btnYes.Click += (a, b) => OnDialogButton(MessageBoxResult.Yes);

				//No button
				Button btnNo = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_No);
				stackPanel.Children.Add(btnNo);
				btnNo.Click += (a, b) => OnDialogButton(MessageBoxResult.No);

				//Cancel button
				Button btnCancel = MakeDialogButton(CalleVex.Common.Resources.Res.CMN_Cancel);
				stackPanel.Children.Add(btnCancel);
				btnCancel.Click += (a, b) => OnDialogButton(MessageBoxResult.Cancel);

				// Three buttons give 52 * 3 = 156 wide and one row of 32 tall.
				stackPanel.Width = (_dialogButtonWidth + _dialogButtonHorizentalMargin * 2) * 3;
				stackPanel.Height = _dialogButtonHeight + _dialogButtonVerticalMargin * 2;
			}
			// For an option that matches none of the branches, no buttons are added and
			// stackPanel.Height stays NaN. The panel height below then also becomes NaN, which WPF
			// treats as automatic height.
			this.Children.Add(stackPanel);
			DockPanel.SetDock(stackPanel, Dock.Bottom);

			// Adds 40 to the measured text width for the panel width, so a 400-wide message gives
			// a 440-wide panel. The height is the text height plus the button area.
			this.Width = txtMessage.DesiredSize.Width + 40;
			this.Height = txtMessage.DesiredSize.Height + stackPanel.Height;
        }

		public MessageBoxPanel(string message)
			: this(message, MessageBoxOption.OK)
		{

		}

		/// <summary>
		/// Every button is 50 by 22 with margins of 1 horizontally and 5 vertically. The
		/// constructor's WrapPanel size arithmetic depends on these same fields.
		/// </summary>
		private Button MakeDialogButton(string buttonText)
		{
			Button button = new Button()
			{
				Content = buttonText,
				Margin = new Thickness(_dialogButtonHorizentalMargin, _dialogButtonVerticalMargin, _dialogButtonHorizentalMargin, _dialogButtonVerticalMargin),
				Width = _dialogButtonWidth,
				Height = _dialogButtonHeight,
			};

			return button;
		}

		/// <summary>
		/// Does nothing if MainSubFrame is null or is not a MessageBoxFrame. The result is stored
		/// before Close so that it can be read once the frame has closed.
		/// </summary>
		private void OnDialogButton(MessageBoxResult messageBoxResult)
		{
			var frame = this.MainSubFrame as CalleVex.UI.Controls.MessageBoxFrame;
			if (frame != null)
			{
				frame.ReturnMessageBoxResult = messageBoxResult;
				frame.Close();
			}
		}
    }
}
