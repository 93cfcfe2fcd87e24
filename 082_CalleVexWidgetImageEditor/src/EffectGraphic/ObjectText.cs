/*
 * Stores a snapshot of a GraphicsText's font settings, paragraphs, bounds, scale, id, selection
 * state and angle, and rebuilds a GraphicsText from it. The constructor turns Left, Top, Right and
 * Bottom into a Rect, and CreateGraphics turns that Rect back into edges. The paragraph lists are
 * new lists each time, but the Paragraph objects in them are shared rather than cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    public class ObjectText : ObjectBase
    {
        private String textFontFamilyName;
        private System.Windows.FontStyle textFontStyle;
        private System.Windows.FontWeight textFontWeight;
        private System.Windows.FontStretch textFontStretch;
        private double textOpacity = 1;
        private double textFontSize;
        private List<System.Windows.Documents.Paragraph> pList;
        private Rect drawingRect;
        private double angle;

        public ObjectText()
        { }

        public ObjectText(GraphicsText gt)
        {
            this.textFontFamilyName = gt.TextFontFamilyName;
            this.textFontStyle = gt.TextFontStyle;
            this.textFontWeight = gt.TextFontWeight;
            this.textFontStretch = gt.TextFontStretch;
            this.textFontSize = gt.TextFontSize;
            this.textOpacity = gt.TextOpacity;

            this.pList = new List<System.Windows.Documents.Paragraph>();
            // GetRange(0, Count) returns a new list holding the same Paragraph references and
            // replaces the list allocated just above.
            this.pList = gt.TextList.GetRange(0, gt.TextList.Count);

            this.drawingRect = new Rect();
            this.drawingRect.X = gt.Left;
            this.drawingRect.Y = gt.Top;
            // For example, Left 10 and Right 110 give a width of 100.
            this.drawingRect.Width = gt.Right - gt.Left;
            this.drawingRect.Height = gt.Bottom - gt.Top;

            this.actualScale = gt.ActualScale;
            this.ID = gt.Id; ;
            this.selected = gt.IsSelected;
            this.angle = gt.Angle;

        }

        public override EffectGraphic.GraphicsBase CreateGraphics()
        {
            // The colour handed to the constructor is fixed here, because ObjectText stores no
            // colour of its own.
            System.Windows.Media.Color color = new System.Windows.Media.Color();
            color.R = 255;
            color.G = 0;
            color.B = 0;

            // Right and bottom are rebuilt as Left plus Width and Top plus Height. The text
            // argument is empty because the content travels in TextList. The opacity passed as 1
            // is replaced below by the stored opacity.
            GraphicsText gt = new GraphicsText("", drawingRect.Left, drawingRect.Top, drawingRect.Left + drawingRect.Width, drawingRect.Top + drawingRect.Height,
                color,textFontSize,textFontFamilyName,textFontStyle,textFontWeight,textFontStretch,1,angle);

            // A fresh list is used so that adding or removing paragraphs on the rebuilt graphic
            // leaves pList unchanged.
            gt.TextList = new List<System.Windows.Documents.Paragraph>();

            foreach ( Paragraph p in pList)
            {
                gt.TextList.Add(p);
            }

            gt.Id = this.ID;
            gt.ActualScale = this.actualScale; ;
            gt.TextOpacity = this.textOpacity;

            return gt;
        }
    }
}
