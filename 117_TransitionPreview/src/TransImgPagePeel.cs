/*
 * Renders one frame of a page-peel transition into org_b. Rolling first paints next_b over the
 * whole canvas. It then redraws prev_b's columns from the canvas width minus nPageSize percent
 * onward. Last, it cuts a strip of prev_b one fifth of the canvas wide from around that edge,
 * passes it through the inherited Flip, and lays it over the edge at 60% alpha.
 * TransImgPosCalculate supplies the letterbox offset and height used for the prev_b redraw.
 */
using System.Drawing;

namespace TransitionPreview
{
    /// <summary>
    /// O‘¤‚©‚ç‚³‚¦‚à‚Ì‚ª‚ñ‚Á‚Ü‚è‚·‚é‚ç‚µ‚¢I
    /// </summary>
    public class TransImgPagePeel : TransImgEffector
    {
        // ‰Šú‰»
        public TransImgPagePeel(Point _ptCanvasSize) : base(_ptCanvasSize) { }

        /// <summary>
        /// ‰æ‘œ‚ðH‚è‚ñ‚½‚¿‚ß‚­
        /// </summary>
        /// <param name="prev_b"></param>
        /// <param name="next_b"></param>
        /// <param name="org_b"></param>
        /// <param name="nPageSize"></param>
        /// <param name="nRoll"></param>        
        /// <returns></returns>
        public bool Rolling(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nPageSize, int nRoll)
        {
            Graphics g = Graphics.FromImage(org_b);

            System.Windows.Rect viewRect = new System.Windows.Rect(0.0, 0.0, (double)m_ptCanvasSize.X, (double)m_ptCanvasSize.Y);
            // Fits org_b's size into the canvas; only nStartX, nStartY and nScreenImgHeight are
            // used below, to shift and limit the prev_b redraw.
            TransImgPosCalculate posResult = new TransImgPosCalculate((int)viewRect.Width, (int)viewRect.Height, org_b.Width, org_b.Height);
            int nStartX = 0;
            int nStartY = 0;
            int nScreenImgWidth = 0;
            int nScreenImgHeight = 0;
            posResult.GetImgPos(ref nStartX, ref nStartY, ref nScreenImgWidth, ref nScreenImgHeight);

            // ƒ‰ƒbƒvƒy[ƒW‚Ì¶’[‚Ì‚¤‚¿‚Ç‚±‚ç‚ð‹‚ß‚é
            int IN_SIZE_X = m_ptCanvasSize.X * nPageSize / 100;

            // ‰º‚ÌƒŒƒCƒ„[‚Í•ª—£ŒãPAGE‚pŒãPAGE‚aŒãPAGE‚cPAGE–¼‚Ì‡”Ô‚Å1,2,3,4
            g.DrawImage(next_b, new Rectangle(0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y), new Rectangle(0, 0, next_b.Width, next_b.Height), GraphicsUnit.Pixel);

            // Å‚à‚Á‚Æ Prev ‚à‚Á‚Æ ‚â‚É‚«‚ç‚Ì‚É—£‚·‚Æ IN ‚Á‚Ă̂ɂ߂è‚±‚Þ‚©A‚ß‚ê‚Þ‚©A2 ‚Í ‚±‚Á‚¿
            g.DrawImage(prev_b, new Rectangle(nStartX + (m_ptCanvasSize.X - IN_SIZE_X), nStartY, m_ptCanvasSize.X, nScreenImgHeight), nStartX + (m_ptCanvasSize.X - IN_SIZE_X), nStartY, m_ptCanvasSize.X, nScreenImgHeight, GraphicsUnit.Pixel);

            // ªƒyƒbƒpÝ’u‚Ì¶‰EŠÖŒW‚Í‚¯‚Á‚±‚¤ Ž{‚³‚È‚¢‚Å‚à‚¢‚¢‚ª‚±‚ÌŒãŽ{‚µ‚½‚©‚Á‚½‚Æ‚«ˆÓޝ‚ð‚µ‚Ä‚¨‚­
            Bitmap b = new Bitmap(m_ptCanvasSize.X / 5, m_ptCanvasSize.Y, prev_b.PixelFormat);
            b.SetResolution(prev_b.HorizontalResolution, prev_b.VerticalResolution);
            Graphics NAMI_tmpG = Graphics.FromImage(b);
            // Copies the column of prev_b that is canvas/5 wide and centred on the peel edge: with
            // an 800-wide canvas and nPageSize 25 the edge sits at 600, so source x runs from 520
            // to 680.
            NAMI_tmpG.DrawImage(prev_b, new Rectangle(0, 0, m_ptCanvasSize.X / 5, m_ptCanvasSize.Y), m_ptCanvasSize.X - IN_SIZE_X - m_ptCanvasSize.X / 10, 0, m_ptCanvasSize.X / 5, m_ptCanvasSize.Y, GraphicsUnit.Pixel);
            Flip(b, true, false);

            // “§–¾“x‚ðMAX 40%‚É
            System.Drawing.Imaging.ColorMatrix ALColorMatrix; //ALRGBŒW”ƒ}ƒgƒŠƒbƒNƒX
            System.Drawing.Imaging.ImageAttributes ALImageAttributes; //ƒCƒ[ƒWæ‘®«ƒIƒuƒWƒFƒNƒg
            // Scale for the alpha row of the colour matrix, so the strip keeps 60% of its alpha
            // and the layers drawn before it show through.
            double ratio = 0.6;

            // ALRGBŒW”ƒ}ƒgƒŠƒbƒNƒX‚ðì¬
            ALColorMatrix = new System.Drawing.Imaging.ColorMatrix(new float[][]
            {
                new float[] {1, 0, 0, 0, 0},
                new float[] {0, 1, 0, 0, 0},
                new float[] {0, 0, 1, 0, 0},
                new float[] {0, 0, 0, (float)ratio, 0},
                new float[] {0, 0, 0, 0, 1}
            });

            ALImageAttributes = new System.Drawing.Imaging.ImageAttributes();
            ALImageAttributes.SetColorMatrix(ALColorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
            // The strip is placed starting at the peel edge rather than centred on it, and at y 0
            // rather than nStartY.
            g.DrawImage(b, new Rectangle(nStartX + (m_ptCanvasSize.X - IN_SIZE_X), 0, m_ptCanvasSize.X / 5, m_ptCanvasSize.Y), 0, 0, m_ptCanvasSize.X / 5, m_ptCanvasSize.Y, GraphicsUnit.Pixel, ALImageAttributes);

            ALImageAttributes.Dispose();
            NAMI_tmpG.Dispose();
            b.Dispose();
            g.Dispose();

            // Always returns true.
            return true;
        }
    }
}
