using System.Windows.Input;
using System.Windows;

namespace SectionControl
{
    /// <summary>
    /// 섹션의 이동에 사용  
    /// </summary>
    class SectionPointer
    {

        // 이동시키는 섹션 정보
        private OneSection moveSection;

        // 마우스로 클릭한 점 저장용 옛날 값을 저장하는것
        private Point lastPoint = new Point(0, 0);
        public SectionPointer()
        {
        }

        /// <summary>
        /// 마우스 누름 처리
        /// </summary>
        public void OnMouseDown(SectionCanvas drawingcanvas, MouseButtonEventArgs e)
        {
            // 눌린 점
            Point newPoint = e.GetPosition(drawingcanvas);

            //선택한 섹션 정보
            OneSection oneline;

            //섹션을 검사해서 선택한 것인지 확인
            for (int i = 0; i < drawingcanvas.SectionList.Count; i++)
            {
                // The first section hit wins; with overlapping rectangles the lower index is
                // taken.
                oneline = drawingcanvas[i];
                if (oneline.Contains(newPoint))
                {
                    //이동 시킬 섹션 정보 얻어오기
                    //점 저장
                    lastPoint = newPoint;
                    //섹션 저장
                    moveSection = oneline;
                    break;
                }
            }
            //마우스 캡쳐
            drawingcanvas.CaptureMouse();
        }


        /// <summary> 
        /// 마우스 이동 처리 
        /// </summary> 
        public void OnMouseMove(SectionCanvas drawingcanvas, MouseEventArgs e)
        {
            // Only a section grabbed in OnMouseDown moves; drags that began elsewhere are ignored.
            if (moveSection == null)
                return;

            // 이동한 점 구함
            Point point = e.GetPosition(drawingcanvas);

            // 이동한 거리 계산
            double deltaX = point.X - lastPoint.X;

            //여유 부분을 체크해서 범위 이내에 있는지 계산
            Normalize(drawingcanvas, ref deltaX);

            // 이동 시킴 
            moveSection.Move(deltaX);


            // 비교용 변수에 설정
            lastPoint = point;

        }
        /// <summary>
        /// 마우스 놓을때 처리
        /// </summary>
        public void OnMouseUp(SectionCanvas drawingcanvas, MouseButtonEventArgs e)
        {
            if (moveSection != null)
            {
                if (moveSection.IsStart)
                {
                    // Only the left edge is stored as the marker position, whichever marker moved.
                    drawingcanvas.ssectionval = moveSection.Left;
                }
                else
                {
                    drawingcanvas.esectionval = moveSection.Left;
                }

                moveSection = null;
                // The reset point matters only until the next press, which overwrites it on a hit.
                lastPoint.X = 0;
                lastPoint.Y = 0;
            }
            drawingcanvas.ReleaseMouseCapture();
        }


        /// <summary> 
        /// 여유 부분을 체크해서 범위 이내에 있는지 계산
        /// </summary> 
        /// <param name="drawingcanvas">섹션 캔버스</param> 
        /// <param name="deltax">X 이동량, 범위를 벗어나면 0으로 바뀜</param> 
        private void Normalize(SectionCanvas drawingcanvas, ref double deltax)
        {
            double canvaswidth = drawingcanvas.Width;

            // The right edge is tested against the canvas Width, not ActualWidth, so an unset
            // Width gives NaN and this check never clips.
            double newXPosition = moveSection.Right + deltax;


            //캔버스 폭보다 벗어나는 경우 제한   
            if (newXPosition >= canvaswidth)
            {

                // A step that would overrun is dropped whole rather than clamped, so the marker
                // stops a little short of the limit on a fast drag.
                deltax = 0;
            }


            //시작 X로 0보다 작아지는 경우 제한  
            if (moveSection.Left + deltax < 0)
            {
                deltax = 0;
            }
            // Assumes index 0 is the start marker and index 1 the end marker; each marker is kept
            // from touching the other, so start.Right stays below end.Left.
            if (moveSection.IsStart)
            {
                //겹치지 않도록 시작 섹션 값 제한 판단
                OneSection otherSelection = drawingcanvas[1];

                if (moveSection.Right + deltax >= otherSelection.Left)
                {

                    deltax = 0;
                }
            }
            else
            {
                OneSection otherSelection = drawingcanvas[0];
                if (moveSection.Left + deltax <= otherSelection.Right)
                {

                    deltax = 0;
                }
            }



        }
    }
}
