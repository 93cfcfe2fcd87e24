/*
 * Implements the image editor's top toolbar as a WPF user control. It opens images from the
 * computer or a connected device, saves them back or to a new path, and forwards revert, undo,
 * redo and view-original to the editor held in MainUI. The generic click handlers upper-case the
 * clicked element's Name and route it through ImageEditorExecute, while both Save menu items go to
 * SaveFileToCom. Files from removable drives or devices are first copied into a local working
 * folder, and the source device and path are kept in OpenDeviceObj and OriginalDeviceImageName so
 * that Save can write back to the device. Undo and redo availability is pushed in through the
 * CanUndo and CanRedo dependency properties, which drive the buttons' enabled state.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

using System.Windows.Data;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.Media;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public partial class TopButtonBar : UserControl
    {

        #region variable

        /// <summary>
        /// Editor host that every action works through. Most handlers and public methods in this
        /// control return early while it is null, so it has to be assigned before the toolbar does
        /// anything.
        /// </summary>
        private ImageBase mainui;
        public ImageBase MainUI
        {
            get
            {
                return mainui;
            }
            set
            {
                mainui = value;
            }
        }

        /// <summary>
        /// Phase flag for openbtnTimer_Tick. Each tick flips it and switches the Open button
        /// between dimmed and full opacity, which makes the button blink.
        /// </summary>
        bool bBlurTime = true;

        /// <summary>
        /// Device entries that line up with the Open button's context menu items, shifted by one.
        /// OpenFileFromDevice reads the entry at the clicked item's menu index minus one.
        /// </summary>
        ArrayList DeviceMenuList = new ArrayList();

        string _lastUpdatedFile = string.Empty;
        #endregion

        #region property

        /// <summary>
        /// Full path of the file on the device that the current image was copied from. Save writes
        /// here when the device is still connected, and it is reset to empty whenever the file
        /// comes from the computer or the device link is dropped.
        /// </summary>
        string OriginalDeviceImageName;
        /// <summary>
        /// Device the current image was opened from, or null for a local file. SaveFileToCom only
        /// runs its reconnect check and its two-step device save while this is set.
        /// </summary>
        public DeviceMenu OpenDeviceObj;
        /// <summary>
        /// Set when the last opened file came from a removable drive or a device menu entry, and
        /// cleared for other drives and for cancelled opens.
        /// </summary>
        private bool bopendevice = false;
        public bool bOpenDevice
        {
            get
            {
                return bopendevice;
            }
            set
            {
                bopendevice = value;
            }
        }
        /// <summary>
        /// Set when the last opened file was on a CD-ROM drive. It is only updated in the
        /// non-removable branch of OpenFileFromMyCom.
        /// </summary>
        private bool bopencdrom = false;
        public bool bOpenCDRom
        {
            get
            {
                return bopencdrom;
            }
            set
            {
                bopencdrom = value;
            }
        }

        /// <summary>
        /// Registered in the static constructor with a default of false, so Undo starts disabled
        /// until CanUndo is set.
        /// </summary>
        public static readonly DependencyProperty CanUndoProperty;

        /// <summary>
        /// Besides storing the value, the setter pushes it straight to UndoBtn. RevertBtn is
        /// enabled exactly when undo is possible, so revert is only offered once there is something
        /// to go back from.
        /// </summary>
        public bool CanUndo
        {
            get { return (bool)GetValue(CanUndoProperty); }
            internal set {
                SetValue(CanUndoProperty, value);
                UndoBtn.IsEnabled = value;
                if (!(this.CanUndo))
                    this.RevertBtn.IsEnabled = false;
                else
                    this.RevertBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Registered with a default of false, so Redo starts disabled.
        /// </summary>
        public static readonly DependencyProperty CanRedoProperty;

        public bool CanRedo
        {
            get { return (bool)GetValue(CanRedoProperty); }
            internal set
            {
                SetValue(CanRedoProperty, value);
                RedoBtn.IsEnabled = value;
            }
        }

        #endregion

        /// <summary>
        /// Registers both dependency properties once per type. Each gets its own PropertyMetadata
        /// instance because WPF does not allow one metadata object to be shared between
        /// registrations.
        /// </summary>
        static TopButtonBar()
        {
            PropertyMetadata pm = new PropertyMetadata(false);

            CanUndoProperty = DependencyProperty.Register("CanUndo", typeof(bool), typeof(TopButtonBar), pm);
            pm = null;

            pm = new PropertyMetadata(false);

            CanRedoProperty = DependencyProperty.Register("CanRedo", typeof(bool), typeof(TopButtonBar), pm);
            pm = null;

        }

        /// <summary>
        /// Builds the control, binds the Undo and Redo buttons' IsEnabled to CanUndo and CanRedo,
        /// creates the Save button's menu, sets tooltips from resources and hooks Loaded and
        /// Unloaded.
        /// </summary>
        public TopButtonBar()
        {

            InitializeComponent();

            // Call the Binding Property
            Binding b;

            // Each binding uses this control as its source, so a change to CanUndo or CanRedo
            // through the dependency property system also updates the button's enabled state.
            b = new Binding();
            b.Source = this;
            b.Path = new PropertyPath(CanUndoProperty);
            UndoBtn.SetBinding(Button.IsEnabledProperty, b);

            b = new Binding();
            b.Source = this;
            b.Path = new PropertyPath(CanRedoProperty);
            RedoBtn.SetBinding(Button.IsEnabledProperty, b);

            // The Open button gets an empty context menu here. OpenFileFromDevice expects that
            // menu to hold one leading non-device item followed by one item per DeviceMenuList
            // entry.
            OpenBtn.ContextMenu = new System.Windows.Controls.ContextMenu();
            SavetoComBtn.ContextMenu = new ContextMenu();

            // Both Save menu items share the SaveFileToCom handler, which tells them apart by
            // comparing Header with the IEW_SAVE and IEW_SAVEAS resource strings. The two strings
            // must therefore differ.
            MenuItem item = new MenuItem();
            item.Header = CalleVex.Common.Resources.Res.IEW_SAVE;
            item.Click += SaveFileToCom;
            SavetoComBtn.ContextMenu.Items.Add(item);

            item = new MenuItem();
            item.Header = CalleVex.Common.Resources.Res.IEW_SAVEAS;
            item.Click += SaveFileToCom;
            SavetoComBtn.ContextMenu.Items.Add(item);

            this.OpenBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_FILEOPEN;
            this.SavetoComBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_SAVECOM;
            this.RevertBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_REVERT;
            this.UndoBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_UNDO;
            this.RedoBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_REDO;
            this.OriginalBtn.ToolTip = CalleVex.Common.Resources.Res.IEW_TOOLTIP_VIEWORIGINAL;

            // The matching removal happens in TopButtonBar_Unloaded. After that first unload
            // neither handler runs again for this instance.
            this.Loaded += new RoutedEventHandler(TopButtonBar_Loaded);
            this.Unloaded += new RoutedEventHandler(TopButtonBar_Unloaded);

        }

        public void KillBlurTimer()
        {

        }

        /// <summary>
        /// Blink step: on each call the opacity alternates between 0.4 and 1, starting with 0.4
        /// because bBlurTime starts true.
        /// </summary>
        private void openbtnTimer_Tick(object sender, EventArgs e)
        {
            if (bBlurTime)
            {
                bBlurTime = false;
                OpenBtn.Opacity = 0.4;
            }
            else
            {
                bBlurTime = true;
                OpenBtn.Opacity = 1;
            }
        }
        /// <summary>
        /// Wires hover handling for the split-style Undo and Redo buttons and the click-release
        /// handlers on their dropdown menus. It then applies the split-button styles from
        /// resources.
        /// </summary>
        private void TopButtonBar_Loaded(object sender, RoutedEventArgs e)
        {
            UndoBtn.MouseMove += new MouseEventHandler(UndoBtn_MouseMove);
            UndoBtn.MouseLeave += new MouseEventHandler(UndoBtn_MouseLeave);
            ui_mnuUndo.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(m_PreviewMouseLeftButtonUp);


            RedoBtn.MouseMove += new MouseEventHandler(RedoBtn_MouseMove);
            RedoBtn.MouseLeave += new MouseEventHandler(RedoBtn_MouseLeave);
            ui_mnuRedo.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(m_RedoBtnPreviewMouseLeftButtonUp);


            // FindResource throws if a key is missing, so both style keys must be reachable from
            // this control's resources.
            Style newstyle = this.FindResource("SplitButtonStyle") as Style;
            Style newstyle_1 = this.FindResource("SplitButtonStyleRedo") as Style;

            UndoBtn.Style = newstyle;
            RedoBtn.Style = newstyle_1;


        }

        /// <summary>
        /// Undoes everything set up in the constructor and in Loaded. Bindings and mouse handlers
        /// are removed, the canvas undo and redo click handlers are detached from every history
        /// menu item, and all menus and lists are emptied and released.
        /// </summary>
        private void TopButtonBar_Unloaded(object sender, RoutedEventArgs e)
        {

            // The bindings created in the constructor hold this control as their source, so they
            // are cleared explicitly before the control goes away.
            BindingOperations.ClearBinding(UndoBtn, Button.IsEnabledProperty);
            BindingOperations.ClearBinding(RedoBtn, Button.IsEnabledProperty);

            UndoBtn.MouseMove -= new MouseEventHandler(UndoBtn_MouseMove);
            UndoBtn.MouseLeave -= new MouseEventHandler(UndoBtn_MouseLeave);

            RedoBtn.MouseMove -= new MouseEventHandler(RedoBtn_MouseMove);
            RedoBtn.MouseLeave -= new MouseEventHandler(RedoBtn_MouseLeave);
            {
                // Each history item's Click points at a handler on mainui.ImageCanvas. If either
                // menu has items, mainui must still be set here, since the loop body reads
                // mainui.ImageCanvas.
                foreach (MenuItem mi in undoContextMenu.Items)
                {
                    if (mi != null)
                    {

                        mi.Click -= mainui.ImageCanvas.undoMenu_Click;

                    }
                }
            }

            {
                foreach (MenuItem mi in redoContextMenu.Items)
                {

                    if (mi != null)
                    {

                        mi.Click -= mainui.ImageCanvas.redoMenu_Click;
                    }
                }
            }


            // The items are cleared only after their handlers are detached, because the loops
            // above need the items to reach them.
            undoContextMenu.Items.Clear();
            redoContextMenu.Items.Clear();

            undoContextMenu = null;
            redoContextMenu = null;

            // Removing its own handlers means a later reload of this instance does not rerun
            // Loaded or Unloaded.
            this.Loaded -= new RoutedEventHandler(TopButtonBar_Loaded);
            this.Unloaded -= new RoutedEventHandler(TopButtonBar_Unloaded);
            DeviceMenuList.Clear();
            DeviceMenuList = null;
            OpenBtn.ContextMenu = null;

            this.SavetoComBtn.ContextMenu.Items.Clear();
            this.SavetoComBtn.ContextMenu = null;
            ClearValue(CanUndoProperty);
            ClearValue(CanRedoProperty);

        }

        /// <summary>
        /// Restores the Redo split style when the pointer leaves and detaches the handler that
        /// suppresses the button's own context menu.
        /// </summary>
        private void RedoBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            Style newstyle = this.FindResource("SplitButtonStyleRedo") as Style;
            RedoBtn.Style = newstyle;
            RedoBtn.UpdateLayout();
            RedoBtn.ContextMenuOpening -= RedoBtn_ContextMenuOpening;


        }
        private void UndoBtn_MouseLeave(object sender, MouseEventArgs e)
        {

            Style newstyle = this.FindResource("SplitButtonStyle") as Style;
            UndoBtn.Style = newstyle;
            UndoBtn.UpdateLayout();
            UndoBtn.ContextMenuOpening -= UndoBtn_ContextMenuOpening;

        }

        /// <summary>
        /// While the pointer moves over Redo, the style is reapplied and laid out at once, and the
        /// ContextMenuOpening suppressor is attached. A right-click on the hovered button then does
        /// not open its own context menu.
        /// </summary>
        private void RedoBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Style newstyle = this.FindResource("SplitButtonStyleRedo") as Style;

            RedoBtn.Style = newstyle;
            RedoBtn.UpdateLayout();

            // Each move event attaches the handler again, and each leave event detaches it once.
            RedoBtn.ContextMenuOpening += RedoBtn_ContextMenuOpening;

            VisualTreeHelper.GetChild(RedoBtn, 0);
        }

        private void UndoBtn_MouseMove(object sender, MouseEventArgs e)
        {
            Style newstyle = this.FindResource("SplitButtonStyle") as Style;
            UndoBtn.Style = newstyle;
            UndoBtn.UpdateLayout();


            UndoBtn.ContextMenuOpening += UndoBtn_ContextMenuOpening;

            VisualTreeHelper.GetChild(UndoBtn, 0);
        }

        /// <summary>
        /// On left-button release over the Redo dropdown, the context menu of its first item is
        /// opened as a popup aligned below RedoBtn. This requires ui_mnuRedo to have at least one
        /// item.
        /// </summary>
        private void m_RedoBtnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Items[0] is read before the type test, so an empty ui_mnuRedo would throw here.
            if (ui_mnuRedo != null && ui_mnuRedo.Items[0] is MenuItem)
            {
                if ((ui_mnuRedo.Items[0] as MenuItem).ContextMenu != null)
                {
                    System.Windows.Controls.ContextMenu c1 = (ui_mnuRedo.Items[0] as MenuItem).ContextMenu;
                    c1.PlacementTarget = RedoBtn;
                    c1.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    ContextMenuService.SetPlacement(RedoBtn, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                    c1.IsOpen = true;
                }
            }

        }

        /// <summary>
        /// Same as the Redo variant: it opens the first Undo dropdown item's context menu below
        /// UndoBtn when the left button is released.
        /// </summary>
        private void m_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (ui_mnuUndo != null && ui_mnuUndo.Items[0] is MenuItem)
            {
                if ((ui_mnuUndo.Items[0] as MenuItem).ContextMenu != null)
                {
                    System.Windows.Controls.ContextMenu c1 = (ui_mnuUndo.Items[0] as MenuItem).ContextMenu;
                    c1.PlacementTarget = this.UndoBtn;
                    c1.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                    ContextMenuService.SetPlacement(UndoBtn, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                    c1.IsOpen = true;

                }

            }

        }

        /// <summary>
        /// Closes the button's own context menu and marks the event handled, which stops WPF from
        /// opening it. The hover handlers attach this only while the pointer is over the button.
        /// </summary>
        private void RedoBtn_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            RedoBtn.ContextMenu.IsOpen = false;
            e.Handled = true;
            return;
        }

        private void UndoBtn_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            UndoBtn.ContextMenu.IsOpen = false;
            e.Handled = true;
            return;

        }

        void OnClickOpenMyCom(object sender, RoutedEventArgs e)
        {
            OpenFileFromMyCom();
        }




        /// <summary>
        /// Shows the modal open dialog, picks a working path for the chosen file and hands it to
        /// the canvas. Files on removable drives are copied into a local folder first, either
        /// silently or after a notice, depending on the stored "DontSeeAnyMore" value. The folder
        /// to start in next time is written to "OpenDir".
        /// </summary>
        public void OpenFileFromMyCom()
        {


            // Without a host there is nowhere to open the file, so nothing is shown.
            if (mainui == null) return;
            OpenFileWindow ofw = new OpenFileWindow();
            ofw.Filter = CalleVex.Common.Resources.Res.IEW_SUPPORTEDFILES;
            ofw.MultiSelect = false;
            ofw.ThumbnailViewMode = true;
            // The last folder remembered under "OpenDir" is used as the start folder. When that
            // value is absent, the download photo folder is used instead.
            string BasePath = RegistryManager.GetValueEx(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "OpenDir", Microsoft.Win32.RegistryValueKind.String) as string;


            if (BasePath != null)
                FileWindow.InitialDirectory = BasePath;
            else
                FileWindow.InitialDirectory = CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath();

            MessageBoxFrame mwf = new MessageBoxFrame(ofw, CalleVex.Common.Resources.Res.IEW_OPENFILE);

            WidgetEventAgent.PopupSubFrame(mainui, mwf, true);

            // The result is read right after PopupSubFrame returns, so the popup has to block
            // until the dialog closes.
            if (mwf.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                string filePath = ofw.FileName;
                OriginalDeviceImageName = "";
                OpenDeviceObj = null;
                // Drive type is taken from the root of the chosen file's path. For example
                // "E:\DCIM\a.jpg" checks drive "E:\".
                FileInfo OpenFileinfo = new FileInfo(ofw.FileName);
                DriveInfo _driveinfo = new DriveInfo(OpenFileinfo.Directory.Root.ToString());
                // Removable media are opened through a local copy, with OpenDeviceObj left null.
                // Save therefore treats such a file as a local one rather than a device file.
                if (_driveinfo.DriveType == DriveType.Removable)
                {
                    try
                    {
                        bopendevice = true;


                    }
                    catch (Exception ex)
                    {

                        WidgetEventAgent.MessageBoxPopup(this, ex.Message, CalleVex.Common.Resources.Res.IEW_MainTitle);
                        return;

                    }

                    // The stored value is text such as "True" or "False". An absent value reads as
                    // null, and Convert.ToBoolean turns null into false, so the notice path below
                    // is taken.
                    string flag = RegistryManager.GetValueEx(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "DontSeeAnyMore", Microsoft.Win32.RegistryValueKind.String) as string;
                    bool _bflag = Convert.ToBoolean(flag);

                    if (_bflag == true)
                    {
                        // Builds the working copy's path in a fixed subfolder of the roaming
                        // application-data folder. Create does nothing if the folder already
                        // exists.
                        StringBuilder Temppath = new StringBuilder(256);
                        string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        Temppath.Append(strAppData);
                        Temppath.Append(@"\Quavilor\Kies\ImageEditor\");

                        DirectoryInfo dir_info = new DirectoryInfo(Temppath.ToString());
                        dir_info.Create();
                        // Keeps only the file name after the last backslash. For example
                        // "E:\DCIM\a.jpg" gives "a.jpg", which becomes the name of the local copy.
                        // CopyTo is called with overwrite set to true, so an earlier copy with the
                        // same name is replaced.
                        int Pos = ofw.FileName.LastIndexOf('\\');
                        string FilePath = ofw.FileName.Substring(Pos + 1);
                        Temppath.Append(FilePath);
                        filePath = Temppath.ToString();
                        FileInfo fi = new FileInfo(ofw.FileName);
                        fi.CopyTo(filePath, true);
                    }
                    else
                    {

                        // Shows the copy notice. Only a Yes answer stores the checkbox state and
                        // makes the copy; any other answer leaves filePath on the removable drive
                        // and the open still goes ahead.
                        CopyInformWindow ciw = new CopyInformWindow();

                        MessageBoxFrame mw = new MessageBoxFrame(ciw, CalleVex.Common.Resources.Res.IEW_MainTitle);

                        WidgetEventAgent.PopupSubFrame(mainui, mw, true);

                        if (mw.ReturnMessageBoxResult == MessageBoxResult.Yes)
                        {

                            bool? flag_1 = ciw.seeanymorecheck.IsChecked;

                            RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "DontSeeAnyMore", Convert.ToString(flag_1));

                            StringBuilder Temppath = new StringBuilder(256);
                            string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            Temppath.Append(strAppData);
                            Temppath.Append(@"\Quavilor\Kies\ImageEditor\");

                            DirectoryInfo dir_info = new DirectoryInfo(Temppath.ToString());
                            dir_info.Create();
                            int Pos = ofw.FileName.LastIndexOf('\\');
                            string FilePath = ofw.FileName.Substring(Pos + 1);
                            Temppath.Append(FilePath);
                            filePath = Temppath.ToString();
                            FileInfo fi = new FileInfo(ofw.FileName);
                            fi.CopyTo(filePath, true);
                        }




                    }
                }
                else
                {
                    // Not removable: the file is opened in place and the device state is cleared.
                    // The CD-ROM flag records whether the source was an optical drive.
                    bopendevice = false;
                    OpenDeviceObj = null;

                    if (_driveinfo.DriveType == DriveType.CDRom)
                    {
                        bopencdrom = true;
                    }
                    else
                    {
                        bopencdrom = false;
                    }
                }


                // Only fixed drives are remembered as the next start folder. For example
                // "C:\Photos\a.jpg" stores "C:\Photos". Removable, optical and other drive types
                // reset "OpenDir" to the download photo folder.
                if (_driveinfo.DriveType == DriveType.Fixed)
                {
                    string _path = filePath.Substring(0, filePath.LastIndexOf('\\'));



                    RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "OpenDir", _path);


                }
                else
                {
                     RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "OpenDir", CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath());
                }

                // The opening flag is raised before BeginOpenFile, so the canvas can tell a file
                // load in progress apart from other changes.
                mainui.ImageCanvas.bOpeningFile = true;
                mainui.ImageCanvas.BeginOpenFile(filePath);
                return;



            }
            // Reached only when the dialog was not confirmed with OK. The device state is then
            // cleared even though no file was opened.
            bopendevice = false;
            OpenDeviceObj = null;

        }

        /// <summary>
        /// Stores the notice checkbox state as text under "DontSeeAnyMore", which the open paths
        /// read back with Convert.ToBoolean.
        /// </summary>
        private void SaveDontSeeAnyMoreOption(bool? flag)
        {

            bool? flag_1 = flag;

            RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "DontSeeAnyMore", Convert.ToString(flag_1));



        }

        /// <summary>
        /// Opens a file from a device chosen in the Open button's context menu. The file dialog is
        /// limited to that device's drives, the chosen file is copied locally, and the device and
        /// original path are remembered so that Save can write back.
        /// </summary>
        private void OpenFileFromDevice(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            System.Windows.Controls.MenuItem mi = sender as MenuItem;

            // The menu index is shifted by one to find the device entry. For example the item at
            // menu index 1 maps to DeviceMenuList[0]. A sender that is not in the menu gives
            // IndexOf -1 and an index of -2, which throws.
            DeviceMenu devicemenu = (DeviceMenu)DeviceMenuList[OpenBtn.ContextMenu.Items.IndexOf(mi) - 1];
            OpenFileWindow ofw = new OpenFileWindow();

            // IFC devices may expose an internal and an external drive. With internal "E" and
            // external "F" the drive filter becomes "E:|Internal Drive|F:|External Drive" and the
            // dialog starts at "E:\".
            if (devicemenu.DeviceType == ConnectedDeviceType.IFC)
            {
                // If either drive letter is empty, only the internal drive is offered, labelled
                // with the device name.
                if (devicemenu.InternalDrive != "" && devicemenu.ExternalDrive != "")
                {
                    ofw.DriveFilter = devicemenu.InternalDrive + ":|Internal Drive" + "|" + devicemenu.ExternalDrive + ":|External Drive";
                    FileWindow.InitialDirectory = devicemenu.InternalDrive + ":\\";

                }
                else
                {
                    ofw.DriveFilter = devicemenu.InternalDrive + ":|" + devicemenu.DeviceName;
                    FileWindow.InitialDirectory = devicemenu.InternalDrive + ":\\";
                }

            }


            else
            {
                // Other device types have a single Drive, shown under the device name.
                ofw.DriveFilter = devicemenu.Drive + ":|" + devicemenu.DeviceName;
                FileWindow.InitialDirectory = devicemenu.Drive + ":\\";
            }



            ofw.Filter = CalleVex.Common.Resources.Res.IEW_SUPPORTEDFILES;
            ofw.ThumbnailViewMode = true;

            // The dialog title is built from the literal "Open" and the device name, not from a
            // resource string.
            MessageBoxFrame mwf = new MessageBoxFrame(ofw, "Open" + " - " + devicemenu.DeviceName);

            WidgetEventAgent.PopupSubFrame(mainui, mwf, true);

            // In this branch the file is copied first and the notice is shown afterwards. Any
            // answer but Yes returns after the copy, without setting the device state or
            // opening the file.
            if (mwf.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                // Same stored "DontSeeAnyMore" flag as in OpenFileFromMyCom, read as text and
                // converted to a boolean, with a missing value counting as false.
                string flag = RegistryManager.GetValueEx(@"\Widgets\CalleVex.Widget.ImageEditor.ImageEditorWidget", "DontSeeAnyMore", Microsoft.Win32.RegistryValueKind.String) as string;
                bool _bflag = Convert.ToBoolean(flag);

                // Working copy path as in OpenFileFromMyCom: the device file's name placed in the
                // application-data working folder, overwriting any earlier copy of the same name.
                if (_bflag)
                {


                    StringBuilder Temppath = new StringBuilder(256);
                    string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    Temppath.Append(strAppData);
                    Temppath.Append(@"\Quavilor\Kies\ImageEditor\");

                    DirectoryInfo dir_info = new DirectoryInfo(Temppath.ToString());
                    dir_info.Create();
                    int Pos = ofw.FileName.LastIndexOf('\\');
                    string FilePath = ofw.FileName.Substring(Pos + 1);
                    Temppath.Append(FilePath);
                    string path_temp = Temppath.ToString();
                    FileInfo fi = new FileInfo(ofw.FileName);
                    fi.CopyTo(path_temp, true);




                    // The notice here uses the device-specific text and shows the checkbox
                    // explicitly. Its checkbox state is stored whatever the answer.
                    CopyInformWindow ciw = new CopyInformWindow();
                    ciw.textcontent.Text = CalleVex.Common.Resources.Res.IEW_OPENFROMDEVICEMSG;
                    ciw.seeanymorecheck.Visibility = Visibility.Visible;

                    MessageBoxFrame mw = new MessageBoxFrame(ciw, CalleVex.Common.Resources.Res.IEW_MainTitle);

                    WidgetEventAgent.PopupSubFrame(mainui, mw, true);

                    SaveDontSeeAnyMoreOption(ciw.seeanymorecheck.IsChecked);

                    if (mw.ReturnMessageBoxResult != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    // The original device path and device are recorded before the load starts, so
                    // a later Save can find and write back to the device file. The expanded resize
                    // panel is collapsed first, as elsewhere in this file before a load or save.
                    OriginalDeviceImageName = ofw.FileName;
                    if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && mainui.ModifyView.ResizeItem.IsExpanded)
                        mainui.ModifyView.ResizeItem.IsExpanded = false;
                    OpenDeviceObj = devicemenu;
                    bopendevice = true;
                    mainui.ImageCanvas.BeginOpenFile(path_temp);



                }
                else
                {
                    // Flag not set: the notice is shown before any copying, and the checkbox state
                    // is saved regardless of the answer.
                    CopyInformWindow ciw = new CopyInformWindow();

                    MessageBoxFrame mw = new MessageBoxFrame(ciw, CalleVex.Common.Resources.Res.IEW_MainTitle);

                    WidgetEventAgent.PopupSubFrame(mainui, mw, true);

                    SaveDontSeeAnyMoreOption(ciw.seeanymorecheck.IsChecked);

                    // Only a Yes answer copies the file and opens the local copy with the device
                    // state recorded.
                    if (mw.ReturnMessageBoxResult == MessageBoxResult.Yes)
                    {


                        StringBuilder Temppath = new StringBuilder(256);
                        string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        Temppath.Append(strAppData);
                        Temppath.Append(@"\Quavilor\Kies\ImageEditor\");

                        DirectoryInfo dir_info = new DirectoryInfo(Temppath.ToString());
                        dir_info.Create();
                        int Pos = ofw.FileName.LastIndexOf('\\');
                        string FilePath = ofw.FileName.Substring(Pos + 1);
                        Temppath.Append(FilePath);
                        string path_temp = Temppath.ToString();
                        FileInfo fi = new FileInfo(ofw.FileName);
                        fi.CopyTo(path_temp, true);
                        OriginalDeviceImageName = ofw.FileName;
                        if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && mainui.ModifyView.ResizeItem.IsExpanded)
                            mainui.ModifyView.ResizeItem.IsExpanded = false;
                        OpenDeviceObj = devicemenu;
                        bopendevice = true;




                        mainui.ImageCanvas.BeginOpenFile(path_temp);



                    }
                    else
                    {
                        // Declining the notice opens nothing and clears any previous device state.
                        bopendevice = false;
                        OpenDeviceObj = null;
                    }

                }

            }
        }

        /// <summary>
        /// Handles both Save menu items. Save writes over the current file after checks and
        /// confirmation, then reloads it and registers it in the photo database. Save As hands off
        /// to SaveAsFileToMyCom.
        /// </summary>
        private void SaveFileToCom(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            MenuItem mi = sender as MenuItem;
            string miString = mi.Header as string;
            // The item is identified by its Header text matching a resource string, so the headers
            // set in the constructor must stay equal to these resources.
            if (miString == CalleVex.Common.Resources.Res.IEW_SAVE)
            {
                string _imagename = this.mainui.ImageCanvas.ImageName;

                if (_imagename != null)
                {
                    FileInfo fi = new FileInfo(_imagename);

                    // For an image opened from a device, the device must still be connected before
                    // writing back. If no device-management service resolves, these checks are
                    // skipped and the save goes to the local working copy.
                    if (this.OpenDeviceObj != null)
                    {
                        IDeviceManagement mgr = ServiceManager.Resolve<IDeviceManagement>();

                        if (mgr != null)
                        {
                            if (mgr.DeviceList.Count > 0)
                            {
                                bool _matchdevice = false;
                                DeviceMenu _dm;
                                // A DeviceMenu is rebuilt for each connected device from its first
                                // connection and the drive letters stored under "\DeviceDB\" plus
                                // the connection ID. Every device must therefore have at least one
                                // connection.
                                foreach (IDevice _d in mgr.DeviceList)
                                {

                                    _dm = new DeviceMenu();
                                    _dm.DeviceID = _d.DeviceConnectionList[0].DeviceConnectionID;
                                    _dm.DeviceName = _d.ModelName;
                                    _dm.DeviceType = _d.DeviceConnectionList[0].TypeOfDevice;
                                    _dm.Drive = CalleVex.Common.Util.RegistryManager.GetData(@"\DeviceDB\" + _dm.DeviceID, "Drive");
                                    _dm.InternalDrive = CalleVex.Common.Util.RegistryManager.GetData(@"\DeviceDB\" + _dm.DeviceID, "InternalDrive");
                                    _dm.ExternalDrive = CalleVex.Common.Util.RegistryManager.GetData(@"\DeviceDB\" + _dm.DeviceID, "ExternalDrive");
                                    // A device matches on model name, external drive and internal
                                    // drive. DeviceID and the single Drive value play no part in
                                    // the match.
                                    if (this.OpenDeviceObj.DeviceName == _dm.DeviceName && this.OpenDeviceObj.ExternalDrive == _dm.ExternalDrive && this.OpenDeviceObj.InternalDrive == _dm.InternalDrive)
                                    {
                                        _matchdevice = true;
                                        break;
                                    }

                                }

                                // No match means the device is gone. Yes drops the device link and
                                // falls back to Save As. No cancels. On a match the save target
                                // becomes the original path on the device.
                                if (_matchdevice == false)
                                {
                                    if (WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_DEVICEDISCONNECT, CalleVex.Common.Resources.Res.IEW_MainTitle, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                                    {
                                        OpenDeviceObj = null;
                                        OriginalDeviceImageName = "";
                                        DeviceMenuList.Clear();
                                        SaveAsFileToMyCom();
                                        return;
                                    }

                                    else
                                        return;

                                }

                                else
                                    _imagename = OriginalDeviceImageName;


                            }
                            else
                            {
                                // No devices connected at all: the same disconnect prompt and
                                // fallback as when no device matches.
                                if (WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_DEVICEDISCONNECT, CalleVex.Common.Resources.Res.IEW_MainTitle, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                                {
                                    OpenDeviceObj = null;
                                    OriginalDeviceImageName = "";
                                    DeviceMenuList.Clear();
                                    SaveAsFileToMyCom();
                                    return;
                                }

                                else
                                    return;


                            }

                        }


                    }

                    // The read-only check looks at the local working file named by ImageName, not
                    // at the device path chosen above.
                    if (fi.IsReadOnly == true)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_FILEREADONLYMSG, CalleVex.Common.Resources.Res.IEW_MainTitle);
                        return;
                    }

                    // The format comes from the extension of the local file, compared in upper
                    // case. Extensions other than .JPG, .BMP, .GIF and .PNG, such as .JPEG, leave
                    // the format null when it is passed to SaveImage.
                    System.Drawing.Imaging.ImageFormat _ImageFormat = null;
                    if (fi.Extension.ToUpper() == ".JPG")
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    else if (fi.Extension.ToUpper() == ".BMP")
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    else if (fi.Extension.ToUpper() == ".GIF")
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                    else if (fi.Extension.ToUpper() == ".PNG")
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Png;

                    // Only an explicit Yes proceeds. No, Cancel or a dismissed box (None) abandons
                    // the save.
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_OVERWRITEMESSAGE, CalleVex.Common.Resources.Res.IEW_MainTitle, MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.No || result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
                        return;

                    if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && mainui.ModifyView.ResizeItem.IsExpanded)
                        mainui.ModifyView.ResizeItem.IsExpanded = false;
                    bool bsave;
                    // Device case: the image is written twice, first to the original device path
                    // and then to the local working file, with a different last flag on each call.
                    // The reload below then uses the local file. Either failed write stops the
                    // save before anything is reloaded.
                    if (OpenDeviceObj != null)
                    {
                        bsave = mainui.detailCanvas.SaveImage(_imagename, _ImageFormat, false);
                        if (!bsave)
                            return;
                        bsave = mainui.detailCanvas.SaveImage(this.mainui.ImageCanvas.ImageName, _ImageFormat, true);
                        if (!bsave)
                            return;
                        _imagename = this.mainui.ImageCanvas.ImageName;

                    }
                    else
                    {
                        bsave = mainui.detailCanvas.SaveImage(_imagename, _ImageFormat, true);
                        if (!bsave)
                            return;
                    }

                    // After a successful write the canvas is reset and reloaded from the saved
                    // file, and MakeLastImageData is called on the canvas. IsSaved is then raised.
                    mainui.ImageCanvas.InitializeCanvas();
                    mainui.ImageCanvas.OpenNewFileName(_imagename);
                    mainui.ImageCanvas.MakeLastImageData();
                    ImageEditorCommonSettings.IsSaved = true;

                    // If the photo's metadata can be read, it is added to the shared photo table,
                    // the table is refreshed and a MediaDataChange event is sent to the photo
                    // destination. When GetPhotoInfo fails, the save still stands but nothing is
                    // registered.
                    MediaFileManager mfm = new MediaFileManager();
                    PhotoInfo info = new PhotoInfo(_imagename);
                    if (mfm.GetPhotoInfo(ref info))
                    {
                        CalleVex.Common.Data.DBManager.Instance.AddPhoto(info, true);
                        CalleVex.Common.Data.DBManager.Instance.UpdateTable(CalleVex.Common.Data.DBManager._tableEnum.PHOTO);
                        WidgetEventAgent.CallEvent(this, new WidgetEventArgs() { EventName = WidgetEventName.MediaDataChange, Destination = WidgetEventDestination.PHOTO });

                    }

                }

            }
            else if (miString == CalleVex.Common.Resources.Res.IEW_SAVEAS)
            {
                SaveAsFileToMyCom();
            }
        }

        private void SaveAsFileToDevice(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
        }




        private void OnClickSaveAsMyCom(object sender, RoutedEventArgs e)
        {
            SaveAsFileToMyCom();
        }
        /// <summary>
        /// The three click handlers below read the clicked element from OriginalSource and dispatch
        /// on its upper-cased Name. A button named "OpenBtn", for example, arrives as "OPENBTN".
        /// </summary>
        private void OnePathButton_Click(object sender, RoutedEventArgs e)
        {
            OnePathButton SourceBtn = e.OriginalSource as OnePathButton;
            if (SourceBtn != null)
                ImageEditorExecute(SourceBtn.Name.ToUpper());
        }
        private void btnGroupStyle_Click(object sender, RoutedEventArgs e)
        {
            btnGroupStyle SourceBtn = e.OriginalSource as btnGroupStyle;
            if (SourceBtn != null)
                ImageEditorExecute(SourceBtn.Name.ToUpper());
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button SourceBtn = e.OriginalSource as Button;
            if (SourceBtn != null)
                ImageEditorExecute(SourceBtn.Name.ToUpper());
        }
        /// <summary>
        /// Maps an upper-cased button name to a toolbar action. Names that match no branch do
        /// nothing, and nothing runs while mainui is null.
        /// </summary>
        private void ImageEditorExecute(string btnname)
        {

            if (mainui == null) return;

            // KillBlurTimer runs before the open dialog is shown.
            if (btnname == "OPENBTN")
            {
                this.KillBlurTimer();
                OpenFileFromMyCom();
            }

            else if (btnname == "SAVETOCOMBTN")
            {
                // Save opens the two-item menu below the button instead of saving directly. The
                // choice then arrives in SaveFileToCom.
                SavetoComBtn.ContextMenu.Visibility = Visibility.Visible;
                SavetoComBtn.ContextMenu.PlacementTarget = SavetoComBtn;
                SavetoComBtn.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                ContextMenuService.SetPlacement(SavetoComBtn, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                SavetoComBtn.ContextMenu.IsOpen = true;
                return;
            }
            else if (btnname == "REVERTBTN")
            {
                // Revert discards the canvas state and reloads the current file from disk.
                // bReverting is raised first so the canvas can tell this reload apart from a
                // normal open.
                string _rimagename = this.mainui.ImageCanvas.ImageName;
                mainui.ImageCanvas.bReverting = true;
                mainui.ImageCanvas.InitializeCanvas();
                mainui.ImageCanvas.OpenNewFileName(_rimagename);

            }
            else if (btnname == "UNDOBTN")
            {
                // Undo and redo ask the history manager again before acting, so a click that comes
                // in while the button is still enabled does nothing once no step is left.
                bool _candoundo = this.mainui.historyManage.CanUndo;
                if (!_candoundo)
                    return;
                mainui.Undo();
            }
            else if (btnname == "REDOBTN")
            {
                bool _candoredo = this.mainui.historyManage.CanRedo;
                if (!_candoredo)
                    return;
                mainui.Redo();

            }
            else if (btnname == "ORIGINALBTN")
            {
                mainui.ImageCanvas.SeeOriginal();
                return;
            }

        }

        /// <summary>
        /// Writes the current image as a BMP to the given file and returns whether it worked. A
        /// null name skips the save and still returns true, while a missing host returns false.
        /// </summary>
        public bool SaveAsImageonPrinting(string filename)
        {
            if (this.mainui == null) return false;
            if (filename != null)
            {
                if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && mainui.ModifyView.ResizeItem.IsExpanded)
                    mainui.ModifyView.ResizeItem.IsExpanded = false;
                // The last flag is false here, as for a new Save As target.
                bool bsave = mainui.detailCanvas.SaveImage(filename, System.Drawing.Imaging.ImageFormat.Bmp, false);
                if (!bsave)
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Runs the modal Save As dialog and checks the chosen path. The image is written only if
        /// the path has an allowed extension and is not on the first CD-ROM drive found. An
        /// existing file is overwritten and reopened; a new file becomes the editor's current name.
        /// </summary>
        private void SaveAsFileToMyCom()
        {
            if (mainui == null) return;
            SaveFileWindow sfw = new SaveFileWindow();
            // Five filter entries, in this order: JPG, JPEG, BMP, GIF, PNG.
            sfw.Filter = "JPG file (*.JPG)|*.JPG|JPEG file (*.JPEG)|*.JPEG|BMP file (*.BMP)|*.BMP|GIF file (*.GIF)|*.GIF|PNG file (*.PNG)|*.PNG";
            FileWindow.InitialDirectory = CalleVex.Common.Util.RegistryManager.GetDownloadPhotoFolderPath();

            MessageBoxFrame mwf = new MessageBoxFrame(sfw, CalleVex.Common.Resources.Res.IEW_SAVEAS);

            WidgetEventAgent.PopupSubFrame(mainui, mwf, true);

            if (mwf.ReturnMessageBoxResult == MessageBoxResult.OK)
            {


                string _savepath = sfw.FileName;
                // A null name is reported with the same invalid-format message as a wrong
                // extension.
                if (_savepath == null)
                {
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_IVALID_FORMAT, CalleVex.Common.Resources.Res.IEW_MainTitle);
                    return;
                }
                // Takes the text after the last dot and upper-cases it. For example
                // "C:\Pics\a.jpeg" gives "JPEG", which is accepted. A name without a dot yields
                // the whole path, which fails the check.
                string _fileext = _savepath.Substring(_savepath.LastIndexOf('.') + 1);
                _fileext = _fileext.ToUpper();
                if (_fileext != "JPG" && _fileext != "JPEG" && _fileext != "BMP" && _fileext != "GIF" && _fileext != "PNG")
                {
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_IVALID_FORMAT, CalleVex.Common.Resources.Res.IEW_MainTitle);
                    return;
                }



                // Only the first CD-ROM drive that GetDrives reports is checked. Its letter is
                // compared with the first character of the save path, so with a CD-ROM at "D:\" a
                // path like "D:\x.jpg" is refused.
                DriveInfo cdromInfo = null;
                DriveInfo[] _driveinfos = DriveInfo.GetDrives();
                foreach (DriveInfo _driveinfo in _driveinfos)
                {
                    if (_driveinfo.DriveType == DriveType.CDRom)
                    {
                        cdromInfo = _driveinfo;
                        break;
                    }
                }
                if (cdromInfo != null)
                {
                    string _diskchar = _savepath.Substring(0, 1);
                    if (cdromInfo.Name.Substring(0, 1) == _diskchar)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.IEW_CANNOTSAVETOCDROM, CalleVex.Common.Resources.Res.IEW_MainTitle);
                        return;
                    }
                }


                // The format is chosen from the dialog's filter index, not from the typed
                // extension. Index 0 or 1 means JPEG, 2 BMP, 3 GIF and 4 PNG. Any other index
                // leaves the format null.
                System.Drawing.Imaging.ImageFormat _ImageFormat = null;
                switch (sfw.FilterIndex)
                {
                    case 0:
                    case 1:
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                    case 2:
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case 3:
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                        break;
                    case 4:
                        _ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                        break;
                }
                // Overwriting an existing file saves with the last flag set to true and reopens it
                // by name. A new file saves with false and is only renamed in the canvas. The
                // resize panel is collapsed only before writing a new file.
                FileInfo fi = new FileInfo(_savepath);
                if (fi.Exists)
                {
                    bool bsave = mainui.detailCanvas.SaveImage(_savepath, _ImageFormat, true);
                    if (!bsave) return;

                    mainui.ImageCanvas.OpenNewFileName(_savepath);
                    ImageEditorCommonSettings.IsSaved = true;
                }
                else
                {
                    if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && mainui.ModifyView.ResizeItem.IsExpanded)
                        mainui.ModifyView.ResizeItem.IsExpanded = false;

                    bool bsave = mainui.detailCanvas.SaveImage(_savepath, _ImageFormat, false);
                    if (!bsave) return;

                    ImageEditorCommonSettings.IsSaved = true;
                    mainui.ImageCanvas.SetNewImageNameAfterSaveAs(_savepath);
                }



            }



        }

        /// <summary>
        /// Reports whether a connection is usable. Every path returns true; an exception while
        /// reading TypeOfDevice is shown as a stack trace and the method still returns true.
        /// </summary>
        private bool IsValidDevice(IDeviceConnection connection)
        {
            try
            {
                if (connection.TypeOfDevice == ConnectedDeviceType.IFC)
                    return true;
            }
            catch (Exception ex)
            {
                WidgetEventAgent.MessageBoxPopup(this, ex.StackTrace, CalleVex.Common.Resources.Res.IEW_MainTitle);
            }
            return true;
        }

        #region Eventhandler
        /// <summary>
        /// Reacts to a menu item whose header is the literal "My Computer" and passes a command
        /// name on to ImageEditorExecute. Any exception, including a failed cast of OriginalSource,
        /// is shown as its stack trace.
        /// </summary>
        private void ui_openmenuItem_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                MenuItem _item = (MenuItem)e.OriginalSource;

                if (_item.Header.ToString() == "My Computer")
                    ImageEditorExecute("OPN_MYCOM");
            }
            catch (Exception ex)
            {

                WidgetEventAgent.MessageBoxPopup(this, ex.StackTrace, CalleVex.Common.Resources.Res.IEW_MainTitle);
            }

        }

        /// <summary>
        /// Reads the clicked item's header and takes no other action. Exceptions are shown as their
        /// stack trace.
        /// </summary>
        private void ui_saveasmenuItem_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                MenuItem _item = (MenuItem)e.OriginalSource;

                _item.Header.ToString();
            }

            catch (Exception ex)
            {

                WidgetEventAgent.MessageBoxPopup(this, ex.StackTrace, CalleVex.Common.Resources.Res.IEW_MainTitle);
            }

        }
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {

        }

        private void _openmenuDatas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void _saveasmenuDatas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
        #endregion
    }
}
