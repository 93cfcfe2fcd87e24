/*
 * Holds one shared WPF routed command, SetLatest, created once in the static constructor with a
 * localized label from the resource table and exposed through a read-only property.
 */
using System.Windows.Input;

namespace CalleVex.Widget.ContentsManager
{
    public class CommonCommands
    {
        #region Feilds
        private static RoutedUICommand _setLatest;
        #endregion

        #region Properties
        public static RoutedUICommand SetLatest { get { return _setLatest; } }
        #endregion

        #region Construct & Destruct
        static CommonCommands()
        {
            _setLatest = new RoutedUICommand(Common.Resources.Res.CTM_SetLatest, "SetLatest", typeof(CommonCommands));
        }
        #endregion
    }
}
