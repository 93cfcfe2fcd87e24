using System;
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Widget.PodCast.Common;
namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>PopupWindow helper. Can show Popup.</summary>
    class PopupHelper
    {
        #region Pop message window

        /// <summary>It opens with the message 'Modal' screen</summary>
        /// <param name="content">Display content</param>
        internal static System.Windows.MessageBoxResult ModalPopup(UserControl content, String title)
        {
            return ModalPopup(PodCastWidget.GetMainFrame(), content, title);
        }

        /// <summary>MessageBox Popup</summary>
        /// <param name="message">message</param>
        /// <param name="title">title</param>
        /// <param name="option">OK/Cancel button setting</param>
        /// <returns>Push which button</returns>
        internal static System.Windows.MessageBoxResult MessageBoxPopup(string message, string title, MessageBoxOption option)
        {
            return WidgetEventAgent.MessageBoxPopup(PodCastWidget.GetMainFrame(), message, title, option);
        }

        internal static System.Windows.MessageBoxResult MessageBoxPopup(string message, string title, MessageBoxOption option, string checkboxMessage, out bool? check)
        {
            // Builds a question-style message box with an extra checkbox; its state comes back
            // through check, and other optional arguments are passed as null or zero.
            return WidgetEventAgent.MessageBoxPopupEx(
                PodCastWidget.GetMainFrame(),
                TypedMessagePanel.MessageType.Question,
                title,
                message,
                null,
                option,
                null,
                out check,
                true,
                checkboxMessage,
                0);
        }

        #endregion

        #region Modal

        /// <summary>It opens with the message 'Modal' screen</summary>
        /// <param name="owner"> Owner/Owned parent </param>
        /// <param name="content">Display content</param>
        internal static System.Windows.MessageBoxResult ModalPopup(DependencyObject owner, UserControl content, String title)
        {
            // The frame is shown modally with true, so the result is read only after the popup
            // closes.
            var subFrame = new MessageBoxFrame(content, title);
            WidgetEventAgent.PopupSubFrame(owner, subFrame, true);

            return subFrame.ReturnMessageBoxResult;
        }

        /// <summary>Closes the popup that contains the target</summary>
        /// <param name="target">Element inside the popup</param>
        internal static void Close(DependencyObject target)
        {
            // Searches upward from the target for its enclosing SubFrame.
            SubFrame subFrame = VisualTreeSearch.FindByParentType(target, typeof(SubFrame)) as SubFrame;

            if (subFrame == null)
            {
                // Fails loudly when the target is not inside a popup, instead of silently doing
                // nothing.
                throw new NullReferenceException("PopupHelper:ClosePopupWindow Subframe is null.");
            }

            subFrame.Close();
        }

        #endregion

        #region Error Item

        /// <summary>error window</summary>
        /// <param name="message">Message to be displayed on the window</param>
        internal static System.Windows.MessageBoxResult Error(string message)
        {
            return Error(PodCastWidget.GetMainFrame(), message);
        }

        /// <summary>error window</summary>
        /// <param name="owner">Owner/Owned parent</param>
        /// <param name="message">Message to be displayed on the window</param>
        internal static System.Windows.MessageBoxResult Error(DependencyObject owner, string message)
        {
            // Error boxes always use the shared notice title and a single OK button.
            return WidgetEventAgent.MessageBoxPopup(owner, TypedMessagePanel.MessageType.Error, message, CalleVex.Common.Resources.Res.CMN_Notice, MessageBoxOption.Ok);
        }


        #endregion
    }
}
