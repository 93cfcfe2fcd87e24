using System.Drawing;

namespace TransitionPreview
{
    /// <summary>
    /// Base of the transition effects: holds the size of the canvas that a frame is drawn on.
    /// </summary>
    public class TransImg
    {
        protected Point m_ptCanvasSize;

        public TransImg(Point _ptCanvasSize)
        {
            m_ptCanvasSize = _ptCanvasSize;
        }
    }
}
