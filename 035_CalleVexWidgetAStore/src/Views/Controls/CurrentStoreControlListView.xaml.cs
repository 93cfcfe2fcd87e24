/*
 * Hosts a store list view whose DataContext is the CurrentStoreViewModel passed in by the caller.
 * KiesSubFrame reads and writes straight through to that view model.
 */
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public partial class CurrentStoreControlListView : UserControl
    {
        #region Properties

        #region KiesSubFrame
        private CurrentStoreViewModel _currentStoreVM;
        public SubFrame KiesSubFrame
        {
            get
            {
                return _currentStoreVM.KiesSubFrame;
            }
            set
            {
                _currentStoreVM.KiesSubFrame = value;
            }
        }
        #endregion
        #endregion

        #region Constructor

        public CurrentStoreControlListView(CurrentStoreViewModel currentStoreVM)
        {
            InitializeComponent();
            // The field and DataContext hold the same instance, so the KiesSubFrame property and
            // the XAML bindings work on one object.
            DataContext = _currentStoreVM = currentStoreVM;
        }

        #endregion
    }
}
