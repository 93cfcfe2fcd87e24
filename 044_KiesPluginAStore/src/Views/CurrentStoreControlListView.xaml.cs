/*
 * WPF user control for a list view; its constructor does nothing but load the layout declared in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views
{
    public partial class CurrentStoreControlListView : UserControl
    {
        #region Constructor
        //! Constructor
        public CurrentStoreControlListView()
        {
            // Builds the visual tree from markup; without this call the control would render
            // empty.
            InitializeComponent();
        }        
        #endregion Constructor
    }
}
