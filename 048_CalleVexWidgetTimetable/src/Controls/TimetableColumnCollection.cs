/*
 * Defines an observable list of TimetableColumn objects that adds no members of its own, so bound
 * controls get the standard add, remove and reset notifications of ObservableCollection.
 */
namespace CalleVex.Widget.Timetable.Controls
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;

    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.Widget.Timetable.ViewModel;

    class TimetableColumnCollection : ObservableCollection<TimetableColumn>
    {
        public TimetableColumnCollection() : base()
        {

        }
    }
}
