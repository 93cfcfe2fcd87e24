/*
 * Defines a localized Remove routed command and a registry that records every thread made through
 * FusThread so that all of them can be aborted in one call.
 */
using System.Windows.Input;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate
{
    public class FUSCommands
    {
        static RoutedUICommand _remove;
        static FUSCommands()
        {
            InputGestureCollection inputs = new InputGestureCollection();
            inputs.Add(new KeyGesture(Key.None, ModifierKeys.None));
            _remove = new RoutedUICommand(Res.CMN_Remove, "Remove", typeof(FUSCommands), inputs);
        }

        public static RoutedUICommand Remove { get { return _remove; } }
    }

    public static class FusThread
    {
        /// <summary>
        /// Entries are only ever added and never removed, so the list keeps finished threads.
        /// </summary>
        private static System.Collections.Generic.List<System.Threading.Thread> listThread = new System.Collections.Generic.List<System.Threading.Thread>();

        /// <summary>
        /// Returns the thread unstarted, so the caller must call Start; the name argument is not
        /// applied to the thread.
        /// </summary>
        public static System.Threading.Thread Create(System.Threading.ParameterizedThreadStart start, string name)
        {
            System.Threading.Thread thr = new System.Threading.Thread(start);
            listThread.Add(thr);
            return thr;
        }

        /// <summary>
        /// Aborts every thread ever registered, including ones that already ended.
        /// </summary>
        public static void AbortAll()
        {
            foreach (System.Threading.Thread thr in listThread)
            {
                thr.Abort();
            }
        }
    }
}
