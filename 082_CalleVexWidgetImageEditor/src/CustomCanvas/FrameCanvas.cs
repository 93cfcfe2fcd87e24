/*
 * Hosts a list of image-frame visuals on a canvas and passes its mouse input on to the owning
 * editor's detail canvas. The canvas reports only the entries of its own VisualCollection as
 * visual children, so units added through AddFrameUnit are what it renders, and the indexer and
 * Count read that same list. MainUI must be set before mouse input has any effect. ReleaseEvent
 * ends the canvas's use: it detaches the mouse handlers and drops the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CalleVex.Widget.ImageEditor.EffectGraphic;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    /// <summary>
    /// 프레임 컨트롤
    /// </summary>
    internal class FrameCanvas : Canvas
    {
         /// <summary>
         /// Created with this canvas as parent, so each added unit joins the visual tree.
         /// ReleaseEvent sets it to null, after which the count and child getters report an empty
         /// list.
         /// </summary>
         private VisualCollection graphicsList;   //절삭될 사진의 리스트
         private ImageBase mainui = null;
         public ImageBase MainUI
         {
             get
             {
                 return mainui;
             }
             set
             {
                 mainui = value;
             }
         }

        /// <summary>
        /// FrameCanvas 생성자입니다.
        /// </summary>
        public FrameCanvas()
        {
            graphicsList = new VisualCollection(this);

            MouseDown += new MouseButtonEventHandler(FrameCanvas_MouseDown);
            MouseMove += new MouseEventHandler(FrameCanvas_MouseMove);
            MouseUp += new MouseButtonEventHandler(FrameCanvas_MouseUp);
        }

        /// <summary>
        /// Removing with a fresh delegate works because delegates compare equal by target and
        /// method. After this call AddFrameUnit and ResetGraphicsList dereference a null list and
        /// throw, so it must be the last call made on the canvas.
        /// </summary>
        public void ReleaseEvent()
        {
            MouseDown -= new MouseButtonEventHandler(FrameCanvas_MouseDown);
            MouseMove -= new MouseEventHandler(FrameCanvas_MouseMove);
            MouseUp -= new MouseButtonEventHandler(FrameCanvas_MouseUp);

            if (graphicsList != null)
            {
                graphicsList.Clear();
                graphicsList = null;
            }
        }

        private void FrameCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mainui == null) return;

            // Clearing Handled before re-raising the same args lets the detail canvas's handlers
            // run even if a handler on this canvas already marked the event handled; without an
            // owner the event stops here.
            e.Handled = false;
            mainui.detailCanvas.RaiseEvent(e);
        }

        private void FrameCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (mainui == null) return;

            e.Handled = false;
            mainui.detailCanvas.RaiseEvent(e);
        }

        private void FrameCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (mainui == null) return;

            e.Handled = false;
            mainui.detailCanvas.RaiseEvent(e);
        }
        
        /// <summary>
        /// 이 항목에 포함된 하위 요소 수를 재정의합니다.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                if (graphicsList == null) return 0;
                return graphicsList.Count;
            }
        }

        /// <summary>
        /// 요소 컬렉션의 index에 있는 Visual 검색
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {

            // Index range is not checked here; the visual system asks only for indexes from 0 to
            // VisualChildrenCount - 1.
            if (graphicsList == null) return null;

            return graphicsList[index];
        }

        /// <summary>
        /// 편집리스트
        /// </summary>
        internal EffectGraphic.GraphicsBase this[int index]
        {
            get
            {
                // Out-of-range indexes, including negatives, return null instead of throwing. The
                // cast assumes every item in the list is a GraphicsBase.
                if (index >= 0 && index < Count)
                {
                    if (graphicsList == null) return null;
                    return (EffectGraphic.GraphicsBase)graphicsList[index];
                }
                return null;
            }
        }

        /// <summary>
        /// 그래픽스리스트
        /// </summary>
        internal VisualCollection GraphicsList
        {
            get
            {
                return graphicsList;
            }
        }

        /// <summary>
        /// 카운트
        /// </summary>
        internal int Count
        {
            get
            {
                if(graphicsList == null) return 0;

                return graphicsList.Count;
            }
        }

        /// <summary>
        /// 편집기능에 필요한 프레임유닛을 추가합니다.
        /// </summary>
        public void AddFrameUnit(ImageSource bitmap, Rect rect, bool bstretch)
        {
            EffectGraphic.OneFrameUnit unit = new EffectGraphic.OneFrameUnit( bitmap, rect, bstretch );
            graphicsList.Add(unit);
        }

        /// <summary>
        /// 편집 리스트 초기화
        /// </summary>
        public void ResetGraphicsList()
        {
            if (graphicsList.Count > 0)
            {
                graphicsList.Clear();
            }
        }
    }
}
