using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.CDRip {
    public class FSCommands {

            /// <summary>
            /// The static constructor runs before the first read of Exec or Property, so neither
            /// getter ever returns an unset command.
            /// </summary>
            static FSCommands() {
                InputGestureCollection inputs = new InputGestureCollection();
                inputs.Add(new KeyGesture(Key.Return));
                _exec = new RoutedUICommand(CalleVex.Common.Resources.Res.CDR_CONTEXT_PLAY, CalleVex.Common.Resources.Res.CDR_CONTEXT_PLAY, typeof(FSCommands), inputs);

                InputGestureCollection inputs1 = new InputGestureCollection();
                inputs1.Add(new KeyGesture(Key.I, ModifierKeys.Control, "Ctrl+I"));
                _property = new RoutedUICommand(CalleVex.Common.Resources.Res.CMN_Properties, CalleVex.Common.Resources.Res.CDR_CONTEXT_PLAY, typeof(FSCommands), inputs1);

            }

            private static RoutedUICommand _exec;
            public static RoutedUICommand Exec {
                get { return FSCommands._exec; }
            }

            private static RoutedUICommand _property;
            public static RoutedUICommand Property {
                get { return FSCommands._property; }
            }


    }
}
