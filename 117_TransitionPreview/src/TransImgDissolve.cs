using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace TransitionPreview
{
    /// <summary>
    /// “`‰»“™‚Æ‚¢‚¤ALˆø”*GoOut‚ÌŠO‚É‚à·ˆÙ‚·‚éˆø”‚ð‚Ë(ƒ|ƒCƒ“ƒg)
    /// 2008/3/8
    /// </summary>    
    public class TransImgDissolve : TransImgEffector
    {
        //  ‰Šú‰»
        public TransImgDissolve(Point _ptCanvasSize) : base(_ptCanvasSize) { }
        /// <summary>
        /// “H‚è‚Ë‚é
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nBrightness"></param>
        /// <param name="nDegree"></param>
        /// <returns></returns>
        public bool Diffusion(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nBrightness, int nDegree)
        {
            // Draws onto org_b; the frame is built entirely by overdrawing it, so whatever org_b
            // held is only kept where the drawn images leave it uncovered.
            Graphics g = Graphics.FromImage(org_b);

            // Values from -255 up draw the jittered and brightened previous image; anything below
            // -255 switches to the next image, so -255 is the handover point.
            if (nBrightness >= -255)
            {
                RandomJitter(prev_b, nDegree);
                Brightness(prev_b, nBrightness);
                g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }
            else
            {
                // Folds the value back around -255: -300 becomes -300 - (-45*2) = -210, and -600
                // becomes 90, which the next line clamps to 0.
                nBrightness -= (nBrightness + 255) * 2;
                if (nBrightness > 0) nBrightness = 0;
                Brightness(next_b, nBrightness);
                g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            }

            g.Dispose();
            return true;
        }

        /// <summary>
        /// Fades the previous image out and the next one in over the same range as Diffusion,
        /// without the jitter.
        /// </summary>
        public bool FadeOutIn(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nBrightness)
        {
            return Diffusion(prev_b, next_b, org_b, nBrightness, 0);
        }

    }
}
