using System.Windows;
using System.Windows.Controls;


namespace CalleVex.UI.Controls
{
    /// <summary>
    /// InnerGlowWhite content control
    /// </summary>
    public partial class InnerGlowWhite : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined content; the control has no logic of its own.
        /// </summary>
        public InnerGlowWhite()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
