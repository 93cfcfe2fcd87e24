/*
 * Renders one frame of a four-tile slide onto org_b. prev_b is painted across the canvas first.
 * next_b is then cut into four quarter-canvas tiles that cover it, and as the progress value grows
 * those tiles are pushed diagonally outward one at a time, exposing prev_b behind them. The tiling
 * and phase thresholds follow the Reveal effect with the roles of the two images swapped. The
 * method creates and disposes its own Graphics and returns true.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;

namespace TransitionPreview
{
    /// <summary>
    /// TransImgSlide
    /// </summary>
    public class TransImgSlide : TransImg
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TransImgSlide(System.Drawing.Point _ptCanvasSize)
            : base(_ptCanvasSize)
        {
        }

        /********************************************
         四边转换(Slide - FourSides)。
        /********************************************/
        /// <summary>
        /// 四边转换(Slide - FourSides)
        /// </summary>
        /// <param name="nLocations">移动变化值（0-100, 100 - 200, 200 - 300, 300 - 300）</param>
        public bool FourSides(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nLocations)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // Picture 显示尺寸
            Rect rect = new Rect(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 图像尺寸的计算
            TransImgPosCalculate isCalculate = new TransImgPosCalculate((int)rect.Width, (int)rect.Height, org_b.Width, org_b.Height);

            // 图像位置的取得
            int nImgLeft = 0; int nImgTop = 0; int nImgWidth = 0; int nImgHeight = 0;
            // The position object is built from the canvas size and org_b's size. The left and top
            // it returns offset both where each tile is cut from next_b and where it is placed, so
            // at progress 0 every tile sits on its own spot and hides prev_b.
            isCalculate.GetImgPos(ref nImgLeft, ref nImgTop, ref nImgWidth, ref nImgHeight);

            // 转换图像的底板
            g_img.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 绘图
            for (int nIdx = 0; nIdx < 4; nIdx++)
            {
                // Phases of nLocations: the top-left tile moves from 0, the top-right after 100,
                // the bottom-left after 200 and the bottom-right after 300. Earlier tiles keep
                // moving in later phases because no offset is clamped.
                if (nIdx == 0)
                {
                    // The top-left quarter shifts up and left by nLocations. The source and
                    // destination are the same size, so the tile is translated and never scaled.
                    // At 120 it is 120 pixels out.
                    g_img.DrawImage(next_b,
                                   new Rectangle(
                                                 nImgLeft - nLocations,
                                                 nImgTop - nLocations,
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
                    // The top-right tile moves right and up by nLocations - 100 only above 100. At
                    // 120 it is 20 pixels out.
                    if (nLocations > 100)
                    {
                        // X / 2 is integer division, so with an odd canvas width the right-hand
                        // tiles end one column short of the edge, and prev_b shows in that column.
                        g_img.DrawImage(next_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + (nLocations - 100),
                                                         nImgTop - (nLocations - 100),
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
                        // At or below 100 the top-right tile stays at home, so prev_b remains
                        // covered there.
                        g_img.DrawImage(next_b,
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
                    // The bottom-left tile moves left and down by nLocations - 200 above 200. At
                    // 250 the offsets are 250, 150, 50 and 0, in phase order.
                    if (nLocations > 200)
                    {
                        g_img.DrawImage(next_b,
                                           new Rectangle(
                                                         nImgLeft - (nLocations - 200),
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + (nLocations - 200),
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
                        // At or below 200 the bottom-left quarter is copied unmoved.
                        g_img.DrawImage(next_b,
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
                    // The bottom-right tile moves right and down only above 300, so at exactly 300
                    // it is still in place.
                    if (nLocations > 300)
                    {
                        g_img.DrawImage(next_b,
                                           new Rectangle(
                                                         nImgLeft + (m_ptCanvasSize.X / 2) + (nLocations - 300),
                                                         nImgTop + (m_ptCanvasSize.Y / 2) + (nLocations - 300),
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
                        // At or below 300 the bottom-right quarter keeps covering its corner.
                        g_img.DrawImage(next_b,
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

            // Disposes the Graphics; the bitmaps belong to the caller.
            g_img.Dispose();
            // True on every path.
            return true;
        }
    }
}
