/*
 * Serializable snapshots of drawn objects. ObjectBase carries an id, selection flag and scale kept
 * out of XML, and each subclass rebuilds a live graphic through CreateGraphics. ObjectOneFrameUnit
 * copies bounds, image and stretch flag from a OneFrameUnit and rebuilds one from them.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    public abstract class ObjectBase
    {
        [XmlIgnore]
        internal int         ID;

        [XmlIgnore]
        internal bool        selected;

        [XmlIgnore]
        internal double      actualScale;


        #region Abstract Member
        public abstract GraphicsBase CreateGraphics();

        #endregion
    }


    class ObjectOneFrameUnit : ObjectBase
    {
        private Rect drawingRect;
        private ImageSource stickerImage; 
        private bool        bstretch;

        public ObjectOneFrameUnit()
        { }

        /// <summary>
        /// Edges become a Rect: Left 10 and Right 50 give X 10 and Width 40. A Right below Left
        /// makes Rect reject the negative width with ArgumentException.
        /// </summary>
        public ObjectOneFrameUnit(OneFrameUnit gs)
        {
            this.drawingRect.X = gs.Left;
            this.drawingRect.Y = gs.Top;
            this.drawingRect.Width = gs.Right - gs.Left;
            this.drawingRect.Height = gs.Bottom - gs.Top;            
            stickerImage = gs.Frame;
            bstretch = gs.bStretch;
            this.actualScale = gs.ActualScale;
            this.ID = gs.Id;
            this.selected = gs.IsSelected;
        }

        /// <summary>
        /// The id and scale are restored but the selected flag is not copied onto the new object.
        /// </summary>
        public override GraphicsBase CreateGraphics()
        {
            OneFrameUnit g = new OneFrameUnit(this.stickerImage, this.drawingRect, bstretch);
            g.Id = ID;
            g.ActualScale = actualScale;
            return g;
        }
    }
}
