/*
 * Reports whether either Ctrl key, either Shift key, or any of them is down by querying the WPF
 * Keyboard at call time; the class keeps no state, so each result reflects only that moment.
 */
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    public class KeyBoardHelper
    {
        public bool IsCtrlKeyDown()
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return true;
            }

            return false;
        }

        public bool IsShiftKeyDown()
        {
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                return true;
            }

            return false;
        }

        public bool IsCtrlOrShiftKeyDown()
        {
            return IsCtrlKeyDown() || IsShiftKeyDown();
        }
    }
}
