/*
 * Computes the factor that maps device pixels back to WPF units for a visual's display. GetScale
 * reads the device transform of the visual's presentation source and returns the reciprocal of its
 * horizontal factor. It returns 1 when the visual has no presentation source, when both diagonal
 * factors are 1, or when any step throws.
 */
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows;

namespace Kies.UI.Util
{
    public class DPIFunctions
    {
        #region Method
        public static double GetScale(Visual MainWindow)
        {
            double scale = 1;

            try
            {
                PresentationSource ps = PresentationSource.FromVisual(MainWindow);

                if (ps != null)
                {
                    // A non-identity transform means the display is not at 96 DPI; if only M22
                    // differs, M11 is still 1 and the result stays 1.
                    if (ps.CompositionTarget.TransformToDevice.M11 != 1 ||
                        ps.CompositionTarget.TransformToDevice.M22 != 1)
                    {
                        double width = System.Windows.SystemParameters.PrimaryScreenWidth;
                        double height = System.Windows.SystemParameters.PrimaryScreenHeight;
                        double actualWidth = ps.CompositionTarget.TransformToDevice.M11 * width;
                        double actualHeight = ps.CompositionTarget.TransformToDevice.M22 * height;

                        ScaleTransform scaling = new ScaleTransform()
                        {
                            ScaleX = 1 / ps.CompositionTarget.TransformToDevice.M11,
                            ScaleY = 1 / ps.CompositionTarget.TransformToDevice.M22
                        };

                        // Only the X factor is returned. Example: at 120 DPI M11 is 1.25, so
                        // ScaleX and the result are 1 / 1.25 = 0.8.
                        scale = scaling.ScaleX;
                    }
                }
                return scale;
            }
            catch
            {
                return scale;
            }
        }
        #endregion Method
    }
}
