/*
 * Defines three shared routed UI commands: select all, select none and delete. A static
 * constructor builds them once, before first use. Read-only static properties expose them, so
 * every binding and handler refers to the same instances.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary.View
{
    public class FSCommands
    {
        private static RoutedUICommand _delete;
        private static RoutedUICommand _selectAll;
        private static RoutedUICommand _unSelectAll;

        static FSCommands()
        {
            // Ctrl+A is attached to SelectAll; the third KeyGesture argument is only the gesture
            // text shown beside the command, here taken from resources.
            InputGestureCollection inputs = new InputGestureCollection();
            inputs.Add(new KeyGesture(Key.A, ModifierKeys.Control, Res.CMN_HotKey_Ctrl_A));
            _selectAll = new RoutedUICommand(Res.CMN_SelectAll, "SelectAll", typeof(FSCommands), inputs);

            // Delete is created without any key gesture of its own.
            _delete = new RoutedUICommand(Res.CMN_Delete, "Delete", typeof(FSCommands));

            InputGestureCollection inputs1 = new InputGestureCollection();
            // Ctrl+Shift+A gives UnSelectAll a gesture that differs from SelectAll's only by the
            // Shift modifier.
            inputs1.Add(new KeyGesture(Key.A, ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+A"));
            _unSelectAll = new RoutedUICommand(Res.VPW_Select_None, "UnSelectAll", typeof(FSCommands), inputs1);
        }

        public static RoutedUICommand Delete
        {
            get { return _delete; }
        }
        public static RoutedUICommand SelectAll
        {
            get { return _selectAll; }
        }

        public static RoutedUICommand UnSelectAll
        {
            get { return _unSelectAll; }
        }


    }
}
