using System.Windows;
using System.Windows.Controls;
using DevComponents.WpfSchedule.Model;
using CalleVex.Common;
using CalleVex.Common.Data;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents the method that will handle the CountChangedEvent event.
    /// </summary>
    public delegate void CountChangedEventEventHandler(object sender, CountChangedEventArgs e);
}
