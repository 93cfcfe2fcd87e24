/*
 * Switches an item-editing popup between layouts chosen by a string state. The state field starts
 * as "CDMALocal". A radio button's Checked handler copies the button's text label into that field
 * and then calls PopupLayoutSet. PopupLayoutSet hides or shows named controls and swaps
 * DataTemplates on content presenters. Only two tabs are reset on each call, so every other change
 * from an earlier layout stays in effect until a later case overrides it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Calendar.Popup
{
	public partial class ItemUpdatePopup : UserControl
	{
		/// <summary>
		/// Holds the label of the layout last chosen. It is matched exactly, case included, against
		/// the case strings in PopupLayoutSet, so "android" would fall to the default branch.
		/// </summary>
		private string popupState;

		public ItemUpdatePopup()
		{
			InitializeComponent();

			// Sets only the starting state; no layout is applied here, so the controls keep their
			// XAML defaults until a Checked event calls PopupLayoutSet.
			this.popupState = "CDMALocal";
		}

		/// <summary>
		/// Shared Checked handler for the layout radio buttons. A sender that is not a RadioButton
		/// ends the call with no change. If Content is not a string (for example a TextBlock), the
		/// previous state is kept but the layout is still reapplied.
		/// </summary>
		private void ui_rdbPopupSet01_Checked(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			if (radioButton == null)
			{
				return;
			}

			string content = radioButton.Content as string;
			if (content != null)
			{
				this.popupState = content;
			}

			PopupLayoutSet();
		}

		/// <summary>
		/// Works in two steps: first it collapses the anniversary and due-day tabs, then the
		/// matching case reveals or restyles its own set of controls and returns.
		/// </summary>
		private void PopupLayoutSet()
		{
			// These two tabs are the only controls reset on every call, so a case must set them
			// Visible to show them. GSM2.5G and GSM3G leave both collapsed, while CDMAAbroad shows
			// only the due-day tab.
			this.ui_tbiAnniversary.Visibility = Visibility.Collapsed;
			this.ui_tbiDueDay.Visibility = Visibility.Collapsed;

            string text = this.popupState;
            if (text != null)
            {
                switch (text)
                {
                    // SuperSet sets no templates and collapses nothing, so the rest carries over
                    // from the prior layout. Switching from CDMAAbroad to SuperSet, for example,
                    // leaves ui_ctcRepeatPresenter and ui_chbComplete collapsed.
                    case "SuperSet":
                        this.ui_tbiAnniversary.Visibility = Visibility.Visible;
                        this.ui_tbiDueDay.Visibility = Visibility.Visible;
                        this.ui_pnlIconSet.Visibility = Visibility.Visible;
                        this.ui_chbHoliday.Visibility = Visibility.Visible;
                        this.ui_ctcToDoKind.Visibility = Visibility.Visible;
                        return;
                    case "CDMALocal":
                        this.ui_tbiAnniversary.Visibility = Visibility.Visible;
                        this.ui_tbiDueDay.Visibility = Visibility.Visible;
                        this.ui_tbkCalendarKind.Visibility = Visibility.Collapsed;
                        this.ui_tbkSubject.Visibility = Visibility.Collapsed;
                        this.ui_tbkPlace.Visibility = Visibility.Collapsed;
                        // FindResource searches this control, its ancestors and the application
                        // resources, and throws if the key is absent. The Resources[...] indexer
                        // used for the to-do presenters looks only in this control's own
                        // dictionary and yields null, which leaves an empty template.
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet1") as DataTemplate);
                        this.ui_ctcRepeatPresenter.ContentTemplate = (this.FindResource("ui_dtpRepeatSet1") as DataTemplate);
                        this.ui_pnlIconSet.Visibility = Visibility.Visible;
                        return;
                    case "CDMAAbroad":
                        this.ui_tbiDueDay.Visibility = Visibility.Visible;
                        this.ui_tbkSubject.Visibility = Visibility.Collapsed;
                        this.ui_tbkPlace.Visibility = Visibility.Collapsed;
                        this.ui_ctcRepeatPresenter.Visibility = Visibility.Collapsed;
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet2") as DataTemplate);
                        this.ui_tbkToDoSubject.Visibility = Visibility.Collapsed;
                        // The template is assigned and then the presenter is collapsed. It shows
                        // only if a later layout makes ui_ctcToDoAlert visible without replacing
                        // the template.
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet4"] as DataTemplate);
                        this.ui_ctcToDoAlert.Visibility = Visibility.Collapsed;
                        this.ui_chbComplete.Visibility = Visibility.Collapsed;
                        return;
                    case "GSM2.5G":
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet1") as DataTemplate);
                        this.ui_ctcRepeatPresenter.ContentTemplate = (this.FindResource("ui_dtpRepeatSet2") as DataTemplate);
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet1"] as DataTemplate);
                        this.ui_ctcToDoAlert.Visibility = Visibility.Collapsed;
                        this.ui_chbRepeatAgain.Visibility = Visibility.Collapsed;
                        this.ui_ctcToDoRepeat.ContentTemplate = (this.Resources["ui_dtpRepeatSet2"] as DataTemplate);
                        return;
                    case "GSM3G":
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet3") as DataTemplate);
                        this.ui_chbHoliday.Visibility = Visibility.Visible;
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpToDoAlertSet1"] as DataTemplate);
                        this.ui_chbRepeatAgain.Visibility = Visibility.Visible;
                        this.ui_ctcToDoRepeat.Visibility = Visibility.Collapsed;
                        this.ui_chbComplete.Visibility = Visibility.Collapsed;
                        return;
                    case "WindowsMobile":
                        // ui_tbkCalendarKind2 replaces ui_tbkCalendarKind here. No other case
                        // hides it or ui_grdNoticeSecurity, so both stay visible after switching
                        // away.
                        this.ui_tbkCalendarKind.Visibility = Visibility.Collapsed;
                        this.ui_tbkCalendarKind2.Visibility = Visibility.Visible;
                        this.ui_grdNoticeSecurity.Visibility = Visibility.Visible;
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet4") as DataTemplate);
                        this.ui_ctcToDoKind.ContentTemplate = (this.Resources["ui_dtpToDoKindWindowsMobile"] as DataTemplate);
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet1"] as DataTemplate);
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet4"] as DataTemplate);
                        return;
                    case "Symbian":
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet4") as DataTemplate);
                        this.ui_ctcRepeatPresenter.ContentTemplate = (this.FindResource("ui_dtpRepeatSet2") as DataTemplate);
                        this.ui_tbkToDoSubject.Visibility = Visibility.Collapsed;
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet2"] as DataTemplate);
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet4"] as DataTemplate);
                        this.ui_chbRepeatAgain.Visibility = Visibility.Collapsed;
                        this.ui_chbComplete.Visibility = Visibility.Collapsed;
                        return;
                    case "Android":
                        this.ui_tbkCalendarKind.Visibility = Visibility.Collapsed;
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet5") as DataTemplate);
                        this.ui_ctcRepeatPresenter.ContentTemplate = (this.FindResource("ui_dtpRepeatSet2") as DataTemplate);
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet1"] as DataTemplate);
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet5"] as DataTemplate);
                        this.ui_chbRepeatAgain.Visibility = Visibility.Collapsed;
                        this.ui_ctcToDoRepeat.Visibility = Visibility.Collapsed;
                        this.ui_chbComplete.Visibility = Visibility.Collapsed;
                        return;
                    case "Paragon":
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet4") as DataTemplate);
                        this.ui_ctcRepeatPresenter.ContentTemplate = (this.FindResource("ui_dtpRepeatSet2") as DataTemplate);
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet1"] as DataTemplate);
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet4"] as DataTemplate);
                        this.ui_chbRepeatAgain.Visibility = Visibility.Collapsed;
                        this.ui_ctcToDoRepeat.Visibility = Visibility.Collapsed;
                        return;
                    case "Pantheon":
                        // Pantheon is the only layout that hides ui_tbkContent, changes the date
                        // presenter template and shows the memo and annual-repeat controls. No
                        // case reverses these, so they persist into any later layout.
                        this.ui_tbkPlace.Visibility = Visibility.Collapsed;
                        this.ui_tbkContent.Visibility = Visibility.Collapsed;
                        this.ui_ctcDatePresenter.ContentTemplate = (this.FindResource("ui_dtpDateSet2") as DataTemplate);
                        this.ui_ctcAlertPresenter.ContentTemplate = (this.FindResource("ui_dtpAlertSet4") as DataTemplate);
                        this.ui_ctcRepeatPresenter.Visibility = Visibility.Collapsed;
                        this.ui_tbkMemo.Visibility = Visibility.Visible;
                        this.ui_chbAnuallyRepeat.Visibility = Visibility.Visible;
                        this.ui_ctcToDoDate.ContentTemplate = (this.Resources["ui_dtpToDoDateSet1"] as DataTemplate);
                        this.ui_ctcToDoAlert.ContentTemplate = (this.Resources["ui_dtpAlertSet4"] as DataTemplate);
                        this.ui_chbRepeatAgain.Visibility = Visibility.Collapsed;
                        this.ui_ctcToDoRepeat.Visibility = Visibility.Collapsed;
                        return;
                    // An unrecognised label leaves the two reset tabs collapsed and everything
                    // else as the previous layout left it.
                    default:
                        return;
                }
            }
		}
	}
}
