/*
 * Provides one button of a paging bar, built on RadioButton. Each button carries a page number, a
 * link and a ButtonMode that marks it as a numbered page or as a previous or next button in image
 * or text form. Setting PageLink decides whether the button shows: numbered buttons always show,
 * while previous and next buttons show only when they have a non-empty link. The look comes from
 * the default style keyed to this type, and each instance loads BrameZoListPaging.xaml into its
 * own resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WelvoVia.Controls
{
    public class PagingButton : RadioButton
    {
        /// <summary>
        /// The five values fall into three kinds: previous (image or text), numbered page, and next
        /// (image or text).
        /// </summary>
        public enum PagingButtonMode
        {
            PreviewImage = 0,
            PreviewText = 1,
            Paging = 2,
            NextImage = 3,
            NextText = 4
        }

        #region Public Members

        #region Dependency Properties

        /// <summary>
        /// CurrentPage and PageNumber have no change callback, so setting them changes nothing
        /// inside this class.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
                    DependencyProperty.Register("CurrentPage", typeof(string), typeof(PagingButton), new PropertyMetadata());
        public string CurrentPage
        {
            get { return (string)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }
        public static readonly DependencyProperty PageLinkProperty =
                    DependencyProperty.Register("PageLink", typeof(string), typeof(PagingButton), new PropertyMetadata(PageLinkChanged));

        public string PageLink
        {
            get { return (string)GetValue(PageLinkProperty); }
            set { SetValue(PageLinkProperty, value); }
        }

        /// <summary>
        /// DependencyProperty : ButtonMode
        /// </summary>
        public static readonly DependencyProperty ButtonModeProperty = DependencyProperty.Register("ButtonMode", typeof(PagingButtonMode), typeof(PagingButton), new PropertyMetadata(PagingButtonMode.Paging));


        /// <summary>
        /// Specifies ButtonMode.
        /// PagingButtonMode.Paging is default
        /// </summary>
        public PagingButtonMode ButtonMode
        {
            get { return (PagingButtonMode)GetValue(ButtonModeProperty); }
            set { SetValue(ButtonModeProperty, value); }
        }

        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(string), typeof(PagingButton), new PropertyMetadata());

        public string PageNumber
        {
            get { return (string)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        #endregion DependencyProperties

        #endregion

        #region Constructors

        /// <summary>
        /// Application.LoadComponent parses the dictionary again on every construction, so each
        /// button gets its own copy of these resources.
        /// </summary>
        public PagingButton()
        {
            this.Resources = (ResourceDictionary)Application.LoadComponent(new System.Uri("WelvoVia;component/Themes/BrameZoListPaging.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Points DefaultStyleKey at this type so the theme style for PagingButton is used instead
        /// of the RadioButton style.
        /// </summary>
        static PagingButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PagingButton), new FrameworkPropertyMetadata(typeof(PagingButton)));
        }

        #endregion Constructors

        #region Event Handlers

        private static void PageLinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagingButton bt = (PagingButton)d;
            // The button is hidden first and then shown again if either rule below matches. For
            // example, a NextText button given PageLink "" stays collapsed, while a Paging button
            // given the same value is visible.
            bt.Visibility = Visibility.Collapsed;

            // Visibility is only worked out when PageLink changes, so ButtonMode must be set
            // before PageLink for this rule to apply; a later change of mode does not run it
            // again. A button whose PageLink is never set keeps its default visibility.
            if (bt.ButtonMode == PagingButtonMode.Paging)
            {
                bt.Visibility = Visibility.Visible;
            }

            string newValue = e.NewValue as string;
            if (!string.IsNullOrEmpty(newValue))
            {
                bt.Visibility = Visibility.Visible;
            }
        }


        #endregion

    }
}
