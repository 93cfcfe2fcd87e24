/*
 * A radio button used in paging bars. Its mode marks it as a page-number button or as a previous
 * or next button shown as an image or as text. A page-number button is always visible once
 * PageLink is set. The other modes become visible only when they are given a non-empty PageLink.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class PagingButton : RadioButton
    {
        public enum PagingButtonMode
        {
            PreviewImage,
            PreviewText,
            Paging,
            NextImage,
            NextText
        }
        /// <summary>
        /// Makes WPF look for a default style keyed to PagingButton instead of the RadioButton
        /// style.
        /// </summary>
        static PagingButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PagingButton), new FrameworkPropertyMetadata(typeof(PagingButton)));
        }
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(string), typeof(PagingButton), new PropertyMetadata());
        /// <summary>
        /// The visibility rule runs only when PageLink changes, so ButtonMode should be set before
        /// PageLink.
        /// </summary>
        public static readonly DependencyProperty PageLinkProperty =
            DependencyProperty.Register("PageLink", typeof(string), typeof(PagingButton), new PropertyMetadata(new PropertyChangedCallback(PageLinkChanged)));
        /// <summary>
        /// Defaults to Paging, so a button with no mode set becomes visible on its first PageLink
        /// change.
        /// </summary>
        public static readonly DependencyProperty ButtonModeProperty =
            DependencyProperty.Register("ButtonMode", typeof(PagingButtonMode), typeof(PagingButton), new PropertyMetadata(PagingButtonMode.Paging));
        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(string), typeof(PagingButton), new PropertyMetadata());

        public string CurrentPage
        {
            get { return (string)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }
        public string PageLink
        {
            get { return (string)GetValue(PageLinkProperty); }
            set { SetValue(PageLinkProperty, value); }
        }
        public PagingButtonMode ButtonMode
        {
            get { return (PagingButtonMode)GetValue(ButtonModeProperty); }
            set { SetValue(ButtonModeProperty, value); }
        }
        public string PageNumber
        {
            get { return (string)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        /// <summary>
        /// Works out the button's visibility from its mode and the new PageLink value.
        /// </summary>
        private static void PageLinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingButton ctrl = (PagingButton)d;
            // Starts hidden, so any case not matched below leaves the button collapsed.
            ctrl.Visibility = Visibility.Collapsed;

            // Page-number buttons stay visible even with an empty link.
            if (ctrl.ButtonMode == PagingButton.PagingButtonMode.Paging)
            {
                ctrl.Visibility = Visibility.Visible;
                return;
            }

            // A previous or next button is shown only when there is a page to link to. A null or
            // empty link keeps it collapsed.
            string value = e.NewValue as string;
            if (!string.IsNullOrEmpty(value))
            {
                ctrl.Visibility = Visibility.Visible;
            }
        }
    }
}
