/*
 * Picks a row style by position: zero-based indexes 0, 2, 4 (the first, third and fifth rows) get
 * OddStyle, and indexes 1, 3, 5 get EvenStyle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace StoreUI_ko_KR.List
{
    public class AlternatingStyleSelector : StyleSelector
    {
        public Style OddStyle { get; set; }
        public Style EvenStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {

            return ItemsControl.ItemsControlFromItemContainer(container).Items.IndexOf(item) % 2 == 0 ? OddStyle : EvenStyle;
        }
    }
}
