/*
 * Builds and runs the image editor's side menu of editing tools: exposure, crop, resize, rotate,
 * partial mosaic, text, frame and sticker. Opening an item runs its Expanded handler, which turns
 * its arrow blue, collapses every other item, records the chosen tool in
 * mainui.detailCanvas.ModifyOption and calls LoadOption. LoadOption clears the previous tool's
 * overlays through InitModifyMenu, snapshots the image with MakeLastImageData and loads the chosen
 * tool's adorner. Collapsed handlers reset the arrow, set ModifyOption to NONE and roll back that
 * tool's canvas state. Exposure has its own live-value, OK and cancel path through
 * mainui.ImageCanvas, and MainUI must be assigned before any of this can act.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Resources;
using System.Windows.Media;
using CalleVex.Media;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// ModifyMenuView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyMenuView : Grid
    {
        public bool isEdit = false;

        /// <summary>
        /// Backing field for MainUI, null until assigned. The Expanded handlers, LoadOption,
        /// InitModifyMenu, DrawStripePath and SetActivateExpander return early while it is null.
        /// The Collapsed handlers, okBtn_Click, ExposureBtn_Click and
        /// exposureAdjustItem_ValueChanged use it without that check.
        /// </summary>
        ImageBase mainui = null;
        /// <summary>
        /// Plain accessor with no change notification, so nothing here reacts when it is assigned;
        /// it has to be set before the user opens any menu item.
        /// </summary>
        public ImageBase MainUI
        {
            get { return mainui; }
            set { mainui = value; }
        }

        /// <summary>
        /// Sets titles and description text from Res and wires every item's Expanded and Collapsed
        /// events to the handlers below. ReleaseEvent detaches these same handlers.
        /// </summary>
        public ModifyMenuView()
        {
            InitializeComponent();

            // The header text and the menu name take the same resource string. The crop, resize,
            // rotate, mosaic, text and frame items below follow this pattern.
            this.exposureAdjustItem.ItemText.Text = Res.IEW_EXPOSURE;
            this.exposureAdjustItem.menuName.Text = Res.IEW_EXPOSURE;
            // IsExpanded is cleared before the handlers are attached, so this initial state runs
            // none of this class's Expanded or Collapsed code.
            this.exposureAdjustItem.IsExpanded = false;
            this.exposureAdjustItem.Expanded += new RoutedEventHandler(exposureAdjustItem_Expanded);
            this.exposureAdjustItem.Collapsed += new RoutedEventHandler(exposureAdjustItem_Collapsed);
            this.exposureAdjustItem.menuComment.Text = Res.IEW_EASY_ADJUSTCONTENTS;
            // Each value change re-applies exposure to the image as a live preview; see
            // exposureAdjustItem_ValueChanged.
            this.exposureAdjustItem.ValueChanged += new RoutedEventHandler(exposureAdjustItem_ValueChanged);

            // Row index 3 of the thumbnail grid gets a fixed height of 50, and the exposure button
            // and text are shown. The row must exist, or the RowDefinitions indexer throws
            // ArgumentOutOfRangeException.
            this.exposureAdjustItem.EffectThumbnailView.RowDefinitions[3].Height = new GridLength(50);
            this.exposureAdjustItem.ExposureBtn.Visibility = Visibility.Visible;
            this.exposureAdjustItem.ExposureText.Visibility = Visibility.Visible;

            this.exposureAdjustItem.ExposureBtn.Click += new RoutedEventHandler(ExposureBtn_Click);

            // These OK and cancel buttons belong to the exposure item. cancelBtn_Click still
            // checks which item is open, while okBtn_Click acts only when exposure is expanded.
            this.exposureAdjustItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            this.exposureAdjustItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            

            //메뉴설정부분의 크롭. 크기조절. 회전 부분 추가
            this.CropItem.ItemText.Text = Res.IEW_CROP;
            // Crop, resize, rotate, mosaic and text get only titles, comments and
            // Expanded/Collapsed handlers. None of them gets a value or button handler here.
            this.CropItem.menuName.Text = Res.IEW_CROP;
            this.CropItem.IsExpanded = false;
            this.CropItem.Expanded += new RoutedEventHandler(CropItem_Expanded);
            this.CropItem.Collapsed += new RoutedEventHandler(CropItem_Collapsed);
            this.CropItem.menuComment.Text = Res.IEW_EASY_CROPCONTENTS;


            this.ResizeItem.ItemText.Text = Res.IEW_RESIZE;
            this.ResizeItem.menuName.Text = Res.IEW_RESIZE;
            this.ResizeItem.IsExpanded = false;
            this.ResizeItem.Expanded += new RoutedEventHandler(ResizeItem_Expanded);
            this.ResizeItem.Collapsed += new RoutedEventHandler(ResizeItem_Collapsed);
            this.ResizeItem.menuComment.Text = Res.IEW_EASY_RESIZECONTENTS;

            this.RotateItem.ItemText.Text = Res.IEW_ROTATE;
            this.RotateItem.menuName.Text = Res.IEW_ROTATE;

            this.RotateItem.IsExpanded = false;
            this.RotateItem.Expanded += new RoutedEventHandler(RotateItem_Expanded);
            this.RotateItem.Collapsed += new RoutedEventHandler(RotateItem_Collapsed);
            this.RotateItem.menuComment.Text = Res.IEW_EASY_ROTATECONTENTS;

            // 모자이크 추가
            this.partialMosaicItem.ItemText.Text = Res.IEW_EASY_PARTIALMOSAIC;
            this.partialMosaicItem.menuName.Text = Res.IEW_EASY_PARTIALMOSAIC;
            this.partialMosaicItem.IsExpanded = false;
            this.partialMosaicItem.Expanded += new RoutedEventHandler(partialMosaicItem_Expanded);
            this.partialMosaicItem.Collapsed += new RoutedEventHandler(partialMosaicItem_Collapsed);
            this.partialMosaicItem.menuComment.Text = Res.IEW_EASY_MOSAICCONTENTS;
            
            // 텍스트 항목 추가
            this.TextItem.ItemText.Text = Res.IEW_TEXT;
            this.TextItem.menuName.Text = Res.IEW_TEXT;
            this.TextItem.IsExpanded = false;
            this.TextItem.Expanded += new RoutedEventHandler(TextItem_Expanded);
            this.TextItem.Collapsed += new RoutedEventHandler(TextItem_Collapsed);
            this.TextItem.menuComment.Text = Res.IEW_EASY_TEXTCONTENTS;
            
            // 프레임 항목 추가
            this.FrameItem.FrameMenu.ItemText.Text = Res.IEW_FRAME;
            // The frame item is a wrapper whose title, events and value control live on its
            // FrameMenu. ReleaseEvent, however, calls FrameItem.ReleaseEvent on the wrapper
            // itself.
            this.FrameItem.FrameMenu.menuName.Text = Res.IEW_FRAME;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.FrameItem.FrameMenu.Expanded += new RoutedEventHandler(FrameItem_Expanded);
            this.FrameItem.FrameMenu.Collapsed += new RoutedEventHandler(FrameMenu_Collapsed);
            this.FrameItem.FrameMenu.menuComment.Text = Res.IEW_EASY_FRAMECONTENTS;
            this.FrameItem.FrameMenu.SetupValue(0, 100, 0);     //투명도
            this.FrameItem.FrameMenu.ValueInputText.Visibility = Visibility.Hidden;     //투명도는 입력값 비표시

            //스티커 항목 추가
            this.StickerItem.IsExpanded = false;
            // The sticker item gets no title or comment text here, only its Expanded and Collapsed
            // handlers.
            this.StickerItem.Expanded += new RoutedEventHandler(StickerItem_Expanded);
            this.StickerItem.Collapsed += new RoutedEventHandler(StickerMenu_Collapsed);
            
            // 초기에는 화살표가 없는 걸로 처리
            exposureAdjustItem.ThumbnailView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 이벤트 해제
        /// </summary>
        public void ReleaseEvent()
        {
            // Subtracting a freshly built delegate still removes the one added in the constructor,
            // because C# delegates compare equal by target and method. After its own handlers are
            // detached, each item's own release method is called.
            this.exposureAdjustItem.Expanded -= new RoutedEventHandler(exposureAdjustItem_Expanded);
            this.exposureAdjustItem.Collapsed -= new RoutedEventHandler(exposureAdjustItem_Collapsed);
            this.exposureAdjustItem.ValueChanged -= new RoutedEventHandler(exposureAdjustItem_ValueChanged);

            this.exposureAdjustItem.okBtn.Click -= new RoutedEventHandler(okBtn_Click);
            this.exposureAdjustItem.cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);

            this.exposureAdjustItem.ExposureBtn.Click -= new RoutedEventHandler(ExposureBtn_Click);
            this.exposureAdjustItem.ReleaseEvent();

            this.CropItem.Expanded -= new RoutedEventHandler(CropItem_Expanded);
            this.CropItem.Collapsed -= new RoutedEventHandler(CropItem_Collapsed);
            this.CropItem.ReleaseEvent();

            this.ResizeItem.Expanded -= new RoutedEventHandler(ResizeItem_Expanded);
            this.ResizeItem.Collapsed -= new RoutedEventHandler(ResizeItem_Collapsed);
            this.ResizeItem.ReleaseEvent();

            this.RotateItem.Expanded -= new RoutedEventHandler(RotateItem_Expanded);
            this.RotateItem.Collapsed -= new RoutedEventHandler(RotateItem_Collapsed);
            this.RotateItem.ReleaseEvent();

            this.partialMosaicItem.Expanded -= new RoutedEventHandler(partialMosaicItem_Expanded);
            this.partialMosaicItem.Collapsed -= new RoutedEventHandler(partialMosaicItem_Collapsed);
            this.partialMosaicItem.ReleaeEvent();

            this.TextItem.Expanded -= new RoutedEventHandler(TextItem_Expanded);
            this.TextItem.Collapsed -= new RoutedEventHandler(TextItem_Collapsed);
            this.TextItem.ReleaseEvent();

            this.FrameItem.FrameMenu.Expanded -= new RoutedEventHandler(FrameItem_Expanded);
            this.FrameItem.FrameMenu.Collapsed -= new RoutedEventHandler(FrameMenu_Collapsed);
            // For the frame, the events come off FrameMenu and the release call goes to the
            // FrameItem wrapper.
            this.FrameItem.ReleaseEvent();
        }

        #region 스티커 event

        /// <summary>
        /// Every Collapsed handler follows this pattern: turn the arrow back to 0 degrees, fill it
        /// grey (85,85,85) and set ModifyOption to NONE. Some handlers then also undo tool-specific
        /// canvas state.
        /// </summary>
        private void StickerMenu_Collapsed(object sender, RoutedEventArgs e)
        {
            // "arrowangle" is a RotateTransform resource on the arrow shape. Expanded handlers set
            // its angle to 90 and Collapsed handlers set it back to 0.
            RotateTransform rotatetransform = (RotateTransform)this.StickerItem.ExpandImage.FindResource("arrowangle");
            this.StickerItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            // An Expanded handler that collapsed this item sets ModifyOption again after
            // collapsing it, so this NONE does not outlive the switch to another tool.
            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
        }
        #endregion

        #region 프레임 event

        /// <summary>
        /// Frame collapse only resets the arrow and ModifyOption; the frame on the canvas is left
        /// as it is.
        /// </summary>
        private void FrameMenu_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)this.FrameItem.FrameMenu.ExpandImage.FindResource("arrowangle");
            this.FrameItem.FrameMenu.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
        }
        #endregion

        #region 텍스트 event
        /// <summary>
        /// Beyond the common reset, collapsing the text item also hides its rich text box.
        /// </summary>
        private void TextItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)TextItem.ExpandImage.FindResource("arrowangle");
            TextItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
            // Hides the editing box that LoadOption showed for SELECTEDMENU.TEXT.
            TextItem.ShowrichTextBox(false);
        }
        #endregion

        #region 부분모자이크 event
        /// <summary>
        /// Removes the mosaic adorner and asks ImageCanvas to return to the previous mosaic option,
        /// so leaving the item drops the mosaic setting it was showing.
        /// </summary>
        void partialMosaicItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)partialMosaicItem.ExpandImage.FindResource("arrowangle");
            partialMosaicItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;

            this.mainui.detailCanvas.RemoveMosaicAdorner();
            this.mainui.ImageCanvas.ReturntoPrevMosaicopt();
        }
        #endregion

        #region 회전 event
        /// <summary>
        /// Restores the previous rotate option on ImageCanvas, then removes the rotate control that
        /// LoadOption added through LoadRotateAdornor.
        /// </summary>
        void RotateItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)RotateItem.ExpandImage.FindResource("arrowangle");
            RotateItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
            this.mainui.ImageCanvas.ReturntoPrevRotateopt();
            this.mainui.detailCanvas.RemoveRotateControl();
        }
        #endregion

        #region 크기조절 event
        /// <summary>
        /// Resize collapse redraws any applied frame and then restores the previous resize option
        /// and removes the resize adorner.
        /// </summary>
        void ResizeItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)ResizeItem.ExpandImage.FindResource("arrowangle");
            ResizeItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
            // A framenumber of -1 skips this block. For any other value, the frame canvas is
            // cleared and hidden, and FrameItem.LoadFrame draws that frame number again after a
            // layout pass.
            if (mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                mainui.detailCanvas.UpdateLayout();
                mainui.framecanvas.GraphicsList.Clear();
                mainui.framecanvas.Visibility = Visibility.Collapsed;
                mainui.ModifyView.FrameItem.LoadFrame(mainui.detailCanvas.FrameInfo.framenumber);
            }
            mainui.ImageCanvas.ReturntoPrevResizeopt();
            mainui.detailCanvas.RemoveResizeAdorner();
        }
        #endregion

        #region 자르기 event
        /// <summary>
        /// Crop collapse redraws an applied frame the same way as resize, then removes the crop
        /// overlay. It does not restore a previous crop option.
        /// </summary>
        void CropItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)CropItem.ExpandImage.FindResource("arrowangle");
            CropItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
            if (mainui.detailCanvas.FrameInfo.framenumber != -1)
            {
                mainui.detailCanvas.UpdateLayout();
                mainui.framecanvas.GraphicsList.Clear();
                mainui.framecanvas.Visibility = Visibility.Collapsed;
                mainui.ModifyView.FrameItem.LoadFrame(mainui.detailCanvas.FrameInfo.framenumber);
            }
            mainui.detailCanvas.RemoveCropFromCur();
        }
        #endregion

        #region 색상보정 event
        /// <summary>
        /// Exposure collapse does only the common reset. An unconfirmed exposure change stays on
        /// the image until cancel or another tool's LoadOption runs.
        /// </summary>
        void exposureAdjustItem_Collapsed(object sender, RoutedEventArgs e)
        {
            RotateTransform rotatetransform = (RotateTransform)exposureAdjustItem.ExpandImage.FindResource("arrowangle");
            exposureAdjustItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 85, 85, 85));
            if (rotatetransform != null)
                rotatetransform.Angle = 0;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.NONE;
        }

        /// <summary>
        /// Cancel handler shared by the exposure item's cancel button. It clears the open item's
        /// edited flag, removes every tool overlay and returns the image to the snapshot last taken
        /// by MakeLastImageData.
        /// </summary>
        void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // The if/else chain clears bEdited on only the first expanded item in this order. For
            // exposure, it also puts the saved exposure value back into the text box and the
            // slider.
            if (exposureAdjustItem.IsExpanded)
            {
                exposureAdjustItem.bEdited = false;
                // changectrl is set before each write to say which control the write comes from,
                // the same pairing SetEffectItemsValue uses. The text box is written first and the
                // slider second.
                exposureAdjustItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                exposureAdjustItem.ValueInputText.Text = System.Convert.ToString(this.mainui.ImageCanvas.LastSavingImageData.exposureval);
                exposureAdjustItem.changectrl = CHANGECONTROL.VALUESILDER;
                exposureAdjustItem.MoveThumbSlider.Value = this.mainui.ImageCanvas.LastSavingImageData.exposureval;
            }
            else if (CropItem.IsExpanded)
                CropItem.bEdited = false;
            else if (ResizeItem.IsExpanded)
                ResizeItem.bEdited = false;
            else if (RotateItem.IsExpanded)
                RotateItem.bEdited = false;
            else if (partialMosaicItem.IsExpanded)
                partialMosaicItem.bEdited = false;
            else if (TextItem.IsExpanded)
                TextItem.bEdited = false;
            else if (FrameItem.FrameMenu.IsExpanded)
                FrameItem.FrameMenu.bEdited = false;
            else if (StickerItem.IsExpanded)
                StickerItem.bEdited = false;

            // InitModifyMenu removes overlays before ReturntoLastImageData reverts the image to
            // the snapshot from LoadOption or from the last OK.
            InitModifyMenu();
            mainui.ImageCanvas.ReturntoLastImageData();
        }
        /// <summary>
        /// OK only does something while exposure is expanded. It records an undo step labelled with
        /// the exposure resource string, clears the edited flag and takes a new snapshot, so a
        /// later cancel returns to the accepted state.
        /// </summary>
        void okBtn_Click(object sender, RoutedEventArgs e)
        {
            if (exposureAdjustItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EXPOSURE;
                exposureAdjustItem.bEdited = false;
                mainui.ImageCanvas.MakeLastImageData();
            }
        }
        

        /// <summary>
        /// Applies exposure with the fixed value 10. The item counts as edited only when the saved
        /// exposure differs, e.g. a saved 0 gives bEdited true, and a saved 10 gives false.
        /// </summary>
        void ExposureBtn_Click(object sender, RoutedEventArgs e)
        {
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EXPOSURE, 10, true);
            if (mainui.ImageCanvas.LastSavingImageData.exposureval != 10)
                exposureAdjustItem.bEdited = true;
            else
                exposureAdjustItem.bEdited = false;
        }

        void exposureAdjustItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            double value = exposureAdjustItem.ValueInputText.Text == "" ? 0 : System.Convert.ToDouble(exposureAdjustItem.ValueInputText.Text);

            // An emptied box is rewritten as "0" with changectrl set to INPUTTEXTBOX during the
            // write and NONE afterwards. The effect is then applied with 0.
            if (exposureAdjustItem.ValueInputText.Text == "")
            {
                exposureAdjustItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                exposureAdjustItem.ValueInputText.Text = "0";
                exposureAdjustItem.changectrl = CHANGECONTROL.NONE;
                value = 0;
            }
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EXPOSURE, value, true);

            // The comparison truncates the value to int. Typing 12.7 against a saved 12 therefore
            // leaves bEdited false, while 13 sets it true.
            if (mainui.ImageCanvas.LastSavingImageData.exposureval != (int)value)
                exposureAdjustItem.bEdited = true;
            else
                exposureAdjustItem.bEdited = false;
        }

        #endregion

        #region 스티커 event

        /// <summary>
        /// Every Expanded handler follows this pattern: register the item as the current
        /// apply/cancel target, turn its arrow blue and to 90 degrees, collapse the other seven
        /// items, set ModifyOption and call LoadOption.
        /// </summary>
        void StickerItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            // The "as" cast stores null when the sender does not implement IApplyCancel.
            // CurrentSelectedEdit is a shared setting, not a field of this view.
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)StickerItem.ExpandImage.FindResource("arrowangle");
            StickerItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));

            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            // Clearing each sibling's IsExpanded can run that sibling's Collapsed handler, which
            // undoes its overlay and sets ModifyOption to NONE.
            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            
            // This is set only after the siblings are collapsed, so their NONE assignments are
            // overwritten. LoadOption reads this value to choose what to load.
            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.STICKER;
            // For stickers, LoadOption only clears StickerItem.bRaiseEvent after the common reset
            // and snapshot.
            LoadOption();
        }

        #endregion

        #region 프레임 event

        /// <summary>
        /// Frame expand follows the same pattern; in LoadOption it clears FrameItem.bRaiseEvent so
        /// loading does not raise frame events.
        /// </summary>
        private void FrameItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)FrameItem.FrameMenu.ExpandImage.FindResource("arrowangle");
            FrameItem.FrameMenu.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.StickerItem.IsExpanded = false;
            
            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.FRAME;
            LoadOption();
        }
        #endregion

        #region 텍스트 event
        /// <summary>
        /// Text expand follows the same pattern; LoadOption then shows the rich text box for
        /// typing.
        /// </summary>
        private void TextItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)TextItem.ExpandImage.FindResource("arrowangle");
            TextItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.TEXT;
            LoadOption();
        }
        #endregion

        #region 부분모자이크 event
        /// <summary>
        /// Mosaic expand follows the same pattern; LoadOption adds the mosaic adorner and turns the
        /// item's bRaiseEvent on.
        /// </summary>
        private void partialMosaicItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)partialMosaicItem.ExpandImage.FindResource("arrowangle");
            partialMosaicItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.MOSAIC;
            LoadOption();
        }
        #endregion

        #region 회전 event
        /// <summary>
        /// Rotate expand also shows the guide grid before the siblings are collapsed, and the grid
        /// is drawn at the preview's current size.
        /// </summary>
        private void RotateItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)RotateItem.ExpandImage.FindResource("arrowangle");
            RotateItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            // A sibling's collapse, or InitModifyMenu inside LoadOption, may hide stripecanvas
            // again. InitModifyMenu makes it visible again because RotateItem.IsExpanded is
            // already true by then.
            mainui.stripecanvas.Visibility = Visibility.Visible;
            DrawStripePath();
            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.ROTATE;
            LoadOption();
        }
        #endregion

        #region 크기조절 event
        /// <summary>
        /// Resize expand follows the same pattern; LoadOption asks ResizeItem to build a new resize
        /// image with the argument false.
        /// </summary>
        private void ResizeItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)ResizeItem.ExpandImage.FindResource("arrowangle");
            ResizeItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            this.exposureAdjustItem.IsExpanded = false;
            this.CropItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.RESIZE;
            LoadOption();
        }
        #endregion

        #region 자르기 event
        /// <summary>
        /// Crop expand follows the same pattern; LoadOption places the crop adorner and shows its
        /// size.
        /// </summary>
        private void CropItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)CropItem.ExpandImage.FindResource("arrowangle");
            CropItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;

            this.exposureAdjustItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.CROP;
            LoadOption();
        }
        #endregion

        #region 색상보정 event
        /// <summary>
        /// Exposure expand follows the same pattern, but LoadOption has no case for EXPOSUREADJUST.
        /// Opening it only clears overlays and takes a snapshot.
        /// </summary>
        void exposureAdjustItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;

            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;

            RotateTransform rotatetransform = (RotateTransform)exposureAdjustItem.ExpandImage.FindResource("arrowangle");
            exposureAdjustItem.ExpandImage.Fill = new SolidColorBrush(Color.FromArgb(255, 61, 119, 214));
            if (rotatetransform != null)
                rotatetransform.Angle = 90;
            this.CropItem.IsExpanded = false;
            this.ResizeItem.IsExpanded = false;
            this.RotateItem.IsExpanded = false;
            this.partialMosaicItem.IsExpanded = false;
            this.TextItem.IsExpanded = false;
            this.FrameItem.FrameMenu.IsExpanded = false;
            this.StickerItem.IsExpanded = false;

            this.mainui.detailCanvas.ModifyOption = SELECTEDMENU.EXPOSUREADJUST;
            LoadOption();
        }
        #endregion

        public void DrawStripePath()
        {
            if (mainui == null)
                return;

            GeometryGroup dline_cross = new GeometryGroup();
            // Each vertical line spans the preview's full ActualHeight. The "<=" bound adds a line
            // at the far edge when the width is an exact multiple of 100.
            for (double x = 0; x <= mainui.ImagePreViewer.ActualWidth; x += 100)
            {
                LineGeometry myLineGeometry = new LineGeometry();
                myLineGeometry.StartPoint = new Point(x, 0);  //line x, from top
                myLineGeometry.EndPoint = new Point(x, mainui.ImagePreViewer.ActualHeight);
                dline_cross.Children.Add(myLineGeometry);
            }

            for (double y = 0; y <= mainui.ImagePreViewer.ActualHeight; y += 100)
            {
                LineGeometry myLineGeometry = new LineGeometry();
                myLineGeometry.StartPoint = new Point(0, y);
                myLineGeometry.EndPoint = new Point(mainui.ImagePreViewer.ActualWidth, y);
                dline_cross.Children.Add(myLineGeometry);
            }

            // The geometry is rebuilt on every call, so a resized preview needs another call to
            // match.
            mainui.stripecanvas.Data = dline_cross;
        }

        /// <summary>
        /// Clears the state of all tools before a tool is loaded or a cancel is applied, so one
        /// tool's overlays never stay under another. It leaves the stripe grid visible only while
        /// rotate is expanded.
        /// </summary>
        public void InitModifyMenu()
        {
            if (mainui == null)
                return;

            // When crop or resize is open and a frame is applied (framenumber other than -1), the
            // frame is cleared and loaded again, the same step the crop and resize Collapsed
            // handlers run.
            if (CropItem.IsExpanded || ResizeItem.IsExpanded)
            {
                if (mainui.detailCanvas.FrameInfo.framenumber != -1)
                {
                    mainui.detailCanvas.UpdateLayout();
                    mainui.framecanvas.GraphicsList.Clear();
                    mainui.framecanvas.Visibility = Visibility.Collapsed;
                    mainui.ModifyView.FrameItem.LoadFrame(mainui.detailCanvas.FrameInfo.framenumber);
                }
            }

            // All five overlay kinds are removed whatever the current tool is, so these remove
            // calls run even when no such overlay exists.
            mainui.detailCanvas.RemoveCropFromCur();

            mainui.detailCanvas.RemoveMosaicAdorner();

            mainui.detailCanvas.RemoverichTextAdorner();

            mainui.detailCanvas.RemoveRotateControl();

            mainui.detailCanvas.RemoveResizeAdorner();
            TextItem.ShowrichTextBox(false);
            // Hidden first, then shown again only for rotate. This keeps the grid that
            // RotateItem_Expanded drew when LoadOption calls here right afterwards.
            mainui.stripecanvas.Visibility = Visibility.Hidden;
            if (RotateItem.IsExpanded)
            {
                mainui.stripecanvas.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Loads the tool chosen in ModifyOption. It does nothing without mainui or without an open
        /// image (ImageName null).
        /// </summary>
        public void LoadOption()
        {
            if (mainui == null)
                return;

            if (mainui.ImageCanvas.ImageName == null)
                return;

            // Clears the previous tool's overlays first, then snapshots the current image. That
            // snapshot is what ReturntoLastImageData returns to on cancel.
            InitModifyMenu();
            mainui.ImageCanvas.MakeLastImageData();


            Size imageRect;
            // EXPOSUREADJUST and NONE have no case, so only the reset and snapshot above apply to
            // them.
            switch (mainui.detailCanvas.ModifyOption)
            {
                case SELECTEDMENU.CROP:
                    // Places the crop adorner and takes the Size it returns. That width and height
                    // are then passed to CropItem.RefreshSizeInfo.
                    imageRect = mainui.detailCanvas.LoadCutAdornor(0, 0, false, false);
                    CropItem.RefreshSizeInfo(imageRect.Width, imageRect.Height);
                    break;
                case SELECTEDMENU.RESIZE:
                    ResizeItem.MakeNewResizeImage(false);
                    break;
                case SELECTEDMENU.ROTATE:
                    mainui.detailCanvas.LoadRotateAdornor();
                    break;
                case SELECTEDMENU.MOSAIC:
                    mainui.detailCanvas.LoadMosaicAdornor();
                    // Mosaic turns bRaiseEvent on, while frame and sticker below turn theirs off.
                    this.partialMosaicItem.bRaiseEvent = true;
                    break;
                case SELECTEDMENU.TEXT:
                    TextItem.ShowrichTextBox(true);
                    break;
                case SELECTEDMENU.FRAME:
                    FrameItem.bRaiseEvent = false;      //프레임을 불러올 적에는 프레임 이벤트를 발생시키지 않음
                    break;
                case SELECTEDMENU.STICKER:
                    StickerItem.bRaiseEvent = false;
                    break;
            }
        }

        /// <summary>
        /// Pushes an effect value into the matching menu item's slider and text. Only
        /// Res.IEW_EXPOSURE maps to an item; any other name returns without change.
        /// </summary>
        public void SetEffectItemsValue(string effectname, int value)
        {
            MenuOneItemView displaycontrol = null;
            if (effectname == Res.IEW_EXPOSURE)
                displaycontrol = exposureAdjustItem;
            if (displaycontrol == null)
                return;

            // The incoming value is first converted by the item's GetNewEffectValue, and the
            // slider, text box and label all show the converted number.
            value = displaycontrol.GetNewEffectValue(value);
            
            // changectrl marks the slider write and then the text write, the reverse order of the
            // one cancelBtn_Click uses.
            displaycontrol.changectrl = CHANGECONTROL.VALUESILDER;
            displaycontrol.MoveThumbSlider.Value = value;
            displaycontrol.changectrl = CHANGECONTROL.INPUTTEXTBOX;
            displaycontrol.ValueInputText.Text = value.ToString();
            // prevtextvalue is kept equal to the text just written, so later text edits are
            // compared against this value.
            displaycontrol.prevtextvalue = displaycontrol.ValueInputText.Text;
            displaycontrol.ValueText.Text = value.ToString();
        }

        /// <summary>
        /// Opens a tool by number: 0 exposure, 1 crop, 2 resize, 3 rotate, 4 mosaic, 5 text, 6
        /// frame, 7 sticker. Any other number, or a null mainui, changes nothing.
        /// </summary>
        public void SetActivateExpander(long selMenu)
        {
            if (mainui == null)
                return;

            // Each case sets ModifyOption first and then sets exactly one item's IsExpanded to
            // true. When that raises the item's Expanded handler, the handler sets the option
            // again and calls LoadOption.
            switch (selMenu)
            {
                case 0:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.EXPOSUREADJUST;
                    this.exposureAdjustItem.IsExpanded = true;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 1:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.CROP;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = true;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 2:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.RESIZE;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = true;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 3:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.ROTATE;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = true;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 4:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.MOSAIC;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = true;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 5:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.TEXT;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = true;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 6:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.FRAME;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = true;
                    this.StickerItem.IsExpanded = false;
                    break;
                case 7:
                    mainui.detailCanvas.ModifyOption = SELECTEDMENU.STICKER;
                    this.exposureAdjustItem.IsExpanded = false;
                    this.CropItem.IsExpanded = false;
                    this.ResizeItem.IsExpanded = false;
                    this.RotateItem.IsExpanded = false;
                    this.partialMosaicItem.IsExpanded = false;
                    this.TextItem.IsExpanded = false;
                    this.FrameItem.FrameMenu.IsExpanded = false;
                    this.StickerItem.IsExpanded = true;
                    break;
            }
        }
    }
}
