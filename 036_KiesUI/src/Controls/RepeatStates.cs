/*
 * Names three repeat modes; RepeatStateConverter maps them to nullable booleans.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    public enum RepeatStates
    {
        NoRepeat,
        AllRepeat,
        OneSongRepeat,
        
    }
}
