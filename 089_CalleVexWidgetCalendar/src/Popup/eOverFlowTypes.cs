/*
 * Bit flags for four item kinds; All = 15 combines all four.
 */
using System;

namespace CalleVex.Widget.Calendar.Popup
{
    [Flags]
    public enum eOverFlowTypes
    {
        None = 0,
        Appointment = 1,
        Anniversary = 2,
        Todo = 4,
        DDay = 8,
        All = 15
    }
}
