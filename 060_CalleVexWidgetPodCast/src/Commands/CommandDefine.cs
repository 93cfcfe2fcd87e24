using System.Windows;

namespace CalleVex.Widget.PodCast.Commands
{
}
