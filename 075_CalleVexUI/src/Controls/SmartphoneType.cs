/*
 * Smartphone platforms: SYMBIAN, the default 0, or WINDOWSMOBILE.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum SmartphoneType { SYMBIAN, WINDOWSMOBILE }
}
