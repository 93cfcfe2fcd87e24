/*
 * Event arguments for a time property change that carry the previous and the new DateTime with the
 * property name, so handlers can compare both values.
 */
using System;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Supports appointment \ event time change notification
    /// </summary>
    public class AppointmentTimePropertyChangedEventArgs:PropertyChangedEventArgs
    {
        public readonly DateTime OldTimeValue;

        public readonly DateTime NewTimeValue;

        public AppointmentTimePropertyChangedEventArgs(string propertyName, DateTime oldTimeValue, DateTime newTimeValue)
            : base(propertyName)
        {
            this.OldTimeValue = oldTimeValue;
            this.NewTimeValue = newTimeValue;
        }
    }
}
