using System.Windows;
using System.Windows.Controls;
using DevComponents.WpfSchedule.Model;
using DevComponents.WpfSchedule.Sample;
using DevComponents.WpfSchedule.Utilities;
using DevComponents.WpfEditors;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.UI;
using CalleVex.UI.Util;
using CalleVex.UI.Controls;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents the method that will handle the CountChangedEvent event.
    /// </summary>
    public delegate void CountChangedEventEventHandler(object sender, CountChangedEventArgs e);
}
