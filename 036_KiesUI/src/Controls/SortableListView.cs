using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// ListView sorted by its SortableGridViewColumn headers. A header click sorts by the column's
    /// SortPropertyName (a second click on the same column reverses it) and raises
    /// SortChangedEvent; views keep the SortMember it hands them and give it back to Sort.
    /// </summary>
    public class SortableListView : ListView
    {
        /// <summary>
        /// One sort: the property and its direction, and the properties that order equal items
        /// after it (BaseSortList, ascending) unless SortLevel is Level1 or NONE.
        /// </summary>
        public struct SortMember
        {
            public string SortName;
            public ListSortDirection SortDirection;
            public SortKind SortLevel;
            public List<string> BaseSortList;
        }

        public delegate void SortChanged(object sender, SortMember e);

        public event SortChanged SortChangedEvent;

        /// <summary>
        /// The sort applied last.
        /// </summary>
        public SortMember bMember;

        public SortableListView()
        {
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
        }

        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            SortableGridViewColumn column = header == null ? null : header.Column as SortableGridViewColumn;
            if (column == null || string.IsNullOrEmpty(column.SortPropertyName))
                return;

            SortMember member = bMember;
            member.SortDirection = (bMember.SortName == column.SortPropertyName && bMember.SortDirection == ListSortDirection.Ascending)
                ? ListSortDirection.Descending : ListSortDirection.Ascending;
            member.SortName = column.SortPropertyName;
            Sort(member, this);

            if (SortChangedEvent != null)
                SortChangedEvent(this, bMember);
        }

        /// <summary>
        /// The grid layout of the list, while it shows one.
        /// </summary>
        public GridView CurrentGridView
        {
            get { return View as GridView; }
        }

        public string CurrentSortName
        {
            get { return bMember.SortName; }
        }

        public ListSortDirection currentSortDescription
        {
            get { return bMember.SortDirection; }
        }

        /// <summary>
        /// Sorts by the column (ascending) while the list has no sort yet.
        /// </summary>
        public void SetDefaultSortColumn(SortableGridViewColumn column)
        {
            if (column != null && !string.IsNullOrEmpty(column.SortPropertyName) && string.IsNullOrEmpty(bMember.SortName))
                Sort(column.SortPropertyName, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Applies the current sort again, to new items or new columns.
        /// </summary>
        public void UpdateView()
        {
            if (!string.IsNullOrEmpty(bMember.SortName))
                Sort(bMember, this);
        }

        public void Sort(string sortBy, ListSortDirection direction)
        {
            SortMember member = new SortMember();
            member.SortName = sortBy;
            member.SortDirection = direction;
            member.SortLevel = SortKind.Level1;
            Sort(member, this);
        }

        /// <summary>
        /// Applies the member to the list's items and marks the sorted column's header.
        /// </summary>
        public void Sort(SortMember member, ListView listView)
        {
            SortDescriptionCollection sorts = listView.Items.SortDescriptions;
            using (listView.Items.DeferRefresh())
            {
                sorts.Clear();
                if (!string.IsNullOrEmpty(member.SortName))
                    sorts.Add(new SortDescription(member.SortName, member.SortDirection));
                if (member.SortLevel != SortKind.Level1 && member.SortLevel != SortKind.NONE && member.BaseSortList != null)
                {
                    foreach (string name in member.BaseSortList)
                    {
                        if (name != member.SortName)
                            sorts.Add(new SortDescription(name, ListSortDirection.Ascending));
                    }
                }
            }
            bMember = member;

            GridView gridView = listView.View as GridView;
            if (gridView == null)
                return;
            foreach (GridViewColumn gridColumn in gridView.Columns)
            {
                SortableGridViewColumn column = gridColumn as SortableGridViewColumn;
                if (column == null)
                    continue;
                SortedType type = column.SortPropertyName != member.SortName ? SortedType.Nan
                    : member.SortDirection == ListSortDirection.Ascending ? SortedType.Asc : SortedType.Dsc;
                column.MySortedType = type;
                column.SetSortedType(column.HeaderInfo, type);
            }
        }
    }
}
