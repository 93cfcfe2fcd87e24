/*
 * Builds single frames of three transitions by painting onto org_b with GDI+. In each one next_b
 * is painted across the whole canvas first, and then parts of prev_b are painted over it according
 * to a progress value. Tunnel clips drawing to a centred circle whose diameter depends on the
 * rate. Reveal and TwoStep cut prev_b into four quarter-canvas tiles that slide diagonally
 * outward, either one after another or in two diagonal pairs. Each call creates and disposes its
 * own Graphics and reads only the canvas size kept by the base class, so frames share no other
 * state and any frame can be drawn on its own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;

namespace TransitionPreview
{
    /// <summary>
    /// TransImgIris
    /// </summary>
    public class TransImgIris : TransImg
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TransImgIris(System.Drawing.Point _ptCanvasSize)
            : base(_ptCanvasSize)
        {
        }

        /********************************************
         钻石型转换(Iris - Tunnel)。
        /********************************************/
        /// <summary>
        /// 钻石型转换(Iris - Tunnel)。
        /// </summary>
        /// <param name="nTunnelRate">转换速度（0-100）</param>
        public bool Tunnel(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nTunnelRate)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // 转换图像的底板
            g_img.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Size of the circular window, in pixels. If it stays zero, prev_b is never drawn and
            // the frame equals next_b.
            int nEffectW = 0;
            int nEffectH = 0;

            // A rate of zero or below skips both the clip and the overlay, so only the next_b base
            // is left on org_b.
            if (nTunnelRate > 0)
            {
                // The diameter is (X + 200 - rate) * rate / 100 in integer arithmetic. For a
                // 640-pixel-wide canvas, rate 50 gives 790 * 50 / 100 = 395 and rate 100 gives
                // 740, which is wider than the canvas. The curve only peaks at rate (X + 200) / 2,
                // so it keeps rising across 0-100.
                nEffectW = ((m_ptCanvasSize.X + 200) - nTunnelRate) * nTunnelRate / 100;
                // The height uses the same formula on the canvas width, so nEffectH always equals
                // nEffectW and the window is a circle rather than an ellipse with the canvas
                // proportions.
                nEffectH = ((m_ptCanvasSize.X + 200) - nTunnelRate) * nTunnelRate / 100;

                // A parameterless Region is infinite, so MakeEmpty is needed before the union.
                // Without it the clip would stay infinite and prev_b would cover the whole canvas.
                System.Drawing.Region clipRegion = new Region();
                clipRegion.MakeEmpty();

                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                // The circle's bounding box is centred on the canvas at (X/2 - W/2, Y/2 - H/2). On
                // a 640x480 canvas with diameter 395 this gives (320 - 197, 240 - 197) = (123, 43)
                // and a size of 395x395.
                path.AddEllipse(new Rectangle(m_ptCanvasSize.X / 2 - nEffectW / 2, m_ptCanvasSize.Y / 2 - nEffectH / 2, nEffectW, nEffectH));
                clipRegion.Union(path);
                // Replace discards any earlier clip on this Graphics. The following full-canvas
                // draw of prev_b therefore lands only inside the circle, so the frame shows prev_b
                // inside and next_b outside. The clip lives only on g_img, which is disposed at
                // the end.
                g_img.SetClip(clipRegion, System.Drawing.Drawing2D.CombineMode.Replace);

                // 转换图像的底板
                g_img.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                // The path and region were created here and are released once the clipped draw is
                // done.
                path.Dispose();
                clipRegion.Dispose();
            }

            // Only the Graphics created in this method is disposed. The three bitmaps stay with
            // the caller, and org_b holds the finished frame.
            g_img.Dispose();
            // The result is true on every path; any failure can only surface as an exception
            // thrown by the drawing calls.
            return true;
        }

        /********************************************
         揭开(Iris - Reveal)。
        /********************************************/
        /// <summary>
        /// 揭开(Iris - Reveal)
        /// </summary>
        /// <param name="nLocationValue">移动变化值（0-100, 100 - 200, 200 - 300, 300 - 300）</param>
        public bool Reveal(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nLocationValue)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // 转换图像的底板
            g_img.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Picture 显示尺寸
            Rect rect = new Rect(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 图像尺寸的计算
            TransImgPosCalculate isCalculate = new TransImgPosCalculate((int)rect.Width, (int)rect.Height, org_b.Width, org_b.Height);

            // 图像位置的取得
            int nImgLeft = 0; int nImgTop = 0; int nImgWidth = 0; int nImgHeight = 0;
            // The position object is built from the canvas size and org_b's size, not prev_b's.
            // The left and top it returns are added to both the source and the destination of
            // every tile below, so a tile is cut from and placed at the same spot until the
            // progress value pushes it out.
            isCalculate.GetImgPos(ref nImgLeft, ref nImgTop, ref nImgWidth, ref nImgHeight);

            // 绘图
            for (int nIdx = 0; nIdx < 4; nIdx++)
            {
                // nLocationValue runs through four phases. The top-left tile moves from 0, the
                // top-right after 100, the bottom-left after 200 and the bottom-right after 300.
                // No offset is clamped, so a tile that has started keeps moving in the later
                // phases. One pass of the loop draws one quarter.
                if (nIdx == 0)
                {
                    // The top-left quarter moves up and left by nLocationValue. The destination
                    // has the same size as the source, so the tile is translated and never scaled.
                    // At 150 it sits 150 pixels up and left of its home.
                    g_img.DrawImage(prev_b,
                                   new Rectangle(
                                                 nImgLeft - nLocationValue,
                                                 nImgTop - nLocationValue,
                                                 m_ptCanvasSize.X / 2,
                                                 m_ptCanvasSize.Y / 2),
                                   nImgLeft,
                                   nImgTop,
                                   m_ptCanvasSize.X / 2,
                                   m_ptCanvasSize.Y / 2,
                                   GraphicsUnit.Pixel);
                }
                else if (nIdx == 1)
                {
                    // The top-right tile waits until the value passes 100 and then moves right and
                    // up by value - 100. At 150 that is 50 pixels.
                    if (nLocationValue > 100)
                    {
                        // Adding X / 2 puts the tile in the right half before the outward offset
                        // is applied. X / 2 is integer division, so with an odd canvas width the
                        // right tiles end one column short of the edge.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + (nLocationValue - 100),
                                                         nImgTop - (nLocationValue - 100),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop,
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // Until its phase begins, the tile is copied onto its own position, so it
                        // still covers next_b there.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2),
                                                         nImgTop,
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop,
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                }
                else if (nIdx == 2)
                {
                    // The bottom-left tile starts after 200 and moves left and down by value -
                    // 200. At 250 the offsets are 250 for the top-left, 150 for the top-right, 50
                    // here and 0 for the bottom-right.
                    if (nLocationValue > 200)
                    {
                        // Adding Y / 2 places the tile in the lower half before the offset is
                        // applied.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft - (nLocationValue - 200),
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + (nLocationValue - 200),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft,
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // For values up to 200 the bottom-left quarter stays at home.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft,
                                                         nImgTop + (m_ptCanvasSize.Y / 2),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft,
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                }
                else if (nIdx == 3)
                {
                    // The bottom-right tile is the last to start. It moves right and down by value
                    // - 300 only above 300, so at exactly 300 it is still in place.
                    if (nLocationValue > 300)
                    {
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + (nLocationValue - 300),
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + (nLocationValue - 300),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // For values at or below 300 the bottom-right quarter is copied unmoved.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2),
                                                         nImgTop + (m_ptCanvasSize.Y / 2),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                }
            }

            // Disposes only the Graphics; org_b keeps the frame.
            g_img.Dispose();
            // True on every path.
            return true;
        }

        /********************************************
         揭开-两阶段(Iris - TwoStep)。
        /********************************************/
        /// <summary>
        /// 揭开-两阶段(Iris - TwoStep)。
        /// </summary>
        /// <param name="nLocationValue">移动变化值（0-100, 100 - 200）</param>
        public bool TwoStep(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nLocationValue)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // Picture 显示尺寸
            Rect rect = new Rect(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 图像尺寸的计算
            TransImgPosCalculate isCalculate = new TransImgPosCalculate((int)rect.Width, (int)rect.Height, org_b.Width, org_b.Height);

            // 图像位置的取得
            int nImgLeft = 0; int nImgTop = 0; int nImgWidth = 0; int nImgHeight = 0;
            // The tiling is the same as in Reveal, but there are only two phases. Up to 100, the
            // top-left and bottom-right tiles move together. Above 100, the top-right and
            // bottom-left join, each moving by value - 100. At 150 the first pair is 150 pixels
            // out and the second pair 50.
            isCalculate.GetImgPos(ref nImgLeft, ref nImgTop, ref nImgWidth, ref nImgHeight);

            // 转换图像的底板
            g_img.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 绘图
            for (int nIdx = 0; nIdx < 4; nIdx++)
            {
                // Each pass of the loop draws one quarter of prev_b over the next_b base.
                if (nIdx == 0)
                {
                    // The top-left quarter moves up and left by the full value from the start, as
                    // in Reveal.
                    g_img.DrawImage(prev_b,
                                   new Rectangle(
                                                 nImgLeft - nLocationValue,
                                                 nImgTop - nLocationValue,
                                                 m_ptCanvasSize.X / 2,
                                                 m_ptCanvasSize.Y / 2),
                                   nImgLeft,
                                   nImgTop,
                                   m_ptCanvasSize.X / 2,
                                   m_ptCanvasSize.Y / 2,
                                   GraphicsUnit.Pixel);
                }
                else if (nIdx == 1)
                {
                    // The top-right tile starts only after 100 and moves right and up by value -
                    // 100.
                    if (nLocationValue > 100)
                    {
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + (nLocationValue - 100),
                                                         nImgTop - (nLocationValue - 100),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop,
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // At or below 100 the top-right quarter is copied onto its own spot.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2),
                                                         nImgTop,
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop,
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                }
                else if (nIdx == 2)
                {
                    // The bottom-left uses the same 100 threshold as the top-right, where Reveal
                    // uses 200, so this diagonal pair moves in step.
                    if (nLocationValue > 100)
                    {
                        // Moves left and down by value - 100. At 130 the tile is 30 pixels out.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft - (nLocationValue - 100),
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + (nLocationValue - 100),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft,
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // At or below 100 the bottom-left quarter stays put.
                        g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft,
                                                         nImgTop + (m_ptCanvasSize.Y / 2),
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft,
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                    }
                }
                else if (nIdx == 3)
                {
                    // The bottom-right has no threshold. It moves right and down by the full value
                    // from 0, mirroring the top-left, and together they form the first of the two
                    // steps.
                    g_img.DrawImage(prev_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + nLocationValue,
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + nLocationValue,
                                                         m_ptCanvasSize.X / 2,
                                                         m_ptCanvasSize.Y / 2),
                                           nImgLeft + (m_ptCanvasSize.X / 2),
                                           nImgTop + (m_ptCanvasSize.Y / 2),
                                           m_ptCanvasSize.X / 2,
                                           m_ptCanvasSize.Y / 2,
                                           GraphicsUnit.Pixel);
                }
            }

            // Disposes the Graphics; the bitmaps belong to the caller.
            g_img.Dispose();
            // True on every path.
            return true;
        }
    }
}
