/*
 * Renders one frame of a band reveal onto org_b: next_b fills the canvas, then a horizontal strip
 * of prev_b is copied over it in place, with the strip's height set by the progress value.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Drawing.Drawing2D;

namespace TransitionPreview
{
    /// <summary>
    /// TransImgStretch
    /// </summary>
    public class TransImgStretch : TransImg
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TransImgStretch(System.Drawing.Point _ptCanvasSize)
            : base(_ptCanvasSize)
        {
        }
        /********************************************
         形状扩展(Stretch - CutAcross)。
        /********************************************/
        /// <summary>
        /// 形状扩展(Stretch - CutAcross)。
        /// </summary>
        /// <param name="nReveal">展开程度（0-100）</param>
        public bool ExpandShowCover(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nReveal)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);
            // Picture 显示尺寸
            Rect rect = new Rect(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 图像尺寸的计算
            TransImgPosCalculate isCalculate = new TransImgPosCalculate((int)rect.Width, (int)rect.Height, org_b.Width, org_b.Height);

            // 图像位置的取得
            int nImgLeft = 0; int nImgTop = 0; int nImgWidth = 0; int nImgHeight = 0;
            isCalculate.GetImgPos(ref nImgLeft, ref nImgTop, ref nImgWidth, ref nImgHeight);

            // The band height is nReveal percent of the canvas height, e.g. 480 * 50 / 100 = 240.
            int nExpandH = m_ptCanvasSize.Y * nReveal / 100;

            g_img.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // The band's top is nImgTop + (100 - nReveal), so it rises one pixel per step while
            // its height grows. The source and destination rectangles are equal, so prev_b is
            // copied unscaled. At 0 the band is empty and only next_b shows.
            g_img.DrawImage(prev_b,
                            new Rectangle(nImgLeft, nImgTop + (100 - nReveal), nImgWidth, nExpandH),
                            nImgLeft,
                            nImgTop + (100 - nReveal),
                            nImgWidth,
                            nExpandH,
                            GraphicsUnit.Pixel);

            // Releases the Graphics; org_b keeps the frame.
            g_img.Dispose();
            return true;
        }
    }
}
