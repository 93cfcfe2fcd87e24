/*
 * Carries a change of one boolean as an event payload: the constructor stores the value before and
 * after the change, and both stay settable afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using Xceed.Wpf.DataGrid;
using System.ComponentModel.Design;
using CalleVex.Media;

namespace CalleVex.UI.Controls
{
    #region Class : BoolEventArgs
    public class BoolEventArgs : EventArgs
    {
        public Boolean OldValue { get; set; }
        public Boolean NewValue { get; set; }

        public BoolEventArgs(Boolean oldValue, Boolean newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
    #endregion
}
