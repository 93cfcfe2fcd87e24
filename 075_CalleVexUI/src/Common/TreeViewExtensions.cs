/*
 * Extension methods that find, or select, the TreeViewItem matching a path of items under a tree
 * or other ItemsControl. Every overload narrows down to one of the two generic methods, which hand
 * the item sequence, comparer and converter to UIUtility. Text paths are split on a separator,
 * which defaults to the platform directory separator. Each segment is compared without regard to
 * case against the node's text, which ToString produces unless a converter is given. Set expands
 * and selects the found node; Get only returns it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;

namespace CalleVex.UI.Common
{
  public static class TreeViewExtensions
  {
    public static void SetSelectedItem(this ItemsControl treeRoot, string path)
    {
      // Nodes are matched by their ToString text, so a node type needs a ToString that yields the
      // segment name.
      SetSelectedItem(treeRoot, path, item => item.ToString());
    }

    public static TreeViewItem GetSelectedItem(this ItemsControl treeRoot, string path)
    {
      return GetSelectedItem(treeRoot, path, item => item.ToString());
    }

    public static void SetSelectedItem(this ItemsControl treeRoot, string path, Func<object, string> convertMethod)
    {
      SetSelectedItem(treeRoot, path, convertMethod, Path.DirectorySeparatorChar);
    }

    public static TreeViewItem GetSelectedItem(this ItemsControl treeRoot, string path, Func<object, string> convertMethod)
    {
      return GetSelectedItem(treeRoot, path, convertMethod, Path.DirectorySeparatorChar);
    }

    public static void SetSelectedItem(this ItemsControl treeRoot, string path, char separatorChar)
    {
      SetSelectedItem(treeRoot, path, item => item.ToString(), separatorChar);
    }

    public static TreeViewItem GetSelectedItem(this ItemsControl treeRoot, string path, char separatorChar)
    {
      return GetSelectedItem(treeRoot, path, item => item.ToString(), separatorChar);
    }

    public static void SetSelectedItem(this ItemsControl treeRoot, string path, Func<object, string> convertMethod, char separatorChar)
    {
      // RemoveEmptyEntries drops empty segments, so with '\\' the path "\\a\\\\b\\" becomes
      // ["a","b"]. Segments are compared after ToUpper on both sides, so "users" matches "Users".
      // A null path throws NullReferenceException at Split.
      SetSelectedItem(treeRoot, path.Split(new[] { separatorChar }, StringSplitOptions.RemoveEmptyEntries), (x, y) => x.ToUpper() == y.ToUpper(), convertMethod);
    }

    public static TreeViewItem GetSelectedItem(this ItemsControl treeRoot, string path, Func<object, string> convertMethod, char separatorChar)
    {
      return GetSelectedItem(treeRoot, path.Split(new[] { separatorChar }, StringSplitOptions.RemoveEmptyEntries), (x, y) => x.ToUpper() == y.ToUpper(), convertMethod);
    }

    public static void SetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items) where T : class
    {
      // Because T is constrained to class, == here is reference equality, so the sequence must
      // hold the same item objects that are bound to the tree.
      SetSelectedItem(treeRoot, items, (x, y) => x == y);
    }

    public static TreeViewItem GetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items) where T : class
    {
      return GetSelectedItem(treeRoot, items, (x, y) => x == y);
    }

    public static void SetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items, Func<T, T, bool> compareMethod)
    {
      // ConvertMethod is passed as null in these overloads; how UIUtility treats that is decided
      // there.
      SetSelectedItem(treeRoot, items, compareMethod, null);
    }

    public static TreeViewItem GetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items, Func<T, T, bool> compareMethod)
    {
      return GetSelectedItem(treeRoot, items, compareMethod, null);
    }

    public static void SetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items, Func<T, T, bool> compareMethod, Func<object, T> convertMethod)
    {
      // UIUtility calls OnSelected with the matching container and OnNeedMoreItems with a
      // container whose children it still needs. Both callbacks cast to TreeViewItem, so they are
      // for TreeView containers only.
      UIUtility.SetSelectedItem(treeRoot, new SetSelectedInfo<T>
                                 {
                                   Items = items,
                                   CompareMethod = compareMethod,
                                   ConvertMethod = convertMethod,
                                   OnSelected = (container, info) =>
                                                  {
                                                    var item = (TreeViewItem)container;
                                                    // The node is expanded as well as selected, so its
                                                    // own children are visible once it is reached.
                                                    item.IsExpanded = true;
                                                    item.IsSelected = true;
                                                    item.BringIntoView();
                                                  },
                                   OnNeedMoreItems = (container, info) => ((TreeViewItem)container).IsExpanded = true
                                 });
    }

    public static TreeViewItem GetSelectedItem<T>(this ItemsControl treeRoot, IEnumerable<T> items, Func<T, T, bool> compareMethod, Func<object, T> convertMethod)
    {
      // This builds the same search as SetSelectedItem, but OnSelected returns the container
      // instead of changing selection. The walk can still expand nodes along the way through
      // OnNeedMoreItems.
      return UIUtility.GetSelectedItem(treeRoot, new GetSelectedInfo<T>
                                        {
                                          Items = items,
                                          CompareMethod = compareMethod,
                                          ConvertMethod = convertMethod,
                                          OnSelected = (container, info) =>
                                                         {
                                                           var item = (TreeViewItem)container;
                                                           return item;
                                                         },
                                                       OnNeedMoreItems = (container, info) => ((TreeViewItem)container).IsExpanded = true
                                        });
    }
  }
}
