/*
 * Replaces infinite or NaN doubles with 0.0; every finite value passes through unchanged.
 */
namespace Kies.UI.Controls
{
    static class DoubleExtension
    {
        public static double Zerobase(this double value)
        {
            if (double.IsInfinity(value)) return 0.0;
            if (double.IsNaN(value)) return 0.0;

            return value;
        }
    }
}
