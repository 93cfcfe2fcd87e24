/*
 * Hosts the image editor's main view: it hands every child view a back-reference to itself, keeps
 * the editing controls disabled until an image is open, and sends every way of opening a file to
 * ImageCanvas.BeginOpenFile. Those ways are widget events, drag-and-drop and finished uploads, and
 * each opens only the first path after sorting. Undo and Redo run between historyManage,
 * ImageCanvas and detailCanvas in a fixed order. The three tabs share curSelectedTab so the tab
 * being left can collapse its expanders. Imagebase_Loaded subscribes to the parent frame's events.
 * MainSubFrame_PreviewClose may ask to save, then removes those subscriptions, empties the history
 * and releases the child views.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Widget.ImageEditor.CustomControl;
using CalleVex.Widget.ImageEditor.Helper;
using CalleVex.Common.Util;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using CalleVex.Common.Resources;
using Drawing = System.Drawing;
using CalleVex.Common.Interfaces.FileService;

using Imaging = System.Drawing.Imaging;

using System.Windows.Threading;

using CalleVex.Services.FileServiceImpl;
namespace CalleVex.Widget.ImageEditor
{
    /// <summary>
    /// ImageBase.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageBase : UserControl
    {
        /// <summary>
        /// Undo, Redo and the close teardown call into it with this control as argument;
        /// ImageBase_Unloaded sets it to null, so none of those may run after unload.
        /// </summary>
        public HistoryManage historyManage;  //Manage UnDo, ReDo issue
        /// <summary>
        /// Owning widget; its MainSubFrame supplies the title used when printing, the subtitle set
        /// on rename, and the close, select and key events handled here.
        /// </summary>
        private ImageEditorWidget _parent;

        /// <summary>
        /// Subscribed to the static WidgetEventAgent.WidgetEventCalled in InitializeEventHandler.
        /// Because a static event keeps this control reachable, both MainSubFrame_PreviewClose and
        /// SubFrame_Closed remove it.
        /// </summary>
        WidgetEventHandler _widgetEventHandler;
        /// <summary>
        /// OnRenderSizeChanged falls back to 600 x 400 when the control's width or height is zero
        /// or the height does not exceed the top button bar.
        /// </summary>
        private int DEFAULTWIDTH = 600;   //Value for setting default size of the ImageEditor
        private int DEFAULTHEIGHT = 400;

        /// <summary>
        /// The tab handlers copy one of these into RightMenuCol.MinWidth: 120 when the tab's scroll
        /// view is hidden, 220 when it is visible.
        /// </summary>
        public int THUMBLISTMINWID = 120;     // Minimum width of the ThumbNailView
        public int MENULISTMINWID = 220;      // Minimum width of the MenuListView

        /// <summary>
        /// The tab handlers read this before overwriting it, so closeAllExpanders collapses the tab
        /// being left rather than the one being entered.
        /// </summary>
        public SELECTEDTAB curSelectedTab;   //Which Tab is selected   -  Easy Modify - Color Effect - Decorate 

        /// <summary>
        /// Pending uploads; AddUploadCompleteItem matches a finished job to its item by reference,
        /// and FileXferFrame_Closed empties the list.
        /// </summary>
        public ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();


#region ImageEditting -  ScaleChangedDelegate

        /// <summary>
        /// Receives the previous and the new horizontal scale only; the vertical scale is not
        /// reported.
        /// </summary>
        public delegate void ScaleChangedDelegate(double oldScale, double newScale);

        public event ImageBase.ScaleChangedDelegate ScaleChanged;

        /// <summary>
        /// Reads and writes the canvas scale transform as one point, with X as ScaleX and Y as
        /// ScaleY.
        /// </summary>
        public Point ImageCanvasScale
        {
            get
            {
                return new Point(this.ImageCanvas_ScaleTransform.ScaleX, this.ImageCanvas_ScaleTransform.ScaleY);
            }
            set
            {
                // The old X is captured before either axis changes. Going from (1.0, 1.0) to (0.5,
                // 0.5) raises ScaleChanged(1.0, 0.5). The event is raised even when the new value
                // equals the old one.
                double oldScale = this.ImageCanvas_ScaleTransform.ScaleX;
                this.ImageCanvas_ScaleTransform.ScaleX = value.X;
                this.ImageCanvas_ScaleTransform.ScaleY = value.Y;
                if (this.ScaleChanged != null)
                {
                    this.ScaleChanged(oldScale, value.X);
                }
            }
        }

        /// <summary>
        /// Passes straight through to the rotate transform's angle in degrees; unlike the scale
        /// property it raises no event.
        /// </summary>
        public double ImageCanvasRotation
        {
            get
            {
                return this.ImageCanvas_RotateTransform.Angle;
            }

            set
            {
                this.ImageCanvas_RotateTransform.Angle = value;
            }
        }

        #endregion


        #region ImageEdditing -  ImageName Changed


        /// <summary>
        /// A bubbling routed event. The constructor attaches ImageBase_ImageNameChanged to it so
        /// the frame subtitle follows the open image's name.
        /// </summary>
        public static readonly RoutedEvent ImageNameChangedEvent = EventManager.RegisterRoutedEvent("ImageNameChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImageBase));
        public event RoutedEventHandler ImageNameChanged
        {
            add { AddHandler(ImageBase.ImageNameChangedEvent, value); }
            remove { RemoveHandler(ImageBase.ImageNameChangedEvent, value); }
        }

        #endregion



      

        
        /// <summary>
        /// Initializes a new instance of the ImageEditor class.
        /// </summary>
        public ImageBase(ImageEditorWidget parent)
        {

            // Must run first, because it creates every named child that the following lines wire
            // up.
            InitializeComponent();
            

            _parent = parent;

            // Each editor instance has its own history; MainSubFrame_PreviewClose empties it when
            // the frame closes.
            this.historyManage = new CalleVex.Widget.ImageEditor.Helper.HistoryManage();

            //Set the MainUi Windows in the ichild controls
            this.ImageCanvas.MainUI = this;
            this.detailCanvas.MainUI = this;
            this.ColorAdustView.MainUI = this;
            this.detailFunctionView.MainUI = this;

            this.topButtonBar.MainUI = this;

            this.thumbNailView.MainUI = this;
            this.FilterView.MainUI = this;
            this.ModifyView.MainUI = this;

            // Expanding or collapsing the sticker menu only toggles
            // detailCanvas.IsStikerMenuExpanded through the two handlers below.
            this.ModifyView.StickerItem.MainUI = this;
            this.ModifyView.StickerItem.Expanded += new RoutedEventHandler(StickerMenu_Expanded);
            this.ModifyView.StickerItem.Collapsed += new RoutedEventHandler(StickerMenu_Collapsed);
            this.EasyModifyList.MainUI = this;
            this.ColorModifyList.MainUI = this;
            this.DecorateList.MainUI = this;
            this.InformText.MainUI = this;

            // The control starts with saving, revert, original view, print and the tabs disabled
            // and the information text shown; EnableButtons reverses this once an image is open.
            InitializeButtons();

            // Registers the drop and widget-event handlers. The frame's close, select and key
            // handlers are attached later, in Imagebase_Loaded.
            InitializeEventHandler();

            this.ImageNameChanged += new RoutedEventHandler(ImageBase_ImageNameChanged);

            PrintBtn.ToolTip = Res.IEW_TOOLTIP_PRINT;

            this.EasyModifyTab.Header = Res.IEW_EASYTAB;
            this.ColorEffectTab.Header = Res.IEW_COLORTAB;
            this.DecorateTab.Header = Res.IEW_DECORATETAB;

            // Each list gets an icon, converted from a resource bitmap to a BitmapSource, paired
            // with its localized label.
            LoadEasyModifyList();
            LoadColorModifyList();
            LoadDecorateList();

            // EASYMODIFY is the starting tab, so the first tab switch collapses the easy-modify
            // expanders.
            curSelectedTab = SELECTEDTAB.EASYMODIFY;   //Set the EasyModify view as Default

        }

        /// <summary>
        /// Puts the view into its no-image state: the top buttons and print are disabled, the tabs
        /// are locked and the information text is shown.
        /// </summary>
        public void InitializeButtons()
        {
            

            topButtonBar.SavetoComBtn.IsEnabled = false;

            topButtonBar.RevertBtn.IsEnabled = false;   //Make the Revert Button disable
            topButtonBar.UndoBtn.IsEnabled = false;     //Make the Undo Button disable
            topButtonBar.RedoBtn.IsEnabled = false;     //Make the Redo Button disable
            topButtonBar.OriginalBtn.IsEnabled = false;

            PrintBtn.IsEnabled = false;        //Make Print Icon's Button disable

            this.InformText.Visibility = System.Windows.Visibility.Visible;
            this.tabControl1.IsEnabled = false;

        }

        /// <summary>
        /// Undo and Redo buttons are not touched here. Revert follows topButtonBar.CanUndo, so a
        /// freshly opened image with no undo history keeps Revert disabled.
        /// </summary>
        public void EnableButtons()
        {

            topButtonBar.SavetoComBtn.IsEnabled = true;

            if (!topButtonBar.CanUndo)  // 16.06.2011 ImageEditor Issue : The image generated after the magic-wand command is opened again , however the undo button is still enabled.
                topButtonBar.RevertBtn.IsEnabled = false;   //Make the Revert Button disable
            else
                topButtonBar.RevertBtn.IsEnabled = true;   //Make the Revert Button Enable

            topButtonBar.OriginalBtn.IsEnabled = true;

            PrintBtn.IsEnabled = true;        //Make Print Icon's Button Enable

            this.InformText.Visibility = System.Windows.Visibility.Hidden;
            this.tabControl1.IsEnabled = true;
        }

        private void StickerMenu_Collapsed(object sender, RoutedEventArgs e)
        {
            this.detailCanvas.IsStikerMenuExpanded = false;
        }

        private void StickerMenu_Expanded(object sender, RoutedEventArgs e)
        {
            this.detailCanvas.IsStikerMenuExpanded = true;
        }

        /// <summary>
        /// Fills the easy-modify tab in a fixed order: exposure, crop, resize, rotate, partial
        /// mosaic, text, frame, sticker.
        /// </summary>
        private void LoadEasyModifyList()
        {
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_exposure), Res.IEW_EXPOSURE);   //Brightness & Contrast
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_cut), Res.IEW_CROP);     //Crop
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_resize), Res.IEW_RESIZE);  //Resize
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_rotate), Res.IEW_ROTATE);   //Rotate
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_mosaic), Res.IEW_EASY_PARTIALMOSAIC);   //PartialMosaic
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_text), Res.IEW_TEXT);    //Text
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_frame), Res.IEW_FRAME);   //Frame
            this.EasyModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.easy_sticker), Res.IEW_STICKER);  //Stricker
        }

        /// <summary>
        /// Fills the colour tab: brightness, contrast, saturation, hue, colour temperature.
        /// </summary>
        private void LoadColorModifyList()
        {
            this.ColorModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_bright), Res.IEW_BRIGHT);   //Brightness
            this.ColorModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_contrast), Res.IEW_CONTRAST);     //Contrast
            this.ColorModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_saturation), Res.IEW_SATURATION);  //Saturation
            this.ColorModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_hue), Res.IEW_HUE);   //Hue
            this.ColorModifyList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_temperature), Res.IEW_COLORTEMPERATURE);   //Temperature
        }

        /// <summary>
        /// Fills the decorate tab with the eight effect entries.
        /// </summary>
        private void LoadDecorateList()
        {
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_softfilter), Res.IEW_EFFECT_SOFTFILTER);     //SoftFilter
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_sharpen), Res.IEW_EFFECT_SHARPEN);     //Sharppen
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_coloraccent), Res.IEW_EFFECT_ACCENT);     // Color Accent
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_film), Res.IEW_EFFECT_FILM);     //Film
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_sketch), Res.IEW_EFFECT_SKETCH);     //PencilSketch
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_gray), Res.IEW_EFFECT_GRAY);    //Gray
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_duotone), Res.IEW_EFFECT_DUOTONE);     //DuoTone
            this.DecorateList.AddNewItem(CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_oilpainting), Res.IEW_PAINT);     //Paint
        }

        /// <summary>
        /// Runs before the frame closes. Setting args.ContinueEvent to false stops the close and
        /// also skips all the teardown below, so the editor stays fully wired. Teardown runs only
        /// when nothing was changed, when the image was already saved, when the user answers No, or
        /// after a successful save.
        /// </summary>
        private void MainSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            // The prompt needs at least one undo entry and an open image; with an empty history or
            // no image, the editor goes straight to teardown.
            if (this.historyManage.undoCount >= 1 && this.ImageCanvas.OpenImageData != null)    //Check if histroy is modified
            {
                // ImageEditorCommonSettings.IsSaved is a shared flag; when it is true the prompt
                // is skipped even though the history holds edits.
                bool res = ImageEditorCommonSettings.IsSaved;
                if (res == false) // 원본이미지 저장여부 구분 flag
                {
                    // Yes leads to a save dialog, No falls through to teardown, and Cancel or a
                    // dismissed box (None) aborts the close.
                    MessageBoxResult messageBoxResult = WidgetEventAgent.MessageBoxPopup(this, Res.IEW_CLOSINGMESSAGE, Res.IEW_MainTitle, MessageBoxOption.YesNoCancel); //UI PopUp in order to determine whether previous image should be saved?
                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        //For JPEG Format
                        SaveFileWindow dlg = new SaveFileWindow();
                        // The filter order fixes the mapping in the switch below: entries 0 and 1
                        // are JPEG, 2 is BMP, 3 is GIF and 4 is PNG.
                        dlg.Filter = "JPG file (*.JPG)|*.JPG|JPEG file (*.JPEG)|*.JPEG|BMP file (*.BMP)|*.BMP|GIF file (*.GIF)|*.GIF|PNG file (*.PNG)|*.PNG";
                        // The dialog starts in the download photo folder read from
                        // RegistryManager.
                        SaveFileWindow.InitialDirectory = RegistryManager.GetDownloadPhotoFolderPath();
                        MessageBoxFrame saveFileWindowFrame = new MessageBoxFrame(dlg, Res.CMN_SaveAs);
                        WidgetEventAgent.PopupSubFrame(this, saveFileWindowFrame, true);

                        // Any result other than OK from the save frame aborts the close in the
                        // else branch.
                        if (saveFileWindowFrame.ReturnMessageBoxResult == System.Windows.MessageBoxResult.OK)
                        {
                            // An expanded resize option is collapsed before saving the image.
                            string fileName = dlg.FileName;

                            //Collapse the ResizeView if it is expanded
                            if (detailCanvas.ModifyOption == SELECTEDMENU.RESIZE && this.ModifyView.ResizeItem.IsExpanded == true)
                            {
                                this.ModifyView.ResizeItem.IsExpanded = false;
                            }

                            //Check the type of the imageformat
                            Imaging.ImageFormat imgformat = null;
                            // A FilterIndex outside 0 to 4 leaves imgformat null when it is passed
                            // to SaveImage.
                            switch (dlg.FilterIndex)
                            {
                                case 0:
                                case 1:
                                    imgformat = Imaging.ImageFormat.Jpeg;
                                    break;
                                case 2:
                                    imgformat = Imaging.ImageFormat.Bmp;
                                    break;
                                case 3:
                                    imgformat = Imaging.ImageFormat.Gif;
                                    break;
                                case 4:
                                    imgformat = Imaging.ImageFormat.Png;
                                    break;
                            }

                            // A failed save keeps the frame open, so the edits are not lost.
                            bool bSave = detailCanvas.SaveImage(fileName, imgformat, false);
                            if (!bSave)
                            {
                                args.ContinueEvent = false;
                                return;
                            }

                            // Marks the image as saved in the shared settings.
                            ImageEditorCommonSettings.IsSaved = true;
                        }
                        else
                        {
                            // Leaving the save dialog without OK cancels the whole close.
                            args.ContinueEvent = false;
                            return;
                        }
                    }
                    else if (messageBoxResult == MessageBoxResult.No)
                    {

                    }
                    else if (messageBoxResult == MessageBoxResult.Cancel || messageBoxResult == MessageBoxResult.None)
                    {
                        // Cancel or no answer leaves the editor open with its history intact.
                        args.ContinueEvent = false;
                        return;
                    }
                }
            }

            // Removes every subscription this control made, so the frame, the static
            // WidgetEventAgent and the drop source no longer call into a closed editor.
            this.ImageNameChanged -= new RoutedEventHandler(ImageBase_ImageNameChanged);   // reference remove
            this.Drop -= OnWindow_Drop; //// 2014.07.07 - drop override
            _parent.MainSubFrame.PreviewClose -= new FeedbackEventHandler(MainSubFrame_PreviewClose);
            _parent.MainSubFrame.SubFrameKeyDown -= MainSubFrame_SubFrameKeyDown;
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;                // reference remove
            _parent.MainSubFrame.SubFrameSelect -= MainSubFrame_SubFrameSelect;       // reference remove

            // Both stacks are emptied, with this control passed in, before DeleteList; a reopened
            // editor starts with no history.
            this.historyManage.RemoveAllRedoStack(this);    //remove all redos
            this.historyManage.RemoveAllUndoStack(this);    //remove all undos
            this.historyManage.DeleteList();                

            // Resets the detail canvas so effect views from this session do not show when the
            // editor reopens.
            this.detailCanvas.InitializeCanvas();           // EffectView Remove

            // 2014.07.07 - 재오픈시 effectCanvas 이상현상 수정을 위해 릴리즈 코드 추가
            this.ModifyView.ReleaseEvent();
            // Each child view releases its own event subscriptions; without this, the effect
            // canvas showed stale state after the editor was reopened.
            this.ColorAdustView.ReleaseEvent();
            this.FilterView.ReleaseEvent();
            this.framecanvas.ReleaseEvent();
            this.thumbNailView.ReleaseEvent();
        }

        //Change Image Name
        void ImageBase_ImageNameChanged(object sender, RoutedEventArgs e)
        {
            // Keeps only the part after the last backslash. For "photos\a.png" LastIndexOf gives 6
            // and the subtitle becomes " |  a.png". A name without a backslash gives -1 + 1 = 0,
            // so the whole name is kept.
            string fileName = this.ImageCanvas.ImageName;   //string fileName  = "xxx.jpg";  
            SubFrame subFrame = _parent.MainSubFrame;       //subFrame = "xxx.png";  
            subFrame.SubTitle = " |  " + fileName.Substring(fileName.LastIndexOf('\\') + 1);  // ==> subFrame= " | xxx.png ";
        }

        private void InitializeEventHandler()
        {

            // AllowDrop must be true for Drop to fire on this control.
            this.AllowDrop = true;
            this.Drop += new DragEventHandler(OnWindow_Drop); // 2014.07.07 - 2.0 이후 드랍이벤트 재추가
            // The delegate is stored so that teardown can remove exactly this subscription from
            // the static event.
            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        /// <summary>
        /// Reacts only when both the destination is the image editor and the event is an open-file
        /// request; every other broadcast is ignored.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.ImageEditor &&
                args.EventName == WidgetEventName.ImageEditorOpenFile)
            {
                // The open request carries FilePaths through FileWidgetEventArgs.
                FileWidgetEventArgs targs = args as FileWidgetEventArgs;
                List<string> filePaths = new List<string>();
                foreach (string str in targs.FilePaths)
                {
                    filePaths.Add(str);
                }
                // The paths are sorted with the default string comparer and only the first is
                // opened: for "b.jpg" and "a.jpg", "a.jpg" opens.
                filePaths.Sort();
                if (filePaths.Count > 0)
                {
                    ImageCanvas.BeginOpenFile(filePaths[0]);
                }
            }
        }

        /// <summary>
        /// Accepts four payload kinds, checked in a fixed order: plain file drops, "PhotoManager"
        /// data rows, "ListFormat" file objects and "ImageViewer" file objects. Each branch builds
        /// a path list, sorts it and opens only the first entry, so dropping several images opens a
        /// single one.
        /// </summary>
        private void OnWindow_Drop(object sender, DragEventArgs e)
        {
            // The reported effect is reset to None before any branch runs.
            e.Effects = DragDropEffects.None;


            // Shell file drops are checked first, so a payload that also carries a custom format
            // is treated as a plain file drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] arr = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                List<string> filePaths = new List<string>();
                foreach (string str in arr)
                {
                    filePaths.Add(str);
                }
                filePaths.Sort();
                if (filePaths.Count > 0)
                {
                    ImageCanvas.BeginOpenFile(filePaths[0]);
                }
            }
            else if (e.Data.GetDataPresent("PhotoManager"))
            {
                // PhotoManager items are data rows; each row's "FilePath" column gives the path.
                DraggedData draggedData = e.Data.GetData("PhotoManager", true) as DraggedData;
                IList items = draggedData.Data as IList;
                List<string> filePaths = new List<string>();
                if (items != null)
                {

                    string[] fileNames = new string[items.Count];
                    for (int i = 0; i < items.Count; i++)
                    {
                        System.Data.DataRow row = items[i] as System.Data.DataRow;
                        fileNames[i] = row["FilePath"] as string;
                    }

                    foreach (string str in fileNames)
                    {
                        // Null paths and duplicates are dropped before sorting, so the same file
                        // dragged twice is opened once.
                        if (str != null && !filePaths.Contains(str))
                        {
                            filePaths.Add(str);
                        }
                    }
                    filePaths.Sort();
                    if (filePaths.Count > 0)
                    {
                        ImageCanvas.BeginOpenFile(filePaths[0]);
                    }
                }

            }
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                DraggedData draggedData = e.Data.GetData("ListFormat", true) as DraggedData;
                IList items = draggedData.Data as IList;
                DeviceFile_ dev;
                if (items != null)
                {
                    dev = null;

                    // Finds the first item that is a DeviceFile_, or leaves dev null when none is
                    // one; the result is passed to CheckFileList.
                    for (int i = 0; i < items.Count; i++)
                    {
                        IFileSystemObject_ vv = items[i] as IFileSystemObject_;
                        dev = vv as DeviceFile_;
                        if (dev != null)
                            break;
                    }

                    // CheckFileList returns only non-empty FullPath values of IFileSystemObject_
                    // items.
                    string[] fileNames = CheckFileList(items, dev);

                    List<string> filePaths = new List<string>();

                    foreach (string str in fileNames)
                    {
                        if (str != null && !filePaths.Contains(str))
                        {
                            filePaths.Add(str);
                        }
                    }
                    filePaths.Sort();
                    if (filePaths.Count > 0)
                    {
                        ImageCanvas.BeginOpenFile(filePaths[0]);
                    }
                }
            }
            else if (e.Data.GetDataPresent("ImageViewer"))
            {
                // ImageViewer items are IFileSystemObject_ instances whose FullPath supplies the
                // path.
                DraggedData draggedData = e.Data.GetData("ImageViewer", true) as DraggedData;
                IList items2 = draggedData.Data as IList;

                if (items2 != null)
                {
                    string[] fileNames = new string[items2.Count];
                    for (int i = 0; i < items2.Count; i++)
                    {
                        IFileSystemObject_ ifile = items2[i] as IFileSystemObject_;
                        fileNames[i] = ifile.FullPath;
                    }

                    List<string> filePaths = new List<string>();

                    foreach (string str in fileNames)
                    {
                        if (str != null && !filePaths.Contains(str))
                        {
                            filePaths.Add(str);
                        }
                    }
                    filePaths.Sort();
                    if (filePaths.Count > 0)
                    {
                        ImageCanvas.BeginOpenFile(filePaths[0]);
                    }
                }
            }
            // The drop is marked handled whether or not a format matched, so it does not bubble
            // further.
            e.Handled = true;   //drop 후 선택 아이템 이동
        }

        /// <summary>
        /// Builds the path one segment at a time and creates each missing level. "D:\a\b" splits
        /// into "D:", "a" and "b", and the loop checks "D:", then "D:\a", then "D:\a\b". An
        /// existing full path skips the loop entirely.
        /// </summary>
        private void CheckDirectory(string fullPath)
        {
            if (!Directory.Exists(fullPath))
            {
                string[] strs = fullPath.Split('\\');
                string path = string.Empty;
                for (int i = 0; i < strs.Length; i++)
                {
                    path += strs[i];
                    if (!Directory.Exists(path))
                    {
                        DirectoryInfo dirInfo = Directory.CreateDirectory(path);
                    }
                    path += @"\";
                }
            }
        }

        /// <summary>
        /// Closing the transfer frame discards any uploads still pending, so a late job end finds
        /// no matching item.
        /// </summary>
        private void FileXferFrame_Closed(object sender, SubFrameCloseEventArgs e)
        {
            if (_uploadItems.Count > 0)
            {
                _uploadItems.Clear();
            }
        }

        /// <summary>
        /// Only finished jobs ending with no error or a minor error open the uploaded image; other
        /// states and errors are ignored.
        /// </summary>
        private void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // File Transfer End

            if (e.JobInfo.State == JobState.Finished)
            {
                if ((e.JobInfo.Error == JobError.NoError) || (e.JobInfo.Error == JobError.MinorError))
                {
                    AddUploadCompleteItem(sender as IFileJob_);
                }
            }

        }

        /// <summary>
        /// Matches by reference on FileJob, so only the item created for this exact job is opened.
        /// </summary>
        private void AddUploadCompleteItem(IFileJob_ fileJob)
        {

            foreach (UploadItem item in this._uploadItems)
            {
                if (item.FileJob == fileJob)
                {
                    string[] filePaths = new string[1];
                    filePaths[0] = item.FullPath;
                    this._uploadItems.Remove(item);

                    // Image Editor Upload Done
                    ImageCanvas.BeginOpenFile(filePaths[0]);

                    // The break is required, because the item was removed from the collection
                    // being enumerated; continuing the foreach would throw.
                    break;
                }
            }
        }


        /// <summary>
        /// Lists files recursively: a folder's own files come first, then each subfolder's files
        /// depth-first. A folder holding x.jpg and subfolder s with y.jpg yields folder\x.jpg,
        /// folder\s\y.jpg.
        /// </summary>
        private string[] GetSubFileList(string folderName)
        {
			List<string> subFilelist = new List<string>();

            DirectoryInfo di = new DirectoryInfo(folderName);    //폴더를의미
            FileInfo[] infos = di.GetFiles();    //folderName 폴더안에 있는 파일정보를 infos에 가져옴

            foreach(FileInfo file in infos)
            {
                subFilelist.Add(file.FullName);
            }

            DirectoryInfo[] dirs = di.GetDirectories();  //폴더안에 있는 폴더정보폴더
            foreach (DirectoryInfo subDir in dirs)
            {
                subFilelist.AddRange(GetSubFileList(subDir.FullName));
            }
            return subFilelist.ToArray();
        }

        /// <summary>
        /// Removes the same static subscription as the close teardown, for frames closed by another
        /// route.
        /// </summary>
        public void SubFrame_Closed(object sender, SubFrameCloseEventArgs args)
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }

        /// <summary>
        /// Returns true when the OS major version number is 6 or higher.
        /// </summary>
        private bool IsVista()
        {
            OperatingSystem os = Environment.OSVersion;
            Version version = os.Version;
            int major = version.Major;
            if (major < 6)
                return false;
            return true;
        }

        /// <summary>
        /// Runs on every layout size change and lets the stripe path, the thumbnail list and the
        /// image canvas recompute their layout.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Width and Height are NaN when auto-sized, and every comparison with NaN is false, so
            // only an explicit zero or too small a size resets to 600 x 400.
            if (this.Width == 0 || this.Height == 0 || this.Height <= topButtonBar.Height)
            {
                this.Width = DEFAULTWIDTH;
                this.Height = DEFAULTHEIGHT;
            }

            ModifyView.DrawStripePath();
            thumbNailView.RefreshthisWindow();
            ImageCanvas.OnSizeCanvasView();
        }

        private void ImagePreViewer_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void ImagePreViewer_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        public void ShowEditingView(short viewnum)
        {
        }

        /// <summary>
        /// Order matters: pending rich text is drawn onto the canvas first so it is part of the
        /// state, then AddRedo runs, then historyManage.Undo pops an entry. When Undo returns null,
        /// AddRedo has already run and neither canvas changes. Otherwise both canvases restore from
        /// the same item, and MakeLastImageData runs last.
        /// </summary>
        public void Undo()
        {
            detailCanvas.DrawrichTexttoCanvas();
            ImageCanvas.AddRedo();

            CalleVex.Widget.ImageEditor.Helper.historyItem backup_item = historyManage.Undo(this);

            if (backup_item == null) return;
            ImageCanvas.Undo(backup_item);
            detailCanvas.Undo(backup_item);
            ImageCanvas.MakeLastImageData();
        }

        /// <summary>
        /// Mirrors Undo: rich text is drawn, AddUndo(false) runs, then historyManage.Redo pops an
        /// entry. A null entry returns after AddUndo has already run.
        /// </summary>
        public void Redo()
        {
            detailCanvas.DrawrichTexttoCanvas();
            ImageCanvas.AddUndo(false);

            CalleVex.Widget.ImageEditor.Helper.historyItem backup_item = historyManage.Redo(this);
            if (backup_item == null) return;
            ImageCanvas.Redo(backup_item);
            detailCanvas.Redo(backup_item);

            ImageCanvas.MakeLastImageData();

        }

        /// <summary>
        /// Writes the current image to a temporary BMP in a fixed subfolder of the roaming
        /// application-data folder, loads it back for printing, and deletes it at the end. The
        /// delete also runs after a print error or a cancelled print dialog, but not after an early
        /// return.
        /// </summary>
        private void PrintBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ImageCanvas.OpenImageData == null) return;

            StringBuilder printPath = new StringBuilder(256);
            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            printPath.Append(basePath);
            printPath.Append("\\ExampleVendor\\ExampleSuite\\ImageEditor\\");

            DirectoryInfo directoryInfo = new DirectoryInfo(printPath.ToString());
            // Create does nothing when the folder already exists.
            directoryInfo.Create();

            // The temporary name comes from the current time, so successive prints use different
            // files.
            string fileName = MakeNewFileName();

            printPath.Append(fileName);
            printPath.Append(".BMP");

            string strSavedImageFile = printPath.ToString();

            // Without undo history, detailCanvas saves the image directly; with history, the
            // button bar's print save is used. Either failure ends the print without a message
            // here.
            if (!topButtonBar.CanUndo)  // Undo가 가능하지 않을때
            {
                bool bSave = detailCanvas.SaveImage(strSavedImageFile, Imaging.ImageFormat.Bmp, false);
                if (!bSave) return;
            }
            else
            {
                bool res = topButtonBar.SaveAsImageonPrinting(strSavedImageFile);
                if (!res) return;
            }

            FileInfo fi = new FileInfo(strSavedImageFile);

            if (!fi.Exists)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.IEW_FILENOTFOUND, Res.IEW_MainTitle);
                return;
            }

            // The bitmap is converted to a BitmapSource and then disposed, so the file is no
            // longer locked when it is deleted below.
            Drawing.Bitmap tmpbitmap = new System.Drawing.Bitmap(strSavedImageFile);
            BitmapSource bitmap = CommonMethods.BitmapToBitmapSource(tmpbitmap);
            Image _image = new Image();
            _image.Source = (ImageSource)bitmap;
            tmpbitmap.Dispose();

            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
            printDialog.PageRangeSelection = PageRangeSelection.AllPages;
            printDialog.UserPageRangeEnabled = true;

            // A cancelled dialog skips printing and goes straight to deleting the temporary file.
            if (printDialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    System.Printing.PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);

                    double dpiX = 96;
                    double dpiY = 96;

                    // Sized to the printable area at 96 DPI, in the page's device-independent
                    // units.
                    RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)capabilities.PageImageableArea.ExtentWidth, (int)capabilities.PageImageableArea.ExtentHeight, dpiX, dpiY, PixelFormats.Pbgra32);

                    DrawingVisual visual = new DrawingVisual();
                    DrawingContext context = visual.RenderOpen();

                    // Fits the image inside the printable area while keeping its aspect ratio,
                    // first by width, then by height. A 2000 x 1000 image on an 800 x 1000 area
                    // becomes 800 x 400 in the first step, and the height check then leaves it
                    // alone.
                    Size size = new Size(_image.Source.Width, _image.Source.Height);
                    if (size.Width > capabilities.PageImageableArea.ExtentWidth)
                    {
                        size.Height = (size.Height * capabilities.PageImageableArea.ExtentWidth) / size.Width;
                        size.Width = capabilities.PageImageableArea.ExtentWidth;
                    }
                    if (size.Height > capabilities.PageImageableArea.ExtentHeight)
                    {
                        size.Width = (size.Width * capabilities.PageImageableArea.ExtentHeight) / size.Height;
                        size.Height = capabilities.PageImageableArea.ExtentHeight;
                    }

                    // Centres the fitted image and offsets it by the area's origin. In the example
                    // above, x = (800 - 800) / 2 + OriginWidth and y = (1000 - 400) / 2 = 300 +
                    // OriginHeight.
                    context.DrawImage(_image.Source, new Rect(new Point((capabilities.PageImageableArea.ExtentWidth - size.Width) / 2 + capabilities.PageImageableArea.OriginWidth, (capabilities.PageImageableArea.ExtentHeight - size.Height) / 2 + capabilities.PageImageableArea.OriginHeight), size));
                    context.Close();

                    renderBitmap.Render(visual);
                    printDialog.PrintVisual(visual, _parent.MainSubFrame.Title);
                }
                catch
                {
                    // Any exception while getting capabilities or printing shows the
                    // unsupported-printer message instead.
                    WidgetEventAgent.MessageBoxPopup(this, Res.IEW_NOTSUPPORTEDPRINTER, Res.IEW_MainTitle);
                }
            }

            fi = new FileInfo(printPath.ToString());
            fi.Delete();
        }

        /// <summary>
        /// Saves a copy of the current image, under its own file name, into the same
        /// application-data folder. It then broadcasts a disc-install request to the disc writer
        /// with that single path. Unlike printing, the copy is not deleted here.
        /// </summary>
        private void CDBurnBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ImageCanvas.OpenImageData == null) return;

            StringBuilder printPath = new StringBuilder(256);
            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            printPath.Append(basePath);
            printPath.Append("\\ExampleVendor\\ExampleSuite\\ImageEditor\\");

            DirectoryInfo directoryInfo = new DirectoryInfo(printPath.ToString());
            directoryInfo.Create();

            // Takes the file name after the last backslash, as ImageBase_ImageNameChanged does.
            int index = ImageCanvas.ImageName.LastIndexOf('\\');
            string fileName = ImageCanvas.ImageName.Substring(index + 1);

            printPath.Append(fileName);

            FileInfo fileInfo = new FileInfo(ImageCanvas.ImageName);
            string ext = fileInfo.Extension.ToUpper();

            // The extension is compared in upper case, so ".jpg" and ".JPG" both select JPEG. Any
            // other extension leaves the format null when it is passed to SaveImage.
            Imaging.ImageFormat strImageFormat = null;
            if (ext == ".JPG" || ext == ".JPEG")
            {
                strImageFormat = Imaging.ImageFormat.Jpeg;
            }
            else if (ext == ".BMP")
            {
                strImageFormat = Imaging.ImageFormat.Bmp;
            }
            else if (ext == ".PNG")
            {
                strImageFormat = Imaging.ImageFormat.Png;
            }
            else if (ext == ".GIF")
            {
                strImageFormat = Imaging.ImageFormat.Gif;
            }
            bool bSave = detailCanvas.SaveImage(printPath.ToString(), strImageFormat, false);
            if (!bSave) return;

            fileInfo = new FileInfo(printPath.ToString());

            if (!fileInfo.Exists)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.IEW_FILENOTFOUND, Res.IEW_MainTitle);
                return;
            }

            // The receiver gets the saved copy's path, not the original image path.
            string[] fileNames = { printPath.ToString() };

            FileWidgetEventArgs eventargs = new FileWidgetEventArgs();
            eventargs.EventName = WidgetEventName.HomeInstallDisc;
            eventargs.Destination = WidgetEventDestination.NDiscWriter;
            eventargs.FilePaths = fileNames;
            WidgetEventAgent.CallEvent(this, eventargs);
        }

        /// <summary>
        /// Appends year, month, day, hour, minute, second and millisecond in that order, with no
        /// separators and no zero padding, so the length of the result varies with the time.
        /// </summary>
        public string MakeNewFileName()
        {
            StringBuilder numBuffer = new StringBuilder(256);
            DateTime dt = DateTime.Now;

            numBuffer.Append(dt.Year.ToString());
            numBuffer.Append(dt.Month.ToString());
            numBuffer.Append(dt.Day.ToString());
            numBuffer.Append(dt.Hour.ToString());
            numBuffer.Append(dt.Minute.ToString());
            numBuffer.Append(dt.Second.ToString());
            numBuffer.Append(dt.Millisecond.ToString());

            return numBuffer.ToString();
        }


        //Event Termination - Reference Removal
        private void ImageBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the handlers attached in XAML and clears the drop-target advisor set in
            // Imagebase_Loaded.
            this.Loaded -= new RoutedEventHandler(Imagebase_Loaded);
            this.Unloaded -= new RoutedEventHandler(ImageBase_Unloaded);
            this.ImagePreViewer.MouseMove -= new MouseEventHandler(ImagePreViewer_MouseMove);

            this.PrintBtn.Click -= new RoutedEventHandler(PrintBtn_Click);

            this.EasyModifyList.ReleaseEvent();
            this.ColorModifyList.ReleaseEvent();
            this.DecorateList.ReleaseEvent();
            // Undo, Redo and PreviewClose all dereference historyManage, so none of them may run
            // after this point.
            this.historyManage = null;

            this.ClearValue(DragDropManager.DropTargetProperty);
        }

        /// <summary>
        /// Attaches the frame events that MainSubFrame_PreviewClose later removes. It also
        /// registers this control as a drop target for the listed drag formats with "Photo" media.
        /// </summary>
        private void Imagebase_Loaded(object sender, RoutedEventArgs e)
        {
            _parent.MainSubFrame.PreviewClose += new FeedbackEventHandler(MainSubFrame_PreviewClose);
            _parent.MainSubFrame.SubFrameSelect += new SubFrameEventHandler(MainSubFrame_SubFrameSelect);
            _parent.MainSubFrame.SubFrameKeyDown += MainSubFrame_SubFrameKeyDown;

            DependencyProperty property = DragDropManager.DropTargetProperty;
            XceedGridDropTargetAdvisor value = new XceedGridDropTargetAdvisor();
            value.SupportedFormats = "ListFormat,PhotoManager,PhotoEditer,ImageViewer";
            value.MediaFormats = "Photo";
            this.SetValue(property, value);
        }

        /// <summary>
        /// Delete removes the selected sticker, or the selected text when the selected element's
        /// parent is a text view. Enter applies and Escape cancels whatever edit is current.
        /// Nothing happens when no edit is selected.
        /// </summary>
        private void MainSubFrame_SubFrameKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                FrameworkElement fe = ImageEditorCommonSettings.CurrentSelectedEdit as FrameworkElement;
                if (fe is EffectStickerView)
                {
                    detailCanvas.DeleteSelectedSticker();
                }
                else if (fe != null && fe.Parent is EffectTextView)
                {
                    detailCanvas.DeleteSelectedText();
                }
            }

            // Read again after the Delete branch; for the Delete key the switch below matches
            // nothing.
            IApplyCancel applyCancel = ImageEditorCommonSettings.CurrentSelectedEdit;
            if (applyCancel != null)
            {
                switch (e.Key)
                {
                    case Key.Enter:
                        applyCancel.Apply();
                        break;
                    case Key.Escape:
                        applyCancel.Cancel();
                        break;
                }
            }
        }

        //Original View Button
        private void MainSubFrame_SubFrameSelect(object obj, SubFrameEventArgs args)
        {
           
            // Selecting the frame always hides the original-image overlay.
            this.originalView.Visibility = System.Windows.Visibility.Hidden;
        }
        //event end

        //Event - EasyEdit - Setup Modify List 
        private void EasyModifyTab_Selected(object sender, RoutedEventArgs e)
        {
            // Collapses the expanders of the tab being left before recording the new one;
            // assigning curSelectedTab first would collapse this tab instead.
            closeAllExpanders(curSelectedTab);
            curSelectedTab = SELECTEDTAB.EASYMODIFY;

            // A hidden first scroll view means the option view is showing, so its option is
            // reloaded and the narrower minimum width applies.
            if (this.firstScrollView.Visibility == System.Windows.Visibility.Hidden)
            {
                ModifyView.LoadOption();
                RightMenuCol.MinWidth = THUMBLISTMINWID;       //If ThummbList is shown set minimum width to 120
            }
            else
            {
                RightMenuCol.MinWidth = MENULISTMINWID;        //Otherwise 220
            }

        }

        //Event - ColorEffect
        private void ColorEffectTab_Selected(object sender, RoutedEventArgs e)
        {
            // Only when leaving the easy-modify tab is its modify menu reset and the canvas modify
            // option cleared, so a half-finished crop or resize does not carry over into colour
            // adjustment.
            switch (curSelectedTab)
            {
                case SELECTEDTAB.EASYMODIFY:
                    {
                        if (this.firstScrollView.Visibility == System.Windows.Visibility.Visible)
                        {
                            ModifyView.InitModifyMenu();
                        }

                        detailCanvas.ModifyOption = SELECTEDMENU.NONE;
                    }
                    break;
                case SELECTEDTAB.EFFECT:
                default:
                    break;
            }

            closeAllExpanders(curSelectedTab);      //Expanded Tab 가 있으면 확장을 없앰.
            // Recorded after closeAllExpanders has collapsed the previous tab.
            curSelectedTab = SELECTEDTAB.COLORADJUST;

            if (secondScrollView.Visibility == System.Windows.Visibility.Hidden)
            {
                RightMenuCol.MinWidth = THUMBLISTMINWID;       //If ThummbList is shown set minimum width to 120
            }
            else
            {
                RightMenuCol.MinWidth = MENULISTMINWID;        //Otherwise 220
            }
        }

        /// <summary>
        /// Collapses every expander of the given tab, including the frame menu nested in
        /// ModifyView.FrameItem; a value matching no case does nothing.
        /// </summary>
        public void closeAllExpanders(SELECTEDTAB closingmenu)    //close expanded contents
        {
            switch (closingmenu)
            {
                case SELECTEDTAB.EASYMODIFY:
                    {
                        ModifyView.exposureAdjustItem.IsExpanded = false;
                        ModifyView.CropItem.IsExpanded = false;
                        ModifyView.ResizeItem.IsExpanded = false;
                        ModifyView.partialMosaicItem.IsExpanded = false;
                        ModifyView.RotateItem.IsExpanded = false;
                        ModifyView.TextItem.IsExpanded = false;
                        ModifyView.StickerItem.IsExpanded = false;
                        ModifyView.FrameItem.FrameMenu.IsExpanded = false;
                    }
                    break;
                case SELECTEDTAB.COLORADJUST:
                    {
                        ColorAdustView.BrightItem.IsExpanded = false;
                        ColorAdustView.ContrastItem.IsExpanded = false;
                        ColorAdustView.HueItem.IsExpanded = false;
                        ColorAdustView.SaturationItem.IsExpanded = false;
                        ColorAdustView.TemperatureItem.IsExpanded = false;
                    }
                    break;
                case SELECTEDTAB.EFFECT:
                    {
                        FilterView.SoftFilterItem.IsExpanded = false;
                        FilterView.SharpenItem.IsExpanded = false;
                        FilterView.ColorAccentItem.IsExpanded = false;
                        FilterView.FilmItem.IsExpanded = false;
                        FilterView.GraphicPenItem.IsExpanded = false;
                        FilterView.GrayItem.IsExpanded = false;
                        FilterView.DuoToneItem.IsExpanded = false;
                        FilterView.PaintItem.IsExpanded = false;
                    }
                    break;
            }
        }

        //Event - Decoration
        private void DecorateTab_Selected(object sender, RoutedEventArgs e)
        {
            // Same reset as in ColorEffectTab_Selected: leaving easy modify clears its menu and
            // modify option, and leaving colour adjust needs no reset.
            switch (curSelectedTab)
            {
                case SELECTEDTAB.EASYMODIFY:
                    {
                        if (this.firstScrollView.Visibility == System.Windows.Visibility.Visible)
                        {
                            this.ModifyView.InitModifyMenu();
                        }

                        detailCanvas.ModifyOption = SELECTEDMENU.NONE;
                    }
                    break;
                case SELECTEDTAB.COLORADJUST:
                default:
                    break;
            }

            closeAllExpanders(curSelectedTab);      //Expanded Tab 가 있으면 확장을 없앰.
            // Set only after the previous tab's expanders are collapsed.
            curSelectedTab = SELECTEDTAB.EFFECT;

            if (thirdScrollView.Visibility == System.Windows.Visibility.Hidden)
            {
                RightMenuCol.MinWidth = THUMBLISTMINWID;       //If ThummbList is shown set minimum width to 120
            }

            else
            {
                RightMenuCol.MinWidth = MENULISTMINWID;        //Otherwise 220
            }

        }
        //Event END

        //SignalToolCanvasMakeLayout
        private void ToolCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Centres the detail function view horizontally, 17 units above the canvas bottom. A
            // canvas 800 wide with a 300-wide view gives a left of 250.
            Size rect = e.NewSize;
            double XAxis = (rect.Width - detailFunctionView.ActualWidth) / 2;
            Canvas.SetLeft(detailFunctionView, XAxis);
            Canvas.SetBottom(detailFunctionView, 17);
        }

        //An Overall Function that lock UI during 
        public void LockUI(bool flag)
        {
            // true disables the button bar, image scroll view, tool canvas, tabs and bottom bar;
            // false enables them all again. The state is not counted, so a single false undoes
            // several trues.
            topButtonBar.IsEnabled = !flag;
            ImageScrollView.IsEnabled = !flag;
            ToolCanvas.IsEnabled = !flag;   // Adjust Menu in Elements
            tabControl1.IsEnabled = !flag;
            Bottombar.IsEnabled = !flag;
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        public void OnOpenEasyGuide()
        {
            // Runs synchronously on the application's UI dispatcher and asks the widget manager to
            // show the guide, identifying this widget by its assembly name.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                PopupEasyGuideArgs eventargs = new PopupEasyGuideArgs();
                eventargs.WidgetNamespace = Assembly.GetAssembly(GetType()).GetName().Name;
                eventargs.EventName = WidgetEventName.PopupEasyGuide;
                eventargs.Destination = WidgetEventDestination.WidgetManager;
                WidgetEventAgent.CallEvent(this, eventargs);
            }));
        }

        /// <summary>
        /// The paths of the dropped file objects (an empty list when none is one). Device files
        /// (<paramref name="firstDeviceFile"/> is the first of them, or null) keep their path on
        /// the device.
        /// </summary>
        private string[] CheckFileList(IList items, DeviceFile_ firstDeviceFile)
        {
            // Collects the FullPath of each item that is an IFileSystemObject_ with a non-empty
            // path, keeping the input order; items of other types are skipped.
            List<string> paths = new List<string>();
            foreach (object item in items)
            {
                IFileSystemObject_ fileObject = item as IFileSystemObject_;
                if (fileObject != null && !string.IsNullOrEmpty(fileObject.FullPath))
                    paths.Add(fileObject.FullPath);
            }
            return paths.ToArray();
        }
     
    }
}
