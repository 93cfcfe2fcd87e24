/*
 * Contract for views that expose one PodCast ICommand through a read-only property.
 */
using System.Windows.Input;

namespace CalleVex.Widget.PodCast.Controls
{
    public interface ICommandView
    {
        ICommand PodCastCommand { get; }
    }
}
