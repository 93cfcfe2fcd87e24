/*
 * Popup that shows a centre product flanked by a previous and a next product, and animates between
 * them. Setting IsPopupVisibility to true binds the three products to their borders, makes the
 * control visible and queues the open storyboard. Setting it to false queues the closed
 * storyboard, and CloseStoryboard_Completed later collapses the control and re-enables the
 * cover-flow list box. The previous and next buttons lock themselves and Close, then play a slide
 * storyboard. The completion handlers unlock all three buttons and rebind the borders from
 * DetailCenter, DetailPreview and DetailNext. The products are supplied from outside through these
 * dependency properties.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using CalleVex.Widget.AStore.Models;
    using CalleVex.Widget.AStore.Views.Controls;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;

    public partial class CoverFlowPopup : UserControl
    {
        /// <summary>
        /// The change callbacks of DetailCenter, DetailNext and DetailPreview only read the values.
        /// A new product therefore reaches the borders only when DataBinding runs, either on open
        /// or after a slide.
        /// </summary>
        public static readonly DependencyProperty DetailCenterProperty =
            DependencyProperty.Register("DetailCenter", typeof(Product), typeof(CoverFlowPopup),
            new PropertyMetadata(OnDetailCenterChanged));

        public static readonly DependencyProperty DetailNextProperty =
            DependencyProperty.Register("DetailNext", typeof(Product), typeof(CoverFlowPopup),
            new PropertyMetadata(OnDetailNextChanged));

        public static readonly DependencyProperty DetailPreviewProperty =
            DependencyProperty.Register("DetailPreview", typeof(Product), typeof(CoverFlowPopup),
            new PropertyMetadata(OnDetailPreviewChanged));

        /// <summary>
        /// Drives the open and close animations through OnIsPopupVisibilityChanged, which is the
        /// only callback here that acts on its value.
        /// </summary>
        public static readonly DependencyProperty IsPopupVisibilityProperty =
            DependencyProperty.Register("IsPopupVisibility", typeof(bool), typeof(CoverFlowPopup),
            new PropertyMetadata(OnIsPopupVisibilityChanged));

        /// <summary>
        /// SelectedIndex and CoverFlowItemTotalCount have no callbacks, and nothing in this class
        /// reads them.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(CoverFlowPopup),
            new PropertyMetadata());

        public static readonly DependencyProperty CoverFlowItemTotalCountProperty =
            DependencyProperty.Register("CoverFlowItemTotalCount", typeof(int), typeof(CoverFlowPopup),
            new PropertyMetadata());

        public int CoverFlowItemTotalCount
        {
            get { return (int)GetValue(CoverFlowItemTotalCountProperty); }
            set { SetValue(CoverFlowItemTotalCountProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public Product DetailCenter
        {
            get { return (Product)GetValue(DetailCenterProperty); }
            set { SetValue(DetailCenterProperty, value); }
        }

        public Product DetailNext
        {
            get { return (Product)GetValue(DetailNextProperty); }
            set { SetValue(DetailNextProperty, value); }
        }

        public Product DetailPreview
        {
            get { return (Product)GetValue(DetailPreviewProperty); }
            set { SetValue(DetailPreviewProperty, value); }
        }

        public bool IsPopupVisibility
        {
            get { return (bool)GetValue(IsPopupVisibilityProperty); }
            set { SetValue(IsPopupVisibilityProperty, value); }
        }

        public CoverFlowPopup()
        {
            this.InitializeComponent();
        }

        private static void OnIsPopupVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            // The property is registered on this type, so d is a CoverFlowPopup here.
            CoverFlowPopup popup = (d as CoverFlowPopup);

            // True plays the open sequence. False only starts the close animation, and the control
            // is collapsed later in CloseStoryboard_Completed.
            if ((bool)e.NewValue)
            {
                popup.StartPopupStoryBoard();
            }
            else
            {
                popup.StopPopupStoryBoard();
            }
        }

        private static void OnDetailCenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object NewValue = e.NewValue;
            object OldValue = e.OldValue;
        }

        private static void OnDetailNextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object NewValue = e.NewValue;
            object OldValue = e.OldValue;
        }

        private static void OnDetailPreviewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object NewValue = e.NewValue;
            object OldValue = e.OldValue;
        }

        private void Btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            Button btn_Preview = sender as Button;
            if (btn_Preview != null)
            {
                // The clicked button and Close stay disabled until a slide completion handler
                // turns them back on, so they cannot be clicked again mid-slide.
                btn_Preview.IsEnabled = false;
                this.btn_Close.IsEnabled = false;

                // Queued at ContextIdle, which is below input and render priority, so the
                // storyboard starts after pending layout and rendering work.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                               delegate()
                               {
                                   // FindResource throws if the key is not found in this control's
                                   // resources or above. The cast requires the resource to be a
                                   // Storyboard.
                                   Storyboard storyboard = (Storyboard)this.FindResource("ui_stbCoverflowPopUpRight");
                                   storyboard.Begin();
                               }));
            }
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Btn_Next_Click(object sender, RoutedEventArgs e)
        {
            Button btn_Next = sender as Button;
            if (btn_Next != null)
            {
                btn_Next.IsEnabled = false;
                this.btn_Close.IsEnabled = false;

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                               delegate()
                               {
                                   Storyboard storyboard = (Storyboard)this.FindResource("ui_stbCoverflowPopUpLeft");
                                   storyboard.Begin();
                               }));
            }
        }

        private void MoveLeftStoryboard_Completed(object sender, System.EventArgs e)
        {
            this.btn_Preview.IsEnabled = true;
            this.btn_Next.IsEnabled = true;
            this.btn_Close.IsEnabled = true;

            // Rebinding after the slide shows whichever products the owner has set on the three
            // properties by then.
            this.DataBinding();
        }

        private void MoveRightStoryboard_Completed(object sender, System.EventArgs e)
        {
            this.btn_Preview.IsEnabled = true;
            this.btn_Next.IsEnabled = true;
            this.btn_Close.IsEnabled = true;

            this.DataBinding();
        }

        private void CloseStoryboard_Completed(object sender, System.EventArgs e)
        {
            // Collapsing here, not in StopPopupStoryBoard, lets the close animation play while the
            // control is still visible.
            this.Visibility = Visibility.Collapsed;

            // If the root grid or the list box named lbx_CoverFlowListBox is not found, the list
            // box is left as it is.
            Grid rootGrid = VisualTreeSearch.FindParentControlByName(this, "ui_grdRoot") as Grid;
            if (rootGrid != null)
            {
                System.Windows.Controls.ListBox listBox = rootGrid.FindName("lbx_CoverFlowListBox") as System.Windows.Controls.ListBox;
                if (listBox != null)
                {
                    listBox.IsEnabled = true;
                }
            }           
        }

        private void DataBinding()
        {
            // Preview goes to the left border and Next to the right border.
            this.ui_bdrCoverflowPopupCenter.DataContext = this.DetailCenter;
            this.ui_bdrCoverflowPopupLeft.DataContext = this.DetailPreview;
            this.ui_bdrCoverflowPopupRight.DataContext = this.DetailNext;
        }

        private void RemoveDataBinding()
        {
            this.ui_bdrCoverflowPopupCenter.DataContext = null;
            this.ui_bdrCoverflowPopupLeft.DataContext = null;
            this.ui_bdrCoverflowPopupRight.DataContext = null;
        }

        private void StartPopupStoryBoard()
        {
            // The borders are bound before the control becomes visible, so it appears already
            // showing the current products.
            this.DataBinding();

            this.Visibility = Visibility.Visible;

            // Input priority runs after pending Loaded and Render work, so the open storyboard
            // starts once the now-visible control has been laid out.
            Application.Current.Dispatcher.BeginInvoke(
                               System.Windows.Threading.DispatcherPriority.Input,
                               new Action(
                               delegate()
                               {
                                   Storyboard openStoryboard = (Storyboard)this.FindResource("ui_stbOpen");
                                   openStoryboard.Begin();
                               }));
        }

        private void StopPopupStoryBoard()
        {
            Application.Current.Dispatcher.BeginInvoke(
                               System.Windows.Threading.DispatcherPriority.Input,
                               new Action(
                               delegate()
                               {
                                   Storyboard openStoryboard = (Storyboard)this.FindResource("ui_stbClosed");
                                   openStoryboard.Begin();
                               }));
        }
    }
}
