/*
 * Takes the music info list by ref, so the handler may replace it.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.UI.Dialogs
{
    public delegate void LoadAMGEventHandler(ref ArrayList musicInfoList, object owner);
}
