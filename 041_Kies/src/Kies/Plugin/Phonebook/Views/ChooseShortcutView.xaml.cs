/*
 * Popup content for picking a shortcut from the lb_One list, implementing IPopupFrame so a host
 * can subscribe to Closed and TitleChange and read DialogResult. The OK and Cancel handlers set
 * DialogResult first and then call Close, which only raises Closed and leaves the actual closing
 * to the subscribers. The two arrow buttons are wired on Loaded and unwired on Unloaded. Each of
 * them looks up the ScrollViewer named sv_ScrollViewer inside lb_One's visual tree to scroll the
 * list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class ChooseShortcutView : UserControl, IPopupFrame
    {
        private event Close _closedEvent;
        private event SetTitle _setTitleEvent;
        private bool _dialogResult = false;

        public ChooseShortcutView()
        {
            this.InitializeComponent();
            // Click handlers are attached on Loaded rather than here because a control can be
            // loaded and unloaded more than once; Unloaded removes them, so each button keeps a
            // single subscription.
            this.Loaded += new RoutedEventHandler(OnChooseShortcutViewLoaded);
            this.Unloaded += new RoutedEventHandler(OnChooseShortcutViewUnloaded);
        }

        private void OnChooseShortcutViewLoaded(object sender, RoutedEventArgs e)
        {
            this.btnLeft.Click += new RoutedEventHandler(btnLeft_Click);
            this.btnRight.Click += new RoutedEventHandler(btnRight_Click);
        }

        private void OnChooseShortcutViewUnloaded(object sender, RoutedEventArgs e)
        {
            // Removing with a freshly created delegate works because delegates compare equal by
            // target and method.
            this.btnLeft.Click -= new RoutedEventHandler(btnLeft_Click);
            this.btnRight.Click -= new RoutedEventHandler(btnRight_Click);
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that Closed subscribers already see the outcome
            // when they run.
            this.DialogResult = true;
            this.Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region IPopupFrame Members

        public event Close Closed
        {
            add { _closedEvent += value; }
            remove { _closedEvent -= value; }
        }

        public void Close()
        {
            // With no subscriber Close does nothing, because the control never closes itself.
            if (_closedEvent != null)
            {
                _closedEvent();
            }
        }

        public Window Owner
        {
            get;
            set;
        }

        public event SetTitle TitleChange
        {
            add { _setTitleEvent += value; }
            remove { _setTitleEvent -= value; }
        }

        public void SetTitle(string title)
        {
            if (_setTitleEvent != null)
            {
                _setTitleEvent(title);
            }
        }

        public bool DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
            }
        }

        #endregion

        /// <summary>
        /// Button marks the bubbling mouse-down as handled, so a ListBoxItem would not select
        /// itself when a button inside it is pressed. The tunneling preview runs first and selects
        /// the item here. Only a button whose TemplatedParent is the ListBoxItem, meaning one in
        /// the item's control template, is covered.
        /// </summary>
        private void OnButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button btn = sender as Button;

            if (btn == null)
            {
                return;
            }

            ListBoxItem item = btn.TemplatedParent as ListBoxItem;
            if (item != null)
            {
                item.IsSelected = true;
            }
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Returns silently when lb_One's visual tree has no element named sv_ScrollViewer.
            ScrollViewer sv_ScrollViewer = Kies.UI.Util.VisualTreeSearch.Find(this.lb_One, "sv_ScrollViewer") as ScrollViewer;
            if (sv_ScrollViewer != null)
            {
                sv_ScrollViewer.ScrollToTop();
            }
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer sv_ScrollViewer = Kies.UI.Util.VisualTreeSearch.Find(this.lb_One, "sv_ScrollViewer") as ScrollViewer;
            if (sv_ScrollViewer != null)
            {
                sv_ScrollViewer.ScrollToTop();
            }
        }
    }


}
