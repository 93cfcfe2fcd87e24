/*
 * Hosts the personal profile layout; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    public partial class PersonalProfileView : UserControl
    {
        public PersonalProfileView()
        {
            InitializeComponent();
        }
    }
}
