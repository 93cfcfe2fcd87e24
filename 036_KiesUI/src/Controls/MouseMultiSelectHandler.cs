/*
 * Declares begin-update and end-update callback types, each given a begin date and an end date as
 * strings.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using Kies.UI.Util;

namespace Kies.UI.Controls
{
    public delegate void CalendarListDataRegionBeginUpdatedEventHandler(string BeginDate, string EndDate);
    public delegate void CalendarListDataRegionEndUpdatedEventHandler(string BeginDate, string EndDate);
}
