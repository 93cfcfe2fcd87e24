/*
 * Names three alert modes: None, Normal and Error.
 */
using System.Windows.Media.Animation;

using AStoreUI.Common;

namespace AStoreUI.Controls
{
    public enum AlertMode
    {
        None,
        Normal,
        Error
    }
}
