/*
 * Renders a rotatable text box whose content is a list of rich-text paragraphs, drawing each Run
 * with its own font, size, brush and decorations. Draw lays the paragraphs out top to bottom
 * inside the base rectangle, offset by the parent canvas padding. GetRichTextBoxSizeAfterFontInfo
 * repeats the same layout at the origin to measure the space the text needs. The single-string
 * font properties store values and call RefreshDrawing, but the drawn content comes from TextList.
 * Drawing happens only when the object sits on a detailDrawingCanvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Printing;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

using CalleVex.Widget.ImageEditor.CustomCanvas;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    public class GraphicsText : GraphicsRectangleBase
    {
        private string text;
        private string textFontFamilyName;
        private FontStyle textFontStyle;
        private FontWeight textFontWeight;
        private FontStretch textFontStretch;
        private double textFontSize;
        private bool bshadow = false;

        /// <summary>
        /// Built only by CreateFormattedText from the single-string font fields; Draw does not read
        /// it.
        /// </summary>
        private FormattedText formattedText;   //글씨체 편집기

        /// <summary>
        /// Paragraphs that Draw and GetRichTextBoxSizeAfterFontInfo lay out. The list starts empty,
        /// so a new object draws no text until TextList is set.
        /// </summary>
        private List<System.Windows.Documents.Paragraph> pList;

        public RichTextBox textBox;

        double textOpacity = 1.0;

        /// <summary>
        /// Line width is fixed at 1, and the paragraph list starts empty whatever text is passed.
        /// The text string and font values are stored for the properties and for
        /// CreateFormattedText.
        /// </summary>
        public GraphicsText(string text, double left, double top, double right, double bottom, Color objectColor,
                            double textFontSize, string textFontFamilyName, FontStyle textFontStyle, FontWeight textFontWeight, FontStretch textFontStretch,
                            double actualScale, double angle)
        {
            this.text = text;
            rectangleLeft = left;
            rectangleTop = top;
            rectangleRight = right;
            rectangleBottom = bottom;
            graphicsObjectColor = objectColor;

            this.textFontSize = textFontSize;
            this.textFontFamilyName = textFontFamilyName;
            this.textFontStyle = textFontStyle;
            this.textFontWeight = textFontWeight;
            this.textFontStretch = textFontStretch;

            graphicsActualScale = actualScale;
            graphicsLineWidth = 1;
            pList = new List<System.Windows.Documents.Paragraph>();

            this.angle = angle;
        }

        /// <summary>
        /// Defaults: empty text, a zero-sized rectangle at the origin, black, 12-point Arial, scale
        /// 1 and no rotation.
        /// </summary>
        public GraphicsText() : this("", 0, 0, 0, 0, Colors.Black, 12, "Arial", FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, 1.0, 0)
        {
        }
    
        public string Text
        {
            get { return text; }
            set { text = value; RefreshDrawing(); }
        }

        public List<System.Windows.Documents.Paragraph> TextList
        {
            get { return pList; }
            set
            {
                // GetRange copies the list itself, so later changes to the caller's list do not
                // reach this object, while the Paragraph instances stay shared. A null value
                // throws.
                List<System.Windows.Documents.Paragraph> t = value;
                pList = t.GetRange(0, t.Count);
                RefreshDrawing();
            }
         
        }
    
        public string TextFontFamilyName
        {
            get { return textFontFamilyName; }
            set { textFontFamilyName = value; RefreshDrawing(); }
        }

        public FontStyle TextFontStyle
        {
            get { return textFontStyle; }
            set { textFontStyle = value; RefreshDrawing(); }
        }

        public FontWeight TextFontWeight
        {
            get { return textFontWeight; }
            set { textFontWeight = value; RefreshDrawing(); }
        }

        public FontStretch TextFontStretch
        {
            get { return textFontStretch; }
            set { textFontStretch = value; RefreshDrawing(); }
        }

        public double TextFontSize
        {
            get { return textFontSize; }
            set { textFontSize = value; RefreshDrawing(); }
        }

        public double TextOpacity
        {
            get { return textOpacity; }
            set { textOpacity = value; RefreshDrawing(); }
        }

        /// <summary>
        /// 쉐도우 textBlock 여부
        /// </summary>
        public bool bShadow
        {
            get
            {
                return bshadow;
            }
            // Unlike the other setters, this one does not call RefreshDrawing, so a change shows
            // only on the next redraw.
            set
            {
                bshadow = value;
            }
        }

        /// <summary>
        /// 자신점
        /// </summary>
        public override void Draw(DrawingContext drawingContext)
        {
            // The parent is needed for paddingSize. Without a detailDrawingCanvas parent nothing
            // is drawn, and this check runs before the null check on drawingContext.
            detailDrawingCanvas parentCanvas = this.Parent as detailDrawingCanvas;
            if (parentCanvas == null) return;

            if (drawingContext == null)
            {
                throw new ArgumentNullException("drawingContext");
            }
            Rect DrawingRect = base.Rectangle;

            double offsetX = 0.0, offsetY = 0.0;
            //중심점에 대해 회전한 만큼 위치조정
            if (angle < 0)
            {
                // Negative angles are shifted by one turn and angles above 360 are reduced modulo
                // 360. The result is written back to the field.
                angle += 360;
            }
            if (angle > 360)
            {
                angle %= 360;
            }
            if (angle != 0)
            {
                // Uses the bounding box of the rotated rectangle. Example: 100 x 40 at 90 degrees
                // gives rad = 3π/2, newW 40 and newH 100, so offsetX = -30 and offsetY = 30. For
                // any angle the rotation centre works out to Left + Width/2, Top + Height/2, the
                // centre of the unrotated rectangle.
                double width = DrawingRect.Width;
                double height = DrawingRect.Height;
                double rad = (2 * Math.PI / 360) * (360 - angle);
                double newW = width * Math.Abs(Math.Cos(rad)) + height * Math.Abs(Math.Sin(rad));
                double newH = height * Math.Abs(Math.Cos(rad)) + width * Math.Abs(Math.Sin(rad));
                width = newW;
                height = newH;
                offsetX = (width - DrawingRect.Width) / 2;
                offsetY = (height - DrawingRect.Height) / 2;

                RotateTransform rotation = new RotateTransform(angle);
                rotation.CenterX = DrawingRect.Left - offsetX + (width / 2);
                rotation.CenterY = DrawingRect.Top - offsetY + (height / 2);

                // The text is first moved up by offsetY, which cancels the offsetY added to its
                // start point below, and is then rotated.
                TranslateTransform trans = new TranslateTransform(0, -offsetY);

                TransformGroup rotations = new TransformGroup();
                rotations.Children.Add(trans);
                rotations.Children.Add(rotation);

                drawingContext.PushTransform(rotations);       //회전적용
            }
            else
            {
                // Only unrotated text is clipped to the rectangle. Exactly one of transform or
                // clip is pushed, matching the single Pop after the loop.
                drawingContext.PushClip(new RectangleGeometry(DrawingRect));
            }
            
            double maxHeight = 0;
            // Starting line box, inset by the parent canvas padding. maxHeight is reset for
            // each paragraph, so each line advances by its own tallest run.
            Rect tiRect = new Rect(DrawingRect.Left + offsetX + parentCanvas.paddingSize.Width, DrawingRect.Top + offsetY + parentCanvas.paddingSize.Height, DrawingRect.Width, maxHeight);

            foreach (System.Windows.Documents.Paragraph pa in pList)
            {
                // The first pass measures the paragraph: the total width of its Runs and the
                // height of the tallest one. Non-Run inlines are skipped in both passes.
                double arrangeWidth = 0;
                double maxparaHeight = 0;
                maxHeight = 0;

                foreach (Inline ini in pa.Inlines)
                {
                    System.Windows.Documents.Run run = ini as System.Windows.Documents.Run;
                    if (run != null)
                    {
                        FormattedText rft = CreateParagraphText(run, ini.TextDecorations);
                        arrangeWidth += rft.Width;
                        if (maxparaHeight < rft.Height)
                        {
                            maxparaHeight = rft.Height;
                        }
                    }
                }

                // Left and Justify start at the rectangle's left edge, without the padding or
                // offset. Center replaces tiRect so the line is centred; for example, Left 10,
                // Width 200 and runs of 50 and 30 give X = 10 + (200 - 80) / 2 = 70. Right ends
                // the line at the right edge, and other values keep the current X.
                switch (pa.TextAlignment)
                {
                    case TextAlignment.Left: tiRect.X = DrawingRect.Left; break;
                    case TextAlignment.Center: tiRect = new Rect(DrawingRect.Left + (DrawingRect.Width - arrangeWidth) / 2, tiRect.Top, arrangeWidth, maxHeight); break;
                    case TextAlignment.Right: tiRect.X = DrawingRect.Right - arrangeWidth; break;
                    case TextAlignment.Justify: tiRect.X = DrawingRect.Left; break;
                    default: break;
                }
                foreach (Inline ini in pa.Inlines)
                {
                    System.Windows.Documents.Run run = ini as System.Windows.Documents.Run;
                    if (run != null)
                    {
                        FormattedText rft = CreateParagraphText(run, ini.TextDecorations);
                        // Runs shorter than the tallest are lowered by the height difference minus
                        // the paragraph's LineHeight; the tallest run keeps an offset of 0.
                        double resultHeight = 0;
                        if (rft.Height < maxparaHeight)
                        {
                            resultHeight = maxparaHeight - rft.Height;
                            resultHeight -= pa.LineHeight;
                        }
                        drawingContext.DrawText(rft, new Point(tiRect.Left, tiRect.Top + resultHeight));
                        // The shadow is drawn after the text at half opacity, offset right and
                        // down by FontSize/20, for example 2 units for a 40-point run.
                        if (bshadow)
                        {
                            drawingContext.PushOpacity(0.5);
                            drawingContext.DrawText(rft, new Point(tiRect.Left + (run.FontSize / 20), tiRect.Top + resultHeight + (run.FontSize / 20)));
                            drawingContext.Pop();
                        }
                        tiRect.X += rft.Width;
                        if (maxHeight <= rft.Height)
                        {
                            maxHeight = rft.Height;
                        }
                    }
                }
                // Each paragraph starts below the previous one by the height of its tallest run.
                tiRect.Y+=maxHeight;
            }
            drawingContext.Pop();

            // The outline is drawn on the unrotated rectangle because the rotation or clip was
            // already popped. It is skipped when there are no paragraphs.
            if (IsSelected&&TextList.Count!=0)
            {
                drawingContext.DrawRectangle(null, new Pen(Brushes.Black, ActualLineWidth), DrawingRect);
            }

            // Text opacity is applied to the whole visual, including the outline and shadow.
            this.Opacity = textOpacity;
        }

        /// <summary>
        /// Runs the same layout as Draw on a rectangle at the origin, without padding or rotation.
        /// Width is the furthest right edge reached by any line, and Height is the sum of each
        /// paragraph's tallest run; for example, tallest runs of 20 and 30 give Height 50. Null
        /// paragraphs are skipped, and with no paragraphs both values are 0.
        /// </summary>
        public Size GetRichTextBoxSizeAfterFontInfo()
        {
            Size resultSize = new Size();
            Rect _drawingRect = new Rect(0, 0,Rectangle.Width,Rectangle.Height);

            double maxHeight = 0;
            Rect tiRect = new Rect(_drawingRect.Left, _drawingRect.Top, _drawingRect.Width, maxHeight);

            foreach (System.Windows.Documents.Paragraph pa in pList)
            {
                double arrangeWidth = 0;
                double maxparaHeight = 0;
                maxHeight = 0;
                if (pa != null)
                {
                    foreach (Inline ini in pa.Inlines)
                    {
                        System.Windows.Documents.Run run = ini as System.Windows.Documents.Run;
                        if (run != null)
                        {
                            FormattedText rft = CreateParagraphText(run, ini.TextDecorations);
                            arrangeWidth += rft.Width;
                            if (maxparaHeight < rft.Height)
                            {
                                maxparaHeight = rft.Height;
                            }
                        }
                    }

                    switch (pa.TextAlignment)
                    {
                        case TextAlignment.Left: tiRect.X = _drawingRect.Left; break;
                        case TextAlignment.Center: tiRect = new Rect(_drawingRect.Left + (_drawingRect.Width - arrangeWidth) / 2, tiRect.Top, arrangeWidth, maxHeight); break;
                        case TextAlignment.Right: tiRect.X = _drawingRect.Right - arrangeWidth; break;
                        case TextAlignment.Justify: tiRect.X = _drawingRect.Left; break;
                        default: break;
                    }
                    if (resultSize.Width < tiRect.X + arrangeWidth)
                    {
                        resultSize.Width = tiRect.X + arrangeWidth;
                    }
                    foreach (Inline ini in pa.Inlines)
                    {
                        System.Windows.Documents.Run run = ini as System.Windows.Documents.Run;
                        if (run != null)
                        {
                            FormattedText rft = CreateParagraphText(run, ini.TextDecorations);
                            double resultHeight = 0;
                            if (rft.Height < maxparaHeight)
                            {
                                resultHeight = maxparaHeight - rft.Height;
                                resultHeight -= pa.LineHeight;
                            }
                            tiRect.X += rft.Width;
                            if (maxHeight <= rft.Height)
                            {
                                maxHeight = rft.Height;
                            }
                        }
                    }
                    tiRect.Y += maxHeight;
                }
            }
            resultSize.Height = tiRect.Y;
            return resultSize;
        }

        private Brush GetGeometryBrush()
        {
            return new LinearGradientBrush(new GradientStopCollection() { 
                                                                         new GradientStop(Colors.Red, 0), 
                                                                         new GradientStop(Colors.Green, 0.5), 
                                                                         new GradientStop(Colors.Blue, 1) });
        }

        private DropShadowBitmapEffect GetShadowEffect()
        {
            DropShadowBitmapEffect theShadowDropped = new DropShadowBitmapEffect();

            // ScA 1 with all colour channels at 0 is opaque black.
            theShadowDropped.Color = new Color { ScA = 1.0f, ScB = 0.0f, ScG = 0.0f, ScR = 0.0f };
            theShadowDropped.Direction = 320;
            theShadowDropped.ShadowDepth = 25;
            theShadowDropped.Softness = 1.0;
            theShadowDropped.Opacity = 1;

            return theShadowDropped; 
        }
        /// <summary>
        /// Builds one measurable text piece from a Run's font, size and foreground brush, always
        /// left-to-right in the invariant culture, and applies the inline's decorations.
        /// </summary>
        private FormattedText CreateParagraphText(System.Windows.Documents.Run pRun,TextDecorationCollection tDecoCollection)
        {
            Typeface typeface = new Typeface(pRun.FontFamily, pRun.FontStyle, pRun.FontWeight, pRun.FontStretch);
            FormattedText formattedText = new FormattedText(pRun.Text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, pRun.FontSize, pRun.Foreground);
                                                            
            formattedText.SetTextDecorations(tDecoCollection); //decoration: line, Over, Strack, Points

            return formattedText;
        }

        /// <summary>
        /// update rect
        /// </summary>
        public void UpdateRectangle()
        {
            // Only triggers RefreshDrawing; it changes no stored values.
            RefreshDrawing();
        }

        /// <summary>
        /// Creates a new instance of the FormattedText class.
        /// </summary>
        private void CreateFormattedText()
        {
            // Missing or non-positive values fall back to Arial, empty text and 12, the same
            // values the default constructor uses. The text then wraps at the rectangle's width.
            if (string.IsNullOrEmpty(textFontFamilyName))
            {
                textFontFamilyName = "Arial";
            }

            if (text == null) text = "";
            if (textFontSize <= 0) textFontSize = 12;

            Typeface typeface = new Typeface(new FontFamily(textFontFamilyName), textFontStyle, textFontWeight, textFontStretch);
            formattedText = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, textFontSize, new SolidColorBrush(graphicsObjectColor));

            formattedText.MaxTextWidth = Rectangle.Width;
        }
       
        /// <summary>
        /// Determines if the specified point belongs to the rectangle.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override bool Contains(Point point)
        {
            // Hit-testing uses the unrotated rectangle; the angle is not applied.
            return Rectangle.Contains(point);
        }

        public override ObjectBase CreateSerializedObject()
        {
            // Serialisation goes through an ObjectText built from this instance.
            return new ObjectText(this);
        }

        /// <summary>
        /// Returns the text of the first Run in the paragraph, or the literal string "null" (not a
        /// null reference) when it has none.
        /// </summary>
        public string GetText(System.Windows.Documents.Paragraph pr)
        {
            foreach (Inline ini in pr.Inlines)
            {
                System.Windows.Documents.Run run = ini as System.Windows.Documents.Run;
                if (run != null)
                {
                    FormattedText rft = CreateParagraphText(run, ini.TextDecorations);
                    return rft.Text;
                }
            }
            return "null";
        }
    }
}
