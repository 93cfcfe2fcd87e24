/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML.
 */
namespace Kies.Plugin.MusicManager.Views {
    
    
    /// <summary>
    /// MusicDefaultView
    /// </summary>
    public partial class MusicDefaultView : System.Windows.Controls.UserControl {
        
        public MusicDefaultView() {
            // Loads the paired XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
