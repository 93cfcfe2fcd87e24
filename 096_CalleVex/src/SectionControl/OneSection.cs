/*
 * A rounded-rectangle visual for one draggable section marker, stored as four edge coordinates
 * that may arrive in either order. Rectangle turns those edges into a rect with non-negative width
 * and height, and both drawing and hit testing use it. The constructor and Move repaint at once
 * through RefreshDrawing, which opens the visual's render context, calls Draw and closes it.
 * Setting Left, Top, Right or Bottom only stores the value, so the shown shape stays stale until
 * something calls RefreshDrawing. Move shifts the section horizontally only.
 */
using System.Windows.Media;
using System;
using System.Windows;
namespace SectionControl
{
    /// <summary>
    /// 섹션 정보 
    /// </summary>
    class OneSection : DrawingVisual
    {


        // 섹션 위치 Left, Top, Right, Bottom 
        protected double rectangleLeft;
        protected double rectangleTop;
        protected double rectangleRight;
        protected double rectangleBottom;
        /// <summary>
        /// Fill for the rounded rectangle; Draw passes no pen, so there is no outline.
        /// </summary>
        protected System.Windows.Media.Brush BackBrush;

        /// <summary>
        /// Only stored and returned here; the section logic reads it to tell the start marker from
        /// the end marker.
        /// </summary>
        private bool isstart;
        //사각형의 위치와 크기 
        public Rect Rectangle
        {
            //left, top, width, height 
            get
            {
                // Swapped edges are normalized: with Left 30 and Right 10, left becomes 10 and
                // width 20, so Rect never gets a negative size.
                double left;
                double top;
                double width;
                if (rectangleLeft <= rectangleRight)
                {
                    left = rectangleLeft;
                    width = rectangleRight - rectangleLeft;
                }
                else
                {
                    left = rectangleRight;
                    width = rectangleLeft - rectangleRight;
                }

                // The vertical pair is normalized the same way, e.g. Top 20 and Bottom 0 give top
                // 0 and height 20.
                double height;
                if (rectangleTop <= rectangleBottom)
                {
                    top = rectangleTop;
                    height = rectangleBottom - rectangleTop;
                }
                else
                {
                    top = rectangleBottom;
                    height = rectangleTop - rectangleBottom;
                }

                return new Rect(left, top, width, height);
            }
        }

        //왼쪽 기준 위치
        public double Left
        {
            get
            {
                return rectangleLeft;
            }
            set
            {
                // Like the other edge setters, this does not repaint.
                rectangleLeft = value;
            }
        }

        //위쪽 기준 위치
        public double Top
        {
            get
            {
                return rectangleTop;
            }
            set
            {
                rectangleTop = value;
            }
        }

        //오른쪽 기준 위치
        public double Right
        {
            get
            {
                return rectangleRight;
            }
            set
            {
                rectangleRight = value;
            }
        }

        //아래 기준 위치
        public double Bottom
        {
            get
            {
                return rectangleBottom;
            }
            set
            {
                rectangleBottom = value;
            }
        }


        //시작 섹션인지 여부
        public bool IsStart
        {
            get
            {
                return isstart;
            }
            set
            {
                isstart = value;
            }
        }

        //생성
        public OneSection(double left, double top, double right, double bottom, Brush backbrush)
        {
            rectangleLeft = left;
            rectangleTop = top;
            rectangleRight = right;
            rectangleBottom = bottom;
            BackBrush = backbrush;

           
            // Draws immediately so the visual has content before it is shown.
            this.RefreshDrawing();
        }

        //기본 생성
        public OneSection()
            : this(0, 0, 10, 20, Brushes.Black)
        {
        }

        //그리기
        public void Draw(DrawingContext drawingContext)
        {
            if (drawingContext == null)
            {
                throw new ArgumentNullException("drawingContext");
            }

            // The corner radius is 5 on both axes.
            drawingContext.DrawRoundedRectangle(BackBrush, null, Rectangle, 5.0, 5.0);
        }


        //점이 섹션 안에 있는지 판별
        public bool Contains(Point point)
        {
            // WPF's Rect.Contains counts points on the border as inside.
            return (Rectangle.Contains(point));
        }


        //이동 delta는 변화량만 전달
        public void Move(double deltaX)
        {
            // Both horizontal edges move by the same amount, so the width is kept: Left 10 and
            // Right 30 with delta 5 become 15 and 35.
            rectangleLeft += deltaX;
            rectangleRight += deltaX;

            this.RefreshDrawing();
        }


        //다시 그리기
        public void RefreshDrawing()
        {
            // RenderOpen replaces the visual's previous content, and nothing new is committed
            // until Close runs.
            DrawingContext drawingContext = this.RenderOpen();
            this.Draw(drawingContext);
            drawingContext.Close();
        }
    }
}
