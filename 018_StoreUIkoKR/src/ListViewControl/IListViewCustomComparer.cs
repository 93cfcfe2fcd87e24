/*
 * Extends the non-generic IComparer with a settable sort key name and sort direction for
 * implementers to use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace StoreUI_ko_KR.ListViewControl
{
    public interface IListViewCustomComparer : IComparer
    {
        String SortBy { get; set; }
        ListSortDirection SortDirection { get; set; }
    }
}
