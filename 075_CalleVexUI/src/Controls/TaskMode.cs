/*
 * Task states: wait is explicitly 0, then busy, complete, cancel, convert wait, converting.
 */
using CalleVex.UI.Events;
using System.Windows;

namespace CalleVex.UI.Controls
{
  public enum TaskMode
  {
    Task_Wait = 0,
    Task_Busy,
    Task_Complete,
    Task_Cancel,
    Task_WaitForConvert,
    Task_Converting
  }
}
