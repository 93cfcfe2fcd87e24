/*
 * Tints colors by soft-light blending each red, green and blue channel with one blend color fixed
 * at construction. An int input is read as 0xRRGGBB, with -1 meaning transparent, and yields an
 * opaque result; a Color input keeps its alpha, and a fully transparent color passes through
 * unchanged.
 */
using System.Windows.Media;

namespace DevComponents.WpfSchedule
{
    internal abstract class ColorFactory
    {
        public abstract Color GetColor(int color);
        public abstract Color GetColor(Color color);
    }

    internal class ColorBlendFactory : ColorFactory
    {
        private Color m_BlendColor = Color.FromArgb(0, 0, 0, 0);
        public ColorBlendFactory(Color blendColor)
        {
            m_BlendColor = blendColor;
        }

        public override Color GetColor(int rgb)
        {
            if (rgb == -1)
                return Color.FromArgb(0, 0, 0, 0);//Transparent;
            return Color.FromArgb(255,
            SoftLight((rgb & 0xFF0000) >> 16, m_BlendColor.R),
            SoftLight((rgb & 0xFF00) >> 8, m_BlendColor.G),
            SoftLight(rgb & 0xFF, m_BlendColor.B));
        }

        public override Color GetColor(Color c)
        {
            if (c.A == 0)
                return c;
            return Color.FromArgb(c.A,
                SoftLight((int)c.R, m_BlendColor.R),
                SoftLight((int)c.G, m_BlendColor.G),
                SoftLight((int)c.B, m_BlendColor.B));
        }

        internal static byte SoftLight(int a, int b)
        {
            int x = 0;
            x = (a * b) / 255;
            // Moves between the multiply value x and the screen value, weighted by a, in integer
            // math; for example a=128, b=255 gives x=128, screen 255 and result
            // 128+128*127/255=191.
            return (byte)(x + (a * ((255) - ((255 - a) * (255 - b) / 255) - x)) / 255);
        }
        internal static Color SoftLight(Color c, Color light)
        {
            return Color.FromArgb(c.A,SoftLight(c.R, light.R), SoftLight(c.G, light.G), SoftLight(c.B, light.B));
        }
    }
}
