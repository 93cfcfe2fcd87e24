/*
 * Produces warp-style transition frames by displacing the pixels of one bitmap into another.
 * CalcOffsets writes control-point offsets into the grid G for an effect type and bilinearly
 * interpolates them into GImg, one offset per canvas pixel. OffsetFilter then copies each pixel
 * from its displaced position. DoorClose, and DoorOpen, Rotate, Tumble and Twin below their cutoff
 * values, call these two in that order and draw the result onto org_b. G and GImg are fields, so
 * entries a call does not write keep the values from earlier calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace TransitionPreview
{
    public class TransImgWarper
    {
        /// <summary>
        /// Canvas size in pixels; GImg is allocated with this size.
        /// </summary>
        private Point m_ptCanvasSize;
        private int m_nRectLineNumX;
        private int m_nRectLineNumY;

        /// <summary>
        /// Control-point offsets indexed [column line, row line], row 0 at the top; each entry is
        /// an X/Y displacement in pixels.
        /// </summary>
        private Point[,] G;
        /// <summary>
        /// Per-pixel displacement indexed [x, y] over the canvas, holding the negated, truncated
        /// interpolation of G.
        /// </summary>
        private Point[,] GImg;

        // ‰Šú‰»
        public TransImgWarper() : this(new Point(0, 0), 2, 2)
        {
            // Replaces the arrays the chained constructor made, so both G and GImg end up 2x2 for
            // a zero-size canvas.
            G = new Point[2, 2];
            GImg = new Point[2, 2];
        }

        // ‰Šú‰»
        public TransImgWarper(Point ptCanvasSize, int nRectLineNumX, int nRectLineNumY)
        {
            // ‰Šú‰»
            m_ptCanvasSize = ptCanvasSize;
            m_nRectLineNumX = nRectLineNumX;
            m_nRectLineNumY = nRectLineNumY;
            G = new Point[m_nRectLineNumX, m_nRectLineNumY];
            // GImg must cover every pixel of the bitmaps later passed to OffsetFilter, which
            // indexes it as GImg[x, y].
            GImg = new Point[ptCanvasSize.X, ptCanvasSize.Y];
        }

        /// <summary>
        /// Žæ“¾‚³‚ê‚½ƒ|ƒCƒ“ƒg‚ɍ‚‹ßƒ|ƒCƒ“ƒg‚ÌXY‚ÌƒIƒtƒZƒbƒg‚ðƒZƒbƒg
        /// </summary>
        /// <param name="nCalc"></param>
        /// <param name="nType"></param>
        public void CalcOffsets(int nCalc, int nType)
        {
            // Type 5 writes only X offsets, in rows 1, 3, 5, 7 and 9 of the first two columns with
            // opposite signs left and right, so it needs at least two column lines and ten row
            // lines; with nCalc 2, row 1 gets +28 on the left and -28 on the right.
            if (nType == 5)
            {
                G[0, 1].X = nCalc * 14;
                G[1, 1].X = -nCalc * 14;
                G[0, 3].X = nCalc * 10;
                G[1, 3].X = -nCalc * 10;
                G[0, 5].X = nCalc * 6;
                G[1, 5].X = -nCalc * 6;
                G[0, 7].X = nCalc * 2;
                G[1, 7].X = -nCalc * 2;
                G[0, 9].X = nCalc;
                G[1, 9].X = -nCalc;
            }
            else if (nType == 4)
            {
                // Type 4 sets all four corners of a 2x2 grid to ±nCalc: top-left (+,−), top-right
                // (−,+), bottom-left (+,+), bottom-right (−,−).
                G[0, 0].X = nCalc;
                G[0, 0].Y = -nCalc;
                G[1, 0].X = -nCalc;
                G[1, 0].Y = nCalc;
                G[0, 1].X = nCalc;
                G[0, 1].Y = nCalc;
                G[1, 1].X = -nCalc;
                G[1, 1].Y = -nCalc;
            }
            else if (nType == 3)
            {
                // Type 3 uses the pattern top-left (−,+), top-right (+,+), bottom-left (+,−),
                // bottom-right (−,−).
                G[0, 0].X = -nCalc;
                G[0, 0].Y = nCalc;
                G[1, 0].X = nCalc;
                G[1, 0].Y = nCalc;
                G[0, 1].X = nCalc;
                G[0, 1].Y = -nCalc;
                G[1, 1].X = -nCalc;
                G[1, 1].Y = -nCalc;
            }
            else
            {
                // Any other type, including the 1 and 2 passed by DoorClose and DoorOpen, sets
                // only the top row to ±2·nCalc; the bottom row keeps whatever it held, zero on
                // first use.
                G[0, 0].X = nCalc * 2;
                G[0, 0].Y = nCalc * 2;
                G[1, 0].X = -nCalc * 2;
                G[1, 0].Y = nCalc * 2;
            }


            // ‚à‚Æ‚à‚Æ‚ ‚Á‚½G‚T‚Î‚ÌƒIƒtƒZƒbƒg‚ðA•KŗvŽž‚É—]•ª‚É‚Â‚Ý‚½‚Ä‚©‚ç‚Å‚È‚¢‚ÆŒë·‚ª‚Å‚é‚ñ‚¾‚æ‚È
            for (int i = 0; i < m_nRectLineNumX - 1; i++)
            {
                for (int j = 0; j < m_nRectLineNumY - 1; j++)
                {
                    // ‚±‚Á‚©‚Ì1ƒ‰ƒCƒ“‚Ö‚Ì‰e‹¿“x’²®
                    for (int k = 0; k < m_ptCanvasSize.X / (m_nRectLineNumX - 1); k ++)
                    {
                        for (int l = 0; l < m_ptCanvasSize.Y / (m_nRectLineNumY - 1); l++)
                        {
                            // fa and fb are the reciprocals of the cell width and height in
                            // pixels. The cell size uses integer division, so with an 801-wide
                            // canvas and 2 lines the cell is 800 wide and column 800 of GImg is
                            // never written.
                            double fa = (1.0 / (m_ptCanvasSize.X / (m_nRectLineNumX - 1)));
                            double fb = (1.0 / (m_ptCanvasSize.Y / (m_nRectLineNumY - 1)));

                            // ga/gb interpolate along the top line j by k, and gc/gd along the
                            // bottom line j+1; the result is then interpolated between the two by
                            // l, giving bilinear interpolation across the cell.
                            double ga = (G[i + 1, j].X - G[i, j].X) * k * fa + G[i, j].X;
                            double gb = (G[i + 1, j].Y - G[i, j].Y) * k * fa + G[i, j].Y;
                            double gc = (G[i + 1, j + 1].X - G[i, j + 1].X) * k * fa + G[i, j + 1].X;
                            double gd = (G[i + 1, j + 1].Y - G[i, j + 1].Y) * k * fa + G[i, j + 1].Y;

                            // Example on a 100x100 canvas with 2x2 lines, top-row X offsets +10
                            // and -10 and bottom row 0: pixel (0,0) gets -10, (50,0) gets 0 and
                            // (0,50) gets -5; the cast truncates toward zero before negation.
                            GImg[i * (m_ptCanvasSize.X / (m_nRectLineNumX - 1)) + k, j * (m_ptCanvasSize.Y / (m_nRectLineNumY - 1)) + l].X = -(int)(ga + (gc - ga) * l * fb);    //‰¡‚Ì‹óŠÔ‚É‘Î‚·‚éƒIƒtƒZƒbƒg
                            GImg[i * (m_ptCanvasSize.X / (m_nRectLineNumX - 1)) + k, j * (m_ptCanvasSize.Y / (m_nRectLineNumY - 1)) + l].Y = -(int)(gb + (gd - gb) * l * fb);  //cc‚Ì‹óŠÔ‚É‘Î‚·‚éƒIƒtƒZƒbƒg
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ƒ|ƒCƒ“ƒgƒtƒBƒ‹ƒ^
        /// </summary>
        /// <param name="b"></param>
        /// <param name="bSrc"></param>
        /// <param name="nType"></param>        
        /// <returns></returns>
        public unsafe bool OffsetFilter(Bitmap b, Bitmap bSrc, int nType)
        {
            // Both bitmaps are locked as 24-bit RGB, three bytes per pixel. The stride taken from
            // b is used for both buffers, so bSrc must have the same width as b, and GImg must be
            // at least b.Width by b.Height.
            BitmapData srcData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            BitmapData src = bSrc.LockBits(new Rectangle(0, 0, bSrc.Width, bSrc.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int stride = srcData.Stride;
            System.IntPtr Scan0 = srcData.Scan0;
            System.IntPtr Scan1 = src.Scan0;

            byte* bgr = (byte*)(void*)Scan0;
            byte* pixSrc = (byte*)(void*)Scan1;

            // Padding bytes at the end of each row, skipped after each row so the write pointer
            // lands on the first pixel of the next row.
            int nOffset = srcData.Stride - b.Width * 3;

            int X = b.Width;
            int Y = b.Height;
            int nX = 0;
            int nY = 0;

            for (int i = 0; i < Y; ++i)
            {
                for (int j = 0; j < X; ++j)
                {
                    // A negative GImg X reads from further left, so the content moves right; e.g.
                    // X -10 copies pixel j-10 into pixel j.
                    nX = GImg[j, i].X;
                    nY = GImg[j, i].Y;

                    // Pixels whose displaced source falls outside the bitmap are skipped and keep
                    // their previous content in the destination.
                    if ((i + nY) >= 0 && (i + nY) < Y && (j + nX) >= 0 && (j + nX) < X)
                    {
                        // Type 2 writes into bSrc at the current pixel and reads b at the
                        // displaced spot; type 1 does the reverse and writes into b. Reads always
                        // index from the buffer start, so only the destination pointer advances,
                        // and any other type changes nothing.
                        if (nType == 2)
                        {
                            *pixSrc = bgr[(i + nY) * stride + (j + nX) * 3];
                            *(pixSrc + 1) = bgr[(i + nY) * stride + (j + nX) * 3 + 1];
                            *(pixSrc + 2) = bgr[(i + nY) * stride + (j + nX) * 3 + 2];
                        }
                        else if (nType == 1)
                        {
                            *bgr = pixSrc[(i + nY) * stride + (j + nX) * 3];
                            *(bgr + 1) = pixSrc[(i + nY) * stride + (j + nX) * 3 + 1];
                            *(bgr + 2) = pixSrc[(i + nY) * stride + (j + nX) * 3 + 2];
                        }
                    }

                    if (nType == 2)
                    {
                        pixSrc += 3;
                    }
                    if (nType == 1)
                    {
                        bgr += 3;
                    }
                }

                if (nType == 2)
                {
                    pixSrc += nOffset;
                }
                if (nType == 1)
                {
                    bgr += nOffset;
                }
            }

            // Unlocking writes the changed bytes back into the bitmaps.
            b.UnlockBits(srcData);
            bSrc.UnlockBits(src);

            return true;
        }

        /// <summary>
        /// ™ˆÓ‚É’£‚è•t‚­
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nVal"></param>        
        /// <returns></returns>
        public bool DoorClose(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal)
        {
            // Sets offsets on the top row only, then overwrites prev_b in place with a warped copy
            // of next_b before drawing it over the full canvas.
            CalcOffsets(nVal, 1);
            OffsetFilter(prev_b, next_b, 1);
            Graphics g = Graphics.FromImage(org_b);
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            g.Dispose();

            return true;
        }

        /// <summary>
        /// ”²‚¯•t‚¢‚½
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nVal1"></param>
        /// <param name="nVal2"></param>
        /// <returns></returns>
        public bool DoorOpen(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal1, int nVal2)
        {
            Graphics g = Graphics.FromImage(org_b);

            // From 2000 on the warp is skipped and next_b is drawn as it stands, opaque.
            if (nVal1 < 2000)
            {
                CalcOffsets(nVal1, 2);
                // Overwrites next_b with a warped copy of prev_b, so the caller's next_b content
                // is replaced.
                OffsetFilter(prev_b, next_b, 2);

                // With nVal2 1 the warped frame is blended at 30% alpha over what org_b already
                // holds, so for opaque pixels 70% of the earlier content stays visible.
                if (nVal2 == 1)
                {
                    double ratio = 0.3;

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
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);
                    ALImageAttributes.Dispose();
                }
                else
                {
                    g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                }
            }
            else
            {
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }

            g.Dispose();
            return true;
        }


        /// <summary>
        /// ‚­‚é‚Á
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nVal1"></param>
        /// <param name="nVal2"></param>
        /// <returns></returns>
        public bool Rotate(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal1, int nVal2)
        {
            Graphics g = Graphics.FromImage(org_b);

            if (nVal1 < 3000)
            {
                // Same flow as DoorOpen, with the type-3 corner offsets and a 3000 cutoff.
                CalcOffsets(nVal1, 3);
                OffsetFilter(prev_b, next_b, 2);

                if (nVal2 == 1)
                {
                    double ratio = 0.3;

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
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);
                    ALImageAttributes.Dispose();
                }
                else
                {
                    g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                }
            }
            else
            {
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }

            g.Dispose();
            return true;
        }

        public bool Tumble(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal1, int nVal2)
        {
            Graphics g = Graphics.FromImage(org_b);

            if (nVal1 < 3000)
            {
                // Same flow as DoorOpen, with the type-4 corner offsets and a 3000 cutoff.
                CalcOffsets(nVal1, 4);
                OffsetFilter(prev_b, next_b, 2);

                if (nVal2 == 1)
                {
                    double ratio = 0.3;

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
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);
                    ALImageAttributes.Dispose();
                }
                else
                {
                    g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                }
            }
            else
            {
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }

            g.Dispose();
            return true;
        }

        public bool Twin(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nVal1, int nVal2)
        {
            Graphics g = Graphics.FromImage(org_b);

            if (nVal1 < 8000)
            {
                // Type-5 row offsets with an 8000 cutoff; the grid needs at least ten row lines,
                // otherwise CalcOffsets throws IndexOutOfRangeException.
                CalcOffsets(nVal1, 5);
                OffsetFilter(prev_b, next_b, 2);

                if (nVal2 == 1)
                {
                    double ratio = 0.3;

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
                    g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);
                    ALImageAttributes.Dispose();
                }
                else
                {
                    g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                }
            }
            else
            {
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }

            g.Dispose();
            return true;
        }
    }
}
