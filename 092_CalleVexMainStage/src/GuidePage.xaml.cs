using System.Windows;
using System.Windows.Controls;

namespace CalleVex.MainStage
{
    /// <summary>
    /// The use guide that the main stage opens in a message frame (PopupUseGuide); PopupCount
    /// counts the guides on screen so that only one opens.
    /// </summary>
    public partial class GuidePage : UserControl
    {
        public static int PopupCount = 0;

        public GuidePage()
        {
            InitializeComponent();
            PopupCount++;
            Unloaded += delegate(object sender, RoutedEventArgs e) { PopupCount--; };
        }
    }
}
