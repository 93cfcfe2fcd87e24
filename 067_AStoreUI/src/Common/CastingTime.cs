/*
 * Provides an attached property that makes list item containers fade in one after another. A
 * change of IsApplyListItemAnimation on an element inside an item template sets the templated
 * parent's opacity to 0 and hooks its Loaded event; the callback does not read the new value, so
 * any change does this. On load, the container finds its enclosing list and starts a 500 ms fade
 * whose start is delayed by a counter. The counter is static and shared across all lists. It grows
 * by 200 ms per loaded item and is reset to 0 both at the list's first item and after each
 * dispatcher pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AStoreUI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Common
{
    public static class CastingTime
    {
        /// <summary>
        /// Both counters are shared by every list that uses the property, not kept per list.
        /// </summary>
        private static TimeSpan increaseTime;
        private static int milliseconds;
        public static readonly DependencyProperty IsApplyListItemAnimationProperty = DependencyProperty.RegisterAttached("IsApplyListItemAnimation", typeof(bool), typeof(CastingTime), new PropertyMetadata(new PropertyChangedCallback(CastingTimeChanged)));

        public static void SetIsApplyListItemAnimation(DependencyObject d, bool value)
        {
            d.SetValue(IsApplyListItemAnimationProperty, value);
        }

        public static bool GetIsApplyListItemAnimation(DependencyObject d)
        {
            return (bool)d.GetValue(IsApplyListItemAnimationProperty);
        }

        public static void CastingTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)d;
            // Only elements that are part of a template have a TemplatedParent. Anywhere else the
            // change does nothing.
            FrameworkElement item = element.TemplatedParent as FrameworkElement;
            if (item != null)
            {

                item.Opacity = 0;
                item.Loaded += new RoutedEventHandler(ItemLoaded);

            }
        }

        private static void ItemLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement item = (FrameworkElement)sender;
            // The three lookups run in order, and each one is tried only when the previous one
            // found nothing. Each result must be assignable to ListBox, because all of them are
            // stored in the same variable.
            ListBox listbox = VisualTreeSearch.FindParentControlOfType(item, typeof(ListBox)) as ListBox;
            if (listbox == null)
                listbox = VisualTreeSearch.FindParentControlOfType(item, typeof(ListView)) as ListView;
            if(listbox==null)
            listbox= VisualTreeSearch.FindParentControlOfType(item, typeof(GeneralListViewControl)) as GeneralListViewControl;
            if (listbox == null)
                return;
            object firstitem = listbox.Items.GetItemAt(0);
            // The first item always restarts the stagger at zero delay, whatever earlier lists
            // left behind in the counter.
            if (item == listbox.ItemContainerGenerator.ContainerFromItem(firstitem))
            {
                milliseconds = 0;
            }
            // Worked example: the third container loaded in a batch sees milliseconds = 400, so
            // its fade runs from 400 ms to 900 ms.
            increaseTime = TimeSpan.FromMilliseconds(milliseconds);
            DoubleAnimation doubleanimtion = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(500));
            doubleanimtion.BeginTime = increaseTime;
            item.BeginAnimation(FrameworkElement.OpacityProperty, doubleanimtion);
            milliseconds += 200;
            // Once the current batch of containers has loaded, the delay restarts for the next batch.
            item.Dispatcher.BeginInvoke(new Action(() => milliseconds = 0), DispatcherPriority.Background);
        }
    }
}
