/*
 * Routes widget events to the main frame by their Destination and EventName. A match usually casts
 * the args to the subtype that event carries and then opens a widget, sub frame, player, help page
 * or message box. If the cast fails, the event is dropped with no message. Some events are
 * queries: their answer is written back into the args (IsPopup, Popuped) or into
 * PhonebookItem.CheckPimsWidgetActive for the sender to read after the call. The handlers share
 * the main frame's state: the open widgets in _widgetBaseDictionary, the _isSettingPopuped flag,
 * PopupSubFrameCollection, the device browser counters and _forcedMainWindowClose.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.IO.Ports;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using CalleVex.MainStage.DeviceBrowser;

using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.MainStage.Setting;
using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.FirmwareUpdate.Common;
using System.Net.Sockets;
using System.Windows.Automation;
using CalleVex.Update.Util;

using System.Windows.Automation.Peers;
using System.Runtime.Remoting;

namespace CalleVex.MainStage
{
    /// <summary>
    /// Interaction logic for MainFrame.xaml
    /// </summary>
    public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
    {

        #region Widget Event

        /// <summary>
        /// Handles one event per call. The blocks below are separate ifs rather than one chain, so
        /// each is tested in turn. Every block needs its own EventName, or its own Destination for
        /// the names shared between players, so at most one of them acts on a given event. The
        /// early returns inside therefore only skip blocks that could not match anyway.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            // MDG_TRANS and PIMS_CHECK scan the same seven widget class names in two separate
            // loops. Any change to that list has to be made in both places, or the refusal and the
            // PIMS flag will disagree.
            if (args.Destination == WidgetEventDestination.MainStageFrame)
            {
                if (args.EventName == WidgetEventName.MDG_TRANS)
                {
                    // Execution is refused while settings are open, and also while any PIMS-type
                    // widget named below is open. In either case a message box is shown instead.
                    if (_isSettingPopuped)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.MDG_MSG_EXEC_FAIL);
                        return;
                    }
                    // With no widgets open, the scan is skipped and the transfer opens at once, as
                    // long as settings are closed.
                    if (_widgetBaseDictionary.Values.Count > 0)
                    {
                        bool bMQWidgetExists = false;

                        // The loop stops at the first matching widget, so one listed widget is
                        // enough to refuse. The order in which the dictionary yields its values
                        // does not change the result.
                        foreach (WidgetBase widgetBase in _widgetBaseDictionary.Values)
                        {
                            Type type = widgetBase.GetType();

                            // The widget type is matched by its class name as a string. Renaming
                            // any of these classes takes it out of the check without any compile
                            // error.
                            if (type.Name == "MyDiaryWidget" || type.Name == "CalendarWidget" || type.Name == "TimetableWidget" 
                                || type.Name == "PhoneBookWidget" || type.Name=="MemoWidget" || type.Name=="MessageSenderWidget" 
                                || type.Name == "MessageViewerWidget")
                            {
                                bMQWidgetExists = true;
                                break;
                            }
                        }

                        // Same message text as the settings refusal above, so both refusals look
                        // the same to the user.
                        if (bMQWidgetExists)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.MDG_MSG_EXEC_FAIL);
                            return;
                        }
                    }
                    // Reached only when settings are closed and no listed widget is open. The
                    // whole args object is handed to PopupMDGTransfer.
                    this.PopupMDGTransfer(args);
                }
                else if (args.EventName == WidgetEventName.PIMS_CHECK)
                {
                    // The flag is set from the open widgets. With none open,
                    // PhonebookItem.CheckPimsWidgetActive is set to false.
                    if (_widgetBaseDictionary.Values.Count > 0)
                    {
                        bool bMQWidgetExists = false;

                        foreach (WidgetBase widgetBase in _widgetBaseDictionary.Values)
                        {
                            Type type = widgetBase.GetType();

                            if (type.Name == "MyDiaryWidget" || type.Name == "CalendarWidget" || type.Name == "TimetableWidget"
                                || type.Name == "PhoneBookWidget" || type.Name == "MemoWidget" || type.Name == "MessageSenderWidget"
                                || type.Name == "MessageViewerWidget")
                            {
                                bMQWidgetExists = true;
                                break;
                            }
                        }
                        // The answer is returned through PhonebookItem.CheckPimsWidgetActive, not
                        // through args. Nothing is opened for PIMS_CHECK.
                        PhonebookItem.CheckPimsWidgetActive = bMQWidgetExists;
                        return;
                    }
                    // Reached only when no widget at all is open, so the flag is cleared without a
                    // scan.
                    PhonebookItem.CheckPimsWidgetActive = false;
                }
            }

            // The as-cast followed by a null check means a CONTENTS_MANAGEMENT event whose args
            // are not FileWidgetEventArgs is dropped silently. The same pattern holds for every
            // guarded as-cast further down.
            if (args.Destination == WidgetEventDestination.MyContents && args.EventName == WidgetEventName.CONTENTS_MANAGEMENT)
            {
                FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                if (fArgs != null)
                    this.BtnContentsManager_Click(sender, fArgs);
            }

            // The three music events differ only in the args subtype they carry: a file list, one
            // album or several albums. Each is passed to BtnMusicPlayer_Click with its own type,
            // and a mismatched subtype is ignored.
            if (args.Destination == WidgetEventDestination.Widget_MusicPlayer)
            {
                if (args.EventName == WidgetEventName.MEDIA_PLAY)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnMusicPlayer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_ALBUM_PLAY)
                {
                    AlbumWidgetEventArgs fArgs = args as AlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnMusicPlayer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_MULTIPLE_ALBUM_PLAY)
                {
                    MultipleAlbumWidgetEventArgs fArgs = args as MultipleAlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnMusicPlayer_Click(sender, fArgs);
                }
            }

            // MEDIA_ALBUM_PLAY and MEDIA_MULTIPLE_ALBUM_PLAY share their names with the music
            // player events. Only Destination decides whether the video or the music player
            // receives them.
            if (args.Destination == WidgetEventDestination.Widget_VideoPlayer)
            {
                if (args.EventName == WidgetEventName.VIDEO_PLAY)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnVideoPlayer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_ALBUM_PLAY)
                {
                    AlbumWidgetEventArgs fArgs = args as AlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnVideoPlayer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_MULTIPLE_ALBUM_PLAY)
                {
                    MultipleAlbumWidgetEventArgs fArgs = args as MultipleAlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnVideoPlayer_Click(sender, fArgs);
                }
            }

            // The image viewer takes the SHOW names for albums, not the PLAY names used by the
            // players. An album event for images must carry MEDIA_ALBUM_SHOW or
            // MEDIA_MULTIPLE_ALBUM_SHOW to reach it.
            if (args.Destination == WidgetEventDestination.Widget_ImageViewer)
            {
                if (args.EventName == WidgetEventName.SHOW_IMAGE)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnImageViewer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_ALBUM_SHOW)
                {
                    AlbumWidgetEventArgs fArgs = args as AlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnImageViewer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.MEDIA_MULTIPLE_ALBUM_SHOW)
                {
                    MultipleAlbumWidgetEventArgs fArgs = args as MultipleAlbumWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnImageViewer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.WIDGETEVENT_BACK_WIDGET_ENDED)
                {
                    // The two ENDED events are passed on exactly like SHOW_IMAGE: same args type,
                    // same BtnImageViewer_Click call. This method does not tell the three apart;
                    // only the EventName inside fArgs differs.
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnImageViewer_Click(sender, fArgs);
                }
                else if (args.EventName == WidgetEventName.WIDGETEVENT_NEXT_WIDGET_ENDED)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.BtnImageViewer_Click(sender, fArgs);
                }
            }
            
            // PopupWidget picks the widget by its namespace string, which must match exactly. The
            // args go along as the widget's startup event, so the message details reach the sender
            // widget.
            if (args.Destination == WidgetEventDestination.Widget_MessageSender && args.EventName == WidgetEventName.MESSAGESENDER_MESSAGE)
            {
                MessageSenderEventArgs fArgs = args as MessageSenderEventArgs;
                if (fArgs != null)
                    this.PopupWidget("CalleVex.Widget.MessageSender", fArgs);
            }

            if (args.Destination == WidgetEventDestination.Widget_CDBurn)
            {
                // Data and music burn requests open the same CDBurn widget. The EventName stays
                // inside fArgs, so it still tells which kind of burn was asked for.
                if (args.EventName == WidgetEventName.CDBURN_POPUP_DATA || args.EventName == WidgetEventName.CDBURN_POPUP_MUSIC)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.PopupWidget("CalleVex.Widget.CDBurn", fArgs);
                }
            }

            // The video editor and image editor blocks below follow one pattern: one event name,
            // FileWidgetEventArgs, and a fixed widget namespace.
            if (args.Destination == WidgetEventDestination.Widget_VideoEditor && args.EventName == WidgetEventName.VIDEOEDITOR_POPUP)
            {
                FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                if (fArgs != null)
                    this.PopupWidget("CalleVex.Widget.VideoEditor", fArgs);
            }

            if (args.Destination == WidgetEventDestination.Widget_ImageEditor && args.EventName == WidgetEventName.IMAGEEDITOR_POPUP)
            {
                FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                if (fArgs != null)
                    this.PopupWidget("CalleVex.Widget.ImageEditor", fArgs);
            }

            // Both online shop events open the same Onlineshop widget. They differ only in args
            // type: FileWidgetEventArgs for a plain popup, SpecialPageNavigateEventArgs for
            // navigation.
            if (args.Destination == WidgetEventDestination.Widget_OnlineShop)
            {
                if (args.EventName == WidgetEventName.POPUP_ONLINESHOP)
                {
                    FileWidgetEventArgs fArgs = args as FileWidgetEventArgs;
                    if (fArgs != null)
                        this.PopupWidget("CalleVex.Widget.Onlineshop", fArgs);
                }
                else if (args.EventName == WidgetEventName.SPECIAL_PAGE_NAVIGATE)
                {
                    SpecialPageNavigateEventArgs evtArgs = args as SpecialPageNavigateEventArgs;
                    if (evtArgs != null)
                    {
                        this.PopupWidget("CalleVex.Widget.Onlineshop", evtArgs);
                    }
                    
                }
            }
       
            // This is checked for every Destination, not only one target. Any event named
            // POPUP_SETTING opens the settings.
            if (args.EventName == WidgetEventName.POPUP_SETTING)
                this.PopupSetting(args);

            // WIDGET_PHONEBOOK hands the whole event to the phonebook as its startup event, while
            // POPUP_PHONEBOOK only opens it.
            if (args.Destination == WidgetEventDestination.WidgetStageManager)
            {
                if (args.EventName == WidgetEventName.WIDGET_PHONEBOOK)
                {
                    this.PopupWidget("CalleVex.Widget.PhoneBook", args);
                }
                else if (args.EventName == WidgetEventName.POPUP_PHONEBOOK)
                {
                    // With a null argument, the phonebook opens without any startup event.
                    this.PopupWidget("CalleVex.Widget.PhoneBook", null);
                }
            }

            // Same pairing as the phonebook: WIDGET_CALENDAR forwards args to the calendar,
            // POPUP_CALENDAR opens it with no startup event.
            if (args.Destination == WidgetEventDestination.EventCalendarWiget)
            {
                if (args.EventName == WidgetEventName.WIDGET_CALENDAR)
                {
                    this.PopupWidget("CalleVex.Widget.Calendar", args);
                }
                else if (args.EventName == WidgetEventName.POPUP_CALENDAR)
                {
                    this.PopupWidget("CalleVex.Widget.Calendar", null);
                }
            }

            if (args.Destination == WidgetEventDestination.FirmwareUpdate)
            {
                if (args.EventName == WidgetEventName.POPUP_FIRMWARE_UPDATE)
                {
                    // PopupFirmwareUpdate's boolean result is written back into evtArgs.Popuped.
                    // The sender reads it from the same args object after this call returns.
                    FirmwareUpgradeEventArgs evtArgs = args as FirmwareUpgradeEventArgs;
                    if (evtArgs != null)
                    {
                        // When a device is given, only the ID of its first connection is passed
                        // on. The device must have at least one connection. With no device, an
                        // empty string is passed instead.
                        if (evtArgs.Device == null)
                        {
                            evtArgs.Popuped = this.PopupFirmwareUpdate("");
                        }
                        else
                        {
                            evtArgs.Popuped = this.PopupFirmwareUpdate(evtArgs.Device.DeviceConnectionList[0].DeviceConnectionID.ToString());
                        }
                    }
                    else
                    {
                        // For args that are not FirmwareUpgradeEventArgs there is nowhere to write
                        // the result back, so the return value is dropped.
                        this.PopupFirmwareUpdate("");
                    }
                }
            }

            #region WidgetManager
            // Unlike the blocks above, the WidgetManager events form one if/else chain on
            // EventName. The first matching name ends the chain.
            if (args.Destination == WidgetEventDestination.WidgetManager)
            {
                if (args.EventName == WidgetEventName.HELP)
                {
                    // easyGuideArgs is null when args is any other type. Help then opens with an
                    // empty namespace, the same as for a PopupEasyGuideArgs whose WidgetNamespace
                    // is empty.
                    PopupEasyGuideArgs easyGuideArgs = args as PopupEasyGuideArgs;
                    // Only the first two characters of the culture name are used as the language.
                    // For "en-US" this gives "en". The culture string must be at least 2
                    // characters long.
                    string language = RegistryManager.LanguageCulture.Substring(0, 2);
                    // Region is read from the registry manager on every HELP event and passed on
                    // unchanged, unlike the language, which is cut to two characters.
                    string region = RegistryManager.Region;
                    if (easyGuideArgs != null && easyGuideArgs.WidgetNamespace.Length > 0)
                    {
                        PopupHelp(language, region, easyGuideArgs.WidgetNamespace);
                    }
                    else
                    {
                        PopupHelp(language, region, string.Empty);
                    }
                }
                else if (args.EventName == WidgetEventName.HELP_LINK)
                {
                    SimpleBrowserEventArgs eventArgs = args as SimpleBrowserEventArgs;
                    SimpleBrowser.Navigate(eventArgs.url, eventArgs.title, null, new Size(eventArgs.width, eventArgs.height), true, false);
                }
                else if (args.EventName == WidgetEventName.ALERT)
                {
                    PopupAlertMessageEventArgs alertMessageArgs = args as PopupAlertMessageEventArgs;
                    // An alert shows only if the registry setting allows it. If
                    // MinimizeStatusPopup is set, it also needs the main window to be minimized.
                    if (alertMessageArgs != null && !RegistryManager.IsNotShowAlertWhenSmall() && (!alertMessageArgs.MinimizeStatusPopup || System.Windows.Application.Current.MainWindow.WindowState == WindowState.Minimized))
                        _alertMessageManager.PopupAlertMessage(alertMessageArgs.Message);
                }
                else if (args.EventName == WidgetEventName.CHECK_CONNECTION)
                {
                    // CHECK_CONNECTION and DISCONNECT do the same thing. Each shows one message
                    // box and then ends the chain.
                    FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
                    if (fileArgs != null)
                    {
                        // For these events, FilePaths[0] holds the message text to show, not a
                        // path.
                        WidgetEventAgent.MessageBoxPopup(this, fileArgs.FilePaths[0]);
                    }
                }
                else if (args.EventName == WidgetEventName.DISCONNECT)
                {
                    // Handled exactly like CHECK_CONNECTION: the first FilePaths entry is shown as
                    // the message text.
                    FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
                    if (fileArgs != null)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, fileArgs.FilePaths[0]);
                    }
                }
                else if (args.EventName == WidgetEventName.POPUP_SUB_FRAME)
                {
                    // The sender builds the sub frame and chooses its modality. This method only
                    // shows it through PopupSubFrame.
                    PopupSubFrameWidgetEventArgs fArgsSubFrame = args as PopupSubFrameWidgetEventArgs;
                    if (fArgsSubFrame != null)
                    {
                        this.PopupSubFrame(fArgsSubFrame.SubFrame, fArgsSubFrame.IsModal);
                    }
                }
                else if (args.EventName == WidgetEventName.POPUP_WIDGET)
                {
                    // Unlike the fixed-namespace popups above, the widget to open is chosen by the
                    // sender through WidgetNamespace. The args become its startup event.
                    PopupWidgetEventArgs fArgsWidget = args as PopupWidgetEventArgs;
                    if (fArgsWidget != null)
                    {
                        this.PopupWidget(fArgsWidget.WidgetNamespace, fArgsWidget);
                    }
                }
                else if (args.EventName == WidgetEventName.IS_WIDGET_POPUP)
                {
                    // A query event: nothing opens. IsWidgetPopup's result for the given namespace
                    // is stored in IsPopup for the sender to read.
                    IsWidgetPopupEventArgs widgetPopupEvtArgs = args as IsWidgetPopupEventArgs;
                    if (widgetPopupEvtArgs != null)
                    {
                        widgetPopupEvtArgs.IsPopup = this.IsWidgetPopup(widgetPopupEvtArgs.WidgetNamespace);
                    }
                }
                else if (args.EventName == WidgetEventName.DEVICE_PROPERTY)
                {
                    // The connection and its DeviceSequence are passed on unchanged. DATATRANSFER
                    // below uses the same kind of sequence value to choose a screen row.
                    DevicePropertyEventArgs devicePropertyEventArgs = args as DevicePropertyEventArgs;
                    if (devicePropertyEventArgs != null)
                    {
                        this.PopupPropertyWindow(devicePropertyEventArgs.DeviceConnection, devicePropertyEventArgs.DeviceSequence);
                    }
                }
                else if (args.EventName == WidgetEventName.DEVICE_MODECHANGE)
                {
                    // Same shape as DEVICE_PROPERTY: connection and sequence go to
                    // PopupModeChangeWindow.
                    DeviceModeChangeEventArgs deviceModeEventArgs = args as DeviceModeChangeEventArgs;
                    if (deviceModeEventArgs != null)
                    {
                        this.PopupModeChangeWindow(deviceModeEventArgs.DeviceConnection, deviceModeEventArgs.DeviceSequence);
                    }
                }
                else if (args.EventName == WidgetEventName.SHOW_MYCOMPUTER)
                {
                    // InitPath and SelectionList are taken from the args as they are and handed to
                    // PopupMyComputer.
                    MyComputerEventArgs fArgsMyComputer = args as MyComputerEventArgs;
                    string sInitPath = fArgsMyComputer.InitPath;
                    this.PopupMyComputer(sInitPath, fArgsMyComputer.SelectionList);
                }
                else if (args.EventName == WidgetEventName.DEVICE_BROWSER)
                {
                    // At 10 open browsers, no new browser is created. The early return skips
                    // everything below, so the counters stay the same.
                    if (_nOpenedDeviceBrowserCount >= 10)
                    {
                        // The flag is true only while MessageBoxPopup runs. A DEVICE_BROWSER
                        // request that re-enters during that call finds it set and returns without
                        // opening a second limit message.
                        if (_deviceBrowserNumberRestrictPopuped == false)
                        {
                            _deviceBrowserNumberRestrictPopuped = true;
                            // The limit appears twice, once as the number in the check and once as
                            // the text "10" in the message. Both must change together.
                            WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CMN_MSG_MaxDeviceBrowser, "10"));
                            _deviceBrowserNumberRestrictPopuped = false;
                        }

                        return;
                    }

                    DeviceBrowserEventArgs fArgsDeviceBrowser = args as DeviceBrowserEventArgs;
                    // devicelistStack is the sender only when the sender is a
                    // DeviceListStackPanel; otherwise it is null. Either way it goes to the new
                    // browser's constructor as it is.
                    DeviceListStackPanel devicelistStack = sender as DeviceListStackPanel;

                    if (fArgsDeviceBrowser != null)
                    {
                        // With a non-empty InitPath, an existing browser counts as a match when it
                        // has the same connection and the same current path, compared
                        // case-insensitively. With an empty path, it matches when it is on its
                        // default path. On a match, that browser is brought forward and no new one
                        // opens.
                        if (fArgsDeviceBrowser.InitPath != "")
                        {
                            // Only BigSubFrame entries that host a DeviceBrowserMainWindow are
                            // compared. Any other sub frame in the collection is skipped.
                            for (int i = 0; i < PopupSubFrameCollection.Count; i++)
                            {
                                if (PopupSubFrameCollection[i] is BigSubFrame)
                                {
                                    BigSubFrame bigSubFrame = (BigSubFrame)PopupSubFrameCollection[i];
                                    if (bigSubFrame.MainUI is DeviceBrowserMainWindow)
                                    {
                                        DeviceBrowserMainWindow browserWindow = bigSubFrame.MainUI as DeviceBrowserMainWindow;
                                        // Both paths go through ToUpper with the current culture
                                        // before comparison. The connection must be the same value
                                        // by ==.
                                        if (browserWindow.CurrentPath.ToUpper() == fArgsDeviceBrowser.InitPath.ToUpper() &&
                                            browserWindow.DeviceConnection == fArgsDeviceBrowser.DeviceConnection)
                                        {
                                            bigSubFrame.Select();
                                            return;    //already existed
                                        }
                                    }
                                }
                            }
                        }
                        else 
                        {
                            // With an empty InitPath, the path check is replaced by IsDefaultPath,
                            // so one default-path browser per connection is reused.
                            for (int i = 0; i < PopupSubFrameCollection.Count; i++)
                            {
                                if (PopupSubFrameCollection[i] is BigSubFrame)
                                {
                                    BigSubFrame bigSubFrame = (BigSubFrame)PopupSubFrameCollection[i];
                                    if (bigSubFrame.MainUI is DeviceBrowserMainWindow)
                                    {
                                        DeviceBrowserMainWindow browserWindow = bigSubFrame.MainUI as DeviceBrowserMainWindow;
                                        if (browserWindow.IsDefaultPath && browserWindow.DeviceConnection == fArgsDeviceBrowser.DeviceConnection)
                                        {
                                            bigSubFrame.Select();
                                            return;    //already existed
                                        }
                                    }
                                }
                            }
                        }

                        

                        // Step in pixels between cascaded device browser windows.
                        int offset = 14;

                        // Converts the device list's top-left corner to coordinates of this
                        // control, so popups can be placed next to it.
                        GeneralTransform startPoint = _deviceListStack.TransformToAncestor(this);
                        Point p = startPoint.Transform(new Point(0, 0));

                        // Creation happens only after the limit and duplicate checks pass, so a
                        // refused or matched request builds nothing and changes no counter.
                        DeviceBrowserWidget browser = new DeviceBrowserWidget(devicelistStack);
                        // This is the same object as fArgsDeviceBrowser. StartupMessage is set
                        // before InitializeSubFrame runs, and MainSubFrame is only used after that
                        // call.
                        browser.StartupMessage = args as DeviceBrowserEventArgs;
                        browser.InitializeSubFrame();

                        // The window is placed to the left of the device list, 800 wide and 20
                        // pixels apart from it, then shifted by the cascade step. For example,
                        // with p = (1000, 100) and an index of 3, the rect is (1000-20-800-42,
                        // 100+42, 800, 600) = (138, 142, 800, 600).
                        browser.MainSubFrame.WidgetStartupRect = new Rect(p.X - 20 - 800 - (_deviceBrowserIndex % 10 * offset), p.Y + (_deviceBrowserIndex % 10 * offset), 800, 600);
                        // Inside the null check of fArgsDeviceBrowser, this second cast always
                        // succeeds. The frame's Tag gets the namespace the request carried.
                        browser.MainSubFrame.Tag = (args as DeviceBrowserEventArgs).WidgetNamespace;

                        // The count must drop when the frame closes, or closed browsers would keep
                        // counting toward the limit of 10. The handler is attached before
                        // PopupSubFrame is called, so no close can be missed.
                        browser.MainSubFrame.Closed += delegate(object e, SubFrameCloseEventArgs i)
                        {
                            // Each close lowers the open count by one, so the limit counts only
                            // open browsers. _deviceBrowserIndex is never lowered, so cascade
                            // positions keep advancing as browsers close.
                            _nOpenedDeviceBrowserCount--;
                        };

                        // Opened non-modal, so several browsers can sit side by side up to the
                        // limit.
                        this.PopupSubFrame(browser.MainSubFrame, false);

                        // Both counters are increased only after the popup. A request that matches
                        // a browser already open returns earlier and leaves them unchanged.
                        _nOpenedDeviceBrowserCount++;
                        // The index feeds the cascade through % 10, so positions repeat every ten
                        // opens. For example, the eleventh browser ever opened has index 10, and
                        // 10 % 10 = 0 gives it the same spot as the first.
                        _deviceBrowserIndex++;
                    }
                }
                else if (args.EventName == WidgetEventName.DATATRANSFER)
                {
                    // A DATATRANSFER event shows a progress window that the sender has already
                    // built as fArgsTransfer.dataTransferWindow. This method only frames and
                    // places it.
                    DeviceProgressEventArgs fArgsTransfer = args as DeviceProgressEventArgs;
                    if (fArgsTransfer != null)
                    {
                        // The title is the device's model name and the transfer resource text,
                        // joined by one space.
                        string dataTransferTitle = string.Format("{0} {1}", fArgsTransfer.DeviceConnection.Parent.ModelName, Res.MST_DeviceTransfer);
                        DownloadMessageBoxFrame downloadUI = new DownloadMessageBoxFrame(fArgsTransfer.dataTransferWindow, dataTransferTitle); //작업중인 UI를 popup을 시켜준다.
                        // The fixed height is set after construction, so it replaces whatever
                        // height the frame had on its own.
                        downloadUI.Height = 261;
                        // The title buttons are made visible, so the frame shows them even though
                        // it is a message box frame.
                        downloadUI.TitleButtonsVisiblity = Visibility.Visible;

                        // Same transform as the device browser placement: the device list's
                        // top-left corner in this control's coordinates.
                        GeneralTransform startPoint = _deviceListStack.TransformToAncestor(this);
                        Point p = startPoint.Transform(new Point(0, 0));

                        double offsetX = p.X - 250;
                        // Each device gets its own row, 70 pixels further down per DeviceSequence.
                        // With sequence 2, the window sits 140 pixels below the top of the list,
                        // and 250 pixels to its left.
                        double offsetY = p.Y + 70 * fArgsTransfer.DeviceSequence;

                        // With p = (1000, 100) and DeviceSequence 2, the rect is (750, 240, 227,
                        // 280).
                        downloadUI.WidgetStartupRect = new Rect(offsetX, offsetY, 227, 280);

                        //Work Info에서 해당 Frame을 Remove할수 있도록 연결해준다.
                        fArgsTransfer.dataTransferWindow.ParentFrame = downloadUI;
                        this.PopupSubFrame(downloadUI, false);
                        // SelectSubFrame right after PopupSubFrame brings the new progress frame
                        // to the front.
                        SelectSubFrame(downloadUI);
                    }
                }
                else if (args.EventName == WidgetEventName.DATATRANSFER_BUSY)
                {
                    // No window opens here. The transfer request is handed straight to the device
                    // list panel.
                    FileTransferEventArgs fArgsFileTransfer = args as FileTransferEventArgs;
                    if (fArgsFileTransfer != null)
                    {
                        // The panel receives the connection's ID rather than the connection
                        // object, along with the original source and the file items.
                        _deviceListStack.TransferFile(fArgsFileTransfer.OriginalSource, fArgsFileTransfer.DeviceConnection.DeviceConnectionID, fArgsFileTransfer.FileItems);
                    }
                }
                else if (args.EventName == WidgetEventName.SELECT_PHONEBOOK)
                {
                    // The phonebook frame is found by its title string. Only the first match is
                    // brought forward, after its 3D widget has been removed.
                    foreach (SubFrame childSubFrame in PopupSubFrameCollection)
                    {
                        if (childSubFrame.Title == "PhoneBook" && (childSubFrame as BigSubFrame).Content != null)
                        {
                            SkewedWidgetManager.RemoveWidget((childSubFrame as BigSubFrame).Content as Widget3D);
                            this.SelectSubFrame(childSubFrame);
                            return;
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.MEMO_NOTEPAD)
                {
                    // As with POPUP_SUB_FRAME, the memo frame and its modality come from the
                    // sender. TASK_NOTEPAD below works the same way with its own args type.
                    MemoAddressWidgetEventArgs fArgsMemoAddress = args as MemoAddressWidgetEventArgs;
                    if (fArgsMemoAddress != null)
                        this.PopupSubFrame(fArgsMemoAddress.SubFrame, fArgsMemoAddress.IsModal);
                }
                else if (args.EventName == WidgetEventName.TASK_NOTEPAD)
                {
                    TaskAddressWidgetEventArgs fArgsTaskAddress = args as TaskAddressWidgetEventArgs;
                    if (fArgsTaskAddress != null)
                        this.PopupSubFrame(fArgsTaskAddress.SubFrame, fArgsTaskAddress.IsModal);

                }
                else if (args.EventName == WidgetEventName.UPDATING_START)
                {
                    // The update mode comes from the event itself. The main window is assumed to
                    // be a MainWindow instance for this call.
                    UpdateStartEventArgs eventArgs = args as UpdateStartEventArgs;
                    // Cleared before the close-and-update call, so that the close runs as a normal
                    // close. The same order is used for SHUTDOWN below.
                    _forcedMainWindowClose = false;
                    (System.Windows.Application.Current.MainWindow as MainWindow).CloseNUpdateAgentExecute(eventArgs.Mode);
                }
                else if (args.EventName == WidgetEventName.TOWEB)
                {
                    // TOWEB only makes the to-web element visible. PRECLOSE_TOWEB_FRAME is the
                    // event that calls ToWebFrameClose.
                    SetTowebVisibility(true);
                }
                else if (args.EventName == WidgetEventName.PRECLOSE_TOWEB_FRAME)
                {
                    ToWebFrameClose();
                }
                else if (args.EventName == WidgetEventName.RESIZING_MAINWINDOW)
                {

                    // Only a minimized window is restored, to Normal. A maximized or normal window
                    // is left as it is.
                    if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Normal;
                    }
                }
                else if (args.EventName == WidgetEventName.PopupFirmwareUpdate)
                {
                    // This event name shows a firmware tooltip for one device, unlike
                    // POPUP_FIRMWARE_UPDATE, which opens the update window through the
                    // FirmwareUpdate destination. The trace line is written before the args are
                    // cast.
                    FirmwareUpdateInfo.WriteTrace("WidgetEventName.PopupFirmwareUpdate");
                    FirmwareUpdateArgs fArgsFirmware = args as FirmwareUpdateArgs;

                    this.PopupTooltip_Firmware(fArgsFirmware.Device, fArgsFirmware.DeviceSequence, fArgsFirmware.Description);
                }
                else if (args.EventName == WidgetEventName.RESUME_ERROR_RECORVERY)
                {
                    // The device management service is looked up through ServiceManager each time
                    // this event arrives, not kept in a field.
                    IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
                    // Passing false re-enables error recovery. The top-left menu is shown again at
                    // the same time.
                    deviceManagement.DisableErrorRecovery(false); //Error Recovery 서비스 활성화.

                    (System.Windows.Application.Current.MainWindow as MainWindow).TopLeftMenu.Visibility = Visibility.Visible;
                }
                else if (args.EventName == WidgetEventName.MONITORINGFODLER_STATUSCHANGED)
                {
                    // Only IsPause decides the menu's visibility. Nothing else from the args is
                    // used.
                    CTMMonitoringFolderEventArgs eventArgs = args as CTMMonitoringFolderEventArgs;
                    // If the menu does not exist yet, CreateContextMenu is tried. Visibility is
                    // set only if the menu exists or creation reports success.
                    if ((System.Windows.Application.Current.MainWindow as MainWindow).TopLeftMenu != null || (System.Windows.Application.Current.MainWindow as MainWindow).CreateContextMenu())
                    {
                        try
                        {
                            // While monitoring is paused the menu is hidden but keeps its layout
                            // space, since Hidden is used rather than Collapsed.
                            if (eventArgs.IsPause == true)
                            {
                                (System.Windows.Application.Current.MainWindow as MainWindow).TopLeftMenu.Visibility = System.Windows.Visibility.Hidden;
                            }
                            else
                            {
                                (System.Windows.Application.Current.MainWindow as MainWindow).TopLeftMenu.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                        catch(Exception ex)
                        {
                            string temp = ex.Message.ToString();
                        }
                    }
                }
            }

            #endregion

            // Checked last, outside the WidgetManager chain, with its own Shutdown destination. It
            // uses the same close-and-update call as UPDATING_START.
            if (args.Destination == WidgetEventDestination.Shutdown && args.EventName == WidgetEventName.SHUTDOWN)
            {
                // Shutdown passes the stored _updateMode on, while UPDATING_START passes the mode
                // carried by its event.
                _forcedMainWindowClose = false;
                (System.Windows.Application.Current.MainWindow as MainWindow).CloseNUpdateAgentExecute(_updateMode);
            }

        }
        #endregion 
    }
}
