using System.Windows.Controls;

namespace Kies.Plugin.MusicStore.Views
{
    /// <summary>
    /// Main view of the music store: shows the page that the main view model displays.
    /// </summary>
    public partial class MusicStoreMainView : UserControl
    {
        public MusicStoreMainView()
        {
            InitializeComponent();
        }
    }
}
