/*
 * Gathers the app's shared UI commands as public static AStoreCommand fields, each built from a
 * name and the control type it serves, and lets one set of handlers drive all of them. Subscribing
 * to or unsubscribing from Commands updates the private CommandsHandler event and then calls
 * UpdateAll. UpdateAll walks the fields by reflection and assigns the combined handler delegate to
 * each command's Action, so every command ends up holding the same delegate. FireCommand is a
 * separate shared delegate that UpdateAll does not touch.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Commands
{
    /// <summary>
    /// This class is the place you can define shared commands.
    /// Client code can access a command through its static field, i.e:
    /// AStoreCommand cmd = AStoreUICommands.BuyButton_Click;
    /// </summary>
    public class AStoreUICommands
    {
        #region Event Definations

            /// <summary>
            /// Defines an event about function.
            /// When a handler is added or removed, every shared command gets the current handlers as its action.
            /// </summary>
            public static event Action<object, AStoreRoutedEventArgs> Commands
            {
                // Delegates are immutable, so each command keeps the delegate it was last given;
                // the add accessor must push the newly combined list out again, or the commands
                // would keep the handlers from before this subscription.
                add
                {
                    // Combining first and updating second matters: UpdateAll reads
                    // CommandsHandler, so swapping these two lines would hand the commands the
                    // list without the new handler.
                    CommandsHandler += value;
                    UpdateAll();
                }
                // Removing mirrors adding. Example: subscribe A, then B, and every command's
                // Action is A+B; remove A and it becomes B; remove B and CommandsHandler is null,
                // so every Action is set to null.
                remove
                {
                    // Removing a handler that was never added leaves CommandsHandler unchanged,
                    // but UpdateAll still runs and reassigns the same delegate.
                    CommandsHandler -= value;
                    UpdateAll();
                }
            }

            /// <summary>
            /// Holds the handlers registered through Commands.
            /// </summary>
            private static event Action<object, AStoreRoutedEventArgs> CommandsHandler;

            /// <summary>
            /// Set a function through the refletion method.
            /// When the function is executed the event(Command) is executed.
            /// </summary>
            private static void UpdateAll()
            {
                // GetFields() without binding flags returns public fields only. The filter keeps
                // fields whose declared type is exactly AStoreCommand, so FireCommand and any
                // field declared as a subclass of AStoreCommand are left out. GetValue(null) reads
                // each static field's current value. The query is deferred and runs when the
                // foreach starts.
                var memebers = from member in typeof(AStoreUICommands).GetFields()
                               where member.FieldType.Equals(typeof(AStoreCommand))
                               select member.GetValue(null);

                foreach (var member in memebers)
                {
                    // The type test also skips a field whose value is null, so such a field is
                    // passed over instead of causing an exception on the cast.
                    if (member is AStoreCommand)
                    {
                        ((AStoreCommand)member).Action = CommandsHandler;
                    }
                }
            }

            /// <summary>
            /// action Methods for Button, Radio button, Menu items, Context menus.
            /// And RoutedEvent.
            /// </summary>
            public static AStoreCommand AddOrChange_Click = new AStoreCommand("AddOrChange_Click", typeof(Button));
            /// <summary>
            /// Each command takes a name and the control type it is meant for. Most use Button;
            /// GotoWebPage takes FrameworkElement, the paging and category commands take
            /// RadioButton, the select-all commands take CheckBox, and the wish-list item commands
            /// take MenuItem. The fields are assignable, so one replaced after handlers are
            /// registered has no Action until the next subscribe or unsubscribe.
            /// </summary>
            public static AStoreCommand AddPhoneBoxDelButton_Click = new AStoreCommand("OnAddPhoneBoxDelButton_Click", typeof(Button));
            public static AStoreCommand BuyButton_Click = new AStoreCommand("OnClickBuyNext", typeof(Button));
            public static AStoreCommand Cart_Click = new AStoreCommand("OnClickCartNext", typeof(Button));
            public static AStoreCommand ChangePhone_Click = new AStoreCommand("OnChangePhone_Click", typeof(Button));
            public static AStoreCommand CheckCompatibillity_Click = new AStoreCommand("OnCheckCompatibillity_Click", typeof(Button));
            public static AStoreCommand Disable_Click = new AStoreCommand("OnDisable_Click", typeof(Button));
            public static AStoreCommand DownloadCoupon_Click = new AStoreCommand("OnDownloadCoupon_Click", typeof(Button));
            public static AStoreCommand EasyBuySetting_Click = new AStoreCommand("OnEasyBuySetting", typeof(Button));
            public static AStoreCommand EasyBuySettingDelete_Click = new AStoreCommand("OnEasyBuySettingDelete", typeof(Button));
            public static AStoreCommand FreeTrial_Click = new AStoreCommand("OnClickFreeTrialNext", typeof(Button));
            public static AStoreCommand GetButton_Click = new AStoreCommand("OnClickGetNext", typeof(Button));
            public static AStoreCommand GotoWebPage = new AStoreCommand("OnGotoWebPage_Click", typeof(FrameworkElement));
            public static AStoreCommand MyCouponListRegistration_Click = new AStoreCommand("OnMyCouponListRegistration_Click", typeof(Button));
            public static AStoreCommand PagingButton_Click = new AStoreCommand("OnPagingButton_Click", typeof(RadioButton));
            public static AStoreCommand PersonalProfile_Click = new AStoreCommand("PersonalProfile_Click", typeof(Button));
            public static AStoreCommand ProfileEasyBuySettingCanCel_Click = new AStoreCommand("OnModifyCancel_Click", typeof(Button));
            /// <summary>
            /// Names are not unique in this list: six fields pass OnMultiCommand and two pass
            /// OnModifyCancel_Click, so the name alone does not single out one field.
            /// </summary>
            public static AStoreCommand ProfileEasyBuySettingModify_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand ProfileModify_Click = new AStoreCommand("OnProfileModify", typeof(Button));
            public static AStoreCommand ProfilemodifyCancel_Click = new AStoreCommand("OnModifyCancel_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChange_Click = new AStoreCommand("Change_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChangeCancel_Click = new AStoreCommand("ChangeCancel_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChangeClose_Click = new AStoreCommand("ChangeClose_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChangeCountryCancel_Click = new AStoreCommand("ChangeCountryCancel_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChangeCountryOk_Click = new AStoreCommand("ChangeCountryOk_Click", typeof(Button));
            public static AStoreCommand ProfilemodifyChangeOk_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand ProfilemodifyModify_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand PurchaseHistoryDownload_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand PurchaseHistoryIssue_Click = new AStoreCommand("OnPurchaseHistoryIssue_Click", typeof(Button));
            public static AStoreCommand PurchaseHistoryListDownload_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand PurchaseHistoryWrite_Click = new AStoreCommand("PurchaseHistoryWrite_Click", typeof(Button));
            public static AStoreCommand QnAListDelete_Click = new AStoreCommand("OnQnAListDelete_Click", typeof(Button));
            public static AStoreCommand QnaSelectAll_Click = new AStoreCommand("OnQnaSelectAll_Click", typeof(CheckBox));
            public static AStoreCommand ReportAnIssue_Click = new AStoreCommand("OnReportAnIssue", typeof(Button));
            public static AStoreCommand ReportAnIssueCancel_Click = new AStoreCommand("OnIssueCancel_Click", typeof(Button));
            public static AStoreCommand ReportAnIssueReport_Click = new AStoreCommand("OnMultiCommand", typeof(Button));
            public static AStoreCommand SearchResult_Click = new AStoreCommand("OnSearchResult", typeof(Button));
            public static AStoreCommand SearchResultCategory_Click = new AStoreCommand("SearchResultCategory_Click", typeof(RadioButton));
            public static AStoreCommand Store_GoToPage = new AStoreCommand("OnStoreGoToPageExecuted", typeof(Button));
            public static AStoreCommand ViewEligibleItems_Click = new AStoreCommand("OnViewEligibleItems_Click", typeof(Button));
            public static AStoreCommand WishListItem_Click = new AStoreCommand("WishListItem_Click", typeof(MenuItem));
            public static AStoreCommand WishListItemDelete_Click = new AStoreCommand("WishListItemDelete_Click", typeof(MenuItem));
            public static AStoreCommand CreditCardSetting_Click = new AStoreCommand("OnCreditCardSetting", typeof(Button));
            public static AStoreCommand WishListSelectAll_Click = new AStoreCommand("OnWishListSelectAll_Click", typeof(CheckBox));
            public static AStoreCommand WishListSelectedItemDelete_Click = new AStoreCommand("OnWishListSelectedItemDelete_Click", typeof(Button));
        #endregion

            /// <summary>
            /// Shared delegate that takes a command name and its parameter.
            /// </summary>
            public static Action<string, object> FireCommand;
    }
}
