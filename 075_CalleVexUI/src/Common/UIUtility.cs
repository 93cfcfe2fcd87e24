/*
 * Walks a hierarchical ItemsControl, such as a TreeView, along a path of items, one level per path
 * element, to select or fetch the item at the end of the path. At each level, both methods match
 * the first path element against that level's items and drop it from info.Items. They then either
 * call OnNeedMoreItems and recurse into the matched container or, when the path is used up, call
 * OnSelected. When a level's containers are not generated yet, they wait on
 * ItemContainerGenerator.StatusChanged and retry once. Because info.Items is rewritten at each
 * level, an info object is used up by a single walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace CalleVex.UI.Common
{
    public static class UIUtility
    {
        #region Sets the selected item for the given ItemsControl - even if it not loaded yet

        /// <summary>
        /// Trace for path [A,B,C]: A matches at the root, Items becomes [B,C], OnNeedMoreItems runs
        /// for A's container, and the method recurses into it. B matches, Items becomes [C], and
        /// the method recurses again. C matches, Items becomes empty, and OnSelected receives C's
        /// container. An empty path does nothing.
        /// </summary>
        public static void SetSelectedItem<T>(ItemsControl control, SetSelectedInfo<T> info)
        {
            IEnumerator<T> enumerator = info.Items.GetEnumerator();

            if (enumerator.MoveNext())
            {
                T nextItem = enumerator.Current;

                // ContainerFromItem only finds containers after generation, so matching is
                // attempted only once the generator reports them ready.
                if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    foreach (object item in control.Items)
                    {
                        T currentItem = default(T);

                        // Without ConvertMethod each item is cast directly to T, which throws
                        // InvalidCastException for items of another type.
                        if (info.ConvertMethod != null)
                            currentItem = info.ConvertMethod(item);
                        else currentItem = (T)item;

                        // Without CompareMethod nothing can match, so the call selects nothing and
                        // raises no callback.
                        if (info.CompareMethod != null)
                        {
                            if (info.CompareMethod(currentItem, nextItem))
                            {
                                ItemsControl nextControl = (ItemsControl)control.ItemContainerGenerator.ContainerFromItem(item);

                                IEnumerator<T> itemEnumarator = info.Items.GetEnumerator();
                                // Copies the remaining path and drops its head, turning [A,B,C]
                                // into [B,C]. Re-enumerating info.Items from the start lets this
                                // work for any IEnumerable.
                                var template = new List<T>();

                                while (itemEnumarator.MoveNext())
                                {
                                    template.Add(itemEnumarator.Current);
                                }

                                template.RemoveAt(0);
                                info.Items = template;

                                IEnumerator<T> childEnumerator = info.Items.GetEnumerator();
                                if (childEnumerator.MoveNext())
                                {
                                    // OnNeedMoreItems runs before the recursive call so the caller
                                    // can fill the child level first. Without it the walk stops
                                    // here with nothing selected.
                                    if (info.OnNeedMoreItems != null)
                                    {
                                        info.OnNeedMoreItems(nextControl, info);
                                        SetSelectedItem(nextControl, info);
                                    }
                                }
                                else
                                {
                                    if (info.OnSelected != null)
                                        info.OnSelected(nextControl, info);
                                }
                                // Only the first matching item at each level is followed.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The handler holds a reference to itself so it can unsubscribe. It checks the
                    // status because StatusChanged also fires for other generator states, and it
                    // unsubscribes before retrying so only one retry happens per wait.
                    EventHandler selectWhenReadyMethod = null;
                    selectWhenReadyMethod = (ds, de) =>
                    {
                        if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            control.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;
                            SetSelectedItem(control, info);
                        }
                    };

                    control.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
                }
            }
        }

        #endregion

        #region Gets the item from the treeview which have the corresponding path items

        /// <summary>
        /// Returns what OnSelected returns for the container at the end of the path. It returns
        /// null when there is no match, no CompareMethod, an empty path, a missing callback, or
        /// containers that are still being generated.
        /// </summary>
        public static System.Windows.Controls.TreeViewItem GetSelectedItem<T>(ItemsControl control, GetSelectedInfo<T> info)
        {
            IEnumerator<T> enumerator = info.Items.GetEnumerator();

            if (enumerator.MoveNext())
            {
                T nextItem = enumerator.Current;

                if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    foreach (object item in control.Items)
                    {
                        T currentItem = default(T);

                        if (info.ConvertMethod != null)
                            currentItem = info.ConvertMethod(item);
                        else currentItem = (T)item;

                        // Unlike SetSelectedItem, the null check and the comparison share one
                        // condition, but a missing CompareMethod still means no match.
                        if (info.CompareMethod != null && info.CompareMethod(currentItem, nextItem))
                        {
                            ItemsControl nextControl = (ItemsControl)control.ItemContainerGenerator.ContainerFromItem(item);

                            IEnumerator<T> itemEnumarator = info.Items.GetEnumerator();
                            var template = new List<T>();

                            while (itemEnumarator.MoveNext())
                            {
                                template.Add(itemEnumarator.Current);
                            }

                            template.RemoveAt(0);
                            info.Items = template;

                            IEnumerator<T> childEnumerator = info.Items.GetEnumerator();
                            if (childEnumerator.MoveNext())
                            {
                                if (info.OnNeedMoreItems != null)
                                {
                                    info.OnNeedMoreItems(nextControl, info);
                                    return GetSelectedItem(nextControl, info);
                                }
                            }
                            else
                            {
                                if (info.OnSelected != null)
                                    return info.OnSelected(nextControl, info);
                            }
                            // Reached only when a required callback is null; the walk ends and
                            // null is returned.
                            break;
                        }
                    }

                }
                else
                {
                    // When containers are not ready, the deferred retry's result is discarded, so
                    // this call returns null.
                    EventHandler selectWhenReadyMethod = null;
                    selectWhenReadyMethod = (ds, de) =>
                    {
                        if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            control.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;
                            GetSelectedItem(control, info);
                        }
                    };

                    control.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
                }
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// Holds the arguments for SetSelectedItem. Items is the path listed root first, CompareMethod
    /// receives (converted item, path element), and Items is replaced during the walk.
    /// </summary>
    public class SetSelectedInfo<T>
    {
        public IEnumerable<T> Items { get; set; }
        public Func<T, T, bool> CompareMethod { get; set; }
        public Func<object, T> ConvertMethod { get; set; }
        public SetSelectedEventHandler<T> OnSelected { get; set; }
        public SetSelectedEventHandler<T> OnNeedMoreItems { get; set; }
    }

    /// <summary>
    /// Same shape as SetSelectedInfo, except that OnSelected's result becomes GetSelectedItem's
    /// return value.
    /// </summary>
    public class GetSelectedInfo<T>
    {
        public IEnumerable<T> Items { get; set; }
        public Func<T, T, bool> CompareMethod { get; set; }
        public Func<object, T> ConvertMethod { get; set; }
        public GetSelectedEventHandler<T> OnSelected { get; set; }
        public GetSelectedEventHandler2<T> OnNeedMoreItems { get; set; }
    }
}
