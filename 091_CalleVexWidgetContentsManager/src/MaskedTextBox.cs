using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// The text box in which a smart play list condition takes a play time (00:00).
    /// </summary>
    public class MaskedTextBox : TextBox
    {
    }
}
