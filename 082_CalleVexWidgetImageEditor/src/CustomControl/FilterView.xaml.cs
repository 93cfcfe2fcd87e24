/*
 * Drives a stacked panel of eight image-effect items: soft filter, sharpen, color accent, film,
 * graphic pen, gray, duotone and paint. Each item is a MenuOneItemView with a slider, value box,
 * thumbnail strip and OK/Cancel buttons. Expanding an item collapses the others, records it as
 * ImageEditorCommonSettings.CurrentSelectedEdit and snapshots the canvas with MakeLastImageData.
 * Value changes then apply the effect live through mainui.ImageCanvas.SetImageColorEffect and mark
 * the item edited while its value differs from the one in LastSavingImageData. OK pushes an undo
 * step and takes a new snapshot; Cancel restores the snapshot with ReturntoLastImageData. Public
 * methods let the owner fill thumbnail strips, set values, switch the gray buttons, pick the
 * expanded item and detach handlers at teardown.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using System.Drawing;
using System.Drawing.Drawing2D;
using CalleVex.Common.Resources;
using CalleVex.Widget.ImageEditor.Helper;
using CalleVex.Widget.ImageEditor.Thumbnail;
using System.Windows.Threading;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public partial class FilterView : Grid
    {
        private const int OneItemHeight = 130;
        private const int MinimizedHeight = 32;

        /// <summary>
        /// Host editor whose ImageCanvas receives every canvas call made here; it stays null until
        /// MainUI is set, and the handlers that change the canvas return early or skip the canvas
        /// call while it is null.
        /// </summary>
        private ImageBase mainui;
        /// <summary>
        /// Plain get/set over mainui; setting it does not refresh any item, so values shown before
        /// it is set are not pushed to the canvas.
        /// </summary>
        public ImageBase MainUI
        {
            get { return mainui; }
            set { mainui = value; }
        }

        /// <summary>
        /// Wires all eight items once InitializeComponent has built them from XAML. Each item
        /// starts collapsed and gets its title, menu name, description and preview image from
        /// resources. Each item routes Expanded, ValueChanged, OK and Cancel to this class. All
        /// items share one OK handler and one Cancel handler, which find the acting item by
        /// checking which one is expanded. The one-expanded-at-a-time rule kept by the Expanded
        /// handlers is what lets those shared handlers pick the right effect.
        /// </summary>
        public FilterView()
        {
            // Must run first: the named items used below are created by the XAML load and are null
            // before it.
            this.InitializeComponent();

            //*******************************************************
            SoftFilterItem.IsExpanded = false;

            // Title and menu name use the same resource string; every item block below repeats
            // this layout with its own strings.
            SoftFilterItem.ItemText.Text = Res.IEW_EFFECT_SOFTFILTER;
            SoftFilterItem.menuName.Text = Res.IEW_EFFECT_SOFTFILTER;
            SoftFilterItem.Expanded += SoftFilterItem_Expanded;
            SoftFilterItem.ValueChanged += SoftFilterItem_ValueChanged;

            SoftFilterItem.menuComment.Text = Res.IEW_EFFECT_SOFTFILTERCONTENTS;
            SoftFilterItem.cancelBtn.Click += cancelBtn_Click;
            SoftFilterItem.okBtn.Click += okBtn_Click;
            // SetupValue(0, 100, 0) is called here only for soft filter, graphic pen and paint,
            // the same three items that SetEffectItemsValue handles with bNeedDivide2 set to true.
            SoftFilterItem.SetupValue(0, 100, 0);
            // The embedded preview bitmap is converted to a WPF BitmapSource because a WPF Image
            // control takes only WPF image sources.
            SoftFilterItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_softfilter);

            // ButtonStateChanged lets the item ask this view to recompute its bEdited flag through
            // Item_ButtonStateChanged.
            SoftFilterItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            SharpenItem.IsExpanded = false;

            SharpenItem.ItemText.Text = Res.IEW_EFFECT_SHARPEN;
            SharpenItem.menuName.Text = Res.IEW_EFFECT_SHARPEN;
            SharpenItem.Expanded += SharpenItem_Expanded;
            SharpenItem.ValueChanged += SharpenItem_ValueChanged;

            SharpenItem.menuComment.Text = Res.IEW_EFFECT_SHARPENCONTENTS;
            SharpenItem.cancelBtn.Click += cancelBtn_Click;
            SharpenItem.okBtn.Click += okBtn_Click;
            SharpenItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_sharpen);

            SharpenItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            ColorAccentItem.IsExpanded = false;
            ColorAccentItem.ItemText.Text = Res.IEW_EFFECT_ACCENT;
            ColorAccentItem.menuName.Text = Res.IEW_EFFECT_ACCENT;

            ColorAccentItem.Expanded += ColorAccentItem_Expanded;
            ColorAccentItem.ValueChanged += ColorAccentItem_ValueChanged;
            ColorAccentItem.menuComment.Text = Res.IEW_EFFECT_COLORACCENTCONTENTS;

            ColorAccentItem.cancelBtn.Click += cancelBtn_Click;
            ColorAccentItem.okBtn.Click += okBtn_Click;

            ColorAccentItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_coloraccent);

            ColorAccentItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            FilmItem.IsExpanded = false;

            FilmItem.ItemText.Text = Res.IEW_EFFECT_FILM;
            FilmItem.menuName.Text = Res.IEW_EFFECT_FILM;
            FilmItem.Expanded += FilmItem_Expanded;
            FilmItem.ValueChanged += FilmItem_ValueChanged;

            FilmItem.menuComment.Text = Res.IEW_EFFECT_FILMCONTENTS;

            FilmItem.cancelBtn.Click += cancelBtn_Click;
            FilmItem.okBtn.Click += okBtn_Click;
            FilmItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_film);

            FilmItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            GraphicPenItem.IsExpanded = false;

            GraphicPenItem.ItemText.Text = Res.IEW_GRAPHIC_PEN;
            GraphicPenItem.menuName.Text = Res.IEW_GRAPHIC_PEN;
            GraphicPenItem.Expanded += GraphicPenItem_Expanded;
            // Graphic pen and gray are the only items that also subscribe to Collapsed.
            GraphicPenItem.Collapsed += GraphicPenItem_Collapsed;
            GraphicPenItem.ValueChanged += GraphicPenItem_ValueChanged;

            GraphicPenItem.menuComment.Text = Res.IEW_EFFECT_SKETCHCONTENTS;

            GraphicPenItem.cancelBtn.Click += cancelBtn_Click;
            GraphicPenItem.okBtn.Click += okBtn_Click;

            GraphicPenItem.SetupValue(0, 100, 0);
            GraphicPenItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_sketch);

            GraphicPenItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            GrayItem.IsExpanded = false;

            GrayItem.ItemText.Text = Res.IEW_EFFECT_GRAY;
            GrayItem.menuName.Text = Res.IEW_EFFECT_GRAY;
            GrayItem.Expanded += GrayItem_Expanded;
            GrayItem.ValueChanged += GrayItem_ValueChanged;

            GrayItem.menuComment.Text = Res.IEW_EFFECT_GRAYCONTENTS;

            GrayItem.cancelBtn.Click += cancelBtn_Click;
            GrayItem.okBtn.Click += okBtn_Click;

            GrayItem.Collapsed += GrayItem_Collapsed;

            // Gray is an on/off effect with no slider value: OK applies it and Cancel removes it.
            // At start OK is enabled and Cancel disabled, the same state
            // SetGrayItemButtonState(false) sets. Gray is also the only item not subscribed to
            // ButtonStateChanged, since it has no value to compare.
            GrayItem.okBtn.IsEnabled = true;
            GrayItem.cancelBtn.IsEnabled = false;
            GrayItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_gray);

            //*******************************************************
            DuoToneItem.IsExpanded = false;
            DuoToneItem.ItemText.Text = Res.IEW_EFFECT_DUOTONE;
            DuoToneItem.menuName.Text = Res.IEW_EFFECT_DUOTONE;

            DuoToneItem.Expanded += DuoToneItem_Expanded;
            DuoToneItem.ValueChanged += DuoToneItem_ValueChanged;
            DuoToneItem.menuComment.Text = Res.IEW_EFFECT_DUOTONECONTENTS;

            DuoToneItem.cancelBtn.Click += cancelBtn_Click;
            DuoToneItem.okBtn.Click += okBtn_Click;

            DuoToneItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_duotone);

            DuoToneItem.ButtonStateChanged += Item_ButtonStateChanged;

            //*******************************************************
            PaintItem.IsExpanded = false;

            PaintItem.ItemText.Text = Res.IEW_PAINT;
            PaintItem.menuName.Text = Res.IEW_PAINT;
            PaintItem.Expanded += PaintItem_Expanded;
            PaintItem.ValueChanged += PaintItem_ValueChanged;

            PaintItem.menuComment.Text = Res.IEW_EFFECT_OILPAINTCONTENTS;

            PaintItem.cancelBtn.Click += cancelBtn_Click;
            PaintItem.okBtn.Click += okBtn_Click;

            PaintItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.effect_oilpainting);

            // Paint gets the same SetupValue(0, 100, 0) call as soft filter and graphic pen.
            PaintItem.SetupValue(0, 100, 0);
            PaintItem.ButtonStateChanged += Item_ButtonStateChanged;

            // Hides the gray item's value box, slider and thumbnail strip, since its effect is
            // always applied with value 0.
            GrayItem.ValueInputText.Visibility = Visibility.Collapsed;
            GrayItem.MoveThumbSlider.Visibility = Visibility.Collapsed;
            GrayItem.ThumbnailView.Visibility = Visibility.Collapsed;

            // Setting rows 3 to 6 of the item's inner grid to zero height removes the space those
            // rows would still reserve after their contents are hidden. These indexes must match
            // the row layout of the item's XAML.
            GrayItem.EffectThumbnailView.RowDefinitions[3].Height = new GridLength(0);
            GrayItem.EffectThumbnailView.RowDefinitions[4].Height = new GridLength(0);
            GrayItem.EffectThumbnailView.RowDefinitions[5].Height = new GridLength(0);
            GrayItem.EffectThumbnailView.RowDefinitions[6].Height = new GridLength(0);

            // ValueText is hidden here and again by GrayItem_Collapsed each time the gray item
            // closes.
            GrayItem.ValueText.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Same flow as PaintItem_ValueChanged but without the empty-text step. It scrolls the
        /// selected thumbnail into view, reads the value box, applies oil paint and recomputes
        /// bEdited, so the box must already hold an integer when this runs.
        /// </summary>
        private void PaintItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            // UpdateLayout right after ScrollIntoView makes the list measure and arrange at once,
            // so the scroll position is settled before the canvas work that follows.
            PaintItem.thumbList.ScrollIntoView(PaintItem.thumbList.SelectedItem);
            PaintItem.thumbList.UpdateLayout();
            // Convert.ToInt32 throws FormatException for text that is not an integer; the int is
            // widened to double because SetImageColorEffect takes a double.
            double value = Convert.ToInt32(PaintItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_OILPAINT, value, true);

            // bEdited is true only while the value differs from the paint value last saved: with
            // paintval 40, moving to 55 sets it true and moving back to 40 clears it.
            if (mainui.ImageCanvas.LastSavingImageData.paintval != (int)value)
            {
                PaintItem.bEdited = true;
            }
            else PaintItem.bEdited = false;
        }
        /// <summary>
        /// Graphic pen version of the move-end flow; its saved value for comparison is
        /// graphicpenval.
        /// </summary>
        private void GraphicPenItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            GraphicPenItem.thumbList.ScrollIntoView(GraphicPenItem.thumbList.SelectedItem);
            GraphicPenItem.thumbList.UpdateLayout();

            double value = Convert.ToInt32(GraphicPenItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_GRAPHIC_PEN, value, true);

            if (mainui.ImageCanvas.LastSavingImageData.graphicpenval != (int)value)
            {
                GraphicPenItem.bEdited = true;
            }
            else GraphicPenItem.bEdited = false;
        }
        /// <summary>
        /// Film version of the move-end flow.
        /// </summary>
        private void FilmItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            FilmItem.thumbList.ScrollIntoView(FilmItem.thumbList.SelectedItem);
            FilmItem.thumbList.UpdateLayout();

            double value = Convert.ToInt32(FilmItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_FILM, value, true);
            // The film item's saved value is kept in noiseval.
            if (mainui.ImageCanvas.LastSavingImageData.noiseval != (int)value)
            {
                FilmItem.bEdited = true;
            }
            else FilmItem.bEdited = false;
        }
        /// <summary>
        /// Color accent version of the move-end flow, compared against coloraccentval.
        /// </summary>
        private void ColorAccentItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            ColorAccentItem.thumbList.ScrollIntoView(ColorAccentItem.thumbList.SelectedItem);
            ColorAccentItem.thumbList.UpdateLayout();

            double value = Convert.ToInt32(ColorAccentItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_ACCENT, value, true);
            if (mainui.ImageCanvas.LastSavingImageData.coloraccentval != (int)value)
            {
                ColorAccentItem.bEdited = true;
            }
            else ColorAccentItem.bEdited = false;
        }
        /// <summary>
        /// Sharpen version of the move-end flow, compared against sharpenval.
        /// </summary>
        private void SharpenItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            SharpenItem.thumbList.ScrollIntoView(SharpenItem.thumbList.SelectedItem);
            SharpenItem.thumbList.UpdateLayout();

            double value = Convert.ToInt32(SharpenItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_SHARPEN, value, true);
            if (mainui.ImageCanvas.LastSavingImageData.sharpenval != (int)value)
            {
                SharpenItem.bEdited = true;
            }
            else SharpenItem.bEdited = false;
        }
        /// <summary>
        /// Duotone version of the move-end flow, compared against duotoneval.
        /// </summary>
        private void DuoToneItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            DuoToneItem.thumbList.ScrollIntoView(DuoToneItem.thumbList.SelectedItem);
            DuoToneItem.thumbList.UpdateLayout();

            double value = Convert.ToInt32(DuoToneItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_DUOTONE, value, true);
            if (mainui.ImageCanvas.LastSavingImageData.duotoneval != (int)value)
            {
                DuoToneItem.bEdited = true;
            }
            else DuoToneItem.bEdited = false;
        }
        /// <summary>
        /// Soft filter version of the move-end flow, compared against softfilterval.
        /// </summary>
        private void SoftFilterItem_MoveItemEnd(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            SoftFilterItem.thumbList.ScrollIntoView(SoftFilterItem.thumbList.SelectedItem);
            SoftFilterItem.thumbList.UpdateLayout();
            
            double value = Convert.ToInt32(SoftFilterItem.ValueInputText.Text);
            // Dispatcher.Invoke runs the delegate on this view's UI thread and returns only once
            // it has finished, so the bEdited check below still follows the new effect.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
             delegate()
            {
                mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_SOFTFILTER, value, true);
            }));
            if (mainui.ImageCanvas.LastSavingImageData.softfilterval != (int)value)
            {
                SoftFilterItem.bEdited = true;
            }
            else SoftFilterItem.bEdited = false;
        }

        /// <summary>
        /// Recomputes bEdited for the expanded item with the same rule as the value handlers:
        /// edited while the value box differs from that effect's field in LastSavingImageData. The
        /// else-if chain stops at the first expanded item, which is enough because the Expanded
        /// handlers collapse all others. Gray has no branch because it has no value. mainui is
        /// dereferenced without a null check, so MainUI must be set before any item raises
        /// ButtonStateChanged.
        /// </summary>
        private void Item_ButtonStateChanged(object sender, RoutedEventArgs e)
        {
            if (SoftFilterItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(SoftFilterItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.softfilterval != (int)value)
                {
                    SoftFilterItem.bEdited = true;
                }
                else SoftFilterItem.bEdited = false;
            }
            else if (SharpenItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(SharpenItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.sharpenval != (int)value)
                {
                    SharpenItem.bEdited = true;
                }
                else SharpenItem.bEdited = false;
            }
            else if (ColorAccentItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(ColorAccentItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.coloraccentval != (int)value)
                {
                    ColorAccentItem.bEdited = true;
                }
                else ColorAccentItem.bEdited = false;
            }
            else if (FilmItem.IsExpanded == true)
            {
                // Film compares against noiseval, as in its other handlers.
                double value = Convert.ToInt32(FilmItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.noiseval != (int)value)
                {
                    FilmItem.bEdited = true;
                }
                else FilmItem.bEdited = false;
            }
            else if (GraphicPenItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(GraphicPenItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.graphicpenval != (int)value)
                {
                    GraphicPenItem.bEdited = true;
                }
                else GraphicPenItem.bEdited = false;
            }
            else if (DuoToneItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(DuoToneItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.duotoneval != (int)value)
                {
                    DuoToneItem.bEdited = true;
                }
                else DuoToneItem.bEdited = false;
            }
            else if (PaintItem.IsExpanded == true)
            {
                double value = Convert.ToInt32(PaintItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.paintval != (int)value)
                {
                    PaintItem.bEdited = true;
                }
                else PaintItem.bEdited = false;
            }
        }

        /// <summary>
        /// Hides the value text whenever gray closes, so it stays hidden however it was shown while
        /// open.
        /// </summary>
        private void GrayItem_Collapsed(object sender, RoutedEventArgs e)
        {
            GrayItem.ValueText.Visibility = Visibility.Collapsed;
        }
        #region Mouse event

        /// <summary>
        /// Commits the expanded item's current effect: AddUndo(true) pushes an undo step,
        /// LastUndoString labels it, and bEdited is cleared. MakeLastImageData runs at the end on
        /// every path, even when no item is expanded, so the committed image becomes the state that
        /// a later Cancel returns to.
        /// </summary>
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            if (SoftFilterItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_SOFTFILTER;
                SoftFilterItem.bEdited = false;
            }
            else if (SharpenItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_SHARPEN;
                SharpenItem.bEdited = false;
            }
            else if (ColorAccentItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_ACCENT;
                ColorAccentItem.bEdited = false;
            }
            else if (FilmItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_FILM;
                FilmItem.bEdited = false;
            }
            else if (GraphicPenItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_SKETCH;
                GraphicPenItem.bEdited = false;
            }
            else if (GrayItem.IsExpanded == true)
            {
                // Gray is committed in a different order. The undo step is taken first and the
                // buttons flip so only Cancel is active. Only then is the gray effect applied with
                // value 0, because gray has no slider that would already have applied it.
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_GRAY;
                GrayItem.okBtn.IsEnabled = false;
                GrayItem.cancelBtn.IsEnabled = true;

                mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_GRAY, 0, true);
            }
            else if (DuoToneItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_EFFECT_DUOTONE;
                DuoToneItem.bEdited = false;
            }
            else if (PaintItem.IsExpanded == true)
            {
                mainui.ImageCanvas.AddUndo(true);
                // The undo label is IEW_PAINT, the item's title string, while the effect itself is
                // applied under IEW_EFFECT_OILPAINT.
                mainui.ImageCanvas.LastUndoString = Res.IEW_PAINT;
                PaintItem.bEdited = false;
            }

            // The snapshot is taken after the undo step, so the image as committed is what Cancel
            // restores next.
            mainui.ImageCanvas.MakeLastImageData();
        }

        /// <summary>
        /// Discards uncommitted changes: clears bEdited on the expanded item, then restores the
        /// canvas from the snapshot of the last MakeLastImageData call, which is made on expand and
        /// after each OK. With no item expanded, only the restore runs.
        /// </summary>
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            if (SoftFilterItem.IsExpanded == true)
            {
                SoftFilterItem.bEdited = false;
            }
            else if (SharpenItem.IsExpanded == true)
            {
                SharpenItem.bEdited = false;
            }
            else if (ColorAccentItem.IsExpanded == true)
            {
                ColorAccentItem.bEdited = false;
            }
            else if (FilmItem.IsExpanded == true)
            {
                FilmItem.bEdited = false;
            }
            else if (GraphicPenItem.IsExpanded == true)
            {
                GraphicPenItem.bEdited = false;
            }
            else if (GrayItem.IsExpanded == true)
            {
                // Cancelling gray flips the buttons back so only OK is active. It clears the gray
                // flag both on the canvas and in LastSavingImageData before the restore, so the
                // saved state no longer records gray as on.
                GrayItem.okBtn.IsEnabled = true;
                GrayItem.cancelBtn.IsEnabled = false;

                mainui.ImageCanvas.bGray = false;
                mainui.ImageCanvas.LastSavingImageData.bgray = false;
            }
            else if (DuoToneItem.IsExpanded == true)
            {
                DuoToneItem.bEdited = false;
            }
            else if (PaintItem.IsExpanded == true)
            {
                PaintItem.bEdited = false;
            }

            // Runs for every branch, so a cancel always returns the canvas to the last snapshot,
            // not to the last undo step.
            mainui.ImageCanvas.ReturntoLastImageData();
        }

        #endregion
        #region value slide event
        /// <summary>
        /// Live preview for duotone. It scrolls the selected thumbnail into view, turns an empty
        /// value box into "0", applies the effect and updates bEdited. It runs on every
        /// ValueChanged the item raises, so each slider step redraws the canvas.
        /// </summary>
        private void DuoToneItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            DuoToneItem.thumbList.ScrollIntoView(DuoToneItem.thumbList.SelectedItem);
            DuoToneItem.thumbList.UpdateLayout();
            // An empty box would make Convert.ToInt32 throw, so it is replaced by "0". The write
            // is bracketed by changectrl INPUTTEXTBOX and NONE, the same marking
            // SetEffectItemsValue uses before it sets a control.
            if (DuoToneItem.ValueInputText.Text == "")
            {
                DuoToneItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                DuoToneItem.ValueInputText.Text = "0";
                DuoToneItem.changectrl = CHANGECONTROL.NONE;
            }

            double value = Convert.ToInt32(DuoToneItem.ValueInputText.Text);
            // Applied through the UI dispatcher synchronously, as for soft filter, so the
            // comparison below sees the updated canvas.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_DUOTONE, value, true);
                }));

            // Example: with duotoneval 10, a value of 10 leaves bEdited false and 30 sets it true.
            if (mainui.ImageCanvas.LastSavingImageData.duotoneval != (int)value)
            {
                DuoToneItem.bEdited = true;
            }
            else DuoToneItem.bEdited = false;
        }

        /// <summary>
        /// Accordion rule: records the sender as the current edit, collapses the other seven items,
        /// snapshots the canvas so Cancel can return here, and starts the item with bEdited false.
        /// CurrentSelectedEdit becomes null if the sender does not implement IApplyCancel, because
        /// the as cast yields null instead of throwing.
        /// </summary>
        private void DuoToneItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            // The snapshot is skipped while mainui is null; the collapses and the bEdited reset
            // still happen.
            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            DuoToneItem.bEdited = false;
        }

        /// <summary>
        /// Gray ignores the value it was sent and always applies with 0.
        /// </summary>
        private void GrayItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_GRAY, 0, true);
        }

        /// <summary>
        /// Same collapse and snapshot as the other Expanded handlers. Instead of resetting bEdited,
        /// it sets the buttons from the canvas's bGray flag: with gray already on, only Cancel is
        /// enabled, otherwise only OK. A null mainui takes the else branch and enables OK.
        /// </summary>
        private void GrayItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            if (mainui != null && mainui.ImageCanvas.bGray == true)
            {
                GrayItem.okBtn.IsEnabled = false;
                GrayItem.cancelBtn.IsEnabled = true;
            }
            else
            {
                GrayItem.okBtn.IsEnabled = true;
                GrayItem.cancelBtn.IsEnabled = false;

            }
        }

        /// <summary>
        /// Live preview for film; same steps as the duotone handler but applied without the
        /// dispatcher.
        /// </summary>
        private void FilmItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            FilmItem.thumbList.ScrollIntoView(FilmItem.thumbList.SelectedItem);
            FilmItem.thumbList.UpdateLayout();
            // Empty text becomes "0" so the conversion below cannot fail on it.
            if (FilmItem.ValueInputText.Text == "")
            {
                FilmItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                FilmItem.ValueInputText.Text = "0";
                FilmItem.changectrl = CHANGECONTROL.NONE;
            }
            
            double value = Convert.ToInt32(FilmItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_FILM, value, true);
            // Compared against noiseval, the film field in LastSavingImageData.
            if (mainui.ImageCanvas.LastSavingImageData.noiseval != (int)value)
            {
                FilmItem.bEdited = true;
            }
            else FilmItem.bEdited = false;
        }
        /// <summary>
        /// Accordion rule for film: collapse the other seven, snapshot the canvas for Cancel, reset
        /// bEdited.
        /// </summary>
        private void FilmItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            FilmItem.bEdited = false;
        }

        /// <summary>
        /// Teardown: removes the ValueChanged and ButtonStateChanged subscriptions added in the
        /// constructor, calls each item's own ReleaseEvent and clears the preview image sources.
        /// Gray has no ButtonStateChanged to remove because the constructor never added one. The
        /// Expanded, Collapsed and button Click subscriptions are not removed here.
        /// </summary>
        public void ReleaseEvent()
        {
            SoftFilterItem.ValueChanged -= SoftFilterItem_ValueChanged;
            SoftFilterItem.ButtonStateChanged -= Item_ButtonStateChanged;
            SoftFilterItem.ReleaseEvent();
            SoftFilterItem.menuthumbImage.Source = null;

            SharpenItem.ValueChanged -= SharpenItem_ValueChanged;
            SharpenItem.ButtonStateChanged -= Item_ButtonStateChanged;
            SharpenItem.ReleaseEvent();
            SharpenItem.menuthumbImage.Source = null;

            ColorAccentItem.ValueChanged -= ColorAccentItem_ValueChanged;
            ColorAccentItem.ButtonStateChanged -= Item_ButtonStateChanged;
            ColorAccentItem.ReleaseEvent();
            ColorAccentItem.menuthumbImage.Source = null;

            GraphicPenItem.ValueChanged -= GraphicPenItem_ValueChanged;
            GraphicPenItem.ButtonStateChanged -= Item_ButtonStateChanged;
            GraphicPenItem.ReleaseEvent();
            GraphicPenItem.menuthumbImage.Source = null;

            PaintItem.ValueChanged -= PaintItem_ValueChanged;
            PaintItem.ButtonStateChanged -= Item_ButtonStateChanged;
            PaintItem.ReleaseEvent();
            PaintItem.menuthumbImage.Source = null;

            FilmItem.ValueChanged -= FilmItem_ValueChanged;
            FilmItem.ButtonStateChanged -= Item_ButtonStateChanged;
            FilmItem.ReleaseEvent();
            FilmItem.menuthumbImage.Source = null;

            GrayItem.ValueChanged -= GrayItem_ValueChanged;
            GrayItem.ReleaseEvent();
            GrayItem.menuthumbImage.Source = null;

            DuoToneItem.ValueChanged -= DuoToneItem_ValueChanged;
            DuoToneItem.ButtonStateChanged -= Item_ButtonStateChanged;
            DuoToneItem.ReleaseEvent();
            DuoToneItem.menuthumbImage.Source = null;
        }

        /// <summary>
        /// Oil paint live preview; IEW_EFFECT_OILPAINT is also the name OnReceiveSliderValue and
        /// the thumbnail methods use to find this item.
        /// </summary>
        private void PaintItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;

            PaintItem.thumbList.ScrollIntoView(PaintItem.thumbList.SelectedItem);
            PaintItem.thumbList.UpdateLayout();
            // Empty text becomes "0" so the conversion below cannot fail on it.
            if (PaintItem.ValueInputText.Text == "")
            {
                PaintItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                PaintItem.ValueInputText.Text = "0";
                PaintItem.changectrl = CHANGECONTROL.NONE;
            }
            
            double value = Convert.ToInt32(PaintItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_OILPAINT, value, true);

            if (mainui.ImageCanvas.LastSavingImageData.paintval != (int)value)
            {
                PaintItem.bEdited = true;
            }
            else PaintItem.bEdited = false;
        }

        /// <summary>
        /// Graphic pen live preview, compared against graphicpenval.
        /// </summary>
        private void GraphicPenItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;
            GraphicPenItem.thumbList.ScrollIntoView(GraphicPenItem.thumbList.SelectedItem);
            GraphicPenItem.thumbList.UpdateLayout();
            if (GraphicPenItem.ValueInputText.Text == "")
            {
                GraphicPenItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                GraphicPenItem.ValueInputText.Text = "0";
                GraphicPenItem.changectrl = CHANGECONTROL.NONE;
            }

            double value = Convert.ToInt32(GraphicPenItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_GRAPHIC_PEN, value, true);
            if (mainui.ImageCanvas.LastSavingImageData.graphicpenval != (int)value)
            {
                GraphicPenItem.bEdited = true;
            }
            else GraphicPenItem.bEdited = false;
        }

        /// <summary>
        /// Color accent live preview, compared against coloraccentval.
        /// </summary>
        private void ColorAccentItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;

            ColorAccentItem.thumbList.ScrollIntoView(ColorAccentItem.thumbList.SelectedItem);
            ColorAccentItem.thumbList.UpdateLayout();

            if (ColorAccentItem.ValueInputText.Text == "")
            {
                ColorAccentItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                ColorAccentItem.ValueInputText.Text = "0";
                ColorAccentItem.changectrl = CHANGECONTROL.NONE;
            }

            double value = Convert.ToInt32(ColorAccentItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_ACCENT, value, true);

            if (mainui.ImageCanvas.LastSavingImageData.coloraccentval != (int)value)
            {
                ColorAccentItem.bEdited = true;
            }
            else ColorAccentItem.bEdited = false;
        }

        /// <summary>
        /// Sharpen live preview, compared against sharpenval.
        /// </summary>
        private void SharpenItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;

            SharpenItem.thumbList.ScrollIntoView(SharpenItem.thumbList.SelectedItem);
            SharpenItem.thumbList.UpdateLayout();

            if (SharpenItem.ValueInputText.Text == "")
            {
                SharpenItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                SharpenItem.ValueInputText.Text = "0";
                SharpenItem.changectrl = CHANGECONTROL.NONE;
            }

            double value = Convert.ToInt32(SharpenItem.ValueInputText.Text);
            
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_SHARPEN, value, true);
            if (mainui.ImageCanvas.LastSavingImageData.sharpenval != (int)value)
            {
                SharpenItem.bEdited = true;
            }
            else SharpenItem.bEdited = false;
        }

        /// <summary>
        /// Soft filter live preview; like duotone, it applies the effect through a synchronous
        /// dispatcher call before the comparison.
        /// </summary>
        private void SoftFilterItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;

            SoftFilterItem.thumbList.ScrollIntoView(SoftFilterItem.thumbList.SelectedItem);
            SoftFilterItem.thumbList.UpdateLayout();
            
            if (SoftFilterItem.ValueInputText.Text == "")
            {
                SoftFilterItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                SoftFilterItem.ValueInputText.Text = "0";
                SoftFilterItem.changectrl = CHANGECONTROL.NONE;
            }

            double value = Convert.ToInt32(SoftFilterItem.ValueInputText.Text);
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            delegate()
            {
                mainui.ImageCanvas.SetImageColorEffect(Res.IEW_EFFECT_SOFTFILTER, value, true);
            }));
            if (mainui.ImageCanvas.LastSavingImageData.softfilterval != (int)value)
            {
                SoftFilterItem.bEdited = true;
            }
            else SoftFilterItem.bEdited = false;
        }

        /// <summary>
        /// Accordion rule for paint: collapse the other seven, snapshot the canvas for Cancel,
        /// reset bEdited.
        /// </summary>
        private void PaintItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            PaintItem.bEdited = false;
        }

        private void GraphicPenItem_Collapsed(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Accordion rule for graphic pen: collapse the other seven, snapshot the canvas for
        /// Cancel, reset bEdited.
        /// </summary>
        private void GraphicPenItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            GraphicPenItem.bEdited = false;
        }

        /// <summary>
        /// Accordion rule for color accent: collapse the other seven, snapshot the canvas for
        /// Cancel, reset bEdited.
        /// </summary>
        private void ColorAccentItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            SharpenItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            ColorAccentItem.bEdited = false;
        }

        /// <summary>
        /// Accordion rule for sharpen: collapse the other seven, snapshot the canvas for Cancel,
        /// reset bEdited.
        /// </summary>
        private void SharpenItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SoftFilterItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            SharpenItem.bEdited = false;
        }

        /// <summary>
        /// Accordion rule for soft filter: collapse the other seven, snapshot the canvas for
        /// Cancel, reset bEdited.
        /// </summary>
        private void SoftFilterItem_Expanded(object sender, RoutedEventArgs e)
        {
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            SharpenItem.IsExpanded = false;
            ColorAccentItem.IsExpanded = false;
            FilmItem.IsExpanded = false;
            GraphicPenItem.IsExpanded = false;
            GrayItem.IsExpanded = false;
            DuoToneItem.IsExpanded = false;
            PaintItem.IsExpanded = false;

            if (mainui != null) mainui.ImageCanvas.MakeLastImageData();

            SoftFilterItem.bEdited = false;
        }

        /// <summary>
        /// Entry point for value changes that come from outside the item handlers. It maps the
        /// effect name to that item's thumbnail list, optionally scrolls the selected thumbnail
        /// into view, and applies the effect with val as given. It leaves bEdited alone. When
        /// bMoveScroll is true, effectname must be one of the eight effect strings, since lb is set
        /// only on a match.
        /// </summary>
        public void OnReceiveSliderValue(string effectname, double val, bool bMoveScroll)
        {
            if (mainui == null) return;

            ListBox lb = null;
            if (effectname == Res.IEW_EFFECT_SOFTFILTER) lb = SoftFilterItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_SHARPEN) lb = SharpenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_ACCENT) lb = ColorAccentItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_FILM) lb = FilmItem.thumbList;
            else if (effectname == Res.IEW_GRAPHIC_PEN) lb = GraphicPenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_GRAY) lb = GrayItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_DUOTONE) lb = DuoToneItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_OILPAINT) lb = PaintItem.thumbList;

            if (bMoveScroll == true)
            {
                lb.ScrollIntoView(lb.SelectedItem);
                lb.UpdateLayout();
            }

            // The canvas call runs whether or not the list was scrolled.
            mainui.ImageCanvas.SetImageColorEffect(effectname, val, true);
        }

        /// <summary>
        /// Loads thumbnail files into the first thumbnames.Length items of the effect's list. The
        /// list must already hold at least that many items and each must be a ThumbnailData,
        /// because GetItemAt and the cast are not checked. An unknown effect name returns without
        /// change.
        /// </summary>
        public void SetThumbNailList(string effectname, string[] thumbnames)
        {
            ListBox lb = null;
            if (effectname == Res.IEW_EFFECT_SOFTFILTER) lb = SoftFilterItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_SHARPEN) lb = SharpenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_ACCENT) lb = ColorAccentItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_FILM) lb = FilmItem.thumbList;
            else if (effectname == Res.IEW_GRAPHIC_PEN) lb = GraphicPenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_GRAY) lb = GrayItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_DUOTONE) lb = DuoToneItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_OILPAINT) lb = PaintItem.thumbList;

            if (lb == null)
                return;

            for (int i = 0; i < thumbnames.Length; i++)
            {
                object o = lb.Items.GetItemAt(i);

                ThumbnailData td = o as ThumbnailData;
                // ThumbPath keeps the source path on the item along with the image built from it.
                td.ThumbPath = thumbnames[i];

                // Each file becomes a GDI+ Bitmap, then a GDI HBITMAP, then a WPF BitmapSource
                // copy. GetHbitmap gives the caller a handle it must free with DeleteObject.
                // Disposing the Bitmap right away also releases the file, which GDI+ keeps open
                // while a Bitmap made from a path is alive.
                Bitmap thumnail = new Bitmap(td.ThumbPath);
                IntPtr hbmp = thumnail.GetHbitmap();
                System.Windows.Media.Imaging.BitmapSource thumsource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                ShellUtilities.DeleteObject(hbmp);

                thumnail.Dispose();
                thumnail = null;

                td.ImageSource = thumsource;
            }
        }
        /// <summary>
        /// Same as the path version but takes ready Bitmaps and takes ownership of them. Each one
        /// is disposed and its slot in thumbdata set to null, so the caller must not use those
        /// bitmaps afterwards. The list must hold at least thumbdata.Length ThumbnailData items.
        /// </summary>
        public void SetThumbNailList(string effectname, Bitmap[] thumbdata)
        {
            ListBox lb = null;
            if (effectname == Res.IEW_EFFECT_SOFTFILTER) lb = SoftFilterItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_SHARPEN) lb = SharpenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_ACCENT) lb = ColorAccentItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_FILM) lb = FilmItem.thumbList;
            else if (effectname == Res.IEW_GRAPHIC_PEN) lb = GraphicPenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_GRAY) lb = GrayItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_DUOTONE) lb = DuoToneItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_OILPAINT) lb = PaintItem.thumbList;

            if (lb == null)
                return;

            for (int i = 0; i < thumbdata.Length; i++)
            {
                object o = lb.Items.GetItemAt(i);

                ThumbnailData td = o as ThumbnailData;

                // HBITMAP from GetHbitmap is freed right after the WPF copy is made, so only the
                // BitmapSource outlives this loop step.
                IntPtr hbmp = thumbdata[i].GetHbitmap();
                System.Windows.Media.Imaging.BitmapSource thumsource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                ShellUtilities.DeleteObject(hbmp);

                td.ImageSource = thumsource;
                thumbdata[i].Dispose();
                thumbdata[i] = null;
            }
        }
        /// <summary>
        /// Replaces the image of the item at indexnum in the effect's list with a WPF copy of
        /// thumbBit. thumbBit is not disposed here and stays the caller's. indexnum must be a valid
        /// index into that list.
        /// </summary>
        public void SetNewOneThumbnail(string effectname, int indexnum, Bitmap thumbBit)
        {
            ListBox lb = null;
            if (effectname == Res.IEW_EFFECT_SOFTFILTER) lb = SoftFilterItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_SHARPEN) lb = SharpenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_ACCENT) lb = ColorAccentItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_FILM) lb = FilmItem.thumbList;
            else if (effectname == Res.IEW_GRAPHIC_PEN) lb = GraphicPenItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_GRAY) lb = GrayItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_DUOTONE) lb = DuoToneItem.thumbList;
            else if (effectname == Res.IEW_EFFECT_OILPAINT) lb = PaintItem.thumbList;

            if (lb == null)
                return;

            object o = lb.Items.GetItemAt(indexnum);

            ThumbnailData td = o as ThumbnailData;

            // The previous ImageSource is converted to a Bitmap that is disposed immediately,
            // before the new source is assigned.
            System.Drawing.Bitmap bmp = CommonMethods.BitmapSourceToBitmap(td.ImageSource);
            bmp.Dispose();

            IntPtr hbmp = thumbBit.GetHbitmap();
            System.Windows.Media.Imaging.BitmapSource thumsource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            ShellUtilities.DeleteObject(hbmp);

            td.ImageSource = thumsource;
        }

        /// <summary>
        /// Walks the effect's list from the last item to the first. For each ThumbnailData that has
        /// an ImageSource, it converts the image to a Bitmap and disposes that Bitmap. The items
        /// and their ImageSource references stay in the list.
        /// </summary>
        public void RemoveAllThumbs(string effectname)
        {
            ListBox lb = null;
            if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_SOFTFILTER) lb = SoftFilterItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_SHARPEN) lb = SharpenItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_ACCENT) lb = ColorAccentItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_FILM) lb = FilmItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_GRAPHIC_PEN) lb = GraphicPenItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_GRAY) lb = GrayItem.thumbList;
            else if(effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_DUOTONE) lb = DuoToneItem.thumbList;
            else if( effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_OILPAINT)lb = PaintItem.thumbList;

            if(lb == null)
                return;

            DataTemplate objectDataTemplate = lb.ItemTemplate;

            for(int i = lb.Items.Count - 1; i >= 0; i--)
            {
                object o = lb.Items.GetItemAt(i);

                ThumbnailData td = o as ThumbnailData;
                if(td.ImageSource != null)
                {
                    System.Drawing.Bitmap bmp = CommonMethods.BitmapSourceToBitmap(td.ImageSource);
                    bmp.Dispose();
                }
            }
        }

        /// <summary>
        /// Maps a step from 1 to 10 to an offset in steps of 25, with 4 as zero. This is (step - 4)
        /// * 25: step 1 gives -75, 4 gives 0, 8 gives 100 and 10 gives 150. Any other input, such
        /// as 0 or 11, is returned unchanged.
        /// </summary>
        private int ConvertValue(int value)
        {
            switch (value)
            {
                case 1:
                    value = -75;
                    break;
                case 2:
                    value = -50;
                    break;
                case 3:
                    value = -25;
                    break;
                case 4:
                    value = 0;
                    break;
                case 5:
                    value = 25;
                    break;
                case 6:
                    value = 50;
                    break;
                case 7:
                    value = 75;
                    break;
                case 8:
                    value = 100;
                    break;
                case 9:
                    value = 125;
                    break;
                case 10:
                    value = 150;
                    break;
            }
            return value;
        }
        /// <summary>
        /// Same button rule as GrayItem_Expanded, for callers that know the gray state: on means
        /// only Cancel is enabled, off means only OK.
        /// </summary>
        public void SetGrayItemButtonState(bool bgray)
        {
            if (bgray == true)
            {
                GrayItem.okBtn.IsEnabled = false;
                GrayItem.cancelBtn.IsEnabled = true;
            }
            else
            {
                GrayItem.okBtn.IsEnabled = true;
                GrayItem.cancelBtn.IsEnabled = false;
            }
        }
        /// <summary>
        /// Pushes a value from outside into one item's controls. It picks the item by effect name
        /// and converts the value with the item's GetNewEffectValue. It then sets slider, value
        /// box, prevtextvalue and ValueText to the result and moves the thumbnail panel. Gray has
        /// no branch, so a gray name, like an unknown one, returns without change. The canvas is
        /// not touched.
        /// </summary>
        public void SetEffectItemsValue(string effectname, int value)
        {
            MenuOneItemView mv = null;
            // True for soft filter, graphic pen and paint and passed to ConvertValueToIndex; film
            // sets false explicitly and the other items keep the default false.
            bool bNeedDivide2 = false;
            if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_SOFTFILTER)
            {
                mv = SoftFilterItem;
                bNeedDivide2 = true;
            }
            else if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_SHARPEN) mv = SharpenItem;
            else if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_ACCENT) mv = ColorAccentItem;
            else if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_FILM)
            {
                mv = FilmItem;
                bNeedDivide2 = false;
            }
            else if (effectname == CalleVex.Common.Resources.Res.IEW_GRAPHIC_PEN)
            {
                mv = GraphicPenItem;
                bNeedDivide2 = true;
            }
            else if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_DUOTONE) mv = DuoToneItem;
            else if (effectname == CalleVex.Common.Resources.Res.IEW_EFFECT_OILPAINT)
            {
                mv = PaintItem;
                bNeedDivide2 = true;
            }

            if (mv == null)
                return;

            // From here on value is the item's converted value, not the one passed in.
            value = mv.GetNewEffectValue(value);

            // changectrl is set to the control about to change before each write: VALUESILDER
            // before the slider, INPUTTEXTBOX before the text box, THUMBLIST before the panel
            // move.
            mv.changectrl = CHANGECONTROL.VALUESILDER;
            mv.MoveThumbSlider.Value = value;
            mv.changectrl = CHANGECONTROL.INPUTTEXTBOX;
            mv.ValueInputText.Text = value.ToString();
            // prevtextvalue is updated with the box so both hold the same string.
            mv.prevtextvalue = mv.ValueInputText.Text;
            mv.ValueText.Text = value.ToString();

            // tempv keeps the converted effect value because value is overwritten by the index
            // from ConvertValueToIndex; the panel move takes tempv, not that index.
            int tempv = value;
            value = mv.ConvertValueToIndex(bNeedDivide2, value);
            mv.changectrl = CHANGECONTROL.THUMBLIST;

            // bStartZero selects which panel-move method the item uses; both receive the list's
            // current SelectedIndex and the effect value.
            if (mv.bStartZero == true)
            {
                mv.Movepanel3DbyoffsetinPosterize(mv.thumbList.SelectedIndex, tempv);
            }
            else
            {
                mv.Movepanel3Dbyoffset(mv.thumbList.SelectedIndex, tempv);
            }
        }

        /// <summary>
        /// Expands exactly one item chosen by a FILTER value passed as a long and collapses the
        /// other seven. A number that matches no FILTER member leaves every item as it is. Each
        /// branch sets all eight flags itself instead of relying on the Expanded handlers to
        /// collapse the rest.
        /// </summary>
        public void SetActivateExpander(long num)
        {
            // oldindex is a copy of num used only for the comparisons below.
            long oldindex = num;

            if (oldindex == (long)FILTER.SOFT)
            {
                SoftFilterItem.IsExpanded = true;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;

            }
            else if (oldindex == (long)FILTER.SHARP)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = true;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;

            }

            else if (oldindex == (long)FILTER.ACCENT)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = true;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;

            }
            else if (oldindex == (long)FILTER.FILM)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = true;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;

            }
            else if (oldindex == (long)FILTER.GRAPHICPEN)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = true;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;

            }
            else if (oldindex == (long)FILTER.GRAY)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = true;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = false;
            }
            else if (oldindex == (long)FILTER.DUOTONE)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = true;
                PaintItem.IsExpanded = false;
            }
            else if (oldindex == (long)FILTER.PAINT)
            {
                SoftFilterItem.IsExpanded = false;
                SharpenItem.IsExpanded = false;
                ColorAccentItem.IsExpanded = false;
                FilmItem.IsExpanded = false;
                GraphicPenItem.IsExpanded = false;
                GrayItem.IsExpanded = false;
                DuoToneItem.IsExpanded = false;
                PaintItem.IsExpanded = true;  
            }
        }
        #endregion
    }
}
