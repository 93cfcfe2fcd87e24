/*
 * Renders single frames of two rotating transitions onto org_b with GDI+. Spin paints prev_b as
 * the base and then draws next_b rotated about the canvas centre. next_b is 60% opaque and sized
 * by the caller until the angle passes 1700, after which it fills the canvas opaquely.
 * SpinInZoomOut first draws prev_b, unrotated, shrunk into the bottom-right corner. It then sets
 * the same centre rotation and draws next_b centred at its own size. Each call creates and
 * disposes its own Graphics, matrix and attributes, so nothing carries over between frames.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;

namespace TransitionPreview
{
    /// <summary>
    /// TransImgMotion
    /// </summary>
    public class TransImgMotion : TransImg
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TransImgMotion(System.Drawing.Point _ptCanvasSize)
            : base(_ptCanvasSize)
        {
        }

        /********************************************
         旋转(Motion - Spin)。
        /********************************************/
        /// <summary>
        /// 旋转(Motion - Spin)
        /// </summary>
        /// <param name="nSpinAngle">旋转角度（0-1800）</param>
        /// <param name="nSize">动画大小（0-98）</param>
        public bool Spin(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nSpinAngle, int nSize)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // 转换图像的底板
            g_img.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 旋转图像
            System.Drawing.Drawing2D.Matrix mtx = new System.Drawing.Drawing2D.Matrix();
            mtx.Translate(0, 0);
            // The angle is in degrees about the canvas centre. 1800 is five full turns, so at the
            // end of that range the image is upright again.
            mtx.RotateAt(nSpinAngle, new PointF((float)(m_ptCanvasSize.X / 2.0), (float)(m_ptCanvasSize.Y / 2.0)), MatrixOrder.Prepend);
            // Setting Transform affects every later draw on g_img. That is why the prev_b base is
            // painted before this line and is not rotated.
            g_img.Transform = mtx;

            // 绘制图像
            // 调整图像透明度
            ColorMatrix objColorMatrix = new ColorMatrix(
                       new float[][]
                         {
                             new float[] {1, 0, 0, 0, 0},
                             new float[] {0, 1, 0, 0, 0},
                             new float[] {0, 0, 1, 0, 0},
                             new float[] {0, 0, 0, 0.6f, 0}, //透明度
                             new float[] {0, 0, 0, 0, 1}
                         });
            // The colour matrix above keeps RGB unchanged and scales alpha by 0.6. next_b is
            // therefore drawn at 60% opacity with prev_b showing through, but only in draws that
            // pass imgAttr.
            ImageAttributes imgAttr = new ImageAttributes();
            imgAttr.SetColorMatrix(objColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            int x_New = (int)(m_ptCanvasSize.X / 2);
            int y_New = (int)(m_ptCanvasSize.Y / 2);

            // 图像大小的决定
            nSize += 2;
            // nSize was raised by 2, so an input of 0 still gives a 2% image rather than an empty
            // box. With 640x480 and an input of 48 the size becomes 50, giving 320x240 at (320 -
            // 160, 240 - 120) = (160, 120).
            int w_New = (int)(m_ptCanvasSize.X * nSize / 100);
            int h_New = (int)(m_ptCanvasSize.Y * nSize / 100);

            // 当旋转角大于1700时以原始大小绘制
            if (nSpinAngle > 1700)
            {
                w_New = (int)(m_ptCanvasSize.X);
                h_New = (int)(m_ptCanvasSize.Y);

                // Past 1700 degrees next_b fills the canvas without imgAttr, so it is fully
                // opaque. The rotation still applies, and at 1800 it is equivalent to 0 degrees.
                g_img.DrawImage(next_b,
                               0,
                               0,
                               m_ptCanvasSize.X,
                               m_ptCanvasSize.Y);
            }
            else
            {
                // The source is the canvas-sized area from (0, 0) of next_b, scaled into the
                // centred box and blended through imgAttr.
                g_img.DrawImage(next_b,
                               new Rectangle(
                                             x_New - w_New / 2,
                                             y_New - h_New / 2,
                                             w_New,
                                             h_New),
                               0,
                               0,
                               m_ptCanvasSize.X,
                               m_ptCanvasSize.Y,
                               GraphicsUnit.Pixel,
                               imgAttr);
            }

            // The attributes, matrix and Graphics are all released here; org_b keeps the frame.
            imgAttr.Dispose();
            mtx.Dispose();
            g_img.Dispose();
            // True on every path.
            return true;
        }

        /********************************************
         旋转放大(Motion - SpinInZoomOut)
        /********************************************/
        /// <summary>
        /// 旋转并放大(Motion - SpinInZoomOut)
        /// </summary>
        /// <param name="nSpinAngle">旋转角度（0-1800）</param>
        /// <param name="nSize_prev">当前图动画大小（0-100）</param>
        /// <param name="nSize_next">后续图动画大小（0-100）</param>
        public bool SpinInZoomOut(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nSpinAngle, int nSize_prev, int nSize_next)
        {
            // 获取变换图像
            Graphics g_img = Graphics.FromImage(org_b);

            // Picture 显示尺寸
            Rect rect = new Rect(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // 图像尺寸的计算
            TransImgPosCalculate isCalculate = new TransImgPosCalculate((int)rect.Width, (int)rect.Height, org_b.Width, org_b.Height);

            // 图像位置的取得
            int nImgLeft = 0; int nImgTop = 0; int nImgWidth = 0; int nImgHeight = 0;
            // The left, top, width and height returned here select the part of prev_b that is
            // shrunk below.
            isCalculate.GetImgPos(ref nImgLeft, ref nImgTop, ref nImgWidth, ref nImgHeight);

            // 绘制当前图像
            int w_New = (int)(m_ptCanvasSize.X * nSize_prev / 100);
            // prev_b is scaled to nSize_prev percent and anchored to the bottom-right corner. For
            // 640x480 at 50 the box is (320, 240, 320, 240). Because org_b is not cleared first,
            // pixels outside this box keep whatever org_b already held.
            int h_New = (int)(m_ptCanvasSize.Y * nSize_prev / 100);

            // 绘制
            g_img.DrawImage(prev_b,
                           new Rectangle(
                                         m_ptCanvasSize.X - w_New,
                                         m_ptCanvasSize.Y - h_New,
                                         w_New,
                                         h_New),
                           nImgLeft,
                           nImgTop,
                           nImgWidth,
                           nImgHeight,
                           GraphicsUnit.Pixel);

            // 旋转图像
            System.Drawing.Drawing2D.Matrix mtx = new System.Drawing.Drawing2D.Matrix();
            mtx.Translate(0, 0);

            // The rotation is set only after prev_b is drawn, so it applies only to the next_b
            // draw that follows.
            mtx.RotateAt(nSpinAngle, new PointF((float)(m_ptCanvasSize.X / 2.0), (float)(m_ptCanvasSize.Y / 2.0)), MatrixOrder.Prepend);
            g_img.Transform = mtx;

            int x_Org = (int)(m_ptCanvasSize.X / 2);
            int y_Org = (int)(m_ptCanvasSize.Y / 2);

            // 绘制图像
            int w_Org = (int)(m_ptCanvasSize.X * nSize_next / 100);
            int h_Org = (int)(m_ptCanvasSize.Y * nSize_next / 100);

            // Above 100 percent the box would exceed the canvas, so the image is drawn at exactly
            // canvas size instead. At 100 the check fails and the else branch also yields a
            // full-canvas box.
            if (w_Org > m_ptCanvasSize.X || h_Org > m_ptCanvasSize.Y)
            {
                w_Org = (int)(m_ptCanvasSize.X);
                h_Org = (int)(m_ptCanvasSize.Y);

                g_img.DrawImage(next_b,
                               0,
                               0,
                               m_ptCanvasSize.X,
                               m_ptCanvasSize.Y);
            }
            else
            {
                // This is a centred box of nSize_next percent. No ImageAttributes are passed, so
                // next_b is drawn opaque.
                g_img.DrawImage(next_b,
                               new Rectangle(
                                             x_Org - w_Org / 2,
                                             y_Org - h_Org / 2,
                                             w_Org,
                                             h_Org),
                               0,
                               0,
                               m_ptCanvasSize.X,
                               m_ptCanvasSize.Y,
                               GraphicsUnit.Pixel);
            }

            // The matrix and Graphics are released; org_b keeps the frame.
            mtx.Dispose();
            g_img.Dispose();
            return true;
        }
    }
}
