// Stand-in for the DevComponents WPF editors library (outside code that no registry serves): only the
// combo box and its item that the schedule's test window declares in XAML, as plain WPF combo boxes.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devcomponents.com/wpf/2008/editors", "DevComponents.WpfEditors")]

namespace DevComponents.WpfEditors
{
    /// <summary>
    /// A combo box; it behaves as the WPF ComboBox.
    /// </summary>
    public class ComboBoxEx : System.Windows.Controls.ComboBox
    {
    }

    /// <summary>
    /// An item of ComboBoxEx; it is a WPF ComboBoxItem, so code may cast the selected item to that.
    /// </summary>
    public class ComboBoxItem : System.Windows.Controls.ComboBoxItem
    {
    }
}
