/*
 * Three modes of the BTPair control: PIN input, waiting, or error.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum BTPairMode { InputPinMode, WaitingMode, ErrorMode }
}
