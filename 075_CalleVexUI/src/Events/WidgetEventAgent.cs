/*
 * Routes widget requests to the main stage and builds the application's popups. CallEvent hands
 * any WidgetEventArgs to the handlers subscribed to WidgetEventCalled. PopupSubFrame wraps a
 * SubFrame in a PopupSubFrame request aimed at MainStage and links it to the SubFrame that owns
 * the caller, when one is found. The MessageBoxPopup and StepMessageBoxPopup overloads fill in
 * defaults and lead into a few full versions; these build a TypedMessagePanel inside a
 * MessageBoxFrame, place it, flash a minimised main window, show it modally, and then read the
 * check box state and the result. The Step versions also update the shared BoxCount so that boxes
 * open at the same time are offset from each other, and the remaining methods show fixed info
 * panels through the same path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Printing;

namespace CalleVex.UI.Events
{
    public static class WidgetEventAgent
    {
        #region MessageBox
        /// <summary>
        /// Backing delegate for WidgetEventCalled; it is null while nobody is subscribed.
        /// </summary>
        private static WidgetEventHandler mWidgetEventTrigger = null;

        /// <summary>
        /// Win32 FlashWindow with bInvert true flashes the window's caption and taskbar button
        /// once; it is used to draw attention to a popup raised while the main window is minimised.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FlashWindow")]
        private static extern bool FlashWindow(IntPtr hwnd, bool bInvert);

        public static event WidgetEventHandler WidgetEventCalled
        {
            // On a static accessor, Synchronized locks on the WidgetEventAgent type, so concurrent
            // add and remove calls cannot lose a subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mWidgetEventTrigger += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mWidgetEventTrigger -= value;
            }
        }

        //0은 대기 상태를 나타냄. 팝업메시지 margin 및 FrontArea 레이아웃을 위해 사용함
        public static int BoxCount { get; set; }

        /// <summary>
        /// Calls each subscribed handler in turn on the caller's thread; when there are no
        /// subscribers the request is dropped and nothing happens.
        /// </summary>
        public static void CallEvent(object sender, WidgetEventArgs args)
        {
            if (mWidgetEventTrigger != null)
            {
                mWidgetEventTrigger(sender, args);
            }
        }

        /// <summary>
        /// Defaults to a modal popup.
        /// </summary>
        public static void PopupSubFrame(object owner, SubFrame subFrame)
        {
            PopupSubFrame(owner, subFrame, true);
        }

        public static void PopupSubFrame(object owner, SubFrame subFrame, bool IsModal)
        {
            PopupSubFrameWidgetEventArgs subFrameWidgetEventArgs = new PopupSubFrameWidgetEventArgs();
            UIElement ownerElement = owner as UIElement;
            SubFrame parentFrame = null;

            // The owner's frame is the owner itself when the owner is a SubFrame, and otherwise
            // its nearest SubFrame ancestor; an owner that is not a UIElement, null included, gets
            // no parent frame.
            if (ownerElement != null)
            {
                parentFrame = ownerElement as SubFrame;

                if (parentFrame == null)
                {
                    parentFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(ownerElement, typeof(SubFrame)) as SubFrame;
                }
            }
            // A parent that has not finished initialising is not linked, and the popup then goes
            // out with no OwnerFrame.
            if (parentFrame != null && parentFrame.FrameInitialized)
                subFrame.OwnerFrame = parentFrame;

            // The request is delivered only through CallEvent, so the frame is shown only if a
            // WidgetEventCalled subscriber handles PopupSubFrame requests.
            subFrameWidgetEventArgs.Destination = WidgetEventDestination.MainStage;
            subFrameWidgetEventArgs.EventName = WidgetEventName.PopupSubFrame;
            subFrameWidgetEventArgs.IsModal = IsModal;
            subFrameWidgetEventArgs.SubFrame = subFrame;

            CallEvent(owner, subFrameWidgetEventArgs);
        }

        /// <summary>
        /// Uses the default title Res.CMN_Message and an OK button; every MessageBoxPopup overload
        /// ends in MessageBoxPopupEx or in the hyperText version further down.
        /// </summary>
        public static MessageBoxResult MessageBoxPopup(object owner, string message)
        {
            return MessageBoxPopup(owner, message, Res.CMN_Message,
                MessageBoxOption.OK);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, string message, string title)
        {
            return MessageBoxPopup(owner, message, title,
                MessageBoxOption.OK);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, string message, MessageBoxOption option)
        {
            return MessageBoxPopup(owner, message, Res.CMN_Message,
                option);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, string message, string title, MessageBoxOption option)
        {
            return MessageBoxPopup(owner, TypedMessagePanel.MessageType.NORMAL, message, title, option);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, string message, string hyperText, string title)
        {
            return MessageBoxPopup(owner, message, hyperText, title, MessageBoxOption.OK);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, string message, string hyperText, string title, MessageBoxOption option)
        {
            return MessageBoxPopup(owner, TypedMessagePanel.MessageType.NORMAL, message, hyperText, title, option);
        }

        /// <summary>
        /// 메시지 박스 타입(타이틀바, 메시지타입, 메시지 내용)
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message)
        {
            return MessageBoxPopup(owner, type, message, Res.CMN_Message);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message, string title)
        {
            return MessageBoxPopup(owner, type, message, title, MessageBoxOption.OK);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message, string title, MessageBoxOption option)
        {
            bool? isChecked = false;
            // The full overload takes the title before the message, so the two are swapped into
            // that order here, with no sub message, default OK text and no check box text.
            return MessageBoxPopup(owner, type, title, message, null, option, null, out isChecked, false, null);
        }

        /// <summary>
        /// 메시지 박스 타입(타이틀바, 메시지타입, 메시지 내용, 하이퍼텍스트(Help))
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <param name="hyperText"></param>
        /// <param name="title"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message, string hyperText, string title, MessageBoxOption option)
        {
            bool? isChecked = false;
            // Leads into the hyperText version, which takes the title before the message.
            return MessageBoxPopup(owner, type, title, message, null, hyperText, option, null, out isChecked, false, null);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string message, MessageBoxOption option, string okButtonMessage)
        {
            bool? isChecked = false;
            return MessageBoxPopup(owner, type, title, message, null, option, okButtonMessage, out isChecked, false, null);
        }

        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage)
        {
            // Passes a timeOut of 0 on to the frame.
            return MessageBoxPopupEx(owner, type, title, mainMessage, subMessage, option, okButtonMessage, out refCheckBox, defaultCheckValue, checkBoxMessage, 0);
        }

        public static MessageBoxResult MessageBoxPopupEx(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage, int timeOut)
        {
            return MessageBoxPopupEx(owner, type, title, mainMessage, subMessage, option, okButtonMessage, out refCheckBox, defaultCheckValue, checkBoxMessage, timeOut, false);
        }

        public static MessageBoxResult MessageBoxPopupEx(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage, int timeOut, bool isTopMost)
        {
            //[260DPC] 메세지 팝업 호출시 크래시 되는 문제 임시 수정.
            if (Application.Current == null || Application.Current.MainWindow == null)
            {
                // With no application or no main window there is nothing to host or centre the
                // box, so it returns None and a null check state without showing anything.
                refCheckBox = null;
                return MessageBoxResult.None;
            }

            // The panel assigns refCheckBox here; after the popup it is overwritten with the
            // panel's final IsCheckBoxChecked.
            TypedMessagePanel messagePanel = new TypedMessagePanel(type, mainMessage, subMessage, option, okButtonMessage,
                out refCheckBox, defaultCheckValue, checkBoxMessage);
            MessageBoxFrame subFrame = new MessageBoxFrame(messagePanel, title);
            // Key presses on the frame are passed on to the panel.
            subFrame.SubFrameKeyDown += messagePanel.OnKeyDownEvent;
            subFrame.timeOut = timeOut;
            subFrame.TopMost = isTopMost;

            // Example: for a 1200 x 800 main window the startup rect runs from (400, 300) to (800,
            // 500), a 400 x 200 box centred in the window. When an owner is given, no rect is set
            // here.
            if (owner == null)
            {
                subFrame.WidgetStartupRect = new Rect(new Point(Application.Current.MainWindow.ActualWidth / 2 - 200, Application.Current.MainWindow.ActualHeight / 2 - 100),
                    new Point(Application.Current.MainWindow.ActualWidth / 2 + 200, Application.Current.MainWindow.ActualHeight / 2 + 100));
            }

            SubFrame parentFrame = null;
            UIElement ownerElement = owner as UIElement;
            if (ownerElement != null)
            {
                parentFrame = ownerElement as SubFrame;

                if (parentFrame == null)
                    parentFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(ownerElement, typeof(SubFrame)) as SubFrame;
            }

            // A box with no owning SubFrame is always made top-most, even when isTopMost is false.
            if (parentFrame == null)
                subFrame.TopMost = true;

            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                FlashWindow((new WindowInteropHelper(Application.Current.MainWindow)).Handle, true);
            }

            // The popup is modal, and the check state and result are read right after this call;
            // they hold the user's choice only if the PopupSubFrame handler returns after the
            // frame has closed.
            PopupSubFrame(owner, subFrame, true);

            refCheckBox = messagePanel.IsCheckBoxChecked;
            return subFrame.ReturnMessageBoxResult;
        }

        /// <summary>
        /// HyperText version of MessageBoxPopupEx: it has the same guard, centring and flashing,
        /// but it sets no key forwarding, time-out or TopMost and does not look for an owning
        /// SubFrame.
        /// </summary>
        public static MessageBoxResult MessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, string hyperText, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage)
        {
            //[260DPC] 메세지 팝업 호출시 크래시 되는 문제 임시 수정.
            if (Application.Current == null || Application.Current.MainWindow == null)
            {
                refCheckBox = null;
                return MessageBoxResult.None;
            }

            TypedMessagePanel messagePanel = new TypedMessagePanel(type, mainMessage, subMessage, hyperText, option, okButtonMessage,
                out refCheckBox, defaultCheckValue, checkBoxMessage);

            MessageBoxFrame subFrame = new MessageBoxFrame(messagePanel, title);

            if (owner == null)
            {
                subFrame.WidgetStartupRect = new Rect(new Point(Application.Current.MainWindow.ActualWidth / 2 - 200, Application.Current.MainWindow.ActualHeight / 2 - 100),
                    new Point(Application.Current.MainWindow.ActualWidth / 2 + 200, Application.Current.MainWindow.ActualHeight / 2 + 100));
            }

            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                FlashWindow((new WindowInteropHelper(Application.Current.MainWindow)).Handle, true);
            }

            PopupSubFrame(owner, subFrame, true);

            refCheckBox = messagePanel.IsCheckBoxChecked;
            return subFrame.ReturnMessageBoxResult;
        }

        /// <summary>
        /// The Step overloads follow the MessageBoxPopup chain and end in StepMessageBoxPopupEx or
        /// in the hyperText Step version.
        /// </summary>
        public static MessageBoxResult StepMessageBoxPopup(object owner, string message)
        {
            return StepMessageBoxPopup(owner, message, Res.CMN_Message,
                MessageBoxOption.OK);
        }

        public static MessageBoxResult StepMessageBoxPopup(object owner, string message, string title)
        {
            return StepMessageBoxPopup(owner, message, title,
                MessageBoxOption.OK);
        }

        public static MessageBoxResult StepMessageBoxPopup(object owner, string message, MessageBoxOption option)
        {
            return StepMessageBoxPopup(owner, message, Res.CMN_Message,
                option);
        }

        public static MessageBoxResult StepMessageBoxPopup(object owner, string message, string title, MessageBoxOption option)
        {
            return StepMessageBoxPopup(owner, TypedMessagePanel.MessageType.NORMAL, message, title, option);
        }

        public static MessageBoxResult StepMessageBoxPopup(object owner, string message, string hyperText, string title, MessageBoxOption option)
        {
            return StepMessageBoxPopup(owner, TypedMessagePanel.MessageType.NORMAL, message, hyperText, title, option);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message, string title, MessageBoxOption option)
        {
            bool? isChecked = false;
            return StepMessageBoxPopup(owner, type, title, message, null, option, null, out isChecked, false, null);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행.
        /// 하이퍼텍스트 지원
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <param name="hyperText"></param>
        /// <param name="title"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string message, string hyperText, string title, MessageBoxOption option)
        {
            bool? isChecked = false;
            return StepMessageBoxPopup(owner, type, title, message, null, hyperText, option, null, out isChecked, false, null);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="option"></param>
        /// <param name="okButtonMessage"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string message, MessageBoxOption option, string okButtonMessage)
        {
            bool? isChecked = false;
            return StepMessageBoxPopup(owner, type, title, message, null, option, okButtonMessage, out isChecked, false, null);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="title"></param>
        /// <param name="mainMessage"></param>
        /// <param name="subMessage"></param>
        /// <param name="option"></param>
        /// <param name="okButtonMessage"></param>
        /// <param name="refCheckBox"></param>
        /// <param name="defaultCheckValue"></param>
        /// <param name="checkBoxMessage"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage)
        {
            return StepMessageBoxPopupEx(owner, type, title, mainMessage, subMessage, option, okButtonMessage, out refCheckBox, defaultCheckValue, checkBoxMessage, 0);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="title"></param>
        /// <param name="mainMessage"></param>
        /// <param name="subMessage"></param>
        /// <param name="option"></param>
        /// <param name="okButtonMessage"></param>
        /// <param name="refCheckBox"></param>
        /// <param name="defaultCheckValue"></param>
        /// <param name="checkBoxMessage"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopupEx(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage, int timeOut)
        {
            return StepMessageBoxPopupEx(owner, type, title, mainMessage, subMessage, option, okButtonMessage, out refCheckBox, defaultCheckValue, checkBoxMessage, timeOut, false);
        }

        /// <summary>
        /// 여러개의 메세지박스가 동시에 팝업되는경우 틀어짐 방지용. BoxCount 설정 로직을 추가로 수행.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="type"></param>
        /// <param name="title"></param>
        /// <param name="mainMessage"></param>
        /// <param name="subMessage"></param>
        /// <param name="option"></param>
        /// <param name="okButtonMessage"></param>
        /// <param name="refCheckBox"></param>
        /// <param name="defaultCheckValue"></param>
        /// <param name="checkBoxMessage"></param>
        /// <returns></returns>
        public static MessageBoxResult StepMessageBoxPopupEx(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage, int timeOut, bool isTopMost)
        {
            //[260DPC] 메세지 팝업 호출시 크래시 되는 문제 임시 수정.
            if (Application.Current == null || Application.Current.MainWindow == null)
            {
                refCheckBox = null;
                return MessageBoxResult.None;
            }

            // Builds the panel and frame the same way as MessageBoxPopupEx.
            TypedMessagePanel messagePanel = new TypedMessagePanel(type, mainMessage, subMessage, option, okButtonMessage,
                out refCheckBox, defaultCheckValue, checkBoxMessage);
            MessageBoxFrame subFrame = new MessageBoxFrame(messagePanel, title);
            subFrame.SubFrameKeyDown += messagePanel.OnKeyDownEvent;
            subFrame.timeOut = timeOut;
            subFrame.TopMost = isTopMost;


            // BoxCount is the number of Step boxes currently open, and each one moves the next box
            // 40 px right and down. Example: on a 1200 x 800 window with BoxCount 2 the rect runs
            // from (480, 380) to (880, 580). From the fifth box open at once, no startup rect is
            // set.
            if (BoxCount < 4)
            {
                subFrame.WidgetStartupRect = new Rect(new Point(Application.Current.MainWindow.ActualWidth / 2 - 200 + (BoxCount * 40), Application.Current.MainWindow.ActualHeight / 2 - 100 + (BoxCount * 40)),
                    new Point(Application.Current.MainWindow.ActualWidth / 2 + 200 + (BoxCount * 40), Application.Current.MainWindow.ActualHeight / 2 + 100 + (BoxCount * 40)));
            }

            SubFrame parentFrame = null;
            UIElement ownerElement = owner as UIElement;
            if (ownerElement != null)
            {
                parentFrame = ownerElement as SubFrame;

                if (parentFrame == null)
                    parentFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(ownerElement, typeof(SubFrame)) as SubFrame;
            }

            // Step boxes are never top-most, so this overwrites the isTopMost value set above.
            subFrame.TopMost = false;

            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                FlashWindow((new WindowInteropHelper(Application.Current.MainWindow)).Handle, true);
            }
            
            // The count is raised only while the popup runs, so boxes raised meanwhile get the
            // next offset; if PopupSubFrame throws, the decrement below is skipped.
            BoxCount++;
            PopupSubFrame(owner, subFrame, true);

            refCheckBox = messagePanel.IsCheckBoxChecked;

            // Restores the count so the next box opens at the offset this one used.
            BoxCount--;
            return subFrame.ReturnMessageBoxResult;
        }

        /// <summary>
        /// HyperText Step version: it keeps the same offset and BoxCount handling as
        /// StepMessageBoxPopupEx but sets no key forwarding or time-out.
        /// </summary>
        public static MessageBoxResult StepMessageBoxPopup(object owner, TypedMessagePanel.MessageType type, string title, string mainMessage, string subMessage, string hyperText, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage)
        {
            //[260DPC] 메세지 팝업 호출시 크래시 되는 문제 임시 수정.
            if (Application.Current == null || Application.Current.MainWindow == null)
            {
                refCheckBox = null;
                return MessageBoxResult.None;
            }

            TypedMessagePanel messagePanel = new TypedMessagePanel(type, mainMessage, subMessage, hyperText, option, okButtonMessage,
                out refCheckBox, defaultCheckValue, checkBoxMessage);

            MessageBoxFrame subFrame = new MessageBoxFrame(messagePanel, title);

            if (BoxCount < 4)
            {
                subFrame.WidgetStartupRect = new Rect(new Point(Application.Current.MainWindow.ActualWidth / 2 - 200 + (BoxCount * 40), Application.Current.MainWindow.ActualHeight / 2 - 100 + (BoxCount * 40)),
                    new Point(Application.Current.MainWindow.ActualWidth / 2 + 200 + (BoxCount * 40), Application.Current.MainWindow.ActualHeight / 2 + 100 + (BoxCount * 40)));
            }

            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                FlashWindow((new WindowInteropHelper(Application.Current.MainWindow)).Handle, true);
            }

            subFrame.TopMost = false;

            BoxCount++;
            
            PopupSubFrame(owner, subFrame, true);

            refCheckBox = messagePanel.IsCheckBoxChecked;

            BoxCount--;
            
            return subFrame.ReturnMessageBoxResult;
        }

        /// <summary>
        /// True only when BoxCount is 0 or below, meaning no Step box is open; MessageBoxPopup
        /// boxes never change BoxCount.
        /// </summary>
        public static bool AblePopupMessageBox()
        {
            if (BoxCount > 0)
                return false;

            return true;
        }
        #endregion End MessageBox

        #region MyComputerInformation
        /// <summary>
        /// Shows the computer properties panel as a non-modal popup.
        /// </summary>
        public static void MyComputerInformationPopup(object owner, object targetInfo)
        {
            MyComputerInfoPanel infoPanel = new MyComputerInfoPanel(targetInfo);
            MessageBoxFrame subFrame = new MessageBoxFrame(infoPanel, Res.CMN_Properties);
            PopupSubFrame(owner, subFrame, false);
        }
        #endregion End MyComputerInformation

        #region DeviceInformation

        /// <summary>
        /// Shows the device properties panel, modally, unlike the computer properties popup.
        /// </summary>
        public static void DeviceInformationPopup(object owner, CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection deviceConnection, object targetInfo)
        {
            DeviceInfoPanel infoPanel = new DeviceInfoPanel(deviceConnection, targetInfo);
            MessageBoxFrame subFrame = new MessageBoxFrame(infoPanel, Res.CMN_Properties);
            PopupSubFrame(owner, subFrame, true);
        }

        #endregion End DeviceInformation

        #region VersionInformation

        /// <summary>
        /// Shows a modal version popup built from the given image and version strings.
        /// </summary>
        public static void VersionInfoPopup( object owner, string imageUrl, string appVersion, string widgetName, string widgetVersion )
        {
            VersionInfoPanel infoPanel = new VersionInfoPanel(imageUrl, appVersion, widgetName, widgetVersion );
            MessageBoxFrame subFrame = new MessageBoxFrame(infoPanel, Res.CMN_VersionInfo );
            PopupSubFrame(owner, subFrame, true);
        }

        #endregion End VersionInformation        

        #region DeviceMessage

        /// <summary>
        /// The out handle gives the caller the DeviceConnMsgWindow so it can act on the window
        /// after this non-modal popup is requested; the panel receives its frame through
        /// MainSubFrame before it is shown.
        /// </summary>
        public static void DeviceMessagePopup(object owner, string saveKey, string displayModelName, int deviceID, DeviceConnMsgWindow.MessageType type, string title, string mainMessage, string subMessage, MessageBoxOption option, string okButtonMessage, out bool? refCheckBox, bool defaultCheckValue, string checkBoxMessage, string leftButton, string midButton, string rightButton, out DeviceConnMsgWindow handle)
        {
            DeviceConnMsgWindow connPanel = new DeviceConnMsgWindow(deviceID, saveKey, displayModelName, type, mainMessage, subMessage, option, okButtonMessage,
                        out refCheckBox, defaultCheckValue, checkBoxMessage);
            connPanel.SetButtonText(leftButton, midButton, rightButton);
            handle = connPanel;
            MessageBoxFrame subFrame = new MessageBoxFrame(connPanel, title);
            connPanel.MainSubFrame = subFrame;

            PopupSubFrame(owner, subFrame, false);
        }

        #endregion End DeviceMessage

        #region DeviceConnectedMode

        /// <summary>
        /// Gives the new DeviceConnModeWindow the connection and returns it through handle before
        /// the non-modal popup is requested.
        /// </summary>
        public static void ConnectedModePopup(object owner, string title, CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection connection, out DeviceConnModeWindow handle)
        {
            DeviceConnModeWindow connPanel = new DeviceConnModeWindow();            
            connPanel.Connection = connection;
            handle = connPanel;
            MessageBoxFrame subFrame = new MessageBoxFrame(connPanel, title);            
            PopupSubFrame(owner, subFrame, false);
        }

        #endregion End DeviceConnectedMode
        #region Bluetooth

        /// <summary>
        /// Shows a NotSupportBluetooth panel under the given title as a non-modal popup.
        /// </summary>
        public static void BluetoothNotSupportPopup(object owner, string title, string message)
        {
            NotSupportBluetooth connPanel = new NotSupportBluetooth();  
            MessageBoxFrame subFrame = new MessageBoxFrame(connPanel, title);
            PopupSubFrame(owner, subFrame, false);
        }
        #endregion End Bluetooth
    }
}
