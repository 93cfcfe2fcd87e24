/*
 * Represents a placed stamp: an image drawn stretched into the rectangle held by
 * GraphicsRectangleBase. It is rotated about that rectangle's centre when the inherited angle is
 * non-zero, and clipped to the rectangle otherwise. When selected, a dashed light-gray frame is
 * drawn while the same transform or clip is still pushed, so the frame turns with the image.
 * Hit-testing uses the unrotated rectangle, and serialization hands the object to ObjectSticker.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    /// <summary>
    /// 图章类
    /// </summary>
    class GraphicsSticker :GraphicsRectangleBase
    {
        /// <summary>
        /// 类的图像
        /// </summary>
        public ImageSource StickerImage;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <param name="lineWidth"></param>
        /// <param name="objectColor"></param>
        /// <param name="actualScale"></param>
        /// <param name="bmp">图章图像</param>
        public GraphicsSticker(double left, double top, double right, double bottom, double lineWidth, Color objectColor, double actualScale, ImageSource bmp)
        {
            // Stores the edges and style into the base-class fields and keeps a reference to the
            // given image source.
            rectangleLeft = left;
            rectangleTop = top;
            rectangleRight = right;
            rectangleBottom = bottom;
            graphicsLineWidth = lineWidth;
            graphicsObjectColor = objectColor;
            graphicsActualScale = actualScale;
            StickerImage = bmp;
        }

        /// <summary>
        /// 构造函数，设置了默认参数
        /// </summary>
        public GraphicsSticker()
            : this(0, 0, 100, 100, 1, Colors.Black, 1, new System.Windows.Media.Imaging.BitmapImage())
        {
        }

        /// <summary>
        /// Shared by every instance; the dash and gap lengths of 2 are multiples of the pen
        /// thickness, which comes from the common bounding-box border setting.
        /// </summary>
        private static Pen _StrokePen = new Pen(System.Windows.Media.Brushes.LightGray, ImageEditorCommonSettings.BouncingBoxBorderThickness)
        {
            DashStyle = new DashStyle(new double[] { 2, 2, }, 0),
        };

        /// <summary>
        /// 作图的函数
        /// </summary>
        /// <param name="drawingContext"></param>
        public override void Draw(DrawingContext drawingContext)
        {
            if (drawingContext == null)
            {
                throw new ArgumentNullException("drawingContext");
            }

            System.Windows.Rect rect = Rectangle;
            double leftOffset = 0;
            double topOffset = 0;
            //规整角度
            if (angle < 0)
                angle += 360;
            // A negative angle gets 360 added once, e.g. -30 becomes 330, and an angle above 360
            // is reduced modulo 360, e.g. 370 becomes 10; exactly 360 is kept and still takes the
            // rotation branch.
            if (angle > 360)
                angle %= 360;
            //旋转
            //获取适当的旋转矩形
            if (angle != 0)
            {
                double width = rect.Width;
                double height = rect.Height;
                // Rotating by 360 minus the angle gives the same absolute sine and cosine as the
                // angle itself, so the next two lines compute the size of the rotated rectangle's
                // bounding box, e.g. a 100 by 50 rectangle at 90 degrees gives 50 by 100.
                double radians = (2 * System.Math.PI / 360) * (360 - angle);
                double rotatedWidth = width * Math.Abs(Math.Cos(radians)) + height * Math.Abs(Math.Sin(radians));
                double rotatedHeight = height * Math.Abs(Math.Cos(radians)) + width * Math.Abs(Math.Sin(radians));
                width = rotatedWidth;
                height = rotatedHeight;

                // The offsets are half the growth of the bounding box and can be negative; in the
                // 90 degree example leftOffset is -25 and topOffset is 25.
                leftOffset = (width - rect.Width) / 2;
                topOffset = (height - rect.Height) / 2;

                System.Windows.Media.RotateTransform rotateTransform1 = new System.Windows.Media.RotateTransform(angle);
                // The offsets cancel out, so the centre is always the rectangle's own centre: Left
                // - (w' - w)/2 + w'/2 = Left + w/2.
                rotateTransform1.CenterX = rect.Left - leftOffset + width / 2;
                rotateTransform1.CenterY = rect.Top - topOffset + height / 2;
                System.Windows.Media.TransformGroup TransformGroup = new System.Windows.Media.TransformGroup();
                TransformGroup.Children.Add(rotateTransform1);
                // The pushed transform or clip is not popped in this method, so it also applies to
                // the selection frame drawn below.
                drawingContext.PushTransform(TransformGroup);
            }
            else
            {
                //绘画方向受矩形框的限制，0°旋转时不能超出矩形框
                drawingContext.PushClip(new System.Windows.Media.RectangleGeometry(rect));
            }

            //作图
            drawingContext.DrawImage(StickerImage, rect);

            //画被选中图形的矩形框
            if (this.IsSelected == true)
            {
                drawingContext.DrawRectangle(Brushes.Transparent, _StrokePen,
                                             Rectangle);
            }
        }

        
        /// <summary>
        /// 判断某点是否在控件中
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override bool Contains(Point point)
        {
            // Tests against the unrotated Rectangle, whatever the angle.
            return Rectangle.Contains(point);
        }

        /// <summary>
        /// 创建序列化对象
        /// </summary>
        /// <returns></returns>
        public override ObjectBase CreateSerializedObject()
        {
            return new ObjectSticker(this);
        }
    }

}
