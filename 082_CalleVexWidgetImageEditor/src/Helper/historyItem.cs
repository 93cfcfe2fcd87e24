/*
 * Holds one saved editor state: a Bitmap and a MemoryStream, rotation, scale and flip settings, a
 * frame number, sizes and rectangles, a list of graphic objects and a set of integer effect
 * levels. The constructor allocates the list and empty geometry. Init releases the bitmap and
 * stream and returns the values to their field defaults, leaving the entry ready to be filled
 * again.
 */
using System.Collections.Generic;
using System.Windows;
using CalleVex.Widget.ImageEditor.EffectGraphic;
using System.Drawing;
using System.Drawing.Imaging;

namespace CalleVex.Widget.ImageEditor.Helper
{
    public class historyItem
    {
        public historyItem()
        {
            this.graphicsList = new List<ObjectBase>();
            this.imageSize = new System.Windows.Size();
            this.cropRect = new Rect();
            this.richtextPosRect = new Rect();
        }

        /// <summary>
        /// Init leaves imageSize, cropRect and richtextPosRect unchanged.
        /// </summary>
        public void Init()
        {
            this.historyString = null;
            // The entry owns its Bitmap, so any other holder of the same Bitmap cannot use it
            // after Init.
            if (this.image != null)
                this.image.Dispose();
            this.image = null;
            // The stream is closed after the bitmap is disposed, because a System.Drawing Bitmap
            // built from a stream needs that stream open for its whole life.
            if (this.ms != null)
            {
                this.ms.Close();
                this.ms.Dispose();
            }
            this.ms = null;
            this.angle = 0;
            this.scale = 0;
            this.bxflip = false;
            this.byflip = false;
            this.frameNumber = -1;
            this.exposureval = 0;
            this.brightval = 0;
            this.contrastval = 0;
            this.hueval = 0;
            this.saturationval = 0;
            this.temperatureval = 0;

            this.softfilterval = 0;
            this.sharpenval = 0;
            this.coloraccentval = 0;
            this.noiseval = 0;
            this.graphicpenval = 0;
            this.duotoneval = 0;
            this.paintval = 0;
            this.bgray = false;
            this.mosaicval = 0;
            this.rotateval = 0;

            // Clear empties the list for any other holder of the same reference; setting it to
            // null afterwards means graphicsList must be reassigned before it is used again.
            if(this.graphicsList != null)
                this.graphicsList.Clear();
            this.graphicsList = null;
        }

        public string historyString = null;
        public Bitmap image;
        public double angle = 0;
        public double scale = 0;
        public bool bxflip = false;
        public bool byflip = false;
        /// <summary>
        /// -1 is the initial frame number, and Init restores it.
        /// </summary>
        public int frameNumber = -1;
        public System.Windows.Size imageSize;
        public Rect cropRect;
        public List<ObjectBase> graphicsList;
        public Rect richtextPosRect;

        public int exposureval = 0;
        public int brightval = 0;
        public int contrastval = 0;
        public int hueval = 0;
        public int saturationval = 0;
        public int temperatureval = 0;

        public int softfilterval = 0;
        public int sharpenval = 0;
        public int coloraccentval = 0;
        public int noiseval = 0;
        public int graphicpenval = 0;
        public bool bgray = false;
        public int duotoneval = 0;
        public int paintval = 0;
        public int mosaicval = 0;
        public int rotateval = 0;
        public System.IO.MemoryStream ms;


    }
}
