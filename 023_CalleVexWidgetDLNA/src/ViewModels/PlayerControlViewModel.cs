/*
 * Declares an empty view-model class with no members.
 */
using System.Windows.Controls;
using CalleVex.Widget.DLNA;
using System.Windows;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public class PlayerControlViewModel
    {
    }
}
