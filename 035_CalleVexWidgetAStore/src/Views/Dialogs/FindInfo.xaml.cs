/*
 * Dialog content hosting email and password lookup views. When each view loads it receives the
 * store manager. On load the control finds its enclosing SubFrame, and the callback closes that
 * frame. Unloading drops the manager reference, so a view loading after that gets null.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.ViewModels;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class FindInfo : UserControl
    {
        /// <summary>
        /// Null until FindInfo_Loaded runs; the `as` cast also leaves it null if the lookup returns
        /// another type. OnAStoreFindInfoCallBack calls Close on it without a check.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        private AStoreManager _manager;

        public FindInfo(AStoreManager manager)
        {
            InitializeComponent();
            _manager = manager;
            this.Unloaded += new RoutedEventHandler(FindInfo_Unloaded);
        }

        void FindInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so it runs once per subscription made in the
            // constructor.
            this.Unloaded -= new RoutedEventHandler(FindInfo_Unloaded);
            _manager = null;
        }

        private void FindInfo_Loaded(object sender, RoutedEventArgs e)
        {
            KiesSubFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;
        }

        public void OnAStoreFindInfoCallBack(object obj)
        {
            KiesSubFrame.Close();
        }

        private void FindEmail_Loaded(object sender, RoutedEventArgs e)
        {
            // Sender is cast directly, so this handler fits only FindEmail's Loaded event;
            // FindPassword_Loaded is the same for the other view.
            FindEmail view = (FindEmail)sender;
            view.Manager = _manager;
        }

        private void FindPassword_Loaded(object sender, RoutedEventArgs e)
        {
            FindPassword view = (FindPassword)sender;
            view.Manager = _manager;
        }
    }
}
