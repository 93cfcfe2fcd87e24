/*
 * Defines three routed commands for the list header: reset columns, auto-size columns and open
 * column settings. Each gets its display text from resources and its command name from a literal
 * string. Each is built with an empty gesture collection, so none has a keyboard shortcut and each
 * must be raised from elements bound to it. All three are created once in the static constructor
 * and exposed through read-only static properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.CDRip {
        public class ListHeaderCommand {

            static ListHeaderCommand() {

                // An empty collection means this command gets no key binding; the same holds for
                // inputs1 and inputs2 below.
                InputGestureCollection inputs = new InputGestureCollection();
                _columnInit = new RoutedUICommand(CalleVex.Common.Resources.Res.CDB_Init_Column, "ColumnInit", typeof(ListHeaderCommand), inputs);

                InputGestureCollection inputs1 = new InputGestureCollection();
                _columnReSize = new RoutedUICommand(CalleVex.Common.Resources.Res.CDB_Auto_Init_Column, "ColumnReSize", typeof(ListHeaderCommand), inputs1);

                InputGestureCollection inputs2 = new InputGestureCollection();
                _columnSetUp = new RoutedUICommand(CalleVex.Common.Resources.Res.PCW_ColumnSetting, "ColumnControl", typeof(ListHeaderCommand), inputs2);
            }

			private static RoutedUICommand _columnInit;
			public static RoutedUICommand ColumnInit {
				get { return ListHeaderCommand._columnInit; }
			}

            private static RoutedUICommand _columnReSize;
            public static RoutedUICommand ColumnReSize {
                get { return ListHeaderCommand._columnReSize; }
            }

            private static RoutedUICommand _columnSetUp;
            public static RoutedUICommand ColumnSetUp {
                get { return ListHeaderCommand._columnSetUp; }
            }
        }
}
