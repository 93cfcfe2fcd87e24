/*
 * Works out where an image of a given size lands when it is scaled to fit a screen area with its
 * aspect ratio kept. The constructor stores the sizes and runs ImgPosCalculate at once, so
 * GetImgPos can be called straight after construction. GetImgPos returns the top-left offset and
 * the scaled size.
 */
using System;

namespace TransitionPreview
{
    /// <summary>
    /// ‰æ‘œ‚ð”½‰f‚³‚¹‚é‚Æ‚«‚ÌˆÊ’u‚ð‚P—ñ‚É‚·‚é
    /// </summary>
    public class TransImgPosCalculate
    {
        private int m_nScreenWidth;
        private int m_nScreenHeight;
        private int m_nImgWidth;
        private int m_nImgHeight;

        // ª‰æ‘œ‚ÌˆÊ’u“™
        private int m_nStartX;
        private int m_nStartY;
        private int m_nScreenImgWidth;
        private int m_nScreenImgHeight;

        // ˆÊ’u“™‚Ì•Ï”        
        private double fsize_x;
        private double fsize_y;

        // ‰Šú‰»
        public TransImgPosCalculate(int _nScreenWidth,  int _nScreenHeight, int _nImgWidth, int _nImgHeight)
        {
            m_nScreenWidth = _nScreenWidth;
            m_nScreenHeight = _nScreenHeight;
            m_nImgWidth = _nImgWidth;
            m_nImgHeight = _nImgHeight;

            // ‰æ‘œ‚ÌˆÊ’u“™
            m_nStartX = m_nStartY = 0;
            m_nScreenImgWidth = 0;
            m_nScreenImgHeight = 0;
            fsize_x = 0.0;
            fsize_y = 0.0;

            ImgPosCalculate();
        }

        //ŽO‚Ì“ñ–Ê
        public void ImgPosCalculate()
        {
            // Portrait or square images are first fitted to the screen height, landscape ones to
            // the width; e.g. a 1000x500 image on 800x600 becomes 800x400 with m_nStartY
            // (600-400)/2 = 100. The scaled side is computed in integer arithmetic before
            // conversion, so it truncates, and a zero image height throws DivideByZeroException.
            if (m_nImgWidth <= m_nImgHeight)
            {
                fsize_y = Convert.ToDouble(m_nScreenHeight);
                fsize_x = Convert.ToDouble(m_nImgWidth * m_nScreenHeight / m_nImgHeight);
                m_nStartX = Convert.ToInt32((m_nScreenWidth - fsize_x) / 2);
            }
            else
            {
                fsize_x = Convert.ToDouble(m_nScreenWidth);
                fsize_y = Convert.ToDouble(m_nImgHeight * m_nScreenWidth / m_nImgWidth);
                m_nStartY = Convert.ToInt32((m_nScreenHeight - fsize_y) / 2);
            }

            // If the first fit overshoots, it is rescaled to the other side: a 500x600 image on
            // 400x600 first gets width 500, which exceeds 400, so the width check below turns it
            // into 400x480 at (0, 60).
            if (Convert.ToInt32(fsize_y) > m_nScreenHeight)
            {
				fsize_x = Convert.ToDouble(fsize_x * m_nScreenHeight / fsize_y);
                fsize_y = Convert.ToDouble(m_nScreenHeight);
                m_nStartX = Convert.ToInt32((m_nScreenWidth - fsize_x) / 2);
                m_nStartY = Convert.ToInt32((fsize_y - m_nScreenHeight) / 2);
            }

            if (Convert.ToInt32(fsize_x) > m_nScreenWidth)
            {
                fsize_y = Convert.ToDouble(fsize_y * m_nScreenWidth / fsize_x);
                fsize_x = Convert.ToDouble(m_nScreenWidth);
                m_nStartX = Convert.ToInt32((m_nScreenWidth - fsize_x) / 2);
                m_nStartY = Convert.ToInt32((m_nScreenHeight - fsize_y) / 2);
            }

            m_nScreenImgWidth = Convert.ToInt32(fsize_x);
            m_nScreenImgHeight = Convert.ToInt32(fsize_y);
        }

        public void GetImgPos( ref int nStartX, ref int nStartY, ref int nScreenImgWidth, ref int nScreenImgHeight)
        {
            nStartX = m_nStartX;
            nStartY = m_nStartY;
            nScreenImgWidth = m_nScreenImgWidth;
            nScreenImgHeight = m_nScreenImgHeight;
        }

    }
}
