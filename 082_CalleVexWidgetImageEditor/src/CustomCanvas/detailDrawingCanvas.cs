/*
 * Hosts the drawing layer of a WPF image editing view. Sticker and text visuals live in a
 * VisualCollection that this canvas reports as its visual children. Crop, resize and mosaic
 * adorners sit on the main UI's preview image, and a RichTextBox inside a transform container
 * serves as the live text editor. The SELECTEDMENU mode and the Tool property steer the mouse
 * handlers, which either leave input to the adorners, switch text between the editable box and its
 * GraphicsText visual, or forward input to a tool object. Many public methods return early while
 * MainUI is null, and the Unloaded handler nulls the internal objects. LoadResizeAdornor snapshots
 * the visuals for ResizeGraphics and ReturnToGraphics, history items are replayed through
 * ReturntoLastImageData, and DrawingCurScreen and SaveImage composite image, overlay and optional
 * frame into a GDI+ bitmap.
 */
#region Using directives
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Image = System.Windows.Controls.Image;
using FontStyle = System.Windows.FontStyle;

using CalleVex.Media;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Widget.ImageEditor.EffectGraphic;
using CalleVex.Widget.ImageEditor.Helper;
using CalleVex.Widget.ImageEditor.CustomControl;

using System.Collections.Generic;

#endregion

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    /// <summary>
    /// Its rendered children come only from the overrides below: the graphics visuals first, then
    /// the text container and the sticker container while each is visible. Anything drawn as
    /// content must go through graphicsList, while the two containers are added to and removed from
    /// Children as editing starts and ends.
    /// </summary>
    class detailDrawingCanvas : Canvas
    {
        /// <summary>
        /// Lower bound used by ResizeGraphics: a scaled sticker or text whose width drops to 10 or
        /// less is widened to exactly 10, and MINIMUMHEIGHT does the same vertically.
        /// </summary>
        private const double MINIMUMWID = 10.0;
        private const double MINIMUMHEIGHT = 10.0;

        /// <summary>
        /// Main UI that owns the preview image, the image canvas, the modify view and the frame
        /// canvas; many methods here return early while it is null, and the area selector and
        /// adorners are created against its previewImage.
        /// </summary>
        private ImageBase mainui;

        /// <summary>
        /// Context menu holding a single delete item; the right-button handler opens it when a
        /// sticker or the text is selected in the matching mode, and its click runs
        /// DeleteGraphicObject.
        /// </summary>
        private ContextMenu delmenu;
        private MenuItem delitem;

        /// <summary>
        /// Mosaic region adorner, created by LoadMosaicAdornor and removed by RemoveMosaicAdorner;
        /// null while no mosaic edit is open.
        /// </summary>
        private MosaicAdorner mosaicAdorner;        
        /// <summary>
        /// Crop adorner, created by AddAdornorToElement and removed by RemoveCropFromCur; exposed
        /// as TrackingAdorner and read by RefreshFileInfo in CROP mode.
        /// </summary>
        private CroppingAdorner TrackAdornor;
        /// <summary>
        /// Resize adorner on the preview image, replaced on each LoadResizeAdornor call and removed
        /// by RemoveResizeAdorner.
        /// </summary>
        private resizableAdorner ResizeAdorner;

        /// <summary>
        /// Element the crop or mosaic adorner was attached to; the removal methods look up the
        /// adorner layer through it and return early while it is null. It is not cleared when an
        /// adorner is removed.
        /// </summary>
        private FrameworkElement _felCur;

        /// <summary>
        /// Image whose source is the mosaic adorner's cropped bitmap, renewed whenever the mosaic
        /// region changes; RefreshFileInfo reads its source size in MOSAIC mode.
        /// </summary>
        public Image imgCrop;

        /// <summary>
        /// Needs to be assigned before input reaches the canvas, since the area selector and the
        /// text change handler dereference it without checking for null.
        /// </summary>
        public ImageBase MainUI
        {
            get { return mainui; }
            set { mainui = value; }
        }

        //TEXT INFO FOR DETECT TEXT CHANGED
        public Rect PrevRichTextContainerRect
        {
            // Rectangle recorded by CopyrichTextInfo: absolute left and top of the text container
            // and the box's width and height. Rect is a struct, so callers receive a copy.
            get { return prevrichTextContainerRect; }
        }
        public double PrevAngle
        {
            get { return prevAngle; }
        }
        public double PrevMosaic
        {
            get { return prevMosaic; }
        }

        /// <summary>
        /// Every text change in the rich text box sets this to true; the setter only stores the
        /// value.
        /// </summary>
        public bool bEditedText
        {
            get { return beditedText; }
            set
            {
                beditedText = value;
            }
        }

        #region frame

        /// <summary>
        /// frameinfo는 프레임의 정보를 알려줍니다. 프레임넘버는 프레임 텍스쳐의 이미지넘버입니다. imagestartpt는 프레임에 들어갈 그림의 좌표 정보입니다. 
        /// </summary>
        public struct frameinfo
        {
            /// <summary>
            /// -1 means no frame; the constructor sets it, and DrawingCurScreen and SaveImage
            /// switch to frame-canvas sizing and frame compositing only when it differs from -1.
            /// </summary>
            public int framenumber;
            /// <summary>
            /// Offset of the picture inside the frame; the export methods add it to the offset that
            /// centers the frame in the output bitmap.
            /// </summary>
            public Point imagestartpt;
        }

        /// <summary>
        /// A field rather than a property, so callers can assign FrameInfo.framenumber directly, as
        /// ReturntoLastImageData does; a property would hand back a copy of the struct and such an
        /// assignment would not compile.
        /// </summary>
        public frameinfo FrameInfo;
        #endregion

        // Graphics tools
        private Tool[] tools;
        /// <summary>
        /// These fields hold the same objects as the tools array; toolSticker is also called
        /// directly by OnMouseUp and AddSticker.
        /// </summary>
        private ToolText toolText;
        private ToolPointer toolPointer;
        private ToolSticker toolSticker;

        // Current colection of visual elements
        private VisualCollection graphicsList;

        //If this property is true, it will not do anything when mouse move in the canvas.
        public bool bRotating;

        // current selected drawing tool
        public static readonly DependencyProperty ToolProperty =
            DependencyProperty.Register("Tool", typeof(ToolType), typeof(detailDrawingCanvas),
              new PropertyMetadata(ToolType.Pointer));


        public RichTextBox richTextBox;                     // Hold ContentControl inside the TransformInteractionControl
        private resizableAdorner resizableadorner;          // for rich text
        public GraphicsText richTextGraphics;               // GraphicsText contains Graphic information to drawn in canvas 
        /// <summary>
        /// Measured text size plus padding, border and page padding counted twice per axis;
        /// richTextBox_SizeChanged uses its width as the minimum PageWidth.
        /// </summary>
        private Size richTextGraphicsSize;                  // set when text changed
        public TransformInteractionControl richtextContainer;      // rich text's control container
        public TransformInteractionControl stickerContainer;
        public GraphicsSticker curSelectedSticker;
        /// <summary>
        /// History item kept by DeleteAllSticker; ReStoreAllSticker rebuilds stickers from its
        /// serialized list.
        /// </summary>
        private historyItem lastsavingstickeritem;

        /// <summary>
        /// Sum of the box padding and the document page padding on the left and top;
        /// RefreshGraphicsText offsets the text visual by it so drawn text lines up with the text
        /// shown in the box.
        /// </summary>
        public Size paddingSize;

        /// <summary>
        /// Canvas size captured when the resize adorner is loaded; ResizeGraphics divides the new
        /// size by it and does nothing while either side is 0.
        /// </summary>
        public Size prevthisSize;

        /// <summary>
        /// Filled by LoadResizeAdornor; ResizeGraphics pairs its entries with graphicsList by
        /// index, and ReturnToGraphics rebuilds the list from it.
        /// </summary>
        public List<ObjectBase> tempgraphicsList; // temp collection to save graph's info when CUSTOM RESIZED called.

        /// <summary>
        /// Measured text size when CopyrichTextInfo ran; IsEqualrichTextInfo compares the current
        /// measurement against it.
        /// </summary>
        public Size prevtextGraphicsSize;
        private Rect prevrichTextContainerRect;
        private double prevrichTextContainerAngle;
        /// <summary>
        /// Paragraph references taken by CopyrichTextInfo; later comparisons look only at counts.
        /// </summary>
        private List<Paragraph> prevTextlist;
        /// <summary>
        /// Image angle saved when rotation starts; CancelRotate restores it and InitializeCanvas
        /// resets it to 0.
        /// </summary>
        private double prevAngle;

        /// <summary>
        /// Current editing mode read by the mouse handlers: CROP and MOSAIC keep input away from
        /// the tools, TEXT and STICKER allow the delete menu, and NONE makes SetParentContainer do
        /// nothing.
        /// </summary>
        private SELECTEDMENU modifyoption = SELECTEDMENU.EXPOSUREADJUST;

        private bool beditedText = false;
        /// <summary>
        /// Backing field of bShowText; MouseDown and MouseMove read or set it directly, bypassing
        /// the setter's list updates.
        /// </summary>
        private bool bshowText = true;
        /// <summary>
        /// Mosaic slider value restored by CancelMosaic; InitializeCanvas sets it to 20 before
        /// cancelling.
        /// </summary>
        private double prevMosaic = 1.0;

        public SELECTEDMENU ModifyOption
        {
            get { return modifyoption; }
            set { modifyoption = value; }
        }

        /// <summary>
        /// true이면 보임, false面 보이지 않도록 합니다.
        /// </summary>
        public bool bShowText
        {
            get { return bshowText; }
            set
            {
                // After Unloaded has cleared graphicsList, the setter returns before storing the
                // value.
                if (graphicsList == null)
                    return;
                bshowText = value;
                if (bshowText)
                {
                    // Re-adds the text visual only while the edit box is hidden; while the box is
                    // open the visual stays out of the list and DrawrichTexttoCanvas adds it when
                    // editing ends. The Contains check keeps a second copy out.
                    if (!graphicsList.Contains(richTextGraphics) && richTextBox.Visibility == Visibility.Hidden)
                       graphicsList.Add(richTextGraphics);
                }
                else
                    graphicsList.Remove(richTextGraphics);
            }
        }

        //rich text shadow
        public bool bShadow
        {
            set
            {
                // Write-only; after the shadow flag changes, UpdateRectangle lets the text visual
                // pick up the change.
                if (richTextGraphics != null)
                {
                    richTextGraphics.bShadow = value;
                    richTextGraphics.UpdateRectangle();
                }
            }
        }

        public GraphicsSticker CurSelectedSticker
        {
            get { return curSelectedSticker; }
            set { curSelectedSticker = value; }
        }

        #region TEXT INPUT RELATED CODE
        // font
        public static readonly DependencyProperty TextFontFamilyNameProperty =
            DependencyProperty.Register("TextFontFamilyName", typeof(string),
            typeof(detailDrawingCanvas), new PropertyMetadata("Arial",
            new PropertyChangedCallback(TextFontFamilyNameChanged)));


        public string TextFontFamilyName
        {
            get { return (string)GetValue(TextFontFamilyNameProperty); }
            set { SetValue(TextFontFamilyNameProperty, value); }
        }

        /// <summary>
        /// With an empty selection the font family goes on the whole document; otherwise only the
        /// selection changes and the text item is marked edited. Like the other text callbacks it
        /// dereferences richTextBox, which the Unloaded handler sets to null.
        /// </summary>
        private static void TextFontFamilyNameChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            if (dc.richTextBox.Selection.IsEmpty)
                dc.richTextBox.Document.FontFamily = new System.Windows.Media.FontFamily(dc.TextFontFamilyName);
            else
            {
                dc.richTextBox.Selection.ApplyPropertyValue(
                    Control.FontFamilyProperty, dc.TextFontFamilyName);
                if (dc.MainUI != null)
                    dc.MainUI.ModifyView.TextItem.bEdited = true;
            }
        }

        // font style
        public static readonly DependencyProperty TextFontStyleProperty =
            DependencyProperty.Register("TextFontStyle", typeof(FontStyle),
            typeof(detailDrawingCanvas), new PropertyMetadata(FontStyles.Normal,
            new PropertyChangedCallback(TextFontStyleChanged)));


        public FontStyle TextFontStyle
        {
            get { return (FontStyle)GetValue(TextFontStyleProperty); }
            set { SetValue(TextFontStyleProperty, value); }
        }

        /// <summary>
        /// Applies to the selection only, with no document-wide fallback; the value is passed in
        /// string form and converted by the text range. The edited flag is set only when the
        /// selection contains text.
        /// </summary>
        private static void TextFontStyleChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            dc.richTextBox.Selection.ApplyPropertyValue(
                Control.FontStyleProperty, dc.TextFontStyle.ToString());
            if (dc.richTextBox.Selection.Text != "" && dc.MainUI != null)
                dc.MainUI.ModifyView.TextItem.bEdited = true;            
        }

        // font weight
        public static readonly DependencyProperty TextFontWeightProperty =
            DependencyProperty.Register("TextFontWeight", typeof(FontWeight),
            typeof(detailDrawingCanvas), new PropertyMetadata(FontWeights.Normal,
            new PropertyChangedCallback(TextFontWeightChanged)));

        public FontWeight TextFontWeight
        {
            get { return (FontWeight)GetValue(TextFontWeightProperty); }
            set { SetValue(TextFontWeightProperty, value); }
        }

        /// <summary>
        /// Same pattern as the style callback: selection only, string value, edited flag only for
        /// non-empty selected text.
        /// </summary>
        private static void TextFontWeightChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            dc.richTextBox.Selection.ApplyPropertyValue(
                Control.FontWeightProperty, dc.TextFontWeight.ToString());            
            if (dc.richTextBox.Selection.Text != "" && dc.MainUI != null)
                dc.MainUI.ModifyView.TextItem.bEdited = true;
        }

        // font underline
        public static readonly DependencyProperty TextUnderlineProperty =
            DependencyProperty.Register("TextUnderline", typeof(bool),
            typeof(detailDrawingCanvas), new PropertyMetadata(false,
            new PropertyChangedCallback(TextUnderlineChanged)));

        public bool TextUnderline
        {
            get { return (bool)GetValue(TextUnderlineProperty); }
            set { SetValue(TextUnderlineProperty, value); }
        }

        /// <summary>
        /// Builds a fresh collection holding either the underline decoration or nothing, so turning
        /// underline off applies an empty collection and clears every decoration on the selection.
        /// Because the whole TextDecorations value is replaced, underline and strikethrough set
        /// through these two properties do not combine on the same text.
        /// </summary>
        private static void TextUnderlineChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas ctrl = property as detailDrawingCanvas;
            TextDecorationCollection tdcoll = new TextDecorationCollection();
            if (ctrl.TextUnderline)
                tdcoll.Add(TextDecorations.Underline[0]);
            else
                tdcoll.Remove(TextDecorations.Underline[0]);
            ctrl.richTextBox.Selection.ApplyPropertyValue(
               System.Windows.Documents.Inline.TextDecorationsProperty, tdcoll);
        }
        //font Strike
        public static readonly DependencyProperty TextStrikeProperty =
            DependencyProperty.Register("TextStrike", typeof(bool),
            typeof(detailDrawingCanvas), new PropertyMetadata(false,
            new PropertyChangedCallback(TextStrikeChanged)));

        public bool TextStrike
        {
            get { return (bool)GetValue(TextStrikeProperty); }
            set { SetValue(TextStrikeProperty, value); }
        }

        /// <summary>
        /// Mirror of the underline callback for strikethrough, with the same replace-all effect on
        /// the selection's decorations.
        /// </summary>
        private static void TextStrikeChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas ctrl = property as detailDrawingCanvas;
            TextDecorationCollection tdcoll = new TextDecorationCollection();
            if (ctrl.TextStrike)
                tdcoll.Add(TextDecorations.Strikethrough[0]);
            else
                tdcoll.Remove(TextDecorations.Strikethrough[0]);
            ctrl.richTextBox.Selection.ApplyPropertyValue(
                System.Windows.Documents.Inline.TextDecorationsProperty, tdcoll);
        }

        // Font Align
        public static readonly DependencyProperty TextAlignProperty =
            DependencyProperty.Register("TextAlign", typeof(TextAlignment),
            typeof(detailDrawingCanvas), new PropertyMetadata(TextAlignment.Left,
            new PropertyChangedCallback(TextAlignChanged)));
        public TextAlignment TextAlign
        {
            get { return (TextAlignment)GetValue(TextAlignProperty); }
            set { SetValue(TextAlignProperty, value); }
        }
        /// <summary>
        /// An empty selection aligns the whole document; otherwise the alignment goes to the
        /// selected blocks. The text item is not marked edited.
        /// </summary>
        private static void TextAlignChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            if (dc.richTextBox.Selection.IsEmpty)
                dc.richTextBox.Document.TextAlignment = dc.TextAlign;
            else
            {
                dc.richTextBox.Selection.ApplyPropertyValue(
                    Block.TextAlignmentProperty, dc.TextAlign.ToString());
            }
        }
        //font Stretch
        public static readonly DependencyProperty TextFontStretchProperty =
            DependencyProperty.Register("TextFontStretch", typeof(System.Windows.FontStretch),
            typeof(detailDrawingCanvas), new PropertyMetadata(FontStretches.Normal,
            new PropertyChangedCallback(TextFontStretchChanged)));

        public FontStretch TextFontStretch
        {
            get { return (FontStretch)GetValue(TextFontStretchProperty); }
            set { SetValue(TextFontStretchProperty, value); }
        }

        /// <summary>
        /// HelperFunctions.ApplyFontStretch runs first with this canvas; the stretch is then set on
        /// the document or on the selection by the same empty-selection rule.
        /// </summary>
        private static void TextFontStretchChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            HelperFunctions.ApplyFontStretch(dc, dc.TextFontStretch, true);
            if (dc.richTextBox.Selection.IsEmpty)
                dc.richTextBox.Document.FontStretch = dc.TextFontStretch;
            else
            {
                dc.richTextBox.Selection.ApplyPropertyValue(
                    Control.FontStretchProperty, dc.TextFontStretch.ToString());
            }
        }
        //font Size
        public static readonly DependencyProperty TextFontSizeProperty =
            DependencyProperty.Register("TextFontSize", typeof(double),
            typeof(detailDrawingCanvas), new PropertyMetadata(12.0,
            new PropertyChangedCallback(TextFontSizeChanged)));

        public double TextFontSize
        {
            get { return (double)GetValue(TextFontSizeProperty); }
            set { SetValue(TextFontSizeProperty, value); }
        }

        /// <summary>
        /// An empty selection changes the document font size; otherwise the selection gets the
        /// value in string form, for example 18 becomes "18".
        /// </summary>
        private static void TextFontSizeChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            if (dc.richTextBox.Selection.IsEmpty)
                dc.richTextBox.Document.FontSize = dc.TextFontSize;
            else
            {
                dc.richTextBox.Selection.ApplyPropertyValue(
                    Control.FontSizeProperty, dc.TextFontSize.ToString());  
            }
        }
        //font Color
        public static readonly DependencyProperty TextColorProperty =
             DependencyProperty.Register("TextColor", typeof(System.Windows.Media.Color),
             typeof(detailDrawingCanvas), new PropertyMetadata((System.Windows.Media.Colors.Black),
             new PropertyChangedCallback(TextColorChanged)));
        public System.Windows.Media.Color TextColor
        {
            get { return (System.Windows.Media.Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
        /// <summary>
        /// An empty selection puts a new solid brush on the document foreground; otherwise the
        /// selection receives the color's string form, such as "#FFFFFFFF" for white. The
        /// constructor sets TextColor to white, which runs this callback once.
        /// </summary>
        private static void TextColorChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            detailDrawingCanvas dc = property as detailDrawingCanvas;
            if (dc.richTextBox.Selection.IsEmpty)
                dc.richTextBox.Document.Foreground = new System.Windows.Media.SolidColorBrush(dc.TextColor);
            else
            {
                dc.richTextBox.Selection.ApplyPropertyValue(
                    System.Windows.Documents.TextElement.ForegroundProperty, dc.TextColor.ToString());
            }
        }
        #endregion
        #region AREA SELECTION RELATED CODE
        /// <summary>
        /// Rubber-band rectangle shown over the preview image while the sticker menu is expanded;
        /// created on first use.
        /// </summary>
        private SelectionAdorner _selectionAdorner;
        private bool _IsFreeSelectorVisible = false;
        private bool _IsStikerMenuExpanded = false;
        /// <summary>
        /// Canvas point of the last mouse press; the drag rectangle spans from it to the current
        /// pointer.
        /// </summary>
        private Point _StartPoint;
        private SelectionAdorner AreaSelector
        {
            get
            {
                // Created lazily on the main UI's preview image with an empty rectangle, so MainUI
                // must be set before the first access.
                if (this._selectionAdorner == null)
                    this._selectionAdorner = new SelectionAdorner((System.Windows.FrameworkElement)(this.mainui.previewImage),
                                                                  new Rect(), MainUI);
                return this._selectionAdorner;
            }
        }
        public bool IsFreeSelectorVisible
        {
            get { return _IsFreeSelectorVisible; }
            set
            {
                _IsFreeSelectorVisible = value;
                // Adds or removes the selector on the preview image's adorner layer. OnMouseMove
                // checks the flag before setting it, so repeated move events add the selector only
                // once.
                var layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
                if (_IsFreeSelectorVisible)
                    layer.Add(this.AreaSelector);
                else
                    layer.Remove(this.AreaSelector);
            }
        }
        /// <summary>
        /// Expanding or collapsing the sticker menu also shows or hides the area selector.
        /// </summary>
        public bool IsStikerMenuExpanded
        {
            get { return _IsStikerMenuExpanded; }
            set
            {
                _IsStikerMenuExpanded = value;
                IsFreeSelectorVisible = value;
            }
        }
        /// <summary>
        /// Every press records the start point and collapses the selector box to that point,
        /// whatever the current mode.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            _StartPoint = e.GetPosition(this);
            this.AreaSelector.CurrentBox = new Rect(_StartPoint, _StartPoint);
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            // The drag box follows the pointer only while the sticker menu is open, no sticker is
            // being transformed and the left button is held. A Rect built from two points is
            // normalized: start (50,40) and pointer (20,90) give x 20, y 40, width 30, height 50.
            if (IsStikerMenuExpanded && stickerContainer.Visibility== Visibility.Hidden && e.LeftButton == MouseButtonState.Pressed)
            {
                if (!this.IsFreeSelectorVisible)
                    this.IsFreeSelectorVisible = true;
                this.AreaSelector.CurrentBox = new Rect(_StartPoint, position);
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// On release in sticker-menu mode the box goes to the sticker tool's Select and the
        /// selector is hidden; if the mouse never moved, the box is the zero-size one set in
        /// OnMouseDown.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            var position = e.GetPosition(this);

            if (IsStikerMenuExpanded && stickerContainer.Visibility == Visibility.Hidden)
            {
                toolSticker.Select(this.AreaSelector.CurrentBox);
                this.IsFreeSelectorVisible = false;
            }
            base.OnMouseUp(e);
        }
        #endregion
        #region CONTENTS OF DRAWING CANVAS
        // contents of paint program 
        internal GraphicsBase this[int index]
        {
            // Returns null for an index outside 0..Count-1; Count is 0 when the list is null, so
            // no index passes the check then.
            get {
                if (index >= 0 && index < Count)
                {
                    if (graphicsList == null)
                        return null;
                    return (GraphicsBase)graphicsList[index];
                }
                return null;
            }
        }
        internal VisualCollection GraphicsList
        {
            get
            {
                if (graphicsList == null)
                    return null;
                return graphicsList;
            }
        }

        // enumerating the selected elements upon the surface
        internal IEnumerable<GraphicsBase> Selection
        {
            // Lazy iterator: nothing is read until enumeration, each element is cast to
            // GraphicsBase, and selection flags are read at that moment, not when the property is
            // obtained.
            get
            {
                if (graphicsList == null)
                    yield break;
                foreach (GraphicsBase graph in graphicsList)
                {
                    if (graph.IsSelected)
                        yield return graph;
                }
            }
        }

        /// <summary>
        /// 0 after Unloaded has set graphicsList to null.
        /// </summary>
        internal int Count
        {
            get 
            {
                if (graphicsList == null)
                    return 0;
                return graphicsList.Count; 
            }
        }

        /// <summary>
        /// Crop adorner; null outside crop editing.
        /// </summary>
        public CroppingAdorner TrackingAdorner
        {
            get { return TrackAdornor; }
        }

        /// <summary>
        /// Count is the list plus one for each visible container: 3 visuals with only the text
        /// container visible gives 4. Containers that are hidden or collapsed do not count even
        /// while they are in Children.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                if (graphicsList == null)
                    return 0;
                int count = graphicsList.Count;
                if (richtextContainer != null && richtextContainer.Visibility == Visibility.Visible)
                    count++;
                if (stickerContainer != null && stickerContainer.Visibility == Visibility.Visible)
                    count++;
                return count;
            }
        }

        /// <summary>
        /// Indexes below the list length map to graphics visuals. With 3 visuals and the text
        /// container visible, index 3 returns that container; when only the sticker container is
        /// visible, index 3 returns it.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (graphicsList == null)
                return null;
            // The text container, when visible, takes the first index past the list, and the
            // sticker container takes the next one.
            if (index < 0 || index >= graphicsList.Count)
            {
                if (index == graphicsList.Count && richtextContainer != null && richtextContainer.Visibility == Visibility.Visible)
                    return richtextContainer;
                if (stickerContainer != null && stickerContainer.Visibility == Visibility.Visible)
                    return stickerContainer;
            }
            return graphicsList[index];
        }
        #endregion

        /// <summary>
        /// Values outside 0..ArraySize-1 are ignored without error. The constructor fills only the
        /// Pointer, Text and Sticker slots, and the mouse handlers check the active slot for null
        /// before dispatching.
        /// </summary>
        public ToolType Tool
        {
            get { return (ToolType)GetValue(ToolProperty); }
            set
            {
                if ((int)value >= 0 && (int)value < (int)ToolType.ArraySize)
                {
                    SetValue(ToolProperty, value);
                    // Reads Tool back after SetValue, so the cursor comes from the tool just
                    // stored.
                    tools[(int)Tool].SetCursor(this);
                }
            }
        }

        public bool bShowFrame { get; set; }
        static detailDrawingCanvas()
        {
           
        }

        /// <summary>
        /// The VisualCollection is created with this canvas as parent, which makes the graphics
        /// visuals its visual children. richTextBox has to exist before TextColor is set below,
        /// because that assignment triggers TextColorChanged, which dereferences the box.
        /// </summary>
        public detailDrawingCanvas()
        {
            // create the visual collection
            this.graphicsList = new VisualCollection(this);
            // The Unloaded handler undoes every subscription made here.
            Unloaded += new RoutedEventHandler(detailDrawingCanvas_Unloaded);
            this.prevthisSize = new System.Windows.Size();
            this.prevtextGraphicsSize = new System.Windows.Size();
            this.prevrichTextContainerRect = new Rect();
            // capture mouse
            MouseDown += new MouseButtonEventHandler(detailDrawingCanvas_MouseDown);
            MouseMove += new MouseEventHandler(detailDrawingCanvas_MouseMove);
            MouseUp += new MouseButtonEventHandler(detailDrawingCanvas_MouseUp);
            MouseRightButtonUp += new MouseButtonEventHandler(detailDrawingCanvas_MouseRightButtonUp);

            // create tools
            tools = new Tool[(int)ToolType.ArraySize];
            // One instance per tool type in use; the array index is the ToolType value, which is
            // how Tool and the mouse handlers find the active tool.
            toolPointer = new ToolPointer(this);
            tools[(int)ToolType.Pointer] = toolPointer;
            toolText = new ToolText(this);
            tools[(int)ToolType.Text] = toolText;
            toolSticker = new ToolSticker(this);
            tools[(int)ToolType.Sticker] = toolSticker;

            modifyoption = SELECTEDMENU.EXPOSUREADJUST;

            // create the RichTextBox for TextItem      
            this.richTextBox = new RichTextBox();
            // Neither the box nor its document has a background, so the picture underneath stays
            // visible while typing.
            this.richTextBox.Background = null;

            // the following Resource Dictionary is to remove Marker Border
            Style stl = this.FindResource("ui_stlRtbImageEditor") as Style;
            // Applied only when the resource resolves to a Style.
            if (stl != null)
                this.richTextBox.Style = stl; 
             
            this.richTextBox.Width = 200;
            this.richTextBox.Height = 200;
            this.richTextBox.MinWidth = 100;
            this.richTextBox.MinHeight = 100;
            this.richTextBox.FontSize = 26;
            this.richTextBox.SetValue(Block.LineHeightProperty, 2.0);
            this.richTextBox.TextChanged += new TextChangedEventHandler(richTextBox_TextChanged);
            this.richTextBox.SizeChanged +=new SizeChangedEventHandler(richTextBox_SizeChanged);
            // Page width equal to the 200-unit box width makes the text wrap at the box edge;
            // richtextContainer_ReSizeChanged and richTextBox_SizeChanged adjust it later.
            this.richTextBox.Document.PageWidth = 200;
            this.richTextBox.Document.Background = null;
            this.richTextBox.Document.FontFamily = new System.Windows.Media.FontFamily(CalleVex.Common.Resources.Res.IEW_DEFAULTFONT);
            this.richTextBox.Document.Foreground = new SolidColorBrush(Colors.White);
            this.TextColor = Colors.White;

            // create the container of RichTextBox
            this.richtextContainer = new TransformInteractionControl();
            // The container starts at the same 200 by 200 size as the box it holds, with no
            // foreground brush of its own.
            this.richtextContainer.Width = 200;
            this.richtextContainer.Height = 200;
            this.richtextContainer.Content = this.richTextBox;
            this.richtextContainer.Foreground = null;

            // by default consider the position of Rich TextBox will be at 100,100
            Canvas.SetLeft(this.richtextContainer, 100);
            Canvas.SetTop(this.richtextContainer, 100);

            
            // Both start hidden: the text shows as the GraphicsText visual until the pointer
            // hovers the text area in TEXT mode.
            this.richTextBox.Visibility = Visibility.Hidden;
            this.richtextContainer.Visibility = Visibility.Hidden; // Set invisibility by default.
            this.richtextContainer.ReSizeChanged += new RoutedEventHandler(richtextContainer_ReSizeChanged);
            // Initial bounds span 100 to 200 on each axis; RefreshGraphicsText recomputes them
            // from the container when editing is committed.
            this.richTextGraphics = new GraphicsText();
            this.richTextGraphics.Left = 100;
            this.richTextGraphics.Top = 100;
            this.richTextGraphics.Right = 200;
            this.richTextGraphics.Bottom = 200;

            // Zero until the first text change, so until text is typed the minimum page width
            // enforced by richTextBox_SizeChanged is 0.
            richTextGraphicsSize = new Size(0, 0);
            // create the container of Stikcer
            this.stickerContainer = new TransformInteractionControl();
            // Hidden until a sticker is picked through SetParentContainer.
            this.stickerContainer.Visibility = Visibility.Hidden;

            this.stickerContainer.Width = 100;
            this.stickerContainer.Height = 100;
            this.stickerContainer.ReSizeChanged += new RoutedEventHandler(stickerContainer_ReSizeChanged);
            
            // by default consider the position of Rich TextBox will be at 100,100
            Canvas.SetLeft(this.stickerContainer, 100);
            Canvas.SetTop(this.stickerContainer, 100);

            // No frame at start.
            FrameInfo.framenumber = -1;
            paddingSize = new Size(0, 0);

            // for delete Menu
            this.delmenu = new ContextMenu();            
            // The header comes from resources; the handler is attached to the menu and catches the
            // Click routed event that bubbles up from the item.
            this.delitem = new MenuItem();
            this.delitem.Header = CalleVex.Common.Resources.Res.IEW_DELETEMENUTEXT;

            this.delmenu.Items.Add(this.delitem);
            this.delmenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(MenuOnClick));

            // Has to exist before CopyrichTextInfo clears it.
            this.prevTextlist = new List<Paragraph>();

        }

        /// <summary>
        /// Tears down what the constructor built: handlers are unsubscribed (removing a new
        /// delegate instance works because delegates compare by target and method), container
        /// events are released, and the box, containers, tools and visuals are nulled. Afterwards
        /// any method touching these fields finds null, so the canvas cannot be used again once
        /// unloaded.
        /// </summary>
        private void detailDrawingCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            this.MouseDown -= new MouseButtonEventHandler(detailDrawingCanvas_MouseDown);
            this.MouseMove -= new MouseEventHandler(detailDrawingCanvas_MouseMove);
            this.MouseUp -= new MouseButtonEventHandler(detailDrawingCanvas_MouseUp);
            this.MouseRightButtonUp -= new MouseButtonEventHandler(detailDrawingCanvas_MouseRightButtonUp);

            this.Unloaded -= new RoutedEventHandler(detailDrawingCanvas_Unloaded);

            this.delmenu.Items.Clear();
            this.delmenu.RemoveHandler(MenuItem.ClickEvent, new RoutedEventHandler(MenuOnClick));
            this.delmenu = null;

            richTextBox.TextChanged -= new TextChangedEventHandler(richTextBox_TextChanged);                        
            richTextBox.SizeChanged -= new SizeChangedEventHandler(richTextBox_SizeChanged);

            richtextContainer.ReSizeChanged -= new RoutedEventHandler(richtextContainer_ReSizeChanged);
            stickerContainer.ReSizeChanged -= new RoutedEventHandler(stickerContainer_ReSizeChanged);

            // ReleaseEvent on each container runs while the references are still held.
            richtextContainer.ReleaseEvent();
            stickerContainer.ReleaseEvent();

            // The RichTextBox is detached from its container before both references are dropped.
            richtextContainer.Content = null;

            this.richTextBox = null;
            this.richtextContainer = null;
            this.stickerContainer = null;

            this.prevTextlist.Clear();
            this.prevTextlist = null;

            //detach resource
            this.toolPointer = null;
            this.toolSticker = null;
            this.toolText = null;

            for (int i = this.tools.Length - 1; i >= 0; i--)
            {
                this.tools[i] = null;
            }
            this.tools = null;

            if (this.richTextGraphics != null)
            {
                this.richTextGraphics = null;
            }

            // Clearing the VisualCollection removes the visuals as children before the reference
            // is dropped; afterwards Count and VisualChildrenCount report 0.
            if (this.graphicsList != null)
            {
                this.graphicsList.Clear();
                this.graphicsList = null;                
            }
        }

        /// <summary>
        /// Centers the text container using the canvas's last measured size and the container's set
        /// size: an 800 by 600 canvas with a 200 by 200 container gives left 300, top 200. A canvas
        /// smaller than the container gives negative positions, and the container's X and Y offsets
        /// are left unchanged.
        /// </summary>
        public void SetFirstTextPos()
        {
            Size thisSize = new Size(this.ActualWidth, this.ActualHeight);
            Size richContainerSize = new Size(richtextContainer.Width, richtextContainer.Height);

            double paddingLeft = (thisSize.Width - richContainerSize.Width) / 2.0;
            double paddingTop = (thisSize.Height - richContainerSize.Height) / 2.0;

            Canvas.SetLeft(richtextContainer, paddingLeft);
            Canvas.SetTop(richtextContainer, paddingTop);
        }
        /// <summary>
        /// Event Handler for in that The canvas captures mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void detailDrawingCanvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no tool in the active slot the event is only marked handled.
            if (tools[(int)Tool] == null)
            {
                e.Handled = true;
                return;
            }
            // The right click goes to the current tool as a mouse-down first, and the selection
            // flags are read afterwards, so they reflect whatever the tool did with the click.
            tools[(int)Tool].OnMouseDown(this, e);

            // The delete menu opens only when the selected object matches the mode: a selected
            // sticker in STICKER mode or the selected text in TEXT mode. Every path marks the
            // event handled.
            if (this.curSelectedSticker != null && this.curSelectedSticker.IsSelected == true && this.modifyoption == SELECTEDMENU.STICKER)
            {
                e.Handled = true;
                this.delmenu.IsOpen = true;
                return;
            }
            else if (this.richTextGraphics != null && this.richTextGraphics.IsSelected == true
                && this.modifyoption == SELECTEDMENU.TEXT)
            {
                e.Handled = true;
                this.delmenu.IsOpen = true;
                return;
            }
            e.Handled = true;
            return;
        }

        private void MenuOnClick(Object sender , RoutedEventArgs args)
        {
            this.DeleteGraphicObject();
        }

        /// <summary>
        /// Returns on the first sticker found and false for an empty list; graphicsList must not be
        /// null here.
        /// </summary>
        public bool ContainSticker()
        {
            bool bret = false;
            foreach (GraphicsBase graph in this.graphicsList)
            {
                if (graph is GraphicsSticker)
                {
                    bret = true;
                    break;
                }
            }
            return bret;
        }

        /// <summary>
        /// Walks the list from the end so an action that removes the current item does not shift
        /// items not yet visited: with 3 items, removing index 2 leaves indices 0 and 1 where they
        /// were. Items that are not of type T are skipped.
        /// </summary>
        private void DeleteSelected<T>(Action<T> deleteAction) where T : GraphicsRectangleBase
        {
            int cnt = this.graphicsList.Count;
            for (int i = cnt - 1; i >= 0; i--)
            {
                T graph = this.graphicsList[i] as T;                
                if (graph != null && graph.IsSelected)
                {
                    deleteAction.Invoke(graph);
                }
            }
        }

        public void DeleteSelectedText()
        {
            DeleteSelected((GraphicsText selected) =>
                {
                    // AddUndo is called before the content is cleared and the undo label is set
                    // afterwards. The text visual stays in the list; only its document and
                    // paragraph list are emptied.
                    mainui.ImageCanvas.AddUndo(true);
                    this.richTextBox.Document.Blocks.Clear();
                    this.richTextGraphics.TextList.Clear();
                    this.richTextGraphics.UpdateRectangle();

                    mainui.ImageCanvas.LastUndoString = "Delete Text";
                    this.mainui.ModifyView.TextItem.InitTextView();

                    if (this.mainui == null)
                        return;
                    this.mainui.ImageCanvas.RefreshNavigatorImageSource();
                }
            );
        }

        public void DeleteSelectedSticker()
        {
            DeleteSelected((GraphicsSticker selected) =>
                {
                    // Removes the visual and the sticker container and drops the cached selection,
                    // so the next sticker resize looks the sticker up again.
                    mainui.ImageCanvas.AddUndo(true);
                    this.graphicsList.Remove(selected);
                    this.Children.Remove(this.stickerContainer);
                    this.curSelectedSticker = null;

                    mainui.ImageCanvas.LastUndoString = "Delete Sticker";

                    this.mainui.ImageCanvas.RefreshNavigatorImageSource();
                }
            );
        }

        /// <summary>
        /// Mouse Right Button Up 했을 때 콘텍스트 메뉴에서 삭제 누르면 호출
        /// </summary>       
        public void DeleteGraphicObject()
        {
            // Deletes the first selected object found, sticker or text, and stops; the loop breaks
            // right after changing graphicsList, so enumeration never continues over the modified
            // collection.
            if (this.mainui == null)
                return;
            foreach (GraphicsBase graph in this.graphicsList)
            {
                if (graph.IsSelected == true)
                {
                    if (graph is GraphicsSticker)
                    {
                        this.mainui.ImageCanvas.AddUndo(true);
                        // The sticker's serialized form supplies its ID, which finds and removes
                        // the matching entry from the last saved image data as well.
                        ObjectBase objb = graph.CreateSerializedObject();
                        foreach (ObjectBase obj in this.mainui.ImageCanvas.LastSavingImageData.graphicsList)
                        {
                            if (objb.ID == obj.ID)
                            {
                                this.mainui.ImageCanvas.LastSavingImageData.graphicsList.Remove(obj);
                                break;
                            }
                        }

                        this.graphicsList.Remove(graph);
                        this.Children.Remove(this.stickerContainer);
                        this.curSelectedSticker = null;

                        this.mainui.ImageCanvas.LastUndoString = "Delete Sticker";
                        if (this.mainui == null)
                            break;

                        this.mainui.ImageCanvas.RefreshNavigatorImageSource();
                        break;
                    }
                    else if (graph is GraphicsText)
                    {
                        // Text deletion empties the document and paragraph list but leaves the
                        // visual in place, as DeleteSelectedText does.
                        this.mainui.ImageCanvas.AddUndo(true);
                        this.richTextBox.Document.Blocks.Clear();
                        this.richTextGraphics.TextList.Clear();
                        this.richTextGraphics.UpdateRectangle();

                        this.mainui.ImageCanvas.LastUndoString = "Delete Text";
                        this.mainui.ModifyView.TextItem.InitTextView();

                        if (this.mainui == null)
                            break;
                        this.mainui.ImageCanvas.RefreshNavigatorImageSource();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// rich text box의 text를 모두 삭제함 ...
        /// rich text box의 text를 삭제하는 기능이 딱히 제공이 안되는것같다. 따라서 직접구현하였다.
        /// </summary>       
        public void DeleterichTextBoxContents()
        {
            // Same clearing as the text branch of DeleteGraphicObject, without the selection test,
            // the null check on mainui or the navigator refresh.
            this.mainui.ImageCanvas.AddUndo(true);
            this.richTextBox.Document.Blocks.Clear();
            this.richTextGraphics.TextList.Clear();
            this.richTextGraphics.UpdateRectangle();

            this.mainui.ImageCanvas.LastUndoString = "Delete Text";
            this.mainui.ModifyView.TextItem.InitTextView();
        }

        /// <summary>
        /// Keeps the history item at index undoCount - 1 for ReStoreAllSticker, then removes every
        /// sticker from the end of the list backwards, leaving other visuals in place.
        /// </summary>
        public void DeleteAllSticker()
        {
            if (this.mainui == null)
                return;
            this.lastsavingstickeritem = this.mainui.historyManage.PeekOneItem(this.mainui.historyManage.undoCount - 1);
            for (int i = this.graphicsList.Count - 1; i >= 0; i--)
            {
                GraphicsBase graph = this.graphicsList[i] as GraphicsBase;
                if (graph is GraphicsSticker)
                {
                    this.graphicsList.Remove(graph);
                }
            }
            if (this.mainui == null)
                return;
            
            this.mainui.ImageCanvas.RefreshNavigatorImageSource();
        }

        /// <summary>
        /// Recreates graphics from the kept history item and appends only the stickers, at the end
        /// of the list; objects of other kinds are created and dropped. Stickers already present
        /// are not removed first, so it pairs with a preceding DeleteAllSticker. Does nothing if no
        /// item was kept.
        /// </summary>
        public void ReStoreAllSticker()
        {
            if(lastsavingstickeritem == null)
                return;
            foreach(ObjectBase objb in this.lastsavingstickeritem.graphicsList)
            {
                GraphicsBase graphb = objb.CreateGraphics();
                if (graphb is GraphicsSticker)
                {                    
                    this.graphicsList.Add(graphb);
                }
            }
        }
        /// <summary>
        /// sticker에 ReSizeControl 이 그려진경우는 항상 하나이다.
        /// tracking adorner는 한 객체당 여러개 있을수있기 때문에 Adornerlayer에서 검색하여 처리한다.
        /// GraphicObject를 선택하였을때 TransformInteraction control이 활성화된다.
        /// GraphicObject의 background는 없어지고 graph는 한개만 select가 true로 설정됨.
        /// TransformInteraction control를 3,4,6,7,9,10 rotate scaling 하면 ResizeChanged 진입
        /// </summary>        
        private void stickerContainer_ReSizeChanged(object sender, RoutedEventArgs e)
        {
            // Runs when the sticker's transform control is moved or scaled. X and Y first hold the
            // container's absolute position, its offset plus Canvas.Left and Canvas.Top, and the
            // four checks below keep it inside the canvas.
            TransformInteractionControl frm = e.OriginalSource as TransformInteractionControl;
            double trueX;
            double trueY;

            double X = frm.X + Canvas.GetLeft(frm);
            double Y = frm.Y + Canvas.GetTop(frm);

            
                      
            // Past the left edge: with Canvas.Left 100 and offset -130, X is -30, so the offset
            // becomes -100 (absolute 0) and, when scaling, the width shrinks by 30.
            if (X <= 0.0)
            {
                double oldX = Canvas.GetLeft(frm);
                frm.X = -oldX;
                if(frm._iteractionMode == InteractionMode.Scaling)
                    frm.Width += X;
                X = 0.0;
            }
            // Past the right edge: canvas 800 wide, absolute left 700, width 150. When scaling,
            // the width becomes 100 and the offset 600, spanning 700 to 800; when moving, the
            // width stays and the offset becomes 550, absolute 650.
            if (X + frm.Width >= this.ActualWidth)
            {
                double oldX = Canvas.GetLeft(frm);
                if (frm._iteractionMode == InteractionMode.Scaling)
                    frm.Width -= X + frm.Width - this.ActualWidth;
                frm.X = this.ActualWidth - frm.Width - oldX;
            }
            // Same rules vertically: the top is clamped to 0, and the height shrinks by the
            // overshoot only in scaling mode.
            if (Y <= 0.0)
            {
                double oldY = Canvas.GetTop(frm);
                frm.Y = -oldY;
                if (frm._iteractionMode == InteractionMode.Scaling)
                    frm.Height += Y;
                Y = 0.0;
            }
            if (Y + frm.Height >= this.ActualHeight)
            {
                double oldY = Canvas.GetTop(frm);
                if (frm._iteractionMode == InteractionMode.Scaling)
                    frm.Height -= Y + frm.Height - this.ActualHeight;
                frm.Y = this.ActualHeight - frm.Height - oldY;
            }

            GraphicsBase graph;
            // Without a cached sticker, the topmost selected one is taken by searching from the
            // end of the list.
            if (curSelectedSticker == null)
            {
                for (int i = (this.GraphicsList.Count - 1); i >= 0; i--)
                {
                    graph = this.graphicsList[i] as GraphicsBase;
                    if (graph.IsSelected && graph is GraphicsSticker)
                    {
                        this.curSelectedSticker = graph as GraphicsSticker;
                        break;
                    }
                }
            }
            double curwid = frm.Width;
            double curheight = frm.Height;
            
            // trueX and trueY are 0, so the sticker's left and top are the clamped offsets plus
            // the container's Canvas position, and its size and angle are copied from the control.
            trueX = 0.0;
            trueY = 0.0;

            X = frm.X - trueX;
            Y = frm.Y - trueY;

            this.curSelectedSticker.IsSelected = true;
            this.curSelectedSticker.Left = X + Canvas.GetLeft(this.stickerContainer);
            this.curSelectedSticker.Top = Y + Canvas.GetTop(this.stickerContainer);
            this.curSelectedSticker.Right = this.curSelectedSticker.Left + curwid;
            this.curSelectedSticker.Bottom = this.curSelectedSticker.Top + curheight;
            this.curSelectedSticker.Angle = frm.Angle;            
            this.curSelectedSticker.RefreshDrawing();
            
            frm.UpdateLayout();
        }

        /// <summary>
        /// sticker graph를 선택했을때 호출된다.
        /// </summary>
        public void SetParentContainer(GraphicsSticker gr)
        {
            // Does nothing in NONE mode. The container is removed before being added so Children
            // holds it once; adding an element that already has a parent would throw.
            if (modifyoption == SELECTEDMENU.NONE)
                return;

            if (this.Children.Contains(this.stickerContainer))
                this.Children.Remove(this.stickerContainer);

            stickerContainer.Visibility = Visibility.Visible;       
            gr.IsSelected = true;

            this.Children.Add(this.stickerContainer);
           
            this.stickerContainer.Width = gr.Rectangle.Width;
            this.stickerContainer.Height = gr.Rectangle.Height;

            // Offsets are relative to the container's Canvas position: at Canvas.Left 100, a
            // sticker whose left is 250 gives X 150.
            this.stickerContainer.X = gr.Rectangle.Left - Canvas.GetLeft(this.stickerContainer);
            this.stickerContainer.Y = gr.Rectangle.Top - Canvas.GetTop(this.stickerContainer);

            this.stickerContainer.Angle = gr.Angle; 
            this.stickerContainer.UpdateLayout();
            this.UpdateLayout();

            // Focus moves to the canvas after the container is placed.
            this.Focus();
        }

        /// <summary>
        /// Undo Redo 이벤트가 발생할 때 마다 container를 graphicsText , graphicsSticker에 신호를 보낸다.
        /// sticker -> container
        /// graphicText -> container
        /// </summary>
        public void MoveContainertoObject()
        {
            // Moves only the container of the topmost selected sticker or text, using the same
            // offset rule as SetParentContainer; size and angle are left as they are.
            for (int i = this.GraphicsList.Count - 1; i >= 0; i--)
            {
                GraphicsBase graph = this.graphicsList[i] as GraphicsBase;
                if (graph.IsSelected && graph is GraphicsSticker)
                {
                    stickerContainer.X = ((GraphicsSticker)graph).Rectangle.Left - Canvas.GetLeft(stickerContainer);
                    stickerContainer.Y = ((GraphicsSticker)graph).Rectangle.Top - Canvas.GetTop(stickerContainer);
                    break;
                }
                else if (graph.IsSelected && graph is GraphicsText)
                {
                    richtextContainer.X = ((GraphicsText)graph).Rectangle.Left - Canvas.GetLeft(richtextContainer);
                    richtextContainer.Y = ((GraphicsText)graph).Rectangle.Top - Canvas.GetTop(richtextContainer);
                    break;
                }
            }
        }


        /// <summary>
        /// Resets to a blank state: mode NONE, no visuals, frame canvas collapsed, stripes hidden,
        /// all adorners and both containers removed, then rotation and mosaic controls restored.
        /// </summary>
        public void InitializeCanvas()
        {
            if (this.mainui == null)
                return;

            this.modifyoption = SELECTEDMENU.NONE;

            if (this.graphicsList != null)
                this.graphicsList.Clear();           

            this.mainui.framecanvas.Visibility = Visibility.Collapsed; // Canvas의 크기가 바뀌기때문에 문제발생 방지
            RemoveRotateControl();
            RemoveCropFromCur();
            RemoveResizeAdorner();
            RemoverichTextAdorner();
            RemoveBoundingBox();
            RemoveMosaicAdorner();

            // prevAngle and prevMosaic are set before the cancel calls because those calls write
            // the saved values back into the image angle and the sliders: rotation returns to 0
            // and the mosaic slider to 20.
            this.prevAngle = 0.0;
            this.CancelRotate();

            this.prevMosaic = 20;
            this.CancelMosaic();

            if (this.tempgraphicsList != null)
                this.tempgraphicsList.Clear(); 
        }

        private void CancelMosaic()
        {
            if (this.mainui == null)
                return;
            // bRaiseEvent is cleared before each write to the slider and the text box. The
            // adorner's CropChanged handler is detached, but the adorner stays on its layer.
            this.mainui.ModifyView.partialMosaicItem.bRaiseEvent = false;
            this.mainui.ModifyView.partialMosaicItem.MoveThumbSlider.Value = this.prevMosaic;
            this.mainui.ModifyView.partialMosaicItem.bRaiseEvent = false;
            this.mainui.ModifyView.partialMosaicItem.ValueInputText.Text = Convert.ToString(this.prevMosaic);

            if (this.mosaicAdorner != null)
                this.mosaicAdorner.CropChanged -= new RoutedEventHandler(this.mosaicAdorner_CropChanged);
        }
        # region event hanler for moving textbox and sticker
        // transforming container and content...             
        private void richtextContainer_ReSizeChanged(object sender, RoutedEventArgs e)
        {
            // Copies the container's absolute position, offset plus Canvas position, onto the
            // RichTextBox's Canvas position and the container's size onto the box, then mirrors
            // position, size and angle into the text visual.
            TransformInteractionControl ic = e.OriginalSource as TransformInteractionControl;

            double X = ic.X + Canvas.GetLeft(ic);
            double Y = ic.Y + Canvas.GetTop(ic);

            Canvas.SetLeft(richTextBox, X);
            Canvas.SetTop(richTextBox, Y);
            richTextBox.Width = richtextContainer.Width;
            richTextBox.Height = richtextContainer.Height;                              

            ic.UpdateLayout();

            double width = richtextContainer.Width;
            double height = richtextContainer.Height;

            this.richTextGraphics.Left = X;
            this.richTextGraphics.Top = Y;
            this.richTextGraphics.Right = X + width;
            this.richTextGraphics.Bottom = Y + height;
            this.richTextGraphics.Angle = ic.Angle;
            
            // The page size equals the container size so the document lays out inside the box;
            // paddingSize is recomputed from the current padding values.
            this.richTextBox.Document.PageWidth = width;
            this.richTextBox.Document.PageHeight = height;
            this.paddingSize = new Size(this.richTextBox.Padding.Left + this.richTextBox.Document.PagePadding.Left,
                                     this.richTextBox.Padding.Top + this.richTextBox.Document.PagePadding.Top);
        }
        #endregion

        #region DrawingMouseEvents
        private void detailDrawingCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The capture taken in MouseDown is released on every button-up, before the CROP and
            // MOSAIC early returns.
            this.ReleaseMouseCapture();

            if (this.modifyoption == SELECTEDMENU.CROP)
                return;
            if (this.modifyoption == SELECTEDMENU.MOSAIC)
                return;
            if (tools[(int)Tool] == null)
                return;
            // Only the left button reaches the tool's OnMouseUp; the navigator image refreshes
            // afterwards.
            if (e.ChangedButton == MouseButton.Left)
            {
                tools[(int)Tool].OnMouseUp(this, e); 
                if (this.mainui == null)
                    return;
                this.mainui.ImageCanvas.RefreshNavigatorImageSource();
            }
        }

        private void detailDrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // While rotating, all move processing stops here.
            if (bRotating == true)
                return;

            // In CROP or MOSAIC mode with the matching adorner present, the handler returns
            // without acting.
            if (this.modifyoption == SELECTEDMENU.CROP && this.TrackAdornor != null)
            {
                Point pt = e.GetPosition(sender as UIElement);
                return;
            }
            if (this.modifyoption == SELECTEDMENU.MOSAIC && this.mosaicAdorner != null)
            {
                return;
            }

            if (tools[(int)Tool] == null)
                return;
            // if no mouse button is pressed...
            if (e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
            {
                //Tool Thumb에서 Text를 클릭했을때 text 영역을 클릭하면 뷰가 바뀐다. 이곳에서 리치텍스트박스가 그려지게 됨.
                if (this.mainui == null)
                    return;

                // The text container's absolute area, offset plus Canvas position with the
                // container's size, is hit-tested against the pointer.
                Point pos = e.GetPosition(this);

                double tmpX = this.richtextContainer.X + Canvas.GetLeft(this.richtextContainer);
                double tmpY = this.richtextContainer.Y + Canvas.GetTop(this.richtextContainer);
                Rect rect = new Rect(tmpX, tmpY, this.richtextContainer.Width, this.richtextContainer.Height);

                // Hovering the text area in TEXT mode, with the modify view visible, text shown
                // and the box not open, switches to editing: the current text info is saved for
                // later comparison, box and container become visible, the text visual leaves the
                // list, the container is added to Children once and the sticker container is
                // removed.
                if (this.bshowText == true && this.modifyoption == SELECTEDMENU.TEXT && this.mainui.ModifyView.Visibility == Visibility.Visible
                    && this.richtextContainer.Visibility == Visibility.Hidden && rect.Contains(pos))
                {                   

                    CopyrichTextInfo();

                    this.richTextBox.Visibility = Visibility.Visible;
                    this.richtextContainer.Visibility = Visibility.Visible;
                    this.graphicsList.Remove(richTextGraphics);

                    if (this.Children.Contains(richtextContainer) == false)
                    {
                        this.Children.Add(richtextContainer);
                    }

                    if (this.Children.Contains(stickerContainer))
                        this.Children.Remove(stickerContainer);

                    e.Handled = true;
                    return;
                }

                // pass mouse move to the current tool
                tools[(int)Tool].OnMouseMove(this, e);
            }
            else
                this.Cursor = HelperFunctions.DefaultCursor;
        }

        private void detailDrawingCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.mainui == null)
                return;
            Point pt = e.GetPosition(sender as UIElement);

            // Outside CROP mode, a press inside the open text box removes the text visual from the
            // list and marks the event handled, so the press does not reach the tool and the edit
            // stays open.
            if (this.modifyoption != SELECTEDMENU.CROP)
            {
                if (mainui.ModifyView.Visibility == Visibility.Visible && richtextContainer.Visibility == Visibility.Visible)
                {
                    // then check richtextcontainer and mouse down point exist ---> deleting docs contents
                    double tmpX = this.richtextContainer.X + Canvas.GetLeft(this.richtextContainer);
                    double tmpY = this.richtextContainer.Y + Canvas.GetTop(this.richtextContainer);
                    Rect rect = new Rect(tmpX, tmpY, this.richTextBox.Width, this.richTextBox.Height);
                    if (rect.Contains(pt))
                    {
                        this.graphicsList.Remove(richTextGraphics);
                        e.Handled = true;
                        return;
                    }
                }
            }

            if (tools[(int)Tool] == null)
                return;

            // In NONE and EXPOSUREADJUST modes the second press of a double click is ignored.
            if (this.modifyoption == SELECTEDMENU.NONE || this.modifyoption == SELECTEDMENU.EXPOSUREADJUST)
            {
                if (e.ClickCount == 2)
                    return;
            }

            // Sets the backing field, not bShowText, when the measured text size has a positive
            // width, so the visual list is not touched here.
            if (this.richTextGraphics.GetRichTextBoxSizeAfterFontInfo().Width > 0)
                this.bshowText = true;

            // Any open text edit is committed before the tool sees the press.
            DrawrichTexttoCanvas();

            // Only the left button goes to the tool, and the mouse is captured so moves and the
            // release keep arriving even outside the canvas; MouseUp releases it.
            if (e.ChangedButton == MouseButton.Left)
            {
                tools[(int)Tool].OnMouseDown(this, e);
                this.CaptureMouse();
            }
        }

        #endregion

        #region CANVAS ACTION FUNCIONS
        /// <summary>
        /// Commits text editing: does nothing unless the container is visible, hides box and
        /// container, removes the container from Children, and puts the text visual back into the
        /// list, clipped to the canvas, when text is shown and the visual is not already there.
        /// </summary>
        public void DrawrichTexttoCanvas()
        {
            if (mainui == null)
                return;
            if (richtextContainer.Visibility == System.Windows.Visibility.Hidden)
                return;
            richtextContainer.Visibility = Visibility.Hidden;
            richTextBox.Visibility = Visibility.Hidden;

            Children.Remove(richtextContainer);

            if (this.bshowText == true && this.graphicsList.Contains(this.richTextGraphics) == false)
            {
                richTextGraphics.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
                this.graphicsList.Add(richTextGraphics);

                richTextGraphics.GetRichTextBoxSizeAfterFontInfo();
            }
            // graphics text bounding box랑 rich text box 크기를 맞춰준다
            RefreshGraphicsText();
            IsEqualrichTextInfo();
        }        
        
        /// <summary>
        /// The current ratio is saved after the flag is set; nothing happens without a resize
        /// adorner.
        /// </summary>
        public void SetResizeAdornorFixedRatio(bool isFixedSizeRatio)
        {
            if (ResizeAdorner != null)
            {
                ResizeAdorner.IsFixedSizeRatio = isFixedSizeRatio;
                ResizeAdorner.SaveCurrentRatio();
            }
        }
        public void SetResizeAdornorFixedSize(bool isFixedSize)
        {
            if (ResizeAdorner != null)
            {
                ResizeAdorner.IsFixedSize = isFixedSize;
            }
        }


        /// <summary>
        /// resize...
        /// Canvas size 조절.
        /// </summary>
        /// <param name="wid"></param>
        /// <param name="height"></param>
        public void LoadResizeAdornor(double wid, double height, bool isFixedSize, bool isFixedSizeRatio)
        {
            // Sets the preview image to the requested size with the matching fit-to-view scale,
            // replaces any existing resize adorner, hides the text and sticker containers and
            // snapshots the visuals for later scaling.
            if (this.mainui == null)
                return;
            double scale = this.mainui.ImageCanvas.GetScaleFittoView(wid, height);
            this.mainui.previewImage.Width = wid;
            this.mainui.previewImage.Height = height;
            this.mainui.ImageCanvas.ImageScaleValue = scale;

            AdornerLayer layer;
            // The old adorner is unsubscribed and released before it is removed, so it no longer
            // raises ResizeChanged into this canvas.
            if (this.ResizeAdorner != null)
            {
                this.ResizeAdorner.ResizeChanged -= new RoutedEventHandler(ResizeAdorner_ResizeChanged);
                this.ResizeAdorner.ReleaseEvent();

                layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
                layer.Remove(this.ResizeAdorner);
                this.ResizeAdorner = null;
            }

            this.richtextContainer.Visibility = Visibility.Hidden;
            this.stickerContainer.Visibility = Visibility.Hidden;
            this.Children.Remove(this.stickerContainer);

            layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
            // Without an adorner layer the method stops after hiding the containers, so no new
            // adorner and no snapshot are made.
            if (layer == null)
                return;

            // The size recorded here comes from the last layout pass and is the base
            // ResizeGraphics divides by.
            this.prevthisSize = new Size(this.ActualWidth, this.ActualHeight);
            double defaultScale = this.mainui.ImageCanvas.GetScaleFittoView();
            // The adorner covers 0,0 to the requested size and gets the fit-to-view scale computed
            // without arguments, not the target scale computed above.
            this.ResizeAdorner = new resizableAdorner(this.mainui.previewImage, new Rect(0, 0, wid, height), defaultScale, this.mainui);
            this.ResizeAdorner.IsFixedSize = isFixedSize;
            this.ResizeAdorner.IsFixedSizeRatio = isFixedSizeRatio;
            layer.Add(this.ResizeAdorner);
            this.ResizeAdorner.ResizeChanged += new RoutedEventHandler(ResizeAdorner_ResizeChanged);

            this.ResizeAdorner.SetFileSizeTextBlock(0, 0, wid, height);

            this.mainui.framecanvas.Visibility = Visibility.Collapsed;

            // The snapshot list is created once and cleared on each load; visuals whose serialized
            // object is null are left out.
            if (this.tempgraphicsList == null)
                this.tempgraphicsList = new List<ObjectBase>();

            this.tempgraphicsList.Clear();
           

            //up to here, UI controls set to proper state. So now initializing raw-array ...
            foreach (GraphicsBase gr in this.GraphicsList)
            {
                ObjectBase tmpobjb = gr.CreateSerializedObject();
                if (tmpobjb != null)
                    this.tempgraphicsList.Add(tmpobjb);
            }
        }

        private void ResizeAdorner_ResizeChanged(object sender, RoutedEventArgs e)
        {
            if (this.mainui == null)
                return;
            resizableAdorner ad = sender as resizableAdorner;
            int w, h;

            // The adorned element's desired size, truncated to whole pixels (640.7 becomes 640),
            // becomes the new image size and the scale target for the visuals.
            w = (int)ad.AdornedElement.DesiredSize.Width;
            h = (int)ad.AdornedElement.DesiredSize.Height;

            this.mainui.ImageCanvas.SetNewResizeImage(w, h);
            ResizeGraphics(new Size((double)w, (double)h), new Size(this.ActualWidth, this.ActualHeight));
        }

        /// <summary>
        /// Returns the preview image's adorners; AdornerLayer.GetAdorners returns null when there
        /// are none, which ResetAdorners accepts.
        /// </summary>
        public System.Windows.Documents.Adorner[] GetAdorners()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
            return layer.GetAdorners(this.mainui.previewImage);
        }

        /// <summary>
        /// Clears the fixed-size and fixed-ratio flags on every adorner that implements
        /// ISizeControl; other adorners and a null array are ignored.
        /// </summary>
        public void ResetAdorners(System.Windows.Documents.Adorner[] adorners)
        {
            if (adorners != null)
            {
                ISizeControl isiz;
                foreach (Adorner adorn in adorners)
                {
                    isiz = adorn as ISizeControl;
                    if (isiz != null)
                    {
                        isiz.IsFixedSizeRatio = false;
                        isiz.IsFixedSize = false;
                    }
                }
            }
        }




        /// <summary>
        /// A zero width or height (their product is 0) replaces the request with the full canvas
        /// size. The size goes to AddAdornorToElement by ref, so the returned size includes any
        /// clamping: a 1000 by 400 request on an 800 by 600 canvas returns 800 by 400.
        /// </summary>
        public Size LoadCutAdornor(double wid, double height, bool fixSize, bool fixRatio)
        {
            Size retSize = new Size(wid, height);
            if (wid * height == 0.0)
            {
                retSize = new Size(this.ActualWidth, this.ActualHeight);
                AddAdornorToElement(ref retSize, fixSize, fixRatio);
            }
            else
            {
                AddAdornorToElement(ref retSize, fixSize, fixRatio);
            }

            return retSize;
        }


        /// <summary>
        /// Opens mosaic editing: saves prevMosaic, places a mosaic adorner on the preview image
        /// around a region centered in the scaled canvas, and shows its cropped bitmap in imgCrop.
        /// </summary>
        public void LoadMosaicAdornor()
        {
            if (this.mainui == null)
                return;
            this.prevMosaic = this.mainui.ModifyView.RotateItem.MoveThumbSlider.Value;
            
            imgCrop = new Image();
            imgCrop.Stretch = Stretch.None;

            // The region is 10 percent of the canvas size scaled by the view scale, centered: a
            // 1000 by 800 canvas at scale 1 gives pixel1 100 and pixel2 80, left 450 and top 360.
            double canvasscale = this.MainUI.ImageCanvasScale.X;
            double canvaswid = this.ActualWidth * canvasscale;
            double canvasht = this.ActualHeight * canvasscale;
            double pixel1 = canvaswid * 0.1;
            double pixel2 = canvasht * 0.1;
            double leftt = (canvaswid - pixel1) / 2;
            double topp = (canvasht - pixel2) / 2;
            Rect rect = new Rect(leftt, topp, leftt + pixel1, topp + pixel2);
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
            this.mosaicAdorner = new MosaicAdorner(this.mainui.previewImage, rect, false);
            this.mosaicAdorner.MainUI = this.mainui;
            // Strength is the partial mosaic slider divided by 3 and rounded by Convert.ToInt32:
            // slider 20 gives 6.67, rounded to 7.
            this.mosaicAdorner.MosaicValue = Convert.ToInt32(this.mainui.ModifyView.partialMosaicItem.MoveThumbSlider.Value / 3);
                
            // The adorner is added to the layer before BpsCrop produces the first image.
            layer.Add(this.mosaicAdorner);
            
            this.imgCrop.Source = this.mosaicAdorner.BpsCrop();

            this.mosaicAdorner.CropChanged += new RoutedEventHandler(this.mosaicAdorner_CropChanged);
            // Recording the preview image here lets RemoveMosaicAdorner find the layer later.
            this._felCur = this.mainui.previewImage;
        }

        /// <summary>
        /// Recomputes the cropped bitmap each time the mosaic region changes.
        /// </summary>
        private void mosaicAdorner_CropChanged(object sender, RoutedEventArgs e)
        {
            Rect cliprect = this.mosaicAdorner.ClippingRectangle;
            this.imgCrop.Source = this.mosaicAdorner.BpsCrop();
        }

        /// <summary>
        /// Centers the requested size in the canvas and clamps each side that does not fit: on an
        /// 800 by 600 canvas, 1000 by 400 gives xRng -100, so width 800 and x 0, and yRng 100, so
        /// the rectangle is (0,100,800,400). The clamped size is written back through ref.
        /// </summary>
        public void AddAdornorToElement(ref Size definesize, bool fixSize, bool fixRatio)
        {
            if (this.mainui == null)
                return;
            Rect rect;


            double xRng = (this.ActualWidth - definesize.Width) / 2;
            double yRng = (this.ActualHeight - definesize.Height) / 2;

            if (xRng <= 0.0)
            {
                definesize.Width = this.ActualWidth;
                xRng = 0.0;
            }
            if (yRng <= 0.0)
            {
                definesize.Height = this.ActualHeight;
                yRng = 0.0;
            }

            rect = new Rect(xRng, yRng, definesize.Width, definesize.Height);

            // The frame canvas is collapsed before the crop adorner is created.
            this.mainui.framecanvas.Visibility = Visibility.Collapsed;

            AddAdornorToElement(this.mainui.previewImage, rect, false, fixSize, fixRatio);
        }

        void AddAdornorToElement(FrameworkElement fel, Rect rt, bool firstdrag, bool fixSize, bool fixRatio)
        {
            if (this.mainui == null)
                return;
            // Any earlier crop adorner is removed first, so only one exists at a time.
            if (_felCur != null)
            {
                this.RemoveCropFromCur();
            }
            Rect rect = rt;

            // CROP
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(fel);
            // firstdrag is false from the public overload. Subscribing CropChanged connects the
            // adorner to RefreshCropViewControl, which enables the crop button.
            TrackAdornor = new CroppingAdorner(fel, rect, firstdrag);
            TrackAdornor.IsFixedSize = fixSize;
            TrackAdornor.IsFixedSizeRatio = fixRatio;
            TrackAdornor.MainUI = this.MainUI;
            layer.Add(this.TrackAdornor);
            TrackAdornor.CropChanged += new RoutedEventHandler(CropChanged);
            _felCur = fel;
            TrackAdornor.Fill = System.Windows.Media.Brushes.Black;
        }

        public void RotateFileSizeText()
        {
        }

        /// <summary>
        /// Removes the mosaic adorner through the layer of _felCur; returns early while _felCur or
        /// the adorner is null.
        /// </summary>
        public void RemoveMosaicAdorner()
        {
            if (this.mainui == null)
                return;
            if (this._felCur == null)
                return;
            if (this.mosaicAdorner == null)
                return;
           
            this.mosaicAdorner.CropChanged -= new RoutedEventHandler(CropChanged);            
            this.mosaicAdorner.ReleaseEvent();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this._felCur);
            layer.Remove(this.mosaicAdorner);
            this.mosaicAdorner = null;
            // Forces a full collection, waits for pending finalizers, and collects again to
            // reclaim objects those finalizers released, right after the adorner is dropped.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Same teardown for the crop adorner, with the same forced collections afterwards.
        /// </summary>
        public void RemoveCropFromCur()
        {
            if (this.mainui == null)
                return;
            if (this._felCur == null)
            {
                return;
            }
            if (this.TrackAdornor == null)
                return;
           
            this.TrackAdornor.CropChanged -= new RoutedEventHandler(CropChanged);
            this.TrackAdornor.ReleaseEvent();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this._felCur);
            layer.Remove(this.TrackAdornor);
            this.TrackAdornor = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// clean up memory.
        /// </summary>
        public void RemoveResizeAdorner()
        {
            // Uses the preview image's layer directly rather than _felCur, and forces no
            // collection.
            if (this.mainui == null)
                return;
            if (this.ResizeAdorner == null)
                return;

            this.ResizeAdorner.ResizeChanged -= new RoutedEventHandler(ResizeAdorner_ResizeChanged);
            this.ResizeAdorner.ReleaseEvent();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.mainui.previewImage);
            layer.Remove(this.ResizeAdorner);
            this.ResizeAdorner = null;
        }

        /// <summary>
        /// Only collapses the stripe canvas; the chosen angle stays applied.
        /// </summary>
        public void SetNewRotate()
        {
            if (this.mainui == null)
                return;
            this.mainui.stripecanvas.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void CancelRotate()
        {
            if (this.mainui == null)
                return;
            // The saved angle goes back to the image and the text box. The slider works in signed
            // degrees, so angles above 180 are shifted: 270 becomes -90, while 180 stays 180.
            // bRaiseEvent is set to true again at the end.
            this.mainui.ImageCanvas.ImageAngleValue = this.prevAngle;
            this.mainui.stripecanvas.Visibility = System.Windows.Visibility.Collapsed;
            this.mainui.ModifyView.RotateItem.bRaiseEvent = false;
            this.mainui.ModifyView.RotateItem.ValueInputText.Text = Convert.ToString(this.prevAngle);
            if (this.prevAngle > 180)
            {
                this.mainui.ModifyView.RotateItem.bRaiseEvent = false;
                this.mainui.ModifyView.RotateItem.MoveThumbSlider.Value = this.prevAngle - 360;
            }
            else
            {
                this.mainui.ModifyView.RotateItem.bRaiseEvent = false;
                this.mainui.ModifyView.RotateItem.MoveThumbSlider.Value = this.prevAngle;
            }
            this.mainui.ModifyView.RotateItem.bRaiseEvent = true;
        }

        /// <summary>
        /// Hidden, unlike the Collapsed used in SetNewRotate and CancelRotate, keeps the stripe
        /// canvas's layout space.
        /// </summary>
        public void RemoveRotateControl()
        {
            if (this.mainui == null)
                return;
            this.mainui.stripecanvas.Visibility = System.Windows.Visibility.Hidden;
        }

        private void RefreshCropImage()
        {
                if (TrackAdornor != null)
                {
                    Rect clippingRect = this.TrackAdornor.ClippingRectangle;
                }
        }

        /// <summary>
        /// Enables the crop item's button; MainUI is not checked here.
        /// </summary>
        private void RefreshCropViewControl()
        {            
            MainUI.ModifyView.CropItem.EnableButton(true);
        }

        private void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
            RefreshCropViewControl();
        }

        /// <summary>
        /// Pushes size text for the active mode: RESIZE uses the preview image's actual size, CROP
        /// the clipping rectangle, MOSAIC the cropped image's size; other modes change nothing. The
        /// adorner for the active mode has to exist.
        /// </summary>
        public void RefreshFileInfo(Point pt)
        {
            if (this.mainui == null)
                return;
            if (this.modifyoption == SELECTEDMENU.RESIZE)
            {
                this.mainui.ModifyView.ResizeItem.RefreshSizeInfo(this.mainui.previewImage.ActualWidth, this.mainui.previewImage.ActualHeight);
                this.ResizeAdorner.SetFileSizeTextBlock(pt.X, pt.Y, this.mainui.previewImage.ActualWidth, this.mainui.previewImage.ActualHeight);
            }
            else if (this.modifyoption == SELECTEDMENU.CROP)
            {
                this.mainui.ModifyView.CropItem.RefreshSizeInfo(this.TrackingAdorner.ClippingRectangle.Width, this.TrackingAdorner.ClippingRectangle.Height);                

                this.TrackAdornor.SetFileSizeTextBlock(pt.X, pt.Y, this.TrackingAdorner.ClippingRectangle.Width, this.TrackingAdorner.ClippingRectangle.Height);
            }
            else if (this.modifyoption == SELECTEDMENU.MOSAIC)
            {
                this.mosaicAdorner.SetFileSizeTextBlock(pt.X, pt.Y, this.imgCrop.Source.Width, this.imgCrop.Source.Height);
            }
        }

        public void LoadRotateAdornor()
        {
            if (this.mainui == null)
                return;
            // Saves the current angle for CancelRotate, then limits zoom: fit 1.5 with zoom 2.0
            // gives 1.0, fit 0.6 with zoom 0.8 gives 0.6, and a zoom at or below the fit scale is
            // kept.
            this.prevAngle = this.mainui.ImageCanvas.ImageAngleValue;
            double scale = this.mainui.ImageCanvas.GetScaleFittoView();
            if (this.mainui.ImageCanvas.ImageScaleValue > scale)
            {
                if (scale > 1.0)
                    this.mainui.ImageCanvas.ImageScaleValue = 1.0;
                else
                    this.mainui.ImageCanvas.ImageScaleValue = scale;
            }
            this.mainui.stripecanvas.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 대칭버튼을 누를때 호출.
        /// </summary>
        public void SetReflectOption()
        {
            // Removes the crop and resize adorners and hides the rotation stripes.
            this.RemoveCropFromCur();
            this.RemoveResizeAdorner();
            this.RemoveRotateControl();
        }      

        public void EndThumbDrag(Point pt)
        {
        }

        /// <summary>
        /// opt is passed through unchanged and the decimal converted to double; nothing happens
        /// without a crop adorner.
        /// </summary>
        public void RefreshCropAdorner(short opt, decimal val)
        {
            if (this.TrackAdornor == null)
                return;
            this.TrackAdornor.RefreshAdornor(opt, Convert.ToDouble(val));
        }

        /// <summary>
        /// opt 0 sets the adorner's width, any other value its height. The adorner is then arranged
        /// to the adorned element's size, the image is resized from the spin value, visuals are
        /// scaled to the element size truncated to whole pixels, and that size is returned. An
        /// empty Size means no MainUI or no resize adorner.
        /// </summary>
        public Size RefreshTrackerAdorner(short opt, decimal val, bool constrainRatio)
        {
            if (this.mainui == null)
                return new Size();
            if (this.ResizeAdorner != null)
            {
                FrameworkElement adornedElement = this.ResizeAdorner.AdornedElement as FrameworkElement;

                if (opt == 0)
                {
                    this.ResizeAdorner.Width = Convert.ToDouble(val);
                }
                else
                {
                    this.ResizeAdorner.Height = Convert.ToDouble(val);
                }

                this.ResizeAdorner.Arrange(new Rect(0, 0, adornedElement.Width, adornedElement.Height));
                this.ResizeAdorner.SetFileSizeTextBlock(0.0, 0.0, adornedElement.Width, adornedElement.Height);

                int nw = (int)adornedElement.Width;
                int nh = (int)adornedElement.Height;
                this.mainui.ImageCanvas.SetNewResizeImageFromSpin();
                ResizeGraphics(new Size((double)nw, (double)nh), new Size(this.ActualWidth, this.ActualHeight));

                // The ratio constraint is applied after the image and visuals have been resized.
                if (constrainRatio)
                    this.ResizeAdorner.ApplyScaleRatioToSize();

                return new Size(adornedElement.Width, adornedElement.Height);
            }
            return new Size();
        }

        /// <summary>
        /// A negative angle gets 360 added once: -30 becomes 330, and -400 becomes -40.
        /// </summary>
        public void RefreshImageAngle(double angle)
        {
            if (this.mainui == null)
                return;
            if (angle < 0.0)
                angle = angle + 360.0;
            this.mainui.ImageCanvas.ImageAngleValue = angle;
        }

        /// <summary>
        /// The sticker tool adds the sticker; the navigator preview refreshes afterwards.
        /// </summary>
        public void AddSticker(System.Windows.Media.ImageSource stickerImage)
        {
            if (this.mainui == null)
                return;
            this.toolSticker.AddSticker(stickerImage);
            this.mainui.ImageCanvas.RefreshNavigatorImageSource();
        }

        /// <summary>
        /// Collapses the text visual's bounds to a zero rectangle at the origin.
        /// </summary>
        public void SetrichTextAdorner()
        {
            this.richTextGraphics.Left = 0;
            this.richTextGraphics.Top = 0;
            this.richTextGraphics.Right = 0;
            this.richTextGraphics.Bottom = 0;
            this.richTextGraphics.UpdateRectangle();
        }

        public void RemoverichTextAdorner()
        {
            if (this.resizableadorner != null)
            {
                // Uses this canvas's adorner layer, not the preview image's.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                layer.Remove(this.resizableadorner);
                this.resizableadorner = null;
            }
        }

        /// <summary>
        /// Places the text visual where the text appears inside the box: container offset plus
        /// Canvas position, plus box and page padding, plus the left and top border. With
        /// Canvas.Left 100, offset 20, padding 10 and border 1, Left is 131. Width and height are
        /// the box's size.
        /// </summary>
        public void RefreshGraphicsText()
        {
            this.RemoverichTextAdorner();

            this.paddingSize = new Size(this.richTextBox.Padding.Left + this.richTextBox.Document.PagePadding.Left,
                                     this.richTextBox.Padding.Top + this.richTextBox.Document.PagePadding.Top);

            richTextGraphics.Left = this.richtextContainer.X + Canvas.GetLeft(this.richtextContainer)
                + this.paddingSize.Width + this.richTextBox.BorderThickness.Left;
            richTextGraphics.Top = this.richtextContainer.Y + Canvas.GetTop(this.richtextContainer)
                + this.paddingSize.Height + this.richTextBox.BorderThickness.Top;

            richTextGraphics.Right = richTextGraphics.Left + richTextBox.Width;
            richTextGraphics.Bottom = richTextGraphics.Top + richTextBox.Height;            
            
            richTextGraphics.UpdateRectangle();
        }

        void richTextBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {            
            // Keeps the page at least as wide as the measured text: PageWidth 200 with a measured
            // width of 230 becomes 230, while 300 stays 300.
            if (richTextBox.Document.PageWidth <= richTextGraphicsSize.Width)
            {   
                richTextBox.Document.PageWidth = this.richTextGraphicsSize.Width;                
            }
        }
        

        /// <summary>
        /// 리치텍스트박스의 정보를 저장한다.(변경 여부를 알기 위해서 저장)
        /// </summary>
        public void CopyrichTextInfo()
        {            
            // The snapshot holds the same Paragraph objects as TextList, not copies. The recorded
            // position is the container's absolute place; the recorded size is the box's.
            this.prevTextlist.Clear();
            foreach (Paragraph para in this.richTextGraphics.TextList)
            {
                this.prevTextlist.Add(para);
            }
            this.prevtextGraphicsSize = this.richTextGraphics.GetRichTextBoxSizeAfterFontInfo();
            this.prevrichTextContainerAngle = this.richtextContainer.Angle;
            this.prevrichTextContainerRect.X = Canvas.GetLeft(this.richtextContainer) + this.richtextContainer.X;
            this.prevrichTextContainerRect.Y = Canvas.GetTop(this.richtextContainer) + this.richtextContainer.Y;
            this.prevrichTextContainerRect.Width = this.richTextBox.Width;
            this.prevrichTextContainerRect.Height = this.richTextBox.Height;           
        }


        /// <summary>
        /// 리치텍스트박스의 정보가 바뀌었는지 확인
        /// </summary>
        /// <returns></returns>
        private bool IsEqualrichTextInfo()
        {            

            // Returns false at the first difference in paragraph count, position, box size or
            // measured text size; per paragraph only the counts of inlines, decorations and
            // effects are compared.
            if (this.prevTextlist.Count != this.richTextGraphics.TextList.Count)
                return false;
            if (this.prevrichTextContainerRect.Left != Canvas.GetLeft(this.richtextContainer) + this.richtextContainer.X ||
               this.prevrichTextContainerRect.Top != Canvas.GetTop(this.richtextContainer) + this.richtextContainer.Y)
                return false;
            if (this.prevrichTextContainerRect.Width != this.richTextBox.Width ||
                this.prevrichTextContainerRect.Height != this.richTextBox.Height)
                return false;

            Size newsize = this.richTextGraphics.GetRichTextBoxSizeAfterFontInfo();
            if (newsize.Width != this.prevtextGraphicsSize.Width || newsize.Height != this.prevtextGraphicsSize.Height)
                return false;

            for (int i = 0; i < this.prevTextlist.Count; i++)
            {
                Paragraph prevpara = this.prevTextlist[i];
                Paragraph newpara = this.richTextGraphics.TextList[i];
                if (prevpara.Inlines.Count != newpara.Inlines.Count)
                    return false;
                if (prevpara.TextDecorations.Count != newpara.TextDecorations.Count)
                    return false;
                if (prevpara.TextEffects.Count != newpara.TextEffects.Count)
                    return false;
            }

            return true;
        }



        /// <summary>
        /// DrawingCanvas의 richtextbox의 text가 변경되면 이전 정보를 이용하여 rechtext와 text content 의 size를 알맞게 변경한다.
        ///  
        ///  첫번째 파라미터는 enter key에 의해 tab key를 입력했을시 그에 해당하는 처리를 위해 확장될 여백을 계산하는데 사용한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void richTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {   
            // Rebuilds the text visual's paragraph list from the document's blocks in order; a
            // block that is not a Paragraph is added as null by the as cast.
            RichTextBox tbox = e.Source as RichTextBox;
            var enumerator = tbox.Document.Blocks.GetEnumerator();
            this.richTextGraphics.TextList.Clear();
            while (enumerator.MoveNext())
            {
                Paragraph par = enumerator.Current as Paragraph;
                this.richTextGraphics.TextList.Add(par);
            }

            // Size the box needs: measured text plus twice the sum of padding, border and page
            // padding per axis. Measured width 150 with padding 2 and 2, border 1 and 1 and page
            // padding 5 gives 150 + 11 × 2 = 172.
            this.richTextGraphicsSize = this.richTextGraphics.GetRichTextBoxSizeAfterFontInfo();
            this.richTextGraphicsSize.Width += (richTextBox.Padding.Right + richTextBox.Padding.Left + richTextBox.BorderThickness.Left +
                richTextBox.BorderThickness.Right + this.richTextBox.Document.PagePadding.Left) * 2;
            this.richTextGraphicsSize.Height += (richTextBox.Padding.Bottom + richTextBox.Padding.Top + richTextBox.BorderThickness.Top +
                richTextBox.BorderThickness.Bottom + this.richTextBox.Document.PagePadding.Top) * 2;

            // Any change marks the text edited and enables the OK and cancel buttons; mainui has
            // to be set here.
            this.beditedText = true;
            this.mainui.ModifyView.TextItem.okBtn.IsEnabled = true;
            this.mainui.ModifyView.TextItem.cancelBtn.IsEnabled = true;

            //계산을 했는데도 컨테이너가 여유가 있으면 그냥 리사이징을 해줌
            if (richTextBox.Width < this.richTextGraphicsSize.Width)
            {
                // The box and container only grow to fit; nothing here shrinks them.
                richTextBox.Width = this.richTextGraphicsSize.Width;
                this.richtextContainer.Width = this.richTextGraphicsSize.Width;
            }
            if (richTextBox.Height < this.richTextGraphicsSize.Height)
            {
                richTextBox.Height = this.richTextGraphicsSize.Height;
                this.richtextContainer.Height = this.richTextGraphicsSize.Height;
            }
        }
        #endregion
        /// <summary>
        /// 현재화면을 비트맵으로 변환한다 이는 썸네일 생성을 할시 사용된다.
        /// </summary>
        /// <param name="thumbwid"></param>
        /// <param name="thumbheight"></param>
        /// <returns></returns>
        public Bitmap DrawingCurScreen(int thumbwid, int thumbheight)
        {
            // Builds a GDI+ image of the current screen on a black background: the opened image at
            // preview size, the visuals over it, and the frame on top when one is set. The output
            // is the frame canvas size with a frame, otherwise the canvas size.
            if (this.mainui == null)
                return null;
            double canvaswid;
            double canvasheight;
            if (this.FrameInfo.framenumber != -1)
            {
                canvaswid = (double)this.mainui.framecanvas.Width;
                canvasheight = (double)this.mainui.framecanvas.Height;
            }
            else
            {
                canvaswid = (double)this.ActualWidth;
                canvasheight = (double)this.ActualHeight;
            }

            Bitmap bitmp = null;

            // DPI comes from a Graphics created from window handle 0; both render targets and the
            // result bitmap use it.
            var dpiinfo = Graphics.FromHwnd((IntPtr)0);
            float horzdpi = dpiinfo.DpiX;
            float verdpi = dpiinfo.DpiY;

            if (this.FrameInfo.framenumber != -1)
            {
                // virtual bitmap is the part of the frame image(for showing decorated images)
                RenderTargetBitmap vbitmap = new RenderTargetBitmap((int)canvaswid, (int)canvasheight, horzdpi, verdpi
                           , System.Windows.Media.PixelFormats.Pbgra32);

                if (this.FrameInfo.framenumber != -1)
                {
                    // The frame canvas is arranged at full frame size for rendering and then
                    // arranged back to the image canvas size.
                    this.mainui.framecanvas.Arrange(new Rect(0.0, 0.0, canvaswid, canvasheight));
                    vbitmap.Render(this.mainui.framecanvas);
                    this.mainui.framecanvas.Arrange(new Rect(0.0, 0.0, this.mainui.ImageCanvas.ActualWidth, this.mainui.ImageCanvas.ActualHeight));
                    PngBitmapEncoder bitmapEncoder = new PngBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(vbitmap));

                    // The render is encoded as PNG into memory and loaded as a GDI+ Bitmap.
                    using (Stream stream = new MemoryStream())
                    {
                        bitmapEncoder.Save(stream);
                        bitmp = new Bitmap(stream);
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }

            // rtbitmap 아래는 모두 이미지와 상관없이 canvas상에 그려지는 부분이다. mosaic application section.
            RenderTargetBitmap rtbitmap = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, horzdpi, verdpi
                , System.Windows.Media.PixelFormats.Pbgra32);
            // Every visual except size-label visuals goes into one render; the containers are not
            // in graphicsList, so an open text box is not part of it.
            for (int i = 0; i < this.graphicsList.Count; i++)
            {
                GraphicsBase gr =  graphicsList[i] as GraphicsBase;
                if (gr is FileSizeTextVisual)
                    continue;
                rtbitmap.Render(this.graphicsList[i]);
            }

            dpiinfo.Dispose();

            Bitmap bitmap2 = null;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtbitmap));
            using (Stream stream2 = new MemoryStream())
            {
                encoder.Save(stream2);
                bitmap2 = new Bitmap(stream2);
                stream2.Close();
                stream2.Dispose();
            }
            // Copy of the opened image scaled to the preview image's current size.
            Bitmap old = CommonMethods.MakeCopyBitmap(this.mainui, this.mainui.ImageCanvas.OpenImageData, (int)this.mainui.previewImage.ActualWidth, (int)this.mainui.previewImage.ActualHeight);
            Bitmap bitmap4 = new Bitmap((int)canvaswid, (int)canvasheight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            bitmap4.SetResolution(horzdpi, verdpi);
            Graphics g = Graphics.FromImage(bitmap4);

            System.Drawing.Brush blackbrush = new SolidBrush(System.Drawing.Color.Black);
            g.FillRectangle(blackbrush, new Rectangle(0, 0, (int)canvaswid, (int)canvasheight));
            blackbrush.Dispose();

            // With a frame, the frame bitmap is centered and image and overlay start at
            // imagestartpt from the frame's corner, the overlay stretched to the image size.
            // Without one, the image is centered: an 800 by 600 canvas with a 640 by 480 image
            // gives offset 80,60, and the overlay is drawn at canvas size from that point.
            if (this.FrameInfo.framenumber != -1)
            {
                int leftpt = ((int)canvaswid - bitmp.Width) / 2;
                int toppt = ((int)canvasheight - bitmp.Height) / 2;
                g.DrawImage(old, new System.Drawing.Rectangle((int)this.FrameInfo.imagestartpt.X + leftpt, (int)this.FrameInfo.imagestartpt.Y + toppt
                    , old.Width, old.Height));
                g.DrawImage(bitmap2, new System.Drawing.Rectangle((int)this.FrameInfo.imagestartpt.X + leftpt, (int)this.FrameInfo.imagestartpt.Y + toppt
                    , old.Width, old.Height));
                g.DrawImage(bitmp, new System.Drawing.Rectangle(leftpt, toppt, bitmp.Width, bitmp.Height));
            }
            else
            {
                int xpt = ((int)canvaswid - old.Width) / 2;
                int ypt = ((int)canvasheight - old.Height) / 2;
                g.DrawImage(old, new System.Drawing.Rectangle(xpt, ypt, old.Width, old.Height));
                g.DrawImage(bitmap2, new System.Drawing.Rectangle(xpt, ypt, (int)this.ActualWidth, (int)this.ActualHeight));
            }
            g.Dispose();

            if (this.FrameInfo.framenumber != -1)
            {
                bitmp.Dispose();
            }
            bitmap2.Dispose();
            old.Dispose();
            // The result is a fresh copy of the composite, every intermediate bitmap is disposed,
            // and the caller owns the returned bitmap.
            bitmp = CommonMethods.MakeCopyBitmap(bitmap4);
            bitmap4.Dispose();

            return bitmp;
        }

        public double SaveforautoCutSpaceImage()
        {            
            // Returns how much wider the rotated image's bounding box is than the image itself.
            // The angle is truncated to whole degrees, raised by 360 once if negative and reduced
            // modulo 360 above 360.
            Bitmap tmpbmap = CommonMethods.MakeCopyBitmap(mainui.ImageCanvas.OpenImageData);
            int newang = (int)mainui.ImageCanvas.ImageAngleValue;

            if (newang < 0)
                newang += 360;
            if (newang > 360)
                newang = newang % 360;

            double newwid = tmpbmap.Width;
            double newheight = tmpbmap.Height;
            if (newang != 0)
            {
                double angletheta4 = Math.PI / 180 * (360 - newang);

                // A w by h rectangle rotated by theta needs w|cos|+h|sin| of width. For 1000 by
                // 500 at 30 degrees that is 866 + 250 = 1116, so exc is 1.116; at 90 degrees it is
                // 500, so exc is 0.5.
                double tmpwid = (double)newwid * Math.Abs(Math.Cos(angletheta4)) + (double)newheight * Math.Abs(Math.Sin(angletheta4));
                double tmphei = (double)newheight * Math.Abs(Math.Cos(angletheta4)) + (double)newwid * Math.Abs(Math.Sin(angletheta4));
                newwid = tmpwid;
                newheight = tmphei;
            }
            double exc = newwid / tmpbmap.Width;
            tmpbmap.Dispose();
            //여기서 구한 exc 값을 본래 가져온 값과 곱해주어야 해상도에 불필요하게 영향을 주지 않는다.
            return exc;
        }
        public bool SaveImage(string filename, ImageFormat fmt, bool bOverWrite)
        {
            // Writes the edited image to a file. Selections are cleared and an open text edit is
            // committed so the text renders as a visual; then image, overlay and frame are
            // composited at full image resolution, rotated by the image angle and saved. Returns
            // false if the output file cannot be opened, true otherwise.
            if (this.mainui == null)
                return false;
            HelperFunctions.UnselectAll(this);

            // Commits the text edit as DrawrichTexttoCanvas does, but without its bShowText test.
            if (richtextContainer.Visibility == Visibility.Visible)
            {
                richtextContainer.Visibility = Visibility.Hidden;
                richTextBox.Visibility = Visibility.Hidden;

                this.Children.Remove(richtextContainer);

                if (this.graphicsList.Contains(this.richTextGraphics) == false)
                {
                    richTextGraphics.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
                    this.graphicsList.Add(richTextGraphics);
                }
                RefreshGraphicsText();
            }

            double canvaswid;
            double canvasheight;
            if (this.FrameInfo.framenumber != -1)
            {
                canvaswid = (double)this.mainui.framecanvas.Width;
                canvasheight = (double)this.mainui.framecanvas.Height;
            }
            else
            {
                canvaswid = (double)this.ActualWidth;
                canvasheight = (double)this.ActualHeight;
            }

            Bitmap bitmp = null;

            var dpiinfo = Graphics.FromHwnd((IntPtr)0);
            float horzdpi = dpiinfo.DpiX;
            float verdpi = dpiinfo.DpiY;

            if (this.FrameInfo.framenumber != -1)
            {
                // virtual bitmap is the part of the frame image(for showing decorated images)
                RenderTargetBitmap vbitmap = new RenderTargetBitmap((int)canvaswid, (int)canvasheight, horzdpi, verdpi
                           , System.Windows.Media.PixelFormats.Pbgra32);

                if (this.FrameInfo.framenumber != -1)
                {
                    this.mainui.framecanvas.Arrange(new Rect(0.0, 0.0, canvaswid, canvasheight));
                    vbitmap.Render(this.mainui.framecanvas);
                    this.mainui.framecanvas.Arrange(new Rect(0.0, 0.0, this.mainui.ImageCanvas.ActualWidth, this.mainui.ImageCanvas.ActualHeight));
                    PngBitmapEncoder bitmapEncoder = new PngBitmapEncoder();
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(vbitmap));

                    using (Stream stream = new MemoryStream())
                    {
                        bitmapEncoder.Save(stream);
                        bitmp = new Bitmap(stream);
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            
            // rtbitmap 아래는 모두 이미지와 상관없이 canvas상에 그려지는 부분이다. mosaic application section.
            RenderTargetBitmap rtbitmap = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, horzdpi, verdpi
                , System.Windows.Media.PixelFormats.Pbgra32);
            for (int i = 0; i < this.graphicsList.Count; i++)
            {
                GraphicsBase gr = graphicsList[i] as GraphicsBase;
                if (gr is FileSizeTextVisual)
                    continue;
                rtbitmap.Render(this.graphicsList[i]);
            }
            
            dpiinfo.Dispose();
            
            Bitmap bitmap2 = null;            
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtbitmap));
            using (Stream stream2 = new MemoryStream())
            {
                encoder.Save(stream2);
                bitmap2 = new Bitmap(stream2);
                stream2.Close();
                stream2.Dispose();
            }

            // For PNG the opened image goes through a WPF PNG encoder into a new Bitmap; for other
            // formats it is copied directly.
            Bitmap old = null;
            if (fmt == ImageFormat.Png)
            {
                encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(CommonMethods.BitmapToBitmapSource(this.mainui.ImageCanvas.OpenImageData)));

                using (Stream stream3 = new MemoryStream())
                {
                    encoder.Save(stream3);
                    old = new Bitmap(stream3);
                    stream3.Close();
                    stream3.Dispose();
                }
            }
            else
            {
                old = CommonMethods.MakeCopyBitmap(this.mainui.ImageCanvas.OpenImageData);
            }

            // Same angle normalization as SaveforautoCutSpaceImage; the output grows to the
            // rotated bounding box, so 800 by 600 at 90 degrees gives about 600 by 800.
            int newang = (int)this.mainui.ImageCanvas.ImageAngleValue;
            if (newang < 0)
                newang += 360;
            if (newang > 360)
                newang = newang % 360;
            //Creating bitmap for saving....

            if (newang != 0)
            {
                double angletheta4 = Math.PI / 180 * (360 - newang);
                
                double tmpwid = (double)canvaswid * Math.Abs(Math.Cos(angletheta4)) + (double)canvasheight * Math.Abs(Math.Sin(angletheta4));
                double tmphei = (double)canvasheight * Math.Abs(Math.Cos(angletheta4)) + (double)canvaswid * Math.Abs(Math.Sin(angletheta4));
                canvaswid = tmpwid;
                canvasheight = tmphei;
            }

            Bitmap bitmap4 = new Bitmap((int)(canvaswid), (int)(canvasheight), System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            bitmap4.SetResolution(horzdpi, verdpi);
            Graphics g = Graphics.FromImage(bitmap4);

            // Translating to the center, rotating and translating back makes the rotation turn
            // about the bitmap's center rather than its corner.
            if (newang != 0)
            {
                float xpt = (float)(canvaswid / 2);
                float ypt = (float)(canvasheight / 2);
                g.TranslateTransform(xpt, ypt);
                g.RotateTransform((float)newang);
                g.TranslateTransform(-xpt, -ypt);
            }

            // Layers are placed as in DrawingCurScreen but on the enlarged canvas, so the
            // centering offsets absorb the growth, and the rotation transform applies to every
            // layer drawn.
            if (this.FrameInfo.framenumber != -1)
            {
                int leftpt = ((int)canvaswid - bitmp.Width) / 2;
                int toppt = ((int)canvasheight - bitmp.Height) / 2;
                g.DrawImage(old, new System.Drawing.Rectangle((int)this.FrameInfo.imagestartpt.X + leftpt, (int)this.FrameInfo.imagestartpt.Y + toppt
                    , old.Width, old.Height));
                g.DrawImage(bitmap2, new System.Drawing.Rectangle((int)this.FrameInfo.imagestartpt.X + leftpt, (int)this.FrameInfo.imagestartpt.Y + toppt
                    , old.Width, old.Height));
                g.DrawImage(bitmp, new System.Drawing.Rectangle(leftpt, toppt, bitmp.Width, bitmp.Height));
            }
            else
            {
                int xpt = ((int)canvaswid - old.Width) / 2;
                int ypt = ((int)canvasheight - old.Height) / 2;
                g.DrawImage(old, new System.Drawing.Rectangle(xpt, ypt, old.Width, old.Height));
                g.DrawImage(bitmap2, new System.Drawing.Rectangle(xpt, ypt, (int)this.ActualWidth, (int)this.ActualHeight));
            }

            // With bOverWrite the output is first written to a fixed subfolder of a shell special
            // folder under a new name, then copied over the target and the temporary file deleted.
            if (bOverWrite)
            {
                StringBuilder sb = new StringBuilder(256);
                // The folder id passed here selects which shell folder path is written into sb;
                // the fixed subfolder is appended and created if it is missing.
                CalleVex.Widget.ImageEditor.Helper.ShellUtilities.SHGetSpecialFolderPath(System.IntPtr.Zero, sb, 5, true);
                sb.Append(@"\Kies\");
                DirectoryInfo di = new DirectoryInfo(sb.ToString());
                if (!di.Exists) di.Create();

                sb.Append(this.mainui.MakeNewFileName());
                // Known formats choose the extension; any other format is taken from the target
                // name's extension, falling back to JPEG. "photo.jpeg" gives JPEG and ".JPG", and
                // a name without a dot is compared whole, because LastIndexOf returns -1, so it
                // also ends as JPEG.
                if (fmt == ImageFormat.Jpeg)
                    sb.Append(@".JPG");
                else if (fmt == ImageFormat.Bmp)
                    sb.Append(@".BMP");
                else if (fmt == ImageFormat.Png)
                    sb.Append(@".PNG");
                else if (fmt == ImageFormat.Gif)
                    sb.Append(@".GIF");
                else
                {
                    string org = filename.Substring(filename.LastIndexOf('.') + 1);
                    org = org.ToUpper();
                    if (org == "JPG" || org == "JPEG")
                    {
                        fmt = ImageFormat.Jpeg;
                        sb.Append(@".JPG");
                    }
                    else if (org == "BMP")
                    {
                        fmt = ImageFormat.Bmp;
                        sb.Append(@".BMP");
                    }
                    else if (org == "GIF")
                    {
                        fmt = ImageFormat.Gif;
                        sb.Append(@".GIF");
                    }
                    else if (org == "PNG")
                    {
                        fmt = ImageFormat.Png;
                        sb.Append(@".PNG");
                    }
                    else
                    {
                        fmt = ImageFormat.Jpeg;
                        sb.Append(@".JPG");
                    }
                }
                string strFile = sb.ToString();

                FileStream fs;
                try
                {
                    // If the file cannot be created, the error is shown in a message box, the
                    // Graphics and all bitmaps are disposed and false is returned.
                    fs = new FileStream(strFile, FileMode.Create, FileAccess.Write);
                }
                catch (Exception ex)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, ex.Message, CalleVex.Common.Resources.Res.IEW_MainTitle);
                    g.Dispose();
                    if (this.FrameInfo.framenumber != -1)
                    {
                        bitmp.Dispose();
                    }
                    bitmap2.Dispose();
                    old.Dispose();
                    bitmap4.Dispose();
                    return false;
                }
                if (fmt == null)
                {
                    string org = filename.Substring(filename.LastIndexOf('.') + 1);
                    org = org.ToUpper();
                    if (org == "JPG" || org == "JPEG")
                        fmt = ImageFormat.Jpeg;
                    else if (org == "BMP")
                        fmt = ImageFormat.Bmp;
                    else if (org == "GIF")
                        fmt = ImageFormat.Gif;
                    else if (org == "PNG")
                        fmt = ImageFormat.Png;
                    else
                        fmt = ImageFormat.Jpeg;
                }
                // After saving, the working bitmaps are disposed, and so are the opened image, the
                // current editing data and the last saved image, without clearing those
                // references.
                bitmap4.Save(fs, fmt);
                fs.Dispose();
                
                g.Dispose();
                if (this.FrameInfo.framenumber != -1)
                {
                    bitmp.Dispose();
                }
                bitmap2.Dispose();
                old.Dispose();
                bitmap4.Dispose();

                this.mainui.ImageCanvas.OpenImageData.Dispose();
                if (this.mainui.ImageCanvas.CurEditingData != null)
                {
                    this.mainui.ImageCanvas.CurEditingData.Dispose();
                }
                if (this.mainui.ImageCanvas.LastSavingImageData != null && this.mainui.ImageCanvas.LastSavingImageData.image != null)
                    this.mainui.ImageCanvas.LastSavingImageData.image.Dispose();

                // The temporary file overwrites the target, since CopyTo receives bOverWrite,
                // which is true on this path, and is then deleted.
                FileInfo fo = new FileInfo(strFile);
                fo.CopyTo(filename, bOverWrite);
                fo.Delete();
            }
            else
            {
                string newname = "";
                bool bReloading = false;
                // Case-insensitive comparison with the open image's name; a match means the open
                // file itself is being replaced.
                string cfile = this.mainui.ImageCanvas.ImageName.ToUpper();
                string sfile = filename.ToUpper();
                // Saving over the open file goes through a temporary file; after it is written,
                // the open image data is released, the original deleted, the temporary moved into
                // its place and the canvas reopened from it.
                if (cfile == sfile)
                {
                    bReloading = true;
                    StringBuilder sb = new StringBuilder(256);
                    CalleVex.Widget.ImageEditor.Helper.ShellUtilities.SHGetSpecialFolderPath(System.IntPtr.Zero, sb, 5, true);
                    sb.Append(@"\Kies\");
                    DirectoryInfo di = new DirectoryInfo(sb.ToString());
                    if (!di.Exists) di.Create();

                    sb.Append(this.mainui.MakeNewFileName());
                    if (fmt == ImageFormat.Jpeg)
                        sb.Append(@".JPG");
                    else if (fmt == ImageFormat.Bmp)
                        sb.Append(@".BMP");
                    else if (fmt == ImageFormat.Png)
                        sb.Append(@".PNG");
                    else if (fmt == ImageFormat.Gif)
                        sb.Append(@".GIF");
                    else
                    {
                        string org = filename.Substring(filename.LastIndexOf('.') + 1);
                        org = org.ToUpper();
                        if (org == "JPG" || org == "JPEG")
                        {
                            fmt = ImageFormat.Jpeg;
                            sb.Append(@".JPG");
                        }
                        else if (org == "BMP")
                        {
                            fmt = ImageFormat.Bmp;
                            sb.Append(@".BMP");
                        }
                        else if (org == "GIF")
                        {
                            fmt = ImageFormat.Gif;
                            sb.Append(@".GIF");
                        }
                        else if (org == "PNG")
                        {
                            fmt = ImageFormat.Png;
                            sb.Append(@".PNG");
                        }
                        else
                        {
                            fmt = ImageFormat.Jpeg;
                            sb.Append(@".JPG");
                        }
                    }
                    newname = sb.ToString();

                    FileStream fs;
                    try
                    {
                        fs = new FileStream(newname, FileMode.Create, FileAccess.Write);
                    }
                    catch (Exception ex)
                    {
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, ex.Message, CalleVex.Common.Resources.Res.IEW_MainTitle);
                        g.Dispose();
                        if (this.FrameInfo.framenumber != -1)
                        {
                            bitmp.Dispose();
                        }
                        bitmap2.Dispose();
                        old.Dispose();
                        bitmap4.Dispose();
                        return false;
                    }
                    bitmap4.Save(fs, fmt);
                    fs.Dispose();
                }
                else
                {
                    FileStream fs;
                    try
                    {
                        // Any other target is written directly.
                        fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                    }
                    catch (Exception ex)
                    {
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, ex.Message, CalleVex.Common.Resources.Res.IEW_MainTitle);
                        g.Dispose();
                        if (this.FrameInfo.framenumber != -1)
                        {
                            bitmp.Dispose();
                        }
                        bitmap2.Dispose();
                        old.Dispose();
                        bitmap4.Dispose();
                        return false;
                    }
                    bitmap4.Save(fs, fmt);
                    fs.Dispose();
                }
                g.Dispose();
                if (this.FrameInfo.framenumber != -1)
                {
                    bitmp.Dispose();
                }
                bitmap2.Dispose();
                old.Dispose();
                bitmap4.Dispose();
                // Only after the write has succeeded and all bitmaps are disposed is the open
                // image released and nulled; the image canvas is then reinitialized and the saved
                // file opened again.
                if (bReloading == true)
                {
                    this.mainui.ImageCanvas.OpenImageData.Dispose();
                    this.mainui.ImageCanvas.OpenImageData = null;
                    if (this.mainui.ImageCanvas.CurEditingData != null)
                    {
                        this.mainui.ImageCanvas.CurEditingData.Dispose();
                        this.mainui.ImageCanvas.CurEditingData = null;
                    }

                    if (this.mainui.ImageCanvas.LastSavingImageData != null && this.mainui.ImageCanvas.LastSavingImageData.image != null)
                    {
                        this.mainui.ImageCanvas.LastSavingImageData.image.Dispose();
                        this.mainui.ImageCanvas.LastSavingImageData.image = null;
                    }

                    FileInfo fio = new FileInfo(filename);
                    fio.Delete();
                    FileInfo fn = new FileInfo(newname);
                    fn.MoveTo(filename);
                    this.mainui.ImageCanvas.InitializeCanvas();
                    this.mainui.ImageCanvas.OpenNewFileName(filename);
                }
            }

            return true;
        }

        public void SetTextAngle(int angle)
        {
        }

        /// <summary>
        /// Undo and Redo both rebuild from the history item given; which item to pass is left to
        /// the caller.
        /// </summary>
        public void Undo(historyItem item)
        {
            if (this.mainui == null)
                return;
            this.ReturntoLastImageData(item);
        }

        public void Redo(historyItem item)
        {
            if (this.mainui == null)
                return;
            this.ReturntoLastImageData(item);
        }

        /// <summary>
        /// Removes both containers from Children without changing their visibility.
        /// </summary>
        public void RemoveBoundingBox()
        {
            if (Children.Contains(this.stickerContainer))
                Children.Remove(this.stickerContainer);

            Children.Remove(this.richtextContainer);
        }

        /// <summary>
        /// Rebuilds graphicsList from the snapshot taken by LoadResizeAdornor, discarding the
        /// current visuals; does nothing if no snapshot list exists.
        /// </summary>
        public void ReturnToGraphics()
        {
            if (tempgraphicsList == null)
                return;

            this.graphicsList.Clear();
            GraphicsBase graphb;
            for (int i = 0; i < tempgraphicsList.Count; i++)
            {
                ObjectBase objb = this.tempgraphicsList[i];
                graphb = objb.CreateGraphics();
                this.graphicsList.Add(graphb);
            }
            this.UpdateLayout();
        }

        /// <summary>
        /// Scales the visuals to a new canvas size, using the snapshot as the unscaled source so
        /// repeated calls do not compound. Index i of the snapshot is paired with index i of
        /// graphicsList, so both lists have to hold the same objects in the same order.
        /// </summary>
        public void ResizeGraphics(Size newSize, Size OldSize)
        {
            if (this.prevthisSize.Width == 0 || this.prevthisSize.Height == 0)
                return;
            // Scale factors relative to the size recorded at load: 800 by 600 resized to 400 by
            // 300 gives 0.5 each way.
            double wscale = newSize.Width / this.prevthisSize.Width;
            double hscale = newSize.Height / this.prevthisSize.Height;
            for (int i = 0; i < this.tempgraphicsList.Count; i++)
            {
                GraphicsBase graphb = graphicsList[i] as GraphicsBase;
                ObjectBase objb = this.tempgraphicsList[i];
                GraphicsBase graphb2 = objb.CreateGraphics();
                if (graphb is GraphicsSticker)
                {
                    GraphicsSticker graphb3 = graphb as GraphicsSticker;
                    GraphicsSticker graphb2copy = graphb2 as GraphicsSticker;
                    // A sticker saved at (100,60) with size 50 by 40 becomes left 50, top 30, size
                    // 25 by 20; a scaled side of 10 or less is set to 10. Each visual is clipped
                    // to the new size and redrawn.
                    graphb3.Left = graphb2copy.Left;
                    graphb3.Top = graphb2copy.Top;
                    graphb3.Left *= wscale;
                    graphb3.Top *= hscale;

                    double wid = graphb2copy.Rectangle.Width;
                    wid *= wscale;
                    graphb3.Right = graphb3.Left + wid;
                    double height = graphb2copy.Rectangle.Height;
                    height *= hscale;
                    graphb3.Bottom = graphb3.Top + height;
                    if (graphb3.Rectangle.Width <= MINIMUMWID)
                        graphb3.Right = graphb3.Left + MINIMUMWID;
                    if (graphb3.Rectangle.Height <= MINIMUMHEIGHT)
                        graphb3.Bottom = graphb3.Top + MINIMUMHEIGHT;

                    graphb3.Clip = new RectangleGeometry(new Rect(0.0, 0.0, newSize.Width, newSize.Height));
                    graphb3.RefreshDrawing();
                }
                else if (graphb is GraphicsText)
                {
                    // Text is scaled by the same rules as a sticker.
                    GraphicsText graph3 = graphb as GraphicsText;
                    GraphicsText graphb2copy = graphb2 as GraphicsText;
                    if (graph3.Left != double.NaN)
                    {
                        graph3.Left = graphb2copy.Left;
                        graph3.Top = graphb2copy.Top;
                        graph3.Left *= wscale;
                        graph3.Top *= hscale;

                        double wid = graphb2copy.Rectangle.Width;
                        wid *= wscale;
                        graph3.Right = graph3.Left + wid;
                        double height = graphb2copy.Rectangle.Height;
                        height *= hscale;
                        graph3.Bottom = graph3.Top + height;
                        if (graph3.Rectangle.Width <= MINIMUMWID)
                        {
                            graph3.Right = graph3.Left + MINIMUMWID;
                        }
                        if (graph3.Rectangle.Height <= MINIMUMHEIGHT)
                        {
                            graph3.Bottom = graph3.Top + MINIMUMHEIGHT;
                        }
                        graph3.Clip = new RectangleGeometry(new Rect(0.0, 0.0, newSize.Width, newSize.Height));
                        graph3.RefreshDrawing();
                    }
                }
            }
        }

        /// <summary>
        /// The slider value is rounded to an int and then divided by 3 with integer division, so 20
        /// gives 6. Nothing happens without a mosaic adorner.
        /// </summary>
        public void SetPartialMosaicValue(double val)
        {
            if (this.mosaicAdorner == null)
                return;

            int value = Convert.ToInt32(val);
            value /= 3;
            this.mosaicAdorner.BpsCrop(value);           
            
        }

        public void MakeNewImagewithMosaic()
        {
            if (this.mainui == null)
                return;
            if (this.mosaicAdorner == null)
                return;
            // The adorner's source rectangle becomes a GDI+ rectangle and is handed to the image
            // canvas together with the adorner's bitmap.
            System.Drawing.Rectangle partrect = new System.Drawing.Rectangle(this.mosaicAdorner.rcFrom.X, this.mosaicAdorner.rcFrom.Y,
                this.mosaicAdorner.rcFrom.Width, this.mosaicAdorner.rcFrom.Height);
            mainui.ImageCanvas.MakeNewImagewithMosaic(this.mosaicAdorner.bitmapSource, partrect);
        }

        /// <summary>
        /// Replaces the visuals with those stored in a history item. Frame units are skipped, the
        /// text object is recognized by its Id and restored into the edit box instead of being
        /// added as a visual, and every other object is appended, clipped to the canvas.
        /// </summary>
        public void ReturntoLastImageData(historyItem LastSavingImageData)
        {
            if (this.mainui == null)
                return;

            this.graphicsList.Clear();
            this.richTextGraphics.TextList.Clear();

            GraphicsBase graph;
            foreach (ObjectBase objb in LastSavingImageData.graphicsList)
            {
                graph = objb.CreateGraphics();
                if (!(graph is OneFrameUnit))
                {
                    graph.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));

                    if (graph.Id == this.richTextGraphics.Id)
                    {
                        // The document is emptied and, when the item carries a stream, reloaded
                        // from it as XAML.
                        richTextBox.Document.Blocks.Clear();

                        if (LastSavingImageData.ms != null)
                        {
                            TextRange range = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
                            range.Load(LastSavingImageData.ms, System.Windows.DataFormats.Xaml);
                        }

                        // If the box was hidden, restoring text reopens editing: box and container
                        // shown, the visual removed, the container added once and the sticker
                        // container removed.
                        if (richTextBox.Visibility == Visibility.Hidden)
                        {
                            richTextBox.Visibility = Visibility.Visible;
                            richtextContainer.Visibility = Visibility.Visible;

                            this.graphicsList.Remove(richTextGraphics);

                            // to remove several copies of richtextcontainer
                            if (this.Children.Contains(richtextContainer) == false)
                            {
                                this.Children.Add(richtextContainer);
                            }
                            if (this.Children.Contains(this.stickerContainer))
                                this.Children.Remove(this.stickerContainer);
                        }
                    }
                    else
                        this.graphicsList.Add(graph);
                }
            }

            // An item with no objects also clears the document.
            if (LastSavingImageData.graphicsList.Count == 0)
                richTextBox.Document.Blocks.Clear();

            // The text visual is clipped and realigned to the container even when it is not in the
            // list.
            richTextGraphics.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            RefreshGraphicsText();

            // A frame is reloaded through mainui.detailCanvas; when the item has no frame the
            // frame canvas is cleared and collapsed, while FrameInfo.framenumber is left
            // unchanged.
            if (LastSavingImageData.frameNumber != -1)
            {
                this.mainui.detailCanvas.FrameInfo.framenumber = LastSavingImageData.frameNumber;
                this.mainui.ModifyView.FrameItem.LoadFrame(LastSavingImageData.frameNumber);
                this.mainui.framecanvas.UpdateLayout();
            }
            else
            {
                this.mainui.framecanvas.GraphicsList.Clear();
                this.mainui.framecanvas.Visibility = Visibility.Collapsed;
            }
        }        
    }
}
