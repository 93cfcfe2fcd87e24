/*
 * Classifies mouse positions during a drag selection with three pure calculations that keep no
 * state. They report whether the pointer lies above, below or within a visible range, which of
 * nine directions it has moved from a start point, and how fast to auto-scroll given its distance
 * past a panel edge. Callers pass every coordinate in, and nothing here touches a control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Kies.Locale.Resources;

namespace Kies.UI.Controls
{
    public class MouseMultiSelectHelper
    {
        /// <summary>
        /// The visible range runs from verticalOffset to verticalOffset + actualHeight, with both
        /// ends counted as inside. Example: offset 100 and height 300 give ScrollingUp at Y 50,
        /// Normal at Y 400 and ScrollingDown at Y 450.
        /// </summary>
        public MouseMultiSelectState GetCurrentMouseMultiSelectState(Point mousePoint, double verticalOffset, double actualHeight)
        {
            if (mousePoint.Y < verticalOffset)
            {
                return MouseMultiSelectState.ScrollingUp;
            }
            else if (mousePoint.Y > verticalOffset + actualHeight)
            {
                return MouseMultiSelectState.ScrollingDown;
            }
            else
            {
                // normal state
                return MouseMultiSelectState.Normal;
            }
        }

        /// <summary>
        /// Compares each axis separately against the start point. An equal X or an equal Y yields a
        /// pure direction, and equal values on both axes yield UNCHANGED. Y grows downward in WPF,
        /// so a smaller Y means UP.
        /// </summary>
        public DetailedMouseMultiSelectState GetDetailedCurrentMouseMultiSelectState(Point mousePoint, Point originalPoint)
        {
            if(mousePoint.X < originalPoint.X)
            {
                if (mousePoint.Y < originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.LEFT_UP;
                }
                else if (mousePoint.Y > originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.LEFT_DOWN;
                }
                else
                {
                    return DetailedMouseMultiSelectState.LEFT;
                }
            }
            else if (mousePoint.X > originalPoint.X)
            {
                if (mousePoint.Y < originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.RIGHT_UP;
                }
                else if (mousePoint.Y > originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.RIGHT_DOWN;
                }
                else
                {
                    return DetailedMouseMultiSelectState.RIGHT;
                }
            }
            else
            {
                if (mousePoint.Y < originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.UP;
                }
                else if (mousePoint.Y > originalPoint.Y)
                {
                    return DetailedMouseMultiSelectState.DOWN;
                }
                else
                {
                    return DetailedMouseMultiSelectState.UNCHANGED;
                }
            }
        }

        /// <summary>
        /// The distance past an edge picks the speed: up to 40 is NORMAL, up to 60 is FAST, and
        /// anything more is VERY_FAST. Example with top 100: Y 80 is NORMAL, Y 50 is FAST and Y 30
        /// is VERY_FAST. A Y exactly on top or bottom takes the edge branches and returns NORMAL.
        /// </summary>
        public ScrollSpeed GetCurrentScrollSpeed(Point mousePoint, double top, double bottom)
        {
            // §¡¡Ú¡ö top
            //         Panel
            // --------------------
            //         Panel
           
            if (mousePoint.Y <= top)
            {
                if(mousePoint.Y >= top - 40)
                {
                    return ScrollSpeed.NORMAL;
                }
                else if(mousePoint.Y >= top - 60)
                {
                    return ScrollSpeed.FAST;
                }
                else
                {
                    return ScrollSpeed.VERY_FAST;
                }
            }
            // --------------------
            //         Panel
            // bottom ¢Ü  ¡å
            else if (mousePoint.Y >= bottom)
            {
                if (mousePoint.Y <= bottom + 40)
                {
                    return ScrollSpeed.NORMAL;
                }
                else if (mousePoint.Y <= bottom + 60)
                {
                    return ScrollSpeed.FAST;
                }
                else
                {
                    return ScrollSpeed.VERY_FAST;
                }
            }
            // in panel
            else
            {
                // Inside the panel the result is still NORMAL rather than a separate stopped
                // value.
                return ScrollSpeed.NORMAL;
            }
        }
    }


}
