/*
 * A popup that offers one radio button per string and records the checked text. The Show overloads
 * build it, display it through KiesPopupFrame and return it, so callers read SelectedSelection,
 * DialogResult and IsConfirmed from the returned object. The confirm and cancel buttons set
 * DialogResult and then Close, which records the checkbox state and raises Closed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.UI.Controls
{
	/// <summary>
	/// RadioSelector.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class RadioSelector : UserControl, IPopupFrame
	{
        private static RadioSelector CreateRadioSelector(string caption, params string[] selections)
        {
            var selector = new RadioSelector();
            selector.ui_tbkMessage.Text = caption;
            // With null or empty selections no buttons are added, so SelectedSelection stays null.
            if (selections == null) return selector;
            foreach (var selection in selections)
            {
                var radioBtn = new RadioButton {Content = selection};
                // The handler is attached before IsChecked is set, so checking the first option
                // also sets SelectedSelection to its text.
                radioBtn.Checked += selector.SelectionChecked;
                // The match is by string value, so any later duplicate of the first text is also
                // checked. Because all buttons share one panel, only the last such button stays
                // checked.
                if (selection == selections.FirstOrDefault())
                {
                    radioBtn.IsChecked = true;
                }
                selector.ui_panRadioItems.Children.Add(radioBtn);
            }
            return selector;
        }

        public static RadioSelector Show(Window owner, string title, string caption, bool confirmCheckboxText, params string[] selections)
        {
                var selector = CreateRadioSelector(caption, selections);
                // This overload shows the confirm checkbox; Close later copies its state into
                // IsConfirmed.
                selector.ui_chbConfirm.Visibility = Visibility.Visible;
                selector.ui_chbConfirm.Content = confirmCheckboxText;
                KiesPopupFrame.Show(owner, selector, title);
                return selector;
        }
        public static RadioSelector Show(Window owner, string title, string caption, params string[] selections)
        {
            var selector = CreateRadioSelector(caption, selections);
            KiesPopupFrame.Show(owner, selector, title);
            return selector;
        }
		
        public string SelectedSelection { get; set; }

        private void SelectionChecked(object sender, RoutedEventArgs e)
        {
            var radio = sender as RadioButton;
            SelectedSelection = radio.Content as string;
        }

        #region ctor
		/// <summary>
		/// Private, so instances come only from the Show overloads.
		/// </summary>
		private RadioSelector()
		{
			this.InitializeComponent();
		}
        #endregion

        private void BtnConfirmClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region IPopupFrame
        public event Dialogs.Close Closed;
        public void Close()
        {
            if (Closed != null)
            {
                // IsConfirmed is updated only when something is subscribed to Closed.
                IsConfirmed = ui_chbConfirm.IsChecked ?? false;
                Closed();
            }
        }

        public bool IsConfirmed { get; set; }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        private bool dialogResult;
        public bool DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        #endregion IPopupFrame
		
    }
}
