/*
 * Draws zoom-based transition frames into org_b, one frame per nVal. CrossZoom scales next_b and
 * prev_b from the top-left corner up to twice the canvas and back, fading prev_b out on the way
 * back. ZoomTrails stacks shrinking, centred copies of prev_b, then reveals next_b from the edges
 * inward through a clip region.
 */
using System.Drawing;

namespace TransitionPreview
{
    public class TransImgZoom : TransImgEffector
    {
        //  ‰Šú‰»
        public TransImgZoom(Point _ptCanvasSize) : base(_ptCanvasSize) { }
        /// <summary>
        /// ÄÝÜ‚¤
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nVal"></param>        
        /// <returns></returns>
        public bool CrossZoom(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal)
        {
            Graphics g = Graphics.FromImage(org_b);

            // nVal is a percentage of the canvas; e.g. 800x600 with nVal 50 gives 400x300.
            int SIZE_X = m_ptCanvasSize.X * nVal / 100;
            int SIZE_Y = m_ptCanvasSize.Y * nVal / 100;

            // Until SIZE_X exceeds the canvas width, both images grow from 1x to 2x, anchored
            // top-left, with prev_b drawn on top. While SIZE_X is above the width but below twice
            // it, they shrink back toward 1x. Once SIZE_X reaches twice the width, only next_b is
            // drawn, at canvas size.
            if (SIZE_X > m_ptCanvasSize.X)
            {
                if ((m_ptCanvasSize.X * 3 - SIZE_X) > m_ptCanvasSize.X)
                {
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X * 3 - SIZE_X, m_ptCanvasSize.Y * 3 - SIZE_Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);

                    // Alpha falls linearly from 1 at nVal 100 to 0 at 200; e.g. nVal 150 on
                    // 800x600 draws both images at 1200x900, with prev_b at half alpha.
                    double ratio = ((200.0 - nVal) / 100);
                    System.Drawing.Imaging.ColorMatrix ALColorMatrix;
                    System.Drawing.Imaging.ImageAttributes ALImageAttributes;

                    // ALRGBŒW”ƒ}ƒgƒŠƒbƒNƒX‚ðì¬
                    ALColorMatrix = new System.Drawing.Imaging.ColorMatrix(new float[][]
                    {
                        new float[] {1, 0, 0, 0, 0},
                        new float[] {0, 1, 0, 0, 0},
                        new float[] {0, 0, 1, 0, 0},
                        new float[] {0, 0, 0, (float)ratio, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

                    // ƒCƒ[ƒWæ‘®«ƒIƒuƒWƒFƒNƒg‚ðì¬‚µAALRGBŒW”ƒ}ƒgƒŠƒbƒNƒX‚ðƒZƒbƒg
                    ALImageAttributes = new System.Drawing.Imaging.ImageAttributes();
                    ALImageAttributes.SetColorMatrix(ALColorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                    g.DrawImage(prev_b, new Rectangle(0, 0, m_ptCanvasSize.X * 3 - SIZE_X, m_ptCanvasSize.Y * 3 - SIZE_Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);
                    ALImageAttributes.Dispose();
                }
                else
                {
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
                }
            }
            else
            {
                g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X + SIZE_X, m_ptCanvasSize.Y + SIZE_Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
                g.DrawImage(prev_b, new Rectangle(0, 0, m_ptCanvasSize.X + SIZE_X, m_ptCanvasSize.Y + SIZE_Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
            }

            g.Dispose();
            return true;
        }

        public bool ZoomTrails(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal)
        {
            Graphics g = Graphics.FromImage(org_b);

            if (nVal > 10)
            {
                for (int i=0; i<10; i++)
                {
                    // Copy i shrinks by i tenths of the canvas and is centred, so copy 0 is full
                    // size and copy 9 a tenth; each smaller copy lands on top.
                    int sx = m_ptCanvasSize.X * i * 10 / 100;
                    int sy = m_ptCanvasSize.Y * i * 10 / 100;
                    int x = m_ptCanvasSize.X / 2;
                    int y = m_ptCanvasSize.Y / 2;

                    g.DrawImage(prev_b, new System.Drawing.Rectangle(x - (m_ptCanvasSize.X - sx) / 2, y - (m_ptCanvasSize.Y - sy) / 2, m_ptCanvasSize.X - sx, m_ptCanvasSize.Y - sy), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
                }
                Region region = new Region();
                // A new Region is infinite, so it is emptied first; otherwise the union would
                // still cover everything and excluding it would clip the whole canvas.
                region.MakeEmpty();
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                // The hole shrinks by a tenth of the canvas per step above 10; e.g. 800x600 with
                // nVal 12 leaves a 640x480 hole at (80, 60), so next_b shows only in the border
                // around it, and at nVal 20 the hole is empty.
                int sx2 = m_ptCanvasSize.X * (nVal - 10) * 10 / 100;
                int sy2 = m_ptCanvasSize.Y * (nVal - 10) * 10 / 100;
                int x2 = m_ptCanvasSize.X / 2;
                int y2 = m_ptCanvasSize.Y / 2;
                path.AddRectangle(new System.Drawing.Rectangle(x2 - (m_ptCanvasSize.X - sx2) / 2, y2 - (m_ptCanvasSize.Y - sy2) / 2, m_ptCanvasSize.X - sx2, m_ptCanvasSize.Y - sy2));
                region.Union(path);
                g.ExcludeClip(region);
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                path.Dispose();
                region.Dispose();
            }
            else
            {
                // At nVal 0 or below nothing is drawn and org_b keeps its prior content; otherwise
                // the first nVal copies are drawn.
                for (int i = 0; i < nVal; i++)
                {
                    int sx = m_ptCanvasSize.X * i * 10 / 100;
                    int sy = m_ptCanvasSize.Y * i * 10 / 100;
                    int x = m_ptCanvasSize.X / 2;
                    int y = m_ptCanvasSize.Y / 2;

                    g.DrawImage(prev_b, new System.Drawing.Rectangle(x - (m_ptCanvasSize.X - sx) / 2, y - (m_ptCanvasSize.Y - sy) / 2, m_ptCanvasSize.X - sx, m_ptCanvasSize.Y - sy), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
                }
            }

            g.Dispose();
            return true;
        }

    }
}
