/*
 * Names loading states; Begin is value 0, so it is the default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.UI;
using CalleVex.Common;

namespace AStoreUI.Controls
{
    public enum LoadingStatus
    {
        Begin,
        Stop,
        None,
    }
}
