namespace AStoreUI
{
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;
    using CalleVex.Common.Util;
    using global::AStoreUI.Dialog;

    /// <summary>
    /// Frame Manager controls PopUp and local navigation.
    /// </summary>
    public class FrameManager
    {
        /// <summary>
        /// AStoreUI를 메인유아이로 셋팅한 곳의 참조. 서브팝업이 덮어씌워져서 PopUp됨.
        /// </summary>
        static object owner; 
        /// <summary>
        /// All of these fields are static, so there is one main frame, test frame, owner and
        /// current popup for the whole process; a later Set call replaces the earlier one.
        /// </summary>
        static Frame main;
        static Frame test;
        static SubFrame currSubPopUp;
        
        /// <summary>
        /// Check that you are signing in via signIn button
        /// </summary>
        public static bool IsSignedIn { get; set; }

        #region METHOD - SETTINGS
        /// <summary>
        /// SetMainFrame used to the Frame Manager knows where the main Frame,
        /// and presenter control by user command.
        /// </summary>
        /// <param name="mainFrame">
        /// Main Frame where you will control. E.g: ui_fmMain
        /// </param>
        public static void SetMainFrame(Frame mainFrame)
        {
            main = mainFrame;
        }

        /// <summary>
        /// This method is for widget other, 
        /// because, it's for making single Frame system.
        /// Do not use in normal, but you can use this method
        /// when you have to use Main and Test.
        /// </summary>
        /// <returns>Return a Main Frame.</returns>
        public static Frame GetMainFrame()
        {
            return main;
        }


        /// <summary>
        /// SetTestFrame is for making new Frame as commonly and manually.
        /// </summary>
        /// <param name="testFrame">
        /// TestFramee where you will control. E.g: ui_fmTest
        /// </param>
        public static void SetTestFrame(Frame testFrame)
        {
            test = testFrame;
        }

        /// <summary>
        /// This method is for widget other, 
        /// because, it's for making single Frame system.
        /// Do not use in normal, but you can use this method
        /// when you have to use Main and Test.
        /// </summary>
        /// <returns>Return a Test Frame.</returns>
        public static Frame GetTestFrame()
        {
            return test;
        }


        /// <summary>
        /// SetOwner used to the PopUp window knows where the owner is,
        /// and when the Parent(Owner) widget is deactivated, then PopUp is deactivated too.
        /// </summary>
        /// <param name="element">
        /// AStoreUI which is main User Interface UserControl.
        /// </param>
        public static void SetOwner(object element)
        {
            owner = element;
        }

        /// <summary>
        /// This method is for widget other, 
        /// because, it's for making single PopUp system.
        /// Do not use in normal, but you can use this method
        /// when you have to use Owner.
        /// </summary>
        /// <returns>Return a owner of PopUp type is object</returns>
        public static object GetCurrentOwner()
        {
            return owner;
        }

        #endregion

        /// <summary>
        /// FindSubFrame used to get the SubFrame widget that is contained, if you didn't find your window and make,
        /// then you need to assign the SubFrame with xaml code.
        /// E.g. You want to SubFrame(<CalleVex.UI.Controls:SubFrame Name="ui_sfEula" />)
        /// Then you can use this method in code behind, as like
        /// SubFrame subFrame = FrameManager.FindSubFrame(this);
        /// </summary>
        /// <param name="obj">Current widget DependencyObject</param>
        /// <returns>Return a found object, and null if it do not found the match instance.</returns>
        public static SubFrame FindSubFrame(DependencyObject obj)
        {
            // Searches ancestors for a SubFrame and returns null when there is none.
            return VisualTreeSearch.FindByParentType(obj, typeof(SubFrame)) as SubFrame;
        }

        /// <summary>
        /// OpenSubFrame used to HOP a window on PopUp.
        /// When your window(UserControl) information is like the below,
        /// title = "Free Trial Download".
        /// To call this method: 
        /// FrameManager.OpenSubFrame(new FreeTrial(), "Free Trial Download", true);
        /// </summary>
        /// <param name="element">UserControl Widget that you want to hop UserControl Type</param>
        /// <param name="title">Title of that window. string Type</param>
        /// <param name="isModal">Modal attribute, bool type(true or false)</param>
        public static void OpenSubFrame(UIElement element, string title, bool isModal)
        {
            // Replaces the remembered popup without closing the previous one.
            currSubPopUp = new MessageBoxFrame(element, title);//현재 서브팝업이 됨
            // Uses whatever owner was last passed to SetOwner; call SetOwner before opening any
            // popup.
            WidgetEventAgent.PopupSubFrame(owner, currSubPopUp, isModal);
        }

        /// <summary>
        /// Of the names listed, only "FreeTrial" opens a window; every other name, including
        /// unknown ones, does nothing.
        /// </summary>
        public static void OpenSubFrame(string frameName)
        {
            switch (frameName)
            {
                case "QuavilorSignIn":
                    break;
                case "SellerMemberSignUp":
                    break;
                case "PurchaseNPayment":
                    break;
                case "FreeTrial":
                    OpenSubFrame(new FreeTrial(), "Free Trial Download", true);
                    break;
                case "SelectYourPhone":
                    break;
                case "ViewEligibleItems":
                    break;
                default:
                    break;
            }
        }

        #region METHOD - NAVIGATION

        /// <summary>
        /// NavigateLocal navigates the test frame and the main frame to the given address.
        /// </summary>
        /// <param name="uri">Address that you want to hop</param>
        public static void NavigateLocal(string uri)
        {
            // The test frame needs an absolute address, so it is navigated only when uri is
            // absolute; the main frame changes either way.
            Uri newUri = new Uri(uri, UriKind.RelativeOrAbsolute);
            // DateTime.Now is passed as navigation state, so each call carries its own timestamp.
            if (newUri.IsAbsoluteUri)
            {
                test.Navigate(newUri, DateTime.Now);
            }
            // The main frame accepts relative or absolute addresses and navigates through its
            // Source; both frames must be set first, or this throws NullReferenceException.
            main.Source = newUri;
        }

        #endregion
    }

}
