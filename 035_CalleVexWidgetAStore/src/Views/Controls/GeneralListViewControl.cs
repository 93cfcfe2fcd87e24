using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// Provides a general view control which is customized for List View.
    /// </summary>
    public class GeneralListViewControl : ListView
    {
    }
}
